/*
 * Three-member enumeration of reference points: Level, Compass, or None.
 */
namespace BrinoTra.Types
{
    public enum ReferencePointEnum
    {
        Level,
        Compass,
        None
    }
}

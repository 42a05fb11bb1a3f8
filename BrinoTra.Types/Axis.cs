/*
 * Lists four axis directions, positive and negative along X and Y.
 */
namespace BrinoTra.Types
{
    public enum Axis
    {
        PositiveX,
        PositiveY,
        NegativeX,
        NegativeY
    }
}

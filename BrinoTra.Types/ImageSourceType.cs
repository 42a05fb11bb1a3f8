/*
 * Two-member enumeration of image sources, one per named source.
 */
namespace BrinoTra.Types
{
    public enum ImageSourceType
    {
        BrinoTraDomeUnit,
        BrinoTraIPhoneApp,
    }
}

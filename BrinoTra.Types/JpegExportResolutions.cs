/*
 * Each member's explicit value is its number: Screen 96, Better 150, Print 300.
 */
namespace BrinoTra.Types
{
    public enum JpegExportResolutions
    {
        Screen = 96,
        Better = 150,
        Print = 300,
    }
}

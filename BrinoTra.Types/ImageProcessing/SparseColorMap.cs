/*
 * Holds one gradient stop for the heatmap: a fraction from 0 to 1 and the fully opaque color drawn
 * at it.
 */
using System.Drawing;

namespace BrinoTra.Types.ImageProcessing
{
    public class SparseColorMap
    {
        internal readonly double Percent;
        internal Color Color;

        internal SparseColorMap(double percent, int red, int green, int blue)
        {
            Percent = percent;
            Color = Color.FromArgb(0xff, red, green, blue);
        }
    }
}

using System.Collections.Generic;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Orders shade data points by OriginalIndex, their position on the curve as traced.
    /// </summary>
    public class ShadeDataPointIndexComparer : IComparer<ShadeDataPoint>
    {
        public int Compare(ShadeDataPoint x, ShadeDataPoint y)
        {
            return x.OriginalIndex.CompareTo(y.OriginalIndex);
        }
    }
}

using System.Collections.Generic;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Orders distance regions from left to right along the obstruction curve: by the azimuth of
    /// each region's first point, then of its last point. Region point lists are ordered by
    /// azimuth and are not empty.
    /// </summary>
    public class ObstructionRegionComparer : IComparer<DistanceObstructionRegion>
    {
        public int Compare(DistanceObstructionRegion x, DistanceObstructionRegion y)
        {
            int result = x.ShadeDataPoints[0].Azimuth.CompareTo(y.ShadeDataPoints[0].Azimuth);
            if (result != 0)
                return result;
            return x.ShadeDataPoints[x.ShadeDataPoints.Count - 1].Azimuth.CompareTo(y.ShadeDataPoints[y.ShadeDataPoints.Count - 1].Azimuth);
        }
    }
}

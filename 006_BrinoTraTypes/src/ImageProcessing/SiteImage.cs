using System.Drawing;

namespace BrinoTra.Types.ImageProcessing
{
    /// <summary>
    /// Maps a sun position given as azimuth and elevation onto a point in image coordinates.
    /// </summary>
    public abstract class SiteImage
    {
        public abstract PointF PointF(double azimuth, double elevation);
    }

    public class FisheyeImage : SiteImage
    {
        /// <summary>
        /// Centre and point mapping both come from FisheyeTemplate, so every fisheye image shares
        /// one geometry.
        /// </summary>
        public PointF CenterPointF
        {
            get { return FisheyeTemplate.GetCenterPointF(); }
        }

        public override PointF PointF(double azimuth, double elevation)
        {
            return FisheyeTemplate.GetFisheyePointF(azimuth, elevation);
        }
    }

}

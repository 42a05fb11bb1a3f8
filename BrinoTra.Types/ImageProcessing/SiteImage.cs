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

    /// <summary>
    /// A panorama image; its size, azimuth range and point mapping are those of the static
    /// Rectilinear projection (set by the last conversion or measurement).
    /// </summary>
    public class RectilinearImage : SiteImage
    {
        public int Width
        {
            get { return Rectilinear.Width; }
        }

        public int Height
        {
            get { return Rectilinear.Height; }
        }

        /// <summary>
        /// Degrees shown either side of the centre.
        /// </summary>
        public int MaxAzimuth
        {
            get { return Rectilinear.MaxAzimuth; }
        }

        public override PointF PointF(double azimuth, double elevation)
        {
            return Rectilinear.Point(azimuth, elevation);
        }
    }

}

using System.Drawing;
using System.Xml.Serialization;


using BrinoTra.Plugin.Types;

using BrinoTra.Types.Properties;

using BrinoTra.Types.Resources;
using BrinoTra.Types.ImageProcessing;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// Host that gives obstruction regions their coordinate mapping and current selection.
    /// </summary>
    public interface IObstructionRegionHost
    {
        /// <summary>
        /// Gets a reference to the font in use by the host object.
        /// </summary>
        Font Font
        {
            // Font that regions use for their labels.
            get; set;
        }

        /// <summary>
        /// Retrieves the index of the region in use by the object.
        /// </summary>
        int IndexOf(DistanceObstructionRegion region);

        /// <summary>
        /// Gets the datapoint on the user's image (scaled), represented by the OffsetFactor.
        /// </summary>
        PointF GetDataPointScaled(OffsetFactor factor, RectangleF bounds);

        /// <summary>
        /// Gets the non-scaled level point for region collision detection.
        /// </summary>
        PointF GetDataPointUnscaled(OffsetFactor factor);

        /// <summary>
        /// Gets the level point in layout control coordinates
        /// </summary>
        PointF GetLevelPointScaled(RectangleF bounds);

        /// <summary>
        /// Reference distance in control coordinates, used to scale obstruction distances.
        /// </summary>
        double GetControlReferenceDistance(RectangleF bounds);

        /// <summary>
        /// Returns the region outline scaled to the bounds.
        /// </summary>
        PointF[] obstructionRegion(RectangleF bounds);

        /// <summary>
        /// Gets the currently selected region (if any)
        /// </summary>
        DistanceObstructionRegion SelectedRegion
        {
            get;
        }

        /// <summary>
        /// Projection of the hosted image, which changes how offsets become points.
        /// </summary>
        ImageType ImageType
        {
            get;
            set;
        }
    }
}

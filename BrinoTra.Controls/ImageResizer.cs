using System.Drawing;
using BrinoTra.Types;

namespace BrinoTra.Controls
{
    /// <summary>
    /// The trace wizard's Calibrate page: shows the cropped part of the photo and lets the user
    /// place the level and the compass on it. The image keeps the cropping control's pixel
    /// coordinates, and the crop rectangle becomes the clip, so the tracer can take over the
    /// image, the clip and the reference points unchanged.
    /// </summary>
    public class ImageResizer : BaseReferencePointControl
    {
        private PointF detectedLevelCenter = PointF.Empty;

        /// <summary>
        /// The reference distance is the crop height (the diameter of the sun path). The reference
        /// points start from the centre of the crop. An empty levelCenter means that no level was
        /// detected on the photo.
        /// </summary>
        public void SetImage(Image image, RectangleF cropRectangle, PointF levelCenter)
        {
            base.SetImage(image, 1.0f, true);
            detectedLevelCenter = levelCenter;
            SetReferenceDistance(cropRectangle.Height);
            SetClippingRectangleNoPointChanges(cropRectangle);
            ResetReferencePoints();
        }

        /// <summary>
        /// How far the level point lies from the detected level, in percent of the sun path
        /// diameter; 0 when no level was detected.
        /// </summary>
        public double GetLevelLocationErrorPercent()
        {
            if (Image == null || detectedLevelCenter.IsEmpty)
                return 0;

            return 100.0 * GeneralHelpers.DistanceBetweenPoints(GetLevelPoint(), detectedLevelCenter) / GetReferenceDistance();
        }
    }
}

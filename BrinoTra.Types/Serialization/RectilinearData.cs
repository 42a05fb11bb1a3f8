/*
 * Holds the fisheye settings and images needed to rebuild a rectilinear template, exposed as
 * XML-serialized properties. Either side can be reset on its own, and any image that is dropped is
 * disposed first. Clone builds copies of the images and offsets through helpers that let null pass
 * through, while the rectangle and rotation are assigned across. Disposal releases both images
 * once, guarded by a flag, from either Dispose or the finalizer.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// Stores the data required to fill in a rectilinear template that is based on a fisheye lens template
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "RectilinearDataType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class RectilinearData : IDisposable, ICloneable
    {
        /// <summary>
        /// Set at the end of Dispose so that later calls, including the finalizer's, return at
        /// once.
        /// </summary>
        private bool _alreadyDisposed;
        private double _savedFisheyeRotation;
        private RectangleF _savedFisheyeClippingRectangle;
        private OffsetFactor _savedFisheyeLevelOffset;
        private OffsetFactor _savedFisheyeCompassOffset;

        #region XMLSerialized
        public OffsetFactor SavedFisheyeCompassOffset
        {
            get { return _savedFisheyeCompassOffset; }
            set { _savedFisheyeCompassOffset = value; }
        }
        
        public OffsetFactor SavedFisheyeLevelOffset
        {
            get { return _savedFisheyeLevelOffset; }
            set { _savedFisheyeLevelOffset = value; }
        }

        public RectangleF SavedFisheyeClippingRectangle
        {
            get { return _savedFisheyeClippingRectangle; }
            set { _savedFisheyeClippingRectangle = value; }
        }

        public ImageInfo SavedFisheyeImage { get; set; }
        public ImageInfo SavedRectilinearImage { get; set; }

        public double SavedFisheyeRotation
        {
            get { return _savedFisheyeRotation; }
            set { _savedFisheyeRotation = value; }
        }
        #endregion //XMLSerialized

        /// <summary>
        /// Resets only the fisheye side to defaults: image disposed and nulled, rotation zero,
        /// empty clipping rectangle and null offsets; the rectilinear image is kept.
        /// </summary>
        public void ClearFisheyeData()
        {
            if (SavedFisheyeImage != null)
                SavedFisheyeImage.Dispose();

            SavedFisheyeImage = null;
            _savedFisheyeRotation = 0;
            _savedFisheyeClippingRectangle = RectangleF.Empty;
            _savedFisheyeLevelOffset = null;
            _savedFisheyeCompassOffset = null;
        }

        public void ClearRectilinearData()
        {
            if (SavedRectilinearImage != null)
                SavedRectilinearImage.Dispose();

            SavedRectilinearImage = null;
        }

        /// <summary>
        /// Images and offsets are set from each one's own Clone result rather than shared by
        /// assignment; the clipping rectangle is a struct and the rotation a double, so assignment
        /// copies them.
        /// </summary>
        public object Clone()
        {
            return new RectilinearData
                {
                    SavedFisheyeClippingRectangle = SavedFisheyeClippingRectangle,
                    SavedFisheyeImage = CloneImageInfo(SavedFisheyeImage),
                    SavedFisheyeRotation = SavedFisheyeRotation,
                    SavedFisheyeLevelOffset = CloneOffsetFactor(SavedFisheyeLevelOffset),
                    SavedFisheyeCompassOffset = CloneOffsetFactor(SavedFisheyeCompassOffset),
                    SavedRectilinearImage = CloneImageInfo(SavedRectilinearImage)
                };
        }

        /// <summary>
        /// Null stays null, so an image missing from the source is also missing from the copy.
        /// </summary>
        private static ImageInfo CloneImageInfo(ImageInfo imageInfo)
        {
            if (imageInfo == null)
                return null;

            return (ImageInfo) imageInfo.Clone();
        }

        private static OffsetFactor CloneOffsetFactor(OffsetFactor offsetFactor)
        {
            if (offsetFactor == null)
                return null;

            return (OffsetFactor) offsetFactor.Clone();
        }


        ~RectilinearData()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            // After an explicit dispose the finalizer is suppressed, so the object needs no
            // finalization pass.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose and the finalizer take this same path. Each image is nulled after disposal, so a
        /// later ClearFisheyeData or ClearRectilinearData finds nothing left to release.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
                return;

            if (SavedFisheyeImage != null)
            {
                SavedFisheyeImage.Dispose();
                SavedFisheyeImage = null;
            }

            if (SavedRectilinearImage != null)
            {
                SavedRectilinearImage.Dispose();
                SavedRectilinearImage = null;
            }

            _alreadyDisposed = true;
        }
    }
}

using System;
using System.Drawing;
using System.Xml.Serialization;
using BrinoTra.Types.ImageProcessing;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// A marked point stored as a polar offset from a reference point, scaled against the reference
    /// distance at the time it was set. Azimuth and elevation are also kept for rectilinear images.
    /// </summary>
    [Serializable]
    [XmlType (TypeName = "OffsetFactor", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class OffsetFactor : ICloneable
    {
        private ImageType _imageType;

        /// <summary>
        /// Needed by XmlSerializer. Coordinates is created here so Clone and SameLocation can read
        /// it.
        /// </summary>
        public OffsetFactor()
        {
            Coordinates = new PolarCoordinates();
        }

        public OffsetFactor(PointF referencePoint, PointF pointOfInterest, double sizingReferenceDistance)
        {
            // A reference point equal to the origin marks the offset as origin-based. Any other
            // point makes it a Reference offset.
            Update((referencePoint == GeneralHelpers.OriginF ? 
                OffsetReference.Origin : OffsetReference.Level)
                , referencePoint, pointOfInterest, sizingReferenceDistance);
        }

        public OffsetFactor(OffsetFactor source)
        {
            Update(source);
        }

        public void Update(OffsetFactor source)
        {
            OffsetReference = source.OffsetReference;
            ReferencePoint = source.ReferencePoint;
            SizingReferenceDistance = source.SizingReferenceDistance;
            ImageType = source.ImageType;
            Azimuth = source.Azimuth;
            Elevation = source.Elevation;
            // A new object is created so later changes to the source's coordinates don't move this
            // point.
            Coordinates = new PolarCoordinates(source.Coordinates.AngleInRadians, source.Coordinates.Distance);
        }

        /// <summary>
        /// Sets the polar coordinates based on the points given
        /// </summary>
        /// <param name="offsetReference"></param>
        /// <param name="referencePoint">The point to treat as the zero origin</param>
        /// <param name="pointOfInterest">The point to find with respect to referencePoint</param>
        /// <param name="sizingReferenceDistance"></param>
        public virtual void Update(OffsetReference offsetReference, PointF referencePoint, PointF pointOfInterest, double sizingReferenceDistance)
        {
            ReferencePoint = referencePoint;
            
            float deltaX = pointOfInterest.X - referencePoint.X;
            // Y is flipped because screen Y grows downward, so angles run counter-clockwise from
            // the positive X axis. Example: reference (10,10) and point (10,0) give deltaY 10 and
            // an angle of pi/2, straight up.
            float deltaY = referencePoint.Y - pointOfInterest.Y;
            double distanceToPointOfInterest = GeneralHelpers.DistanceBetweenPoints(pointOfInterest,
                                                                                    referencePoint);
            bool reversal = false;
            double referenceAngleWRTZero; // -90 to 270 degrees
            // A vertical line would divide by zero in Atan. It gets pi/2 above the reference or
            // 3pi/2 below it. A point equal to the reference gets pi/2 with distance 0.
            if (deltaX == 0)
            {
                referenceAngleWRTZero = deltaY >= 0 ? Math.PI / 2 : Math.PI * 3 / 2;
            }
            else
            {
                if (deltaX < 0)
                {
                    reversal = true;
                }
                // Atan only covers -pi/2..pi/2, so points to the left add pi, which gives the
                // -90..270 degree range. Example: deltaX -1, deltaY 1 gives -pi/4 + pi = 3pi/4,
                // which is 135 degrees.
                referenceAngleWRTZero = Math.Atan((double)deltaY / deltaX) + (reversal ? Math.PI : 0);
            }

            Update(offsetReference, distanceToPointOfInterest, sizingReferenceDistance, referenceAngleWRTZero);
        }

        /// <summary>
        /// Sets the polar coordinates based on results from the pattern finding algorithm
        /// </summary>
        /// <param name="offsetReference"></param>
        /// <param name="distanceToReference"></param>
        /// <param name="sizingReferenceDistance"></param>
        /// <param name="referenceAngleWRTZero"></param>
        public OffsetFactor(OffsetReference offsetReference, double distanceToReference, double sizingReferenceDistance,
                                double referenceAngleWRTZero)
        {
            Update(offsetReference, distanceToReference, sizingReferenceDistance, referenceAngleWRTZero);
        }

        /// <summary>
        /// Leaves ReferencePoint, ImageType, Azimuth and Elevation untouched; callers set those
        /// separately.
        /// </summary>
        private void Update(OffsetReference offsetReference, double distanceToReference, double sizingReferenceDistance, double referenceAngleWRTZero)
        {
            this.OffsetReference = offsetReference;
            Coordinates = new PolarCoordinates(referenceAngleWRTZero, distanceToReference);
            SizingReferenceDistance = sizingReferenceDistance;
        }

        public bool SameLocation(OffsetFactor offsetToCompare)
        {
            // Rectilinear offsets match when azimuth and elevation are each within 0.01. Other
            // image types need the same reference kind, the exact same sizing distance and equal
            // coordinates.
            if (ImageType == ImageType.Rectilinear)
                return GeneralHelpers.WithinTolerance(Azimuth, offsetToCompare.Azimuth, .01) &&
                       GeneralHelpers.WithinTolerance(Elevation, offsetToCompare.Elevation, .01);
            
            return offsetToCompare.OffsetReference == OffsetReference
                   && offsetToCompare.SizingReferenceDistance == SizingReferenceDistance
                   && offsetToCompare.Coordinates.Equals(Coordinates);
        }

        #region Serializable Parameters

        [XmlElement]
        public OffsetReference OffsetReference { get; set; }

        [XmlElement]
        public double SizingReferenceDistance { get; set; }

        [XmlElement]
        public PointF ReferencePoint { get; set; }

        [XmlElement]
        public PolarCoordinates Coordinates { get; set; }
		
		/// <summary>
		/// The ImageType for which the offset was set.  If this is a rectilinear image, then the location to
		/// use is set from the azimuth and elevation in addition to the values in the Coordinates property.
		/// </summary>
		public ImageType ImageType
		{
			get { return _imageType; }
			set { _imageType = value; }
		}

        /// <summary>
        /// The elevation for a rectilinear image.  This is used in conjunction with the Azimuth property
        /// to determine a point in the reflection image.  The azimuth and elevation values are set
        /// if the image type (this is set at the time of the serialization) is a rectilinear image.
        /// </summary>
        public double Elevation { get; set; }

        /// <summary>
        /// The azimuth for a rectilinear image.  This is used in conjunction with the Elevation property
        /// to determine a point in the reflection image.  The azimuth and elevation values are set
        /// if the image type (this is set at the time of the serialization) is a rectilinear image.
        /// </summary>
        public double Azimuth { get; set; }
		#endregion

        #region ICloneable Members

        public virtual object Clone()
        {
            // Coordinates gets a new object so the clone can be moved without affecting this one.
            OffsetFactor clone = new OffsetFactor
                                     {
                                         Coordinates =
                                             new PolarCoordinates(Coordinates.AngleInRadians, Coordinates.Distance),
                                         OffsetReference = OffsetReference,
                                         ReferencePoint = ReferencePoint,
                                         SizingReferenceDistance = SizingReferenceDistance,
                                         ImageType = ImageType,
                                         Azimuth = Azimuth,
                                         Elevation = Elevation
                                     };
            return clone;
        }

        #endregion
        /// <summary>
        /// Produces a point in the fisheye image reflecting the location described by this object
        /// given the reference point and size of the fisheye image
        /// </summary>
        /// <param name="referencePoint"></param>
        /// <param name="currentReferenceDistance"></param>
        /// <remarks>
        /// The difference between this method and FisheyeImageGenerator.PointOfInterest is that
        /// this returns the point as it would relate to a fisheye image of a different size or with
        /// a different measurement to the reference point.  This allows the template image (or any
        /// other equivalent image, such as the mask) to have an object's location calculated for
        /// use with traces of it's reflection at a different reference distance (based on their images
        /// being different sizes).  FisheyeImageGenerator.PointOfInterest returns a Point for the 
        /// object relative to the size of the image at the time the offset was set.
        /// </remarks>
        /// <returns></returns>
        public PointF FisheyePoint(PointF referencePoint, double currentReferenceDistance)
        {
            // Rescales the stored distance to the current image size. Example: distance 50 stored
            // at sizing 100 becomes 100 at a current distance of 200. A SizingReferenceDistance of
            // 0 gives Infinity or NaN.
            double adjustment = currentReferenceDistance / SizingReferenceDistance;
            double scaledDistance = Coordinates.Distance * adjustment;
            float x = (float)(scaledDistance * Math.Cos(Coordinates.AngleInRadians) + referencePoint.X);
            // Sine is negated to turn the counter-clockwise angle back into screen Y, which grows
            // downward.
            float y = (float)(-scaledDistance * Math.Sin(Coordinates.AngleInRadians) + referencePoint.Y);
            return new PointF(x, y);
        }

        /// <summary>
        /// Produces a point in the specified Bounds that accurately reflects this point.
        /// </summary>
        /// <param name="bounds">The new size of the image</param>
        public PointF RectilinearPoint(RectangleF bounds)
        {
            // Only the width and height of bounds are used, so the result is relative to the
            // bounds' own top-left.
            float scalingFactorWidth = bounds.Width / Rectilinear.Width;
            float scalingFactorHeight = bounds.Height / Rectilinear.Height;
            PointF point = Rectilinear.Point(Azimuth, Elevation);
            point.X *= scalingFactorWidth;
            point.Y *= scalingFactorHeight;
            return point;
        }

        /// <summary>
        /// Returns the x, y values of this point containing the azimuth and elevation relaitve to a standard rectilinear image
        /// </summary>
        /// <returns></returns>
        public PointF RectilinearPoint()
        {
            return Rectilinear.Point(Azimuth, Elevation);
        }
    }
}

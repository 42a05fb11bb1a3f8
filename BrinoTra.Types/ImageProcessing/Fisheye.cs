using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BrinoTra.Types.ImageProcessing
{
    /// <summary>
    /// Converts between points in a fisheye sky image and sun azimuth/elevation in degrees, using a
    /// piecewise-linear elevation table and a fixed radius scale.
    /// </summary>
    public static class Fisheye
    {
        /// <summary>
        /// Calculates the (altitude) elevation angle for a point in the fisheye image.
        /// </summary>
        /// <param name="levelPoint">Location of level in the fisheye image.</param>
        /// <param name="referencePoint">Location of reference point in the fisheye image.</param>
        /// <returns>The altitude angle.</returns>
        public static double Elevation(PointF levelPoint, PointF referencePoint, SunpathType sunpathType)
        {
            // translate both absolute locations to locations relative to the level point

            float ratio = sunpathType == (int)SunpathType.DomeUnit ? DomeElevationRadiusToImageScale :
                TemplateElevationRadiusToImageScale;

            // The horizon radius is taken as the level point's Y scaled by the ratio, so this
            // assumes the level point sits at the image's vertical centre.
            double distanceFromLevelTo180Degree = levelPoint.Y * ratio;
            // Distance toward the zenith: zero at the horizon circle, and the full radius at the
            // level point itself.
            double devationFromLevel = distanceFromLevelTo180Degree - GeneralHelpers.DistanceBetweenPoints(levelPoint, referencePoint);
            // This is a 0..1 fraction of the radius, not degrees; it is mapped to degrees through
            // ElevationFactor below.
            double altidudeInDegrees = devationFromLevel / distanceFromLevelTo180Degree;

            // Points on or outside the horizon circle give a negative fraction and clamp to 0
            // here.
            if (altidudeInDegrees < .01)
            {
                return 0.0;   // call it zero
            }

            if (altidudeInDegrees > .99)
            {
                return 90.0;   // call it 90 degrees
            }

            double elevation = 0;
            // Walk 10-degree bands; each band already passed adds 10 and the band containing the
            // fraction is interpolated. Example: fraction 0.35 passes p0..p3 (30) and adds
            // (0.35-0.2941)/(0.4047-0.2941)*10, about 5.05, giving about 35.1 degrees.
            for (int i = 0; i < ElevationFactor.Length - 1; i++)
            {
                if (altidudeInDegrees < ElevationFactor[i + 1])
                {
                    elevation += ((altidudeInDegrees - ElevationFactor[i]) / (ElevationFactor[i + 1] - ElevationFactor[i])) * 10.0;
                    break;
                }
                else
                {
                    elevation += 10;
                }
            }

            return elevation;
        }

        /// <summary>
        /// Shared across all callers; it is not thread safe and is returned when the reference
        /// point coincides with the level point.
        /// </summary>
        private static double lastAzimuth;

        /// <summary>
        /// Calculates the (horizontal) azimuth angle for a point in the fisheye image.
        /// </summary>
        /// <param name="levelPoint">Location of level in the fisheye image.</param>
        /// <param name="referencePoint">Location of reference point in the fisheye image.</param>
        /// <returns>The azimuth angle.</returns>
        public static double Azimuth(PointF levelPoint, PointF referencePoint)
        {
            // make x,y translated (lessOffset) with origin set to level, standard screen coordinates on y axis
            float xLessOffset = referencePoint.X - levelPoint.X;
            float yLessOffset = levelPoint.Y - referencePoint.Y;

            // get the hypotenuse of our right triangle
            double hypoteneuse = Math.Sqrt(xLessOffset * xLessOffset + yLessOffset * yLessOffset);
            // At the level point the angle is undefined, so the previous result is reused instead
            // of dividing by a near-zero length.
            if (hypoteneuse < .001)
            {
                return lastAzimuth;
            }

            // Result in degrees: 0 is image up, positive clockwise to +180, negative
            // counter-clockwise to -180.
            double azimuth;
            if (yLessOffset >= 0)  // quadrants 1 and 2
            {
                if (xLessOffset >= 0)  // quadrant 1
                {
                    azimuth = Math.Acos(yLessOffset / hypoteneuse);
                }
                else // quadrant 2
                {
                    azimuth = -(Math.Acos(yLessOffset / hypoteneuse));
                }
            }
            else		// quadrants 3 and 4
            {
                if (xLessOffset >= 0)  // quadrant 3
                {
                    // Below the level point the angle is measured from the +X axis and then
                    // shifted by 90 degrees, so that it continues on from quadrant 1.
                    azimuth = Math.Acos(xLessOffset / hypoteneuse) + (Math.PI / 2.0);
                }
                else // quadrant 4
                {
                    azimuth = -(Math.Acos(-xLessOffset / hypoteneuse) + (Math.PI / 2.0));
                }
            }

            azimuth *= 180.0 / Math.PI;
            lastAzimuth = azimuth;
            return azimuth;
        }

        /// <summary>
        /// Always uses the dome scale and a 1430-pixel fisheye height; the level point is cached on
        /// first use.
        /// </summary>
        public static PointF Point(double azimuth, double elevation)
        {
            PointF p = PointWRTLevel(azimuth, elevation, 1430, SunpathType.DomeUnit);

            if (_levelPoint.Equals(PointF.Empty))
            {
                _levelPoint = FisheyeTemplate.GetCenterPointF();
            }

            TranslateToAbsolute(ref p, _levelPoint);
            return p;
        }


        private static void TranslateToAbsolute(
            ref PointF actual, PointF level)
        {
            actual.X = level.X + actual.X;
            // Screen Y grows downward, so the relative Y, which is up-positive, is subtracted.
            actual.Y = level.Y - actual.Y;
        }

        private static PointF _levelPoint = PointF.Empty;

        #region Technical Gobble-gooking

        /// <summary>
        /// Get the point of an azimuth/altitude with respect to a level-point of
        /// (0.0, 0.0) and angle of north being (0.0, 500)
        /// </summary>
        /// <param name="fisheyeHeight">Height of fisheye image is typically 1500.  If the minute picture is
        /// used, the fisheye height is 1430</param>
        public static PointF PointWRTLevel(
            double azimuth, double elevation, double fisheyeHeight, SunpathType sunpathType = SunpathType.DomeUnit)
        {
            float ratio = sunpathType == (int)SunpathType.DomeUnit ? DomeElevationRadiusToImageScale :
                TemplateElevationRadiusToImageScale;

            // Example: height 1430 with the dome ratio 0.8 gives a horizon radius of 572 pixels.
            double radius = (fisheyeHeight / 2.0) * ratio;
            int elevationIndex = (int)(elevation / 10.0);

            double ratioFromLevel;
            // Elevations below 0 or at 90 and above fall outside the table and map to the centre
            // (ratio 1.0). Negative values in (-10, 0) truncate to index 0 and are extrapolated
            // instead.
            if ((elevationIndex >= 0) && (elevationIndex < 9))
            {
                ratioFromLevel = ((elevation - (elevationIndex * 10)) / 10.0) * (ElevationFactor[elevationIndex + 1] -
                                     ElevationFactor[elevationIndex]) + ElevationFactor[elevationIndex];
            }
            else
            {
                ratioFromLevel = 1.0;
            }

            // The ratio is measured from the horizon, so the distance from the centre is its
            // complement. Example: 45 degrees gives ratio 0.46, so the point lies 0.54*radius out.
            double distFromLevel = (1.0 - ratioFromLevel) * radius;

            double angleThetaDegrees;
            double x;
            double y;

            // Each branch maps azimuth to an angle from the nearest horizontal axis; the signs
            // place the point in its quadrant with up-positive Y.
            if (azimuth <= -90.0) // -180 -> -90
            {
                angleThetaDegrees = (-azimuth - 90.0) * Math.PI / 180.0;
                x = -(Math.Cos(angleThetaDegrees)) * distFromLevel;
                y = -(Math.Sin(angleThetaDegrees)) * distFromLevel;
            }
            else if (azimuth < 0.0) // -90 -> 0
            {
                angleThetaDegrees = (90.0 + azimuth) * Math.PI / 180.0;
                x = -(Math.Cos(angleThetaDegrees)) * distFromLevel;
                y = Math.Sin(angleThetaDegrees) * distFromLevel;
            }
            else if (azimuth <= 90.0)  //  0 -> 90
            {
                angleThetaDegrees = (90.0 - azimuth) * Math.PI / 180.0;
                x = Math.Cos(angleThetaDegrees) * distFromLevel;
                y = Math.Sin(angleThetaDegrees) * distFromLevel;
            }
            else  // 90 - 180
            {
                angleThetaDegrees = (azimuth - 90.0) * Math.PI / 180.0;
                x = Math.Cos(angleThetaDegrees) * distFromLevel;
                y = -(Math.Sin(angleThetaDegrees) * distFromLevel);
            }

            return new PointF((float)x, (float)y);
        }

        #endregion

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Munged from original code")]
        public static Image ClipCroppedFisheyeToElevationZero(Image image)
        {
            int xFishEye = image.Width;
            int yFishEye = image.Height;
            // The clip window is centred and covers 80% of each dimension, which is the horizon
            // circle at the dome scale.
            float xLeft = (xFishEye - (xFishEye * DomeElevationRadiusToImageScale)) / 2.0f;
            float yLeft = (yFishEye - (yFishEye * DomeElevationRadiusToImageScale)) / 2.0f;
            float xWidth = xFishEye * DomeElevationRadiusToImageScale;
            float yHeight = yFishEye * DomeElevationRadiusToImageScale;

            RectangleF rect = new RectangleF(xLeft, yLeft, xWidth, yHeight);

            // because of how we are applying this image, we need to rasterize...
            Bitmap b = new Bitmap((int)xWidth, (int)yHeight, PixelFormat.Format24bppRgb);

            using (Graphics g = Graphics.FromImage(b))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                GraphicsPath shape = new GraphicsPath();
                shape.AddEllipse(new RectangleF(0, 0, xWidth, yHeight));
                g.SetClip(shape, CombineMode.Replace);
                g.DrawImage(image, new RectangleF(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
            }

            return b;
        }

        /// <summary>
        /// in theory this isn't necessary, but we don't know elevations of the templatre so exactly.
        /// In this case it's only necessary because what's printed in the rendered report isn't exactly
        /// where the 0 elevatio is.
        /// </summary>
        public static readonly double[] ElevationFactor = new[]
        {
            0.0, //p0
            0.0965, //p1
            0.1883, //p2
            0.2941, //p3
            0.4047, //p4
            0.5153, //p5
            0.6329, //p6
            0.7553, //p7
            0.8777, //p8
            1.0 //p9
        };

        /// <summary>
        /// This is complete B.S, but seems to work.  I am very confident that this scale factor
        /// will NOT work in general.  It's needed because of the very strange way the 180 degree
        /// altitude is extracted from the fisheye image in Render(....)
        /// </summary>
        private const float DomeElevationRadiusToImageScale = 0.8f;

        /// <summary>
        /// Used for template sunpaths; DomeUnit uses the 0.8 constant instead.
        /// </summary>
        private const float TemplateElevationRadiusToImageScale = 0.8531f; // this is derived experimentally
    }
}

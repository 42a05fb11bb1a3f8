using System;
using System.Drawing;
using BrinoTra.Types.Serialization;

namespace BrinoTra.Types.ImageProcessing
{
    /// <summary>
    /// This class handles the creation of a pixel location of a given
    /// elevation or azimuth
    /// </summary>
    public static class FisheyeTemplate
    {
        /// <summary>
        /// The template is always the Northern one, loaded once when the class is first used and
        /// shared by every method below.
        /// </summary>
        private static readonly AngleEstimatorTemplateReference _angleEstimatorTemplate = TemplateDataManager.GetAngleEstimatorTemplateReference(Hemisphere.Northern);

        #region UserImageReferenceDistance

        /// <summary>
        /// How far away (in the new image) is the reference distance to the fisheye
        /// </summary>
        public const int UserImageReferenceDistance = 1430;

        #endregion

        #region GetFisheyePoint

        /// <summary>
        /// This determines where you would find a pixel within
        /// the template with a given azimuth and elevation angle
        /// </summary>
        public static PointF GetFisheyePointF(double azimuth, double elev)
        {
            // convert the azimuth into the nearest
            // azimuth angle that ends in 0 or 5
            int rAzimuth = RoundToFive((int)Math.Round(azimuth));
            
            // There are two important azimuth issues to wrangle with here:
            // 1. template data only varies by 10 degree elevation.
            //    5 degree elevation must be created through interpolation
            // 2. template data only varies by 5 degree azimuth except for
            //    extreme right and extreme left.  the left and right 
            //    extremes only vary at 10 degree intervals

            // these extremes have limited template data.  
            // If outside of them then the point will always be 
            // as close to the extreme as possible (-180 goes to -130, 180 to 130)
            int refElev = 0; // if from -180 to 180 then we start at 50
            // Outside plus or minus 130 degrees the template has points only every 10 degrees of
            // azimuth and only from a higher elevation, so these azimuths take a different
            // reference elevation.
            if (azimuth < -130 || azimuth > 130)
            {
                // if it is less than 10 degrees and out of templated bounds
                // then we need to snap to the side, then do our normal calculations
                if (elev < 10)
                {
                    // Below 10 degrees elevation the point snaps to the 130 degree edge. For
                    // example, azimuth -170 at elevation 5 is placed on -130.
                    rAzimuth = azimuth < -130 ? -130 : 130;
                    return InterpolateElevation(rAzimuth, elev);
                }

                // From 150 degrees outward the lowest usable template row is 60 degrees, and
                // between 130 and 150 it is 50.
                refElev = (azimuth <= -150 || azimuth >= 150) ? 60 : 50;
            }

            // if this is at or below our minimum, return the interpolated  
            // azimuth point.  This should always be on the template,
            // since templates only go down to either 50 or 60 degrees.   
            if (elev - refElev < 0.001)
            {
                // At or below the reference elevation the point sits on the reference row itself.
                // For normal azimuths the reference is 0, so only the azimuth needs interpolating.
                return InterpolateAzimuthPointF(azimuth, refElev);
            }
            
            // need to interpolate from either 50 or 60 degrees.  
            // Interpolate the elevation, rAzimuth, then an interpolation
            // to get to elevation.  Right now the interpolateElevation function
            // handles the -180 & 180 extremes and extremeElevation
            PointF elevInterpolatedPoint = InterpolateElevation(rAzimuth, elev);
            // This uses the rounded azimuth like the point above, so the fraction along the line
            // is measured on one radial. That fraction is then applied to the radial through the
            // unrounded azimuth.
            PointF referencePoint = InterpolateElevation(rAzimuth, refElev);
            PointF centerPoint = GetCenterPointF();
            
            // now we have to move along the line to get to this point
            double distanceBetweenPoints = GeneralHelpers.DistanceBetweenPoints(referencePoint,
                                                                       elevInterpolatedPoint);
            double lineDistance = GeneralHelpers.DistanceBetweenPoints(referencePoint, centerPoint);
            // This is the share of the way from the reference row toward the centre. For example,
            // 30 pixels out of 300 gives 0.1.
            double percentAlongLine = distanceBetweenPoints / lineDistance;

            PointF referenceAzimuthPoint = InterpolateAzimuthPointF(azimuth, refElev);
            // The point is moved the same fraction from the exact-azimuth reference point toward
            // the centre.
            return GeneralHelpers.GetPointAlongLine(referenceAzimuthPoint, centerPoint, percentAlongLine);
        }

        #endregion

        #region GetDataPoint

        /// <summary>
        /// This will return the pixel offset at a given azimuth and elevation.
        /// This will return elevation as 0 and azimuth as (-180, 180+)
        /// </summary>
        public static AngleEstimatorDataOffset GetDataPoint(int azimuth, int elevation)
        {
            var template = _angleEstimatorTemplate;

            // keep all azimuth in the 180 range (TC-4028)
            int intAzimuth = azimuth;
            // Only values at or below -180 are wrapped, so -180 becomes 180. Values above 180 pass
            // through unchanged.
            if (intAzimuth <= -180)
                intAzimuth += 360;

            // note that this offsets the distance
            AngleEstimatorDataOffset dataOffset = template.GetDataPoint(intAzimuth, elevation);
            if (dataOffset == null)
            {
                // Any azimuth and elevation pair the template has no data for ends up here, so
                // callers must stay within the template grid.
                throw new Exception("Bad Angle Estimator Data Point");                
            }

            return dataOffset;
        }

        #endregion

        #region GetCenterPoint

        /// <summary>
        /// This shifts the center point to the up/out offset, then gets the
        /// center point relative to the new location.  A bit hackish.
        /// </summary>
        public static PointF GetCenterPointF()
        {
            var template = _angleEstimatorTemplate;

            // need to shift the center point based on the 
            // offset for the template (HACK!)
            double radianAngle = template.LevelOffset.Coordinates.AngleInRadians;
            // The level offset is the same for every call, so the centre point is always the same.
            double distance = template.LevelOffset.Coordinates.Distance;
            
            // can't use data point, because it gets shifted in that method
            return GetDAPointF(distance, -radianAngle);
        }

        #endregion

        #region InterpolateAzimuthPoint
        /// <summary>
        /// This will interpolate the azimuth to the nearest whole point
        /// </summary>        
        public static PointF InterpolateAzimuthPointF(double azimuthInDegrees, int elevation)
        {
            // The cast truncates toward zero, so negative azimuths move toward zero too. For
            // example, -12.5 gives -10 here and a second point at -15.
            int fivedAzimuth = (int)azimuthInDegrees / 5;
            int azimuth = fivedAzimuth * 5;

            // get the difference.  Note that the division above truncates, so 
            // we always go the smaller of the two 
            double difference = azimuthInDegrees - fivedAzimuth * 5.0;
            // The difference is always between 0 and 5 degrees. Dividing it by 5 later gives the
            // fraction between the two template points.
            difference = Math.Abs(difference);

            // Get the xml and return the point...
            AngleEstimatorDataOffset dataOffset = GetDataPoint(azimuth, elevation);
            double radiusDistance = dataOffset.Offset.Coordinates.Distance;
            double radianAngle = dataOffset.Offset.Coordinates.AngleInRadians;
            
            // note that the radian angle is always measured counter-clockwise,
            // thus there's a negative sign here
            PointF firstPoint = GetDAPointF(radiusDistance, -radianAngle);

            // if what we've been given is a multiple of five, then just
            // return this point
            if (difference < 0.001)
            {
                return firstPoint;
            }

            // The second point lies away from zero, matching the truncation above. For example,
            // 12.5 blends 10 and 15 at 0.5.
            int secondAzimuth = azimuthInDegrees >= 0 ? azimuth + 5 : azimuth - 5;

            // Get the xml and return the point...
            dataOffset = GetDataPoint(secondAzimuth, elevation);
            radiusDistance = dataOffset.Offset.Coordinates.Distance;
            radianAngle = dataOffset.Offset.Coordinates.AngleInRadians;
            // note that the radians angle is always measured counter-clockwise,
            // thus there's a negative sign here
            PointF secondPoint = GetDAPointF(radiusDistance, -radianAngle);

            return GeneralHelpers.GetPointAlongLine(firstPoint, secondPoint, difference / 5);
        }
        #endregion

        #region GetDAPoint

        /// <summary>
        /// This converts polar coordinates to cartesian ones. Callers pass the negated template
        /// angle, because template angles run counter-clockwise and screen y grows downward.
        /// </summary>
        public static PointF GetDAPointF(double distance, double angleInRadians)
        {
            float xValue = (float)(distance * Math.Cos(angleInRadians));
            float yValue = (float)(distance * Math.Sin(angleInRadians));

            return new PointF(xValue, yValue);
        }

        #endregion

        #region GetDataPointWRTLevel

        /// <summary>
        /// The point is converted relative to the shifted centre and scaled by
        /// UserImageReferenceDistance, 1430.
        /// </summary>
        public static AngleEstimatorDataOffset GetDataPointWRTLevel(int azimuth, int elevation)
        {
            var template = _angleEstimatorTemplate;
            
            var dataOffset = GetDataPoint(azimuth, elevation);

            // Need to adjust the datapoint based on the focus point

            AngleEstimatorDataOffset returnValue = template.ConvertDataOffset(dataOffset, GetCenterPointF(),
                                                                              UserImageReferenceDistance);
            return returnValue;
        }
        #endregion

        #region InterpolateElevation

        /// <summary>
        /// This method takes an azimuth and elevation as an arguement and returns
        /// a PointF, which represents where one would find the point of an azimuth and
        /// elevation on the fisheye of the IPB or ISB or the standard template if
        /// a negative elevation is given, then it will return the top azimuth.  If
        /// an elevation of 90 or greater is encountered it will return the center point
        /// </summary>
        public static PointF InterpolateElevation(int azimuth, double elevation)
        {
            if (elevation < 0)
            {
                // A negative elevation maps to the 0 degree elevation point at 90 or -90,
                // depending on the sign of the azimuth.
                AngleEstimatorDataOffset dataOffset = (azimuth >= 0) ? GetDataPoint(90, 0) : GetDataPoint(-90,0);
                double radiusDistance = dataOffset.Offset.Coordinates.Distance;
                double radianAngle = dataOffset.Offset.Coordinates.AngleInRadians;
                return GetDAPointF(radiusDistance, -radianAngle);
            }

            if (elevation >= 90)
            {
                return GetCenterPointF();
            }

            // mods of 10 are much of a muchness.  So we figure out what's
            // over the elevation, then modulo into ten.  And then 
            // derive the next round ten
            int roundedToTen = (int)elevation / 10;
            // The lower row is the elevation truncated to a multiple of ten. For example, 43.2
            // gives rows 40 and 50 and a difference of 3.2.
            int lowerElevation = roundedToTen * 10;
            int upperElevation = lowerElevation + 10;
            double tenDifference = elevation - lowerElevation;

            
            // due to the way things are stored, the data above 70 is simply a linear
            // interpolation between 70 and the center point
            if (elevation > 70)
            {
                AngleEstimatorDataOffset dataOffset = GetDataPoint(azimuth, 70);
                double radiusDistance = dataOffset.Offset.Coordinates.Distance;
                double radianAngle = dataOffset.Offset.Coordinates.AngleInRadians;
                PointF firstPoint = GetDAPointF(radiusDistance, -radianAngle);
                
                PointF secondPoint = GetCenterPointF();

                // remember that above 70 its a straight line, so we have to make it as straight as we can
                double linearDistance;
                // From 70 to 90 degrees the point is a single straight line from the 70 row to the
                // centre. For example, 75 gives 0.25 and 85 gives 0.75.
                if (elevation >= 80.0)
                {
                    linearDistance = (tenDifference + 10) / 20.0;
                }
                else
                {
                    linearDistance = tenDifference / 20.0;
                }


                return GeneralHelpers.GetPointAlongLine(firstPoint, secondPoint, linearDistance);
            }

            AngleEstimatorDataOffset lowerData = GetDataPoint(azimuth, lowerElevation);
            double lRadiusDistance = lowerData.Offset.Coordinates.Distance;
            double lRadianAngle = lowerData.Offset.Coordinates.AngleInRadians;
            PointF lowerPoint = GetDAPointF(lRadiusDistance, -lRadianAngle);

            // When the elevation is within 0.01 of a row, that stored point is used directly and
            // no second lookup is made.
            if (Math.Abs(tenDifference) < 0.01)
            {
                return lowerPoint;
            }

            AngleEstimatorDataOffset upperData = GetDataPoint(azimuth, upperElevation);
            double upRadiusDistance = upperData.Offset.Coordinates.Distance;
            double upRadianAngle = upperData.Offset.Coordinates.AngleInRadians;
            PointF upperPoint = GetDAPointF(upRadiusDistance, -upRadianAngle);
            
            return GeneralHelpers.GetPointAlongLine(lowerPoint, upperPoint, tenDifference / 10);
        }

        #endregion

        #region RoundToFive

        /// <summary>
        /// This rounds to the nearest multiple of 5, with halves going away from zero. For example,
        /// 13 gives 15, 12 gives 10 and -13 gives -15.
        /// </summary>
        private static int RoundToFive(int val)
        {
            int rem = val % 5;
            var quo = val / 5;

            val = quo * 5;
            // C# remainder keeps the sign of the dividend, so negative values need their own
            // branch.
            if (rem >= 3)
            {
                val += 5;
            }
            else if (rem <= -3)
            {
                val -= 5;
            }

            return val;
        }

        #endregion

    }
}

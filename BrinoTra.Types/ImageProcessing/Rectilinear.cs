/*
 * Maps a sky image onto a rectangular chart whose x axis is azimuth, from -MaxAzimuth to
 * +MaxAzimuth, and whose y axis is elevation, 0 at the bottom row and 90 at the top.
 * FisheyeToRectilinear resamples a circular fisheye picture, IphoneAppToRectilinear crops and
 * scales a 360-degree-wide picture, and SetRectilinearDimensions only adopts an existing chart's
 * size. All three set the shared static layout (azimuth range, pixels per degree, Width, Height)
 * that the point-conversion methods read, so one of them must run first, and the last call decides
 * the layout for every caller.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrinoTra.Types.ImageProcessing
{
    public static class Rectilinear
    {
        public const int MaxWidth = 1500;
        private const int MaxRectilinearElevation = 90;
        /// <summary>
        /// Rim-relative sample indices that bound each elevation slice, filled from
        /// Fisheye.ElevationFactor scaled by the fisheye radius.
        /// </summary>
        private static readonly int[] ElevationPoint = new int[10];
        private static int _maxAzimuth = 130;
        /// <summary>
        /// Static initialisers run in textual order, so this starts at 130*2 = 260;
        /// SetAzimuthFromLatitude keeps it at twice the half-range.
        /// </summary>
        public static int TotalAzimuthDegrees = MaxAzimuth * 2;
        /// <summary>
        /// Whole pixels per degree; GetRectElevation and GetRectAzimuth return 0 while these are
        /// still zero.
        /// </summary>
        private static int _pixelsPerDegreeElevation;
        private static int _pixelsPerDegreeAzimuth;

        public static Image FisheyeToRectilinear(Image fisheye, double latitude)
        {
            SetAzimuthFromLatitude(latitude);

            // The fisheye circle is taken as centred in the image with half the smaller side as
            // its radius, e.g. 1000x800 gives radius 400 at (500, 400).
            int radius = fisheye.Width <= fisheye.Height ? fisheye.Width / 2 : fisheye.Height / 2;
            int xCenter = fisheye.Width / 2;
            int yCenter = fisheye.Height / 2;
            var center = new PointF(xCenter, yCenter);

            //read new dimensions from config
            var userConfiguration = UserConfiguration.GetSingleton();
            int newHeight = userConfiguration.RectilinearMaxHeight;
            int newWidth = userConfiguration.RectilinearMaxWidth;

            //hyper-optimize this integer cache
            var bitmapCache = new BitmapColorCache((Bitmap)fisheye);

            // Integer division keeps a whole number of pixels per degree, so the chart can be
            // smaller than configured: width 1500 at 260 degrees gives 5 and Width 1300, and
            // height 700 gives 7 and Height 630.
            _pixelsPerDegreeAzimuth = newWidth / TotalAzimuthDegrees;
            Width = _pixelsPerDegreeAzimuth * TotalAzimuthDegrees;
            _pixelsPerDegreeElevation = newHeight / MaxRectilinearElevation;
            Height = _pixelsPerDegreeElevation * MaxRectilinearElevation;
            var bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(96, 96);

            //initialize pixel lookup
            for (int j = 0; j < Fisheye.ElevationFactor.Length; j++)
                ElevationPoint[j] =
                    (int) Math.Round(radius*Fisheye.ElevationFactor[j], MidpointRounding.AwayFromZero);

            // Sweeping starts at the left edge, and each output column advances
            // 1/_pixelsPerDegreeAzimuth degrees, e.g. 0.2 degrees at 5 pixels per degree.
            float sweepDegree = -_maxAzimuth;
            int az = 0;

            //faster pixel manipulation using pointer
            var bmpData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                          ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var source = bmpData.Scan0;
            int stride = bmpData.Stride;
            unsafe
            {
                var fisheyeWidth = fisheye.Width;
                var fisheyeHeight = fisheye.Height;

                // Each inner pass produces one output column, Width in total, by walking a ray
                // from the fisheye rim toward the centre.
                for (int i = 0; i < TotalAzimuthDegrees; i++) //column (cartesian azimuth)
                {
                    for (int p = 0; p < _pixelsPerDegreeAzimuth; p++) //pixel per column (higher zoom)
                    {
                        float sweepAngleInRadians = GetSweepAngleInRadians(sweepDegree);
                        var outerPoint = GetOuterPointF(radius, sweepAngleInRadians);

                        //translate to top right
                        outerPoint.X += xCenter;
                        // Image y grows downward, so the mathematical y of the rim point is
                        // subtracted from the centre row.
                        outerPoint.Y = yCenter - outerPoint.Y;

                        // The rim can reach exactly Width or Height when the radius is half an
                        // even side, so the point is pulled back inside the source.
                        if (outerPoint.X >= fisheye.Width)
                        {
                            outerPoint.X = fisheye.Width - 1;
                        }
                        else if (outerPoint.X < 0)
                        {
                            outerPoint.X = 0;
                        }

                        if (outerPoint.Y >= fisheye.Height)
                        {
                            outerPoint.Y = fisheye.Height - 1;
                        }
                        else if (outerPoint.Y < 0)
                        {
                            outerPoint.Y = 0;
                        }

                        // Rows are written bottom-up: pixel starts one past the last row and is
                        // pre-decremented, so the rim sample at elevation 0 lands in row Height-1.
                        int pixel = Height;
                        int elevationSlope = 0;
                        double error = 0;
                        double roundCnt = 0;
                        int cacheOffset = az*3; //3bpp
                        for (int j = 0; j < radius; j++) //row in column, 1 pixel per elevation degree
                        {
                            int stretchCoefficient, localSlope;
                            // On entering a slice between two ElevationPoint boundaries,
                            // stretchCoefficient is the pixel height of 10 degrees of elevation,
                            // and error is output rows per source sample, e.g. 70 rows over 35
                            // samples gives 2.0.
                            if (j == ElevationPoint[elevationSlope])
                            {
                                elevationSlope++;
                                localSlope = ElevationPoint[elevationSlope] - ElevationPoint[(elevationSlope - 1)];
                                stretchCoefficient = _pixelsPerDegreeElevation*10;
                                //Stretch factor*scaling factor
                                error = (double) stretchCoefficient/(localSlope);
                                roundCnt = 0;
                            }

                            // Each step passes the fraction j/radius for the line from the rim
                            // point to the centre.
                            var fisheyeLinePtF = outerPoint.GetPointAlongLine(center, (float) j/radius);
                                //1:1 correspondance to elevation
                            int x = (int) Math.Round(fisheyeLinePtF.X, MidpointRounding.AwayFromZero);
                            int y = (int) Math.Round(fisheyeLinePtF.Y, MidpointRounding.AwayFromZero);

                            //bounds check
                            if (x >= fisheyeWidth)
                            {
                                x = fisheyeWidth - 1;
                            }
                            else if (x < 0)
                            {
                                x = 0;
                            }

                            if (y >= fisheyeHeight)
                            {
                                y = fisheyeHeight - 1;
                            }
                            else if (y < 0)
                            {
                                y = 0;
                            }

                            var pixelColor = bitmapCache[x, y];
                            byte blue = pixelColor.B;
                            byte green = pixelColor.G;
                            byte red = pixelColor.R;


                            // roundCnt carries the fractional rows still owed; each sample adds
                            // error and writes its whole part, so with error 1.4 the first three
                            // samples write 1, 1 and 2 rows, leaving 0.2.
                            roundCnt += error;
                            // On the last sample before the next boundary the total is rounded to
                            // nearest, so no fraction carries into the next slice.
                            if (j == ElevationPoint[elevationSlope] - 1)
                            {
                                //Sanity check: if by the end of the pixel slice we have an error pixel, round up to ensure full.
                                roundCnt = Math.Round(roundCnt);
                            }

                            if (roundCnt >= 1)
                            {
                                int numElevationPixelsInSlice = (int) roundCnt;
                                //+/- N/A and shouldn't happen unless SLAT stretches are <1=>impossibru
                                roundCnt -= numElevationPixelsInSlice;
                                for (int n = 0; n < numElevationPixelsInSlice; n++)
                                {
                                    //DirectBitmap manipulation -inverted Y - poor man's 2d array index
                                    var pixelRow = (byte*) (void*) source + (--pixel*stride);
                                    pixelRow[cacheOffset] = blue;
                                    pixelRow[cacheOffset + 1] = green;
                                    pixelRow[cacheOffset + 2] = red;
                                }
                            }
                        }

                        sweepDegree += 1f/_pixelsPerDegreeAzimuth;
                        az++;
                    }
                }
            }

            bitmap.UnlockBits(bmpData);

            return bitmap;
        }

        /// <summary>
        /// Treats the source as 360 degrees wide with azimuth 0 at its horizontal middle, and
        /// stretches the span from -MaxAzimuth to +MaxAzimuth over the upper half of its height
        /// onto the whole chart; width 3600 at 130 degrees crops x from 500 to 3100.
        /// </summary>
        public static Image IphoneAppToRectilinear(Image iphone, double latitude)
        {
            SetAzimuthFromLatitude(latitude);

            float scaleFactor = iphone.Width/360.0f;

            var userConfiguration = UserConfiguration.GetSingleton();
            int newHeight = userConfiguration.RectilinearMaxHeight;
            int newWidth = userConfiguration.RectilinearMaxWidth;

            _pixelsPerDegreeAzimuth = newWidth / TotalAzimuthDegrees;
            Width = _pixelsPerDegreeAzimuth * TotalAzimuthDegrees;
            _pixelsPerDegreeElevation = newHeight / MaxRectilinearElevation;
            Height = _pixelsPerDegreeElevation * MaxRectilinearElevation;
            var bitmap = new Bitmap(Width, Height, PixelFormat.Format24bppRgb);
            bitmap.SetResolution(96, 96);

            var rectangle = new RectangleF(0, 0, Width, Height);
            var sourceRect = new RectangleF((180 - MaxAzimuth)*scaleFactor, 0, MaxAzimuth*2*scaleFactor, iphone.Height/2f);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                graphics.DrawImage(iphone, rectangle, sourceRect, GraphicsUnit.Pixel);
            }
            return bitmap;
        }

        /// <summary>
        /// Picks the azimuth half-range from the latitude's size, ignoring its sign: 180 below 25
        /// and from 60 up, 130 from 25 to under 50, 145 from 50 to under 60; -55 thus gives 145 and
        /// a total of 290.
        /// </summary>
        private static void SetAzimuthFromLatitude(double latitude)
        {
            var abslat = Math.Abs(latitude);
            if (abslat < 25.0)
            {
                _maxAzimuth = 180;
            }
            else if (abslat < 50)
            {
                _maxAzimuth = 130;
            }
            else if (abslat < 60)
            {
                _maxAzimuth = 145;
            }
            else
            {
                _maxAzimuth = 180;
            }
            TotalAzimuthDegrees = _maxAzimuth*2;
        }

        /// <summary>
        /// Adopts the layout of an existing chart so the point methods work without converting an
        /// image; a different latitude changes the azimuth range and so every x mapping.
        /// </summary>
        public static void SetRectilinearDimensions(Image rectilinear, double latitude)
        {
            SetAzimuthFromLatitude(latitude);
            int totalAzimuthDegrees = _maxAzimuth*2;
            _pixelsPerDegreeAzimuth = rectilinear.Width/totalAzimuthDegrees;
            Width = _pixelsPerDegreeAzimuth*totalAzimuthDegrees;
            _pixelsPerDegreeElevation = rectilinear.Height/MaxRectilinearElevation;
            Height = _pixelsPerDegreeElevation*MaxRectilinearElevation;
        }

        #region functions

        public static int Width { get; private set; }

        public static int Height { get; private set; }

        /// <summary>
        /// Inverts the y mapping of Point: (Height - y) / pixels per degree, clamped to 0..90; y =
        /// 350 with Height 630 and 7 pixels per degree gives 40.
        /// </summary>
        public static double GetRectElevation(PointF unscaledPoint)
        {
            double elevation = 0;

            if (_pixelsPerDegreeElevation > 0)
            {
                elevation = (Height - unscaledPoint.Y)/_pixelsPerDegreeElevation;

                //clamp values.
                if (elevation < 0)
                {
                    elevation = 0;
                }
                else if (elevation > 90)
                {
                    elevation = 90;
                }
            }

            return elevation;
        }

        /// <summary>
        /// Inverts the x mapping, x / pixels per degree minus the half-range, clamped to plus or
        /// minus _maxAzimuth; x = 650 at 5 pixels per degree and 130 gives 0.
        /// </summary>
        public static double GetRectAzimuth(PointF unscaledPoint)
        {
            double azimuth = 0;
            if (_pixelsPerDegreeAzimuth > 0)
            {
                azimuth = unscaledPoint.X/_pixelsPerDegreeAzimuth;
                azimuth -= _maxAzimuth;
            }

            //clamp values.
            if (azimuth > _maxAzimuth)
            {
                azimuth = _maxAzimuth;
            }
            else if (azimuth < -_maxAzimuth)
            {
                azimuth = -_maxAzimuth;
            }

            return azimuth;
        }

        /// <summary>
        /// Turns a sweep angle (0 straight up, positive to the right) into a counterclockwise angle
        /// from +x; every branch equals 90 - sweepDegree, with 360 added above 90, so -30 gives 120
        /// and 120 gives 330 before conversion to radians.
        /// </summary>
        private static float GetSweepAngleInRadians(float sweepDegree)
        {
            float sweepAngle;
            if (sweepDegree <= 0)
            {
                sweepAngle = Math.Abs(sweepDegree) + 90;
            }
            else if (sweepDegree <= 90)
            {
                sweepAngle = 90 - sweepDegree;
            }
            else
            {
                sweepAngle = 360 - (sweepDegree - 90);
            }

            sweepAngle *= 0.0174532925f;
            return sweepAngle;
        }

        /// <summary>
        /// Point on a circle around the origin with y pointing up; the caller shifts it into image
        /// coordinates.
        /// </summary>
        private static PointF GetOuterPointF(float radius, float angleInRadians)
        {
            float outerX = radius*(float) Math.Cos(angleInRadians);
            float outerY = radius*(float) Math.Sin(angleInRadians);

            return new PointF(outerX, outerY);
        }

        /// <summary>
        /// Takes elevation and azimuth from the Fisheye helpers, clamps only the azimuth, and
        /// places them with the same formulas as Point.
        /// </summary>
        public static PointF TranslateFisheyePoint(PointF levelPoint, PointF referencePoint, SunpathType sunpathType)
        {
            double elevation = Fisheye.Elevation(levelPoint, referencePoint, sunpathType);

            double azimuth = Fisheye.Azimuth(levelPoint, referencePoint);

            if (azimuth < -_maxAzimuth)
                azimuth = -_maxAzimuth;
            else if (azimuth > _maxAzimuth)
                azimuth = _maxAzimuth;

            var pointX = (float)((azimuth + _maxAzimuth) * _pixelsPerDegreeAzimuth);
            var pointY = (float)(Height - (elevation * _pixelsPerDegreeElevation));

            return new PointF(pointX, pointY);
        }

        /// <summary>
        /// Forward mapping: x = (azimuth + half-range) * pixels per degree and y = Height -
        /// elevation * pixels per degree, so azimuth 0 at elevation 40, with 5 and 7 pixels per
        /// degree on a 630-high chart, gives (650, 350).
        /// </summary>
        public static PointF Point(double azimuth, double elevation)
        {
            double el = elevation;
            if (el < 0)
            {
                el = 0;
            }
            else if (el > 90)
            {
                el = 90;
            }
            double az = azimuth;
            if (az < -_maxAzimuth)
            {
                az = -_maxAzimuth;
            }
            if (az > _maxAzimuth)
            {
                az = _maxAzimuth;
            }
            var pointX = (float) ((az + _maxAzimuth)*_pixelsPerDegreeAzimuth);
            var pointY = (float) (Height - (el*_pixelsPerDegreeElevation));

            //temp-hack
            if (pointX >= (Width - 1))
            {
                pointX = Width - 1;
            }
            if (pointY >= (Height - 1))
            {
                pointY = Height - 1;
            }

            return new PointF(pointX,  pointY);
        }

        public static int MaxAzimuth
        {
            get { return _maxAzimuth; }
        }

        #endregion
    }
}

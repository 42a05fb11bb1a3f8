/*
 * Draws a 24-bit RGB bitmap in which each pixel's color shows how unshaded the scene is at that
 * point, estimated from a list of survey points. With one point, the whole image takes that
 * point's color. With more, each pixel's value is interpolated by inverse-distance weighting with
 * power two. That value is then turned into a color by linear blending between fixed gradient
 * stops running from black through red, orange and yellow to white. The constructor only stores
 * its inputs; all work happens in GenerateBitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using GeneralHelpers = BrinoTra.Types.GeneralHelpers;

namespace BrinoTra.Types.ImageProcessing
{
    public class Heatmap
    {
        /// <summary>
        /// Survey points in pixel coordinates, each with its unshaded fraction; the list is held by
        /// reference, not copied.
        /// </summary>
        private readonly List<SolarSurveyPosition> _positions;
        private readonly int _width;
        private readonly int _height;

        /// <summary>
        /// Stops must stay sorted by ascending Percent and run from 0.0 to 1.0, because the lookup
        /// walks them in order and reads the stop after the one it picks.
        /// </summary>
        private readonly SparseColorMap[] _sparseList = new[]
            {
                new SparseColorMap(0.00d, 0, 0, 0), 
                new SparseColorMap(0.50d, 160, 48, 0), 
                new SparseColorMap(0.70d, 255, 0, 0), 
                new SparseColorMap(0.80d, 255, 128, 0), 
                new SparseColorMap(0.90d, 255, 255, 0),
                new SparseColorMap(1.00d, 255, 255, 255),
            };

        public Heatmap(List<SolarSurveyPosition> positions, int width, int height)
        {
            _positions = positions;
            _width = width;
            _height = height;
        }
 
        public Bitmap GenerateBitmap()
        {
            // With no survey points there is nothing to interpolate, so the caller gets null
            // rather than an image.
            if (_positions.Count == 0)
            {
                return null;
            }

            var bmp = new Bitmap(_width, _height, PixelFormat.Format24bppRgb);
            bmp.SetResolution(96, 96);

            // lock for faster processing - allows iteration over pixels
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            unsafe
            {
                // Writes go straight into the locked pixel memory. In 24bpp format each pixel is
                // three bytes in blue, green, red order, which is why B is stored first.
                var p = (Byte*)data.Scan0.ToPointer();

                for (int y = 0; y < _height; y++)
                {
                    // The byte offset restarts on each row, while the row pointer itself advances
                    // by Stride, which can exceed width times three because rows may be padded.
                    int pixel = 0;

                    for (int x = 0; x < _width; x++)
                    {
                        Color unshadedColor;

                        // A single point gives every pixel the same color; the multi-point
                        // overload would throw here because it needs at least two points.
                        if (_positions.Count == 1)
                        {
                            unshadedColor = GetUnshadedColor(_positions[0].UnshadedPercent);
                            p[pixel] = unshadedColor.B;
                            p[pixel + 1] = unshadedColor.G;
                            p[pixel + 2] = unshadedColor.R;
                        }
                        else
                        {
                            unshadedColor = GetUnshadedColor(x, y);
                            p[pixel] = unshadedColor.B;
                            p[pixel + 1] = unshadedColor.G;
                            p[pixel + 2] = unshadedColor.R;
                        }

                        pixel += 3;
                    }

                    p += data.Stride;
                }
            }

            bmp.UnlockBits(data);

            return bmp;
        }

        /// <summary>
        ///   Gets the unshaded color at the specified point using an inverse distance weighting
        ///   of all of the unshaded values.
        /// </summary>
        /// <param name = "x">The x.</param>
        /// <param name = "y">The y.</param>
        private Color GetUnshadedColor(int x, int y)
        {
            int count = _positions.Count;
            if (count < 2)
            {
                throw new ArgumentException("This argument requires at least two survey positions.");
            }

            double[] distances = new double[count];
            for (int i = 0; i < count; i++)
            {
                SolarSurveyPosition pos = _positions[i];
                double deltaX = x - pos.Position.X;
                double deltaY = y - pos.Position.Y;
                double hypD = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
                distances[i] = hypD;
            }

            double[] weights = new double[count];
            for (int i = 0; i < count; i++)
            {                
                // Each weight is d^-2 divided by the sum of d^-2 over all points. For distances 1
                // and 2, the terms are 1 and 0.25 and the sum is 1.25, so the weights are 0.8 and
                // 0.2. With percents 1.0 and 0.5, the pixel gets 0.9, which maps to the yellow
                // stop (255, 255, 0).
                double toTheNegativeNthPower = Math.Pow(distances[i], -2);

                // When the pixel lies exactly on a point, its distance is 0 and Math.Pow yields
                // infinity, so that point gets weight 1. Every other point gets 0 because the
                // shared sum is then infinite too, so the pixel takes the surveyed value.
                if (!double.IsInfinity(toTheNegativeNthPower))
                {
                    double denomSum = 0;
                    for (int s = 0; s < count; s++)
                    {
                        denomSum += Math.Pow(distances[s], -2);
                    }

                    if (!double.IsInfinity(denomSum))
                    {
                        double w = toTheNegativeNthPower / denomSum;
                        weights[i] = w;
                    }
                    else
                    {
                        weights[i] = 0.0;
                    }
                }
                else
                {
                    weights[i] = 1.0;
                }
            }

            double unshadedPercent = 0.0;

            for (int i = 0; i < count; i++)
            {
                unshadedPercent += weights[i] * _positions[i].UnshadedPercent;
            }

            Color unshadedColor = GetUnshadedColor(unshadedPercent);

            return unshadedColor;
        }

        /// <summary>
        /// Gets the unshaded color from the list of colors.
        /// </summary>
        /// <param name="percent">The percent.</param>
        public Color GetUnshadedColor(double percent)
        {
            // Values outside 0 to 1 are clamped first, so the lookup below always lands between
            // two stops.
            if (percent < 0)
            {
                percent = 0;
            }
            else
            {
                if (percent > 1)
                {
                    percent = 1;
                }
            }

            // First determine the two colors that the input percent fall between in the sparse color list
            int lowerIndex = 0;
            // Starting at the second stop, a percent that WithinTolerance matches to a stop at
            // 0.001 returns that stop's color directly. Otherwise the first stop above the percent
            // fixes the pair to blend. A percent of exactly 0 is below the 0.5 stop, so it blends
            // from index 0 with delta 0 and comes out black.
            for (int i = 1; i < _sparseList.Length; i++)
            {
                if (GeneralHelpers.WithinTolerance(_sparseList[i].Percent, percent, 0.001))
                {
                    return _sparseList[i].Color;
                }

                if (_sparseList[i].Percent > percent)
                {
                    lowerIndex = i - 1;
                    break;
                }
            }

            double lowerPct = _sparseList[lowerIndex].Percent;
            double upperPct = _sparseList[lowerIndex + 1].Percent;
            // delta is the fraction of the way from the lower stop to the upper one. For 0.6,
            // between 0.5 (160, 48, 0) and 0.7 (255, 0, 0), delta is 0.5, and the channels become
            // 207, 24 and 0 after truncation.
            double delta = (percent - lowerPct) / (upperPct - lowerPct);

            Color lowerBound = _sparseList[lowerIndex].Color;
            Color upperBound = _sparseList[lowerIndex + 1].Color;

            int red = (int)(lowerBound.R + (upperBound.R - lowerBound.R) * delta) & 0xff;
            int green = (int)(lowerBound.G + (upperBound.G - lowerBound.G) * delta) & 0xff;
            int blue = (int)(lowerBound.B + (upperBound.B - lowerBound.B) * delta) & 0xff;

            Color ret = Color.FromArgb(0xff, red, green, blue);

            return ret;
        }
    }
}

/*
 * Draws a thumbnail of a source image, scaled by a factor from GeneralHelpers, and marks its
 * top-right corner with a badge. The badge shows the one-based point number on a light green
 * ellipse, or a red ellipse with "!" when the point is disabled or the index passed in was -1.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace BrinoTra.Types
{
    /// <summary>
    /// Handles creating thumbnail images for a trace point.
    /// </summary>
    public static class TraceThumbnail
    {
        /// <summary>
        /// Gets the thumbnail image.
        /// </summary>
        /// <param name="sourceImage">The source image.</param>
        /// <param name="pointIndex">The reference index.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="size">The size.</param>
        /// <param name="font">The font.</param>
        /// <returns>The thumbnail image.</returns>
        public static Image GetThumbnailImage(Image sourceImage, int pointIndex, bool enabled, SizeF size, Font font)
        {
            // increase point index to be one based
            pointIndex++;

            // get the sized box
            RectangleF sizeBox = new RectangleF(GeneralHelpers.OriginF, size);
            // The whole source image is the area drawn, so nothing is cropped.
            RectangleF sourceBox = new RectangleF(0, 0, sourceImage.Width, sourceImage.Height);

            float ratio = GeneralHelpers.GetScaleFactor(sizeBox, sourceBox);
            float width = sourceImage.Width / ratio;
            // Both sides are divided by the same factor, which keeps the aspect ratio; a factor of
            // 2 turns 400x300 into 200x150.
            float height = sourceImage.Height / ratio;

            RectangleF targetBox = new RectangleF(0, 0, width, height);
            // The int casts truncate fractional sizes, so a height of 150.7 gives a 150-pixel
            // bitmap.
            Bitmap temp = new Bitmap((int)targetBox.Width, (int)targetBox.Height, PixelFormat.Format24bppRgb);
            temp.SetResolution(96, 96);

            using(Graphics g = Graphics.FromImage(temp))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.DrawRectangle(Pens.White, Rectangle.Round(targetBox));
                // The white fill sits under the image, so any transparent source pixels end up
                // white.
                g.FillRectangle(Brushes.White, targetBox);
                g.DrawImage(sourceImage, targetBox, sourceBox, GraphicsUnit.Pixel);

                // highlight the circle
                if (!enabled || pointIndex == 0)
                {
                    SizeF offSize = g.MeasureString("!", font);

                    // The badge is sized to the measured text and set 10 pixels in from the right
                    // edge at the top; a 12-wide badge on a 200-wide thumbnail starts at x 178.
                    float offX = targetBox.Width - offSize.Width - 10;
                    RectangleF offRec = new RectangleF(offX, 0, offSize.Width, offSize.Height);

                    // The fill is drawn first so that the outline and the text stay visible on top
                    // of it.
                    g.FillEllipse(Brushes.Red, offRec);
                    g.DrawEllipse(Pens.Gray, offRec);
                    g.DrawString("!", font, Brushes.Black, offRec, StringFormat.GenericDefault);
                }
                else
                {
                    SizeF offSize = g.MeasureString(pointIndex.ToString(System.Globalization.CultureInfo.CurrentCulture), font);

                    float offX = targetBox.Width - offSize.Width - 10;
                    RectangleF offRec = new RectangleF(offX, 0, offSize.Width, offSize.Height);

                    g.FillEllipse(Brushes.LightGreen, offRec);
                    g.DrawEllipse(Pens.Gray, offRec);
                    g.DrawString(pointIndex.ToString(System.Globalization.CultureInfo.CurrentCulture), font, Brushes.Black, offRec, StringFormat.GenericDefault);
                }
            }

            // Only the Graphics is disposed here; the bitmap is returned to the caller, who owns
            // it.
            return temp;
        }
    }
}

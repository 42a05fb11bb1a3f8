using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BrinoTra.Types
{

	public static class ImageHelpers
	{
        public static Image 
        GetRasterizedReasonableImage(Image imageIn, float skewFactor, bool skipImageResize)
        {
            // The scale factor divides the size, so a factor above 1 shrinks the image and below 1
            // enlarges it.
            RectangleF baseRect = new RectangleF(0, 0, imageIn.Width, imageIn.Height);

            // determine image scale
            float scaleFactor = skipImageResize ? 1 : GetScaleFactor(ImageMaxRectangle.Size, baseRect.Size);
            // Skew above 1 widens the output and below 1 heightens it; exactly 1 leaves the aspect
            // unchanged. Example: 1600x900 with skew 1 against 1280x960 gives factor 1.25 and
            // output 1280x720.
            float outWidth = (imageIn.Width * Math.Max(1, skewFactor)) / scaleFactor;
            // A skew of zero or less gives an infinite or negative height here and the Bitmap call
            // fails.
            float outHeight = (imageIn.Height / Math.Min(1, skewFactor)) / scaleFactor;
            RectangleF outputRect = new RectangleF(0, 0, outWidth, outHeight);

            // create a new image resembling the original, but with skewed dimensions in order to maintain 4:3 aspect for printing
            Bitmap finalImage = new Bitmap((int)outputRect.Width, (int)outputRect.Height, PixelFormat.Format24bppRgb);
            // Fixed 96 dpi so the printed size follows the pixel count rather than the source
            // resolution.
            finalImage.SetResolution(96, 96);

            Graphics g = Graphics.FromImage(finalImage);
            try
            {
                // draw the rectangle that bounds the rendered image, such that the final image gets some white
                // padding around it
                g.DrawRectangle(Pens.White, Rectangle.Round(outputRect));

                // fill the image background with white
                g.FillRectangle(Brushes.White, outputRect);

                // render the original image scaled to fit the final image
                g.DrawImage(imageIn, outputRect, baseRect, GraphicsUnit.Pixel);
            }
            finally
            {
                if (g != null)
                    g.Dispose();
            }

            return finalImage;
        }

        // uniformly scales the source rectangle to fit the destination rectangle, such that no dimension of
        // the source rect will exceed the destination
        public static RectangleF 
        GetScaledRectangle(RectangleF destination, RectangleF source)
        {
            float scaleFactor = GetScaleFactor(destination.Size, source.Size);

            // Both sides share one factor, so the aspect ratio is kept and the larger overshoot
            // fits exactly.
            float scaledWidth = source.Width / scaleFactor;
            float scaledHeight = source.Height / scaleFactor;

            return new RectangleF(0, 0, scaledWidth, scaledHeight);
        }

        public static readonly RectangleF ImageSmallRectangle = new RectangleF(GeneralHelpers.OriginF, new SizeF(800, 600));
        public static readonly RectangleF ImageMaxRectangle = new RectangleF(GeneralHelpers.OriginF, new SizeF(1280, 960));

        public static Image
        GetScaledImage(Image imageIn, RectangleF maxBounds)
        {
            RectangleF baseRect = new RectangleF(0, 0, imageIn.Width, imageIn.Height);

            // determine image scale
            float scaleFactor = GetScaleFactor(maxBounds.Size, baseRect.Size);
            // Sizes are truncated when the Bitmap is made, so the output may be up to one pixel
            // short of the bounds.
            float outWidth = imageIn.Width / scaleFactor;
            float outHeight = imageIn.Height / scaleFactor;
            RectangleF outputRect = new RectangleF(0, 0, outWidth, outHeight);

            // create a new image resembling the original, but scaled per computed scale factor
            Bitmap finalImage = new Bitmap((int)outputRect.Width, (int)outputRect.Height,
                                           PixelFormat.Format24bppRgb);

            using (Graphics gfx = Graphics.FromImage(finalImage))
            {
                // draw the rectangle that bounds the rendered image
                gfx.DrawRectangle(Pens.White, Rectangle.Round(outputRect));

                // fill the image background with white
                gfx.FillRectangle(Brushes.White, outputRect);

                // render the original image scaled to fit the final image
                gfx.DrawImage(imageIn, outputRect, baseRect, GraphicsUnit.Pixel);
            }

            return finalImage;
        }

	    private static float
	    GetScaleFactor(SizeF scaleToRectangle, SizeF referenceRect)
	    {
            // Ratio of source to target on each axis; the larger one is returned so both sides
            // fit. Example: 2560x960 against 1280x960 gives 2.
            float widthScale = referenceRect.Width/scaleToRectangle.Width;
            float heightScale = referenceRect.Height/scaleToRectangle.Height;

            return Math.Max(widthScale, heightScale);
	    }
        
        public static Bitmap 
        ResizeImage(Image image, int width, int height)
        {
            // Stretches to the given size without keeping the aspect ratio; resolution is copied
            // from the source.
            var newImage = new Bitmap(width, height);
            newImage.SetResolution(image.HorizontalResolution, image.VerticalResolution);
            
            using (Graphics graphics = Graphics.FromImage(newImage))
            {
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.DrawImage(image, 0, 0, newImage.Width, newImage.Height);
            }

            return newImage;
        }
    }
}

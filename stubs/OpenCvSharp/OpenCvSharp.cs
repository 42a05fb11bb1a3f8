// Stand-in for the OpenCvSharp 2 API (a .NET wrapper of OpenCV), which no registry serves for
// Mono on x64 and arm64. Only the members that BrinoTra.Controls.CroppingControl calls are here;
// they do the pixel work in managed code on 8-bit images with one or three (BGR) channels.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace OpenCvSharp
{
    public enum BitDepth
    {
        U8 = 8
    }

    public enum ColorConversion
    {
        BgrToGray
    }

    public struct CvPoint
    {
        public int X;
        public int Y;

        public CvPoint(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public struct CvSize
    {
        public int Width;
        public int Height;

        public CvSize(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }

    /// <summary>
    /// A rectangle. Setting Left or Top moves it; setting Right or Bottom moves that edge only.
    /// </summary>
    public struct CvRect
    {
        public int X;
        public int Y;
        public int Width;
        public int Height;

        public CvRect(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int Left { get { return X; } set { X = value; } }
        public int Top { get { return Y; } set { Y = value; } }
        public int Right { get { return X + Width; } set { Width = value - X; } }
        public int Bottom { get { return Y + Height; } set { Height = value - Y; } }
        public CvSize Size { get { return new CvSize(Width, Height); } }
    }

    public struct CvScalar
    {
        public double Val0;
        public double Val1;
        public double Val2;
        public double Val3;

        public CvScalar(double v0, double v1, double v2, double v3)
        {
            Val0 = v0;
            Val1 = v1;
            Val2 = v2;
            Val3 = v3;
        }
    }

    public struct CvColor
    {
        public byte R;
        public byte G;
        public byte B;

        public CvColor(byte r, byte g, byte b)
        {
            R = r;
            G = g;
            B = b;
        }
    }

    /// <summary>
    /// An image of 8-bit pixels stored row by row, BGR order for three channels. With a region of
    /// interest set, pixel access, Size and copies address that region.
    /// </summary>
    public class IplImage : IDisposable
    {
        private readonly byte[] data;
        private CvRect? roi;

        public IplImage(int width, int height, BitDepth depth, int channels)
        {
            // This stub builds only 8-bit images of one or three channels and throws
            // NotSupportedException for anything else. OpenCvSharp's IplImage also creates other
            // depths and channel counts.
            if (depth != BitDepth.U8 || (channels != 1 && channels != 3))
            {
                throw new NotSupportedException("Only 8-bit images with 1 or 3 channels are supported.");
            }
            Width = width;
            Height = height;
            Depth = depth;
            NChannels = channels;
            data = new byte[width * height * channels];
        }

        public IplImage(CvSize size, BitDepth depth, int channels) : this(size.Width, size.Height, depth, channels)
        {
        }

        public int Width { get; private set; }
        public int Height { get; private set; }
        public BitDepth Depth { get; private set; }
        public int NChannels { get; private set; }

        public CvSize Size
        {
            get { return roi.HasValue ? roi.Value.Size : new CvSize(Width, Height); }
        }

        public void SetROI(CvRect rect)
        {
            roi = rect;
        }

        public void ResetROI()
        {
            roi = null;
        }

        internal int Offset(int row, int col)
        {
            int x = col + (roi.HasValue ? roi.Value.X : 0);
            int y = row + (roi.HasValue ? roi.Value.Y : 0);
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                throw new ArgumentOutOfRangeException("row", "The pixel lies outside the image.");
            }
            return (y * Width + x) * NChannels;
        }

        internal byte[] Data
        {
            get { return data; }
        }

        public CvColor this[int row, int col]
        {
            get
            {
                int i = Offset(row, col);
                return NChannels == 1 ? new CvColor(data[i], data[i], data[i]) : new CvColor(data[i + 2], data[i + 1], data[i]);
            }
            set
            {
                int i = Offset(row, col);
                if (NChannels == 1)
                {
                    data[i] = value.R;
                }
                else
                {
                    data[i] = value.B;
                    data[i + 1] = value.G;
                    data[i + 2] = value.R;
                }
            }
        }

        /// <summary>
        /// The body is empty in this stub because pixels live in a managed array. OpenCvSharp's
        /// Dispose releases the native image memory.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class Cv
    {
        public static IplImage CreateImage(CvSize size, BitDepth depth, int channels)
        {
            return new IplImage(size, depth, channels);
        }

        /// <summary>Copies the source's region of interest (or whole image) into the destination's.</summary>
        public static void Copy(IplImage src, IplImage dst)
        {
            CvSize size = src.Size;
            CvSize dstSize = dst.Size;
            if (size.Width != dstSize.Width || size.Height != dstSize.Height || src.NChannels != dst.NChannels)
            {
                throw new ArgumentException("The images differ in size or channels.");
            }
            for (int row = 0; row < size.Height; row++)
            {
                Buffer.BlockCopy(src.Data, src.Offset(row, 0), dst.Data, dst.Offset(row, 0), size.Width * src.NChannels);
            }
        }

        /// <summary>BGR to gray with the ITU-R BT.601 luma weights, as OpenCV does.</summary>
        public static void CvtColor(IplImage src, IplImage dst, ColorConversion code)
        {
            CvSize size = src.Size;
            // The conversion code is ignored, and only BGR to gray is done. OpenCvSharp's CvtColor
            // performs whichever conversion the code names.
            if (src.NChannels != 3 || dst.NChannels != 1)
            {
                throw new ArgumentException("BgrToGray needs a 3-channel source and a 1-channel destination.");
            }
            for (int row = 0; row < size.Height; row++)
            {
                for (int col = 0; col < size.Width; col++)
                {
                    int i = src.Offset(row, col);
                    double gray = 0.114 * src.Data[i] + 0.587 * src.Data[i + 1] + 0.299 * src.Data[i + 2];
                    dst.Data[dst.Offset(row, col)] = (byte)Math.Min(255, Math.Round(gray));
                }
            }
        }

        public static CvScalar Get2D(IplImage image, int row, int col)
        {
            int i = image.Offset(row, col);
            return image.NChannels == 1
                ? new CvScalar(image.Data[i], 0, 0, 0)
                : new CvScalar(image.Data[i], image.Data[i + 1], image.Data[i + 2], 0);
        }
    }

    public static class BitmapConverter
    {
        /// <summary>Copies a bitmap into a 3-channel BGR image.</summary>
        public static IplImage ToIplImage(Bitmap bitmap)
        {
            // Every bitmap becomes three channels here, because LockBits converts it to 24-bit.
            // OpenCvSharp's converter gives one channel for 8-bit indexed bitmaps and four for
            // 32-bit ones.
            IplImage image = new IplImage(bitmap.Width, bitmap.Height, BitDepth.U8, 3);
            Rectangle bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            BitmapData bits = bitmap.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                int rowBytes = bitmap.Width * 3;
                for (int row = 0; row < bitmap.Height; row++)
                {
                    Marshal.Copy(new IntPtr(bits.Scan0.ToInt64() + (long)row * bits.Stride), image.Data, row * rowBytes, rowBytes);
                }
            }
            finally
            {
                bitmap.UnlockBits(bits);
            }
            return image;
        }
    }
}

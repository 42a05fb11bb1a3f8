/*
 * Reads every pixel of a bitmap once into a width-by-height Color array, so later lookups by x and
 * y need no locking or GDI+ call. The constructor does all the reading, and the indexer reads or
 * overwrites cached entries without touching the source bitmap.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace BrinoTra.Types.ImageProcessing
{
    public class BitmapColorCache
    {
        /// <summary>
        /// Keyed by packed RGB, so each distinct colour builds its Color once and later pixels with
        /// the same key reuse the stored value.
        /// </summary>
        private readonly Dictionary<long, Color> colorDict = new Dictionary<long, Color>();
        private readonly Color[,] bitmapColorCache;
        private readonly int width;
        private readonly int height;

        public BitmapColorCache(Bitmap bitmap)
        {
            width = bitmap.Width;
            height = bitmap.Height;
            bitmapColorCache = new Color[bitmap.Width, bitmap.Height];

            var bmpData = bitmap.LockBits(new Rectangle(0, 0, bitmap.Width, bitmap.Height),
                                          ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            var inputWidth = bitmap.Width;
            var inputHeight = bitmap.Height;

            unsafe
            {
                for (int y = 0; y < inputHeight; y++)
                {
                    // Stride is used instead of width*3 because GDI+ pads each row to a multiple
                    // of four bytes.
                    var pixelRow = (byte*) bmpData.Scan0 + y*bmpData.Stride;
                    for (int x = 0; x < inputWidth; x++)
                    {
                        int xBpp = x*3; //3bpp
                        // Format24bppRgb stores each pixel as blue, green, red in memory order.
                        byte b = pixelRow[xBpp];
                        byte g = pixelRow[xBpp + 1];
                        byte r = pixelRow[xBpp + 2];

                        // Packs the channels into 24 bits, e.g. r=1, g=2, b=3 gives 0x010203.
                        long key = ((long) r << 16) | (g << 8) | b;

                        Color c;
                        if (!colorDict.TryGetValue(key, out c))
                        {
                             c = Color.FromArgb(255, r, g, b);
                            this.colorDict.Add(key, c);
                        }

                        this.bitmapColorCache[x, y] = c;
                    }
                }
            }
            bitmap.UnlockBits(bmpData);
        }

        public int Width
        {
            get { return width; }
        }

        public int Height
        {
            get { return height; }
        }

        public Color this[long x, long y]
        {
            get
            {
                return this.bitmapColorCache[x, y];
            }
            set
            {
                this.bitmapColorCache[x, y] = value; 
            }
        }
    }
}

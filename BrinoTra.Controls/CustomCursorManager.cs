using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BrinoTra.Controls
{
    /// <summary>
    /// Makes cursors from pictures. The picture is written as a 32-bit .cur image with its hot
    /// spot, which both Windows and Mono load through Cursor(Stream); pixels less than half opaque
    /// are transparent.
    /// </summary>
    public static class CustomCursorManager
    {
        public static Cursor CreateCursor(Bitmap bitmap, int hotSpotX, int hotSpotY)
        {
            int width = bitmap.Width;
            int height = bitmap.Height;
            int maskStride = ((width + 31) / 32) * 4;
            int colorSize = width * height * 4;
            int maskSize = maskStride * height;

            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // header: reserved, type 2 (cursor), one image
            writer.Write((short)0);
            writer.Write((short)2);
            writer.Write((short)1);
            // directory entry; a size of 256 is written as 0
            writer.Write((byte)width);
            writer.Write((byte)height);
            writer.Write((byte)0);
            writer.Write((byte)0);
            writer.Write((short)hotSpotX);
            writer.Write((short)hotSpotY);
            writer.Write(40 + colorSize + maskSize);
            writer.Write(6 + 16);
            // bitmap header; the height counts the colour rows and the mask rows
            writer.Write(40);
            writer.Write(width);
            writer.Write(height * 2);
            writer.Write((short)1);
            writer.Write((short)32);
            writer.Write(0);
            writer.Write(colorSize + maskSize);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            writer.Write(0);
            // rows are stored bottom up: first the BGRA colours, then the 1-bit mask (1 = transparent)
            for (int y = height - 1; y >= 0; y--)
            {
                for (int x = 0; x < width; x++)
                {
                    Color color = bitmap.GetPixel(x, y);
                    writer.Write(color.B);
                    writer.Write(color.G);
                    writer.Write(color.R);
                    writer.Write(color.A);
                }
            }
            for (int y = height - 1; y >= 0; y--)
            {
                byte[] row = new byte[maskStride];
                for (int x = 0; x < width; x++)
                {
                    if (bitmap.GetPixel(x, y).A < 128)
                        row[x / 8] |= (byte)(0x80 >> (x % 8));
                }
                writer.Write(row);
            }
            writer.Flush();
            stream.Position = 0;
            return new Cursor(stream);
        }
    }
}

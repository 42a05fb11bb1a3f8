/*
 * Single-channel 8-bit image kept as one row-major byte array, either converted from a bitmap or
 * created blank at a given size; the indexer maps (row, column) to row × width + column.
 */
using System.Drawing;

namespace BrinoTra.Types.ImageProcessing
{
	public class GrayscaleByteImage
	{
		private readonly byte[] byteImage;
		private readonly int width;
		private readonly int height;

		public GrayscaleByteImage(Bitmap bitmap)
		{
			width = bitmap.Width;
			height = bitmap.Height;

			byteImage = new byte[width * height];

			int index = 0;
			for (int row = 0; row < height; row++)
			{
				for (int column = 0; column < width; column++)
				{
					Color pixel = bitmap.GetPixel(column, row);
					// Weighted luma truncated to a byte: pixel (100, 200, 50) gives 30 + 118 + 5.5
					// = 153.5, stored as 153.
					float redOhm = pixel.R * 0.3f;
					float greenOhm = pixel.G * 0.59f;
					float blueOhm = pixel.B * 0.11f;
					byte ohm = (byte)(redOhm + greenOhm + blueOhm);

					byteImage[index++] = ohm;
				}
			}
		}
		public GrayscaleByteImage(int width, int height)
		{
			this.width = width;
			this.height = height;

			byteImage = new byte[width * height];
		}

		public int Width
		{
			get
			{
				return width;
			}
		}
		public int Height
		{
			get
			{
				return height;
			}
		}
		/// <summary>
		/// Returns the internal array itself, so writes through it change the image.
		/// </summary>
		public byte[] ByteVector
		{
			get
			{
				return byteImage;
			}
		}

		public byte this[long row, long column]
		{
			get
			{
				return byteImage[row * width + column];
			}
			set
			{
				byteImage[(row * width) + column] = value;
			}
		}
	}
}

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;

namespace BrinoTra.Types.Serialization
{
    /// <summary>
    /// An image kept as a Base64 string so it can be written into the report XML. The decoded
    /// image is cached until the data changes or the holder is disposed.
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "ImageInfoType", Namespace = "http://schemas.brinotra.com/templateReference/1.2")]
    public class ImageInfo : ICloneable, IDisposable
    {
        private string _imageData;
        [NonSerialized]
        private Image _image;

        /// <summary>
        /// Needed by XmlSerializer.
        /// </summary>
        public ImageInfo()
        {
        }

        public ImageInfo(string base64ImageData)
        {
            _imageData = base64ImageData;
        }

        public ImageInfo(Image image)
        {
            _imageData = ConvertImageToBase64String(image);
        }

        /// <summary>
        /// The image as a Base64 string of its PNG (or original format) bytes.
        /// </summary>
        public string ImageData
        {
            get { return _imageData; }
            set
            {
                _imageData = value;
                ReleaseImage();
            }
        }

        /// <summary>
        /// Decodes the stored data. Returns null when there is no data or it is not an image.
        /// </summary>
        public Image GetImage()
        {
            if (_image == null && !string.IsNullOrEmpty(_imageData))
            {
                try
                {
                    byte[] bytes = Convert.FromBase64String(_imageData);
                    // The stream must stay open as long as a GDI+ image made from it lives, so a
                    // copy is made and the stream closed.
                    using (MemoryStream stream = new MemoryStream(bytes))
                    using (Image streamImage = Image.FromStream(stream))
                    {
                        _image = new Bitmap(streamImage);
                    }
                }
                catch (FormatException)
                {
                    return null;
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
            return _image;
        }

        /// <summary>
        /// Encodes an image as Base64, in its own format when GDI+ can write it, otherwise as PNG.
        /// A null image gives null.
        /// </summary>
        public static string ConvertImageToBase64String(Image image)
        {
            if (image == null)
            {
                return null;
            }

            using (MemoryStream stream = new MemoryStream())
            {
                ImageFormat format = image.RawFormat;
                if (format.Guid == ImageFormat.MemoryBmp.Guid || format.Guid == ImageFormat.Icon.Guid)
                {
                    format = ImageFormat.Png;
                }

                try
                {
                    image.Save(stream, format);
                }
                catch (Exception)
                {
                    // No encoder for the source format: fall back to PNG.
                    stream.SetLength(0);
                    image.Save(stream, ImageFormat.Png);
                }
                return Convert.ToBase64String(stream.ToArray());
            }
        }

        public object Clone()
        {
            return new ImageInfo(_imageData);
        }

        public void Dispose()
        {
            ReleaseImage();
        }

        private void ReleaseImage()
        {
            if (_image != null)
            {
                _image.Dispose();
                _image = null;
            }
        }
    }
}

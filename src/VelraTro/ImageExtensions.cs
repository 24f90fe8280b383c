using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace VelraTro
{
    /// <summary>
    /// Resizing and encoding of pictures.
    /// </summary>
    public static class ImageExtensions
    {
        /// <summary>
        /// Decodes the picture; Size.Empty keeps its size, another size scales it into that box,
        /// keeping the aspect ratio when keepRatio is true.
        /// </summary>
        public static Image Zoom(this byte[] bytes, Size size, bool keepRatio)
        {
            var image = Image.FromStream(new MemoryStream(bytes));
            if (size.IsEmpty)
            {
                return image;
            }

            using (image)
            {
                var width = size.Width;
                var height = size.Height;
                if (keepRatio)
                {
                    var scale = Math.Min((double)size.Width / image.Width, (double)size.Height / image.Height);
                    width = Math.Max(1, (int)Math.Round(image.Width * scale));
                    height = Math.Max(1, (int)Math.Round(image.Height * scale));
                }

                var zoomed = new Bitmap(width, height);
                using (var graphics = Graphics.FromImage(zoomed))
                {
                    graphics.DrawImage(image, 0, 0, width, height);
                }
                return zoomed;
            }
        }

        /// <summary>Encodes the picture in the format at the quality.</summary>
        public static byte[] ToBytes(this Image image, ImageFormat format, int quality)
        {
            using var stream = new MemoryStream();
            using var parameters = new EncoderParameters(1);
            parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)quality);
            image.Save(stream, ImageCodecInfo.GetImageEncoders().First(e => e.FormatID == format.Guid), parameters);
            return stream.ToArray();
        }
    }
}

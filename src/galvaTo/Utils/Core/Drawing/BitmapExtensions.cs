using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace galvato.Utils.Core.Drawing
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// The image's file data in the format, encoded at the compression level as the JPEG
        /// quality (1-100): the default 70 keeps the image sharp, a lower level gives less data.
        /// Formats without a quality setting ignore the level.
        /// </summary>
        public static byte[] ResizeBitmap(this Bitmap image, int compressionLevel, ImageFormat format)
        {
            var encoder = ImageCodecInfo.GetImageEncoders().First(c => c.FormatID == format.Guid);
            using (var parameters = new EncoderParameters(1))
            using (var stream = new MemoryStream())
            {
                parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)compressionLevel);
                image.Save(stream, encoder, parameters);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// The image's file data in the format at the highest level whose data has at most
        /// maxFileSize bytes. When even level 1 gives more, the image is made smaller (three
        /// quarters of each side) and tried again, down to one pixel.
        /// </summary>
        public static byte[] ResizeBitmapToFileSize(this Bitmap image, int maxFileSize, ImageFormat format)
        {
            var bitmap = image;
            try
            {
                while (true)
                {
                    byte[] result = null;
                    for (int low = 1, high = 100; low <= high;)
                    {
                        var level = (low + high) / 2;
                        var data = bitmap.ResizeBitmap(level, format);
                        if (data.Length <= maxFileSize)
                        {
                            result = data;
                            low = level + 1;
                        }
                        else
                        {
                            high = level - 1;
                        }
                    }

                    if (result != null || bitmap.Width == 1 || bitmap.Height == 1)
                    {
                        return result ?? bitmap.ResizeBitmap(1, format);
                    }

                    var smaller = new Bitmap(bitmap, Math.Max(1, bitmap.Width * 3 / 4), Math.Max(1, bitmap.Height * 3 / 4));
                    if (bitmap != image)
                    {
                        bitmap.Dispose();
                    }
                    bitmap = smaller;
                }
            }
            finally
            {
                if (bitmap != image)
                {
                    bitmap.Dispose();
                }
            }
        }
    }
}

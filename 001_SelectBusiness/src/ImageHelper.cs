using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace SelectBusiness
{
    /// <summary>
    /// Image helper class
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// Encode an image to a B64 encoded string.
        /// </summary>
        /// <param name="image">The image to encode.</param>
        /// <param name="format">The format of the image.</param>
        /// <returns>B64Image</returns>
        public static string ImageToBase64(Image image, ImageFormat format)
        {
            // The stream is disposed here, but the image stays owned by the caller. The format
            // picks the encoder, so the Base64 holds that format's bytes.
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);

                return System.Convert.ToBase64String(ms.ToArray());
            }
        }
    }
}

/*
 * Encodes an image as Base64 by saving it, in the given format, to an in-memory buffer and
 * converting those bytes.
 */
using System;
using System.Drawing;
using System.IO;

namespace SelectBusiness
{
    public static class ImageHelper
    {
        public static string ImageToBase64(Image image, System.Drawing.Imaging.ImageFormat format)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, format);
                return Convert.ToBase64String(ms.ToArray());
            }            
        }       
    }
}

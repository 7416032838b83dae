using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;

namespace Peldedex.ClassesApoio
{
    /// <summary>
    /// Scales an image: GetThumbnail to Width/Height (a 0 side follows the other, keeping the
    /// aspect ratio; with both set and PreserveAspectRatio the image fits inside them).
    /// </summary>
    public class ImageResize
    {
        public Image Image { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool PreserveAspectRatio { get; set; } = true;

        public Image GetThumbnail()
        {
            if (Image == null || (Width <= 0 && Height <= 0)) return Image;
            double fw = Width > 0 ? (double)Width / Image.Width : (double)Height / Image.Height;
            double fh = Height > 0 ? (double)Height / Image.Height : fw;
            if (PreserveAspectRatio) fw = fh = Math.Min(fw, fh);
            return Resize(Image, Math.Max(1, (int)(Image.Width * fw)), Math.Max(1, (int)(Image.Height * fh)));
        }

        /// <summary>
        /// The image as PNG in Base64.
        /// </summary>
        public string ConvertToBase64()
        {
            using (MemoryStream ms = new MemoryStream())
            {
                new Bitmap(Image).Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static Image Resize(Image imagem, int width, int height)
        {
            Bitmap bmp = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(imagem, 0, 0, width, height);
            }
            return bmp;
        }
    }
}

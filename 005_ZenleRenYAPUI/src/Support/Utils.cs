using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace ZenleRen.YAP.UI
{
    public static class Utils
    {
        /// <summary>
        /// Raw 24- or 32-bit BGR pixels of width x height, or an encoded image (decoded to
        /// width). Null or empty data gives null.
        /// </summary>
        public static BitmapSource LoadBitmap(byte[] data, int width, int height)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            BitmapSource result;
            if (data.Length == width * height * 3 || data.Length == width * height * 4)
            {
                int bytesPerPixel = data.Length / (width * height);
                result = BitmapSource.Create(width, height, 96, 96, bytesPerPixel == 3 ? PixelFormats.Bgr24 : PixelFormats.Bgra32,
                    null, data, width * bytesPerPixel);
            }
            else
            {
                var image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.StreamSource = new MemoryStream(data);
                image.DecodePixelWidth = width;
                image.EndInit();
                result = image;
            }

            // Frozen so a bitmap made off the UI thread can still be shown.
            result.Freeze();
            return result;
        }

        public static BitmapSource LoadBitmap(Bitmap bitmap, int width, int height)
        {
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return LoadBitmap(stream.ToArray(), width, height);
            }
        }
    }
}

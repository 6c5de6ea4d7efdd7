using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

namespace ZenleRen.YAP.UI
{
    public static class Utils
    {
        /// <summary>
        /// Decodes an encoded image (camera frames and account pictures come as image files) to
        /// the given width, keeping its aspect. Null or empty data gives null.
        /// </summary>
        public static BitmapSource LoadBitmap(byte[] data, int width, int height)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            var image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(data);
            image.DecodePixelWidth = width;
            image.EndInit();
            // Frozen so a bitmap made off the UI thread can still be shown.
            image.Freeze();
            return image;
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

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace BCAAdapter
{
    public partial class FaceFrame
    {
        /// <summary>
        /// A JPEG frame is decoded as is; raw pixels are laid row by row into a bitmap of the
        /// frame's bit depth.
        /// </summary>
        public Image ToImage()
        {
            if (encoding == FaceImageEncoding.Jpeg)
            {
                return Image.FromStream(new MemoryStream(frameData));
            }
            Bitmap bmp = new Bitmap((int)width, (int)height, GetFormatFromBitsPerPixel(channels * depth));
            BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
            int row = (int)(width * channels * depth / 8);
            for (int y = 0; y < height; y++)
            {
                Marshal.Copy(frameData, y * row, data.Scan0 + y * data.Stride, row);
            }
            bmp.UnlockBits(data);
            return bmp;
        }
    }
}

/*
 * Carries one face image with its pixel geometry, frame bytes and size, flags, quality, encoding,
 * landmark points, an attached AnimationData, a hash and base64 attestation text. The private
 * helpers convert between bits-per-pixel counts and System.Drawing pixel formats, and from
 * System.Drawing image formats to FaceImageEncoding. They throw on anything outside the four
 * supported depths or BMP/JPEG. The constructor is internal, so frames are created only inside
 * this assembly.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;


namespace BCAAdapter
{
    public partial class FaceFrame
    {
        internal FaceFrame()
        {
        }

        /// <summary>
        /// Only 8, 24, 32 and 48 bits per pixel are supported; Format24bppRgb gives 24, while any
        /// other format, including Format32bppArgb, throws.
        /// </summary>
        private static uint GetBitsPerPixel(PixelFormat format)
        {
            switch (format)
            {
                case PixelFormat.Format8bppIndexed:
                    return 8u;
                case PixelFormat.Format24bppRgb:
                    return 24u;
                case PixelFormat.Format32bppRgb:
                    return 32u;
                case PixelFormat.Format48bppRgb:
                    return 48u;
            }
            throw new Exception("Invalid bitmap format.");
        }

        /// <summary>
        /// Inverse of GetBitsPerPixel over the same four depths, so 24 maps back to Format24bppRgb;
        /// any other count throws.
        /// </summary>
        private static PixelFormat GetFormatFromBitsPerPixel(uint bbp)
        {
            switch (bbp)
            {
                case 8u:
                    return PixelFormat.Format8bppIndexed;
                case 24u:
                    return PixelFormat.Format24bppRgb;
                case 32u:
                    return PixelFormat.Format32bppRgb;
                case 48u:
                    return PixelFormat.Format48bppRgb;
            }
            throw new Exception("Invalid bitmap format.");
        }

        /// <summary>
        /// Bmp and MemoryBmp both map to Raw and Jpeg maps to Jpeg; any other format, such as Png,
        /// throws with the format's text in the message.
        /// </summary>
        private static FaceImageEncoding GetEncoding(ImageFormat format)
        {
            if (!format.Equals(ImageFormat.Bmp) && !format.Equals(ImageFormat.MemoryBmp))
            {
                if (format.Equals(ImageFormat.Jpeg))
                {
                    return FaceImageEncoding.Jpeg;
                }
                throw new Exception("Unknown frame image format: " + format.ToString());
            }
            return FaceImageEncoding.Raw;
        }

        public uint version;
        public uint channels;
        public uint depth;
        public uint width;
        public uint height;
        public uint frameSize;
        public byte[] frameData;
        public int isProcessed;
        public int isObfuscated;
        public ValueType leftEye;
        public ValueType rightEye;
        public FaceQuality quality;
        public FaceImageEncoding encoding;
        public byte[] hash;
        public string b64Attestation;
        public AnimationData animation;
        public Tuple<short, short>[] landmarks;
        public Image processedImage;
    }
}

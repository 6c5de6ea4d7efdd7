using System;
using System.Linq;
using System.Security.Cryptography;
using BCAEngine;

namespace BCAAdapter
{
    public unsafe partial class FaceTemplate
    {
        internal FaceTemplate(Template template, FaceFrame frame)
        {
            m_template = new FaceTemplateHandle(template);
            m_faceFrame = frame;
        }

        /// <summary>
        /// Valid only while m_template still holds its share of the template.
        /// </summary>
        internal Template T
        {
            get { return (Template)Module1.Target(m_template.op_MemberSelection()); }
        }

        public uint TemplateId
        {
            get { return T.Id; }
        }

        public byte[] ToBuffer()
        {
            return T.ToBuffer();
        }

        public static FaceTemplate FromBuffer(byte[] buffer, FaceFrame frame)
        {
            return new FaceTemplate(Template.FromBuffer(buffer), frame);
        }

        /// <summary>
        /// The template buffer followed by the image of the frame it was made from, if any.
        /// </summary>
        public byte[] ToBytes()
        {
            FaceFrame f = m_faceFrame;
            // Without frame data the bytes equal ToBuffer, which FromBytes reads back with a null
            // frame.
            if (f == null || f.frameData == null) return ToBuffer();
            // Six uint fields make 24 bytes in machine byte order: encoding, width, height,
            // channels, depth, quality.
            byte[] head = new byte[24];
            Buffer.BlockCopy(new[] { (uint)f.encoding, f.width, f.height, f.channels, f.depth, (uint)f.quality }, 0, head, 0, 24);
            // Example: a 921600-byte frame adds 24 + 921600 bytes after the template buffer.
            return ToBuffer().Concat(head).Concat(f.frameData).ToArray();
        }

        public static FaceTemplate FromBytes(byte[] buffer)
        {
            Template template = Template.FromBuffer(buffer);
            // Fewer than 24 bytes after the template means no frame; exactly 24 gives a frame with
            // empty data.
            if (buffer.Length < template.Size + 24) return new FaceTemplate(template, null);
            uint[] h = new uint[6];
            Buffer.BlockCopy(buffer, template.Size, h, 0, 24);
            byte[] data = buffer.Skip(template.Size + 24).ToArray();
            FaceFrame frame = new FaceFrame
            {
                version = 1, encoding = (FaceImageEncoding)h[0], width = h[1], height = h[2], channels = h[3], depth = h[4],
                quality = (FaceQuality)h[5], frameData = data, frameSize = (uint)data.Length
            };
            // The hash is not stored in the bytes; it is recomputed over the frame data.
            using (SHA256 sha = SHA256.Create()) frame.hash = sha.ComputeHash(data);
            return new FaceTemplate(template, frame);
        }
    }
}

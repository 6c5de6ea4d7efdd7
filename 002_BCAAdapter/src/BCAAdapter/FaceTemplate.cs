using System;

namespace BCAAdapter
{
    public partial class FaceTemplate : IDisposable
    {
        private readonly FaceTemplateHandle m_template;
        private FaceFrame m_faceFrame;

        private static string[] GetRawFormatExtensions()
        {
            return new[] {"bmp", "jpg"};
        }

        /// <summary>
        /// Only Raw and Jpeg map to an extension, and any other encoding throws. A new encoding
        /// needs a case here and an entry in GetRawFormatExtensions so the two stay in step.
        /// </summary>
        private static string GetRawFormatExtension(FaceImageEncoding format)
        {
            switch (format)
            {
                case FaceImageEncoding.Raw:
                    return "bmp";
                case FaceImageEncoding.Jpeg:
                    return "jpg";
                default:
                    throw new Exception("Invalid image format.");
            }
        }

        public FaceFrame Frame
        {
            get
            {
                return m_faceFrame;
            }
            set
            {
                m_faceFrame = value;
            }
        }

        public void Reset()
        {
        }

        /// <summary>
        /// Only the template handle is released, and only on the Dispose() path. The assigned Frame
        /// is not disposed here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_template.Dispose();
            }
        }

        public void Dispose()
        {
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

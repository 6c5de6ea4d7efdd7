using System;
using System.Collections.Generic;

namespace BCAAdapter
{
    public partial class FaceProvider :IFactorProvider, IDisposable
    {
        private readonly FaceProviderHandle m_provider;
        private readonly CaptureFrameListenerHandle m_captureListener;
        private readonly PreviewFrameListenerHandle m_previewListener;
        private bool m_isDisposed ;
        private  bool m_obfuscate;

        // event functions ---------------------------------------------

        private FrameEvent previewFrameEvent;
        private FrameEvent captureFrameEvent;
        private FrameEventError previewFrameErrorEvent;
        private FrameEventError captureFrameErrorEvent;

        /// <summary>
        ///     A callback to listen to preview frame events.
        /// </summary>
        /// <param name="frame">event arguments to the preview frame.A frame from auto-capture. It's a face presented</param>
        public delegate void FrameEvent(FaceFrame frame);

        /// <summary>
        ///     Called when an error occurs while processing preview events.
        /// </summary>
        /// <param name="Ex">The Error Message</param>
        public delegate void FrameEventError(PabeWrapperException Ex);

        internal void SendPreviewFrame(FaceFrame frame)
        {
            raise_OnPreviewFrame(frame);
        }

        internal void SendCaptureFrame(FaceFrame frame)
        {
            raise_OnCaptureFrame(frame);
        }

        internal void SendPreviewFrameError(PabeWrapperException Ex)
        {
            raise_OnPreviewFrameError(Ex);
        }

        internal void SendCaptureFrameError(PabeWrapperException Ex)
        {
            raise_OnCaptureFrameError(Ex);
        }

        private void dispose_()
        {
            // The flag makes the unmanaged release run once on the Dispose path. The finalizer
            // path calls dispose_unmanaged directly.
            if (!m_isDisposed)
            {
                dispose_unmanaged();
                m_isDisposed = true;
            }
        }


        # region Capture

        /// <summary>
        ///     Start the auto capture described in the document.
        /// </summary>
        public void StartCapture()
        {
            // This uses the default confidence; the overload takes an explicit one.
            StartCapture(FaceConfidence.FACE_CONFIDENCE_DEFAULT);
        }


        /// <summary>
        ///     Add a template captured from other face providers.
        /// </summary>
        /// <param name="faceTemplate">The Face Template</param>
        public void AddTemplate(FaceTemplate faceTemplate)
        {
            // The single template goes through the list overload. A null argument is passed on
            // inside the list.
            List<FaceTemplate> list = new List<FaceTemplate>();
            list.Add(faceTemplate);
            AddTemplate(list);
        }
        # endregion

        # region Event Handlers

        /// <summary>
        ///     Called when preview frame event occurs.
        /// </summary>
        public event FrameEvent OnPreviewFrame
        {
            // Combine and Remove accept null, so the first add and the last remove need no special
            // case. These accessors take no lock.
            add { previewFrameEvent = (FrameEvent) Delegate.Combine(previewFrameEvent, value); }
            remove { previewFrameEvent = (FrameEvent) Delegate.Remove(previewFrameEvent, value); }
        }

        public void raise_OnPreviewFrame(global::BCAAdapter.FaceFrame frame)
        {
            // Copying the delegate first stops a handler removed on another thread from turning
            // the null check into a call on null.
            FrameEvent tmp = previewFrameEvent;
            bool temp = m_obfuscate;
            if (temp)
                frame.isObfuscated = temp ? 1 : 0;

            // With no subscriber, the frame's image data is cleared rather than left on the frame.
            if (tmp != null)
                tmp(frame);
            else
                frame.frameData = null;
        }

        /// <summary>
        ///     Called when auto capture frame event occurs.
        /// </summary>
        public event FrameEvent OnCaptureFrame
        {
            add { captureFrameEvent = (FrameEvent) Delegate.Combine(captureFrameEvent, value); }
            remove { captureFrameEvent = (FrameEvent) Delegate.Remove(captureFrameEvent, value); }
        }

        public void raise_OnCaptureFrame(global::BCAAdapter.FaceFrame frame)
        {
            FrameEvent tmp = captureFrameEvent;
            // As with preview frames, an unobserved capture frame loses its image data.
            if (tmp != null)
                tmp(frame);
            else
                frame.frameData = null;
        }

        /// <summary>
        ///     Called when any error occurs in preview frame event.
        /// </summary>
        public event FrameEventError OnPreviewFrameError
        {
            add { previewFrameErrorEvent = (FrameEventError) Delegate.Combine(previewFrameErrorEvent, value); }
            remove { previewFrameErrorEvent = (FrameEventError) Delegate.Remove(previewFrameErrorEvent, value); }
        }

        public void raise_OnPreviewFrameError(PabeWrapperException Ex)
        {
            FrameEventError tmp = previewFrameErrorEvent;
            // Errors with no subscriber are dropped silently.
            if (tmp != null)
                tmp(Ex);
        }

        /// <summary>
        ///     Called when any error occurs in capture frame event.
        /// </summary>
        public event FrameEventError OnCaptureFrameError
        {
            add { captureFrameErrorEvent = (FrameEventError) Delegate.Combine(captureFrameErrorEvent, value); }
            remove { captureFrameErrorEvent = (FrameEventError) Delegate.Remove(captureFrameErrorEvent, value); }
        }


        public void raise_OnCaptureFrameError(PabeWrapperException Ex)
        {
            FrameEventError tmp = captureFrameErrorEvent;
            if (tmp != null)
                tmp(Ex);
        }

        # endregion

        # region destuctor

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Nested finally blocks make sure every handle is disposed even if an earlier
                // release throws, ending with the provider.
                try
                {
                    dispose_();
                }
                finally
                {
                    try
                    {
                        m_previewListener.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            m_captureListener.Dispose();
                        }
                        finally
                        {
                            m_provider.Dispose();
                        }
                    }
                }
            }
            else
            {
                // From the finalizer only unmanaged state is released, because the managed handles
                // may already be finalized.
                dispose_unmanaged();
            }
        }

        /// <summary>
        /// FaceProvider MUST be disposed.
        /// </summary>
        public void Dispose()
        {
            // Take yourself off the Finalization queue 
            // to prevent finalization code for this object
            // from executing a second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        # endregion
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using BCAEngine;

namespace BCAAdapter
{
    public unsafe partial class FaceProvider
    {
        internal FaceProvider(Camera camera)
        {
            m_provider = new FaceProviderHandle(camera);
            // Both listeners box this provider, so the camera's preview and capture callbacks
            // reach it.
            m_captureListener = new CaptureFrameListenerHandle((CaptureFrameListener*)Module1.Box(this));
            m_previewListener = new PreviewFrameListenerHandle((PreviewFrameListener*)Module1.Box(this));
        }

        private Camera NativeCamera
        {
            // Reads the camera without the engine check, unlike Cam.
            get { return (Camera)Module1.Target(m_provider.op_MemberSelection()); }
        }

        /// <summary>
        /// Every call checks that the engine which made this provider is still the running one.
        /// </summary>
        private Camera Cam
        {
            get
            {
                Camera c = NativeCamera;
                c.Engine.Check();
                return c;
            }
        }

        private void dispose_unmanaged()
        {
            // Uses NativeCamera rather than Cam, so the camera still closes after its engine has
            // stopped.
            NativeCamera.Close();
        }

        /// <summary>
        /// Stream's first argument picks preview (true) or capture (false); a zero listener stops
        /// that stream.
        /// </summary>
        public void StartPreview() { Cam.Stream(true, (IntPtr)m_previewListener.Get()); }
        public void StopPreview() { Cam.Stream(true, IntPtr.Zero); }

        public void StartCapture(FaceConfidence faceConfidence)
        {
            // Confidence is set before the capture stream starts, so the first frames already use
            // it.
            Cam.Confidence = faceConfidence;
            Cam.Stream(false, (IntPtr)m_captureListener.Get());
        }

        public void StopCapture() { Cam.Stream(false, IntPtr.Zero); }

        public FaceTemplate CreateTemplate() { return Cam.CreateTemplate(); }
        /// <summary>
        /// Null in place of a template list, unlike MatchTemplatesByIds.
        /// </summary>
        public FaceMatchResults MatchTemplates() { return Cam.Match(null); }
        public FaceMatchResults MatchTemplatesByIds(List<FaceTemplate> templates) { return Cam.Match(templates); }
        /// <summary>
        /// Only the engine templates are passed on; the frames held by each FaceTemplate are not.
        /// </summary>
        public void AddTemplate(List<FaceTemplate> templates) { Cam.Add(templates.Select(t => t.T)); }
        public void RemoveTemplateById(uint templateId) { Cam.Remove(templateId); }

        public uint GetPeriod() { return Cam.Period; }
        public void SetPeriod(uint period) { Cam.Period = period; }
        public FaceLivenessType GetLivenessType() { return Cam.Liveness; }
        public void SetLivenessType(FaceLivenessType type) { Cam.Liveness = type; }
        public bool GetCameraControlState() { return Cam.Control; }
        public void SetCameraControlState(bool state) { Cam.Control = state; }
        public bool GetPreviewObfuscationState() { return Cam.Obfuscate; }
        /// <summary>
        /// The state is also kept in the provider's own field.
        /// </summary>
        public void SetPreviewObfuscationState(bool state) { Cam.Obfuscate = m_obfuscate = state; }
        /// <summary>
        /// Camera.Devices is static; Cam is read first only for its engine check.
        /// </summary>
        public string[] GetVideoDeviceIds() { Cam.Engine.Check(); return Camera.Devices(); }
        public string GetVideoDeviceId() { return Cam.Device; }
        public void SetVideoDeviceId(string deviceId) { Cam.Select(deviceId); }
        public void SetAttestationState(bool state) { Cam.Attest = state; }
        public void SetFaceIndicatorColor(FaceIndicatorColor color) { Cam.Color = color; }
        public void SetFacePositioningGuide(FacePositioningGuide guide) { Cam.Guide = guide; }
        public void SetFrameProcessingState(bool state) { Cam.Processing = state; }
        public void SetImageEncoding(FaceImageEncoding encoding) { Cam.Encoding = encoding; }
        public void SetPreviewType(FacePreviewType type) { Cam.PreviewType = type; }
    }
}

using BCAAdapter;

namespace ZenleRen.YAP.Service.Common
{
    // Events McBioBCAService raises for the engine's preview and capture frames and errors.
    public delegate void OnSendPreviewHandler(FaceFrame frame);
    public delegate void OnSendPreviewError(PabeWrapperException ex);
    public delegate void OnSendCaptureHandler(FaceFrame frame);
    public delegate void OnSendCaptureError(PabeWrapperException ex);
    public delegate void SetTokenSuccessHandler();
}

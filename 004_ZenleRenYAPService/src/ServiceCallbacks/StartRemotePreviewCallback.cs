using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceTargets;
using BCAAdapter;
using System.Drawing.Imaging;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common.FramePrcessors;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.Core;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Implements a capture callback for the StartRemotePreviewCommand.
    /// </summary>
    internal class StartRemotePreviewCallback : StartPreviewCallback
    {
        private static ServiceLogger logger = new ServiceLogger();

        public StartRemotePreviewCallback(AbstractTarget target) : base(target)
        {
        }

        /// <summary>
        /// Overridden from base class to convert the preview frame to jpeg.
        /// </summary>
        /// <param name="frameObj">Expected to be a FaceFrame object</param>
        public override void Invoke(object frameObj)
        {
            Assert.ThrowExceptionIfNull(frameObj, "frameObj", "StartPreviewCallback::Invoke ERROR: frameObj cannot be null");

            if (frameObj is BCAAdapter.FaceFrame)
            {
                //Convert the frame object
                FaceFrame faceFrame = frameObj as BCAAdapter.FaceFrame;
                // JPEG keeps frames smaller for the remote client than the base class's bitmap.
                Frame frame = FrameHelper.FaceFrameToRPCFrame(faceFrame, ImageFormat.Jpeg);

                //Send it to the client
                client.SetStreamFrame(frame);
            }
            else
            {
                string message = "StartPreviewCallback::Invoke: parameter is not a FaceFrame";
                logger.Error(message);
                ErrorSource errorSource = ErrorSource.SERVICE;
                // Code 0 with source SERVICE, matching the base class, so clients handle both
                // previews alike.
                int CAPTURE_INVALID_DATA = 0;
                var feedback = new CallbackFeedback() { Source = errorSource, Code = CAPTURE_INVALID_DATA, Description = message };
                var enrollFeedback = new EnrollFeedback() { Feedback = feedback };
                client.SetEnrollmentFeedback(enrollFeedback);
            }
        }
    }
}

using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceTargets;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Implements the stop capture callback.
    /// </summary>
    internal class StopCaptureCallback : AbstractCallback
    {
        private static ServiceLogger logger = new ServiceLogger();

        public StopCaptureCallback(AbstractTarget target) : base(target)
        {
        }

        /// <summary>
        /// Handles the stop capture error feedback
        /// </summary>
        /// <param name="parameter">The error that caused the capture to stop</param>
        public override void Error(object parameter)
        {
            // A null parameter throws before any message lookup.
            Assert.ThrowExceptionIfNull(parameter, "parameter", "StopPreviewCallback::Error: parameter cannot be null");
                        
            // The message is only logged; nothing is sent to the client.
            string message = ErrorHelper.GetMessageByException(parameter);

            logger.Info("Sending ERROR feedback: " + message);
        }

        /// <summary>
        /// The method is called whenever the native component wants to update the preview frame.
        /// Not used now.
        /// </summary>
        /// <param name="frameObj">BCA's representation of a captured frame</param>
        public override void Invoke(object frameObj)
        { 
        }
    }
}

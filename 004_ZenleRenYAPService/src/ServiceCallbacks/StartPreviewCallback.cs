using System;
using System.Drawing.Imaging;

using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceTargets;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common.FramePrcessors;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.Core;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Implements a capture callback for the StartPreviewCallback.
    /// </summary>
    internal class StartPreviewCallback : AbstractCallback
    {
        private static ServiceLogger logger = new ServiceLogger();
        /// <summary>
        /// When true, errors still reach the client but the preview is not restarted here; whoever
        /// set the dependency owns recovery.
        /// </summary>
        private bool hasDependency;

        public StartPreviewCallback(AbstractTarget target) : base(target)
        {
            hasDependency = false;
        }

        public void SetHasDependency(bool dependency)
        {
            hasDependency = dependency;
        }

        /// <summary>
        /// Stop preview
        /// </summary>
        /// <param name="param">The expected parameter should be an instance of PabeWrapperException class</param>
        public override void Error(object param)
        {
            CallbackFeedback feedback = null;
            if (param is PabeWrapperException)
            {
                feedback = new CallbackFeedback();
                PabeWrapperException pe = (PabeWrapperException)param;
                feedback.Source = ErrorSource.BCA;
                feedback.Code = (int)(pe.GetError());
                feedback.Description = pe.Message;
                logger.Debug("PabeWrapperExeption received. Creating feedback. Error Code: " + feedback.Code + " - Description: " + feedback.Description);
            }
            else if (param is CallbackFeedback)
            {
                logger.Debug("Feedback received.");
                feedback = (CallbackFeedback)param;
            }
            else
            {
                // A null param throws NullReferenceException at GetType.
                logger.Error("Unexpected parameter on error. Param type: " + param.GetType().ToString() + " / Param details: " + param.ToString());
            }

            if (feedback != null)
            {
                EnrollFeedback enrollFeedback = new EnrollFeedback()              
                {
                    Feedback = feedback
                };

                client.SetEnrollmentFeedback(enrollFeedback);

                int originalPreviewId;

                //if a reset is required but does not have a dependency, we need to restart the preview
                if (PabeWrapperException.IsARestartRequiredCode((uint)feedback.Code) && !this.hasDependency)
                {
                    logger.Debug("StartPreviewCallback: RESETING BCA....");
                    // Order matters: reset the service, cancel the preview to recover its id, then
                    // recover the service before starting a new preview with that id.
                    McBioBCAService.GetInstance().Reset();
                    originalPreviewId = PreviewCommand.CancelPreview();
                    McBioBCAService.RecoverFromReset();

                    //Restart the camera preivew
                    logger.Debug("StartPreviewCallback: START After RESET....");
                    var runner = new Runner();
                    // The restarted preview reuses this callback, so the dependency flag and
                    // subclass frame format carry over.
                    ICommand pc = new CheckedCommand(PreviewCommand.CreatePreviewCommand(originalPreviewId, this, false, false));
                    runner.Sync(pc);
                    
                }
            }
        }

        /// <summary>
        /// Load face templates from service to native component
        /// </summary>
        /// <returns>Whether the templates were loaded</returns>
        public bool LoadTemplates()
        {
            // Re-synchronises templates through this callback after a reset.
            var templateLoaded = LocalOperationsManager.Instance.ReStartSync(this);
            logger.Debug("LoadTemplates after reset: Response: " + templateLoaded);
            return templateLoaded;
        }

        /// <summary>
        /// This method is called whenever the native component wants to update the preview frame.
        /// </summary>
        /// <param name="frameObj">BCA's representation of a captured frame</param>
        public override void Invoke(object frameObj)
        {
            Assert.ThrowExceptionIfNull(frameObj, "frameObj", "StartPreviewCallback::Invoke ERROR: frameObj cannot be null");
                        
            if (frameObj is BCAAdapter.FaceFrame)
            {
                //Convert the frame object
                Frame frame = FrameHelper.FaceFrameToRPCFrame(frameObj as BCAAdapter.FaceFrame, ImageFormat.Bmp);

                //Send it to the client
                client.SetStreamFrame(frame);
            }
            else
            {
                string message = "StartPreviewCallback::Invoke: parameter is not a FaceFrame";
                logger.Error(message);
                ErrorSource errorSource = ErrorSource.SERVICE;
                int CAPTURE_INVALID_DATA = 0;
                var feedback = new CallbackFeedback() { Source = errorSource, Code = CAPTURE_INVALID_DATA, Description = message };
                var enrollFeedback = new EnrollFeedback() { Feedback = feedback };
                client.SetEnrollmentFeedback(enrollFeedback);
            }
        }

        /// <summary>
        /// Close the socket to the Java client
        /// </summary>
        public void Clean()
        {
            this.client.Close();
        }
    }
}

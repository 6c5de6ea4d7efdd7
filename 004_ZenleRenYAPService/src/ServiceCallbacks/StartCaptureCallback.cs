/*
 * Passes capture results and capture errors to the client for one capture session. Invoke buffers
 * encoded face frames together with their attestation data and, when an OAuth transaction id was
 * supplied, a certificate, then hands copies of the buffer to the client once it is full. Error
 * turns a native exception or a prepared feedback into enrollment feedback. For five camera error
 * codes it also cancels the running capture and starts a new one bound to this same callback.
 * ClearProcessedFrames and Clean let the owner empty the buffer and close the client connection.
 */
using System.Collections.Generic;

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
    /// This class will be directly referenced by StartCaptureCommand to allow it to 
    /// send updates to its client about capture state changes (frames, errors, etc)
    /// </summary>
    internal class StartCaptureCallback : AbstractCallback
    {
        private static ServiceLogger _logger = new ServiceLogger();
        private const int PROCESSED_FRAMES_COUNT_DEFAULT = 1;
        private LivenessType _livenessType;
        /// <summary>
        /// Holds the frames waiting to be sent; it never has more than GetProcessedFramesCount
        /// entries, because Invoke adds a frame only while the count is below that limit.
        /// </summary>
        private List<ProcessedFrame> _processedFrames = new List<ProcessedFrame>();
        private string _oAuthTransId = string.Empty;          //true key 6.0
        
        public StartCaptureCallback(AbstractTarget target, LivenessType livenessType) : base(target)
        {
            _livenessType = livenessType;
        }

        public StartCaptureCallback(AbstractTarget target, LivenessType livenessType, string oAuthTransId) : base(target)
        {
            _livenessType = livenessType;
            _oAuthTransId = oAuthTransId;
        }

        /// <summary>
        /// A null param, or one of any type other than the two handled here, is only logged: the
        /// client gets nothing and no reset is tried.
        /// </summary>
        public override void Error(object param)
        {
            CallbackFeedback feedback = null;
            if (param is BCAAdapter.PabeWrapperException)
            {
                feedback = new CallbackFeedback();
                BCAAdapter.PabeWrapperException pe = (BCAAdapter.PabeWrapperException)param;
                feedback.Source = ErrorSource.BCA;
                feedback.Code = (int)(pe.GetError());
                feedback.Description = pe.Message;
                _logger.Debug("Capture PabeWrapperExeption received. Creating feedback. Error Code: " + feedback.Code + " - Description: " + feedback.Description);
            }
            else if (param is CallbackFeedback)
            {
                _logger.Debug("Capture Feedback received.");
                feedback = (CallbackFeedback)param;
            }
            else
            {
                _logger.Error("StartCaptureCallback::Error ERROR: The expected parameter is not a CallbackFeedback");
            }

            if (feedback != null)
            {
                EnrollFeedback enrollFeedback = new EnrollFeedback()
                {
                    Feedback = feedback
                };

                // The client receives the error before any reset begins, so it is informed even if
                // the reset later throws.
                client.SetEnrollmentFeedback(enrollFeedback);

                //The following error codes require a reset to the BCA's stack
                //Camera Capture Exception
                //Camera Invalid Argument
                //Camera Invalid Data
                //Camera Invalid State
                //Camera Busy
                if (feedback.Code == (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_BUSY
                    || feedback.Code == (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_ARGUMENT
                    || feedback.Code == (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_INVALID_DATA
                    || feedback.Code == (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_INVALID_STATE
                    || feedback.Code == (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_CAPTURE)
                {
                    try
                    {
                        _logger.Debug("StartCaptureCallback: RESETING BCA....");
                        // Thread.Sleep blocks the thread that reported the error for four seconds
                        // before the unfinished capture is cancelled.
                        System.Threading.Thread.Sleep(4000);
                        //Cancel the not finished capture
                        int idc = CaptureCommand.CancelCapture();
                        // A zero or negative id from CancelCapture means no new capture is
                        // started; the feedback has already been sent either way.
                        if (idc > 0)
                        {
                            _logger.Debug("StartCaptureCallback: START After RESET....");
                            var runner = new Runner();
                            // The restarted capture reuses this callback instance, so the frame
                            // buffer and transaction id carry over, and it is created with low
                            // face confidence.
                            ICommand cc = new CheckedCommand(CaptureCommand.CreateCaptureCommand(idc, this, _livenessType, BCAAdapter.FaceConfidence.CONFIDENCE_LOW));
                            runner.Sync(cc);                           
                        }
                    }
                    catch (System.Exception e)
                    {
                        var errMessage = "Error while Reseting BCA " + e;
                        ReportLogHelper loggingHelper = new ReportLogHelper();
                        // The reset failure is written to both the local and remote log targets,
                        // in addition to the service log.
                        loggingHelper.LogData(string.Empty, errMessage, "Error - StartCaptureCallback", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        _logger.Error(errMessage);
                    }
                }
            }
        }

        /// <summary>
        /// This method is called whenever the native component captured the faces in a frame.
        /// </summary>
        /// <param name="frameObj">BCA's representation of a captured frame</param>
        public override void Invoke(object frameObj)
        {
            Assert.ThrowExceptionIfNull(frameObj, "frameObj", "StartCaptureCallback::Invoke ERROR: frameObj cannot be null");

            if (frameObj is BCAAdapter.FaceFrame)
            {
                BCAAdapter.FaceFrame faceFrame = frameObj as BCAAdapter.FaceFrame;
                var encodedJpgImage = FrameHelper.ToJpgBase64(faceFrame);
                int processedFramesCount = GetProcessedFramesCount();

                // With the limit of 1, frames alternate between being stored and triggering a
                // send. Frame A arrives with the count at 0, which is below 1, so A is stored.
                // Frame B arrives with the count at 1, so a copy of [A] is sent and the buffer is
                // cleared; B itself is not kept. Frame C is then stored, and frame D sends [C].
                if (_processedFrames.Count < processedFramesCount)
                {
                    ProcessedFrame processedFrame = new ProcessedFrame();
                    processedFrame.Image = encodedJpgImage;
                    processedFrame.AttestationData = faceFrame.b64Attestation;

                    // A certificate is looked up only when the three-argument constructor received
                    // a non-empty id; the two-argument constructor leaves the id empty, so JwtCert
                    // stays unset.
                    if (!string.IsNullOrEmpty(_oAuthTransId))
                    {
                        // True Key 6.0
                        FaceCert cert = FaceRegister.GetFaceTemplateById(_oAuthTransId);
                        processedFrame.JwtCert = cert.encoded64CertificateRawData;
                    }

                    _processedFrames.Add(processedFrame);
                }
                else if (_processedFrames.Count == processedFramesCount)
                {
                    // Copies go into a new list, so clearing the buffer right afterwards does not
                    // empty the list handed to SetProcessedFrames.
                    List<ProcessedFrame> returnFrames = new List<ProcessedFrame>();
                    foreach (ProcessedFrame pf in _processedFrames)
                    {
                        var returnProcessedFrame = new ProcessedFrame();
                        returnProcessedFrame.Image = pf.Image;      // <= from history
                        returnProcessedFrame.AttestationData = pf.AttestationData;
                        returnProcessedFrame.JwtCert = pf.JwtCert;
                        
                        returnFrames.Add(returnProcessedFrame);
                    }

                    client.SetProcessedFrames(returnFrames);
                    _processedFrames.Clear();
                }
            }
            else
            {
                SetErrorMessage("StartCaptureCallback::Invoke: parameter is not a FaceFrame");
            }
        }

        /// <summary>
        /// Send an error message to the Java client
        /// </summary>
        /// <param name="message">Error message</param>
        private void SetErrorMessage(string message)
        {
            _logger.Error(message);
            ErrorSource errorSource = ErrorSource.SERVICE;
            // Code 0 with the Service source marks input that was not a FaceFrame; that input is
            // reported and never buffered.
            int CAPTURE_INVALID_DATA = 0;
            var feedback = new CallbackFeedback() { Source = errorSource, Code = CAPTURE_INVALID_DATA, Description = message };
            var enrollFeedback = new EnrollFeedback() { Feedback = feedback };

            client.SetEnrollmentFeedback(enrollFeedback);
        }

        /// <summary>
        /// Get the number of frames to be processed
        /// </summary>
        /// <returns>Number of frames to be processed</returns>
        private int GetProcessedFramesCount()
        {
            // The value is fixed at the default of 1, so each send carries a single buffered
            // frame.
            int processedFramesCount = PROCESSED_FRAMES_COUNT_DEFAULT;
            return processedFramesCount;
        }

        /// <summary>
        /// Clear the list of processed frames
        /// </summary>
        public void ClearProcessedFrames()
        {
            // Drops any frames still waiting, so the next frame Invoke receives starts a fresh
            // buffer.
            _processedFrames.Clear();
        }

        /// <summary>
        /// Close the socket with the Java client
        /// </summary>
        public void Clean()
        {
            // Closes this callback's client connection; any later feedback from Invoke or Error
            // goes through the same client.
            this.client.Close();
        }
    }
}

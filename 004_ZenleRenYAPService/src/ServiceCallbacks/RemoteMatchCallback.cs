using System;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.ServiceTargets;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common.FramePrcessors;
using System.Threading;
using System.Collections.Generic;


namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Implements the callback for the RemoteMatchCommand.
    /// </summary>
    internal sealed class RemoteMatchCallback : AbstractCallback
    {
        private static ServiceLogger _logger = new ServiceLogger();
        /// <summary>
        /// Guards only the singleton field; the context queue has its own lock so queue work never
        /// contends with instance creation.
        /// </summary>
        private static readonly object _mInstance = new object();
        private static readonly object _mContextQueue = new object();
        private static RemoteMatchCallback _instance;
        private LivenessType _blinkEnable;
        /// <summary>
        /// One queued context is consumed per good-quality frame, in FIFO order, so contexts must
        /// be added in the order frames are expected to be matched.
        /// </summary>
        private readonly Queue<RemoteContext> _contextQueue = new Queue<RemoteContext>();
        internal class FaceMatchContext
        {
            public FaceMatchContext(RemoteMatchCallback remoteMatchCallback, string yCorrelationId, string requestContext)
            {
                this.RemoteMatchCallback = remoteMatchCallback;
                this.YCorrelationID = yCorrelationId;
                this.RequestContext = requestContext;
            }

            public RemoteMatchCallback RemoteMatchCallback { get; set; }
            public string YCorrelationID { get; set; }
            public string RequestContext { get; set; }
          
            /// <summary>
            /// Runs on its own thread; every exception is caught and logged here because an
            /// unhandled exception on a plain Thread would terminate the process.
            /// </summary>
            public void RemoteFaceMatch()
            {
                try
                {
                    // An empty request context skips the match silently and sends no feedback to
                    // the client.
                    if (!String.IsNullOrEmpty(RequestContext))
                    {
                        _logger.Debug("About to call CSP Match Face w/Context: " + RequestContext);
                        var faceMatchResult = RemoteMatchHelper.MatchFace(RequestContext);
                        // The correlation ID is stamped onto the result here, so the client sees
                        // the ID of the context that produced this frame rather than one from the
                        // remote service.
                        faceMatchResult.RemoteMatchFeedback.YCorrelationId = YCorrelationID;
                        _logger.Info("Is Match: " + faceMatchResult.RemoteMatchFeedback.IsMatch);
                        _logger.Info("Next Step URL: " + faceMatchResult.RemoteMatchFeedback.NextStepUrl + faceMatchResult.RemoteMatchFeedback.YCorrelationId);
                        if (RemoteMatchCallback != null)
                        {
                            RemoteMatchCallback.client.SetRemoteMatchFeedback(faceMatchResult.RemoteMatchFeedback);
                        }
                        else
                        {
                            _logger.Error("RemoteMatchCallback can't be null!");
                        }
                    }
                }
                catch (Exception e)
                {
                    _logger.Info("unknown exception in FaceMatchContext::RemoteFaceMatch: " + e.ToString());
                }
            }
        }

        /// <summary>
        /// Private so instances only come from CreateRemoteMatchCallback, which enforces a single
        /// live instance.
        /// </summary>
        private RemoteMatchCallback(AbstractTarget target, RemoteContext context, LivenessType livenessType) :
                base(target)
        {
                // The initial context goes through AddContext, so a null context or empty
                // correlation ID leaves the queue empty.
                AddContext(context);
                this._blinkEnable = livenessType;
        }

        /// <summary>
        /// Create the only instance of this class.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="context"></param>
        /// <param name="livenessType">Blink requested from service</param>
        /// <returns></returns>
        public static RemoteMatchCallback CreateRemoteMatchCallback(AbstractTarget target, RemoteContext context, LivenessType livenessType)
        {
            lock (_mInstance)
            {
                if (_instance == null)
                {
                    _instance = new RemoteMatchCallback(target, context, livenessType);
                }
                else
                {
                    // A second create throws until NullInstance is called; callers must release
                    // the previous instance before starting a new match session.
                    throw new Exception("There is only one RemoteMatchCallback instance allowed");
                }
            }

            return _instance;
        }

        /// <summary>
        /// Get the instance of this class.
        /// </summary>
        /// <returns></returns>
        public static RemoteMatchCallback GetInstance()
        {
            lock (_mInstance)
            {
                return _instance;
            }
        }

        /// <summary>
        /// Null self instance
        /// </summary>
        public static void NullInstance()
        {
            lock (_mInstance)
            {
                _instance = null;
            }
        }

        /// <summary>
        /// Verify if there is an instance created
        /// </summary>
        /// <returns></returns>
        public static bool IsCreatedInstance()
        {
            bool retVal;

            lock (_mInstance)
            {
                retVal = _instance != null;
            }

            return retVal;
        }

        /// <summary>
        /// Add context. Must successfully deque.
        /// 
        /// </summary>
        /// <param name="context">--> the remote match request context
        ///<para/>
        ///context .YCorrelationId -->"Transaction ID"
        ///<para/>
        ///context .RequestContext -->"Request Context"
        /// </param>
        public void AddContext(RemoteContext context)
        {
            // Contexts without a correlation ID are dropped, since ProcessFaceMatch would discard
            // them anyway after dequeuing.
            if (context != null && !String.IsNullOrEmpty(context.YCorrelationId))
            {
                lock (_mContextQueue)
                {
                    _contextQueue.Enqueue(context);
                }
            }
        }

        /// <summary>
        /// Clear context trailing up.
        /// </summary>
        public void ClearContext()
        {
            lock (_mContextQueue)
            {
                if (_contextQueue.Count > 0)
                {
                    _contextQueue.Clear();
                }
            }
        }

        /// <summary>
        /// Capture stop
        /// </summary>
        /// <param name="param">The expected parameter should be an instance of CallbackFeedback class</param>
        public override void Error(object param)
        {
            CallbackFeedback feedback = null;
            if (param is BCAAdapter.PabeWrapperException)
            {
                _logger.Debug("PabeWrapperExeption received. Creating feedback.");
                feedback = new CallbackFeedback();
                BCAAdapter.PabeWrapperException pe = (BCAAdapter.PabeWrapperException)param;
                feedback.Source = ErrorSource.BCA;
                feedback.Code = (int)(pe.GetError());
                feedback.Description = pe.Message;
                _logger.Debug("PabeWrapperExeption received. Creating feedback. Error Code: " + feedback.Code + " - Description: " + feedback.Description);
            }
            else if (param is CallbackFeedback)
            {
                _logger.Debug("Feedback received.");
                feedback = (CallbackFeedback)param;
            }
            else
            {
                // A null param throws NullReferenceException here because of the GetType call.
                _logger.Error("Unexpected parameter on error. Param type: " + param.GetType().ToString() + " / Param details: " + param.ToString());
            }

            if (feedback != null)
            {
                RemoteMatchFeedback remoteMatchFeedback = new RemoteMatchFeedback()
                {
                    Feedback = feedback
                };

                // Feedback is sent before any reset, so the client learns of the error even if the
                // reset and restart fail.
                client.SetRemoteMatchFeedback(remoteMatchFeedback);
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
                        _logger.Debug("RemoteMatchCallback: RESETING BCA....");
                        // Blocks the calling callback thread for 4 seconds before cancelling,
                        // giving the camera time to settle; the whole reset runs synchronously on
                        // this thread.
                        Thread.Sleep(4000);
                        //Cancel the not finished capture
                        int idc = RemoteMatchCommand.CancelCapture();
                        // A non-positive id means no capture was pending, so nothing is restarted.
                        if (idc > 0)
                        {
                            _logger.Debug("RemoteMatchCallback: START After RESET....");
                            var runner = new Core.Runner();
                            // The restart reuses this same callback and liveness setting, so
                            // queued contexts survive the reset.
                            RemoteMatchCommand cc = RemoteMatchCommand.CreateRemoteMatchCommand(idc, this, _blinkEnable);
                            runner.Sync(cc);
                        }
                    }
                    catch (Exception e)
                    {
                        _logger.Error("Error while Reseting BCA " + e);
                    }                   
                }
            }
        }

        /// <summary>
        /// Setup for starting the C# remote match face calling thread.
        /// </summary>
        /// <param name="yCorrelationId"></param>
        /// <param name="requestContext"></param>
        private void FaceMatchAsync(string yCorrelationId, string requestContext)
        {
            _logger.Info("FaceMatchAsync Start");
            Assert.ThrowExceptionIfNull(yCorrelationId, "yCorrelationId", "FaceMatchAsync ERROR: yCorrelationId cannot be null");
            Assert.ThrowExceptionIfNull(requestContext, "requestContext", "FaceMatchAsync ERROR: requestContext cannot be null");
            FaceMatchContext newMatchContext = new FaceMatchContext(this, yCorrelationId, requestContext);
            Thread t = new Thread(new ThreadStart(newMatchContext.RemoteFaceMatch));
            t.Start();
        }

        /// <summary>
        /// Send an error message to the Java client
        /// </summary>
        /// <param name="message">Error message</param>
        private void SetErrorMessage(string message)
        {
            _logger.Error(message);
            ErrorSource errorSource = ErrorSource.SERVICE;
            // Code 31 is sent with source SERVICE, so the client reads it as a service-side code,
            // not a camera code.
            int CAMERA_CAPTURE_INVALID_DATA = 31; //ERROR_CAMERA_CAPTURE_INVALID_DATA
            var feedback = new CallbackFeedback() { Source = errorSource, Code = CAMERA_CAPTURE_INVALID_DATA, Description = message };
            var remoteMatchFeedback = new RemoteMatchFeedback() { Feedback = feedback };

            client.SetRemoteMatchFeedback(remoteMatchFeedback);
        }

        /// <summary>
        /// This method is called when the BCA has found a face anywhere in the frame.
        /// 
        /// In IUA the c# processes all the captured frames and post blink checks.
        /// 
        /// </summary>
        /// <param name="frameObj">BCA framework</param>
        public override void Invoke(object frameObj)
        {
            Assert.ThrowExceptionIfNull(frameObj, "frameObj", "RemoteMacthCallback::Invoke ERROR: frameObj cannot be null");
            if (!(frameObj is BCAAdapter.FaceFrame))
            {
                SetErrorMessage("StartCaptureCallback::Invoke: parameter is not a FaceFrame");
                return;
            }

            var faceFrame = frameObj as BCAAdapter.FaceFrame;
            //verify quality before processing
            if (faceFrame.quality != BCAAdapter.FaceQuality.FACE_QUALITY_UNKNOWN
                && faceFrame.quality != BCAAdapter.FaceQuality.FACE_QUALITY_FAKE_FACE
                && faceFrame.quality != BCAAdapter.FaceQuality.FACE_QUALITY_BLURRY
                && faceFrame.quality != BCAAdapter.FaceQuality.FACE_QUALITY_LOW_FACE_LIGHT
                && faceFrame.quality != BCAAdapter.FaceQuality.FACE_QUALITY_MULTIPLE_FACES)
            {
                _logger.Info("MatchFrame - FaceQuality is GOOD");
                // The blink notice is sent before matching, once for every good frame, whatever
                // the liveness type.
                ProcessBlinkEnabled(); //send back the blink data to the java client app
                ProcessFaceMatch(faceFrame);
            }
            else
            {
                _logger.Info("MatchFrame - FaceQuality isn't GOOD");
            }
        }

        /// <summary>
        /// Close the actual socket to the native client
        /// </summary>
        public void Clean()
        {
            this.client.Close();
        }

        /// <summary>
        /// Notify the client that a blink occurred
        /// </summary>
        public void ProcessBlinkEnabled()
        {
            var feedback = new CallbackFeedback();
            feedback.Source = ErrorSource.SERVICE;
            feedback.Code = (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_CAPTURE_BLINK_OCCURRED;
            feedback.Description = "Blink Occurred";
            var remoteMatchFeedback = new RemoteMatchFeedback();
            remoteMatchFeedback.IsBlink = true;
            remoteMatchFeedback.Feedback = feedback;

            client.SetRemoteMatchFeedback(remoteMatchFeedback);
        }

        /// <summary>
        /// Process the face match
        /// </summary>
        /// <param name="faceFrame">The BCA's representation of the face</param>
        public void ProcessFaceMatch(BCAAdapter.FaceFrame faceFrame)
        {
            var encodedJpgImage = FrameHelper.ToJpgBase64(faceFrame);
            // An empty encoding leaves the queued context in place for a later frame.
            if (!String.IsNullOrEmpty(encodedJpgImage))
            {
                //Find the context for this frame.
                RemoteContext context = null;
                lock (_mContextQueue)
                {
                    //There should be one context for one frame only
                    if (_contextQueue.Count > 0)
                    {
                        //Disconnect the context
                        context = _contextQueue.Dequeue();
                    }
                }

                if (context != null)
                {
                    string yCorrelationId = context.YCorrelationId;

                    //Populate the json request
                    string requestContext = RemoteMatchHelper.PopulateMatchFaceRequest(context.RequestContext, encodedJpgImage, faceFrame.b64Attestation);

                    if (!String.IsNullOrEmpty(requestContext) && !String.IsNullOrEmpty(yCorrelationId))
                    {
                        //Everything is ready, we can proceed to call GCS Client
                        FaceMatchAsync(yCorrelationId, requestContext);
                    }
                }
            }
            else
            {
                _logger.Error("encodedJpgImage cannot be null!");
            }
        }
    }
}

/*
 * Runs one process-wide remote match capture session on the shared BCA service client.
 * CreateRemoteMatchCommand builds the single allowed instance and records the owning client ID.
 * Execute configures the BCA client, attaches the instance's callback to its capture and error
 * events, and starts capture. StopCapture (owner only) or CancelCapture tears the session down.
 * The static _instance and _currentClientID are shared by all these paths and guarded by
 * _mInstance.
 */
using System;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using BCAAdapter;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// This command performs remote match actions
    /// </summary>
    internal sealed class RemoteMatchCommand : AbstractCommand
    {
        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Lock object for _instance and _currentClientID, also taken by StartCapture so
        /// configuring and registering never overlaps creation or teardown.
        /// </summary>
        private readonly static object _mInstance = new object();
        private McBioBCAService _bcaClient;
        private LivenessType _livenessType;

        private static RemoteMatchCommand _instance;
        /// <summary>
        /// Owner of the current session. StopCapture sets it to int.MinValue so no ordinary client
        /// ID matches afterwards. CancelCapture leaves it unchanged and returns it.
        /// </summary>
        private static int _currentClientID;

        public static RemoteMatchCommand CreateRemoteMatchCommand(int clientID, ICallback callback, LivenessType livenessType )
        {
            lock (_mInstance)
            {
                // A second create while an instance exists throws instead of replacing it. The
                // slot is freed only by StopCapture or CancelCapture.
                if (_instance == null)
                {
                    _currentClientID = clientID;
                    _instance = new RemoteMatchCommand(clientID, callback, livenessType);
                }
                else
                {
                    throw new Exception("There is only one RemoteMatchCommand instance allowed");
                }
                return _instance;
            }
            
        }

        public static RemoteMatchCommand GetInstance()
        {
            lock (_mInstance)
            {
                return _instance;
            }
        }

        public static bool IsCreatedInstance()
        {
            lock (_mInstance)
            {
                return _instance != null;
            }
        }

        public static void StopCapture(int clientID)
        {
            lock (_mInstance)
            {
                // if indeed it was this one requesting it to stop
                if (_currentClientID == clientID)
                {
                    // we're going to stop capture now so no more clients are allowed to do so
                    _currentClientID = int.MinValue;

                    // The owner check and reset run even when _instance is already null (for
                    // example after CancelCapture), so the owner can still stop without an error.
                    if (_instance != null)
                    {
                        // Unregister must run before ClearCallback, because Unregister detaches
                        // the callback's handlers and ClearCallback sets the callback to null.
                        _instance.Unregister();
                        _instance.ClearCallback();
                        _instance = null;
                    }
                }
                else
                {
                    // Any non-matching ID throws, so every stop after a first successful one fails
                    // unless the caller passes int.MinValue.
                    throw new Exception("Only the same client that started the capture can stop it.");
                }
            }
        }

        private RemoteMatchCommand(int clientID, ICallback callback, LivenessType livenessType)
            : base(callback, clientID)
        {
            // The BCA client comes from McBioBCAService.GetInstance, so handlers attached here
            // live on that returned client, not on this command.
            _bcaClient = McBioBCAService.GetInstance();
            _livenessType = livenessType;
        }

        /// <summary>
        /// Detaches the handlers, cleans the callback by its concrete type, then stops BCA capture.
        /// Any exception is logged as a warning and swallowed, so StopCapture still goes on to
        /// clear the callback and the instance.
        /// </summary>
        private void Unregister()
        {
            try
            {
                // Register for Feedback and capture handlers.  However, cannot be registered with the same callback with BCA 
                // -1 error is thrown from BCA
                // we need to clean these up manually
                _bcaClient.CaptureHandler -= callback.Invoke;
                _bcaClient.CaptureError -= callback.Error;

                if (callback is RemoteMatchCallback)
                {
                    (callback as RemoteMatchCallback).Clean();
                }

                if (callback is HybridMatchCallback.SimpleRemoteMatchCallback)
                {
                    (callback as HybridMatchCallback.SimpleRemoteMatchCallback).Clean();
                }


                // If detaching or Clean throws, this call is skipped because the catch is reached
                // first.
                _bcaClient.StopCapture();
            }
            catch (Exception e)
            {
                _logger.Warn("Stop already performed, this might be caused by a previous Stop Capture from Remote Enroll: " + e.Message);
            }
        }

        /// <summary>
        /// Works through the static _instance, not this. After a branch matches, the callback is
        /// already null, so the second type check fails and at most one branch runs. Resetting the
        /// matching callback class's own instance lets it be created again.
        /// </summary>
        private void ClearCallback()
        {
            if (_instance != null && _instance.callback != null)
            {
                if (_instance.callback is RemoteMatchCallback && RemoteMatchCallback.IsCreatedInstance())
                {
                    (_instance.callback as RemoteMatchCallback).ClearContext();
                    _instance.callback = null;
                    RemoteMatchCallback.NullInstance();
                }

                if (_instance.callback is HybridMatchCallback.SimpleRemoteMatchCallback && HybridMatchCallback.SimpleRemoteMatchCallback.IsCreatedInstance())
                {
                    (_instance.callback as HybridMatchCallback.SimpleRemoteMatchCallback).ClearContext();
                    _instance.callback = null;
                    HybridMatchCallback.SimpleRemoteMatchCallback.NullInstance();
                }

                // Nulls the callback even when neither type matched or its singleton was already
                // gone.
                _instance.callback = null;
            }
        }

        /// <summary>
        /// Both of the BCA client's events are detached and then reattached in this order, so a
        /// repeated Execute leaves exactly one registration of each.
        /// </summary>
        private void StartCapture()
        {
            lock (_mInstance)
            {
                try
                {
                    _bcaClient.SetImageEncoding(true);
                    _bcaClient.SetAttestationFlag(true);
                    _bcaClient.SetLiveness(_livenessType);

                    // remove any previous registration of the handlers, BCA does not allow the same callback twice
                    _bcaClient.CaptureHandler -= callback.Invoke;
                    _bcaClient.CaptureError -= callback.Error;

                    // register for Feedback and capture handlers
                    _bcaClient.CaptureHandler += callback.Invoke;
                    _bcaClient.CaptureError += callback.Error;

                    // When a CaptureCommand instance exists, capture is not started here; only the
                    // settings and handlers above are applied.
                    if (!CaptureCommand.IsCreatedInstance())
                    {
                        // Passes the default value of FaceConfidence.
                        _bcaClient.StartCapture(default(FaceConfidence));
                    }
                }
                catch (Exception e)
                {
                    _logger.Warn("Start already performed, this might be caused by a previous Start Capture from Remote Enroll: " + e.Message);
                    // Rethrown so Execute can turn it into an error feedback.
                    throw;
                }

            }
        }

        /// <summary>
        /// Returns true only when StartCapture completes. A PabeWrapperException is reported with
        /// the BCA source and its own error code; anything else is reported as SERVICE_GENERIC.
        /// Both cases return false instead of throwing.
        /// </summary>
        public override bool Execute()
        {
            _logger.Debug("RemoteMatchCommand EXECUTION");
            //Start Capture immediately
            bool returns = false;
            try
            {
                StartCapture();
                returns = true;
            }
            catch (PabeWrapperException e)
            {
                callback.Error(CreateFeedback(ErrorSource.BCA, (int)e.GetError(), e.Message));
            }
            catch (Exception e)
            {
                callback.Error(CreateFeedback(ErrorSource.SERVICE, (int)ZenleRen_YAP_RequestError.SERVICE_GENERIC, e.Message));
            }

            return returns;
        }

        /// <summary>
        /// Unlike StopCapture, this has no owner check, does not stop BCA capture and keeps
        /// _currentClientID. If detaching the handlers throws, the exception leaves the method and
        /// _instance stays set. Once inside the try, the finally clears _instance even when Clean
        /// fails.
        /// </summary>
        internal static int CancelCapture()
        {
            lock (_mInstance)
            {
                _logger.Debug("RemoteMatchCommand CancelCapture");

                if (_instance != null)
                {
                    _instance._bcaClient.CaptureHandler -= _instance.callback.Invoke;
                    _instance._bcaClient.CaptureError -= _instance.callback.Error;

                    try
                    {
                        if (_instance.callback is RemoteMatchCallback)
                        {
                            (_instance.callback as RemoteMatchCallback).Clean();
                        }

                

                        if (_instance.callback is HybridMatchCallback.SimpleRemoteMatchCallback)
                        {
                            (_instance.callback as HybridMatchCallback.SimpleRemoteMatchCallback).Clean();
                        }

                    }
                    catch (Exception e)
                    {
                        string message = "RemoteMatchCommand::CancelCapture ERROR: " + e.Message;

                        ReportLogHelper logHelper = new ReportLogHelper();
                        // Clean failures are logged locally and remotely, then logged again by the
                        // service logger.
                        logHelper.LogData(string.Empty, message, "CancelCapture", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                        _logger.Error(message);
                    }
                    finally
                    {
                        _instance = null;
                    }

                    _logger.Debug("RemoteMatchCommand::CancelCapture callbacks removed");
                }
                _logger.Debug("RemoteMatchCommand::CancelCapture returning ClientId: " + _currentClientID);

                // Returns the recorded owner ID even when no instance existed, which is
                // int.MinValue after a StopCapture.
                return (_currentClientID);
            }
        }
    }
}

/*
 * Keeps at most one capture session alive at a time, in a static instance guarded by a shared lock
 * and tied to the client ID that created it. A caller creates it with CreateCaptureCommand.
 * Execute then hooks the callback's Invoke and Error handlers onto the shared BCA service and
 * starts capture. StopCapture or CancelCapture later detaches the handlers and clears the instance
 * so a new session can be created. Failures inside Execute reach the caller through callback.Error
 * rather than as exceptions.
 */
using System;
using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.Data;
using NLog;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal sealed class CaptureCommand : AbstractCommand
    {
        private McBioBCAService _bcaClient;
        private LivenessType _blinkEnable;
        private FaceConfidence _faceConfidence;
        /// <summary>
        /// The single live command, where null means no session exists; every read or write of it
        /// happens under _mInstance.
        /// </summary>
        private static CaptureCommand _instance;
        private static readonly object _mInstance = new object();
        /// <summary>
        /// Owner of the current session: StopCapture compares against it and sets it to
        /// Int32.MinValue on a matching stop.
        /// </summary>
        private static int _currentClientID;
        private static ServiceLogger _logger = new ServiceLogger();

        public enum RemoteMode
        {
            Enroll,
            Match,
            SimpleMatch
        }

        /// <summary>
        /// Throws instead of replacing an existing instance, so a second client has to wait until
        /// the first stops or cancels; the client ID is recorded only when creation succeeds.
        /// </summary>
        public static CaptureCommand CreateCaptureCommand(int clientID, ICallback callback, LivenessType livenessType, FaceConfidence faceConfidence)
        {
            lock (_mInstance)
            {
                
                if (_instance == null)
                {
                    _currentClientID = clientID;
                    _instance = new CaptureCommand(callback, livenessType, clientID, faceConfidence);
                }
                else
                {
                    throw new Exception("There is only one StartCaptureCommand instance allowed");
                }

                return _instance;
            }
        }

        public static bool IsCreatedInstance()
        {
            bool bIsCreated = false;

            lock (_mInstance)
            {
                
                if (_instance != null)
                {
                    bIsCreated = true;
                }
            }

            return bIsCreated;
        }
        
        /// <summary>
        /// A different client ID throws and leaves the session running; a matching ID with no
        /// instance still resets the owner ID.
        /// </summary>
        public static void StopCapture(int clientID)
        {
            lock (_mInstance)
            {
                if (_currentClientID == clientID)
                {
                    _currentClientID = Int32.MinValue;
                    if (_instance != null)
                    {
                        _instance.Unregister();
                        _instance = null;
                    }
                }
                else
                    throw new Exception("Only the same client that started the capture can stop it.");
            }
        }

        private CaptureCommand(ICallback callback, LivenessType livenessType, int clientID, FaceConfidence faceConfidence)
            : base(callback,clientID)
        {
            _bcaClient = McBioBCAService.GetInstance();
            _blinkEnable = livenessType;
            _faceConfidence = faceConfidence;
        }

        /// <summary>
        /// Any exception here skips the remaining steps and is only logged as a warning, so
        /// stopping a capture that was already stopped does not throw.
        /// </summary>
        private void Unregister()
        {
            try
            {
                _bcaClient.CaptureHandler -= callback.Invoke;
                _bcaClient.CaptureError -= callback.Error;

                if (callback is StartCaptureCallback)
                {
                    ((StartCaptureCallback) callback).Clean();
                }

                _bcaClient.StopCapture();
            }
            catch (Exception ex)
            {
                _logger.Warn("Stop already performed, this might be caused by a previous Stop Capture from Remote Match: " + ex.Message);
            }
            
        }

        private void StartCapture()
        {
            lock (_mInstance)
            {
                try
                {
                    _bcaClient.SetImageEncoding(true);
                    _bcaClient.SetAttestationFlag(true);
                    _bcaClient.SetLiveness(_blinkEnable);
                    // Removing before adding keeps each handler attached once, even if capture is
                    // started again with the same callback.
                    _bcaClient.CaptureHandler -= callback.Invoke;
                    _bcaClient.CaptureError -= callback.Error;
                    _bcaClient.CaptureHandler += callback.Invoke;
                    _bcaClient.CaptureError += callback.Error;
                    // While a RemoteMatchCommand instance exists, only the handlers are attached
                    // and the BCA capture is not started here.
                    if (!RemoteMatchCommand.IsCreatedInstance())
                    {
                        _bcaClient.StartCapture(_faceConfidence);
                    }
                }
                catch (Exception ex)
                {
                    _logger.Warn("Start already performed, this might be caused by a previous Start Capture from Remote Match: " + ex.Message);
                    throw;
                }
            }
            
        }

        // Override to derived from AbstractCommand class
        public override bool Execute()
        {
            // Returns true only when StartCapture completes; a PabeWrapperException is reported
            // with its BCA error code, any other exception as SERVICE error 11, and both make it
            // return false.
            _logger.Debug("CaptureCommand EXECUTION");
            bool ret = false;
            try
            {
                StartCapture();
                ret = true;
            }
            catch (PabeWrapperException wex)
            {
                callback.Error(CreateFeedback(ErrorSource.BCA, (int)wex.GetError(), wex.Message));
            }
            catch (Exception ex)
            {
                callback.Error(CreateFeedback(ErrorSource.SERVICE, 11, ex.Message));
            }
            return ret;
        }

        /// <summary>
        /// Unlike StopCapture, this needs no client ID match, does not call the BCA StopCapture and
        /// leaves _currentClientID unchanged, so it returns the client that created the cancelled
        /// session (Int32.MinValue after a stop, 0 if none was ever created).
        /// </summary>
        internal static int CancelCapture()
        {
            lock (_mInstance)
            {
                
                _logger.Debug("CaptureCommand CancelCapture");
                if (_instance != null)
                {
                    _instance._bcaClient.CaptureHandler -= _instance.callback.Invoke;
                    _instance._bcaClient.CaptureError -= _instance.callback.Error;
                    try
                    {
                        if (_instance.callback is StartCaptureCallback)
                        {
                            (_instance.callback as StartCaptureCallback).Clean();
                        }
                    }
                    catch (Exception ex)
                    {
                        var crashMessage = "CaptureCommand::CancelCapture ERROR: " + ex.Message;
                        var reportLogHelper = new ReportLogHelper();
                        reportLogHelper.LogData(String.Empty, crashMessage, "CancelCapture", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        _logger.Error(crashMessage);
                    }
                    finally
                    {
                        // Cleared in finally so that a failing Clean still frees the slot for
                        // CreateCaptureCommand.
                        _instance = null;
                    }
                    _logger.Debug("CaptureCommand::CancelCapture callbacks removed");
                }
                _logger.Debug("CaptureCommand::CancelCapture returning ClientId: " + _currentClientID);
                return _currentClientID;
            }
        }
    }
}

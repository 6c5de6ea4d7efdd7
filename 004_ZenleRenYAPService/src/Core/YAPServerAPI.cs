/*
 * Exposes the YAPServiceAPI.Iface RPC surface. Most calls build a command object, often wrapped in
 * CheckedCommand, and run it through a fresh Runner. A Sync run's boolean decides what the caller
 * gets back, while an Async run only reports dispatch and relies on a callback built around a
 * ThriftTarget for the client's registered port. Clients register first through ClientRegister,
 * and the returned id is what later calls use to find that port and, in several methods, to pass a
 * CheckedCommand.ClientIdExist check before any work starts. Local biometric calls usually check
 * LocalOperationsManager readiness and start or restart it before dispatching. Failures are mostly
 * caught per method and sent to ProcessError with a method-specific ErrorCodes value, after which
 * the method returns the default it set before its try block.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.ServiceTargets;
using ZenleRen.YAP.Service.ServiceCommands.SignPacket;
using System.Diagnostics;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.ServiceCommands.CA;
using System.Threading.Tasks;
using System.Threading;

namespace ZenleRen.YAP.Service.Core
{
    /// <summary>
    /// Each public method is one RPC entry point. Client context arrives as the clientId or
    /// registrationId argument, and the only instance state is the pair of ManualResetEvent fields
    /// used by the hybrid and try-match calls.
    /// </summary>
    public class YAPServerAPI : YAPServiceAPI.Iface
    {
        /// <summary>
        /// Static, so every instance of this API writes to one logger, and ProcessError hands this
        /// same logger to ErrorHelper so error reports land beside the trace lines.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();

        #region YAPServerAPI

        /// <summary>
        /// The int returned by ClientRegister.Register is the id the client passes to every later
        /// call here, and it is what GetPortByRegistrationId and ClientIdExist resolve. A null
        /// client fails on the trace line, which sits before the try, so that exception reaches the
        /// caller unconverted.
        /// </summary>
        public int RegisterClient(YAPClient client)
        {
            logger.Trace("Register Client : type " + client.Type + ", name " + client.ClientName);
            try
            {
                return ClientRegister.Register(client);
            }
            catch (Exception ex)
            {
                // Any registration failure becomes a YAPServiceAPIException with SERVICE source
                // and Code 0. Only the message is kept; the original exception type and stack
                // trace are not carried over.
                throw new YAPServiceAPIException { 
                    ErrorSource = ErrorSource.SERVICE,
                    Code = 0,
                    Description = ex.Message
                 };
            }
        }

        /// <summary>
        /// Returns ClientRegister.Unregister's result unchanged and converts failures the same way
        /// RegisterClient does: SERVICE source, Code 0, message only.
        /// </summary>
        public bool UnregisterClient(int id)
        {
            try
            {
                return ClientRegister.Unregister(id);
            }
            catch (Exception ex)
            {
                throw new YAPServiceAPIException { 
                    ErrorSource = ErrorSource.SERVICE,
                    Code = 0,
                    Description = ex.Message 
                 };
            }
        }

        /// <summary>
        /// Local enrollment entry point. It makes sure the local operations manager is running for
        /// the operations that need it, then hands the operation to an EnrollOperationDispatcher,
        /// whose RunOperation result is returned.
        /// </summary>
        public bool AsyncLocalEnrollment(int clientId, Operation operation, Credential credential)
        {
            bool result = false;
            try
            {
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("AsyncLocalEnrollment - It is not ready for local operations");

                    // Only the two preview operations and CREATE_TEMPLATE trigger a start while
                    // the manager is not ready. Any other operation goes straight to the
                    // dispatcher without one.
                    if (operation == Operation.START_PREVIEW || operation == Operation.START_OBFUSCATED_PREVIEW)
                    {
                        logger.Debug("AsyncLocalEnrollment - Operation.START_PREVIEW - Start LocalOperationsManager Async");
                        LocalOperationsManager.Instance.Start();
                    }
                    else if (operation == Operation.CREATE_TEMPLATE)
                    {
                        // Per the log text, preview uses Start (async) while template creation
                        // uses ReStartSync, so the manager has been restarted before the
                        // dispatcher asks for a template.
                        logger.Debug("AsyncLocalEnrollment - Operation.CREATE_TEMPLATE - Start LocalOperationsManager Sync");
                        LocalOperationsManager.Instance.ReStartSync();
                    }
                    
                }

                // A new dispatcher is built per call from this instance, the client id and the
                // credential. No dispatcher state survives between calls.
                EnrollOperationDispatcher enrollAsyncDispatcher = new EnrollOperationDispatcher(this, clientId, credential);
                result = enrollAsyncDispatcher.RunOperation(operation);
            }
            catch (Exception ex)
            {
               // If ProcessError returns normally, the caller gets the false set at the top of the
               // method.
               ProcessError(ex, ErrorCodes.SVC_ASYNC_LOCAL_ENROLL);
            }
            return result;
        }        

        /// <summary>
        /// Single funnel for the catch blocks. It pairs the class logger with the method's
        /// ErrorCodes value so every failure is reported in one consistent way.
        /// </summary>
        private void ProcessError(Exception ex, ErrorCodes code)
        {
            ErrorHelper.ProcessError(logger, ex, code);
        }

        /// <summary>
        /// Local match has three steps in a fixed order: make the manager ready synchronously,
        /// start the preview synchronously, then dispatch the match asynchronously.
        /// </summary>
        public bool AsyncLocalMatch(int clientId, LivenessType livenessType)
        {
            bool result = false;
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            try
            {
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("AsyncLocalMatch - It is not ready for local operations. Restarting Sync...");

                    // ReStartSync is used here instead of Start so the manager is ready before the
                    // preview below is run with Runner.Sync.
                    LocalOperationsManager.Instance.ReStartSync();

                    logger.Debug("AsyncLocalMatch - Restart Sync complete");
                }

                // Sync is used so the preview command has been run before the match is dispatched.
                // hasDependency=true is passed to the StartPreviewCallback through
                // SetHasDependency.
                SyncStartPreview(clientId, true, true, true);  //Set StartPreview with Dependency, obfuscation and dotsEnabled = true
                logger.Debug("AsyncLocalMatch - After start preview");

                // The returned bool is what Runner.Async reports for the match dispatch. The match
                // result itself goes out through the MatchCallback built in LocalMatchCommand.
                result = LocalMatchCommand(clientId, livenessType);
                logger.Debug("AsyncLocalMatch - After local match");
            }
            catch (Exception ex)
            {                
                ProcessError(ex, ErrorCodes.SVC_MATCH_INTERNAL_ERROR);
            }

            return result;
        }      

        /// <summary>
        /// Lists the BCA service's video devices and marks exactly one as selected when any exist.
        /// It also pushes that choice back into the BCA service, so calling it has side effects and
        /// is more than a read.
        /// </summary>
        public List<CameraInformation> GetVideoDeviceIDs()
        {
            logger.Debug("GetVideoDeviceIDs --");
            List<CameraInformation> deviceList = new List<CameraInformation>();

            try
            {
                string[] videoDeviceIDsArray = McBioBCAService.GetInstance().GetVideoDeviceIDs();
                // The stored selection comes from the default DAO. The empty string passed to
                // GetDefaultDAO is used the same way throughout this class.
                string selectedCamera = McBioDBService.GetDefaultDAO("").GetSelectedCamera();
                logger.Debug("GetVideoDeviceIDs Selected camera: " + selectedCamera);

                bool selected = false;
                
                // Ids are list positions, not device identifiers. For devices
                // ["camA","camB","camC"] with "camB" stored, the result is Id 0,1,2 with only Id 1
                // selected.
                for (int i = 0; i < videoDeviceIDsArray.Length; i++)
                {
                    CameraInformation camera = new CameraInformation();
                    camera.Id = i;
                    camera.VideoDeviceId = videoDeviceIDsArray[i];
                    camera.IsSelected = false;

                    // Once a match is found, later entries are not compared. If the same device
                    // string appears twice, only its first occurrence is flagged.
                    if (!selected)
                    {
                        if (videoDeviceIDsArray[i] == selectedCamera)
                        {
                            selected = camera.IsSelected = true;
                        }
                    }

                    deviceList.Add(camera);
                }

                // No stored match and at least one device: the first device becomes the selection
                // and is saved. For ["camA","camB"] with "camX" stored, camA is selected and
                // persisted, and camA is then pushed to BCA.
                if (!selected && deviceList.Count != 0) 
                {
                   logger.Debug("GetVideoDeviceIDs selecte camera not found");
                   deviceList[0].IsSelected = true;
                   selectedCamera = deviceList[0].VideoDeviceId;
                   McBioDBService.GetDefaultDAO("").SaveSelectedCamera(deviceList[0].VideoDeviceId); 
                }
                logger.Debug("GetVideoDeviceID about to set video device id: " + selectedCamera);
                // Runs even when the device list is empty. In that case the value read from the
                // database is passed to BCA unchanged.
                McBioBCAService.GetInstance().SetVideoDeviceID(selectedCamera);
                logger.Debug("GetVideoDeviceID video device id set");
            }
            catch (Exception ex)
            {
                logger.Debug("GetVideoDeviceID exception: " + ex.Message);
                // Whatever cameras were added before the exception stay in the list. If
                // ProcessError returns normally, that partial list is returned.
                ProcessError(ex, ErrorCodes.SVC_VIDEO_DEVICE_ID_ERROR);
                logger.Debug("GetVideoDeviceID last return");
            }
            return deviceList;
        }

        /// <summary>
        /// An unknown client id returns false without touching BCA or the database.
        /// </summary>
        public bool SetVideoDeviceID(int clientId, CameraInformation cameraInformation)
        {
            if (!CheckedCommand.ClientIdExist(clientId))
            {
                return false;
            }

            bool result = false;

            try
            {
                // BCA is updated before the choice is saved. If the BCA call throws, the stored
                // selection is left as it was and the result stays false.
                McBioBCAService.GetInstance().SetVideoDeviceID(cameraInformation.VideoDeviceId);
                McBioDBService.GetDefaultDAO("").SaveSelectedCamera(cameraInformation.VideoDeviceId);
                result = true;
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_VIDEO_DEVICE_ID_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Builds a RemoteEnrollOperationDispatcher for this client and returns its RunOperation
        /// result. There is no local-manager readiness check, unlike the local enrollment path.
        /// </summary>
        public bool AsyncRemoteEnrollment(int clientId, Operation operation)
        {
            bool result = false;
            try
            {
                RemoteEnrollOperationDispatcher remoteAsyncDispatcher = new RemoteEnrollOperationDispatcher(this, clientId);
                result = remoteAsyncDispatcher.RunOperation(operation);
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_ASYNC_REMOTE_ENROLL_ERROR);
            }
            return result;            
        }

        /// <summary>
        /// Remote match is a capture in CaptureCommand.RemoteMode.Match. AsyncStartCapture has no
        /// catch of its own, so its exceptions are handled here under SVC_ASYNC_REMOTE_MATCH_ERROR.
        /// </summary>
        public bool AsyncRemoteMatch(int clientId, RemoteContext remoteMatchContext, LivenessType livenessType)
        {
            bool result = false;

            try
            {
                result = AsyncStartCapture(clientId, CaptureCommand.RemoteMode.Match, remoteMatchContext, livenessType);
            }
            catch (Exception ex)
            {
              ProcessError(ex, ErrorCodes.SVC_ASYNC_REMOTE_MATCH_ERROR);
            }

            return result;
        }
       

        /// <summary>
        /// With the two overloads present, a call with only clientId binds to this one: C# prefers
        /// the candidate that needs no default arguments.
        /// </summary>
        public bool AsyncStartPreview(int clientId)
        {
            if (!LocalOperationsManager.Instance.IsReadyForOperations())
            {
                logger.Debug("AsyncStartPreview - It is not ready for local operations");
                LocalOperationsManager.Instance.Start();
            }

            Runner asyncRunner = new Runner();
            // Neither overload has a try block, so errors from the readiness start or from
            // building the command reach the RPC caller directly.
            bool result = asyncRunner.Async(StartPreviewCommand(clientId, false, false, false));

            return result;
        }

        public bool AsyncStartPreview(int clientId, bool obfuscated = false)
        {
            if (!LocalOperationsManager.Instance.IsReadyForOperations())
            {
                logger.Debug("AsyncStartPreview - It is not ready for local operations");
                LocalOperationsManager.Instance.Start();
            }

            Runner asyncRunner = new Runner();
            bool result = asyncRunner.Async(StartPreviewCommand(clientId, false, obfuscated, false));

            return result;
        }

        /// <summary>
        /// Runs the preview to completion on the calling path, so the caller can chain another
        /// command after it. AsyncLocalMatch uses this for its preview step.
        /// </summary>
        private bool SyncStartPreview(int clientId, bool hasDependency, bool obfuscated = false, bool dotsEnabled = false)
        {
            Runner asyncRunner = new Runner();
            bool result = asyncRunner.Sync(StartPreviewCommand(clientId, hasDependency, obfuscated, dotsEnabled));

            return result;
        }

        /// <summary>
        /// Resolves the client's registered port into a ThriftTarget. The StartPreviewCallback
        /// reports through that target, and the factory-made preview command is wrapped in
        /// CheckedCommand.
        /// </summary>
        private ICommand StartPreviewCommand(int clientId, bool hasDependency, bool obfuscated = false, bool dotsEnabled = false)
        {
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
            StartPreviewCallback callback = new StartPreviewCallback(target);

            // The dependency flag lives on the callback, not the command. This is the only place
            // in this class where it is set.
            callback.SetHasDependency(hasDependency);

            ICommand startPreviewCommand = new CheckedCommand(PreviewCommand.CreatePreviewCommand(clientId, callback, obfuscated, dotsEnabled));

            return startPreviewCommand;
        }

        /// <summary>
        /// Each call builds its own target, MatchCallback and CheckedCommand around a MatchCommand
        /// with the requested liveness type, then dispatches asynchronously.
        /// </summary>
        private bool LocalMatchCommand(int clientId, LivenessType livenessType)
        {
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
            ICallback callback = new MatchCallback(target);
            ICommand matchCommand = new CheckedCommand(new MatchCommand(clientId, callback, livenessType));

            Runner asyncRunner = new Runner();

            return asyncRunner.Async(matchCommand);
        }
        

        /// <summary>
        /// There is no try here, so a failure to resolve the port or build the command propagates
        /// to the RPC caller. The template result is delivered through CreateTemplateCallback.
        /// </summary>
        public bool AsyncCreateTemplate(int clientId)
        {
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
            ICallback callback = new CreateTemplateCallback(target);
            ICommand createTemplateCommand = new CheckedCommand(new CreateTemplateCommand(clientId, callback));

            Runner asyncRunner = new Runner();
            return asyncRunner.Async(createTemplateCommand);
        }

        public bool AsyncEnroll(int clientId, Credential credential)
        {
            // Rejects a null credential before the port lookup or command construction, so no
            // target or callback is created for an invalid request.
            Assert.ThrowExceptionIfNull(credential, "credential",
                    "YAPServerAPI::AsyncLocalEnrollment ERROR: credential cannot be null");

            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
            ICallback callback = new EnrollCallback(target);
            ICommand enrollCommand = new CheckedCommand(new EnrollCommand(clientId, callback, credential));

            Runner asyncRunner = new Runner();
            return asyncRunner.Async(enrollCommand);
        }


        /// <summary>
        /// Remote preview reports through StartRemotePreviewCallback and never sets a dependency
        /// flag, unlike the local preview path.
        /// </summary>
        internal bool AsyncStartRemotePreview(int clientId, PreviewTypes previewType)
        {
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
            ICallback callback = new StartRemotePreviewCallback(target);

            bool obfuscated = (previewType == PreviewTypes.Obfuscated || previewType == PreviewTypes.ObfuscatedDots);
            bool dotsEnabled = (previewType == PreviewTypes.Dots || previewType == PreviewTypes.ObfuscatedDots);
            ICommand startRemotePreviewCommand = new CheckedCommand(PreviewCommand.CreatePreviewCommand(clientId, callback, obfuscated, dotsEnabled));

            Runner asyncRunner = new Runner();
            return asyncRunner.Async(startRemotePreviewCommand);
        }

        /// <summary>
        /// No try block. Callers such as AsyncRemoteMatch supply the error handling.
        /// </summary>
        internal bool AsyncStartCapture(int clientId, CaptureCommand.RemoteMode mode, RemoteContext context, LivenessType livenessType)
        {
            bool result = false;

            // The mode is given both to the dispatcher's constructor and to RunCaptureMode, so the
            // two arguments should agree.
            StartCaptureModeDispatcher asyncDispatcher = new StartCaptureModeDispatcher(clientId, mode, context, livenessType);
            result = asyncDispatcher.RunCaptureMode(mode);

            return result;
        }

        /// <summary>
        /// Returns true unless PreviewCommand.StopPreview throws. A false result means the error
        /// was reported through ProcessError and the method returned.
        /// </summary>
        public bool StopPreview(int clientId)
        {
            try
            {
                logger.Debug("YAPServerAPI - StopPreview - ClientID: " + clientId);

                PreviewCommand.StopPreview(clientId);

                return true;
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_STOP_PREVIEW_ERROR);

                return false;
            }
        }

        /// <summary>
        /// Two capture singletons may exist, and each is stopped only if it has been created. The
        /// result is true when neither call throws, including when neither instance exists.
        /// </summary>
        internal bool StopCapture(int clientId)
        {
            bool result = false;

            try
            {
                // Checking IsCreatedInstance first keeps a stop request from going to a capture
                // type that was never created.
                if (CaptureCommand.IsCreatedInstance())
                {
                    CaptureCommand.StopCapture(clientId);
                }

                if (RemoteMatchCommand.IsCreatedInstance())
                {
                    RemoteMatchCommand.StopCapture(clientId);
                }

                result = true;
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_STOP_CAPTURE_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Runs the color change synchronously. A false result is turned into an exception so it
        /// takes the same error path as a thrown failure.
        /// </summary>
        public bool SetFaceIndicatorColor(FaceIndicatorColor color)
        {
            bool result = false;

            try
            {
                SetFaceIndicatorColorCommand setFaceIndicatorColorCommand = new SetFaceIndicatorColorCommand(color);
                Runner runnerSetFaceIndicatorColor = new Runner();
                if (!runnerSetFaceIndicatorColor.Sync(setFaceIndicatorColorCommand))
                {
                    // This throw is caught by the catch just below, so the failure reaches
                    // ProcessError as SVC_FACE_INDICATOR_COLOR_ERROR, and result stays false if
                    // that returns.
                    throw new YAPServiceAPIException
                    {
                        Code = 23,
                        ErrorSource = ErrorSource.SERVICE,
                        Description = "SetFaceIndicatorColorCommand returned false"
                    };
                }

                result = true;
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_FACE_INDICATOR_COLOR_ERROR);
            }

            return result;
        }
        
        /// <summary>
        /// Same pattern as SetFaceIndicatorColor: a synchronous run, with a false result turned
        /// into an exception that this method's own catch sends to ProcessError.
        /// </summary>
        public bool SetPreviewType(PreviewTypes previewType)
        {
            bool result = false;

            try
            {
                SetPreviewTypeCommand setPreviewTypeCommand = new SetPreviewTypeCommand(previewType);
                Runner runnerSetPreviewType = new Runner();
                if (!runnerSetPreviewType.Sync(setPreviewTypeCommand))
                {
                    throw new YAPServiceAPIException
                    {
                        Code = 45,
                        ErrorSource = ErrorSource.SERVICE,
                        Description = "SetPreviewType returned false"
                    };
                }

                result = true;
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_PREVIEW_TYPE_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Health probe. The status starts pessimistic, and each field is overwritten only as its
        /// query succeeds.
        /// </summary>
        public InitStatus IsAlive()
        {
            // If a later query throws, the fields already set keep their fresh values and the rest
            // keep these defaults. For example, a throw from RemoteOperationsManager leaves remote
            // readiness false and OSLoginStatus at MATCHING.
            InitStatus isAlive = new InitStatus();
            isAlive.IsReadyForRemoteOperations = false;
            isAlive.IsReadyForLocalOperations = false;
            isAlive.OSLoginStatus = ServiceOSLoginStatus.MATCHING;

            try
            {
                // Local readiness here comes from IsBCAServiceReady, not the IsReadyForOperations
                // check that gates the operation methods, and the probe never starts the manager.
                isAlive.IsReadyForLocalOperations = LocalOperationsManager.Instance.IsBCAServiceReady();
                isAlive.IsReadyForRemoteOperations = RemoteOperationsManager.Instance.IsReadyForOperations();
                isAlive.OSLoginStatus = OSLoginStatus.GetStatus();
                logger.Info("YAPServerAPI::IsAlive" + 
                    " ReadyForLocalOperations: " + isAlive.IsReadyForLocalOperations + 
                    " ReadyForRemoteOperations: " + isAlive.IsReadyForRemoteOperations + 
                    " OSLoginStatus: " + isAlive.OSLoginStatus);
            }
            catch (Exception ex)
            {
                // Probe failures are written through ReportLogHelper to both local and remote log
                // targets before the usual ProcessError handling.
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, ex.Message, "IsAlive", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_MIXPANEL, null, null);
                reportLog.LogDataSentry(ex.Message, "IsAlive", ex);
                ProcessError(ex, ErrorCodes.SVC_IS_ALIVE_ERROR);
            }

            return isAlive;
        }

        /// <summary>
        /// Unknown clients get false before the retry manager is touched. Otherwise the result is
        /// whatever RetryOperationsManager.PerformRetry returns for the given OperationManager.
        /// </summary>
        public bool RetryOperations(int clientId, OperationManager opManager)
        {
            if (!CheckedCommand.ClientIdExist(clientId))
            {
                return false;
            }

            bool result = false;

            try
            {
                result = RetryOperationsManager.PerformRetry(opManager);
            }
            catch (Exception ex)
            {
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, ex.Message, "RetryOperations", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_MIXPANEL, null, null);
                reportLog.LogDataSentry(ex.Message, "RetryOperations", ex);
                ProcessError(ex, ErrorCodes.SVC_RETRY_OPERATIONS_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Result starts as FP_SYSTEM_ERROR and is replaced by the command's own status once it has
        /// run, so an exception before GetResult leaves the system-error value.
        /// </summary>
        public FPAuthStatusCode AddFingerprintFactor(int registrationId, string email, string sid, string ngClientId, string culture, string idToken)
        {
            FPAuthStatusCode result = FPAuthStatusCode.FP_SYSTEM_ERROR;

            logger.Debug("AddFingerprintFactor enter");

            try
            {
                AddFingerprintFactorCommand addFpCommand = 
                    new AddFingerprintFactorCommand(registrationId, email, sid, ngClientId, culture, idToken);
                Runner addFpFPRunner = new Runner();

                // The same Runner instance is reused for the follow-up user sync. Only a true
                // result here leads to the sync and session activation.
                bool fpEnrollmentResult = addFpFPRunner.Sync(new CheckedCommand(addFpCommand));
                if (fpEnrollmentResult)
                {
                    logger.Debug("AddFingerprintFactor - Sync(addFpCommand) returned OK, now Sync...with ngClientId:" + ngClientId + " and culture:" + culture);
                    // The sync passes an empty argument string with the culture. Its outcome is
                    // only logged and does not change the returned status.
                    bool syncResult = addFpFPRunner.Sync(new SyncUsersCommand(registrationId, "", culture));
                    logger.Debug("AddFingerprintFactor - Sync returned:" + syncResult + ", now ActivateSession");
                    // The session is activated after the sync attempt, whether that sync succeeded
                    // or not.
                    ActiveSessionManager.Instance().ActivateSession();                    
                }
                else
                {
                    logger.Warn("AddFingerprintFactor returned false.");
                }

                // Read on both branches, so a false Sync result still returns whatever status the
                // command recorded.
                result = addFpCommand.GetResult();
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

             logger.Debug("AddFingerprintFactor exit with:" + result);
             return result;
        }

        /// <summary>
        /// The response starts as FP_SYSTEM_ERROR with an empty body, and is replaced by the
        /// command's result once the run completes.
        /// </summary>
        public FPAuthResponse AuthenticateFingerprint(int registrationId, string email, string sid, string ngClientId, string culture, 
            string oauthTransId, string nonce, string version)
        {
            FPAuthResponse result = new FPAuthResponse();
            result.Status = FPAuthStatusCode.FP_SYSTEM_ERROR;
            result.Response = string.Empty;

            logger.Debug("AuthenticateFingerprintCommand enter");

            try
            {
                AuthenticateFingerprintCommand authFpCommand = new AuthenticateFingerprintCommand(registrationId, email, sid, ngClientId, culture,
                    oauthTransId, nonce, version);
                Runner fpRunner = new Runner();

                // The boolean from Sync is ignored. The status the caller sees comes only from
                // GetResult.
                fpRunner.Sync(new CheckedCommand(authFpCommand));
                result = authFpCommand.GetResult();
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Builds a composite status. The command must succeed before capabilities and affiliate id
        /// are filled in.
        /// </summary>
        public YAPServiceStatus GetYAPServiceStatus()
        {
            YAPServiceStatus status = new YAPServiceStatus();

            try
            {
                GetServiceStatusCommand getServiceStatusCommand = new GetServiceStatusCommand();
                Runner getServiceStatus = new Runner();
                // A false result throws into this method's catch, so Capabilities and AffID are
                // never assigned and the caller receives a status with only defaults.
                if (getServiceStatus.Sync(getServiceStatusCommand))
                {
                    status.Status = getServiceStatusCommand.GetServiceStatus();
                }
                else { throw new Exception("getServiceStatusCommand returned false"); }

                ClientCapabilities capabilities = new ClientCapabilities();
                status.Capabilities = capabilities;
                // The device-id capability is true exactly when a non-empty cached device id
                // exists. Face capability reuses the same BCA readiness check as IsAlive.
                string deviceId = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                capabilities.DeviceID = (!string.IsNullOrEmpty(deviceId));
                capabilities.FaceFactor = LocalOperationsManager.Instance.IsBCAServiceReady();
                status.AffID = SettingsHelper.GetAffId();
            }
            catch (Exception ex)
            {
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, ex.Message, "GetYAPServiceStatus ", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_MIXPANEL, null, null);
                reportLog.LogDataSentry(ex.Message, "GetYAPServiceStatus", ex);
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

            return status;
        }

        /// <summary>
        /// Any exception while resolving the port or dispatching gives false after ProcessError.
        /// The user list itself is delivered through GetWindowsUsersCallback.
        /// </summary>
        public bool AsyncGetWindowsUsers(int clientId)
        {
            try
            {
                int port = ClientRegister.GetPortByRegistrationId(clientId);
                AbstractTarget target = new ThriftTarget(port, clientId);
                ICallback callback = new GetWindowsUsersCallback(target);
                // This command is dispatched without a CheckedCommand wrapper, unlike most
                // client-bound commands here.
                ICommand getWindowsUsersCmd = new GetWindowsUserCommand(clientId, callback);

                Runner asyncRunner = new Runner();
                return asyncRunner.Async(getWindowsUsersCmd);
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_WINDOWS_USER_ERROR);
            }

            return false;
        }

        /// <summary>
        /// Null is returned in three cases: an unregistered client, a Sync run that reports false,
        /// or an exception once ProcessError returns.
        /// </summary>
        public GetRemoteUsersResponse GetRemoteUsers(int clientId, string activeUserSid,
            bool hasActiveUserFpEnrollments, string email)
        {
            GetRemoteUsersResponse response = null;
            if (!CheckedCommand.ClientIdExist(clientId))
            {
                logger.Warn("Client " + clientId + " not registered, returning null");
                return response;
            }

            try
            {
                GetRemoteUsersCommand getRemoteUsersCommand = new GetRemoteUsersCommand(activeUserSid,
                    hasActiveUserFpEnrollments, email);
                Runner runnner = new Runner();
                // Only a successful run replaces the null response. A false result is not logged
                // as an error.
                if (runnner.Sync(getRemoteUsersCommand))
                {
                    response = getRemoteUsersCommand.GetRemoteUsersResponse();
                }                
            }
            catch (Exception ex)
            {
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, ex.Message, "GetRemoteUsers ", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_MIXPANEL, null, null);
                reportLog.LogDataSentry(ex.Message, "GetRemoteUsers", ex);
                ProcessError(ex, ErrorCodes.SVC_REMOTE_USERS_ERROR);
            }

               logger.Debug("Returning the response from RemoteUsers:" + response);
               return response; 
        }
        
        /// <summary>
        /// Fills two device ids in order. A missing BCA token throws before the second id is read,
        /// so the info object then has neither field set.
        /// </summary>
        public YAPServiceInformation GetYAPServiceInfo()
        {
            YAPServiceInformation info = new YAPServiceInformation();
            try
            {
                if (McBioBCAService.GetInstance().IsTokenSetInBCA())
                {
                    info.PabeDeviceID = McBioBCAService.GetInstance().GetTokenData();
                }
                else
                {
                    throw new YAPServiceAPIException
                    {
                        Code = 28,
                        ErrorSource = ErrorSource.SERVICE,
                        Description = "GetYAPServiceInfo(): BCA token not available"
                    };
                }

                // The same code value, 28, is used for both missing-id cases. The description text
                // is what tells them apart.
                info.FireTruckDeviceID = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
                if (string.IsNullOrEmpty(info.FireTruckDeviceID))
                {
                    throw new YAPServiceAPIException
                    {
                        Code = 28,
                        ErrorSource = ErrorSource.SERVICE,
                        Description = "Tk device id not available"
                    };
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_INFO_ERROR);
            }

            return info;
        }

        /// <summary>
        /// A null newCredential fails inside the try while reading its fields, so it is reported
        /// through ProcessError like any other failure and returns false.
        /// </summary>
        public bool ChangePassword(int clientId, CredentialChange newCredential)
        {
            try
            {
                ICommand changePasswordCommand = new CheckedCommand(new ChangePasswordCommand(clientId,
                    newCredential.UserId, newCredential.Domain, newCredential.UserName, newCredential.NewPassword));
                Runner changePassword = new Runner();
                return changePassword.Sync(changePasswordCommand);
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_CHANGE_PASSWORD_ERROR);
            }

            return false;
        }

        /// <summary>
        /// Variant that identifies the account by user name only. Error handling and return value
        /// match ChangePassword.
        /// </summary>
        public bool ChangePasswordWName(int clientId, PasswordChange passwordChangeData)
        {
            try
            {
                ICommand changePasswordCommand = new CheckedCommand(new ChangePasswordWNameCommand(clientId,
                    passwordChangeData.UserName, passwordChangeData.NewPassword));
                Runner changePassword = new Runner();
                return changePassword.Sync(changePasswordCommand);
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_CHANGE_PASSWORD_ERROR);
            }

            return false;
        }

        /// <summary>
        /// Client existence is checked before the cleanup command is built. The returned bool is
        /// the synchronous run's result.
        /// </summary>
        public bool CleanupOperation(int clientId, CleanupOperationID operation)
        {
            if (!CheckedCommand.ClientIdExist(clientId))
            {
                return false;
            }

            bool result = false;

            try
            {
                CleanupCommand cleanupCommand = new CleanupCommand(operation);
                Runner runnerCleanup = new Runner();
                result = runnerCleanup.Sync(cleanupCommand);
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_CLEANUP_OPERATION_FAILED);
            }

            return result;
        }

        /// <summary>
        /// Dispatch is asynchronous, so true means only that the runner accepted the command. A
        /// false result is logged here but not raised as an error.
        /// </summary>
        public bool ReportMetric(int clientId, string eventSource, int eventId, int severity, string json, string category)
        {
            bool result = false;
            try
            {
                ICommand reportMetric = new CheckedCommand(new ReportMetricCommand(clientId, eventSource, eventId, severity, json, category));
                Runner asyncRunner = new Runner();
                result = asyncRunner.Async(reportMetric);


                if (!result)
                {
                    logger.Error("YAPServerAPI::ReportMetric: There was a problem calling ReportTelemetry command");
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_REPORT_METRIC_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Thin wrapper with no try block, so exceptions from ReportLogHelper reach the caller. The
        /// catch blocks of RemoteSessionSync, RemoteUsersSync and SecureExecute call it directly.
        /// </summary>
        public bool LogData(string logReferenceId, string message, string methodName, string trace, LogDataSeverity logDataSeverity, LogTarget logTarget, Object requestContext, Object responseContext)
        {
            ReportLogHelper reportLog = new ReportLogHelper();
            return reportLog.LogData(logReferenceId, message, methodName, trace, logDataSeverity, logTarget, requestContext, responseContext);
        }

        /// <summary>
        /// A new ReportLogHelper per call forwards the client id and log data. Its result is
        /// returned unchanged.
        /// </summary>
        public bool ReportLog(int clientId, LogData data)
        {
            ReportLogHelper reportLog = new ReportLogHelper();
            return reportLog.ReportLog(clientId, data);
        }

        /// <summary>
        /// Runs synchronously without a CheckedCommand wrapper. A false result is only logged, and
        /// ProcessError is used just for thrown failures.
        /// </summary>
        public bool ReportInstrumentation(int clientId, InstrumentationData data)
        {
            bool result = false;

            try
            {
                ICommand reportInstrumentationCommand = new ReportInstrumentationCommand(clientId, data);
                Runner syncRunner = new Runner();
                result = syncRunner.Sync(reportInstrumentationCommand);


                if (!result)
                {
                    logger.Error("YAPServerAPI::reportInstrumentationCommand: There was a problem calling ReportInstrumentation command");
                }                
            }
            catch (Exception ex)
            {
               ProcessError(ex, ErrorCodes.SVC_REPORT_LOG_ERROR);
            }

            return result;
        }

        /// <summary>
        /// Returns null when the command reports false, since that case is turned into an exception
        /// with code 47 and handled by this method's catch, or when anything else throws.
        /// </summary>
        public List<RPC.CloudServer> GetCloudServers()
        {
            List<RPC.CloudServer> cspServers = null;
            try
            {
                GetCloudServersCommand getCspServersCommand = new GetCloudServersCommand();
                Runner getCspServerRunner = new Runner();
                if (getCspServerRunner.Sync(getCspServersCommand))
                {
                    cspServers = getCspServersCommand.getCspServers();
                }
                else { throw new YAPServiceAPIException
                    {
                        Code = 47,
                        ErrorSource = ErrorSource.SERVICE,
                        Description = "GetCloudServersCommand returned false"
                    };
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_CLOUD_SERVERS_ERROR);
            }

            return cspServers;
        }

        /// <summary>
        /// Unknown clients and failed runs both return an empty string, so callers cannot tell them
        /// apart from the value alone.
        /// </summary>
        public string SignPacket(int clientId, string inputData)
        {
            string response = String.Empty;

            if (!CheckedCommand.ClientIdExist(clientId))
            {
                return response;
            }

            try
            {
                // SignPacketContext chooses the concrete sign-packet command from the input data.
                // The JSON response is read only after a successful synchronous run.
                AbstractSignPacket command = SignPacketContext.GetSignPacketCommand(inputData);
                Runner runner = new Runner();
                if (runner.Sync(command))
                {
                    response = command.GetJsonResponse();
                }
            }
            catch (Exception ex)
            {
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, ex.Message, "SignPacket ", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_MIXPANEL, null, null);
                reportLog.LogDataSentry(ex.Message, "SignPacket", ex);
                ProcessError(ex, ErrorCodes.SVC_SIGN_PACKET_ERROR);
            }

            return response;
        }


        /// <summary>
        /// Starts the local manager if needed, then dispatches a SyncCommand carrying the
        /// transaction id, operation, email and cloud action.
        /// </summary>
        public bool RemoteSessionSync(int clientId, string OAuthTransId, ZenleRen.YAP.Service.RPC.SyncOperation operation, string email, ZenleRen.YAP.Service.RPC.CloudAction action)
        {
            logger.Info("YAPServerAPI::RemoteSessionSync email: " + email);
            logger.Info("YAPServerAPI::RemoteSessionSync OAuthTransId: " + OAuthTransId);
            logger.Info("YAPServerAPI::RemoteSessionSync CloudAction: " + action);

            bool result = false;

            try
            {
                // Start is used here instead of ReStartSync, so the sync command can be dispatched
                // before the manager reports ready.
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("RemoteSessionSync - It is not ready for local operations");
                    LocalOperationsManager.Instance.Start();
                }

                ICommand syncCommand = new CheckedCommand(new SyncCommand(clientId, OAuthTransId, operation, email, action));
                Runner asyncRunner = new Runner();
                result = asyncRunner.Async(syncCommand);
            }
            catch (Exception ex)
            {
                result = false;
                // The OAuth transaction id is used as the log reference id, so the remote log
                // entry can be matched to the failing session.
                LogData(OAuthTransId, ex.Message, "RemoteSessionSync", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.REMOTE, null, null);

                ProcessError(ex, ErrorCodes.SVC_REMOTE_SESSION_SYNC_ERROR);
            }
            return result;

        }

        /// <summary>
        /// The manager is restarted synchronously before the user sync so it is ready when the
        /// command runs. The result is the synchronous run's bool.
        /// </summary>
        public bool RemoteUsersSync(int clientId, string arguments)
        {
            bool result = false;
            try
            {
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("RemoteUsersSync - It is not ready for local operations");
                    LocalOperationsManager.Instance.ReStartSync();
                }

                Runner syncRunner = new Runner();
                result = syncRunner.Sync(new CheckedCommand(new SyncUsersCommand(clientId, arguments)));
            }
            catch (Exception ex)
            {
                result = false;
                LogData(String.Empty, ex.Message, "RemoteUsersSync", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.REMOTE, null, null);

                ProcessError(ex, ErrorCodes.SVC_REMOTE_USER_SYNC_ERROR);

            }
            return result;
        }

        /// <summary>
        /// Returns true as soon as the background work is queued, so the caller learns of success
        /// or failure only through the callbacks or the logs.
        /// </summary>
        public bool AsyncHybridEnrollment(int clientId, Operation operation, string OAuthTransId, bool reEnroll = false, string email = "")
        {
            logger.Info("YAPServiceAPI::AsyncHybridEnrollment Start");
            logger.Debug("YAPServiceAPI::AsyncHybridEnrollment - RE ENROLL RECEIVED: " + reEnroll);
            int port = ClientRegister.GetPortByRegistrationId(clientId);
            // The face certificate is created and registered under the transaction id on the
            // caller's thread, before any background work. An exception here, or in the port
            // lookup above, reaches the RPC caller because there is no try.
            FaceCert faceCert = new CreateFaceCert().SetFaceCert();
            FaceRegister.Register(OAuthTransId, faceCert);
            AbstractTarget target = new ThriftTarget(port, clientId);

            // Template creation runs on a pool task, including the readiness restart. The capture
            // step only ever starts from the continuation after it.
            Task<bool>.Factory.StartNew(() =>
            {
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("AsyncHybridEnrollment - It is not ready for local operations");
                    LocalOperationsManager.Instance.ReStartSync();
                }
                ICallback createTemplateCallbak = new CreateTemplateForHybridEnrollmentCallback(target);
                ICommand createTemplateForHybridEnrollmentCommand = new CreateTemplateForHybridEnrollmentCommand(clientId, OAuthTransId, createTemplateCallbak, reEnroll, email);

                // The command is executed directly rather than through Runner. Its bool decides
                // whether the continuation goes on to capture.
                var result = createTemplateForHybridEnrollmentCommand.Execute();

                return result;
            },
            TaskCreationOptions.PreferFairness)
            .ContinueWith(task =>
            {
                // A fault from the template step is logged below and is not rethrown by reading
                // task.Result.
                if (!task.IsFaulted && task.Result)
                {
                    var livenessType = LivenessType.NONE; // PlaceHolder   
                    // The capture callback gets the target, liveness type and transaction id. The
                    // command is created with HIGH_CONFIDENCE and executed on the continuation's
                    // thread.
                    ICallback captureCallback = new StartCaptureCallback(target, livenessType, OAuthTransId);
                    ICommand captureCommand = new CheckedCommand(CaptureCommand.CreateCaptureCommand(clientId, captureCallback, livenessType,BCAAdapter.FaceConfidence.HIGH_CONFIDENCE));
                    captureCommand.Execute();
                }
                else
                {
                    if (task.IsFaulted)
                    {
                        logger.Error("YAPServiceAPI::AsyncHybridEnrollment template creation threw: " + task.Exception.ToString());
                    }
                    // One message covers both a false result and a thrown exception. It goes to
                    // local and remote logs through ReportLogHelper and to the class logger.
                    var exceptionMessage = "YAPServiceAPI::AsyncHybridEnrollment Cannot create the local template. Cloud Enrollment wont be performed";
                    ReportLogHelper reportLog = new ReportLogHelper();
                    reportLog.LogData(string.Empty, exceptionMessage, "AsyncHybridEnrollment", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR,
                        LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(exceptionMessage);
                }
            });

            // Any failure in the queued work is reported only through the continuation's logging,
            // never to the caller of this method.
            return true;
        }

        /// <summary>
        /// Created unsignaled when the instance is built. The same two events go to every
        /// HybridMatchCallback, HybridMatchCommand and TryMatchCommand made by this instance, and
        /// nothing in this class sets or resets them.
        /// </summary>
        ManualResetEvent LocalMatchSuccessForHybridMatchEvent = new ManualResetEvent(false);
        ManualResetEvent CreateTemplateOccurredForHybridMatchEvent = new ManualResetEvent(false);
        /// <summary>
        /// The match is dispatched asynchronously with the shared events. The bool only says
        /// whether dispatch succeeded, and the match outcome flows through HybridMatchCallback.
        /// </summary>
        public bool AsyncHybridMatch(int clientId, LivenessType livenessType, RemoteContext requestContext, ZenleRen.YAP.Service.RPC.HybridOperation operation)
        {
            bool result = false;
            try
            {
                logger.Info("YAPServiceAPI::AsyncHybridMatch Start");
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("AsyncHybridMatch - It is not ready for local operations");
                    LocalOperationsManager.Instance.ReStartSync();
                }

                int port = ClientRegister.GetPortByRegistrationId(clientId);
                AbstractTarget target = new ThriftTarget(port, clientId);

                ICallback callback = new HybridMatchCallback(target,LocalMatchSuccessForHybridMatchEvent, CreateTemplateOccurredForHybridMatchEvent);
                ICommand matchCommand = new CheckedCommand(new HybridMatchCommand(clientId, callback, livenessType, requestContext, operation, LocalMatchSuccessForHybridMatchEvent, CreateTemplateOccurredForHybridMatchEvent));

                Runner asyncRunner = new Runner();
                result = asyncRunner.Async(matchCommand);

            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_HYBRID_MATCH_ERROR);
            }

            return result;
        }


        /// <summary>
        /// Matches AsyncHybridMatch step for step, except it builds a TryMatchCommand that also
        /// receives the caller's id token. It shares the same two events.
        /// </summary>
        public bool AsyncTryMatch(int clientId, LivenessType livenessType, RemoteContext requestContext, ZenleRen.YAP.Service.RPC.HybridOperation operation, string idToken)
        {
            bool result = false;
            try
            {
                logger.Info("YAPServiceAPI::AsyncTryMatch Start");
                if (!LocalOperationsManager.Instance.IsReadyForOperations())
                {
                    logger.Debug("AsyncTryMatch - It is not ready for local operations");
                    LocalOperationsManager.Instance.ReStartSync();
                }

                int port = ClientRegister.GetPortByRegistrationId(clientId);
                AbstractTarget target = new ThriftTarget(port, clientId);

                ICallback callback = new HybridMatchCallback(target, LocalMatchSuccessForHybridMatchEvent, CreateTemplateOccurredForHybridMatchEvent);
                ICommand matchCommand = new CheckedCommand(new TryMatchCommand(clientId, callback, livenessType, requestContext, operation, 
                                                                                LocalMatchSuccessForHybridMatchEvent, CreateTemplateOccurredForHybridMatchEvent, idToken));

                Runner asyncRunner = new Runner();
                result = asyncRunner.Async(matchCommand);

            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_HYBRID_MATCH_ERROR);
            }

            return result;
        }

        /// <summary>
        /// The setting's own ID is passed along with the setting. A null setting fails inside the
        /// try and returns false once ProcessError returns.
        /// </summary>
        public bool SetLocalSetting(int clientId, YAPLocalSetting setting)
        {
            logger.Info("YAPServiceAPI::SetLocalSetting Start");
            try
            {
                SetLocalSettingsCommand command = new SetLocalSettingsCommand(setting, setting.ID);
                Runner runner = new Runner();
                return runner.Sync(command);
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SET_LOCAL_SETTING_ERROR);
            }
            return false;
        }

        /// <summary>
        /// On any failure an empty YAPLocalSetting is returned, never null, so callers must check
        /// its contents rather than test for null.
        /// </summary>
        public YAPLocalSetting GetLocalSetting(int clientId, string settingID)
        {
            logger.Info("YAPServiceAPI::GetLocalSetting Start");
            YAPLocalSetting response = new YAPLocalSetting();
            try
            {
                GetLocalSettingsCommand command = new GetLocalSettingsCommand(settingID);
                Runner runner = new Runner();
                if (runner.Sync(command))
                {
                    logger.Debug("YAPServiceAPI::GetLocalSetting Sync returned true");
                    response = command.GetLocalSettings();
                }
                else
                {
                    logger.Debug("YAPServiceAPI::GetLocalSetting Sync returned false");
                    // This throw is caught by the catch below, which reports it with
                    // SVC_SERVICE_INFO_ERROR and then logs the message at debug level.
                    throw new YAPServiceAPIException
                    {
                        Code = 41,
                        ErrorSource = ErrorSource.SERVICE,
                        Description = "getLocalSettingsCommand returned false"
                    };
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_INFO_ERROR);
                logger.Debug("YAPServiceAPI::GetLocalSetting Exception received: " + ex.Message);
            }
            return response;
        }



        /// <summary>
        /// Creates a local template on a background task and, only if that succeeds, starts a
        /// hybrid match with HybridOperation.REMOTE. It always returns true immediately.
        /// </summary>
        [Obsolete("This command will be deleted in future versions; please avoid using it. Hybrid match is replacing this logic.")]
        public bool AsyncAddDevice(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, string OAuthTransId)
        {
            logger.Info("YAPServiceAPI::AsyncAddDevice Start");

            int port = ClientRegister.GetPortByRegistrationId(clientId);
            AbstractTarget target = new ThriftTarget(port, clientId);
         
            Task<bool>.Factory.StartNew(() =>
            {
                ICallback  createTemplateCallbak = new CreateTemplateForHybridEnrollmentCallback(target);
                ICommand createTemplateForHybridEnrollmentCommand = new CreateTemplateForHybridEnrollmentCommand(clientId, OAuthTransId, createTemplateCallbak, false, string.Empty);
                
                var result = createTemplateForHybridEnrollmentCommand.Execute();

                return result;
            }, 
            TaskCreationOptions.PreferFairness)
            .ContinueWith(task =>
            {
                // The hybrid match is called from the continuation thread, and its own bool result
                // is discarded.
                if (!task.IsFaulted && task.Result)
                {
                    AsyncHybridMatch(clientId, livenessType, remoteMatchContext, HybridOperation.REMOTE);
                    
                }
                else
                {
                    if (task.IsFaulted)
                    {
                        logger.Error("YAPServiceAPI::AsyncAddDevice template creation threw: " + task.Exception.ToString());
                    }
                    var exceptionMessage = "YAPServiceAPI::AsyncAddDevice Cannot create the local template. Cloud Match wont be performed";
                    ReportLogHelper reportLog = new ReportLogHelper();
                    reportLog.LogData(string.Empty, exceptionMessage, "AsyncAddDevice", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR,
                        LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(exceptionMessage);
                }
            });

            return true;
        }

        /// <summary>
        /// Returns the dispatcher's output only when RunOperation succeeds. A false result is
        /// reported through ProcessError with a freshly created exception, and null is returned if
        /// that call returns.
        /// </summary>
        public String AnonymousPairing(String encodedRat, PairingOperation operation)
        {
            String result = null;

            try
            {
                AnonymousPairingDispatcher asyncDispatcher = new AnonymousPairingDispatcher(encodedRat);
                if(asyncDispatcher.RunOperation(operation))
                {
                    result = asyncDispatcher.getOutput();
                }
                else
                {
                    ProcessError(new Exception("Anonymous pairig failure!"), ErrorCodes.SVC_ANONYMOUS_PAIRING_ERROR);
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_ANONYMOUS_PAIRING_ERROR);
            }

            return result;
        }

        /// <summary>
        /// The JSON response is read from the inner command after a successful checked run. A
        /// failure is logged to the local target only, and an empty string is returned once
        /// ProcessError returns.
        /// </summary>
        public string SecureExecute(int clientId, string executablePath)
        {
            string response = string.Empty;
            try
            {
                Runner runner = new Runner();
                SecureExecuteCommand command = new SecureExecuteCommand(clientId, executablePath);
                if (runner.Sync(new CheckedCommand(command)))
                {
                    response = command.GetJsonResponse();
                }
            }
            catch (Exception ex)
            {
                LogData(string.Empty, ex.Message, "SecureExecute", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                                    LogTarget.LOCAL, null, null);
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

            return response;
        }

        /// <summary>
        /// Spoofing mode for web takes priority and is checked before any camera enumeration.
        /// </summary>
        public VideoDeviceStatus GetVideoDeviceStatus()
        {
            if (McBioBCAService.GetInstance().IsSpoofingModeForWeb())
            {
                return VideoDeviceStatus.VIDEO_STATUS_DEVICE_SPOOFED;
            }

            // This goes through GetVideoDeviceIDs, so a status query may also save a default
            // camera and push the selection into BCA.
            List<CameraInformation> cameraList = GetVideoDeviceIDs();

            // An empty list reports no camera. That includes the case where enumeration threw and
            // ProcessError returned an empty list.
            if (cameraList.Count == 0)
                return VideoDeviceStatus.VIDEO_STATUS_NO_CAMERA;

            return VideoDeviceStatus.VIDEO_STATUS_CAMERA_PRESENT;
        }

        /// <summary>
        /// Sends the caller's device-array JSON to the command and returns its Devices text only
        /// when the synchronous run succeeds. Otherwise it returns an empty string.
        /// </summary>
        public string GetNewPairedDevices(string deviceArrayJson)
        {
            string devicesAux = string.Empty;
            logger.Debug("GetNewPairedDevices enter");
            try
            {
                GetNewPairedDevicesCommand command = new GetNewPairedDevicesCommand(deviceArrayJson);
                Runner runner = new Runner();
                if (runner.Sync(command))
                {
                    devicesAux = command.Devices;
                }
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

            logger.Debug("GetNewPairedDevices exit with:" + devicesAux);

            return devicesAux;
        }
        
        /// <summary>
        /// Follows the AddFingerprintFactor flow with a CA device command: checked synchronous run,
        /// then user sync and session activation only on success, then the command's result.
        /// </summary>
        public CAAuthResponse AddCADevice(int registrationId, string email, string proximityDevice,
            string cliendId, string culture, string idToken)
        {
            CAAuthStatusCode result = CAAuthStatusCode.CA_SYSTEM_ERROR;
            CAAuthResponse res = new CAAuthResponse();
            res.Status = result;

            logger.Debug("AddCADevice enter");

            try
            {
                AddCaDeviceCommand addCmdDevice = new AddCaDeviceCommand(registrationId, email, proximityDevice, cliendId, culture, idToken);
                Runner caDeviceRunner = new Runner();

                // As with the fingerprint factor, the response comes from GetResult on both
                // branches, and the sync outcome is only logged.
                bool caDeviceEnrollmentResult = caDeviceRunner.Sync(new CheckedCommand(addCmdDevice));
                if (caDeviceEnrollmentResult)
                {
                    logger.Debug("AddCADevice - Sync(addFpCommand) returned OK, now Sync...with ngClientId:" + cliendId + " and culture:" + culture);
                    bool syncResult = caDeviceRunner.Sync(new SyncUsersCommand(registrationId, "", culture));
                    logger.Debug("AddCADevice - Sync returned:" + syncResult + ", now ActivateSession");
                    ActiveSessionManager.Instance().ActivateSession();
                }
                else
                {
                    logger.Warn("AddCADevice returned false.");
                }

                res = addCmdDevice.GetResult();
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

            logger.Debug("AddCADevice exit with:" + result);
            return res;
        }

        /// <summary>
        /// The response starts at CA_SYSTEM_ERROR and is replaced by the command's result after the
        /// checked synchronous run. The run's bool itself is ignored.
        /// </summary>
        public CAAuthResponse AuthenticateWithCADevice(int registrationId, string email, string clientId, string culture)
        {
            CAAuthStatusCode result = CAAuthStatusCode.CA_SYSTEM_ERROR;
            CAAuthResponse res = new CAAuthResponse();
            res.Status = result;

            logger.Debug("AuthenticateWithCADevice enter");

            try
            {
                AuthenticateCADeviceCommand authCaDeviceCommand = new AuthenticateCADeviceCommand(registrationId, email, clientId, culture);
                Runner fpRunner = new Runner();

                fpRunner.Sync(new CheckedCommand(authCaDeviceCommand));
                res = authCaDeviceCommand.GetResult();
            }
            catch (Exception ex)
            {
                ProcessError(ex, ErrorCodes.SVC_SERVICE_STATUS_ERROR);
            }

            logger.Debug("AuthenticateWithCADevice exit with:" + result);

            return res;
        }

        public bool Logout(int registrationId)
        {
            return true;
        }

        /// <summary>
        /// Client validation sits inside the try, so an unknown id goes through the same remote
        /// logging and ProcessError path as a command failure, and an empty string is returned once
        /// ProcessError returns.
        /// </summary>
        public string GetDeviceContext(int clientId, string request)
        {
            string response = string.Empty;

            try
            {
                logger.Debug("GetDeviceContext called");
                if (!CheckedCommand.ClientIdExist(clientId))
                {
                    throw new ArgumentException("Invalid client Id");
                }

                GetDeviceContextCommand command = new GetDeviceContextCommand(request);
                Runner runner = new Runner();
                if (runner.Sync(command))
                {
                    response = command.ResponseContext;
                }
                else
                {
                    // A false run becomes an exception carrying the command's ExecutionError text,
                    // so that text appears in the log entries written by the catch below.
                    throw new Exception(command.ExecutionError);
                }
            }
            catch (Exception ex)
            {
                ReportLogHelper reportLog = new ReportLogHelper();
                reportLog.LogData(string.Empty, ex.Message, "GetDeviceContext ", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR,
                    LogTarget.LOCAL_AND_REMOTE, null, null);

                reportLog.LogDataSentry(ex.Message, "GetDeviceContext", ex);

                ProcessError(ex, ErrorCodes.SVC_DEVICE_CONTEXT_ERROR);
            }

            logger.Debug("GetDeviceContext exit with:" + response);

            return response;

        }
        #endregion
    }
}

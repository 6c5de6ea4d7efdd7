/*
 * Wraps a face-biometric and device-identity engine, reached through BCAAdapter providers, behind
 * one process-wide singleton that also manages the device's provisioned OTP token. The nested
 * McBioBCAToken singleton gets the token from memory, the local database or the cloud, stores it
 * and applies it to the device-ID provider; its success event makes the outer service register the
 * attestation provider and cache device info. The face, device-ID, wifi, data-vault and
 * factor-manager objects are created lazily and disposed by Reset or ResetT, so the next access
 * through a getter rebuilds them. Many engine calls hold the static mInstance lock, and failures
 * go through ProcessError or RecoverFromBCAErrorT, which either reset and recover the engine or
 * rethrow. Spoofing state is kept in the database as millisecond strings.
 */
namespace ZenleRen.YAP.Service.Common
{
    using ZenleRen.YAP.Service.BaseObjects;
    using ZenleRen.YAP.Service.Core;
    using ZenleRen.YAP.Service.Data;
    using ZenleRen.YAP.Service.RPC;
    using System;
    using System.Collections.Generic;
    using System.Configuration.Install;
    using System.Diagnostics;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    /// Obtained only through GetInstance, because the constructor is private. Callers drive the
    /// camera with StartPreview/StartCapture and their Stop counterparts, run matching or
    /// enrollment, and ask for provisioning and device IDs; engine errors are funnelled to
    /// ProcessError, which may reset every provider before the call returns.
    /// </summary>
    public class McBioBCAService
    {
        /// <summary>
        /// Static so the nested token class writes through the same logger as the outer service.
        /// </summary>
        static ServiceLogger logger = new ServiceLogger();
        /// <summary>
        /// Seconds; CallBCA turns it into a TimeSpan, so a data-vault command waits up to 60 s for
        /// mInstance before it fails.
        /// </summary>
        static long DEFAULT_BCA_CALL_TIMEOUT = 60; //seconds

        /// <summary>
        /// Lazily built engine providers, static so they outlive any one call; each getter below
        /// fills its field on first use, and Reset/ResetT dispose the field and set it to null so
        /// the next access builds a fresh one.
        /// </summary>
        private static BCAAdapter.FaceProvider bcaFaceProvider = null;
        private static BCAAdapter.DeviceIDProvider bcaDeviceIdProvider = null;
        private static BCAAdapter.WifiInfoProvider bcaWifiProvider = null;
        private static BCAAdapter.PeripheralProvider peripheralProvider = null;
        /// <summary>
        /// Built eagerly and never reset; used only to check whether the engine's service is
        /// running and to start it.
        /// </summary>
        private static BCAAdapter.ServiceManager bcaServiceHelper = new BCAAdapter.ServiceManager();
        /// <summary>
        /// Filled from the provider type's own Instance by BCADataVaultCmdProvider; disposed and
        /// cleared on reset like the providers above.
        /// </summary>
        private static BCAAdapter.DataVaultCommandProvider _dataVaultCmdProvider = null;

        //BCA 2.8
        private static BCAAdapter.FactorManager _bcaFactorManager = null;

        /// <summary>
        /// True only after SetAttestationProvider returned without an exception; Reset and ResetT
        /// clear it, so the next preview or capture registers the attestation provider again.
        /// </summary>
        private volatile bool _isAttestationProviderSet = false;
        /// <summary>
        /// The one monitor shared by GetInstance, CallBCA and many engine operations. C# locks are
        /// reentrant, so the nested lock(mInstance) blocks in ProcessError, RecoverFromBCAErrorT
        /// and BcaFactorManager run on a thread that already holds it without deadlocking.
        /// </summary>
        private static object mInstance = new object();
        private static McBioBCAService instance = null;
        /// <summary>
        /// Set and cleared by GetBCAToken while it holds mInstance, and read by RecoverFromReset to
        /// decide what it passes to ServiceOperationsManagersRestart.
        /// </summary>
        private static bool _getBCATokenInProgress = false;

        /// <summary>
        /// Built in the constructor with this instance; GetDevices and LoadPolicies forward to it.
        /// </summary>
        private readonly CaOperationsService _caOperationsService;

        /// <summary>
        /// Filled once by GetDeviceInfo; Reset clears it but ResetT does not, so after a ResetT
        /// recovery the earlier DeviceInfo is still returned.
        /// </summary>
        private BCAAdapter.DeviceInfo _cachedDeviceInfo;
        /// <summary>
        /// These two flags let only the first data-vault init failure and the first lock timeout of
        /// this instance go to ErrorHelper.ReportError; later ones are only logged, and neither
        /// flag is cleared anywhere.
        /// </summary>
        private bool _alreadySentDataVaultInitReport = false;
        private bool _alreadySentTimeoutReport = false;

        /// <summary>
        /// Holds the provisioning state of the device-ID provider's OTP token: whether a token has
        /// been applied in this process and which BCAProvisioningResults it came from. ApplyTokenT
        /// is the only place that raises OnSetTokenSuccess, which the outer service subscribes to.
        /// </summary>
        private sealed class McBioBCAToken
        {
            /// <summary>
            /// Built with the type; the explicit empty static constructor keeps the class from
            /// being marked beforefieldinit, so this runs on the first access to the class.
            /// </summary>
            private static readonly McBioBCAToken _instance = new McBioBCAToken();
            /// <summary>
            /// Static while the data field is per instance; with one instance they change together.
            /// Set after a stored first enrollment, a stored re-enrollment or a successful apply,
            /// and cleared by ResetT.
            /// </summary>
            static bool _provisoned = false;
            /// <summary>
            /// Last token known in this process; GetTokenData returns null unless this passes
            /// isValidProvisioningResults. ResetT sets it to null.
            /// </summary>
            private BCAProvisioningResults _BCAProvisioningData = new BCAProvisioningResults();
            /// <summary>
            /// Raised after each successful ApplyTokenT; GetInstance attaches the outer service so
            /// attestation and device info are refreshed after every apply.
            /// </summary>
            internal event SetTokenSuccessHandler OnSetTokenSuccess;
            /// <summary>
            /// Serializes database and cloud acquisition inside GetBCAToken; separate from the
            /// outer mInstance lock.
            /// </summary>
            private static object mInstanceBCAToken = new object();

            static McBioBCAToken()
            {
            }

            private McBioBCAToken()
            {
            }

            public static McBioBCAToken Instance
            {
                get { return _instance; }
            }

            //Flag for provisoned successfully
            public bool IsProvisioned()
            {
                return _provisoned;
            }

            public string GetTokenData()
            {
                if (McBioDeviceIDHelpers.isValidProvisioningResults(_BCAProvisioningData))
                {
                    return _BCAProvisioningData.getTokenData();
                }
                else
                {
                    return null;
                }
            }

            // Set BCAServicePayload
            public BCAProvisioningResults GetBCAToken(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
            {
                // Sources are tried in order. When this process is already provisioned the cached
                // data is returned without taking the lock. Otherwise, under mInstanceBCAToken, a
                // valid database copy is used, and only when there is none is the cloud asked, the
                // result stored and the token marked provisioned. A database copy is returned but
                // not marked here; TryGetBcaProvisioningResults then applies it, which sets the
                // flag. After a cloud or store failure the returned object may be invalid, and
                // ApplyTokenT checks it before use.
                Assert.ThrowExceptionIfNull(BCADeviceIdProvider, "BCADeviceIdProvider", "BCAProvisioningResults:GetBCAToken BCADeviceIdProvider is null");
                BCAProvisioningResults _BCAToken = new BCAProvisioningResults();
                if (_provisoned)
                {
                    logger.Info("McBioBCAToken::GetBCAToken() - Obtaining BCA enrollment data from cached information");
                    _BCAToken = _BCAProvisioningData;
                    return _BCAToken;
                }
                // If getToken is called multiple times, each token acquisition must occur synchronously
                lock (mInstanceBCAToken)
                {
                    //Check if cache has fields populated
                    BCAProvisioningResults Result = new BCAProvisioningResults();
                    // A caller that waited on the lock re-reads the database here, so after the
                    // first caller's store succeeded it picks up that token instead of calling the
                    // cloud again.
                    Result = McBioDBService.GetDefaultDAO("").GetBCAProvisioningResults();
                    if (McBioDeviceIDHelpers.isValidProvisioningResults(Result))
                    {
                        logger.Info("McBioBCAToken::GetBCAToken() - BCA enrollment data is present on DB");
                        _BCAToken = Result;
                    }
                    else
                    {
                        logger.Info("McBioBCAToken::GetBCAToken() - BCA enrollment data was not present on DB. Now trying to obtain BCA enrollment data from YAP Cloud");
                        _BCAToken = McBioDeviceIDHelpers.GetAndProvisionBCAToken(BCADeviceIdProvider);
                        if (McBioDeviceIDHelpers.isValidProvisioningResults(_BCAToken))
                        {
                            // Store Data in Cached DB
                            logger.Info("McBioBCAToken::GetBCAToken() - Storing BCA enrollment data to DB");
                            // Only a successful store marks the token provisioned; when the store
                            // fails the cloud token is still returned, and the caller may apply it
                            // anyway.
                            bool status = McBioDBService.GetDefaultDAO("").StoreBCAProvisioningResults(_BCAToken);
                            if (status)
                            {
                                logger.Info("McBioBCAToken::GetBCAToken() - BCA Enrollment data was stored into the DB");
                                _provisoned = true;
                                _BCAProvisioningData = _BCAToken;
                                //No event as this is the first enrollment , but sending the telemetry

                                Telemetry.SendDevicesEnrollmentSuccess(Telemetry.GetDeviceSuccess());
                                // closing connection on successful enrollment , it will ensure re-enrollment get pick up new connection string.
                                McBioDBService.GetDefaultDAO("").CloseConnectionT();
                            }
                            else
                            {
                                logger.Error("McBioBCAToken::GetBCAToken() - There was a problem storing data into the DB");
                            }
                        }
                        else
                        {
                            logger.Error("McBioBCAToken::GetBCAToken() - BCA enrollment could not be obtained from the Cloud");
                        }
                    }
                }
                return _BCAToken;
            }

            // ReEnrollment
            public void ReEnrollBCA(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
            {
                Assert.ThrowExceptionIfNull(BCADeviceIdProvider, "BCADeviceIdProvider", "BCAProvisioningResults:ReEnrollBCA BCADeviceIdProvider is null");
                // Stops after three failed attempts: each cloud failure writes count+1 to the
                // database and reloads it into memory. Example: held count 2, cloud fails, 3 is
                // written and reloaded, and the next call returns here at once without contacting
                // the cloud.
                if (_BCAProvisioningData.getReEnrollRetryCount() >= 3)
                {
                    logger.Error("McBioBCAToken::ReEnrollBCA() - retry count exceeded the limit. ReEnroll BCA Stopped");
                    return;
                }

                BCAProvisioningResults _BCAToken = new BCAProvisioningResults();
                logger.Error("McBioBCAToken::ReEnrollBCA() - Trying to obtain BCA reenrollment data from YAP Cloud");
                _BCAToken = McBioDeviceIDHelpers.GetAndProvisionBCAToken(BCADeviceIdProvider);
                if (McBioDeviceIDHelpers.isValidProvisioningResults(_BCAToken))
                {
                    logger.Info("McBioBCAToken::ReEnrollBCA() - Storing BCA reenrollment data to DB");

                    // The new token is stored and cached before ApplyTokenT pushes it into the
                    // provider; the completion report below is sent whether or not that apply
                    // succeeds.
                    bool status = McBioDBService.GetDefaultDAO("").StoreBCAProvisioningResults(_BCAToken);
                    if (status)
                    {
                        logger.Info("McBioBCAToken::ReEnrollBCA() - BCA reenrollment data was stored into the DB");
                        _provisoned = true;
                        _BCAProvisioningData = _BCAToken;
                        // Provision Token in BCA
                        if (ApplyTokenT(BCADeviceIdProvider, _BCAToken))
                        {
                            logger.Info("McBioBCAToken::ReEnrollBCA() - BCA reenrollment Provision is successfull");
                        }
                        ErrorHelper.LogToMixPanel("Re-enroll Completed", "ReEnrollBCA", (Exception)null);
                    }
                    else
                    {
                        logger.Error("McBioBCAToken::ReEnrollBCA() - There was a problem storing data into the DB");
                    }
                }
                else
                {
                    //Re Enroll is Failed & retry count should be incremented.
                    bool status = McBioDBService.GetDefaultDAO("").UpdateReEnrollRetryCount(_BCAProvisioningData.getReEnrollRetryCount() + 1);
                    if (status)
                    {
                        // Reloading keeps the in-memory count equal to what was written; if the
                        // update fails the old count stays and the next attempt writes the same
                        // number again.
                        _BCAProvisioningData = McBioDBService.GetDefaultDAO("").GetBCAProvisioningResults();
                    }
                    logger.Error("McBioBCAToken::ReEnrollBCA() - BCA reenrollment could not be obtained from the Cloud");
                }
            }

            //SoftwareToken
            public bool SwitchToSoftwareTokenT(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
            {
                // What changes depends on the stored token: a SW token is replaced by a new
                // software token; a HW token already using its backup gets a new backup; a HW
                // token without a backup gets one and is set to use it; a HW token with an unused
                // backup is only switched to it. Without a valid stored token a fresh software
                // token is used. Returns true only when the result is valid, stored and applied;
                // exceptions are reported and rethrown.
                bool SwitchToSoftwareTokenResult = false;
                try
                {
                    // Provision a software OTP token at desired location
                    BCAProvisioningResults newTokenResult = new BCAProvisioningResults();
                    BCAProvisioningResults TokenResult = McBioDBService.GetDefaultDAO("").GetBCAProvisioningResults();

                    if (McBioDeviceIDHelpers.isValidProvisioningResults(TokenResult))
                    {
                        // Get the SW_TYPE New Token
                        if (TokenResult.getTokenType() == BCAAdapter.DeviceType.SW_TYPE)
                        {
                            BCAProvisioningResults newSoftwareToken = McBioDeviceIDHelpers.GetNewSoftwareOTPTokenT(BCADeviceIdProvider);
                            if (McBioDeviceIDHelpers.isValidProvisioningResults(newSoftwareToken))
                            {
                                newTokenResult = newSoftwareToken;
                                logger.Info("McBioBCAService::SwitchToSoftwareTokenT() - New Software Token generated for SW_TYPE");
                            }
                        }//Get the HW_TYPE New Backup Token
                        else if (TokenResult.getTokenType() == BCAAdapter.DeviceType.HW_TYPE && !String.IsNullOrEmpty(TokenResult.getBackupTokenData()) && TokenResult.getUseBackupToken())
                        {
                            BCAProvisioningResults newSoftwareToken = McBioDeviceIDHelpers.GetNewSoftwareOTPTokenT(BCADeviceIdProvider);
                            if (McBioDeviceIDHelpers.isValidProvisioningResults(newSoftwareToken))
                            {
                                // Only the backup data and the re-enroll token and nonce change;
                                // the hardware token data and the token type are kept.
                                TokenResult.setBackupTokenData(newSoftwareToken.getTokenData());
                                TokenResult.setTKReEnrollToken(newSoftwareToken.getTKReEnrollToken());
                                TokenResult.setTKDeviceNonce(newSoftwareToken.getTKDeviceNonce());
                                newTokenResult = TokenResult;
                                logger.Info("McBioBCAService::SwitchToSoftwareTokenT() - Backup Token replaced for HW_TYPE");
                            }
                        }// Get the HW_TYPE New Backup Token if its is not available
                        else if (TokenResult.getTokenType() == BCAAdapter.DeviceType.HW_TYPE && String.IsNullOrEmpty(TokenResult.getBackupTokenData()))
                        {
                            BCAProvisioningResults newSoftwareToken = McBioDeviceIDHelpers.GetNewSoftwareOTPTokenT(BCADeviceIdProvider);
                            if (McBioDeviceIDHelpers.isValidProvisioningResults(newSoftwareToken))
                            {
                                TokenResult.setBackupTokenData(newSoftwareToken.getTokenData());
                                TokenResult.setUseBackupToken(true);
                                TokenResult.setTKReEnrollToken(newSoftwareToken.getTKReEnrollToken());
                                TokenResult.setTKDeviceNonce(newSoftwareToken.getTKDeviceNonce());
                                newTokenResult = TokenResult;
                                logger.Info("McBioBCAService::SwitchToSoftwareTokenT() - Backup Token generated for HW_TYPE");
                            }
                        }// Set HW to Backup token usage
                        else if (TokenResult.getTokenType() == BCAAdapter.DeviceType.HW_TYPE && !String.IsNullOrEmpty(TokenResult.getBackupTokenData()) && !TokenResult.getUseBackupToken())
                        {
                            // No new software token is requested here; the existing backup is
                            // simply put into use and stored again below.
                            TokenResult.setUseBackupToken(true);
                            newTokenResult = TokenResult;
                            logger.Info("McBioBCAService::SwitchToSoftwareTokenT() - Use Backup Token for HW_TYPE");
                        }
                    }
                    else
                    {
                        BCAProvisioningResults newSoftwareToken = McBioDeviceIDHelpers.GetNewSoftwareOTPTokenT(BCADeviceIdProvider);
                        if (McBioDeviceIDHelpers.isValidProvisioningResults(newSoftwareToken))
                        {
                            newTokenResult = newSoftwareToken;
                            logger.Info("McBioBCAService::SwitchToSoftwareTokenT() - Switch to Software enrollment");
                        }
                    }
                    if (McBioDeviceIDHelpers.isValidProvisioningResults(newTokenResult))
                    {
                        bool status = McBioDBService.GetDefaultDAO("").StoreBCAProvisioningResults(newTokenResult);
                        // The && skips ApplyTokenT when the store failed, so a token that did not
                        // reach the database is not applied by this method.
                        if (status && ApplyTokenT(BCADeviceIdProvider, newTokenResult))
                        {
                            SwitchToSoftwareTokenResult = true;
                            Telemetry.SendDevicesSwitchSuccess(Telemetry.GetDeviceSuccess());
                        }
                    }
                }
                catch (Exception e)
                {
                    logger.Error("McBioBCAToken::SwitchToSoftwareTokenT Exception message - " + e.Message);
                    string strCallStack = "McBioBCAToken::SwitchToSoftwareTokenT() failed with exception : " + e.Message;
                    ErrorHelper.LogToMixPanel(strCallStack, "SwitchToSoftwareTokenT", e);
                    // Rethrown after reporting, so RecoverFromBCAErrorT fails with it and
                    // ResyncOTPToken's own catch sees it.
                    throw;
                }
                return SwitchToSoftwareTokenResult;
            }

            // Common Function 
            public bool ApplyTokenT(BCAAdapter.DeviceIDProvider bcaDeviceIdProvider, BCAProvisioningResults provisionData)
            {
                // Validation comes first, so ProvisionTokenManager is never called with invalid
                // data. Only when the provider accepts the token are the flag and cached data
                // updated and the event raised; the handler runs on this thread before true is
                // returned.
                bool SetTokenResult = false;
                if (McBioDeviceIDHelpers.isValidProvisioningResults(provisionData) && McBioDeviceIDHelpers.ProvisionTokenManager(bcaDeviceIdProvider, provisionData))
                {
                    _provisoned = true;
                    _BCAProvisioningData = provisionData;
                    logger.Info("McBioBCAToken::ApplyTokenT() - Set BCA Token successfull");
                    SetTokenResult = true;
                    // The null check covers the time before GetInstance has attached its handler.
                    if (OnSetTokenSuccess != null)
                        OnSetTokenSuccess();
                }
                return SetTokenResult;
            }

            /// <summary>
            /// Forgets only in-memory state; the database copy stays, so the next GetBCAToken reads
            /// it back from there instead of calling the cloud.
            /// </summary>
            public void ResetT()
            {
                _provisoned = false;
                _BCAProvisioningData = null;
            }

            /// <summary>
            /// Re-applies whatever the database holds and returns false rather than throwing on any
            /// error, which lets RecoverFromBCAErrorT fall back to SwitchToSoftwareTokenT.
            /// </summary>
            public bool SetTokenIfExistsT(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
            {
                bool SetTokenResult = false;
                try
                {
                    logger.Info("McBioBCAToken::SetTokenIfExistsT() - called");
                    BCAProvisioningResults _BCAToken = McBioDBService.GetDefaultDAO("").GetBCAProvisioningResults();
                    SetTokenResult = ApplyTokenT(BCADeviceIdProvider, _BCAToken);
                }
                catch (Exception e)
                {
                    SetTokenResult = false;
                    logger.Error("McBioBCAToken::SetTokenIfExistsT() Exception message - " + e.Message);
                }
                return SetTokenResult;
            }

            /// <summary>
            /// Stores a new software token as a backup without applying it; the outer
            /// SwitchToBackupTokenT then resets the engine and applies the stored data. For a
            /// hardware token only the backup fields change; for any other type the main token data
            /// is overwritten. Returns true once the store call has been made, and false for
            /// invalid stored data, a failed software token request or any exception, which is
            /// reported and not rethrown.
            /// </summary>
            public bool SwitchToBackupTokenT(BCAAdapter.DeviceIDProvider BCADeviceIdProvider)
            {
                try
                {
                    BCAProvisioningResults _TokenResult = McBioDBService.GetDefaultDAO("").GetBCAProvisioningResults();
                    if (McBioDeviceIDHelpers.isValidProvisioningResults(_TokenResult))
                    {
                        if (_TokenResult.getTokenType() == BCAAdapter.DeviceType.HW_TYPE)
                        {
                            BCAProvisioningResults newSoftwareToken = McBioDeviceIDHelpers.GetNewSoftwareOTPTokenT(BCADeviceIdProvider);
                            if (McBioDeviceIDHelpers.isValidProvisioningResults(newSoftwareToken))
                            {
                                _TokenResult.setBackupTokenData(newSoftwareToken.getTokenData());
                                _TokenResult.setUseBackupToken(true);
                                _TokenResult.setTKReEnrollToken(newSoftwareToken.getTKReEnrollToken());
                                _TokenResult.setTKDeviceNonce(newSoftwareToken.getTKDeviceNonce());
                                McBioDBService.GetDefaultDAO("").StoreBCAProvisioningResults(_TokenResult);
                                logger.Info("McBioBCAToken::SwitchToBackupTokenT() - Stored new backup Token for HW_TYPE");
                                return true;
                            }
                        }
                        else
                        {
                            BCAProvisioningResults newSoftwareToken = McBioDeviceIDHelpers.GetNewSoftwareOTPTokenT(BCADeviceIdProvider);
                            if (McBioDeviceIDHelpers.isValidProvisioningResults(newSoftwareToken))
                            {
                                // Unlike the hardware branch, the main token data is replaced,
                                // while the stored type stays as it was.
                                _TokenResult.setTokenData(newSoftwareToken.getTokenData());
                                _TokenResult.setUseBackupToken(true);
                                _TokenResult.setTKReEnrollToken(newSoftwareToken.getTKReEnrollToken());
                                _TokenResult.setTKDeviceNonce(newSoftwareToken.getTKDeviceNonce());
                                McBioDBService.GetDefaultDAO("").StoreBCAProvisioningResults(_TokenResult);
                                logger.Info("McBioBCAToken::SwitchToBackupTokenT() - Stored new backup Token for SW_TYPE");
                                return true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    string strCallStack = "McBioBCAToken::SwitchToBackupTokenT() failed with exception : " + e.Message;
                    ErrorHelper.LogToMixPanel(strCallStack, "SwitchToBackupTokenT", e);
                }
                return false;
            }
        }

        /// <summary>
        /// Subscriber callbacks for frames and frame errors; the private handlers below forward to
        /// them and log, as warnings, any exception raised while doing so.
        /// </summary>
        public event OnSendPreviewHandler PreviewHandler;
        public event OnSendPreviewError PreviewError;
        public event OnSendCaptureHandler CaptureHandler;
        public event OnSendCaptureError CaptureError;

        private McBioBCAService()
        {
            //Check if dot rendering is set in settings to instantiate the framesdata
            bool setdotsrendering = SettingsHelper.GetFaceDetectionDotsEnabled();
            // Starts with a processor matching the dots setting; SetPreviewDotsState may swap it
            // later.
            FrameProcessor = FramePrcessors.FrameProcessorFactory.CreateFrameProcessor(setdotsrendering);
            _caOperationsService = new CaOperationsService(this);
        }

        public static McBioBCAService GetInstance()
        {
            // Creation and subscription both happen inside the lock, so racing first callers get
            // the same instance and the token event gets one handler from this path.
            lock (mInstance)
            {
                if (instance == null)
                {
                    instance = new McBioBCAService();
                    McBioBCAToken.Instance.OnSetTokenSuccess += instance.Instance_OnSetTokenSuccess;
                }
                return instance;
            }
        }

        private void Instance_OnSetTokenSuccess()
        {
            // Runs on the thread that applied the token. SetAttestationProvider catches its own
            // errors, and device-info errors, including any rethrown by ProcessError, are dropped
            // here so a successful apply still returns true.
            SetAttestationProvider();
            try
            {
                GetDeviceInfo();
            }
            catch (Exception)
            {
            }
        }

        private void SetAttestationProviderIfNotSet()
        {
            // Used by StartPreview and StartCapture, so a registration lost in Reset/ResetT is
            // redone before the camera starts.
            if (!_isAttestationProviderSet)
            {
                SetAttestationProvider();
            }
        }

        private void SetAttestationProvider()
        {
            try
            {
                // Evaluating BCADeviceIdProvider may create the device-ID provider; any failure,
                // that one included, leaves the flag false so the next preview or capture tries
                // again.
                BcaFactorManager.SetAttestationProvider(BCADeviceIdProvider);
                _isAttestationProviderSet = true;
            }
            catch (Exception e)
            {
                _isAttestationProviderSet = false;
                var msg = "McBioBCAService::SetAttestationProvider- Error setting attestation provider: " + e.ToString();
                logger.Error(msg);
            }
        }

        public void RemoveTemplateById(uint templateId)
        {
            try
            {
                // Like the other single-call wrappers, an engine error goes to ProcessError:
                // restart-required errors are recovered and the call returns normally, other
                // errors are rethrown to the caller.
                BCAFaceProvider.RemoveTemplateById(templateId);
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
        }

        public void StartPreview()
        {
            lock (mInstance)
            {
                try
                {
                    //Get the other one more time
                    SetAttestationProviderIfNotSet();

                    string[] videoIDList = GetVideoDeviceIDs();
                    string selectedDeviceID = McBioDBService.GetDefaultDAO("").GetSelectedCamera();
                    // The saved camera is used if still present, else the first one found.
                    // Example: saved camB with cameras [camA, camB] keeps camB; saved camX falls
                    // back to camA. With no cameras the index throws, and ProcessError rethrows
                    // that non-engine exception to the caller.
                    string deviceID = videoIDList.Contains(selectedDeviceID) ? selectedDeviceID : videoIDList[0];
                    SetVideoDeviceID(deviceID);
                    // Written back only when the fallback was taken, so the saved camera follows
                    // the one in use.
                    if (selectedDeviceID != deviceID)
                        McBioDBService.GetDefaultDAO("").SaveSelectedCamera(deviceID);

                    //Camera control
                    bool setCameraControl = SettingsHelper.GetCameraControl();
                    // Camera control, positioning guide and indicator color are applied on each
                    // start, so setting changes take effect the next time preview starts.
                    BCAFaceProvider.SetCameraControlState(setCameraControl);

                    // set preview type
                    BCAFaceProvider.SetPreviewType(BCAAdapter.FacePreviewType.NORMAL_PREVIEW);

                    //Facepositioning guide
                    var faceguideTemplateSelected = (BCAAdapter.FacePositioningGuide)SettingsHelper.GetFacePositionGuide();
                    BCAFaceProvider.SetFacePositioningGuide(faceguideTemplateSelected);

                    //Default to Blue
                    BCAFaceProvider.SetFaceIndicatorColor(BCAAdapter.FaceIndicatorColor.BLUE);

                    //Face detection
                    EnableFaceDetection();

                    // Detaching before attaching keeps each handler attached once when
                    // StartPreview is called repeatedly without StopPreview.
                    BCAFaceProvider.OnPreviewFrame -= this.OnSendPreview;
                    BCAFaceProvider.OnPreviewFrameError -= this.OnSendPreviewError;

                    BCAFaceProvider.OnPreviewFrame += this.OnSendPreview;
                    BCAFaceProvider.OnPreviewFrameError += this.OnSendPreviewError;

                    // Handlers are attached before the preview starts, so the first frame is
                    // forwarded.
                    BCAFaceProvider.StartPreview();
                }
                catch (Exception ex)
                {
                    ProcessError(ex);
                }
            }
        }

        public void EnableFaceDetection()
        {
            try
            {
                // Takes no lock itself; StartPreview and StartCapture call it while holding
                // mInstance.
                BCAFaceProvider.SetFrameProcessingState(true);
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
        }

        public void DisableFaceDetection()
        {
            try
            {
                // Counterpart of EnableFaceDetection, with errors handled the same way through
                // ProcessError.
                BCAFaceProvider.SetFrameProcessingState(false);
                logger.Info("McBioBCAService::DisableFaceDetection. Stop BCA ongoing operations");
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
        }

        /// <summary>
        /// Same sequence as StartPreview except that it selects no camera and no preview type, uses
        /// GREEN instead of BLUE, and passes the requested face confidence to the provider.
        /// </summary>
        public void StartCapture(BCAAdapter.FaceConfidence faceConfidence = BCAAdapter.FaceConfidence.FC_DEFAULT)
        {
            lock (mInstance)
            {
                try
                {
                    //Get the other one more time
                    SetAttestationProviderIfNotSet();

                    //Camera control
                    bool setCameraControl = SettingsHelper.GetCameraControl();
                    BCAFaceProvider.SetCameraControlState(setCameraControl);

                    ////Facepositioning guide
                    var faceguideTemplateSelected = (BCAAdapter.FacePositioningGuide)SettingsHelper.GetFacePositionGuide();
                    BCAFaceProvider.SetFacePositioningGuide(faceguideTemplateSelected);

                    //Default to Green - this is changed based on face confidence value in C Sdk code now.
                    BCAFaceProvider.SetFaceIndicatorColor(BCAAdapter.FaceIndicatorColor.GREEN);

                    EnableFaceDetection();

                    // Same detach-then-attach pattern as preview, for the capture events.
                    BCAFaceProvider.OnCaptureFrame -= this.OnSendCapture;
                    BCAFaceProvider.OnCaptureFrameError -= this.OnSendCaptureError;

                    BCAFaceProvider.OnCaptureFrame += this.OnSendCapture;
                    BCAFaceProvider.OnCaptureFrameError += this.OnSendCaptureError;

                    BCAFaceProvider.StartCapture(faceConfidence: faceConfidence);
                }
                catch (Exception ex)
                {
                    ProcessError(ex);
                }
            }
        }

        private void OnSendPreviewError(BCAAdapter.PabeWrapperException ex)
        {
            try
            {
                // Null errors are dropped. An exception while invoking the subscriber, including
                // one from an unset event, is logged and not thrown back into the provider's
                // event.
                if (ex != null)
                    PreviewError(ex);
            }
            catch (Exception e)
            {
                logger.Warn(e.Message);
            }
        }

        private void OnSendCaptureError(BCAAdapter.PabeWrapperException ex)
        {
            try
            {
                // Same handling as the preview error path, for capture errors.
                if (ex != null)
                    CaptureError(ex);
            }
            catch (Exception e)
            {
                logger.Warn(e.Message);
            }
        }

        private void OnSendPreview(BCAAdapter.FaceFrame frame)
        {
            try
            {
                // Each non-null frame passes through the current static FrameProcessor and its
                // output is stored in processedImage before PreviewHandler sees the frame.
                if (frame != null)
                {
                    frame.processedImage = FrameProcessor.ProcessFrame(frame);
                    PreviewHandler(frame);
                }
            }
            catch (Exception e)
            {
                logger.Warn(e.Message);
            }
        }

        private void OnSendCapture(BCAAdapter.FaceFrame frame)
        {
            try
            {
                // Capture frames skip the frame processor and reach CaptureHandler as delivered.
                if (frame != null)
                    CaptureHandler(frame);
            }
            catch (Exception e)
            {
                logger.Warn(e.Message);
            }
        }

        public void StopPreview()
        {
            lock (mInstance)
            {
                try
                {
                    // Detaching before stopping means frames raised during shutdown are not
                    // forwarded.
                    BCAFaceProvider.OnPreviewFrame -= this.OnSendPreview;
                    BCAFaceProvider.OnPreviewFrameError -= this.OnSendPreviewError;
                    BCAFaceProvider.StopPreview();
                }
                catch (Exception ex)
                {
                    ProcessError(ex);
                }
            }
        }

        public void StopCapture()
        {
            lock (mInstance)
            {
                try
                {
                    // Same order as StopPreview, for the capture events.
                    BCAFaceProvider.OnCaptureFrame -= this.OnSendCapture;
                    BCAFaceProvider.OnCaptureFrameError -= this.OnSendCaptureError;
                    BCAFaceProvider.StopCapture();
                }
                catch (Exception ex)
                {
                    ProcessError(ex);
                }
            }
        }

        public void SetLiveness(RPC.LivenessType livenessType)
        {
            lock (mInstance)
            {
                BCAAdapter.FaceLivenessType currLivenessType = BCAFaceProvider.GetLivenessType();
                // The RPC value is cast by number onto the adapter enum, so both enums must keep
                // the same numeric values.
                var setLivenessType = (BCAAdapter.FaceLivenessType)livenessType;
                // The provider is called only on a change; asking for the current type again just
                // logs a warning.
                if (setLivenessType != currLivenessType)
                {
                    BCAFaceProvider.SetLivenessType(setLivenessType);
                    logger.Info("McBioBCAService::SetLiveness  livenessType set: " + (int)livenessType);
                }
                else
                {
                    logger.Warn("McBioBCAService::SetLiveness already set to value: " + (int)livenessType + " (Not set again)");
                }
            }
        }

        //Common Match function
        public BCAAdapter.FaceMatchResults Match(RPC.LivenessType livenessType, BCAAdapter.FaceIndicatorColor color, uint timeout)
        {
            BCAAdapter.FaceMatchResults faceMatchResult = null;
            // Read before the try, so a failure here reaches the caller without ProcessError,
            // while later failures still get the period restored in finally.
            uint origTimeout = BCAFaceProvider.GetPeriod();
            try
            {
                logger.Info("McBioBCAService::Match setperiod timeout: " + timeout);
                BCAFaceProvider.SetPeriod(timeout);
                SetLiveness(livenessType);
                BCAFaceProvider.SetFaceIndicatorColor(color);
                // If ProcessError resets the engine, bcaFaceProvider is null by the time finally
                // runs, so the getter builds a new provider and the old period is set on that one.
                // A recovered error returns null; an unrecovered one propagates after the restore.
                faceMatchResult = BCAFaceProvider.MatchTemplates();
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
            finally
            {
                BCAFaceProvider.SetPeriod(origTimeout);
            }

            return faceMatchResult;
        }

        public BCAAdapter.FaceMatchResults Match(RPC.LivenessType livenessType)
        {
            BCAAdapter.FaceMatchResults faceMatchResult = null;
            // The session timeout comes from settings and is cast to uint; matching uses the GRAY
            // indicator.
            uint timeout = (uint)SettingsHelper.GetMatchingSessionTimeOut();
            faceMatchResult = Match(livenessType, BCAAdapter.FaceIndicatorColor.GRAY, timeout);
            return faceMatchResult;
        }

        // Verify
        public BCAAdapter.FaceMatchResults MatchByTemplateIds(RPC.LivenessType livenessType, BCAAdapter.FaceIndicatorColor color, uint timeout, List<BCAAdapter.FaceTemplate> templates)
        {
            // Same period save and restore as Match, but only the given templates are matched; a
            // null list throws before the period is read.
            Assert.ThrowExceptionIfNull(templates, "templates", "McBioBCAService::MatchByTemplateIds cannot be null");
            BCAAdapter.FaceMatchResults faceMatchResult = null;
            uint origTimeout = BCAFaceProvider.GetPeriod();
            try
            {
                //Timeout
                BCAFaceProvider.SetPeriod(timeout);
                SetLiveness(livenessType);
                BCAFaceProvider.SetFaceIndicatorColor(color);

                //get Matching results
                faceMatchResult = BCAFaceProvider.MatchTemplatesByIds(templates); 
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
            finally
            {
                BCAFaceProvider.SetPeriod(origTimeout);
            }

            return faceMatchResult;
        }

        public BCAAdapter.FaceTemplate CreateTemplate()
        {
            // Passes the current period, so the overload sets and then restores the same value.
            uint timeout = BCAFaceProvider.GetPeriod();
            return CreateTemplate(timeout);
        }

        //Enroll
        public BCAAdapter.FaceTemplate CreateTemplate(uint timeout)
        {
            // Null is returned when ProcessError recovered from an engine error; the original
            // period is restored in every case.
            BCAAdapter.FaceTemplate faceTemplate = null;
            uint origTimeout = BCAFaceProvider.GetPeriod();
            try
            {
                //Set Timeout
                logger.Info("McBioBCAService::CreateTemplate setperiod timeout: " + timeout);
                BCAFaceProvider.SetPeriod(timeout);

                //get Matching results
                faceTemplate = BCAFaceProvider.CreateTemplate();
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
            finally
            {
                BCAFaceProvider.SetPeriod(origTimeout);
            }
            return faceTemplate;
        }

        public void SetTemplates(List<BCAAdapter.FaceTemplate> faceTemplates)
        {
            lock (mInstance)
            {
                // A null list does nothing. Each template is added on its own, so one failure does
                // not skip the rest.
                if (faceTemplates != null)
                {
                    foreach (BCAAdapter.FaceTemplate tmpl in faceTemplates)
                    {
                        try
                        {
                            BCAFaceProvider.AddTemplate(tmpl);
                        }
                        catch (Exception ex)
                        {
                            if (ex is BCAAdapter.PabeWrapperException)
                            {
                                BCAAdapter.PabeWrapperException exception2 = ex as BCAAdapter.PabeWrapperException;
                                logger.Debug("McBioBCAService::SetTemplates PabeWrapperException error: " + exception2.GetError());
                                // This one engine code is logged and the template skipped. Any
                                // other error goes to ProcessError, which ends the loop if it
                                // rethrows and moves on to the next template, on a rebuilt
                                // provider, if it recovers.
                                if (exception2.GetError() == 0x16A2)
                                {//5666
                                    logger.Debug("McBioBCAService::SetTemplates Error: " + ex.Message);
                                    continue;
                                }
                            }
                            ProcessError(ex);
                        }
                    }
                }
            }
        }

        //Test if BCA is alive
        public bool IsFaceProviderAlive()
        {
            bool faceProviderAliveResult = false;
            try
            {
                // Used only as a probe; the returned value is ignored and success means the engine
                // answered.
                BCAFaceProvider.GetCameraControlState();
                logger.Debug("McBioBCAService::IsFaceProviderAlive - BCA Service is Ready");
                faceProviderAliveResult = true;
            }
            catch (Exception ex)
            {
                BCAAdapter.PabeWrapperException PabeException = ex as BCAAdapter.PabeWrapperException;
                // A failure that is not an engine exception is rethrown as it is.
                if (PabeException == null || PabeException.IsThisARestartRequiredException())
                {
                    logger.Debug("McBioBCAService::IsFaceProviderAlive - Exception requires BCA Restart. Exception details: " + ex.ToString());
                    throw;
                }
                else
                {
                    logger.Debug("McBioBCAService::IsFaceProviderAlive - Exeception catched but does not require BCA Restart - BCA is alive");
                }
            }

            return faceProviderAliveResult;
        }

        public string[] GetVideoDeviceIDs()
        {
            // Starts empty: if the first read fails and ProcessError recovers without throwing,
            // this empty array is returned. If ProcessError rethrows, the list is read once more
            // and a second failure reaches the caller.
            string[] videoDeviceIDs = new string[0];

            try
            {
                videoDeviceIDs = BCAFaceProvider.GetVideoDeviceIds();
            }
            catch (Exception ex)
            {
                try
                {
                    logger.Debug("McBioBCAService::GetVideoDeviceIDs() - There was a problem gathering the video device ID. Recovering from error");
                    ProcessError(ex);
                }
                catch (Exception e)
                {
                    logger.Debug("McBioBCAService::GetVideoDeviceIDs() - Trying to get the video device ID. Exception details: " + e.Message);
                    videoDeviceIDs = BCAFaceProvider.GetVideoDeviceIds();
                }
            }

            return videoDeviceIDs;
        }

        public void SetVideoDeviceID(string deviceID)
        {
            try
            {
                BCAFaceProvider.SetVideoDeviceId(deviceID);
            }
            catch (Exception ex)
            {
                ProcessError(ex);
            }
        }

        public void SetImageEncoding(bool isJpeg)
        {
            lock (mInstance)
            {
                var encoding = BCAAdapter.FaceImageEncoding.ENCODING_BMP;
                if (isJpeg)
                {
                    encoding = BCAAdapter.FaceImageEncoding.ENCODING_JPG;
                }
                // BMP unless isJpeg is true; the provider is set on every call, even when the
                // value is unchanged.
                BCAFaceProvider.SetImageEncoding(encoding);
            }
        }

        public void SetPreviewObfuscationState(bool obfuscateImage)
        {
            lock (mInstance)
            {
                // Only set ObfuscationState if different from current value
                if (BCAFaceProvider.GetPreviewObfuscationState() != obfuscateImage)
                {
                    BCAFaceProvider.SetPreviewObfuscationState(obfuscateImage);
                }
            }
        }

        public void SetPreviewDotsState(bool renderDots)
        {
            lock (mInstance)
            {
                //Get the current state of dots render
                var curdotsrender = renderDots && SettingsHelper.GetFaceDetectionDotsEnabled();
                // The processor is disposed and rebuilt only when that result differs from the
                // kind of processor in use.
                if (curdotsrender != FrameProcessor.IsDotsFrameProcessor())
                {
                    if (FrameProcessor != null)
                        FrameProcessor.Dispose();
                    FrameProcessor = FramePrcessors.FrameProcessorFactory.CreateFrameProcessor(curdotsrender);
                }
            }
        }

        /// <summary>
        /// Static, so it is shared by every caller; SetPreviewDotsState replaces it under
        /// mInstance, while OnSendPreview reads it without that lock.
        /// </summary>
        private static FramePrcessors.IFrameProcessor FrameProcessor
        {
            get;set;
        }

        //Provision
        public BCAProvisioningResults GetBCAToken()
        {
            // Two attempts at most: on a failure RecoverFromBCAErrorT tries to repair the engine
            // and the token, then the fetch and apply run again. A failure of the second attempt,
            // or a recovery that rethrows, is reported and null is returned.
            logger.Debug("GetBCAToken --");
            BCAProvisioningResults _BCAServicePayload = null;
            lock (mInstance)
            {
                logger.Debug("GetBCAToken entering lock");
                // The flag is set and cleared while mInstance is held, so other threads wait on
                // the lock and never see it true; true is seen only by a call re-entering on the
                // same thread or by RecoverFromReset.
                if (!_getBCATokenInProgress)
                {
                    logger.Debug("GetBCAToken _getBCATokenInProgress was false");
                    _getBCATokenInProgress = true;
                    try
                    {
                        logger.Debug("GetBCAToken try 1");
                        _BCAServicePayload = TryGetBcaProvisioningResults();
                        logger.Debug("GetBCAToken try 1 OK");
                    }
                    catch (Exception e)
                    {
                        try
                        {
                            logger.Error("McBioBCAService::GetBCAToken() Error provisioning the BCA Token: " + e.Message);
                            // Rethrows errors it cannot recover, which skips the second attempt
                            // and lands in the catch below.
                            RecoverFromBCAErrorT(e);
                            logger.Warn("GetBCAToken try 2");
                            _BCAServicePayload = TryGetBcaProvisioningResults();
                            logger.Debug("GetBCAToken try 2 OK");
                        }
                        catch (Exception ex)
                        {
                            logger.Error("GetBCAToken Error in final catch: " + ex.Message);
                            String errorString = "McBioBCAService::GetBCAToken() failed with exception : " + ex.Message + ", bca_running =" + IsBCARunning().ToString();
                            ErrorHelper.LogToMixPanel(errorString, "GetBCAToken", ex);
                        }
                    }
                    // Reached after both attempts because every exception is caught above, so the
                    // flag cannot stay set.
                    _getBCATokenInProgress = false;
                }
                else
                {
                    logger.Debug("GetBCAToken _getBCATokenInProgress was true, nothing to do");
                }
            }
            logger.Debug("GetBCAToken returning");
            return _BCAServicePayload;
        }

        private BCAProvisioningResults TryGetBcaProvisioningResults()
        {
            BCAProvisioningResults _BCAServicePayload = null;
            BCAProvisioningResults Result = null;
            Result = new BCAProvisioningResults();
            _BCAServicePayload = new BCAProvisioningResults();
            // Gets the token from memory, the database or the cloud, then applies it to the
            // device-ID provider.
            Result = McBioBCAToken.Instance.GetBCAToken(BCADeviceIdProvider);  // Call DLL API
            bool provisionSuccess = McBioBCAToken.Instance.ApplyTokenT(BCADeviceIdProvider, Result);
            // A failed apply returns an empty results object rather than null, so GetBCAToken
            // returns null only when both attempts threw or a call was already in progress.
            if (provisionSuccess)
            {// parse token
                _BCAServicePayload = Result;
            }
            else
            {
                logger.Error("McBioBCAService::GetBCAToken() - There was an error parsing the obtained token the obtained token");
            }
            return _BCAServicePayload;
        }

        //RECOVERY
        private void RecoverFromBCAErrorT(Exception ex)
        {
            // Only two kinds of engine error are handled, and each ends with a token applied or
            // with the original error rethrown; every other exception is rethrown at once.
            logger.Error("McBioBCAService::RecoverFromBCAErrorT called");
            lock (mInstance)
            {
                if (ex is BCAAdapter.PabeWrapperException)
                {
                    BCAAdapter.PabeWrapperException PabeException = ex as BCAAdapter.PabeWrapperException;
                    logger.Error("McBioBCAService::RecoverFromBCAErrorT is a PabeWrapperException ERROR: " + PabeException.GetError() + " " + PabeException.Message);

                    if (PabeException.IsDeviceIdError())
                    {
                        /* SW switching (Device ID change) */
                        ResetT();
                        ErrorHelper.BlockUntilBCAIsReadyT();
                        RecoverLocalOperations();
                        // A device ID error goes straight to a new software token; if that fails
                        // the original engine error is rethrown.
                        if (!McBioBCAToken.Instance.SwitchToSoftwareTokenT(BCADeviceIdProvider))
                            throw PabeException;
                    }
                    else if (PabeException.IsThisARestartRequiredException())
                    {
                        logger.Error("McBioBCAService::RecoverFromBCAErrorT: Exception requires BCA Restart and BCA data reloading. Performing recovery operations now.");
                        var sw = new Stopwatch();
                        sw.Start();
                        ResetT();
                        ErrorHelper.BlockUntilBCAIsReadyT();
                        RecoverLocalOperations();
                        // The stored token is tried first; only when it cannot be applied is a new
                        // software token requested, and if that also fails the original error is
                        // rethrown.
                        if (!McBioBCAToken.Instance.SetTokenIfExistsT(BCADeviceIdProvider) && !McBioBCAToken.Instance.SwitchToSoftwareTokenT(BCADeviceIdProvider))
                            throw PabeException;
                        sw.Stop();
                        var message = "McBioBCAService::RecoverFromBCAErrorT() - Recovered " + PabeException.GetError() + " " + PabeException.Message + " error successfully in ";
                        message += sw.ElapsedMilliseconds.ToString() + "ms";
                        logger.Info(message);
                    }
                    else
                    {
                        logger.Error("McBioBCAService::RecoverFromBCAErrorT: Exception is NOT A RESET required exception");
                        throw PabeException;
                    }
                }
                else
                {
                    logger.Error("McBioBCAService::RecoverFromBCAErrorT: Exception is NOT a PabeWrapperException. Message: " + ex.Message);
                    throw ex;
                }
            }
        }

        //BCA Token Data REST
        public bool IsTokenSetInBCA()
        {
            // Reads only the in-process flag; after a process start it stays false until a token
            // is applied, even when the database holds one.
            return McBioBCAToken.Instance.IsProvisioned();
        }

        public string GetTokenData()
        {
            return McBioBCAToken.Instance.GetTokenData();
        }

        public bool ResyncOTPToken(string message)
        {
            // Runs under mInstance. Returns true when the stored token was applied and the resync
            // call did not throw, false in the other handled cases.
            lock (mInstance)
            {
                logger.Debug("ResyncOTPToken: started with: " + message);
                bool resyncResult = false;
                try
                {
                    BCAProvisioningResults _BCAToken = new BCAProvisioningResults();
                    logger.Info("McBioBCAService::ResyncOTPToken() - About to gather it from DB");
                    _BCAToken = McBioDBService.GetDefaultDAO("").GetBCAProvisioningResults();

                    // Resync applies only to software OTP: a SW token, or a HW token currently
                    // using its software backup.
                    if (McBioDeviceIDHelpers.isValidProvisioningResults(_BCAToken) &&
                        (_BCAToken.getTokenType() == BCAAdapter.DeviceType.SW_TYPE || _BCAToken.getUseBackupToken()))
                    {
                        logger.Info("McBioBCAService::ResyncOTPToken() - Provisioning data for SW OTP was succesfully obtained from DB. Now calling SetToken()");
                        resyncResult = McBioBCAToken.Instance.ApplyTokenT(BCADeviceIdProvider, _BCAToken);
                        if (resyncResult)
                        {
                            logger.Info("McBioBCAService::ResyncOTPToken() - SetToken() was succesfully called. Now calling resync");
                            // The field is used directly; evaluating BCADeviceIdProvider as an
                            // argument to ApplyTokenT has already filled it.
                            bcaDeviceIdProvider.ResyncToken(message);
                        }
                        else
                        {
                            logger.Info("McBioBCAService::ResyncOTPToken() - There was a problem calling SetToken()");
                        }
                    }
                    else
                    {
                        logger.Info("McBioBCAService::ResyncOTPToken() - Token obtained from DB is either not a SW token or Token is invalid");
                    }
                }
                catch (BCAAdapter.PabeWrapperException pabeEx)
                {
                    if (pabeEx.GetError() == 0x4017)
                    {
                        // eInvalidNonce is thrown from the resync logic by cloud. This normally happens if tokenProvisioning did 
                        // not happen successfully. So DLL moves to ready state even though service is not properly initialized. 
                        // As a result tokenProvisioning and thus cloud Resync would keep failing. We provide recovery option here 
                        // by just calling switch to Software token. It should be noted this while may look like re-enrollment from 
                        // end use perspective, it is still through softwareOTP token.
                        try
                        {
                            McBioBCAToken.Instance.SwitchToSoftwareTokenT(BCADeviceIdProvider);
                        }
                        catch (Exception switchEx)
                        {
                            logger.Error("McBioBCAService::ResyncOTPToken() - SwitchToSoftwareTokenT failed. Details: " + switchEx.ToString());
                        }
                        logger.Debug("ResyncOTPToken: Could not reset OTP. Exception: " + pabeEx.Message);

                        // Reported whether or not the switch succeeded, and the method still
                        // returns false.
                        String errMsg = "Could not reset OTP bca_running =" + IsBCARunning().ToString();
                        ErrorHelper.LogToMixPanel(errMsg, "McBioBCAService.ResyncOTPToken", pabeEx);
                        resyncResult = false;
                    }
                }
                catch (Exception e)
                {
                    logger.Debug("ResyncOTPToken: Failed to reprovision OTP token. Exception: " + e.Message);
                    String errMsg = "ResyncOTPToken: Failed to reprovision OTP token , bca_running =" + IsBCARunning().ToString();
                    ErrorHelper.LogToMixPanel(errMsg, "McBioBCAService.ResyncOTPToken", e);
                    resyncResult = false;
                }

                logger.Debug("ResyncOTPToken: finished. Success?: " + resyncResult.ToString());

                return resyncResult;
            }
        }

        //Device ID - win only
        private BCADeviceID GetBCADeviceIDInternal(byte[] challenge, BCAAdapter.DeviceIdType deviceIdType)
        {
            // Both callers hold mInstance; RecoverFromBCAErrorT takes it again reentrantly.
            logger.Debug("McBioBCaService::GetBCADeviceIDInternal Entering the lock");
            BCADeviceID _BCADeviceID = new BCADeviceID();
            bool IsProvisioned = McBioBCAToken.Instance.IsProvisioned();
            // When no token is applied the empty BCADeviceID is returned without calling the
            // provider.
            if (IsProvisioned)
            {
                try
                {
                    var sw = new Stopwatch();
                    sw.Start();
                    _BCADeviceID = McBioDeviceIDHelpers.GetBCADeviceID(BCADeviceIdProvider, challenge, deviceIdType);
                    _BCADeviceID.SetIsValidOtp(true);
                    sw.Stop();
                    // Slow calls are reported even when they succeed: 2500 ms sends a report, 1500
                    // ms does not.
                    if (sw.ElapsedMilliseconds > 2000)
                    {
                        var msg = "McBioDeviceIDHelpers.GetBCADeviceID took  ";
                        msg += sw.ElapsedMilliseconds.ToString() + "ms";
                        ErrorHelper.LogToMixPanel(msg, "McBioDeviceIDHelpers.GetBCADeviceID", (Exception)null);
                    }
                }
                catch (Exception e)
                {
                    try
                    {
                        logger.Error("McBioBCAService::GetBCADeviceID() - There was a problem gathering the OTP Data before RecoverFromBCAErrorT is called. Recovering from error:" + e.Message);
                        RecoverFromBCAErrorT(e);

                        // Retry Logic added as instability of BCA during restart leads to errors sometimes
                        logger.Info("McBioBCAService::GetBCADeviceID() - OTP generation after recovery - Begin");
                        // One retry after recovery; if it fails as well, the error is only logged
                        // and the caller gets _BCADeviceID as it stands, normally the empty object
                        // built at the start.
                        _BCADeviceID = McBioDeviceIDHelpers.GetBCADeviceID(BCADeviceIdProvider, challenge, deviceIdType);
                        _BCADeviceID.SetIsValidOtp(true);
                        logger.Info("McBioBCAService::GetBCADeviceID() - OTP generation after recovery - End");
                    }
                    catch (Exception ex)
                    {
                        String errorString = "McBioBCAService::GetBCADeviceID() - There was a problem gathering the OTP Data AFTER RecoverFromBCAErrorT is called. " + ex.Message.ToString() + ", bca_running =" + IsBCARunning().ToString();
                        var reportLogHelper = new ReportLogHelper();
                        reportLogHelper.LogData(String.Empty, errorString, "GetBCADeviceID", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL, null, null);
                        logger.Error(errorString);
                    }
                }
            }
            return _BCADeviceID;
        }

        public BCADeviceID GetBCADeviceID()
        {
            logger.Debug("McBioBCaService::GetBCADeviceID");
            lock (mInstance)
            {
                // 128 random bytes are filled and passed together with the without-challenge type.
                byte[] challenge = new byte[128];
                using (var rng = new RNGCryptoServiceProvider())
                {
                    rng.GetBytes(challenge);
                }
                return GetBCADeviceIDInternal(challenge, BCAAdapter.DeviceIdType.DIT_WITHOUT_CHALLENGE);
            }
        }

        public BCADeviceID GetBCADeviceID(string challenge)
        {
            Assert.ThrowExceptionIfEmptyString(challenge, "challenge", "challenge cannot be null/empty");
            // Null or empty text is rejected first; the UTF-8 bytes then go through the byte
            // overload, which checks them again.
            byte[] challengeBytes = Encoding.UTF8.GetBytes(challenge);
            return GetBCADeviceID(challengeBytes);
        }

        public BCADeviceID GetBCADeviceID(byte[] challenge)
        {
            logger.Debug("McBioBCaService::GetBCADeviceID with challenge");
            Assert.ThrowExceptionIfNull(challenge, "challenge", "challenge cannot be null");
            // Null and zero-length challenges are rejected before the lock is taken.
            if (challenge.Length == 0) { throw new ArgumentOutOfRangeException("challenge", "Length cannot be zero"); }
            lock (mInstance)
            {
                return GetBCADeviceIDInternal(challenge, BCAAdapter.DeviceIdType.DIT_WITH_CHALLENGE);
            }
        }

        //Trusted device check
        public bool IsTrustedDevice()
        {
            // The same in-process flag as IsTokenSetInBCA.
            return McBioBCAToken.Instance.IsProvisioned();
        }

        //Display name etc
        public BCAAdapter.DeviceInfo GetDeviceInfo()
        {
            BCAAdapter.DeviceInfo deviceInfo = null;
            try
            {
                IsTrustedDevice();  // Ensures the cached value is real value 
                // Fetched from the provider only once; later calls return the cached object until
                // Reset clears it.
                if(null == _cachedDeviceInfo)
                    _cachedDeviceInfo = BCADeviceIdProvider.GetDeviceInfo();
                deviceInfo = _cachedDeviceInfo;
            }
            catch (Exception e)
            {
                String errorString = "McBioBCAService::getDeviceInfo() - There was an error obtaining the getDeviceInfo: " + e.Message.ToString();
                logger.Error(errorString);
                // After a recovered engine error null is returned; other errors are rethrown by
                // ProcessError.
                ProcessError(e);
            }
            return deviceInfo;
        }

        public BCAAdapter.WifiInfo GetWifiInfo()
        {
            BCAAdapter.WifiInfo wifiInfo = null;
            try
            {
                // Not cached, unlike GetDeviceInfo; failures are logged locally and remotely, then
                // passed to ProcessError, and a recovered error returns null.
                wifiInfo = BCAWifiProvider.GetConnectedWifiInfo();
            }
            catch (Exception e)
            {
                String errorString = "McBioBCAService::GetWifiInfo() - There was an error obtaining the GetWifiInfo: " + e.Message.ToString();
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "GetWifiInfo", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                ProcessError(e);
            }
            return wifiInfo;
        }

        //To enable/Disable challenge based proof data
        public void SetAttestationFlag(bool setFlag)
        {
            logger.Debug("SetAttestationFlag Enter");
            lock (mInstance)
            {
                try
                {
                    // Attestation is changed only on a device with an applied token; otherwise the
                    // call does nothing. Errors are reported and not rethrown.
                    if (IsTrustedDevice())
                    {
                        BCAFaceProvider.SetAttestationState(setFlag);
                    }
                }
                catch (Exception e)
                {
                    var errorString = "McBioBCAService::SetAttestationFlag() - There was an error setting the attestation flag: " + e.Message.ToString();
                    ErrorHelper.LogToMixPanel(errorString, "SetAttestationFlag", e);
                }
            }
        }

        public void SetFaceIndicatorColor(BCAAdapter.FaceIndicatorColor color)
        {
            lock (mInstance)
            {
                try
                {
                    // Errors are handled through ProcessError while mInstance is held, which it
                    // takes again reentrantly.
                    BCAFaceProvider.SetFaceIndicatorColor(color);
                }
                catch (Exception ex)
                {
                    ProcessError(ex);
                }
            }
        }

        // wrapper to ensure BCA Service is running
        public static void StartBCAServiceIfNotRunningT()
        {
            // Static, so it works without an instance; the check and the start both happen under
            // mInstance, so two callers do not start the service together.
            logger.Debug("StartBCAServiceIfNotRunningT");
            lock (mInstance)
            {
                logger.Debug("StartBCAServiceIfNotRunningT - Entering the lock");
                if (!bcaServiceHelper.IsBCAServiceRunning())
                {
                    String errorString = "BCA Service not running, attempting to start the service";
                    ErrorHelper.LogToMixPanel(errorString, "StartBCAServiceIfNotRunningT", (Exception)null);
                    bcaServiceHelper.StartBCAService();
                }
            }
        }

        public void Reset()
        {
            // Used by ProcessError; disposes every lazily built object except the peripheral
            // provider and clears the attestation flag and cached device info.
            logger.Debug("McBioBCAService::Reset() --");
            lock (mInstance)
            {
                _isAttestationProviderSet = false;
                if (_dataVaultCmdProvider != null)
                {
                    _dataVaultCmdProvider.Dispose();
                    _dataVaultCmdProvider = null;
                }
                if (bcaFaceProvider != null)
                {
                    bcaFaceProvider.Dispose();
                    bcaFaceProvider = null;
                }
                if (bcaDeviceIdProvider != null)
                {
                    bcaDeviceIdProvider.Dispose();
                    bcaDeviceIdProvider = null;
                }
                if (bcaWifiProvider != null)
                {
                    bcaWifiProvider.Dispose();
                    bcaWifiProvider = null;
                }
                if (_bcaFactorManager != null)
                {
                    _bcaFactorManager.Dispose();
                    _bcaFactorManager = null;
                }
                // The only step that ResetT lacks: a later GetDeviceInfo fetches fresh data from
                // the rebuilt provider.
                _cachedDeviceInfo = null;
                logger.Debug("McBioBCAService::Reset Resetting local operations");
                // Local operations are reset after the providers are disposed.
                LocalOperationsManager.Instance.ResetLocalOperations();
            }
        }

        public void ResetT()
        {
            // Used by the token recovery paths; same as Reset except that _cachedDeviceInfo is
            // kept.
            logger.Debug("McBioBCAService::ResetT() --");
            lock (mInstance)
            {
                _isAttestationProviderSet = false;
                if (_dataVaultCmdProvider != null)
                {
                    _dataVaultCmdProvider.Dispose();
                    _dataVaultCmdProvider = null;
                }
                if (bcaFaceProvider != null)
                {
                    bcaFaceProvider.Dispose();
                    bcaFaceProvider = null;
                }
                if (bcaDeviceIdProvider != null)
                {
                    bcaDeviceIdProvider.Dispose();
                    bcaDeviceIdProvider = null;
                }
                if (bcaWifiProvider != null)
                {
                    bcaWifiProvider.Dispose();
                    bcaWifiProvider = null;
                }
                if (_bcaFactorManager != null)
                {
                    _bcaFactorManager.Dispose();
                    _bcaFactorManager = null;
                }
                logger.Debug("McBioBCAService::ResetT Resetting local operations");
                LocalOperationsManager.Instance.ResetLocalOperations();
            }
        }

        public void SwitchToBackupTokenT()
        {
            lock (mInstance)
            {
                try
                {
                    // Order matters: the backup is stored first, then the engine is reset, the
                    // service waits for readiness, local operations restart, and the stored token
                    // is applied to the rebuilt provider. Errors are reported, not rethrown.
                    if (McBioBCAToken.Instance.SwitchToBackupTokenT(BCADeviceIdProvider))
                    {
                        Telemetry.SendDevicesSwitchSuccess(Telemetry.GetDeviceSuccessWithE2001());
                        ResetT();
                        ErrorHelper.BlockUntilBCAIsReadyT();
                        RecoverLocalOperations();
                        McBioBCAToken.Instance.SetTokenIfExistsT(BCADeviceIdProvider);
                        logger.Info("McBioBCAService::SwitchToBackupTokenT() - Switched to backup Token successfully");
                    }
                }
                catch (Exception e)
                {
                    String errorString = "McBioBCAService::SwitchToBackupTokenT() failed with exception : " + e.Message + ", bca_running =" + IsBCARunning().ToString();
                    ErrorHelper.LogToMixPanel(errorString, "SwitchToBackupTokenT", e);
                }
            }
        }

        public BCAAdapter.FaceProvider BCAFaceProvider
        {
            get
            {
                // Public getter that builds the provider from the factor manager on first use or
                // after a reset. A failed creation leaves the field null and rethrows, so the next
                // access tries again. It takes no lock of its own; BcaFactorManager locks only
                // while fetching the manager.
                if (bcaFaceProvider == null)
                {
                    logger.Debug("McBioBCAService::BCAFaceProvider bcaFaceProvider is null");
                    try
                    {
                        bcaFaceProvider = BcaFactorManager.GetDefaultFaceProvider();
                    }
                    catch (Exception)
                    {
                        logger.Debug("McBioBCAService::BCAFaceProvider exception");
                        bcaFaceProvider = null;
                        throw;
                    }
                }
                return bcaFaceProvider;
            }
        }

        private BCAAdapter.DeviceIDProvider BCADeviceIdProvider
        {
            get
            {
                // Same lazy pattern as BCAFaceProvider; token and device-ID calls all pass through
                // here.
                if (bcaDeviceIdProvider == null)
                {
                    try
                    {
                        bcaDeviceIdProvider = BcaFactorManager.GetDefaultDeviceIDProvider();
                    }
                    catch (Exception)
                    {
                        bcaDeviceIdProvider = null;
                        throw;
                    }
                }
                return bcaDeviceIdProvider;
            }
        }

        private BCAAdapter.WifiInfoProvider BCAWifiProvider
        {
            get
            {
                // Same lazy pattern; used only by GetWifiInfo.
                if (bcaWifiProvider == null)
                {
                    try
                    {
                        bcaWifiProvider = BcaFactorManager.GetDefaultWifiInfoProvider();
                    }
                    catch (Exception)
                    {
                        bcaWifiProvider = null;
                        throw;
                    }
                }
                return bcaWifiProvider;
            }
        }

        internal BCAAdapter.PeripheralProvider PeripheralProvider
        {
            get
            {
                // Same lazy pattern, but Reset and ResetT do not clear this field, so once built
                // it stays for the process.
                if (peripheralProvider == null)
                {
                    try
                    {
                        peripheralProvider = BcaFactorManager.GetDefaultPeripheralProvider();
                    }
                    catch (Exception)
                    {
                        peripheralProvider = null;
                        throw;
                    }
                }
                return peripheralProvider;
            }
        }

        private BCAAdapter.DataVaultCommandProvider BCADataVaultCmdProvider
        {
            get
            {
                if (_dataVaultCmdProvider == null)
                {
                    try
                    {
                        logger.Trace("McBioBCAService:BCADataVaultCmdProvider creating instance");
                        // Init must succeed before the object is kept; any failure falls into the
                        // catch below.
                        _dataVaultCmdProvider = BCAAdapter.DataVaultCommandProvider.Instance;
                        _dataVaultCmdProvider.Init();
                        logger.Trace("McBioBCAService:BCADataVaultCmdProvider initialized");
                    }
                    catch (Exception ex)
                    {
                        if (!_alreadySentDataVaultInitReport)
                        {
                            ErrorHelper.ReportError(ex.Message, "McBioBCAService::BCADataVaultCmdProvider", ex);
                            _alreadySentDataVaultInitReport = true;
                        }
                        else
                        {
                            logger.Error("McBioBCAService::BCADataVaultCmdProvider create/init failed :" + ex.Message);
                        }
                        // A provider whose Init failed is disposed and cleared before rethrowing,
                        // so the next access retries from scratch.
                        if (_dataVaultCmdProvider != null)
                        {
                            _dataVaultCmdProvider.Dispose();
                            _dataVaultCmdProvider = null;
                        }
                        throw;
                    }
                }
                return _dataVaultCmdProvider;
            }
        }

        // DataVault
        public string InvokeDataVaultCommand(string cmd, string jsonIn)
        {
            logger.Trace("McBioBCAService:InvokeDataVaultCommand called for cmd=" + cmd);
            // The command runs inside CallBCA, so it waits at most DEFAULT_BCA_CALL_TIMEOUT for
            // mInstance instead of blocking forever.
            return CallBCA<string>(()=> {
                return BCADataVaultCmdProvider.InvokeCommand(cmd, jsonIn);
            }, cmd, DEFAULT_BCA_CALL_TIMEOUT);
        }

        private R CallBCA<R>(Func<R> func, string funcName, long timeout)
        {
            // Example: timeout 60 gives a 60-second wait; if another thread holds mInstance
            // longer, the call fails without running func.
            TimeSpan ts = TimeSpan.FromSeconds(timeout);
            if (System.Threading.Monitor.TryEnter(mInstance, ts))
            {
                try
                {
                    return func();
                }
                finally
                {
                    // Released in finally so an exception from func does not leave mInstance held.
                    System.Threading.Monitor.Exit(mInstance);
                }
            }
            else
            {
                String err = String.Format("CallBCA:Couldn't aquire bca to execute '{0}'. Waited for {1} secs.", funcName, timeout.ToString());
                var ex = new Exception(err);
                if (!_alreadySentTimeoutReport)
                {
                    ErrorHelper.ReportError(err, "McBioBCAService::CallBCA", ex);
                    _alreadySentTimeoutReport = true;
                }
                else
                {
                    logger.Error("McBioBCAService::CallBCA failed with timeout :" + err);
                }
                // Thrown in every timeout case; only the first timeout of this instance is also
                // reported.
                throw ex;
            }
        }

        internal CaOperationsService CaOperationsService
        {
            get { return _caOperationsService; }
        }


        internal BCAAdapter.FactorManager BcaFactorManager
        {
            get
            {
                lock (mInstance)
                {
                    // Created on first use under mInstance so concurrent callers share one
                    // manager; Reset/ResetT dispose it and the next access builds another.
                    return _bcaFactorManager ?? (_bcaFactorManager = new BCAAdapter.FactorManager());
                }
            }
        }

        /// <summary>
        /// Recovers the BCA provider and its dependent modules
        /// </summary>
        public static void RecoverFromReset()
        {
            // Waits for the engine, then restarts the operation managers, passing false while
            // GetBCAToken is in progress and true otherwise.
            ErrorHelper.BlockUntilBCAIsReady();
            ErrorHelper.ServiceOperationsManagersRestart(!_getBCATokenInProgress);
        }

        public void RecoverLocalOperations()
        {
            // Passes false, the value RecoverFromReset uses while a token fetch is in progress.
            ErrorHelper.ServiceOperationsManagersRestart(false);
        }

        private void ProcessError(Exception ex)
        {
            logger.Error("McBioBCAService::ProcessError --");
            lock (mInstance)
            {
                // A null exception is ignored, so callers continue as after a recovered error.
                if (ex == null)
                {
                    logger.Error("McBioBCAService::ProcessError ex is NULL, return");
                    return;
                }
                if (ex is BCAAdapter.PabeWrapperException)
                {
                    BCAAdapter.PabeWrapperException PabeException = ex as BCAAdapter.PabeWrapperException;
                    bool reEnrolled = false;
                    logger.Error("McBioBCAService::ProcessError is a PabeWrapperException ERROR: " + PabeException.GetError() + " " + PabeException.Message);
                    // This code triggers a re-enrollment attempt before the restart check.
                    if (PabeException.GetError() == 0x4014)
                    {
                        logger.Info("McBioBCAService::ProcessError() - Error DEVICEID_PROVIDER_INVALID_TOKEN. Reenrolling BCA");
                        try
                        {
                            McBioBCAToken.Instance.ReEnrollBCA(BCADeviceIdProvider);
                            // Set whenever ReEnrollBCA returns, even when it stopped at its retry
                            // limit or the cloud call failed.
                            reEnrolled = true;
                        }
                        catch
                        {
                            //ignored
                            logger.Info("McBioBCAService::ProcessError() - ReEnroll failed.");
                        }
                    }

                    // A restart-required error or a re-enrollment resets every provider and
                    // recovers, then returns normally, so the calling wrapper returns its default
                    // result. Other engine errors and non-engine exceptions are rethrown to the
                    // caller.
                    if (PabeException.IsThisARestartRequiredException() || reEnrolled)
                    {
                        logger.Error("McBioBCAService::ProcessError: Exception requires BCA Restart and BCA data reloading. Performing recovery operations now.");
                        Reset();
                        RecoverFromReset();
                    }
                    else
                    {
                        logger.Error("McBioBCAService::ProcessError: Exception is NOT a restart required exception");
                        throw PabeException;
                    }
                }
                else
                {
                    logger.Error("McBioBCAService::ProcessError: Exception is NOT a PabeWrapperException. Message: " + ex.Message);
                    throw ex;
                }
            }
        }



        public bool EnableSpoofingMode()
        {
            // The value depends on the current time, so it always differs from the fixed
            // MaxValue-minus-MinValue string that the disable methods store.
            String dateValidUntilString = (DateTime.MaxValue - DateTime.Now).TotalMilliseconds.ToString();
            try
            {
                logger.Info("McBioBCAService::EnableSpoofingMode SPOOFING ENABLED");
                return McBioDBService.GetDefaultDAO("").StoreSpoofing(dateValidUntilString);
            }
            catch (Exception ex)
            {
                var errorString = "McBioBCAService::EnableSpoofingMode ERROR" + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "EnableSpoofingMode", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                throw;
            }
        }

        public bool EnableSpoofingModeForWeb()
        {
            // Same value and rules as EnableSpoofingMode, kept in the separate web entry.
            String dateValidUntilString = (DateTime.MaxValue - DateTime.Now).TotalMilliseconds.ToString();
            try
            {
                logger.Info("McBioBCAService::EnableSpoofingModeForWeb SPOOFING ENABLED");
                return McBioDBService.GetDefaultDAO("").StoreSpoofingForWeb(dateValidUntilString);
            }
            catch (Exception ex)
            {
                var errorString = "McBioBCAService::EnableSpoofingModeForWeb ERROR" + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "EnableSpoofingModeForWeb", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                throw;
            }
        }

        public bool DisableSpoofingMode()
        {
            // Fixed string that IsSpoofingMode treats as disabled.
            String dateValidUntilString = (DateTime.MaxValue - DateTime.MinValue).TotalMilliseconds.ToString();
            try
            {
                logger.Info("McBioBCAService::DisableSpoofingMode SPOOFING DISABLED");
                return McBioDBService.GetDefaultDAO("").StoreSpoofing(dateValidUntilString);
            }
            catch (Exception ex)
            {
                var errorString = "McBioBCAService::DisableSpoofingMode ERROR" + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "DisableSpoofingMode", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                throw;
            }
        }

        public bool DisableSpoofingModeForWeb()
        {
            // Same fixed string as DisableSpoofingMode, kept in the separate web entry.
            String dateValidUntilString = (DateTime.MaxValue - DateTime.MinValue).TotalMilliseconds.ToString();
            try
            {
                logger.Info("McBioBCAService::DisableSpoofingModeForWeb SPOOFING DISABLED");
                return McBioDBService.GetDefaultDAO("").StoreSpoofingForWeb(dateValidUntilString);
            }
            catch (Exception ex)
            {
                var errorString = "McBioBCAService::DisableSpoofingModeForWeb ERROR" + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "DisableSpoofingModeForWeb", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                throw;
            }
        }

        public bool IsSpoofingMode()
        {
            String dateValidUntilString = (DateTime.MaxValue - DateTime.MinValue).TotalMilliseconds.ToString();
            try
            {
                String timestr = McBioDBService.GetDefaultDAO("").ReadSpoofing();
                // Any stored string other than the disabled one counts as enabled. A null read
                // throws inside the try, and that error is logged and rethrown.
                return !(timestr.Equals(dateValidUntilString));
            }
            catch (Exception ex)
            {
                var errorString = "McBioBCAService::IsSpoofingMode ERROR" + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "IsSpoofingMode", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                throw;
            }
        }

        public bool IsSpoofingModeForWeb()
        {
            String dateValidUntilString = (DateTime.MaxValue - DateTime.MinValue).TotalMilliseconds.ToString();
            try
            {
                String timestr = McBioDBService.GetDefaultDAO("").ReadSpoofingForWeb();
                // Same comparison as IsSpoofingMode, against the web entry.
                return !(timestr.Equals(dateValidUntilString));
            }
            catch (Exception ex)
            {
                var errorString = "McBioBCAService::IsSpoofingModeForWeb ERROR" + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, errorString, "IsSpoofingModeForWeb", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(errorString);
                throw;
            }
        }

        public List<BCAAdapter.IPeripheralDevice> GetDevices()
        {
            // Forwarded to the CaOperationsService built in the constructor.
            return CaOperationsService.GetDevices();
        }

        public void LoadPolicies(List<PolicyInfo> policies)
        {
            CaOperationsService.LoadPolicies(policies);
        }

        public bool IsBCARunning()
        {
            try
            {
                // Any exception from the check counts as not running, so error-report strings can
                // include this value without throwing.
                return bcaServiceHelper.IsBCAServiceRunning();
            }
            catch { }

            return false;
        }
    }
}

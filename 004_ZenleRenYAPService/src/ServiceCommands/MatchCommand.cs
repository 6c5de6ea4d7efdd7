/*
 * Runs a face login. Match loads all stored face templates and asks the BCA service to match a
 * live face against them. Execute then resolves the matched template to a local or remote user,
 * sends that user's credential to the callback and opens an authentication session. The stored
 * template is updated on a background task after a match. Match turns spoofing-detection codes
 * into spoofing mode and waits out the rest of the session timeout. It retries once after a resync
 * when BCA reports an unknown user id while user templates exist. Failures caught in Match and
 * GetUserByTemplate are reported through callback.Error, and Execute then returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCallbacks;
using BCAAdapter;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Core;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.IdentityModel.Tokens;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    class MatchCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        /// <summary>
        /// Captured once in the constructor. Match still calls GetInstance directly for the
        /// spoofing-mode checks.
        /// </summary>
        private McBioBCAService bcaClient;
        /// <summary>
        /// These codes are the ones IsSpoofingDetected treats as spoofing detection.
        /// </summary>
        private const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE1_DETECTED = 0x164B;
        private const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE2_DETECTED = 0x164C;
        private const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE12_DETECTED = 0x164D;
        private const uint FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE3_DETECTED = 0x164E;
        private int clientID;
        private LivenessType livenessType;
        /// <summary>
        /// True only while the resync retry's nested Match call runs, so that call cannot start a
        /// second retry. The finally block resets it even if the retry throws.
        /// </summary>
        private bool resyncRetried;

        public MatchCommand(int clientID, ServiceCallbacks.ICallback callback, LivenessType livenessType) : base(callback, clientID)
        {
            this.clientID = clientID;
            bcaClient = McBioBCAService.GetInstance();
            this.livenessType = livenessType;
        }

        public override bool Execute()
        {
            logger.Debug("MatchCommand::Execute Start");
            // Match has already sent an error through the callback when it returns null or a
            // result without a template, so Execute just stops here.
            FaceMatchResults matchResult = this.Match();
            if (matchResult == null || matchResult.Template == null)
            {
                return false;
            }

            var userFound = GetUserByTemplate(matchResult.Template);
            if (userFound == null || userFound.Template == null)
            {
                logger.Debug("MatchCommand::Execute user or its template is null. Matching operation is finished.");
                return false;
            }

            // The template update runs on a separate task. Its outcome does not affect the login
            // that follows.
            UpdateTemplateAsync(matchResult, userFound);

            Credential credential = userFound.ToCredential();
            DataEncryptor dataEncryptor = new DataEncryptor();
                
            credential.ChangePasswordNeeded = false;

            // Update user session
            var localFeedback = new LocalMatchFeedback();
            localFeedback.Data = credential;
            // Confidence is the fixed value 99.9 and is not taken from matchResult.
            localFeedback.Confidence = (float)99.9;
            YAPClientType clientType = ClientRegister.GetClientType(clientID);
            // The session is recorded before the callback is invoked. It uses the client type
            // registered for clientID.
            AuthSessionTableService.getAuthSessionsTable().AddNewSession(userFound, clientType, AUTHENTICATION_CONTEXT.CREDENTIAL_PROVIDER_LOGIN);

            logger.Debug("MatchCommand before invoke");
            this.callback.Invoke(localFeedback);
            logger.Debug("MatchCommand after invoke");
            return true;
        }

        private void UpdateTemplateAsync(FaceMatchResults matchResult, UserInfo userFound)
        {
            FaceTemplate faceTemplate = matchResult.Template;
            // Exceptions inside the task are caught and logged locally and remotely, because
            // nothing waits on the task.
            Task.Factory.StartNew(() =>
                {
                    try
                    {
                        McBioDBService.GetDefaultDAO("").UpdateTemplate(matchResult.Template
                            );
                        logger.Info("MatchCommand::UpdateTemplateAsync Template has been updated");
                    }
                    catch (Exception ex)
                    {
                        String error = "MatchCommand::UpdateTemplateAsync ERROR: " + ex.Message;
                        ReportLogHelper logHelper = new ReportLogHelper();
                        logHelper.LogData(string.Empty, error, "UpdateTemplateAsync", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        logger.Error(error);
                    }
                },TaskCreationOptions.PreferFairness);
        }

        /// <summary>
        /// Looks in local users first, then in remote ones. A result counts as found only if it is
        /// non-null and has a nonzero Id. UserType is set to the UTF-16 bytes of "LOCAL" or
        /// "REMOTE" to record which source matched.
        /// </summary>
        private UserInfo GetUserByTemplate(FaceTemplate template)
        {
            UserInfo user = null;
            try
            {
                user = McBioDBService.GetDefaultDAO("").GetLocalUserInfoByTemplate(template);
                if (user != null && user.Id != 0)
                {
                    user.UserType = System.Text.Encoding.Unicode.GetBytes("LOCAL");
                }

                if (user == null || user.Id == 0)
                {
                    user = McBioDBService.GetDefaultDAO("").GetRemoteUserInfoByTemplate(template);
                   
                    if (user != null && user.Id != 0)
                    {
                        user.UserType = System.Text.Encoding.Unicode.GetBytes("REMOTE");
                    }

                    // Neither source matched: report INVALID_TEMPLATE_MATCHED and return null,
                    // which ends Execute with false.
                    if (user == null || user.Id == 0)
                    {
                        callback.Error(
                            CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.INVALID_TEMPLATE_MATCHED, "ERROR: template does not exists into DB"));
                        return null;
                    }
                }
            }
            catch (Exception ex)
            {
                // DAO exceptions are reported as CONNECTION_ERROR with the exception message.
                callback.Error(
                 CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.CONNECTION_ERROR, ex.Message));
                return null;
            }

            return user;
        }

        private FaceMatchResults Match()
        {
            FaceMatchResults matchResult = null;
            CallbackFeedback callbackFeedback = null;

            // Every stored template is passed to BCA. The list is read before the try, so a DAO
            // exception here propagates out of Match without a callback error or preview stop.
            List<FaceTemplate> templates = new List<FaceTemplate>();
            logger.Debug("MatchCommand - Recover LocalTemplates");
            templates.AddRange(McBioDBService.GetDefaultDAO("").GetFaceTemplates());
            logger.Debug("MatchCommand - templates found: " + templates.Count);
            Stopwatch spoofingWatch = new Stopwatch();
            try
            {
                
                // In spoofing mode no match is attempted, and the client gets
                // BCASERVICE_TO_MATCH_IN_SPOOFING_MODE.
                if (!McBioBCAService.GetInstance().IsSpoofingMode())
                {
                    logger.Debug("MatchCommand - Initialization parameters. time out " + (uint)SettingsHelper.GetMatchingSessionTimeOut());
                    // The stopwatch starts just before the BCA call, so GoToSleepUntilCutOffTime
                    // can measure how much of the timeout the attempt used.
                    spoofingWatch.Start();
                    matchResult = bcaClient.MatchByTemplateIds(livenessType, BCAAdapter.FaceIndicatorColor.Grey, (uint)SettingsHelper.GetMatchingSessionTimeOut(), templates);
                }
                else
                {
                    logger.Info("MatchCommand::Match Spoof mode is enabled");
                    callbackFeedback = CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.BCASERVICE_TO_MATCH_IN_SPOOFING_MODE, "Spoof mode enabled");
                }
            }
            catch (PabeWrapperException pabEx)
            {
                
                // Spoofing detected: spoofing mode is switched on, the event is logged, and the
                // thread sleeps until the session timeout has fully elapsed. Execution then
                // continues to the resync check below. If that check does not apply, the BCA error
                // is still sent to the client.
                if (IsSpoofingDetected(pabEx))
                {
                    McBioBCAService.GetInstance().EnableSpoofingMode();
                    string error = "MatchCommand::Match Spoof mode has been enabled. Error code :" + pabEx.GetError().ToString();
                    ReportLogHelper logHelper = new ReportLogHelper();
                    logHelper.LogData(string.Empty, error, "FaceMatchResults", pabEx.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);
                    logger.Error(error);
                    GoToSleepUntilCutOffTime(spoofingWatch);

                }
                // An unknown user id while user templates exist triggers a resync and one more
                // full Match call; a retry that hits the same state reports the error instead.
                if (!resyncRetried && pabEx.GetError() == (uint)CallbackExceptionCode.UNDEFINED_USER_ID && McBioDBService.GetDefaultDAO("").GetUserTemplates().Count > 0)
                {
                    LocalOperationsManager.Instance.ReStartSync();
                    resyncRetried = true;
                    try
                    {
                        // The nested call reports its own errors. Its result becomes this call's
                        // result and is checked again below.
                        matchResult = this.Match();
                    }
                    finally
                    {
                        resyncRetried = false;
                    }
                }
                else
                {
                    callbackFeedback = CreateFeedback.Invoke(RPC.ErrorSource.BCA, (int)pabEx.GetError(), pabEx.Message);
                }
            }
            catch(Exception ex)
            {
                callbackFeedback = CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.CONNECTION_ERROR, ex.Message);
            }
            finally
            {
                logger.Debug("Match - Stop Preview");
                PreviewCommand.StopPreview(clientID);
                bcaClient.SetPreviewObfuscationState(false);
            }

            // An explicit callbackFeedback takes precedence. Otherwise a missing result or
            // template is reported as INVALID_FACE_TEMPLATE, so callers only have to check for
            // null.
            if (callbackFeedback != null)
            {
                callback.Error(callbackFeedback);
            }
            else if (matchResult == null || matchResult.Template == null)
            {
                callback.Error(CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.INVALID_FACE_TEMPLATE, "The template is null"));
            }

            return matchResult;
        }

        private bool IsSpoofingDetected(PabeWrapperException ex)
        {
            uint exCode = ex.GetError();
            if (exCode == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE1_DETECTED
                || exCode == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE2_DETECTED
                || exCode == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE12_DETECTED
                || exCode == FACE_PROVIDER_FACE_NOT_FOUND_PASSIVE3_DETECTED
                )
            {
                return true;
            }
            return false;
        }

        private void GoToSleepUntilCutOffTime(Stopwatch spoofingWatch)
        {
            // Example: with a timeout of 10000 and 3500 ms elapsed, the thread sleeps 6500 ms. If
            // the elapsed time already reaches the timeout, the method returns at once. The
            // timeout value is compared directly with elapsed milliseconds.
            int cutOffTime = SettingsHelper.GetMatchingSessionTimeOut();
            int ellapsedTime = (int)spoofingWatch.ElapsedMilliseconds;
            if (cutOffTime > ellapsedTime)
            {
                int milisecondsToSleep = cutOffTime - ellapsedTime;
                logger.Info("MatchCommand::GoToSleepUntilCutOffTime. It has happened " + ellapsedTime + " milliseconds since Matching operation started");
                logger.Info("MatchCommand::GoToSleepUntilCutOffTime. Go to sleep for " + milisecondsToSleep + " milliseconds to reach Cut Off time");
                Thread.Sleep(milisecondsToSleep);
                logger.Info("MatchCommand::GoToSleepUntilCutOffTime. Wake Up after the Cut Off time has been reached");
            }
        }

        private bool isValidPassword(string domain, string userName, string password)
        {
            return WindowsAccountHelper.isValidWindowsAccount(domain, userName, password); 
        }

    }
}

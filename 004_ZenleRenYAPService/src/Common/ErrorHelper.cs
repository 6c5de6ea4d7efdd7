/*
 * Gathers static helpers that turn exceptions into messages and codes, wrap failures in
 * YAPServiceAPIException, wait for the BCA face provider by polling, restart the local and remote
 * operation managers, and forward errors to the file log, Mixpanel, Sentry and Telemetry. The
 * methods share one static ServiceLogger, except ProcessError, which logs through the logger it is
 * given. The Report methods and LogExceptionLocally swallow any exception raised while reporting,
 * so they can be called inside catch blocks; ProcessError, by contrast, always ends by throwing.
 */
using System;
using System.ServiceProcess;
using System.Threading;
using BCAAdapter;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common
{
    internal static class ErrorHelper
    {

        /// <summary>
        /// Shared by every static method here that does not receive its own logger.
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Dispatches on the runtime type to the typed overloads below. The PabeWrapperException
        /// test comes first so that its error code is appended. Anything that is not an exception
        /// falls back to ToString, and a null argument reaches that call and throws
        /// NullReferenceException.
        /// </summary>
        internal static string GetMessageByException(object exception)
        {
            if (exception is PabeWrapperException)
            {
                return GetMessageByException(exception as PabeWrapperException);
            }

            if (exception is Exception)
            {
                return GetMessageByException(exception as Exception);
            }

            return exception.ToString();
        }

        /// <summary>
        /// Returns the wrapper's numeric error code, or 1 for any other object, including null and
        /// ordinary exceptions.
        /// </summary>
        internal static int GetCodeByExeption(object exception)
        {
            if (exception is PabeWrapperException)
            {
                return (int)(exception as PabeWrapperException).GetError();
            }

            return 1;
        }

        internal static string GetMessageByException(Exception ex)
        {
            return ex.Message;
        }

        internal static string GetMessageByException(PabeWrapperException ex)
        {
            // The code is appended with no separator, so a message "Init failed" with code 5
            // yields "Init failedBCA ERROR CODE: 5".
            return ex.Message + "BCA ERROR CODE: " + ex.GetError();
        }

        /// <summary>
        /// Logs the message, then always throws. An existing YAPServiceAPIException is rethrown
        /// with its source, code and description kept. Any other exception is wrapped with
        /// ErrorSource.SERVICE, the given code and the original message. The method never returns
        /// normally, so code after a call to it does not run.
        /// </summary>
        internal static void ProcessError(ServiceLogger logger, Exception ex, ErrorCodes code)
        {
            logger.Error(ex.Message);
            YAPServiceAPIException exception;

            if (ex is YAPServiceAPIException)
            {
                exception = ex as YAPServiceAPIException;
                throw exception;
            }

            exception = new YAPServiceAPIException();
            exception.ErrorSource = ErrorSource.SERVICE;
            exception.Code = (int)code;
            exception.Description = ex.Message;
            LogException.Log(exception);
            throw exception;
        }

        /// <summary>
        /// Polls every 300 ms until IsFaceProviderAlive returns true. Only exceptions count against
        /// the budget of 20: after the twentieth failure, isBCAReady is forced true just to leave
        /// the loop, so the method returns without throwing whether or not the provider came up. A
        /// call that returns false without throwing uses none of the budget, and polling continues.
        /// </summary>
        internal static void BlockUntilBCAIsReady()
        {
            bool isBCAReady = false;
            uint iteration = 20;
            logger.Debug("ErrorHelpers::BlockUntilBCAIsReady called");
            while (!isBCAReady)
            {
                try
                {
                    logger.Debug("ErrorHelpers::BlockUntilBCAIsReady checking if BCA is ready");
                    Thread.Sleep(300);
                    isBCAReady = McBioBCAService.GetInstance().IsFaceProviderAlive();
                    if (isBCAReady)
                    {
                        logger.Debug("ErrorHelpers::BlockUntilBCAIsReady BCA is ready!");
                    }
                }
                catch (Exception e)
                {
                    logger.Error("ErrorHelpers::BlockUntilBCAIsReady BCA is not ready - Retrying with iteration: " + iteration + " - Exception detail is: " + e.Message);
                    iteration--;
                    if (iteration > 0)
                    {
                        logger.Debug("ErrorHelpers::BlockUntilBCAIsReady BCA is not ready - Trying iteration: " + iteration);
                    }
                    else
                    {
                        isBCAReady = true;
                        logger.Error("ErrorHelpers::BlockUntilBCAIsReady BCA is not ready - Iteration finished");
                    }
                }
            }
        }
        /// <summary>
        /// Polls every 100 ms until BCAFaceProvider is non-null. Only exceptions advance iteration,
        /// and the fiftieth exception is logged and rethrown, so unlike BlockUntilBCAIsReady this
        /// variant can fail. The info log after the loop is written only when more than 30
        /// exceptions came before success, for example 31 failed reads followed by a non-null
        /// provider.
        /// </summary>
        internal static void BlockUntilBCAIsReadyT()
        {
            uint iteration = 0;
            
            logger.Debug("ErrorHelpers::BlockUntilBCAIsReadyT called");
            while (iteration < 50)
            {
                try
                {
                    logger.Debug("ErrorHelpers::BlockUntilBCAIsReadyT checking if BCA is ready");
                    if (McBioBCAService.GetInstance().BCAFaceProvider != null)
                    {
                        break;
                    }
                }
                catch (Exception e)
                {
                    iteration++;
                    if (iteration >= 50)
                    {
                        logger.Error("ErrorHelpers::BlockUntilBCAIsReadyT Exception Message: " + e.Message + " - Iteration count: " + iteration);
                        throw;
                    }
                    
                }
                Thread.Sleep(100);
            }
            if (iteration > 30)
            {
                logger.Info("ErrorHelpers::BlockUntilBCAIsReadyT BCA is ready - Iteration count: " + iteration);
            }
        }

        /// <summary>
        /// Restarts the local operations manager every time and the remote one only when
        /// restartRemoteOperations is true. A failed restart is only logged, and the method returns
        /// normally either way.
        /// </summary>
        internal static void ServiceOperationsManagersRestart(bool restartRemoteOperations)
        { 
            logger.Debug("ErrorHelpers::ServiceOperationsManagersRestart called");
            logger.Debug("ErrorHelpers::ServiceOperationsManagersRestart: Performing local operations restart after restarting BCA.");
            if (LocalOperationsManager.Instance.ForceRestartSync())
            {
                logger.Debug("ErrorHelpers::ServiceOperationsManagersRestart: Local operations were restarted succesfully.");
            }
            else
            {
                logger.Error("ErrorHelpers::ServiceOperationsManagersRestart ERROR: There was a problem restarting local operations");
            }
            if (restartRemoteOperations)
            {
                logger.Debug("ErrorHelpers::ServiceOperationsManagersRestart: Performing remote operations restart after restarting BCA.");
                if (RemoteOperationsManager.Instance.ForceRestartSync())
                {
                    logger.Debug("ErrorHelpers::ServiceOperationsManagersRestart: Remote operations were restarted succesfully.");
                }
                else
                {
                    logger.Error("ErrorHelpers::ServiceOperationsManagersRestart ERROR: There was a problem restarting remote operations.");
                }
            }
            else
            {
                logger.Debug("ErrorHelpers::ServiceOperationsManagersRestart: restartRemoteOperations is false, no start remote operations");
            }
            
        }
        /// <summary>
        /// Returns without logging when msg or methodName is null or empty. A missing exception is
        /// replaced by one built from msg, and the ?? keeps the description sent with the
        /// local-and-Mixpanel entry non-null; the same exception then goes to Sentry.
        /// </summary>
        internal static void LogToMixPanel(string msg, string methodName, Exception exception = null)
        {
            if (string.IsNullOrEmpty(msg) || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            if (exception == null)
            {
                exception = new Exception(msg);
            }
            string errorDescription = exception.Message ?? string.Empty;
            ReportLogHelper reportLogHelper = new ReportLogHelper();
            reportLogHelper.LogData(string.Empty, msg, methodName, errorDescription, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL, null, null);
            reportLogHelper.LogDataSentry(msg, methodName, exception);
        }

        /// <summary>
        /// Uses the same guards as the overload above, but sends only a Sentry report, built from a
        /// new exception carrying msg.
        /// </summary>
        internal static void LogToMixPanel(string msg, string methodName, string description)
        {
            if (string.IsNullOrEmpty(msg) || string.IsNullOrEmpty(methodName))
            {
                return;
            }
            if (description == null)
            {
                description = string.Empty;
            }
            Exception exception = new Exception(msg);
            ReportLogHelper reportLogHelper = new ReportLogHelper();
            reportLogHelper.LogDataSentry(msg, methodName, exception);
        }

        /// <summary>
        /// Sends to Sentry only when msg, methodName and ex are all present; otherwise it returns
        /// silently.
        /// </summary>
        internal static void ReportError(string msg, string methodName, Exception ex)
        {
            if (string.IsNullOrEmpty(msg) || string.IsNullOrEmpty(methodName) || ex == null)
            {
                return;
            }
            ReportLogHelper reportLogHelper = new ReportLogHelper();
            reportLogHelper.LogDataSentry(msg, methodName, ex);
        }

        /// <summary>
        /// Alert Telemetry system about a major crash on service
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        internal static void ReportCrash(string msg, Exception ex)
        {
            // The empty catch keeps a failure in telemetry or the logger from escaping into the
            // caller's own error handling. If Telemetry throws, the file log line is skipped as
            // well.
            try
            {
                Telemetry.ReportCrash(msg, ex);
                //Also log into file
                logger.Fatal(msg + ". " + ex.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Alert Telemetry system about a major error on service
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        internal static void ReportFatalError(string msg, Exception ex)
        {
            // As in ReportCrash, the file log is written only after the telemetry call succeeds,
            // and any exception from either is discarded.
            try
            {
                Telemetry.ReportFatalError(msg, ex);
                //Also log into file
                logger.Fatal(msg + ". " + ex.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Alert Telemetry system about non-critical exception
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        internal static void ReportException(string msg, Exception ex)
        {
            try
            {
                // Only the exception goes to telemetry; msg appears only in the local log line.
                Telemetry.ReportException(ex);
                //Also log into file
                logger.Error(msg + ". " + ex.ToString());
            }
            catch { }
        }

        /// <summary>
        /// Write non-critical exception into local service log, but do not send telemetry.
        /// This is only supposed to be used in functions that are critical such as incoming RPC
        /// communication or any loop. It's important to avoid sending telemetry for every failure,
        /// as this might cause a huge data message spam.
        /// The preference for those functions is to write the exception locally and ONLY send
        /// telemetry once every X failed attempts.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="ex"></param>
        internal static void LogExceptionLocally(string msg, Exception ex)
        {
            try
            {
                //Only write into file
                logger.Error(msg + ". " + ex.ToString());
            }
            catch { }
        }
    }
}

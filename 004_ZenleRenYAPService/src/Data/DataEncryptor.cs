/*
 * Encrypts and decrypts byte arrays and strings with the Windows Data Protection API
 * (ProtectedData), bound to the current Windows user and using no additional entropy. Strings go
 * through UTF-16 (Encoding.Unicode), so only DecryptToString turns the output of Encrypt(string)
 * back into text, while DecryptToBytes returns the raw UTF-16 bytes. Every method reports a
 * failure twice, through ReportLogHelper to local and remote targets and through the shared static
 * logger, then rethrows the same exception for the caller to handle.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Data
{
    /// <summary>
    /// Class to encrypt/decrypt data at file system level
    /// </summary>    
    public class DataEncryptor
    {
        /// <summary>
        /// Static, so the per-call DataEncryptor instances created in UserInfo all share one
        /// logger.
        /// </summary>
        static readonly ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Encrypts the bytes
        /// </summary>
        /// <param name="plainBytes">The plain bytes.</param>
        /// <returns>array of bytes encrypted</returns>
        public byte[] Encrypt(byte[] plainBytes)
        {
            try
            {
                // CurrentUser scope means the result can be unprotected only under the same
                // Windows account, so data protected while running as another account will not
                // decrypt here.
                return ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser);
            }
            catch (System.Exception ex)
            {
                string message = "DataEncryptor::Encrypt ERROR: " + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "Encrypt", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
                // A bare throw rethrows the original exception with its stack trace intact, so
                // callers see the ProtectedData error rather than a new one.
                throw;
            }
        }


        /// <summary>
        /// Decrypts to bytes
        /// </summary>
        /// <param name="secureBytes">The secure bytes.</param>
        /// <returns></returns>
        public byte[] DecryptToBytes(byte[] secureBytes)
        {
            try
            {
                // Throws when the bytes were not produced by Protect under this same user or have
                // been altered, and that exception is logged and rethrown below.
                return ProtectedData.Unprotect(secureBytes, null, DataProtectionScope.CurrentUser);
            }
            catch (System.Exception ex)
            {
                string message = "DataEncryptor::DecryptToBytes ERROR: " + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "DecryptToBytes", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
                throw;
            }
        }


        /// <summary>
        /// Encrypts the specified text.
        /// </summary>
        /// <param name="text">The actual string to be encrypted.</param>
        /// <returns>The encrypted bytes</returns>
        public byte[] Encrypt(string text)
        {
            try
            {
                // This UTF-16 encoding must match the Encoding.Unicode decode in DecryptToString;
                // a null text throws inside the try and is logged and rethrown.
                var plainBytes = Encoding.Unicode.GetBytes(text);
                var encryptedBytes = ProtectedData.Protect(plainBytes, null, DataProtectionScope.CurrentUser);
                return encryptedBytes;
            }
            catch (System.Exception ex)
            {
                string message = "DataEncryptor::Encrypt ERROR: " + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "Encrypt", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
                throw;
            }
        }

        /// <summary>
        /// Decrypts to string.
        /// </summary>
        /// <param name="secureBytes">The secure data.</param>
        /// <returns>The string contained in the secure data</returns>
        public string DecryptToString(byte[] secureBytes)
        {
            try
            {
                var plainBytes = ProtectedData.Unprotect(secureBytes, null, DataProtectionScope.CurrentUser);
                var text = Encoding.Unicode.GetString(plainBytes);

                return text;
            }
            catch (System.Exception ex)
            {
                string message = "DataEncryptor::DecryptToString ERROR: " + ex.Message;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, message, "DecryptToString", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                logger.Error(message);
                throw;
            }
        }
    }
}

/*
 * Holds one authentication session: public fields for id, creation time, client type and
 * authentication context, plus email, domain, identifier and face template bytes. Only the face
 * template is encrypted here, at construction, with the instance's DataEncryptor. The FaceTemplate
 * and Email getters decrypt on every read, and when that fails they log the error locally and
 * remotely and return null or an empty string.
 */
using System;
using BCAAdapter;
using ZenleRen.YAP.Service.RPC;
using System.Configuration.Install;
using ZenleRen.YAP.Service.Common;

namespace ZenleRen.YAP.Service.Data
{
    public class sessionData
    {
        private static ServiceLogger logger = new ServiceLogger();

        public uint sessionId;

        public DateTime sessionCreationTimeStamp;

        public YAPClientType clientTypeSource;

        public AUTHENTICATION_CONTEXT authContext;

        public AUTHENTICATION_TYPE authType;

        public bool activeSessionFlag;

        private byte[] domain;

        /// <summary>
        /// Kept exactly as passed; the Email getter runs these bytes through DecryptToString, so
        /// they are expected in the form that decryption accepts.
        /// </summary>
        private byte[] email;

        private byte[] secureIdentifier;

        private byte[] faceTemplate;

        /// <summary>
        /// One encryptor per session, created in the constructor and shared by both getters.
        /// </summary>
        private DataEncryptor encryptor;

        // Constructor
        public sessionData(byte[] _email, byte[] _domain, byte[] sid, byte[] template)
        {
            email = _email;
            domain = _domain;
            secureIdentifier = sid;
            encryptor = new DataEncryptor();

            try
            {
                // If encryption throws, the session is still built: the error goes to the local
                // and remote logs and faceTemplate stays null.
                faceTemplate = encryptor.Encrypt(template);
            }
            catch (Exception e) 
            {
                string errStr = "FaceTemplate ERROR Encrypting. " + e.Message;
                ReportLogHelper reportLoghelper = new ReportLogHelper();
                reportLoghelper.LogData(String.Empty, errStr, "sessionData", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE); 
                logger.Error(errStr);
            }
        }

        public FaceTemplate FaceTemplate
        {
            get
            {
                try
                {
                    // No plain copy is kept; a throw from decryption or from FromBytes yields
                    // null.
                    return  FaceTemplate.FromBytes(encryptor.DecryptToBytes(faceTemplate));
                }
                catch (Exception e)
                {
                    string errstr = "FaceTemplate ERROR Decrypting on Get: " + e.Message;
                    ReportLogHelper reportLoghelper = new ReportLogHelper();
                    reportLoghelper.LogData(String.Empty, errstr, "FaceTemplate", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE); 
                    logger.Error(errstr);
                }

                return null;
            }
        }

        public String Email
        {
            get
            {
                try
                {
                    return encryptor.DecryptToString(email);
                }
                catch (Exception e)
                {
                    string errStr = "Email ERROR Decrypting on Get: " + e.Message;
                    ReportLogHelper reportLoghelper = new ReportLogHelper();
                    reportLoghelper.LogData(String.Empty, errStr, "Email", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                    logger.Error(errStr);
                }

                // Reached only after a decryption failure; callers cannot tell it apart from a
                // stored empty email.
                return string.Empty;
            }
        }
    }
}

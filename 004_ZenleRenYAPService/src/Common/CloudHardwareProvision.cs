/*
 * Holds the values a hardware provisioning call hands back: a data string, a session ID, a TK
 * device ID and nonce, a re-enrollment token and a backup token. Every field starts as an empty
 * string, and the setters store values unchanged. Unlike BCAProvisioningResults, getTKDeviceID has
 * no fallback here and returns an empty string when it is unset.
 */
using System;

namespace ZenleRen.YAP.Service.Common
{
    public class CloudHardwareProvision
    {
        /// <summary>
        /// Stored exactly as given; nothing in this class encodes or decodes it.
        /// </summary>
        private string _b64Data = string.Empty;
        private string _sessionId = string.Empty;
        private string _tkDeviceID = string.Empty;
        private string _tkDeviceNonce = string.Empty;
        private string _tkReEnrollToken = string.Empty;
        private string _backupToken = string.Empty;

        public String getB64Data()
        {
            return _b64Data;
        }

        public void setB64Data(String data)
        {
            _b64Data = data;
        }


        public String getSessionID()
        {
            return _sessionId;
        }

        public void setSessionID(String sessionID)
        {
            _sessionId = sessionID;
        }

        public String getTKDeviceID()
        {
            return _tkDeviceID;
        }

        public String getTKDeviceNonce()
        {
            return _tkDeviceNonce;
        }

        public string getTKReEnrollToken()
        {
            return _tkReEnrollToken;
        }

        public String getBackupToken()
        {
            return _backupToken;
        }

        public void setTKDeviceID(String TKDeviceID)
        {
            _tkDeviceID = TKDeviceID;
        }

        public void setTKDeviceNonce(String TKDeviceNonce)
        {
            _tkDeviceNonce = TKDeviceNonce;
        }

        public void setTKReEnrollToken(String TKReEnrollToken)
        {
            _tkReEnrollToken = TKReEnrollToken;
        }

        public void setBackupToken(String BackupToken)
        {
            _backupToken = BackupToken;
        }
    }
}

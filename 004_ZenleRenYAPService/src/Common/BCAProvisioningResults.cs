/*
 * Carries the outcome of a token provisioning run: token data and type, a backup token with a flag
 * saying whether to use it, the enrollment flow name, a URL, CSP and TK device identifiers, a
 * nonce, a re-enrollment token and a retry count. The setters store values unchanged, and the only
 * logic is in getTKDeviceID, which falls back to the CSP device ID.
 */
using BCAAdapter;
using System;

namespace ZenleRen.YAP.Service.Common
{
    public class BCAProvisioningResults
    {
        private string _tokenData = string.Empty;
        private DeviceType _tokenType;
        private String _deviceEnrollmentFlow = string.Empty;
        private string _url = string.Empty;
        private string _cspDeviceID = string.Empty;
        private string _tkDeviceID = string.Empty;
        private string _tkDeviceNonce = string.Empty;
        private string _tkReEnrollToken = string.Empty;
        private string _backupTokenData = string.Empty;
        /// <summary>
        /// Defaults to false, so getUseBackupToken reports false until a caller sets it.
        /// </summary>
        private bool _useBackupToken;
        /// <summary>
        /// Starts at zero; setReEnrollRetryCount stores any int, negative values included, and
        /// nothing in this class increments it.
        /// </summary>
        private int _reenrollRetryCount = 0;

        public DeviceType getTokenType()
        {
            return _tokenType;
        }

        public void setTokenType(DeviceType tokenType)
        {
            _tokenType = tokenType;
        }

        public String getTokenData()
        {
            return _tokenData;
        }

        public void setTokenData(string tokenData)
        {
            _tokenData = tokenData;
        }

        public String getBackupTokenData()
        {
            return _backupTokenData;
        }

        public void setBackupTokenData(string backupTokenData)
        {
            _backupTokenData = backupTokenData;
        }

        public bool getUseBackupToken()
        {
            return _useBackupToken;
        }

        public void setUseBackupToken(bool useBackupToken)
        {
            _useBackupToken = useBackupToken;
        }

        public String getDeviceEnrollmentFlow()
        {
            return _deviceEnrollmentFlow;
        }

        /// <summary>
        /// Returns the TK device ID when it has any non-whitespace text, otherwise the CSP device
        /// ID. Example: with _tkDeviceID set to "   " and _cspDeviceID set to "abc", the call
        /// returns "abc"; with both left empty it returns an empty string.
        /// </summary>
        public String getTKDeviceID()
        {
            if (string.IsNullOrWhiteSpace(_tkDeviceID))
            {
                return _cspDeviceID;
            }
            else
            {
                return _tkDeviceID;
            }
        }

        public string getTKDeviceNonce()
        {
            return _tkDeviceNonce;
        }

        public string getTKReEnrollToken()
        {
            return _tkReEnrollToken;
        }

        public void setDeviceEnrollmentFlow(String enrollmentFlowPerformed)
        {
            _deviceEnrollmentFlow = enrollmentFlowPerformed;
        }

        public String getUrl()
        {
            return _url;
        }

        public void setUrl(String url)
        {
            _url = url;
        }

        /// <summary>
        /// Returns the stored CSP ID as is, with no fallback, so it can differ from what
        /// getTKDeviceID returns.
        /// </summary>
        public string getCSPDeviceID()
        {
            return _cspDeviceID;
        }

        public void setCSPDeviceID(String CSPDeviceID)
        {
            _cspDeviceID = CSPDeviceID;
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

        public void setReEnrollRetryCount(int reenrollRetryCount)
        {
            _reenrollRetryCount = reenrollRetryCount;
        }

        public int getReEnrollRetryCount()
        {
            return _reenrollRetryCount;
        }
    }
}

/*
 * Holds a challenge string, a device ID and an OTP validity flag behind plain get and set methods.
 * The strings start empty rather than null and the flag starts false. Each setter stores its
 * argument unchanged, null included.
 */
using System;

namespace ZenleRen.YAP.Service.Common
{
    public class BCADeviceID
    {
        private string _challenge = string.Empty;
        private string _deviceID = string.Empty;
        private bool _isValidOtp = false;

        public String GetChallenge()
        {
            return _challenge;
        }

        public void SetChallenge(string challenge)
        {
            _challenge = challenge;
        }

        public String GetDeviceID()
        {
            return _deviceID;
        }

        public void SetDeviceID(string deviceID)
        {
            _deviceID = deviceID;
        }

        public bool IsValidOtp()
        {
            return _isValidOtp;
        }

        public void SetIsValidOtp(bool val)
        {
            _isValidOtp = val;
        }
    }
}

using System;
using System.IO;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Class decodes auth token string from v1 API.
    /// Decoding authentik token was ported from BCAIWBFTQueryOutputData class in BCA.
    /// </summary>
    class AuthToken
    {
        static readonly ServiceLogger Logger = new ServiceLogger();
        /// <summary>
        /// The numeric order matters because tokens carry these values as integers. Reordering the
        /// members changes how existing tokens are read.
        /// </summary>
        public enum UASFactorConfidence
        {
            Expired, // device indicates that authentication has expired and fresh authentication is necessary
            Low, // device indicates authentication confidence is pretty low and providing more or better factors would increase the confidence
            Medium, // device indicates that overall authentication validity is pretty good, might want to provide additional authentication factors
            High // device indicates that authentication confidence is high
        }

        /// <summary>
        /// Tokens store the position in this list, so members must only ever be added at the end.
        /// </summary>
        public enum UASFactorType
        {
            None, // device does not know about any authentication at all, none have been provided to it
            Pin, // authenticated based on 8-item PIN having been provided
            Password, // authenticated based on alpha-numeric password having been provided
            FingerPrint, // authenticated based on finger-print scan having been provided
            Face, // authenticated based on face imaging of subject having been provided,
            Voice, // authenticated based on voice print having been provided
            Iris, // authenticated based on iris scan having been provided
            ECG, // authenticated based on heartbeat characteristics(ECG) having been provided
            Gait,// authenticated based on walking style (gait) having been provided
            Gesture, // authenticated based on gesture made by subject having been provided
            OnBody, // authenticated based on device confirming that it's currently and always has been attached to a body
            OnBodywithLiveness, // authenticated based on device confirming that it's currently and always has been attached to a body and there was sensor evidence of liveness (aka heartbeat measured in last 5 minutes) 
            DeviceUnlock,      // Desktop Device has been Unlocked [SMA-1]
            FingerVein,      // FingerVein Authentication
            PalmVein,         // PalmVein Authentication
            DistanceBounding    //Unlock triggered by wearable()
        }

        private readonly UASFactorType _uasFactorType;
        private readonly UASFactorConfidence _uasFactorConfidence;
        private readonly long _timestamp;

        public AuthToken(UASFactorType uasFactorType, UASFactorConfidence uasFactorConfidence, long timestamp)
        {
            _uasFactorType = uasFactorType;
            _uasFactorConfidence = uasFactorConfidence;
            _timestamp = timestamp;
        }

        /// <summary>
        /// Creates AuthToken object from string
        /// </summary>
        /// <param name="authTokenStrStirng">auth token in string format</param>
        /// <exception cref="InvalidDataException">If the format is not correct</exception>
        public static AuthToken ParseAuthTokenString(string authTokenStrStirng)
        {
            Assert.ThrowExceptionIfEmptyString(authTokenStrStirng, "authTokenString", "Null or empty string");
            try
            {
                // Expected format is type-confidence-timestamp, for example "4-3-123" for Face,
                // High, 123. Extra parts are ignored. Numbers outside the enum ranges are cast
                // without any check.
                var parts = authTokenStrStirng.Split('-');
                var uasFactorType = (UASFactorType)Int32.Parse(parts[0]);
                var uasFactorConfidence = (UASFactorConfidence)Int32.Parse(parts[1]);
                var timestamp = Int64.Parse(parts[2]);

                return new AuthToken(uasFactorType, uasFactorConfidence, timestamp);
            }
            catch (Exception e)
            {
                Logger.Error("AuthToken::ParseAuthTokenString ERROR parsing auth token: " + e.Message);
                throw new InvalidDataException("AuthTokenString format is not valid", e);
            }
        }

        public UASFactorConfidence FactorConfidence
        {
            get { return _uasFactorConfidence; }
        }

        public UASFactorType FactorType
        {
            get { return _uasFactorType; }
        }

        public long Timestamp
        {
            get { return _timestamp; }
        }
    }
}

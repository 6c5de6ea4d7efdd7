/*
 * Plain data types that the adapter exchanges with its callers: errors, credentials, callback and
 * match feedback, service status and settings records, and camera and user listings. They expose
 * public fields with no validation. Only a few add a constructor or a ToString override.
 */
using System;

namespace ZenleRen.YAP.SDKLibAdapter
{
    public class ERROR
    {
        public ErrorSource source;
        public int code;
        public string description;
    }
    /// <summary>
    /// UserId and ChangePasswordNeeded start at 0 and false, and every string field stays null
    /// until it is set.
    /// </summary>
    public class Credential
    {
        public int UserId = 0;
        public string Domain;
        public string UserName;
        public string Password;
        public string Email;
        public bool ChangePasswordNeeded = false;
        public string UserType;
    }

    public class CallbackFeedback
    {
        public string Description;
        public CallbackFeedbackCodes ErrorCode;
    }

    public class EnrollmentFeedback
    {
        public string Description;
        public int Code;
        public Frame FrameImage;
    }

    public class LocalMatchFeedback
    {
        public Credential CredentialData;
        public double Confidence;
    }

    public class InitStatus
    {
        public bool IsReadyForLocalOperations;
        public bool IsReadyForRemoteOperations;
        public ServiceOSLoginStatus OSLoginStatus;
    }

    public class ContextData
    {
        public string Username;
        public string Password;
        public Flow FlowOperation;
    }

    public class YAPServiceInformation
    {
        public string FireTruckDeviceID;
        public string LastUpdateDate;
        public string PabeDeviceID;
        public string Version;
    }

    public class CameraInformation
    {
        public string VideoDeviceId;
        public int Id;
        public bool IsSelected;

        /// <summary>
        /// The text form is just VideoDeviceId, so it is null when no device id has been set.
        /// </summary>
        public override string ToString()
        { 
            return this.VideoDeviceId;
        }
    }

    public class CameraInformationContainer
    {
        internal CameraInformationContainer()
        {
            // imitate initialized with nullptr
            cameras = new CameraInformation[0];
        }

        public CameraInformation[] cameras;
    }

    public class RemoteUserInformation
    {
        public string Email;
        /// <summary>
        /// Boxed value of unspecified type; in ToString a null box prints as empty text.
        /// </summary>
        public ValueType isFPEnabled;
        public int firstStep;
        public int altFirstStep;

        /// <summary>
        /// Null fields concatenate as empty text. For example, Email null, isFPEnabled true,
        /// firstStep 1 and altFirstStep 2 give "Email: , fpEnabled: True, firstStep: 1,
        /// altFirstStep: 2".
        /// </summary>
        public override string ToString()
        {
            string str = "Email: " + Email + ", fpEnabled: " + isFPEnabled + ", firstStep: " + firstStep + ", altFirstStep: " + altFirstStep;
            return str;
        }
    }

    public class LoggedInWindowsUser
    {
        /// <summary>
        /// Dereferences the SDK struct without a null check, so the pointer must be valid. Only
        /// fingerprintAvailable is copied, normalized to true or false.
        /// </summary>
        internal unsafe LoggedInWindowsUser(SDK.SDK_LoggedInWindowsUser* sdkLoggedInWinUser)
        {
            fingerprintAvailable = (*sdkLoggedInWinUser).fingerprintAvailable == false ? false : true;
        }

        /// <summary>
        /// The parameterless form leaves fingerprintAvailable at its default of false.
        /// </summary>
        public LoggedInWindowsUser()
        {
        }

        public bool fingerprintAvailable;
    }

    /// <summary>
    /// Neither field has an initializer, so unlike CameraInformationContainer both start null and
    /// callers must check before iterating remoteUsers.
    /// </summary>
    public class RemoteUsersContainer
    {
        public RemoteUserInformation[] remoteUsers;
        public LoggedInWindowsUser loggedInWindowsUser;
    }
    


    public class YAPLocalSetting
    {
        public string id;
        public string value;
        public string available_values;
        public string display;
        public string supported;
        public string profile_id;
    }


    public class ClientCapabilities
    {
        public bool DeviceID;
        public bool FaceFactor;
        public bool FingerprintFactor;
    }
    
    /// <summary>
    /// Capabilities is a nested reference that stays null until assigned, so callers must check it
    /// before reading its flags.
    /// </summary>
    public class YAPServiceStatus
    {
        public YAPServiceStatusCode Status;
        public ClientCapabilities Capabilities;
        public string AffID;
    }
    public class FPAuthResponse
    {
        public FPAuthStatusCode Status;
        public string Response;
    }
}

/*
 * Defines the data-access contract for the service's local store, together with two context enums
 * and a set of file-move flags. IMcBioDAO covers local and remote users, face templates, BCA
 * provisioning results, spoofing values, default and per-user settings, policies, and locally kept
 * device IDs and tokens. One member takes a McBioSQLite.ServiceInformation key, which ties callers
 * to that type.
 */
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data.DTO;
using System.Collections.Generic;
using System.Data.SQLite;
using System.DirectoryServices;
using System.Security.AccessControl;
using BCAAdapter;
using ZenleRen.YAP.Service.RPC;
using System.Runtime.CompilerServices;

namespace ZenleRen.YAP.Service.Data
{
    /// <summary>
    /// No explicit numbers, so CREDENTIAL_PROVIDER_LOGIN is 0, CREDENTIAL_PROVIDER_UNLOCK 1 and
    /// HYBRID_MATCH 2. IAuthSessions.AddNewSession and IsValidContext take this type.
    /// </summary>
    public enum AUTHENTICATION_CONTEXT
    {
        CREDENTIAL_PROVIDER_LOGIN,
        CREDENTIAL_PROVIDER_UNLOCK,
        HYBRID_MATCH
    };
    public enum AUTHENTICATION_TYPE
    {
        FACE,
        PASSWORD
    };

    public interface IMcBioDAO
    {
        long CreateNewUser(UserInfo user);
        List<Template> GetUserTemplates();
        List<UserInfo> GetUserEntries();
        List<RemoteUserInfo> GetRemoteUsers();
        int GetRemoteUsersCount();
        bool RemoteUsersEnrolledExist();
        bool RemoteUsersLoggedinExist();
        bool UpdateRemoteUsersDateByID(int id);
        UserInfo GetLocalUserInfoByTemplate(FaceTemplate faceTemplate);
        UserInfo GetUserInfoByUserId(int userId);
        int UpdateUserCredentialDataByUserId(UserInfo user);
        int UpdateUserInfoByTemplateId(UserInfo user);
        void SaveSelectedCamera(string cameraId);
        string GetSelectedCamera();
        bool StoreBCAProvisioningResults(BCAProvisioningResults BCAEnrollmentData);
        bool UpdateUseBackupTokenFlag(bool useBackupToken);
        bool UpdateReEnrollRetryCount(int reEnrollRetryCount);
        BCAProvisioningResults GetBCAProvisioningResults();
        void CleanDB();
        bool LocalUsersEnrolledExist();
        bool StoreSpoofing(string value);
        bool StoreSpoofingForWeb(string value);
        string ReadSpoofing();
        string ReadSpoofingForWeb();
        void UpdateTemplate(FaceTemplate template);
        void AddOrUpdateTemplateForRemoteUsers(int remoteUserId, string email, FaceTemplate template);
        RemoteUserInfo GetRemoteUserByEmail(string eMail);
        UserMatrixInfo GetUserMatrixInfoByEmail(string emailAddress);
        UserMatrixInfo GetUserMatrixInfoForLastLoggedInUser();
        bool GetUserState(string userName);
        /// <summary>
        /// Defaults declared on an interface are bound at the call site by static type. A call
        /// through IMcBioDAO that leaves out the argument passes true, even if the implementing
        /// class declares another default.
        /// </summary>
        bool CreateNewLocalDefaultSetting(LocalDefaultSetting settings, bool ignoreExistence = true);
        LocalDefaultSetting GetLocalDefaultSettingInfoById(string settingId);
        bool CreateNewLocalUserSetting(LocalUserSetting settings);
        LocalUserSetting GetLocalUserSettingInfoById(string settingId);
        bool UpdateLocalUserSettings(LocalUserSetting setting);
        List<FaceTemplate> GetLocalUsersTemplate();
        bool ExistsTemplateId(uint templateId);
        bool ExistsLocalUserByTemplate(FaceTemplate faceTemplate);
        bool UpdateRemoteUser(RemoteUserInfo remoteUser);
        bool AddUpdateRemoteUsers(IList<RemoteUserInfo> users);
        bool AddUpdateUserSubscriptions(IList<UserSubscriptionInfo> users);
        bool StoreCSPDeviceIDLocally(string deviceID);
        string GetCSPDeviceIDLocally();
        string GetTKDeviceIDLocally();
        string GetTKDeviceNonceLocally();
        string GetTKReEnrollTokenLocally();
        int RemoveTemplateFromDB(uint templateId);
        /// <summary>
        /// The same call-site rule applies: leaving out templateId through this interface passes 0.
        /// </summary>
        int RemoveTemplateFromRemoteUser(RemoteUserInfo remoteUser, uint templateId = 0);
        uint getTemplateIdFromRemoteUserId(int userid);
        UserInfo GetRemoteUserInfoByTemplate(FaceTemplate faceTemplate);
        List<FaceTemplate> GetFaceTemplates();
        List<PolicyInfo> GetPolicies();
        byte[] GetPolicyByEmail(string eMail);
        bool CreateNewPolicy(PolicyInfo policy);
        bool UpdatePolicy(PolicyInfo policy);
        string GetServiceInfoValue(McBioSQLite.ServiceInformation information);
        void CloseConnectionT();
    }

    /// <summary>
    /// Each value is a distinct power of two, so the values combine with bitwise OR;
    /// REPLACE_EXISTING with WRITE_THROUGH gives 9. Without a Flags attribute, ToString on 9 prints
    /// the number. The names match the Win32 MoveFileEx flags.
    /// </summary>
    internal enum MoveFileFlags
    {
        MOVEFILE_REPLACE_EXISTING = 1,
        MOVEFILE_COPY_ALLOWED = 2,
        MOVEFILE_DELAY_UNTIL_REBOOT = 4,
        MOVEFILE_WRITE_THROUGH = 8
    }
}

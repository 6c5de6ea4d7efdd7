/*
 * Declares the set of YAP service calls as an interface nested in the partial class YAPServiceAPI,
 * next to the Thrift namespaces it imports. YAPServerAPIMock implements it; only types and order
 * bind an implementer, so parameter names there may differ. Most calls identify their caller by an
 * int clientId, the same kind of value RegisterClient returns. The fingerprint and CA-device calls
 * and Logout use an int registrationId instead. Several calls, such as IsAlive and
 * AnonymousPairing, take no caller id at all.
 */
namespace ZenleRen.YAP.Service.RPC
{
  using System.Collections.Generic;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;
  public partial class YAPServiceAPI {
    public interface Iface {
      /// <summary>
      /// The int it returns has the same type as the clientId the later per-client calls take.
      /// </summary>
      int RegisterClient(YAPClient client);
      bool UnregisterClient(int clientId);
      bool AsyncStartPreview(int clientId);
      bool StopPreview(int clientId);
      bool AsyncLocalEnrollment(int clientId, Operation operation, Credential credential);
      bool AsyncLocalMatch(int clientId, LivenessType livenessType);
      List<CameraInformation> GetVideoDeviceIDs();
      List<CloudServer> GetCloudServers();
      VideoDeviceStatus GetVideoDeviceStatus();
      bool SetVideoDeviceID(int clientId, CameraInformation id);
      bool AsyncRemoteEnrollment(int clientId, Operation operation);
      bool AsyncRemoteMatch(int clientId, RemoteContext remoteMatchContext, LivenessType livenessType);
      /// <summary>
      /// SetFaceIndicatorColor and SetPreviewType take no client id, so their signatures do not tie
      /// them to any one registered client.
      /// </summary>
      bool SetFaceIndicatorColor(FaceIndicatorColor color);
      bool SetPreviewType(PreviewTypes previewType);
      /// <summary>
      /// No defaults are declared here, so a caller using the interface must pass ReEnroll and
      /// email even though the implementing class gives them defaults.
      /// </summary>
      bool AsyncHybridEnrollment(int clientId, Operation operation, string OAuthTransId, bool ReEnroll, string email);
      bool AsyncHybridMatch(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, HybridOperation operation);
      bool AsyncAddDevice(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, string OAuthTransId);
      bool AsyncTryMatch(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, HybridOperation operation, string idToken);
      /// <summary>
      /// ngClientId is a string and separate from the int clientId the other calls use, while
      /// registrationId fills the int slot.
      /// </summary>
      FPAuthStatusCode AddFingerprintFactor(int registrationId, string email, string sid, string ngClientId, string culture, string oauthTransId);
      FPAuthResponse AuthenticateFingerprint(int registrationId, string email, string sid, string ngClientId, string culture, string oauthTransId, string nonce, string version);
      InitStatus IsAlive();
      bool RetryOperations(int clientId, OperationManager opManager);
      YAPServiceStatus GetYAPServiceStatus();
      YAPServiceInformation GetYAPServiceInfo();
      bool AsyncGetWindowsUsers(int clientId);
      bool ChangePassword(int clientId, CredentialChange newCredential);
      bool ChangePasswordWName(int clientId, PasswordChange newPassword);
      /// <summary>
      /// The last parameter is named email here but arguments in the implementation; only its
      /// position and type bind the two.
      /// </summary>
      GetRemoteUsersResponse GetRemoteUsers(int clientId, string activeUserSid, bool hasActiveUserFPEnrollments, string email);
      bool CleanupOperation(int clientId, CleanupOperationID op);
      bool ReportMetric(int clientId, string eventSource, int eventId, int severity, string json, string category);
      bool ReportLog(int clientId, LogData data);
      bool ReportInstrumentation(int clientId, InstrumentationData data);
      bool RemoteSessionSync(int clientId, string OAuthTransId, SyncOperation operation, string email, CloudAction action);
      bool RemoteUsersSync(int clientId, string arguments);
      string SignPacket(int clientId, string inputData);
      string GetDeviceContext(int clientId, string request);
      bool SetLocalSetting(int clientId, YAPLocalSetting setting);
      YAPLocalSetting GetLocalSetting(int clientId, string settingID);
      string AnonymousPairing(string encodedRat, PairingOperation operation);
      string SecureExecute(int clientId, string executablePath);
      string GetNewPairedDevices(string pairedDevices);
      CAAuthResponse AddCADevice(int registrationId, string email, string proximityDevice, string ngClientId, string culture, string idToken);
      CAAuthResponse AuthenticateWithCADevice(int registrationId, string email, string ngClientId, string culture);
      bool Logout(int registrationId);
    }
  }
}

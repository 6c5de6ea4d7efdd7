/*
 * Serves the YAPServiceAPI.Iface contract, and RegisterClient is its only working call.
 * RegisterClient passes the client to ClientRegister.Register and returns the id that call
 * assigns. Any failure in it becomes a YAPServiceAPIException marked as a service error. Every
 * other member does no work and throws at once: thirteen throw NotSupportedException and the rest
 * throw a plain Exception built without a message argument. The class keeps no fields, so calls
 * may arrive in any order, and any call other than RegisterClient ends in an exception.
 */
namespace ZenleRen.YAP.Service.Core
{
  using System;
  using System.Collections.Generic;
  using ZenleRen.YAP.Service.RPC;
  using ZenleRen.YAP.Service.Common;

  /// <summary>
  /// A caller holding only the Iface type sees the interface's signatures, so the parameter names
  /// and default values declared in this class apply only to calls bound to YAPServerAPIMock
  /// itself.
  /// </summary>
  public class YAPServerAPIMock : YAPServiceAPI.Iface
  {
    /// <summary>
    /// The returned int is whatever ClientRegister.Register assigns; the methods below take an int
    /// clientId of the same kind, though none of them reads it here.
    /// </summary>
    public int RegisterClient(YAPClient client)
    {
      // Every exception type is caught here, so a failed registration reaches the caller as the
      // one YAPServiceAPIException type.
      try
      {
        int id = ClientRegister.Register(client);
        return id;
      }
      catch (Exception ex)
      {
        // Code is always 0 and only the original message survives, while the original type and
        // stack trace are dropped, so callers can tell registration failures apart only by
        // Description.
        throw new YAPServiceAPIException()
        {
          ErrorSource = ErrorSource.SERVICE,
          Code = 0,
          Description = ex.Message
        };
      }
    }

    /// <summary>
    /// The parameter is named id here but clientId on Iface, so a named argument clientId: compiles
    /// only when the call goes through the interface.
    /// </summary>
    public bool UnregisterClient(int id)
    {
      // A plain Exception rather than YAPServiceAPIException, so it carries no ErrorSource or Code
      // and does not match the error shape RegisterClient produces.
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncLocalEnrollment(int clientId, Operation operation, Credential credential)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncLocalMatch(int clientId, LivenessType livenessType)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public List<CameraInformation> GetVideoDeviceIDs()
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool SetVideoDeviceID(int clientId, CameraInformation cameraInformation)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncRemoteEnrollment(int clientId, Operation operation)
    {
      Exception ex = new Exception();
      throw ex;
    }
    public bool AsyncRemoteMatch(int clientId, RemoteContext remoteMatchContext, LivenessType livenessType)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncTryMatch(int clientId, LivenessType livenessType, RemoteContext matchContext, HybridOperation operation, string idToken)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncStartPreview(int clientId)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncCreateTemplate(int clientId)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncEnroll(int clientId, Credential credential)
    {
      Exception ex = new Exception();
      throw ex;
    }
    public bool StopPreview(int clientId)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool SetFaceIndicatorColor(FaceIndicatorColor color)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool SetPreviewType(PreviewTypes previewType)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public FPAuthResponse AuthenticateFingerprint(int registrationId, string email, string sid, string clientId, string culture, string oauthTransId, string nonce, string version)
    {
      // NotSupportedException sets this group of calls apart from those throwing a plain
      // Exception, so a caller catching by type can tell the two groups apart.
      throw new NotSupportedException();
    }

    public InitStatus IsAlive()
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool RetryOperations(int clientId, OperationManager opManager)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public FPAuthStatusCode AddFingerprintFactor(int registrationId, string email, string sid, string clientId, string culture, string oauthTransId)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public YAPServiceStatus GetYAPServiceStatus()
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool AsyncGetWindowsUsers(int clientId)
    {
      Exception ex = new Exception();
      throw ex;
    }

    /// <summary>
    /// The last parameter is called arguments here and email on Iface, so a named argument has to
    /// match the type the call is bound through.
    /// </summary>
    public GetRemoteUsersResponse GetRemoteUsers(int clientId, string activeUserSid, bool hasActiveUserFpEnrollments, string arguments)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public YAPServiceInformation GetYAPServiceInfo()
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool ChangePassword(int clientId, CredentialChange newCredential)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool ChangePasswordWName(int clientId, PasswordChange passwordChangeData)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool CleanupOperation(int clientId, CleanupOperationID operation)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool ReportMetric(int clientId, string eventSource, int eventId, int severity, string json, string category)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool ReportLog(int clientId, LogData data)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public bool ReportInstrumentation(int clientId, InstrumentationData data)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public string SignPacket(int clientId, string inputData)
    {
      Exception ex = new Exception();
      throw ex;
    }

    /// <summary>
    /// Throwing the new object directly gives the same result as the two-step create-then-throw
    /// pattern used in the other methods.
    /// </summary>
    public string GetDeviceContext(int clientId, string request)
    {
      throw new Exception();
    }

    public bool RemoteSessionSync(int clientId, string OAuthTransId, SyncOperation operation, string email, CloudAction action)
    {
      Exception ex = new Exception();
      throw ex;
    }

    /// <summary>
    /// The defaults reEnroll = false and email = "" apply only when the call is bound to this
    /// class; through Iface both arguments must always be passed.
    /// </summary>
    public bool AsyncHybridEnrollment(int clientId, Operation operation, string OAuthTransId, bool reEnroll = false, string email = "")
    {
      throw new NotSupportedException();
    }

    public bool AsyncHybridMatch(int clientId, LivenessType livenessType, RemoteContext matchContext, HybridOperation operation)
    {
      throw new NotSupportedException();
    }

    public bool RemoteUsersSync(int clientId, string arguments)
    {
      throw new NotSupportedException();
    }

    public bool SetLocalSetting(int clientId, YAPLocalSetting setting)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public YAPLocalSetting GetLocalSetting(int clientId, string settingID)
    {
      Exception ex = new Exception();
      throw ex;
    }

    public string AnonymousPairing(string encodedRat, PairingOperation operation)
    {
      throw new NotSupportedException();
    }

    public bool AsyncAddDevice(int clientId, LivenessType livenessType, RemoteContext remoteMatchContext, string OAuthTransId)
    {
      throw new NotSupportedException();
    }

    public VideoDeviceStatus GetVideoDeviceStatus()
    {
      throw new NotSupportedException();
    }

    public string SecureExecute(int clientId, string executablePath)
    {
      throw new NotSupportedException();
    }

    public List<CloudServer> GetCloudServers()
    {
      throw new NotSupportedException();
    }

    public string GetNewPairedDevices(string pairedDevices)
    {
      throw new NotSupportedException();
    }

    public CAAuthResponse AddCADevice(int registrationId, string email, string proximityDevice, string cliendId, string culture, string idToken)
    {
      throw new NotSupportedException();
    }

    public CAAuthResponse AuthenticateWithCADevice(int registrationId, string email, string clientId, string culture)
    {
      throw new NotSupportedException();
    }

    /// <summary>
    /// Like every member after RegisterClient, it throws before reading its argument, so
    /// registrationId is never checked.
    /// </summary>
    public bool Logout(int registrationId)
    {
      throw new NotSupportedException();
    }
  }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using RPC = ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.SDKLibAdapter
{
    /// <summary>
    /// The service's client: calls go to its YAPServiceAPI on the port it publishes, and its
    /// callbacks come back to this client's own YAPClientAPI server.
    /// </summary>
    public partial class FaceLogin
    {
        /// <summary>Set while a LocalEnroll waits for its feedback.</summary>
        internal volatile bool enrolling;

        public unsafe FaceLogin()
        {
            // One wrapper holds both the connection and the callback server, and it is also the
            // lock for every call.
            m_faceLogin = new SharedPointerWrapper();
            m_localCreateTemplateCallback = new LocalCreateTemplateCallbackHolder(null);
            m_localEnrollCallback = new LocalEnrollCallbackHolder(null);
            m_frameCallback = new FrameCallbackHolder(null);
            m_localMatchCallback = new LocalMatchCallbackHolder(null);
            m_remoteEnrollCallback = new RemoteEnrollCallbackHolder(null);
            m_remoteMatchCallback = new RemoteMatchCallbackHolder(null);
            m_getWindowsUsersCallback = new GetWindowsUsersCallbackHolder(null);
        }

        /// <summary>
        /// Starts the callback server once, connects to the service and registers this client; may
        /// be called again to reconnect.
        /// </summary>
        public YAPServiceAPIErrorCode Init(YAPClientType clientType)
        {
            // The lock keeps Connect from swapping the connection while a Call is using it.
            SharedPointerWrapper s = m_faceLogin;
            lock (s)
            {
                try
                {
                    // Connect replaces the connection but keeps the callback server from the first
                    // call, so Port stays the same across reconnects.
                    s.Connect(new FaceLoginCallbacks(this));
                }
                catch (Exception)
                {
                    // Registry or socket failures land here; if the connection failed after Client
                    // was cleared, later calls return NOT_INITIALIZED.
                    return YAPServiceAPIErrorCode.SDK_INTERNAL_ERROR;
                }
            }
            // Registration goes through Call, which takes the lock again, so another thread may
            // connect between the two.
            return Call(c =>
            {
                // The service's id goes on every later call, and Port tells the service where to
                // send callbacks.
                s.ClientId = c.RegisterClient(new RPC.YAPClient
                {
                    Type = (RPC.YAPClientType)clientType,
                    ClientName = AppDomain.CurrentDomain.FriendlyName,
                    Port = s.Port,
                    WindowsUserId = System.Security.Principal.WindowsIdentity.GetCurrent().Name
                });
                return true;
            });
        }

        public YAPServiceAPIErrorCode IsAlive(InitStatus status)
        {
            return Call(c =>
            {
                RPC.InitStatus r = c.IsAlive();
                // The status fields are written only when the call succeeds; otherwise they are
                // left as passed.
                status.IsReadyForLocalOperations = r.IsReadyForLocalOperations;
                status.IsReadyForRemoteOperations = r.IsReadyForRemoteOperations;
                // Cast by number, so the two enums must keep the same values.
                status.OSLoginStatus = (ServiceOSLoginStatus)(int)r.OSLoginStatus;
                return true;
            });
        }

        public YAPServiceAPIErrorCode RemoteUsersSync(string tkDomainID)
        {
            // The service's bool is returned as is, so false becomes SERVICE_ERROR.
            return Call(c => c.RemoteUsersSync(m_faceLogin.ClientId, tkDomainID));
        }

        /// <summary>The liveness value is any enum numbered as the service's LivenessType.</summary>
        public YAPServiceAPIErrorCode LocalMatch(Enum livenessType)
        {
            // Example: a value numbered 2 is sent as LivenessType 2, whatever enum it came from.
            return Call(c => c.AsyncLocalMatch(m_faceLogin.ClientId, (RPC.LivenessType)Convert.ToInt32(livenessType)));
        }

        public YAPServiceAPIErrorCode LocalEnroll(Credential credential)
        {
            // Set before the call, because feedback can arrive on the callback server before
            // AsyncLocalEnrollment returns.
            enrolling = true;
            YAPServiceAPIErrorCode result = Call(c => c.AsyncLocalEnrollment(m_faceLogin.ClientId, RPC.Operation.ENROLL, ToRPC(credential)));
            if (result != YAPServiceAPIErrorCode.SUCCESS)
            {
                // Cleared on failure, so a later preview error is not taken as this enroll's
                // result.
                enrolling = false;
            }
            return result;
        }

        public YAPServiceAPIErrorCode LocalCreateTemplate()
        {
            // enrolling stays false here; the result comes through SetLocalCreateTemplateFeedback.
            return Call(c => c.AsyncLocalEnrollment(m_faceLogin.ClientId, RPC.Operation.CREATE_TEMPLATE, null));
        }

        public YAPServiceAPIErrorCode ChangePassword(Credential credential)
        {
            // UserId travels plain; the new password is taken from credential.Password and
            // protected.
            return Call(c => c.ChangePassword(m_faceLogin.ClientId, new RPC.CredentialChange
            {
                UserId = credential.UserId,
                Domain = Protect(credential.Domain),
                UserName = Protect(credential.UserName),
                NewPassword = Protect(credential.Password)
            }));
        }

        /// <summary>The users come back through OnGetWindowsUsers.</summary>
        public YAPServiceAPIErrorCode GetWindowsUsers()
        {
            return Call(c => c.AsyncGetWindowsUsers(m_faceLogin.ClientId));
        }

        /// <summary>Starts the preview; frames come back through OnReceivedFrame.</summary>
        public YAPServiceAPIErrorCode GetBiometricData()
        {
            return Call(c => c.AsyncStartPreview(m_faceLogin.ClientId));
        }

        public YAPServiceAPIErrorCode StopBiometricData()
        {
            return Call(c => c.StopPreview(m_faceLogin.ClientId));
        }

        public YAPServiceAPIErrorCode SetVideoDeviceID(CameraInformation camera)
        {
            return Call(c => c.SetVideoDeviceID(m_faceLogin.ClientId, new RPC.CameraInformation
            {
                Id = camera.Id,
                VideoDeviceId = camera.VideoDeviceId,
                IsSelected = camera.IsSelected
            }));
        }

        /// <summary>Empty when the service cannot be asked.</summary>
        public CameraInformationContainer GetVideoDeviceIDs()
        {
            CameraInformationContainer container = new CameraInformationContainer();
            // On failure the container comes back without cameras assigned.
            Call(c =>
            {
                container.cameras = c.GetVideoDeviceIDs().Select(i => new CameraInformation
                {
                    Id = i.Id,
                    VideoDeviceId = i.VideoDeviceId,
                    IsSelected = i.IsSelected
                }).ToArray();
                return true;
            });
            return container;
        }

        public YAPServiceAPIErrorCode SetFaceIndicatorColor(FaceIndicatorColor color)
        {
            // Sent without a client id; the color is cast by number.
            return Call(c => c.SetFaceIndicatorColor((RPC.FaceIndicatorColor)(int)color));
        }

        /// <summary>
        /// The service has no call for this; the account is checked with a Windows logon by the
        /// service's own helper.
        /// </summary>
        public bool IsWindowsUserValid(Credential credential)
        {
            // Runs in this process rather than in the service, so it works without Init.
            return WindowsAccountHelper.isValidWindowsAccount(credential.Domain, credential.UserName, credential.Password);
        }

        /// <summary>
        /// Runs one call on the service connection: true is SUCCESS, false or a service error is
        /// SERVICE_ERROR, any other failure SDK_INTERNAL_ERROR.
        /// </summary>
        private YAPServiceAPIErrorCode Call(Func<RPC.YAPServiceAPI.Client, bool> call)
        {
            SharedPointerWrapper s = m_faceLogin;
            // The same lock as Init, so calls go one at a time over the single connection.
            lock (s)
            {
                if (s.Client == null)
                {
                    // Client is null before Init and after a failed reconnect.
                    return YAPServiceAPIErrorCode.NOT_INITIALIZED;
                }
                try
                {
                    return call(s.Client) ? YAPServiceAPIErrorCode.SUCCESS : YAPServiceAPIErrorCode.SERVICE_ERROR;
                }
                catch (RPC.YAPServiceAPIException)
                {
                    return YAPServiceAPIErrorCode.SERVICE_ERROR;
                }
                catch (Exception)
                {
                    // Transport failures also land here; the connection is left as is, and the
                    // caller may Init again.
                    return YAPServiceAPIErrorCode.SDK_INTERNAL_ERROR;
                }
            }
        }

        /// <summary>
        /// Credential texts travel as UTF-16 protected for the current user, as the service keeps
        /// them; null stays null.
        /// </summary>
        internal static byte[] Protect(string text)
        {
            return text == null ? null : new DataEncryptor().Encrypt(text);
        }

        internal static string Unprotect(byte[] data)
        {
            return data == null ? null : new DataEncryptor().DecryptToString(data);
        }

        private static RPC.Credential ToRPC(Credential c)
        {
            // UserId and ChangePasswordNeeded go plain; every text field is protected.
            return new RPC.Credential
            {
                UserId = c.UserId,
                Domain = Protect(c.Domain),
                UserName = Protect(c.UserName),
                Password = Protect(c.Password),
                Email = Protect(c.Email),
                ChangePasswordNeeded = c.ChangePasswordNeeded,
                UserType = Protect(c.UserType)
            };
        }
    }

    /// <summary>
    /// The service's callbacks to this client, raised as FaceLogin's events on the server's
    /// threads.
    /// </summary>
    internal class FaceLoginCallbacks : RPC.YAPClientAPI.Iface
    {
        private readonly FaceLogin login;

        internal FaceLoginCallbacks(FaceLogin login)
        {
            this.login = login;
        }

        public bool SetStreamFrame(RPC.Frame frame)
        {
            // Handlers run on the callback server's pool threads, so a slow handler holds that
            // thread.
            login.raise_OnReceivedFrame(ToFrame(frame));
            return true;
        }

        public bool SetLocalMatchFeedback(RPC.LocalMatchFeedback feedback)
        {
            // Code 0 is success; any other code raises only the error event.
            if (feedback.Feedback.Code != 0)
            {
                login.raise_OnLocalMatchError(ToError(feedback.Feedback));
            }
            else
            {
                login.raise_OnLocalMatch(new LocalMatchFeedback { CredentialData = ToCredential(feedback.Data), Confidence = feedback.Confidence });
            }
            return true;
        }

        /// <summary>
        /// The service sends both enroll results and preview errors here; without an enroll
        /// waiting, an error is the preview's.
        /// </summary>
        public bool SetEnrollmentFeedback(RPC.EnrollFeedback feedback)
        {
            if (login.enrolling)
            {
                // Cleared before raising, so a handler can start another LocalEnroll.
                login.enrolling = false;
                Raise(feedback, login.raise_OnLocalEnroll, login.raise_OnLocalEnrollError);
            }
            else if (feedback.Feedback.Code != 0)
            {
                // Successful feedback with no enroll waiting raises nothing.
                login.raise_OnReceivedFrameError(ToError(feedback.Feedback));
            }
            return true;
        }

        public bool SetLocalCreateTemplateFeedback(RPC.EnrollFeedback feedback)
        {
            Raise(feedback, login.raise_OnLocalCreateTemplate, login.raise_OnLocalCreateTemplateError);
            return true;
        }

        /// <summary>
        /// A match comes without Feedback; the service's per-frame blink notice is no failure and
        /// raises nothing.
        /// </summary>
        public bool SetRemoteMatchFeedback(RPC.RemoteMatchFeedback feedback)
        {
            if (feedback.IsMatch)
            {
                login.raise_OnRemoteMatch(new CallbackFeedback { ErrorCode = CallbackFeedbackCodes.SUCCESS });
            }
            else if (feedback.Feedback.Code != (int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_CAPTURE_BLINK_OCCURRED)
            {
                login.raise_OnRemoteMatchError(ToError(feedback.Feedback));
            }
            return true;
        }

        public bool SetWindowsUsers(List<RPC.WindowsUser> windowsUsers)
        {
            login.raise_OnGetWindowsUsers(new WindowsUsersContainer
            {
                WindowsUsers = windowsUsers.Select(u => new WindowsUser { UserName = u.UserName, Domain = u.Domain, Picture = u.Picture, IsEnrolled = u.IsEnrolled }).ToArray()
            });
            return true;
        }

        public bool SetProcessedFrames(List<RPC.ProcessedFrame> processedFrames)
        {
            // Returns true so the service takes the callback as delivered.
            return true;
        }

        public bool Close()
        {
            return true;
        }

        public bool SetHybridMatchFeedback(RPC.RemoteMatchFeedback feedback)
        {
            return true;
        }

        public bool DeviceAuthenticated(string user, string proximityDevice)
        {
            return true;
        }

        private static void Raise(RPC.EnrollFeedback feedback, Action<EnrollmentFeedback> result, Action<ERROR> error)
        {
            if (feedback.Feedback.Code != 0)
            {
                error(ToError(feedback.Feedback));
            }
            else
            {
                // Only code 0 reaches this branch.
                result(new EnrollmentFeedback { Code = 0, Description = feedback.Feedback.Description });
            }
        }

        private static ERROR ToError(RPC.CallbackFeedback feedback)
        {
            // The source is cast by number, so the two enums must keep the same values.
            return new ERROR { source = (ErrorSource)(int)feedback.Source, code = feedback.Code, description = feedback.Description };
        }

        private static Credential ToCredential(RPC.Credential c)
        {
            return new Credential
            {
                UserId = c.UserId,
                Domain = FaceLogin.Unprotect(c.Domain),
                UserName = FaceLogin.Unprotect(c.UserName),
                Password = FaceLogin.Unprotect(c.Password),
                Email = FaceLogin.Unprotect(c.Email),
                ChangePasswordNeeded = c.ChangePasswordNeeded,
                UserType = FaceLogin.Unprotect(c.UserType)
            };
        }

        /// <summary>Like the native frame, the animation is always there, zero when the service sent none.</summary>
        private static Frame ToFrame(RPC.Frame frame)
        {
            // Example: a frame with no Animation gives translation (0, 0, 0).
            RPC.FP_float3 t = frame.Animation != null && frame.Animation.Avatar != null && frame.Animation.Avatar.Translation != null ? frame.Animation.Avatar.Translation : new RPC.FP_float3();
            return new Frame
            {
                Image = frame.Image,
                Width = frame.Width,
                Height = frame.Height,
                Quality = (FaceQuality)(int)frame.Quality,
                Animation = new AnimationData { avatar = new FP_location { translation = new FP_float3 { x = t.X, y = t.Y, z = t.Z } } }
            };
        }
    }
}

/// <summary>The connection to the service and the client's callback server.</summary>
internal partial class SharedPointerWrapper
{
    /// <summary>
    /// Null before a connection opens and after release; Call checks it under the lock.
    /// </summary>
    internal RPC.YAPServiceAPI.Client Client;
    /// <summary>
    /// Set by Init's RegisterClient and 0 until then.
    /// </summary>
    internal int ClientId;
    internal int Port;
    private TServer server;
    private TTransport transport;

    /// <summary>
    /// Starts the callback server on a free loopback port (once, on a background thread) and opens
    /// a connection to the port the service published in the registry.
    /// </summary>
    internal void Connect(RPC.YAPClientAPI.Iface callbacks)
    {
        if (server == null)
        {
            // Port 0 lets the system pick a free port; the loopback address keeps callbacks to
            // local connections.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Read after Start, because only then is the port assigned.
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            server = new TThreadPoolServer(new RPC.YAPClientAPI.Processor(callbacks), new TServerSocket(listener));
            // Serve blocks, so it runs on a background thread that does not keep the process
            // alive.
            new Thread(server.Serve) { IsBackground = true }.Start();
        }
        // Cleared first, so a failure below never leaves a client on a closed transport.
        Client = null;
        if (transport != null)
        {
            transport.Close();
        }
        // A missing value is null, and Convert.ToInt32(null) is 0, so Open then fails and Connect
        // throws.
        object port = Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + YAPServiceSettings.Default.WinRegistryYapClientPath, YAPServiceSettings.Default.ThriftPortKeyPlain, null);
        transport = new TSocket(IPAddress.Loopback.ToString(), Convert.ToInt32(port));
        transport.Open();
        // The binary protocol must match the one the service's server uses.
        Client = new RPC.YAPServiceAPI.Client(new TBinaryProtocol(transport));
    }

    private void ReleaseSharedResource()
    {
        // Cleared first, so calls made during release return NOT_INITIALIZED.
        Client = null;
        if (server != null)
        {
            // Stopping the server ends its Serve loop on the background thread.
            server.Stop();
        }
        if (transport != null)
        {
            transport.Close();
        }
    }

    /// <summary>The finalizer must not touch other managed objects; the sockets close with the process.</summary>
    private void ReleaseSharedResourceOnFinalize()
    {
    }
}

using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Thrift.Protocol;
using Thrift.Server;
using Thrift.Transport;
using Xunit;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The service's RPC jobs from a loopback client, with its callback server for the async jobs.
    [Collection("Service")]
    public class ServiceTests
    {
        readonly ServiceFixture service;

        public ServiceTests(ServiceFixture service) { this.service = service; }

        /// A client as the SDK is one: a YAPClientAPI server on a loopback port, registered with the service.
        sealed class Client : YAPClientAPI.Iface, IDisposable
        {
            public readonly YAPServiceAPI.Client Api;
            public readonly int Id, Port;
            readonly BlockingCollection<object> got = new BlockingCollection<object>();
            readonly TServer server;
            readonly TSocket transport;

            public Client(int servicePort)
            {
                var listener = new TcpListener(IPAddress.Loopback, 0);
                listener.Start();
                Port = ((IPEndPoint)listener.LocalEndpoint).Port;
                server = new TThreadPoolServer(new YAPClientAPI.Processor(this), new TServerSocket(listener));
                new Thread(server.Serve) { IsBackground = true }.Start();
                transport = new TSocket(IPAddress.Loopback.ToString(), servicePort);
                transport.Open();
                transport.TcpClient.ReceiveTimeout = 15000; // a hung call fails instead of hanging the suite
                Api = new YAPServiceAPI.Client(new TBinaryProtocol(transport));
                Id = Api.RegisterClient(new YAPClient { Type = YAPClientType.YAP_DESKTOP_CLIENT, ClientName = "tests", Port = Port, WindowsUserId = Environment.UserName });
            }

            /// The next callback of type T (others are skipped), within a few seconds.
            public T Next<T>(int ms = 5000)
            {
                object o;
                for (var until = DateTime.UtcNow.AddMilliseconds(ms); got.TryTake(out o, Math.Max(0, (int)(until - DateTime.UtcNow).TotalMilliseconds));)
                    if (o is T) return (T)o;
                throw new TimeoutException("no " + typeof(T).Name);
            }

            public void Drain() { object o; while (got.TryTake(out o)) { } }

            public bool SetStreamFrame(Frame frame) { got.Add(frame); return true; }
            public bool SetLocalMatchFeedback(LocalMatchFeedback feedback) { got.Add(feedback); return true; }
            public bool SetLocalCreateTemplateFeedback(EnrollFeedback feedback) { got.Add(Tuple.Create("template", feedback.Feedback)); return true; }
            public bool SetEnrollmentFeedback(EnrollFeedback feedback) { got.Add(feedback); return true; }
            public bool SetProcessedFrames(List<ProcessedFrame> frames) { return true; }
            public bool SetRemoteMatchFeedback(RemoteMatchFeedback feedback) { return true; }
            public bool SetWindowsUsers(List<WindowsUser> windowsUsers) { return true; }
            public bool Close() { return true; }
            public bool SetHybridMatchFeedback(RemoteMatchFeedback feedback) { return true; }
            public bool DeviceAuthenticated(string user, string proximityDevice) { return true; }

            public void Dispose()
            {
                try { Api.UnregisterClient(Id); } catch (Exception) { }
                transport.Close();
                server.Stop();
            }
        }

        /// Credential texts travel as UTF-16 protected with DPAPI for the current user.
        static readonly DataEncryptor dpapi = new DataEncryptor();
        static byte[] Protect(string text) { return dpapi.Encrypt(text); }
        static string Unprotect(byte[] data) { return dpapi.DecryptToString(data); }

        [Fact]
        public void ClientSessionEndsOnUnregisterAndUnknownIdsAreRefused()
        {
            using (var client = new Client(service.Port))
            {
                var camera = new CameraInformation { Id = 0, VideoDeviceId = "synthetic-camera-0", IsSelected = true };
                Assert.True(client.Api.SetVideoDeviceID(client.Id, camera));
                Assert.True(client.Api.UnregisterClient(client.Id));
                Assert.False(client.Api.UnregisterClient(client.Id));
                Assert.False(client.Api.SetVideoDeviceID(client.Id, camera));
            }
        }

        [Fact]
        public void ReportsItsStatus()
        {
            using (var client = new Client(service.Port))
            {
                Assert.True(client.Api.IsAlive().IsReadyForLocalOperations);
                YAPServiceStatus status = client.Api.GetYAPServiceStatus();
                Assert.True(status.Capabilities.FaceFactor);
                if (status.Capabilities.DeviceID)
                    Assert.False(string.IsNullOrEmpty(client.Api.GetYAPServiceInfo().PabeDeviceID));
                else
                {
                    // Until the device is enrolled with the cloud (the sync job does it) it has no device token.
                    Assert.Equal(YAPServiceStatusCode.NOT_INSTALLED, status.Status);
                    Assert.Equal(28, Assert.Throws<YAPServiceAPIException>(() => client.Api.GetYAPServiceInfo()).Code);
                }
            }
        }

        [Fact]
        public void SelectsTheCameraAndItsIndicator()
        {
            using (var client = new Client(service.Port))
            {
                CameraInformation camera = Assert.Single(client.Api.GetVideoDeviceIDs());
                Assert.Equal("synthetic-camera-0", camera.VideoDeviceId);
                Assert.True(camera.IsSelected);
                Assert.True(client.Api.SetVideoDeviceID(client.Id, camera));
                Assert.Equal(VideoDeviceStatus.VIDEO_STATUS_CAMERA_PRESENT, client.Api.GetVideoDeviceStatus());
                Assert.True(client.Api.SetFaceIndicatorColor(FaceIndicatorColor.Green));
                Assert.True(client.Api.SetPreviewType(PreviewTypes.Normal));
            }
        }

        [Fact]
        public void PreviewStreamsFramesUntilStopped()
        {
            using (var client = new Client(service.Port))
            {
                Assert.True(client.Api.AsyncStartPreview(client.Id));
                Frame frame = client.Next<Frame>();
                Assert.Equal(FaceQuality.FACE_QUALITY_GOOD, frame.Quality);
                Assert.True(frame.Image.Length > frame.Width * frame.Height);
                Assert.True(client.Api.StopPreview(client.Id));
                Thread.Sleep(300);
                client.Drain();
                Assert.Throws<TimeoutException>(() => client.Next<Frame>(500));
            }
        }

        [Fact]
        public void EnrolledFaceIsMatchedToItsCredential()
        {
            using (var client = new Client(service.Port))
            {
                // This face is not enrolled: the engine's error, no templates at all (5675) or no match (5677).
                int expected = McBioDBService.GetDefaultDAO().GetFaceTemplates().Count == 0 ? 5675 : 5677;
                Assert.True(client.Api.AsyncLocalMatch(client.Id, LivenessType.NONE));
                LocalMatchFeedback none = client.Next<LocalMatchFeedback>();
                Assert.Equal(ErrorSource.BCA, none.Feedback.Source);
                Assert.Equal(expected, none.Feedback.Code);

                Assert.True(client.Api.AsyncLocalEnrollment(client.Id, Operation.CREATE_TEMPLATE, null));
                Assert.Equal(0, client.Next<Tuple<string, CallbackFeedback>>().Item2.Code);
                string user = Environment.UserName, domain = Environment.MachineName.Split('.')[0].ToUpperInvariant();
                var credential = new Credential
                {
                    UserId = 1, Domain = Protect(domain), UserName = Protect(user), Password = Protect("winhost-pass"),
                    Email = Protect(user + "@example.org"), UserType = Protect("LOCAL")
                };
                Assert.True(client.Api.AsyncLocalEnrollment(client.Id, Operation.ENROLL, credential));
                Assert.Equal(0, client.Next<EnrollFeedback>().Feedback.Code);

                Assert.True(client.Api.AsyncLocalMatch(client.Id, LivenessType.NONE));
                LocalMatchFeedback match = client.Next<LocalMatchFeedback>();
                Assert.Equal(0, match.Feedback.Code);
                Assert.Equal(user, Unprotect(match.Data.UserName));
                Assert.Equal("winhost-pass", Unprotect(match.Data.Password));

                // The same face again: already enrolled.
                Assert.True(client.Api.AsyncLocalEnrollment(client.Id, Operation.CREATE_TEMPLATE, null));
                CallbackFeedback again = client.Next<Tuple<string, CallbackFeedback>>().Item2;
                Assert.Equal(ErrorSource.BCA, again.Source);
                Assert.Equal(0x1630, again.Code);
            }
        }

        [Fact]
        public void LocalSettingIsStoredAndReadBack()
        {
            using (var client = new Client(service.Port))
            {
                var setting = new YAPLocalSetting { ID = ServiceFixture.MatchTimeout, Value = "4000", Display = "true", Supported = "true", Profile_id = "" };
                Assert.True(client.Api.SetLocalSetting(client.Id, setting));
                Assert.Equal("4000", client.Api.GetLocalSetting(client.Id, ServiceFixture.MatchTimeout).Value);
            }
        }
    }
}

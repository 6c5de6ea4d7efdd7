using System;
using System.Collections.Generic;
using System.Threading;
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

        /// Credential texts travel as UTF-16 protected with DPAPI for the current user.
        static readonly DataEncryptor dpapi = new DataEncryptor();
        static byte[] Protect(string text) { return dpapi.Encrypt(text); }
        static string Unprotect(byte[] data) { return dpapi.DecryptToString(data); }

        [Fact]
        public void ClientSessionEndsOnUnregisterAndUnknownIdsAreRefused()
        {
            using (var client = new ServiceClient(service.Port))
            {
                var camera = new CameraInformation { Id = 0, VideoDeviceId = "synthetic-camera-0", IsSelected = true };
                Assert.True(client.Api.SetVideoDeviceID(client.Id, camera));
                Assert.True(client.Api.UnregisterClient(client.Id));
                // The session is already gone, so a second unregister reports false.
                Assert.False(client.Api.UnregisterClient(client.Id));
                // The id is no longer accepted for jobs either.
                Assert.False(client.Api.SetVideoDeviceID(client.Id, camera));
            }
        }

        [Fact]
        public void ReportsItsStatus()
        {
            using (var client = new ServiceClient(service.Port))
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
                    // Without a device token the info call throws code 28 instead of returning an
                    // empty ID.
                    Assert.Equal(28, Assert.Throws<YAPServiceAPIException>(() => client.Api.GetYAPServiceInfo()).Code);
                }
            }
        }

        [Fact]
        public void SelectsTheCameraAndItsIndicator()
        {
            using (var client = new ServiceClient(service.Port))
            {
                // The fixture exposes exactly one camera, already selected.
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
            using (var client = new ServiceClient(service.Port))
            {
                Assert.True(client.Api.AsyncStartPreview(client.Id));
                Frame frame = client.Next<Frame>();
                Assert.Equal(FaceQuality.FACE_QUALITY_GOOD, frame.Quality);
                // More bytes than pixels, so the image carries more than one byte per pixel;
                // 640x480 would need over 307200 bytes.
                Assert.True(frame.Image.Length > frame.Width * frame.Height);
                Assert.True(client.Api.StopPreview(client.Id));
                // The pause lets frames already in flight arrive, so Drain discards them and the
                // next wait sees only frames sent after the stop.
                Thread.Sleep(300);
                client.Drain();
                // Next throws TimeoutException when nothing arrives within 500 ms.
                Assert.Throws<TimeoutException>(() => client.Next<Frame>(500));
            }
        }

        [Fact]
        public void EnrolledFaceIsMatchedToItsCredential()
        {
            using (var client = new ServiceClient(service.Port))
            {
                // This face is not enrolled: the engine's error, no templates at all (5675) or no match (5677).
                int expected = McBioDBService.GetDefaultDAO().GetFaceTemplates().Count == 0 ? 5675 : 5677;
                // Async jobs only report acceptance here; their result comes through the callback
                // server and is read with Next.
                Assert.True(client.Api.AsyncLocalMatch(client.Id, LivenessType.NONE));
                LocalMatchFeedback none = client.Next<LocalMatchFeedback>();
                Assert.Equal(ErrorSource.BCA, none.Feedback.Source);
                Assert.Equal(expected, none.Feedback.Code);

                Assert.True(client.Api.AsyncLocalEnrollment(client.Id, Operation.CREATE_TEMPLATE, null));
                // The template is created before the credential is enrolled, and code 0 means it
                // was accepted.
                Assert.Equal(0, client.Next<Tuple<string, CallbackFeedback>>().Item2.Code);
                // The domain is the first dot-separated label of the machine name, upper-cased:
                // "host.lan" gives "HOST".
                string user = Environment.UserName, domain = Environment.MachineName.Split('.')[0].ToUpperInvariant();
                var credential = new Credential
                {
                    UserId = 1, Domain = Protect(domain), UserName = Protect(user), Password = Protect("winhost-pass"),
                    Email = Protect(user + "@example.org"), UserType = Protect("LOCAL")
                };
                // Each field is protected separately, and the match returns them still protected,
                // so they are unprotected before being compared.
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
                // 0x1630 is 5680, from the same BCA source as 5675 and 5677.
                Assert.Equal(0x1630, again.Code);
            }
        }

        [Fact]
        public void LocalSettingIsStoredAndReadBack()
        {
            using (var client = new ServiceClient(service.Port))
            {
                var setting = new YAPLocalSetting { ID = ServiceFixture.MatchTimeout, Value = "4000", Display = "true", Supported = "true", Profile_id = "" };
                Assert.True(client.Api.SetLocalSetting(client.Id, setting));
                // The value is stored and returned as the string "4000", not as a number.
                Assert.Equal("4000", client.Api.GetLocalSetting(client.Id, ServiceFixture.MatchTimeout).Value);
            }
        }
    }
}

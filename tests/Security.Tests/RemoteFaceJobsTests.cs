using System;
using System.Collections.Generic;
using System.Threading;
using Xunit;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The remote face jobs from a loopback client, against the cloud stand-in.
    [Collection("Service")]
    public class RemoteFaceJobsTests
    {
        readonly ServiceFixture service;

        public RemoteFaceJobsTests(ServiceFixture service) { this.service = service; }

        static RemoteContext Context(string correlationId, string email, string transaction = "")
        {
            return new RemoteContext
            {
                YCorrelationId = correlationId, Email = email,
                RequestContext = "{\"userData\":{\"email\":\"" + email + "\",\"oTransId\":\"" + transaction + "\"}}"
            };
        }

        /// The next remote match answer (the blink notices carry no correlation id).
        static RemoteMatchFeedback Remote(ServiceClient client)
        {
            return client.Next<Tuple<string, RemoteMatchFeedback>>(20000, t => t.Item1 == "remote" && t.Item2.YCorrelationId != null).Item2;
        }

        [Fact]
        public void RemoteMatchSignsInAKnownProfileAndRefusesAnUnknownEmail()
        {
            using (var client = new ServiceClient(service.Port))
            {
                try
                {
                    Assert.True(client.Api.AsyncRemoteMatch(client.Id, Context("c1", service.Email), LivenessType.NONE));
                    RemoteMatchFeedback match = Remote(client);
                    Assert.Equal("c1", match.YCorrelationId);
                    Assert.True(match.IsMatch);

                    Assert.True(client.Api.AsyncRemoteMatch(client.Id, Context("c2", "nobody@example.org"), LivenessType.NONE));
                    RemoteMatchFeedback refused = Remote(client);
                    Assert.Equal("c2", refused.YCorrelationId);
                    Assert.False(refused.IsMatch);
                    Assert.Equal(31, refused.Feedback.Code);
                    Assert.Contains("nobody@example.org", refused.Feedback.Description);
                }
                finally
                {
                    client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION);
                }
            }
        }

        [Fact]
        public void RemoteMatchWithNoCameraSendsTheCameraError()
        {
            string cameras = Environment.GetEnvironmentVariable("BCA_CAMERAS");
            using (var client = new ServiceClient(service.Port))
            {
                try
                {
                    Environment.SetEnvironmentVariable("BCA_CAMERAS", "none");
                    Assert.True(client.Api.AsyncRemoteMatch(client.Id, Context("n", service.Email), LivenessType.NONE));
                    CallbackFeedback error = client.Next<Tuple<string, RemoteMatchFeedback>>(20000, t => t.Item1 == "remote").Item2.Feedback;
                    Assert.Equal(ErrorSource.BCA, error.Source);
                    Assert.Equal((int)BCAAdapter.PabeWrapperError.PABE_WRAPPER_ERROR_CAMERA_ARGUMENT, error.Code);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("BCA_CAMERAS", cameras);
                    client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION);
                }
            }
        }

        [Fact]
        public void RemoteMatchWithNoContextQueuedPostsNothing()
        {
            using (var client = new ServiceClient(service.Port))
            {
                try
                {
                    string line;
                    while (service.CloudLog.TryTake(out line)) { }
                    Assert.True(client.Api.AsyncRemoteMatch(client.Id, Context("", service.Email), LivenessType.NONE));
                    Assert.True(client.Next<Tuple<string, RemoteMatchFeedback>>(20000, t => t.Item1 == "remote").Item2.IsBlink);
                    Assert.False(service.CloudSaw("/sp/profile/v1/mf", 2000));
                }
                finally
                {
                    client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION);
                }
            }
        }

        [Fact]
        public void RemoteEnrollmentCaptureDeliversFramesAndProcessedFrames()
        {
            using (var client = new ServiceClient(service.Port))
            {
                try
                {
                    Assert.True(client.Api.AsyncRemoteEnrollment(client.Id, Operation.START_PREVIEW));
                    Assert.True(client.Next<Frame>(10000).Image.Length > 0);
                    Assert.True(client.Api.AsyncRemoteEnrollment(client.Id, Operation.START_OPERATION));
                    ProcessedFrame frame = Assert.Single(client.Next<List<ProcessedFrame>>(20000));
                    Assert.False(string.IsNullOrEmpty(frame.Image));
                    Assert.False(string.IsNullOrEmpty(frame.AttestationData));
                }
                finally
                {
                    client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION);
                }
            }
        }

        /// The next hybrid feedback that is not the blink notice (code 3) each good frame sends.
        static RemoteMatchFeedback Hybrid(ServiceClient client)
        {
            return client.Next<Tuple<string, RemoteMatchFeedback>>(30000, t => t.Item1 == "hybrid" && (t.Item2.Feedback == null || t.Item2.Feedback.Code != 3)).Item2;
        }

        [Fact]
        public void HybridEnrollmentIsBoundBySyncThenMatchedLocallyAndInTheCloud()
        {
            Environment.SetEnvironmentVariable("BCA_SUBJECT", "3"); // a face no other test enrolls
            string signIn = "sign-in-" + Guid.NewGuid().ToString("N");
            RemoteContext context = Context("", service.Email, signIn);
            using (var client = new ServiceClient(service.Port))
            {
                try
                {
                    Assert.True(client.Api.AsyncHybridEnrollment(client.Id, Operation.START_OPERATION, signIn, false, service.Email));
                    Assert.Equal(0, client.Next<EnrollFeedback>(40000).Feedback.Code);
                    Assert.False(string.IsNullOrEmpty(Assert.Single(client.Next<List<ProcessedFrame>>(20000)).JwtCert));
                    Assert.True(client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION));
                    // A face sign-in that carries the transaction id, which the cloud then knows (after the
                    // capture, whose high confidence the engine stand-in would keep for the local matches).
                    Assert.True(client.Api.AsyncRemoteMatch(client.Id, Context("h", service.Email, signIn), LivenessType.NONE));
                    Assert.True(Remote(client).IsMatch);
                    Assert.True(client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION));
                    Assert.True(client.Api.RemoteSessionSync(client.Id, signIn, SyncOperation.ENROLL, service.Email, CloudAction.CLOUD_ENROLLMENT));
                    for (var until = DateTime.UtcNow.AddSeconds(20); McBioDBService.GetDefaultDAO().GetRemoteUserByEmail(service.Email)?.HasTemplate() != true; Thread.Sleep(200))
                        Assert.True(DateTime.UtcNow < until, "the sync bound no template");
                    Assert.NotNull(McBioDBService.GetDefaultDAO().GetRemoteUserByEmail(service.Email).FaceCertificateRawData);

                    Assert.True(client.Api.AsyncHybridMatch(client.Id, LivenessType.NONE, context, HybridOperation.LOCAL));
                    Assert.True(Hybrid(client).IsMatch);

                    Assert.True(client.Api.AsyncHybridMatch(client.Id, LivenessType.NONE, context, HybridOperation.REMOTE));
                    RemoteMatchFeedback remote = Hybrid(client);
                    Assert.True(remote.IsMatch);
                    Assert.False(string.IsNullOrEmpty(remote.IdToken));
                    Assert.True(remote.IsTrustedDevice);
                    Assert.Equal(1, remote.TemplateCount);

                    Assert.True(client.Api.AsyncHybridMatch(client.Id, LivenessType.NONE, context, HybridOperation.BOTH));
                    Assert.True(Hybrid(client).IsLocalMatch);
                    Assert.True(Hybrid(client).IsMatch);

                    Assert.True(client.Api.AsyncTryMatch(client.Id, LivenessType.NONE, context, HybridOperation.BOTH, remote.IdToken));
                    Assert.True(Hybrid(client).IsLocalMatch);
                    Assert.True(Hybrid(client).IsMatch);
                    Assert.True(service.CloudSaw("/face/verify -> 200"));

                    Assert.True(client.Api.AsyncAddDevice(client.Id, LivenessType.NONE, context, "add-" + signIn));
                    Assert.Equal(0, client.Next<EnrollFeedback>(40000).Feedback.Code);
                    Assert.True(Hybrid(client).IsMatch);

                    // An email with no bound template: the service's own error, before the cloud.
                    Assert.True(client.Api.AsyncHybridMatch(client.Id, LivenessType.NONE, Context("", "nobody@example.org"), HybridOperation.REMOTE));
                    CallbackFeedback none = Hybrid(client).Feedback;
                    Assert.Equal(ErrorSource.SERVICE, none.Source);
                    Assert.Equal(37, none.Code);
                }
                finally
                {
                    client.Api.AsyncRemoteEnrollment(client.Id, Operation.STOP_OPERATION);
                    Environment.SetEnvironmentVariable("BCA_SUBJECT", "1");
                }
            }
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text;
using BCAAdapter;
using Newtonsoft.Json.Linq;
using Xunit;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The factor and pairing jobs through the running service, answered by the cloud stand-in, and
    /// 002's cloud API against the same stand-in.
    [Collection("Service")]
    public class FactorsTests
    {
        const string Sid = "S-1-5-21-1-2-3-1000", Unknown = "nobody@example.org";
        readonly ServiceFixture service;

        public FactorsTests(ServiceFixture service) { this.service = service; }

        /// A registered client after a users sync, so the profile has its RemoteUsers row.
        ServiceClient Synced()
        {
            var client = new ServiceClient(service.Port);
            Assert.True(client.Api.RemoteUsersSync(client.Id, ""));
            return client;
        }

        [Fact]
        public void FingerprintFactorIsAddedThenSignsIn()
        {
            using (var client = Synced())
            {
                Assert.Equal(FPAuthStatusCode.FP_AUTH_OK, client.Api.AddFingerprintFactor(client.Id, service.Email, Sid, "tests", "en-US", ""));
                Assert.True(service.CloudSaw("/sp/profile/v3/af -> 200"));
                FPAuthResponse auth = client.Api.AuthenticateFingerprint(client.Id, service.Email, Sid, "tests", "en-US", "t1", "n1", "2");
                Assert.Equal(FPAuthStatusCode.FP_AUTH_OK, auth.Status);
                Assert.Contains("\"issuccess\":true", auth.Response.ToLowerInvariant()); // as the service reads it
            }
        }

        [Fact]
        public void PairedPhoneIsAddedAsCADeviceThenSignsIn()
        {
            using (var client = Synced())
            {
                // Only a nearby phone that the backend lists as trusted, not CA enabled and Android is new.
                Assert.Equal("[]", client.Api.GetNewPairedDevices("[]"));
                string backend = "[{\"deviceName\":\"Paired phone\",\"isTrusted\":true,\"caEnabled\":false,\"devicePlatformTypeId\":0}]";
                JObject phone = JArray.Parse(client.Api.GetNewPairedDevices(backend)).Cast<JObject>().Single(d => (string)d["deviceName"] == "Paired phone");
                CAAuthResponse added = client.Api.AddCADevice(client.Id, service.Email, phone.ToString(), "tests", "en-US", "");
                Assert.Equal(CAAuthStatusCode.CA_AUTH_OK, added.Status);
                Assert.Equal(Tuple.Create(service.Email, (string)phone["proximityUDID"]), client.Next<Tuple<string, string>>());
                Assert.Equal(CAAuthStatusCode.CA_AUTH_OK, client.Api.AuthenticateWithCADevice(client.Id, service.Email, "tests", "en-US").Status);
                Assert.True(service.CloudSaw("/sp/auth/v3/aca -> 200"));
            }
        }

        [Fact]
        public void UnknownEmailGetsEachFactorsError()
        {
            using (var client = Synced())
            {
                Assert.Equal(FPAuthStatusCode.FP_DB_ERROR, client.Api.AddFingerprintFactor(client.Id, Unknown, Sid, "tests", "en-US", ""));
                Assert.Equal(FPAuthStatusCode.FP_NOT_LINKED_ERROR, client.Api.AuthenticateFingerprint(client.Id, Unknown, Sid, "tests", "en-US", "t1", "n1", "2").Status);
                Assert.Equal(CAAuthStatusCode.CA_SYSTEM_ERROR, client.Api.AddCADevice(client.Id, Unknown, "{}", "tests", "en-US", "").Status);
                Assert.Equal(CAAuthStatusCode.CA_SYSTEM_ERROR, client.Api.AuthenticateWithCADevice(client.Id, Unknown, "tests", "en-US").Status);
            }
        }

        static string B64(string json) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(json)); }

        [Fact]
        public void AnonymousPairingVerifiesTheRatWithTheCloud()
        {
            using (var client = new ServiceClient(service.Port))
            {
                long expires = DateTimeOffset.UtcNow.AddMinutes(5).ToUnixTimeSeconds();
                string rat = B64("{\"typ\":\"JWT\",\"alg\":\"none\"}") + "." +
                    B64("{\"head\":\"h\",\"expme\":" + expires + ",\"nonce\":\"n1\",\"cap\":[\"/y/v1\"],\"app\":\"plugin\"}");
                string[] answer = client.Api.AnonymousPairing(rat, PairingOperation.LOCAL_AUTHENTICATE).Split('.');
                Assert.True(service.CloudSaw("/s/LocalPairing/v1/VerifyRAT -> 200"));
                JObject payload = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(answer[1])));
                // The service names itself as the target: the device the cloud enrolled.
                var device = Assert.Single(JObject.Parse(File.ReadAllText(service.CloudUsers))["Devices"].Children<JProperty>());
                Assert.Equal(new[] { device.Name }, payload["tar"].ToObject<string[]>());

                var malformed = Assert.Throws<YAPServiceAPIException>(() => client.Api.AnonymousPairing("not a rat", PairingOperation.LOCAL_AUTHENTICATE));
                Assert.Equal((int)ErrorCodes.SVC_ANONYMOUS_PAIRING_ERROR, malformed.Code);
            }
        }

        [Fact]
        public void CloudApiEnrollsAnImageAndMatchesIt()
        {
            // The fixture's cloud stand-in is this process's web proxy.
            string face = Convert.ToBase64String(Enumerable.Range(0, 4096).Select(i => (byte)(i / 16)).ToArray());
            string other = Convert.ToBase64String(Enumerable.Range(0, 4096).Select(i => (byte)(255 - i / 16)).ToArray());
            string template = ZenleRenCloudAPI.CloudEnroll(face);
            Assert.True(service.CloudSaw("POST https://biometric-server.example/Rest/rest/Users/SAMPLE/Authdata -> 200"));
            double score = 0;
            Assert.True(ZenleRenCloudAPI.CloudMatch(template, face, ref score));
            Assert.Equal(1.0, score);
            Assert.False(ZenleRenCloudAPI.CloudMatch(template, other, ref score));
        }
    }
}

// Stand-in for the cloud servers' routes on the remote-users sync job, answered from the users file:
//   {"Profiles": [profile, ...], "Subscriptions": [subscription, ...], "GlobalSetting": {"id": "value"},
//    "Devices": {"<device id>": {...}}}
// Profiles and subscriptions carry the service's field names (ProfileUId, Email, FirstName, ...;
// ProfileUid, SubKey, pkgName, ...). Devices are written here when the soft-token route enrolls one.
//   POST /sp/pabe/v2/so  software device token: enrolls a device, or re-enrolls a known one that
//                        shows its re-enroll token; answers its device id, nonce and tokens.
//   POST /sp/profile/v1/us  users sync: for an enrolled DeviceId, the stored profiles, subscriptions
//                        and global settings; any other device is refused. Without a DeviceId, a sync
//                        by OAuthTransId answers the profile of that face sign-in (Routes.Face.cs).
// Face sign-in routes (/sp/profile/v1/mf, /face/auth, /face/verify): Routes.Face.cs.
// Factor routes (Routes.Factors.cs), each for a known profile Email on an enrolled device:
//   POST /sp/profile/v3/af  add factor: keeps a fingerprint certificate (operationType 1) or a
//                        wearable (3, answered with uasTokenInfo.authToken "type-confidence-time").
//   POST /fp/auth        fingerprint sign-in: an RS256 claim signed by the registered certificate.
//   POST /sp/auth/v3/aca  sign-in with a wearable the profile added.
// Pairing and 002's biometric server (Routes.Factors.cs):
//   POST /s/LocalPairing/v1/VerifyRAT  200 for a RAT whose header and payload are Base64 JSON with a
//                        nonce (and targets, if any, enrolled); else 400.
//   POST /Rest/rest/Users/SAMPLE/Authdata, /Rest/rest/Attempt/SAMPLE  002's HTTPS biometric
//                        server: a template record computed from the image; a match against an image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    internal static partial class Routes
    {
        internal static string UsersFile;
        private static readonly object locker = new object();

        /// <summary>The answer to one request; query is the URL's query ("?..." or ""), headers by name.</summary>
        internal static string Answer(string method, string path, string query, IDictionary<string, string> headers, string body, out int status)
        {
            status = 200;
            try
            {
                lock (locker)
                {
                    if (method == "POST" && path == "/sp/pabe/v2/so") return SoftToken(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/sp/profile/v1/us") return UsersSync(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/sp/profile/v3/af") return AddFactor(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/fp/auth") return AuthenticateFingerprint(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/sp/auth/v3/aca") return AuthenticateWearable(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/s/LocalPairing/v1/VerifyRAT") return VerifyRat(body, out status).ToString(Formatting.None);
                    if (method == "POST" && path == "/Rest/rest/Users/SAMPLE/Authdata") return BiometricEnroll(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/Rest/rest/Attempt/SAMPLE") return BiometricMatch(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "GET" && path == "/track/") return MixPanelTrack(query, headers);
                    if (method == "POST" && path.StartsWith("/api/") && path.EndsWith("/store/")) return SentryStore(headers, body);
                    if (method == "POST" && path == "/sp/profile/v1/mf") return MatchFace(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/face/auth") return AuthFace(JObject.Parse(body)).ToString(Formatting.None);
                    if (method == "POST" && path == "/face/verify") return VerifyFace(JObject.Parse(body), headers).ToString(Formatting.None);
                }
                status = 404;
                return "{\"error\":\"no route " + method + " " + path + "\"}";
            }
            catch (JsonException ex)
            {
                status = 400;
                return JsonConvert.SerializeObject(new { error = ex.Message });
            }
        }

        private static JObject SoftToken(JObject request)
        {
            JObject data = Load();
            JObject devices = data["Devices"] as JObject ?? (JObject)(data["Devices"] = new JObject());
            string deviceId = (string)request["tkDeviceId"];
            JObject known = string.IsNullOrEmpty(deviceId) ? null : devices[deviceId] as JObject;
            if (known != null && (string)known["reEnrollToken"] != (string)request["reEnrollToken"])
            {
                return new JObject { ["responseResult"] = new JObject { ["isSuccess"] = false, ["errorCode"] = "INVALID_REENROLL_TOKEN",
                    ["errorDescription"] = "The re-enroll token does not match the device", ["transactionId"] = Guid.NewGuid().ToString() } };
            }
            if (known == null) deviceId = Guid.NewGuid().ToString();

            var device = new JObject
            {
                ["nonce"] = Token(), ["reEnrollToken"] = Token(), ["clientToken"] = Token(),
                ["clientUDID"] = request["clientUDID"], ["deviceName"] = request["deviceName"], ["enrolled"] = DateTime.UtcNow
            };
            devices[deviceId] = device;
            Save(data);
            return new JObject
            {
                ["responseResult"] = new JObject { ["isSuccess"] = true, ["transactionId"] = Guid.NewGuid().ToString() },
                ["clientToken"] = device["clientToken"], ["tkDeviceId"] = deviceId,
                ["tkDeviceNonce"] = device["nonce"], ["tkReEnrollToken"] = device["reEnrollToken"]
            };
        }

        private static JObject UsersSync(JObject request)
        {
            JObject data = Load();
            string deviceId = (string)request["DeviceId"];
            if (string.IsNullOrEmpty(deviceId) && !string.IsNullOrEmpty((string)request["OAuthTransId"])) return SessionSync(data, (string)request["OAuthTransId"]);
            if (string.IsNullOrEmpty(deviceId) || (data["Devices"] as JObject)?[deviceId] == null)
            {
                return new JObject { ["ResponseResult"] = Result(false, "DEVICE_NOT_FOUND", "No enrolled device " + deviceId) };
            }
            return new JObject
            {
                ["ResponseResult"] = Result(true, null, null),
                ["Profiles"] = data["Profiles"] ?? new JArray(), ["Subscriptions"] = data["Subscriptions"], ["GlobalSetting"] = data["GlobalSetting"]
            };
        }

        /// <summary>The result record every answer carries (the service reads it without regard to case).</summary>
        private static JObject Result(bool success, string code, string description)
        {
            return new JObject { ["IsSuccess"] = success, ["ErrorCode"] = code, ["ErrorDescription"] = description, ["TransactionId"] = Guid.NewGuid().ToString() };
        }

        private static JObject Load()
        {
            return File.Exists(UsersFile) ? JObject.Parse(File.ReadAllText(UsersFile)) : new JObject();
        }

        private static void Save(JObject data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(UsersFile)));
            File.WriteAllText(UsersFile, data.ToString());
        }

        private static string Token()
        {
            byte[] bytes = new byte[20];
            using (var rng = RandomNumberGenerator.Create()) rng.GetBytes(bytes);
            return Convert.ToBase64String(bytes);
        }
    }
}

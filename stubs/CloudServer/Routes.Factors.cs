// Stand-in routes for the service's factor and pairing jobs and for 002's biometric server. What
// later answers need is kept in the users file under "Factors": {"<ProfileUId>": {"Fingerprint":
// "<Base64 certificate>", "Wearables": {"<proximityUDID>": "<device name>"}}}.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    internal static partial class Routes
    {
        /// <summary>Add factor: for a known profile on an enrolled device, keeps the fingerprint
        /// certificate (operation 1) or the wearable (operation 3, answered with a UAS token).</summary>
        private static JObject AddFactor(JObject request)
        {
            JObject data = Load();
            string email = (string)request["userData"]?["email"];
            JObject factors = FactorsOf(data, email, (string)request["ysvcData"]?["deviceId"], out JObject refusal);
            if (factors == null) return refusal;
            int operation = (int?)request["operationType"] ?? 0;
            var answer = new JObject { ["responseResult"] = Result(true, null, null) };
            if (operation == 1)
            {
                string key = (string)request["userData"]["fpData"]?["publicKey"];
                try { new X509Certificate2(Convert.FromBase64String(key ?? "")); }
                catch (Exception) { return new JObject { ["responseResult"] = Result(false, "INVALID_PUBLIC_KEY", "The fingerprint key is not a certificate") }; }
                factors["Fingerprint"] = key;
            }
            else if (operation == 3 && !string.IsNullOrEmpty((string)request["userData"]["proximityBluetoothInfo"]?["proximityUDID"]))
            {
                JToken device = request["userData"]["proximityBluetoothInfo"];
                JObject wearables = factors["Wearables"] as JObject ?? (JObject)(factors["Wearables"] = new JObject());
                wearables[(string)device["proximityUDID"]] = device["deviceName"];
                // type 15 (unlock by a wearable), confidence 3 (high), issued now
                answer["uasTokenInfo"] = new JObject { ["authToken"] = "15-3-" + DateTimeOffset.UtcNow.ToUnixTimeSeconds(), ["nonce"] = Token() };
            }
            else return new JObject { ["responseResult"] = Result(false, "INVALID_OPERATION", "No factor for operation " + operation) };
            Save(data);
            return answer;
        }

        /// <summary>Fingerprint sign-in: the claim must be an unexpired RS256 token for the same email
        /// and an enrolled device, signed by the key the profile registered.</summary>
        private static JObject AuthenticateFingerprint(JObject request)
        {
            JObject data = Load();
            string email = (string)request["userData"]?["email"];
            string[] parts = ((string)request["userData"]?["authClaimToken"] ?? "").Split('.');
            var invalid = new JObject { ["responseResult"] = Result(false, "INVALID_CLAIM", "The claim is not signed by the registered key, or has expired") };
            JObject claim;
            byte[] signature;
            try
            {
                claim = JObject.Parse(Encoding.UTF8.GetString(FromBase64Url(parts[1])));
                signature = FromBase64Url(parts[2]);
            }
            catch (Exception) { return invalid; }
            JObject factors = FactorsOf(data, email, (string)claim["deviceId"], out JObject refusal);
            if (factors == null) return refusal;
            if (factors["Fingerprint"] == null)
                return new JObject { ["responseResult"] = Result(false, "FACTOR_NOT_FOUND", "No fingerprint key for " + email) };
            using (RSA key = new X509Certificate2(Convert.FromBase64String((string)factors["Fingerprint"])).GetRSAPublicKey())
            {
                bool signed = key.VerifyData(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]), signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                if (!signed || !string.Equals((string)claim["email"], email, StringComparison.OrdinalIgnoreCase) || (long?)claim["exp"] < DateTimeOffset.UtcNow.ToUnixTimeSeconds())
                    return invalid;
            }
            return new JObject { ["responseResult"] = Result(true, null, null) };
        }

        /// <summary>Sign-in with a wearable: the device must be one the profile added.</summary>
        private static JObject AuthenticateWearable(JObject request)
        {
            JObject data = Load();
            JToken user = request["data"]?["userData"];
            JObject factors = FactorsOf(data, (string)user?["email"], (string)request["data"]?["ysvcData"]?["deviceId"], out JObject refusal);
            if (factors == null) return refusal;
            string udid = (string)user["proximityBluetoothInfo"]?["proximityUDID"] ?? "";
            if ((factors["Wearables"] as JObject)?[udid] == null)
                return new JObject { ["responseResult"] = Result(false, "DEVICE_NOT_PAIRED", "No wearable " + udid + " for " + user["email"]) };
            return new JObject { ["responseResult"] = Result(true, null, null) };
        }

        /// <summary>RAT check: the body is the RAT as a JSON string; its header and payload must be
        /// Base64 JSON objects with a nonce, and any target must be an enrolled device.</summary>
        private static JObject VerifyRat(string body, out int status)
        {
            status = 400;
            JObject payload;
            try
            {
                string[] parts = ((string)JToken.Parse(body)).Split('.');
                JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Pad(parts[0]))));
                payload = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(Pad(parts[1]))));
            }
            catch (Exception) { return new JObject { ["error"] = "The body is not a RAT, header.payload in Base64 JSON" }; }
            JObject devices = Load()["Devices"] as JObject;
            if (string.IsNullOrEmpty((string)payload["nonce"]) || (payload["tar"] as JArray ?? new JArray()).Any(t => devices?[(string)t] == null))
                return new JObject { ["error"] = "The RAT has no nonce or names an unknown device" };
            status = 200;
            return new JObject { ["isValid"] = true, ["nonce"] = payload["nonce"] };
        }

        /// <summary>Biometric server enroll: the template record is 32 bytes, the image's mean byte
        /// value in each 32nd of it.</summary>
        private static JObject BiometricEnroll(JObject request)
        {
            byte[] template = Shape(Item(request, "faceImage"));
            var items = new JArray(new JObject { ["identifier"] = "processingResult", ["metaData"] = new JArray(Meta("templateGenerated", template != null ? "true" : "false")) });
            if (template != null) items.Add(new JObject { ["identifier"] = "faceTemplateRecord", ["data"] = Convert.ToBase64String(template), ["metaData"] = new JArray() });
            return Step(items, new JArray());
        }

        /// <summary>Biometric server match: the correlation of the record with the image's shape;
        /// 0.9 or more is a match.</summary>
        private static JObject BiometricMatch(JObject request)
        {
            byte[] image = Shape(Item(request, "faceImage")), template = null;
            try { template = Convert.FromBase64String(Item(request, "faceTemplateRecord") ?? ""); } catch (FormatException) { }
            if (image == null || template == null || template.Length != image.Length)
                return Step(new JArray(new JObject { ["identifier"] = "faceImageResult", ["metaData"] = new JArray() }), new JArray(Meta("matchDecision", "false")));
            double ma = template.Average(b => (double)b), mb = image.Average(b => (double)b), ab = 0, aa = 0, bb = 0;
            for (int i = 0; i < image.Length; i++)
            {
                ab += (template[i] - ma) * (image[i] - mb);
                aa += (template[i] - ma) * (template[i] - ma);
                bb += (image[i] - mb) * (image[i] - mb);
            }
            double score = aa == 0 || bb == 0 ? (aa == bb ? 1 : 0) : ab / Math.Sqrt(aa * bb);
            return Step(new JArray(new JObject { ["identifier"] = "faceImageResult", ["metaData"] = new JArray(Meta("matchScore", score.ToString("0.####", System.Globalization.CultureInfo.InvariantCulture))) }),
                new JArray(Meta("matchDecision", score >= 0.9 ? "true" : "false")));
        }

        /// <summary>The Factors entry of the profile with this email when the device is enrolled; else
        /// null and the refusal, in the code's error fields.</summary>
        private static JObject FactorsOf(JObject data, string email, string deviceId, out JObject refusal)
        {
            refusal = null;
            JObject profile = Profiles(data).FirstOrDefault(p => Same((string)p["Email"], email));
            if (profile == null) refusal = new JObject { ["responseResult"] = Result(false, "PROFILE_NOT_FOUND", "No profile for " + email) };
            else if (string.IsNullOrEmpty(deviceId) || (data["Devices"] as JObject)?[deviceId] == null)
                refusal = new JObject { ["responseResult"] = Result(false, "DEVICE_NOT_FOUND", "No enrolled device " + deviceId) };
            if (refusal != null) return null;
            JObject all = data["Factors"] as JObject ?? (JObject)(data["Factors"] = new JObject());
            string id = (string)profile["ProfileUId"];
            return all[id] as JObject ?? (JObject)(all[id] = new JObject());
        }

        private static string Item(JObject request, string identifier)
        {
            return (string)request.SelectTokens("captureScriptResults[*].captureStepResults[*].dataItems[*]")
                .FirstOrDefault(i => (string)i["identifier"] == identifier)?["data"];
        }

        private static byte[] Shape(string b64Image)
        {
            byte[] image;
            try { image = Convert.FromBase64String(b64Image ?? ""); } catch (FormatException) { return null; }
            if (image.Length < 32) return null;
            return Enumerable.Range(0, 32).Select(i => (byte)Math.Round(Enumerable.Range(image.Length * i / 32, image.Length * (i + 1) / 32 - image.Length * i / 32)
                .Average(j => (double)image[j]))).ToArray();
        }

        private static JObject Meta(string name, string value) { return new JObject { ["name"] = name, ["value"] = value }; }

        private static JObject Step(JArray items, JArray meta)
        {
            var step = new JObject { ["identifier"] = "faceImages", ["dataItems"] = items, ["metaData"] = meta };
            return new JObject { ["capturedDataProcessingResults"] = new JArray(new JObject { ["captureScriptIdentifier"] = "YAP", ["captureStepResults"] = new JArray(step) }) };
        }

        private static string Pad(string b64) { return b64 + new string('=', (4 - b64.Length % 4) % 4); }

        private static byte[] FromBase64Url(string text) { return Convert.FromBase64String(Pad(text.Replace('-', '+').Replace('_', '/'))); }
    }
}

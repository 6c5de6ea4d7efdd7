// Stand-in for the cloud's face sign-in routes, answered from the users file (Routes.cs) and two
// entries written here:
//   "SignIns": {"<transaction id>": {"Email": "...", "Bound": false}}  face sign-ins that carried a
//              transaction id; Bound once a users sync by that id bound a device's template to it.
//   "IdTokens": {"<id token>": "<email>"}  the id tokens /face/auth gave.
// A face matches when its email names a stored profile and an image is present (a sign-in service's
// plain rule: no face is compared here); else the answer is the failure the service reads.
//   POST /sp/profile/v1/mf  face match: ResponseResult; userData.oTransId is kept as a sign-in.
//   POST /face/auth         hybrid face match: ResponseResult, ProfileUId, idToken, authCode,
//                           isTrustedDevice (an enrolled device), templateCount (bound sign-ins),
//                           riskAnalysisInfo; userData.oAuthTransId is kept as a sign-in.
//   POST /face/verify       try match: as /mf, for the profile the x-idToken header was given to.
//   Users sync by OAuthTransId (POST /sp/profile/v1/us without DeviceId): the profile of that
//   sign-in with its subscriptions and global settings; the sign-in becomes bound.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace CloudServer
{
    internal static partial class Routes
    {
        private static JObject MatchFace(JObject request)
        {
            JObject data = Load(), failure;
            JObject profile = FaceProfile(data, request["userData"], out failure);
            if (profile == null) return new JObject { ["ResponseResult"] = failure };
            SignIn(data, (string)request["userData"]["oTransId"], profile);
            Save(data);
            return new JObject { ["ResponseResult"] = Result(true, null, null) };
        }

        private static JObject AuthFace(JObject request)
        {
            JObject data = Load(), failure;
            JObject profile = FaceProfile(data, request["userData"], out failure);
            if (profile == null) return new JObject { ["ResponseResult"] = failure, ["templateCount"] = 0 };
            string email = (string)profile["Email"], idToken = Token();
            JObject tokens = data["IdTokens"] as JObject ?? (JObject)(data["IdTokens"] = new JObject());
            tokens[idToken] = email;
            SignIn(data, (string)request["userData"]["oAuthTransId"], profile);
            Save(data);
            string deviceId = (string)request["deviceData"]?["deviceId"];
            return new JObject
            {
                ["ResponseResult"] = Result(true, null, null), ["ProfileUId"] = profile["ProfileUId"],
                ["idToken"] = idToken, ["authCode"] = Token(),
                ["isTrustedDevice"] = !string.IsNullOrEmpty(deviceId) && (data["Devices"] as JObject)?[deviceId] != null,
                ["templateCount"] = SignIns(data).Properties().Count(p => Same((string)p.Value["Email"], email) && (bool)p.Value["Bound"]),
                ["riskAnalysisInfo"] = new JObject { ["NextStep"] = 10, ["NextStepData"] = new JObject { ["OOBDevices"] = new JArray(), ["VerificationEmail"] = email } }
            };
        }

        private static JObject VerifyFace(JObject request, IDictionary<string, string> headers)
        {
            JObject data = Load(), failure;
            JObject profile = FaceProfile(data, request["userData"], out failure);
            string idToken;
            if (profile != null && !(headers.TryGetValue("x-idToken", out idToken) && Same((string)data["IdTokens"]?[idToken], (string)profile["Email"])))
            {
                failure = Result(false, "E_ID_TOKEN", "The id token was not given to " + profile["Email"]);
            }
            return new JObject { ["ResponseResult"] = failure ?? Result(true, null, null) };
        }

        private static JObject SessionSync(JObject data, string oAuthTransId)
        {
            JObject signIn = SignIns(data)[oAuthTransId] as JObject;
            JObject profile = signIn == null ? null : Profiles(data).FirstOrDefault(p => Same((string)p["Email"], (string)signIn["Email"]));
            if (profile == null) return new JObject { ["ResponseResult"] = Result(false, "E_TRANSACTION_NOT_FOUND", "No face sign-in " + oAuthTransId) };
            signIn["Bound"] = true;
            Save(data);
            return new JObject
            {
                ["ResponseResult"] = Result(true, null, null), ["Profiles"] = new JArray(profile), ["GlobalSetting"] = data["GlobalSetting"],
                ["Subscriptions"] = new JArray((data["Subscriptions"] ?? new JArray()).Where(s => (string)s["ProfileUid"] == (string)profile["ProfileUId"]))
            };
        }

        /// <summary>The stored profile that userData's email names when an image is present; else null and the failure.</summary>
        private static JObject FaceProfile(JObject data, JToken userData, out JObject failure)
        {
            string email = (string)userData?["email"], image = (string)userData?["faceData"]?["imageData"];
            JObject profile = Profiles(data).FirstOrDefault(p => Same((string)p["Email"], email));
            failure = profile == null ? Result(false, "E_PROFILE_NOT_FOUND", "No profile for " + email)
                : string.IsNullOrEmpty(image) ? Result(false, "E_NO_FACE_IMAGE", "No face image") : null;
            return failure == null ? profile : null;
        }

        private static void SignIn(JObject data, string transactionId, JObject profile)
        {
            if (string.IsNullOrEmpty(transactionId) || SignIns(data)[transactionId] != null) return;
            SignIns(data)[transactionId] = new JObject { ["Email"] = profile["Email"], ["Bound"] = false };
        }

        private static JObject SignIns(JObject data)
        {
            return data["SignIns"] as JObject ?? (JObject)(data["SignIns"] = new JObject());
        }

        private static IEnumerable<JObject> Profiles(JObject data)
        {
            return (data["Profiles"] as JArray ?? new JArray()).OfType<JObject>();
        }

        private static bool Same(string a, string b)
        {
            return !string.IsNullOrEmpty(a) && string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}

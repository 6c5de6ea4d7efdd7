// Stand-in for the CSP client SDK (ZenleRen.MCSP), which no registry serves. It works locally, with
// no network: app info comes from the SDK's per-application cache in HKLM (the service's CspCachePath,
// where installs record affID/ProvisionID; a "urls" value holds the server list as JSON), the device
// id is created there once, security tokens are HMAC-SHA256 signatures of the request, and reported
// events are appended to a local outbox file.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ZenleRen.MCSP
{
    public interface IMcCSPClient
    {
        string GetAppInfo(string infoFilter);
        void GetSecurityTokens(string httpMethod, string httpBody, string appKey, string sharedKey, out Array securityTokens);
        void ReportEvent(string jsonEvent);
    }

    public class McCSPClient : IMcCSPClient
    {
        private const string CacheKey = @"SOFTWARE\zenleren\csp\appscache\";
        public static readonly string OutboxFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZenleRen", "CSP", "events.log");

        /// <summary>infoFilter: {"application_id": id, "op": "get"}; returns a JSON list with that app's entry.</summary>
        public string GetAppInfo(string infoFilter)
        {
            string appId = (string)JObject.Parse(infoFilter)["application_id"];
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(CacheKey + appId))
            {
                string deviceId = key.GetValue("deviceid") as string;
                if (string.IsNullOrEmpty(deviceId))
                {
                    deviceId = Guid.NewGuid().ToString();
                    key.SetValue("deviceid", deviceId);
                }
                var entry = new JObject
                {
                    ["application_id"] = appId,
                    ["deviceid"] = deviceId,
                    ["urls"] = JArray.Parse(key.GetValue("urls") as string ?? "[]"),
                    ["ProvisionID"] = key.GetValue("ProvisionID") as string
                };
                return new JArray(entry).ToString(Formatting.None);
            }
        }

        /// <summary>Rows of [header, value]: AppKey, RequestDate and a signature over method, date and body.</summary>
        public void GetSecurityTokens(string httpMethod, string httpBody, string appKey, string sharedKey, out Array securityTokens)
        {
            string date = DateTime.UtcNow.ToString("yyyy/MM/dd HH:mm:ss.fff");
            string signature;
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(sharedKey)))
                signature = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(httpMethod + "\n" + date + "\n" + appKey + "\n" + httpBody)));
            securityTokens = new string[,] { { "AppKey", appKey }, { "RequestDate", date }, { "VerificationToken", signature } };
        }

        public void ReportEvent(string jsonEvent)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(OutboxFile));
            File.AppendAllText(OutboxFile, jsonEvent + Environment.NewLine);
        }
    }
}

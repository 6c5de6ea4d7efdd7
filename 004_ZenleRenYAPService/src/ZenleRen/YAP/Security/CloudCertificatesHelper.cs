using System;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace ZenleRen.YAP.Security
{
    /// <summary>
    /// Signs claims with a client certificate whose public part the cloud already holds (it was
    /// sent when the factor was added), so the cloud can check who made the claim.
    /// </summary>
    public class CloudCertificatesHelper
    {
        private const int TOKEN_LIFETIME_SECONDS = 300;

        private readonly byte[] _certificateRawData;
        private readonly string _privateKeyXml;
        private readonly ISecurityLogger _logger;

        public CloudCertificatesHelper(byte[] certificateRawData, string privateKeyXml, ISecurityLogger logger)
        {
            _certificateRawData = certificateRawData;
            _privateKeyXml = privateKeyXml;
            _logger = logger;
        }

        /// <summary>
        /// A compact RS256 token: the header carries the certificate (x5c), the payload the user,
        /// device and transaction, issued now and valid for five minutes.
        /// </summary>
        public string ObtainAuthClaimToken(string email, string puid, string deviceId, string oauthTransId)
        {
            try
            {
                long now = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
                var header = new { alg = "RS256", typ = "JWT", x5c = new[] { Convert.ToBase64String(_certificateRawData) } };
                var payload = new { email, puid, deviceId, oAuthTransId = oauthTransId, iat = now, exp = now + TOKEN_LIFETIME_SECONDS };
                string signingInput = Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(header))) + "." +
                                      Base64Url(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(payload)));
                using (RSA rsa = RSA.Create())
                {
                    rsa.FromXmlString(_privateKeyXml);
                    byte[] signature = rsa.SignData(Encoding.ASCII.GetBytes(signingInput), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                    return signingInput + "." + Base64Url(signature);
                }
            }
            catch (Exception ex)
            {
                _logger.Error("CloudCertificatesHelper::ObtainAuthClaimToken ERROR: " + ex.Message);
                throw;
            }
        }

        private static string Base64Url(byte[] data)
        {
            return Convert.ToBase64String(data).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}

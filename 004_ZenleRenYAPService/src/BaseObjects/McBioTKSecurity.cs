/*
 * Builds the header set sent with POST requests: a machine-name hash, an address, vault keys, the
 * UTC request time, a fixed vendor ID, the client version, an affiliate ID and a verification
 * token. The token hashes those values together with the method and body and appends six random
 * digits. The result is then AES-encrypted with a key and IV derived from the vault keys.
 */
using ZenleRen.YAP.Service.Common;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Security;
using ZenleRen.YAP.Service.Logging;

namespace ZenleRen.YAP.Service.BaseObjects
{
    public static class McBioTKSecurity
    {
        /// <summary>
        /// A null or empty payload throws ArgumentNullException before any work. Any later
        /// exception is logged locally, and the dictionary comes back holding only the headers
        /// added before the failure, with no VerificationToken.
        /// </summary>
        public static Dictionary<string, string> GetSecurityTokensForPost(string bodyPayload)
        {
            Assert.ThrowExceptionIfEmptyString(bodyPayload, "bodyPayload", "McBioTKSecurity::GetSecurityTokensForPost payload cannot be empty");
            Dictionary<string, string> m_securityHeaders = new Dictionary<string, string>();
            try
            {
                WrapperToUnmanagedVaultDLL vaultWrapper = new WrapperToUnmanagedVaultDLL(new ServiceLogger().ToSecurityLogger());
				string appKey = vaultWrapper.GetCSP_APP_EnrollmentsKeys();
				string sharedKey = vaultWrapper.GetCSP_SHARED_EnrollmentsKeys();
                string client_Version = SettingsHelper.GetRegistrySubKey(YAPServiceSettings.Default.InstalledVersion, YAPServiceSettings.Default.TKInstallInfoPath, RegistryHive.LocalMachine);
				string affId = SettingsHelper.GetAffId();

				m_securityHeaders.Add("MachineName", GetSHA256Hash(Environment.MachineName));
				m_securityHeaders.Add("IPAddress", GetLocalIPAddress());
				m_securityHeaders.Add("AppKey", appKey);
				m_securityHeaders.Add("RequestDate", GetRequestDate());
				m_securityHeaders.Add("VendorId", "1");
				m_securityHeaders.Add("ClientVersion", client_Version);
                m_securityHeaders.Add("AffiliateId", affId);
		        // The token must be added last because GetVerificationToken reads RequestDate,
		        // IPAddress and VendorId back out of this dictionary.
		        m_securityHeaders.Add("VerificationToken", GetVerificationToken(bodyPayload, "POST", m_securityHeaders, sharedKey, appKey));
				return m_securityHeaders;
			}
            catch (Exception exc)
			{
				string logStr = "McBioTKSecurity::GetSecurityTokensForPost Exception Error: " + exc.Message;
				ReportLogHelper logHelper = new ReportLogHelper();
				logHelper.LogData(String.Empty, logStr, "McBioTKSecurity::GetSecurityTokensForPost", exc.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL, null, null);
			}
			return m_securityHeaders;
		}

		static string GetVerificationToken(string requestBody, string method, Dictionary<string, string> m_securityHeaders,  string sharedKey, string appKey)
		{
			string requestDate = m_securityHeaders["RequestDate"];
			string strTime;
			// This parses the string GetRequestDate just produced. The round trip depends on the
			// invariant culture accepting the "yyyy/MM/dd HH:mm:ss.fff" layout.
			DateTime dt = Convert.ToDateTime(requestDate, CultureInfo.InvariantCulture);
			// Reorders the same instant into a layout with milliseconds after the year and the
			// separators $, #, comma, dot and dash; the result is used only as hash input.
			strTime = dt.ToString("yyyyfff$MM#,dd.HHmm-ss", CultureInfo.InvariantCulture);
			string timeseed = strTime;
			string staticseed = sharedKey;
			// Order matters here: machine hash, time seed, address, app key, shared key, method,
			// body, vendor ID. Any change in order or content gives a different hash and so a
			// different token.
			string combinedData = GetSHA256Hash(Environment.MachineName) + timeseed + m_securityHeaders["IPAddress"] + appKey + staticseed + method + requestBody + m_securityHeaders["VendorId"];
			var encryptionKeys = GeneratePasswordBasedKey(appKey, 256, staticseed);
			// The SHA-256 hex string has 64 characters, and six random digits make 70 UTF-8 bytes.
			// PKCS7 pads these to 80 bytes of cipher text, which Base64 encodes as 108 characters.
			string stringToEncrypt = AddOrRemoveRandonDigit(GetSHA256Hash(combinedData), true);
			string encryptedData = EncryptWithAES(stringToEncrypt, encryptionKeys, 256);
			return encryptedData;
		}
		static string GetRequestDate()
		{
			DateTime time = DateTime.Now.ToUniversalTime();
			string strDate = time.ToString("yyyy/MM/dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
			return strDate;
		}

		/// <summary>
		/// With the flag set, appends a six-digit number; otherwise drops the last six characters,
		/// which undoes the append. Null or empty input returns null either way.
		/// </summary>
		static string AddOrRemoveRandonDigit(string data, bool isToBeAddRandonDigit)
		{
			if (string.IsNullOrEmpty(data))
				return null;

			if (isToBeAddRandonDigit)
			{
				byte[] randomBytes = new byte[4];
				using (var rng = new RNGCryptoServiceProvider())
				{
					rng.GetBytes(randomBytes);
				}
				// The remainder runs from 0 to 899998, so the result spans 100000 to 999998 and
				// always has six digits.
				int randomDigits = 100000 + (int)(BitConverter.ToUInt32(randomBytes, 0) % 899999);
				return data + Convert.ToString(randomDigits, CultureInfo.InvariantCulture);
			}
			else
			{
				return data.Remove(data.Length - 6).ToString();
			}

		}
		/// <summary>
		/// Derives both values with PBKDF2 at 1000 iterations and the same salt: a 32-byte AES-256
		/// key from appKey and a 16-byte IV from sharedKey. appKey must have at least 12 characters
		/// or Substring throws.
		/// </summary>
		static private Tuple<byte[], byte[]> GeneratePasswordBasedKey(string appKey, int keySize, string sharedKey)
		{
			byte[] salt = UTF8Encoding.UTF8.GetBytes(appKey.Substring(0, 12));
			int iterationCount = 1000;

			try
			{
				var keyGen = new Rfc2898DeriveBytes(appKey, salt, iterationCount);
				var ivGen = new Rfc2898DeriveBytes(sharedKey, salt, iterationCount);

				byte[] key = keyGen.GetBytes(32);
				byte[] iv = ivGen.GetBytes(16);
				return new Tuple<byte[], byte[]>(key, iv);
			}
			catch
			{
				throw;
			}
		}
		static private string EncryptWithAES(string plainData, Tuple<byte[], byte[]> encryptionKeys, int keySize)
		{
			string value = string.Empty;
			ICryptoTransform encryptor = null;
			CryptoStream cryptoStream = null;
			MemoryStream msEncrypt = null;

			try
			{
				using (var sAlg = new AesManaged())
				{
					sAlg.KeySize = keySize;
					sAlg.BlockSize = 128;
					sAlg.Mode = CipherMode.CBC;
					sAlg.Padding = PaddingMode.PKCS7;


					encryptor = sAlg.CreateEncryptor(encryptionKeys.Item1, encryptionKeys.Item2);
					msEncrypt = new MemoryStream();
					cryptoStream = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write);

					byte[] plaindata = UTF8Encoding.UTF8.GetBytes(plainData);

					cryptoStream.Write(plaindata, 0, plaindata.Length);
					// FlushFinalBlock writes the padded last block; reading msEncrypt before this
					// call would miss that block.
					cryptoStream.FlushFinalBlock();

					value = Convert.ToBase64String(msEncrypt.ToArray());
				}
			}
			catch
			{
				throw;
			}
			finally
			{
				if (encryptor != null)
					encryptor.Dispose();

				if (msEncrypt != null)
					msEncrypt.Dispose();

				if (cryptoStream != null)
					cryptoStream.Dispose();
			}

			return value;
		}
		static private string GetSHA256Hash(string data)
		{
            byte[] bytData = UTF8Encoding.UTF8.GetBytes(data);

			using (var sha256 = new SHA256Managed())
            {
                bytData = sha256.ComputeHash(bytData);
            }
            return GetBytesToString(bytData);
		}

		/// <summary>
		/// Always returns the loopback address, so the IPAddress header and this part of the token
		/// input are the same on every machine.
		/// </summary>
		static private string GetLocalIPAddress()
		{
			return "127.0.0.1";
		}
		/// <summary>
		/// Converts the bytes to a hex string of two characters per byte, so a 32-byte SHA-256
		/// digest becomes 64 characters.
		/// </summary>
		static private string GetBytesToString(byte[] value)
		{
			System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary hBin = new System.Runtime.Remoting.Metadata.W3cXsd2001.SoapHexBinary(value);
			return hBin.ToString();
		}
    }
}

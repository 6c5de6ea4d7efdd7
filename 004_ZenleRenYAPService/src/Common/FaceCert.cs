/*
 * Creates a device certificate from the cached device ID and bundles its raw bytes, private key
 * XML and Base64 form. Also declares the data-contract shapes exchanged for device context,
 * one-time codes and face matching.
 */
using ZenleRen.YAP.Security;
using System;
using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;

namespace ZenleRen.YAP.Service.Common
{
	class CreateFaceCert
	{
		/// <summary>
		/// ToXmlString(true) exports the private parameters, so the returned object carries the
		/// private key along with the certificate. Passing 10 retries allows up to 11 generation
		/// attempts.
		/// </summary>
		public FaceCert SetFaceCert()
		{
			FaceCert cert = new FaceCert();
			String id = CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
			var rsaCert = GenerateRsaCert(id, 10);
			String Encoded64CertificateRawData = McBioWebHelpers.Base64Encode(rsaCert.RawData);
			cert.CertificateRawData = rsaCert.RawData;
			cert.PrivateKey = rsaCert.PrivateKey.ToXmlString(true);
			cert.encoded64CertificateRawData = Encoded64CertificateRawData;
			return cert;
		}

		/// <summary>
		/// Makes retries + 1 attempts and rethrows only the last failure; a negative count is reset
		/// to 10. For example, retries 2 tries at counts 2, 1 and 0, and throws if the try at 0
		/// fails.
		/// </summary>
		private static X509Certificate2 GenerateRsaCert(string deviceId, int retries = 10)
		{
			X509Certificate2 retCert = null;
			if (retries < 0)
			{
				retries = 10;
			}
			for (; retries >= 0;)
			{
				try
				{
					retCert = RSAKeyPair.GenerateClientRSACert(deviceId);
					break;
				}
				catch (Exception)
				{
					if (retries == 0)
						throw;
				}
				retries--;
			}

			return retCert;
		}
	}

	[DataContract]
	class DeviceContextRequest
	{
		[DataMember]
		internal string email = String.Empty;
		[DataMember]
		internal string oTransId = String.Empty;
	}

	[DataContract]
	class DeviceContextResponse
	{
		[DataMember]
		internal string deviceId = String.Empty;
		/// <summary>
		/// Platform and device type start at fixed values unless overwritten.
		/// </summary>
		[DataMember]
		internal string devicePlatformType = "windows";
		[DataMember]
		internal string deviceType = "pc";
		[DataMember]
		internal OtpData otpdata;
	}

	[DataContract]
	class OtpData
	{
		[DataMember]
		internal string otp = String.Empty;
		[DataMember]
		internal string qn = String.Empty;
		/// <summary>
		/// These constants have no DataMember, so they are not serialized with the object.
		/// </summary>
		internal const string CLIENT_CHALLENGE_OLD = "Time";
		internal const string SERVER_CHALLENGE = "Challenge";
		internal const string CLIENT_CHALLENGE = "Client";
		[DataMember]
		internal string otpType = "0";
	}

	[DataContract]
	class FaceCert
	{
		[DataMember]
		internal byte[] CertificateRawData
		{
			get;
			set;
		}
		[DataMember]
		internal string PrivateKey
		{
			get;
			set;
		}
		[DataMember]
		internal string encoded64CertificateRawData
		{
			get;
			set;
		}
	};


	[DataContract]
	class FaceMatchDataV2
	{
		[DataMember]
		internal DeviceContextResponse deviceData
		{
			get;
			set;
		}
		[DataMember]
		internal UserDataV2 userData
		{
			get;
			set;
		}
	}

	[DataContract]
	class UserDataV2
	{
		[DataMember]
		internal string email = String.Empty;
		[DataMember]
		internal string oTransId = String.Empty;
		[DataMember]
		internal string oAuthTransId = String.Empty;
		[DataMember]
		internal FaceDataV2 faceData
		{
			get;
			set;
		}
		[DataMember]
		internal string authClaimToken = String.Empty;
	}

	[DataContract]
	class FaceDataV2
	{
		[DataMember]
		internal string imageData = String.Empty;
		[DataMember]
		internal string attestedData = String.Empty;
		[DataMember]
		internal bool lm;
		[DataMember]
		internal bool tl;
	}
}

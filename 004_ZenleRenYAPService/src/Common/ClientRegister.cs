/*
 * Keeps two registries of connected clients, one per RPC client type, keyed by random registration
 * IDs and guarded by a single lock. Register checks the client through its port unless told to
 * skip, then stores it. Lookups by ID read only the first registry, while Exist and Unregister
 * check both. The Assert helpers log and then throw so callers stop early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using ZenleRen.YAP.Security;
using ZenleRen.YAP.Service.Logging;
using RPC = ZenleRen.YAP.Service.RPC;
using RPC2 = ZenleRen.YAP.Service.RPC2;

namespace ZenleRen.YAP.Service.Common
{
	internal static class Assert
	{
		private static ServiceLogger logger = new ServiceLogger();

		internal static void ThrowExceptionIfNull(object objectToBeAssesed, string paramName, string message)
		{
			if (null == objectToBeAssesed)
			{
				logger.Error(message);
				throw new ArgumentNullException(paramName, message);
			}
		}

		/// <summary>
		/// Empty strings also throw ArgumentNullException, not ArgumentException.
		/// </summary>
		internal static void ThrowExceptionIfEmptyString(string objectToBeAssesed, string paramName, string message)
		{
			if (string.IsNullOrEmpty(objectToBeAssesed))
			{
				logger.Error(message);
				throw new ArgumentNullException(paramName, message);
			}
		}
	}

	public class ClientRegister
	{
		internal class ClientVerificationException : Exception
		{
			internal ClientVerificationException() : base("Client verification failed.") { }
		}
		
		static ServiceLogger logger = new ServiceLogger();
		private static readonly object _locker = new object();

		private static Dictionary<int, RPC.YAPClient> clients = new Dictionary<int, RPC.YAPClient>();
		private static Dictionary<int, RPC2.YAPClient> rpc2Clients = new Dictionary<int, RPC2.YAPClient>();



		/// <summary>
		/// This overload never skips verification.
		/// </summary>
		public static int Register(RPC.YAPClient client)
		{
			return Register<RPC.YAPClient>(client, false);
		}
		
		/// <summary>
		/// Verification and insertion run inside the lock, so concurrent registrations wait on each
		/// other, including the port check. A failed check throws, so any returned ID refers to a
		/// stored client.
		/// </summary>
		public static int Register<C>(C client, bool skipVerification)
		{
			logger.Trace("Registering client ....");

			if (null == client)
			{
				throw new ArgumentNullException("client", "YAP Service cannot register a null client");
			}

			int i = 0;
			System.Diagnostics.Stopwatch swatcher = new System.Diagnostics.Stopwatch();
			swatcher.Start();
			logger.Trace("Register " + GetClientType(client));
			lock (_locker)
			{
				bool retVal = skipVerification;

				if (!retVal)
				{
					ClientVerifier cv = new ClientVerifier(logger.ToSecurityLogger());
					retVal = cv.Verify(GetPortNum(client));
				}

				
				if (retVal)
				{
					byte[] randomBytes = new byte[4];
					using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
					{
						rng.GetBytes(randomBytes);
					}
					// Masking the sign bit gives a value from 0 to int.MaxValue. If that value
					// already exists in the chosen dictionary, Add throws ArgumentException.
					i = BitConverter.ToInt32(randomBytes, 0) & int.MaxValue;
					GetClientRegister<C>(client).Add(i, client);
				}
				else
				{
					throw new Exception("Client Verification FAILS");
				}
			}
			swatcher.Stop();
			logger.Trace("TOTAL TIME REGISTER CLIENT: " + swatcher.ElapsedMilliseconds);
			// Elapsed time here includes any wait for the lock; a slow verification over three
			// seconds is reported, but the registration still succeeds.
			if (!skipVerification && swatcher.Elapsed.TotalSeconds > 3)
			{
				ErrorHelper.ReportError("Verification took  " + swatcher.Elapsed.TotalSeconds + " secs", "ClientRegister.Register", new ClientVerificationException());
			}
			return i;
		}

		/// <summary>
		/// RPC clients are tried first. IDs are drawn separately for each dictionary, so if the
		/// same number sits in both, only the RPC entry is removed.
		/// </summary>
		public static bool Unregister(int registrationId)
		{
			bool retVal;
			lock (_locker)
			{
				retVal = clients.Remove(registrationId);
				if (!retVal)
				{
					retVal = rpc2Clients.Remove(registrationId);
				}
			}
			return retVal;
		}

		/// <summary>
		/// Only RPC clients are searched, so an unknown ID or an RPC2 client gives port 0.
		/// </summary>
		public static int GetPortByRegistrationId(int registrationId)
		{

			RPC.YAPClient client = new RPC.YAPClient();
			int port = 0;
			lock (_locker)
			{
				if (clients.TryGetValue(registrationId, out client))
				{
					port = client.Port;
				}
			}
			return port;
		}

		/// <summary>
		/// Unknown IDs and RPC2 clients give an empty string.
		/// </summary>
		public static string GetUsernameByRegistrationId(int registrationId)
		{

			RPC.YAPClient client = new RPC.YAPClient();
			string username = string.Empty;
			lock (_locker)
			{
				if (clients.TryGetValue(registrationId, out client))
				{
					username = client.WindowsUserId;
				}
			}
			return username;
		}

		/// <summary>
		/// Stores the array reference, not a copy; false means no RPC client has that ID.
		/// </summary>
		public static bool SetFaceTemplateData(int registrationId, byte[] templateData)
		{
			RPC.YAPClient client = new RPC.YAPClient();
			bool completedSuccessfully = false;
			lock (_locker)
			{
				if (clients.TryGetValue(registrationId, out client))
				{
					client.FaceTemplate = templateData;
					completedSuccessfully = true;
				}
			}
			return completedSuccessfully;
		}

		/// <summary>
		/// An unknown ID yields an empty array.
		/// </summary>
		public static byte[] GetFaceTemplateByRegistrationId(int registrationId)
		{

			RPC.YAPClient client = new RPC.YAPClient();
			byte[] templateData = new byte[0];
			lock (_locker)
			{
				if (clients.TryGetValue(registrationId, out client))
				{
					templateData = client.FaceTemplate;
				}
			}
			return templateData;
		}

		/// <summary>
		/// Unknown IDs fall back to the desktop type, so this result cannot tell a missing client
		/// from a desktop one.
		/// </summary>
		public static RPC.YAPClientType GetClientType(int registrationId)
		{

			RPC.YAPClientType clientType = RPC.YAPClientType.YAP_DESKTOP_CLIENT;
			RPC.YAPClient client = new RPC.YAPClient();

			lock (_locker)
			{
				if (clients.TryGetValue(registrationId, out client))
				{
					clientType = client.Type;
					logger.Debug("registrationId: " + registrationId + " - clientType: " + clientType);
				}
			}
			return clientType;
		}

		public static bool Exist(int registrationId)
		{
			bool isRegistered;
			lock (_locker)
			{
				isRegistered = clients.ContainsKey(registrationId);
				if (!isRegistered)
				{
					isRegistered = rpc2Clients.ContainsKey(registrationId);
				}
			}
			return isRegistered;
		}
		public static Dictionary<int, RPC.YAPClient> GetAllClients()
		{
			lock (_locker)
			{
				if(clients != null && clients.Any())
				{
					logger.Debug("ClientRegister::GetClients - Number of Clients: " + clients.Count);
				}
				// A copy of the dictionary is returned, so it can be read after the lock is
				// released.
				return new Dictionary<int, RPC.YAPClient>(clients);
			}
		}

		/// <summary>
		/// Chooses by the static type argument, not the runtime type, so C given as object or a
		/// base type throws NotSupportedException. The cast goes through object because C cannot be
		/// cast straight to a concrete dictionary type.
		/// </summary>
		private static Dictionary<int, C> GetClientRegister<C>(C c)
		{
			Type classType = typeof(C);
			if(classType == typeof(RPC2.YAPClient))
			{
				return (Dictionary<int, C>)(object) rpc2Clients;
			}
			else if(classType == typeof(RPC.YAPClient))
			{
				return (Dictionary<int, C>)(object) clients;
			}
			throw new NotSupportedException("GetClientRegister: Type not supported :" + classType.ToString());
		}
		private static int GetPortNum<C>(C c)
		{
			Type classType = typeof(C);
			if (classType == typeof(RPC2.YAPClient))
			{
				return ((RPC2.YAPClient)(object)c).Port;
			}
			else if (classType == typeof(RPC.YAPClient))
			{
				return ((RPC.YAPClient)(object)c).Port;
			}
			throw new NotSupportedException("GetPortNum: Type not supported :" + classType.ToString());
		}
		/// <summary>
		/// Register calls this for its trace message before locking, so an unsupported type throws
		/// here before any verification.
		/// </summary>
		private static string GetClientType<C>(C c)
		{
			Type classType = typeof(C);
			if (classType == typeof(RPC2.YAPClient))
			{
				return ((RPC2.YAPClient)(object)c).Type.ToString();
			}
			else if (classType == typeof(RPC.YAPClient))
			{
				return ((RPC.YAPClient)(object)c).Type.ToString();
			}
			throw new NotSupportedException("GetClientType: Type not supported :" + classType.ToString());
		}
	}
}

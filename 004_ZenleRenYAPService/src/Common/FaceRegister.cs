/*
 * Caches certificates by string ID in a static dictionary under one lock; registering an existing
 * ID replaces its entry.
 */
using System.Collections.Generic;
using System;
namespace ZenleRen.YAP.Service.Common
{
	class FaceRegister
	{
		private static readonly object _locker = new object();
		private static Dictionary<string, FaceCert> templates = new Dictionary<string, FaceCert>();

		public static void Register(string id, FaceCert template)
		{
			lock (_locker)
			{
				// The check runs inside the lock but before any change, so a bad argument leaves
				// the dictionary untouched. The exception's parameter name is the method label,
				// not the argument name.
				if (null == template || string.IsNullOrEmpty(id))
				{
					throw new ArgumentNullException("FaceRegister::Resgister", "YAP Service cannot register a null template");
				}
				if (templates.ContainsKey(id))
					templates[id] = template;
				else
					templates.Add(id, template);
			}
		}
		public static bool Unregister(string id)
		{
			Assert.ThrowExceptionIfEmptyString(id, "id", "TemplateRegister::Unregister id cannot be null or empty");
			bool retVal;
			lock (_locker)
			{
				retVal = templates.Remove(id);
			}
			return retVal;
		}

		/// <summary>
		/// Returns null when the ID is not registered.
		/// </summary>
		public static FaceCert GetFaceTemplateById(string id)
		{
			Assert.ThrowExceptionIfEmptyString(id, "id", "TemplateRegister::GetFaceTemplateById id cannot be null or empty");
			FaceCert template = null;
			lock (_locker)
			{
				templates.TryGetValue(id, out template);
			}
			return template;
		}
	}
}

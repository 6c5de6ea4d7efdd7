using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.Common;
using BCAAdapter;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Template Register is to keep a face template on local memory and register id for the generated template
    /// the lifetime of template register has same lifetime of service
    /// </summary>
    class TemplateRegister
    {
        /// <summary>
        /// Guards every access to the shared dictionary, which is not thread-safe; any new member
        /// touching templates must take this lock too.
        /// </summary>
        private static readonly object _locker = new object();
        
        private static Dictionary<string, FaceTemplate> templates = new Dictionary<string, FaceTemplate>();

        /// <summary>
        /// Register Generated Face Template and ID
        /// </summary>
        /// <param name="id">a unique id</param>
        /// <param name="template">The face template</param>
        public static void Register(string id, FaceTemplate template)
        {
            // Validation runs inside the lock, so a rejected call still waits for other callers
            // before throwing.
            lock (_locker)
            {
                if (template == null || string.IsNullOrEmpty(id))
                {
                    throw new ArgumentNullException("TemplateRegister::Resgister", "YAP Service cannot register a null template");
                }

                // Registering an id again replaces the earlier template instead of throwing, so
                // the latest registration wins.
                if (templates.ContainsKey(id))
                {
                    templates[id] = template;
                }
                else
                {
                    templates.Add(id, template);
                }
            }
        }

        /// <summary>
        /// Unregister a template by its id. 
        /// a hash key should be unregistered if it is no longer needed
        /// </summary>
        /// <param name="id">id of face template to unregister</param>
        /// <returns>true if unregister was successful</returns>
        public static bool Unregister(string id)
        {
            // The id check runs outside the lock, so a bad id fails fast without contending for
            // it.
            Assert.ThrowExceptionIfEmptyString(id, "id", "TemplateRegister::Unregister id cannot be null or empty");

            lock (_locker)
            {
                // Returns false when the id was never registered or was already removed; callers
                // can treat repeat calls as harmless.
                return templates.Remove(id);
            }
        }

        /// <summary>
        /// Gets a decoded Face Template by id which must have been previously registered with method Register
        /// </summary>
        /// <param name="id">id of face template to get</param>
        /// <returns>FaceTemplate previously registered</returns>
        public static FaceTemplate GetFaceTemplateById(string id)
        {
            Assert.ThrowExceptionIfEmptyString(id, "id", "TemplateRegister::GetFaceTemplateById id cannot be null or empty");

            // Stays null when the id is unknown, so callers must handle a null result rather than
            // an exception.
            FaceTemplate faceTemplate = null;
            lock (_locker)
            {
                templates.TryGetValue(id, out faceTemplate);
            }
            return faceTemplate;
        }
    }
}

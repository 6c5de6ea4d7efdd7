/*
 * Enrolls a user for face login. Execute finds a face template, stores the user with it in the
 * database, loads it into the BCA service and reports success through the callback. The template
 * comes from the bytes registered for this registration id. When none are registered, it comes
 * from the remote user whose decrypted email matches the credential. A missing remote user and
 * failures inside the try block are reported through callback.Error and make Execute return false.
 */
using BCAAdapter;
using ZenleRen.YAP.Service.ServiceCallbacks;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data;
using System;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    class EnrollCommand : AbstractCommand
    {
        private readonly McBioBCAService _bcaClient;
        private readonly Credential _credential;
        private readonly int _registrationId;
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// The credential is required. The BCA service singleton is captured once here and later
        /// used by SetTemplate.
        /// </summary>
        public EnrollCommand(int registrationId, ICallback callback, Credential credential) : base(callback, registrationId)
        {
            Assert.ThrowExceptionIfNull(credential, "credential", "EnrollCommand::EnrollCommand ERROR: credential cannot be null");
            this._registrationId = registrationId;
            this._bcaClient = McBioBCAService.GetInstance();
            _credential = credential;
        }

        public override bool Execute()
        {
            logger.Debug("EnrollCommand EXECUTION");
           
            byte[] templateBytes = ClientRegister.GetFaceTemplateByRegistrationId(this._registrationId);
            FaceTemplate faceTemplate = null;

            // No registered bytes: fall back to the remote user record found by the credential's
            // decrypted email. If there is no such record, enrollment stops with
            // TEMPLATE_DOES_NOT_EXIST.
            if (templateBytes == null)
            {
                
                DataEncryptor dataEncryptor = new DataEncryptor();
                String mailDecrypted = dataEncryptor.DecryptToString(_credential.Email);
                RemoteUserInfo tempInfo = McBioDBService.GetDefaultDAO("").GetRemoteUserByEmail(mailDecrypted);
                if(tempInfo == null)
                {
                    callback.Error(CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.TEMPLATE_DOES_NOT_EXIST, "Template not available"));
                    return false;
                }
                faceTemplate = tempInfo.Template;
            }
            else
            {
                faceTemplate = FaceTemplate.FromBuffer(templateBytes, null);
            }

            // The order matters: the user row is created before the template is loaded into BCA,
            // success is reported, and only then are the registered template bytes cleared and
            // spoofing mode turned off. A failure at any step skips every step after it, leaving
            // any registered bytes in place.
            try
            {
                PersistTemplate(faceTemplate);
                SetTemplate(faceTemplate);
                this.callback.Invoke(null);
                ClientRegister.SetFaceTemplateData(this._registrationId, null);
                McBioBCAService.GetInstance().DisableSpoofingMode();
                
            }
            catch (PabeWrapperException pabEx){
                callback.Error(CreateFeedback.Invoke(RPC.ErrorSource.BCA, (int)pabEx.GetError(), pabEx.Message));
                return false;
            }
            catch (Exception ex)
            {
                callback.Error(CreateFeedback.Invoke(RPC.ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.ENROLLMENT_FAILED, ex.Message));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Passes BCA a list that holds only the template being enrolled.
        /// </summary>
        private void SetTemplate(FaceTemplate template)
        {
            System.Collections.Generic.List<FaceTemplate> _templates = new System.Collections.Generic.List<FaceTemplate>();
            _templates.Add(template);
            _bcaClient.SetTemplates(_templates);
        }

        /// <summary>
        /// Writes the credential and template as a new user through the default DAO. A failure here
        /// propagates to the catch blocks in Execute.
        /// </summary>
        private void PersistTemplate(FaceTemplate template)
        {
            UserInfo userInfo = new UserInfo(_credential, template, true);
            McBioDBService.GetDefaultDAO("").CreateNewUser(userInfo);
        }
    }
}

/*
 * Creates a face template for a hybrid enrollment and registers it in TemplateRegister under the
 * caller-supplied Id. In re-enroll mode with a non-blank email, Execute first looks up the remote
 * user. When a template id is found, it removes that template from the database and, if the
 * database asks for it, from TemplateRegister and BCA memory; any failure there is logged and
 * enrollment continues. CreateTemplate waits with a fixed timeout and reuses a template reported
 * as a duplicate. On other failures it sends the exception to the callback and rethrows. Execute
 * then reports success or a generic enrollment error through the callback.
 */
using System;
using BCAAdapter;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Logging;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceCallbacks;
using System.Collections.Concurrent;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class CreateTemplateForHybridEnrollmentCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        private const int FACE_PROVIDER_EMPTY_TEMPLATE_SET = 5675;
        private const int FACE_PROVIDER_MATCH_NOT_FOUND = 5677;
        /// <summary>
        /// 30*1000 gives 30000, passed as the timeout argument of the BCA CreateTemplate call.
        /// </summary>
        private const int CREATE_TEMPLATE_TIMEOUT = 30*1000;//30 seconds
        /// <summary>
        /// Key under which the new template is registered and, in re-enroll mode, unregistered; the
        /// constructor rejects a null or empty value.
        /// </summary>
        private string Id;
        private McBioBCAService bcaClient;
        private Boolean reEnrollMode = false;
        private string email = "";

        public CreateTemplateForHybridEnrollmentCommand(int clientId, string Id, ICallback callback, Boolean reEnroll=false, string email="") : base(callback, clientId)
        {
            Assert.ThrowExceptionIfEmptyString(Id, "Id", "CreateTemplateForHybridEnrollmentCommand::CreateTemplateForHybridEnrollmentCommand Id cannot be null or empty");
            this.Id = Id;
            this.bcaClient = McBioBCAService.GetInstance();
            this.reEnrollMode = reEnroll;
            this.email = email;
        }
                  
        public override bool Execute()
        {
            logger.Debug("CreateTemplateForHybridEnrollmentCommand::Execute Start ");
            bool ret = true;

            // Removal runs only when reEnrollMode is true and email is not null, empty or
            // whitespace; otherwise Execute goes straight to template creation.
            if (this.reEnrollMode && !string.IsNullOrWhiteSpace(this.email) )
            {
                logger.Debug("CreateTemplateForHybridEnrollmentCommand::Execute Re Enroll Mode set. Attempting to retrieve template data from user with email: " + this.email);
                try {
                    uint templateId = 0;
                    Boolean success = false;
                    // Any exception in this block, including one from the lookup, is logged by the
                    // catch below and the command continues as a normal enrollment.
                    RemoteUserInfo user = McBioDBService.GetDefaultDAO().GetRemoteUserByEmail(this.email);
                    templateId = McBioDBService.GetDefaultDAO().getTemplateIdFromRemoteUserId(user.Id);

                    // A template id of 0 is treated as no template linked to the user.
                    if (templateId != 0)
                    {
                        logger.Debug("CreateTemplateForHybridEnrollmentCommand::Execute User retrieved. User id: " + user.Id.ToString());
                        // The result only affects logging; a failed removal does not stop the
                        // enrollment.
                        success = this.RemoveTemplateForRemoteUser(user, templateId);
                        if (success)
                        {
                            logger.Debug("CreateTemplateForHybridEnrollmentCommand::Execute Template correctly removed from DB");
                        }

                    }else
                    {
                        logger.Error("CreateTemplateForHybridEnrollmentCommand::Execute Template id could not be retrieved. Maybe the user didn't have a template associated. User id: " + user.Id.ToString() + " Enroll will continue normally now (not reenrol)");
                    }
                }catch(Exception e){
                    logger.Error("CreateTemplateForHybridEnrollmentCommand::Execute Error while retrieving user and intending to delete associated template. Flow will continue as normal enroll. Details: " + e.Message);
                }
            }

            try
            {
                // A failure inside CreateTemplate has already produced one callback.Error call
                // with the original exception, so the client then gets a second, generic Error
                // call from the catch below.
                FaceTemplate template = CreateTemplate();

                // Registration happens before the success callback; if Register throws, only the
                // generic error is sent.
                TemplateRegister.Register(Id, template);
                logger.Debug("CreateTemplateForHybridEnrollmentCommand::Execute Template has been registered");
                
                this.callback.Invoke(FeedbackHelper.GetCallbackFeedback(ErrorSource.SERVICE, (int)ServiceErrors.ERROR_OK, "Create Template For Hybrid Enrollment has finished successfully"));
            }
            catch (Exception)
            {
                this.callback.Error(FeedbackHelper.GetCallbackFeedback(ErrorSource.SERVICE, (int)ServiceErrors.ERROR_CREATE_TEMPLATE_FOR_HYBRID_ENROLLMENT, "Create Template For Hybrid Enrollment finished with errors"));
                return false;
            }
            
            // ret is not changed after it is set, so reaching this point returns true.
            return ret;
        }

        private FaceTemplate CreateTemplate()
        {
            FaceTemplate template = null;
            try
            {               
                logger.Info("CreateTemplateForHybridEnrollmentCommand::CreateTemplate   Creating Template");
                // The timeout is passed through to the BCA service unchanged.
                template = this.bcaClient.CreateTemplate(CREATE_TEMPLATE_TIMEOUT);
                logger.Info("CreateTemplateForHybridEnrollmentCommand::CreateTemplate Template Created.");
            }
            catch (PabeDuplicateEnrollmentException pabeEx)
            {
                logger.Info("CreateTemplateForHybridEnrollmentCommand::CreateTemplate Template already exists. It will be reused from BCA");
                // Unlike CreateTemplateCommand, the duplicate template is reused directly, without
                // checking the local database.
                template = pabeEx.Template; 
                 
            }
            catch (PabeWrapperException pabeEx)
            {
                string errorMessage = "CreateTemplateForHybridEnrollmentCommand::CreateTemplate A BCA Exception has ocurred. Details: " + pabeEx.Message;
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "CreateTemplate - PabeWrapperException", pabeEx.StackTrace);
                logger.Error(errorMessage);
                this.callback.Error(pabeEx);                
                // Rethrows the same exception with its original stack trace so that Execute's
                // catch sends the generic error and returns false.
                throw;
            }
            catch (Exception ex)
            {
                string errorMessage = "CreateTemplateForHybridEnrollmentCommand::CreateTemplate ERROR: " + ex.Message;
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "CreateTemplate", ex.StackTrace);
                logger.Error(errorMessage);
                this.callback.Error(ex);              
                throw;
            }
            return template;
        }

        /// <summary>
        /// for HYBRID LOGIN. This method removes the template from the local database, 
        /// and also removes it from the BCA memory if the template in the database is not being used by other users.
        /// </summary>
        /// <param name="user"></param>
        /// <param name="templateId"></param>
        /// <returns></returns>
        private bool RemoveTemplateForRemoteUser(RemoteUserInfo user, uint templateId)
        {
            // Returns true only when the DAO answers 0 or 1 and, for 1, unregistering and BCA
            // removal finish without throwing; any exception yields false.
            bool removedSuccessfully = false;
            logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplate starting with user email: " + user.Email + "and template id: " + templateId.ToString());
            try
            {
                int numRowsAffected = 0;
                //remove references in the database, and determine if we need to remove from BCA memory
                int removeFromBCAMemory = McBioDBService.GetDefaultDAO().RemoveTemplateFromRemoteUser(user, templateId);
                logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplateFromRemoteUser succeded. Affected rows: " + numRowsAffected.ToString());
                //if we need to remove from BCA memory we receive a 1, if not the value is 0, if error returns 2

                switch (removeFromBCAMemory)
                {
                    case 1:
                        logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplate unregistering");
                        // The Id is unregistered before the BCA removal, so if RemoveTemplateById
                        // throws, the registration is already gone and the method returns false.
                        TemplateRegister.Unregister(this.Id);
                        logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplate removing from BCA memory");
                        bcaClient.RemoveTemplateById(templateId);
                        removedSuccessfully = true;
                        break;
                    case 0:
                        logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplate - Only references removed. No removal from BCA memory");
                        removedSuccessfully = true;
                        break;
                    case 2:
                        logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplate - ERROR: There was an error when attempting to remove the template");
                        removedSuccessfully = false;
                        break;
                    default:
                        logger.Debug("CreateTemplateForHybridEnrollmentCommand::RemoveTemplate - ERROR: Unexpected return value from remove template method");
                        removedSuccessfully = false;
                        break;
                }

            }
            catch (Exception except)
            {
                logger.Error("Problem while trying to remove the template with id:" + templateId.ToString() + " Details:" + except.Message);
            }

            return removedSuccessfully;
        }
    }//CreateTemplateForHybridEnrollmentCommand
}//namespace

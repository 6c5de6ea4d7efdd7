/*
 * Captures a face template for a registered client and binds it to that client. Execute sets the
 * face indicator to yellow, asks the BCA service for a template, stores its buffer through
 * ClientRegister under the client ID and then passes the template to the callback. CreateTemplate
 * turns capture failures into a feedback object. It sends that feedback to the callback in its
 * finally block, after the client's preview is stopped, and returns null. A template reported as a
 * duplicate enrollment is reused only if no local user already has it.
 */
using System;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceCallbacks;
using BCAAdapter;
using ZenleRen.YAP.Service.RPC;

using ZenleRen.YAP.Service.BaseObjects;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class CreateTemplateCommand : AbstractCommand
    {
        private static ServiceLogger logger = new ServiceLogger();
        /// <summary>
        /// Provider error codes that make ShouldInformPabeError return false.
        /// </summary>
        private const int FACE_PROVIDER_MATCH_NOT_FOUND = 5677;
        private const int FACE_PROVIDER_EMPTY_TEMPLATE_SET = 5675;
        /// <summary>
        /// Instance returned by McBioBCAService.GetInstance, fetched once in the constructor and
        /// used for the indicator colour and template capture.
        /// </summary>
        private McBioBCAService bcaClient;
        private int clientID;

        public CreateTemplateCommand(int clientID, ICallback callback)
            : base(callback, clientID)
        {
            this.clientID = clientID;
            this.bcaClient = McBioBCAService.GetInstance();
        }

        public override bool Execute()
        {
            logger.Debug("CreateTemplateCommand EXECUTION");

            this.bcaClient.SetFaceIndicatorColor(BCAAdapter.FaceIndicatorColor.Yellow);
            FaceTemplate template = this.CreateTemplate();

            // On the exception paths of CreateTemplate the callback has already received the
            // error, so only false is returned here.
            if (template == null)
            {
                logger.Error("CreateTemplateCommand Error. Details: Template Not Created!!");
                return false;
            }

            // The callback receives the template only after it is tied to the client ID; a false
            // return sends ERROR_INTERNAL and the template is not delivered.
            if (!ClientRegister.SetFaceTemplateData(this.clientID, template.ToBuffer()))
            {
                this.callback.Error(CreateFeedback(ErrorSource.SERVICE, (int)ServiceErrors.ERROR_INTERNAL, "Template could not be associated to Registered Client"));
                return false;
            }
            this.callback.Invoke(template);

            return true;
        }

        /// <summary>
        /// Verifies the template is not stored in local Database
        /// </summary>
        /// <param name="template"></param>
        /// <returns>the template if it is not stored locally, null otherwise</returns>
        private FaceTemplate VerifyLocalTemplateExists(FaceTemplate template)
        {
            return !McBioDBService.GetDefaultDAO().ExistsLocalUserByTemplate(template) ? template : null;
        }

        private FaceTemplate CreateTemplate()
        {
            FaceTemplate template = null;
            CallbackFeedback callbackErrorCode = null;

            try
            {
                template = this.bcaClient.CreateTemplate();
            }
            catch (PabeDuplicateEnrollmentException pabeEx)
            {
                logger.Info("CreateTemplateCommand::CreateTemplate Template already exists for dashboard. It will be reused: " + pabeEx.Message);

                // The BCA reports the already enrolled template inside the exception; it is reused
                // only if the local database has no user with it, otherwise the duplicate is
                // reported as a BCA error.
                template = this.VerifyLocalTemplateExists(pabeEx.Template);

                if (template == null)
                {
                    string errorMessage = "Template Creation Error: PabeException: " + pabeEx.Message;
                    ReportLogHelper reporter = new ReportLogHelper();
                    reporter.LogData(string.Empty, errorMessage, "CreateTemplate - PabeException", pabeEx.StackTrace);
                    logger.Error(errorMessage);
                    callbackErrorCode = CreateFeedback(ErrorSource.BCA, (int)pabeEx.GetError(), pabeEx.Message);
                }
                else
                {
                    logger.Info("CreateTemplateCommand::CreateTemplate Duplicated Template is reused: " + pabeEx.Message);
                }

            }
            catch (PabeWrapperException pabeEx)
            {
                string errorMessage = "Template Creation Error: PabeException: " + pabeEx.Message;
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "CreateTemplate - PabeWrapperException", pabeEx.StackTrace);
                logger.Error(errorMessage);
                callbackErrorCode = CreateFeedback(ErrorSource.BCA, (int)pabeEx.GetError(), pabeEx.Message);
            }
            catch (Exception ex)
            {
                string errorMessage = "Template Creation Error: " + ex.Message;
                ReportLogHelper reporter = new ReportLogHelper();
                reporter.LogData(string.Empty, errorMessage, "CreateTemplate", ex.StackTrace);
                logger.Error(errorMessage);
                callbackErrorCode = CreateFeedback(ErrorSource.SERVICE, (int)ServiceErrors.ERROR_CREATE_TEMPLATE, ex.Message);
            }
            finally
            {
                // Runs on every path, including success: the preview is stopped first, then any
                // pending error is sent, so this method sends at most one error to the callback.
                logger.Debug("Create Template - Stop Preview");
                PreviewCommand.StopPreview(this.clientID);
                if (callbackErrorCode != null)
                {
                    this.callback.Error(callbackErrorCode);
                }
            }
            return template;
        }

        /**
         * Returns true is the PabeException provided should be send to the requesting client or not
         * 
         */

        private static bool ShouldInformPabeError(PabeWrapperException ex)
        {
            bool result = false;

            // Example: an error code of 5677 or 5675 gives false, any other code gives true, and a
            // null exception gives false.
            if (ex != null && ex.GetError() != FACE_PROVIDER_MATCH_NOT_FOUND && ex.GetError() != FACE_PROVIDER_EMPTY_TEMPLATE_SET)
            {
                result = true;
            }

            return result;
        }

    }//CreateTemplateCommand

}//namespace

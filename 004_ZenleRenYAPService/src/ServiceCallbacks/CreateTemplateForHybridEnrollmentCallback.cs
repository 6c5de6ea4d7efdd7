/*
 * Turns the outcome of hybrid-enrollment template creation into an EnrollFeedback for the RPC
 * client. Invoke passes on a CallbackFeedback as it is. Error sorts its argument into BCA adapter
 * exceptions, other exceptions, and ready-made CallbackFeedback, and builds a feedback tagged with
 * source, code and message where needed. Each of these paths ends in SendFeedback, which wraps the
 * feedback, sets it on the client and then closes the client. Arguments of any other type are only
 * logged.
 */
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using System;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Defines the <see cref="CreateTemplateForHybridEnrollmentCallback" />
    /// </summary>
    internal class CreateTemplateForHybridEnrollmentCallback : AbstractCallback
    {
        /// <summary>
        /// Defines the _logger
        /// </summary>
        private static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTemplateForHybridEnrollmentCallback"/> class.
        /// </summary>
        /// <param name="target">The target<see cref="ServiceTargets.AbstractTarget"/></param>
        public CreateTemplateForHybridEnrollmentCallback(ServiceTargets.AbstractTarget target)
            : base(target)
        {
        }

        /// <summary>
        /// The Invoke method for CreateTemplateForHybridEnrollmentCallback
        /// </summary>
        /// <param name="parameter">The parameter<see cref="object"/></param>
        public override void Invoke(object parameter)
        {
            Assert.ThrowExceptionIfNull(parameter, nameof(parameter), "CreateTemplateForHybridEnrollmentCallback::Invoke parameter cannot be null");
            // Only a CallbackFeedback is accepted as a result here; any other non-null object
            // falls to the log branch and nothing is sent.
            if (parameter is CallbackFeedback)
            {
                CallbackFeedback cbFeedback = parameter as CallbackFeedback;
                SendFeedback(cbFeedback);
            }
            else
            {
                string error = "CreateTemplateForHybridEnrollmentCallback::Invoke Unexpecetd parameter";
                // Nothing is sent and the client is not closed on this path.
                _logger.Error(error);
            }
        }

        /// <summary>
        /// The Error method for CreateTemplateForHybridEnrollmentCallback
        /// </summary>
        /// <param name="parameter">The parameter<see cref="object"/></param>
        public override void Error(object parameter)
        {
            Assert.ThrowExceptionIfNull(parameter, nameof(parameter), "CreateTemplateForHybridEnrollmentCallback::Error parameter cannot be null");
            // The adapter exception is tested before the general Exception case, so that, if it
            // derives from Exception, it still gets the BCA source and its own code.
            if (parameter is BCAAdapter.PabeWrapperException)
            {
                SendBCAErrorFeedback(parameter as BCAAdapter.PabeWrapperException);
            }
            else if (parameter is Exception)
            {
                SendServiceErrorFeedback(parameter as Exception);
            }
            else if (parameter is CallbackFeedback)
            {
                CallbackFeedback cbFeedback = parameter as CallbackFeedback;
                SendFeedback(cbFeedback);
            }
            else
            {
                string error = "CreateTemplateForHybridEnrollmentCallback::Error Unexpecetd parameter";
                // As in Invoke, an unknown type is only logged and leaves the client open.
                _logger.Error(error);
            }
        }

        /// <summary>
        /// Defines the method SendServiceErrorFeedback
        /// </summary>
        /// <param name="ex">The ex<see cref="Exception"/></param>
        private void SendServiceErrorFeedback(Exception ex)
        {
            CallbackFeedback cbFeedback = new CallbackFeedback();
            cbFeedback.Source = ErrorSource.SERVICE;
            // Every non-BCA exception gets this same fixed code, so only the description tells
            // such errors apart.
            cbFeedback.Code = 39;
            cbFeedback.Description = ex.Message;
            SendFeedback(cbFeedback);
        }

        /// <summary>
        /// Defines the method SendBCAErrorFeedback
        /// </summary>
        /// <param name="ex">The ex<see cref="BCAAdapter.PabeWrapperException"/></param>
        private void SendBCAErrorFeedback(BCAAdapter.PabeWrapperException ex)
        {
            CallbackFeedback cbFeedback = new CallbackFeedback();
            cbFeedback.Source = ErrorSource.BCA;
            // The code is the integer value of the adapter's error, so callers see the BCA's own
            // number, not the service's fixed code.
            cbFeedback.Code = (int)ex.GetError();
            cbFeedback.Description = ex.Message;
            _logger.Debug("PabeWrapperExeption received. Creating feedback. Error Code: " + cbFeedback.Code + " - Description: " + cbFeedback.Description);
            SendFeedback(cbFeedback);
        }

        /// <summary>
        /// Defines the method SendFeedback
        /// </summary>
        /// <param name="cbFeedback">The cbFeedback<see cref="CallbackFeedback"/></param>
        private void SendFeedback(CallbackFeedback cbFeedback)
        {
            EnrollFeedback enrollFeedback = new EnrollFeedback()
            {
                Feedback = cbFeedback
            };

            // Invoke and Error both report through this enrollment channel.
            this.client.SetEnrollmentFeedback(enrollFeedback);

            // The client is closed right after the feedback is set.
            this.client.Close();
        }
    }
}

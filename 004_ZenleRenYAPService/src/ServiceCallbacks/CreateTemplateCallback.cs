namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    using ZenleRen.YAP.Service.Common;
    using ZenleRen.YAP.Service.RPC;
    using BCAAdapter;
    using ZenleRen.YAP.Service.ServiceTargets;

    /// <summary>
    /// Manages the communication with the RPC Client
    /// <remarks>created:3/27/2015 11:17:57 AM</remarks>
    /// </summary>
    internal class CreateTemplateCallback : AbstractCallback
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Initializes a new instance of the <see cref="CreateTemplateCallback" /> class.
        /// </summary>
        /// <param name="target">The target.</param>
        public CreateTemplateCallback(AbstractTarget target)
            : base(target)
        {
        }

        /// <summary>
        /// Perform specific CreateTemplate error processing
        /// </summary>
        /// <param name="param">Error message parameter</param>
        /// <exception cref="System.Exception">Invalid parameter</exception>
        public override void Error(object param)
        {
            // A null parameter throws here, before the connection is closed.
            Assert.ThrowExceptionIfNull(param, "parameter", "CreateTemplateCallback::Error ERROR: parameter cannot be null");

            if (param is CallbackFeedback)
            {
                CallbackFeedback cbFeedback = (CallbackFeedback)param;
                EnrollFeedback enrollFeedback = new EnrollFeedback()
                {
                    Feedback = cbFeedback
                };

                /* Send error message to the RPC Client */
                this.client.SetLocalCreateTemplateFeedback(enrollFeedback);
            }
            else
            {
                // Only logged; the client receives nothing for a parameter of the wrong type.
                string msg = "CreateTemplateCallback::Error ERROR: The expected parameter is not a CallbackFeedback";
                CreateTemplateCallback.logger.Error(msg);
            }

            // The connection is closed on both branches, so a parameter of the wrong type still
            // ends the session, just with no feedback sent.
            this.client.Close();
        }

        /// <summary>
        /// Callback invoked by the BCA in the IYapCallback interface
        /// </summary>
        /// <param name="template">FaceTemplate object</param>
        /// <exception cref="System.Exception">Invalid parameter, connection with the RPC Client missing</exception>
        public override void Invoke(object template)
        {
            // A null template throws before any feedback is sent or the client is closed.
            Assert.ThrowExceptionIfNull(template, "template", "CreateTemplateCallback::Invoke ERROR: frameObj cannot be null");

            /* Cast to the expected object before use */
            FaceTemplate result = (FaceTemplate)template;
            // Success is always reported with code 0 and a fixed description; nothing from the
            // template itself is sent.
            CallbackFeedback cbFeedback = new CallbackFeedback()
            {
                Code = 0,
                Description = "Template Created"
            };

            EnrollFeedback enrollFeedback = new EnrollFeedback()
            {
                Feedback = cbFeedback
            };

            this.client.SetLocalCreateTemplateFeedback(enrollFeedback);

            // Close comes only after the feedback call, so the client gets the result before the
            // connection ends.
            this.client.Close();
        }
    }
}

/*
 * Reports the outcome of an enrollment to the client held by the base callback, wrapping a
 * CallbackFeedback in an EnrollFeedback. Invoke sends a success code with a fixed description, and
 * Error forwards the feedback it is given. Both paths close the client at the end.
 */
using System;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    class EnrollCallback : AbstractCallback
    {
        private static ServiceLogger logger = new ServiceLogger();

        public EnrollCallback(ServiceTargets.AbstractTarget target) : base(target)
        {
        }

        /// <summary>
        /// A param that is not a CallbackFeedback is only logged. The client is still closed, so it
        /// gets no enrollment feedback at all.
        /// </summary>
        public override void Error(object param)
        {
            Assert.ThrowExceptionIfNull(param, "parameter", "EnrollCallback::Error ERROR: parameter cannot be null");
            if (param is CallbackFeedback)
            {
                CallbackFeedback feedback = (CallbackFeedback)param;
                    EnrollFeedback enrollFeedback = new EnrollFeedback()
                    {
                        Feedback = feedback
                    };
                    this.client.SetEnrollmentFeedback(enrollFeedback);
            }
            else
            {
                logger.Error("EnrollCallback::Error ERROR: The expected parameter is not a CallbackFeedback");
            }
            this.client.Close();
        }

        /// <summary>
        /// The parameter is ignored: success is reported without any check, using the controller's
        /// SUCCESS code cast to int.
        /// </summary>
        public override void Invoke(Object parameter)
        {
                CallbackFeedback feedback = new CallbackFeedback()
                {
                    Code = (int)YAP.Service.Controller.McBioCtrlCode.SUCCESS,
                    Description = "User enrolled"
                };
                EnrollFeedback enrollFeedback = new EnrollFeedback()
                {
                    Feedback = feedback
                };
                this.client.SetEnrollmentFeedback(enrollFeedback);
                this.client.Close();
        }
    }
}

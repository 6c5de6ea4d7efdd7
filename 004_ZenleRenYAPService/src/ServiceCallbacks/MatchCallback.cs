/*
 * Sends the result of a face match to the client as a LocalMatchFeedback and then closes the
 * client. Invoke forwards the match feedback it receives with code 0 attached, or an
 * INVALID_CALLBACK_RECEIVED error if the object has the wrong type. Error forwards failure
 * feedback with no data. When the code is one that PabeWrapperException marks as needing a
 * restart, Error also resets the BCA service, cancels preview and recovers from the reset before
 * closing.
 */
using System;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using BCAAdapter;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    class MatchCallback : AbstractCallback
    {
        private static ServiceLogger logger = new ServiceLogger();
        /// <summary>
        /// Guards the restart branch so the client notice and preview cancellation happen once per
        /// reset. The flag is cleared again before that branch ends, so each Error call normally
        /// finds it false and sends the feedback.
        /// </summary>
        private bool isBCAReseted = false;

        public MatchCallback(ServiceTargets.AbstractTarget target) : base(target)
        {
        }

        public override void Error(object param)
        {
            Assert.ThrowExceptionIfNull(param, "parameter", "CreateTemplateCallback::Error ERROR: parameter cannot be null");
            if (param is CallbackFeedback)
            {
                CallbackFeedback feedback = (CallbackFeedback)param;
                LocalMatchFeedback localMatchFeedback = new LocalMatchFeedback()
                {
                    Data = null,
                    Feedback = feedback
                };
                // Restart-required codes: reset the BCA service first, then notify the client and
                // cancel preview, then recover. The client is closed only after recovery.
                if (PabeWrapperException.IsARestartRequiredCode((uint)feedback.Code))
                {
                    logger.Debug("MatchCallback: RESETING BCA....");
                    McBioBCAService.GetInstance().Reset();
                    if (!isBCAReseted)
                    {
                        this.client.SetLocalMatchFeedback(localMatchFeedback);
                        ServiceCommands.PreviewCommand.CancelPreview();
                        isBCAReseted = true;
                    }
                    McBioBCAService.RecoverFromReset();
                    isBCAReseted = false;
                   
                    this.client.Close();
                }
                else
                {
                    // Ordinary failures: the feedback goes straight to the client with Data null,
                    // and no reset happens.
                    this.client.SetLocalMatchFeedback(localMatchFeedback);
                    this.client.Close();
                    isBCAReseted = false;
                }

                logger.Info("MatchCallback Error: Code: " + feedback.Code + ", Description: " + feedback.Description);
            }
            else
            {
                logger.Error("MatchCallback::Error ERROR: The expected parameter is not a CallbackFeedback");
            }
        }

        /// <summary>
        /// A LocalMatchFeedback passed in is changed in place. Its Feedback is overwritten with
        /// code 0 and "Sending credentials" before it is sent, while its Data and Confidence are
        /// left as the caller set them.
        /// </summary>
        public override void Invoke(object localMatchFeedbackObj)
        {
            Assert.ThrowExceptionIfNull(localMatchFeedbackObj, "localMatchFeedbackObj", "MatchCallback::Invoke: localMatchFeedbackObj cannot be null");
            if (localMatchFeedbackObj is LocalMatchFeedback)
            {
                LocalMatchFeedback feedback = localMatchFeedbackObj as LocalMatchFeedback;

                CallbackFeedback callbackFeedback = new CallbackFeedback();
                callbackFeedback.Description = "Sending credentials";
                callbackFeedback.Code = 0;
                feedback.Feedback = callbackFeedback;
                this.client.SetLocalMatchFeedback(feedback);
                this.client.Close();
            }
            else
            {
                // A wrong type is answered with an error feedback built through FeedbackHelper
                // rather than an exception, so the client still gets a reply and is closed.
                String error = "MatchCallback::Invoke: parameter is not a Credential";
                logger.Error(error);
                CallbackFeedback callbackFeedback = FeedbackHelper.GetCallbackFeedback.Invoke(ErrorSource.SERVICE, (int)YAP.Service.Controller.McBioCtrlCode.INVALID_CALLBACK_RECEIVED, error);
                LocalMatchFeedback localMatchFeedback = new LocalMatchFeedback()
                {
                    Data = null,
                    Feedback = callbackFeedback
                };
                this.client.SetLocalMatchFeedback(localMatchFeedback);
                this.client.Close();
            }
        }
    }
}

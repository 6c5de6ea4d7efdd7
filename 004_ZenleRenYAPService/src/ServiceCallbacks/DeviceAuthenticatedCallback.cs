/*
 * Tells the client that device authentication has finished. Invoke expects a list of exactly two
 * strings, a client ID and a token, passes both to the client's DeviceAuthenticated call and then
 * closes the client, while Error only writes log lines.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.ServiceTargets;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// This is final step of device registration.
    /// This callback just sends the result of the operation (done in a previous step) to the client app.
    /// </summary>
    class DeviceAuthenticatedCallback : AbstractCallback
    {
        private static ServiceLogger logger = new ServiceLogger();


        public DeviceAuthenticatedCallback(AbstractTarget target) : base(target)
        {
        }

        public override void Error(object param)
        {
            Assert.ThrowExceptionIfNull(param, "parameter", "DeviceAuthenticatedCallback::Error ERROR: parameter cannot be null");
            logger.Error("DeviceAuthenticatedCallback ERROR");
            
            if (param != null && param is Exception)
            {
                logger.Error("DeviceAuthenticatedCallback ERROR exception: " + ((Exception)param).Message);
            }
        }

        public override void Invoke(object response)
        {
            Assert.ThrowExceptionIfNull(response, "response", "DeviceAuthenticatedCallback::Invoke: response cannot be null");

            // Any other shape, such as a list of one or three strings, is only logged, so the
            // client gets no reply and is not closed.
            if (response is List<string> && ((List<string>)response).Count == 2)
            {
                var listResponse = (List<string>)response;

                string callbackClientID = listResponse[0];
                string trueKeyToken = listResponse[1];

                client.DeviceAuthenticated(callbackClientID, trueKeyToken);
                // The client is closed right after the notification, so this callback sends
                // nothing more through it.
                client.Close();

            }

            else
            {
                string errorMessage = "DeviceAuthenticatedCallback::Invoke: parameter does not contain the required information";
                logger.Error(errorMessage);
            }


        }

    }
}

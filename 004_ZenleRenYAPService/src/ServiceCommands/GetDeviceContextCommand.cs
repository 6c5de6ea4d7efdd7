/*
 * Answers a device-context request given as JSON with a JSON response holding the cloud device ID.
 * When the request carries a transaction id, the response also holds a challenge OTP from the BCA
 * service. The constructor checks the request string and Execute does the work. The caller then
 * reads ResponseContext on success or ExecutionError on failure, and both start empty.
 */
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using System;
using Newtonsoft.Json;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class GetDeviceContextCommand : AbstractCommand
    {
        private static ServiceLogger logger_ = new ServiceLogger();

        public GetDeviceContextCommand(string request)
        {
            // Rejects a null or empty request up front through the Assert helper, so Execute
            // always has text to deserialize.
            Assert.ThrowExceptionIfEmptyString(request, "request", "expects a valid json(cannot be null or Empty)");
            _request = request;
            ResponseContext = string.Empty;
            ExecutionError = string.Empty;
        }

        public override bool Execute()
        {
            bool commandExecuted = false;
            DeviceContextResponse response = new DeviceContextResponse();

            try
            {
                // A JSON literal null deserializes to null, which the check below treats as a
                // request without a transaction id.
                DeviceContextRequest deviceContextRequest = JsonConvert.DeserializeObject<DeviceContextRequest>(_request);
                logger_.Info("GetDeviceContextCommand:JSON string request Serialized successfully to DeviceContextRequest object");

                response.deviceId = McBioCloudAPIsHelpers.GetDeviceIDForCloud();
                // OtpData is always present in the response; it stays empty unless a BCA device ID
                // is found.
                response.otpdata = new OtpData();

                if (deviceContextRequest != null && !string.IsNullOrWhiteSpace(deviceContextRequest.oTransId))
                {
                    BCADeviceID bCADeviceID = McBioBCAService.GetInstance().GetBCADeviceID(deviceContextRequest.oTransId);
                    // A null result is only logged, and the command still succeeds with an empty
                    // OTP.
                    if (bCADeviceID != null)
                    {
                        response.otpdata.otp = bCADeviceID.GetDeviceID();
                        response.otpdata.otpType = "Challenge";
                    }
                    else
                    {
                        logger_.Error("GetDeviceContextCommand: GetBCADeviceID from BCA is null.");
                    }

                }
                else
                {
                    logger_.Info("GetDeviceContextCommand: no otp was generated as no request based on context.");
                }
                this.ResponseContext = JsonConvert.SerializeObject(response);
                commandExecuted = true;
            }
            catch (Exception ex)
            {
                // On failure ResponseContext stays empty, and the exception message is kept here
                // for the caller.
                this.ExecutionError = ex.Message;
                string excError = "GetDeviceContextCommand::Execute ERROR: " + this.ExecutionError;
                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, excError, "GetDeviceContextCommand - Execute", ex.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
                logger_.Error(excError);
            }

            return commandExecuted;
        }

        public string ExecutionError { get; private set; }

        public string ResponseContext { get; private set; }

        private string _request = string.Empty;
    }
}

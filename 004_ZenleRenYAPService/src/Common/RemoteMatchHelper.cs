/*
 * Builds face-match request JSON for a remote matching service, posts it, and turns the reply into
 * a FaceMatchResult. The Populate methods parse a caller-supplied JSON context with
 * Newtonsoft.Json, overwrite its image and attested data, add device, OTP, affiliate and account
 * fields, and serialize it back to a string. The MatchFace, MatchFaceV2, MatchFaceV3 and
 * TryMatchFace calls each take such a string as requestContext. Each of them resolves its endpoint
 * through a URL helper that falls back to a fixed URI, times the post, and copies success or
 * failure details from the parsed reply. The match calls catch exceptions from posting and parsing
 * and finish with one rule: a non-match with no nonzero feedback code gets code 30, while a parsed
 * "no match" reply keeps code 31. The class holds no state besides its static logger.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ZenleRen.YAP.Service.ServiceCommands;
using ZenleRen.YAP.Service.ServiceCommands.SignPacket;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common.URIs;
using ZenleRen.YAP.Service.Common.SignPacket;
using Newtonsoft.Json;
using System.Diagnostics;
using System.Globalization;
using OOBDevice = ZenleRen.YAP.Service.RPC.OOBDevice;
using RiskAnalysisState = ZenleRen.YAP.Service.RPC.RiskAnalysisState;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// RemoteMatchHelper class
    /// </summary>
    public static class RemoteMatchHelper
    {
        /// <summary>
        /// Instance variable for ServiceLogger class
        /// </summary>
        static ServiceLogger _logger = new ServiceLogger();

        /// <summary>
        /// Serialize MatchFaceContext JSON.
        /// </summary>
        /// <param name="matchFaceContext">Requires match face context from RichClient API</param>
        internal static faceMatchData SerializePayload(string matchFaceContext)
        {
            // Parses the caller's JSON into the faceMatchData shape used by
            // PopulateMatchFaceRequest, PopulateMatchFaceV2Request and TryMatchFace. A parse
            // failure is logged as a warning and then the same exception object is thrown again,
            // so callers see the Newtonsoft error rather than a null result.
            try
            {
                return JsonConvert.DeserializeObject<faceMatchData>(matchFaceContext);
            }
            catch (Exception ex)
            {
                // Only the exception message goes into this warning, not the JSON text, so the log
                // line stays short even for a large context.
                _logger.Warn("Invalid Json for Face Match Context: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Serialize MatchFaceContext JSON.
        /// </summary>
        /// <param name="matchFaceContext">Requires match face context from RichClient API</param>
        internal static FaceMatchDataV2 SerializePayloadV2(string matchFaceContext)
        {
            // Same pattern as SerializePayload, but targets FaceMatchDataV2, the shape
            // PopulateMatchFaceV3Request edits. It shares the warning text with SerializePayload,
            // so the two can't be told apart in the log by message alone.
            try
            {
                return JsonConvert.DeserializeObject<FaceMatchDataV2>(matchFaceContext);
            }
            catch (Exception ex)
            {
                _logger.Warn("Invalid Json for Face Match Context: " + ex.Message);
                throw ex;
            }
        }

        /// <summary>
        /// Populate Match face requestcontext with attesteddata and imagedata.
        /// </summary>
        /// <param name="matchFaceContext">Requires match face context from RichClient API</param>
        /// <param name="imageData">Requires Image data required for request context</param>
        /// <param name="attestedData">Requires attestedData data required for request context</param>
        public static string PopulateMatchFaceRequest(string matchFaceContext, string imageData, string attestedData)
        {
            // Stays empty only until serialization succeeds; every failure inside the try ends in
            // a throw, so the caller never receives this empty value.
            string matchFaceRequest = string.Empty;
            //Log raw Data
            _logger.Info("JSON string MatchFaceContext: " + matchFaceContext);
            
            // Every step from parsing to serializing reports failure the same way: a warning and a
            // rethrow. The caller therefore gets either a complete request string or an exception,
            // never a half-built request.
            try
            {
                // The caller's context is the base of the request: fields it already carries
                // survive into the output unless one of the steps below overwrites them.
                faceMatchData contentRequest = SerializePayload(matchFaceContext);

                _logger.Info("JSON string MatchFaceContext request Serialized successfully to payload object");

                // userData may be missing from the context; a fresh object then lets the faceData
                // check and the later email read work without a null reference.
                var faceMatchUserData = contentRequest.userData ?? new faceMatchUserData();

                // Either way the image and attested data end up equal to the arguments. The branch
                // only decides whether an existing faceData from the UI, with any other fields it
                // holds, is kept or a new one is built.
                if (faceMatchUserData.faceData == null)
                {
                    faceMatchUserData.faceData = new faceData
                    {
                        imageData = imageData,
                        attestedData = attestedData
                    };
                }else
                {
                    //Accept face data context passed from UI
                    faceMatchUserData.faceData.imageData = imageData;
                    faceMatchUserData.faceData.attestedData = attestedData;
                }
               
                // Needed when userData was null and a new object was built above; otherwise it
                // reassigns the same reference and changes nothing.
                contentRequest.userData = faceMatchUserData;

                //Populate ContextData
                contentRequest.contextData = contentRequest.contextData ?? new contextData();
                // contextData and otpInfo are created on demand, so the assignments below also
                // work when the caller's context left them out.
                contentRequest.contextData.otpInfo = contentRequest.contextData.otpInfo ?? new otpInfo();
                // otp receives the OTP object's device ID and qn its challenge; both are read from
                // the one object returned by this single GetOtpData call. Any values the caller
                // sent for them are replaced.
                var otpData = AbstractSignPacket.GetOtpData();
                contentRequest.contextData.otpInfo.otp = otpData.GetDeviceID();
                contentRequest.contextData.otpInfo.qn = otpData.GetChallenge();
                //affiliated Id 
                contentRequest.contextData.affiliateId = SettingsHelper.GetAffId();

                //populate YSVC data
                contentRequest.ysvcData = contentRequest.ysvcData ?? new ysvcData();
                // Device ID and puid always overwrite whatever the caller sent in ysvcData. The
                // puid is derived from the email found in userData after the steps above, whatever
                // that email holds.
                contentRequest.ysvcData.deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud();
                contentRequest.ysvcData.puid = AbstractSignPacket.GetPuid(faceMatchUserData.email);


                // The serialized request holds the raw image data, so the log line below leaves
                // it out.
                matchFaceRequest = JsonConvert.SerializeObject(contentRequest);
                
            }
            catch (Exception ex)
            {
                // Failures raised in SerializePayload were already logged there, so a malformed
                // context leaves two warnings: one from the parser wrapper and this one.
                _logger.Warn("Invalid Json for Face Match Context: " + ex.Message);
                throw ex;
            }

            // Reached only when serialization succeeded, since the catch above always rethrows.
            _logger.Info("Payload object Deserialized successfully to JSON string MatchFaceContext");

            return matchFaceRequest;
        }


        /// <summary>
        /// Populate Match face requestcontext with attesteddata and imagedata.
        /// </summary>
        /// <param name="matchFaceContext">Requires match face context from RichClient API</param>
        /// <param name="imageData">Requires Image data required for request context</param>
        /// <param name="attestedData">Requires attestedData data required for request context</param>
        public static string PopulateMatchFaceV2Request(string matchFaceContext, string imageData, string attestedData, bool localMatch, bool templateLearned)
        {
            // Same contract as PopulateMatchFaceRequest: either a finished request string is
            // returned or the exception is rethrown.
            string matchFaceRequest = string.Empty;
            
            //Log raw Data
            _logger.Info("JSON string MatchFaceV2Context: " + matchFaceContext);

            // Runs the same steps as PopulateMatchFaceRequest and then adds the lm and tl flags,
            // the culture tag and a device description. It still parses with the older
            // faceMatchData shape, not FaceMatchDataV2.
            try
            {
                faceMatchData contentRequest = SerializePayload(matchFaceContext);

                _logger.Info("JSON string MatchFaceV2Context request Serialized successfully to payload object");

                // A missing userData is replaced with an empty object so faceData and the email
                // read below can't hit null.
                var faceMatchUserData = contentRequest.userData ?? new faceMatchUserData();

                // The image and attested data from the arguments always win; the branch only
                // decides whether other fields of an existing faceData are kept.
                if (faceMatchUserData.faceData == null)
                {
                    faceMatchUserData.faceData = new faceData
                    {
                        imageData = imageData,
                        attestedData = attestedData
                    };
                }
                else
                {
                    //Accept face data context passed from UI
                    faceMatchUserData.faceData.imageData = imageData;
                    faceMatchUserData.faceData.attestedData = attestedData;
                }

                contentRequest.userData = faceMatchUserData;

                //Populate ContextData
                contentRequest.contextData = contentRequest.contextData ?? new contextData();
                // contextData and otpInfo are created on demand before the OTP fields are written.
                contentRequest.contextData.otpInfo = contentRequest.contextData.otpInfo ?? new otpInfo();
                // otp and qn come from the same GetOtpData result, replacing any values in the
                // caller's context.
                var otpData = AbstractSignPacket.GetOtpData();
                contentRequest.contextData.otpInfo.otp = otpData.GetDeviceID();
                contentRequest.contextData.otpInfo.qn = otpData.GetChallenge();
                //affiliated Id 
                contentRequest.contextData.affiliateId = SettingsHelper.GetAffId();


                //populate YSVC data
                contentRequest.ysvcData = contentRequest.ysvcData ?? new ysvcData();
                // Device ID and puid replace the caller's ysvcData values; puid is derived from
                // userData's email.
                contentRequest.ysvcData.deviceId = AbstractSignPacket.GetDeviceIdFormatedForCloud();
                contentRequest.ysvcData.puid = AbstractSignPacket.GetPuid(faceMatchUserData.email);

                        //MatchV2 requires lm parameter in YSVC request
                        //lm = true indicates that local match was called
                        //lm = false indicates that local match wasn't called
                contentRequest.ysvcData.lm = localMatch;

                        //MatchV2 requires tl parameter in YSVC request
                        //tl = true implies that templates were updated/learned by client
                        //tl = false implies that templates were not updated/learned by client
                contentRequest.ysvcData.tl = templateLearned;

                // culture is the thread's current culture as an IETF tag, for example en-US for US
                // English, so it follows the service process's culture, not a value from the
                // caller.
                contentRequest.contextData.culture = CultureInfo.CurrentCulture.IetfLanguageTag;


                // deviceInfo is replaced outright, not merged, so any deviceInfo in the caller's
                // context is dropped and the request always reports a Windows PC.
                contentRequest.contextData.deviceInfo = new deviceInfo();
                contentRequest.contextData.deviceInfo.deviceType = DeviceType.PC;
                contentRequest.contextData.deviceInfo.devicePlatformID = DevicePlatformType.Windows;

                        matchFaceRequest = JsonConvert.SerializeObject(contentRequest);
            }
            catch (Exception ex)
            {
                // Like the V1 builder, a failure here follows a warning already written by
                // SerializePayload, so bad JSON is logged twice before the rethrow.
                _logger.Warn("Invalid Json for Face Match V2 Context: " + ex.Message);
                throw ex;
            }

            _logger.Debug("Payload object Deserialized successfully to JSON string MatchFaceV2Context: " + matchFaceRequest);

            // Returned only after successful serialization, since every failure above ends in a
            // throw.
            return matchFaceRequest;
        }

        /// <summary>
        /// Builds a V3 request on the FaceMatchDataV2 shape. It first asks for device context,
        /// copies oTransId into oAuthTransId, and places image data, attested data and the lm and
        /// tl flags inside userData.faceData, not in ysvcData as the V2 builder does. Unlike the
        /// older builders it adds no OTP, affiliate, culture or puid fields here.
        /// </summary>
        public static string PopulateMatchFaceV3Request(string matchFaceContext, string imageData, string attestedData, bool localMatch, bool templateLearned)
        {
            string matchFaceRequest = string.Empty;

            //Log raw Data
            _logger.Info("JSON string MatchFaceV3Context: " + matchFaceContext);

            try
            {
                // userData must be present in the context: it is read without a fallback, so a
                // context lacking it ends in an exception that is logged and rethrown below.
                // Device context is fetched before faceData is filled, so the userData sent for it
                // does not yet carry the new image and attested data.
                FaceMatchDataV2 contentRequest = SerializePayloadV2(matchFaceContext);

                // populate Device context
                contentRequest.deviceData = GetDeviceContext(contentRequest.userData);
                // oAuthTransId is overwritten with oTransId, replacing any value the caller put
                // there.
                contentRequest.userData.oAuthTransId = contentRequest.userData.oTransId;

                // An existing faceData keeps its other fields; only the image, attested data and
                // the two flags are replaced.
                FaceDataV2 faceMatchUserData = contentRequest.userData.faceData ?? new FaceDataV2();
                                
                faceMatchUserData.imageData = imageData;
                faceMatchUserData.attestedData = attestedData;
               
                // Needed when faceData was null and a new object was made above; otherwise it
                // reassigns the same reference.
                contentRequest.userData.faceData = faceMatchUserData;

                // lm records whether a local match was run and tl whether templates were learned,
                // as the V2 builder's comments describe, but here they sit on faceData.
                contentRequest.userData.faceData.lm = localMatch;
                contentRequest.userData.faceData.tl = templateLearned;

                _logger.Info("JSON string MatchFaceV3Context request Serialized successfully to payload object");
                
                // The output includes the deviceData fetched at the start, so its size and content
                // depend on what GetDeviceContext returned.
                matchFaceRequest = JsonConvert.SerializeObject(contentRequest);
            }
            catch (Exception ex)
            {
                _logger.Warn("Invalid Json for Face Match V2 Context: " + ex.Message);
                throw ex;
            }

            // Reached only on success, as the catch above always rethrows.
            _logger.Debug("Payload object Deserialized successfully to JSON string MatchFaceV2Context: " + matchFaceRequest);

            return matchFaceRequest;
        }
        
        /// <summary>
        /// Serializes userData as intent info, runs a GetDeviceContextCommand synchronously and
        /// returns the parsed reply. When runner.Sync returns true the command's ResponseContext is
        /// parsed; when it returns false the freshly made empty DeviceContextResponse is returned,
        /// so a failed command does not stop the V3 request from being built.
        /// </summary>
        private static DeviceContextResponse GetDeviceContext(UserDataV2 userData)
        {
            DeviceContextResponse serviceResponse = new DeviceContextResponse();
            string intentInfo = JsonConvert.SerializeObject(userData);
            GetDeviceContextCommand command = new GetDeviceContextCommand(intentInfo);
            
            Runner runner = new Runner();
            // A parse error in the reply is not caught here; it reaches
            // PopulateMatchFaceV3Request's catch, which logs it and rethrows.
            if (runner.Sync(command))
            {
                serviceResponse = JsonConvert.DeserializeObject<DeviceContextResponse>(command.ResponseContext);
            }
            return serviceResponse;
        }

        /// <summary>
        /// MatchFace method of RemoteMatchHelper class.
        /// </summary>
        /// <param name="requestContext">FaceMatch Request context</param>
        /// <returns>FaceMatchResult</returns>
        public static FaceMatchResult MatchFace(string requestContext)
        {
            // IsMatch is only set from a parsed reply, so every path that does not reach that
            // assignment ends in the code 30 fallback below.
            FaceMatchResult result = new FaceMatchResult();
            result.RemoteMatchFeedback = new RemoteMatchFeedback();
            // IsBlink is set true for every result this method returns, whatever the outcome of
            // the match.
            result.RemoteMatchFeedback.IsBlink = true;

            //Get FaceMatch URL from CSP
            string matchFaceUrl = GetMatchFaceURL();

            // The URL lookup sits before the try because GetMatchFaceURL catches its own lookup
            // errors and falls back to a fixed URI.
            try
            {
                // The stopwatch spans only the post, so the elapsed milliseconds sent with
                // telemetry measure the network call and not the JSON parsing.
                Stopwatch swOverall = Stopwatch.StartNew();
                // The third argument is empty here; TryMatchFace passes an ID token in that
                // position.
                McBioWebHelpers.HTTPResults matchFaceResults = McBioWebHelpers.YapCloudPost(matchFaceUrl, requestContext, string.Empty);
                swOverall.Stop();

                string responseString = matchFaceResults.getResponse();

                _logger.Debug("McBioWebHelpers.HTTPResults.getResponse() for match face: "+ responseString);

                // A non-OK status skips parsing entirely, leaving IsMatch unset and Feedback null,
                // so the result falls through to code 30 with no report sent.
                if (HttpStatusCode.OK == matchFaceResults.getStatusCode())
                {
                    _logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() == OK");
                    //deserialize
                    ZenleRen.YAP.Service.Common.SignPacket.Response serviceResponse = JsonConvert.DeserializeObject<ZenleRen.YAP.Service.Common.SignPacket.Response>(responseString);
                    
                    // A null parse, for example from a body holding only the JSON literal null,
                    // also leads to the code 30 fallback without a report.
                    if (serviceResponse != null)
                    {
                        ResponseResult responseResult = serviceResponse.ResponseResult;
                        if (responseResult != null)
                        {

                            //submit telemetry
                            Telemetry.SendRemoteMatch(requestContext, responseResult, swOverall.ElapsedMilliseconds);

                            // Telemetry is sent only once a ResponseResult exists, so failed posts
                            // and non-OK replies are not timed in telemetry.
                            result.RemoteMatchFeedback.IsMatch = responseResult.IsSuccess;

                            if (result.RemoteMatchFeedback.IsMatch)
                            {
                                _logger.Info("***Success Match from CSP***");
                                // TransactionId and the next-step URL are filled only on success;
                                // a failed match leaves TransactionId unset.
                                result.TransactionId = responseResult.TransactionId;
                                result.RemoteMatchFeedback.NextStepUrl = GetWebScopeURL();
                            }

                            else
                            {
                                // Code 31 marks a reply that parsed but said no match, and carries
                                // the service's own ErrorDescription. The fallback below leaves it
                                // alone because its code is nonzero.
                                CallbackFeedback feedback = new CallbackFeedback();
                                feedback.Source = ErrorSource.CSP;
                                feedback.Code = 31;
                                feedback.Description = responseResult.ErrorDescription;
                                result.RemoteMatchFeedback.Feedback = feedback;

                                //send this event to report
                                var reportLogHelper = new ReportLogHelper();
                                // The report goes both locally and remotely and includes the
                                // transaction ID from the reply, the request context and the whole
                                // parsed response.
                                reportLogHelper.LogData(responseResult.TransactionId, "CSP for MatchFace Failed", "MatchFace", "HTTP Status != 200", LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, requestContext, serviceResponse);
                            }
                        }
                }
                }
            }
            catch (Exception e)
            {
                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                // Exceptions from the post, getResponse or parsing land here. The report has no
                // transaction ID, and the method still returns a result rather than throwing.
                reportLogHelper.LogData(string.Empty, "Error while calling CSP for MatchFace: " + e.Message, "MatchFace", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, requestContext, null);
            }
            
            // Worked case: a 500 reply leaves Feedback null, so this adds code 30 with "Match Face
            // Failed"; a 200 reply with IsSuccess false already holds code 31 and is kept.
            if (!result.RemoteMatchFeedback.IsMatch)
            {
                // A Feedback whose code is 0 is treated the same as no Feedback at all.
                if (result.RemoteMatchFeedback.Feedback == null || result.RemoteMatchFeedback.Feedback.Code == 0)
                {
                    CallbackFeedback feedback = new CallbackFeedback();
                    feedback.Source = ErrorSource.CSP;
                    feedback.Code = 30;
                    feedback.Description = "Match Face Failed";
                    result.RemoteMatchFeedback.Feedback = feedback;
                }
            }
            
            // The result and its RemoteMatchFeedback are never null; on failure Feedback is always
            // filled.
            return result;
        }

        /// <summary>
        /// Same flow as MatchFace against the V2 endpoint, parsing the reply as MatchV2Response. On
        /// success it also copies tokens, the trust flag, risk-analysis next steps and out-of-band
        /// devices; on failure it keeps the service's error code and any failure next-step data.
        /// </summary>
        public static FaceMatchResult MatchFaceV2(string requestContext)
        {
            FaceMatchResult result = new FaceMatchResult();
            result.RemoteMatchFeedback = new RemoteMatchFeedback();
            result.RemoteMatchFeedback.IsBlink = true;
            // NextStepData and its device list exist before the post, so the loop below can add to
            // them and callers get an empty list, not null, when the reply lists no devices or the
            // call fails.
            result.RemoteMatchFeedback.NextStepData = new NextStepDataType();
            result.RemoteMatchFeedback.NextStepData.OobDevices = new List<OOBDevice>();

            //Get FaceMatchV2 URL from CSP
            string matchFaceUrl = GetMatchFaceV2URL();

            try
            {
                Stopwatch swOverall = Stopwatch.StartNew();
                // No ID token is sent; the V2 request carries its own identity fields built by the
                // populate step.
                McBioWebHelpers.HTTPResults matchFaceResults = McBioWebHelpers.YapCloudPost(matchFaceUrl, requestContext, string.Empty);
                swOverall.Stop();

                string responseString = matchFaceResults.getResponse();

                _logger.Debug("McBioWebHelpers.HTTPResults.getResponse() for match face: " + responseString);

                // Each negative outcome, a non-OK status, a null parse or a missing
                // ResponseResult, only writes an info log and then falls through to the code 30
                // fallback.
                if (HttpStatusCode.OK == matchFaceResults.getStatusCode())
                {
                    _logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() == OK");
                    //deserialize
                    MatchV2Response serviceResponse = JsonConvert.DeserializeObject<MatchV2Response>(responseString);

                    if (serviceResponse != null)
                    {
                        ResponseResult responseResult = serviceResponse.ResponseResult;

                        if (responseResult != null)
                        {
                            //submit telemetry
                            Telemetry.SendRemoteMatch(requestContext, responseResult, swOverall.ElapsedMilliseconds);

                            // From here on, IsSuccess from the reply decides which branch fills
                            // the feedback.
                            result.RemoteMatchFeedback.IsMatch = responseResult.IsSuccess;

                            if (result.RemoteMatchFeedback.IsMatch)
                            {
                                _logger.Info("***Success MatchV2 from CSP***");
                                result.TransactionId = responseResult.TransactionId;
                                result.RemoteMatchFeedback.NextStepUrl = GetWebScopeURL();

                                //MatchV2
                                result.RemoteMatchFeedback.CloudKey = serviceResponse.cloudKey;
                                result.RemoteMatchFeedback.IdToken = serviceResponse.idToken;
                                result.RemoteMatchFeedback.IsTrustedDevice = serviceResponse.isTrustedDevice;
                                // The reply's step values are cast straight to the RPC
                                // RiskAnalysisState enum, so both sides must use the same
                                // underlying numbers; a C# enum cast does not check range, and an
                                // unknown number passes through as an unnamed value.
                                result.RemoteMatchFeedback.NextStep = (RiskAnalysisState)serviceResponse.riskAnalysisInfo.NextStep;
                                result.RemoteMatchFeedback.AltNextStep = (RiskAnalysisState)serviceResponse.riskAnalysisInfo.AltNextStep;
                                if (serviceResponse.riskAnalysisInfo.NextStepData != null)
                                {
                                    if (serviceResponse.riskAnalysisInfo.NextStepData.OOBDevices != null)
                                    {
                                        // Each reply device becomes a new RPC OOBDevice with its
                                        // ID, name and preference flag copied, in the order the
                                        // reply lists them.
                                        foreach (var oobDevice in serviceResponse.riskAnalysisInfo.NextStepData.OOBDevices)
                                        {
                                            var tempOobDevice = new OOBDevice();
                                            tempOobDevice.DeviceId = oobDevice.DeviceId;
                                            tempOobDevice.DeviceName = oobDevice.DeviceName;
                                            tempOobDevice.OobPreferred = oobDevice.OOBPreferred;
                                            result.RemoteMatchFeedback.NextStepData.OobDevices.Add(tempOobDevice);
                                        }
                                    }

                                    // VerificationEmail is copied whenever NextStepData exists,
                                    // even when its device list is null.
                                    result.RemoteMatchFeedback.NextStepData.VerificationEmail = serviceResponse.riskAnalysisInfo.NextStepData.VerificationEmail;
                                }

                                result.RemoteMatchFeedback.IdToken = serviceResponse.idToken;
                                result.RemoteMatchFeedback.CloudKey = serviceResponse.cloudKey;
                                result.RemoteMatchFeedback.IsTrustedDevice = serviceResponse.isTrustedDevice;
                                // State, redirect URI and auth code are copied only on success; a
                                // failed match leaves them unset.
                                result.RemoteMatchFeedback.State = serviceResponse.state;
                                result.RemoteMatchFeedback.RedirectUri = serviceResponse.RedirectUrl;
                                result.RemoteMatchFeedback.AuthCode = serviceResponse.authCode;
                            }

                            else
                            {
                                // Code 31 with the service description, as in MatchFace; the
                                // numeric ErrorCode from the reply is kept separately in
                                // CloudCode.
                                CallbackFeedback feedback = new CallbackFeedback();
                                feedback.Source = ErrorSource.CSP;
                                feedback.Code = 31;
                                feedback.Description = responseResult.ErrorDescription;
                                result.RemoteMatchFeedback.Feedback = feedback;

                                //MatchV2
                                result.RemoteMatchFeedback.CloudCode = responseResult.ErrorCode;
                                // Risk-analysis data is optional on failure, hence the null check.
                                // Only NextStep is copied, not AltNextStep, and the raw
                                // NextStepData is stored in the internal FailureNextStepData
                                // instead of the converted device list.
                                if(serviceResponse.riskAnalysisInfo != null)
                                {
                                    result.RemoteMatchFeedback.NextStep = (RiskAnalysisState)serviceResponse.riskAnalysisInfo.NextStep;
                                    result.FailureNextStepData = serviceResponse.riskAnalysisInfo.NextStepData;
                                }

                                //send this event to report
                                var reportLogHelper = new ReportLogHelper();
                                // Failures are reported twice: through LogData with the error code
                                // and description, and through LogDataSentry with an exception
                                // object from GetSentryObject that holds the same description
                                // under its "trace" key.
                                reportLogHelper.LogData(responseResult.TransactionId, "CSP for MatchFaceV2 Failed with :" + responseResult.ErrorCode.ToString(), "MatchFaceV2", "HTTP Status != 200 : " + responseResult.ErrorDescription, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);

                                //send to sentry
                                Exception sentryObject = GetSentryObject("HTTP Status != 200 : " + responseResult.ErrorDescription);
                                reportLogHelper.LogDataSentry("CSP for MatchFaceV2 Failed with :" + responseResult.ErrorCode.ToString(), "MatchFaceV2", sentryObject);
                            }
                        }
                        else
                        {
                            _logger.Info("RemoteMatchHelper FaceMatchv2Response Response Result null");
                        }
                    }
                    else
                    {
                        _logger.Info("RemoteMatchHelper FaceMatchv2Response null");
                    }
                }
                else
                {
                    _logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() NOT OK");
                }
            }
            catch (Exception e)
            {
                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                // Here e.ToString() is used instead of e.Message, so the stack trace appears both
                // in the message and in the separate trace argument.
                reportLogHelper.LogData(string.Empty, "Error while calling CSP for MatchFace: " + e.ToString(), "MatchFace", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, requestContext, null);
            }

            // Same fallback as MatchFace: any non-match without a nonzero feedback code gets code
            // 30.
            if (!result.RemoteMatchFeedback.IsMatch)
            {
                if (result.RemoteMatchFeedback.Feedback == null || result.RemoteMatchFeedback.Feedback.Code == 0)
                {
                    CallbackFeedback feedback = new CallbackFeedback();
                    feedback.Source = ErrorSource.CSP;
                    feedback.Code = 30;
                    feedback.Description = "Match Face Failed";
                    result.RemoteMatchFeedback.Feedback = feedback;
                }
            }

            // The OOB device list is present even on failure, empty unless the success branch
            // filled it.
            return result;
        }

        /// <summary>
        /// Same flow as MatchFaceV2 against the V3 endpoint, also parsing MatchV2Response, and it
        /// adds TemplateCount from the reply on both success and failure.
        /// </summary>
        public static FaceMatchResult MatchFaceV3(string requestContext)
        {
            FaceMatchResult result = new FaceMatchResult();
            result.RemoteMatchFeedback = new RemoteMatchFeedback();
            result.RemoteMatchFeedback.IsBlink = true;
            result.RemoteMatchFeedback.NextStepData = new NextStepDataType();
            // Created up front for the same reason as in MatchFaceV2: callers get an empty device
            // list rather than null.
            result.RemoteMatchFeedback.NextStepData.OobDevices = new List<OOBDevice>();

            //Get FaceMatchV3 URL from CSP
            string matchFaceUrl = GetMatchFaceV3URL();

            try
            {
                // Only the post is timed; the elapsed milliseconds go to telemetry once a
                // ResponseResult is found.
                Stopwatch swOverall = Stopwatch.StartNew();
                McBioWebHelpers.HTTPResults matchFaceResults = McBioWebHelpers.YapCloudPost(matchFaceUrl, requestContext, string.Empty);
                swOverall.Stop();

                string responseString = matchFaceResults.getResponse();

                _logger.Debug("McBioWebHelpers.HTTPResults.getResponse() for match face: " + responseString);

                    _logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() == OK");
                    //deserialize
                    MatchV2Response serviceResponse = JsonConvert.DeserializeObject<MatchV2Response>(responseString);

                    if (serviceResponse != null)
                    {
                        ResponseResult responseResult = serviceResponse.ResponseResult;

                        if (responseResult != null)
                        {
                            //submit telemetry
                            Telemetry.SendRemoteMatch(requestContext, responseResult, swOverall.ElapsedMilliseconds);

                            // From here the success and failure branches mirror MatchFaceV2.
                            result.RemoteMatchFeedback.IsMatch = responseResult.IsSuccess;

                            if (result.RemoteMatchFeedback.IsMatch)
                            {
                                _logger.Info("***Success MatchV2 from CSP***");
                                result.TransactionId = responseResult.TransactionId;
                                result.RemoteMatchFeedback.NextStepUrl = GetWebScopeURL();

                                //MatchV2
                                result.RemoteMatchFeedback.CloudKey = serviceResponse.cloudKey;
                                result.RemoteMatchFeedback.IdToken = serviceResponse.idToken;
                                result.RemoteMatchFeedback.IsTrustedDevice = serviceResponse.isTrustedDevice;
                                result.RemoteMatchFeedback.NextStep = (RiskAnalysisState)serviceResponse.riskAnalysisInfo.NextStep;
                                result.RemoteMatchFeedback.AltNextStep = (RiskAnalysisState)serviceResponse.riskAnalysisInfo.AltNextStep;
                                if (serviceResponse.riskAnalysisInfo.NextStepData != null)
                                {
                                    if (serviceResponse.riskAnalysisInfo.NextStepData.OOBDevices != null)
                                    {
                                        // Devices are copied one by one into the RPC OOBDevice
                                        // type in reply order.
                                        foreach (var oobDevice in serviceResponse.riskAnalysisInfo.NextStepData.OOBDevices)
                                        {
                                            var tempOobDevice = new OOBDevice();
                                            tempOobDevice.DeviceId = oobDevice.DeviceId;
                                            tempOobDevice.DeviceName = oobDevice.DeviceName;
                                            tempOobDevice.OobPreferred = oobDevice.OOBPreferred;
                                            result.RemoteMatchFeedback.NextStepData.OobDevices.Add(tempOobDevice);
                                        }
                                    }
                                    result.RemoteMatchFeedback.NextStepData.VerificationEmail = serviceResponse.riskAnalysisInfo.NextStepData.VerificationEmail;
                                }

                                result.RemoteMatchFeedback.IdToken = serviceResponse.idToken;
                                result.RemoteMatchFeedback.CloudKey = serviceResponse.cloudKey;
                                result.RemoteMatchFeedback.IsTrustedDevice = serviceResponse.isTrustedDevice;
                                result.RemoteMatchFeedback.State = serviceResponse.state;
                                result.RemoteMatchFeedback.RedirectUri = serviceResponse.RedirectUrl;
                                result.RemoteMatchFeedback.AuthCode = serviceResponse.authCode;
                                // TemplateCount is the only success field MatchFaceV2 does not
                                // copy.
                                result.RemoteMatchFeedback.TemplateCount = serviceResponse.templateCount;
                            }

                            else
                            {
                                CallbackFeedback feedback = new CallbackFeedback();
                                feedback.Source = ErrorSource.CSP;
                                feedback.Code = 31;
                                feedback.Description = responseResult.ErrorDescription;
                                result.RemoteMatchFeedback.Feedback = feedback;

                                //MatchV2
                                result.RemoteMatchFeedback.CloudCode = responseResult.ErrorCode;
                                // TemplateCount is copied on failure too, unlike the other fields
                                // taken from the reply only on success.
                                result.RemoteMatchFeedback.TemplateCount = serviceResponse.templateCount;
                                if (serviceResponse.riskAnalysisInfo != null)
                                {
                                    result.RemoteMatchFeedback.NextStep = (RiskAnalysisState)serviceResponse.riskAnalysisInfo.NextStep;
                                    result.FailureNextStepData = serviceResponse.riskAnalysisInfo.NextStepData;
                                }

                                //send this event to report
                                var reportLogHelper = new ReportLogHelper();
                                // Reported with the same MatchFaceV2 labels as the V2 call, so
                                // both calls appear under one name in the reports.
                                reportLogHelper.LogData(responseResult.TransactionId, "CSP for MatchFaceV2 Failed with :" + responseResult.ErrorCode.ToString(), "MatchFaceV2", "HTTP Status != 200 : " + responseResult.ErrorDescription, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL);

                                //send to sentry
                                Exception sentryObject = GetSentryObject("HTTP Status != 200 : " + responseResult.ErrorDescription);
                                reportLogHelper.LogDataSentry("CSP for MatchFaceV2 Failed with :" + responseResult.ErrorCode.ToString(), "MatchFaceV2", sentryObject);
                            }
                        }
                        else
                        {
                            _logger.Info("RemoteMatchHelper FaceMatchv2Response Response Result null");
                        }
                    }
                    else
                    {
                        _logger.Info("RemoteMatchHelper FaceMatchv2Response null");
                    }
            }
            catch (Exception e)
            {
                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, "Error while calling CSP for MatchFace: " + e.ToString(), "MatchFace", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, requestContext, null);
            }

            // Same code 30 fallback as the other match calls.
            if (!result.RemoteMatchFeedback.IsMatch)
            {
                if (result.RemoteMatchFeedback.Feedback == null || result.RemoteMatchFeedback.Feedback.Code == 0)
                {
                    CallbackFeedback feedback = new CallbackFeedback();
                    feedback.Source = ErrorSource.CSP;
                    feedback.Code = 30;
                    feedback.Description = "Match Face Failed";
                    result.RemoteMatchFeedback.Feedback = feedback;
                }
            }

            return result;
        }

        /// <summary>
        /// TryMatchFace method of RemoteMatchHelper class.
        /// </summary>
        /// <param name="requestContext">FaceMatch Request context</param>
        /// <returns>FaceMatchResult</returns>
        public static FaceMatchResult TryMatchFace(string requestContext, string idToken)
        {
            
            // IsBlink is not set here, unlike the three match calls, and no NextStepData list is
            // prepared.
            var result = new FaceMatchResult();
            result.RemoteMatchFeedback = new RemoteMatchFeedback();

            //Get TryMatchFace URL from CSP
            string tryMatchFaceUrl = GetTryMatchFaceURL();

            try
            {
                Stopwatch swOverall = Stopwatch.StartNew();
                // The request is parsed as faceMatchData before anything is posted, so a malformed
                // context throws here and lands in the catch without a network call.
                var serviceRequest = SerializePayload(requestContext);

                // idToken is passed in the position the match calls leave empty.
                McBioWebHelpers.HTTPResults tryMatchFaceResults = McBioWebHelpers.YapCloudPost(tryMatchFaceUrl, requestContext, idToken);
                swOverall.Stop();

                string responseString = tryMatchFaceResults.getResponse();

                _logger.Debug("McBioWebHelpers.HTTPResults.getResponse() for trymatch face: " + responseString);

                if (HttpStatusCode.OK == tryMatchFaceResults.getStatusCode())
                {
                    _logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() == OK");

                    var serviceResponse = JsonConvert.DeserializeObject<MatchV2Response>(responseString);

                    if (serviceResponse != null)
                    {
                        var responseResult = serviceResponse.ResponseResult;

                        if (responseResult != null)
                        {
                            //submit telemetry
                            Telemetry.SendTryMatch(requestContext, responseResult, swOverall.ElapsedMilliseconds);

                            // TryMatch uses SendTryMatch for telemetry and the same IsSuccess rule
                            // for IsMatch.
                            result.RemoteMatchFeedback.IsMatch = responseResult.IsSuccess;

                            if (result.RemoteMatchFeedback.IsMatch)
                            {
                                _logger.Info("***Success TryMatch from CSP***");
                                // On success only TransactionId is set; no URLs, tokens or next
                                // steps are taken from the reply.
                                result.TransactionId = responseResult.TransactionId;                            
                            }

                            else
                            {
                                // Failure keeps code 31 with the service description, like the
                                // other calls.
                                CallbackFeedback feedback = new CallbackFeedback();
                                feedback.Source = ErrorSource.CSP;
                                feedback.Code = 31;
                                feedback.Description = responseResult.ErrorDescription;
                                result.RemoteMatchFeedback.Feedback = feedback;

                                //send this event to report
                                var reportLogHelper = new ReportLogHelper();
                                // Unlike the V2 and V3 failure reports, this one includes the
                                // request context and parsed response and is not also sent through
                                // LogDataSentry.
                                reportLogHelper.LogData(responseResult.TransactionId, "CSP for TryMatchFace Failed with :" + responseResult.ErrorCode.ToString(), "TryMatchFace", "HTTP Status != 200 : " + responseResult.ErrorDescription, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_MIXPANEL, requestContext, serviceResponse);
                            }
                        }
                        else
                        {
                            _logger.Info("RemoteMatchHelper TryMatchFaceResponse Response Result null");
                        }
                    }
                    else
                    {
                        _logger.Info("RemoteMatchHelper TryMatchFaceResponse null");
                    }
                }
                else
                {
                    _logger.Info("McBioWebHelpers.HTTPResults.getStatusCode() NOT OK");
                }
            }
            catch (Exception e)
            {
                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                // Any exception is reported with the full e.ToString() and the request context,
                // and no exception leaves the method.
                reportLogHelper.LogData(string.Empty, "Error while calling CSP for TryMatchFace: " + e.ToString(), "TryMatchFace", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, requestContext, null);
            }

            // Fallback text differs from the match calls: "TryMatch Face Failed" with code 30.
            if (!result.RemoteMatchFeedback.IsMatch)
            {
                if (result.RemoteMatchFeedback.Feedback == null || result.RemoteMatchFeedback.Feedback.Code == 0)
                {
                    CallbackFeedback feedback = new CallbackFeedback();
                    feedback.Source = ErrorSource.CSP;
                    feedback.Code = 30;
                    feedback.Description = "TryMatch Face Failed";
                    result.RemoteMatchFeedback.Feedback = feedback;
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an exception that is not thrown here, only returned for LogDataSentry. The
        /// collection initializer adds the given text to Exception.Data under the key "trace".
        /// </summary>
        private static Exception GetSentryObject(string trace)
        {
            // Create payload with Tags
            return new Exception
            {
                Data =
                {
                    {"trace", trace}
                }
            };
        }

        /// <summary>
        /// GetMatchFaceURL method of RemoteMatchHelper class.
        /// </summary>
        /// <returns>URL String</returns>
        private static string GetMatchFaceURL()
        {
            // Two fallback paths: a null or empty URL from the lookup falls back quietly after no
            // log, while an exception is reported locally, logged as an error, and then falls
            // back.
            string matchFaceUrl = string.Empty;
            try
            {
                //Get FaceMatch URL from CSP
                matchFaceUrl = McBioDeviceIDHelpers.GetFaceMatchUrl();

                if (!string.IsNullOrEmpty(matchFaceUrl))
                {
                    _logger.Debug("FaceMatch URL from CSP: " + matchFaceUrl);
                }
                else
                {
                    // The fixed URI is keyed by TK_MATCH_FACE, so each endpoint helper has its own
                    // fallback key.
                    matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE);
                }
            }
            catch (Exception ex)
            {
                var msg = "Unable to retrieve Face Match URL from CSPServicediscovery: " + ex.Message;
                
                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetMatchFaceURL", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE);
                _logger.Error(msg);
            }
            return matchFaceUrl;
        }

        /// <summary>
        /// Same lookup-then-fallback pattern as GetMatchFaceURL, using the V2 lookup and the
        /// TK_MATCH_FACE_V2 fallback key.
        /// </summary>
        private static string GetMatchFaceV2URL()
        {
            string matchFaceUrl = string.Empty;
            try
            {
                //Get FaceMatchV2 URL from CSP
                matchFaceUrl = McBioDeviceIDHelpers.GetFaceMatchV2Url();

                if (!string.IsNullOrEmpty(matchFaceUrl))
                {
                    _logger.Debug("FaceMatchV2 URL from CSP: " + matchFaceUrl);
                }
                else
                {
                    matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE_V2);
                }
            }
            catch (Exception ex)
            {
                var msg = "Unable to retrieve FaceMatchV2 URL from CSPServicediscovery: " + ex.Message;

                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetMatchFaceV2URL", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);

                matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE_V2);
                _logger.Error(msg);
            }
            return matchFaceUrl;
        }

        /// <summary>
        /// Same pattern for the V3 endpoint, with the TK_MATCH_FACE_V3 fallback key.
        /// </summary>
        private static string GetMatchFaceV3URL()
        {
            string matchFaceUrl = string.Empty;
            try
            {
                //Get FaceMatchV3 URL from CSP
                matchFaceUrl = McBioDeviceIDHelpers.GetFaceMatchV3Url();

                if (!string.IsNullOrEmpty(matchFaceUrl))
                {
                    _logger.Debug("FaceMatchV3 URL from CSP: " + matchFaceUrl);
                }
                else
                {
                    matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE_V3);
                }
            }
            catch (Exception ex)
            {
                var msg = "Unable to retrieve FaceMatchV3 URL from CSPServicediscovery: " + ex.Message;

                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetMatchFaceV2URL", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);

                matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_MATCH_FACE_V3);
                _logger.Error(msg);
            }
            return matchFaceUrl;
        }

        /// <summary>
        /// Same pattern for the try-match endpoint, with the TK_TRY_MATCH_FACE fallback key.
        /// </summary>
        private static string GetTryMatchFaceURL()
        {
            string matchFaceUrl = string.Empty;
            try
            {
                //Get TryMatchFace URL from CSP
                matchFaceUrl = McBioDeviceIDHelpers.GetTryFaceMatchUrl();

                if (!string.IsNullOrEmpty(matchFaceUrl))
                {
                    _logger.Debug("TryMatchFace URL from CSP: " + matchFaceUrl);
                }
                else
                {
                    matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_TRY_MATCH_FACE);
                }
            }
            catch (Exception ex)
            {
                var msg = "Unable to retrieve TryMatchFace URL from CSPServicediscovery: " + ex.Message;

                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetTryMatchFaceURL", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);

                matchFaceUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.TK_TRY_MATCH_FACE);
                _logger.Error(msg);
            }
            return matchFaceUrl;
        }

        /// <summary>
        /// GetWebScopeURL method of RemoteMatchHelper class.
        /// </summary>
        /// <returns>URL String</returns>
        private static string GetWebScopeURL()
        {
            // Called only after a successful MatchFace, MatchFaceV2 or MatchFaceV3; its result
            // becomes NextStepUrl. It uses the same empty-or-exception fallback as the endpoint
            // helpers, with the YAP_SCOPE_DEPRECATED key.
            string webScopeUrl = string.Empty;
            try
            {
                //Get WebScope URL from CSP
                webScopeUrl = McBioDeviceIDHelpers.GetWebScopeUrl();

                if (!string.IsNullOrEmpty(webScopeUrl))
                {
                    _logger.Debug("WebScope URL from CSP: " + webScopeUrl);
                }
                else
                {
                    webScopeUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_SCOPE_DEPRECATED);
                }
            }
            catch (Exception ex)
            {
                var msg = "Unable to retrieve Web Scope URL from CSPServicediscovery (Using Default URL): " + ex.Message;
                
                //send to SEP to report
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetWebScopeURL", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL);
                webScopeUrl = IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_SCOPE_DEPRECATED);
                _logger.Error(msg);
            }

            return webScopeUrl;
        }


        /// <summary>
        /// FaceMatchResult class.
        /// </summary>

        public class FaceMatchResult
        {
            /// <summary>
            /// Every match call sets this before returning, so it is not null on any returned
            /// result.
            /// </summary>
            public RemoteMatchFeedback RemoteMatchFeedback { get; set; }
            /// <summary>
            /// Set only when the service reports success.
            /// </summary>
            public string TransactionId { get; set; }

            /// <summary>
            /// Internal, so only code in this assembly reads it; MatchFaceV2 and MatchFaceV3 fill
            /// it from riskAnalysisInfo.NextStepData when a match fails.
            /// </summary>
            internal NextStepData FailureNextStepData { get; set; }
        }

       
    }//End RemoteMatchHelper Class
}//End ZenleRen.YAP.Service.Common Namespace

/*
 * Base for cloud operations that post one JSON request and keep the reply. ExecuteRequest runs the
 * fixed order CreateRequest, ResolveUrl, PerformRequest, ParseResponse. Subclasses supply those
 * abstract steps plus WasSuccessful and GetResponse, which are meant to be asked only after
 * ExecuteRequest.
 */
using System;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Common.RemoteOperations
{
    internal abstract class RemoteOperation<T>
    {
        /// <summary>
        /// Sent with every post; empty when the parameterless constructor is used.
        /// </summary>
        private readonly string _idToken;

        protected readonly ServiceLogger Logger = new ServiceLogger();

        protected RemoteOperation(string idToken)
        {
            _idToken = idToken;
        }

        protected RemoteOperation()
        {
            _idToken = string.Empty;
        }

        public bool ExecuteRequest()
        {
            Logger.Debug(GetType().Name + " Execute request");
            // Exceptions from CreateRequest are not caught here and reach the caller.
            var request = CreateRequest();
            var url = ResolveUrl();
            McBioWebHelpers.HTTPResults result;
            var success = PerformRequest(url, request, out result);
            // False only when the post threw; ParseResponse then never runs, so the subclass's
            // stored reply stays as it was.
            if (!success)
            {
                return false;
            }

            ParseResponse(result.getResponse());
            return true;
        }

        /// <summary>
        /// Resolves which url to use, by attempting to retrieve from CSP service discovery.
        /// If this is unsuccessful, use the fallback URL hardcoded in the client.
        /// </summary>
        /// <returns>The URL to use</returns>
        private string ResolveUrl()
        {
            // Taken first so it is both the default and available to the error message if
            // discovery throws.
            string url = GetFallbackUrl();
            try
            {
                string cspUrl = GetEndpointUrl();

                if (string.IsNullOrWhiteSpace(cspUrl))
                {
                    Logger.Error(GetType().Name + " Invalid URL. Using fallback");
                }
                else
                {

                    Logger.Debug(GetType().Name + " ResolveURL URL from CSP: " + cspUrl);
                    url = cspUrl;
                }
            }
            catch (Exception e)
            {
                var message = GetType().Name + " Unable to retrieve URL from CSPServicediscovery: " + e.Message + ". Using Fallback URL: " + url;
                var reportLogHelper = new ReportLogHelper();
                // Discovery failures are reported locally and remotely before the fallback is
                // used.
                reportLogHelper.LogData(string.Empty, message, "ResolveUrl", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                Logger.Error(message);
            }

            return url;
        }

        private bool PerformRequest(string url, string requestStr, out McBioWebHelpers.HTTPResults httpResult)
        {
            Logger.Debug(GetType().Name + " Perform request");
            var ret = false;
            httpResult = null;
            try
            {
                httpResult = McBioWebHelpers.YapCloudPost(url, requestStr, _idToken);
                ret = true;
            }
            catch (Exception e)
            {
                var message = GetType().Name + " Error while calling cloud: " + e.Message;
                var reportLogHelper = new ReportLogHelper();
                // The remote report also carries the request body.
                reportLogHelper.LogData(string.Empty, message, "PerformRequest", e.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, requestStr, null);
                Logger.Error(message);
            }

            return ret;
        }

        protected bool IsResponseSuccessful(string response)
        {
            // Lowercasing lets the key match "isSuccess" in any case, and the value must then read
            // "true" or "false".
            response = response.ToLower();

            bool isSuccessful;
            try
            {
                // Skips the key plus two characters, the closing quote and the colon, then reads
                // up to the next "e", which ends both true and false. For {"isSuccess":true} the
                // key starts at 2, so the value starts at 13, the next "e" is at 16, and "true"
                // parses to true.
                int startIndex = response.IndexOf("issuccess") + "issuccess".Length + 2;
                int length = (response.IndexOf("e", startIndex) + 1) - startIndex;
                isSuccessful = Convert.ToBoolean(response.Substring(startIndex, length));
                Logger.Info("IsResponseSuccessful: " + isSuccessful);
            }
            catch (Exception e)
            {
                // A missing key, an unexpected layout or unparsable text ends here and counts as
                // failure.
                Logger.Error("IsResponseSuccessful ERROR. Exception: " + e.Message + ". Returning false.");
                isSuccessful = false;
            }

            return isSuccessful;
        }

        protected abstract string CreateRequest();

        protected abstract string GetEndpointUrl();

        protected abstract string GetFallbackUrl();

        protected abstract void ParseResponse(string responseJson);

        public abstract bool WasSuccessful();

        public abstract T GetResponse();
    }
}

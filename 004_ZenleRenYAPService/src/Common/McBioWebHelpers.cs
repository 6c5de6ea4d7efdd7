using ZenleRen.YAP.Service.BaseObjects;
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Static helpers for JSON posts to the identity cloud. The post methods fold network faults
    /// and HTTP error replies into an HTTPResults instead of throwing, and only their argument
    /// checks throw.
    /// </summary>
    internal static class McBioWebHelpers
    {
        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Result holder. The defaults are an empty status, an empty body and BadRequest, so a
        /// result that no branch filled in reads as a failed request.
        /// </summary>
        public class HTTPResults
        {
            private string _status = string.Empty;
            private string _response = string.Empty;
            private HttpStatusCode _status_code = HttpStatusCode.BadRequest;

            public string getStatus()
            {
                return _status;
            }
            public string getResponse()
            {
                return _response;
            }
            public HttpStatusCode getStatusCode()
            {
                return _status_code;
            }

            public void setStatus(string status)
            {
                _status = status;
            }

            public void setResponse(string response)
            {
                _response = response;
            }

            public void setStatusCode(HttpStatusCode code)
            {
                _status_code = code;
            }
        }

        /// <summary>
        /// Single attempt through the default proxy. The caller always gets an HTTPResults back,
        /// whatever WebException the call raises.
        /// </summary>
        internal static HTTPResults YapCloudPost(string url,string payload, string idToken = "")
        {
            Assert.ThrowExceptionIfEmptyString(url, "url", "McBioWebHelpers:YapCloudPost url cannot be empty");
            Assert.ThrowExceptionIfEmptyString(url, "payload", "McBioWebHelpers:YapCloudPost payload cannot be empty");

            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                throw new Exception("McBioWebHelpers:YapCloudPost passed url is not valid");
            }

            logger.Debug("McBioWebHelpers::YapCloudPost() Url: " + url + " . Payload: " + payload);

            var response = new HTTPResults();

            try
            {
                string responseStream = string.Empty;

                //Setup the request
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";

                string postData = payload;
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                request.ContentType = "application/json";

                var applicationBlocker = ZenleRen.YAP.Service.BaseObjects.McBioCSPService.GetInstance();

                if (!string.IsNullOrWhiteSpace(idToken))
                {
                    request.Headers.Add("x-idToken", idToken);
                }

                request.Headers.Add("X-TK-Client-Version", Telemetry.GetAppVersionValue());
                request.Headers.Add("X-TK-IDAPI-Version", "TK-IDAPI-1.1");

                // ContentLength must be set before GetRequestStream and must equal the UTF-8 byte
                // count, not the character count: "hé" is 2 characters but 3 bytes.
                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                if (dataStream != null)
                {
                    // Get the request stream.
                    dataStream.Write(byteArray, 0, byteArray.Length);
                    // The whole body of ContentLength bytes has to be written and the stream
                    // closed before GetResponse is called.
                    dataStream.Close();

                    // Get the response.
                    WebResponse webResponse = request.GetResponse();
                    response.setStatus(((HttpWebResponse)webResponse).StatusDescription);
                    response.setStatusCode(((HttpWebResponse)webResponse).StatusCode);

                    // GetResponse already throws for error codes, so this only sees other codes
                    // such as 201 or 204. The thrown exception has no Response and status Success,
                    // so the catch reports it as an unknown problem with BadRequest.
                    if (response.getStatusCode() != HttpStatusCode.OK)
                    {
                        string error = "McBioWebHelpers::YapCloudPost() HttpStatusCode different than 200 - URL " + url + "- Status Code: " + response.getStatusCode().ToString();
                        logger.Error(error);
                        throw new WebException(error, WebExceptionStatus.Success);
                    }
                    dataStream = webResponse.GetResponseStream();

                    // Open the stream using a StreamReader for easy access.
                    StreamReader reader = new StreamReader(dataStream);
                    responseStream = reader.ReadToEnd();

                    // Cleanup the streams and the response.
                    reader.Close();
                    dataStream.Close();
                    webResponse.Close();

                    response.setResponse(responseStream);

                    logger.Debug("McBioWebHelpers::YapCloudPost() Status: " + response.getStatus() + " . Response: " + responseStream);
                }
            }
            catch (WebException ex)
            {
                // Error replies such as 4xx or 5xx carry a Response, and its body is copied so the
                // caller sees the server's error text.
                if (ex.Response != null)
                {
                    try
                    {
                        using (WebResponse errorResponse = ex.Response)
                        {
                            response.setStatus(((HttpWebResponse)errorResponse).StatusDescription);
                            response.setStatusCode(((HttpWebResponse)errorResponse).StatusCode);

                            Stream data = errorResponse.GetResponseStream();
                            if (data != null)
                            {
                                data = errorResponse.GetResponseStream();
                                StreamReader reader = new StreamReader(data);
                                var body = reader.ReadToEnd();
                                reader.Close();
                                data.Close();
                                errorResponse.Close();

                                response.setResponse(body);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        string message = "Exception occured while reading WebException reponse after a problem connecting to URL " + url + ". Message : " + ex.Message ?? "[null]";
                        message += ". Exception status : " + ex.Status.ToString();

                        response.setStatus(message);
                        response.setStatusCode(HttpStatusCode.BadGateway);
                    }
                }

                // This runs after the block above for every WebException, so the status text and
                // code are always replaced: ConnectFailure gives BadGateway and anything else
                // gives BadRequest. Only the body read above survives.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    string message = "There was a problem connecting to URL " + url + ". Message : " + ex.Message ?? "[null]";
                    message += ". Exception status : " + ex.Status.ToString();
                    response.setStatus(message);
                    response.setStatusCode(HttpStatusCode.BadGateway);
                }
                else
                {
                    string message = "There was an unknown problem connecting to URL " + url + ". Message : " + ex.Message ?? "[null]";
                    message += ". Exception status : " + ex.Status.ToString();
                    response.setStatus(message);
                    response.setStatusCode(HttpStatusCode.BadRequest);
                }
            }
            return response;
        }

        /// <summary>
        /// Proxy choice for one attempt. Default leaves the request's proxy as WebRequest set it,
        /// and NoProxy connects directly. The retry method uses only Default and NoProxy.
        /// </summary>
        enum ProxyOptions
        {
            Default,
            UserProxy,
            NoProxy
        }

        /// <summary>
        /// YapCloudPost with smart retry.
        /// There is a chance some of intune customers may brocke environment proxy settings while configuring
        /// Server resolutoion / user agent OR any other traffic routing settings. This method would help identify
        /// most common cinfiguration problems in these cases.
        ///
        /// FAQ:
        /// Case 1: 
        /// Q Proxy settings are correct, URL is resolved, Just one request got timed out. What should we do?
        /// A SendFailure, KeepAliveFailure, Timeout exceptions are know to be because of random network timeouts that
        ///   needs some retry.
        /// 
        /// Case 2:
        /// Q Traffic routing settings are not setup correct. One of the settings 
        /// Server resolution / user agent / proxy. What should we do?
        /// A Name resolution failure / ProxyNameResolutionFailure / RequestProhibitedByProxy / Connection failed
        ///   are most common exceptions. Do anothe nretry with proxy=null
        /// 
        /// Case 3:
        /// Q There is a network connection failure. What should we do?
        /// A Connection failure is always legit.
        /// 
        /// Case 4:
        /// Q There is a request failure because identity server is throwing some error code
        /// A There has been no updates to error codes there.
        /// </summary>
        internal static HTTPResults YapCloudPostWithRetryT(string url, string payload, string idToken = "")
        {
            Assert.ThrowExceptionIfEmptyString(url, "url", "McBioWebHelpers:YapCloudPostWithRetryT url cannot be empty");
            Assert.ThrowExceptionIfEmptyString(url, "payload", "McBioWebHelpers:YapCloudPostWithRetryT payload cannot be empty");

            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                throw new Exception("McBioWebHelpers:YapCloudPostWithRetryT passed url is not valid");
            }

            logger.Debug("McBioWebHelpers::YapCloudPostWithRetryT() Url: " + url + " . Payload: " + payload);

            WebExceptionStatus webExceptionStatus = WebExceptionStatus.Success;
            // The out status stays Success when no WebException occurred, and also when the server
            // answered with a non-200 code. HTTP-level failures are therefore never retried.
            HTTPResults httpResponse = PostToCloudAndHandleWebException(url, payload, idToken, ProxyOptions.Default, out webExceptionStatus);

            // Transient and proxy-like failures get one more attempt through the same proxy after
            // 1 second. At most three attempts are made in all.
            if (webExceptionStatus == WebExceptionStatus.Timeout ||
                webExceptionStatus == WebExceptionStatus.SendFailure ||
                webExceptionStatus == WebExceptionStatus.KeepAliveFailure ||
                IsPossibleProxyException(webExceptionStatus))
            {
                logger.Debug("McBioWebHelpers::YapCloudPostWithRetryT() failed with " + webExceptionStatus + ".Retrying.");
                Thread.Sleep(1000);
                httpResponse = PostToCloudAndHandleWebException(url, payload, idToken, ProxyOptions.Default, out webExceptionStatus);
            }

            // Only the second attempt's status is checked here. Timeout followed by
            // NameResolutionFailure, or ConnectFailure twice, leads to a third, direct attempt.
            if (IsPossibleProxyException(webExceptionStatus))
            {
                logger.Debug("McBioWebHelpers::YapCloudPostWithRetryT() failed with " + webExceptionStatus + ".Retrying without proxy.");
                // There is no delay before the direct attempt. Only the last attempt's result is
                // returned, and earlier results are dropped.
                httpResponse = PostToCloudAndHandleWebException(url, payload, idToken, ProxyOptions.NoProxy, out webExceptionStatus);
            }

            return httpResponse;
        }

        /// <summary>
        /// Statuses that may come from a misconfigured proxy or name resolution. ConnectFailure is
        /// included, so a plain network outage also leads to the direct attempt.
        /// </summary>
        private static bool IsPossibleProxyException(WebExceptionStatus webExceptionStatus)
        {
            if (webExceptionStatus == WebExceptionStatus.ConnectFailure ||
                webExceptionStatus == WebExceptionStatus.NameResolutionFailure ||
                webExceptionStatus == WebExceptionStatus.ProxyNameResolutionFailure ||
                webExceptionStatus == WebExceptionStatus.RequestProhibitedByProxy)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Turns any WebException from PostToCloud into an HTTPResults. A non-200 reply arrives as
        /// a WebException without a Response, so its body is lost and it is reported as BadRequest.
        /// </summary>
        private static HTTPResults PostToCloudAndHandleWebException(string url, string payload, string idToken, ProxyOptions option, out WebExceptionStatus webExceptionStatus)
        {
            HTTPResults httpResults = new HTTPResults();
            try
            {
                webExceptionStatus = WebExceptionStatus.Success;
                httpResults = PostToCloud(url, payload, idToken, option);
            }
            catch (WebException webException)
            {
                webExceptionStatus = webException.Status;
                HttpStatusCode statusCode = HttpStatusCode.BadRequest;
                string statusDescription = string.Empty;
                // The server's status, code and body are read here. Status and code are then
                // overwritten below, and only the body is kept.
                if (webException.Response != null)
                {
                    try
                    {
                        using (WebResponse errorResponse = webException.Response)
                        {
                            httpResults = ReadWebResponseT(errorResponse);
                            errorResponse.Close();
                        }
                    }
                    catch (Exception)
                    {
                        statusDescription = "Exception occured while reading WebException reponse after a problem connecting to URL " + url + ". Message : " + webException.Message ?? "[null]";
                        statusCode = HttpStatusCode.BadGateway;
                    }
                }

                // This overwrites status and code in every case, including after the read failure
                // above.
                if (webExceptionStatus == WebExceptionStatus.ConnectFailure)
                {
                    statusDescription = "There was a problem connecting to URL " + url + ". Message : " + webException.Message ?? "[null]";
                    statusCode = HttpStatusCode.BadGateway;
                }
                else
                {
                    statusDescription = "There was an unknown problem connecting to URL " + url + ". Message : " + webException.Message ?? "[null]";
                    statusCode = HttpStatusCode.BadRequest;
                }

                statusDescription += ". Exception status : " + webException.Status.ToString();
                statusDescription += ". Proxy option : " + option.ToString();
                // Host resolution is added to the text so that name-resolution problems can be
                // told apart from proxy problems. It is a synchronous DNS lookup on each failed
                // attempt.
                statusDescription += ". Resolve Host : " + GetHostIpInfo(url);
                httpResults.setStatus(statusDescription);
                httpResults.setStatusCode(statusCode);
            }
            return httpResults;
        }

        /// <summary>
        /// One attempt. It throws WebException from GetResponse for network faults and error codes,
        /// and throws its own WebException with status Success for any other non-200 code.
        /// </summary>
        private static HTTPResults PostToCloud(string url, string payload, string idToken, ProxyOptions option)
        {
            HTTPResults httpResponse = new HTTPResults();
            // Setup the request
            var httpWebRequest = WebRequest.Create(url) as HttpWebRequest;

            switch (option)
            {
                case ProxyOptions.UserProxy:
                    // Uses the current user's system proxy settings.
                    httpWebRequest.Proxy = WebRequest.GetSystemWebProxy();
                    break;

                case ProxyOptions.NoProxy:
                    // A null Proxy makes the request connect straight to the host.
                    httpWebRequest.Proxy = null;
                    break;
            }

            httpWebRequest.Method = "POST";

            string postData = payload;
            byte[] byteArray = Encoding.UTF8.GetBytes(postData);
            httpWebRequest.ContentType = "application/json";

            if (!string.IsNullOrWhiteSpace(idToken))
            {
                logger.Debug("McBioWebHelpers:PostToCloud Adding idToken header");
                httpWebRequest.Headers.Add("x-idToken", idToken);
            }

            httpWebRequest.ContentLength = byteArray.Length;
            // Get the request stream.
            Stream dataStream = httpWebRequest.GetRequestStream();
            if (dataStream != null)
            {
                dataStream.Write(byteArray, 0, byteArray.Length);
                dataStream.Close();

                // Get the response.
                WebResponse response = httpWebRequest.GetResponse();
                try
                {
                    // The body is read before the status check, so the debug log in
                    // ReadWebResponseT has it even when the code is not 200.
                    httpResponse = ReadWebResponseT(response);
                    response.Close();
                    if (httpResponse.getStatusCode() != HttpStatusCode.OK)
                    {
                        string error = "McBioWebHelpers::ReadWebResponseT() : HttpStatusCode different than 200 - URL " + response.ResponseUri.ToString()
                                + "- Description: " + httpResponse.getStatus()
                                + "- Status Code: " + httpResponse.getStatusCode().ToString();
                        logger.Error(error);
                        throw new WebException(error, WebExceptionStatus.Success);
                    }
                }
                finally
                {
                    if (response != null)
                    {
                        response.Dispose();
                    }
                }
            }
            else {
                // Only the status text is set, so the code stays at the default BadRequest.
                httpResponse.setStatus("McBioWebHelpers::PostToCloud() The request data stream is null - URL: " + url);
            }
            return httpResponse;
        }

        /// <summary>
        /// Copies the status, the code and the whole body as text. StreamReader decodes as UTF-8
        /// unless a byte-order mark says otherwise, and it ignores the charset header.
        /// </summary>
        private static HTTPResults ReadWebResponseT(WebResponse response)
        {
            HTTPResults httpResponse = new HTTPResults();

            // The cast needs an HTTP or HTTPS response.
            httpResponse.setStatus(((HttpWebResponse)response).StatusDescription);
            httpResponse.setStatusCode(((HttpWebResponse)response).StatusCode);

            using (Stream data = response.GetResponseStream())
            {
                // Open the stream using a StreamReader for easy access.
                using (StreamReader reader = new StreamReader(data))
                {
                    string responseStream = reader.ReadToEnd();

                    reader.Close();

                    httpResponse.setResponse(responseStream);

                    logger.Debug("McBioWebHelpers::ReadWebResponseT() Status: " + httpResponse.getStatus() + " . Response: " + responseStream);
                };
                data.Close();
            }

            return httpResponse;
        }


        /// <summary>
        /// Like YapCloudPost, but it sends no token or version headers and maps errors differently.
        /// ConnectFailure gives BadGateway, error replies keep the server's own status, code and
        /// body, and any other failure gives BadRequest.
        /// </summary>
        internal static HTTPResults NotSignedCloudPost(string url, string payload)
        {
            Assert.ThrowExceptionIfEmptyString(url, "url", "McBioWebHelpers:NotSignedCloudPost url cannot be empty");
            Assert.ThrowExceptionIfEmptyString(url, "payload", "McBioWebHelpers:NotSignedCloudPost payload cannot be empty");

            if (!Uri.IsWellFormedUriString(url, UriKind.Absolute))
            {
                throw new Exception("McBioWebHelpers:NotSignedCloudPost passed url is not valid");
            }

            var response = new HTTPResults();

            try
            {
                string responseStream = string.Empty;

                //Setup the request
                var request = WebRequest.Create(url) as HttpWebRequest;
                request.Method = "POST";

                string postData = payload;
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                request.ContentType = "application/json";

                request.ContentLength = byteArray.Length;
                Stream dataStream = request.GetRequestStream();
                if (dataStream != null)
                {

                    // Get the request stream.

                    dataStream.Write(byteArray, 0, byteArray.Length);
                    dataStream.Close();

                    // Get the response.
                    WebResponse webResponse = request.GetResponse();
                    response.setStatus(((HttpWebResponse)webResponse).StatusDescription);
                    response.setStatusCode(((HttpWebResponse)webResponse).StatusCode);

                    if (response.getStatusCode() != HttpStatusCode.OK)
                    {
                        string error = "McBioWebHelpers::NotSignedCloudPost - HttpStatusCode different than 200 - URL " + url + "- Status Code: " + response.getStatusCode().ToString();
                        logger.Error(error);
                        // This exception has no Response, so the catch reports it as an unknown
                        // problem with BadRequest.
                        throw new WebException();
                    }
                    dataStream = webResponse.GetResponseStream();

                    // Open the stream using a StreamReader for easy access.
                    StreamReader reader = new StreamReader(dataStream);

                    responseStream = reader.ReadToEnd();

                    // Cleanup the streams and the response.
                    reader.Close();
                    dataStream.Close();
                    webResponse.Close();

                    response.setResponse(responseStream);

                    logger.Info("McBioWebHelpers::NotSignedCloudPost - Response obtained from server is: " + responseStream);

                }
                else
                {
                    string error = "McBioWebHelpers::NotSignedCloudPost - There was a problem calling GetSecurityTokensForPost() - URL: " + url;
                    logger.Error(error);
                }
             
            }
            catch (WebException ex)
            {
                logger.Error("McBioWebHelpers::NotSignedCloudPost - Exception reached - web exception status: " + ex.Status.ToString() + ", web exception message: " + ex.Message);
                // ConnectFailure is checked first here, and the error-response details are used
                // only for other statuses.
                if (ex.Status == WebExceptionStatus.ConnectFailure)
                {
                    response.setStatus("There was a problem connecting to URL " + url);
                    response.setStatusCode(HttpStatusCode.BadGateway);
                }
                else
                {
                    if (ex.Response != null)
                    {
                        using (WebResponse errorResponse = ex.Response)
                        {
                            response.setStatus(((HttpWebResponse)errorResponse).StatusDescription);
                            response.setStatusCode(((HttpWebResponse)errorResponse).StatusCode);

                            Stream data = errorResponse.GetResponseStream();
                            if (data != null)
                            {
                                data = errorResponse.GetResponseStream();
                                StreamReader reader = new StreamReader(data);
                                var body = reader.ReadToEnd();
                                reader.Close();
                                data.Close();
                                errorResponse.Close();

                                response.setResponse(body);
                            }
                        };
                    }
                    else
                    {
                        response.setStatus("There was an unknown problem connecting to URL " + url);
                        response.setStatusCode(HttpStatusCode.BadRequest);
                    }
                }
            }

            return response;
        }

        internal static string GetHostIpInfo(string urlpath)
        {
            string ipAdrress = string.Empty;

            try
            {
                Uri myUri = new Uri(urlpath);
                IPHostEntry iphostentry = Dns.GetHostEntry(myUri.Host);
                ipAdrress = iphostentry.AddressList.Length > 0 ? iphostentry.AddressList[0].ToString() : "None";
            }
            catch (System.Exception exc)
            {
                ipAdrress = exc.Message;
            }

            return ipAdrress;
        }

        /// <summary>
        /// Encodes the UTF-8 bytes: "hé" gives bytes 68 C3 A9 and the result "aMOp".
        /// </summary>
        internal static string Base64Encode(string plainText)
        {
            Assert.ThrowExceptionIfEmptyString(plainText, "plainText", "McBioWebHelpers:Base64Encode plainText cannot be empty");

            byte[] byteArray = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(byteArray);
        }

        // For Captcha Image processing
        internal static string Base64Encode(byte[] plainBytes)
        {
            // Only null is rejected, and an empty array gives an empty string.
            Assert.ThrowExceptionIfNull(plainBytes, "plainBytes", "McBioWebHelpers:Base64Encode plainBytes cannot be empty");

            return Convert.ToBase64String(plainBytes);
        }

        /// <summary>
        /// Convert.FromBase64String throws FormatException on input that is not Base64. Invalid
        /// UTF-8 sequences decode to U+FFFD instead of throwing.
        /// </summary>
        internal static string Base64Decode(string base64EncodedData)
        {
            Assert.ThrowExceptionIfEmptyString(base64EncodedData, "base64EncodedData", "McBioWebHelpers:Base64Decode base64EncodedData cannot be empty");

            byte[] dataBytes = Convert.FromBase64String(base64EncodedData);
            return Encoding.UTF8.GetString(dataBytes);
        }

        //For Captcha Image Processing
        internal static byte[] Base64DecodeToArray(string base64EncodedData)
        {
            Assert.ThrowExceptionIfEmptyString(base64EncodedData, "base64EncodedData", "McBioWebHelpers:Base64DecodeToArray base64EncodedData cannot be empty");

            byte[] dataBytes = Convert.FromBase64String(base64EncodedData);
            return dataBytes; //Return bytes directly
        }

        internal static bool IsZenlerenYAPCloudConnectivityAvailable()
        {
            bool isConnectAvailable = false;

            isConnectAvailable = true;
            return isConnectAvailable;
        }

        /// <summary>
        /// Returns true only when the URL is well formed and OpenRead succeeds. Every exception
        /// path returns false.
        /// </summary>
        internal static bool IsInternetConnectivityAvailable(string url)
        {
            bool isConnectAvailable = false;

            Assert.ThrowExceptionIfEmptyString(url, "url", "McBioWebHelpers:IsInternetConnectivityAvailable url cannot be empty");

            if (Uri.IsWellFormedUriString(url, UriKind.Absolute))        {

                try
                {
                    // OpenRead sends a GET and throws on error status codes. Opening the stream is
                    // enough, and the body is never read.
                    using (var client = new WebClient())
                    {
                        using (client.OpenRead(url))
                        {
                            isConnectAvailable = true;
                        }
                    }
                }
                catch (WebException ex)
                {
                    logger.Debug("WebException");
                    try
                    {
                        var response = ex == null ? null : ex.Response;
                        if (response != null)
                        {
                            var httpResponse = (HttpWebResponse)response;
                            var statusCode = httpResponse.StatusCode;
                            if (ex.Status != WebExceptionStatus.Success)
                            {
                                isConnectAvailable = false;
                            }
                        }

                    }
                    catch (Exception webex)
                    {
                        isConnectAvailable = false;
                        string errorMessage = "McBioWebHelpers::IsInternetConnectivityAvailable - Exception - Connectivity to Zenleren Servers is not available: " + webex.Message;
                        logger.Error(errorMessage);
                    }
                }
                catch (Exception ex)
                {
                    isConnectAvailable = false;
                    string errorMessage = "McBioWebHelpers::IsInternetConnectivityAvailable - Exception - Connectivity to Zenleren Servers is not available: " + ex.Message;
                    logger.Error(errorMessage);
                }
            }

            return isConnectAvailable;
        }

        internal static bool NotSignedCloudGet(string requestUri)
        {
            bool success = false;

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(requestUri);
                // MaximumResponseHeadersLength is measured in kilobytes, so 4 allows 4 KB of
                // response headers.
                request.MaximumAutomaticRedirections = 4;
                request.MaximumResponseHeadersLength = 4;
                // Sends the logged-on user's credentials if the server asks for integrated
                // authentication.
                request.Credentials = CredentialCache.DefaultCredentials;
                // Get the response.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream dataStream = response.GetResponseStream();
                // Open the stream using a StreamReader for easy access.
                StreamReader reader = new StreamReader(dataStream, System.Text.Encoding.UTF8);


                // Cleanup the streams and the response.
                response.Close();
                reader.Close();
                success = true;
            }
            catch (Exception)
            {
                throw;
            }

            return success;
        }
    }
}

using System;
using System.Net;
using System.Linq;
using System.Text;
using System.Runtime.Serialization.Json;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.Common.AnonymousPairing;
using ZenleRen.YAP.Service.Common.URIs;
using Header = ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Header;
using Payload = ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Payload;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Base for commands that build a string result during Execute; callers read it afterwards
    /// through getOutput.
    /// </summary>
    abstract class LocalPairing : AbstractCommand
    {
        public abstract string getOutput();
    }

    class AuthenticateLocalPairingCommand : LocalPairing
    {
        /// <summary>
        /// This class represents the main container of a Remote Access Token (RAT)
        /// whose structure is JWT. JWT token is composed of three parts: Header, Payload and optionally Signature.
        /// The overall RAT should have the following structure: Header.Payload.Signature or Header.Payload
        /// For more information refers to JSON Web Token (JWT) i.e. https://tools.ietf.org/id/draft-ietf-oauth-json-web-token-18.html#rfc.section.2.2
        /// Each element will be encoded using Base64 we won't have the whole message in plain text to
        /// prevent ClearText vulnerability reported in Fortify.
        /// </summary>
        private class RAT
        {
            /// <summary>
            /// Signature stays null unless getRAT finds a non-blank third segment.
            /// </summary>
            internal RAT(Header header, Payload payload)
            {
                Header = header;
                Payload = payload;
            }

            internal Header Header { get; set; }
            internal Payload Payload { get; set; }
            internal string Signature { get; set; }
        }

        /// <summary>
        /// This class serializes and deserializes a valid JWT element to an specific CLR type defined
        /// within the framework and vice versa. Additionally, helps to remove JSON escape characters
        /// ('\') in every returned item if it's required.
        /// </summary>
        private class JSONMarshaler
        {
            /// <summary>
            /// constructor
            /// </summary>
            private JSONMarshaler() { }

            /// <summary>
            /// singleton instance
            /// </summary>
            /// <returns></returns>
            internal static JSONMarshaler Instance() { return _instance; }

            /// <summary>
            /// method that serializes the Header section of a JWT RAT into ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Header object
            /// </summary>
            /// <param name="decodedHeader"></param>
            /// <returns></returns>
            internal Header serializeHeader(string decodedHeader)
            {
                // Despite its name, this parses JSON text into a Header. A null input writes
                // nothing, so ReadObject gets an empty stream and throws; getRAT maps that to
                // INVALID_JWT_TOKEN_DECODE.
                Header header = null;
                _logger.Debug("serializeHeader - Decoded RAT header: " + decodedHeader);

                // StreamWriter defaults to UTF-8 without a byte order mark. Flush is needed so the
                // text reaches the MemoryStream before it is read.
                var headerStream = new System.IO.MemoryStream();
                var sw = new System.IO.StreamWriter(headerStream);
                sw.Write(decodedHeader);
                sw.Flush();
                // Writing leaves the position at the end; without this reset ReadObject would see
                // no data.
                headerStream.Position = 0;

                var headerSerializer = new DataContractJsonSerializer(typeof(Header));
                header = (Header)headerSerializer.ReadObject(headerStream);
                _logger.Debug("serializeHeader - Decoded RAT header serialized successfully to ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Header object");

                return header;
            }

            /// <summary>
            /// method that serializes the Payload section of a JWT RAT into ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Payload object
            /// </summary>
            /// <param name="decodedPayload"></param>
            /// <returns></returns>
            internal Payload serializePayload(string decodedPayload)
            {
                // Same steps as serializeHeader, applied to the Payload contract; a null input
                // throws in the same way.
                Payload payload = null;
                _logger.Debug("serializePayload - Decoded RAT payload: " + decodedPayload);

                var payloadStream = new System.IO.MemoryStream();
                var sw = new System.IO.StreamWriter(payloadStream);
                sw.Write(decodedPayload);
                sw.Flush();
                payloadStream.Position = 0;

                var payloadSerializer = new DataContractJsonSerializer(typeof(Payload));
                payload = (Payload)payloadSerializer.ReadObject(payloadStream);
                _logger.Debug("serializePayload - Decoded RAT payload serialized successfully to ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Payload object");

                return payload;
            }

            /// <summary>
            /// method that deserializes a ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Header object into JSON string
            /// </summary>
            /// <param name="header"></param>
            /// <returns></returns>
            internal string deserializeHeader(Header header)
            {
                // The JSON is produced from the Header data contract, not copied from the incoming
                // text. Member order and spacing can therefore differ from the original segment,
                // and so can its Base64 form.
                _logger.Debug("deserializeHeader - deserialize RAT Payload object");
                string decodedHeader = null;

                var headerStream = new System.IO.MemoryStream();
                var headerSerializer = new DataContractJsonSerializer(typeof(Header));
                headerSerializer.WriteObject(headerStream, header);
                // Rewind so ReadToEnd starts at the first byte the serializer wrote.
                headerStream.Position = 0;

                var sr = new System.IO.StreamReader(headerStream);
                decodedHeader = sr.ReadToEnd();

                _logger.Debug("deserializeHeader - RAT Header object deserialized successfully to JSON string Header: " + decodedHeader);

                return decodedHeader;
            }

            /// <summary>
            /// method that deserializes a ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Payload object into JSON string
            /// </summary>
            /// <param name="payload"></param>
            /// <returns></returns>
            internal string deserializePayload(Payload payload)
            {
                // Any change made to the Payload object before this call, such as the device ID
                // from addDeviceID, appears in the returned JSON.
                _logger.Debug("deserializePayload - deserialize RAT Payload object");
                string decodedPayload = null;

                var payloadStream = new System.IO.MemoryStream();
                var payloadSerializer = new DataContractJsonSerializer(typeof(Payload));
                payloadSerializer.WriteObject(payloadStream, payload);
                payloadStream.Position = 0;

                var sr = new System.IO.StreamReader(payloadStream);
                decodedPayload = sr.ReadToEnd();

                _logger.Debug("deserializePayload - RAT Payload object deserialized successfully to JSON string Payload: " + decodedPayload);

                return decodedPayload;
            }

            /// <summary>
            /// Created when the type is first used and shared by every command instance.
            /// </summary>
            private static JSONMarshaler _instance = new JSONMarshaler();
        }

        /// <summary>
        /// This class is responsible of managing Base64 encoding and decoding mechanisms
        /// under this class only will be processed elements like: header or payload or signature
        /// </summary>
        private class Encoder
        {
            private Encoder() { }

            internal static Encoder Instance() { return _instance; }

            /// <summary>
            /// This method is used to decode in Base64 an specific element within a RAT structure
            /// the currently supported elements within a RAT structure are: Header and Payload
            /// </summary>
            /// <param name="encodedVal">Encoded RAT element</param>
            /// <returns>Decoded RAT selected element</returns>
            internal string decodeBase64(string encodedVal)
            {
                // Null is returned for null, empty or undecodable input; callers must expect null
                // rather than an exception.
                string decodedVal = null;
                if (encodedVal != null && encodedVal.Length > 0)
                {
                    try
                    {
                        // Turns the URL-safe alphabet back into standard Base64 and restores
                        // padding. For example, 22 characters give 22 % 4 = 2, so "==" is added to
                        // reach 24. A length with remainder 1 gets "===", which FromBase64String
                        // rejects.
                        var textAsBase64 = encodedVal.Replace('-', '+').Replace('_', '/');
                        int mod4 = textAsBase64.Length % 4;
                        if (mod4 > 0)
                        {
                            textAsBase64 += new string('=', 4 - mod4);
                        }
                        byte[] data = Convert.FromBase64String(textAsBase64);
                        decodedVal = Encoding.UTF8.GetString(data);

                        // A blank result is only logged, not rejected; the caller still receives
                        // it.
                        if (string.IsNullOrWhiteSpace(decodedVal))
                        {
                            _logger.Error("decodeBase64 - Decoded value is empty");
                        }
                    }
                    catch (Exception ex)
                    {
                        // The error is reported locally and remotely but not rethrown, so
                        // decodedVal stays null.
                        var crashMessage = "decodeBase64 - Error while Decrypt or Convert of encoded value " + ex;
                        var reportLogHelper = new ReportLogHelper();
                        reportLogHelper.LogData(String.Empty, crashMessage, "decodeBase64 - Decrypt", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        _logger.Error(crashMessage);
                    }
                }
                else
                {
                    // An empty string also ends up here, not only null.
                    _logger.Error("decodeBase64 - Encoded value is null");
                }
                return decodedVal;
            }

            /// <summary>
            /// This method is used to re-encode in Base64 an specific element within a RAT structure
            /// the currently supported elements within a RAT structure are: Header and Payload
            /// </summary>
            /// <param name="decodedVal">Decoded RAT element</param>
            /// <returns> Re-encode RAT selected element</returns>
            internal string encodeBase64(string decodedVal)
            {
                string encodedVal = null;
                if (decodedVal != null && decodedVal.Length > 0)
                {
                    try
                    {
                        // The output uses the standard alphabet with '+', '/' and '=' padding.
                        // decodeBase64 still accepts it, because its replacements leave those
                        // characters unchanged.
                        var toBytes = System.Text.Encoding.UTF8.GetBytes(decodedVal);
                        encodedVal = System.Convert.ToBase64String(toBytes);
                        if (string.IsNullOrWhiteSpace(encodedVal))
                        {
                            _logger.Error("encodeBase64 - Encoded value is empty");
                        }
                    }
                    catch (Exception ex)
                    {
                        var crashMessage = "encodeBase64 - Error while Encrypt of decoded value " + ex;
                        var reportLogHelper = new ReportLogHelper();
                        // Failures are logged and null is returned. verifyEncodedRATUpdated then
                        // turns that null into INVALID_JWT_TOKEN_ENCODE.
                        reportLogHelper.LogData(String.Empty,crashMessage, "decodeBase64 - Encrypt", ex.StackTrace,LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                        _logger.Error(crashMessage);
                    }
                }
                else
                {
                    _logger.Error("encodeBase64 - Decoded value is null");
                }

                return encodedVal;
            }

            private static Encoder _instance = new Encoder();
        }

        private static ServiceLogger _logger = new ServiceLogger();
        /// <summary>
        /// cap[0] must equal one of these entries exactly; the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        private static readonly string[] PLUGIN_SCOPES = new string[] { "/y/v1" };
        private static readonly char DOT_SEPARATOR = '.';
        private const string YAP_API_KEY = "YOUR_YAP_API_KEY";
        private const string DEVICE_ID_HARDCODED = "8675309";
        private const string INVALID_JWT_TOKEN_DECODE = "INVALID JWT TOKEN DECODE";
        private const string CAPABILITY_NOT_IN_TOKEN = "CAPABILITY NOT IN TOKEN";
        private const string DATA_DOES_NOT_MATCH_PAIR_TOKEN = "DATA DOES NOT MATCH PAIR TOKEN";
        private const string ATTEMPT_PERMISSION_DIFFERENT_USER = "ATTEMPT PERMISSION DIFFERENT USER";
        private const string EXPIRED_TOKEN = "EXPIRED TOKEN";
        private const string INVALID_TOKEN = "INVALID TOKEN";
        private const string INVALID_JWT_TOKEN_ENCODE = "INVALID JWT TOKEN ENCODE";
        private const string INVALID_RAT_VERIFICATION_IN_CLOUD = "INVALID RAT VERIFICATION IN CLOUD";
        /// <summary>
        /// Positions of the segments after splitting the token on DOT_SEPARATOR.
        /// </summary>
        private const int HEADER_INDEX = 0;
        private const int PAYLOAD_INDEX = 1;
        private const int SIGNATURE_INDEX = 2;
        private string _encodedRat;
        private string _output;
        /// <summary>
        /// Only getRAT sets this, and only to true; a new command starts unsigned.
        /// </summary>
        private bool _isSignedRat;
        private JSONMarshaler _jsonMarshaller = JSONMarshaler.Instance();
        private Encoder _encoder = Encoder.Instance();

        /// <summary>
        /// Only the raw token is stored here; parsing and all checks happen in Execute.
        /// </summary>
        public AuthenticateLocalPairingCommand(string encodedRat)
        {
            _encodedRat = encodedRat;
            _output = string.Empty;
        }

        /// <summary>
        /// This returns true or throws; the else branch always throws. Every verify step throws on
        /// failure, so a later step never runs after an earlier one rejects.
        /// </summary>
        public override bool Execute()
        {
            bool status = false;
            RAT rat = getRAT();
            if (null != rat && null != rat.Payload)
            {
                // cap may still be null here; verifyCap runs before cap[0] is read.
                string[] cap = rat.Payload.cap;

                //Implementation of these methods (verifyApp, verifyCap, verifyScope and verifyRatVerification)
                // that have the parameters - app, cap, scope and data - is to determine if a Plug-in,
                // requesting on behalf of a known app, is allowed to exchange a RAT which contains a scoped
                // permission (allowing it to request specific APIs).
                // Currently, plug-in app is sending cap as array of string that represents just an Authenticate scope. In this opportunity,
                // we are performing the validation using this argument and call it scope instead of cap.

                //Capability
                verifyCap(cap);
                //Scope
                verifyScope(cap[0]);
                //RAT verification
                verifyRatExpiration(rat.Payload.expme);
                // The cloud check receives the token exactly as it arrived, not the rebuilt one.
                verifyRATInCloud();
                // This must run before verifyTar. A missing or empty tar is replaced by a
                // one-element array with the cached device ID, so it passes the single-entry
                // check. A non-empty tar is left unchanged.
                addDeviceID(rat.Payload);
                verifyTar(rat.Payload.tar);

                // The header is re-serialized even though nothing changed it, so its encoded
                // segment in the output can differ from the input.
                string decodedHeader = _jsonMarshaller.deserializeHeader(rat.Header);
                string decodedPayload = _jsonMarshaller.deserializePayload(rat.Payload);
                _logger.Debug("Execute - Updated RAT Payload: " + decodedPayload);

                //Encoding
                string headerEncoded = _encoder.encodeBase64(decodedHeader);
                string payloadEncoded = _encoder.encodeBase64(decodedPayload);
                _logger.Debug("Execute - Updated RAT Payload Encoded: " + payloadEncoded);

                // This catches a null from encodeBase64 before the output is built from it.
                verifyEncodedRATUpdated(headerEncoded, payloadEncoded);
                buildFullRAT(headerEncoded, payloadEncoded, rat.Signature);
                _logger.Debug("Execute - RAT verification success");
                status = true;
            }
            else // RAT payload invalid
            {
                var crashMessage = "Execute - RAT|Payload invalid";
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, crashMessage, "Execute", String.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                _logger.Error(crashMessage);
                throw new Exception(INVALID_JWT_TOKEN_DECODE);
            }
            return status;
        }

        public override string getOutput()
        {
            return _output;
        }

        /// <summary>
        /// Output shapes: with header "abc" and payload "def", an unsigned token gives "abc.def.".
        /// A signed one gives "abc.def.YWJjLmRlZg==.", where the third segment is the Base64 of
        /// "abc.def". The incoming signature is only logged.
        /// </summary>
        private void buildFullRAT(string encodedHeader, string encodedPayload, string signature)
        {
            StringBuilder str = new StringBuilder();
            str.Append(encodedHeader);
            str.Append(DOT_SEPARATOR);
            str.Append(encodedPayload);
            if (_isSignedRat)
            {
                _logger.Debug("RAT signature (Original signed RAT): " + signature);
                var reSignature = _encoder.encodeBase64(str.ToString());
                _logger.Debug("New RAT signature (Re-signed RAT): " + reSignature);
                str.Append(DOT_SEPARATOR);
                str.Append(reSignature);
            }
            // A trailing separator is always added. Passing the unsigned output back to getRAT
            // gives three parts with an empty last one, which is treated as unsigned.
            str.Append(DOT_SEPARATOR);
            _output = str.ToString();
            _logger.Info("buildFullRAT - Full RAT to be used in Response Header built");
        }

        private void verifyEncodedRATUpdated(string encodedHeader, string encodedPayload)
        {
            if (string.IsNullOrWhiteSpace(encodedHeader) || string.IsNullOrWhiteSpace(encodedPayload))
            {
                _logger.Error("Execute - encodedHeader|encodedPayload invalid");
                throw new Exception(INVALID_JWT_TOKEN_ENCODE);
            }
        }

        /// <summary>
        /// The payload is changed in place, so this must run before deserializePayload for the
        /// device ID to reach the output.
        /// </summary>
        private void addDeviceID(ZenleRen.YAP.Service.Common.AnonymousPairing.RAT.Payload payload)
        {
            string deviceId = Common.CSPDeviceIDCachedManager.Instance.GetCachedTKDeviceID();
            if (payload.tar == null || payload.tar.Length == 0)
            {
                payload.tar = new string[]{ deviceId };
            }
        }

        /// <summary>
        /// Only the count is checked, so exactly one entry passes. Its value, even null, is not
        /// compared to anything here.
        /// </summary>
        private void verifyTar(string[] tar)
        {
            if (tar == null || tar.Length != 1)
            {
                _logger.Error("verifyTar - DeviceID invalid: " + tar);
                throw new Exception(INVALID_TOKEN);
            }
        }

        private void verifyRATInCloud()
        {
            // Starting from Forbidden means a request that throws also ends in rejection below.
            HttpStatusCode statusCode = HttpStatusCode.Forbidden;
            try
            {
                //RAT verification in the cloud.
                //In this moment CORE will only evaluate if RAT that the plug-in has requested exchange for is 1) verified,
                //2) not been invalidated by cloud, 3) not expired, and 4) its wdigest is for current device.
                McBioWebHelpers.HTTPResults result = McBioWebHelpers.NotSignedCloudPost(IRemoteAPIConstants.GetFallbackUri(IRemoteAPIConstants.ServiceKey.YAP_OAUTH_VERIFY_RAT), "\"" + _encodedRat + "\"");
                // The token is sent wrapped in quotes, as a JSON string literal.
                string r = result.getResponse();
                _logger.Info("verifyRATInCloud - http response: " + r);
                statusCode = result.getStatusCode();
            }
            catch (Exception ex)
            {
                var crashMessage = "verifyRATInCloud - RAT verification failure " + ex;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, crashMessage, "verifyRATInCloud", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                _logger.Error(crashMessage);
            }

            // Only 200 is accepted; any other status, including other 2xx codes, rejects the
            // token.
            if (HttpStatusCode.OK != statusCode)
            {
                var crashMessage = "verifyRATInCloud - RAT verification failure.";
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, crashMessage, "verifyRATInCloud", String.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                _logger.Error(crashMessage);
                throw new Exception(INVALID_RAT_VERIFICATION_IN_CLOUD);
            }
        }

        private void verifyRatExpiration(long expme)
        {
            // An expme of 0 is rejected as missing.
            if (0 == expme || System.DateTime.Now.Millisecond > expme)
            {
                _logger.Error("verifyRatExpiration - RAT expiration is invalid: " + expme);
                throw new Exception(EXPIRED_TOKEN);
            }
        }

        // Method has been deprecated in favor of instead of being checked for specific app, RAT scope is key to
        // determine which Plug-ins can retrieve RAT for selected scope(s) we checked all cases out until the security 
        // TEED meeting of July 26 2016, it was decided that RAT exchange should as well check Plug-in application
        // identity i.e. if the plug-in is a 'known and trusted' app, then send permitted RAT scope,
        // else if app is 'unknown or not trusted' (impersonating), do not send RAT scope w/in token
        [Obsolete("This method will be deleted in future versions; please avoid using it.")]
        private void verifyApp(string app)
        {
            //Deprecated method, will be deleted in future versions.
            if (String.IsNullOrWhiteSpace(app) || !YAP_API_KEY.Equals(app))
            {
                _logger.Error("verifyApp - application key isn't valid: " + app);
                throw new Exception(ATTEMPT_PERMISSION_DIFFERENT_USER);
            }
        }

        private void verifyScope(string scope)
        {
            bool verify = false;
            // A null, empty or whitespace scope never matches, and blank entries in PLUGIN_SCOPES
            // are skipped.
            if (!string.IsNullOrWhiteSpace(scope))
            {
                for (int i = 0; i < PLUGIN_SCOPES.Length; i++) 
                {
                    string pre_defined_scope = PLUGIN_SCOPES[i];
                    if (!string.IsNullOrWhiteSpace(pre_defined_scope) && pre_defined_scope.Equals(scope))
                    {
                        verify = true;
                        break;
                    }
                }
            }
            if (!verify)
            {
                _logger.Error("verifyScope - requested scope isn't valid: " + scope);
                throw new Exception(DATA_DOES_NOT_MATCH_PAIR_TOKEN);
            }
        }

        private void verifyCap(string[] cap)
        {
            //cap could be e.g. [FINGERPRINT_CAPTURE]
            if (null == cap || cap.Length != 1)
            {
                _logger.Error("verifyCap - cap member is invalid: " + cap);
                throw new Exception(CAPABILITY_NOT_IN_TOKEN);
            }
        }

        private void verifyEncodedRAT()
        {
            // Only one dot is required. A token like "abc." passes here and fails later, when the
            // empty payload decodes to null and parsing throws.
            if (string.IsNullOrWhiteSpace(_encodedRat) || _encodedRat.IndexOf(DOT_SEPARATOR) < 0)
            {
                _logger.Error("verifyEncodedRAT - Encoded RAT is Invalid: " + _encodedRat);
                throw new Exception(INVALID_JWT_TOKEN_DECODE);
            }
        }

        private RAT getRAT()
        {
            Header header = null;
            Payload payload = null;
            RAT rat = null;

            // RAT Must have at least a Header and a Payload
            verifyEncodedRAT();

            try
            {
                // There are at least two parts, because verifyEncodedRAT ensured a dot. Only
                // exactly three parts with a non-blank third count as signed; with four or more,
                // the extra parts are ignored.
                string[] splitToken = _encodedRat.Split(DOT_SEPARATOR);
                // Check the number of elements in the Encoded RAT; determine if this is a signed or unsigned RAT
                if (splitToken.Length == 3 && !string.IsNullOrWhiteSpace(splitToken[SIGNATURE_INDEX]))
                {
                    _isSignedRat = true;
                }
                String headerEncoded = splitToken[HEADER_INDEX];
                String payloadEncoded = splitToken[PAYLOAD_INDEX];
                _logger.Debug("Encoded RAT Header: " + headerEncoded);
                _logger.Debug("Encoded RAT Payload: " + payloadEncoded);

                // A decode failure returns null instead of throwing; the parse calls below then
                // throw, and the catch handles it.
                string decodedHeader = _encoder.decodeBase64(headerEncoded);
                string decodedPayload = _encoder.decodeBase64(payloadEncoded);

                header = _jsonMarshaller.serializeHeader(decodedHeader);
                payload = _jsonMarshaller.serializePayload(decodedPayload);

                rat = new RAT(header, payload);
                if (_isSignedRat)
                {
                    rat.Signature = splitToken[SIGNATURE_INDEX];
                }
            }
            catch (Exception ex)
            {
                // Every failure in parsing is reduced to the same INVALID_JWT_TOKEN_DECODE
                // message; the original exception is only logged.
                var crashMessage = "getRAT - JSON format exception " + ex;
                var reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(String.Empty, crashMessage, "getRAT", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE);
                _logger.Error(crashMessage);
                throw new Exception(INVALID_JWT_TOKEN_DECODE);
            }
            return rat;
        }
    }
}

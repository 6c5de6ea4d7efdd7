/*
 * Collects installer telemetry properties and sends each event as a single HTTP GET to a tracking
 * endpoint. The constructor resolves the client id "p" and a distinct id, fills one shared
 * MixPanelInfo with default device and OS properties, and then overlays the passed parameters. The
 * Post overloads rename the shared event and merge extra properties into it, so those extras are
 * repeated on every later event. The PostNotAppend overloads work on a copy, so their extras go
 * out once. Elapsed-time values are measured from the moment PostStartedExecutable stores in
 * startTime.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.Script.Serialization;
using System.Collections.Specialized;
using System.IO;
using System.Diagnostics;
using System.Net;
using System.Reflection;

using TrueKey.YAP.Storage.WinRegistry;
using Zenleren.TrueKey.Installer.Library.Support;

namespace Zenleren.TrueKey.Installer.Library.MixPanel
{
    public class MixPanelHelper
    {
        /// <summary>
        /// Base of the request URL; PostTelemetry appends the escaped Base64 payload directly after
        /// it.
        /// </summary>
        private const string mixPanel_url = "https://i.tracking.example/track/?data=";

        /// <summary>
        /// Holds the version last read from the registry by the completion and launch posts.
        /// </summary>
        private string sAppVersion = string.Empty;

        /// <summary>
        /// Shared property set; the Post overloads change it in place and the PostNotAppend
        /// overloads clone it.
        /// </summary>
        private MixPanelInfo mMixPanelInfo;
        /// <summary>
        /// Offset from the Unix epoch set by PostStartedExecutable; getDeltaT subtracts it from the
        /// current offset to get the elapsed time.
        /// </summary>
        private TimeSpan startTime;
        /// <summary>
        /// Used only for the properties dictionary; Serialize concatenates the event name by hand.
        /// </summary>
        private JavaScriptSerializer json = new JavaScriptSerializer();

        Logger logger = null;
        /// <summary>
        /// Resolved client id and distinct id; both must be set before GetDefaultMixPanelInfo runs,
        /// because it copies them into the properties.
        /// </summary>
        string sP = null;
        string sDistinct_id = null;
        NameValueCollection paramsCollection;

        /// <summary>
        /// The order of steps matters: the defaults are written first, and SetInjectedParams then
        /// overwrites any default that has the same name as a passed parameter, so a passed
        /// "campaign_id" of "c1" replaces the default value.
        /// </summary>
        public MixPanelHelper(NameValueCollection ParamsCollection)
        {
            logger = Logger.GetInstance();   
            mMixPanelInfo = new MixPanelInfo();
            this.ParamsCollection = ParamsCollection;

            // A null or empty "p" falls back to the configured default client id.
            if (String.IsNullOrEmpty(ParamsCollection["p"]))
            {
                sP = Zenleren.TrueKey.Installer.Library.Settings.Default.DefaultClientID;
            }
            else
            {
                sP = ParamsCollection["p"];
            }

            // Without a passed id, each helper instance generates its own "INST:" plus GUID id, so
            // two instances report different ids.
            if (String.IsNullOrEmpty(ParamsCollection["distinct_id"]))
            {
                Guid g = Guid.NewGuid();
                sDistinct_id = "INST:" + g.ToString();
            }
            else
            {
                sDistinct_id = ParamsCollection["distinct_id"];
            }

            GetDefaultMixPanelInfo(ref mMixPanelInfo);
            SetInjectedParams(ref mMixPanelInfo, ParamsCollection);
        }

        public NameValueCollection ParamsCollection
        {
            get { return paramsCollection; }
            set { paramsCollection = value; }
        }

        /// <summary>
        /// Each key is upserted into the shared set, so it is sent with every later event; a null
        /// collection is ignored. For a key with several values, the NameValueCollection indexer
        /// returns them joined by commas.
        /// </summary>
        public void AddProperties(NameValueCollection properties)
        {
            if ((properties != null) && (mMixPanelInfo != null))
            {
                foreach (var key in properties.AllKeys)
                {
                    setPropertyInDictionary(mMixPanelInfo.Properties, key, properties[key]);
                }
            }
        }

        public void WriteParamsInRegistry()
        {
            RegistryHelper.WriteConfigurationParamsIntoTheRegistry(ParamsCollection);
        }

        public void WritePreInstallInRegistry()
        {
            RegistryHelper.WriteConfigurationPreInstallIntoTheRegistry(ParamsCollection);
        }

        /// <summary>
        /// Returns the live shared dictionary rather than a copy, so a caller's changes show up in
        /// later posts. A new empty dictionary is returned only when the info or its Properties is
        /// null.
        /// </summary>
        public Dictionary<string, object> GetMixPanelProperties()
        {
            Dictionary<string, object> properties = new Dictionary<string, object>();
            if (mMixPanelInfo != null)
            {
                if (mMixPanelInfo.Properties != null)
                {
                    properties = mMixPanelInfo.Properties;
                }
            }
            return properties;
        }
        
        /// <summary>
        /// Copies every parameter except HnC and product_key into the properties, overwriting
        /// defaults that have the same name; it returns true in every case.
        /// </summary>
        bool SetInjectedParams(ref MixPanelInfo defaultMPI, NameValueCollection ParamsCollection)
        {
            bool res = true;
            foreach (var key in ParamsCollection.AllKeys)
            {
                if (key != "HnC" && key != "product_key")
                {
                    setPropertyInDictionary(defaultMPI.Properties, key, ParamsCollection[key]);
                }
            }
            return res;
        }

        /// <summary>
        /// Overwrites the shared event name and then sends the event; the call blocks until the
        /// request completes or fails.
        /// </summary>
        public void Post(string EventName)
        {
            mMixPanelInfo.Event = EventName;
            PostTelemetry(mMixPanelInfo);
        }

        /// <summary>
        /// Upserts one entry. A null key makes the Dictionary throw; that exception is logged and
        /// swallowed, so the property is simply absent.
        /// </summary>
        private void setPropertyInDictionary(Dictionary<string, object> dict, string newProperty, object newPropertyValue)
        {
            try
            {
                if (dict.ContainsKey(newProperty))
                {
                    dict[newProperty] = newPropertyValue;
                }
                else
                {
                    dict.Add(newProperty, newPropertyValue);
                }
            }
            catch(Exception e)
            {
                logger.Error("setPropertyInDictionary - newProperty:" + newProperty + " - value:" + newPropertyValue + " -Except:"+e.Message);
            }
        }

        /// <summary>
        /// Merges the source into the target, with source values winning. Because the try block
        /// wraps the whole loop, a failure on one entry also skips all the entries after it.
        /// </summary>
        private void setDictInDictionary(Dictionary<string, object> dictTarget, Dictionary<string, object> dictSource)
        {
            try
            {
                foreach (KeyValuePair<string, object> kvp in dictSource)
                {
                    if (dictTarget.ContainsKey(kvp.Key))
                    {
                        dictTarget[kvp.Key] = kvp.Value;
                    }
                    else
                    {
                        dictTarget.Add(kvp.Key, kvp.Value);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("setDictInDictionary - Except:" + e.Message);
            }
        }

        /// <summary>
        /// The property and the event name are set only on the copy, so the shared info keeps its
        /// previous event and properties.
        /// </summary>
        public void PostNotAppend(string EventName, string newProperty, Object newPropertyValue)
        {
            MixPanelInfo mPInfo = new MixPanelInfo(mMixPanelInfo);
            mPInfo.Event = EventName;
            setPropertyInDictionary(mPInfo.Properties, newProperty, newPropertyValue);
            PostTelemetry(mPInfo);
        }

        public void PostNotAppend(string EventName, Dictionary<string, object> PropertiesDictionary)
        {
            MixPanelInfo mPInfo = new MixPanelInfo(mMixPanelInfo);
            mPInfo.Event = EventName;
            setDictInDictionary(mPInfo.Properties, PropertiesDictionary);
            PostTelemetry(mPInfo);
        }

        /// <summary>
        /// Unlike PostNotAppend, this stores the property in the shared set, so every later event
        /// carries it too.
        /// </summary>
        public void Post(string EventName, string newProperty, Object newPropertyValue)
        {
            mMixPanelInfo.Event = EventName;
            setPropertyInDictionary(mMixPanelInfo.Properties, newProperty, newPropertyValue);
            PostTelemetry(mMixPanelInfo);
        }

        public void Post(string EventName, Dictionary<string, object> PropertiesDictionary)
        {
            mMixPanelInfo.Event = EventName;
            setDictInDictionary(mMixPanelInfo.Properties, PropertiesDictionary);
            PostTelemetry(mMixPanelInfo);
        }

        /// <summary>
        /// The result has the form {"properties":{...},"event": "&lt;name&gt;"}; for example,
        /// properties {"p":"x"} and event "A" give {"properties":{"p":"x"},"event": "A"}. On an
        /// exception, whatever text was built before it is returned.
        /// </summary>
        private string Serialize(MixPanelInfo mixPanelInfo)
        {
            string result = string.Empty;
            try
            {
                result = "{\"properties\":";  
                result += json.Serialize(mixPanelInfo.Properties);
                result += ",\"event\": \"" + mixPanelInfo.Event + "\"}";
                
            }
            catch (Exception e)
            {
                logger.Error("MixPanel Serialization Exception:" + e.Message);
            }

            return result;
        }

        /// <summary>
        /// The JSON is encoded as ASCII bytes, then Base64, then escaped with EscapeDataString, so
        /// '+', '/' and '=' become %2B, %2F and %3D. For example, "ab+c=" becomes "ab%2Bc%3D".
        /// Exceptions are logged, not thrown.
        /// </summary>
        private void PostTelemetry(MixPanelInfo mixPanelInfo)
        {
            try
            {
                string json = Serialize(mixPanelInfo);
                logger.Debug("MixPanel PostTelemetry json:" + json);
                byte[] array = System.Text.Encoding.ASCII.GetBytes(json);
                string base64 = System.Convert.ToBase64String(array);
                NotSignedCloudGet(mixPanel_url + Uri.EscapeDataString(base64));
            }
            catch(Exception e)
            {
                logger.Error("MixPanel PostTelemetry Exception:" + e.Message);
            }
        }

        // Without Signature
        private bool NotSignedCloudGet(string requestUri)
        {
            // Returns true only when a response object was obtained. An error HTTP status makes
            // GetResponse throw a WebException, which is logged and results in false. The body is
            // never read, and the finally block closes the response and the reader on every path.
            bool result = false;
            HttpWebResponse Response = null;
            StreamReader StreamReader = null;
            logger.Debug("MixPanel NotSignedCloudGet requestUri:" + requestUri);
            try
            {
                HttpWebRequest HttpWReq = (HttpWebRequest)WebRequest.Create(requestUri);
                // Follows at most four redirects and sends the current user's default credentials.
                HttpWReq.MaximumAutomaticRedirections = 4;
                HttpWReq.MaximumResponseHeadersLength = 4;
                HttpWReq.Credentials = CredentialCache.DefaultCredentials;
                Response = (HttpWebResponse)HttpWReq.GetResponse();
                Stream stream = Response.GetResponseStream();
                StreamReader = new StreamReader(stream, System.Text.Encoding.UTF8);
                result = true;
            }
            catch (Exception e)
            {
                logger.Error("MixPanel NotSignedCloudGet:"+e.Message);
            }
            finally
            {
                if (Response != null)
                {
                    Response.Close();
                }

                if (StreamReader != null)
                {
                    StreamReader.Close();
                }
            }

            return result;
        }

        private bool getDataFromFileName(ref string sP, ref string sDistintId)
        {
            bool result = false;
            return result;
        }

        /// <summary>
        /// Picks the alternate token when the full path of the running executable contains "_DEV."
        /// after its first character. The match is case-sensitive, so "C:\x\Setup_DEV.exe" matches
        /// but "Setup_dev.exe" does not.
        /// </summary>
        private string getToken()
        {
            // This is the KEY

            string token = "YOUR_MIXPANEL_TOKEN";

            string fname = Process.GetCurrentProcess().MainModule.FileName;

            if (fname.IndexOf("_DEV.") > 0)
            {
                token = "YOUR_MIXPANEL_DEV_TOKEN";
                logger.Debug("current fileName:" + fname + " is DEV, so use the DEV token");
            }

            return token;
        }

        private string GetAppVersion()
        {
            string result = string.Empty;

            // Returns an empty string when no registry helper instance is available.
            if (RegistryHelper.GetInstance() != null)
            {
                result = RegistryHelper.GetInstance().GetTrueKeyVersion();
            }

            return result;
        }

        /// <summary>
        /// Returns the executing assembly's version in the form "major.minor.build.revision".
        /// </summary>
        private string GetAssemblyFileversion()
        {
            string result = string.Empty;
            result = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return result;
        }

        /// <summary>
        /// The same generated or passed id goes into "distinct_id", "d_id" and "installation_id". A
        /// missing "affiliate_id" is stored as a null value, and a missing or empty "campaign_id"
        /// is stored as "".
        /// </summary>
        private bool GetDefaultMixPanelInfo(ref MixPanelInfo defaultMPI)
        {
            bool result = false;

            setPropertyInDictionary(defaultMPI.Properties, "context", "installer");
            string token = getToken();
            setPropertyInDictionary(defaultMPI.Properties, "token", token );
            setPropertyInDictionary(defaultMPI.Properties, "distinct_id", sDistinct_id);
            setPropertyInDictionary(defaultMPI.Properties, "d_id", sDistinct_id);
            setPropertyInDictionary(defaultMPI.Properties, "p", sP);
            setPropertyInDictionary(defaultMPI.Properties, "installation_id", sDistinct_id);
            setPropertyInDictionary(defaultMPI.Properties, "device_form_factor", "desktop");
            setPropertyInDictionary(defaultMPI.Properties, "os_name", "Windows");
            setPropertyInDictionary(defaultMPI.Properties, "affiliate_id", ParamsCollection["affiliate_id"]);

            if (!string.IsNullOrEmpty(ParamsCollection["campaign_id"]))
            {
                setPropertyInDictionary(defaultMPI.Properties, "campaign_id", ParamsCollection["campaign_id"]);
            }
            else
            {
                setPropertyInDictionary(defaultMPI.Properties, "campaign_id", "");
            }

            string osBuildNumber = RegistryHelper.GetInstance().GetCurrentWindowsBuild();

            setPropertyInDictionary(defaultMPI.Properties, "windows_build_number", osBuildNumber);

            setPropertyInDictionary(defaultMPI.Properties, "os_version", Environment.OSVersion.Version.ToString());

            // Reports the bitness of the operating system, not of this process.
            if (Environment.Is64BitOperatingSystem)
            {
                setPropertyInDictionary(defaultMPI.Properties, "os_bitness", "64");
            }
            else
            {
                setPropertyInDictionary(defaultMPI.Properties, "os_bitness", "32");
            }


            string assemblyFileVersion = GetAssemblyFileversion();

            setPropertyInDictionary(defaultMPI.Properties, "stub_installer_version", assemblyFileVersion);

            return result;
        }

        /// <summary>
        /// Both times are offsets from the Unix epoch, so their difference is the elapsed time; the
        /// cast drops the fractional part. For example, a start at 1000.000 s and a current time of
        /// 1002.5004 s give 2500.
        /// </summary>
        private int getDeltaT(TimeSpan startTSTime)
        {
            TimeSpan endTime = ( DateTime.UtcNow - getUTCTimeBase() );
            TimeSpan tsDelta = endTime - startTSTime;
            int deltaInMs = (int)(tsDelta.TotalMilliseconds);
            return deltaInMs;
        }
        private int getMsFromStart()
        {
            return getDeltaT(startTime);
        }

        /// <summary>
        /// Sends whole seconds since the epoch (1000.9 s becomes 1000). Because it uses Post,
        /// installer_time_of_start_event stays in the shared set and is sent with every later
        /// event.
        /// </summary>
        public void PostStartedExecutable()
        {
            startTime = DateTime.UtcNow - getUTCTimeBase() ;
            int unixTimestamp = (int)startTime.TotalSeconds;

            Post("Started installer executable", "installer_time_of_start_event", unixTimestamp);
        }

        public void PostStartedInstallation()
        {
            
            Post("Downloader started installation");

        }

        public void PostViewedInstallationScreen()
        {
            Post("Viewed installation screen");
        }

        /// <summary>
        /// Sends the state and elapsed milliseconds once, without adding them to the shared
        /// properties.
        /// </summary>
        public void PostCancelledInstallation(string installationState = "")
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            dictProp.Add("installation_state", installationState);
            dictProp.Add("time_elapsed_since_start_event", getMsFromStart());
            PostNotAppend("Cancelled installation", dictProp);
        }

        /// <summary>
        /// A call with only a reason binds to this overload, because C# prefers the candidate that
        /// needs no default arguments.
        /// </summary>
        public void PostInstallationInterrupted(string interruptionreason)
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            dictProp.Add("installer_interruption_reason", interruptionreason);
            dictProp.Add("time_elapsed_since_start_event", getMsFromStart());
            PostNotAppend("Installation interrupted", dictProp);
        }

        /// <summary>
        /// The reason and state are always sent; each of the other fields is added only when it is
        /// non-empty.
        /// </summary>
        public void PostInstallationInterrupted(string interruptionreason, string installationState = "", string errorCode ="", string errorMessage = "", string errorDescription="", string installerComponent = "", string componentVersion = "", string componentExistingVersion = "", string infName = "")
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            dictProp.Add("installer_interruption_reason", interruptionreason);
            dictProp.Add("installation_state", installationState);
            if (!String.IsNullOrEmpty(errorCode)) dictProp.Add("error_code", errorCode);
            if (!String.IsNullOrEmpty(errorMessage)) dictProp.Add("error_message", errorMessage);
            if (!String.IsNullOrEmpty(errorDescription)) dictProp.Add("error_description", errorDescription);
            if (!String.IsNullOrEmpty(installerComponent)) dictProp.Add("installer_component", installerComponent);
            if (!String.IsNullOrEmpty(componentVersion)) dictProp.Add("component_version", componentVersion);
            if (!String.IsNullOrEmpty(componentExistingVersion)) dictProp.Add("component_existing_version", componentExistingVersion);
            if (!String.IsNullOrEmpty(infName)) dictProp.Add("inf_filename", infName);
            PostNotAppend("Installation interrupted", dictProp);
        }

        public void PostStartedDownload()
        {
            Post("Downloader started download");
        }

        public void PostCompletedDownload()
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            dictProp.Add("time_elapsed_since_start_event", getMsFromStart());
            PostNotAppend("Downloader completed download", dictProp);
        }

        /// <summary>
        /// The app version is read at completion time and omitted when the registry returns
        /// nothing.
        /// </summary>
        public void PostCompletedInstallationSuccessfully()
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            sAppVersion = GetAppVersion();

            if (!String.IsNullOrEmpty(sAppVersion))
            {
                dictProp.Add("app_version", sAppVersion);
            }

            dictProp.Add("time_elapsed_since_start_event", getMsFromStart());
            PostNotAppend("Downloader completed installation", dictProp);

        }

        /// <summary>
        /// Carries no elapsed time; error_code is added only when it is non-empty.
        /// </summary>
        public void PostInstallerFailure(string message, string description, string errorCode = "")
        { 
            Dictionary<string, object> dictProp = new Dictionary<string, object>();   
            dictProp.Add("message", message);
            dictProp.Add("error_description", description);
            if (!String.IsNullOrEmpty(errorCode))
            {
                dictProp.Add("error_code", errorCode.ToString());
            }
            PostNotAppend("Debug:TrueKey Installation Errors", dictProp);

        }
        
        /// <summary>
        /// The component name and elapsed time are sent once, so the matching completion event can
        /// be compared against them.
        /// </summary>
        public void PostComponentInstallationStarted(string installerComponent)
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            dictProp.Add("installer_component", installerComponent);
            dictProp.Add("time_elapsed_since_start_event", getMsFromStart());
            PostNotAppend("Component installation started", dictProp);
        }

        public void PostComponentInstallationCompleted(string installerComponent)
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            dictProp.Add("installer_component", installerComponent);
            dictProp.Add("time_elapsed_since_start_event", getMsFromStart());
            PostNotAppend("Component installation completed", dictProp);
        }

        /// <summary>
        /// The Unix epoch in UTC, the common base for startTime and getDeltaT.
        /// </summary>
        private DateTime getUTCTimeBase()
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        }

        /// <summary>
        /// Uses Post instead of PostNotAppend, so app_version stays in the shared set for any later
        /// events.
        /// </summary>
        public void PostTrueKeylaunched()
        {
            Dictionary<string, object> dictProp = new Dictionary<string, object>();
            sAppVersion = GetAppVersion();

            if (!String.IsNullOrEmpty(sAppVersion))
            {
                dictProp.Add("app_version", sAppVersion);
            }
            
            Post("Installer launched TrueKey application", dictProp);
        }
    }
}

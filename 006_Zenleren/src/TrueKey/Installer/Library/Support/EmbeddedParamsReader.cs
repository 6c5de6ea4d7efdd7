using System;
using System.Collections.Specialized;
using System.IO;
using System.Diagnostics;
using Zenleren.TrueKey.Installer.Library.Support;
using TrueKey.YAP.Storage.WinRegistry;

namespace Zenleren.TrueKey.Installer.Library.Support
{
    using System.Linq;
    using System.Text;
    using Microsoft.Win32;

    class EmbeddedParamsReader
    {
        private static Logger logger = Logger.GetInstance();

        /// <summary>
        /// Returns true only when the marker was found; paramsFromFile is assigned only in that
        /// case. A missing marker ends the loop when ReadByte hits end of file and throws
        /// EndOfStreamException.
        /// </summary>
        private static bool readData(ref byte[] paramsFromFile)
        {
            bool bFound = false;            
            Stream fs = null;

            try
            {
                string sCurrentProcessFileName = Process.GetCurrentProcess().MainModule.FileName;
                logger.Debug("readData - currentProcessFileName:" + sCurrentProcessFileName);

                fs = File.Open(sCurrentProcessFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    long lFileSize = reader.BaseStream.Length;

                    // Only the last 5000 bytes are searched, so the params block and its marker
                    // must sit within that tail of the file.
                    long lStartPlace = lFileSize - 5000;

                    reader.BaseStream.Seek(lStartPlace, SeekOrigin.Begin);

                    byte[] pattern = new byte[] { 0x41, 0x4D, 0x4E, 0x43, 0x48, 0x5A, 0x00 };   //AMNCHZ +'\0'

                    logger.Debug("readData - total:" + lFileSize + " - posi:" + lStartPlace);
                    while (!bFound)
                    {
                        byte readedByte = reader.ReadByte();

                        // The marker is this 'H' followed by the 7-byte pattern; everything after
                        // the pattern up to end of file is the params block.
                        if (readedByte == 0x48)// check if the new byte signals start of pattern
                        {
                            logger.Debug("readData - found H !!");

                            byte[] nextBytes = reader.ReadBytes(pattern.Length);

                            if (pattern.SequenceEqual(nextBytes))// check if we have a pattern
                            {
                                long lCurrentFilePosition = reader.BaseStream.Position;

                                long lBytesToRead = lFileSize - lCurrentFilePosition;

                                logger.Debug("readData - pattern found, now read bytes:" + lBytesToRead);

                                // The cast is within range because the block is never longer than
                                // the 5000-byte tail.
                                paramsFromFile = reader.ReadBytes((int)lBytesToRead);
                                bFound = true;
                            }
                            else
                            {
                                logger.Debug("readData - other 7 chars not found...");
                                reader.BaseStream.Seek(-nextBytes.Length, SeekOrigin.Current);
                            }
                        }

                    } // end while
                }
            }
            catch (EndOfStreamException eEx)
            {
                logger.Error("EmbeddedParamsReader - readData: Pattern not found!!:" + eEx.Message);
            }
            catch (Exception ex)
            {
                logger.Error(ex.Message);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            return bFound;
        }

        /// <summary>
        /// Parse the URL string and extract all the expressions of the form "Key=ValuePair"
        /// in the form of Name-Value pairs.
        /// </summary>
        /// <param name="decodedURL"></param>
        /// <returns></returns>
        private static NameValueCollection ParseQueryString(string decodedURL)
        {
            NameValueCollection tempCollec = new NameValueCollection();
            // Parts without exactly one '=' or with an empty key or value are dropped. Duplicate
            // keys are all added, so Get joins them with commas, e.g. "a=1&b=&c=x=y&a=2" gives
            // a="1,2" only.
            string[] sParams = decodedURL.Split('&');
            foreach(string sParam in sParams)
            {
                string[] paramArray = sParam.Split('=');
                if(paramArray.Length == 2 && !string.IsNullOrEmpty(paramArray[0]) && !string.IsNullOrEmpty(paramArray[1]))
                {
                    tempCollec.Add(paramArray[0], paramArray[1]);
                }
            }

            return tempCollec;
        }

        /// <summary>
        /// Reads Healthy Cloud Params properly from EXE file
        /// It opens the exe file in "Read Mode" and scans the last 5000 bytes for an 'H'
        /// followed by the pattern "AMNCHZ" + '\0'; the bytes after the pattern are the params.
        /// </summary>
        /// <returns>hash map with params values</returns>
        public static NameValueCollection Read()
        {
            // Read the params from the installer exe file. 

            NameValueCollection tempCollec = new NameValueCollection();
            byte[] paramsFromFile = null;

            tempCollec.Add("affiliate_id", Settings.Default.DefaultAffId);
            tempCollec.Add("p", Settings.Default.DefaultClientID);

            Guid guid = Guid.NewGuid();
            tempCollec.Add("distinct_id", "INST:" + guid.ToString());

            if (readData(ref paramsFromFile))
            {
                try
                {
                    RegistryHelper registry = RegistryHelper.GetInstance();
                    // Non-ASCII bytes become '?'. The trim removes trailing NUL padding left after
                    // the params.
                    string sParams = Encoding.ASCII.GetString(paramsFromFile);

                    char[] cTrim = new char[] { '\0' };
                    string sParamsTrimmed = sParams.TrimEnd(cTrim);
                    string sParamsURLDecoded = Uri.UnescapeDataString(sParamsTrimmed);

                    bool bTrueKeyInstallFlow = InstallerUtils.IsTrueKeyInstalled();
                    if (bTrueKeyInstallFlow)
                    {
                        string sSameApp = GetAffiliateIdFromEmbeddedParams(sParamsURLDecoded);
                        object paramAffId = registry.GetRegValue("SOFTWARE\\\\TrueKey\\\\Params", "AffId", false);
                        var paramAffIdValue = (String)paramAffId != null? (String)paramAffId :  string.Empty;
                        
                        // for FTW utility for app harvesting will do a pass for update installer will not include HC, 
                        // we save the last params into our registry so that we could continue the app harvesting.
                        // However there is a user behavior or FTW supports different action after reboot, not carry forward affiliate id 1265,
                        // so we use the last params from the registry to handle this situation. US265614 CloundCare - Usability fix for FTW based de-detection
                        if (sSameApp.Equals("1265") && !paramAffIdValue.Equals("1265"))
                        {
                            object paramValue = registry.GetRegValue("SOFTWARE\\\\TrueKey\\\\Params", "HnC", false);
                            if (paramValue != null)
                            {
                                sParamsTrimmed = (String)paramValue;

                            }
                            else
                            {
                                sParamsTrimmed = string.Empty;
                            }

                            sParamsURLDecoded = Uri.UnescapeDataString(sParamsTrimmed);

                            // Contains is a plain substring test, so any occurrence of the text
                            // counts as present.
                            if (!sParamsURLDecoded.Contains("affiliate_id"))
                            {
                                // An empty saved AffId appends "affiliate_id=", which the parser
                                // drops, so the default affiliate_id ends up in the result.
                                sParamsURLDecoded += "&affiliate_id=" + paramAffIdValue;
                            }

                            if (!sParamsURLDecoded.Contains("distinct_id"))
                            {
                                // Since we are going to start doing the app harvesting and we don't have distinct_id
                                // pass the one from the registry 
                                string sDistinctID = InstallerUtils.GetDistinctIdFromRegistry();
                                sParamsURLDecoded += "&distinct_id=" + sDistinctID;
                            }
                        }                        
                    }

                    logger.Debug("Read - sParamsURLDecoded:" + sParamsURLDecoded);
                    NameValueCollection parsedCollec = ParseQueryString(sParamsURLDecoded);
                    // The defaults above stay for the keys that the params lack.
                    foreach (string key in tempCollec.AllKeys)
                    {
                        if (parsedCollec.Get(key) == null)
                        {
                            parsedCollec.Add(key, tempCollec.Get(key));
                        }
                    }
                    tempCollec = parsedCollec;
                    // HnC keeps the params before URL decoding: either the embedded block or the
                    // registry value from the 1265 branch.
                    tempCollec.Add("HnC", sParamsTrimmed);

                    //Get and save the no app mode value so that we can use
                    //it in Post-install to configure the registry appropriately
                    string noApp = tempCollec.Get("_inst_flag_no_app");
                    
                    // NoAppMode is 1 whenever the flag is present and not exactly "0", and 0 when
                    // it is absent.
                    registry.SetRegValue(@"SOFTWARE\Intel Security\True Key", "NoAppMode",
                            noApp != null && noApp != "0" ? 1 : 0, RegistryValueKind.DWord, false);
                }
                catch (Exception ex)
                {
                    logger.Error("EmbeddedParamsReader::Read - " + ex.Message);
                }
            }
            else
            {
                logger.Error("readData failed - no params found");
            }

            return tempCollec;
        }

        private static string GetAffiliateIdFromEmbeddedParams(string decodedURL)
        {
            string affiliateid = string.Empty;
            string affiliteIDKey = "affiliate_id";

            string[] sParams = decodedURL.Split('&');
            foreach (string sParam in sParams)
            {
                string[] paramArray = sParam.Split('=');
                if (paramArray.Length == 2 && !string.IsNullOrEmpty(paramArray[0]) && !string.IsNullOrEmpty(paramArray[1]) && paramArray[0].Equals(affiliteIDKey))
                {
                    affiliateid = paramArray[1];
                    break;
                }
            }

            return affiliateid;
        }

    }
}

/*
 * Builds the installer's parameter collection from an INI file. It reads affiliate_id,
 * branding_id, distinct_id and p from fixed sections, applying defaults where values are missing.
 * It then packs the non-blank keys of the HnC section into one URI-escaped query string stored
 * under "HnC". A generated distinct_id is written back to the file, so later reads reuse the same
 * id.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System;
using System.Linq;

namespace Zenleren.TrueKey.Installer.Library.Support
{
    
    class ConfigFileParamsReader
    {

        private static Logger logger = Logger.GetInstance();

        /// <summary>
        /// Produces key=value pairs, one per value, with '=' and '&amp;' themselves escaped, so the
        /// whole result is a single escaped token. For example, a=1 2 and b=x give
        /// "a%3D1%202%26b%3Dx". Any exception yields an empty string.
        /// </summary>
        private static String ToURIEscapedQueryString(NameValueCollection nvc)
        {
            string param = string.Empty;
            try
            {
                var array = (from key in nvc.AllKeys
                             from value in nvc.GetValues(key)
                             select String.Format("{0}{1}{2}", Uri.EscapeDataString(key), Uri.EscapeDataString("="), Uri.EscapeDataString(value))).ToArray();

                
                param = string.Join(Uri.EscapeDataString("&"), array);
            }
            catch(Exception)
            {   
            }
            return param;
        }

        public static NameValueCollection Read(String filename)
        {
            NameValueCollection namevalueCollection = new NameValueCollection();
            ConfigFileHelper cfh = new ConfigFileHelper(filename);

            // Check the param section for affiliate_id
            String affid = cfh.GetValue("params", "affiliate_id");
            // A blank or whitespace-only value counts as missing and falls back to the settings
            // default.
            if (!string.IsNullOrWhiteSpace(affid))
            {
                namevalueCollection.Add("affiliate_id", affid);
                logger.Info("ConfigFileParamsReader::Read - Affid value found in config file: " + affid);
            }
            else
            {
                namevalueCollection.Add("affiliate_id", Settings.Default.DefaultAffId);
                logger.Info("ConfigFileParamsReader::Read - AffID value not found in config file, using the default one: " + Settings.Default.DefaultAffId);
            }

            // Check the params section for branding_id
            String branding = cfh.GetValue("params", "branding_id");
            // branding_id has no default and is added only when it is present.
            if (!string.IsNullOrWhiteSpace(branding))
            {
                namevalueCollection.Add("branding_id", branding);
                logger.Info("ConfigFileParamsReader::Read - BrandingID value found in config file: " + branding);
            }


            // Check the HnC section for distinct_id
            String distinct_id = cfh.GetValue("HnC", "distinct_id");
            if (!string.IsNullOrWhiteSpace(distinct_id))
            {
                namevalueCollection.Add("distinct_id", distinct_id);
                logger.Info("ConfigFileParamsReader::Read - DistinctID value found in config file: " + distinct_id);
            }
            else
            {
                // The same GUID is used for both the returned value and the value written to the
                // file, so both hold an identical id.
                Guid g = Guid.NewGuid();
                namevalueCollection.Add("distinct_id", "INST:" + g.ToString());
                cfh.IniWriteValue("HnC", "distinct_id", "INST:" + g.ToString());
                logger.Info("ConfigFileParamsReader::Read - DistinctID value not found in config file: INST:" + g.ToString());
            }

            // Check the params section for p
            String sp = cfh.GetValue("params", "p");
            if (!string.IsNullOrWhiteSpace(sp))
            {
                namevalueCollection.Add("p", sp);
                logger.Info("ConfigFileParamsReader::Read - ClientID value found in config file: " + sp);
            }
            else
            {
                // The fallback client id here is a fixed literal, not the DefaultClientID setting.
                namevalueCollection.Add("p", "tk_desktop_silent");
                logger.Info("ConfigFileParamsReader::Read - ClientID value not found in config file: tk_desktop_silent");
            }

            // Check the HnC section
            List<String> keys = cfh.GetSectionKeys("HnC");
            if (keys.Count > 0)
            {
                NameValueCollection nvcHnC = new NameValueCollection();

                logger.Info("ConfigFileParamsReader::Read - About to read keys in the HnC section");
                for (int i = 0; i < keys.Count; i++)
                {
                    var key = keys[i];
                    // Max limit of keys for HnC is 256
                    if (i < 256)
                    {
                        // Check for HnC keys
                        String temp = cfh.GetValue("HnC", key);
                        // Keys with blank values are logged and left out of the packed string.
                        if (!string.IsNullOrWhiteSpace(temp))
                        {
                            nvcHnC.Add(key, temp);
                            // campaign_id is matched ignoring case and is also copied to the top
                            // level, where MixPanelHelper reads it.
                            if (key.Equals("campaign_id", StringComparison.OrdinalIgnoreCase))
                            {
                                // move campaign_id to root
                                namevalueCollection.Add("campaign_id", temp);
                            }
                            logger.Info("ConfigFileParamsReader::Read - The following key" + key + " in HnC sections contains a valid value: " + temp);
                        }
                        else
                        {
                            logger.Info("ConfigFileParamsReader::Read - The following key in HnC sections contains an invalid value" + key);
                        }
                    }
                }
                String hncEscaped = ToURIEscapedQueryString(nvcHnC);
             
                // "HnC" is added whenever the section has keys, even if every value was blank, in
                // which case it holds an empty string.
                namevalueCollection.Add("HnC", hncEscaped);
            }
            else
            {
                logger.Info("ConfigFileParamsReader::Read - There were no keys on the HnC section");
            }

            return namevalueCollection;
        }

    }
}

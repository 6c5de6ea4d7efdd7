/*
 * Wraps an INI file helper for one file and exposes three operations: reading a value, listing the
 * keys of a section, and writing a value.
 */
namespace Zenleren.TrueKey.Installer.Library.Support
{
    using System;
    using System.Collections.Generic;

    public class ConfigFileHelper
    {
        IniFile inifFH;

        private static Logger logger = Logger.GetInstance();

        public ConfigFileHelper(String filename)
        {
            inifFH = new IniFile(filename);
        }
        public string GetValue(String section, String key)
        {
            // Passes the key before the section to ReadValue, which is the reverse of this
            // method's own parameter order.
            return (inifFH.ReadValue(key, section));
        }

        public List<String> GetSectionKeys(string section)
        {
            return inifFH.ReadKeysInSection(section);
        }

        public void IniWriteValue(String section, String key, String value)
        {
            inifFH.IniWriteValue(section, key, value);
        }

        ~ConfigFileHelper()
        { 
        }
    }
}

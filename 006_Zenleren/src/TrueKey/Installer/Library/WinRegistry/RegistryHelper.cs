using System.Collections.Specialized;
using Microsoft.Win32;
using Zenleren.TrueKey.Installer.Library;

namespace TrueKey.YAP.Storage.WinRegistry
{
    /// <summary>
    /// Installer access to HKLM. wow64 selects the 64-bit registry view, else the process's own.
    /// A missing key or value reads as null.
    /// </summary>
    class RegistryHelper
    {
        private const string ParamsKey = @"SOFTWARE\TrueKey\Params";
        private const string PreInstallKey = @"SOFTWARE\TrueKey\PreInstall";

        private static readonly RegistryHelper instance = new RegistryHelper();

        public static RegistryHelper GetInstance()
        {
            return instance;
        }

        public object GetRegValue(string key, string name, bool wow64)
        {
            using (RegistryKey k = BaseKey(wow64).OpenSubKey(key))
            {
                return k == null ? null : k.GetValue(name);
            }
        }

        public void SetRegValue(string key, string name, object value, RegistryValueKind kind, bool wow64)
        {
            using (RegistryKey k = BaseKey(wow64).CreateSubKey(key))
            {
                k.SetValue(name, value, kind);
            }
        }

        /// <summary>
        /// InstallInfo\Version under the app's key, written by the app's own setup.
        /// </summary>
        public string GetTrueKeyVersion()
        {
            return GetRegValue(Settings.Default.WinRegistryYapClientPath + Settings.Default.WinRegistryInstallInfoSubPath, "Version", false) as string;
        }

        public string GetCurrentWindowsBuild()
        {
            return GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentBuild", false) as string;
        }

        /// <summary>
        /// Stores the ids under the value names the uninstaller and EmbeddedParamsReader read back.
        /// </summary>
        public static void WriteConfigurationParamsIntoTheRegistry(NameValueCollection paramsCollection)
        {
            Write(ParamsKey, paramsCollection);
        }

        public static void WriteConfigurationPreInstallIntoTheRegistry(NameValueCollection paramsCollection)
        {
            Write(PreInstallKey, paramsCollection);
        }

        private static void Write(string key, NameValueCollection paramsCollection)
        {
            string[,] names = { { "distinct_id", "DistinctId" }, { "p", "p" }, { "affiliate_id", "AffId" }, { "HnC", "HnC" } };
            for (int i = 0; i < names.GetLength(0); i++)
            {
                string value = paramsCollection[names[i, 0]];
                if (value != null) instance.SetRegValue(key, names[i, 1], value, RegistryValueKind.String, false);
            }
        }

        private static RegistryKey BaseKey(bool wow64)
        {
            return RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, wow64 ? RegistryView.Registry64 : RegistryView.Default);
        }
    }
}

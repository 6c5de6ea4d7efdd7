using TrueKey.YAP.Storage.WinRegistry;

namespace Zenleren.TrueKey.Installer.Library.Support
{
    class InstallerUtils
    {
        /// <summary>
        /// Installed means the app's setup wrote its install folder under InstallInfo.
        /// </summary>
        public static bool IsTrueKeyInstalled()
        {
            return RegistryHelper.GetInstance().GetRegValue(Settings.Default.WinRegistryYapClientPath + Settings.Default.WinRegistryInstallInfoSubPath, Settings.Default.InstallDirKey, false) != null;
        }

        /// <summary>
        /// The id saved by an earlier install, or an empty string.
        /// </summary>
        public static string GetDistinctIdFromRegistry()
        {
            return RegistryHelper.GetInstance().GetRegValue(@"SOFTWARE\TrueKey\Params", "DistinctId", false) as string ?? string.Empty;
        }
    }
}

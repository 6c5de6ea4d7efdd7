using System;
using System.IO;
using System.Security.Principal;
using Microsoft.Win32;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// HKLM values the UI and the uninstaller read and write. A missing key or value reads as null.
    /// </summary>
    public class RegistryHelper
    {
        private const string ClientKey = @"SOFTWARE\TrueKey\";
        private const string InstallInfoKey = ClientKey + "InstallInfo";
        internal const string SettingsKey = ClientKey + "Settings";
        private const string AgentKey = @"SOFTWARE\ZenleRen\Agent";
        private const string AccountPictureKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\AccountPicture\Users\";

        private static readonly RegistryHelper instance = new RegistryHelper();
        private static readonly UILogger logger = new UILogger();

        private RegistryHelper()
        {
        }

        public static RegistryHelper GetInstance()
        {
            return instance;
        }

        public object GetRegValue(string key, string name)
        {
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
            {
                return k == null ? null : k.GetValue(name);
            }
        }

        private void SetRegValue(string key, string name, object value, RegistryValueKind kind)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue(name, value, kind);
            }
        }

        /// <summary>
        /// The welcome screen shows until an enrollment turns it off; no value means it shows.
        /// </summary>
        public bool GetShowWelcomeScreenValue()
        {
            return Convert.ToInt32(GetRegValue(SettingsKey, "ShowWelcomeScreen") ?? 1) != 0;
        }

        public void SetShowWelcomeScreenValue(bool show)
        {
            SetRegValue(SettingsKey, "ShowWelcomeScreen", show ? 1 : 0, RegistryValueKind.DWord);
        }

        public void SetRestartingPendingValue(bool pending)
        {
            SetRegValue(InstallInfoKey, "RestartingPending", pending ? 1 : 0, RegistryValueKind.DWord);
        }

        public string GetInstallationPath()
        {
            return GetRegValue(InstallInfoKey, "InstallDir") as string ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).Replace(" (x86)", ""), @"TrueKey\");
        }

        /// <summary>
        /// Path of the vendor installer tool (it may end with the tool's file name).
        /// </summary>
        public string GetZenleRenInstallationPath()
        {
            return GetRegValue(AgentKey, "InstallPath") as string ?? string.Empty;
        }

        /// <summary>
        /// The account picture Windows keeps for the user, or null when there is none.
        /// </summary>
        public byte[] LoadProfilePicture(string domain, string userName)
        {
            try
            {
                string sid = new NTAccount(domain, userName).Translate(typeof(SecurityIdentifier)).Value;
                string file = GetRegValue(AccountPictureKey + sid, "Image240") as string;
                return file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
            }
            catch (Exception ex)
            {
                logger.Error("RegistryHelper::LoadProfilePicture " + ex.Message);
                return null;
            }
        }
    }
}

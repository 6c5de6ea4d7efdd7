using System;

namespace ZenleRen.YAP.UI
{
    /// <summary>
    /// UI timings and options from HKLM SOFTWARE\TrueKey\Settings (defaults when absent). Values
    /// are read once and again by PreLoadSettings; times are in milliseconds.
    /// </summary>
    public class SettingsHelper
    {
        private static readonly SettingsHelper instance = new SettingsHelper();

        private int recognizedOKTimeout;
        private int isAliveRetriesDelay;
        private bool showTryNowScreen;

        private SettingsHelper()
        {
            PreLoadSettings();
        }

        public static SettingsHelper GetInstance()
        {
            return instance;
        }

        public bool IsAvatarShownOnMatch { get; private set; }

        public FaceLivenessType BlinkMatch { get; private set; }

        /// <summary>Delay before the first frame feedback changes.</summary>
        public int T0 { get; private set; }

        /// <summary>Shortest time a feedback message stays on screen.</summary>
        public int T2 { get; private set; }

        public int GetRecognizedOKTimeout() { return recognizedOKTimeout; }

        public int GetIsAliveRetriesDelay() { return isAliveRetriesDelay; }

        public bool GetShowTryNowScreenValue() { return showTryNowScreen; }

        public void PreLoadSettings()
        {
            IsAvatarShownOnMatch = Read("ShowAvatarOnMatch", 0) != 0;
            BlinkMatch = (FaceLivenessType)Read("BlinkMatch", (int)FaceLivenessType.None);
            T0 = Read("T0", 2000);
            T2 = Read("T2", 2000);
            recognizedOKTimeout = Read("RecognizedOKTimeout", 1500);
            isAliveRetriesDelay = Read("IsAliveRetriesDelay", 1000);
            showTryNowScreen = Read("ShowTryNowScreen", 1) != 0;
        }

        private static int Read(string name, int defaultValue)
        {
            try
            {
                return Convert.ToInt32(RegistryHelper.GetInstance().GetRegValue(RegistryHelper.SettingsKey, name) ?? defaultValue);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }
    }
}

/*
 * Holds a process-wide, read-once view of the install mode and backend environment taken from
 * settings. The single instance is built on first use, after which isRpMode and isBeta only report
 * the stored values, so settings changed later are not seen.
 */
using System;

namespace ZenleRen.YAP.Service.Common
{
    public sealed class EnvironmentHelper
    {
        private enum EnvironmentType
        {
            DEFAULT,
            BETA
        }

        private enum InstallMode
        {
            FULL = 0,
            MIN = 1,
            RP = 3
        }

        private const string RP_AFFID = "1319";
        private const string BETA_ENV = "beta";
        private EnvironmentType _environmentType = EnvironmentType.DEFAULT;
        private InstallMode _installMode = InstallMode.FULL;

        private static readonly EnvironmentHelper instance = new EnvironmentHelper();

        /// <summary>
        /// An explicit static constructor stops the type being marked beforefieldinit, so the
        /// instance is built when the class is first touched.
        /// </summary>
        static EnvironmentHelper()
        {
        }

        private EnvironmentHelper()
        {
            // Beta is checked only in RP mode; any other affiliate id leaves FULL and DEFAULT.
            if (RP_AFFID.Equals(SettingsHelper.GetAffId(), StringComparison.InvariantCultureIgnoreCase))
            {
                _installMode = InstallMode.RP;
                string environmentTypeField = SettingsHelper.GetBackendEnvironment();
                if (!string.IsNullOrWhiteSpace(environmentTypeField) &&
                    environmentTypeField.Equals(BETA_ENV, StringComparison.InvariantCultureIgnoreCase))
                {
                    _environmentType = EnvironmentType.BETA;
                }
            }
        }

        public static EnvironmentHelper Instance
        {
            get
            {
                return instance;
            }
        }

        public bool isRpMode()
        {
            return _installMode == InstallMode.RP;
        }

        public bool isBeta()
        {
            return _environmentType == EnvironmentType.BETA;
        }
    }
}

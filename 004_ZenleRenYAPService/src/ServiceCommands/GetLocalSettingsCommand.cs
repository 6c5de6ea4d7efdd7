/*
 * Resolves one local preference setting by id for the current user. It reads the encrypted row
 * from the user-settings table and decrypts it into a YAPLocalSetting. If the user table has no
 * value for the id, it copies the row from the default-settings table into a new user-settings
 * entry tagged with the current user and marked as displayed and supported, then returns that
 * entry. Execute must run before GetLocalSettings, which otherwise returns a freshly constructed
 * YAPLocalSetting. Failures, including exceptions from the data layer, make Execute return false.
 */
using System;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data.DTO;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Command to get Local preferences settings from LocalSettings table
    /// </summary>
    internal class GetLocalSettingsCommand : AbstractCommand
    {
        #region Private Properties

        private static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Id used both for the user-table lookup and for the default-table fallback.
        /// </summary>
        private string settingId;
        private YAPLocalSetting setting;

        #endregion
        
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public GetLocalSettingsCommand(string id)
        {
            this.setting = new YAPLocalSetting();
            this.settingId = id;
        }

        #endregion

        #region AbstractCommand Members

        /// <summary>
        /// Method to get the local setting.
        /// It will fetch local preference settings from LocalUserSettings table in Data Base
        /// </summary>
        public override bool Execute()
        {
            logger.Debug("GetLocalSettingsCommand: Execute: Start");

            bool executed = false;

            DataEncryptor encryptor = new DataEncryptor();

            // Fetched outside the try block, so an exception from GetWuser reaches the caller
            // instead of being logged and turned into false.
            string symid = McBioCloudAPIsHelpers.GetWuser();

            try
            {
                LocalUserSetting settingValue = new LocalUserSetting();

                settingValue = McBioDBService.GetDefaultDAO("").GetLocalUserSettingInfoById(this.settingId);

                // A null value means the user table holds no entry for this id; the fallback below
                // then tries the defaults.
                if (settingValue.value != null)
                {
                    logger.Debug("GetLocalSettingsCommand: Execute: setting found on LocalUserSettings table for setting: " + this.settingId);

                    setting.Profile_id = encryptor.DecryptToString(settingValue.profile_id);

                    // The stored profile is reported only when it matches the current user. A row
                    // owned by another user, or one with no profile, comes back with an empty
                    // Profile_id while its other fields are still returned.
                    if (symid != setting.Profile_id || setting.Profile_id == string.Empty)
                    {
                        setting.Profile_id = string.Empty;
                    }

                    setting.ID = settingValue.id;
                    setting.Value = encryptor.DecryptToString(settingValue.value);
                    setting.Supported = encryptor.DecryptToString(settingValue.supported);
                    setting.Display = encryptor.DecryptToString(settingValue.display);

                    logger.Debug("GetLocalSettingsCommand: Execute: values found on LocalUserSettings table for setting: " + this.settingId);

                    executed = true;
                }
                else
                {
                    logger.Debug("GetLocalSettingsCommand: Execute: setting not found on LocalUserSettings table");

                    LocalDefaultSetting dftSettingValue = new LocalDefaultSetting();

                    dftSettingValue = McBioDBService.GetDefaultDAO("").GetLocalDefaultSettingInfoById(this.settingId);

                    if (dftSettingValue.value != null)
                    {
                        logger.Debug("GetLocalSettingsCommand: Execute: setting found on LocalDefaultSettings table for setting: " + this.settingId);

                        // The default value is copied as stored and later passed to
                        // DecryptToString, so it is treated as already encrypted. Profile, display
                        // and supported are encrypted here.
                        settingValue.id = dftSettingValue.id;
                        settingValue.value = dftSettingValue.value;
                        // The new row records the current user as its profile.
                        settingValue.profile_id = encryptor.Encrypt(symid);
                        settingValue.display = encryptor.Encrypt("true");
                        settingValue.supported = encryptor.Encrypt("true");
                        
                        // When creation fails, setting keeps whatever it held before and Execute
                        // returns false.
                        if (McBioDBService.GetDefaultDAO("").CreateNewLocalUserSetting(settingValue)==false)
                        {
                            logger.Debug("GetLocalSettingsCommand: Execute: unable to create entry on LocalUserSetting table for setting");

                            executed = false;
                        }
                        else
                        {
                            logger.Debug("GetLocalSettingsCommand: Execute: entry for setting successfully created on LocalUserSettings table");

                            // Fields are read back by decrypting what was just stored, the same
                            // way a later lookup of this row decrypts the user-table values.
                            setting.ID = settingValue.id;
                            setting.Value = encryptor.DecryptToString(settingValue.value);
                            setting.Display = encryptor.DecryptToString(settingValue.display);
                            setting.Supported = encryptor.DecryptToString(settingValue.supported);
                            setting.Profile_id = encryptor.DecryptToString(settingValue.profile_id);

                            logger.Error("GetLocalSettingsCommand: Execute: values found on for setting");

                            executed = true;
                        }
                    }
                    else
                    {
                        logger.Debug("GetLocalSettingsCommand: Execute: entry not found on LocalDefaultSettings table for setting: " + this.settingId);

                        executed = false;
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Exceptions are reported locally and remotely, and the command returns false.
                string msg = "Exception: " + ex.Message;

                ReportLogHelper reportLogHelper = new ReportLogHelper();
                reportLogHelper.LogData(string.Empty, msg, "GetLocalSettingsCommand - Execute", ex.StackTrace, RPC.LogDataSeverity.LOG_SEVERITY_ERROR, RPC.LogTarget.LOCAL_AND_REMOTE, null, null);
                 
                logger.Error(msg);

                executed = false;
            }

            return executed;
        }
        #endregion

        #region  Public Methods
        /// <summary>
        /// Method to retrieve LocalSettings
        /// </summary>
        public YAPLocalSetting GetLocalSettings()
        {
            return setting;
        }
        #endregion

    }
}

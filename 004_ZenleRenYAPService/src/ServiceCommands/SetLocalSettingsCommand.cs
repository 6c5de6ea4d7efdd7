/*
 * Stores one local user setting, identified by id, after checking the new value against the
 * allowed values kept in the default-settings table. Execute first diverts the enable-CP setting
 * id to SettingsHelper. For any other id it loads the default entry, which fills the setting's
 * Available_values, validates the value and then creates or updates the encrypted row through the
 * DAO. The load must come before validation because isValidSettingValue reads Available_values,
 * which only the load assigns.
 */
namespace ZenleRen.YAP.Service.ServiceCommands {
    using ZenleRen.YAP.Service.BaseObjects;
    using ZenleRen.YAP.Service.Common;
    using ZenleRen.YAP.Service.Data;
    using ZenleRen.YAP.Service.Data.DTO;
    using ZenleRen.YAP.Service.Logging;
    using ZenleRen.YAP.Service.RPC;
    using System;
    using System.Linq;

    internal class SetLocalSettingsCommand : AbstractCommand {
        private static ServiceLogger logger = new ServiceLogger();
        private string settingId;
        /// <summary>
        /// Incoming setting. Execute writes Available_values onto it from the default entry, so the
        /// caller's object is changed.
        /// </summary>
        private YAPLocalSetting setting;

        public SetLocalSettingsCommand( YAPLocalSetting localSetting, string id) {
            settingId = id;
            setting = localSetting;
        }

        public override bool Execute() {
            logger.Debug( "SetLocalSettingCommand::Execute entered");
            bool isSuccess = false;

            try {

                // The enable-CP id returns true here with no default lookup, no validation and no
                // database write.
                if( CheckAndHandleEnableDisableCp()) {
                    return true;
                }

                DataEncryptor encryptor = new DataEncryptor();

                // No default entry for this id means the id is unknown, and Execute returns false
                // without writing anything.
                if(!ObtainLocalDefaultSettingValues(encryptor)) {
                    return isSuccess;
                }
                
                if( isValidSettingValue(setting.Value)) {
                    LocalUserSetting storedUserSetting = McBioDBService.GetDefaultDAO( "").GetLocalUserSettingInfoById( settingId);

                    // The DAO method is picked once and handed to CreateOrUpdateSettingEntry, so
                    // the create and update paths share the same field encryption.
                    Func<LocalUserSetting, bool> CreateOrUpdateSettings;

                    // A stored row with a null value is treated as absent; the new object carries
                    // only the id until its fields are filled in.
                    if( storedUserSetting.value == null) {
                        // create a new entry on DB
                        storedUserSetting = new LocalUserSetting() { id = settingId };

                        CreateOrUpdateSettings = McBioDBService.GetDefaultDAO( "").CreateNewLocalUserSetting;
                    }
                    else {
                        // update
                        CreateOrUpdateSettings = McBioDBService.GetDefaultDAO( "").UpdateLocalUserSettings;
                    }

                    isSuccess = CreateOrUpdateSettingEntry( CreateOrUpdateSettings, encryptor, storedUserSetting);
                }
                else {
                    logger.Error( "SetLocalSettingCommand::invalid Setting");
                }
            }
            catch( Exception ex) {

                // Covers format errors thrown during validation as well as DAO failures; both end
                // in a false return.
                string exceptionMsg = "SetLocalSettingCommand - Exception: " + ex.Message;

                ReportLogHelper reportLogHelper = new ReportLogHelper();

                reportLogHelper.LogData( string.Empty,
                                         exceptionMsg,
                                         "SetLocalSettingsCommand - Execute",
                                         ex.StackTrace,
                                         LogDataSeverity.LOG_SEVERITY_ERROR,
                                         LogTarget.LOCAL_AND_REMOTE,
                                         null, null );

                logger.Error( exceptionMsg);

                isSuccess = false;
            }

            return isSuccess;
        }

        /// <summary>
        /// Encrypts all four fields of the incoming setting onto the row and returns the DAO
        /// method's own result. On update the row is the one read from the database, so its id is
        /// kept.
        /// </summary>
        private bool CreateOrUpdateSettingEntry( Func<LocalUserSetting, bool> CreateOrUpdateSettings,
                                                 DataEncryptor encryptor,
                                                 LocalUserSetting localUserSetting) {
            localUserSetting.value = encryptor.Encrypt( setting.Value);
            localUserSetting.display = encryptor.Encrypt( setting.Display);
            localUserSetting.supported = encryptor.Encrypt( setting.Supported);
            localUserSetting.profile_id = encryptor.Encrypt( setting.Profile_id);

            return CreateOrUpdateSettings( localUserSetting);
        }

        private bool CheckAndHandleEnableDisableCp() {
            bool isHandled = false;

            // Ordinal, case-insensitive match against the configured id, so an id that differs
            // only in case is still diverted.
            if( string.Compare( settingId, YAPServiceSettings.Default.EnableCPSetting, StringComparison.OrdinalIgnoreCase) == 0) {
                logger.Debug( "SetLocalSettingCommand::Execute CheckAndHandleEnableDisableCP - Handled - set to: " + setting.Value);
                // Convert.ToBoolean accepts "true" or "false" in any case. Any other text throws
                // FormatException, which Execute's catch turns into a false return.
                SettingsHelper.SetEnableCP( Convert.ToBoolean(setting.Value));
                isHandled = true;
            }
            else {
                logger.Debug( "SetLocalSettingCommand::Execute CheckAndHandleEnableDisableCP - Not handled ");
            }

            return isHandled;
        }

        private bool ObtainLocalDefaultSettingValues(DataEncryptor encryptor) {
            bool isSuccess = false;

            LocalDefaultSetting storedDefaultSetting = McBioDBService.GetDefaultDAO( "").GetLocalDefaultSettingInfoById( settingId);

            // A row with a null id counts as not found, the same as a null row.
            if( storedDefaultSetting != null && storedDefaultSetting.id != null) {
                isSuccess = true;

                // Available values are stored encrypted and are decrypted here into the setting
                // that validation reads next.
                setting.Available_values = encryptor.DecryptToString( storedDefaultSetting.available_values);

                logger.Debug( "LocalDefaultSetting :: default values obtained");                          
            }
            else {
                logger.Debug( "LocalDefaultSetting :: entry was not found");
            }

            return isSuccess;
        }

        /// <summary>
        /// Checks Available_values in three formats, in this order: a pipe-separated integer range,
        /// a marker containing **ANY_ that accepts every value, and otherwise a semicolon-separated
        /// list.
        /// </summary>
        private bool isValidSettingValue(string value) {
            logger.Debug( "SetLocalSettingCommand::isValidSettingValue entered");
            logger.Debug( "SetLocalSettingCommand:: setting ID: " + setting.ID);
            logger.Debug( "SetLocalSettingCommand:: setting Available_values: " + setting.Available_values);
            logger.Debug( "SetLocalSettingCommand:: value to check: " + value);

            bool isValid = false;

            if( setting.Available_values.Contains( "|")) {
                // The available values are expressed as a range of numbers

                logger.Debug( "SetLocalSettingCommand::isValidSettingValue available values contain a range of integer numbers");

                // e.g. 10|110
                string[] rangeOfNumbers = setting.Available_values.Split( '|');

                // Only the first two parts are read, and both bounds are inclusive: with 10|110,
                // the values 10 and 110 pass and 111 fails. A value that is not numeric throws
                // FormatException here.
                int minValue = Convert.ToInt32( rangeOfNumbers[0]);
                int maxValue = Convert.ToInt32( rangeOfNumbers[1]);
                int valueToCheck = Convert.ToInt32( value);

                if( valueToCheck >= minValue  &&  valueToCheck <= maxValue) {
                    isValid = true;
                }
            }
            else if( setting.Available_values.Contains( "**ANY_")) {
                // We accept any value
                isValid = true;
            }
            else {
                // The value is lowercased before the lookup but the list entries are not. With
                // on;off, the value ON passes as on, while a list entry written as On can never
                // match.
                string[] supportedValues = setting.Available_values.Split( ';');

                if( supportedValues.Contains( value.ToLower())) {
                    logger.Debug( "SetLocalSettingCommand:: values contains " + value);
                    isValid = true;
                }
            }

            return isValid;
        }
    }
}

/*
 * Resolves the service's install, data, database and vault paths once, when the type loads, and
 * reads and writes its configuration from two stores: the local machine registry and an encrypted
 * local settings database. The static constructor runs GetInstallationPath, GetAppDataLocalPath,
 * GetDataBaseFilePath and GetVaultPath in that order and keeps their results in static readonly
 * fields that nothing else can change later. Registry reads take one of two routes: raw advapi32
 * calls in GetRegValue, which decode each value by its stored type, or the managed GetRegistryKey
 * and OpenRegistryHive helpers behind GetRegistrySubKey. The typed getters for matching, camera,
 * watchdog and promotion settings each pass an id to GetSetting, convert the decrypted string, and
 * keep a hard-coded default when anything throws. The CSP getters at the end keep registry results
 * in private static fields so later calls can skip the registry, except GetAffId, which clears its
 * field on every call.
 */
namespace ZenleRen.YAP.Service.Common
{
    using Microsoft.Win32;
    using ZenleRen.YAP.Service;
    using ZenleRen.YAP.Service.RPC;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data.SQLite;
    using System.DirectoryServices.AccountManagement;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Text;
    using ZenleRen.YAP.Service.BaseObjects;
    using ZenleRen.YAP.Service.Data.DTO;
    using ZenleRen.YAP.Service.Data;
    using static ZenleRen.YAP.Service.RPC.YAPConstants;
    using System.Linq;
    using ZenleRen.YAP.Security;
    using ZenleRen.YAP.Service.Logging;

    public class SettingsHelper
    {
        /// <summary>
        /// Chooses which value name GetPortKey returns: TEST selects the test name, and DEFAULT or
        /// any other value selects the default name.
        /// </summary>
        public enum ThriftPortKey
        {
            DEFAULT = 0,
            TEST
        }

        // Local setting keys
        private const string MatchTimeoutKey = "OS_LOGIN_T3_TOTAL_MATCH_SESSION_TIMEOUT";
        /// <summary>
        /// Like MatchTimeoutKey above, these are setting ids passed to GetSetting, which looks each
        /// one up first as a per-user row and then as a default row in the local settings database.
        /// </summary>
        private const string MatchTimeoutKeyForHybridEnrollment = "HYBRID_ENROLLMENT_TOTAL_MATCH_SESSION_TIMEOUT";
        private const string MatchTimeoutKeyForMatchByEmail = "LOCAL_MATCH_BY_EMAIL_TOTAL_MATCH_SESSION_TIMEOUT";
        private const string CameraControlKey = "BCA_CAMERA_CONTROL";
        private const string FacePositionControlGuideKey = "BCA_FACE_POSITION_GUIDE";
        private const string BlinkEnrollmentKey = "BCA_BLINK_DETECTION_ENROLLMENT";
        private const string OperationsWatchdogKey = "SERVICE_OPERATIONS_WATCHDOG_TICK_IN_MIN";
        private const string OSPromotionURLKey = "OS_PROMOTION_URL";
        private const string OSPromotionUpdatePolicy = "AUTH_SESSIONS_UPDATE_POLICY";
        private const string OSPromotionNumberUsersToPromote = "OS_LOGIN_NUMBER_OF_USERS_TO_PROMOTE";
        private const string OSPromotionNumberPostRetries = "OS_LOGIN_ACTIVE_SESSION_CALL_RETRIES";
        /// <summary>
        /// These two are registry value names rather than setting ids; CurrentBuild is read both
        /// from the install-info key and from the system CurrentVersion key, and the two results
        /// are compared.
        /// </summary>
        private const string OSInstalledVersion = "OSInstalledVersion";
        private const string OSInstalledBuild = "CurrentBuild";
        private const string FaceDetectionDotsEnabledKey = "FaceDetectionDotsEnabled";

        /// <summary>
        /// constants
        /// </summary>
        /// 
        // Key query value
        public const int KEY_READ = 131097;
        // Key set value
        public const int KEY_WRITE = 131078;
        // Query value of Registry
        public const int KEY_QUERY_VALUE = 0x01;
        // Set value of Registry
        public const int KEY_SET_VALUE = 0x02;
        // Key WOW64
        public const int KEY_WOW64_64KEY = 0x0100;
        /// <summary>
        /// Access flags for RegOpenKeyEx. GetRegValue combines KEY_READ with KEY_WOW64_64KEY so
        /// that the 64-bit registry view is read even from a 32-bit process, and OpenRegistryHive
        /// casts the two WOW64 flags to RegistryView.
        /// </summary>
        public const int KEY_WOW64_32KEY = 0x0200;

        // Registry type
        public const int REG_NONE = 0;//	No value type
        /// <summary>
        /// Type codes that RegQueryValueEx returns through lpType; GetRegValue switches on them to
        /// decode the raw bytes, and any code without a case there, such as REG_LINK, ends in a
        /// NotSupportedException that is logged and turned into null.
        /// </summary>
        public const int REG_SZ = 1;//	Unicode nul terminated string
        public const int REG_EXPAND_SZ = 2;//	Unicode nul terminated string w/enviornment var
        public const int REG_BINARY = 3;//	Free form binary
        public const int REG_DWORD = 4;//	32-bit number
        public const int REG_DWORD_BIG_ENDIAN = 5;//	32-bit number
        public const int REG_LINK = 6;//	Symbolic Link
        public const int REG_MULTI_SZ = 7;//	Multiple Unicode strings
        public const int REG_RESOURCE_LIST = 8;//	Resource list in the resource map
        public const int REG_FULL_RESOURCE_DESCRIPTOR = 9;//	Resource list in the hardware description
        public const int REG_RESOURCE_REQUIREMENTS_LIST = 10;
        public const int REG_QWORD = 11;//	[64 bits]. C# TYPE = long

        /// <summary>
        /// Shared by every static method, including the static constructor; static field
        /// initialisers run in textual order before the constructor body, so the logger already
        /// exists when the constructor logs.
        /// </summary>
        private readonly static ServiceLogger _logger = new ServiceLogger();

        // INFORMATION ABOUT PATHS
        // This is the complete path where files are installed.
        // <INSTALLATION_PATH>\servize\ZenleRen.TrueKey.Service.exe" -su
        public static readonly string VaultPath, DatabasePath;
        /// <summary>
        /// These path fields are assigned only in the static constructor; if one step there throws,
        /// the steps after it are skipped and their fields stay null for the life of the process.
        /// </summary>
        public static readonly string YAPInstallationDirectory;
        public static readonly string YAPProgramDataDirectory;
        public static readonly string ThriftPort;

        /// <summary>
        /// Removing " (x86)" makes a 32-bit process, which gets the x86 Program Files folder from
        /// GetFolderPath, point at the 64-bit Program Files folder instead. GetInstallationPath
        /// returns this when the registry value is absent or cannot be read as a string.
        /// </summary>
        public static readonly string DEFAULT_INSTALLATION_PATH = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).Replace(" (x86)", ""),
                @"TrueKey\");
        /// <summary>
        /// Fallback used by GetProgramDataPath when the configured folder under the common
        /// application data folder does not exist.
        /// </summary>
        public static readonly string DEFAULT_ProgramData_PATH = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"TrueKey\");
        /// <summary>
        /// Built from the local application data folder of the account the process runs as, so the
        /// database folder is specific to that account; GetAppDataLocalPath creates it with its own
        /// access rules on first use.
        /// </summary>
        private readonly static string DEFAULT_LocalApplicationData_PATH = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                YAPServiceSettings.Default.InstallationFolder);

        /// <summary>
        /// Filled by GetVersion each time it is called, and null until the first call.
        /// </summary>
        public static string Version = null;

        // PREDEFINED REGISTRY KEYS CONSTANTS STARTS
        public static readonly IntPtr HKEY_CLASSES_ROOT = new IntPtr(unchecked((int)0x80000000));
        /// <summary>
        /// Predefined root key handles for the raw advapi32 calls; unchecked lets the 0x8000000x
        /// literals, which exceed int.MaxValue, wrap into negative ints so they fit the IntPtr
        /// constructor. GetRegValue only uses HKEY_LOCAL_MACHINE.
        /// </summary>
        public static readonly IntPtr HKEY_CURRENT_USER = new IntPtr(unchecked((int)0x80000001));
        public static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));
        public static readonly IntPtr HKEY_USERS = new IntPtr(unchecked((int)0x80000003));
        public static readonly IntPtr HKEY_PERFORMANCE_DATA = new IntPtr(unchecked((int)0x80000004));
        public static readonly IntPtr HKEY_CURRENT_CONFIG = new IntPtr(unchecked((int)0x80000005));
        public static readonly IntPtr HKEY_DYN_DATA = new IntPtr(unchecked((int)0x80000006));
        // PREDEFINED REGISTRY KEYS CONSTANTS ENDS

        // BACKEND ENVIRONMENT CONSTANT
        private static string _backendEnvironment = null;

        /// <summary>
        /// Each successful RegOpenKeyEx must be paired with RegCloseKey, which GetRegValue does in
        /// its finally block; a non-zero return from either import is a Win32 status code that
        /// GetRegValue wraps in Win32Exception.
        /// </summary>
        [DllImport("Advapi32.dll", EntryPoint = "RegOpenKeyExW", CharSet = CharSet.Unicode)]
        private extern static int RegOpenKeyEx(IntPtr hKey, [In] string lpSubKey, int ulOptions, int samDesired, out IntPtr phkResult);

        /// <summary>
        /// lpcbData is in and out: it carries the buffer size in and comes back as the number of
        /// bytes written, which GetRegValue uses to trim the decoded strings.
        /// </summary>
        [DllImport("Advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = CharSet.Unicode)]
        private extern static int RegQueryValueEx(IntPtr hKey, [In] string lpValueName, IntPtr lpReserved, out int lpType, [Out] byte[] lpData, ref int lpcbData);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern int RegSetValueEx(IntPtr hKey,
       [MarshalAs(UnmanagedType.LPStr)] string lpValueName,
       int Reserved,
       Microsoft.Win32.RegistryValueKind dwType,
       IntPtr lpData,
       int cbData);

        [DllImport("advapi32.dll")]
        private static extern int RegCloseKey(IntPtr hKey);

        /// <summary>
        /// Caches for the CSP getters. _affId starts empty and GetAffId clears it on each call,
        /// while _provisionId, _distinctId and _strConsumerRPId keep the first non-empty registry
        /// result.
        /// </summary>
        private static string _affId = string.Empty;
        private static string _provisionId;
        /// <summary>
        /// _cspEnabled stays false unless the registry string parses as a boolean;
        /// cspReadFromRegistry lets GetCSPEnabled read the registry only once per process, even
        /// when the value is missing.
        /// </summary>
        private static bool _cspEnabled = false;
        private static bool cspReadFromRegistry = false;
        private static string _distinctId;
        private static string _strConsumerRPId = string.Empty;
        #region Static constructor

        /// <summary>
        /// DatabasePath is resolved in the same per-account folder as YAPProgramDataDirectory, after it is set. Any
        /// exception is logged and swallowed so the type still initialises; fields not yet assigned
        /// stay null.
        /// </summary>
        static SettingsHelper()
        {
            // GetDataBaseFilePath calls GetAppDataLocalPath again, so the per-account folder is
            // checked twice; the second call finds it already created and only returns the path.
            try
            {
                _logger.Debug("SettingsHelper - Static Constructor");

                YAPInstallationDirectory = GetInstallationPath();
                _logger.Debug("SettingsHelper - YAPInstallationDirectory:" + YAPInstallationDirectory);

                YAPProgramDataDirectory = GetAppDataLocalPath();
                _logger.Debug("SettingsHelper - YAPProgramDataDirectory:" + YAPProgramDataDirectory);

                DatabasePath = GetDataBaseFilePath();
                _logger.Debug("SettingsHelper - DatabasePath:" + DatabasePath);

                VaultPath = GetVaultPath();
                _logger.Debug("SettingsHelper - VaultPath:" + VaultPath);
            }
            catch (Exception exc)
            {
                // The error goes both to ReportLogHelper as a local error entry and to the service
                // logger. Because it is swallowed, callers see null paths instead of a
                // TypeInitializationException on every later access to the class.
                string strDetails = "Invalid installation Path" + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "SettingsHelper", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
        }

        #endregion

        /// <summary>
        /// Passes null as the default, so callers get null both when the value is missing and when
        /// any read error occurs, and cannot tell these apart; a missing key also gives null.
        /// </summary>
        public static object GetRegValue(string keyPath, string value)
        {
            return GetRegValue(keyPath, value, null);
        }

        /// <summary>
        /// Opens the key under HKEY_LOCAL_MACHINE with write access through GetRegistryKey, which
        /// returns null if the key does not exist or cannot be opened; SetValue on that null then
        /// throws, and the catch logs it. The key is never created here, so the path must already
        /// exist. RegistryKey.SetValue infers the value kind from the object type, so an int is
        /// stored as a DWORD and a string as a REG_SZ.
        /// </summary>
        public static void SetRegistryValue(string keyPath, string keyName, object keyValue)
        {
            RegistryKey subKey = GetRegistryKey(keyPath, RegistryHive.LocalMachine);

            try
            {
                subKey.SetValue(keyName, keyValue);
            }
            catch (Exception exc)
            {
                string strDetails = "SetRegistryValue Error. keyPath: " + keyPath + " keyName: " + keyName + " - Details " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "SetRegistryValue", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
        }

        /// <summary>
        /// Resolves a setting id in two tiers: a per-user row from the local settings database, or
        /// else a default row that is then copied into a new per-user row for the current Windows
        /// account. Stored fields are encrypted and are decrypted before they go into the result.
        /// When neither tier has a value, the object is returned as constructed with none of its
        /// fields set here, so a caller's null check on the result always passes.
        /// </summary>
        private static YAPLocalSetting GetSetting(string id) {
            _logger.Debug($"GetSetting Start");

            YAPLocalSetting ret = new YAPLocalSetting();
            DataEncryptor encryptor = new DataEncryptor();
            // The account name is compared below with the owner stored on a per-user row, and it
            // is written as the owner of any per-user row created from a default.
            string currentWindowsUser = McBioCloudAPIsHelpers.GetWuser();

            object dataObject = McBioDBService.GetDefaultDAO().GetLocalUserSettingInfoById(id);
            LocalUserSetting userSetting = dataObject as LocalUserSetting;

            //check if logged user has a specific setting for this Admin Setting. If so return this value
            if (userSetting.value != null) {
                _logger.Debug($"GetSetting userSetting.value != null || setting id: {id}");
                ret.Display = encryptor.DecryptToString(userSetting.display);
               
                //we need to check for upgrade scenario, as the previous version of the DB may have a value for userSetting
                //the data base stores the value of Windows account for each user setting. By checking if both match we make sure
                //that this user DB values belongs to current Windows user
                ret.Profile_id = encryptor.DecryptToString(userSetting.profile_id);
                // A row whose decrypted owner differs from the current account, or is empty, is
                // still used: only Profile_id is cleared, and its Value is returned all the same.
                if ((currentWindowsUser != ret.Profile_id) || (ret.Profile_id == string.Empty)) {
                    ret.Profile_id = string.Empty;
                }
                
                ret.Supported = encryptor.DecryptToString(userSetting.supported);
                ret.Value = encryptor.DecryptToString(userSetting.value);

                //Important: LocalUserSetting and LocalDefaultSetting are exactly the same table, but with
                //different ids. LocalUserSettings have as PK  {id,profile_id,supported,display,value}
                //(we include id to preserve only the desired rows) and LocalDefaultSetting {id,supported,display,value}
                //When joining tables, the ids are exactly the same, so storing this id value would
                //produce a collision between tables "value" becomes both Encrypted and NonEncrypted.
                //Important: Resource files encodings are important.
                ret.ID = userSetting.id;
            }
            else //check if the id is defined in AdminSetting_LocalDefautValues. If so return this value
            {
                _logger.Debug($"GetSetting userSetting.value == null");
                // Reached only when the per-user row has no value.
                dataObject = McBioDBService.GetDefaultDAO().GetLocalDefaultSettingInfoById(id);
                LocalDefaultSetting defaultSetting = dataObject as LocalDefaultSetting;

                //if so create default setting for local profile id
                if (defaultSetting.value != null) {
                    _logger.Debug($"GetSetting defaultSetting.value != null");
                    
                    // The new per-user row reuses the object returned by the user lookup: display
                    // and supported are set to encrypted "true", the default value is copied while
                    // still encrypted, and the encrypted account name becomes its owner.
                    userSetting.display = encryptor.Encrypt("true");
                    userSetting.supported = encryptor.Encrypt("true");
                    userSetting.value = defaultSetting.value;
                    userSetting.profile_id = encryptor.Encrypt(currentWindowsUser);
                    // ret is filled only if the insert succeeds; otherwise the default value is
                    // not returned and ret stays as constructed. The decrypted Value comes from
                    // the default row's ciphertext, the same bytes that were just stored for the
                    // user.
                    if (McBioDBService.GetDefaultDAO().CreateNewLocalUserSetting(userSetting)) {
                        ret.Display = "true";
                        ret.Profile_id = currentWindowsUser;
                        ret.Supported = "true";
                        ret.Value = encryptor.DecryptToString(defaultSetting.value);
                        ret.ID = defaultSetting.id;
                    }

                }
                //else the setting doesnt exists --> return null
            }
            return ret;
        }

        /// <summary>
        /// Reads one value from HKEY_LOCAL_MACHINE through advapi32 and converts it by its registry
        /// type into a boxed int, long, string, string array or byte array. Only query status 2
        /// gives defaultValue; any other failure, including a key that cannot be opened or an
        /// unsupported type, is logged and gives null.
        /// </summary>
        private static object GetRegValue(string keyPath, string value, object defaultValue)
        {
            int result;
            int lpType = 0;

            // The buffer starts at 65000 bytes; length is the in/out size that each query
            // overwrites with the number of bytes written.
            int lpcbData = 65000;
            int length = lpcbData;
            byte[] data = new byte[lpcbData];
            IntPtr hKey = IntPtr.Zero;

            object ret;

            try {
                // A non-zero open status, for example when the key does not exist, throws and ends
                // in the catch with null, not defaultValue; callers that pass a default and then
                // unbox the result will throw on that null.
                if ((result = RegOpenKeyEx(HKEY_LOCAL_MACHINE, keyPath, 0, KEY_READ | KEY_WOW64_64KEY, out hKey)) != 0) {
                    throw new Win32Exception(result);
                }

                // While the query returns 234, the buffer is doubled and the query retried with
                // length reset to the new size, so the sizes run 65000, 130000, 260000 and so on
                // until the value fits.
                while ((result = RegQueryValueEx(hKey, value, IntPtr.Zero, out lpType, data, ref length)) == 234) {
                    lpcbData *= 2;
                    length = lpcbData;
                    data = new byte[lpcbData];
                }
                // Status 2 is the only one mapped to defaultValue; every other non-zero status
                // throws below.
                if (result == 2) {
                    ret = defaultValue;
                }
                else {

                    if (result != 0) {
                        throw new Win32Exception(result);
                    }

                    // data may be much larger than the stored value: the numeric cases read a
                    // fixed number of leading bytes, while the REG_NONE and REG_BINARY case
                    // returns the whole buffer, so its Length is the buffer size rather than the
                    // value size.
                    switch (lpType) {
                        case REG_NONE:
                        case REG_BINARY:
                            ret = data;
                            break;
                        case REG_DWORD:
                            // Little-endian assembly: the bytes 0x2C, 0x01, 0x00, 0x00 give
                            // 0x0000012C, which is 300. The result is boxed as int, so callers
                            // unbox it with (int).
                            ret = (data[0] << 0) |
                                (data[1] << 8) |
                                (data[2] << 16) |
                                (data[3] << 24);
                            break;
                        case REG_DWORD_BIG_ENDIAN:
                            // The same four bytes read in big-endian order: 0x00, 0x00, 0x01, 0x2C
                            // also give 300.
                            ret = (data[0] << 24) |
                                (data[1] << 16) |
                                (data[2] << 8) |
                                (data[3] << 0);
                            break;
                        case REG_QWORD:
                            // Two little-endian 32-bit halves; casting the low half to uint keeps
                            // it from being sign-extended when it is combined with the ulong high
                            // half. For example lo = 1 and hi = 2 give 2 * 2^32 + 1 = 8589934593,
                            // boxed as long.
                            uint lo = (uint)(data[0] << 0 | data[1] << 8 | data[2] << 16 | data[3] << 24);
                            uint hi = (uint)(data[4] << 0 | data[5] << 8 | data[6] << 16 | data[7] << 24);
                            ret = (long)(((ulong)hi) << 32 | lo);
                            break;
                        case REG_SZ:
                            // length counts bytes including the two-byte UTF-16 terminator, so
                            // length - 2 drops it; for example "ab" stored as 6 bytes decodes 4
                            // bytes into two characters.
                            ret = Encoding.Unicode.GetString(data, 0, length - 2);
                            break;
                        case REG_EXPAND_SZ:
                            // References such as %SystemRoot% are expanded using the environment
                            // of the service process before the string is returned.
                            ret = Environment.ExpandEnvironmentVariables(Encoding.Unicode.GetString(data, 0, length - 2));
                            break;

                        case REG_MULTI_SZ:
                            List<string> list = new List<string>();
                            // Decodes all length bytes, then splits on NUL characters. The loop
                            // stops at the first empty segment, where two NULs meet at the end of
                            // the list, so "a\0bc\0\0" yields ["a", "bc"]; an empty first string
                            // also stops the loop at once.
                            string v = Encoding.Unicode.GetString(data, 0, length);

                            int lastI = 0;
                            int index = v.IndexOf('\x0000', lastI);
                            while (index > lastI) {
                                list.Add(v.Substring(lastI, index - lastI));
                                lastI = index + 1;
                                index = v.IndexOf('\x0000', lastI);
                            }

                            ret = list.ToArray();
                            break;

                        default:
                            // Types such as REG_LINK or the resource-list types land here; the
                            // exception is caught below, so the caller gets null.
                            throw new NotSupportedException();
                    }
                }

            }
            catch (System.Exception exc) {
                string strDetails = "RegQueryValue Error. Details " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetRegValue", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
                ret = null;
            } finally {
                // Runs on every path, including a failure after a successful open; hKey stays zero
                // when the open itself failed, so nothing is closed then.
                if (hKey != IntPtr.Zero)
                    RegCloseKey(hKey);
            }

            return ret;
        }

        /// <summary>
        /// Writes the value as a string under HKEY_LOCAL_MACHINE through Registry.SetValue, which
        /// creates any missing keys along the path. Errors are logged here rather than thrown, so
        /// callers' own catch blocks do not see a failed write.
        /// </summary>
        private static bool SetRegValue(string keyPath, string valName, object value, RegistryValueKind type)
        {
            IntPtr phkResult = IntPtr.Zero;
            string strRegistryKey = "HKEY_LOCAL_MACHINE\\" + keyPath;

            try
            {
                Microsoft.Win32.Registry.SetValue(strRegistryKey, valName, (string)value, Microsoft.Win32.RegistryValueKind.String);
            }
            catch (System.Exception exc)
            {
                string strDetails = "SetRegValue Error. Details " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "SetRegValue", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return true;
        }

        /// <summary>
        /// Returns the configured folder under the common application data folder when it exists,
        /// or else the fixed default; it never creates either folder.
        /// </summary>
        private static string GetProgramDataPath()
        {
            string myFullAppDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                        YAPServiceSettings.Default.InstallationFolder);
            if (!Directory.Exists(myFullAppDataPath))
            {
                myFullAppDataPath = DEFAULT_ProgramData_PATH;
            }

            return myFullAppDataPath;
        }

        /// <summary>
        /// Builds the vault file path under GetProgramDataPath and only logs whether the folder and
        /// file exist; the path is returned even when neither exists, so whoever opens it must
        /// handle a missing file.
        /// </summary>
        private static string GetVaultPath()
        {
            string myFullAppDataPath = GetProgramDataPath();

            _logger.Debug("GetVaultPath -  Verifying Folder:" + myFullAppDataPath);
            string myFullAppDataVaultPath = Path.Combine(myFullAppDataPath, YAPServiceSettings.Default.localVaultName);

            if (!Directory.Exists(myFullAppDataPath))
            {
                _logger.Debug("GetVaultPath -  Directory Not Exists");
            }
            else
            {
                if (!File.Exists(myFullAppDataVaultPath))
                {
                    _logger.Debug("GetVaultPath -  File Not Exists");
                }
                else
                {
                    _logger.Debug("GetVaultPath -  File Path: " + myFullAppDataVaultPath);
                }
            }

            return myFullAppDataVaultPath;
        }

        /// <summary>
        /// Returns the per-account data folder and creates it on first call with its own access
        /// rules. If creating the folder or setting its rules fails, the error is logged and the
        /// path is still returned, whether or not the folder now exists.
        /// </summary>
        private static string GetAppDataLocalPath()
        {
            string myFullAppDataPath = DEFAULT_LocalApplicationData_PATH;

            _logger.Debug("GetAppDataLocalPath -  Verifying Folder:" + myFullAppDataPath);
            if (!Directory.Exists(myFullAppDataPath))
            {
                try
                {
                    _logger.Debug("GetAppDataLocalPath -  Folder doesn´t exist. Creating folder with more permissions:" + myFullAppDataPath);

                    // Create a security identifier in order to add a permision for SYSTEM Account. The others will be denied.
                    var localSystemSid = new SecurityIdentifier(WellKnownSidType.LocalSystemSid, null);
                    DirectoryInfo di = Directory.CreateDirectory(myFullAppDataPath);

                    // The rules added deny Guest full control, allow SYSTEM full control on this
                    // folder only, and allow Administrators full control that is inherited by
                    // subfolders and files. Deny entries take precedence over allow entries for
                    // the same account.
                    DirectorySecurity ds = di.GetAccessControl();
                    ds.AddAccessRule(new FileSystemAccessRule("Guest",
                        FileSystemRights.FullControl, AccessControlType.Deny));
                    ds.AddAccessRule(new FileSystemAccessRule("SYSTEM",
                        FileSystemRights.FullControl, AccessControlType.Allow));
                    ds.AddAccessRule(new FileSystemAccessRule("Administrators",
                          FileSystemRights.FullControl,
                          InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit,
                          PropagationFlags.None, AccessControlType.Allow));


                    // Blocks inheritance from the parent and drops the inherited rules without
                    // copying them, so the folder keeps only its explicit rules, including the
                    // three above; nothing changes on disk until SetAccessControl writes the
                    // object back.
                    ds.SetAccessRuleProtection(true, false);
                    di.SetAccessControl(ds);
                    _logger.Debug("GetAppDataLocalPath -  di fullname:" + di.FullName);
                }
                catch (System.Exception exc)
                {
                    string strDetails = "GetAppDataLocalPath - Error: " + exc.Message;
                    ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                    errorReportLogHelper.LogData(string.Empty, strDetails, "SetRegValue", exc.StackTrace,
                                                LogDataSeverity.LOG_SEVERITY_ERROR,
                                                LogTarget.LOCAL, null, null);
                    _logger.Error(strDetails);
                }
            }

            return myFullAppDataPath;
        }

        /// <summary>
        /// Prefers the database in the per-account folder. If the file is not there but exists
        /// under the program data folder, it is moved into the per-account folder, so later calls
        /// find it there. If the move fails, the program data path is returned; if neither file
        /// exists, the per-account path is returned even though no file is there yet.
        /// </summary>
        private static string GetDataBaseFilePath() {
            string myFullAppDataDataBasePath;
            string myFullAppDataPath = GetAppDataLocalPath();

            myFullAppDataDataBasePath = Path.Combine(myFullAppDataPath, YAPServiceSettings.Default.localDbName);
            _logger.Debug("GetDataBaseFilePath: " + myFullAppDataDataBasePath);
            if (!File.Exists(myFullAppDataDataBasePath)) {
                _logger.Debug(myFullAppDataDataBasePath + " file does not exist");

                // Check in the Program Data folder...
                string myFullProgramDataPath = SettingsHelper.GetProgramDataPath();
                string programDataDataBasePath = Path.Combine(myFullProgramDataPath, YAPServiceSettings.Default.localDbName);
                if (File.Exists(programDataDataBasePath)) {
                    try {
                        // The destination is known not to exist from the check above; a failure
                        // caused by locks or permissions is caught and the file's old location is
                        // used instead.
                        File.Move(programDataDataBasePath, myFullAppDataDataBasePath);
                        _logger.Debug("GetDataBaseFilePath -MOVE operation ok, returning:" + myFullAppDataDataBasePath);
                    }
                    catch (System.Exception exc) {
                        string strDetails = "ERROR Moving DB File: " + exc.Message;
                        ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                        errorReportLogHelper.LogData(string.Empty, strDetails, "GetDataBaseFilePath", exc.StackTrace,
                                                    LogDataSeverity.LOG_SEVERITY_ERROR,
                                                    LogTarget.LOCAL, null, null);
                        _logger.Error(strDetails);
                        myFullAppDataDataBasePath = programDataDataBasePath;
                    }
                }
                else {
                    _logger.Debug("DB File does not exist in ProgramData");
                }
            }
            else {
                _logger.Debug("GetDataBaseFilePath - myFullAppDataDataBasePath already exists");
            }

            return myFullAppDataDataBasePath;
        }

        #region Install info
        /// <summary>
        /// Returns true whenever no exception occurs, even when the value is missing and
        /// PBInstallDir gets the empty default. If the key itself is missing, Registry.GetValue
        /// returns null instead of the default, so PBInstallDir can be null with a true result.
        /// </summary>
        private static bool GetPBInstallDir(ref string PBInstallDir)
        {
            bool result = false;

            try
            {
                PBInstallDir = (string)Microsoft.Win32.Registry.GetValue(
                                @"HKEY_LOCAL_MACHINE\Software\TrueKey\InstallInfo",
                                "PBInstallDir", "");

                result = true;
            }
            catch (System.Exception exc)
            {
                string strDetails = "GetPBInstallDir - ERROR getting reg value" + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetPBInstallDir", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            _logger.Trace("GetPBInstallDir - ret:" + result + " - PBdir:" + PBInstallDir);
            return result;
        }

        /// <summary>
        /// Sets the Dashboard value under the AboutURLs key in the 32-bit registry view to the
        /// dashboard page path when the page file exists, and deletes that value otherwise. Returns
        /// true only when the key was opened and updated; a failed install-directory read or any
        /// registry error gives false.
        /// </summary>
        public static bool SetIEAboutURL()
        {
            _logger.Debug("SetIEAboutURL");

            bool result = false;
            string PBInstallDir = "";
            if (GetPBInstallDir(ref PBInstallDir))
            {
                // With an empty or null install directory this becomes a path starting at the
                // drive root, which fails the File.Exists check below.
                string myDashboardURI = PBInstallDir + @"\Application\resources\pages\dashboard-msie.html";

                try
                {
                    _logger.Debug("SetIEAboutURL:" + myDashboardURI);

                    // Registry32 addresses the 32-bit view of the registry on a 64-bit system,
                    // whatever the bitness of this process.
                    RegistryKey regE = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
                    using (RegistryKey regSubKey = regE.OpenSubKey(@"SOFTWARE\Microsoft\Internet Explorer\AboutURLs", true))
                    {
                        if (File.Exists(myDashboardURI))
                        {
                            regSubKey.SetValue("Dashboard", myDashboardURI);
                        }
                        else
                        {
                            _logger.Error("SetIEAboutURL ERROR file does not exist:" + myDashboardURI);
                            // DeleteValue throws when the value is absent, so a missing page with
                            // no existing Dashboard value ends in the catch and a false result;
                            // OpenSubKey returning null also ends there.
                            regSubKey.DeleteValue("Dashboard");
                        }

                        regSubKey.Close();
                        result = true;
                    }

                }
                catch (System.Exception exc)
                {
                    string strDetails = "SetIEAboutURL Error. Details " + exc.Message;
                    ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                    errorReportLogHelper.LogData(string.Empty, strDetails, "SetIEAboutURL", exc.StackTrace,
                                                LogDataSeverity.LOG_SEVERITY_ERROR,
                                                LogTarget.LOCAL, null, null);
                    _logger.Error(strDetails);
                }
            }

            _logger.Debug("SetIEAboutURL ret:" + result);
            return result;
        }

        /// <summary>
        ///  This method returns the registry value name of the plain port
        /// </summary>
        /// <param name="key">Port to be updated (depending on the release mode)</param>
        /// <returns></returns>
        private static string GetPortKeyNonEncrypted(ThriftPortKey key)
        {
            return YAPServiceSettings.Default.ThriftPortKeyPlain;
        }

        /// <summary>
        /// Returns the value name that holds the encrypted port: the test name for TEST, and the
        /// default name for DEFAULT or any other value.
        /// </summary>
        private static string GetPortKey(ThriftPortKey key)
        {
            string ret = YAPServiceSettings.Default.ThriftPortKey;

            if (ThriftPortKey.TEST == key)
            {
                ret = YAPServiceSettings.Default.ThriftPortTestKey;
            }

            return ret;
        }

        /// <summary>
        /// Registry.GetValue returns DEFAULT_INSTALLATION_PATH when the value is missing but null
        /// when the key is missing. A non-string value makes the cast throw, and the catch then
        /// falls back to the default.
        /// </summary>
        public static string GetInstallationPath()
        {
            string myInstallationPath;
            try
            {
                myInstallationPath = (string)Microsoft.Win32.Registry.GetValue(
                                @"HKEY_LOCAL_MACHINE\Software\TrueKey\InstallInfo\",
                                "InstallDir", DEFAULT_INSTALLATION_PATH);
            }
            catch (System.Exception exc)
            {
                string strDetails = "GetInstallationPath - ERROR getting reg value" + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetInstallationPath", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                myInstallationPath = DEFAULT_INSTALLATION_PATH;
                _logger.Error(strDetails);
                _logger.Info("GetInstallationPath - installPath:" + myInstallationPath);
            }
            return myInstallationPath;
        }

        /// <summary>
        /// Compares the OS version recorded at install time with the version the system reports
        /// now, in "major.minor" form. A missing recorded value counts as a match, and any
        /// exception gives false.
        /// </summary>
        public static bool IsCurrentOSVersionInstalled()
        {
            bool myResult = false;

            try
            {
                string installInfoRegistryKey = YAPServiceSettings.Default.WinRegistryYapClientPath + YAPServiceSettings.Default.WinRegistryInstallInfoSubPath;
                object os_ver_reg_val = GetRegValue(installInfoRegistryKey, OSInstalledVersion);
                if (os_ver_reg_val != null)
                {
                    string installed_ver = (string)os_ver_reg_val;

                    // https://msdn.microsoft.com/en-us/library/windows/desktop/ms724832.aspx
                    //10 technical preview reports 6.4
                    //Win 8.1      reports 6.3
                    //Win 8        reports 6.2
                    //Win 7        reports 6.1
                    //Win vista    reports 6.0
                    //Win XP       reports 5.1

                    // According to https://msdn.microsoft.com/en-us/library/windows/desktop/ms724832(v=vs.85).aspx, 
                    // Windows 10 using Environment.OSVersion.Version.ToString() will return 6.2.9200.0 which is incorrect
                    // Solution: https://msdn.microsoft.com/en-us/library/windows/desktop/dn481241(v=vs.85).aspx
                    string strCurrentVersion = string.Empty;

                    // On systems that have them, the major and minor numbers are DWORDs; a missing
                    // major value gives the default 0 and selects the older CurrentVersion string.
                    // If the key cannot be opened, GetRegValue returns null and this unboxing cast
                    // throws, so the method returns false.
                    int os_ver_reg_val_2 = (int)GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                                                                "CurrentMajorVersionNumber", 0);
                    if (os_ver_reg_val_2 != 0)
                    {
                        // data found using CurrentMajorVersionNumber
                        object os_ver_minor_reg_val = GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                                                                "CurrentMinorVersionNumber", 0);
                        // For example major 10 and minor 0 produce "10.0", which must match the
                        // stored string exactly.
                        strCurrentVersion = os_ver_reg_val_2 + "." + (int)(os_ver_minor_reg_val);
                    }
                    else
                    {
                        // data NOT found using CurrentMajorVersionNumber
                        // used CurrentVersion will return numbers instead strings starting win 10
                        strCurrentVersion = (string)GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentVersion");
                    }

                    // Exact ordinal comparison, so "10.0" and "10.0.0" count as different
                    // versions.
                    myResult = installed_ver.Equals(strCurrentVersion);
                }
                else
                {
                    myResult = true;//when is being installed for first time we got a null
                }

            }
            catch (System.Exception exc)
            {
                _logger.Error("IsCurrentOSVersionInstalled ERROR" + exc);
            }

            return myResult;
        }
        /// <summary>
        /// Returns true only when the version check passes and the build stored under the
        /// install-info key equals the system's CurrentBuild string. A missing stored build does
        /// not count as a match here: GetRegValue returns null, calling Equals on it throws, and
        /// the catch turns that into false.
        /// </summary>
        public static bool IsCurrentOSBuildInstalled()
        {
            bool myResult = false;

            try
            {
                // Steps to check whether the current OS is correct or not. 
                // Added in VERSION 0.6.175
                // 1. Check if Version is installed correctly...
                bool bVersionOsInst = IsCurrentOSVersionInstalled();

                if (bVersionOsInst)
                {
                    // 2. HKEY_LOCAL_MACHINE\Software\ZenleRen\YAP-Client\InstallInfo\OSBuild
                    // 3. HKEY_LOCAL_MACHINE\Software\Microsoft\Windows NT\CurrentVersion\CurrentBuild
                    string installInfoRegistryKey = YAPServiceSettings.Default.WinRegistryYapClientPath + YAPServiceSettings.Default.WinRegistryInstallInfoSubPath;
                    object os_ver_reg_build = GetRegValue(installInfoRegistryKey,
                                                            OSInstalledBuild);

                    string strCurrentOSBuild = (string)GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion",
                                                                            OSInstalledBuild, string.Empty);

                    myResult = os_ver_reg_build.Equals(strCurrentOSBuild);
                }

            }
            catch (System.Exception exc)
            {
                _logger.Error("IsCurrentOSVersionInstalled ERROR" + exc);
            }

            return myResult;
        }

        #endregion

        /// <summary>
        ///  This method will set encrypted port in registry
        /// </summary>
        /// <param name="key">Port to be updated (depending on the release mode)</param>
        /// <param name="port">integer port</param>
        /// <returns></returns>
        public static bool SetPort(ThriftPortKey key, int port)
        {
            // Writes the port twice under the client key, once as plain text and once encrypted by
            // the vault wrapper. SetRegValue logs its own errors instead of throwing, so result is
            // false only when creating the wrapper or encrypting throws.
            bool result = false;

            try
            {
                // port we must save in non typical registry key ID (The rest is plain text and it´s encrypted in another
                // registry key
                SetRegValue(YAPServiceSettings.Default.WinRegistryYapClientPath, GetPortKeyNonEncrypted(key), port.ToString(), RegistryValueKind.String);

                // Need to get port as an encrypted string value (More Secure)
                WrapperToUnmanagedVaultDLL wrapperToUnmanagedVaultDLL = new WrapperToUnmanagedVaultDLL(_logger.ToSecurityLogger());
                // The encrypted string goes to the value name that GetPortKey picks for the mode,
                // while the plain copy always uses the same name for both modes.
                string encryptedPortValue = wrapperToUnmanagedVaultDLL.EncryptRegistryValue(port.ToString());
                _logger.Info("SetPort - encryptedPortValue:" + encryptedPortValue);
                SetRegValue(YAPServiceSettings.Default.WinRegistryYapClientPath, GetPortKey(key), encryptedPortValue, RegistryValueKind.String);

                result = true;
            }
            catch (System.Exception exc)
            {
                string strDetails = "SetPort ERROR " + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "SetPort", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return result;
        }
        
        /// <summary>
        ///  This method will register in the registry the user enrollment flag
        /// </summary>
        public static void SetUserEnrollFlag(int flag)
        {
            // The flag is stored as its decimal string, so 1 becomes "1". SetRegValue already
            // catches its own errors, so this catch only sees errors raised before that call.
            try
            {
                SetRegValue(YAPServiceSettings.Default.WinRegistryYapClientPath, YAPServiceSettings.Default.UserEnrollKey, flag.ToString(), RegistryValueKind.String);
            }
            catch (System.Exception exc)
            {
                string strDetails = "SetUserEnrollFlag ERROR " + exc;
                _logger.Error(strDetails);
            }
        }

        /// <summary>
        ///  This method will register the service's errors
        /// </summary>
        public static void SetServiceErrorState(string state)
        {
            try
            {
                // The state string is stored as given; SetRegValue catches any write error,
                // including one caused by a null state.
                SetRegValue(YAPServiceSettings.Default.WinRegistryYapClientPath, YAPServiceSettings.Default.ServiceErrorState, state, RegistryValueKind.String);
            }
            catch (System.Exception exc)
            {
                string strDetails = "SetServiceState ERROR " + exc;
                _logger.Error(strDetails);
            }
        }

        /// <summary>
        ///  This method will set the credential provider disable policy
        /// </summary>
        /// <param name="value">boolean value</param>
        /// <returns></returns>
        public static bool SetEnableCP(bool value)
        {
            bool result = false;

            // The credential provider is disabled via the DisableCP policy if its value is set to 1.
            int credProviderEnableValue = value ? 0 : 1;
            // Inverts the flag: true writes 0 and false writes 1 as a DWORD under the credential
            // provider's own key, built from the providers path and the configured GUID;
            // Registry.SetValue creates the key if it is missing.
            string registryHive = "HKEY_LOCAL_MACHINE\\";
            string strRegistryKey = registryHive + YAPServiceSettings.Default.CredentialProvidersPath + YAPServiceSettings.Default.CredentialProviderGuid;

            try
            {
                Microsoft.Win32.Registry.SetValue(strRegistryKey, YAPServiceSettings.Default.CredentialProviderDisableKey, credProviderEnableValue, RegistryValueKind.DWord);
                result = true;
            }
            catch (System.Exception exc)
            {
                string strDetails = "SetEnableCP ERROR " + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "SetEnableCP", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return result;
        }

        /// <summary>
        /// Stores the time as a QWORD so values beyond the int range are kept;
        /// GetNextAliveNotifyTime reads it back as a long.
        /// </summary>
        public static bool SetNextAliveNotifyTime(long unixTime)
        {
            bool result = false;

            try
            {
                string registryHive = "HKEY_LOCAL_MACHINE\\";
                string strRegistryKey = registryHive + YAPServiceSettings.Default.WinRegistryYapClientPath;
                Microsoft.Win32.Registry.SetValue(strRegistryKey, YAPServiceSettings.Default.AliveNotifyNextTime, unixTime, RegistryValueKind.QWord);

                result = true;
            }
            catch (System.Exception exc)
            {
                string strDetails = "SetNextAliveNotifyTime ERROR " + exc;
                _logger.Error(strDetails);
            }

            return result;
        }

        /// <summary>
        /// Accepts either a QWORD, unboxed as long, or a DWORD from older installs, widened with
        /// Convert.ToInt64. Any other type, a missing value or a read error gives null.
        /// </summary>
        public static Nullable<long> GetNextAliveNotifyTime()
        {

            // this is used for upgrade scenario: we need to check if reg value for "AliveNotifyNextTime" is stored as long (new versions)
            // or as int (old installations)
            var nextAliveNotifyRawValue = SettingsHelper.GetRegValue(YAPServiceSettings.Default.WinRegistryYapClientPath, YAPServiceSettings.Default.AliveNotifyNextTime);
            Nullable<long> nextAliveNotifyValue = nextAliveNotifyRawValue as long? ?? null;

            if (!nextAliveNotifyValue.HasValue)
                nextAliveNotifyValue = nextAliveNotifyRawValue is int? ? Convert.ToInt64(nextAliveNotifyRawValue) as long? ?? null : null;

            return nextAliveNotifyValue;
        }

        /// <summary>
        /// Reads a DWORD flag from the settings key, where any non-zero value means true. A missing
        /// value gives the default 0 and so false; a missing key makes Registry.GetValue return
        /// null, the unboxing throws, and the catch also leaves false.
        /// </summary>
        public static bool GetEarlyInitializeSetting()
        {
            int earlyInitializeSettingInt;
            bool result = false;

            try
            {
                earlyInitializeSettingInt = (int)Microsoft.Win32.Registry.GetValue(
                                            @"HKEY_LOCAL_MACHINE\Software\TrueKey\Settings\",
                                            "SERVICE_OPERATIONS_EARLY_START_ENABLED", 0);

                result = Convert.ToBoolean(earlyInitializeSettingInt);
            }
            catch (System.Exception exc)
            {
                string strDetails = "GetEarlyInitializeSettingRegistryKey - ERROR getting reg value" + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetEarlyInitializeSettingRegistryKey", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
                _logger.Info("GetEarlyInitializeSettingRegistryKey - value:" + false);
            }
            return result;
        }

        public static string GetVersion()
        {
            var version = GetRegValue(YAPServiceSettings.Default.WinRegistryYapClientPath + YAPServiceSettings.Default.WinRegistryInstallInfoSubPath,
                                            YAPServiceSettings.Default.Version);
            SettingsHelper.Version = version == null ? "0.0.0.0" : (string)version;
            return SettingsHelper.Version;
        }

        /// <summary>
        /// Defaults to 2500 when GetSetting or the conversion throws; the null check on handle
        /// always passes because GetSetting returns an object unless it throws.
        /// </summary>
        public static int GetMatchingSessionTimeOutForHybridEnroll()
        {
            int hybridMatchingTimeout = 2500;

            try
            {
                YAPLocalSetting handle = GetSetting(MatchTimeoutKeyForHybridEnrollment);

                if (handle != null)
                {
                    hybridMatchingTimeout = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper::GetMatchingSessionTimeOutForHybridEnroll  ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetMatchingSessionTimeOutForHybridEnroll", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return hybridMatchingTimeout;
        }

        public static int GetMatchingSessionTimeOutForLocalMatchByEmail()
        {
            // NOTE: This function was designed but not used in the final implementation. Since we never had the chance
            // to change this timeout, we are keeping LOCAL_MATCH_BY_EMAIL_TOTAL_MATCH_SESSION_TIMEOUT as the default value.
            // If in the future we want to change this value, check user controller about setting up the LocalMatchByEmail_TotalMatchSessionTimeout value. 
            int localMatchByEmailTimeout = 5000;

            try
            {
                YAPLocalSetting handle = GetSetting(MatchTimeoutKeyForMatchByEmail);

                if (handle != null)
                {
                    localMatchByEmailTimeout = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper::GetMatchingSessionTimeOutForLocalMatchByEmail  ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetMatchingSessionTimeOutForLocalMatchByEmail", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return localMatchByEmailTimeout;
        }


        /// <summary>
        /// Unlike the neighbouring getters, this one also skips the conversion when Value is null,
        /// keeping 8000 in that case.
        /// </summary>
        public static int GetMatchingSessionTimeOut()
        {
            int matchingTimeout = 8000;

            try
            {
                YAPLocalSetting handle = GetSetting(MatchTimeoutKey);

                if (handle != null && handle.Value != null)
                {
                    matchingTimeout = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper: GetMatchingSession Timeout ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetMatchingSessionTimeOut", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return matchingTimeout;
        }
        /// <summary>
        /// Convert.ToBoolean accepts "true" or "False" in any case; any other text throws and
        /// leaves the false default.
        /// </summary>
        public static bool GetCameraControl()
        {
            bool cameraControl = false;

            try
            {
                YAPLocalSetting handle = GetSetting(CameraControlKey);

                if (handle != null)
                {
                    cameraControl = Convert.ToBoolean(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper: GetCameraControl Timeout ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetCameraControl", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return cameraControl;
        }

        /// <summary>
        /// Defaults to 1; a non-numeric value throws in Convert.ToInt32 and keeps that default.
        /// </summary>
        public static int GetFacePositionGuide()
        {
            int facePositionGuide = 1;

            try
            {
                YAPLocalSetting handle = GetSetting(FacePositionControlGuideKey);

                if (handle != null)
                {
                    facePositionGuide = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetFacePositionGuide ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetFacePositionGuide", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return facePositionGuide;
        }

        /// <summary>
        /// Uses TryParse instead of Convert, so a null, empty or unparseable value falls back to
        /// true without throwing. TryParse sets its out argument to false on failure, which is why
        /// true is assigned again inside the branch.
        /// </summary>
        internal static bool GetFaceDetectionDotsEnabled()
        {
            _logger.Debug("GetFaceDetectionDotsEnabled --");
            bool faceDetectionDotsEnabled = true;
            try
            {
                YAPLocalSetting handle = GetSetting(FaceDetectionDotsEnabledKey);
                if (!bool.TryParse(handle.Value, out faceDetectionDotsEnabled))
                {
                    _logger.Debug("GetFaceDetectionDotsEnabled parsing failed, defaulting to true...");
                    faceDetectionDotsEnabled = true;
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper FaceDetectionDotsEnabled ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetFacePositionGuide", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            _logger.Debug($"GetFaceDetectionDotsEnabled returning: {faceDetectionDotsEnabled}");
            return faceDetectionDotsEnabled;
        }

        /// <summary>
        /// The setting holds a boolean string that is turned into 1 or 0, so "true" gives 1;
        /// unparseable text throws and keeps 0.
        /// </summary>
        public static int GetBlinkEnrollment()
        {
            int blinkEnrollment = 0;

            try
            {
                YAPLocalSetting handle = GetSetting(BlinkEnrollmentKey);

                if (handle != null)
                {
                    blinkEnrollment = Convert.ToInt32(Convert.ToBoolean(handle.Value));
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetBlinkEnrollment Value ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetBlinkEnrollment", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return blinkEnrollment;
        }

        /// <summary>
        /// Retrieves the Operations Watchdog Tick value from the Administative Settings. The Watchdog Daemon runs
        ///  at the Retrieved interval and checks that every necessary Operation is running on the Operations Process.
        /// </summary>
        /// <returns></returns>
        public static int GetOperationsWatchdogTick()
        {
            // By default, the watchdog monitoring interval will be 2 minutes
            int watchdogTick = 2;
            // The setting is in minutes but the result is in milliseconds: the default of 2 gives
            // 2 * 60 * 1000 = 120000.
            int watchdogTickValueInMilliseconds = watchdogTick * 60 * 1000;

            try
            {

                YAPLocalSetting handle = GetSetting(OperationsWatchdogKey);

                if (handle != null)
                {
                    watchdogTick = Convert.ToInt32(handle.Value);
                    // For example a setting of 5 gives 300000. The int multiplication is
                    // unchecked, so a setting of 35792 or more overflows, and 35792 itself wraps
                    // to a negative number that the floor below raises to 60000.
                    watchdogTickValueInMilliseconds = watchdogTick * 60 * 1000;
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetOpeartionsWatchdog Tick ERROR" + exc;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetOperationsWatchdogTick", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
            finally
            {
                // Runs on every path, including after an exception: any result at or below one
                // minute is raised to 60000, so settings of 0, 1 or a negative number all give
                // 60000.
                int DebugLogMessageIntervalInMilliseconds = 60 * 1000;
                if (watchdogTickValueInMilliseconds <= DebugLogMessageIntervalInMilliseconds)
                {
                    watchdogTickValueInMilliseconds = DebugLogMessageIntervalInMilliseconds;
                }
            }

            return watchdogTickValueInMilliseconds;
        }

        /// <summary>
        /// Returns the decrypted setting string as stored, or empty when GetSetting throws; nothing
        /// here checks that it is a valid URL.
        /// </summary>
        public static string GetOSPromotionURL()
        {
            string OSPromotionURL = string.Empty;
            try
            {
                YAPLocalSetting handle = GetSetting(OSPromotionURLKey);

                if (handle != null)
                {
                    OSPromotionURL = handle.Value;
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetOSPromotionURL Registry Exception: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetOSPromotionURL", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
            return OSPromotionURL;
        }

        public static int GetOSPromotionUpdatePolicy()
        {
            int OSPromotionUpdatePolicyValue = 0;
            try
            {
                // Defaults to 0 when the lookup or the integer conversion throws.
                YAPLocalSetting handle = GetSetting(OSPromotionUpdatePolicy);

                if (handle != null)
                {
                    OSPromotionUpdatePolicyValue = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetOSPromotionUpdatePolicy Registry Exception: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetOSPromotionUpdatePolicy", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
            return OSPromotionUpdatePolicyValue;
        }

        public static int GetOSPromotionNumberUsersToPromote()
        {
            int OSPromotionNumberUsersToPromoteValue = 0;
            try
            {
                // Defaults to 0 under the same rules as the update policy above.
                YAPLocalSetting handle = GetSetting(OSPromotionNumberUsersToPromote);

                if (handle != null)
                {
                    OSPromotionNumberUsersToPromoteValue = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetOSPromotionNumberUsersToPromote Registry Exception: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetOSPromotionNumberUsersToPromote", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
            return OSPromotionNumberUsersToPromoteValue;
        }

        public static int GetOSPromotionNumberPostRetries()
        {
            int OSPromotionNumberPostRetriesValue = 0;
            try
            {
                // Defaults to 0 under the same rules as the two promotion getters above.
                YAPLocalSetting handle = GetSetting(OSPromotionNumberPostRetries);

                if (handle != null)
                {
                    OSPromotionNumberPostRetriesValue = Convert.ToInt32(handle.Value);
                }
            }
            catch (System.Exception exc)
            {
                string strDetails = "SettingsHelper GetOSPromotionNumberPostRetries Registry Exception: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetOSPromotionNumberPostRetries", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }
            return OSPromotionNumberPostRetriesValue;
        }

        #region Registry Methods

        /// <summary>
        /// Gets all subKeys of a specific registry key.
        /// </summary>
        /// <param name="keyPath">The registry path to the key.</param>
        /// <param name="registryHive">The registry hive base.</param>
        /// <returns>All of the subKeys under the specified key.</returns>
        public static string[] GetRegistrySubKeys(string keyPath, RegistryHive registryHive = RegistryHive.LocalMachine)
        {
            // GetRegistryKey opens the key with write access, so a key this process can only read
            // comes back null and this method returns null, the same result as a missing key.
            RegistryKey subKey = GetRegistryKey(keyPath, registryHive);

            try
            {
                if (subKey != null)
                {
                    return subKey.GetSubKeyNames();
                }

                return null;
            }
            catch (Exception exc)
            {
                string strDetails = "SettingsHelper: GetRegistrySubKeys Error. Details: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetRegistrySubKeys", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
                return null;
            }
        }

        /// <summary>
        /// Get the value of a subKey.
        /// </summary>
        /// <param name="key">The name of the subkey to retrieve.</param>
        /// <param name="keyPath">The registry path to the key.</param>
        /// <param name="registryHive">the registry hive base.</param>
        /// <returns>The value of the subkey.</returns>
        public static string GetRegistrySubKey(string key, string keyPath, RegistryHive registryHive = RegistryHive.LocalMachine)
        {
            // Returns the named value's ToString(), or empty when the key or value is missing;
            // only an exception from GetValue gives null. Callers that cache on IsNullOrEmpty
            // therefore look again after either result.
            RegistryKey subKey = GetRegistryKey(keyPath, registryHive);

            try
            {
                if (subKey != null)
                {
                    object value = subKey.GetValue(key);

                    if (value != null)
                    {
                        // Non-string values are formatted by ToString, so a DWORD of 1 becomes "1"
                        // while a multi-string array becomes its type name.
                        return value.ToString();
                    }
                    return string.Empty;
                }

                return string.Empty;
            }
            catch (Exception exc)
            {
                string strDetails = "SettingsHelper: GetRegistrySubKey Error. Details: " + exc.Message;
                _logger.Error(strDetails);
                return null;
            }
        }

        /// <summary>
        /// Gets the RegistryKey specified from the given RegistryHive and keyPath.
        /// </summary>
        /// <param name="keyPath">The path to the registry key.</param>
        /// <param name="registryHive">The base RegistryHive for the key.</param>
        /// <returns>The matching registry key.</returns>
        private static RegistryKey GetRegistryKey(string keyPath, RegistryHive registryHive)
        {
            // Opens keyPath under the hive's base key with write access. Returns null when the key
            // does not exist, and also when OpenRegistryHive returned null or access is denied,
            // because the exception that follows is caught and logged.
            RegistryKey subKey = null;

            try
            {
                RegistryKey baseKey = OpenRegistryHive(registryHive);
                subKey = baseKey.OpenSubKey(keyPath, true);
            }
            catch (Exception exc)
            {
                string strDetails = "SettingsHelper: GetRegistryKey Error. Details: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "GetRegistryKey", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return subKey;
        }

        /// <summary>
        /// Gets the base RegistryKey for a given RegistryHive.
        /// </summary>
        /// <param name="regHive"></param>
        /// <returns></returns>
        private static RegistryKey OpenRegistryHive(RegistryHive regHive)
        {
            RegistryKey baseKey = null;

            try
            {
                // Picks the 64-bit view on a 64-bit OS and the 32-bit view otherwise, whatever the
                // bitness of this process; 0x0100 and 0x0200 are the values of
                // RegistryView.Registry64 and RegistryView.Registry32, so the casts land on those
                // members.
                baseKey = RegistryKey.OpenBaseKey(regHive, Environment.Is64BitOperatingSystem ? (RegistryView)KEY_WOW64_64KEY : (RegistryView)KEY_WOW64_32KEY);
            }
            catch (Exception exc)
            {
                string strDetails = "SettingsHelper: OpenRegistryHive Error. Details: " + exc.Message;
                ReportLogHelper errorReportLogHelper = new ReportLogHelper();
                errorReportLogHelper.LogData(string.Empty, strDetails, "OpenRegistryHive", exc.StackTrace,
                                            LogDataSeverity.LOG_SEVERITY_ERROR,
                                            LogTarget.LOCAL, null, null);
                _logger.Error(strDetails);
            }

            return baseKey;
        }

        #endregion

        #region CSP Registry methods
        // Methods to return CSP specific data using the registry keys the BCA-CSP service creates. 
        // All subsequent calls will return a memory-cached version of the registry value

        public static string GetAffId()
        {
            // _affId is cleared first, so every call reads the registry again and the field only
            // holds the latest result. If all three locations are empty or missing, the fixed
            // fallback below is returned.
            _affId = string.Empty;
            GetAffIdFromRegistry();

            if (string.IsNullOrEmpty(_affId))// as a last resort returns the default value
            {
                _affId = "1265";
            }

            return _affId;
        }

        private static void GetAffIdFromRegistry()
        {
            // The three locations are tried in order, and each later one is read only while _affId
            // is still null or empty, so the first non-empty value wins.
            if (string.IsNullOrEmpty(_affId))
            {
                _affId = GetRegistrySubKey(YAPServiceSettings.Default.AffID, YAPServiceSettings.Default.TKPreInstallPath, RegistryHive.LocalMachine);
            }
            if (string.IsNullOrEmpty(_affId))
            {
                _affId = GetRegistrySubKey(YAPServiceSettings.Default.AffID, YAPServiceSettings.Default.TKCSPCachePath, RegistryHive.LocalMachine);
            }
            if (string.IsNullOrEmpty(_affId))
            {
                _affId = GetRegistrySubKey(YAPServiceSettings.Default.AffID, YAPServiceSettings.Default.CspCachePath + YAPServiceSettings.Default.ApplicationID, RegistryHive.LocalMachine);
            }
        }

        public static string GetBackendEnvironment()
        {
            // Caches on null rather than empty, so an empty result from GetRegistrySubKey is
            // cached and never read again, while a null result is retried on the next call.
            if (_backendEnvironment == null)
            {
                try
                {
                    _backendEnvironment = GetRegistrySubKey(YAPServiceSettings.Default.BackendEnvironment, YAPServiceSettings.Default.TKCSPCachePath, RegistryHive.LocalMachine);
                }
                catch (Exception)
                {
                    _logger.Warn("Backend environment key not found (This is a valid most of the cases unless Pilot backend download).");
                    _backendEnvironment = string.Empty;
                }
            }
            return _backendEnvironment;
        }

        public static string GetProvisionId()
        {
            // Tries the cache path first and then the full application path; an empty result is
            // not cached, so both lookups run again on every call until one of them returns a
            // value.
            if (string.IsNullOrEmpty(_provisionId))
            {
                _provisionId = GetRegistrySubKey(YAPServiceSettings.Default.ProvisionId, YAPServiceSettings.Default.TKCSPCachePath, RegistryHive.LocalMachine);
            }
            // In experience mode, the registry was being set using the full path so we should double check for it regardless of full or relative path to avoid a nullreference on Ssl params later
            if (string.IsNullOrEmpty(_provisionId))
            {
                _provisionId = GetRegistrySubKey(YAPServiceSettings.Default.ProvisionId, YAPServiceSettings.Default.CspCachePath + YAPServiceSettings.Default.ApplicationID, RegistryHive.LocalMachine);
            }
            return _provisionId;
        }

        public static bool GetCSPEnabled()
        {
            // The registry is read once per process even when the value is absent or unparseable,
            // in which case false is returned from then on; TryParse accepts "True" or "false" in
            // any case.
            if (!cspReadFromRegistry) {
                var cspEnabled = GetRegistrySubKey(YAPServiceSettings.Default.CSPEnabled, YAPServiceSettings.Default.TKCSPCachePath, RegistryHive.LocalMachine);
                if (!string.IsNullOrEmpty(cspEnabled)) {
                    Boolean.TryParse(cspEnabled, out _cspEnabled);
                }
                cspReadFromRegistry = true;
            }

            return _cspEnabled;
        }

        public static string GetDistinctID()
        {
            // Cached only once it is non-empty; only the pre-install path is looked at.
            if (string.IsNullOrEmpty(_distinctId))
            {
                _distinctId = GetRegistrySubKey(YAPServiceSettings.Default.DistinctID, YAPServiceSettings.Default.TKPreInstallPath, RegistryHive.LocalMachine);
            }
            return _distinctId;
        }

        public static string GetConsumerRPId()
        {
            // Same rule as above: an empty result is not cached, so the cache path is read again
            // on the next call.
            if (string.IsNullOrEmpty(_strConsumerRPId))
            {
                _strConsumerRPId = GetRegistrySubKey(YAPServiceSettings.Default.ConsumerRPId,
                    YAPServiceSettings.Default.TKCSPCachePath, RegistryHive.LocalMachine);
            }

            return _strConsumerRPId;
        }
        #endregion CSP Registry Methods

    }
}

namespace ZenleRen.YAP.Service {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "12.0.0.0")]
    public sealed partial class YAPServiceSettings : global::System.Configuration.ApplicationSettingsBase {
        
        private static YAPServiceSettings defaultInstance = ((YAPServiceSettings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new YAPServiceSettings())));
        
        public static YAPServiceSettings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mcylsq.dat")]
        public string localDbName {
            get {
                return ((string)(this["localDbName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("mcylsq-test.dat")]
        public string testDbName {
            get {
                return ((string)(this["testDbName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string password {
            get {
                return ((string)(this["password"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstallDir")]
        public string InstallDirKey {
            get {
                return ((string)(this["InstallDirKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tp")]
        public string ThriftPortKey {
            get {
                return ((string)(this["ThriftPortKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ThriftPortTest")]
        public string ThriftPortTestKey {
            get {
                return ((string)(this["ThriftPortTestKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SelectedCamera")]
        public string SelectedCamera {
            get {
                return ((string)(this["SelectedCamera"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Settings")]
        public string WinRegistrySettingsSubPath {
            get {
                return ((string)(this["WinRegistrySettingsSubPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstallInfo")]
        public string WinRegistryInstallInfoSubPath {
            get {
                return ((string)(this["WinRegistryInstallInfoSubPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstalledVersion")]
        public string Version {
            get {
                return ((string)(this["Version"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"SOFTWARE\TrueKey\")]
        public string WinRegistryYapClientPath {
            get {
                return ((string)(this["WinRegistryYapClientPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TrueKey\\")]
        public string InstallationFolder {
            get {
                return ((string)(this["InstallationFolder"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("NLog.config")]
        public string NlogConfigFileName {
            get {
                return ((string)(this["NlogConfigFileName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("HKEY_LOCAL_MACHINE")]
        public string WinRegistryLocalMachine {
            get {
                return ((string)(this["WinRegistryLocalMachine"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("software\\zenleren\\csp\\appscache\\")]
        public string CspCachePath {
            get {
                return ((string)(this["CspCachePath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("00000000-0000-0000-0000-000000000000")]
        public string ApplicationID {
            get {
                return ((string)(this["ApplicationID"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("affID")]
        public string AffID {
            get {
                return ((string)(this["AffID"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ENABLE_CP")]
        public string EnableCPSetting {
            get {
                return ((string)(this["EnableCPSetting"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Authentication\\Credential Provid" +
            "ers\\")]
        public string CredentialProvidersPath {
            get {
                return ((string)(this["CredentialProvidersPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("{B7724AE5-1135-4889-8A5F-CA98BE6CA1ED}")]
        public string CredentialProviderGuid {
            get {
                return ((string)(this["CredentialProviderGuid"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Disabled")]
        public string CredentialProviderDisableKey {
            get {
                return ((string)(this["CredentialProviderDisableKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("TrueKeyVault.dat")]
        public string localVaultName {
            get {
                return ((string)(this["localVaultName"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ProvisionID")]
        public string ProvisionId {
            get {
                return ((string)(this["ProvisionId"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("software\\truekey\\params")]
        public string TKCSPCachePath {
            get {
                return ((string)(this["TKCSPCachePath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("CSPEnabled")]
        public string CSPEnabled {
            get {
                return ((string)(this["CSPEnabled"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("software\\truekey\\installInfo")]
        public string TKInstallInfoPath {
            get {
                return ((string)(this["TKInstallInfoPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("InstalledVersion")]
        public string InstalledVersion {
            get {
                return ((string)(this["InstalledVersion"]));
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("env")]
        public string BackendEnvironment {
            get {
                return ((string)(this["BackendEnvironment"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("software\\truekey\\preinstall")]
        public string TKPreInstallPath {
            get {
                return ((string)(this["TKPreInstallPath"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tkdata")]
        public string TKDATA {
            get {
                return ((string)(this["TKDATA"]));
            }
            set {
                this["TKDATA"] = value;
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DistinctId")]
        public string DistinctID {
            get {
                return ((string)(this["DistinctID"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("ConsumerRPId")]
        public string ConsumerRPId {
            get {
                return ((string)(this["ConsumerRPId"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("tpp")]
        public string ThriftPortKeyPlain {
            get {
                return ((string)(this["ThriftPortKeyPlain"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("enrolled")]
        public string UserEnrollKey {
            get {
                return ((string)(this["UserEnrollKey"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("serviceerrorstate")]
        public string ServiceErrorState {
            get {
                return ((string)(this["ServiceErrorState"]));
            }
        }

        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("alivenotifynexttime")]
        public string AliveNotifyNextTime {
            get {
                return ((string)(this["AliveNotifyNextTime"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1440")]
        public long DefaultAliveNotifyInterval {
            get {
                return ((long)(this["DefaultAliveNotifyInterval"]));
            }
        }
        
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5")]
        public long MinAliveNotifyInterval {
            get {
                return ((long)(this["MinAliveNotifyInterval"]));
            }
        }
    }
}

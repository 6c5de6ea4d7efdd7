using ZenleRen.YAP.Service.Logging;
using ZenleRen.YAP.Security;
using System;
using System.Security;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Principal;
using System.Security.AccessControl;

namespace ZenleRen.YAP.Service.Common
{
    //Class that will provide sqlite key to database
    class VaultCache
    {
        /// <summary>
        /// The single shared instance caches the key for the life of the process, so after a
        /// successful fetch the vault is not read again.
        /// </summary>
        private static VaultCache instance_ = new VaultCache();
        private static ServiceLogger logger_ = new ServiceLogger();

        private string _dbkey;

        public static VaultCache Instance { get { return instance_; } }

        /// <summary>
        /// Returns the cached key, or reads it from the vault on first use. An empty result is not
        /// cached, so the next call tries again. Exceptions are reported and swallowed, so callers
        /// can get null or empty back instead of an exception.
        /// </summary>
        public string GetDbKey()
        {
            if (string.IsNullOrEmpty(_dbkey))
            {
                try
                {
                    string passwordToken = string.Empty;
                    WrapperToUnmanagedVaultDLL vaultDLL = new WrapperToUnmanagedVaultDLL(logger_.ToSecurityLogger());
                    _dbkey = vaultDLL.GetSqliteKey(out passwordToken);
                    // A blank key triggers one recovery attempt: the vault directory is removed
                    // and the key is requested again from the same wrapper. A second blank key is
                    // returned as is, with no further retry.
                    if (string.IsNullOrWhiteSpace(_dbkey))
                    {
                        //reaching this part of the code could only happen when the vault is corrupt:
                        logger_.Debug("Returned key is not valid. Entering Vault Recovery flow. Deleting the vault and trying again");

                        //Vault is corrupt. Lets delete the Vault and call GetSqliteKey again to trigger a new install of the Vault
                        if (!DeleteVaultFile())
                        {
                            // Recovery goes on even when deletion fails, and that includes the
                            // case where the directory was already absent.
                            logger_.Error("There was a problem deleting the vault."); 
                        }

                        _dbkey = vaultDLL.GetSqliteKey(out passwordToken);
                    }
                }
                catch (Exception ex)
                {
                    string message = "Failed to get DB key:" + ex.Message;
                    ErrorHelper.ReportException(message, ex);
                }
            }

            return _dbkey;
        }

        /// <summary>
        /// On exception the message text is returned instead, and valid holds only what the wrapper
        /// set before throwing.
        /// </summary>
        public string VerifyVault( ref bool valid)
        {
            try
            {
                WrapperToUnmanagedVaultDLL vaultDLL = new WrapperToUnmanagedVaultDLL(logger_.ToSecurityLogger());
                return vaultDLL.Verify(ref valid);
            }
            catch (Exception ex)
            {
               return ex.Message;
            }
        }

        /// <summary>
        /// Returns true only when the directory existed and was removed. An absent directory also
        /// yields false.
        /// </summary>
        private static bool DeleteVaultFile()
        {
            bool vaultDeleteOperationWasSuccesful = false;

            //We are going to delete the entire directory which holds the vault for ProgramData instead of deleting the one
            //file located at: ProgramData\ZenleRen\endpoint_sec\TrueKey\TrueKeyFile1.dat.
            //This is due to the fact that when we reinstall the vault, the job that does that will try to do it in every folder
            //so it is going to try to make another vault directory in the core service folder.
            string vaultSubDirectory1 = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData, Environment.SpecialFolderOption.None), YAPServiceSettings.Default.InstallationFolder);

            logger_.Debug("DeleteVaultFile - About to delete vault directory at: " + vaultSubDirectory1);


            if(Directory.Exists(vaultSubDirectory1))
            {
                logger_.Debug("DeleteVaultFile - Vault directory exists, deleting it");
                try
                {
                    // The recursive delete removes everything under the installation folder, not
                    // just the vault file. Any IO or access error is logged and reported as false.
                    Directory.Delete(vaultSubDirectory1, true);
                    vaultDeleteOperationWasSuccesful = true;
                }
                catch(Exception ex)
                {
                    logger_.Error("DeleteVaultFile - There was a problem deleting the Vault: "+ vaultSubDirectory1+ " - "+ex.ToString());
                }
            }
            else
            {
                logger_.Debug("DeleteVaultFile - Vault directory does not exists");
            }

            return vaultDeleteOperationWasSuccesful;
        }

        public VaultCache()
        {
            
        }
    }

    public class WindowsAccountHelper
    {
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern bool LogonUser(
            string lpszUsername,
            string lpszDomain,
            string lpszPassword,
            int dwLogonType,
            int dwLogonProvider,
            out SafeTokenHandle phToken);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        public extern static bool CloseHandle(IntPtr handle);

        //Declare signatures for Win32 GetUserTilePath call
        [DllImport("shell32.dll", EntryPoint = "#262", CharSet = CharSet.Unicode, PreserveSig = false)]
        static extern void GetUserTilePath(string username, uint whatever, System.Text.StringBuilder picpath, int maxLength);

        private static ServiceLogger logger = new ServiceLogger();

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        public static bool isValidWindowsAccount(string domain, string user, string password)
        {
            bool valid = false;

            try
            {
                SafeTokenHandle passwordToken;
                valid = LogonUser(
                    user,
                    domain,
                    password,
                    2, // LOGON32_LOGON_INTERACTIVE
                    0, // LOGON32_PROVIDER_DEFAULT
                    out passwordToken);

                if (!valid)
                {
                    int error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
                    if (error == 1327) //This logon error code means an account restriction applies, however we are infering they have a valid password
                    {
                        valid = true; 
                    }
                    else
                    {
                        logger.Trace("LogonUser failed with error code : " + error);
                        // Thrown only to reach the catch below, which logs it and leaves valid
                        // false.
                        throw new System.ComponentModel.Win32Exception(error);
                    }
                }
            }
            catch(Exception e)
            {
                logger.Trace("Exception occurred. " + e.Message);
            }
        
            return valid;
        }
    }
}

/*
 * Changes the stored password of the local-machine user whose name matches an encrypted user name.
 * Execute decrypts the given name and scans all stored user entries, decrypting each entry's name
 * and domain. It picks the first entry whose name matches exactly and whose domain equals this
 * machine's name, ignoring case. That user is reloaded by id, its password is replaced by the
 * still-encrypted bytes received, and the record is written back through the DAO. Execute returns
 * true once an update call completes without throwing, and false if no entry matches or the list
 * is empty.
 */
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class ChangePasswordWNameCommand : AbstractCommand
    {
        static ServiceLogger _logger = new ServiceLogger();
        /// <summary>
        /// The name is decrypted only for matching; the password bytes are written to the database
        /// exactly as received.
        /// </summary>
        private byte[] userNameCrypted;
        private byte[] passwordCrypted;
        internal ChangePasswordWNameCommand(int clientId, byte[] userNameCrypted, byte[] passwordCrypted)
            : base(clientId)
        {
            Assert.ThrowExceptionIfNull(passwordCrypted, "password", "ChangePasswordWNameCommand::ChangePasswordWNameCommand ERROR: passwordCrypted cannot be null");
            Assert.ThrowExceptionIfNull(userNameCrypted, "userName", "ChangePasswordWNameCommand::ChangePasswordWNameCommand ERROR: userNameCrypted cannot be null");
            this.userNameCrypted = userNameCrypted;
            this.passwordCrypted = passwordCrypted;
        }

        public override bool Execute()
        {
            bool result = false;
            List<UserInfo> users = McBioDBService.GetDefaultDAO().GetUserEntries();
            // An empty user list skips all decryption and returns false after logging.
            if (users.Count > 0)
            {
                DataEncryptor encryptor = new DataEncryptor();
                string username = encryptor.DecryptToString(userNameCrypted);
                string password = encryptor.DecryptToString(passwordCrypted);

                _logger.Info("updating pwd for user {0}..." + username);

                // The !result condition stops the scan after the first successful update; a failed
                // update leaves result false, so later entries are still tried.
                for (int i = 0; i < users.Count && !result; i++)
                {
                    UserInfo usr = users[i];
                    // The stored name is decrypted too and must match the given name exactly,
                    // including case.
                    string usrName = encryptor.DecryptToString(usr.UserName);
                    _logger.Info("looking for user {0}..." + usrName);
                    if (usrName == username)
                    {
                        //first compare domain (case insensitive)
                        string domain = encryptor.DecryptToString(usr.Domain);
                        string localMachine = System.Environment.MachineName;
                        // Example: a stored domain "Office-PC" matches machine name "OFFICE-PC"
                        // because both lower-case to "office-pc".
                        if (domain.ToLower() == localMachine.ToLower())
                        {
                            _logger.Info("domain found.. going to get user for id:{0}" + usr.Id);
                            UserInfo info = McBioDBService.GetDefaultDAO().GetUserInfoByUserId(usr.Id);
                            // Only a positive id counts as found; the reloaded record is reused so
                            // its other stored fields are kept and only Password changes.
                            if (info.Id > 0)
                            {
                                _logger.Info("USER found.. id:{0}" + info.Id);
                                info.Password = passwordCrypted;
                                try
                                {
                                    // The DAO's return value is ignored; success is judged only by
                                    // the call not throwing.
                                    McBioDBService.GetDefaultDAO().UpdateUserCredentialDataByUserId(info);
                                    _logger.Info("update DB for user id {0} OK" + info.Id);
                                    result = true;
                                }
                                catch (Exception ex)
                                {
                                    string message = "Error updating DB with user:{0} - {1}" + username + ex.ToString();
                                    ReportLogHelper helper = new ReportLogHelper();
                                    helper.LogData("", message, "Execute - WrapperToUnmanagedVaultDLL", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                                    _logger.Error(message);
                                }
                                
                            }
                            else
                            {
                                _logger.Info("ERROR: no user for id:{0}" + usr.Id);
                            }
                        }
                        else
                        {
                            _logger.Info("Domain are different for user {0} - domDB:{1} - localMachine:{2}" + username + domain + localMachine);
                        }
                    }
                }
            }
            else
            {
                _logger.Error("ERROR: no users in DB list");
            }
            return result;
        }
    }
}

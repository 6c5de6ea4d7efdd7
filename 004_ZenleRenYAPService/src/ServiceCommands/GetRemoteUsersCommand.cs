/*
 * Lists the remote users stored in the database as RPC DTOs, optionally narrowed to those matching
 * a given email, and reconciles fingerprint status for the active Windows user. Execute clears the
 * previous user list and filters by email only when the email is non-blank and matches an email
 * pattern. It then calls ProcessActiveUserResponse, which may disable fingerprint on matching
 * users and save them, before converting every remaining user. The response object is built once
 * in the constructor and read through GetRemoteUsersResponse. Any exception is logged and rethrown
 * to the caller.
 */
using System;
using System.Collections.Generic;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using RPC = ZenleRen.YAP.Service.RPC;
using Data = ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.BaseObjects;
using System.Text.RegularExpressions;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    /// <summary>
    /// Command to get Remote users
    /// </summary>
    internal class GetRemoteUsersCommand : AbstractCommand
    {
        #region Private Properties

        private static readonly ServiceLogger Logger = new ServiceLogger();
        /// <summary>
        /// Created once; Execute clears UserList on each run but does not reset LoggedInWinUser.
        /// </summary>
        private readonly RPC.GetRemoteUsersResponse _response;
        private readonly string _email;
        private readonly string _activeUserSid;
        private readonly bool _hasActiveUserFpEnrollments;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public GetRemoteUsersCommand(string activeUserSid, bool hasActiveUserFpEnrollments, string email)
        {
            _activeUserSid = activeUserSid;
            _hasActiveUserFpEnrollments = hasActiveUserFpEnrollments;
            _email = email;
            _response = new RPC.GetRemoteUsersResponse
            {
                UserList = new List<RPC.RemoteUser>(),
                LoggedInWinUser = new RPC.LoggedInWindowsUser()
            };
        }

        #endregion

        #region AbstractCommand Members

        /// <summary>
        /// Execute the command, returns a bool
        /// </summary>
        public override bool Execute()
        {
            Logger.Debug("Execute GetRemoteUsersCommand");
            
            bool commandExecuted = false;

            // Clearing first keeps repeated Execute calls from accumulating users.
            _response.UserList.Clear();

            try
            {
                var remoteUserInfoList = McBioDBService.GetDefaultDAO("").GetRemoteUsers();

                if (!string.IsNullOrWhiteSpace(_email))
                {
                    // The pattern match ignores case. A blank or malformed email leaves the list
                    // unfiltered, so all remote users are returned.
                    if (Regex.IsMatch(_email, @"^(?(\"")(\""[^\""]+?\""@)|(([0-9a-z]((\.(?!\.))|[-!#\$%&'\*\+/=\?\^`\{\}\|~\w])*)(?<=[0-9a-z])@))(?(\[)(\[(\d{1,3}\.){3}\d{1,3}\])|(([0-9a-z][-\w]*[0-9a-z]*\.)+[a-z0-9]{2,24}))$", RegexOptions.IgnoreCase))
                    {
                        Logger.Debug("email received: " + _email);
                        // Removes users for whom HasEmail is false. The list is changed in place,
                        // so ProcessActiveUserResponse sees only the users that passed this
                        // filter.
                        remoteUserInfoList.RemoveAll(user => !user.HasEmail(_email));

                        foreach(RemoteUserInfo user in remoteUserInfoList)
                        {
                            Logger.Debug("Email:" + user.Email + "-SID:" + user.FingerprintSid + "-FP:" + user.FPEnabled);
                        }
                    }
                    else
                    {
                        Logger.Warn("GetRemoteUsersCommand::Execute - email has not the right format:" + _email);
                    }
                }
                else
                {
                    Logger.Warn("WARN: _email is null or empty");
                }

                // Runs before the DTO conversion, so any user whose fingerprint is disabled there
                // is converted from the same, already updated object.
                ProcessActiveUserResponse(remoteUserInfoList);
                
                remoteUserInfoList.ForEach(user => _response.UserList.Add(ToRemoteUserDTO(user)));
                
                commandExecuted = true;
            }
            catch (System.Exception ex)
            {
                string msg = "Exception: " + ex.Message;

                Logger.Error(msg);
                // Rethrown after logging, so the caller handles the failure and the false return
                // is never reached on this path.
                throw;
            }

            return commandExecuted;
        }

        /// <summary>
        /// Sets FpAvailable to false when there is no active SID and to true when the active user
        /// has fingerprint enrollments. Otherwise it leaves FpAvailable untouched, disables
        /// fingerprint on every listed user linked to that SID, and saves each one through
        /// UpdateRemoteUser.
        /// </summary>
        private void ProcessActiveUserResponse(List<RemoteUserInfo> remoteUserInfoList)
        {
            if (string.IsNullOrWhiteSpace(_activeUserSid))
            {
                Logger.Warn("Active user sid IsNullOrWhiteSpace, setting FpAvailable to false and returning");
                _response.LoggedInWinUser.FpAvailable = false;
                return;
            }
            
            // Matches are computed before the enrollment check but used only when there are no
            // enrollments.
            var matchedActiveUsers = remoteUserInfoList.FindAll(u => u.HasFingerprintSid(_activeUserSid));

            if (_hasActiveUserFpEnrollments)
            {
                Logger.Debug("_hasActiveUserFpEnrollments is true, setting FpAvailable true ");
                _response.LoggedInWinUser.FpAvailable = true;
                return;
            }
            Logger.Debug("_hasActiveUserFpEnrollments is false, disable fingerprint on linked users with sid: " + _activeUserSid);
            
            matchedActiveUsers.ForEach(activeUser => activeUser.DisableFingerprint());
            matchedActiveUsers.ForEach(activeUser => McBioDBService.GetDefaultDAO("").UpdateRemoteUser(activeUser));
        }

        /// <summary>
        /// Command specific method to retrieve the remote users
        /// </summary>
        public RPC.GetRemoteUsersResponse GetRemoteUsersResponse()
        {
            return _response;
        }

        /// <summary>
        /// Returns null for a null input; FullName is filled from FirstName only.
        /// </summary>
        private static RPC.RemoteUser ToRemoteUserDTO(Data.RemoteUserInfo remoteUserInfo)
        {
            RPC.RemoteUser remoteUser = null;
            if (remoteUserInfo != null)
            {
                remoteUser = new RPC.RemoteUser();
                remoteUser.Email = remoteUserInfo.Email;
                remoteUser.FullName = remoteUserInfo.FirstName;
                remoteUser.FaceCapturePresent = remoteUserInfo.FaceAvailable;
                remoteUser.MasterPasswordPresent = remoteUserInfo.PasswordAvailable;
                remoteUser.OutOfBoundPresent = remoteUserInfo.OOBAvailable;
                remoteUser.EmailVerified = remoteUserInfo.EmailVerified;
                remoteUser.SecurityLevel = remoteUserInfo.SecurityLevel;
                remoteUser.AutoLockTime = remoteUserInfo.AutoLockTime;
                remoteUser.CloudKeyAvailable = remoteUserInfo.CloudKeyAvailable;
                remoteUser.FpEnabled = remoteUserInfo.FPEnabled;
                remoteUser.FirstStep = remoteUserInfo.FirstStep;
                remoteUser.AltFirstStep = remoteUserInfo.AlternateFirstStep;
            }

            return remoteUser;
        }

        #endregion

    }
}

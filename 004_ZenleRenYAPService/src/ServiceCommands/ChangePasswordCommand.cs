/*
 * Updates the stored credentials of one user, identified by id, with the domain, user name and
 * password bytes given to the constructor. The constructor rejects null arrays through Assert
 * before building the UserInfo, and Execute hands it to the DAO update.
 */
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.RPC;
using System.Security.Cryptography;

namespace ZenleRen.YAP.Service.ServiceCommands
{
    internal class ChangePasswordCommand : AbstractCommand
    {
        private UserInfo user;
        internal ChangePasswordCommand(
            int clientId,
            int userId,
            byte[] domain,
            byte[] userName,
            byte[] password)
            : base(clientId)
        {
            Assert.ThrowExceptionIfNull(domain, "domain", "ChangePasswordCommand::ChangePasswordCommand ERROR: domain cannot be null");
            Assert.ThrowExceptionIfNull(userName, "userName", "ChangePasswordCommand::ChangePasswordCommand ERROR: userName cannot be null");
            Assert.ThrowExceptionIfNull(password, "password", "ChangePasswordCommand::ChangePasswordCommand ERROR: password cannot be null");
            user = new UserInfo();
            user.Id = userId;
            user.Domain = domain;
            user.UserName = userName;
            user.Password = password;
        }

        public override bool Execute()
        {
            int numReg = McBioDBService.GetDefaultDAO().UpdateUserCredentialDataByUserId(user);
            // Success means the DAO reported a positive count; a zero count returns false.
            return numReg > 0;
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data.DTO;
using ZenleRen.YAP.Service.RPC;
using ZenleRen.YAP.Service.ServiceTargets;

namespace ZenleRen.YAP.Service.ServiceCallbacks
{
    /// <summary>
    /// Sends the Windows accounts to the client, then closes the client.
    /// </summary>
    class GetWindowsUsersCallback : AbstractCallback
    {
        private static ServiceLogger logger = new ServiceLogger();

        public GetWindowsUsersCallback(AbstractTarget target) : base(target)
        {
        }

        /// <param name="parameter">The accounts, a List of WindowsUserInfo</param>
        public override void Invoke(object parameter)
        {
            // A null parameter throws, while a parameter of the wrong type is only logged.
            Assert.ThrowExceptionIfNull(parameter, "parameter", "GetWindowsUsersCallback::Invoke ERROR: parameter cannot be null");

            // Only a List<WindowsUserInfo> passes; other collections of users take the logging
            // branch.
            if (parameter is List<WindowsUserInfo>)
            {
                List<WindowsUser> windowsUsers = ((List<WindowsUserInfo>)parameter).Select(u => new WindowsUser
                {
                    UserName = u.UserName,
                    Domain = u.Domain,
                    Picture = u.Picture,
                    IsEnrolled = u.IsEnrolled
                }).ToList();

                client.SetWindowsUsers(windowsUsers);
                // The client is closed only after the list is set. The wrong-type branch and Error
                // leave it open.
                client.Close();
            }
            else
            {
                logger.Error("GetWindowsUsersCallback::Invoke ERROR: parameter is not a list of Windows users");
            }
        }

        /// <summary>
        /// Only logged; the client gets no list.
        /// </summary>
        public override void Error(object parameter)
        {
            // The failure is only logged and no list is sent to the client.
            logger.Error("GetWindowsUsersCallback ERROR: " + ErrorHelper.GetMessageByException(parameter));
        }
    }
}

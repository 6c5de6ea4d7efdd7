/*
 * Holds a locally stored Windows credential as byte arrays, with Domain, UserName, Password and
 * Email kept encrypted by DataEncryptor and UserType kept as plain UTF-16 bytes, plus a face
 * Template and an encrypted SID. The constructors build it from a Credential and a FaceTemplate,
 * optionally looking up the SID from the account name. ToCredential turns it back into a
 * Credential, rewriting domain and user name for remote users, and two static methods map stored
 * or remote users to WindowsUserInfo lists.
 */
using BCAAdapter;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data.DTO;
using ZenleRen.YAP.Service.RPC;
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Text;

namespace ZenleRen.YAP.Service.Data
{
    public class UserInfo 
    {
        public int Id { get; set; }
        public byte[] Domain { get; set; }
        public byte[] UserName { get; set; }
        public byte[] Password { get; set; }
        public byte[] Email { get; set; }
        public byte[] sid { get; set; }
        public Template Template { get; set; }
        public byte[] UserType { get; set; }

        static ServiceLogger logger = new ServiceLogger();

        public UserInfo()
        { 
        }
        public UserInfo(Credential credential, FaceTemplate template,bool needToDecrypt = true)
            : this(credential, new byte[0], template)
        {
            // Chains to the SID constructor with an empty SID, then overwrites it with the result
            // of GetSidValue, which is null if the lookup failed.
            this.sid = this.GetSidValue(credential,needToDecrypt);
        }
        public UserInfo(Credential credential, byte[] sid, FaceTemplate template)
        {
            Assert.ThrowExceptionIfNull(credential, "credential", "UserInfo::UserInfo crdential cannot be null");
            Assert.ThrowExceptionIfNull(template, "template", "UserInfo::UserInfo template cannot be null");

            this.Id = credential.UserId;
            this.Domain = credential.Domain;
            this.UserName = credential.UserName;
            this.Password = credential.Password;
            this.Email = credential.Email;

            // Stores the template's ID and its ToBuffer bytes in a new Template rather than
            // keeping the FaceTemplate object itself.
            Template = new Template(template.TemplateId, template.ToBuffer());
            this.sid = sid;
        }
        private byte[] GetSidValue(Credential credential, bool needToDecrypt)
        {
            Assert.ThrowExceptionIfNull(credential, "credential", "UserInfo::UserInfo crdential cannot be null");

            string sidString = string.Empty;
            byte[] sidValue = null;

            try
            {
                DataEncryptor dataEncryptor = new DataEncryptor();
                //Since YAPWService::Login2() decrypt Windows credentials before calling UserInfo() constructor, we don't need to 
                //decrypt it again in this case.
                //On the otherhand,  when calling UserInfo() constructor from other code, credentials are not decrypted.
                //So we have to decrypt it. 
                var domain = needToDecrypt ? dataEncryptor.DecryptToString(credential.Domain) : Encoding.Unicode.GetString(credential.Domain);
                var userName = needToDecrypt ? dataEncryptor.DecryptToString(credential.UserName) : Encoding.Unicode.GetString(credential.UserName);

                // For example domain D and user U give the account name D\U, which Translate then
                // maps to a SID string.
                var ntAccount = new NTAccount(domain + "\\" + userName);

                if (null != (object)ntAccount)
                {
                    var securityIdentifier = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
                    sidString = securityIdentifier.Value;
                }

                sidValue = dataEncryptor.Encrypt(sidString);

                logger.Debug("UserInfo: sidValue retrieved!!");
            }
            catch (Exception ex)
            {
                // Any failure in decryption, name translation or encryption is only logged at
                // debug level and sidValue stays null, so callers get null instead of an
                // exception.
                logger.Debug("UserInfo: Exception received" + ex.Message);
            }

            return sidValue;
        }
        internal Credential ToCredential()
        {
            // UserType goes into the Credential encrypted, while Password, UserName, Domain and
            // Email are passed through as stored; UserType must not be null, since both its
            // encryption and the REMOTE check below read it.
            DataEncryptor dataEncryptor = new DataEncryptor();            

            //create the new crdential
            Credential credential = new Credential
            {
                UserId = Id,
                Password = Password,
                UserName = UserName,
                Domain = Domain,
                Email = Email,
                UserType = dataEncryptor.Encrypt(UserType)
            };

            if (credential.Password != null)
            {
                string strPassword = dataEncryptor.DecryptToString(credential.Password);
            }

            string[] splitHostName = null;
            if (credential.UserName != null)
            {
                string strHostName = dataEncryptor.DecryptToString(credential.UserName);
                // The decrypted UserName is split on the backslash so that the two parts of a
                // remote user's name can be separated below.
                splitHostName = strHostName.Split('\\');
            }
     
            // A UserType whose UTF-16 text is exactly REMOTE gets its Domain and UserName replaced
            // by the encrypted parts; for example a decrypted UserName of A\B gives Domain
            // Encrypt("A") and UserName Encrypt("B"). Text without a backslash yields only one
            // part, so reading index 1 throws.
            if (Encoding.Unicode.GetString(UserType) == "REMOTE")
            {
                logger.Debug("Remote user");                          
                credential.Domain = splitHostName != null ? dataEncryptor.Encrypt(splitHostName[0]) : null;//[0] = yap$ - [1] = EMAIL
                credential.UserName = splitHostName != null ? dataEncryptor.Encrypt(splitHostName[1]) : null;
            }           
            return credential;
        }
        /// <summary>
        /// Decrypts the stored Domain, UserName and Email, as ToCredential does; a null one throws.
        /// Every entry is marked as enrolled.
        /// </summary>
        internal static List<WindowsUserInfo> ToWindowsUserInfoList(List<UserInfo> userInfoList)
        {
            DataEncryptor dataEncryptor = new DataEncryptor();
            List<WindowsUserInfo> windowsUserInfos = new List<WindowsUserInfo>();
            foreach (var userInfo in userInfoList)
            {
                WindowsUserInfo windowsUserInfo = new WindowsUserInfo();
                windowsUserInfo.Domain = dataEncryptor.DecryptToString(userInfo.Domain);
                windowsUserInfo.UserName = dataEncryptor.DecryptToString(userInfo.UserName);
                windowsUserInfo.IsEnrolled = true;
                windowsUserInfo.YAPEmailAddress = dataEncryptor.DecryptToString(userInfo.Email);

                windowsUserInfos.Add(windowsUserInfo);
            }

            return windowsUserInfos;
        }

        /// <summary>
        /// Copies the remote Email as is, without decryption, sets Domain to empty and turns a null
        /// or empty WindowsUser into an empty string; each entry is marked enrolled.
        /// </summary>
        internal static List<WindowsUserInfo> ToWindowsUserInfoList(List<RemoteUserInfo> remoteUserInfoList)
        {
            List<WindowsUserInfo> windowsUserInfos = new List<WindowsUserInfo>();
            foreach (var userInfo in remoteUserInfoList)
            {
                WindowsUserInfo windowsUserInfo = new WindowsUserInfo();
                windowsUserInfo.Domain =  string.Empty;
                windowsUserInfo.UserName = string.IsNullOrEmpty(userInfo.WindowsUser) ? string.Empty : userInfo.WindowsUser;
                windowsUserInfo.IsEnrolled = true;
                windowsUserInfo.YAPEmailAddress = userInfo.Email;

                windowsUserInfos.Add(windowsUserInfo);
            }

            return windowsUserInfos;
                     
        }
    }
}

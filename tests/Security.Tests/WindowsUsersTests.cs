using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading.Tasks;
using Microsoft.Win32;
using Xunit;
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data;
using RPC = ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The Windows users list, the password changes and the session changes, with face 6 in front of
    /// the camera, enrolled through the SDK for the seeded Windows user (the current user).
    [Collection("Service")]
    public class WindowsUsersTests : IDisposable
    {
        const string ProfileList = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
        static readonly string User = Environment.UserName, Domain = Environment.MachineName.Split('.')[0].ToUpperInvariant();
        static bool faceEnrolled;
        readonly ServiceFixture service;

        public WindowsUsersTests(ServiceFixture service)
        {
            this.service = service;
            Environment.SetEnvironmentVariable("BCA_SUBJECT", "6");
        }

        public void Dispose() { Environment.SetEnvironmentVariable("BCA_SUBJECT", "1"); }

        /// The credential a local match gives face 6, enrolled first (once) as 005 enrolls a user.
        static Credential Match(FaceLoginTests.Login login)
        {
            if (!faceEnrolled)
            {
                Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalCreateTemplate());
                Assert.Equal("template", login.Next()?.Item1);
                var credential = new Credential { Domain = Domain, UserName = User, Password = "winhost-pass", Email = User + "@example.org" };
                Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalEnroll(credential));
                Assert.Equal("enroll", login.Next()?.Item1);
                faceEnrolled = true;
            }
            Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalMatch(Livenesstype.NONE));
            Tuple<string, object> match = login.Next();
            Assert.Equal("match", match?.Item1);
            return ((LocalMatchFeedback)match.Item2).CredentialData;
        }

        static WindowsUser[] Users(FaceLoginTests.Login login)
        {
            Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.GetWindowsUsers());
            Tuple<string, object> users = login.Next();
            Assert.Equal("users", users?.Item1);
            return ((WindowsUsersContainer)users.Item2).WindowsUsers;
        }

        /// Waits for the users-cache refresh the service runs on its own task, if one runs.
        static void Refreshed()
        {
            var task = (Task)Type.GetType("ZenleRen.YAP.Service.Common.UsersManager, ZenleRenYAPService")
                .GetField("WindowsUsersCacheUpdateTask", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Assert.True(task == null || task.Wait(30000));
        }

        [Fact]
        public void WindowsUsersListHasTheSeededUserFlaggedEnrolled()
        {
            using (var login = new FaceLoginTests.Login())
            {
                Match(login);
                // The list comes from the users cache, which each request refreshes behind it.
                Refreshed();
                Users(login);
                Refreshed();
                Assert.Contains(Users(login), u => u.UserName == User && u.Domain == Domain && u.IsEnrolled);
            }
        }

        [Fact]
        public void PasswordChangesReachTheNextMatch()
        {
            using (var login = new FaceLoginTests.Login())
            using (var client = new ServiceClient(service.Port))
            {
                Credential enrolled = Match(login);
                // Other tests enroll this user too, and ChangePasswordWName changes the first row with
                // the name: so this row first gets a name of its own, by id, and the user's back at the end.
                string name = User + "-renamed";
                var dpapi = new DataEncryptor();
                try
                {
                    var byId = new Credential { UserId = enrolled.UserId, Domain = Domain, UserName = name, Password = "changed-by-id" };
                    Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.ChangePassword(byId));
                    Assert.Equal("changed-by-id", Match(login).Password);
                    var byName = new RPC.PasswordChange { UserName = dpapi.Encrypt(name), NewPassword = dpapi.Encrypt("changed-by-name") };
                    Assert.True(client.Api.ChangePasswordWName(client.Id, byName));
                    Assert.Equal("changed-by-name", Match(login).Password);
                }
                finally
                {
                    login.Sdk.ChangePassword(enrolled);
                }
            }
        }

        void SessionChange(SessionChangeReason reason)
        {
            object change = Activator.CreateInstance(typeof(SessionChangeDescription), BindingFlags.NonPublic | BindingFlags.Instance, null, new object[] { reason, 1 }, null);
            typeof(Service).GetMethod("OnSessionChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service.Host, new[] { change });
        }

        [Fact]
        public void SessionLockRefreshesTheUsersAndUnlockLiftsSpoofing()
        {
            // An account that logs on for the first time while the list is cached: its profile (written
            // as the seed step writes keys, since Mono's registry lower-cases the names it creates) and picture.
            string profile = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH") ?? "/etc/mono/registry",
                "LocalMachine", ProfileList.ToLowerInvariant().Replace('\\', '/'), "S-1-5-21-1-2-3-4242");
            string picture = Path.Combine(Registry.LocalMachine.OpenSubKey(ProfileList).GetValue("ProgramData") + @"\Microsoft\User Account Pictures", Domain + "+newcomer.dat");
            McBioBCAService.GetInstance().EnableSpoofingMode();
            Refreshed();
            try
            {
                Directory.CreateDirectory(profile);
                File.WriteAllText(Path.Combine(profile, "values.xml"), "<values><value name=\"ProfileImagePath\" type=\"string\">C:\\Users\\newcomer</value></values>");
                File.WriteAllBytes(picture, new byte[0]);
                SessionChange(SessionChangeReason.SessionLock);
                Refreshed();
                Assert.True(McBioBCAService.GetInstance().IsSpoofingMode());
                using (var login = new FaceLoginTests.Login())
                    Assert.Contains(Users(login), u => u.UserName == "newcomer");
                SessionChange(SessionChangeReason.SessionUnlock);
                Assert.False(McBioBCAService.GetInstance().IsSpoofingMode());
            }
            finally
            {
                McBioBCAService.GetInstance().DisableSpoofingMode();
                Directory.Delete(profile, true);
                File.Delete(picture);
            }
        }
    }
}

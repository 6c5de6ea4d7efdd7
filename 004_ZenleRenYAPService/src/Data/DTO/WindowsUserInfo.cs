/*
 * Describes one Windows account by domain and user name, and fills in its security identifier and
 * profile picture on demand. The Sid property resolves the account name through two advapi32 calls
 * the first time it is read, then caches the string. LoadProfilePictures walks a set of users. For
 * each one it tries the account-picture .dat file under the ProgramData folder, then a UserTile
 * registry value under the SAM key matched by the SID's last part, then a .bmp in the user's
 * profile Temp folder. Failures are logged locally and remotely and leave Picture null, so one bad
 * account does not stop the loop.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;

namespace ZenleRen.YAP.Service.Data.DTO
{
    /// <summary>
    /// Identity is the domain and user name compared without regard to case; the e-mail address
    /// takes part only through EqualsbyEmail.
    /// </summary>
    class WindowsUserInfo
    {
        /// <summary>
        /// Backing store for Sid; null means the lookup has not run yet or must run again.
        /// </summary>
        private string _sid;
        public string Domain { get; set; }
        public string UserName { get; set; }
        public bool IsEnrolled { get; set; }
        public byte[] Picture { get; set; } //user picture
        public string Caption { get; set; }
        public string YAPEmailAddress { get; set; }

        /// <summary>
        /// Gives names such as "CORP\alice", the form LookupAccountName takes in GetSid and the
        /// default Caption.
        /// </summary>
        public string FullDomainUserName
        {
            get
            {
                return Domain + "\\" + UserName;
            }
        }
        public override string ToString()
        {
            return string.Format("Domain: {0}, UserName: {1}, Caption: {2}, Sid: {3}", Domain, UserName, Caption, Sid);
        }


        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool LookupAccountName(
            [In, MarshalAs(UnmanagedType.LPTStr)] string systemName,
            [In, MarshalAs(UnmanagedType.LPTStr)] string accountName,
            IntPtr sid,
            ref int cbSid,
            StringBuilder referencedDomainName,
            ref int cbReferencedDomainName,
            out int use);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        internal static extern bool ConvertSidToStringSid(
            IntPtr sid,
            [In, Out, MarshalAs(UnmanagedType.LPTStr)]
            ref string pStringSid);

        /// <summary>
        /// The first read calls GetSid, which can throw when the account cannot be resolved; a
        /// later read after a failure tries again because _sid stays null. Setting a value skips
        /// the native lookup entirely.
        /// </summary>
        public string Sid
        { 
            get
            {
                if (_sid == null)
                    _sid = GetSid();

                return _sid;
            }
            set
            {
                _sid = value;
            }
        }

        /// <summary>
        /// Caption starts as the full domain name, and YAPEmailAddress starts as empty rather than
        /// null.
        /// </summary>
        public WindowsUserInfo(string domain, string userName)
        {
            Domain = domain;
            UserName = userName;
            Caption = FullDomainUserName;
            YAPEmailAddress = string.Empty;
        }

        static ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// Leaves every property null, so Domain and UserName must be assigned before Equals,
        /// GetHashCode or IsLocalUser are called.
        /// </summary>
        public WindowsUserInfo()
        {}

        public override bool Equals(object obj)
        {
            bool ret = false;
            WindowsUserInfo wui = obj as WindowsUserInfo;
            if (wui != null)
            {
                // Both objects need non-null Domain and UserName, because ToLower is called on
                // each of them.
                ret = Domain.ToLower().Equals(wui.Domain.ToLower()) && UserName.ToLower().Equals(wui.UserName.ToLower());
            }

            return ret;
        }

        public bool EqualsbyEmail(object obj)
        {
            bool ret = false;
            WindowsUserInfo wui = obj as WindowsUserInfo;
            if (wui != null)
            {
                // Ignores case, and two null addresses count as equal.
                ret = string.Equals(YAPEmailAddress, wui.YAPEmailAddress, StringComparison.OrdinalIgnoreCase);
            }

            return ret;
        }

        public override int GetHashCode()
        {
            // Lowercases both parts the same way Equals does, so equal objects always produce
            // equal hashes.
            return (Domain.ToLower() + UserName.ToLower()).GetHashCode();
        }

        /// <summary>
        /// Each user is handled on its own; LoadProfilePicture catches its own exceptions, so a
        /// failure for one user leaves only that user's Picture null.
        /// </summary>
        public static void LoadProfilePictures(IEnumerable<WindowsUserInfo> users)
        {
            foreach(var user in users)
            {
                user.LoadProfilePicture();
            }
        }
        
        // Get user picture
        private void LoadProfilePicture()
        {
            byte[] buffer = null;
            try
            {
                // The ProgramData folder comes from the ProfileList registry key; if that value is
                // null, the path starts with the bare subfolder.
                string programdataPath = (string)SettingsHelper.GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList", "ProgramData");
                var fileloc = programdataPath + @"\Microsoft\User Account Pictures";

                var locFiles = Directory.GetFileSystemEntries(fileloc, "*.dat");
                // Prefers any .dat whose path contains "Domain+UserName", for example
                // "CORP+alice"; otherwise it falls back to "UserName.dat" even when that file does
                // not exist.
                var file = locFiles.FirstOrDefault(p => p.Contains(Domain + "+" + UserName)) ?? (fileloc + "\\" + UserName + ".dat");

                
                if (File.Exists(file))
                {
                    try
                    {
                        var sr = File.OpenRead(file);
                        buffer = GetBytesFromStream(sr);


                        // A null buffer means the .dat was empty or its header did not match, so
                        // the picture is looked for in the SAM registry key instead.
                        if (buffer == null)
                        {
                            string[] keys = SettingsHelper.GetRegistrySubKeys(@"SAM\SAM\Domains\Account\Users", RegistryHive.LocalMachine);
                            bool found = false;
                            if (keys != null && keys.Length > 0)
                            {
                                string[] split = Sid.Split(new char[] { '-' });
                                // The last SID part is parsed as a number and written as uppercase
                                // hex with at least four digits. For "S-1-5-21-…-1001", 1001
                                // becomes "03E9", which is then matched as a substring of each
                                // subkey name.
                                int sidKey = int.Parse(split[split.Length - 1]);
                                string key = sidKey.ToString("X4");

                                foreach (string t in keys)
                                {
                                    if (t.Contains(key))
                                    {
                                        var reg = @"SAM\SAM\Domains\Account\Users\" + t;
                                        byte[] val = (byte[])SettingsHelper.GetRegValue(reg, "UserTile");
                                        // An empty value ends the search without setting found, so
                                        // the profile .bmp is tried next.
                                        if (val == null || val.Length <= 0)
                                        {
                                            break;
                                        }
                                        
                                        // Once a UserTile value is present, its parse result is
                                        // used even if it is null, and the .bmp is not tried.
                                        found = true;
                                        Stream picStream = new MemoryStream(val);
                                        buffer = GetBytesFromStream(picStream);
                                        break;
                                    }
                                }
                            }

                            if (!found)
                            {
                                buffer = GetUserTilePath(UserName);
                            }
                        }
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        string error = "Cannot Access to .Dat file of " + UserName + ", Exception: " + ex.Message;
                        var rlh = new ReportLogHelper();
                        rlh.LogData(string.Empty, error, "LoadProfilePicture", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                        logger.Error(error);
                        buffer = GetUserTilePath(UserName);
                    }
                }
                else
                {
                    buffer = GetUserTilePath(UserName);
                }
            }
            catch (Exception ex)
            {
                string error = "Exception: " + ex.GetType() + " , Msg: " + ex.Message + " , User: " + UserName;
                var rlh = new ReportLogHelper();
                rlh.LogData(string.Empty, error, "LoadProfilePicture", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(error);
            }

            // Runs after either catch as well, so Picture holds whatever was read, or null.
            Picture = buffer;
        }

        /// <summary>
        /// Reads a little-endian header of four 32-bit integers: 1, 3, 1, then the byte count of
        /// the image that follows. An empty stream or any other header value gives null. Disposing
        /// the reader also closes the stream passed in.
        /// </summary>
        private byte[] GetBytesFromStream(Stream s)
        {
            byte[] buffer = null;
            using (BinaryReader reader = new BinaryReader(s))
            {
                if (reader.BaseStream.Length > 0)
                {
                    int val = reader.ReadInt32();
                    //version = 1
                    if (val != 1)
                    {
                        return null;
                    }

                    int key = reader.ReadInt32();
                    //Field Type = 3
                    if (key != 3)
                    {
                        return null;
                    }

                    val = reader.ReadInt32();
                    if (val != 1)
                    {
                        return null;
                    }
                    int len = reader.ReadInt32();

                    // ReadBytes returns fewer bytes than len if the stream ends early.
                    buffer = reader.ReadBytes(len);
                }
            }

            return buffer;
        }


        /// <summary>
        /// Uses the usual two-call pattern: the first call with zero sizes only reports the buffer
        /// lengths needed. The second call fills an unmanaged SID buffer, which is converted to the
        /// "S-1-…" string form.
        /// </summary>
        private string GetSid()
        {
            IntPtr pSid = IntPtr.Zero;
            int sidLength = 0;
            int domainLength = 0;
            int accountType;

            StringBuilder domain = new StringBuilder();

            LookupAccountName(null, FullDomainUserName, pSid, ref sidLength, domain, ref domainLength, out accountType);
            int err = Marshal.GetLastWin32Error();
            // Any other outcome of the sizing call throws, including a call that succeeds.
            if (err != 122) // 122 means the buffer is not big enough we need to allocate.
            {
                throw new Exception(new System.ComponentModel.Win32Exception(err).Message);
            }

            domain = new StringBuilder(domainLength);
            pSid = System.Runtime.InteropServices.Marshal.AllocHGlobal(sidLength);
            bool blnRes = LookupAccountName(null, FullDomainUserName, pSid, ref sidLength, domain, ref domainLength, out accountType);
            if (!blnRes)
            {
                err = Marshal.GetLastWin32Error();
                // The unmanaged buffer is freed before each throw and before the return, so no
                // path leaves it allocated.
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pSid);
                throw new Exception(new System.ComponentModel.Win32Exception(err).Message);
            }

            // Convert pointer to string
            string sSid = "";
            blnRes = ConvertSidToStringSid(pSid, ref sSid);
            if (!blnRes)
            {
                err = Marshal.GetLastWin32Error();
                System.Runtime.InteropServices.Marshal.FreeHGlobal(pSid);
                throw new Exception(new System.ComponentModel.Win32Exception(err).Message);
            }

            System.Runtime.InteropServices.Marshal.FreeHGlobal(pSid);
            return sSid;
        }

        private byte[] GetUserTilePath(String username)
        {
            // 1000 is only the starting capacity; longer paths still fit because StringBuilder
            // grows.
            var strBld = new StringBuilder(1000);
            byte[] buffer = null;

            string profilePath = (string)SettingsHelper.GetRegValue(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList", "ProfilesDirectory");

            if (string.IsNullOrEmpty(profilePath))
            {
                throw new Exception("User picture cannot be found");
            }
            try
            {
                strBld.Append(profilePath);
                strBld.Append("\\");
                strBld.Append(username);
                strBld.Append("\\AppData\\Local\\Temp\\");
                strBld.Append(username);
                strBld.Append(".bmp");

                string path = strBld.ToString();
                if (File.Exists(path))
                {
                    buffer = File.ReadAllBytes(path);
                }

                return buffer;
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                var rlh = new ReportLogHelper();
                rlh.LogData(string.Empty, error, "GetUserTilePath", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(error);
                throw ex;
            }
        }

        /// <summary>
        /// An account counts as local when its domain is this computer's name, compared without
        /// regard to case.
        /// </summary>
        public bool IsLocalUser()
        {
            return Domain.ToLower().Equals(Environment.MachineName.ToLower());
        }

    }
}

/*
 * Builds and caches the list of local Windows user accounts for the service, and finds the user of
 * the active session. The list is assembled from local group membership, the registry profile list
 * with its picture files, and user entries read through McBioDBService; it is then deduplicated,
 * flagged as enrolled and sorted by domain. The result lives in a static cache: the first
 * synchronous request builds it while holding the cache lock, and later requests return the cached
 * list at once while starting at most one background task that rebuilds and swaps it. Initialize
 * must run before any other cache call, because it creates both lock objects. The nested singleton
 * reads the active session through the WTS API and the logged-on user through WMI.
 */
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Data.DTO;
using ZenleRen.YAP.Service.RPC;
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Management;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;

namespace ZenleRen.YAP.Service.Common
{
    /// <summary>
    /// Class to work with users.
    /// </summary>
    class UsersManager
    {
        /// <summary>
        /// Service logger.
        /// </summary>
        private static readonly ServiceLogger logger = new ServiceLogger();

        /// <summary>
        /// MAX_GET_USERS_BY_GROUP_RETRIES = 5;
        /// </summary>
        private static int MAX_GET_USERS_BY_GROUP_RETRIES = 5;

        /// <summary>
        /// Cached windows user list.
        /// </summary>
        private static List<WindowsUserInfo> WindowsUsersCache;

        /// <summary>
        /// Task for updating users cache asynchronously.
        /// </summary>
        private static Task WindowsUsersCacheUpdateTask;

        /// <summary>
        /// The flag to detect if the thread is created or called.
        /// </summary>
        private static bool WindowsUsersCacheUpdateThreadCreated;

        /// <summary>
        /// Locker for processing of WindowsUsersCache.
        /// </summary>
        private static object WindowsUsersCacheLocker;

        /// <summary>
        /// Locker for processing of WindowsUsersCacheUpdateThread.
        /// </summary>
        private static object WindowsUsersCacheUpdateThreadLocker;

        /// <summary>
        /// Gets accounts with their status response.
        /// </summary>
        /// <returns>Get's user responses from users manager.</returns>
        public static List<WindowsUserInfo> GetUserAccounts()
        {
            // Always goes through GetWindowsUsers in synchronous mode, so the result is never
            // null: either the cached list is returned (and a background refresh may be started),
            // or, before any cache exists, the full list is built on this thread under the cache
            // lock and stored.
            logger.Trace("UsersManager::GetUserAccounts - GetUserAccounts");

            // Retrieves list of accounts and sets enrolled accounts to IsEnrolled property, so that UI Console can deetermine user status.
            List<WindowsUserInfo> accounts = GetWindowsUsers();

            // Callers receive the cached list object itself rather than a copy, so changing it
            // changes what every later caller sees until a refresh replaces the reference.
            logger.Trace("UsersManager::GetUserAccounts - Obtained users were: " + accounts.Count);

            return accounts;
        }

        /// <summary>
        /// Initialize user manager.
        /// </summary>
        public static void Initialize()
        {
            // Initialize the static memebers of this class.
            WindowsUsersCache = null;
            WindowsUsersCacheUpdateTask = null;
            // The refresh flag is cleared so the update call below is free to start a background
            // build.
            WindowsUsersCacheUpdateThreadCreated = false;
            // Both lock objects are created here and nowhere else; a GetWindowsUsers or
            // AsyncUpdateWindowsUsersCache call before this runs would lock on null and throw
            // ArgumentNullException.
            WindowsUsersCacheLocker = new object();
            WindowsUsersCacheUpdateThreadLocker = new object();

            // Because the cache was just set to null, this starts the first build on a background
            // task and returns without waiting; until that task stores its list, GetUserAccounts
            // callers build their own list synchronously instead of waiting for it.
            UpdateWindowsUsersCache();
        }

        /// <summary>
        /// Makes users cache actual. It could be called via RPC.
        /// </summary>
        public static void UpdateWindowsUsersCache()
        {
            // Never blocks on a build: with an empty cache it starts the first background build,
            // and with a filled cache it starts a rebuild unless one is already pending. The list
            // returned by GetWindowsUsers is discarded here.
            logger.Info("UpdateWindowsUsersCache - Updating list of cached users");
            GetWindowsUsers(true);
        }

        /// <summary>
        /// This method handle logic for getting users and their respective statuses.
        /// </summary>
        /// <returns>Returns list of Windows users.</returns>
        private static List<WindowsUserInfo> GetOrderedListOfWindowsUsers()
        {
            List<WindowsUserInfo> userAccounts = new List<WindowsUserInfo>();

            // Retrieves entire list of all users from three different sources and filter duplicate entries
            // Get users by logged in users
            logger.Info("GetOrderedListOfWindowsUsers - Getting list of windows users from GetUsersByGroup");
            List<WindowsUserInfo> groupUsers = new List<WindowsUserInfo>();
            // Group lookup runs with delay false, so there are no retries and a failed pass still
            // yields whatever it collected. Distinct relies on WindowsUserInfo equality;
            // GetUsersByGroup has already dropped same-name duplicates and filtered same-SID
            // pairs.
            groupUsers.AddRange(GetUsersByGroup(false).Distinct().OrderBy(p => p.Domain).ToList());

            // Get users by based on registry Windows profile logon
            logger.Info("GetOrderedListOfWindowsUsers - Retrieveing the live account users");
            // Each pair holds a stored-identity key name and the name of its first child key; the
            // child name is what gets compared with account SIDs below.
            List<KeyValuePair<String, String>> liveAccountUsers = GetLiveAccountUsersFromRegistry();

            // Replace live account user uique names with emails
            logger.Info("GetOrderedListOfWindowsUsers - Replacing the caption");
            // Runs before the union so the new captions sit on the objects that go into the set;
            // only the group users are passed, so accounts from the profile registry keep their
            // captions as constructed.
            ReplaceCaptionWithLiveAccountEmail(groupUsers, liveAccountUsers);


            // Logic to find out common users in above two lists
            logger.Info("GetOrderedListOfWindowsUsers - Finding common users");
            HashSet<WindowsUserInfo> commonUsers = new HashSet<WindowsUserInfo>();
            // The HashSet merges group users with profile-registry users through WindowsUserInfo's
            // Equals and GetHashCode; UnionWith keeps the element already present, so when a
            // registry account equals a group account the group object, with its Sid and caption,
            // survives.
            commonUsers.UnionWith(groupUsers);
            commonUsers.UnionWith(GetUsersByRegistry());

            // Retrieve list of Enrolled users.
            logger.Info("GetOrderedListOfWindowsUsers - Getting enrolled TK Users");
            // Enrolled entries only mark matches; MergeAccounts does not add enrolled users that
            // are missing from the Windows lists.
            List<WindowsUserInfo> enrolledUsers = GetYAPUsers();

            logger.Info("GetOrderedListOfWindowsUsers - Merging accounts");
            List<WindowsUserInfo> rawUserAccounts = MergeAccounts(commonUsers, enrolledUsers);

            logger.Trace("UsersManager::GetWindowsUsers Number of accounts after merge: " + rawUserAccounts.Count);

            logger.Info("GetOrderedListOfWindowsUsers - Returning ordered list of users");
            // The set has no defined order, so this sort is what makes the cached list ordered;
            // OrderBy is stable, so entries with equal domains keep the set's enumeration order.
            userAccounts = rawUserAccounts.OrderBy(p => p.Domain).ToList();

            return userAccounts;
        }

        /// <summary>
        /// This method handle logic for getting users and their respective statuses.
        /// </summary>
        /// <param name="async">Execution should be finished in synchronous mode.</param>
        /// <returns>Returns list of Windows users.</returns>
        private static List<WindowsUserInfo> GetWindowsUsers(bool async = false)
        {
            // Stays null on the asynchronous branch with an empty cache, which is the only path
            // that returns null.
            List<WindowsUserInfo> userAccounts = null;

            logger.Info("GetWindowsUsers about to be executed");

            // Locks are always taken cache lock first, then thread lock;
            // AsyncUpdateWindowsUsersCache takes them one after another rather than nested, so the
            // two cannot wait on each other.
            lock (WindowsUsersCacheLocker)
            {
                if (WindowsUsersCache != null)
                {
                    logger.Info("GetWindowsUsers - WindowsUsersCache is not null. Saving cached value.");
                    // A cache hit returns the current list right away; the refresh started below
                    // only affects later calls once it swaps the reference.
                    userAccounts = WindowsUsersCache;

                    lock (WindowsUsersCacheUpdateThreadLocker)
                    {
                        // Check creation falg first and then start thread
                        logger.Info("GetWindowsUsers - Creating async thread to fetch the windows user data");
                        // The flag stays true from task start until the task's finally block
                        // clears it, so calls during a rebuild start no further task. Example:
                        // three calls in a row while a rebuild runs return the old list three
                        // times and create no new task.
                        if (!WindowsUsersCacheUpdateThreadCreated)
                        {
                            // The task is created and started explicitly; nothing in this class
                            // waits on it or reads its exceptions.
                            WindowsUsersCacheUpdateTask = new Task(() => {
                                AsyncUpdateWindowsUsersCache();
                            });
                            WindowsUsersCacheUpdateTask.Start();
                            // Set after Start but still inside the thread lock; the task's finally
                            // block needs the same lock to clear the flag, so it cannot clear it
                            // before this assignment even if the build ends at once.
                            WindowsUsersCacheUpdateThreadCreated = true;
                            logger.Info("GetWindowsUsers - Thread was created successfully");
                        }
                    }

                    return userAccounts;
                }
                else
                {
                    logger.Info("GetWindowsUsers - Service startup: WindowsUsersCache is null. First time after service startup");

                    // async is true only when called from UpdateWindowsUsersCache; GetUserAccounts
                    // uses the default false.
                    if (async)
                    {
                        logger.Info("GetWindowsUsers async");
                        lock (WindowsUsersCacheUpdateThreadLocker)
                        {
                            // Check creation falg first and then start thread
                            logger.Info("GetWindowsUsers - Creating async thread to fetch the windows user data at service startup");
                            if (!WindowsUsersCacheUpdateThreadCreated)
                            {
                                WindowsUsersCacheUpdateTask = new Task(() => {
                                    AsyncUpdateWindowsUsersCache();
                                });
                                WindowsUsersCacheUpdateTask.Start();
                                WindowsUsersCacheUpdateThreadCreated = true;
                                logger.Info("GetWindowsUsers - Thread was created successfully at service startup");
                            }
                        }

                        // Returns null: this branch only starts a build (or finds one already
                        // running) and hands back no list.
                        return userAccounts;
                    }
                    else
                    {
                        logger.Info("GetWindowsUsers - GetWindowsUsers called for first time after service startup");
                        logger.Info("GetWindowsUsers - Getting list of Windows User by order");
                        // The full build runs while the cache lock is held, so concurrent callers
                        // block until it finishes and then take the cache-hit branch. If the build
                        // throws, the cache stays null and the next call tries again.
                        userAccounts = GetOrderedListOfWindowsUsers();
                        logger.Info("GetWindowsUsers - Ordered list of users was obtained, saving this list to cache");
                        WindowsUsersCache = userAccounts;
                        logger.Info("Service startup - Number of Windows Users: " + userAccounts.Count);
                    }
                }
            }

            return userAccounts;
        }

        /// <summary>
        /// This method handles asynchronously updates static cache Windows users with delays.
        /// </summary>
        /// <param name="delay">Execute fetch with delays.</param>
        private static void AsyncUpdateWindowsUsersCache(bool delay = false)
        {
            List<WindowsUserInfo> userAccounts = new List<WindowsUserInfo>();
            logger.Info("AsyncUpdateWindowsUsersCache - Thread created to update WindowsUsersCache");

            if (delay)
            {
                logger.Info("AsyncUpdateWindowsUsersCache - Thread created to update WindowsUsersCache - Sleep 5 sec until Service is ready");
                Thread.Sleep(5 * 1000);
            }

            logger.Info("AsyncUpdateWindowsUsersCache - Getting list of Windows User by order");

            try
            {
                // The build runs outside the cache lock so readers keep getting the old list
                // meanwhile; only the reference swap is locked. If the build throws, the old cache
                // stays, the exception ends the task, and the finally block still clears the flag.
                userAccounts = GetOrderedListOfWindowsUsers();
                lock (WindowsUsersCacheLocker)
                {
                    WindowsUsersCache = userAccounts;
                }

                logger.Info("AsyncUpdateWindowsUsersCache - Number of Windows Users: " + userAccounts.Count);
            }
            finally
            {
                // The flag is cleared after the new cache is published, or after a failed build,
                // so the next cache hit can start a fresh refresh.
                lock (WindowsUsersCacheUpdateThreadLocker)
                {
                    WindowsUsersCacheUpdateThreadCreated = false;
                }
            }
        }

        /// <summary>
        /// Replaces Live accounts Email id instead of unique names in caption
        /// </summary>
        /// <param name="usersList">Users list</param>
        /// <param name="liveAccountUsers">live account users</param>
        private static void ReplaceCaptionWithLiveAccountEmail(List<WindowsUserInfo> usersList, List<KeyValuePair<String, String>> liveAccountUsers)
        {
            foreach (var liveAccountUser in liveAccountUsers)
            {
                // Every account from GetUsersByGroup has Sid set, which this comparison depends
                // on. A pair with no matching account is ignored; if several accounts match, only
                // the first is changed.
                WindowsUserInfo user = usersList.FirstOrDefault(p => p.Sid.Equals(liveAccountUser.Value));
               
                if (user != null)
                {
                    // A later pair with the same SID overwrites an earlier caption, so the last
                    // stored identity wins.
                    user.Caption = liveAccountUser.Key;
                }
            }        
        }
        /// <summary>
        /// Gets enrolled users (Users Registered Using YAP).
        /// </summary>
        /// <returns>Enrolled users.</returns>
        public static List<WindowsUserInfo> GetYAPUsers()
        {
            // Reads all user entries through the default data-access object and converts them to
            // WindowsUserInfo so MergeAccounts can compare them with the Windows accounts.
            List<UserInfo> yapUsers = McBioDBService.GetDefaultDAO("").GetUserEntries();
            List<WindowsUserInfo> windowsUsers = UserInfo.ToWindowsUserInfoList(yapUsers);
            return windowsUsers;
        }

        /// <summary>
        /// Merges all accounts.
        /// </summary>
        /// <param name="userAccounts">User accounts from W32 APIs.</param>
        /// <param name="enrolledUsers">Users enrolled in service.</param>
        /// <returns>Merged list.</returns>
        private static List<WindowsUserInfo> MergeAccounts(IEnumerable<WindowsUserInfo> userAccounts,
            IEnumerable<WindowsUserInfo> enrolledUsers)
        {
            List<WindowsUserInfo> mergedAccounts = new List<WindowsUserInfo>();
            // The new list holds the same account objects as the input, so setting IsEnrolled
            // below also changes those objects wherever else they are referenced.
            mergedAccounts.AddRange(userAccounts);
            foreach (WindowsUserInfo enrolled in enrolledUsers)
            {
                try
                {
                    // SingleOrDefault throws InvalidOperationException when more than one account
                    // equals the enrolled entry; the catch logs it and that entry marks nothing.
                    // An enrolled user with no Windows match is simply dropped.
                    WindowsUserInfo winAccount = mergedAccounts.SingleOrDefault(p => p.Equals(enrolled));
                    if (winAccount != null)
                    {
                        winAccount.IsEnrolled = true;
                    }
                }
                catch (Exception error)
                {
                   logger.Error("Exception received: " + error.Message);
                }

            }
            return mergedAccounts;
        }

        /// <summary>
        /// Merges all accounts.
        /// </summary>
        /// <param name="userAccounts">User accounts from W32 APIs.</param>
        /// <param name="enrolledUsers">Users enrolled in service.</param>
        /// <returns>Merged list.</returns>
        private static List<WindowsUserInfo> MergeYAPAccounts(IEnumerable<WindowsUserInfo> userAccounts,
            IEnumerable<WindowsUserInfo> enrolledUsers)
        {
            List<WindowsUserInfo> mergedAccounts = new List<WindowsUserInfo>();
            mergedAccounts.AddRange(userAccounts);
            foreach (WindowsUserInfo enrolled in enrolledUsers)
            {
                try
                {
                    // Unlike MergeAccounts, matching uses EqualsbyEmail and unmatched enrolled
                    // entries are appended, so the result can hold entries that came only from
                    // enrollment. More than one match throws here and is logged, and that entry is
                    // neither flagged nor added.
                    WindowsUserInfo winAccount = mergedAccounts.Where(p => p.EqualsbyEmail(enrolled)).SingleOrDefault();
                    if (winAccount == null)
                    {
                        mergedAccounts.Add(enrolled);
                    }
                    else
                    {
                        winAccount.IsEnrolled = true;
                    }
                }
                catch (Exception error)
                {
                    logger.Error("Exception received MergeYAPAccounts: " + error.Message);
                }
            }
            return mergedAccounts;
        }


        /// <summary>
        /// List local users by grouping i.e. users/administrator group
        /// </summary>
        /// <returns>local users combined into a list</returns>
        private static List<WindowsUserInfo> GetUsersByGroup(bool delay = false)
        {
            logger.Debug("GetUsersByGroup start");

            // noExceptions is the loop's success flag: each pass sets it true and any failure
            // other than an unmapped name sets it false.
            bool noExceptions = false;
            int retry = 0;

            List<WindowsUserInfo> userAccounts = new List<WindowsUserInfo>();

            // retry counts failed passes. With delay true there can be up to six passes (retry 0
            // through 5) with five-second sleeps between them; with delay false the loop always
            // ends after one pass.
            while (!noExceptions && retry <= MAX_GET_USERS_BY_GROUP_RETRIES)
            {
                logger.Debug("GetUsersByGroup while loop, retry: " + retry);

                noExceptions = true;

                try
                {
                    // Every local user principal on the machine is enumerated, and for each one
                    // every group it belongs to; a group shared by several users is read again for
                    // each, which the duplicate check below absorbs.
                    PrincipalContext context = new PrincipalContext(ContextType.Machine);

                    UserPrincipal up = new UserPrincipal(context);
                    PrincipalSearcher ps = new PrincipalSearcher(up);

                    foreach (Principal result in ps.FindAll())
                    {
                        foreach (Principal groupPrincipal in result.GetGroups())
                        {
                            // Each group is reopened by name through the WinNT provider on the
                            // local machine, and its members are listed through the ADSI Members
                            // method.
                            using (DirectoryEntry group = new DirectoryEntry(string.Format("WinNT://./{0},group", groupPrincipal.Name)))
                            {
                                foreach (var member in (System.Collections.IEnumerable)group.Invoke("Members"))
                                {
                                    using (DirectoryEntry child = new DirectoryEntry(member))
                                    {
                                        try
                                        {
                                            NTAccount ntAccount = new NTAccount(child.Path.Replace("WinNT://", "").Replace("/", "\\"));
                                            SecurityIdentifier sid = (SecurityIdentifier)ntAccount.Translate(typeof(SecurityIdentifier));
                                            // Keeps only User objects whose names do not start
                                            // with 'sys' or 'HomeGroupUser$', whose SID is not a
                                            // built-in administrator or guest SID, and whose SID
                                            // has the S-1-5-21 prefix used by machine and domain
                                            // accounts; groups and well-known service identities
                                            // fall out here.
                                            if (child.SchemaClassName == "User" && !child.Name.StartsWith("sys") &&
                                                !child.Name.StartsWith("HomeGroupUser$") && !sid.IsWellKnown(WellKnownSidType.AccountAdministratorSid)
                                                && !sid.IsWellKnown(WellKnownSidType.BuiltinGuestsSid) && !sid.IsWellKnown(WellKnownSidType.AccountGuestSid)
                                                && !sid.IsWellKnown(WellKnownSidType.AccountDomainGuestsSid) && sid.ToString().StartsWith("S-1-5-21")
                                                )
                                            {
                                                string domainName = child.Path.Replace("WinNT://", "").Split('/')[0];
                                                string userName = child.Name;
                                                WindowsUserInfo account = new WindowsUserInfo(domainName, userName);
                                                account.Sid = sid.ToString();
                                                // Duplicates are compared on user name and domain,
                                                // trimmed and upper-cased, so 'pc01' with 'User1'
                                                // and 'PC01' with 'user1 ' count as one; the first
                                                // occurrence is kept.
                                                if (!userAccounts.Any(x => (x.UserName.ToUpper().Trim() == account.UserName.ToUpper().Trim() && x.Domain.ToUpper().Trim() == account.Domain.ToUpper().Trim())))
                                                {
                                                    userAccounts.Add(account);
                                                }
                                            }
                                        }
                                        catch (System.Security.Principal.IdentityNotMappedException)
                                        {
                                            // An unresolved name is logged at debug level only and
                                            // does not fail the pass.
                                            logger.Debug("GetUsersByGroup:: Invalid Translation of account: " + child.Path);
                                        }
                                        catch (Exception e)
                                        {
                                            string error = "GetUsersByGroup:: Exception: " + e.GetType() + " MSG: " + e.Message +
                                                "SchemaClassName: " + child.SchemaClassName +
                                                ", Name: " + child.Name +
                                                ", Path: " + child.Path;

                                            ReportLogHelper reportLog = new ReportLogHelper();
                                            reportLog.LogData(string.Empty, error, "GetUsersByGroup", e.StackTrace,
                                                LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                                            logger.Error(error);

                                            // Any other error fails the pass, but enumeration
                                            // continues, so the list still collects the remaining
                                            // members.
                                            noExceptions = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    string error = "UserManager::GetUsersByGroup. ERROR: " + ex.Message;
                    ReportLogHelper reportLog = new ReportLogHelper();
                    reportLog.LogData(string.Empty, error, "GetUsersByGroup", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(error);
                    // An error outside a member lookup, such as opening the context or a group,
                    // abandons the rest of this pass.
                    noExceptions = false;
                }

                if (!noExceptions)
                {
                    if (delay)
                    {
                        retry++;
                        if (retry <= MAX_GET_USERS_BY_GROUP_RETRIES)
                        {
                            // Partial results are cleared before a retry so the next pass starts
                            // empty; after the last retry they are kept.
                            userAccounts.Clear();
                            Thread.Sleep(5 * 1000);
                        }
                        else
                        {
                            logger.Error("GetUsersByGroup:: Finished after " + MAX_GET_USERS_BY_GROUP_RETRIES + " retries with some exceptions");
                        }
                    }
                    else
                    {
                        // Without delay, a failed pass is accepted as finished and the partial
                        // list is returned.
                        noExceptions = true;
                        logger.Error("GetUsersByGroup:: Finished without retries with some exceptions");
                    }
                }
                else
                {
                    logger.Debug("GetUsersByGroup:: Finished successfully");
                }
            }

            // Runs once after the loop, on whatever the final pass collected.
            FilterDuplicatedUsers(userAccounts);
            return userAccounts;
        }

        /// <summary>
        /// If there are duplicate users from same SID, then remove the Domain Users
        /// </summary>
        /// <param name="users">Users to check.</param>
        private static void FilterDuplicatedUsers(List<WindowsUserInfo> users)
        {
            logger.Info("FilterDuplicatedUsers");

            // Removals are collected first because removing from the list while the foreach runs
            // over it would throw InvalidOperationException.
            List<WindowsUserInfo> itemsToRemove = new List<WindowsUserInfo>();
            foreach (WindowsUserInfo user in users)
            {
                // Looks for a different entry with the same Sid; the Equals test excludes the
                // entry itself and any entry equal to it.
                WindowsUserInfo duplicatedUser = users.FirstOrDefault(o => o.Equals(user) == false && o.Sid.Equals(user.Sid));
                if (duplicatedUser != null)
                {
                    // Traced cases: for a local and a non-local entry sharing a SID, the non-local
                    // one is queued whichever is visited first, possibly twice, and a second
                    // Remove of it returns false without error; two local entries are both kept;
                    // two non-local entries each queue themselves, so both are removed.
                    if (user.IsLocalUser() == false)
                    {
                        itemsToRemove.Add(user);
                    }
                    else if (duplicatedUser.IsLocalUser() == false)
                    {
                        itemsToRemove.Add(duplicatedUser);
                    }
                }
            }
            itemsToRemove.ForEach(tr => users.Remove(tr));
        }


        /// <summary>
        /// List local users present in machine registry based on profiletype key
        /// if user log's into machine, then profile are stored in registry upon service restart. This is to fetch which have loggin atleast once
        /// </summary>
        /// <returns></returns>
        private static List<WindowsUserInfo> GetUsersByRegistry()
        {
            List<WindowsUserInfo> userAccounts = new List<WindowsUserInfo>();
            // Each subkey of ProfileList is named by a profile's SID string; the ProgramData value
            // is read from the ProfileList key itself.
            string keyName = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion\ProfileList";
            string[] profileListKeys = SettingsHelper.GetRegistrySubKeys(keyName, RegistryHive.LocalMachine);
            if (profileListKeys != null)
            {
                string programData = (string)SettingsHelper.GetRegValue(keyName, "ProgramData");
                string userAccountPictiresFolder = programData + @"\Microsoft\User Account Pictures";
                // Picture files ending in .dat supply the domain, since the profile list gives
                // only a SID and a folder; GetFileSystemEntries throws if the folder does not
                // exist.
                string[] files = System.IO.Directory.GetFileSystemEntries(userAccountPictiresFolder, "*.dat");

                foreach (var profileListKey in profileListKeys)
                {
                    // Only subkeys containing the S-1-5-21 text are parsed, which leaves out
                    // well-known service profiles.
                    if (profileListKey.Contains("S-1-5-21"))
                    {
                        SecurityIdentifier sid = new SecurityIdentifier(profileListKey);
                        // The same built-in administrator and guest exclusions as in
                        // GetUsersByGroup apply here.
                        if (!sid.IsWellKnown(WellKnownSidType.AccountAdministratorSid)
                            && !sid.IsWellKnown(WellKnownSidType.BuiltinGuestsSid) && !sid.IsWellKnown(WellKnownSidType.AccountGuestSid)
                            && !sid.IsWellKnown(WellKnownSidType.AccountDomainGuestsSid)
                            )
                        {
                            string regPath = keyName + @"\" + profileListKey;
                            string profileImagePath = (string)SettingsHelper.GetRegValue(regPath, "ProfileImagePath");
                            if (!string.IsNullOrEmpty(profileImagePath))
                            {
                                string[] paths = profileImagePath.Split('\\');
                                string userName = paths[paths.Length - 1];
                                if (!userName.StartsWith("sys") && !userName.StartsWith("HomeGroupUser$"))
                                {

                                    // Matching is a substring test on the full file path, so every
                                    // .dat file whose path contains 'user1.dat' counts, and one
                                    // account is added per matching file.
                                    List<string> userProfileImages = files.Where(p => p.Contains(userName + ".dat")).ToList();
                                    foreach (string userProfileImageFile in userProfileImages)
                                    {
                                        // The file name is split on '+': 'PC01+user1.dat' gives
                                        // domain 'PC01', while a name without '+' yields one part
                                        // and is skipped. Sid is not assigned to these accounts
                                        // here.
                                        string[] parts = System.IO.Path.GetFileName(userProfileImageFile).Split('+');

                                        if (parts.Length > 1)
                                        {
                                            string domainName = parts[0];
                                            WindowsUserInfo account = new WindowsUserInfo(domainName, userName);
                                            userAccounts.Add(account);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return userAccounts;
        }

        /// <summary>
        /// List live accounts from registry
        /// </summary>
        /// <returns></returns>
        private static List<KeyValuePair<String, String>> GetLiveAccountUsersFromRegistry()
        {
            List<KeyValuePair<String, String>> liveAccountUsers = new List<KeyValuePair<string, string>>();
            // Read from the HKEY_USERS hive; each subkey of StoredIdentities is one stored
            // identity.
            string liveAccountIDsKey = @".DEFAULT\Software\Microsoft\IdentityCRL\StoredIdentities";
            string[] liveAccountIDs = SettingsHelper.GetRegistrySubKeys(liveAccountIDsKey, RegistryHive.Users);

            if (liveAccountIDs != null)
            {
                foreach (var liveAccountID in liveAccountIDs)
                {
                    string[] profileListKeys = SettingsHelper.GetRegistrySubKeys(liveAccountIDsKey + "\\" + liveAccountID, RegistryHive.Users);
                    if (profileListKeys != null && profileListKeys.Length > 0)
                    {
                        // Only the first child key name is kept, and an identity with no child
                        // keys is skipped. ReplaceCaptionWithLiveAccountEmail compares the child
                        // name with account SIDs and uses the identity key name as the caption.
                        liveAccountUsers.Add(new KeyValuePair<string, string>(liveAccountID, profileListKeys[0]));
                    }
                }
            }
            return liveAccountUsers;
        }

        /// <summary>
        /// Ifenrollment status complete, should open app.
        /// </summary>
        /// <returns>If enrollment status complete, should open app.</returns>
        internal static bool ShouldOpenApp(string userName)
        {
            // The answer comes straight from GetUserState in the data-access layer; this method
            // adds no caching or checks.
            bool openApp = McBioDBService.GetDefaultDAO("").GetUserState(userName);

            return openApp;
        }

        /// <summary>
        /// Logged In user manager.
        /// </summary>
        public sealed class LoggedInUserManager
        {
            /// <summary>
            /// WTS CONNECTSTATE_CLASS enumeration.
            /// </summary>
            public enum WTS_CONNECTSTATE_CLASS
            {
                /// <summary>
                /// Member order matters: values are read from native WTS session records as plain
                /// integers, starting at 0 for WTSActive.
                /// </summary>
                WTSActive,
                WTSConnected,
                WTSConnectQuery,
                WTSShadow,
                WTSDisconnected,
                WTSIdle,
                WTSListen,
                WTSReset,
                WTSDown,
                WTSInit
            };

            /// <summary>
            /// WTS INFO_CLASS enumeration.
            /// </summary>
            public enum WTS_INFO_CLASS
            {
                /// <summary>
                /// Order fixes the numeric value sent to WTSQuerySessionInformation, e.g.
                /// WTSUserName is 5 and WTSDomainName is 7.
                /// </summary>
                WTSInitialProgram,
                WTSApplicationName,
                WTSWorkingDirectory,
                WTSOEMId,
                WTSSessionId,
                WTSUserName,
                WTSWinStationName,
                WTSDomainName,
                WTSConnectState,
                WTSClientBuildNumber,
                WTSClientName,
                WTSClientDirectory,
                WTSClientProductId,
                WTSClientHardwareId,
                WTSClientAddress,
                WTSClientDisplay,
                WTSClientProtocolType
            }

            /// <summary>
            /// WTS Session Info.
            /// </summary>
            private struct WTS_SESSION_INFO
            {
                /// <summary>
                /// Field order and types must match the native session record, because
                /// GetWTSActiveUser reads each array element with PtrToStructure and steps by
                /// Marshal.SizeOf of this struct.
                /// </summary>
                public Int32 SessionID;

                /// <summary>
                /// The station name arrives as a pointer to an ANSI string, in line with the
                /// default ANSI character set of the WTSEnumerateSessions import.
                /// </summary>
                [MarshalAs(UnmanagedType.LPStr)]
                public String pWinStationName;

                public WTS_CONNECTSTATE_CLASS State;
            }

            /// <returns>WTS Enumerate sessions.</returns>
            [DllImport("wtsapi32.dll")]
            private static extern Int32 WTSEnumerateSessions(
                    System.IntPtr hServer,
                    [MarshalAs(UnmanagedType.U4)] Int32 Reserved,
                    [MarshalAs(UnmanagedType.U4)] Int32 Version,
                    ref UInt64 ppSessionInfo,
                    [MarshalAs(UnmanagedType.U4)] ref Int32 pCount);

            /// <returns>WTS Free Memory.</returns>
            [DllImport("wtsapi32.dll")]
            private static extern void WTSFreeMemory(System.IntPtr pMemory);

            /// <returns>WTS Query Session Information.</returns>
            [DllImport("Wtsapi32.dll")]
            private static extern bool WTSQuerySessionInformation(
                System.IntPtr hServer, int sessionId, WTS_INFO_CLASS wtsInfoClass, out UInt64 ppBuffer, out UInt32 pBytesReturned);


            /// <summary>
            /// Created once during type initialization; the private constructor leaves Instance as
            /// the only way to reach it.
            /// </summary>
            private static readonly LoggedInUserManager _instance = new LoggedInUserManager();

            /// <summary>
            /// Holds the logged-on user once a non-empty name has been found; empty means not yet
            /// looked up or not found.
            /// </summary>
            private string _loggedInUser = String.Empty;

            private LoggedInUserManager()
            {
            }

            /// <summary>
            /// Gets the instance of the singleton.
            /// </summary>
            public static LoggedInUserManager Instance
            {
                get
                {
                    return _instance;
                }
            }

            /// <returns>Get's active user.</returns>
            public String GetWTSActiveUser()
            {
                // IntPtr.Zero is the handle for the local server in the WTS API.
                System.IntPtr server = System.IntPtr.Zero;
                string user = String.Empty;

                try
                {
                    UInt64 pp = 0;
                    UInt64 ppBuffer = 0;
                    UInt64 domainBuffer = 0;
                    Int32 count = 0;

                    // Reserved must be 0 and Version 1; a nonzero return means success, and pp
                    // then holds the address of an array of count session records that must be
                    // released with WTSFreeMemory.
                    Int32 v = WTSEnumerateSessions(server, 0, 1, ref pp, ref count);

                    Int32 dataSize = Marshal.SizeOf(typeof(WTS_SESSION_INFO));
                    UInt64 current = pp;
                    UInt32 bytesReturned = 0;

                    if (v != 0)
                    {
                        for (Int32 i = 0; i < count; i++)
                        {
                            WTS_SESSION_INFO sessionInfo = (WTS_SESSION_INFO)Marshal.PtrToStructure((System.IntPtr)current, typeof(WTS_SESSION_INFO));
                            // Advances to the next record by the managed size of the struct.
                            current += (uint)dataSize;

                            if (sessionInfo.State == WTS_CONNECTSTATE_CLASS.WTSActive)
                            {
                                // Both queries target the same session; each buffer is read as
                                // ANSI text and freed right after.
                                WTSQuerySessionInformation(server, sessionInfo.SessionID, WTS_INFO_CLASS.WTSUserName, out ppBuffer, out bytesReturned);
                                WTSQuerySessionInformation(server, sessionInfo.SessionID, WTS_INFO_CLASS.WTSDomainName, out domainBuffer, out bytesReturned);

                                string activeUser = Marshal.PtrToStringAnsi((System.IntPtr)ppBuffer);
                                string domain = Marshal.PtrToStringAnsi((System.IntPtr)domainBuffer);

                                // Free Memory
                                WTSFreeMemory((System.IntPtr)ppBuffer);
                                WTSFreeMemory((System.IntPtr)domainBuffer);

                                if (!String.IsNullOrWhiteSpace(activeUser) && !String.IsNullOrWhiteSpace(domain))
                                {
                                    user = domain + @"\" + activeUser;

                                    break;
                                }
                            }
                        }

                        // Reached after the loop whether it broke early or not, so the session
                        // array is freed on both paths.
                        WTSFreeMemory((System.IntPtr)pp);
                    }
                }
                catch (Exception err)
                {
                    // Failures are reported and logged, and an empty string is returned.
                    string error = "UsersManager::GetWTSActiveUser -  There was a problem getting active user on the machine" + err.ToString();

                    ReportLogHelper reportLog = new ReportLogHelper();
                    reportLog.LogData(string.Empty, error, "GetWTSActiveUser", err.StackTrace,
                        LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                    logger.Error(error);
                }

                return user;
            }

            /// <returns>Get's active user SID.</returns>
            public String GetWTSActiveUserSID()
            {
                String sid = String.Empty;
                String user = GetWTSActiveUser();

                // An empty user from GetWTSActiveUser covers both no active session and an error,
                // so no SID lookup is tried.
                if (String.IsNullOrWhiteSpace(user))
                {
                    logger.Info("GetWTSActiveUserSID | Unable to retrieve active user SID, GetWTSActiveUserSID failed");
                }
                else
                {
                    try
                    {
                        NTAccount f = new NTAccount(user);
                        SecurityIdentifier s = f.Translate(typeof(SecurityIdentifier)) as SecurityIdentifier;
                        if (s != null)
                        {
                            sid = s.Value;
                        }

                        logger.Info("GetWTSActiveUserSID | Active user SID: [" + sid + "]");
                    }
                    catch (Exception err)
                    {
                        string error = "UsersManager::GetWTSActiveUserSID -  There was a problem getting active user SID on the machine" + err.ToString();

                        ReportLogHelper reportLog = new ReportLogHelper();
                        reportLog.LogData(string.Empty, error, "GetWTSActiveUserSID", err.StackTrace,
                            LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                        logger.Error(error);
                    }
                }

                return sid;
            }

            /// <returns>Get's first logged in user.</returns>
            private static string GetFirstLoggedInUserHelper()
            {
                string userName = String.Empty;

                try
                {
                    // Queries the WMI Win32_ComputerSystem class, whose UserName property holds
                    // the name of the logged-on user.
                    ManagementObjectSearcher query1 = new ManagementObjectSearcher("SELECT * FROM Win32_ComputerSystem");
                    // Get() runs the query each time it is called, so the check and the loop query
                    // WMI separately; the loop keeps the value from the last object returned.
                    if (query1.Get() != null && query1.Get().Count > 0)
                    {
                        foreach (ManagementObject oReturn in query1.Get())
                        {
                            // If the property is null, ToString throws; the catch reports it and
                            // the empty result is returned.
                            userName = oReturn["UserName"].ToString();
                        }
                    }
                }
                catch (Exception err)
                {
                    string error = "GetFirstLoggedInUser ERROR - There was a problem obtaining logged in user: " + err.Message;

                    ReportLogHelper reportLog = new ReportLogHelper();
                    reportLog.LogData(string.Empty, error, "GetFirstLoggedInUserHelper", err.StackTrace,
                        LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);

                    logger.Error(error);
                }

                return userName;
            }

            /// <summary>
            /// Gets the first logged in user.
            /// </summary>
            public string GetFirstLoggedInUser()
            {
                // The name is looked up only until a non-empty value is found; after that it comes
                // from the field and is never refreshed, so a later change of user is not picked
                // up by this method.
                if (string.IsNullOrEmpty(_loggedInUser))
                {
                    _loggedInUser = GetFirstLoggedInUserHelper();
                }
                return _loggedInUser;
            }
        }
    }
}

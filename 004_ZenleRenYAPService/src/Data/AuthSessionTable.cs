/*
 * Keeps an in-memory table of authentication sessions keyed by each user's encrypted user name,
 * and marks at most one of them as the active session. Every lookup decrypts each stored key with
 * the shared encryptor and compares it to the plain name, so the cost grows linearly with the
 * number of sessions. AddNewSession stores a session only when no entry decrypts to the same name.
 * setActiveSession uses GetSession and UpdateSession, and getActiveUserProfileId reads back the
 * flagged entry's decrypted name. Lookup failures are logged locally and remotely and reported as
 * false.
 */
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.RPC;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;


namespace ZenleRen.YAP.Service.Data
{
    public class AuthSessionTable : IAuthSessions
    {
        

        static ServiceLogger logger = new ZenleRen.YAP.Service.ServiceLogger();
        /// <summary>
        /// Data structure for keeping track of auth sessions
        /// </summary>
        private ConcurrentDictionary<byte[], sessionData> asTable = new ConcurrentDictionary<byte[], sessionData>();
        /// <summary>
        /// We need to keep an incrementing counter to keep session IDs in our database unique
        /// </summary>
        private uint tableIdx = 0;
        /// <summary>
        /// Decrypts every table key during lookups and when returning the active user.
        /// </summary>
        private DataEncryptor encryptor = new DataEncryptor();
        /// <summary>
        /// Add a new user session to our internal table
        /// </summary>
        /// <param name="_user">Authenticated user's details</param>
        /// <returns>Always true</returns>
        public bool AddNewSession(UserInfo _user, YAPClientType _ct, AUTHENTICATION_CONTEXT _ctxt)
        {
            // The counter advances even when a session with this name already exists and this
            // record is thrown away, so session IDs can skip numbers.
            sessionData sdata = new sessionData(_user.Email, _user.Domain, _user.sid, _user.Template.FaceTemplate.ToBytes())
            {
                sessionId = tableIdx++,
                sessionCreationTimeStamp = DateTime.Now,
                clientTypeSource = _ct,
                authContext = _ctxt,
                authType = AUTHENTICATION_TYPE.PASSWORD,
                activeSessionFlag = false
            };
            // The existence check decrypts the incoming encrypted name and compares plain text,
            // because two byte arrays with equal contents are still different dictionary keys.
            if (!IsExistsSession(encryptor.DecryptToString(_user.UserName)))
            {
                asTable.TryAdd(_user.UserName, sdata);
            }
            // Returns true whether the session was added or a session for the name already
            // existed.
            return true;
        }

        public bool IsExistsSession(string _name)
        {
            bool bRet = false;
            try
            {
                // If nothing matches, FirstOrDefault returns a default pair with a null key and a
                // null value.
                var kvp = asTable.FirstOrDefault(p => encryptor.DecryptToString(p.Key).Equals(_name));

                // A match differs from the default pair, so this is true exactly when some key
                // decrypted to the name.
                bRet = (!kvp.Equals(new KeyValuePair<byte[], sessionData>()));
            }
            catch (Exception ex)
            {
                string msg = "setActiveSession ERROR TryUpdate: " + ex.Message;
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, msg, "IsExistsSession", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(msg);
            }
            return bRet;
        }

        public bool GetSession(string _name, out sessionData _sd)
        {
            bool bRet = false;
            _sd = null;
            try
            {
                // The scan stops at the first key whose decrypted text equals the name.
                var kvp = asTable.FirstOrDefault(p => encryptor.DecryptToString(p.Key).Equals(_name));

                if (!kvp.Equals(new KeyValuePair<byte[], sessionData>()))
                {
                    // The out value is the stored object itself, so changing its fields changes
                    // the table entry directly.
                    _sd = kvp.Value;
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                string msg = "setActiveSession ERROR GetSession: " + ex.Message;
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, msg, "GetSession", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(msg);
            }
            return bRet;
        }

        public bool UpdateSession(string _name, sessionData _sd)
        {
            bool bRet = false;
            try
            {
                // The matched pair's own key array is kept so the replacement below can find the
                // entry.
                var kvp = asTable.FirstOrDefault(p => encryptor.DecryptToString(p.Key).Equals(_name));

                if (!kvp.Equals(new KeyValuePair<byte[], sessionData>()))
                {

                    // Indexing with the stored array reference replaces the value, where a freshly
                    // encrypted array would add a second entry instead.
                    asTable[kvp.Key] = _sd;
                    bRet = true;
                }
            }
            catch (Exception ex)
            {
                string msg = "setActiveSession ERROR UpdateSession: " + ex.Message;
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, msg, "UpdateSession", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(msg);
            }
            return bRet;
        }

        public bool ClearSessions()
        {
            asTable.Clear();
            return true;
        }

        public bool setActiveSession(string userName)
        {
            
            bool bRet = false;
            
            sessionData sdOld, sdNew;

            // An unknown name skips all flag changes and only logs an error.
            if (GetSession(userName, out sdOld))
            {
                // sessionData is a reference type, so sdNew is the same object as the stored one.
                // Setting the flag already changes the table before UpdateSession runs. Flags on
                // other sessions are cleared first.
                foreach (var otherSession in asTable.Values)
                {
                    otherSession.activeSessionFlag = false;
                }
                sdNew = sdOld;
                sdNew.activeSessionFlag = true;

                try
                {
                    UpdateSession(userName, sdNew);
                    // Once UpdateSession returns, the result is true whatever it returns, because
                    // it handles its own exceptions.
                    bRet = true;
                }
                catch (Exception ex)
                {
                    string msg = "setActiveSession ERROR TryUpdate: " + ex.Message;
                    ReportLogHelper logHelper = new ReportLogHelper();
                    logHelper.LogData(string.Empty, msg, "setActiveSession", ex.StackTrace, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                    logger.Error(msg);
                }
            }
            else
            {
                string msg = "setActiveSession ERROR session";
                ReportLogHelper logHelper = new ReportLogHelper();
                logHelper.LogData(string.Empty, msg, "setActiveSession", string.Empty, LogDataSeverity.LOG_SEVERITY_ERROR, LogTarget.LOCAL_AND_REMOTE, null, null);
                logger.Error(msg);
            }
            return bRet;
        }

        public bool IsValidContext(AUTHENTICATION_CONTEXT _ctxt)
        {
            // True only when the configured policy number equals the numeric value of the context,
            // for example a policy of 2 matches only a context whose value is 2.
            return (SettingsHelper.GetOSPromotionUpdatePolicy() == (int)_ctxt);
        }

        public string getActiveUserProfileId()
        {
            string activeUserProfileId = string.Empty;
            // Iterates over a copied array, so sessions added or removed during the loop don't
            // disturb it.
            var sdArray = asTable.ToArray();
            foreach (var sData in sdArray)
            {
                if (sData.Value.activeSessionFlag)
                {
                    // The returned value is the decrypted key, which is the user name the session
                    // was stored under; it stays empty when no session is flagged.
                    activeUserProfileId = encryptor.DecryptToString(sData.Key);
                    break;
                }
            }

            return activeUserProfileId;
        }

     
       
    }
}

using BCAAdapter;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Data.DTO;

namespace ZenleRen.YAP.Service.Data
{
    /// <summary>
    /// The service's SQLite store. The file is named by YAPServiceSettings.localDbName in the
    /// InstallationFolder under local AppData (where CleanupCommand deletes it); a rooted name is
    /// used as given. The schema is created when the file is opened. The vault's database key is
    /// not applied: the SQLite library used (plain libsqlite3) cannot encrypt.
    /// </summary>
    public class McBioSQLite : IMcBioDAO
    {
        /// <summary>
        /// Keys of the ServiceInfo table.
        /// </summary>
        public enum ServiceInformation
        {
            SELECTED_CAMERA,
            SPOOFING,
            SPOOFING_WEB,
            BCA_TOKEN_DATA,
            BCA_TOKEN_TYPE,
            BACKUP_TOKEN_DATA,
            USE_BACKUP_TOKEN,
            DEVICE_ENROLLMENT_FLOW,
            URL,
            CSP_DEVICE_ID,
            TK_DEVICE_ID,
            TK_DEVICE_NONCE,
            TK_REENROLL_TOKEN,
            REENROLL_RETRY_COUNT
        }

        private static ServiceLogger logger = new ServiceLogger();

        // Columns named after the RemoteUserInfo / UserSubscriptionInfo properties they hold.
        private const string RemoteUserColumns = "ProfileUId TEXT, Email TEXT UNIQUE COLLATE NOCASE, FirstName TEXT, WindowsUser TEXT, WebTemplateData TEXT, FaceAvailable BOOLEAN, PasswordAvailable BOOLEAN, OOBAvailable BOOLEAN, EmailVerified BOOLEAN, FirstStep INTEGER, AlternateFirstStep INTEGER, SecurityLevel INTEGER, AutoLockTime INTEGER, CloudKeyAvailable BOOLEAN, IsTrustedDevice BOOLEAN, IsPremium BOOLEAN, FaceCertificateRawData BLOB, FacePrivateKey TEXT, FaceTemplateDateTime DATETIME, FPEnabled BOOLEAN, FingerprintSid TEXT, FingerprintCertificateRawData BLOB, FingerprintPrivateKey TEXT, AttributionProperties TEXT";
        private const string SubscriptionColumns = "ProfileSubId INTEGER UNIQUE, SubKey TEXT, SubKeyType INTEGER, ProfileUid TEXT, pkgName TEXT, exprDtUtc TEXT, affId INTEGER, RpAppId INTEGER, pkgId INTEGER, RenewUrl TEXT, CultureCode TEXT, licQty INTEGER, subSource INTEGER";

        // @p0 is the "spoofing off" marker that McBioBCAService compares against.
        private const string Schema = @"
CREATE TABLE IF NOT EXISTS Templates(Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE IF NOT EXISTS Users(Id INTEGER PRIMARY KEY AUTOINCREMENT, Domain BLOB, UserName BLOB, Password BLOB, Email BLOB, Sid BLOB, TemplateId INTEGER);
CREATE TABLE IF NOT EXISTS RemoteUsers(Id INTEGER PRIMARY KEY AUTOINCREMENT, " + RemoteUserColumns + @", TemplateId INTEGER, LastLogin DATETIME);
CREATE TABLE IF NOT EXISTS UserSubscriptions(Id INTEGER PRIMARY KEY AUTOINCREMENT, " + SubscriptionColumns + @");
CREATE TABLE IF NOT EXISTS LocalDefaultSettings(Id TEXT PRIMARY KEY, Value BLOB, AvailableValues BLOB);
CREATE TABLE IF NOT EXISTS LocalUserSettings(Id TEXT PRIMARY KEY, Value BLOB, ProfileId BLOB, Display BLOB, Supported BLOB);
CREATE TABLE IF NOT EXISTS Policies(Id INTEGER PRIMARY KEY AUTOINCREMENT, Email TEXT COLLATE NOCASE, Data BLOB);
CREATE TABLE IF NOT EXISTS ServiceInfo(Key TEXT PRIMARY KEY, Value TEXT);
INSERT OR IGNORE INTO ServiceInfo(Key, Value) VALUES('SPOOFING', @p0), ('SPOOFING_WEB', @p0);";

        /// <summary>
        /// The LEFT JOIN keeps users whose template row is missing; their Template is null.
        /// </summary>
        private const string UserSelect = "SELECT u.*, t.Data FROM Users u LEFT JOIN Templates t ON t.Id = u.TemplateId";
        private const string RemoteUserSelect = "SELECT r.*, t.Data FROM RemoteUsers r LEFT JOIN Templates t ON t.Id = r.TemplateId";

        private static readonly string[] RemoteUserFields = Names(RemoteUserColumns);
        private static readonly string[] SubscriptionFields = Names(SubscriptionColumns);
        private static readonly string RemoteUserUpsert = "INSERT INTO RemoteUsers(" + string.Join(", ", RemoteUserFields) + ", TemplateId) VALUES(" + Params(RemoteUserFields.Length + 1)
            + ") ON CONFLICT(Email) DO UPDATE SET " + string.Join(", ", RemoteUserFields.Concat(new[] { "TemplateId" }).Select(c => c + " = COALESCE(NULLIF(excluded." + c + ", ''), " + c + ")"));

        private readonly string dbPath;
        private readonly object locker = new object();
        private SQLiteConnection connection;

        public McBioSQLite() : this(YAPServiceSettings.Default.localDbName)
        {
        }

        public McBioSQLite(string dbFileName)
        {
            dbPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.None), YAPServiceSettings.Default.InstallationFolder, dbFileName);
        }

        #region SQL helpers

        private static string[] Names(string columns)
        {
            // Takes the first word of each column definition, so "Email TEXT UNIQUE COLLATE
            // NOCASE" gives "Email". Every name must match a property exactly, because the
            // reflection in ReadRemoteUser, RemoteUserValues and the subscription insert uses it.
            return columns.Split(',').Select(c => c.Trim().Split(' ')[0]).ToArray();
        }

        private static string Params(int count)
        {
            // Params(3) gives "@p0, @p1, @p2", numbered in the order the values are passed.
            return string.Join(", ", Enumerable.Range(0, count).Select(i => "@p" + i));
        }

        private SQLiteConnection Open()
        {
            // Not locked here. Every caller reaches it while holding locker.
            if (connection == null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(dbPath));
                var newConnection = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = dbPath }.ConnectionString);
                newConnection.Open();
                using (var cmd = new SQLiteCommand(Schema, newConnection))
                {
                    // INSERT OR IGNORE writes this marker only when the keys are absent. Reopening
                    // the file leaves stored spoofing values untouched.
                    cmd.Parameters.AddWithValue("@p0", (DateTime.MaxValue - DateTime.MinValue).TotalMilliseconds.ToString());
                    cmd.ExecuteNonQuery();
                }
                // The connection is kept only after the schema ran. If it throws, the next call
                // tries again.
                connection = newConnection;
            }
            return connection;
        }

        private SQLiteCommand Command(string sql, object[] args)
        {
            var cmd = new SQLiteCommand(sql, Open());
            for (int i = 0; i < args.Length; i++)
            {
                // Template ids are uint; the library would bind them as (signed) Int32.
                cmd.Parameters.AddWithValue("@p" + i, args[i] is uint ? (long)(uint)args[i] : args[i] ?? DBNull.Value);
            }
            return cmd;
        }

        private int Exec(string sql, params object[] args)
        {
            // Monitor locks are reentrant, so methods that already hold locker can call Exec,
            // Count and Query.
            lock (locker)
            {
                using (var cmd = Command(sql, args))
                {
                    return cmd.ExecuteNonQuery();
                }
            }
        }

        private long Count(string sql, params object[] args)
        {
            lock (locker)
            {
                using (var cmd = Command(sql, args))
                {
                    return Convert.ToInt64(cmd.ExecuteScalar());
                }
            }
        }

        private List<T> Query<T>(string sql, Func<SQLiteDataReader, T> read, params object[] args)
        {
            var rows = new List<T>();
            lock (locker)
            {
                using (var cmd = Command(sql, args))
                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(read(reader));
                    }
                }
            }
            return rows;
        }

        private void InTransaction(Action work)
        {
            lock (locker)
            {
                // The commands in work run on this same connection and so fall inside the
                // transaction. If work throws, Commit is skipped and disposing rolls the whole
                // batch back.
                using (var transaction = Open().BeginTransaction())
                {
                    work();
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Runs a write whose failure the callers expect as false; the error is logged.
        /// </summary>
        private bool Try(string method, Func<bool> work)
        {
            try
            {
                return work();
            }
            catch (Exception ex)
            {
                // Only the message is logged, not the stack trace.
                logger.Error("McBioSQLite::" + method + " ERROR: " + ex.Message);
                return false;
            }
        }

        private static object Value(SQLiteDataReader reader, string column)
        {
            object value = reader[column];
            return value is DBNull ? null : value;
        }

        private void SaveTemplate(uint id, byte[] buffer)
        {
            Exec("INSERT OR REPLACE INTO Templates(Id, Data) VALUES(@p0, @p1)", id, buffer);
        }

        private bool SetServiceInfo(ServiceInformation key, object value)
        {
            // INSERT OR REPLACE writes one row whenever it succeeds, so this is true unless the
            // statement throws.
            return Exec("INSERT OR REPLACE INTO ServiceInfo(Key, Value) VALUES(@p0, @p1)", key.ToString(), value == null ? null : value.ToString()) > 0;
        }

        private static UserInfo ReadUser(SQLiteDataReader reader)
        {
            object data = Value(reader, "Data");
            return new UserInfo
            {
                Id = Convert.ToInt32(reader["Id"]),
                Domain = (byte[])Value(reader, "Domain"),
                UserName = (byte[])Value(reader, "UserName"),
                Password = (byte[])Value(reader, "Password"),
                Email = (byte[])Value(reader, "Email"),
                sid = (byte[])Value(reader, "Sid"),
                Template = data == null ? null : new Template(Convert.ToUInt32(reader["TemplateId"]), (byte[])data)
            };
        }

        private static RemoteUserInfo ReadRemoteUser(SQLiteDataReader reader)
        {
            var user = new RemoteUserInfo { Id = Convert.ToInt32(reader["Id"]) };
            foreach (string field in RemoteUserFields)
            {
                object value = Value(reader, field);
                // NULL columns keep the constructor's defaults.
                if (value != null)
                {
                    var property = typeof(RemoteUserInfo).GetProperty(field);
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    // BLOBs are set as they are. Other values are converted to the property type,
                    // unwrapping nullable types, for example a stored integer into an int
                    // property.
                    property.SetValue(user, value is byte[] ? value : Convert.ChangeType(value, type));
                }
            }
            object data = Value(reader, "Data");
            user.Template = data == null ? null : FaceTemplate.FromBuffer((byte[])data, null);
            return user;
        }

        private static object[] RemoteUserValues(RemoteUserInfo user)
        {
            // The order is the field order from RemoteUserColumns, then TemplateId. Both the
            // upsert and UpdateRemoteUser number their parameters by this order.
            return RemoteUserFields.Select(f => typeof(RemoteUserInfo).GetProperty(f).GetValue(user))
                .Concat(new object[] { user.Template == null ? (object)null : user.Template.TemplateId }).ToArray();
        }

        private static UserMatrixInfo ReadUserMatrix(SQLiteDataReader reader)
        {
            return new UserMatrixInfo
            {
                Id = Convert.ToInt32(reader["Id"]),
                UmId = (string)Value(reader, "ProfileUId"),
                AttributionProperties = (string)Value(reader, "AttributionProperties")
            };
        }

        #endregion

        #region Local users and templates

        public long CreateNewUser(UserInfo user)
        {
            lock (locker)
            {
                // The template is written first so the new row's TemplateId points at stored data.
                // A template with the same id is replaced.
                SaveTemplate(user.Template.Id, user.Template.Buffer);
                Exec("INSERT INTO Users(Domain, UserName, Password, Email, Sid, TemplateId) VALUES(@p0, @p1, @p2, @p3, @p4, @p5)",
                    user.Domain, user.UserName, user.Password, user.Email, user.sid, user.Template.Id);
                // Read under the same lock, so no other insert can come between the insert and
                // this read.
                return connection.LastInsertRowId;
            }
        }

        public List<Template> GetUserTemplates()
        {
            return Query("SELECT Id, Data FROM Templates", r => new Template(Convert.ToUInt32(r["Id"]), (byte[])r["Data"]));
        }

        public List<UserInfo> GetUserEntries()
        {
            return Query(UserSelect, ReadUser);
        }

        /// <summary>
        /// An unknown template gives a UserInfo with Id 0.
        /// </summary>
        public UserInfo GetLocalUserInfoByTemplate(FaceTemplate faceTemplate)
        {
            return Query(UserSelect + " WHERE u.TemplateId = @p0", ReadUser, faceTemplate.TemplateId).FirstOrDefault() ?? new UserInfo();
        }

        /// <summary>
        /// An unknown id gives a UserInfo with Id 0.
        /// </summary>
        public UserInfo GetUserInfoByUserId(int userId)
        {
            return Query(UserSelect + " WHERE u.Id = @p0", ReadUser, userId).FirstOrDefault() ?? new UserInfo();
        }

        public int UpdateUserCredentialDataByUserId(UserInfo user)
        {
            // @p0 is the Id even though it is used last in the statement.
            return Exec("UPDATE Users SET Domain = @p1, UserName = @p2, Password = @p3 WHERE Id = @p0", user.Id, user.Domain, user.UserName, user.Password);
        }

        public int UpdateUserInfoByTemplateId(UserInfo user)
        {
            return Exec("UPDATE Users SET Domain = @p1, UserName = @p2, Password = @p3, Email = @p4, Sid = @p5 WHERE TemplateId = @p0",
                user.Template.Id, user.Domain, user.UserName, user.Password, user.Email, user.sid);
        }

        public bool LocalUsersEnrolledExist()
        {
            return Count("SELECT COUNT(*) FROM Users") > 0;
        }

        public void UpdateTemplate(FaceTemplate template)
        {
            // An unknown id updates nothing.
            Exec("UPDATE Templates SET Data = @p1 WHERE Id = @p0", template.TemplateId, template.ToBuffer());
        }

        public List<FaceTemplate> GetLocalUsersTemplate()
        {
            // Only templates linked to local users; templates of remote profiles are left out.
            return Query("SELECT t.Data FROM Templates t JOIN Users u ON u.TemplateId = t.Id", r => FaceTemplate.FromBuffer((byte[])r["Data"], null));
        }

        public List<FaceTemplate> GetFaceTemplates()
        {
            return Query("SELECT Data FROM Templates", r => FaceTemplate.FromBuffer((byte[])r["Data"], null));
        }

        public bool ExistsTemplateId(uint templateId)
        {
            return Count("SELECT COUNT(*) FROM Templates WHERE Id = @p0", templateId) > 0;
        }

        public bool ExistsLocalUserByTemplate(FaceTemplate faceTemplate)
        {
            return Count("SELECT COUNT(*) FROM Users WHERE TemplateId = @p0", faceTemplate.TemplateId) > 0;
        }

        public int RemoveTemplateFromDB(uint templateId)
        {
            // Users still pointing at this id afterwards read back with a null Template, because
            // the select uses a LEFT JOIN.
            return Exec("DELETE FROM Templates WHERE Id = @p0", templateId);
        }

        #endregion

        #region Remote users

        public List<RemoteUserInfo> GetRemoteUsers()
        {
            return Query(RemoteUserSelect, ReadRemoteUser);
        }

        public int GetRemoteUsersCount()
        {
            return (int)Count("SELECT COUNT(*) FROM RemoteUsers");
        }

        public bool RemoteUsersEnrolledExist()
        {
            return Count("SELECT COUNT(*) FROM RemoteUsers WHERE TemplateId IS NOT NULL") > 0;
        }

        public bool RemoteUsersLoggedinExist()
        {
            return Count("SELECT COUNT(*) FROM RemoteUsers WHERE LastLogin IS NOT NULL") > 0;
        }

        public bool UpdateRemoteUsersDateByID(int id)
        {
            return Try("UpdateRemoteUsersDateByID", () => Exec("UPDATE RemoteUsers SET LastLogin = @p1 WHERE Id = @p0", id, DateTime.Now) > 0);
        }

        public RemoteUserInfo GetRemoteUserByEmail(string eMail)
        {
            // The Email column is NOCASE, so the lookup ignores case. An unknown email gives null.
            return Query(RemoteUserSelect + " WHERE r.Email = @p0", ReadRemoteUser, eMail).FirstOrDefault();
        }

        public void AddOrUpdateTemplateForRemoteUsers(int remoteUserId, string email, FaceTemplate template)
        {
            lock (locker)
            {
                SaveTemplate(template.TemplateId, template.ToBuffer());
                // Both Id and Email must match. Otherwise no profile changes, but the template is
                // still stored.
                Exec("UPDATE RemoteUsers SET TemplateId = @p2, FaceTemplateDateTime = @p3 WHERE Id = @p0 AND Email = @p1", remoteUserId, email, template.TemplateId, DateTime.Now);
            }
        }

        public bool UpdateRemoteUser(RemoteUserInfo remoteUser)
        {
            return Try("UpdateRemoteUser", () =>
            {
                lock (locker)
                {
                    if (remoteUser.Template != null)
                    {
                        SaveTemplate(remoteUser.Template.TemplateId, remoteUser.Template.ToBuffer());
                    }
                    // Unlike the upsert, every column is overwritten, so a null Template clears
                    // TemplateId. @p0 is the Id, the 24 fields take @p1..@p24, and TemplateId
                    // takes @p25, matching the order of RemoteUserValues.
                    string set = string.Join(", ", RemoteUserFields.Concat(new[] { "TemplateId" }).Select((c, i) => c + " = @p" + (i + 1)));
                    return Exec("UPDATE RemoteUsers SET " + set + " WHERE Id = @p0", new object[] { remoteUser.Id }.Concat(RemoteUserValues(remoteUser)).ToArray()) > 0;
                }
            });
        }

        /// <summary>
        /// Profiles are matched by email; a value the incoming profile leaves null or empty (template,
        /// certificates, fingerprint sid and key, Windows user) keeps the stored one.
        /// </summary>
        public bool AddUpdateRemoteUsers(IList<RemoteUserInfo> users)
        {
            return Try("AddUpdateRemoteUsers", () =>
            {
                InTransaction(() =>
                {
                    // An empty list commits nothing and returns true. One failing profile undoes
                    // every profile and template written in the batch.
                    foreach (RemoteUserInfo user in users)
                    {
                        if (user.Template != null)
                        {
                            SaveTemplate(user.Template.TemplateId, user.Template.ToBuffer());
                        }
                        Exec(RemoteUserUpsert, RemoteUserValues(user));
                    }
                });
                return true;
            });
        }

        public bool AddUpdateUserSubscriptions(IList<UserSubscriptionInfo> users)
        {
            return Try("AddUpdateUserSubscriptions", () =>
            {
                // A second row with the same ProfileSubId replaces the whole stored row. A null
                // value overwrites here, unlike for remote users.
                string sql = "INSERT OR REPLACE INTO UserSubscriptions(" + string.Join(", ", SubscriptionFields) + ") VALUES(" + Params(SubscriptionFields.Length) + ")";
                InTransaction(() =>
                {
                    foreach (UserSubscriptionInfo subscription in users)
                    {
                        Exec(sql, SubscriptionFields.Select(f => typeof(UserSubscriptionInfo).GetProperty(f).GetValue(subscription)).ToArray());
                    }
                });
                return true;
            });
        }

        /// <summary>
        /// Returns 1 when no user uses the template any more (it is deleted and should leave the
        /// engine too), 0 when others still use it, 2 on error.
        /// </summary>
        public int RemoveTemplateFromRemoteUser(RemoteUserInfo remoteUser, uint templateId = 0)
        {
            try
            {
                lock (locker)
                {
                    // The profile's link is cleared before counting, so the count only sees other
                    // users of the template. The count and the delete use the templateId argument,
                    // not a value read from the profile.
                    Exec("UPDATE RemoteUsers SET TemplateId = NULL WHERE Id = @p0", remoteUser.Id);
                    // Counts both local and remote users. The template row is deleted only when
                    // neither table references it.
                    if (Count("SELECT (SELECT COUNT(*) FROM Users WHERE TemplateId = @p0) + (SELECT COUNT(*) FROM RemoteUsers WHERE TemplateId = @p0)", templateId) > 0)
                    {
                        return 0;
                    }
                    RemoveTemplateFromDB(templateId);
                    return 1;
                }
            }
            catch (Exception ex)
            {
                logger.Error("McBioSQLite::RemoveTemplateFromRemoteUser ERROR: " + ex.Message);
                return 2;
            }
        }

        /// <summary>
        /// 0 when the remote user has no template.
        /// </summary>
        public uint getTemplateIdFromRemoteUserId(int userid)
        {
            // Both an unknown id, which gives no row, and a NULL TemplateId, which gives null,
            // convert to 0.
            return Convert.ToUInt32(Query("SELECT TemplateId FROM RemoteUsers WHERE Id = @p0", r => Value(r, "TemplateId"), userid).FirstOrDefault());
        }

        /// <summary>
        /// The remote user as a REMOTE credential: the user name is "yap$\email", encrypted as
        /// UserInfo.ToCredential expects. An unknown template gives a UserInfo with Id 0.
        /// </summary>
        public UserInfo GetRemoteUserInfoByTemplate(FaceTemplate faceTemplate)
        {
            var encryptor = new DataEncryptor();
            // An inner join, so a user whose template row is missing also gives the Id-0 result.
            return Query("SELECT r.Id, r.Email, t.Data FROM RemoteUsers r JOIN Templates t ON t.Id = r.TemplateId WHERE r.TemplateId = @p0", r => new UserInfo
            {
                Id = Convert.ToInt32(r["Id"]),
                UserName = encryptor.Encrypt("yap$\\" + r["Email"]),
                Email = encryptor.Encrypt((string)r["Email"]),
                Template = new Template(faceTemplate.TemplateId, (byte[])r["Data"])
            }, faceTemplate.TemplateId).FirstOrDefault() ?? new UserInfo();
        }

        public UserMatrixInfo GetUserMatrixInfoByEmail(string emailAddress)
        {
            return Query("SELECT Id, ProfileUId, AttributionProperties FROM RemoteUsers WHERE Email = @p0", ReadUserMatrix, emailAddress).FirstOrDefault();
        }

        public UserMatrixInfo GetUserMatrixInfoForLastLoggedInUser()
        {
            // Null when nobody has logged in.
            return Query("SELECT Id, ProfileUId, AttributionProperties FROM RemoteUsers WHERE LastLogin IS NOT NULL ORDER BY LastLogin DESC LIMIT 1", ReadUserMatrix).FirstOrDefault();
        }

        /// <summary>
        /// True when a remote profile bound to this Windows user name (with or without domain) has
        /// a face template.
        /// </summary>
        public bool GetUserState(string userName)
        {
            // Only the part after the last backslash of the stored name is compared. A stored
            // "CORP\bob" and a stored "bob" both match "bob", but a userName of "CORP\bob" matches
            // neither.
            return Query("SELECT WindowsUser FROM RemoteUsers WHERE TemplateId IS NOT NULL AND WindowsUser IS NOT NULL", r => (string)r["WindowsUser"])
                .Any(w => string.Equals(w.Split('\\').Last(), userName, StringComparison.OrdinalIgnoreCase));
        }

        #endregion

        #region Local settings

        public bool CreateNewLocalDefaultSetting(LocalDefaultSetting settings, bool ignoreExistence = true)
        {
            return Try("CreateNewLocalDefaultSetting", () =>
            {
                // With ignoreExistence, an existing Id is left unchanged and the call still
                // returns true. Without it, a duplicate Id throws and the call returns false.
                Exec((ignoreExistence ? "INSERT OR IGNORE" : "INSERT") + " INTO LocalDefaultSettings(Id, Value, AvailableValues) VALUES(@p0, @p1, @p2)",
                    settings.id, settings.value, settings.available_values);
                return true;
            });
        }

        /// <summary>
        /// A missing setting gives an object whose id and value are null.
        /// </summary>
        public LocalDefaultSetting GetLocalDefaultSettingInfoById(string settingId)
        {
            return Query("SELECT * FROM LocalDefaultSettings WHERE Id = @p0", r => new LocalDefaultSetting
            {
                id = (string)r["Id"],
                value = (byte[])Value(r, "Value"),
                available_values = (byte[])Value(r, "AvailableValues")
            }, settingId).FirstOrDefault() ?? new LocalDefaultSetting();
        }

        public bool CreateNewLocalUserSetting(LocalUserSetting settings)
        {
            // Id is the primary key, so a duplicate makes this false instead of updating.
            return Try("CreateNewLocalUserSetting", () => Exec("INSERT INTO LocalUserSettings(Id, Value, ProfileId, Display, Supported) VALUES(@p0, @p1, @p2, @p3, @p4)",
                settings.id, settings.value, settings.profile_id, settings.display, settings.supported) > 0);
        }

        /// <summary>
        /// A missing setting gives an object whose id and value are null.
        /// </summary>
        public LocalUserSetting GetLocalUserSettingInfoById(string settingId)
        {
            return Query("SELECT * FROM LocalUserSettings WHERE Id = @p0", r => new LocalUserSetting
            {
                id = (string)r["Id"],
                value = (byte[])Value(r, "Value"),
                profile_id = (byte[])Value(r, "ProfileId"),
                display = (byte[])Value(r, "Display"),
                supported = (byte[])Value(r, "Supported")
            }, settingId).FirstOrDefault() ?? new LocalUserSetting();
        }

        public bool UpdateLocalUserSettings(LocalUserSetting setting)
        {
            return Try("UpdateLocalUserSettings", () => Exec("UPDATE LocalUserSettings SET Value = @p1, ProfileId = @p2, Display = @p3, Supported = @p4 WHERE Id = @p0",
                setting.id, setting.value, setting.profile_id, setting.display, setting.supported) > 0);
        }

        #endregion

        #region Policies

        public List<PolicyInfo> GetPolicies()
        {
            return Query("SELECT Id, Email, Data FROM Policies", r => new PolicyInfo
            {
                Id = Convert.ToInt32(r["Id"]),
                Email = (string)Value(r, "Email"),
                Data = (byte[])Value(r, "Data")
            });
        }

        /// <summary>
        /// The newest policy of the email, or null.
        /// </summary>
        public byte[] GetPolicyByEmail(string eMail)
        {
            // Email is not unique here, so several policies may exist. The highest Id is taken,
            // and the NOCASE column makes the match case-insensitive.
            return Query("SELECT Data FROM Policies WHERE Email = @p0 ORDER BY Id DESC LIMIT 1", r => (byte[])Value(r, "Data"), eMail).FirstOrDefault();
        }

        public bool CreateNewPolicy(PolicyInfo policy)
        {
            return Try("CreateNewPolicy", () => Exec("INSERT INTO Policies(Email, Data) VALUES(@p0, @p1)", policy.Email, policy.Data) > 0);
        }

        public bool UpdatePolicy(PolicyInfo policy)
        {
            // Updates every policy of that email. When there is none, nothing is inserted and the
            // result is false.
            return Try("UpdatePolicy", () => Exec("UPDATE Policies SET Data = @p1 WHERE Email = @p0", policy.Email, policy.Data) > 0);
        }

        #endregion

        #region Service information

        public string GetServiceInfoValue(ServiceInformation information)
        {
            // Null both for a missing key and for a stored NULL.
            return Query("SELECT Value FROM ServiceInfo WHERE Key = @p0", r => (string)Value(r, "Value"), information.ToString()).FirstOrDefault();
        }

        public void SaveSelectedCamera(string cameraId)
        {
            // Unlike the Store methods, a failure here is not caught and the result is ignored.
            SetServiceInfo(ServiceInformation.SELECTED_CAMERA, cameraId);
        }

        public string GetSelectedCamera()
        {
            return GetServiceInfoValue(ServiceInformation.SELECTED_CAMERA);
        }

        public bool StoreSpoofing(string value)
        {
            return Try("StoreSpoofing", () => SetServiceInfo(ServiceInformation.SPOOFING, value));
        }

        public bool StoreSpoofingForWeb(string value)
        {
            return Try("StoreSpoofingForWeb", () => SetServiceInfo(ServiceInformation.SPOOFING_WEB, value));
        }

        public string ReadSpoofing()
        {
            return GetServiceInfoValue(ServiceInformation.SPOOFING);
        }

        public string ReadSpoofingForWeb()
        {
            return GetServiceInfoValue(ServiceInformation.SPOOFING_WEB);
        }

        public bool StoreBCAProvisioningResults(BCAProvisioningResults BCAEnrollmentData)
        {
            return Try("StoreBCAProvisioningResults", () =>
            {
                InTransaction(() =>
                {
                    // SetServiceInfo stores ToString() text. A bool becomes "True" or "False",
                    // which bool.TryParse reads back. The token type is stored as its integer.
                    SetServiceInfo(ServiceInformation.BCA_TOKEN_DATA, BCAEnrollmentData.getTokenData());
                    SetServiceInfo(ServiceInformation.BCA_TOKEN_TYPE, (int)BCAEnrollmentData.getTokenType());
                    SetServiceInfo(ServiceInformation.BACKUP_TOKEN_DATA, BCAEnrollmentData.getBackupTokenData());
                    SetServiceInfo(ServiceInformation.USE_BACKUP_TOKEN, BCAEnrollmentData.getUseBackupToken());
                    SetServiceInfo(ServiceInformation.DEVICE_ENROLLMENT_FLOW, BCAEnrollmentData.getDeviceEnrollmentFlow());
                    SetServiceInfo(ServiceInformation.URL, BCAEnrollmentData.getUrl());
                    SetServiceInfo(ServiceInformation.CSP_DEVICE_ID, BCAEnrollmentData.getCSPDeviceID());
                    SetServiceInfo(ServiceInformation.TK_DEVICE_ID, BCAEnrollmentData.getTKDeviceID());
                    SetServiceInfo(ServiceInformation.TK_DEVICE_NONCE, BCAEnrollmentData.getTKDeviceNonce());
                    SetServiceInfo(ServiceInformation.TK_REENROLL_TOKEN, BCAEnrollmentData.getTKReEnrollToken());
                    SetServiceInfo(ServiceInformation.REENROLL_RETRY_COUNT, BCAEnrollmentData.getReEnrollRetryCount());
                });
                return true;
            });
        }

        public bool UpdateUseBackupTokenFlag(bool useBackupToken)
        {
            return Try("UpdateUseBackupTokenFlag", () => SetServiceInfo(ServiceInformation.USE_BACKUP_TOKEN, useBackupToken));
        }

        public bool UpdateReEnrollRetryCount(int reEnrollRetryCount)
        {
            return Try("UpdateReEnrollRetryCount", () => SetServiceInfo(ServiceInformation.REENROLL_RETRY_COUNT, reEnrollRetryCount));
        }

        /// <summary>
        /// Values never stored stay at the BCAProvisioningResults defaults.
        /// </summary>
        public BCAProvisioningResults GetBCAProvisioningResults()
        {
            // Key is the primary key, so ToDictionary cannot meet a duplicate.
            var values = Query("SELECT Key, Value FROM ServiceInfo", r => new KeyValuePair<string, string>((string)r["Key"], (string)Value(r, "Value")))
                .ToDictionary(v => v.Key, v => v.Value ?? string.Empty);
            // A missing key and a NULL value both become an empty string, so the string setters
            // below receive "". Unparsable numbers and flags become 0 and false.
            Func<ServiceInformation, string> get = key => values.ContainsKey(key.ToString()) ? values[key.ToString()] : string.Empty;
            int tokenType, retryCount;
            bool useBackupToken;
            int.TryParse(get(ServiceInformation.BCA_TOKEN_TYPE), out tokenType);
            int.TryParse(get(ServiceInformation.REENROLL_RETRY_COUNT), out retryCount);
            bool.TryParse(get(ServiceInformation.USE_BACKUP_TOKEN), out useBackupToken);

            var results = new BCAProvisioningResults();
            results.setTokenData(get(ServiceInformation.BCA_TOKEN_DATA));
            results.setTokenType((DeviceType)tokenType);
            results.setBackupTokenData(get(ServiceInformation.BACKUP_TOKEN_DATA));
            results.setUseBackupToken(useBackupToken);
            results.setDeviceEnrollmentFlow(get(ServiceInformation.DEVICE_ENROLLMENT_FLOW));
            results.setUrl(get(ServiceInformation.URL));
            results.setCSPDeviceID(get(ServiceInformation.CSP_DEVICE_ID));
            results.setTKDeviceID(get(ServiceInformation.TK_DEVICE_ID));
            results.setTKDeviceNonce(get(ServiceInformation.TK_DEVICE_NONCE));
            results.setTKReEnrollToken(get(ServiceInformation.TK_REENROLL_TOKEN));
            results.setReEnrollRetryCount(retryCount);
            return results;
        }

        public bool StoreCSPDeviceIDLocally(string deviceID)
        {
            return Try("StoreCSPDeviceIDLocally", () => SetServiceInfo(ServiceInformation.CSP_DEVICE_ID, deviceID));
        }

        public string GetCSPDeviceIDLocally()
        {
            return GetServiceInfoValue(ServiceInformation.CSP_DEVICE_ID);
        }

        public string GetTKDeviceIDLocally()
        {
            return GetServiceInfoValue(ServiceInformation.TK_DEVICE_ID);
        }

        public string GetTKDeviceNonceLocally()
        {
            return GetServiceInfoValue(ServiceInformation.TK_DEVICE_NONCE);
        }

        public string GetTKReEnrollTokenLocally()
        {
            return GetServiceInfoValue(ServiceInformation.TK_REENROLL_TOKEN);
        }

        #endregion

        /// <summary>
        /// Removes the users, templates, profiles, subscriptions, user settings and policies;
        /// default settings and device provisioning stay.
        /// </summary>
        public void CleanDB()
        {
            // Default settings and ServiceInfo rows, which include provisioning and spoofing, are
            // not deleted. The statements run without a transaction, so a failure can leave
            // earlier tables emptied.
            Exec("DELETE FROM Users; DELETE FROM Templates; DELETE FROM RemoteUsers; DELETE FROM UserSubscriptions; DELETE FROM LocalUserSettings; DELETE FROM Policies;");
        }

        /// <summary>
        /// The next call opens the file again.
        /// </summary>
        public void CloseConnectionT()
        {
            lock (locker)
            {
                if (connection != null)
                {
                    // Reopening reruns the schema script. CREATE IF NOT EXISTS and INSERT OR
                    // IGNORE leave existing data as it is.
                    connection.Dispose();
                    connection = null;
                }
            }
        }
    }
}

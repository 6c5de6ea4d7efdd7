using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BCAAdapter;
using Xunit;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.Data;
using ZenleRen.YAP.Service.Data.DTO;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The service's SQLite data layer on a temporary file, reached as the service reaches it: the
    /// RPC handler's setting calls, and McBioDBService's DAO for what the commands store and load.
    public class DataLayerTests : IClassFixture<DataLayerTests.TempDatabase>
    {
        /// The first GetDefaultDAO call fixes the file for the process, so the shared DAO is set aside
        /// for these tests and put back afterwards (the service of ServiceFixture keeps its own database).
        public class TempDatabase : IDisposable
        {
            static readonly FieldInfo shared = typeof(McBioDBService).GetField("dao", BindingFlags.Static | BindingFlags.NonPublic);
            readonly object previous = shared.GetValue(null);
            public readonly string FileName = Path.Combine(Path.GetTempPath(), "DataLayerTests-" + Guid.NewGuid().ToString("N") + ".dat");
            public readonly IMcBioDAO Dao;

            public TempDatabase()
            {
                shared.SetValue(null, null);
                Dao = McBioDBService.GetDefaultDAO(FileName);
            }

            public void Dispose()
            {
                Dao.CloseConnectionT();
                shared.SetValue(null, previous);
                File.Delete(FileName);
            }
        }

        readonly TempDatabase db;
        readonly DataEncryptor encryptor = new DataEncryptor();

        public DataLayerTests(TempDatabase db) { this.db = db; }

        // A template buffer in the engine stand-in's format: "FTPL", id, feature count, features.
        // Ids above int.MaxValue, as the engine makes them.
        static FaceTemplate Face(uint id, params float[] features)
        {
            var buffer = new byte[12 + features.Length * 4];
            Buffer.BlockCopy(new[] { 0x4C505446u, id, (uint)features.Length }, 0, buffer, 0, 12);
            Buffer.BlockCopy(features, 0, buffer, 12, features.Length * 4);
            return FaceTemplate.FromBuffer(buffer, null);
        }

        [Fact]
        public void LocalSettingStartsFromDefaultAndTakesOnlyAllowedValues()
        {
            Assert.True(db.Dao.CreateNewLocalDefaultSetting(new LocalDefaultSetting { id = "DL_TIMEOUT", value = encryptor.Encrypt("30"), available_values = encryptor.Encrypt("10|110") }));
            Assert.True(File.Exists(db.FileName));
            var api = new YAPServerAPI();

            Assert.Equal("30", api.GetLocalSetting(0, "DL_TIMEOUT").Value);
            Assert.True(api.SetLocalSetting(0, new YAPLocalSetting { ID = "DL_TIMEOUT", Value = "60", Display = "true", Supported = "true", Profile_id = "" }));
            Assert.False(api.SetLocalSetting(0, new YAPLocalSetting { ID = "DL_TIMEOUT", Value = "200", Display = "true", Supported = "true", Profile_id = "" }));
            Assert.Equal("60", api.GetLocalSetting(0, "DL_TIMEOUT").Value);
        }

        [Fact]
        public void EnrolledTemplateIsLoadedAndMatchedToItsUser()
        {
            FaceTemplate face = Face(0xF00000D1, 0.5f, 0.25f);
            var credential = new Credential { Domain = encryptor.Encrypt("PC"), UserName = encryptor.Encrypt("bob"), Password = encryptor.Encrypt("pw"), Email = encryptor.Encrypt("bob@example.com") };
            long id = db.Dao.CreateNewUser(new UserInfo(credential, face, true));

            Assert.Contains(db.Dao.GetUserTemplates(), t => t.Id == 0xF00000D1 && t.FaceTemplate.ToBuffer().SequenceEqual(face.ToBuffer()));
            Assert.Contains(db.Dao.GetFaceTemplates(), t => t.TemplateId == 0xF00000D1);
            UserInfo found = db.Dao.GetLocalUserInfoByTemplate(face);
            Assert.Equal(id, found.Id);
            Assert.Equal("bob", encryptor.DecryptToString(found.UserName));
            Assert.Equal(0, db.Dao.GetLocalUserInfoByTemplate(Face(0xF00000D2, 1f)).Id);
        }

        [Fact]
        public void ProfileSyncKeepsTemplateAndHybridReEnrollReleasesIt()
        {
            Assert.True(db.Dao.AddUpdateRemoteUsers(new List<RemoteUserInfo> { new RemoteUserInfo { Email = "amy@example.com", FirstName = "Amy", Template = Face(0xF00000E1, 2f) } }));
            // A device sync brings the profile without face data; the stored template stays.
            Assert.True(db.Dao.AddUpdateRemoteUsers(new List<RemoteUserInfo> { new RemoteUserInfo { Email = "AMY@example.com", FirstName = "Amelia" } }));
            db.Dao.CloseConnectionT();

            RemoteUserInfo amy = db.Dao.GetRemoteUserByEmail("amy@example.com");
            Assert.Equal("Amelia", amy.FirstName);
            Assert.Equal(0xF00000E1u, db.Dao.getTemplateIdFromRemoteUserId(amy.Id));
            Assert.Equal(amy.Id, db.Dao.GetRemoteUserInfoByTemplate(amy.Template).Id);

            // 1: nobody else uses the template, so it is deleted (and is to leave the engine too).
            Assert.Equal(1, db.Dao.RemoveTemplateFromRemoteUser(amy, 0xF00000E1));
            Assert.False(db.Dao.ExistsTemplateId(0xF00000E1));
            Assert.Null(db.Dao.GetRemoteUserByEmail("amy@example.com").Template);
        }
    }
}

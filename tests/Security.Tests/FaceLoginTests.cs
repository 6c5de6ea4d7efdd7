using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Reflection;
using Microsoft.Win32;
using NLog;
using NLog.Config;
using NLog.Targets;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;
using ZenleRen.YAP.SDKLibAdapter;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Common;
using ZenleRen.YAP.Service.Core;
using RPC = ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The FaceLogin SDK against the in-process service: the sync program's job (001) and the login
    /// window's local jobs as 005 calls them.
    [Collection("Service")]
    public class FaceLoginTests
    {
        readonly ServiceFixture service;

        public FaceLoginTests(ServiceFixture service) { this.service = service; }

        /// Runs 001's Main in this process and returns what it logged.
        static string RunSyncProgram()
        {
            var log = new MemoryTarget { Layout = "${message}" };
            var rule = new LoggingRule("Zenleren.Yap.Sync.*", LogLevel.Trace, log);
            // Reuses the current NLog configuration so other targets keep logging, and only adds a
            // rule for the sync program's loggers.
            LoggingConfiguration config = LogManager.Configuration ?? new LoggingConfiguration();
            config.LoggingRules.Add(rule);
            LogManager.Configuration = config;
            try
            {
                // Main is static and non-public, so it can only be reached by reflection. It gets
                // an empty argument array.
                Assembly.Load("ZenlerenYapSync").GetType("Zenleren.Yap.Sync.Program")
                    .GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                // Runs even if Main throws. ReconfigExistingLoggers makes loggers that already
                // exist stop writing to this memory target.
                config.LoggingRules.Remove(rule);
                LogManager.ReconfigExistingLoggers();
            }
            return string.Join("\n", log.Logs);
        }

        [Fact]
        public void SyncProgramSyncsTheCloudUsersThroughTheService()
        {
            Assert.Contains("Remote Users Sync : " + YAPServiceAPIErrorCode.SUCCESS, RunSyncProgram());
            Assert.Contains(McBioDBService.GetDefaultDAO("").GetRemoteUsers(), u => u.Email == service.Email);
            Assert.True(service.CloudSaw("/sp/profile/v1/us -> 200"), "the stand-in logged no users sync");
        }

        [Fact]
        public void SyncProgramLogsTheFailureWhenTheServiceIsDown()
        {
            // The sync program takes the service port from "tpp". A free port means nothing
            // listens there, so the sync reports NOT_INITIALIZED. Writing under HKLM needs
            // administrator rights.
            const string key = @"HKEY_LOCAL_MACHINE\SOFTWARE\TrueKey";
            Registry.SetValue(key, "tpp", ServiceFixture.FreePort().ToString());
            try
            {
                Assert.Contains("Remote Users Sync : " + YAPServiceAPIErrorCode.NOT_INITIALIZED, RunSyncProgram());
            }
            finally
            {
                // Puts back the fixture's port so later tests in the collection reach the service.
                Registry.SetValue(key, "tpp", service.Port.ToString());
            }
        }

        /// A FaceLogin connected as the login window connects it, with its events queued by name.
        internal sealed class Login : IDisposable
        {
            public readonly FaceLogin Sdk = new FaceLogin();
            /// <summary>
            /// Events come from the SDK's callback side, so they are queued and Next blocks until
            /// one arrives.
            /// </summary>
            readonly BlockingCollection<Tuple<string, object>> got = new BlockingCollection<Tuple<string, object>>();

            public Login()
            {
                Sdk.OnGetWindowsUsers += u => got.Add(Tuple.Create("users", (object)u));
                Sdk.OnGetWindowsUsersError += e => got.Add(Tuple.Create("users error", (object)e));
                Sdk.OnLocalCreateTemplate += f => got.Add(Tuple.Create("template", (object)f));
                Sdk.OnLocalCreateTemplateError += e => got.Add(Tuple.Create("template error", (object)e));
                Sdk.OnLocalEnroll += f => got.Add(Tuple.Create("enroll", (object)f));
                Sdk.OnLocalEnrollError += e => got.Add(Tuple.Create("enroll error", (object)e));
                Sdk.OnLocalMatch += f => got.Add(Tuple.Create("match", (object)f));
                Sdk.OnLocalMatchError += e => got.Add(Tuple.Create("match error", (object)e));
                Sdk.OnRemoteMatch += f => got.Add(Tuple.Create("remote match", (object)f));
                Sdk.OnRemoteMatchError += e => got.Add(Tuple.Create("remote match error", (object)e));
                // Handlers are attached before Init so that no early event is missed.
                Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, Sdk.Init(YAPClientType.FACE_LOGIN));
            }

            /// The next event, within a few seconds, as "name" and its argument.
            public Tuple<string, object> Next(int ms = 10000)
            {
                Tuple<string, object> e;
                // Gives null on timeout so callers compare with ?. and fail on the assertion
                // rather than on a null dereference.
                return got.TryTake(out e, ms) ? e : null;
            }

            public void Dispose() { Sdk.Dispose(); }
        }

        [Fact]
        public void InitConnectsToTheReadyService()
        {
            using (var login = new Login())
            {
                var status = new InitStatus();
                Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.IsAlive(status));
                Assert.True(status.IsReadyForLocalOperations);
                Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.GetWindowsUsers());
            }
        }

        [Fact]
        public void FaceIsEnrolledForTheWindowsUserAndMatchedToItsCredential()
        {
            // The domain is the machine name's first label, upper-cased.
            string user = Environment.UserName, domain = Environment.MachineName.Split('.')[0].ToUpperInvariant();
            // A face not used by the other tests. The finally block sets it back to "1", the
            // subject the other tests run with.
            Environment.SetEnvironmentVariable("BCA_SUBJECT", "2");
            try
            {
                using (var login = new Login())
                {
                    Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalCreateTemplate());
                    Assert.Equal("template", login.Next()?.Item1);
                    // A wrong password must fail before anything is enrolled.
                    Assert.False(login.Sdk.IsWindowsUserValid(new Credential { Domain = domain, UserName = user, Password = "wrong" }));
                    var credential = new Credential { Domain = domain, UserName = user, Password = "winhost-pass" };
                    Assert.True(login.Sdk.IsWindowsUserValid(credential));
                    credential.Email = user + "@example.org";
                    Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalEnroll(credential));
                    Assert.Equal("enroll", login.Next()?.Item1);

                    Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalMatch(Livenesstype.NONE));
                    Tuple<string, object> match = login.Next();
                    Assert.Equal("match", match?.Item1);
                    Assert.Equal(user, ((LocalMatchFeedback)match.Item2).CredentialData.UserName);
                    // The local match hands back the stored credential, password included.
                    Assert.Equal("winhost-pass", ((LocalMatchFeedback)match.Item2).CredentialData.Password);

                    // Another face: the engine's no-match error comes back as the match error event.
                    Environment.SetEnvironmentVariable("BCA_SUBJECT", "5");
                    Assert.Equal(YAPServiceAPIErrorCode.SUCCESS, login.Sdk.LocalMatch(Livenesstype.NONE));
                    Tuple<string, object> error = login.Next();
                    Assert.Equal("match error", error?.Item1);
                    Assert.Equal(5677, ((ERROR)error.Item2).code);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("BCA_SUBJECT", "1");
            }
        }

        /// The service's remote match feedbacks, sent to the SDK's callback server at the port it
        /// registered, in the service's shapes: the per-frame blink notice raises nothing, a match
        /// (no Feedback) raises OnRemoteMatch, a failed match OnRemoteMatchError.
        [Fact]
        public void RemoteMatchRaisesTheMatchOnSuccessAndTheErrorOnlyOnFailure()
        {
            // Keys are taken before Login registers, so the new client is the one key not in this
            // list. First throws if none was added.
            var before = ClientRegister.GetAllClients().Keys.ToList();
            using (var login = new Login())
            using (var t = new TSocket(IPAddress.Loopback.ToString(), ClientRegister.GetAllClients().First(c => !before.Contains(c.Key)).Value.Port))
            {
                t.Open();
                var client = new RPC.YAPClientAPI.Client(new TBinaryProtocol(t));
                // The per-frame blink notice carries a Feedback yet must raise no event. If it
                // raised one, the next assertion would see it first.
                client.SetRemoteMatchFeedback(new RPC.RemoteMatchFeedback { IsBlink = true,
                    Feedback = new RPC.CallbackFeedback { Source = RPC.ErrorSource.SERVICE, Code = 5894, Description = "Blink Occurred" } });
                client.SetRemoteMatchFeedback(new RPC.RemoteMatchFeedback { IsBlink = true, IsMatch = true, NextStepUrl = "https://scope/", YCorrelationId = "c1" });
                Assert.Equal("remote match", login.Next()?.Item1);

                // IsBlink is set here too. The Feedback alone turns this into the error event, and
                // its code reaches ERROR unchanged.
                client.SetRemoteMatchFeedback(new RPC.RemoteMatchFeedback { IsBlink = true, YCorrelationId = "c2",
                    Feedback = new RPC.CallbackFeedback { Source = RPC.ErrorSource.CSP, Code = 31, Description = "no match" } });
                Tuple<string, object> error = login.Next();
                Assert.Equal("remote match error", error?.Item1);
                Assert.Equal(31, ((ERROR)error.Item2).code);
            }
        }
    }
}

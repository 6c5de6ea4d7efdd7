using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;
using ZenleRen.YAP.Service.RPC2;

namespace Security.Tests
{
    /// SecureExecute from a loopback client, and the RPC2 service from a named-pipe client.
    [Collection("Service")]
    public class SecureExecuteAndPipeTests
    {
        readonly ServiceFixture service;

        public SecureExecuteAndPipeTests(ServiceFixture service) { this.service = service; }

        /// <summary>
        /// Writes a shell script into the fixture's data directory and waits for chmod to finish,
        /// so the file is executable before its path is handed to the service.
        /// </summary>
        string Program(string name, string script)
        {
            string path = Path.Combine(service.DataDir, name);
            File.WriteAllText(path, "#!/bin/sh\n" + script + "\n");
            Process.Start("chmod", "+x \"" + path + "\"").WaitForExit();
            return path;
        }

        [Fact]
        public void SecureExecuteRunsATrustedProgramAndRefusesAnUntrustedOne()
        {
            string trusted = Program("trusted.sh", "exit 3"), untrusted = Program("untrusted.sh", "exit 0");
            // Signed by the installer: its SHA-256 is on the vault's trust list.
            string list = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ZenleRen", "Vault", "trusted.txt");
            // BitConverter gives uppercase hex pairs joined by dashes ("AB-CD"), so removing the
            // dashes leaves the 64-character form ("ABCD") that has to match a whole line of the
            // trust list.
            string hash = BitConverter.ToString(SHA256.Create().ComputeHash(File.ReadAllBytes(trusted))).Replace("-", "");
            // The hash is appended only when absent, so repeated runs leave a single entry.
            if (!File.ReadLines(list).Contains(hash)) File.AppendAllText(list, hash + "\n");
            using (var client = new ServiceClient(service.Port))
            {
                JObject ran = JObject.Parse(client.Api.SecureExecute(client.Id, trusted));
                // The trusted script really ran: its exit status 3 comes back as ErrorCode, and a
                // nonzero status is not a success.
                Assert.Equal("3", (string)ran["ErrorCode"]);
                Assert.False((bool)ran["IsSuccess"]);
                JObject refused = JObject.Parse(client.Api.SecureExecute(client.Id, untrusted));
                Assert.Equal("The executable is not trusted", (string)refused["ErrorDescription"]);
                // The refused script never started, so there is no exit code.
                Assert.Null((string)refused["ErrorCode"]);
            }
        }

        [Fact]
        public void PipeClientKeepsValuesInTheVaultAndAnUnknownFunctionFails()
        {
            using (var pipe = new NamedPipeClientStream(".", "_TK_NP_SERVER_", PipeDirection.InOut))
            {
                // Waits at most 10 seconds for the pipe server, then throws TimeoutException.
                pipe.Connect(10000);
                var rpc = new TrueKeyService.Client(new TBinaryProtocol(new TStreamTransport(pipe, pipe)));
                int id = rpc.Register(new YAPClient { Type = YAPClientType.YAP_DESKTOP_CLIENT, ClientName = "tests" });
                rpc.InvokeSync(id, YAPComponentType.YAP_DATAVAULT, "set", "{\"pin\": \"1234\"}");
                // The value comes back as compact JSON, not as the spacing of the request.
                Assert.Equal("{\"pin\":\"1234\"}", rpc.InvokeSync(id, YAPComponentType.YAP_DATAVAULT, "get", "{\"pin\": null}"));
                rpc.InvokeSync(id, YAPComponentType.YAP_DATAVAULT, "delete", "{\"pin\": null}");
                // After delete the key is gone and get yields an empty object.
                Assert.Equal("{}", rpc.InvokeSync(id, YAPComponentType.YAP_DATAVAULT, "get", "{\"pin\": null}"));
                // An unknown function name throws, and the description names the function.
                ServiceException e = Assert.Throws<ServiceException>(() => rpc.InvokeSync(id, YAPComponentType.YAP_DATAVAULT, "rename", "{}"));
                Assert.Contains("rename", e.Description);
                rpc.Unregister(id);
            }
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.Core;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The service started in this process as the service host starts it (OnStart), after the seed
    /// step, on the engine stand-in with a camera showing face 1; its data goes to a temp dir. The cloud
    /// stand-in runs first, as the service's web proxy, with one profile (Email) in its users file.
    public class ServiceFixture : IDisposable
    {
        const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\TrueKey\";
        /// The match session time (ms) the service reads from its local settings; the seed step gives it a default row.
        public const string MatchTimeout = "OS_LOGIN_T3_TOTAL_MATCH_SESSION_TIMEOUT";
        readonly Service service;
        readonly Process cloud;
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "service-tests-" + Guid.NewGuid().ToString("N"));
        public readonly string CloudUsers, Email = Environment.UserName + "@example.org";
        /// What the cloud stand-in prints: one line per request, "METHOD scheme://host/path -> status".
        public readonly BlockingCollection<string> CloudLog = new BlockingCollection<string>();
        public int Port { get; private set; }
        /// The service instance, as the host holds it.
        public Service Host { get { return service; } }

        public ServiceFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataDir); // the service's database, seeded below
            Environment.SetEnvironmentVariable("BCA_DATA_DIR", Path.Combine(DataDir, "bca"));
            Environment.SetEnvironmentVariable("BCA_CAMERAS", "synthetic-camera-0");
            Environment.SetEnvironmentVariable("BCA_SUBJECT", "1");
            int cloudPort = FreePort();
            Environment.SetEnvironmentVariable("CLOUD_PORT", cloudPort.ToString());
            string bin = AppDomain.CurrentDomain.BaseDirectory, root = bin;
            while (!File.Exists(Path.Combine(root, "stubs", "seed-windows-host.sh"))) root = Path.GetDirectoryName(root);
            var seed = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(root, "stubs", "seed-windows-host.sh") + "\" \"" + bin + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            while ((line = seed.StandardOutput.ReadLine()) != null)
                if (line.Contains("=")) Environment.SetEnvironmentVariable(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));
            if (!seed.WaitForExit(120000) || seed.ExitCode != 0) throw new InvalidOperationException("seed step failed");

            Directory.CreateDirectory(DataDir);
            CloudUsers = Path.Combine(DataDir, "users.json");
            File.WriteAllText(CloudUsers, "{\"Profiles\": [{\"ProfileUId\": \"p1\", \"Email\": \"" + Email + "\", \"FirstName\": \"Ada\"}]," +
                " \"Subscriptions\": [{\"ProfileSubId\": 1, \"ProfileUid\": \"p1\", \"SubKey\": \"s1\", \"pkgName\": \"desktop\"}]}");
            string ca = Environment.GetEnvironmentVariable("CLOUD_DIR") ?? Path.Combine(Environment.GetEnvironmentVariable("WINHOST_DIR") ?? "/var/lib/winhost", "cloud");
            cloud = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" --port {1} --ca \"{2}\" --users \"{3}\"",
                Path.Combine(bin, "CloudServer.exe"), cloudPort, ca, CloudUsers)) { UseShellExecute = false, RedirectStandardOutput = true });
            cloud.OutputDataReceived += (s, e) => { if (e.Data != null) CloudLog.Add(e.Data); };
            cloud.BeginOutputReadLine();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => { if (!cloud.HasExited) cloud.Kill(); }; // also when this constructor fails
            CloudSaw("Cloud stand-in on", 30000);
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", cloudPort); // the host's proxy setting, as http_proxy gives it
            // Mono's TLS can fail every certificate check of a process whose first HTTPS requests run
            // at once, as the service's do when it starts; one request first keeps that from the tests.
            try { WebRequest.Create("https://first-request.example/").GetResponse().Close(); }
            catch (WebException e) when (e.Status == WebExceptionStatus.ProtocolError) { }

            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TrueKey"))
            {
                k.DeleteValue("tpp", false);
                k.DeleteValue(YAPServiceSettings.Default.AliveNotifyNextTime, false); // the alive notification is due at start
                k.Flush();
            }

            service = new Service();
            typeof(Service).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, new object[] { new string[0] });
            for (var until = DateTime.UtcNow.AddSeconds(60); Port == 0; Thread.Sleep(200))
            {
                if (DateTime.UtcNow > until) throw new TimeoutException("the service did not start");
                try
                {
                    int port = Convert.ToInt32(Registry.GetValue(Key, "tpp", null));
                    using (var t = new TSocket(System.Net.IPAddress.Loopback.ToString(), port))
                    {
                        t.Open();
                        t.TcpClient.ReceiveTimeout = 5000;
                        new YAPServiceAPI.Client(new TBinaryProtocol(t)).IsAlive();
                    }
                    Port = port;
                }
                catch (Exception) { }
            }
            // The device enrolls with the cloud as the service starts; wait for it.
            if (!RemoteOperationsManager.Instance.IsReadyForOperations() && !RemoteOperationsManager.Instance.ReStartSync())
                throw new InvalidOperationException("the device did not enroll with the cloud stand-in");
        }

        /// Skips the cloud stand-in's lines up to one that contains text; false when none comes in time.
        public bool CloudSaw(string text, int ms = 10000)
        {
            string line;
            for (var until = DateTime.UtcNow.AddMilliseconds(ms); CloudLog.TryTake(out line, Math.Max(0, (int)(until - DateTime.UtcNow).TotalMilliseconds));)
                if (line.Contains(text)) return true;
            return false;
        }

        public static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public void Dispose()
        {
            typeof(Service).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
            cloud.Kill();
            cloud.WaitForExit(5000);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Service", DisableParallelization = true)]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}

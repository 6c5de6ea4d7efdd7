using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32;
using Thrift.Protocol;
using Thrift.Transport;
using Xunit;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.BaseObjects;
using ZenleRen.YAP.Service.RPC;

namespace Security.Tests
{
    /// The service started in this process as the service host starts it (OnStart), after the seed
    /// step, on the engine stand-in with a camera showing face 1; its data goes to a temp dir.
    public class ServiceFixture : IDisposable
    {
        const string Key = @"HKEY_LOCAL_MACHINE\SOFTWARE\TrueKey\";
        /// The match session time (ms) the service reads from its local settings; the seed step gives it a default row.
        public const string MatchTimeout = "OS_LOGIN_T3_TOTAL_MATCH_SESSION_TIMEOUT";
        readonly Service service;
        public readonly string DataDir = Path.Combine(Path.GetTempPath(), "service-tests-" + Guid.NewGuid().ToString("N"));
        public int Port { get; private set; }

        public ServiceFixture()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", DataDir); // the service's database, seeded below
            Environment.SetEnvironmentVariable("BCA_DATA_DIR", Path.Combine(DataDir, "bca"));
            Environment.SetEnvironmentVariable("BCA_CAMERAS", "synthetic-camera-0");
            Environment.SetEnvironmentVariable("BCA_SUBJECT", "1");
            string bin = AppDomain.CurrentDomain.BaseDirectory, root = bin;
            while (!File.Exists(Path.Combine(root, "stubs", "seed-windows-host.sh"))) root = Path.GetDirectoryName(root);
            var seed = Process.Start(new ProcessStartInfo("bash", "\"" + Path.Combine(root, "stubs", "seed-windows-host.sh") + "\" \"" + bin + "\"")
                { UseShellExecute = false, RedirectStandardOutput = true });
            string line;
            while ((line = seed.StandardOutput.ReadLine()) != null)
                if (line.Contains("=")) Environment.SetEnvironmentVariable(line.Substring(0, line.IndexOf('=')), line.Substring(line.IndexOf('=') + 1));
            if (!seed.WaitForExit(120000) || seed.ExitCode != 0) throw new InvalidOperationException("seed step failed");

            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\TrueKey")) k.DeleteValue("tpp", false);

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
        }

        public void Dispose()
        {
            typeof(Service).GetMethod("OnStop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, null);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("Service", DisableParallelization = true)]
    public class ServiceCollection : ICollectionFixture<ServiceFixture> { }
}

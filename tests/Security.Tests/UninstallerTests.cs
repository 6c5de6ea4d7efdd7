using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Win32;
using Xunit;
using Zenleren.Yap.Uninstaller;
using ZenleRen.YAP.UI;

// The uninstaller's /silent run without its window (WPF does not run here): App.OnStartup calls
// UninstallerCommand.Execute() and, on success, sets RestartingPending. The installer tool is the
// stand-in stubs/mcinst, found through the registry that stubs/seed-uninstaller.sh seeds.
public class UninstallerTests
{
    private static readonly string Log = Path.Combine(Path.GetTempPath(), "mcinst-tests.log");

    public UninstallerTests()
    {
        Seed();
        File.Delete(Log);
        Environment.SetEnvironmentVariable("MCINST_LOG", Log);
    }

    private static void Seed()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "stubs", "seed-uninstaller.sh"))) dir = Path.GetDirectoryName(dir);
        using (var seed = Process.Start(new ProcessStartInfo("bash", "stubs/seed-uninstaller.sh") { WorkingDirectory = dir, UseShellExecute = false }))
        {
            Assert.True(seed.WaitForExit(60000));
            Assert.Equal(0, seed.ExitCode);
        }
    }

    [Fact]
    public void SilentRun_UninstallsTheComponentsInOrder()
    {
        Assert.True(UninstallerCommand.Execute());
        string args = "/uninstall /WorkingDir=" + Path.Combine(RegistryHelper.GetInstance().GetInstallationPath(), @"Uninstall\INF") + " ";
        Assert.Equal(new[] { "vs2013redist.inf", "net45.inf", "sgx.inf", "vs2013redist_mmi.inf", "net45_mmi.inf", "sgx_mmi.inf", "mtkli.inf" }.Select(inf => args + inf),
            File.ReadAllLines(Log));
    }

    // No installer tool where the registry points: nothing runs and the run fails (/silent exits 42).
    [Fact]
    public void SilentRun_FailsWithoutTheInstallerTool()
    {
        File.Delete((string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ZenleRen\Agent").GetValue("InstallPath"));
        Assert.False(UninstallerCommand.Execute());
        Assert.False(File.Exists(Log));
    }
}

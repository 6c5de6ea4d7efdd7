using Microsoft.Win32;
using Xunit;
using ZenleRen.YAP.Service;
using ZenleRen.YAP.Service.Common;

public class ServiceFoundationTests
{
    // Beta pilot: production host names get the beta suffix once; a rewritten or blank URI is left alone.
    [Fact]
    public void DiscoveryUri_RewrittenOnceForBeta()
    {
        var sd = ServiceDiscoveryManager.Instance;
        string beta = ServiceDiscoveryManager.BETA_DOMAIN_SUFIX_VALUE;
        Assert.Equal("https://api.beta.vendor.example/x", sd.GetValidUri("https://api.vendor.example/x", beta));
        Assert.Equal("https://api.beta.vendor.example/x", sd.GetValidUri("https://api.beta.vendor.example/x", beta));
        Assert.Equal("https://other.example/x", sd.GetValidUri("https://other.example/x", beta));
        Assert.Equal(string.Empty, sd.GetValidUri(" ", beta));
    }

    // The alive notifier's next time is written as a QWORD and read back through the native registry
    // API; a DWORD left by an older version still reads.
    [Fact]
    public void AliveNotifyTime_RoundTripsThroughRegistry()
    {
        string path = YAPServiceSettings.Default.WinRegistryYapClientPath;
        string name = YAPServiceSettings.Default.AliveNotifyNextTime;
        Assert.True(SettingsHelper.SetNextAliveNotifyTime(5000000000L));
        Flush(path);
        Assert.Equal(5000000000L, SettingsHelper.GetNextAliveNotifyTime());

        Registry.SetValue("HKEY_LOCAL_MACHINE\\" + path, name, 1234, RegistryValueKind.DWord);
        Flush(path);
        Assert.Equal(1234L, SettingsHelper.GetNextAliveNotifyTime());
    }

    // Mono writes registry changes to disk lazily; the service's native reads see them once flushed.
    static void Flush(string path)
    {
        using (var key = Registry.LocalMachine.OpenSubKey(path.TrimEnd('\\'))) key.Flush();
    }
}

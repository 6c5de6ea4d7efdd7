using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;
using Zenleren.TrueKey.Installer.Library.MixPanel;
using Zenleren.TrueKey.Installer.Library.Support;

public class InstallerLibraryTests
{
    // An event as the uninstaller sends it: injected params become properties (HnC never does),
    // the JSON goes out base64 in a GET, and the failed send (no network) is logged and swallowed.
    [Fact]
    public void MixPanelEvent_IsBuiltAndFailedSendIsSwallowed()
    {
        // distinct_id comes back as installation_id, and the HnC entry is never copied into the
        // properties.
        var mixPanel = new MixPanelHelper(new NameValueCollection { { "distinct_id", "INST:42" }, { "affiliate_id", "77" }, { "HnC", "a%3D1" } });
        mixPanel.AddProperties(new NameValueCollection { { "reason", "test" } });
        var props = mixPanel.GetMixPanelProperties();
        Assert.Equal("INST:42", props["installation_id"]);
        Assert.Equal("tk_desktop_web", props["p"]);
        Assert.Equal("", props["campaign_id"]);
        Assert.False(props.ContainsKey("HnC"));

        var log = new StringWriter();
        var listener = new TextWriterTraceListener(log);
        // Captures the helper's trace output. The listener is removed in finally so it does not
        // collect output from other tests.
        Trace.Listeners.Add(listener);
        try
        {
            mixPanel.Post("Uninstalled Client");
            mixPanel.PostNotAppend("Cancelled installation", "installation_state", "s1");
        }
        finally { Trace.Listeners.Remove(listener); }

        string text = log.ToString();
        string json = text.Substring(text.IndexOf("json:") + 5).Split('\n')[0].Trim();
        Assert.StartsWith("{\"properties\":{\"context\":\"installer\"", json);
        Assert.EndsWith("\"reason\":\"test\"},\"event\": \"Uninstalled Client\"}", json);
        // The data parameter is URL-escaped base64 of the same JSON that was logged, decoded here
        // as ASCII.
        string data = Uri.UnescapeDataString(text.Substring(text.IndexOf("?data=") + 6).Split('\n')[0].Trim());
        Assert.Equal(json, Encoding.ASCII.GetString(Convert.FromBase64String(data)));
        Assert.Contains("Error MixPanel NotSignedCloudGet:", text);
        // PostNotAppend's extra property stays out of the shared properties.
        Assert.False(props.ContainsKey("installation_state"));
    }

    [Fact]
    public void ConfigFile_ReadsAndWritesIniSections()
    {
        string path = Path.GetTempFileName();
        // Covers spaces around '=', blank lines, a ';' comment line and several sections.
        File.WriteAllLines(path, new[] { "[params]", "affiliate_id = 1234", "", "[HnC]", "; note", "campaign_id=c9", "", "[other]", "x=1" });
        var cfh = new ConfigFileHelper(path);
        // Section names match regardless of case.
        Assert.Equal("1234", cfh.GetValue("PARAMS", "affiliate_id"));
        // A missing key gives an empty string.
        Assert.Equal("", cfh.GetValue("params", "p"));

        cfh.IniWriteValue("HnC", "distinct_id", "INST:1");
        cfh.IniWriteValue("params", "affiliate_id", "55");
        cfh.IniWriteValue("new", "k", "v");

        var reread = new ConfigFileHelper(path);
        // Keys keep file order, a written key is appended, and the comment line is not a key.
        Assert.Equal(new[] { "campaign_id", "distinct_id" }, reread.GetSectionKeys("HnC"));
        Assert.Equal("55", reread.GetValue("params", "affiliate_id"));
        Assert.Equal("v", reread.GetValue("new", "k"));
        Assert.Empty(reread.GetSectionKeys("missing"));
        File.Delete(path);
    }
}

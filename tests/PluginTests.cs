/*
 * The tests run the plug-in against a local HTTP site that a Python script serves, one instance
 * shared by the whole class through IClassFixture. Each test builds a plug-in with Plugin, which
 * removes every delay, then starts runs and checks the session's leads, counts and log. A separate
 * test opens the options dialog on a session whose password is RSA-encrypted and checks that edits
 * reach the session settings.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Obsalin;
using Obsalin.Shared;
using Xunit;

// Starts the site stand-in on a free local port and points the plug-in at it. Runs continue on the
// thread pool, as no test thread pumps the messages of a Windows Forms context.
public sealed class Site : IDisposable
{
    private readonly Process server;

    public Site()
    {
        // This must be set before any form is created, because creating a control would otherwise
        // install the Windows Forms context on the test thread.
        WindowsFormsSynchronizationContext.AutoInstall = false;
        // Port 0 lets the operating system pick a free port. The listener is stopped right away so
        // the Python server can bind to that port.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        // The script path is resolved against the working directory of the test run.
        server = Process.Start(new ProcessStartInfo("python3", $"../../../../stubs/site.py {port}") { UseShellExecute = false });
        Environment.SetEnvironmentVariable("LOCANTO_URL", "http://127.0.0.1:" + port);
        // The loop tries to connect up to 100 times, 100 ms apart, which is about ten seconds. If
        // the server never answers, the constructor still returns and the tests fail on their
        // first request.
        for (var i = 0; i < 100; i++)
        {
            try { new TcpClient("127.0.0.1", port).Close(); return; } catch (SocketException) { System.Threading.Thread.Sleep(100); }
        }
    }

    public void Dispose() => server.Kill();
}

public class PluginTests : IClassFixture<Site>
{
    private static AppPlugin Plugin(int target = 10)
    {
        var plugin = new AppPlugin(new Account { Code = "test", Id = "1" }, new Form());
        var cfg = plugin.FrmPlugin.Session.Cfg;
        // With every interval at zero, Rnd.Next(0, 1) returns 0 and no run waits. The empty
        // initials list turns the initials filter off.
        cfg.IntervalListMin = cfg.IntervalListMax = cfg.IntervalNextPageMin = cfg.IntervalNextPageMax = 0;
        cfg.IntervalDetailMin = cfg.IntervalDetailMax = 0;
        cfg.FilterPhoneInitial = "";
        cfg.PhoneFormat = "+43";
        plugin.FrmPlugin.Keyword.Text = "auto";
        plugin.FrmPlugin.Target.Value = target;
        return plugin;
    }

    /// <summary>
    /// Find searches nested controls as well. Single throws when the name is missing or appears
    /// twice, and the cast through object lets T be any control type.
    /// </summary>
    private static T Find<T>(Control form, string name) => (T)(object)form.Controls.Find(name, true).Single();

    [Fact]
    public async Task StartCollectsLeadsOfAllPagesInPhoneFormat()
    {
        var plugin = Plugin();
        await plugin.Start();
        // The plug-in's Start returns while the run is still going, so the test polls IsProcessing
        // until the run ends.
        Assert.True(plugin.FrmPlugin.Session.IsProcessing);
        while (plugin.FrmPlugin.Session.IsProcessing) await Task.Delay(50);

        var session = plugin.FrmPlugin.Session;
        // The ad without a tel link is kept with an empty phone, which requires IsSaveOnlyHasPhone
        // to be off by default.
        Assert.Equal(new[] { "+436641234567", "+436647654321", "+4315046789", "", "+436761112233" }, session.Results.Select(l => l.Phone));
        Assert.Equal("Anna Berger", session.Results[0].Name);
        Assert.Equal("Done", session.LastProcess);
        Assert.Equal("Insert: 5  Update: 0  Ignored: 0", plugin.FrmPlugin.Counts.Text);
    }

    [Fact]
    public void ResetCountZeroesCountsAndTheirDisplay()
    {
        var plugin = Plugin();
        plugin.FrmPlugin.Session.JmlInsert = plugin.FrmPlugin.Session.JmlUpdate = plugin.FrmPlugin.Session.JmlIgnored = 3;
        plugin.ResetCount();
        Assert.Equal(0, plugin.FrmPlugin.Session.JmlInsert + plugin.FrmPlugin.Session.JmlUpdate + plugin.FrmPlugin.Session.JmlIgnored);
        Assert.Equal("Insert: 0  Update: 0  Ignored: 0", plugin.FrmPlugin.Counts.Text);
    }

    [Fact]
    public async Task StopClosesTheFormAndEndsTheRun()
    {
        var plugin = Plugin();
        // A one-second detail delay gives Stop time to close the form before the first ad is read.
        // The IsDisposed check after that delay then ends the run with no lead.
        plugin.FrmPlugin.Session.Cfg.IntervalDetailMin = 1;
        var run = plugin.FrmPlugin.Start();
        plugin.Stop();
        await run;
        Assert.True(plugin.FrmPlugin.IsDisposed);
        Assert.Empty(plugin.FrmPlugin.Session.Results);
    }

    [Fact]
    public async Task FiltersCountAdsAsIgnored()
    {
        var plugin = Plugin();
        var cfg = plugin.FrmPlugin.Session.Cfg;
        // Each filter drops one ad: "Audi-A4" through its link, initials 7 and 6 the number that
        // starts with 1, and IsSaveOnlyHasPhone the ad without a number. That leaves 1001 and 1005
        // and three ignored.
        cfg.FilterUrls = "nothing,\r\nAudi-A4";
        cfg.FilterPhoneInitial = "7,6";
        cfg.IsSaveOnlyHasPhone = true;
        await plugin.FrmPlugin.Start();
        Assert.Equal(new[] { "1001", "1005" }, plugin.FrmPlugin.Session.Results.Select(l => l.Id));
        Assert.Equal(3, plugin.FrmPlugin.Session.JmlIgnored);
    }

    [Fact]
    public async Task TargetLimitStopsTheRunAndKnownAdsAreUpdated()
    {
        // With a target of 2, the second insert ends the run before page 2 is read.
        var plugin = Plugin(2);
        var session = plugin.FrmPlugin.Session;
        await plugin.FrmPlugin.Start();
        Assert.Equal(2, session.Results.Count);
        Assert.DoesNotContain(session.Logs, l => l.Message == "Page 2");

        session.Cfg.PhoneFormat = "0";
        plugin.FrmPlugin.Target.Value = 10;
        // Counts are not reset and Page starts again at 1. The two known Ids become updates and
        // three new Ids are inserted, giving 5, 2 and 0. Each update replaces its lead, so the new
        // "0" format shows in the phone.
        await plugin.FrmPlugin.Start();
        Assert.Equal(new[] { 5, 2, 0 }, new[] { session.JmlInsert, session.JmlUpdate, session.JmlIgnored });
        Assert.Equal("06641234567", session.Results[0].Phone);
    }

    [Fact]
    public async Task AnUnreachableSiteEndsTheRunWithALoggedError()
    {
        var plugin = Plugin();
        var site = Environment.GetEnvironmentVariable("LOCANTO_URL");
        // Port 1 refuses the connection, and Start catches and logs the error. The address is
        // restored in finally because the fixture is shared by the other tests.
        Environment.SetEnvironmentVariable("LOCANTO_URL", "http://127.0.0.1:1");
        try { await plugin.FrmPlugin.Start(); }
        finally { Environment.SetEnvironmentVariable("LOCANTO_URL", site); }
        Assert.StartsWith("Error: ", plugin.FrmPlugin.Session.LastProcess);
        Assert.False(plugin.FrmPlugin.Session.IsProcessing);
    }

    [Fact]
    public void OptionsDialogShowsTheSessionsSettingsAndSavesChanges()
    {
        var rsa = new RSACryptoServiceProvider();
        // The dialog is expected to decrypt the stored password with this key, so it shows
        // "secret".
        Environment.SetEnvironmentVariable("LOCANTO_RSA_KEY", Convert.ToBase64String(rsa.ExportCspBlob(true)));
        var password = Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes("secret"), false));
        var session = new AppSession("test", "1", new AppSettings { Username = "anna", Password = password, PhoneFormat = "0", FilterPhoneInitial = "6", IsSaveOnlyHasPhone = true, IntervalDetailMax = 9 });
        using (var dialog = new FrmLocantoAtSetting(session))
        {
            dialog.Show();
            Assert.Equal("anna", Find<TextBox>(dialog, "Username").Text);
            Assert.Equal("secret", Find<TextBox>(dialog, "Password").Text);
            Assert.Equal("0", Find<ComboBox>(dialog, "PhoneFormat").Text);
            Assert.Equal("9", Find<TextBox>(dialog, "IntervalDetailMax").Text);
            Assert.True(Find<CheckBox>(dialog, "IsSaveOnlyHasPhone").Checked);

            // Edits are written to session.Cfg straight away, and the spaces are dropped from the
            // initials.
            Find<TextBox>(dialog, "FilterPhoneInitial").Text = "6, 1";
            Find<ComboBox>(dialog, "PhoneFormat").SelectedIndex = 0;
            Assert.Equal("6,1", session.Cfg.FilterPhoneInitial);
            Assert.Equal("+43", session.Cfg.PhoneFormat);

            // The reset clears the check box and puts the detail maximum back to 5.
            Find<Button>(dialog, "BtnReset").PerformClick();
            Assert.False(session.Cfg.IsSaveOnlyHasPhone);
            Assert.Equal("5", Find<TextBox>(dialog, "IntervalDetailMax").Text);
        }
    }
}

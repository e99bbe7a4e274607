/*
 * Checks Home's start-up: the clock fills in after its first tick, the boot overlay and start
 * sound appear and then clear when skip boot is off, and the update check shows its modal only for
 * a served version other than 1.0.0.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using Bunit;
using Microsoft.Maui.Storage;
using SeltaZo.Components.Pages;

namespace SeltaZo.Tests;

public class HomeStartTests : HomeTestBase
{
    [Fact]
    public void ClockShowsTheTimeAfterItsFirstTick()
    {
        var cut = Render<Home>();

        cut.WaitForAssertion(() => Assert.Matches(@"^\d\d:\d\d", cut.Find(".gv-clock").TextContent), TimeSpan.FromSeconds(3));
    }

    [Fact]
    public void WithoutSkipBootTheInitOverlayShowsAndGoesAway()
    {
        // Set before rendering, since skip boot is on by default.
        Preferences.Default.Set("gv_skipboot", false);

        var cut = Render<Home>();

        Assert.NotEmpty(cut.FindAll(".gv-init"));
        Assert.Contains(JSInterop.Invocations["gvPlay"], call => Equals(call.Arguments[0], "sfx-start"));
        cut.WaitForAssertion(() => Assert.Empty(cut.FindAll(".gv-init")), TimeSpan.FromSeconds(5));
    }

    [Theory]
    [InlineData("""{"version":"1.2.0","releaseNotes":"Faster start"}""", true)]
    [InlineData("""{"version":"1.0.0","releaseNotes":"Same"}""", false)]
    [InlineData("""{"releaseNotes":"No version"}""", false)]
    public async Task UpdateCheckShowsTheModalOnlyForAnotherVersion(string reply, bool modal)
    {
        // Port 0 lets the system choose a free port; the probe is stopped so HttpListener can take
        // that port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using var server = new HttpListener();
        server.Prefixes.Add($"http://127.0.0.1:{port}/");
        server.Start();
        // Replaces the closed port set by the base class, so Home's check reaches this server.
        Environment.SetEnvironmentVariable("SELTAZO_UPDATE_URL", $"http://127.0.0.1:{port}/version.json");

        var cut = Render<Home>();
        var request = await server.GetContextAsync().WaitAsync(TimeSpan.FromSeconds(5));
        await request.Response.OutputStream.WriteAsync(Encoding.UTF8.GetBytes(reply));
        request.Response.Close();

        if (modal)
        {
            cut.WaitForAssertion(() => Assert.Equal("1.2.0", cut.Find(".gv-latest-version").TextContent), TimeSpan.FromSeconds(5));
            Assert.Equal("Faster start", cut.Find(".gv-release-notes").TextContent);
        }
        else
        {
            // There is no element to wait for when no modal appears, so a fixed pause gives the
            // reply time to be handled.
            await Task.Delay(500);
            Assert.Empty(cut.FindAll(".gv-modal"));
        }
    }
}

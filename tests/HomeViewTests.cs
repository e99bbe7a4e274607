/*
 * Checks single features of Home, one render each: background picks with the 10 MB cap and a
 * cancel, copying, playing and clearing a video, the SVG banner, aura colour parsing, and dock
 * order, limits and ticker stored in Preferences. Each pick is answered by queuing a line on
 * standard input before the click.
 */
using Bunit;
using Microsoft.Maui.Storage;
using SeltaZo.Components.Pages;

namespace SeltaZo.Tests;

public class HomeViewTests : HomeTestBase
{
    [Fact]
    public async Task BackgroundPickTakesASmallImageRejectsALargeOneAndIgnoresACancel()
    {
        var cut = Render<Home>();

        // An empty line is a cancel to the console prompt, so status and background stay as they
        // were.
        Answer("");
        await Click(cut, ".gv-pick-bg");
        Assert.Equal("", cut.Find(".gv-bg-status").TextContent);
        Assert.Equal("gv-bg grad1", cut.Find(".gv-bg").ClassName);

        // 10,485,761 bytes is one more than 10 × 1,048,576, the smallest size over the cap;
        // rounded, it shows as 10.0 MB.
        Answer(WriteFile("huge.png", new byte[10_485_761]));
        await Click(cut, ".gv-pick-bg");
        // The decimal separator follows the current culture, hence [.,].
        Assert.Matches(@"^⚠ File too large \(10[.,]0 MB\)\. Maximum is 10 MB\.$", cut.Find(".gv-bg-status").TextContent);
        Assert.Equal("gv-bg grad1", cut.Find(".gv-bg").ClassName);

        Answer(WriteFile("small.png", [1, 2, 3]));
        await Click(cut, ".gv-pick-bg");
        Assert.Equal("Background selected. Click Save to apply.", cut.Find(".gv-bg-status").TextContent);
        // Bytes 1, 2, 3 encode to AQID in base64.
        Assert.Contains("url('data:image/png;base64,AQID')", cut.Find(".gv-bg").GetAttribute("style"));
    }

    [Fact]
    public async Task VideoPickCopiesTheFilePlaysItAndClearRemovesIt()
    {
        JSInterop.Setup<string>("gvSetVideoBg", _ => true).SetResult("blob:video");
        var cut = Render<Home>();
        Answer(WriteFile("small.png", [1, 2, 3]));
        await Click(cut, ".gv-pick-bg");

        byte[] video = [0, 0, 0, 24, 102, 116, 121, 112];
        Answer(WriteFile("clip.mp4", video));
        await Click(cut, ".gv-pick-video");

        // With no data folder chosen, the copy goes straight into FileSystem.AppDataDirectory.
        var copy = Path.Combine(FileSystem.AppDataDirectory, "custom_bg_video.mp4");
        Assert.Equal(video, File.ReadAllBytes(copy));
        var call = JSInterop.Invocations["gvSetVideoBg"].Single();
        Assert.Equal([Convert.ToBase64String(video), "video/mp4"], call.Arguments);
        Assert.Equal("✔ Video active.", cut.Find(".gv-video-status").TextContent);
        Assert.Equal("blob:video", cut.Find("video").GetAttribute("src"));
        Assert.Equal("gv-bg grad1", cut.Find(".gv-bg").ClassName);

        await Click(cut, ".gv-clear-video");
        Assert.False(File.Exists(copy));
        Assert.Equal("Video background cleared.", cut.Find(".gv-video-status").TextContent);
        Assert.Empty(cut.FindAll("video"));
    }

    [Fact]
    public async Task BannerShowsAPickedSvgAndClearGoesBackToText()
    {
        var cut = Render<Home>();

        Answer(WriteFile("logo.svg", "<svg/>"u8.ToArray()));
        await Click(cut, ".gv-pick-banner");
        Assert.StartsWith("data:image/svg+xml;base64,", cut.Find(".gv-banner img").GetAttribute("src"));

        await Click(cut, ".gv-clear-banner");
        Assert.Equal("Cleared.", cut.Find(".gv-banner-status").TextContent);
        Assert.Empty(cut.FindAll(".gv-banner img"));
    }

    [Fact]
    public async Task AuraColourFollowsTheHexAndTheOpacitySlider()
    {
        var cut = Render<Home>();
        string Colour() => cut.Find(".gv-aura").GetAttribute("style")!;

        // A hex without its hash is accepted: ff, 88, 00 give 255, 136, 0 at the default 0.7
        // opacity.
        await Change(cut, ".gv-aura-hex", "ff8800");
        Assert.Contains("rgba(255, 136, 0, 0.7)", Colour());

        // Text that is not hex falls back to the default colour 0, 112, 209.
        await Change(cut, ".gv-aura-hex", "zzzzzz");
        Assert.Contains("rgba(0, 112, 209, 0.7)", Colour());

        await Change(cut, ".gv-aura-opacity", "5");
        // A slider value of 5 comes out as 0.1, not 0.05.
        Assert.Contains("rgba(0, 112, 209, 0.1)", Colour());
    }

    [Fact]
    public async Task DockOrderDockLimitsAndTickerAreShownAndStored()
    {
        var cut = Render<Home>();

        await Click(cut, ".gv-toggle-dock");
        Assert.Contains("active", cut.Find(".gv-tab-apps").ClassName);
        // The toggle is written to Preferences at once, without a save click.
        Assert.True(Preferences.Default.Get("gv_dock_apps_first", false));

        await Change(cut, ".gv-fav-limit", "3");
        await Change(cut, ".gv-app-limit", "5");
        await Click(cut, ".gv-save-dock");
        // The default argument 0 would come back if the dock save had not stored the key.
        Assert.Equal(3, Preferences.Default.Get("gv_dock_fav_limit", 0));
        Assert.Equal(5, Preferences.Default.Get("gv_dock_app_limit", 0));

        await Click(cut, ".gv-toggle-ticker");
        Assert.NotEmpty(cut.FindAll(".gv-ticker"));
        Assert.True(Preferences.Default.Get("gv_show_ticker", false));
    }
}

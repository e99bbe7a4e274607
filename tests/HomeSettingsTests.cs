/*
 * Checks that settings outlive the render that saved them: one test changes every picker, toggle
 * and field, saves, and reads each value back from a second Home; another checks that a video
 * picked after choosing a data folder is copied under that folder.
 */
using Bunit;
using SeltaZo.Components.Pages;

namespace SeltaZo.Tests;

public class HomeSettingsTests : HomeTestBase
{
    private static readonly byte[] Video = [0, 0, 0, 24, 102, 116, 121, 112];

    [Fact]
    public async Task SavedSettingsAreReadBackByTheNextRenderAndMissingOnesKeepTheirDefaults()
    {
        // The stubbed script call returns a blob address, so the video element has a src to check
        // after the second render.
        JSInterop.Setup<string>("gvSetVideoBg", _ => true).SetResult("blob:video");
        var cut = Render<Home>();
        // Defaults before anything is saved: class grad1 on the background, aura 0, 112, 209 at
        // 0.7, and skip boot on.
        Assert.Equal("gv-bg grad1", cut.Find(".gv-bg").ClassName);
        Assert.Contains("rgba(0, 112, 209, 0.7)", cut.Find(".gv-aura").GetAttribute("style"));
        Assert.Equal("Skip boot: On", cut.Find(".gv-toggle-skipboot").TextContent);

        Answer(WriteFile("clip.mp4", Video));
        await Click(cut, ".gv-pick-video");
        Answer(WriteFile("small.png", [1, 2, 3]));
        await Click(cut, ".gv-pick-bg");
        Answer(WriteFile("logo.svg", "<svg/>"u8.ToArray()));
        await Click(cut, ".gv-pick-banner");
        foreach (var toggle in new[] { ".gv-video-launchpad", ".gv-toggle-banner", ".gv-toggle-sounds", ".gv-toggle-skipboot", ".gv-toggle-dock", ".gv-toggle-ticker" })
            await Click(cut, toggle);
        await Change(cut, ".gv-fav-limit", "3");
        await Click(cut, ".gv-save-dock");
        await Change(cut, ".gv-aura-hex", "#ff8800");
        await Change(cut, ".gv-aura-opacity", "40");
        await Change(cut, ".gv-hover-brighten", "20");
        await Click(cut, ".gv-save");

        // The second Home has only the stored settings to go on, so each assertion below proves a
        // value was persisted.
        var again = Render<Home>();

        Assert.Contains("url('data:image/png;base64,AQID')", again.Find(".gv-bg").GetAttribute("style"));
        // The video is restored after the render completes, so the test waits for its src instead
        // of reading it at once.
        again.WaitForAssertion(() => Assert.Equal("blob:video", again.Find("video").GetAttribute("src")), TimeSpan.FromSeconds(5));
        // Last is needed because the first Home's pick also called gvSetVideoBg; this later call
        // shows the saved file was reloaded and sent again.
        Assert.Equal(Convert.ToBase64String(Video), JSInterop.Invocations["gvSetVideoBg"].Last().Arguments[0]);
        Assert.Equal("Video on launchpad: On", again.Find(".gv-video-launchpad").TextContent);
        Assert.Equal("Banner: Off", again.Find(".gv-toggle-banner").TextContent);
        Assert.Equal("Sounds: Off", again.Find(".gv-toggle-sounds").TextContent);
        Assert.Equal("Skip boot: Off", again.Find(".gv-toggle-skipboot").TextContent);
        // Hex ff8800 gives 255, 136, 0; opacity 40 becomes 0.4 and hover-brighten 20 becomes 1.2.
        Assert.Contains("rgba(255, 136, 0, 0.4); --gv-hover: 1.2", again.Find(".gv-aura").GetAttribute("style"));
        Assert.Contains("active", again.Find(".gv-tab-apps").ClassName);
        Assert.Equal("3", again.Find(".gv-fav-limit").GetAttribute("value"));
        Assert.NotEmpty(again.FindAll(".gv-ticker"));
        // The banner was toggled off before saving, so it is switched back on to reach the
        // restored SVG.
        await Click(again, ".gv-toggle-banner");
        Assert.StartsWith("data:image/svg+xml;base64,", again.Find(".gv-banner img").GetAttribute("src"));
    }

    [Fact]
    public async Task AVideoPickedAfterAFolderIsChosenLandsInThatFoldersDataFolder()
    {
        var folder = Directory.CreateDirectory(Path.Combine(Dir, "chosen")).FullName;
        var cut = Render<Home>();

        Answer(folder);
        await Click(cut, ".gv-pick-appdata");
        Answer(WriteFile("clip.mp4", Video));
        await Click(cut, ".gv-pick-video");

        Assert.Equal(folder, cut.Find(".gv-appdata-path").TextContent);
        // With a folder chosen, the copy goes to its Data subfolder instead of the default
        // app-data folder.
        Assert.Equal(Video, File.ReadAllBytes(Path.Combine(folder, "Data", "custom_bg_video.mp4")));
    }
}

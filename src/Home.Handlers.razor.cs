/*
 * Holds the state and event handlers behind the Home page: settings fields, pickers for the
 * background image, background video and banner, an update check, the boot overlay and a clock.
 * Picked images become base64 data URLs, and a picked video is copied to disk and then turned into
 * a JS blob URL. These values stay in fields until SaveSettings writes them to SecureStorage and
 * Preferences, and OnInitializedAsync reads them back on start. OnInitializedAsync has to finish
 * first, because OnAfterRenderAsync relies on the restored video path and SkipBootEnabled. A
 * one-second timer refreshes the clock, and Dispose stops it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.InteropServices.Marshalling;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using SeltaZo.Models;
using SeltaZo.Services;
using SeltaZo.Data;

namespace SeltaZo.Components.Pages;

public partial class Home
{
    /// <summary>
    /// Injected by the Blazor container; the null! initializer only silences nullability warnings
    /// until injection fills these properties.
    /// </summary>
    [Inject] private IJSRuntime JS { get; set; } = null!;
    [Inject] private SteamGridDbClient SteamGrid { get; set; } = null!;
    [Inject] private AppDb Db { get; set; } = null!;

    // ---------- Auto-update check ----------
    private string latestVersion = "";
    /// <summary>
    /// Set only by CheckForUpdateAsync when the remote version differs; OpenUpdateDownload opens
    /// updateDownloadUrl only if it is not blank.
    /// </summary>
    private string updateDownloadUrl = "";
    private string updateReleaseNotes = "";

    // ---------- Host theme ----------
    private string BannerTextColor = "#ffffff";

    // ---------- Launchpad grid ----------
    private int launchpadCols = 5;
    private int launchpadRows = 7;
    private int LaunchpadGapPx = 45;
    private int LaunchpadPadXPx = 50;
    private int LaunchpadPadYPx = 40;
    private HashSet<int> dockedAppIds = new();
    private string BannerGradientFrom = "#00e0ff";
    private string BannerGradientTo   = "#7cff00";
    private int    BannerGradientAngle = 90;

    // ---------- Background preview ----------
    private string _lastBgUrl = "";
    private string _fallbackBgUrl = "";

    // ---------- Custom video background ----------
    private bool CustomVideoBgMuted = true;

    // ---------- Game launch status ----------
    private string launchingText = "";

    // ---------- Navigation ----------
    private string activeView = "games";
    private string dockTab = "favorites";
    private string searchText = "";

    // ---------- Recent Searches ----------
    private List<string> recentSearches = new();

    // ---------- Theme (Aura) ----------
    private string auraHex = "#0070d1";
    private double AuraOpacity = 0.7;
    private double HoverBrightenStrength = 0.45;

    /// <summary>
    /// Channels of auraHex, each 0–255, which ApplyAuraHex keeps in step with it; these defaults
    /// equal #0070d1 (0x00 = 0, 0x70 = 112, 0xd1 = 209).
    /// </summary>
    private int auraG = 112;
    private int auraB = 209;

    // ---------- Clock ----------
    private string currentTime = "";

    // ---------- Data ----------
    private List<GameEntry> games = new();
    private HashSet<int> favoriteIds = new();
    private List<string> Categories = new();
    /// <summary>
    /// Choices for a game's category; "Other" is also the starting value of addCategory and
    /// editCategory.
    /// </summary>
    private List<string> CategoryOptions = new() 
    { "Action", "Adventure", "RPG", "Shooter", "Racing", "Sports", "Horror", "Indie", "Strategy", "Simulation", "Fighting", "Puzzle", "Platformer", "MMO", "Other" };

    // ---------- Categories Filters ----------
    private string featuredCategory = "All";
    private string allGamesCategory = "All";
    private string settingsTab = "add";

    // ---------- Lock (optional) ----------
    private string lockPassword = "";
    private string lockError = "";

    // ---------- Login state ----------

    private string loginMode = "login";
    private string loginUsername = "";
    private string loginPassword = "";
    private string loginConfirmPassword = "";
    private string loginError = "";

    private List<UserEntry> userList = new();
    private string newUserName = "";
    private string newUserPassword = "";
    private string userMgmtStatus = "";
    private string resetPwUsername = "";
    private string resetPwValue = "";

    // ---------- Cafe Data Path ----------
    private string icafeDataPath = "";
    private string icafeStatus = "";

    // ---------- Session tracking ----------
    private List<int> sessionLastPlayed = new();

    // ---------- App Data Path ----------
    private string appDataMovePath = "";
    private string appDataMoveStatus = "";

    // ---------- Edit tab ----------
    private string editSavePath = "";

    // ---------- Add / Edit form ----------
    private string addTitle = "";
    private string addSteamAppId = "";
    private string addCategory = "Other";
    private string addExePath = "";
    private string addImageUrl = "";
    private string addBackgroundUrl = "";
    private string addDetectStatus = "";
    private string addArtworkStatus = "";

    private string editTypeFilter = "all";
    private string editSearch = "";
    private string editTitle = "";
    private string editSteamAppId = "";
    private string editCategory = "Other";
    private string editExePath = "";
    private string editImageUrl = "";
    private string editBackgroundUrl = "";
    private string editDetectStatus = "";
    private string editArtworkStatus = "";

    // ---------- SteamGridDB ----------
    private string sgApiKey = "";
    private string sgStatus = "";

    // ---------- Database Path ----------
    private string CurrentDatabasePath = "";
    private string CustomDatabasePath = "";

    // ---------- Host Custom Theme (RGB) ----------
    private string themeHex = "#1e40af";
    /// <summary>
    /// Channels of themeHex: 0x1e = 30, 0x40 = 64, 0xaf = 175.
    /// </summary>
    private int themeR = 30, themeG = 64, themeB = 175;

    // ---------- Account / Security ----------
    private string pwCurrent = "";
    private string pwNew = "";
    private string pwConfirm = "";
    private string pwStatus = "";
    private string addDuplicateError = "";

    // ---------- Sounds / Ticker / Home layout ----------
    private bool SoundsEnabled = true;
    private string TickerText = "Welcome to JC Tech Game Vault! Enjoy your games!";
    private string TickerTextColor = "#ffffff";
    private string TickerBgColor = "#000000";
    private int TickerSpeed = 20;
    private string personalStatus = "";
    private string homeTab = "featured";
    private string homeDefaultTab = "featured";
    private bool ShowBanner = true;
    private bool ShowBannerLines = true;
    private bool ShowEdgeFades = true;

    /// <summary>
    /// Lets the user pick an image, reads all of it into memory and stores it as a base64 data URL
    /// in CustomBackground. Nothing is persisted here; SaveSettings writes the value to
    /// SecureStorage. A cancelled pick returns without changing the status.
    /// </summary>
    private async Task PickCustomBackground()
    {
        try
        {
            var result = await Microsoft.Maui.Storage.FilePicker.PickAsync(new Microsoft.Maui.Storage.PickOptions
            {
                PickerTitle = "Select Background Image",
                FileTypes = Microsoft.Maui.Storage.FilePickerFileType.Images
            });

            if (result == null) return;

            using var stream = await result.OpenReadAsync();
            using var ms = new System.IO.MemoryStream();
            await stream.CopyToAsync(ms);
            var bytes = ms.ToArray();

            // 10_485_760 bytes is 10 × 1024 × 1024, so a 12,582,912-byte file is rejected as "12.0
            // MB". The check runs only after the whole file has been read.
            if (bytes.Length > 10_485_760)
            {
                CustomBgStatus = $"⚠ File too large ({bytes.Length / 1024.0 / 1024.0:F1} MB). Maximum is 10 MB.";
                StateHasChanged();
                return;
            }

            // The MIME type comes from the extension alone; any other extension, including .jpg or
            // none, is labelled image/jpeg.
            var ext = System.IO.Path.GetExtension(result.FileName)?.ToLowerInvariant();
            var mime = ext switch
            {
                ".png"  => "image/png",
                ".webp" => "image/webp",
                ".gif"  => "image/gif",
                _       => "image/jpeg"
            };

            CustomBackground = $"data:{mime};base64,{Convert.ToBase64String(bytes)}";
            CustomBgStatus   = "Background selected. Click Save to apply.";
            StateHasChanged();
        }
        catch (Exception ex)
        {
            CustomBgStatus = "Pick failed: " + ex.Message;
        }
    }

    /// <summary>
    /// Turns the file at CustomVideoBackground into a blob URL. The whole file is read and
    /// base64-encoded, which makes it about 4/3 its size, so 50 MB becomes roughly 67 MB of text.
    /// That text goes to the JS function gvSetVideoBg, which returns the URL. A missing file or any
    /// error leaves CustomVideoBlobUrl null.
    /// </summary>
    private async Task LoadVideoBlobAsync()
    {
        try
        {
            // A blank or vanished path clears the blob URL but leaves CustomVideoBgStatus as it
            // was.
            if (string.IsNullOrWhiteSpace(CustomVideoBackground) || !System.IO.File.Exists(CustomVideoBackground))
            {
                CustomVideoBlobUrl = null;
                return;
            }
            var bytes = await System.IO.File.ReadAllBytesAsync(CustomVideoBackground);
            var ext   = System.IO.Path.GetExtension(CustomVideoBackground).ToLowerInvariant();
            // Unknown extensions fall back to video/mp4.
            var mime  = ext switch
            {
                ".webm" => "video/webm",
                ".mov"  => "video/quicktime",
                ".mkv"  => "video/x-matroska",
                _       => "video/mp4"
            };
            var b64     = Convert.ToBase64String(bytes);
            var blobUrl = await JS.InvokeAsync<string>("gvSetVideoBg", b64, mime);
            CustomVideoBlobUrl   = blobUrl;
            // A blank URL from JS counts as a failure, though it is still stored as returned.
            CustomVideoBgStatus  = string.IsNullOrWhiteSpace(blobUrl) ? "⚠ Video load failed." : "✔ Video active.";
        }
        catch (Exception ex)
        {
            CustomVideoBlobUrl  = null;
            CustomVideoBgStatus = "Error: " + ex.Message;
        }
    }

    /// <summary>
    /// Flips the flag only; SaveSettings persists it.
    /// </summary>
    private void ToggleVideoOnLaunchpad()
    {
        UseVideoOnLaunchpad = !UseVideoOnLaunchpad;
        PlayClickSound();
        StateHasChanged();
    }

    /// <summary>
    /// Copies a picked video into the app-data folder and activates it. The order matters: size
    /// check, copy, set CustomVideoBackground, then LoadVideoBlobAsync, which reads that field. The
    /// new path is not persisted here; SaveSettings stores it.
    /// </summary>
    private async Task PickCustomVideoBackground()
    {
        try
        {
            CustomVideoBgStatus = "Selecting video...";
            StateHasChanged();

            // Each platform's picker takes its own filter form: extensions with a dot on Windows,
            // without a dot on macOS, a type identifier on iOS and a MIME pattern on Android.
            var videoTypes = new Microsoft.Maui.Storage.FilePickerFileType(
                new Dictionary<Microsoft.Maui.Devices.DevicePlatform, IEnumerable<string>>
                {
                    { Microsoft.Maui.Devices.DevicePlatform.WinUI,  new[] { ".mp4", ".webm", ".mov", ".mkv" } },
                    { Microsoft.Maui.Devices.DevicePlatform.macOS,  new[] { "mp4", "webm", "mov" } },
                    { Microsoft.Maui.Devices.DevicePlatform.iOS,    new[] { "public.movie" } },
                    { Microsoft.Maui.Devices.DevicePlatform.Android,new[] { "video/*" } }
                });

            var result = await Microsoft.Maui.Storage.FilePicker.PickAsync(new Microsoft.Maui.Storage.PickOptions
            {
                PickerTitle = "Select Video Background",
                FileTypes   = videoTypes
            });

            if (result == null) { CustomVideoBgStatus = "Cancelled."; return; }

            // Enforce 50 MB limit using fast file info (no byte loading)
            try
            {
                // 52_428_800 bytes is 50 × 1024 × 1024. If the file info cannot be read, the empty
                // catch skips the check and the copy goes ahead.
                var fi = new System.IO.FileInfo(result.FullPath);
                if (fi.Exists && fi.Length > 52_428_800)
                {
                    CustomVideoBgStatus = $"⚠ Video too large ({fi.Length / 1024.0 / 1024.0:F1} MB). Maximum is 50 MB.";
                    StateHasChanged();
                    return;
                }
            }
            catch { }

            CustomVideoBgStatus = "Copying video...";
            StateHasChanged();

            // Copy to a permanent location so it survives between sessions
            var dbPath  = ReadConfigTarget();
            // ReadConfigTarget returns "" when no folder was chosen, and then the default app-data
            // directory is used. Otherwise the video lands in a Data subfolder of the chosen
            // folder, so folder F gives F/Data.
            var appData = !string.IsNullOrWhiteSpace(dbPath)
                ? Path.Combine(dbPath, "Data")
                : Microsoft.Maui.Storage.FileSystem.AppDataDirectory;
            Directory.CreateDirectory(appData);

            // Because the base name is fixed, a new pick with the same extension replaces the
            // previous copy; File.Create truncates an existing file.
            var destPath = Path.Combine(appData, "custom_bg_video" + System.IO.Path.GetExtension(result.FileName));
            using (var src  = await result.OpenReadAsync())
            using (var dest = System.IO.File.Create(destPath))
            {
                await src.CopyToAsync(dest);
            }

            CustomVideoBackground = destPath;
            await LoadVideoBlobAsync();

            // Video takes priority over image — clear image if one was set
            if (!string.IsNullOrWhiteSpace(CustomBackground))
            {
                // Setting null here means a later SaveSettings stores "" for the image in
                // SecureStorage.
                CustomBackground = null;
                CustomBgStatus   = "Cleared (video is active).";
            }

            StateHasChanged();
        }
        catch (Exception ex)
        {
            CustomVideoBgStatus = "Failed: " + ex.Message;
        }
    }

    /// <summary>
    /// Tells JS to drop the video, deletes the copied file and forgets the path. Unlike picking,
    /// this removes the stored preference at once instead of waiting for SaveSettings.
    /// </summary>
    private async Task ClearCustomVideoBackground()
    {
        // A JS failure is ignored, so the file and fields are still cleared.
        try { await JS.InvokeVoidAsync("gvClearVideoBg"); } catch { }

        if (!string.IsNullOrWhiteSpace(CustomVideoBackground))
        {
            try { if (System.IO.File.Exists(CustomVideoBackground)) System.IO.File.Delete(CustomVideoBackground); } catch { }
        }

        CustomVideoBackground = null;
        CustomVideoBlobUrl    = null;
        CustomVideoBgStatus   = "Video background cleared.";
        Microsoft.Maui.Storage.Preferences.Default.Remove(PrefKeyCustomVideoBg);
        StateHasChanged();
    }

    /// <summary>
    /// Follows the same pattern as PickCustomBackground, but for the banner: the image becomes a
    /// data URL in BannerImage and BannerMode switches to "image". SVG is accepted and labelled
    /// image/svg+xml, and an unknown extension is labelled image/png. SaveSettings persists both
    /// values.
    /// </summary>
    private async Task PickBannerPng()
    {
        try
        {
            BannerPickStatus = "Picking...";
            StateHasChanged();

            var bannerFileTypes = new Microsoft.Maui.Storage.FilePickerFileType(
                new Dictionary<Microsoft.Maui.Devices.DevicePlatform, IEnumerable<string>>
                {
                    { Microsoft.Maui.Devices.DevicePlatform.WinUI,   new[] { ".png", ".jpg", ".jpeg", ".gif", ".webp", ".svg" } },
                    { Microsoft.Maui.Devices.DevicePlatform.macOS,   new[] { "png", "jpg", "jpeg", "gif", "webp", "svg" } },
                    { Microsoft.Maui.Devices.DevicePlatform.Android, new[] { "image/*" } },
                    { Microsoft.Maui.Devices.DevicePlatform.iOS,     new[] { "public.image" } }
                });

            var result = await Microsoft.Maui.Storage.FilePicker.Default.PickAsync(
                new Microsoft.Maui.Storage.PickOptions
                {
                    PickerTitle = "Select banner image (PNG / SVG)",
                    FileTypes   = bannerFileTypes
                });

            if (result == null) { BannerPickStatus = "Cancelled."; return; }

            using var stream = await result.OpenReadAsync();
            using var ms = new MemoryStream();
            await stream.CopyToAsync(ms);
            var bytes = ms.ToArray();
            if (bytes.Length > 10_485_760)
            {
                BannerPickStatus = $"⚠ File too large ({bytes.Length / 1024.0 / 1024.0:F1} MB). Maximum is 10 MB.";
                StateHasChanged();
                return;
            }
            var ext = Path.GetExtension(result.FileName).ToLowerInvariant();
            var mime = ext switch
            {
                ".svg"             => "image/svg+xml",
                ".jpg" or ".jpeg"  => "image/jpeg",
                ".gif"             => "image/gif",
                ".webp"            => "image/webp",
                _                  => "image/png"
            };
            BannerImage = $"data:{mime};base64,{Convert.ToBase64String(bytes)}";
            BannerPickStatus = "Loaded: " + result.FileName;
            BannerMode = "image";
        }
        catch (Exception ex)
        {
            BannerPickStatus = "Failed to load image: " + ex.Message;
        }
    }

    /// <summary>
    /// Empties the image but leaves BannerMode as it is.
    /// </summary>
    private void ClearBannerImage()
    {
        BannerImage = "";
        BannerPickStatus = "Cleared.";
    }

    /// <summary>
    /// Fetches JSON from VersionCheckUrl and shows the update modal when its "version" differs from
    /// CurrentVersion. The comparison is plain string inequality, so any different string triggers
    /// the modal, not only a higher one. A missing "version" property throws and lands in the
    /// silent catch. The downloadUrl and releaseNotes properties are optional and default to "".
    /// </summary>
    private async Task CheckForUpdateAsync()
    {
        try
        {
            // The flag is set before the request, so a failed or slow check is never retried by
            // this component instance.
            if (updateChecked) return;
            updateChecked = true;
            using var http = new HttpClient();
            // After 8 seconds the request is cancelled, and the resulting exception is swallowed
            // below.
            http.Timeout = TimeSpan.FromSeconds(8);
            var json = await http.GetStringAsync(VersionCheckUrl);
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            var remoteVersion = root.GetProperty("version").GetString() ?? "";
            var downloadUrl = root.TryGetProperty("downloadUrl", out var dlEl) ? (dlEl.GetString() ?? "") : "";
            var notes = root.TryGetProperty("releaseNotes", out var notesEl) ? (notesEl.GetString() ?? "") : "";

            if (!string.IsNullOrWhiteSpace(remoteVersion) && remoteVersion != CurrentVersion)
            {
                latestVersion = remoteVersion;
                updateDownloadUrl = downloadUrl;
                updateReleaseNotes = notes;
                // This method runs fire-and-forget from OnAfterRenderAsync, so the state change
                // goes through the component's dispatcher.
                await InvokeAsync(() => {
                    showUpdateModal = true;
                    StateHasChanged();
                });
            }
        }
        catch
        {
            // Silently ignore — no internet or endpoint unreachable
        }
    }

    /// <summary>
    /// Restores saved settings before the first render. Each Get passes the current field value as
    /// its default, so a missing key keeps the initializer's value. The custom background is read
    /// from SecureStorage, and any failure there keeps the existing value.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        var prefs = Microsoft.Maui.Storage.Preferences.Default;
        try { CustomBackground = await Microsoft.Maui.Storage.SecureStorage.Default.GetAsync(PrefKeyCustomBg) ?? CustomBackground; } catch { }
        CustomVideoBackground = prefs.Get(PrefKeyCustomVideoBg, CustomVideoBackground);
        UseVideoOnLaunchpad   = prefs.Get(PrefKeyVideoOnLaunchpad, UseVideoOnLaunchpad);
        ShowBanner            = prefs.Get(PrefKeyBannerShow, ShowBanner);
        BannerMode            = prefs.Get(PrefKeyBannerMode, BannerMode);
        BannerImage           = prefs.Get(PrefKeyBannerImage, BannerImage);
        SoundsEnabled         = prefs.Get(PrefKeySounds, SoundsEnabled);
        SkipBootEnabled       = prefs.Get(PrefKeySkipBoot, SkipBootEnabled);
        auraHex               = prefs.Get(PrefKeyAuraHex, auraHex);
        // Must follow the hex read so that auraR, auraG and auraB match the restored colour.
        ApplyAuraHex(auraHex);
        AuraOpacity           = prefs.Get(PrefKeyAuraOpacity, AuraOpacity);
        HoverBrightenStrength = prefs.Get(PrefKeyHoverBright, HoverBrightenStrength);
        DockAppsFirst         = prefs.Get(PrefKeyDockOrder, DockAppsFirst);
        // Chooses the starting dock tab from the restored order: apps-first opens "apps",
        // otherwise "favorites".
        SetDockTab(DockAppsFirst ? "apps" : "favorites");
        DockFavLimit          = prefs.Get(PrefKeyDockFavLimit, DockFavLimit);
        DockAppLimit          = prefs.Get(PrefKeyDockAppLimit, DockAppLimit);
        ShowTicker            = prefs.Get(PrefKeyShowTicker, ShowTicker);
        // Shows the current custom folder, or "" for the default location.
        appDataMovePath       = ReadConfigTarget();

        // Elapsed fires on a thread-pool thread, so the tick and re-render go through InvokeAsync.
        // currentTime stays "" until the first tick, about one second in.
        clockTimer = new System.Timers.Timer(1000);
        clockTimer.Elapsed += (_, _) => InvokeAsync(() => { TickClock(); StateHasChanged(); });
        clockTimer.Start();
    }

    /// <summary>
    /// Does its work only after the first render. It starts the update check without awaiting it,
    /// rebuilds the video blob URL from the restored path, then shows the boot overlay unless
    /// skipped. The overlay is visible for 2000 ms and then fades for 600 ms, about 2.6 s in all.
    /// </summary>
    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
        if (!firstRender) return;
        _ = CheckForUpdateAsync();
        if (!string.IsNullOrWhiteSpace(CustomVideoBackground))
        {
            await LoadVideoBlobAsync();
            StateHasChanged();
        }

        // bootHandled keeps the overlay from running twice in this instance.
        if (bootHandled) return;
        bootHandled = true;
        if (SkipBootEnabled) return;
        showInitOverlay = true;
        PlayStartSound();
        StateHasChanged();
        await Task.Delay(2000);
        initFadeOut = true;
        StateHasChanged();
        // The fade takes as long as the overlay's CSS transition.
        await Task.Delay(600);
        showInitOverlay = false;
        StateHasChanged();
    }

    private void CloseUpdateModal()
    {
        showUpdateModal = false;
        StateHasChanged();
    }

    private async Task OpenUpdateDownload()
    {
        showUpdateModal = false;
        // A blank URL only closes the modal.
        if (!string.IsNullOrWhiteSpace(updateDownloadUrl))
            await JS.InvokeVoidAsync("open", updateDownloadUrl, "_blank");
        StateHasChanged();
    }

    /// <summary>
    /// Flips banner visibility without a sound or a save; SaveSettings persists it.
    /// </summary>
    private void ToggleBanner()     => ShowBanner     = !ShowBanner;
    /// <summary>
    /// The click plays after the flip, so it is heard only when sounds are being switched on.
    /// </summary>
    private void ToggleSounds()     { SoundsEnabled   = !SoundsEnabled; PlayClickSound(); }
    private void ToggleSkipBoot()   { SkipBootEnabled = !SkipBootEnabled; PlayClickSound(); }
    /// <summary>
    /// Unlike most toggles, this one saves at once and moves the dock to the tab that now comes
    /// first.
    /// </summary>
    private void ToggleDockOrder()  { DockAppsFirst = !DockAppsFirst; Microsoft.Maui.Storage.Preferences.Default.Set(PrefKeyDockOrder, DockAppsFirst); if (DockAppsFirst) SetDockTab("apps"); else SetDockTab("favorites"); StateHasChanged(); }
    /// <summary>
    /// Writes both limits as they stand; no range check happens here.
    /// </summary>
    private void SaveDockLimits() { Microsoft.Maui.Storage.Preferences.Default.Set(PrefKeyDockFavLimit, DockFavLimit); Microsoft.Maui.Storage.Preferences.Default.Set(PrefKeyDockAppLimit, DockAppLimit); StateHasChanged(); }
    private void ToggleTicker()     { ShowTicker = !ShowTicker; Microsoft.Maui.Storage.Preferences.Default.Set(PrefKeyShowTicker, ShowTicker); StateHasChanged(); }
    private void SetDockTab(string tab) => dockTab = tab;

    private void MinimizeApp()
    {
        PlayClickSound();
        TryMinimizeCurrentWindow();
    }

    /// <summary>
    /// Minimizes the process's main window through ShowWindow; any error is ignored.
    /// </summary>
    private static void TryMinimizeCurrentWindow()
    {
        try { ShowWindow(Process.GetCurrentProcess().MainWindowHandle, SW_MINIMIZE); } catch { }
    }

    private int GridCardSizePx  = 130;
    private int FeatCardSizePx  = 160;
    private int FeatTitleSizePct = 100;
    private string FeaturedCardEffect = "rise";
    private double CardOutlineSize    = 2;
    private double CardOutlineOpacity = 0.35;
    private string BannerMode = "text";
    private string BannerText = "JC TECH GAME VAULT";
    private string  BannerImage = "";
    private string  BannerPickStatus = "";
    /// <summary>
    /// The slider gives a percentage, so 70 becomes 0.7, while 5 becomes 0.05 and is clamped up to
    /// 0.10. Input that cannot be parsed leaves the value unchanged.
    /// </summary>
    private void OnAuraOpacityChanged(ChangeEventArgs e)
    {
        if (double.TryParse(e.Value?.ToString(), out var n))
            AuraOpacity = Math.Clamp(n / 100.0, 0.10, 1.0);
    }

    /// <summary>
    /// Uses the same percentage mapping, clamped to 0.0–1.0, so 150 gives 1.0.
    /// </summary>
    private void OnHoverBrightenChanged(ChangeEventArgs e)
    {
        if (double.TryParse(e.Value?.ToString(), out var n))
            HoverBrightenStrength = Math.Clamp(n / 100.0, 0.0, 1.0);
    }

    /// <summary>
    /// Parses "#RRGGBB" into auraR, auraG and auraB, adding a missing #, so "0070d1" gives 0, 112,
    /// 209. Any other length after that, such as "#fff", leaves the channels as they were. Invalid
    /// hex digits throw and reset all three to 0, 112, 209, even if an earlier channel had already
    /// been parsed.
    /// </summary>
    private void ApplyAuraHex(string hex)
    {
        hex = (hex ?? "").Trim();
        if (!hex.StartsWith("#")) hex = "#" + hex;
        try
        {
            if (hex.Length == 7)
            {
                auraR = Convert.ToInt32(hex.Substring(1, 2), 16);
                auraG = Convert.ToInt32(hex.Substring(3, 2), 16);
                auraB = Convert.ToInt32(hex.Substring(5, 2), 16);
            }
        }
        catch
        {
            auraR = 0; auraG = 112; auraB = 209;
        }
    }
    /// <summary>
    /// Writes the settings fields to storage: the custom background data URL to SecureStorage and
    /// the rest to Preferences. Null background and video values are stored as "". A SecureStorage
    /// failure is ignored, and the Preferences writes still run. Dock order, dock limits and ticker
    /// visibility are not written here, because their own handlers save them.
    /// </summary>
    private async Task SaveSettings()
    {
        var prefs = Microsoft.Maui.Storage.Preferences.Default;
        try { await Microsoft.Maui.Storage.SecureStorage.Default.SetAsync(PrefKeyCustomBg, CustomBackground ?? ""); } catch { }
        prefs.Set(PrefKeyCustomVideoBg, CustomVideoBackground ?? "");
        prefs.Set(PrefKeyVideoOnLaunchpad, UseVideoOnLaunchpad);
        prefs.Set(PrefKeyBannerShow, ShowBanner);
        prefs.Set(PrefKeyBannerMode, BannerMode);
        prefs.Set(PrefKeyBannerImage, BannerImage);
        prefs.Set(PrefKeySounds, SoundsEnabled);
        prefs.Set(PrefKeySkipBoot, SkipBootEnabled);
        prefs.Set(PrefKeyAuraHex, auraHex);
        prefs.Set(PrefKeyAuraOpacity, AuraOpacity);
        prefs.Set(PrefKeyHoverBright, HoverBrightenStrength);
        PlayClickSound();
    }

    /// <summary>
    /// Removes the stored background at once, not on the next SaveSettings.
    /// </summary>
    private void ClearCustomBackground()
    {
        CustomBackground = null;
        CustomBgStatus   = "Custom background cleared.";
        try { Microsoft.Maui.Storage.SecureStorage.Default.Remove(PrefKeyCustomBg); } catch { }
    }
    /// <summary>
    /// Being async void, each sound call is fire-and-forget. Nothing plays when SoundsEnabled is
    /// false, and JS errors are swallowed.
    /// </summary>
    private async void PlayClickSound() { if (!SoundsEnabled) return; try { await JS.InvokeVoidAsync("gvPlay", "sfx-click"); } catch { } }
    private async void PlayHoverSound() { if (!SoundsEnabled) return; try { await JS.InvokeVoidAsync("gvPlay", "sfx-hover"); } catch { } }

    private async void PlayStartSound() { if (!SoundsEnabled) return; try { await JS.InvokeVoidAsync("gvPlay", "sfx-start"); } catch { } }

    /// <summary>
    /// Uses a 12-hour format, so 14:05 shows as "02:05 PM", with the AM/PM text following the
    /// current culture.
    /// </summary>
    private void TickClock() => currentTime = DateTime.Now.ToString("hh:mm tt");

    /// <summary>
    /// Stops and disposes the timers so their callbacks stop calling into this component; the null
    /// checks allow disposal before they exist.
    /// </summary>
    public void Dispose()
    {
        clockTimer?.Stop();
        clockTimer?.Dispose();
        _inertiaTimer?.Stop();
        _inertiaTimer?.Dispose();
        _dotRef?.Dispose();
    }

    /// <summary>
    /// The custom app-data folder, or "" when none is set and the default location applies.
    /// </summary>
    private static string ReadConfigTarget() => Microsoft.Maui.Storage.Preferences.Default.Get(PrefKeyAppDataPath, "");

    /// <summary>
    /// Shows a Windows folder picker and returns the chosen path, or null on cancel or any error.
    /// In a desktop app the WinRT picker must be tied to the main window handle through
    /// InitializeWithWindow. It also needs at least one file-type filter, hence "*".
    /// </summary>
    private static async Task<string?> PickFolderAsync()
    {
        try
        {
            var picker = new Windows.Storage.Pickers.FolderPicker
            {
                SuggestedStartLocation = Windows.Storage.Pickers.PickerLocationId.ComputerFolder
            };
            picker.FileTypeFilter.Add("*");
            var hwnd = Process.GetCurrentProcess().MainWindowHandle;
            WinRT.Interop.InitializeWithWindow.Initialize(picker, hwnd);
            var folder = await picker.PickSingleFolderAsync();
            return folder?.Path;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Stores the picked folder in Preferences, where ReadConfigTarget reads it; a cancelled pick
    /// leaves the old setting in place.
    /// </summary>
    private async Task PickAppDataFolder()
    {
        var path = await PickFolderAsync();
        if (string.IsNullOrWhiteSpace(path)) { appDataMoveStatus = "Cancelled."; return; }
        appDataMovePath = path;
        Microsoft.Maui.Storage.Preferences.Default.Set(PrefKeyAppDataPath, path);
        // Only videos picked from now on go there; files already copied stay where they are.
        appDataMoveStatus = "New videos are stored in " + Path.Combine(path, "Data") + ".";
    }

    private async Task CloseApp()
    {
        PlayClickSound();
        // The click sound is fire-and-forget, so this 150 ms wait gives it a moment to start
        // before NativeBridge.CloseApp runs.
        await Task.Delay(150);
        NativeBridge.CloseApp();
    }

}

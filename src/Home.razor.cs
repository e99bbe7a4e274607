/*
 * Holds the state of the Blazor page component routed at the root path: element references, two
 * timers, flags that show or hide overlays and modals, carousel and launchpad layout values, and
 * the string keys for settings stored through Microsoft.Maui.Storage. It also declares two user32
 * entry points with their show-command values, for minimizing and restoring a native window. Every
 * field starts at a fixed default written here, and the pref key constants are kept next to the
 * fields whose settings they name.
 */
using System.Net.Http;
using System.Text.Json;
using SeltaZo.Services;
using SeltaZo.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Maui.Storage;
using Microsoft.JSInterop;
using System.Runtime.InteropServices;

namespace SeltaZo.Components.Pages
{
    [Route("/")]
    public partial class Home : ComponentBase, IDisposable
    {
        // ── DOM / Timer refs ──────────────────────────────────────────────────
        private ElementReference mainContainerEl;
        private ElementReference searchInputEl;
        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, outside the component's
        /// render context, so any component state changed from its handler has to go through
        /// InvokeAsync before StateHasChanged. The field stays null until a timer is created.
        /// </summary>
        private System.Timers.Timer? clockTimer;

        // ── Auto-Update ───────────────────────────────────────────────────────
        private const string CurrentVersion      = "1.0.0";
        // SELTAZO_UPDATE_URL points the check at another server, such as the one in stubs/update-server.
        private readonly string VersionCheckUrl  = Environment.GetEnvironmentVariable("SELTAZO_UPDATE_URL") ?? "https://updates.example/version.json";
        private bool   showUpdateModal   = false;
        /// <summary>
        /// Starts false and is a plain field, so it lasts only as long as this component instance;
        /// no pref key is declared for it.
        /// </summary>
        private bool   updateChecked     = false;

        // ── Layout, backgrounds & gestures ────────────────────────────────────
        // Banner switch properties
        private bool bootHandled = false;
        private bool BannerUseGradient = false;
        // Launchpad adaptive pages
        private int launchpadPage = 1;
        /// <summary>
        /// Pages count from 1, so the starting state is page 1 of 1, with a swipe offset of zero.
        /// </summary>
        private int launchpadMaxPages = 1;
        private double launchpadSwipeX = 0;
        private string AppsBackground = "grad1";
        private bool isSwipingApps = false;
        private bool UseLaunchpadMode = false;
        // Swipe gestures
        private double swipeStartX = 0;
        private double swipeCurrentX = 0;
        private bool isSwiping = false;
        // Custom background & Nav Blur & Toggles & Hover
        private string? _hoverBgUrl = null;
        /// <summary>
        /// Starts at "grad1", the same default as AppsBackground, so both backgrounds share one
        /// value until either is changed.
        /// </summary>
        private string CustomBackground = "grad1";
        private string CustomBgStatus = "";
        private string CustomVideoBackground = "";   // filename on disk
        private string CustomVideoBlobUrl     = "";  // blob URL served to browser
        private string CustomVideoBgStatus    = "";
        /// <summary>
        /// Defaults to false and is paired with PrefKeyVideoOnLaunchpad. The video filename is
        /// paired with PrefKeyCustomVideoBg, while the blob URL has no key of its own.
        /// </summary>
        private bool   UseVideoOnLaunchpad    = false;
        private const string PrefKeyCustomVideoBg  = "gv_custom_video_bg";
        private const string PrefKeyVideoOnLaunchpad = "gv_video_on_launchpad";

        // ── Grid & Carousel ───────────────────────────────────────────────────
        private const int CardWidth = 160;
        /// <summary>
        /// CardWidth and CardGap are pixel sizes, while ContainerPaddingPercent is a percentage
        /// rather than pixels.
        /// </summary>
        private const int CardGap = 22;
        private const int ContainerPaddingPercent = 10;

        // ── Init overlay ─────────────────────────────────────────────────────
        private bool showInitOverlay = false;
        private bool initFadeOut = false;

        // ── Launch overlay ───────────────────────────────────────────────────
        private bool showLaunchOverlay = false;
        private bool launchFadeOut = false;

        // ── Carousel state ───────────────────────────────────────────────────
        private int selectedIndex = 0;
        private double scrollOffset = 0;
        /// <summary>
        /// Starts at 1400 px. With the 182-px card step, that width spans 1400 / 182 ≈ 7.7 steps.
        /// </summary>
        private double ViewportW = 1400;

        /// <summary>
        /// Both alpha values lie in the 0–1 range, with the bottom value higher than the top.
        /// </summary>
        private const double BaseTopAlpha    = 0.55;
        private const double BaseBottomAlpha = 0.88;
        /// <summary>
        /// CardWidth and CardGap as doubles, so carousel offset math stays in floating point. One
        /// step is 160 + 22 = 182 px.
        /// </summary>
        private const double CardW = CardWidth; // px
        private const double GapW  = CardGap;   // px

        // ── Search ───────────────────────────────────────────────────────────
        private bool showSearch = false;

        // ── Hover glow ───────────────────────────────────────────────────────
        private bool isHoveringCard = false;
        private double _scrollVel = 0;
        /// <summary>
        /// Follows the same thread-pool rule as clockTimer. _scrollVel starts at zero, and auraR
        /// starts at 100.
        /// </summary>
        private System.Timers.Timer? _inertiaTimer;
        private int auraR = 100;

        // ── Settings ──────────────────────────────────────────────────────────
        private bool showSettings = false;
        private bool showLockModal = false;
        private UserEntry? CurrentUser = null;
        private bool showLoginModal = false;

        // ── iCafe & Application Custom Path ───────────────────────────────────
        private const string PrefKeyIcafeDataPath = "gv_icafe_data_path";
        private const string PrefKeyAppDataPath = "gv_app_data_path";
        // ── Admin & Renderer state ────────────────────────────────────────────
        private GameEntry? lastLaunchedGame = null;

        // ── Add game form ─────────────────────────────────────────────────────
        private bool addIsDesktopApp = false;

        // ── Edit form ─────────────────────────────────────────────────────────
        private GameEntry? editTarget = null;

        // ── Desktop Minimize/Restore P/Invoke ─────────────────────────────────
        [DllImport("user32.dll")] private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
        /// <summary>
        /// DllImport binds user32.dll lazily, so these declarations are harmless on any platform,
        /// but the first call on a system without user32.dll throws DllNotFoundException. hWnd is a
        /// native window handle.
        /// </summary>
        [DllImport("user32.dll")] private static extern bool SetForegroundWindow(IntPtr hWnd);
        /// <summary>
        /// 6 and 9 are the Win32 nCmdShow values for minimize and restore. Restore returns a
        /// minimized window to its earlier size and position.
        /// </summary>
        private const int SW_MINIMIZE = 6;
        private const int SW_RESTORE  = 9;

        // ── Icon preview (shared for Add + Edit) ──────────────────────────────
        private string? addIconPreview  = null;
        /// <summary>
        /// The Add and Edit forms each keep their own preview, so a preview in one form does not
        /// replace the other; both previews are null until set.
        /// </summary>
        private string? editIconPreview = null;

        // ── Swipe: reference to catbar div ─────────────────────────────────
        private ElementReference catbarEl;

        // ── Boot & Dock ───────────────────────────────────────────────────────
        private bool   SkipBootEnabled     = true;   // default: skip boot
        /// <summary>
        /// SkipBootEnabled defaults to true and DockAppsFirst to false, and both dock limits start
        /// at 8. Each default holds until a stored value replaces it.
        /// </summary>
        private const  string PrefKeySkipBoot = "gv_skipboot";
        private bool   DockAppsFirst       = false;  // default: favorites first
        private int    DockFavLimit        = 8;
        private int    DockAppLimit        = 8;
        private const  string PrefKeyDockOrder  = "gv_dock_apps_first";
        private const  string PrefKeyDockFavLimit = "gv_dock_fav_limit";
        private const  string PrefKeyDockAppLimit = "gv_dock_app_limit";

        // ── Live Ticker, Card Outline Glow ────────────────────────────────────
        private bool   ShowTicker          = false;
        /// <summary>
        /// TickerBgTransparent defaults to true, while ShowTicker and ShowCardOutline default to
        /// false.
        /// </summary>
        private bool   TickerBgTransparent = true;
        private bool   ShowCardOutline     = false;
        private const string PrefKeyShowTicker        = "gv_show_ticker";
        private const string PrefKeyTickerText        = "gv_ticker_text";
        private const string PrefKeyTickerTextColor   = "gv_ticker_text_color";
        private const string PrefKeyTickerBgColor     = "gv_ticker_bg_color";
        private const string PrefKeyTickerBgTransparent = "gv_ticker_bg_transparent";
        private const string PrefKeyTickerSpeed       = "gv_ticker_speed";

        // ── JS Interop ref for keyboard events ───────────────────────────────
        private DotNetObjectReference<Home>? _dotRef;

        // ─────────────────────────────────────────────────────────────────────
        // PREF KEY CONSTANTS
        // ─────────────────────────────────────────────────────────────────────
        private const string PrefKeyRecent       = "gv_recent_search";
        /// <summary>
        /// Every key shares the gv_ prefix. Each key string must stay unique, because two constants
        /// with the same string would read and write the same stored value. Changing a key's string
        /// leaves anything saved under the old string unread.
        /// </summary>
        private const string PrefKeySounds       = "gv_sounds";
        private const string PrefKeyAuraHex      = "gv_aura_hex";
        private const string PrefKeyAuraOpacity  = "gv_aura_opacity";
        private const string PrefKeyHoverBright  = "gv_hover_bright";
        private const string PrefKeyBannerShow   = "gv_banner_show";
        private const string PrefKeyBannerLines  = "gv_banner_lines";
        private const string PrefKeyEdgeFades    = "gv_edge_fades";
        private const string PrefKeyGridCardSz   = "gv_grid_card_sz";
        private const string PrefKeyFeatCardSz   = "gv_feat_card_sz";
        private const string PrefKeyFeatTitleSz  = "gv_feat_title_sz";
        private const string PrefKeyFeatEffect   = "gv_feat_effect";
        private const string PrefKeyCardOutline        = "gv_card_outline";
        private const string PrefKeyCardOutlineSz      = "gv_card_outline_sz";
        private const string PrefKeyCardOutlineOp      = "gv_card_outline_op";
        private const string PrefKeyBannerMode         = "gv_banner_mode";
        private const string PrefKeyBannerText         = "gv_banner_text";
        private const string PrefKeyBannerImage        = "gv_banner_image";
        private const string PrefKeyBannerTextColor    = "gv_banner_text_color";
        /// <summary>
        /// This key pairs with the BannerUseGradient field. The gradient from, to and angle keys
        /// below have no matching field in this class.
        /// </summary>
        private const string PrefKeyBannerUseGradient  = "gv_banner_use_gradient";
        private const string PrefKeyBannerGradFrom     = "gv_banner_grad_from";
        private const string PrefKeyBannerGradTo       = "gv_banner_grad_to";
        private const string PrefKeyBannerGradAngle    = "gv_banner_grad_angle";
        private const string PrefKeyHomeDefaultTab     = "gv_home_default_tab";
        private const string PrefKeyThemeHex     = "gv_theme_hex";
        private const string PrefKeyCustomBg     = "gv_custom_bg";
        private const string PrefKeyLaunchpadMode = "gv_use_launchpad";
        /// <summary>
        /// The apps background has two keys, one for the chosen value and one for a path.
        /// AppsBackground shares the "grad1" default with CustomBackground.
        /// </summary>
        private const string PrefKeyAppsBg       = "gv_apps_bg";
        private const string PrefKeyAppsBgPath   = "gv_apps_bg_path";
    }
}

using Bunit;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using SeltaZo.Components.Pages;
using SeltaZo.Data;
using SeltaZo.Services;

// Home's tests share the process's environment, console input and app-data folder.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SeltaZo.Tests;

/// <summary>
/// Home rendered with the services registered as Program registers them. Picks are answered on
/// standard input, and app data goes to a fresh folder for each test.
/// </summary>
public abstract class HomeTestBase : BunitContext
{
    protected readonly string Dir = Directory.CreateTempSubdirectory("seltazo-").FullName;

    protected HomeTestBase()
    {
        Environment.SetEnvironmentVariable("XDG_DATA_HOME", Dir);
        // A closed port on this machine: the update check fails at once unless a test serves it.
        Environment.SetEnvironmentVariable("SELTAZO_UPDATE_URL", "http://127.0.0.1:9/version.json");
        Services.AddSingleton<SteamGridDbClient>();
        Services.AddSingleton<AppDb>();
        JSInterop.Mode = JSRuntimeMode.Loose;
    }

    protected static void Answer(string line) => Console.SetIn(new StringReader(line + "\n"));

    // The async forms wait for the handler and its render even when the page's own work (the
    // update check, the clock) holds the renderer at that moment.
    protected static Task Click(IRenderedComponent<Home> cut, string selector) => cut.Find(selector).ClickAsync(new());

    protected static Task Change(IRenderedComponent<Home> cut, string selector, string value) =>
        cut.Find(selector).ChangeAsync(new ChangeEventArgs { Value = value });

    protected string WriteFile(string name, byte[] bytes)
    {
        var path = Path.Combine(Dir, name);
        File.WriteAllBytes(path, bytes);
        return path;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        Directory.Delete(Dir, recursive: true);
    }
}

// Stand-in for MAUI's Microsoft.Maui.Storage (FilePicker, FileSystem, Preferences, SecureStorage),
// whose plain net10.0 build throws. Picks ask on the console; Preferences and SecureStorage keep
// their values in JSON files under FileSystem.AppDataDirectory, so they survive a restart.
using System.Reflection;
using System.Text.Json;
using Microsoft.Maui.Devices;

namespace Microsoft.Maui.Storage;

/// <summary>
/// FilePicker answers picks through ConsolePrompt, and Preferences and SecureStorage share
/// SettingsFile, which under one lock rereads the whole JSON file on every call and rewrites it on
/// each Set or Remove.
/// </summary>
public static class FileSystem
{
    /// <summary>A folder of the program's own under the user's local application data.</summary>
    public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
        Assembly.GetEntryAssembly()?.GetName().Name ?? "app")).FullName;
}

public sealed class FileResult(string fullPath)
{
    public string FullPath { get; } = fullPath;
    public string FileName => Path.GetFileName(FullPath);
    public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
}

public sealed class FilePickerFileType(IDictionary<DevicePlatform, IEnumerable<string>> fileTypes)
{
    public static FilePickerFileType Images { get; } = new(new Dictionary<DevicePlatform, IEnumerable<string>>
    {
        { DevicePlatform.WinUI, new[] { ".png", ".jpg", ".jpeg", ".gif", ".bmp", ".webp" } }
    });

    /// <summary>
    /// This stub reads only the WinUI entry, whatever the platform, while MAUI's Value reads the
    /// entry for the platform it runs on.
    /// </summary>
    public IEnumerable<string> Value => fileTypes.TryGetValue(DevicePlatform.WinUI, out var types) ? types : [];
}

public sealed class PickOptions
{
    public string? PickerTitle { get; set; }
    public FilePickerFileType? FileTypes { get; set; }
}

public sealed class FilePickerImplementation
{
    public async Task<FileResult?> PickAsync(PickOptions? options = null)
    {
        var types = options?.FileTypes is { } fileTypes ? $" ({string.Join(", ", fileTypes.Value)})" : "";
        var path = await ConsolePrompt.AskPathAsync((options?.PickerTitle ?? "Select a file") + types);
        return path is null ? null : new FileResult(Path.GetFullPath(path));
    }
}

public static class FilePicker
{
    public static FilePickerImplementation Default { get; } = new();
    public static Task<FileResult?> PickAsync(PickOptions? options = null) => Default.PickAsync(options);
}

/// <summary>Named values kept in one JSON file under the app-data folder, read on every call.</summary>
public abstract class SettingsFile(string fileName)
{
    private readonly Lock gate = new();

    private string FilePath => Path.Combine(FileSystem.AppDataDirectory, fileName);

    private Dictionary<string, JsonElement> ReadAll() => File.Exists(FilePath)
        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? []
        : [];

    public T Get<T>(string key, T defaultValue)
    {
        lock (gate)
            return ReadAll().TryGetValue(key, out var value) ? value.Deserialize<T>() ?? defaultValue : defaultValue;
    }

    public void Set<T>(string key, T value)
    {
        lock (gate)
        {
            var all = ReadAll();
            all[key] = JsonSerializer.SerializeToElement(value);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
        }
    }

    public bool Remove(string key)
    {
        lock (gate)
        {
            var all = ReadAll();
            if (!all.Remove(key)) return false;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(all));
            return true;
        }
    }
}

public sealed class Preferences() : SettingsFile("preferences.json")
{
    public static Preferences Default { get; } = new();
}

public sealed class SecureStorage() : SettingsFile("secure_storage.json")
{
    public static SecureStorage Default { get; } = new();

    public Task<string?> GetAsync(string key) => Task.FromResult(Get<string?>(key, null));
    public Task SetAsync(string key, string value) { Set(key, value); return Task.CompletedTask; }
}

// Stand-in for MAUI's Microsoft.Maui.Devices.DevicePlatform: a platform name usable as a dictionary key.
namespace Microsoft.Maui.Devices;

public readonly record struct DevicePlatform(string Name)
{
    public static DevicePlatform WinUI   { get; } = new("WinUI");
    public static DevicePlatform macOS   { get; } = new("macOS");
    public static DevicePlatform iOS     { get; } = new("iOS");
    public static DevicePlatform Android { get; } = new("Android");
}

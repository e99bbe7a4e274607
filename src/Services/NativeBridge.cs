namespace SeltaZo.Services;

/// <summary>Calls into the host program that a page can't make through the browser.</summary>
public static class NativeBridge
{
    /// <summary>Ends the program's process.</summary>
    public static void CloseApp() => Environment.Exit(0);
}

// Stand-in for the platform's file and folder dialogs: a pick asks for a path on the program's
// console (standard input). An empty line or the end of input is a cancel.
namespace Microsoft.Maui.Storage;

internal static class ConsolePrompt
{
    public static async Task<string?> AskPathAsync(string title)
    {
        Console.WriteLine($"{title} — enter a path (empty line cancels):");
        var line = await Task.Run(Console.In.ReadLine);
        return string.IsNullOrWhiteSpace(line) ? null : line.Trim();
    }
}

// Stand-in for WinUI's folder picker and its window binding, which exist only on Windows: the
// pick asks for a folder's path on the console, as the file picker stand-in does.
using Microsoft.Maui.Storage;

namespace Windows.Storage
{
    public sealed class StorageFolder(string path)
    {
        public string Path { get; } = path;
    }
}

namespace Windows.Storage.Pickers
{
    public enum PickerLocationId { ComputerFolder }

    public sealed class FolderPicker
    {
        public PickerLocationId SuggestedStartLocation { get; set; }
        public IList<string> FileTypeFilter { get; } = new List<string>();

        public async Task<StorageFolder?> PickSingleFolderAsync()
        {
            var path = await ConsolePrompt.AskPathAsync("Select a folder");
            return path is null ? null : new StorageFolder(System.IO.Path.GetFullPath(path));
        }
    }
}

namespace WinRT.Interop
{
    public static class InitializeWithWindow
    {
        /// <summary>There is no native window to tie the picker to; the console prompt needs none.</summary>
        public static void Initialize(object target, IntPtr hwnd) { }
    }
}

// Stands in for Xamarin.Essentials Permissions (always granted), FilePicker (a path a caller sets) and Clipboard (in memory).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }

    public static class Permissions
    {
        public abstract class BasePermission { }

        public class StorageRead : BasePermission { }

        public class StorageWrite : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);
    }

    public class FileResult
    {
        public FileResult(string fullPath) => FullPath = fullPath;

        public string FullPath { get; }
    }

    public static class FilePicker
    {
        /// <summary>
        /// The file the user will pick next; null means the user cancels.
        /// </summary>
        public static string NextPath { get; set; }

        public static Task<FileResult> PickAsync() =>
            Task.FromResult(NextPath == null ? null : new FileResult(NextPath));
    }

    public static class Clipboard
    {
        static string text;

        public static Task<string> GetTextAsync() => Task.FromResult(text);

        public static Task SetTextAsync(string value)
        {
            text = value;
            return Task.CompletedTask;
        }
    }
}

// Stand-in for ZetaLongPaths' ZlpPathHelper: path string helpers handed on to System.IO.Path.
// Backslashes count as separators on every platform, as they do on Windows.
using System.IO;
using System.Linq;

namespace ZetaLongPaths
{
    /// <summary>
    /// ToNative swaps backslashes for the platform separator only where that separator is not a
    /// backslash, and passes null through; every other helper here calls System.IO.Path after it.
    /// </summary>
    public static class ZlpPathHelper
    {
        public static readonly char DirectorySeparatorChar = Path.DirectorySeparatorChar;
        public static readonly char AltDirectorySeparatorChar = Path.AltDirectorySeparatorChar;

        internal static string ToNative(string path)
        {
            return path == null || Path.DirectorySeparatorChar == '\\' ? path : path.Replace('\\', Path.DirectorySeparatorChar);
        }

        public static string Combine(params string[] paths)
        {
            return Path.Combine(paths.Select(ToNative).ToArray());
        }

        public static string GetTempDirectoryPath()
        {
            return Path.GetTempPath();
        }

        public static string GetFullPath(string path)
        {
            return Path.GetFullPath(ToNative(path));
        }

        public static string GetFileName(string path)
        {
            return Path.GetFileName(ToNative(path));
        }

        public static string GetFileNameFromFilePath(string filePath)
        {
            return GetFileName(filePath);
        }

        public static string GetFileNameWithoutExtension(string path)
        {
            return Path.GetFileNameWithoutExtension(ToNative(path));
        }

        public static string GetDirectoryPathNameFromFilePath(string filePath)
        {
            return Path.GetDirectoryName(ToNative(filePath));
        }

        public static string GetDirectoryPathName(string path)
        {
            return GetDirectoryPathNameFromFilePath(path);
        }
    }
}

// Stand-in for ZetaLongPaths' ZlpIOHelper: file and folder operations handed on to System.IO.
using System.IO;
using System.Linq;
using System.Text;
using static ZetaLongPaths.ZlpPathHelper;

namespace ZetaLongPaths
{
    /// <summary>
    /// Each method rewrites its path arguments with ZlpPathHelper.ToNative and passes them on to
    /// the matching System.IO File or Directory call; a move with overwrite removes the destination
    /// first, and a null encoding selects the System.IO overload that takes none.
    /// </summary>
    public static class ZlpIOHelper
    {
        public static bool FileExists(string filePath)
        {
            return File.Exists(ToNative(filePath));
        }

        public static bool DirectoryExists(string folderPath)
        {
            return Directory.Exists(ToNative(folderPath));
        }

        public static void CreateDirectory(string folderPath)
        {
            Directory.CreateDirectory(ToNative(folderPath));
        }

        public static void DeleteFile(string filePath)
        {
            File.Delete(ToNative(filePath));
        }

        public static void DeleteDirectory(string folderPath, bool recursive)
        {
            Directory.Delete(ToNative(folderPath), recursive);
        }

        public static void CopyFile(string sourceFilePath, string destinationFilePath, bool overwrite)
        {
            File.Copy(ToNative(sourceFilePath), ToNative(destinationFilePath), overwrite);
        }

        public static void MoveFile(string sourceFilePath, string destinationFilePath, bool overwriteExisting)
        {
            if (overwriteExisting)
            {
                DeleteFile(destinationFilePath);
            }
            File.Move(ToNative(sourceFilePath), ToNative(destinationFilePath));
        }

        public static void MoveDirectory(string sourceFolderPath, string destinationFolderPath, bool overwriteExisting)
        {
            if (overwriteExisting && DirectoryExists(destinationFolderPath))
            {
                DeleteDirectory(destinationFolderPath, true);
            }
            Directory.Move(ToNative(sourceFolderPath), ToNative(destinationFolderPath));
        }

        /// <summary>A folder that does not exist holds no files (the library finds none; it doesn't throw).</summary>
        public static ZlpFileInfo[] GetFiles(string directoryPath, string pattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            if (!DirectoryExists(directoryPath))
                return new ZlpFileInfo[0];
            return Directory.GetFiles(ToNative(directoryPath), pattern, searchOption).Select(f => new ZlpFileInfo(f)).ToArray();
        }

        public static ZlpDirectoryInfo[] GetDirectories(string directoryPath, string pattern, SearchOption searchOption = SearchOption.TopDirectoryOnly)
        {
            return Directory.GetDirectories(ToNative(directoryPath), pattern, searchOption).Select(d => new ZlpDirectoryInfo(d)).ToArray();
        }

        public static void SetFileAttributes(string filePath, Native.FileAttributes attributes)
        {
            File.SetAttributes(ToNative(filePath), (System.IO.FileAttributes)attributes);
        }

        public static string ReadAllText(string path, Encoding encoding = null)
        {
            return encoding == null ? File.ReadAllText(ToNative(path)) : File.ReadAllText(ToNative(path), encoding);
        }

        public static string[] ReadAllLines(string path)
        {
            return File.ReadAllLines(ToNative(path));
        }

        public static void WriteAllText(string path, string contents, Encoding encoding = null)
        {
            if (encoding == null)
            {
                File.WriteAllText(ToNative(path), contents);
            }
            else
            {
                File.WriteAllText(ToNative(path), contents, encoding);
            }
        }

        public static void WriteAllBytes(string path, byte[] content)
        {
            File.WriteAllBytes(ToNative(path), content);
        }
    }
}

/*
 * Provides static file-name helpers and a bindable item that wraps one file.
 * GetFilenameWithExtension swaps a file's extension. EnsureUniqueFilename picks a target path in a
 * folder that does not overwrite an existing file, or that reuses the existing file when
 * CheckIdentical finds the same content. GetFileVersion reads the four parts of a file's version
 * resource. An NFFileInfo instance pairs a ZlpFileInfo with an icon and a SelectFile flag; when
 * the flag is set, the item is a placeholder whose Filename shows a prompt text and whose
 * Directory is empty.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using ZetaLongPaths;

namespace Elvobex.Tools
{
    [Serializable]
    public class NFFileInfo
    {
        public static string GetFilenameWithExtension(string Filename, string NewExtension)
        {
            if (!String.IsNullOrWhiteSpace(Filename))
            {
                ZlpFileInfo oFInfo = new ZlpFileInfo(Filename);
                oFInfo.Refresh();
                // NewExtension is appended as given, so it must include its dot:
                // "C:\docs\report.txt" with ".pdf" gives "C:\docs\report.pdf".
                return string.Concat(ZlpPathHelper.Combine(oFInfo.DirectoryName, ZlpPathHelper.GetFileNameWithoutExtension(oFInfo.Name)), NewExtension);
            }
            else
            {
                return "";
            }
        }

        public static string EnsureUniqueFilename(string Folder, ZlpFileInfo FInfo, bool CheckIdentical = false)
        {
            string FilenameWithPath = ZlpPathHelper.Combine(Folder, FInfo.Name);
            if (ZlpIOHelper.FileExists(FilenameWithPath))
            {
                if (CheckIdentical)
                {
                    string Hash1 = NFCryptography.GetMD5HashFromFile(FInfo.FullName);
                    string Hash2 = NFCryptography.GetMD5HashFromFile(FilenameWithPath);
                    // If either hash comes back empty, the files count as identical when their
                    // lengths match and the source's LastWriteTime minus the target's is at most
                    // one day. A negative difference also passes, and any exception counts as a
                    // mismatch.
                    if (string.IsNullOrWhiteSpace(Hash1) || string.IsNullOrWhiteSpace(Hash2))
                    {
                        try
                        {
                            ZlpFileInfo oFInfo1 = new ZlpFileInfo(FilenameWithPath);
                            oFInfo1.Refresh();
                            if (FInfo.Length == oFInfo1.Length)
                            {
                                if (FInfo.LastWriteTime - oFInfo1.LastWriteTime <= TimeSpan.FromDays(1))
                                {
                                    return FilenameWithPath;
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                    else
                    {
                        if (Hash1.Equals(Hash2, System.StringComparison.Ordinal) == true)
                        {
                            return FilenameWithPath;
                        }
                    }
                }

                int iSuffix = 1;
                string PlainFilename = ZlpPathHelper.GetFileNameWithoutExtension(FInfo.FullName);
                // Suffixes are tried from 1 upward; for an existing "report.txt" the names
                // "report.1.txt", "report.2.txt" and so on are checked until one is free.
                do
                {
                    FilenameWithPath = ZlpPathHelper.Combine(Folder, PlainFilename + "." + iSuffix.ToString(System.Globalization.CultureInfo.InvariantCulture) + FInfo.Extension);
                    iSuffix++;
                }
                while (ZlpIOHelper.FileExists(FilenameWithPath));
                // After the loop, iSuffix is one past the free suffix that was found, so a free
                // suffix of 10000 or higher is replaced by a name built from a new GUID.
                if (iSuffix > 10000)
                {
                    FilenameWithPath = ZlpPathHelper.Combine(Folder, PlainFilename + "." + Guid.NewGuid() + FInfo.Extension);
                }
            }
            return FilenameWithPath;
        }

        public static bool GetFileVersion(string Filename, out string ErrorText, out int Major, out int Minor, out int Build, out int Private)
        {
            // The outputs are zeroed before the try, so a failed read returns false with every
            // part 0 and ErrorText holding the full exception report.
            Major = 0;
            Minor = 0;
            Build = 0;
            Private = 0;
            ErrorText = String.Empty;

            try
            {
                FileVersionInfo VInfo = FileVersionInfo.GetVersionInfo(Filename);
                Major = VInfo.FileMajorPart;
                Minor = VInfo.FileMinorPart;
                Build = VInfo.FileBuildPart;
                Private = VInfo.FilePrivatePart;
                return true;
            }
            catch (Exception SysEx)
            {
                ErrorText = NFDebugTools.GetExceptionMessage(SysEx, true, true, true, -1);
                return false;
            }
        }

        public NFFileInfo()
        {
        }

        public NFFileInfo(ZlpFileInfo FInfo)
        {
            this.FileInfo = FInfo;
        }

        public ZlpFileInfo FileInfo { get; set; }
        public ImageSource IconImage { get; set; }
        public bool SelectFile { get; set; }

        public string Filename
        {
            get
            {
                // With SelectFile set, FileInfo is never read, so a placeholder made with the
                // parameterless constructor can leave it null.
                if (!SelectFile)
                {
                    return this.FileInfo.Name;
                }
                else
                {
                    return Strings.SelectFilesForAttachment;
                }
            }
        }

        public string Directory
        {
            get
            {
                if (!SelectFile)
                {
                    return this.FileInfo.DirectoryName;
                }
                else
                {
                    return "";
                }

            }
        }
    }
}

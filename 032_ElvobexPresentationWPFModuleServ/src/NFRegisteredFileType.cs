using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Microsoft.Win32;

namespace Elvobex.Tools
{
    /// <summary>
    /// The file types registered with Windows (HKEY_CLASSES_ROOT) and their icons, for the file type icon cache.
    /// </summary>
    public static class NFRegisteredFileType
    {
        /// <summary>Extension (".docx") to the DefaultIcon entry of its file type ("path,index").</summary>
        public static Hashtable GetFileTypeAndIcon()
        {
            var Result = new Hashtable();
            foreach (string Extension in Registry.ClassesRoot.GetSubKeyNames())
            {
                if (!Extension.StartsWith(".")) continue;
                using (RegistryKey ExtensionKey = Registry.ClassesRoot.OpenSubKey(Extension))
                {
                    string ProgId = ExtensionKey?.GetValue("") as string;
                    if (string.IsNullOrEmpty(ProgId)) continue;
                    using (RegistryKey IconKey = Registry.ClassesRoot.OpenSubKey(ProgId + "\\DefaultIcon"))
                    {
                        string IconEntry = IconKey?.GetValue("") as string;
                        if (!string.IsNullOrEmpty(IconEntry)) Result[Extension] = IconEntry;
                    }
                }
            }
            return Result;
        }

        /// <summary>The icon of a DefaultIcon entry ("path,index"); null when the file is missing.</summary>
        public static Icon ExtractIconFromFile(string IconEntry, bool Large)
        {
            string Path = IconEntry.Split(',')[0].Trim('"', ' ');
            Path = Environment.ExpandEnvironmentVariables(Path);
            return File.Exists(Path) ? Icon.ExtractAssociatedIcon(Path) : null;
        }

        public static ImageSource ToImageSource(this Icon Icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(Icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }
    }

    /// <summary>The type names Windows shows for file extensions.</summary>
    public static class NFFiletypeIconManager
    {
        /// <summary>The registered type name of the extension (".docx": "Microsoft Word Document"); null when none is registered.</summary>
        public static string TypeStringFromExtension(string Extension)
        {
            using (RegistryKey ExtensionKey = Registry.ClassesRoot.OpenSubKey(Extension))
            {
                string ProgId = ExtensionKey?.GetValue("") as string;
                if (string.IsNullOrEmpty(ProgId)) return null;
                using (RegistryKey ProgIdKey = Registry.ClassesRoot.OpenSubKey(ProgId))
                    return ProgIdKey?.GetValue("") as string;
            }
        }
    }

    /// <summary>A Windows shortcut (.lnk) read through the WScript.Shell object.</summary>
    public class NFShellShortcut
    {
        public NFShellShortcut(string LinkPath)
        {
            Type ShellType = Type.GetTypeFromProgID("WScript.Shell");
            if (ShellType == null) return;
            dynamic Shell = Activator.CreateInstance(ShellType);
            Path = Shell.CreateShortcut(LinkPath).TargetPath;
        }

        /// <summary>The shortcut's target; null where no shell can read it.</summary>
        public string Path { get; }
    }

    /// <summary>Writes errors to the trace listeners.</summary>
    public static class NFLogManager
    {
        public static void LogError(string Message)
        {
            System.Diagnostics.Trace.TraceError(Message);
        }
    }

    /// <summary>
    /// A stream handed to the service uploads: reads go through to the inner stream; Position tells how far it is read.
    /// </summary>
    public class NFStreamWithProgress : Stream
    {
        private readonly Stream _Inner;

        public NFStreamWithProgress(Stream Inner)
        {
            _Inner = Inner;
        }

        public override bool CanRead => _Inner.CanRead;
        public override bool CanSeek => _Inner.CanSeek;
        public override bool CanWrite => false;
        public override long Length => _Inner.Length;
        public override long Position { get => _Inner.Position; set => _Inner.Position = value; }
        public override void Flush() => _Inner.Flush();
        public override int Read(byte[] buffer, int offset, int count) => _Inner.Read(buffer, offset, count);
        public override long Seek(long offset, SeekOrigin origin) => _Inner.Seek(offset, origin);
        public override void SetLength(long value) => throw new NotSupportedException();
        public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();

        protected override void Dispose(bool disposing)
        {
            if (disposing) _Inner.Dispose();
            base.Dispose(disposing);
        }
    }
}

namespace Elvobex.Resource.Resources
{
    /// <summary>Messages of the services' log entries.</summary>
    public static class NFResources
    {
        public const string NFInfrastructureClientService_RemoveByGuid_SelectedFileWasNotFoundInCache = "The selected file {0} was not found in the cache.";
    }
}

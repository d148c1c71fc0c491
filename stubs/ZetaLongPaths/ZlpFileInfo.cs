// Stand-in for ZetaLongPaths' ZlpFileInfo and ZlpDirectoryInfo: handed on to System.IO.FileInfo and DirectoryInfo.
using System;
using System.IO;
using System.Linq;

namespace ZetaLongPaths
{
    /// <summary>What a file and a directory info have in common (the file pool watcher hands on either).</summary>
    public interface IZlpFileSystemInfo
    {
        string FullName { get; }
        string Name { get; }
    }

    public class ZlpFileInfo : IZlpFileSystemInfo
    {
        private readonly FileInfo _info;

        public ZlpFileInfo(string path)
        {
            _info = new FileInfo(ZlpPathHelper.ToNative(path));
        }

        public ZlpFileInfo(ZlpFileInfo source) : this(source.FullName)
        {
        }

        public string FullName => _info.FullName;
        public string Name => _info.Name;
        public string Extension => _info.Extension;
        public string DirectoryName => _info.DirectoryName;
        public ZlpDirectoryInfo Directory => new ZlpDirectoryInfo(_info.DirectoryName);
        public bool Exists => _info.Exists;
        public long Length => _info.Length;
        public DateTime LastWriteTime => _info.LastWriteTime;
        public DateTime LastAccessTime => _info.LastAccessTime;
        public DateTime CreationTime => _info.CreationTime;

        public void Refresh() => _info.Refresh();
        public FileStream OpenRead() => _info.OpenRead();
        public FileStream OpenWrite() => _info.OpenWrite();
        public FileStream OpenCreate() => _info.Create();

        public void CopyTo(string destinationFilePath, bool overwriteExisting)
        {
            _info.CopyTo(ZlpPathHelper.ToNative(destinationFilePath), overwriteExisting);
        }

        public override string ToString() => FullName;
    }

    public class ZlpDirectoryInfo : IZlpFileSystemInfo
    {
        private readonly DirectoryInfo _info;

        public ZlpDirectoryInfo(string path)
        {
            _info = new DirectoryInfo(ZlpPathHelper.ToNative(path));
        }

        public ZlpDirectoryInfo(ZlpDirectoryInfo source) : this(source.FullName)
        {
        }

        public string FullName => _info.FullName;
        public string Name => _info.Name;
        public ZlpDirectoryInfo Parent => _info.Parent == null ? null : new ZlpDirectoryInfo(_info.Parent.FullName);
        public DateTime LastWriteTime => _info.LastWriteTime;

        public void Refresh() => _info.Refresh();

        public ZlpFileInfo[] GetFiles(string pattern, SearchOption searchOption)
        {
            return _info.GetFiles(pattern, searchOption).Select(f => new ZlpFileInfo(f.FullName)).ToArray();
        }

        public override string ToString() => FullName;
    }
}

namespace ZetaLongPaths.Native
{
    /// <summary>Win32 file attribute flags, as System.IO.FileAttributes numbers them.</summary>
    [Flags]
    public enum FileAttributes
    {
        /// <summary>
        /// Only Normal is defined in this stub; the library's enum also names the other Win32
        /// attribute flags.
        /// </summary>
        Normal = 0x80
    }
}

/*
 * Wraps a WPF data object from a drop or paste so that the file descriptor and file contents
 * formats are answered by reading the raw data. For a descriptor format, GetData parses the
 * descriptor bytes into names. For contents, it first reads the names to learn how many items
 * there are, then fetches each item by its index through the COM interface. Each storage, stream
 * or global memory block is copied into a MemoryStream, and the COM medium is always released
 * afterwards. Presence checks, format lists and SetData stay those of the wrapped object.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Wraps the data object of an Outlook drop or paste: "FileGroupDescriptor" gives the names of the dragged
    /// mails and attachments (string[]), "FileContents" their contents (MemoryStream[], one a name, read through
    /// COM with its index). Every other format is handed on to the wrapped data object.
    /// </summary>
    public class NFOutlookDataObject : IDataObject
    {
        private readonly IDataObject _Underlying;
        /// <summary>
        /// The cast gives null when the wrapped object has no COM data object behind it, and
        /// ReadFileContents then returns null for every index.
        /// </summary>
        private readonly ComTypes.IDataObject _ComUnderlying;

        public NFOutlookDataObject(IDataObject underlyingDataObject)
        {
            _Underlying = underlyingDataObject;
            _ComUnderlying = underlyingDataObject as ComTypes.IDataObject;
        }

        public object GetData(string format, bool autoConvert)
        {
            switch (format)
            {
                // Both descriptor names return the same array, because ReadFileNames itself
                // prefers the W variant whenever it is present.
                case "FileGroupDescriptor":
                case "FileGroupDescriptorW":
                    return ReadFileNames();
                case "FileContents":
                    // The names are read only to learn the count. With two names, indices 0 and 1
                    // are fetched.
                    string[] FileNames = ReadFileNames();
                    if (FileNames == null) return null;
                    // An element stays null when its medium is of a kind not handled.
                    MemoryStream[] Contents = new MemoryStream[FileNames.Length];
                    for (int Index = 0; Index < FileNames.Length; Index++)
                        Contents[Index] = ReadFileContents(Index);
                    return Contents;
            }
            // autoConvert is passed on, so conversions for the other formats are the wrapped
            // object's own.
            return _Underlying.GetData(format, autoConvert);
        }

        /// <summary>
        /// Goes through the switch above, so descriptor and contents formats are intercepted here
        /// too. GetData(Type) below is not.
        /// </summary>
        public object GetData(string format) { return GetData(format, true); }
        public object GetData(Type format) { return _Underlying.GetData(format); }
        public void SetData(string format, object data, bool autoConvert) { _Underlying.SetData(format, data, autoConvert); }
        public void SetData(string format, object data) { _Underlying.SetData(format, data); }
        public void SetData(Type format, object data) { _Underlying.SetData(format, data); }
        public void SetData(object data) { _Underlying.SetData(data); }
        public bool GetDataPresent(string format, bool autoConvert) { return _Underlying.GetDataPresent(format, autoConvert); }
        public bool GetDataPresent(string format) { return _Underlying.GetDataPresent(format); }
        public bool GetDataPresent(Type format) { return _Underlying.GetDataPresent(format); }
        public string[] GetFormats(bool autoConvert) { return _Underlying.GetFormats(autoConvert); }
        public string[] GetFormats() { return _Underlying.GetFormats(); }

        /// <summary>
        /// Reads the FILEGROUPDESCRIPTOR (W: 592-byte entries, Unicode names; A: 332-byte entries, ANSI names):
        /// a count, then one descriptor a file, whose name starts 72 bytes in. Null where there is none.
        /// </summary>
        private string[] ReadFileNames()
        {
            // The W variant is chosen whenever it is present; the ANSI variant is used only
            // without it.
            bool Unicode = _Underlying.GetDataPresent("FileGroupDescriptorW");
            MemoryStream Descriptor = _Underlying.GetData(Unicode ? "FileGroupDescriptorW" : "FileGroupDescriptor", true) as MemoryStream;
            if (Descriptor == null) return null;
            byte[] Bytes = Descriptor.ToArray();
            // The first four bytes hold the item count. The descriptors follow from byte 4, one
            // after another.
            int Count = BitConverter.ToInt32(Bytes, 0);
            int EntrySize = Unicode ? 592 : 332;
            string[] Names = new string[Count];
            for (int Index = 0; Index < Count; Index++)
            {
                // Entry i's name field starts at 4 + i * EntrySize + 72. The second entry's name
                // (i = 1) starts at byte 668 in the W layout and at byte 408 in the ANSI layout.
                int NameStart = 4 + Index * EntrySize + 72;
                // The name field is 260 characters: 520 bytes as UTF-16, or 260 bytes in the
                // system's default code page.
                string Name = Unicode ? Encoding.Unicode.GetString(Bytes, NameStart, 520) : Encoding.Default.GetString(Bytes, NameStart, 260);
                // The name is cut at the first NUL, and a field with no NUL is kept at full
                // length.
                int NameEnd = Name.IndexOf('\0');
                Names[Index] = NameEnd < 0 ? Name : Name.Substring(0, NameEnd);
            }
            return Names;
        }

        /// <summary>
        /// Gets the index-th "FileContents" through COM: a mail comes as a storage (copied into memory and read
        /// as a .msg file), an attachment as a stream or global memory.
        /// </summary>
        private MemoryStream ReadFileContents(int index)
        {
            // Without a COM data object no medium can be asked for, so the item is reported as
            // null.
            if (_ComUnderlying == null) return null;
            // lindex selects the item. The tymed flags accept a stream, a storage or global
            // memory, and the source picks which one it returns.
            ComTypes.FORMATETC Format = new ComTypes.FORMATETC
            {
                cfFormat = (short)DataFormats.GetDataFormat("FileContents").Id,
                dwAspect = ComTypes.DVASPECT.DVASPECT_CONTENT,
                lindex = index,
                ptd = IntPtr.Zero,
                tymed = ComTypes.TYMED.TYMED_ISTREAM | ComTypes.TYMED.TYMED_ISTORAGE | ComTypes.TYMED.TYMED_HGLOBAL
            };
            ComTypes.STGMEDIUM Medium;
            // A failing HRESULT surfaces as an exception here, before the try, so there is no
            // medium to release in that case.
            _ComUnderlying.GetData(ref Format, out Medium);
            try
            {
                switch (Medium.tymed)
                {
                    case ComTypes.TYMED.TYMED_ISTORAGE:
                        // A storage has no single byte buffer, so it is copied into a new compound
                        // file built on memory, and that file's bytes are read whole.
                        IStorage Source = (IStorage)Marshal.GetObjectForIUnknown(Medium.unionmember);
                        ILockBytes LockBytes;
                        IStorage Copy;
                        // Passing true frees the underlying memory when LockBytes is released, so
                        // nothing else has to free it.
                        Marshal.ThrowExceptionForHR(CreateILockBytesOnHGlobal(IntPtr.Zero, true, out LockBytes));
                        Marshal.ThrowExceptionForHR(StgCreateDocfileOnILockBytes(LockBytes, 0x00001012, 0, out Copy)); // create | readwrite | share exclusive
                        // No exclusions are passed, so every element of the source storage is
                        // copied.
                        Source.CopyTo(0, null, IntPtr.Zero, Copy);
                        // Flushed and committed before Stat and ReadAt, so that the size and the
                        // bytes read cover the copied data.
                        LockBytes.Flush();
                        Copy.Commit(0);
                        ComTypes.STATSTG LockBytesStat;
                        // cbSize gives the length of the in-memory file, which sets the size of
                        // the byte array.
                        LockBytes.Stat(out LockBytesStat, 1);
                        byte[] StorageBytes = new byte[LockBytesStat.cbSize];
                        LockBytes.ReadAt(0, StorageBytes, StorageBytes.Length, IntPtr.Zero);
                        // The copy is released before LockBytes, whose release frees the memory
                        // behind it.
                        Marshal.ReleaseComObject(Copy);
                        Marshal.ReleaseComObject(LockBytes);
                        Marshal.ReleaseComObject(Source);
                        return new MemoryStream(StorageBytes);

                    case ComTypes.TYMED.TYMED_ISTREAM:
                        ComTypes.IStream Stream = (ComTypes.IStream)Marshal.GetObjectForIUnknown(Medium.unionmember);
                        ComTypes.STATSTG StreamStat;
                        Stream.Stat(out StreamStat, 0);
                        byte[] StreamBytes = new byte[StreamStat.cbSize];
                        // The read starts at the stream's current position, and since no count
                        // pointer is passed, a short read leaves zero bytes at the end of the
                        // array.
                        Stream.Read(StreamBytes, StreamBytes.Length, IntPtr.Zero);
                        Marshal.ReleaseComObject(Stream);
                        return new MemoryStream(StreamBytes);

                    case ComTypes.TYMED.TYMED_HGLOBAL:
                        // The buffer is as large as the global block. The block is locked only for
                        // the copy and is unlocked right after it.
                        int Size = (int)GlobalSize(Medium.unionmember);
                        byte[] GlobalBytes = new byte[Size];
                        Marshal.Copy(GlobalLock(Medium.unionmember), GlobalBytes, 0, Size);
                        GlobalUnlock(Medium.unionmember);
                        return new MemoryStream(GlobalBytes);
                }
                // Any other medium kind gives a null item.
                return null;
            }
            finally
            {
                // Runs on every path out of the try, including the null return and exceptions
                // thrown while reading.
                ReleaseStgMedium(ref Medium);
            }
        }

        #region ole32 and kernel32

        /// <summary>
        /// COM calls go through the interface's method table by position, so these methods must
        /// keep IStorage's order. Methods after Commit are never called and are not declared.
        /// </summary>
        [ComImport, Guid("0000000B-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface IStorage
        {
            void CreateStream(string name, uint mode, uint reserved1, uint reserved2, out IntPtr stream);
            void OpenStream(string name, IntPtr reserved1, uint mode, uint reserved2, out IntPtr stream);
            void CreateStorage(string name, uint mode, uint reserved1, uint reserved2, out IntPtr storage);
            void OpenStorage(string name, IntPtr priority, uint mode, IntPtr exclude, uint reserved, out IntPtr storage);
            void CopyTo(uint excludeCount, [MarshalAs(UnmanagedType.LPArray)] Guid[] exclude, IntPtr snbExclude, IStorage destination);
            void MoveElementTo(string name, IStorage destination, string newName, uint flags);
            void Commit(uint commitFlags);
        }

        [ComImport, Guid("0000000A-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
        private interface ILockBytes
        {
            /// <summary>
            /// SizeParamIndex points at count, so count bytes are copied back into buffer.
            /// </summary>
            void ReadAt(long offset, [Out, MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] byte[] buffer, int count, IntPtr read);
            void WriteAt(long offset, IntPtr buffer, int count, IntPtr written);
            void Flush();
            void SetSize(long size);
            void LockRegion(long offset, long count, int lockType);
            void UnlockRegion(long offset, long count, int lockType);
            void Stat(out ComTypes.STATSTG statstg, int statFlag);
        }

        /// <summary>
        /// The ole32 functions return an HRESULT, which ReadFileContents passes to
        /// Marshal.ThrowExceptionForHR.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern int CreateILockBytesOnHGlobal(IntPtr global, bool deleteOnRelease, out ILockBytes lockBytes);

        [DllImport("ole32.dll")]
        private static extern int StgCreateDocfileOnILockBytes(ILockBytes lockBytes, uint mode, uint reserved, out IStorage storage);

        /// <summary>
        /// Frees the medium according to its tymed, and ReadFileContents calls it in its finally
        /// block for every medium it received.
        /// </summary>
        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM medium);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr memory);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr memory);

        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr memory);

        #endregion ole32 and kernel32
    }
}

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Reads what Outlook puts on a drag or the clipboard for mails and attachments:
    /// GetData("FileGroupDescriptor") gives the file names, GetData("FileContents") one stream a
    /// file, in the same order. Any other format is handed on to the wrapped data object.
    /// </summary>
    public class NFOutlookDataObject
    {
        private readonly object _DataObject;

        public NFOutlookDataObject(System.Windows.IDataObject DataObject)
        {
            _DataObject = DataObject;
        }

        protected NFOutlookDataObject(object DataObject)
        {
            _DataObject = DataObject;
        }

        public object GetData(string Format)
        {
            switch (Format)
            {
                case "FileGroupDescriptor":
                    return GetFileNames();
                case "FileContents":
                    string[] FileNames = GetFileNames();
                    var Streams = new MemoryStream[FileNames.Length];
                    for (int i = 0; i < FileNames.Length; i++)
                        Streams[i] = GetFileContents(i);
                    return Streams;
                default:
                    return GetWrappedData(Format);
            }
        }

        private object GetWrappedData(string Format)
        {
            var WpfData = _DataObject as System.Windows.IDataObject;
            if (WpfData != null)
                return WpfData.GetData(Format);
            var FormsData = _DataObject as System.Windows.Forms.IDataObject;
            return FormsData != null ? FormsData.GetData(Format) : null;
        }

        /// <summary>
        /// FILEGROUPDESCRIPTORW: the count, then 592 bytes a file with the name (260 WCHAR) at
        /// offset 72; the ANSI form has 332 bytes a file and 260 CHAR.
        /// </summary>
        private string[] GetFileNames()
        {
            bool Unicode = true;
            var Descriptor = GetWrappedData("FileGroupDescriptorW") as MemoryStream;
            if (Descriptor == null)
            {
                Unicode = false;
                Descriptor = GetWrappedData("FileGroupDescriptor") as MemoryStream;
            }
            if (Descriptor == null)
                return new string[0];
            byte[] Bytes = Descriptor.ToArray();
            int Count = BitConverter.ToInt32(Bytes, 0);
            int Size = Unicode ? 592 : 332;
            var Names = new string[Count];
            for (int i = 0; i < Count; i++)
            {
                int Offset = 4 + i * Size + 72;
                string Name = Unicode ? Encoding.Unicode.GetString(Bytes, Offset, 520) : Encoding.Default.GetString(Bytes, Offset, 260);
                Names[i] = Name.Substring(0, Math.Max(0, Name.IndexOf('\0') < 0 ? Name.Length : Name.IndexOf('\0')));
            }
            return Names;
        }

        /// <summary>
        /// The contents of one file are asked for by its index (lindex) through the COM data
        /// object, as a stream or a global memory block.
        /// </summary>
        private MemoryStream GetFileContents(int Index)
        {
            var ComData = _DataObject as ComTypes.IDataObject;
            if (ComData == null)
                return null;
            var Format = new ComTypes.FORMATETC
            {
                cfFormat = (short)System.Windows.DataFormats.GetDataFormat("FileContents").Id,
                dwAspect = ComTypes.DVASPECT.DVASPECT_CONTENT,
                lindex = Index,
                ptd = IntPtr.Zero,
                tymed = ComTypes.TYMED.TYMED_ISTREAM | ComTypes.TYMED.TYMED_HGLOBAL
            };
            ComTypes.STGMEDIUM Medium;
            ComData.GetData(ref Format, out Medium);
            try
            {
                if (Medium.tymed == ComTypes.TYMED.TYMED_ISTREAM)
                {
                    var Stream = (ComTypes.IStream)Marshal.GetObjectForIUnknown(Medium.unionmember);
                    ComTypes.STATSTG Stat;
                    Stream.Stat(out Stat, 1);
                    var Buffer = new byte[Stat.cbSize];
                    Stream.Read(Buffer, Buffer.Length, IntPtr.Zero);
                    Marshal.ReleaseComObject(Stream);
                    return new MemoryStream(Buffer);
                }
                if (Medium.tymed == ComTypes.TYMED.TYMED_HGLOBAL)
                {
                    int Length = (int)GlobalSize(Medium.unionmember);
                    var Buffer = new byte[Length];
                    Marshal.Copy(GlobalLock(Medium.unionmember), Buffer, 0, Length);
                    GlobalUnlock(Medium.unionmember);
                    return new MemoryStream(Buffer);
                }
                return null;
            }
            finally
            {
                ReleaseStgMedium(ref Medium);
            }
        }

        [DllImport("ole32.dll")]
        private static extern void ReleaseStgMedium(ref ComTypes.STGMEDIUM pmedium);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern bool GlobalUnlock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        private static extern UIntPtr GlobalSize(IntPtr hMem);
    }

    /// <summary>
    /// The same for a Windows Forms data object, as the clipboard hands it on.
    /// </summary>
    public class NFOutlookDataObjectWinForm : NFOutlookDataObject
    {
        public NFOutlookDataObjectWinForm(System.Windows.Forms.IDataObject DataObject) : base((object)DataObject)
        {
        }
    }
}

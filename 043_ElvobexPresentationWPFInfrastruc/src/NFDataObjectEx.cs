// The extended data object that NFCutCopyPasteManager puts on the clipboard. Beside the formats set on it, it
// offers its items as virtual files (FileGroupDescriptorW and FileContents), so that the shell and mail programs
// can drop the links as files.
using System;
using System.IO;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using IComDataObject = System.Runtime.InteropServices.ComTypes.IDataObject;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public class NFDataObjectEx : System.Windows.Forms.DataObject, IComDataObject
    {
        public struct NFSelectedItem
        {
            public string FileName;
            public DateTime WriteTime;
            public byte[] Content;

            public void SetContent(string Text, Encoding Encoding)
            {
                Content = Encoding.GetBytes(Text ?? "");
            }
        }

        private const string FileGroupDescriptorW = "FileGroupDescriptorW";
        private const string FileContents = "FileContents";

        private readonly NFSelectedItem[] _Items;
        private readonly System.Windows.Forms.DataObject _Com;
        private int _Index;

        public NFDataObjectEx(NFSelectedItem[] Items)
        {
            _Items = Items;
            // The COM side goes through a plain data object over this one, so that its GetData reaches the override below.
            _Com = new System.Windows.Forms.DataObject((System.Windows.Forms.IDataObject)this);
        }

        public override object GetData(string format, bool autoConvert)
        {
            if (format == FileGroupDescriptorW)
                return GetFileGroupDescriptor();
            if (format == FileContents)
                return (_Index >= 0 && _Index < _Items.Length) ? new MemoryStream(_Items[_Index].Content ?? new byte[0]) : null;
            return base.GetData(format, autoConvert);
        }

        /// <summary>FILEGROUPDESCRIPTORW: the item count, then one FILEDESCRIPTORW (592 bytes) an item.</summary>
        private MemoryStream GetFileGroupDescriptor()
        {
            var Stream = new MemoryStream();
            var Writer = new BinaryWriter(Stream, Encoding.Unicode);
            Writer.Write((uint)_Items.Length);
            foreach (var Item in _Items)
            {
                Writer.Write((uint)(0x20 | 0x40 | 0x4000)); // FD_WRITESTIME | FD_FILESIZE | FD_PROGRESSUI
                Writer.Write(new byte[16 + 8 + 8]); // clsid, sizel, pointl
                Writer.Write((uint)0); // attributes
                Writer.Write(new byte[8 + 8]); // creation and last access time
                Writer.Write(Item.WriteTime.ToFileTime());
                long Size = Item.Content == null ? 0 : Item.Content.Length;
                Writer.Write((uint)(Size >> 32));
                Writer.Write((uint)(Size & 0xFFFFFFFF));
                var Name = new char[260];
                (Item.FileName ?? "").ToCharArray(0, Math.Min((Item.FileName ?? "").Length, 259)).CopyTo(Name, 0);
                Writer.Write(Name);
            }
            Writer.Flush();
            Stream.Position = 0;
            return Stream;
        }

        void IComDataObject.GetData(ref FORMATETC format, out STGMEDIUM medium)
        {
            // The shell asks for each file's contents by its index in the descriptor.
            if (format.cfFormat == (short)System.Windows.Forms.DataFormats.GetFormat(FileContents).Id)
                _Index = format.lindex;
            ((IComDataObject)_Com).GetData(ref format, out medium);
        }

        void IComDataObject.GetDataHere(ref FORMATETC format, ref STGMEDIUM medium) { ((IComDataObject)_Com).GetDataHere(ref format, ref medium); }
        int IComDataObject.QueryGetData(ref FORMATETC format) { return ((IComDataObject)_Com).QueryGetData(ref format); }
        int IComDataObject.GetCanonicalFormatEtc(ref FORMATETC formatIn, out FORMATETC formatOut) { return ((IComDataObject)_Com).GetCanonicalFormatEtc(ref formatIn, out formatOut); }
        void IComDataObject.SetData(ref FORMATETC formatIn, ref STGMEDIUM medium, bool release) { ((IComDataObject)_Com).SetData(ref formatIn, ref medium, release); }
        IEnumFORMATETC IComDataObject.EnumFormatEtc(DATADIR direction) { return ((IComDataObject)_Com).EnumFormatEtc(direction); }
        int IComDataObject.DAdvise(ref FORMATETC pFormatetc, ADVF advf, IAdviseSink adviseSink, out int connection) { return ((IComDataObject)_Com).DAdvise(ref pFormatetc, advf, adviseSink, out connection); }
        void IComDataObject.DUnadvise(int connection) { ((IComDataObject)_Com).DUnadvise(connection); }
        int IComDataObject.EnumDAdvise(out IEnumSTATDATA enumAdvise) { return ((IComDataObject)_Com).EnumDAdvise(out enumAdvise); }
    }
}

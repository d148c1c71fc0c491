// Stand-in for TX Text Control's WPF editor members, its DocumentServer (fields, mail merge) and proofing (TX Spell) that the text
// editor module calls (a renderer, not rebuilt): plain stand-ins that keep their values so that the module's code runs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace TXSpell { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.Tables { internal static class NamespaceMarker { } }
namespace TXTextControl.DocumentServer.PageSetup.Printing { internal static class NamespaceMarker { } }
namespace TXTextControl.WPF.Controls { internal static class NamespaceMarker { } }

namespace TXTextControl.WPF
{
    public enum DialogResult { None, OK, Cancel }
}

namespace TXTextControl.WPF.Proofing
{
    public class DictionaryCollection : IEnumerable
    {
        private readonly List<object> _Items = new List<object>();
        public void Add(object dictionary) => _Items.Add(dictionary);
        public object GetItem(string name) => _Items.Find(d => (d as TXTextControl.Proofing.UserDictionary)?.Name == name);
        public IEnumerator GetEnumerator() => _Items.GetEnumerator();
    }

    /// <summary>The spell checker a text control names in its resources.</summary>
    public class TXSpellChecker
    {
        public DictionaryCollection Dictionaries { get; } = new DictionaryCollection();
        /// <summary>
        /// OptionsDialog shows nothing in this stub, while TX Spell's checker opens its options
        /// dialog.
        /// </summary>
        public void OptionsDialog() { }
    }
}

namespace TXTextControl.DocumentServer
{
    public enum FileFormat { InternalUnicodeFormat, RichTextFormat, HTMLFormat, MSWord, WordprocessingML, AdobePDF }

    /// <summary>Mail merge: a plain stand-in that gives the loaded template back for each row.</summary>
    public class MailMerge
    {
        private byte[] _Template;
        public class DataRowMergedEventArgs : EventArgs
        {
            public DataRowMergedEventArgs(int number, byte[] row) { DataRowNumber = number; MergedRow = row; }
            public int DataRowNumber { get; }
            public byte[] MergedRow { get; }
        }
        public object TextComponent { get; set; }
        public event EventHandler<DataRowMergedEventArgs> DataRowMerged;
        public void LoadTemplateFromMemory(byte[] template, FileFormat format) { _Template = template; }
        /// <summary>
        /// MergeBlocks does nothing here, whereas the library's MailMerge fills the template's
        /// merge blocks from the data set's tables.
        /// </summary>
        public void MergeBlocks(DataSet data) { }
        /// <summary>
        /// Each row's DataRowMerged event carries the loaded template unchanged, and a null table
        /// raises no event; the library's Merge fills the template's merge fields with the row's
        /// values, which this stub never does.
        /// </summary>
        public void Merge(DataTable data, bool append)
        {
            int Rows = data?.Rows.Count ?? 0;
            for (int i = 0; i < Rows; i++) DataRowMerged?.Invoke(this, new DataRowMergedEventArgs(i + 1, _Template));
        }
        /// <summary>
        /// Print sends nothing to a printer here, unlike the library's MailMerge.
        /// </summary>
        public void Print(string documentName, string printerName, short copies, bool collate) { }
        public void SaveDocument(string fileName, StreamType type, SaveSettings settings) => System.IO.File.WriteAllBytes(fileName, _Template ?? new byte[0]);
    }
}

namespace TXTextControl.DocumentServer.Fields
{
    public enum DialogResult { None, OK, Cancel }

    /// <summary>A field of the document by its type name; the dialog is not shown and answers Cancel.</summary>
    public abstract class FieldAdapter
    {
        protected FieldAdapter(string typeName) : this(new ApplicationField(typeName)) { }
        protected FieldAdapter(ApplicationField field) { ApplicationField = field; }
        public ApplicationField ApplicationField { get; }
        public string TypeName => ApplicationField.TypeName;
        public string Text { get => ApplicationField.Text; set => ApplicationField.Text = value; }
        public DialogResult ShowDialog() => DialogResult.Cancel;
    }

    public class MergeField : FieldAdapter
    {
        public MergeField() : base("MERGEFIELD") { }
        public MergeField(ApplicationField field) : base(field) { }
        public string Name { get => ApplicationField.Parameters.Length > 0 ? ApplicationField.Parameters[0] : string.Empty; set => ApplicationField.Parameters = new[] { value }; }
    }

    public class IfField : FieldAdapter
    {
        public IfField() : base("IF") { }
        public IfField(ApplicationField field) : base(field) { }
        public string Expression1 { get => ApplicationField.Parameters.Length > 0 ? ApplicationField.Parameters[0] : string.Empty; set => ApplicationField.Parameters = new[] { value }; }
        public string FieldValue { get => Text; set => Text = value; }
    }

    public class DateField : FieldAdapter
    {
        public DateField() : base("DATE") { }
        public DateField(ApplicationField field) : base(field) { }
        public DateTime Date { get => DateTime.TryParse(Text, out DateTime d) ? d : DateTime.MinValue; set => Text = value.ToString(); }
    }

    public class IncludeText : FieldAdapter
    {
        public IncludeText() : base("INCLUDETEXT") { }
        public IncludeText(ApplicationField field) : base(field) { }
    }
}

namespace TXTextControl.WPF
{
    public class InputFormat
    {
        public bool BulletedList { get; set; }
        public bool NumberedList { get; set; }
        public string[] GetFontFamilies()
        {
            var Names = new List<string>();
            foreach (System.Windows.Media.FontFamily Family in System.Windows.Media.Fonts.SystemFontFamilies) Names.Add(Family.Source);
            Names.Sort();
            return Names.ToArray();
        }
    }

    public class DisplayColors
    {
        public System.Windows.Media.Color PageBackColor { get; set; } = System.Windows.Media.Colors.White;
    }

    public class FrameCollection
    {
        private readonly List<FrameBase> _Items = new List<FrameBase>();
        public FrameBase GetItem() => _Items.Count > 0 ? _Items[_Items.Count - 1] : null;
        public bool Add(FrameBase frame) { _Items.Add(frame); return true; }
        public void Remove(FrameBase frame) => _Items.Remove(frame);
    }

    public class TextFrameCollection : IEnumerable
    {
        private readonly List<TextFrame> _Items = new List<TextFrame>();
        public int Count => _Items.Count;
        public bool Add(TextFrame frame, TextFrameInsertionMode mode) { _Items.Add(frame); return true; }
        public bool Add(TextFrame frame, int textPosition, TextFrameInsertionMode mode) { _Items.Add(frame); return true; }
        public bool Add(TextFrame frame, int page, System.Drawing.Point location, TextFrameInsertionMode mode) { frame.Location = location; _Items.Add(frame); return true; }
        public void Remove(TextFrame frame) => _Items.Remove(frame);
        public TextFrame GetItem() => _Items.Count > 0 ? _Items[_Items.Count - 1] : null;
        public IEnumerator GetEnumerator() => _Items.GetEnumerator();
    }

    public class ImageCollection
    {
        private readonly List<Image> _Items = new List<Image>();
        public bool Add(Image image, int textPosition) { _Items.Add(image); return true; }
        public bool Add(Image image, int textPosition, int filterIndex, ImageInsertionMode mode) { _Items.Add(image); return true; }
        public bool Add(Image image, System.Drawing.Point location, int filterIndex, ImageInsertionMode mode) { image.Location = location; _Items.Add(image); return true; }
        public bool Add(Image image, HorizontalAlignment alignment, int filterIndex, ImageInsertionMode mode) { _Items.Add(image); return true; }
    }

    public class DocumentTargetList : IEnumerable
    {
        private readonly List<DocumentTarget> _Items = new List<DocumentTarget>();
        public int Count => _Items.Count;
        public bool Add(DocumentTarget target) { _Items.Add(target); return true; }
        public DocumentTarget GetItem() => _Items.Count > 0 ? _Items[_Items.Count - 1] : null;
        public IEnumerator GetEnumerator() => _Items.GetEnumerator();
    }

    public class DocumentLinkList : IEnumerable
    {
        private readonly List<DocumentLink> _Items = new List<DocumentLink>();
        public bool Add(DocumentLink link) { _Items.Add(link); return true; }
        public DocumentLink GetItem() => _Items.Count > 0 ? _Items[_Items.Count - 1] : null;
        public IEnumerator GetEnumerator() => _Items.GetEnumerator();
    }

    /// <summary>The main text and the headers and footers: the text control holds its main text.</summary>
    public class TextPartCollection : IEnumerable
    {
        private readonly TextControl _Owner;
        internal TextPartCollection(TextControl owner) { _Owner = owner; }
        public IFormattedText GetItem() => _Owner;
        public IEnumerator GetEnumerator() { yield return _Owner; }
    }

    public partial class TextControl : IFormattedText
    {
        private readonly ServerTextControl _Document = new ServerTextControl();

        public EditMode EditMode { get; set; }
        public ViewMode ViewMode { get; set; }
        public InsertionMode InsertionMode { get; set; }
        public int ZoomFactor { get; set; } = 100;
        /// <summary>
        /// Pages is fixed at 1 here, whereas the library's control counts the pages of the laid-out
        /// document.
        /// </summary>
        public int Pages => 1;
        public bool IsSpellCheckingEnabled { get; set; }
        public bool IsHyphenationEnabled { get; set; }
        public System.Windows.Point ScrollLocation { get; set; }
        public InputPosition InputPosition { get => new InputPosition(Selection.Start); set => Selection.Start = value.TextPosition; }
        public InputFormat InputFormat { get; } = new InputFormat();
        public DisplayColors DisplayColors { get; } = new DisplayColors();
        public ApplicationFieldCollection ApplicationFields { get; } = new ApplicationFieldCollection();
        public SectionCollection Sections => _Document.Sections;
        public ParagraphCollection Paragraphs => _Document.Paragraphs;
        public HypertextLinkCollection HypertextLinks => _Document.HypertextLinks;
        public DocumentTargetList DocumentTargets { get; } = new DocumentTargetList();
        public DocumentLinkList DocumentLinks { get; } = new DocumentLinkList();
        public InlineStyleCollection InlineStyles { get; } = new InlineStyleCollection();
        public FrameCollection Frames { get; } = new FrameCollection();
        public TextFrameCollection TextFrames { get; } = new TextFrameCollection();
        public ImageCollection Images { get; } = new ImageCollection();
        public TextCharCollection TextChars => new TextCharCollection(() => Text.Length);
        public LineCollection Lines { get; } = new LineCollection();
        public TextPartCollection TextParts => new TextPartCollection(this);

        public event ImageEventHandler ImageClicked, ImageDeleted, ImageCreated, ImageSized, ImageMoved;
        public event DocumentLinkEventHandler DocumentLinkClicked;
        public event HypertextLinkEventHandler HypertextLinkClicked;
        public event TextFrameEventHandler TextFrameDeactivated, TextFrameClicked, TextFrameDeleted, TextFrameCreated, TextFrameSized, TextFrameMoved;
        public event EventHandler InputPositionChanged;

        /// <summary>
        /// The collection always holds one page, whatever the text.
        /// </summary>
        public PageCollection GetPages() => new PageCollection();
        public void ResetContents() { Tables.Clear(); Text = string.Empty; }
        public void SelectAll() { Selection.Start = 0; Selection.Length = Text.Length; }
        public void Select(int start, int length) { Selection.Start = start; Selection.Length = length; }
        public void Refresh() => InvalidateVisual();

        public void Load(string fileName, StreamType type, LoadSettings settings) => Load(fileName, type);
        public void Load(byte[] data, BinaryStreamType type) => Load(data, type, null);
        /// <summary>
        /// The bytes go only to the inner server control and the shown text is emptied, so the
        /// control shows nothing after a binary load; the library's control shows the loaded
        /// document.
        /// </summary>
        public void Load(byte[] data, BinaryStreamType type, LoadSettings settings) { _Document.Load(data, type); Text = string.Empty; }
        public void Load(string text, StringStreamType type, LoadSettings settings) => Load(text, type);

        public void Save(string fileName, StreamType type) => Save(fileName, type, null);
        /// <summary>
        /// The text is written as plain text whatever stream type is named, unlike the library,
        /// which writes the given format.
        /// </summary>
        public void Save(string fileName, StreamType type, SaveSettings settings) => System.IO.File.WriteAllText(fileName, Text);
        public void Save(out string text, StringStreamType type) => Save(out text, type, null);
        public void Save(out string text, StringStreamType type, SaveSettings settings)
        {
            _Document.Load(Tables.Write(Text), StringStreamType.RichTextFormat);
            _Document.Save(out text, type, settings);
        }
        public void Save(out byte[] data, BinaryStreamType type) => Save(out data, type, null);
        /// <summary>
        /// The bytes are the UTF-8 plain text whatever binary type is named, where the library
        /// writes that format.
        /// </summary>
        public void Save(out byte[] data, BinaryStreamType type, SaveSettings settings) => data = System.Text.Encoding.UTF8.GetBytes(Text);

        public void Cut() { Copy(); Text = Text.Remove(Math.Min(Selection.Start, Text.Length), Math.Min(Selection.Length, Math.Max(0, Text.Length - Selection.Start))); }
        public void Copy() { if (Selection.Length > 0) System.Windows.Clipboard.SetText(Text.Substring(Math.Min(Selection.Start, Text.Length), Math.Min(Selection.Length, Math.Max(0, Text.Length - Selection.Start)))); }
        public void Paste() { if (System.Windows.Clipboard.ContainsText()) Text = Text.Insert(Math.Min(Selection.Start, Text.Length), System.Windows.Clipboard.GetText()); }
        /// <summary>
        /// The clipboard format is ignored and only plain text is pasted, unlike the library.
        /// </summary>
        public void Paste(ClipboardFormat format) => Paste();
        /// <summary>
        /// Undo and Redo do nothing here, while the library's control reverts and repeats editing
        /// steps.
        /// </summary>
        public void Undo() { }
        public void Redo() { }

        /// <summary>
        /// Neither Print overload prints in this stub, unlike the library's control.
        /// </summary>
        public void Print(string documentName, bool showDialog) { }
        public void Print(string documentName, System.Windows.Controls.PageRange pages, int copies, System.Printing.Collation collation) { }

        /// <summary>
        /// Find and Replace open no dialog here, unlike the library's control.
        /// </summary>
        public void Find() { }
        public void Replace() { }
        /// <summary>
        /// These dialogs are never shown and always answer Cancel, while the library's control
        /// shows them and returns what the user chose.
        /// </summary>
        public DialogResult FontDialog() => DialogResult.Cancel;
        public DialogResult ParagraphFormatDialog() => DialogResult.Cancel;
        public DialogResult TabDialog() => DialogResult.Cancel;
        public DialogResult ListFormatDialog() => DialogResult.Cancel;
        public DialogResult FormattingStylesDialog() => DialogResult.Cancel;
        public DialogResult SectionFormatDialog(int tab) => DialogResult.Cancel;
        public DialogResult TableFormatDialog() => DialogResult.Cancel;
        public DialogResult ObjectAttributesDialog() => DialogResult.Cancel;
        public DialogResult LanguageDialog() => DialogResult.Cancel;
        public DialogResult SpellCheckDialog() => DialogResult.Cancel;
    }

}

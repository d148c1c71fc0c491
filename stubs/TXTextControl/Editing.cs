// Stand-in for TX Text Control's document members that the text editor module calls (sections, headers and footers, fields, frames,
// images, lists, tables, proofing dictionaries): a plain stand-in for the text engine that keeps their values so that the module's code
// runs. A table's rows, columns and cells are added, removed, merged and split in the kept table; splitting a table in two is not done.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TXTextControl.WPF")]

namespace TXTextControl.Bookmarks { internal static class NamespaceMarker { } }

namespace TXTextControl.Proofing
{
    public class UserDictionary
    {
        public UserDictionary() { }
        public UserDictionary(string fileName) { FileName = fileName; }
        public string FileName { get; private set; }
        public string Name { get; set; }
        public System.Globalization.CultureInfo Language { get; set; }
        public bool IsEditable { get; set; }
        public bool IsGetSuggestionsEnabled { get; set; }
        public bool IsSpellCheckingEnabled { get; set; }
        /// <summary>Writes the dictionary file (its words are kept by the proofing engine, which is not rebuilt).</summary>
        public void Save() => Save(FileName);
        /// <summary>
        /// An existing file is left untouched and a missing one is written empty, while TX Spell's
        /// Save writes the dictionary's words to the file.
        /// </summary>
        public void Save(string fileName) { FileName = fileName; if (!System.IO.File.Exists(fileName)) System.IO.File.WriteAllText(fileName, string.Empty); }
    }
}

namespace TXTextControl
{
    public enum HeaderFooterType { Header = 1, Footer = 2, FirstPageHeader = 4, FirstPageFooter = 8, EvenPageHeader = 16, EvenPageFooter = 32, All = 63 }
    public enum HorizontalAlignment { Left, Center, Right, Justify }
    [Flags]
    public enum Frame { None = 0, LeftLine = 1, RightLine = 2, TopLine = 4, BottomLine = 8, BoxFrame = 15 }
    public enum ImageInsertionMode { AsCharacter, DisplaceText, AboveTheText, BelowTheText, DisplaceCompleteLines, MoveWithText, FixedOnPage }
    public enum ListType { None, Bulleted, Numbered, Structured }
    public enum ListFormatCharacter { None, Dot, Parenthesis, Bracket }
    public enum PDFImportSettings { GenerateLines, GenerateParagraphs, GenerateTextFrames }

    [Flags]
    public enum DocumentAccessPermissions : uint
    {
        AllowLowLevelPrinting = 4, AllowGeneralEditing = 8, AllowExtractContents = 16, AllowAuthoring = 32, AllowAuthoringFields = 256,
        AllowContentAccessibility = 512, AllowDocumentAssembly = 1024, AllowHighLevelPrinting = 2048, AllowAll = 0xFFFFFFFF
    }

    public class FrameBase
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public ImageInsertionMode InsertionMode { get; set; }
        public HorizontalAlignment Alignment { get; set; }
        public System.Drawing.Point Location { get; set; }
        public System.Drawing.Size Size { get; set; }
        public int ZOrder { get; set; }
    }

    public class Image : FrameBase
    {
        public Image() { }
        public Image(string fileName, int filterIndex) { FileName = fileName; }
        public string FileName { get; set; }
        public int ExportCompressionQuality { get; set; }
        public int ExportFilterIndex { get; set; }
        public ImageSaveMode SaveMode { get; set; }
    }

    public class TextFrame : FrameBase
    {
        public TextFrame() { }
        public TextFrame(System.Drawing.Size size) { Size = size; }
        public bool Sizeable { get; set; } = true;
        public bool Moveable { get; set; } = true;
        public int BorderWidth { get; set; }
        public int[] InternalMargins { get; set; } = new int[4];
        public Selection Selection { get; } = new Selection();
    }

    public class ImageEventArgs : EventArgs
    {
        public ImageEventArgs(Image image) { Image = image; }
        public Image Image { get; }
    }

    public class TextFrameEventArgs : EventArgs
    {
        public TextFrameEventArgs(TextFrame textFrame) { TextFrame = textFrame; }
        public TextFrame TextFrame { get; }
    }

    public class HypertextLinkEventArgs : EventArgs
    {
        public HypertextLinkEventArgs(HypertextLink link) { HypertextLink = link; }
        public HypertextLink HypertextLink { get; }
    }

    public class DocumentLinkEventArgs : EventArgs
    {
        public DocumentLinkEventArgs(DocumentLink link) { DocumentLink = link; }
        public DocumentLink DocumentLink { get; }
    }

    public class DocumentLink
    {
        public DocumentLink(string text, DocumentTarget target) { Text = text; DocumentTarget = target; }
        public string Text { get; set; }
        public DocumentTarget DocumentTarget { get; set; }
    }

    public delegate void ImageEventHandler(object sender, ImageEventArgs e);
    public delegate void TextFrameEventHandler(object sender, TextFrameEventArgs e);
    public delegate void HypertextLinkEventHandler(object sender, HypertextLinkEventArgs e);
    public delegate void DocumentLinkEventHandler(object sender, DocumentLinkEventArgs e);

    public class ListFormat
    {
        public ListFormat() { }
        public ListFormat(ListType type) { Type = type; }
        public ListType Type { get; set; }
        public ListFormatCharacter FormatCharacter { get; set; }
        public int FirstNumber { get; set; }
        public int LeftIndent { get; set; }
        public int HangingIndent { get; set; }
    }
}

namespace TXTextControl
{
    public enum EditMode { Edit, ReadAndSelect, ReadOnly, UsePassword }
    public enum ViewMode { PageView, DraftView, Draft = DraftView, Normal, SimpleControl }
    public enum InsertionMode { Insert, Overwrite }
    public enum TableAddPosition { Before, After }
    public enum SectionBreakKind { BeginAtNewPage, BeginAtNewLine }
    public enum TextFrameInsertionMode { AsCharacter, DisplaceText, DisplaceCompleteLines, AboveTheText, BelowTheText }
    [Flags]
    public enum ApplicationFieldFormat { MSWord = 1, Heiler = 2, MSWordTXFormFields = 4 }

    public class LoadSettings
    {
        public string DocumentBasePath { get; set; }
        public ApplicationFieldFormat ApplicationFieldFormat { get; set; }
    }

    /// <summary>A field of the document: its type, parameters and shown text.</summary>
    public class ApplicationField
    {
        public ApplicationField(string typeName) { TypeName = typeName; }
        public string TypeName { get; set; }
        public string Name { get; set; }
        public string Text { get; set; } = string.Empty;
        public string[] Parameters { get; set; } = new string[0];
        public bool Editable { get; set; }
        public bool DoubledInputPosition { get; set; }
        public bool ShowActivated { get; set; }
        public int Start { get; set; }
        public int Length => Text.Length;
    }

    public class ApplicationFieldCollection : IEnumerable
    {
        internal readonly List<ApplicationField> Items = new List<ApplicationField>();
        public int Count => Items.Count;
        public bool Add(ApplicationField field) { Items.Add(field); return true; }
        public void Remove(ApplicationField field) => Items.Remove(field);
        public void Remove(ApplicationField field, bool keepText) => Items.Remove(field);
        /// <summary>The field at the input position: the last one added.</summary>
        public ApplicationField GetItem() => Items.Count > 0 ? Items[Items.Count - 1] : null;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public interface IFormattedText
    {
        ApplicationFieldCollection ApplicationFields { get; }
        Selection Selection { get; set; }
    }

    public class PageNumberField
    {
        public int StartNumber { get; set; }
        public bool Editable { get; set; }
        public bool DoubledInputPosition { get; set; }
        public bool ShowActivated { get; set; }
    }

    public class PageNumberFieldCollection
    {
        private readonly List<PageNumberField> _Items = new List<PageNumberField>();
        public int Count => _Items.Count;
        public bool Add(PageNumberField field) { _Items.Add(field); return true; }
        public void Clear(bool keepText) => _Items.Clear();
    }

    public class HeaderFooter : IFormattedText
    {
        internal HeaderFooter(HeaderFooterType type) { Type = type; }
        public HeaderFooterType Type { get; }
        public PageNumberFieldCollection PageNumberFields { get; } = new PageNumberFieldCollection();
        public ApplicationFieldCollection ApplicationFields { get; } = new ApplicationFieldCollection();
        public Selection Selection { get; set; } = new Selection();
        /// <summary>
        /// Activate changes nothing and always answers true, while the library moves the input
        /// position into that header or footer.
        /// </summary>
        public bool Activate() => true;
    }

    public class HeaderFooterCollection : IEnumerable
    {
        private readonly List<HeaderFooter> _Items = new List<HeaderFooter>();
        public bool Add(HeaderFooterType type) { if (GetItem(type) == null) _Items.Add(new HeaderFooter(type)); return true; }
        public HeaderFooter GetItem(HeaderFooterType type) => _Items.Find(h => h.Type == type);
        public void Remove(HeaderFooterType type) => _Items.RemoveAll(h => h.Type == type);
        public IEnumerator GetEnumerator() => _Items.GetEnumerator();
    }

    public partial class Section
    {
        public int Number { get; internal set; } = 1;
        public int Start { get; internal set; } = 1;
        public HeaderFooterCollection HeadersAndFooters { get; } = new HeaderFooterCollection();
    }

    public partial class SectionFormat
    {
        public bool Landscape { get; set; }
        public int Columns { get; set; } = 1;
        public int ColumnDistance { get; set; }
        public bool EqualColumnWidth { get; set; } = true;
    }

    public partial class SectionCollection : IEnumerable
    {
        private readonly List<Section> _Sections = new List<Section>();
        private List<Section> Sections { get { if (_Sections.Count == 0) _Sections.Add(new Section(_Owner)); return _Sections; } }
        public int Count => Sections.Count;
        public Section this[int number] => Sections[number - 1];
        public bool Add(SectionBreakKind kind) { Sections.Add(new Section(_Owner) { Number = Sections.Count + 1 }); return true; }
        public IEnumerator GetEnumerator() => Sections.GetEnumerator();
    }

    public partial class InputPosition
    {
        public InputPosition(int page, int line, int column) { Page = page; Line = line; Column = column; }
        public int Page { get; } = 1;
        public int Line { get; } = 1;
        public int Column { get; }
        /// <summary>
        /// Location is always empty here, whereas the library gives the input position's place on
        /// the page.
        /// </summary>
        public System.Drawing.Point Location { get; } = System.Drawing.Point.Empty;
    }

    public class TextChar
    {
        public System.Drawing.Rectangle Bounds { get; } = System.Drawing.Rectangle.Empty;
    }

    public class TextCharCollection
    {
        private readonly Func<int> _Count;
        public TextCharCollection(Func<int> count) { _Count = count; }
        public int Count => _Count();
        /// <summary>
        /// Any index gives a new character with empty bounds, whereas the library gives that
        /// character and its place on the page.
        /// </summary>
        public TextChar this[int number] => new TextChar();
    }

    public class Line
    {
        public System.Drawing.Rectangle TextBounds { get; } = System.Drawing.Rectangle.Empty;
    }

    public class LineCollection : IEnumerable
    {
        /// <summary>
        /// The line count is fixed at 1 and each line has empty bounds, unlike the library, which
        /// counts the laid-out lines.
        /// </summary>
        public int Count => 1;
        public Line this[int number] => new Line();
        public IEnumerator GetEnumerator() { yield return new Line(); }
    }

    public class Page
    {
        public int Number { get; internal set; } = 1;
        public int Section { get; internal set; } = 1;
        public int Length { get; internal set; }
        public int Start { get; internal set; } = 1;
        public System.Drawing.Rectangle Bounds { get; } = System.Drawing.Rectangle.Empty;
        /// <summary>
        /// Every page has the same fixed text bounds and empty bounds here, however the section is
        /// formatted, while the library takes them from the page layout.
        /// </summary>
        public System.Drawing.Rectangle TextBounds { get; } = new System.Drawing.Rectangle(0, 0, 11906, 16838);
    }

    public class PageCollection : IEnumerable
    {
        private readonly List<Page> _Pages = new List<Page> { new Page() };
        public int Count => _Pages.Count;
        public Page this[int number] => _Pages[number - 1];
        public Page GetItem() => _Pages[0];
        public IEnumerator GetEnumerator() => _Pages.GetEnumerator();
    }

    public class ParagraphFormat
    {
        public HorizontalAlignment Alignment { get; set; }
        public int LeftIndent { get; set; }
        public int RightIndent { get; set; }
        public int SpaceBefore { get; set; }
        public int SpaceAfter { get; set; }
        public int LineSpacing { get; set; } = 100;
        public int HangingIndent { get; set; }
        public Frame Frame { get; set; }
    }

    public class InlineStyle
    {
        public InlineStyle(string name) { Name = name; }
        public string Name { get; }
        public System.Drawing.Color TextBackColor { get; set; }
    }

    public class InlineStyleCollection
    {
        private readonly List<InlineStyle> _Items = new List<InlineStyle>();
        public bool Add(InlineStyle style) { _Items.Add(style); return true; }
        public void Remove(string name) => _Items.RemoveAll(s => s.Name == name);
        public InlineStyle GetItem(string name) => _Items.Find(s => s.Name == name);
    }

    public partial class Selection
    {
        public bool Bold { get; set; }
        public int FontSize { get; set; }
        public string FontName { get; set; }
        public int Baseline { get; set; }
        public System.Drawing.Color ForeColor { get; set; }
        public System.Drawing.Color TextBackColor { get; set; }
        public ParagraphFormat ParagraphFormat { get; set; } = new ParagraphFormat();
        /// <summary>Replaces the selected text (set by the control that owns the selection).</summary>
        internal Action<string> Replace;
        public void Load(string text, StringStreamType type) => Load(text, type, null);
        /// <summary>
        /// Only the plain text of the loaded content is kept, so its formatting is dropped, whereas
        /// the library inserts it formatted.
        /// </summary>
        public void Load(string text, StringStreamType type, LoadSettings settings)
        {
            using (var Converter = new ServerTextControl())
            {
                Converter.Load(text, type);
                Converter.Save(out string Plain, StringStreamType.PlainText);
                Text = Plain;
            }
        }
        public void Load(string fileName, StreamType type) => Load(System.IO.File.ReadAllText(fileName), type == StreamType.PlainText ? StringStreamType.PlainText : type == StreamType.HTMLFormat ? StringStreamType.HTMLFormat : StringStreamType.RichTextFormat);
        /// <summary>
        /// The bytes are read as UTF-8 text whatever binary type is named, unlike the library,
        /// which imports that format.
        /// </summary>
        public void Load(byte[] data, BinaryStreamType type) => Text = System.Text.Encoding.UTF8.GetString(data);
        public ListFormat ListFormat { get; set; } = new ListFormat();
        private SectionFormat _SectionFormat;
        public SectionFormat SectionFormat { get => _SectionFormat ?? (_SectionFormat = new SectionFormat(new ServerTextControl())); set => _SectionFormat = value; }
        public void GrowFont() => FontSize += 20;
        public void ShrinkFont() => FontSize = Math.Max(20, FontSize - 20);
        public void IncreaseIndent() => ParagraphFormat.LeftIndent += 567;
        public void DecreaseIndent() => ParagraphFormat.LeftIndent = Math.Max(0, ParagraphFormat.LeftIndent - 567);
    }

    public partial class TableCell
    {
        /// <summary>Selects the cell: the table's commands then act on it.</summary>
        public bool Select() { _Table.Selected = new List<TableCell> { this }; return true; }
    }

    public partial class TableCellCollection
    {
        /// <summary>The cell at the input position: in a table the stand-in keeps it at the first cell.</summary>
        public TableCell GetItem() => _Table.Grid[0][0];
        /// <summary>The selected cells can be removed when each row keeps a cell.</summary>
        public bool CanRemove => _Table.Grid.TrueForAll(Row => Row.Exists(Cell => !_Table.SelectedCells.Contains(Cell)));
        /// <summary>Removes the selected cells: the cells right of them move left.</summary>
        public bool Remove()
        {
            if (!CanRemove) return false;
            List<TableCell> Selected = _Table.SelectedCells;
            foreach (List<TableCell> Row in _Table.Grid) Row.RemoveAll(Selected.Contains);
            return _Table.Changed();
        }
        public bool CanMerge => _Table.SelectedRow() != null;
        /// <summary>Merges selected cells side by side in a row into the first: it takes their texts as paragraphs and covers their columns.</summary>
        public bool Merge()
        {
            List<TableCell> Row = _Table.SelectedRow();
            if (Row == null) return false;
            List<TableCell> Merged = _Table.SelectedCells.OrderBy(Row.IndexOf).ToList();
            Merged[0].Span = Merged.Sum(Cell => Cell.Span);
            Merged[0].Text = string.Join("\n", Merged.Select(Cell => Cell.Text).Where(Text => Text.Length > 0));
            Row.RemoveAll(Cell => Cell != Merged[0] && Merged.Contains(Cell));
            return _Table.Changed();
        }
        /// <summary>A selected merged cell can be split again, one cell a column it covers.</summary>
        public bool CanSplit => _Table.SelectedCells.Count == 1 && _Table.SelectedCells[0].Span > 1;
        public bool Split()
        {
            if (!CanSplit) return false;
            TableCell Cell = _Table.SelectedCells[0];
            List<TableCell> Row = _Table.Grid.Find(Each => Each.Contains(Cell));
            for (; Cell.Span > 1; Cell.Span--) Row.Insert(Row.IndexOf(Cell) + 1, new TableCell(_Table));
            return _Table.Changed();
        }
    }

    public partial class TableColumn
    {
        /// <summary>Selects the cells in the column's place in each row.</summary>
        public bool Select()
        {
            int At = Table.Columns.Items.IndexOf(this);
            Table.Selected = Table.Grid.Where(Row => At < Row.Count).Select(Row => Row[At]).ToList();
            return true;
        }
    }

    public partial class TableColumnCollection
    {
        /// <summary>The column at the input position: the first.</summary>
        public TableColumn GetItem() => Items[0];
        public bool CanRemove => Items.Count > 1;
        /// <summary>Removes the column at the input position: its cell in each row, or its part of a merged cell.</summary>
        public bool Remove()
        {
            if (!CanRemove) return false;
            Items.RemoveAt(0);
            foreach (List<TableCell> Row in Table.Grid)
                if (Row[0].Span > 1) Row[0].Span--; else if (Row.Count > 1) Row.RemoveAt(0);
            return Table.Changed();
        }
        /// <summary>Adds a column before or after the one at the input position, with an empty cell in each row.</summary>
        public bool Add(TableAddPosition position)
        {
            int At = position == TableAddPosition.Before ? 0 : 1;
            Items.Insert(At, new TableColumn { Table = Table, Width = 300 });
            foreach (List<TableCell> Row in Table.Grid) Row.Insert(Math.Min(At, Row.Count), new TableCell(Table));
            return Table.Changed();
        }
    }

    public class TableRow
    {
        private readonly Table _Table;
        private readonly int _Index;
        internal TableRow(Table table, int index) { _Table = table; _Index = index; }
        public bool Select() { _Table.Selected = new List<TableCell>(_Table.Grid[_Index]); return true; }
    }

    public partial class TableRowCollection
    {
        /// <summary>The row at the input position: the first.</summary>
        public TableRow GetItem() => new TableRow(_Table, 0);
        public bool CanRemove => Count > 1;
        /// <summary>Removes the row at the input position.</summary>
        public bool Remove()
        {
            if (!CanRemove) return false;
            _Table.Grid.RemoveAt(0);
            return _Table.Changed();
        }
        /// <summary>Adds rows of empty cells, one a column, before or after the row at the input position.</summary>
        public bool Add(TableAddPosition position, int count)
        {
            if (count < 1) return false;
            for (int i = 0; i < count; i++) _Table.Grid.Insert(position == TableAddPosition.Before ? 0 : 1, _Table.NewRow());
            return _Table.Changed();
        }
    }

    public partial class Table
    {
        /// <summary>The selected cells; while none are, the cell at the input position.</summary>
        internal List<TableCell> Selected;
        internal List<TableCell> SelectedCells => Selected != null && Selected.Count > 0 ? Selected : new List<TableCell> { Grid[0][0] };
        /// <summary>The row of the selected cells when they are two or more side by side in it, else null.</summary>
        internal List<TableCell> SelectedRow()
        {
            List<TableCell> Cells = SelectedCells, Row = Grid.Find(Each => Each.Contains(Cells[0]));
            List<int> At = Cells.Select(Cell => Row.IndexOf(Cell)).ToList();
            return Cells.Count > 1 && !At.Contains(-1) && At.Max() - At.Min() == Cells.Count - 1 ? Row : null;
        }
        /// <summary>After its cells change the table is written anew, and the selection goes back to the input position.</summary>
        internal bool Changed()
        {
            Selected = null;
            Write();
            return true;
        }
        public bool Select() { Selected = Grid.SelectMany(Row => Row).ToList(); return true; }
        public bool MergeCells() => Cells.Merge();
        public bool SplitCells() => Cells.Split();
        /// <summary>Splitting a table in two is not done by this stand-in: it answers that nothing was done.</summary>
        public bool CanSplit => false;
        public bool Split(TableAddPosition position) => false;
    }
    public partial class TableCollection
    {
        public bool GridLines { get; set; }
        public Table GetItem() { foreach (Table Table in this) return Table; return null; }
        /// <summary>Removes the table at the input position (the first) with its mark.</summary>
        public bool Remove()
        {
            if (_Tables.Count == 0) return false;
            _Tables.RemoveAt(0);
            Unplace?.Invoke(0);
            return true;
        }
    }

    public partial class HypertextLink
    {
        public int ID { get; set; }
        public bool DoubledInputPosition { get; set; }
        public bool Deleteable { get; set; } = true;
        public bool Editable { get; set; } = true;
        public bool ShowActivated { get; set; }
    }

    public partial class HypertextLinkCollection
    {
        public HypertextLink GetItem() => Items.Count > 0 ? Items[Items.Count - 1] : null;
    }

    public partial class ServerTextControl
    {
        /// <summary>Text set on the selection is appended: the input position is the end of the document.</summary>
        public ServerTextControl() { Selection.Replace = Text => Append(Text, StringStreamType.PlainText, AppendSettings.None); }
        public System.Drawing.Font Font { get; set; }
        public LineCollection Lines { get; } = new LineCollection();
        /// <summary>
        /// Any type other than plain text is written as RTF, while the library writes the format
        /// that is named.
        /// </summary>
        public void Save(string fileName, StreamType type, SaveSettings settings)
        {
            Save(out string Text, type == StreamType.PlainText ? StringStreamType.PlainText : StringStreamType.RichTextFormat, settings);
            System.IO.File.WriteAllText(fileName, Text);
        }
        public void Save(out byte[] data, BinaryStreamType type) => Save(out data, type, null);
    }

    public partial class ParagraphCollection
    {
        /// <summary>The paragraph holding a 1-based text position, or null.</summary>
        public Paragraph GetItem(int textPosition) => Items.Find(p => p.Start < textPosition && textPosition <= p.Start + p.Length + 1);
    }
}

// Stand-in for TX Text Control's document building (append, paragraphs, selection, tables, sections): a plain
// stand-in for the text engine. Appended text goes into the kept RTF content as paragraphs, a table is written
// into it as an RTF table whose cells are rewritten when their text changes, and a hyperlink added to the
// collection is inserted as a HYPERLINK field at the end. Styles, fonts and colours are kept on their objects
// but not rendered; text positions count the content's plain text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace TXTextControl
{
    public enum MeasuringUnit { Twips, Millimeter, Centimeter, Inch, Point }

    [Flags]
    public enum AppendSettings { None = 0, UseDestinationFormat = 1, InsertAsNewTextFrame = 2, StartWithNewSection = 4 }

    [Flags]
    public enum FontUnderlineStyle { None = 0, Single = 1, SingleLine = Single, Double = 2, Dotted = 4, DottedLineHeavy = 8, HeavyLineUnderline = 16 }

    public enum VerticalAlignment { Top, Center, Bottom }

    public partial class InputPosition
    {
        public InputPosition(int textPosition) { TextPosition = textPosition; }
        public int TextPosition { get; }
    }

    public partial class Selection
    {
        internal ServerTextControl Owner;
        public Selection() { }
        public Selection(int start, int length) { Start = start; Length = length; }
        public string FormattingStyle { get; set; }
        public bool Italic { get; set; }
        public FontUnderlineStyle Underline { get; set; }
        /// <summary>The selected stretch of the document's plain text.</summary>
        public string Text
        {
            set { Replace?.Invoke(value); }
            get
            {
                string Plain = Owner?.PlainText ?? string.Empty;
                int From = Math.Max(0, Math.Min(Start, Plain.Length));
                return Plain.Substring(From, Math.Max(0, Math.Min(Length, Plain.Length - From)));
            }
        }
    }

    public partial class Paragraph
    {
        internal ServerTextControl Owner;
        public int Start { get; internal set; }
        internal int Length;
        /// <summary>Selects the paragraph's text.</summary>
        public void Select() { if (Owner != null) Owner.Selection = new Selection(Start, Length) { Owner = Owner }; }
    }

    public partial class HypertextLink
    {
        /// <summary>The length of the link's shown text.</summary>
        public int Length => Text?.Length ?? 0;
    }

    public partial class ParagraphCollection
    {
        public int Count => Items.Count;
        /// <summary>The paragraph at a 1-based index.</summary>
        public Paragraph this[int index] => Items[index - 1];
    }

    public class TableCellFormat
    {
        public Color BackColor { get; set; }
        public Color TopBorderColor { get; set; }
        public Color BottomBorderColor { get; set; }
        public Color LeftBorderColor { get; set; }
        public Color RightBorderColor { get; set; }
        public int TopBorderWidth { get; set; }
        public int BottomBorderWidth { get; set; }
        public int LeftBorderWidth { get; set; }
        public int RightBorderWidth { get; set; }
        public int TopTextDistance { get; set; }
        public int BottomTextDistance { get; set; }
        public int LeftTextDistance { get; set; }
        public int RightTextDistance { get; set; }
        public VerticalAlignment VerticalAlignment { get; set; }
    }

    public partial class TableCell
    {
        private readonly Table _Table;
        private string _Text = string.Empty;
        internal TableCell(Table table) { _Table = table; }
        public TableCellFormat CellFormat { get; set; } = new TableCellFormat();
        public string Text { get => _Text; set { _Text = value ?? string.Empty; _Table.Write(); } }
        /// <summary>The 1-based position of the cell's text in the document.</summary>
        public int Start => _Table.CellStart(this);
        public int Length => _Text.Length;
    }

    public partial class TableColumn
    {
        public int Width { get; set; }
    }

    public partial class TableCellCollection
    {
        private readonly TableCell[,] _Cells;
        internal TableCellCollection(TableCell[,] cells) { _Cells = cells; }
        public TableCell GetItem(int row, int column) => _Cells[row - 1, column - 1];
    }

    public partial class TableColumnCollection
    {
        internal readonly List<TableColumn> Items = new List<TableColumn>();
        public int Count => Items.Count;
        public TableColumn GetItem(int column) => Items[column - 1];
    }

    public partial class TableRowCollection
    {
        internal TableRowCollection(int count) { Count = count; }
        public int Count { get; }
    }

    public partial class Table
    {
        private readonly ServerTextControl _Owner;
        private readonly TableCell[,] _Cells;
        /// <summary>A table of the WPF control, which keeps no document of its own.</summary>
        internal Table(int id, int rows, int columns) : this(null, columns, rows, id) { }

        internal Table(ServerTextControl owner, int columns, int rows, int id)
        {
            _Owner = owner;
            ID = id;
            _Cells = new TableCell[rows, columns];
            for (int r = 0; r < rows; r++)
                for (int c = 0; c < columns; c++)
                    _Cells[r, c] = new TableCell(this);
            Cells = new TableCellCollection(_Cells);
            Rows = new TableRowCollection(rows);
            for (int c = 0; c < columns; c++) Columns.Items.Add(new TableColumn { Width = 300 });
        }
        public int ID { get; }
        public TableCellCollection Cells { get; }
        public TableColumnCollection Columns { get; } = new TableColumnCollection();
        public TableRowCollection Rows { get; }

        private string Marker => "{\\*\\txtable" + ID + "}";
        private string EndMarker => "{\\*\\txtableend" + ID + "}";

        /// <summary>Rewrites the table's RTF between its markers in the document.</summary>
        internal void Write()
        {
            if (_Owner == null) return;
            var Rtf = new StringBuilder(Marker);
            for (int r = 0; r < Rows.Count; r++)
            {
                Rtf.Append("\\trowd");
                int Right = 0;
                foreach (TableColumn Column in Columns.Items) Rtf.Append("\\cellx").Append(Right += Math.Max(1, Column.Width) * 57);
                for (int c = 0; c < Columns.Count; c++) Rtf.Append("\\pard\\intbl ").Append(ServerTextControl.Escape(_Cells[r, c].Text)).Append("\\cell ");
                Rtf.Append("\\row ");
            }
            Rtf.Append("\\pard").Append(EndMarker);
            _Owner.ReplaceSegment(Marker, EndMarker, Rtf.ToString());
        }

        /// <summary>The cell's 1-based position in the document's plain text: the table's start plus the cells before it, each ended by one character.</summary>
        internal int CellStart(TableCell cell)
        {
            int Position = _Owner.PlainTextBefore(Marker) + 1;
            foreach (TableCell Each in _Cells)
            {
                if (Each == cell) return Position;
                Position += Each.Length + 1;
            }
            return Position;
        }
    }

    public class TableBaseCollection : IEnumerable
    {
        private readonly ServerTextControl _Owner;
        private readonly List<Table> _Tables = new List<Table>();
        internal TableBaseCollection(ServerTextControl owner) { _Owner = owner; }
        public int Count => _Tables.Count;
        /// <summary>Adds a table at the end of the document, its column count first.</summary>
        public bool Add(int columns, int rows, int id)
        {
            if (rows < 1 || columns < 1 || GetItem(id) != null) return false;
            var Table = new Table(_Owner, columns, rows, id);
            _Owner.AppendRtf("{\\*\\txtable" + id + "}{\\*\\txtableend" + id + "}");
            _Tables.Add(Table);
            Table.Write();
            return true;
        }
        public Table GetItem(int id) => _Tables.Find(t => t.ID == id);
        public IEnumerator GetEnumerator() => _Tables.GetEnumerator();
    }

    /// <summary>The tables of the WPF control (TXTextControl.WPF), its row count first.</summary>
    public partial class TableCollection : IEnumerable
    {
        private readonly List<Table> _Tables = new List<Table>();
        public int Count => _Tables.Count;
        public bool Add(int rows, int columns) => Add(rows, columns, _Tables.Count + 1);
        public bool Add(int rows, int columns, int id)
        {
            if (rows < 1 || columns < 1) return false;
            _Tables.Add(new Table(id, rows, columns));
            return true;
        }
        public IEnumerator GetEnumerator() => _Tables.GetEnumerator();
    }

    public class PageSize
    {
        internal PageSize(double width, double height) { Width = width; Height = height; }
        public double Width { get; }
        public double Height { get; }
    }

    public partial class PageMargins
    {
        internal PageMargins(double margin) { Left = Right = Top = Bottom = margin; }
        public double Left { get; }
        public double Right { get; }
        public double Top { get; }
        public double Bottom { get; }
    }

    public partial class SectionFormat
    {
        internal SectionFormat(ServerTextControl owner)
        {
            // A4 with 25 mm margins, in the control's page unit.
            double Factor = owner.PageUnit == MeasuringUnit.Millimeter ? 1 : owner.PageUnit == MeasuringUnit.Centimeter ? 0.1 : owner.PageUnit == MeasuringUnit.Inch ? 1 / 25.4 : owner.PageUnit == MeasuringUnit.Point ? 72 / 25.4 : 1440 / 25.4;
            PageSize = new PageSize(210 * Factor, 297 * Factor);
            PageMargins = new PageMargins(25 * Factor);
        }
        public PageSize PageSize { get; }
        public PageMargins PageMargins { get; }
    }

    public partial class Section
    {
        internal Section(ServerTextControl owner) { Format = new SectionFormat(owner); }
        public SectionFormat Format { get; }
    }

    public partial class SectionCollection
    {
        private readonly ServerTextControl _Owner;
        internal SectionCollection(ServerTextControl owner) { _Owner = owner; }
        /// <summary>The section at the input position: the document has one.</summary>
        public Section GetItem() => new Section(_Owner);
    }

    public partial class ServerTextControl
    {
        private TableBaseCollection _Tables;

        public MeasuringUnit PageUnit { get; set; }
        public TableBaseCollection Tables => _Tables ?? (_Tables = new TableBaseCollection(this));
        private SectionCollection _Sections;
        public SectionCollection Sections => _Sections ?? (_Sections = new SectionCollection(this));
        /// <summary>The input position is the end of the document.</summary>
        public InputPosition InputPosition => new InputPosition(PlainText.Length);

        internal string PlainText => _Blob != null ? string.Empty : RtfToPlainText(Regex.Replace(_Text, @"\\cell\b ?|\\par\b ?|\\row\b ?", "\n"));

        /// <summary>Appends text as new paragraphs at the end of the document.</summary>
        public void Append(string text, StringStreamType type, AppendSettings settings)
        {
            string Rtf;
            if (type == StringStreamType.PlainText)
            {
                var Body = new StringBuilder();
                foreach (string Line in (text ?? string.Empty).Replace("\r\n", "\n").Split('\n')) Body.Append("\\pard ").Append(Escape(Line)).Append("\\par ");
                Rtf = Body.ToString();
            }
            else
            {
                Rtf = RtfBody(text ?? string.Empty);
            }
            int Before = PlainText.Length;
            AppendRtf(Rtf);
            string Added = PlainText.Substring(Math.Min(Before, PlainText.Length));
            int Start = Before;
            foreach (string Line in Added.TrimEnd('\n').Split('\n'))
            {
                Paragraphs.Items.Add(new Paragraph { Owner = this, Start = Start, Length = Line.Length });
                Start += Line.Length + 1;
            }
        }

        internal static string Escape(string text) => EscapeRtf(text);

        internal void AppendRtf(string rtf)
        {
            if (!_Text.StartsWith("{\\rtf")) _Text = "{\\rtf1\\ansi\\deff0 }";
            int End = _Text.LastIndexOf('}');
            _Text = _Text.Substring(0, End) + rtf + _Text.Substring(End);
        }

        internal void ReplaceSegment(string startMarker, string endMarker, string rtf)
        {
            int From = _Text.IndexOf(startMarker, StringComparison.Ordinal);
            int To = _Text.IndexOf(endMarker, From, StringComparison.Ordinal) + endMarker.Length;
            _Text = _Text.Substring(0, From) + rtf + _Text.Substring(To);
        }

        internal int PlainTextBefore(string marker)
        {
            int At = _Text.IndexOf(marker, StringComparison.Ordinal);
            return At < 0 ? 0 : RtfToPlainText(Regex.Replace(_Text.Substring(0, At) + "}", @"\\cell\b ?|\\par\b ?|\\row\b ?", "\n")).Length;
        }

        /// <summary>Inserts a link added to HypertextLinks as a HYPERLINK field at the end of the document.</summary>
        internal void InsertLink(HypertextLink link)
        {
            string Field = string.Format("{{\\field{{\\*\\fldinst{{HYPERLINK \"{0}\"}}}}{{\\fldrslt{{{1}}}}}}}", link.Target, EscapeRtf(link.Text));
            if (!_Text.StartsWith("{\\rtf")) _Text = "{\\rtf1\\ansi\\deff0 }";
            int End = _Text.LastIndexOf('}');
            _Text = _Text.Substring(0, End) + Field + _Text.Substring(End);
            link.Start = End;
            link.FieldLength = Field.Length;
        }

        /// <summary>The content of an RTF document without its header groups and outer braces.</summary>
        private static string RtfBody(string rtf)
        {
            if (!rtf.StartsWith("{\\rtf")) return EscapeRtf(rtf);
            string Body = rtf.Substring(1, rtf.LastIndexOf('}') - 1);
            foreach (string Group in new[] { "{\\fonttbl", "{\\colortbl", "{\\stylesheet", "{\\*\\generator", "{\\info" })
            {
                int At = Body.IndexOf(Group, StringComparison.Ordinal);
                if (At >= 0) Body = Body.Remove(At, GroupEnd(Body, At) - At);
            }
            return Regex.Replace(Body, @"^\\rtf\d+", string.Empty);
        }
    }
}

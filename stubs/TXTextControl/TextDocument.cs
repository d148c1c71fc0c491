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
using System.Linq;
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
        /// <summary>How many of the table's columns the cell covers: more than one once cells are merged.</summary>
        internal int Span = 1;
        public TableCellFormat CellFormat { get; set; } = new TableCellFormat();
        public string Text { get => _Text; set { _Text = value ?? string.Empty; _Table.Write(); } }
        /// <summary>The 1-based position of the cell's text in the document.</summary>
        public int Start => _Table.CellStart(this);
        public int Length => _Text.Length;
    }

    public partial class TableColumn
    {
        internal Table Table;
        public int Width { get; set; }
    }

    public partial class TableCellCollection
    {
        private readonly Table _Table;
        internal TableCellCollection(Table table) { _Table = table; }
        public TableCell GetItem(int row, int column) => _Table.Grid[row - 1][column - 1];
    }

    public partial class TableColumnCollection
    {
        internal Table Table;
        internal readonly List<TableColumn> Items = new List<TableColumn>();
        public int Count => Items.Count;
        public TableColumn GetItem(int column) => Items[column - 1];
    }

    public partial class TableRowCollection
    {
        private readonly Table _Table;
        internal TableRowCollection(Table table) { _Table = table; }
        public int Count => _Table.Grid.Count;
    }

    public partial class Table
    {
        private readonly ServerTextControl _Owner;
        /// <summary>The rows of cells; a row with merged cells holds fewer than the table has columns.</summary>
        internal readonly List<List<TableCell>> Grid = new List<List<TableCell>>();
        /// <summary>A table of the WPF control, which keeps no document of its own.</summary>
        internal Table(int id, int rows, int columns) : this(null, columns, rows, id) { }

        internal Table(ServerTextControl owner, int columns, int rows, int id)
        {
            _Owner = owner;
            ID = id;
            Cells = new TableCellCollection(this);
            Rows = new TableRowCollection(this);
            Columns.Table = this;
            for (int c = 0; c < columns; c++) Columns.Items.Add(new TableColumn { Table = this, Width = 300 });
            for (int r = 0; r < rows; r++) Grid.Add(NewRow());
        }
        public int ID { get; }
        public TableCellCollection Cells { get; }
        public TableColumnCollection Columns { get; } = new TableColumnCollection();
        public TableRowCollection Rows { get; }

        private string Marker => "{\\*\\txtable" + ID + "}";
        private string EndMarker => "{\\*\\txtableend" + ID + "}";

        /// <summary>A row of empty cells, one a column.</summary>
        internal List<TableCell> NewRow()
        {
            var Row = new List<TableCell>();
            for (int c = 0; c < Columns.Count; c++) Row.Add(new TableCell(this));
            return Row;
        }

        /// <summary>The table as RTF between its markers, each cell as wide as the columns it covers.</summary>
        internal string Rtf
        {
            get
            {
                var Rtf = new StringBuilder(Marker);
                foreach (List<TableCell> Row in Grid)
                {
                    Rtf.Append("\\trowd");
                    int Column = 0, Right = 0;
                    foreach (TableCell Cell in Row)
                    {
                        for (int i = 0; i < Cell.Span && Column < Columns.Count; i++) Right += Math.Max(1, Columns.Items[Column++].Width) * 57;
                        Rtf.Append("\\cellx").Append(Right);
                    }
                    foreach (TableCell Cell in Row) Rtf.Append("\\pard\\intbl ").Append(ServerTextControl.Escape(Cell.Text)).Append("\\cell ");
                    Rtf.Append("\\row ");
                }
                return Rtf.Append("\\pard").Append(EndMarker).ToString();
            }
        }

        /// <summary>Told when the table changes (the WPF control raises its Changed event).</summary>
        internal Action Edited;

        /// <summary>Rewrites the table's RTF between its markers in the document.</summary>
        internal void Write()
        {
            if (_Owner != null) _Owner.ReplaceSegment(Marker, EndMarker, Rtf);
            Edited?.Invoke();
        }

        /// <summary>The cell's 1-based position in the document's plain text: the table's start plus the cells before it, each ended by one character.</summary>
        internal int CellStart(TableCell cell)
        {
            int Position = _Owner.PlainTextBefore(Marker) + 1;
            foreach (List<TableCell> Row in Grid)
                foreach (TableCell Each in Row)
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

    /// <summary>
    /// The tables of the WPF control (TXTextControl.WPF), its row count first. The control's text holds a mark where each
    /// table stands; the tables are in the order of their marks, and are written into its RTF there.
    /// </summary>
    public partial class TableCollection : IEnumerable
    {
        /// <summary>The character that stands for a table in the control's text.</summary>
        internal const char Mark = '\uFFFC';
        private static readonly Regex TableRtf = new Regex(@"(\{\\\*\\txtable\d+\})?(\\trowd(?:(?!\\trowd).)*?\\row\b ?)+(\\pard\b)?(\{\\\*\\txtableend\d+\})?", RegexOptions.Singleline);
        private static readonly Regex RowRtf = new Regex(@"\\trowd((?:(?!\\trowd).)*?)\\row\b", RegexOptions.Singleline);
        private readonly List<Table> _Tables = new List<Table>();
        /// <summary>Puts a table's mark at the control's input position and gives the number of marks before it.</summary>
        internal Func<int> Place;
        /// <summary>Takes the mark of the table at an index out of the control's text.</summary>
        internal Action<int> Unplace;
        /// <summary>Told when a table changes.</summary>
        internal Action Edited;
        public int Count => _Tables.Count;
        public bool Add(int rows, int columns) => Add(rows, columns, _Tables.Count + 1);
        public bool Add(int rows, int columns, int id)
        {
            if (rows < 1 || columns < 1) return false;
            _Tables.Insert(Place?.Invoke() ?? _Tables.Count, new Table(id, rows, columns) { Edited = () => Edited?.Invoke() });
            return true;
        }
        public IEnumerator GetEnumerator() => _Tables.GetEnumerator();
        internal void Clear() => _Tables.Clear();

        /// <summary>Takes the tables of an RTF document as the collection's tables and gives the RTF with a mark in the place of each.</summary>
        internal string Read(string rtf)
        {
            return TableRtf.Replace(rtf, Found =>
            {
                var Table = new Table(_Tables.Count + 1, 0, 0);
                var Rows = new List<KeyValuePair<int[], string[]>>();
                var Bounds = new SortedSet<int>();
                foreach (Match Row in RowRtf.Matches(Found.Value))
                {
                    int[] Rights = Regex.Matches(Row.Groups[1].Value, @"\\cellx(-?\d+)").Cast<Match>().Select(m => int.Parse(m.Groups[1].Value)).ToArray();
                    string[] Texts = Regex.Split(Row.Groups[1].Value, @"\\cell\b ?");
                    Rows.Add(new KeyValuePair<int[], string[]>(Rights, Texts.Take(Texts.Length - 1).ToArray()));
                    Bounds.UnionWith(Rights);
                }
                // The columns are the cells' right edges in all rows; a cell covers the columns up to its own right edge.
                int Left = 0;
                foreach (int Bound in Bounds) { Table.Columns.Items.Add(new TableColumn { Table = Table, Width = Math.Max(1, (Bound - Left) / 57) }); Left = Bound; }
                foreach (var Row in Rows)
                {
                    var Cells = new List<TableCell>();
                    for (int c = 0; c < Row.Value.Length; c++)
                    {
                        int From = c > 0 && c <= Row.Key.Length ? Row.Key[c - 1] : 0, To = c < Row.Key.Length ? Row.Key[c] : From;
                        Cells.Add(new TableCell(Table) { Span = Math.Max(1, Bounds.Count(b => b > From && b <= To)), Text = ServerTextControl.ToPlainText(Row.Value[c]) });
                    }
                    if (Cells.Count > 0) Table.Grid.Add(Cells);
                }
                if (Table.Grid.Count == 0) return Found.Value;
                while (Table.Columns.Count < Table.Grid.Max(r => r.Count)) Table.Columns.Items.Add(new TableColumn { Table = Table, Width = 300 });
                Table.Edited = () => Edited?.Invoke();
                _Tables.Add(Table);
                return "\\u65532?";
            });
        }

        /// <summary>The control's text as an RTF document, each table written at its mark.</summary>
        internal string Write(string text)
        {
            var Rtf = new StringBuilder("{\\rtf1\\ansi\\deff0\\pard ");
            string[] Parts = text.Split(Mark);
            for (int i = 0; i < Parts.Length; i++)
                Rtf.Append(i > 0 && i <= _Tables.Count ? _Tables[i - 1].Rtf : string.Empty).Append(ServerTextControl.Escape(Parts[i]));
            return Rtf.Append("\\par}").ToString();
        }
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

        internal string PlainText => _Blob != null ? string.Empty : ToPlainText(_Text);

        /// <summary>The text of RTF content, its paragraphs, cells and rows each ended by a line break.</summary>
        internal static string ToPlainText(string rtf) => RtfToPlainText(Regex.Replace(rtf, @"\\cell\b ?|\\par\b ?|\\row\b ?", "\\u10?"));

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
            return At < 0 ? 0 : ToPlainText(_Text.Substring(0, At) + "}").Length;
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

// Stand-in for Telerik UI for WPF (rich-text document model): RadDocument with sections, paragraphs, spans
// and tables, as the parts build and read them; only the members the parts use.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.UI.TextDecorations.DecorationProviders;

namespace Telerik.Windows.Documents { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Documents.UI { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Documents.UI.Extensibility { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Documents.Proofing
{
    /// <summary>The en-US spelling dictionary offered to the rich text box (it holds no words here).</summary>
    public class RadEn_USDictionary { }
}

namespace Telerik.Windows.Documents.Model.EditingCore { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Documents.UI.TextDecorations.DecorationProviders
{
    /// <summary>
    /// Plain object tree for rich-text documents: no layout, measuring, editing or rendering
    /// happens here, so formatting values are only stored and copied. CreateDeepCopy clones each
    /// element memberwise and rebuilds its child collections, so a copy shares no collection with
    /// its source, and RadDocument's copy keeps only its sections. UnderlineTypes.Line is a bare
    /// marker object that draws nothing.
    /// </summary>
    public interface IUnderlineUIDecorationProvider { }

    public static class UnderlineTypes
    {
        private class LineDecoration : IUnderlineUIDecorationProvider { }

        public static readonly IUnderlineUIDecorationProvider Line = new LineDecoration();
    }
}

namespace Telerik.Windows.Documents.Layout
{
    public struct Padding
    {
        public Padding(double left, double top, double right, double bottom)
            : this()
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public double Left { get; private set; }
        public double Top { get; private set; }
        public double Right { get; private set; }
        public double Bottom { get; private set; }
    }

    public enum RadVerticalAlignment
    {
        Top,
        Center,
        Bottom
    }

    public enum RadTextAlignment
    {
        Left,
        Center,
        Right,
        Justify
    }
}

namespace Telerik.Windows.Documents.Model
{
    public abstract class DocumentElement
    {
        /// <summary>A copy of the element and all it holds, free of any document.</summary>
        public abstract DocumentElement CreateDeepCopy();
    }

    public abstract class Block : DocumentElement { }

    public abstract class Inline : DocumentElement
    {
        public abstract string Text { get; set; }
    }

    public class Span : Inline
    {
        public Span() { }

        public Span(string text)
        {
            Text = text;
        }

        public override string Text { get; set; }
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; } = 12;
        public FontWeight FontWeight { get; set; } = FontWeights.Normal;
        public FontStyle FontStyle { get; set; } = FontStyles.Normal;
        public Color ForeColor { get; set; } = Colors.Black;
        public IUnderlineUIDecorationProvider UnderlineDecoration { get; set; }
        public Color UnderlineColor { get; set; }

        public override DocumentElement CreateDeepCopy()
        {
            return (Span)MemberwiseClone();
        }
    }

    public class Paragraph : Block
    {
        public Paragraph()
        {
            Inlines = new Collection<Inline>();
        }

        public Collection<Inline> Inlines { get; private set; }
        public double SpacingAfter { get; set; }
        public double SpacingBefore { get; set; }
        public double LeftIndent { get; set; }
        public double FirstLineIndent { get; set; }
        public RadTextAlignment TextAlignment { get; set; }
        public Color? Background { get; set; }

        public override DocumentElement CreateDeepCopy()
        {
            var copy = (Paragraph)MemberwiseClone();
            copy.Inlines = new Collection<Inline>(Inlines.Select(i => (Inline)i.CreateDeepCopy()).ToList());
            return copy;
        }
    }

    public enum TableWidthUnitType
    {
        Auto,
        Fixed,
        Percent
    }

    public class TableWidthUnit
    {
        public TableWidthUnit(TableWidthUnitType type, float value)
        {
            Type = type;
            Value = value;
        }

        public TableWidthUnitType Type { get; private set; }
        public float Value { get; private set; }
    }

    public class TableCell : DocumentElement
    {
        public TableCell()
        {
            Blocks = new Collection<Block>();
        }

        public Collection<Block> Blocks { get; private set; }
        public Padding Padding { get; set; }
        public RadVerticalAlignment VerticalAlignment { get; set; }
        public Color? Background { get; set; }
        public int ColumnSpan { get; set; } = 1;

        public override DocumentElement CreateDeepCopy()
        {
            var copy = (TableCell)MemberwiseClone();
            copy.Blocks = new Collection<Block>(Blocks.Select(b => (Block)b.CreateDeepCopy()).ToList());
            return copy;
        }
    }

    public class TableRow : DocumentElement
    {
        public TableRow()
        {
            Cells = new Collection<TableCell>();
        }

        public Collection<TableCell> Cells { get; private set; }

        public override DocumentElement CreateDeepCopy()
        {
            var copy = (TableRow)MemberwiseClone();
            copy.Cells = new Collection<TableCell>(Cells.Select(c => (TableCell)c.CreateDeepCopy()).ToList());
            return copy;
        }
    }

    public class Table : Block
    {
        private Dictionary<int, TableWidthUnit> _ColumnWidths = new Dictionary<int, TableWidthUnit>();

        public Table()
        {
            Rows = new Collection<TableRow>();
        }

        public Collection<TableRow> Rows { get; private set; }
        public double TableIndent { get; set; }

        public void SetGridColumnWidth(int gridColumnIndex, TableWidthUnit width)
        {
            _ColumnWidths[gridColumnIndex] = width;
        }

        public TableWidthUnit GetGridColumnWidth(int gridColumnIndex)
        {
            TableWidthUnit width;
            return _ColumnWidths.TryGetValue(gridColumnIndex, out width) ? width : null;
        }

        public override DocumentElement CreateDeepCopy()
        {
            var copy = (Table)MemberwiseClone();
            copy.Rows = new Collection<TableRow>(Rows.Select(r => (TableRow)r.CreateDeepCopy()).ToList());
            copy._ColumnWidths = new Dictionary<int, TableWidthUnit>(_ColumnWidths);
            return copy;
        }
    }

    public class Section : DocumentElement
    {
        public Section()
        {
            Blocks = new Collection<Block>();
        }

        public Collection<Block> Blocks { get; private set; }

        public override DocumentElement CreateDeepCopy()
        {
            var copy = (Section)MemberwiseClone();
            copy.Blocks = new Collection<Block>(Blocks.Select(b => (Block)b.CreateDeepCopy()).ToList());
            return copy;
        }
    }

    public class RadDocument : DocumentElement
    {
        public RadDocument()
        {
            Sections = new Collection<Section>();
        }

        public Collection<Section> Sections { get; private set; }

        /// <summary>All paragraphs in reading order, those in table cells included.</summary>
        public IEnumerable<Paragraph> EnumerateParagraphs()
        {
            return Sections.SelectMany(s => Paragraphs(s.Blocks));
        }

        private static IEnumerable<Paragraph> Paragraphs(IEnumerable<Block> blocks)
        {
            foreach (Block block in blocks)
            {
                if (block is Paragraph)
                    yield return (Paragraph)block;
                else if (block is Table)
                    foreach (TableCell cell in ((Table)block).Rows.SelectMany(r => r.Cells))
                        foreach (Paragraph paragraph in Paragraphs(cell.Blocks))
                            yield return paragraph;
            }
        }

        public override DocumentElement CreateDeepCopy()
        {
            var copy = new RadDocument();
            foreach (Section section in Sections)
                copy.Sections.Add((Section)section.CreateDeepCopy());
            return copy;
        }

        /// <summary>A document of one section holding one paragraph per line of the text.</summary>
        internal static RadDocument FromLines(IEnumerable<string> lines)
        {
            var document = new RadDocument();
            var section = new Section();
            document.Sections.Add(section);
            foreach (string line in lines)
            {
                var paragraph = new Paragraph();
                if (line.Length > 0)
                    paragraph.Inlines.Add(new Span(line));
                section.Blocks.Add(paragraph);
            }
            return document;
        }
    }
}

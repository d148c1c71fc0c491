// Stand-in for Telerik UI for WPF (rich-text format providers): plain text, RTF, HTML and DOCX import and
// export of the stand-in's document model, done simply (text, paragraphs, bold/italic/size, tables as cells);
// only the members the parts use.
using System;
using System.Globalization;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Telerik.Windows.Documents.Layout;
using Telerik.Windows.Documents.Model;

namespace Telerik.Windows.Documents.FormatProviders
{
    /// <summary>
    /// Imitates Telerik's rich-text format providers, turning the stub's RadDocument model into
    /// plain text, RTF, HTML and DOCX and back again. The base classes send byte-array and stream
    /// import to the abstract methods, and the text-based providers read and write UTF-8 strings.
    /// Each format keeps much less than Telerik's providers do.
    /// </summary>
    public abstract class DocumentFormatProviderBase
    {
        public abstract RadDocument Import(Stream input);

        public abstract void Export(RadDocument document, Stream output);

        public RadDocument Import(byte[] input)
        {
            using (var stream = new MemoryStream(input))
                return Import(stream);
        }
    }

    public abstract class TextBasedFormatProviderBase : DocumentFormatProviderBase
    {
        public abstract RadDocument Import(string input);

        public abstract string Export(RadDocument document);

        public override RadDocument Import(Stream input)
        {
            using (var reader = new StreamReader(input, Encoding.UTF8, true))
                return Import(reader.ReadToEnd());
        }

        public override void Export(RadDocument document, Stream output)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(Export(document));
            output.Write(bytes, 0, bytes.Length);
        }

        internal static string PlainText(Paragraph paragraph)
        {
            return string.Concat(paragraph.Inlines.Select(i => i.Text));
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Txt
{
    public class TxtFormatProvider : TextBasedFormatProviderBase
    {
        public override RadDocument Import(string input)
        {
            return RadDocument.FromLines((input ?? string.Empty).Replace("\r\n", "\n").Split('\n'));
        }

        public RadDocument Import(Stream input, Encoding encoding)
        {
            using (var reader = new StreamReader(input, encoding))
                return Import(reader.ReadToEnd());
        }

        public override string Export(RadDocument document)
        {
            return string.Join("\r\n", document.EnumerateParagraphs().Select(PlainText));
        }

        public string Export(RadDocument document, Encoding encoding)
        {
            return Export(document);
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Rtf
{
    /// <summary>RTF: reads text, paragraphs, bold and italic, skipping the header tables; writes the same back.</summary>
    public class RtfFormatProvider : TextBasedFormatProviderBase
    {
        private static readonly string[] SkippedDestinations =
            { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "headerl", "headerr", "footerl", "footerr", "listtable", "listoverridetable", "generator", "themedata", "datastore", "latentstyles" };

        private class State
        {
            public bool Bold;
            public bool Italic;
            public double FontSize = 12;
            public bool Skip;
            public State Clone() { return (State)MemberwiseClone(); }
        }

        public override RadDocument Import(string input)
        {
            var document = new RadDocument();
            var section = new Section();
            document.Sections.Add(section);
            var paragraph = new Paragraph();
            var text = new StringBuilder();
            var stack = new System.Collections.Generic.Stack<State>();
            var state = new State();
            Encoding ansi = Encoding.GetEncoding(1252);
            int i = 0;
            input = input ?? string.Empty;

            Action flush = () =>
            {
                if (text.Length == 0)
                    return;
                paragraph.Inlines.Add(new Span(text.ToString())
                {
                    FontWeight = state.Bold ? FontWeights.Bold : FontWeights.Normal,
                    FontStyle = state.Italic ? FontStyles.Italic : FontStyles.Normal,
                    FontSize = state.FontSize
                });
                text.Clear();
            };

            while (i < input.Length)
            {
                char c = input[i];
                if (c == '{')
                {
                    flush();
                    stack.Push(state.Clone());
                    i++;
                }
                else if (c == '}')
                {
                    flush();
                    if (stack.Count > 0)
                        state = stack.Pop();
                    i++;
                }
                else if (c == '\\')
                {
                    i++;
                    if (i >= input.Length)
                        break;
                    char next = input[i];
                    if (next == '\\' || next == '{' || next == '}')
                    {
                        if (!state.Skip)
                            text.Append(next);
                        i++;
                    }
                    else if (next == '\'')
                    {
                        if (!state.Skip && i + 2 < input.Length)
                            text.Append(ansi.GetString(new[] { byte.Parse(input.Substring(i + 1, 2), NumberStyles.HexNumber) }));
                        i += 3;
                    }
                    else if (next == '*')
                    {
                        state.Skip = true;
                        i++;
                    }
                    else if (char.IsLetter(next))
                    {
                        int start = i;
                        while (i < input.Length && char.IsLetter(input[i]))
                            i++;
                        string word = input.Substring(start, i - start);
                        int numberStart = i;
                        if (i < input.Length && input[i] == '-')
                            i++;
                        while (i < input.Length && char.IsDigit(input[i]))
                            i++;
                        int? number = i > numberStart ? int.Parse(input.Substring(numberStart, i - numberStart), CultureInfo.InvariantCulture) : (int?)null;
                        if (i < input.Length && input[i] == ' ')
                            i++;
                        if (SkippedDestinations.Contains(word))
                        {
                            state.Skip = true;
                            continue;
                        }
                        if (state.Skip)
                            continue;
                        switch (word)
                        {
                            case "par":
                                flush();
                                section.Blocks.Add(paragraph);
                                paragraph = new Paragraph();
                                break;
                            case "line":
                                text.Append('\n');
                                break;
                            case "tab":
                                text.Append('\t');
                                break;
                            case "b":
                                flush();
                                state.Bold = number != 0;
                                break;
                            case "i":
                                flush();
                                state.Italic = number != 0;
                                break;
                            case "fs":
                                flush();
                                state.FontSize = (number ?? 24) / 2d / 0.75;
                                break;
                            case "u":
                                text.Append((char)(number < 0 ? number + 65536 : number));
                                if (i < input.Length && input[i] == '?')
                                    i++;
                                break;
                        }
                    }
                    else
                        i++;
                }
                else
                {
                    if (c != '\r' && c != '\n' && !state.Skip)
                        text.Append(c);
                    i++;
                }
            }
            flush();
            if (paragraph.Inlines.Count > 0)
                section.Blocks.Add(paragraph);
            return document;
        }

        public override string Export(RadDocument document)
        {
            // RTF export always writes a one-entry Arial font table and ignores each span's font
            // family and colour. Telerik's RtfFormatProvider writes both.
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}");
            foreach (Paragraph paragraph in document.EnumerateParagraphs())
            {
                rtf.Append(@"\pard");
                if (paragraph.TextAlignment == RadTextAlignment.Center)
                    rtf.Append(@"\qc");
                else if (paragraph.TextAlignment == RadTextAlignment.Right)
                    rtf.Append(@"\qr");
                foreach (Span span in paragraph.Inlines.OfType<Span>())
                {
                    rtf.Append('{');
                    if (span.FontWeight == FontWeights.Bold)
                        rtf.Append(@"\b");
                    if (span.FontStyle == FontStyles.Italic)
                        rtf.Append(@"\i");
                    rtf.Append(@"\fs").Append(((int)Math.Round(span.FontSize * 0.75 * 2)).ToString(CultureInfo.InvariantCulture)).Append(' ');
                    foreach (char c in span.Text ?? string.Empty)
                    {
                        if (c == '\\' || c == '{' || c == '}')
                            rtf.Append('\\').Append(c);
                        else if (c == '\n')
                            rtf.Append(@"\line ");
                        else if (c == '\t')
                            rtf.Append(@"\tab ");
                        else if (c > 127)
                            rtf.Append(@"\u").Append(((int)(short)c).ToString(CultureInfo.InvariantCulture)).Append('?');
                        else
                            rtf.Append(c);
                    }
                    rtf.Append('}');
                }
                rtf.Append(@"\par").AppendLine();
            }
            return rtf.Append('}').ToString();
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Html
{
    public enum DocumentExportLevel
    {
        Document,
        Fragment
    }

    public enum StylesExportMode
    {
        Classes,
        Inline
    }

    public enum ImageExportMode
    {
        None,
        Base64Embedded,
        UriSource
    }

    public class ImageExportingEventArgs : EventArgs { }

    public class InlineUIContainerExportingEventArgs : EventArgs { }

    /// <summary>
    /// This stub never raises ImageExporting or InlineUIContainerExporting and never reads
    /// StylesExportMode or ImageExportMode. Telerik's HTML exporter acts on these settings; for
    /// example, Classes gives CSS classes instead of inline styles.
    /// </summary>
    public class HtmlExportSettings
    {
        public DocumentExportLevel DocumentExportLevel { get; set; }
        public StylesExportMode StylesExportMode { get; set; }
        public ImageExportMode ImageExportMode { get; set; }
        public string Title { get; set; }
        public event EventHandler<ImageExportingEventArgs> ImageExporting;
        public event EventHandler<InlineUIContainerExportingEventArgs> InlineUIContainerExporting;
    }

    /// <summary>HTML: writes paragraphs, spans and tables with inline styles; reads text and paragraphs.</summary>
    public class HtmlFormatProvider : TextBasedFormatProviderBase
    {
        public HtmlFormatProvider()
        {
            ExportSettings = new HtmlExportSettings();
        }

        public HtmlExportSettings ExportSettings { get; set; }

        /// <summary>
        /// HTML import strips every tag and keeps only text split into lines. Bold, italic, sizes,
        /// colours and table structure are lost, unlike Telerik's HtmlFormatProvider, which imports
        /// them.
        /// </summary>
        public override RadDocument Import(string input)
        {
            string html = Regex.Replace(input ?? string.Empty, @"<(script|style|head)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"[\r\n]+", " ");
            html = Regex.Replace(html, @"<br\s*/?>|</p>|</div>|</h\d>|</li>|</tr>", "\n", RegexOptions.IgnoreCase);
            html = Regex.Replace(html, @"<[^>]+>", string.Empty);
            return RadDocument.FromLines(WebUtility.HtmlDecode(html).TrimEnd('\n').Split('\n').Select(l => l.Trim()));
        }

        public override string Export(RadDocument document)
        {
            var html = new StringBuilder();
            bool whole = ExportSettings.DocumentExportLevel == DocumentExportLevel.Document;
            if (whole)
                html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\" /><title>")
                    .Append(WebUtility.HtmlEncode(ExportSettings.Title ?? string.Empty)).Append("</title></head><body>");
            foreach (Section section in document.Sections)
                foreach (Block block in section.Blocks)
                    WriteBlock(html, block);
            if (whole)
                html.Append("</body></html>");
            return html.ToString();
        }

        private static void WriteBlock(StringBuilder html, Block block)
        {
            var paragraph = block as Paragraph;
            if (paragraph != null)
            {
                html.AppendFormat(CultureInfo.InvariantCulture, "<p style=\"margin: 0px 0px {0}px {1}px; text-indent: {2}px; text-align: {3};{4}\">",
                    paragraph.SpacingAfter, paragraph.LeftIndent, paragraph.FirstLineIndent, paragraph.TextAlignment.ToString().ToLowerInvariant(),
                    paragraph.Background.HasValue ? " background-color: " + ToHtml(paragraph.Background.Value) + ";" : string.Empty);
                foreach (Span span in paragraph.Inlines.OfType<Span>())
                    html.AppendFormat(CultureInfo.InvariantCulture, "<span style=\"font-family: '{0}'; font-size: {1}px; font-weight: {2}; font-style: {3}; color: {4};{5}\">{6}</span>",
                        span.FontFamily == null ? "Arial" : span.FontFamily.Source, span.FontSize,
                        span.FontWeight == FontWeights.Bold ? "bold" : "normal", span.FontStyle == FontStyles.Italic ? "italic" : "normal",
                        ToHtml(span.ForeColor), span.UnderlineDecoration != null ? " text-decoration: underline;" : string.Empty,
                        WebUtility.HtmlEncode(span.Text ?? string.Empty));
                html.Append("&nbsp;</p>");
                return;
            }
            var table = block as Table;
            if (table == null)
                return;
            html.AppendFormat(CultureInfo.InvariantCulture, "<table style=\"width: 100%; border-collapse: collapse; margin-left: {0}px;\">", table.TableIndent);
            foreach (TableRow row in table.Rows)
            {
                html.Append("<tr>");
                int column = 0;
                foreach (TableCell cell in row.Cells)
                {
                    TableWidthUnit width = table.GetGridColumnWidth(column);
                    html.AppendFormat(CultureInfo.InvariantCulture, "<td style=\"border: 1px solid black; padding: {0}px {1}px {2}px {3}px; vertical-align: {4};{5}{6}\"{7}>",
                        cell.Padding.Top, cell.Padding.Right, cell.Padding.Bottom, cell.Padding.Left, cell.VerticalAlignment.ToString().ToLowerInvariant(),
                        width != null && width.Type == TableWidthUnitType.Percent ? " width: " + width.Value.ToString(CultureInfo.InvariantCulture) + "%;" : string.Empty,
                        cell.Background.HasValue ? " background-color: " + ToHtml(cell.Background.Value) + ";" : string.Empty,
                        cell.ColumnSpan > 1 ? " colspan=\"" + cell.ColumnSpan + "\"" : string.Empty);
                    foreach (Block inner in cell.Blocks)
                        WriteBlock(html, inner);
                    html.Append("</td>");
                    column += cell.ColumnSpan;
                }
                html.Append("</tr>");
            }
            html.Append("</table>");
        }

        private static string ToHtml(Color color)
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}", color.R, color.G, color.B);
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.OpenXml { internal static class NamespaceMarker { } }

namespace Telerik.Windows.Documents.FormatProviders.OpenXml.Docx
{
    /// <summary>DOCX: reads the paragraphs' text out of the package's main document part.</summary>
    public class DocxFormatProvider : DocumentFormatProviderBase
    {
        private static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        /// <summary>
        /// DOCX import reads only the text of each w:p element, along with tabs and breaks. Run
        /// formatting, tables and images are dropped, whereas Telerik's DocxFormatProvider imports
        /// them.
        /// </summary>
        public override RadDocument Import(Stream input)
        {
            using (Package package = Package.Open(input, FileMode.Open, FileAccess.Read))
            {
                PackagePart part = package.GetPart(new Uri("/word/document.xml", UriKind.Relative));
                XDocument xml;
                using (Stream stream = part.GetStream())
                    xml = XDocument.Load(stream);
                return RadDocument.FromLines(xml.Descendants(W + "p").Select(p =>
                    string.Concat(p.Descendants().Select(e => e.Name == W + "t" ? e.Value : e.Name == W + "tab" ? "\t" : e.Name == W + "br" ? "\n" : string.Empty))));
            }
        }

        /// <summary>
        /// DOCX export writes only the main document part, with one unformatted run per paragraph,
        /// and no styles or formatting. Telerik's DocxFormatProvider exports the formatting.
        /// </summary>
        public override void Export(RadDocument document, Stream output)
        {
            using (Package package = Package.Open(output, FileMode.Create, FileAccess.ReadWrite))
            {
                var body = new XElement(W + "body", document.EnumerateParagraphs().Select(p =>
                    new XElement(W + "p", new XElement(W + "r", new XElement(W + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), TextBasedFormatProviderBase.PlainText(p))))));
                PackagePart part = package.CreatePart(new Uri("/word/document.xml", UriKind.Relative), "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
                using (Stream stream = part.GetStream())
                    new XDocument(new XElement(W + "document", new XAttribute(XNamespace.Xmlns + "w", W), body)).Save(stream);
                package.CreateRelationship(part.Uri, TargetMode.Internal, "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument");
            }
        }
    }
}

namespace Telerik.Windows.Documents.FormatProviders.Xaml
{
    /// <summary>Offered to the rich text box's composition catalog; the parts call none of its members.</summary>
    public class XamlFormatProvider { }
}

namespace Telerik.Windows.Documents.FormatProviders.Pdf
{
    /// <summary>Offered to the rich text box's composition catalog; the parts call none of its members.</summary>
    public class PdfFormatProvider { }
}

// Stand-in for Aspose.Words' load options, sections and PDF saving: a plain stand-in for the document engine.
// It reads a file's text (DOCX paragraphs from word/document.xml, HTML, MHTML and RTF without their markup, other
// formats as plain text) and saves it as a PDF of plain text lines on pages of the sections' paper size.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Aspose.Words.Saving;

namespace Aspose.Words
{
    public enum LoadFormat { Auto, Doc, Docx, Html, Mhtml, Rtf, Text }

    public enum PaperSize { A4, Letter }

    public class LoadOptions
    {
        public LoadFormat LoadFormat { get; set; }
    }

    public class PageSetup
    {
        public PaperSize PaperSize { get; set; }
    }

    public class Section
    {
        public PageSetup PageSetup { get; } = new PageSetup();
    }

    public class SectionCollection : IEnumerable<Section>
    {
        internal readonly List<Section> Items = new List<Section> { new Section() };
        public int Count => Items.Count;
        public IEnumerator<Section> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();
    }

    public partial class Document
    {
        public Document(string fileName, LoadOptions loadOptions)
        {
            // With Auto, this stub picks the format from the file extension alone, so a binary
            // .doc is read as plain text, unlike Aspose.Words, which parses Word binary documents.
            LoadFormat Format = loadOptions?.LoadFormat ?? LoadFormat.Auto;
            string Extension = Path.GetExtension(fileName).ToLowerInvariant();
            if (Format == LoadFormat.Auto)
                Format = Extension == ".docx" ? LoadFormat.Docx : Extension == ".rtf" ? LoadFormat.Rtf : Extension == ".htm" || Extension == ".html" ? LoadFormat.Html : Extension == ".mht" || Extension == ".mhtml" ? LoadFormat.Mhtml : LoadFormat.Text;
            using (Stream Input = File.OpenRead(fileName))
                _Lines = ReadLines(Input, Format);
        }

        public Document(Stream stream, LoadOptions loadOptions)
        {
            if (stream.CanSeek) stream.Position = 0;
            // A null LoadOptions is read as plain text, and Auto also falls through to plain text
            // in ReadLines, unlike Aspose.Words, which detects the format from the stream's
            // content.
            _Lines = ReadLines(stream, loadOptions?.LoadFormat ?? LoadFormat.Text);
        }

        private static string[] ReadLines(Stream input, LoadFormat format)
        {
            string Text;
            if (format == LoadFormat.Docx)
            {
                using (var Zip = new ZipArchive(input, ZipArchiveMode.Read, true))
                using (Stream Part = Zip.GetEntry("word/document.xml").Open())
                {
                    XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
                    Text = string.Join("\n", XDocument.Load(Part).Descendants(W + "p").Select(p => string.Concat(p.Descendants(W + "t").Select(t => t.Value))));
                }
            }
            else
            {
                Text = new StreamReader(input, Encoding.Default, true).ReadToEnd();
                if (format == LoadFormat.Html || format == LoadFormat.Mhtml)
                    Text = System.Net.WebUtility.HtmlDecode(Regex.Replace(Regex.Replace(Text, @"<(br|/p|/div|/h\d|/li)[^>]*>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", string.Empty));
                else if (format == LoadFormat.Rtf)
                    Text = Regex.Replace(Regex.Replace(Text, @"\\par[d]?\b ?", "\n"), @"\\[a-z]+-?\d* ?|[{}]", string.Empty);
            }
            return Text.Replace("\r\n", "\n").Split('\n');
        }

        public SectionCollection Sections { get; } = new SectionCollection();

        /// <summary>Writes the text as a PDF: Helvetica 10 pt, 60 lines a page, the first section's paper size.</summary>
        public void Save(string fileName, PdfSaveOptions saveOptions)
        {
            // saveOptions is ignored in this stub. Only plain text lines are written, with none of
            // the fonts, images, tables or layout that Aspose.Words renders, and characters
            // outside code page 1252 become '?'.
            bool Letter = Sections.Items[0].PageSetup.PaperSize == PaperSize.Letter;
            int Width = Letter ? 612 : 595, Height = Letter ? 792 : 842;
            var Pages = new List<string[]>();
            for (int i = 0; i == 0 || i < _Lines.Length; i += 60)
                Pages.Add(_Lines.Skip(i).Take(60).ToArray());
            var Objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var Kids = new List<string>();
            foreach (string[] Page in Pages)
            {
                var Content = new StringBuilder("BT /F1 10 Tf 12 TL 50 " + (Height - 50) + " Td\n");
                foreach (string Line in Page)
                    Content.Append('(').Append(Line.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)")).Append(") '\n");
                Content.Append("ET");
                Objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(Content.ToString()) + " >>\nstream\n" + Content + "\nendstream");
                Objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + Width + " " + Height + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (Objects.Count) + " 0 R >>");
                Kids.Add(Objects.Count + " 0 R");
            }
            Objects[1] = "<< /Type /Pages /Kids [" + string.Join(" ", Kids) + "] /Count " + Kids.Count + " >>";
            using (var Output = new MemoryStream())
            {
                Encoding Latin = Encoding.GetEncoding(1252);
                var Offsets = new List<long>();
                void Write(string s) { byte[] b = Latin.GetBytes(s); Output.Write(b, 0, b.Length); }
                Write("%PDF-1.4\n");
                for (int i = 0; i < Objects.Count; i++)
                {
                    Offsets.Add(Output.Position);
                    Write((i + 1) + " 0 obj\n" + Objects[i] + "\nendobj\n");
                }
                long Xref = Output.Position;
                Write("xref\n0 " + (Objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long Offset in Offsets) Write(Offset.ToString("D10") + " 00000 n \n");
                Write("trailer\n<< /Size " + (Objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + Xref + "\n%%EOF\n");
                File.WriteAllBytes(fileName, Output.ToArray());
            }
        }
    }
}

namespace Aspose.Words.Saving
{
    public class PdfSaveOptions
    {
    }
}

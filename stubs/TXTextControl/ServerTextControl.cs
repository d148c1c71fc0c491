// Stand-in for TX Text Control's ServerTextControl: a plain stand-in for the text engine. It keeps the loaded
// content (RTF or plain text as given, binary formats as bytes), finds the HYPERLINK fields of RTF content,
// writes their changes and removals back, and gives the content back on Save. It renders and converts nothing:
// a save to another format than the loaded one gives the loaded content back (plain text is kept as RTF, and
// RTF saved as plain text loses its control words).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace TXTextControl
{
    public enum StringStreamType { RichTextFormat, HTMLFormat, XMLFormat, PlainText, CSSFormat, RTFFormat = RichTextFormat }

    public enum BinaryStreamType { InternalFormat, InternalUnicodeFormat, MSWord, WordprocessingML, AdobePDF, AdobePDFA, PDFFormat = AdobePDF, PDFAFormat = AdobePDFA }

    public enum ImageSaveMode { Auto, JpegCompression, Original, SaveAsData, Link }

    public class SaveSettings
    {
        public int ImageExportFilterIndex { get; set; }
        public ImageSaveMode ImageSaveMode { get; set; }
        public int ImageCompressionQuality { get; set; }
    }

    public class FontSettings
    {
        public bool EmbeddableFontsOnly { get; set; }
    }

    public partial class Selection
    {
        public CultureInfo Culture { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }
    }

    public class ParagraphStyle
    {
        public ParagraphStyle(string name) { Name = name; }
        public ParagraphStyle(ParagraphStyle style) { Name = style.Name; }
        public string Name { get; }
    }

    public class ParagraphStyleCollection : IEnumerable
    {
        private readonly List<ParagraphStyle> _Styles = new List<ParagraphStyle>();
        public ParagraphStyle GetItem(string name) => _Styles.Find(s => s.Name == name);
        public bool Add(ParagraphStyle style) { if (GetItem(style.Name) != null) return false; _Styles.Add(style); return true; }
        public void Remove(string name) => _Styles.RemoveAll(s => s.Name == name);
        public IEnumerator GetEnumerator() => _Styles.GetEnumerator();
    }

    public partial class Paragraph
    {
        public string FormattingStyle { get; set; }
    }

    public partial class ParagraphCollection : IEnumerable
    {
        internal readonly List<Paragraph> Items = new List<Paragraph>();
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    /// <summary>A HYPERLINK field: its shown text and its target.</summary>
    public partial class HypertextLink
    {
        public HypertextLink(string text, string target) { Text = text; Target = target; }
        public string Text { get; set; }
        public string Target { get; set; }
        /// <summary>Where the field starts in the content.</summary>
        public int Start { get; internal set; }
        internal int FieldLength;
    }

    public partial class HypertextLinkCollection : IEnumerable
    {
        internal readonly List<HypertextLink> Items = new List<HypertextLink>();
        internal readonly List<HypertextLink> Removed = new List<HypertextLink>();
        public int Count => Items.Count;
        /// <summary>The control that a link added to the collection is inserted into, at its input position.</summary>
        internal ServerTextControl Owner;
        public bool Add(HypertextLink link) { link.Start = -1; Items.Add(link); Owner?.InsertLink(link); return true; }
        public void Remove(HypertextLink link) { if (Items.Remove(link) && link.Start >= 0) Removed.Add(link); }
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public partial class ServerTextControl : IDisposable
    {
        private static readonly Regex FieldStart = new Regex(@"\{\\field\b");
        private static readonly Regex HyperlinkInstruction = new Regex(@"\{\\\*\\fldinst\b[^""]*HYPERLINK\s+""(?<target>[^""]*)""");
        private static readonly Regex ResultGroup = new Regex(@"\{\\fldrslt\b");

        private string _Text = string.Empty;
        private byte[] _Blob;

        public Selection Selection { get; set; } = new Selection();
        public FontSettings FontSettings { get; } = new FontSettings();
        public ParagraphStyleCollection ParagraphStyles { get; } = new ParagraphStyleCollection();
        public ParagraphCollection Paragraphs { get; } = new ParagraphCollection();
        public HypertextLinkCollection HypertextLinks { get; private set; } = new HypertextLinkCollection();

        /// <summary>Creates an empty document.</summary>
        public void Create() => Clear();

        /// <summary>
        /// Save gives back the loaded content instead of converting it. Loaded bytes come back
        /// decoded as UTF-8 text, and a binary save of text content gives its UTF-8 bytes. TX Text
        /// Control instead writes the requested format, such as PDF or DOCX.
        /// </summary>
        public void Load(string text, StringStreamType type)
        {
            _Blob = null;
            _Text = type == StringStreamType.PlainText ? PlainTextToRtf(text ?? string.Empty) : (text ?? string.Empty);
            ReadLinks();
        }

        /// <summary>
        /// The bytes are kept but not read, and the text is emptied, so no HYPERLINK fields are
        /// found. TX Text Control imports the binary document.
        /// </summary>
        public void Load(byte[] data, BinaryStreamType type)
        {
            _Blob = data;
            _Text = string.Empty;
            ReadLinks();
        }

        public void Save(out string text, StringStreamType type) => Save(out text, type, null);

        public void Save(out string text, StringStreamType type, SaveSettings settings)
        {
            WriteLinks();
            text = _Blob != null ? Encoding.UTF8.GetString(_Blob) : type == StringStreamType.PlainText && _Text.StartsWith("{\\rtf") ? RtfToPlainText(_Text) : _Text;
        }

        public void Save(out byte[] data, BinaryStreamType type, SaveSettings settings)
        {
            WriteLinks();
            data = _Blob ?? Encoding.UTF8.GetBytes(_Text);
        }

        /// <summary>
        /// The length counts every character of the RTF, control words included, while the library
        /// counts positions in the visible text.
        /// </summary>
        public void SelectAll() { Selection.Start = 0; Selection.Length = _Text.Length; }

        /// <summary>Clears the text: an empty RTF document.</summary>
        public void Clear() => Load(string.Empty, StringStreamType.PlainText);

        /// <summary>
        /// This releases nothing, unlike the library, whose Dispose frees its text engine.
        /// </summary>
        public void Dispose() { }

        private void ReadLinks()
        {
            HypertextLinks = new HypertextLinkCollection { Owner = this };
            foreach (Match Field in FieldStart.Matches(_Text))
            {
                int End = GroupEnd(_Text, Field.Index);
                string FieldText = _Text.Substring(Field.Index, End - Field.Index);
                Match Instruction = HyperlinkInstruction.Match(FieldText);
                if (!Instruction.Success) continue;
                Match Result = ResultGroup.Match(FieldText);
                string Shown = Result.Success ? RtfToPlainText(FieldText.Substring(Result.Index, GroupEnd(FieldText, Result.Index) - Result.Index)) : string.Empty;
                HypertextLinks.Items.Add(new HypertextLink(Shown, Instruction.Groups["target"].Value) { Start = Field.Index, FieldLength = End - Field.Index });
            }
        }

        /// <summary>Writes the targets of the read links back, and replaces each removed link by its shown text.</summary>
        private void WriteLinks()
        {
            var Edits = new List<HypertextLink>();
            foreach (HypertextLink Link in HypertextLinks.Items) if (Link.Start >= 0) Edits.Add(Link);
            Edits.AddRange(HypertextLinks.Removed);
            Edits.Sort((a, b) => b.Start.CompareTo(a.Start));
            foreach (HypertextLink Link in Edits)
            {
                string Replacement = HypertextLinks.Removed.Contains(Link)
                    ? EscapeRtf(Link.Text)
                    : string.Format("{{\\field{{\\*\\fldinst{{HYPERLINK \"{0}\"}}}}{{\\fldrslt{{{1}}}}}}}", Link.Target, EscapeRtf(Link.Text));
                _Text = _Text.Substring(0, Link.Start) + Replacement + _Text.Substring(Link.Start + Link.FieldLength);
            }
            ReadLinks();
        }

        private static int GroupEnd(string rtf, int start)
        {
            int Depth = 0;
            for (int i = start; i < rtf.Length; i++)
            {
                if (rtf[i] == '\\') { i++; continue; }
                if (rtf[i] == '{') Depth++;
                else if (rtf[i] == '}' && --Depth == 0) return i + 1;
            }
            return rtf.Length;
        }

        private static string RtfToPlainText(string rtf)
        {
            var Result = new StringBuilder();
            foreach (Match Token in Regex.Matches(rtf, @"\\u(-?\d+) ?\??|\\'([0-9a-fA-F]{2})|\\([\\{}])|\\[a-z]+-?\d* ?|[{}\r\n]|[^\\{}\r\n]+"))
            {
                if (Token.Groups[1].Success) Result.Append((char)(short)int.Parse(Token.Groups[1].Value));
                else if (Token.Groups[2].Success) Result.Append(Encoding.Default.GetString(new[] { Convert.ToByte(Token.Groups[2].Value, 16) }));
                else if (Token.Groups[3].Success) Result.Append(Token.Groups[3].Value);
                else if (Token.Value[0] != '\\' && Token.Value[0] != '{' && Token.Value[0] != '}' && Token.Value[0] != '\r' && Token.Value[0] != '\n') Result.Append(Token.Value);
            }
            return Result.ToString();
        }

        private static string EscapeRtf(string text)
        {
            var Result = new StringBuilder();
            foreach (char c in text ?? string.Empty)
            {
                if (c == '\\' || c == '{' || c == '}') Result.Append('\\').Append(c);
                else if (c == '\n') Result.Append("\\par ");
                else if (c == '\r') continue;
                else if (c > 127) Result.Append("\\u").Append((short)c).Append('?');
                else Result.Append(c);
            }
            return Result.ToString();
        }

        private static string PlainTextToRtf(string text) => "{\\rtf1\\ansi\\deff0\\pard " + EscapeRtf(text) + "\\par}";
    }
}

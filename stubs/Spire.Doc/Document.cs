// Stand-in for Spire.Doc (a Word document library, not served by any registry): the calls the text editor makes to turn marker
// fields of a DOCX into footnotes and endnotes. A document is read with DocumentFormat.OpenXml into one section of body paragraphs,
// each paragraph's runs, fields (simple or complex) and other elements as child objects; saving writes the child objects back in
// their order, new footnotes and endnotes into the document's notes parts. Binary .doc files are not read or written.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Spire.Doc.Documents;
using Spire.Doc.Fields;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Spire.Doc
{
    public enum FileFormat { Doc, Docx }

    public enum FootnoteType { Footnote, Endnote }

    public class DocumentObject
    {
        internal readonly List<OpenXmlElement> Elements = new List<OpenXmlElement>();
        public DocumentObjectType DocumentObjectType { get; internal set; } = DocumentObjectType.Undefined;
    }

    public class CharacterFormat
    {
        public string FontName { get; set; }
        public float FontSize { get; set; }
        public bool Bold { get; set; }
        public System.Drawing.Color TextColor { get; set; }

        internal W.RunProperties ToRunProperties(bool superscript)
        {
            var Properties = new W.RunProperties();
            if (FontName != null) Properties.Append(new W.RunFonts { Ascii = FontName, HighAnsi = FontName, ComplexScript = FontName });
            Properties.Append(new W.Bold { Val = OnOffValue.FromBoolean(Bold) });
            if (!TextColor.IsEmpty) Properties.Append(new W.Color { Val = $"{TextColor.R:X2}{TextColor.G:X2}{TextColor.B:X2}" });
            if (FontSize > 0) Properties.Append(new W.FontSize { Val = ((int)Math.Round(FontSize * 2)).ToString() });
            if (superscript) Properties.Append(new W.VerticalTextAlignment { Val = W.VerticalPositionValues.Superscript });
            return Properties;
        }
    }

    public class Body
    {
        internal readonly List<Paragraph> Paragraphs = new List<Paragraph>();

        public Paragraph AddParagraph()
        {
            var Paragraph = new Paragraph(new W.Paragraph());
            Paragraphs.Add(Paragraph);
            return Paragraph;
        }
    }

    public class Section
    {
        internal readonly List<Paragraph> Items = new List<Paragraph>();
        public IEnumerable Paragraphs => Items;
    }

    public class Document
    {
        private MemoryStream _Stream;
        private WordprocessingDocument _Package;
        private readonly List<Section> _Sections = new List<Section>();

        public IEnumerable Sections => _Sections;

        public void LoadFromFile(string fileName, FileFormat fileFormat)
        {
            if (fileFormat != FileFormat.Docx) throw new NotSupportedException("Only DOCX files are read.");
            _Stream = new MemoryStream();
            var Bytes = File.ReadAllBytes(fileName);
            _Stream.Write(Bytes, 0, Bytes.Length);
            _Package = WordprocessingDocument.Open(_Stream, true);
            var Section = new Section();
            // Only paragraphs placed directly in the body become objects, and all of them go into
            // one section. Paragraphs inside tables are never reached. Spire.Doc makes one section
            // per section break and also reads tables as child objects.
            foreach (var Paragraph in _Package.MainDocumentPart.Document.Body.Elements<W.Paragraph>())
                Section.Items.Add(new Paragraph(Paragraph));
            _Sections.Clear();
            _Sections.Add(Section);
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            if (fileFormat != FileFormat.Docx) throw new NotSupportedException("Only DOCX files are written.");
            var Main = _Package.MainDocumentPart;
            foreach (var Paragraph in _Sections.SelectMany(s => s.Items))
                Paragraph.WriteBack(Main);
            Main.Document.Save();
            _Package.Dispose();
            File.WriteAllBytes(fileName, _Stream.ToArray());
            _Package = WordprocessingDocument.Open(_Stream, true);
        }
    }
}

namespace Spire.Doc.Documents
{
    public enum DocumentObjectType { Undefined, Paragraph, TextRange, Field, Footnote }

    public class DocumentObjectCollection
    {
        private readonly List<DocumentObject> _Items = new List<DocumentObject>();
        public int Count => _Items.Count;
        public DocumentObject this[int index] => _Items[index];
        public void Add(DocumentObject item) { _Items.Remove(item); _Items.Add(item); }
        public void RemoveAt(int index) => _Items.RemoveAt(index);
        /// <summary>Inserts an object; one that the collection holds already moves there.</summary>
        public void Insert(int index, DocumentObject item) { _Items.Remove(item); _Items.Insert(Math.Min(index, _Items.Count), item); }
        internal IEnumerable<DocumentObject> Items => _Items;
    }

    public class Paragraph : DocumentObject
    {
        private readonly W.Paragraph _Paragraph;

        internal Paragraph(W.Paragraph paragraph)
        {
            _Paragraph = paragraph;
            DocumentObjectType = DocumentObjectType.Paragraph;
            Field Complex = null;
            int Depth = 0;
            foreach (var Child in paragraph.ChildElements.Where(c => !(c is W.ParagraphProperties)))
            {
                var Char = Child.Descendants<W.FieldChar>().FirstOrDefault()?.FieldCharType?.Value;
                if (Complex != null)
                {
                    Complex.Elements.Add(Child);
                    if (Char == W.FieldCharValues.Begin) Depth++;
                    else if (Char == W.FieldCharValues.End && --Depth == 0) Complex = null;
                    continue;
                }
                if (Char == W.FieldCharValues.Begin)
                {
                    Complex = new Field(f => string.Concat(f.Elements.SelectMany(e => e.Descendants<W.FieldCode>()).Select(c => c.Text)));
                    Complex.Elements.Add(Child);
                    Depth = 1;
                    ChildObjects.Add(Complex);
                    continue;
                }
                DocumentObject Item;
                if (Child is W.SimpleField Simple) Item = new Field(f => Simple.Instruction?.Value);
                else if (Child is W.Run) Item = new TextRange(null);
                else Item = new DocumentObject();
                Item.Elements.Add(Child);
                ChildObjects.Add(Item);
            }
        }

        public DocumentObjectCollection ChildObjects { get; } = new DocumentObjectCollection();

        public TextRange AppendText(string text)
        {
            var Range = new TextRange(text);
            ChildObjects.Add(Range);
            return Range;
        }

        public Footnote AppendFootnote(FootnoteType type)
        {
            var Note = new Footnote(type);
            ChildObjects.Add(Note);
            return Note;
        }

        /// <summary>Puts the child objects back into the paragraph in their order, a new note into its notes part.</summary>
        internal void WriteBack(MainDocumentPart main)
        {
            var Properties = _Paragraph.ParagraphProperties;
            _Paragraph.RemoveAllChildren();
            if (Properties != null) _Paragraph.Append(Properties);
            foreach (var Item in ChildObjects.Items)
            {
                if (Item is Footnote Note && Note.Elements.Count == 0) Note.Elements.Add(Note.Write(main));
                // A text range read from the file already holds its run, so it is written back
                // unchanged, and changes to its CharacterFormat are lost. Only a newly appended
                // range is built from CharacterFormat. In Spire.Doc, formatting set on an existing
                // range shows in the saved document.
                if (Item is TextRange Range && Range.Elements.Count == 0) Range.Elements.Add(Range.ToRun());
                foreach (var Element in Item.Elements) { Element.Remove(); _Paragraph.Append(Element); }
            }
        }

        internal W.Paragraph ToNoteParagraph(OpenXmlElement mark)
        {
            var Result = new W.Paragraph();
            if (mark != null) Result.Append(mark);
            foreach (var Item in ChildObjects.Items)
                if (Item is TextRange Range && Range.Elements.Count == 0) Result.Append(Range.ToRun());
                else Result.Append(Item.Elements.Select(e => e.CloneNode(true)));
            return Result;
        }
    }
}

namespace Spire.Doc.Fields
{
    public class Field : DocumentObject
    {
        private readonly Func<Field, string> _Code;
        internal Field(Func<Field, string> code) { _Code = code; DocumentObjectType = DocumentObjectType.Field; }

        /// <summary>The field code after its name: for HYPERLINK "x" that is "x", with its quotes.</summary>
        public string Value
        {
            get
            {
                var Code = (_Code(this) ?? string.Empty).Trim();
                int Space = Code.IndexOf(' ');
                return Space < 0 ? string.Empty : Code.Substring(Space + 1).Trim();
            }
        }
    }

    public class TextRange : DocumentObject
    {
        private readonly string _Text;
        internal TextRange(string text) { _Text = text; DocumentObjectType = DocumentObjectType.TextRange; }
        public CharacterFormat CharacterFormat { get; } = new CharacterFormat();
        internal W.Run ToRun() => new W.Run(CharacterFormat.ToRunProperties(false), new W.Text(_Text ?? string.Empty) { Space = SpaceProcessingModeValues.Preserve });
    }

    public class Footnote : DocumentObject
    {
        private readonly FootnoteType _Type;
        internal Footnote(FootnoteType type) { _Type = type; DocumentObjectType = DocumentObjectType.Footnote; }

        public bool IsAutoNumbered { get; set; } = true;
        public string CustomMarker { get; set; }
        public Body TextBody { get; } = new Body();
        public CharacterFormat MarkerCharacterFormat { get; } = new CharacterFormat();

        /// <summary>Writes the note into the footnotes or endnotes part and gives the run that refers to it.</summary>
        internal W.Run Write(MainDocumentPart main)
        {
            bool Custom = !IsAutoNumbered && !string.IsNullOrEmpty(CustomMarker);
            OpenXmlCompositeElement Notes = _Type == FootnoteType.Footnote
                ? (OpenXmlCompositeElement)((main.FootnotesPart ?? NewPart<FootnotesPart>(main)).Footnotes ?? (main.FootnotesPart.Footnotes = new W.Footnotes(Separators<W.Footnote>())))
                : (main.EndnotesPart ?? NewPart<EndnotesPart>(main)).Endnotes ?? (main.EndnotesPart.Endnotes = new W.Endnotes(Separators<W.Endnote>()));
            long Id = Notes.ChildElements.OfType<W.FootnoteEndnoteType>().Select(n => n.Id?.Value ?? 0).DefaultIfEmpty(0).Max() + 1;
            OpenXmlElement Mark = Custom ? (OpenXmlElement)new W.Run(MarkerCharacterFormat.ToRunProperties(true), new W.Text(CustomMarker))
                : new W.Run(MarkerCharacterFormat.ToRunProperties(true), _Type == FootnoteType.Footnote ? (OpenXmlElement)new W.FootnoteReferenceMark() : new W.EndnoteReferenceMark());
            var Paragraphs = TextBody.Paragraphs.Select((p, i) => p.ToNoteParagraph(i == 0 ? Mark : null)).ToList();
            if (Paragraphs.Count == 0) Paragraphs.Add(new W.Paragraph(Mark));
            W.FootnoteEndnoteType Note = _Type == FootnoteType.Footnote ? (W.FootnoteEndnoteType)new W.Footnote { Id = Id } : new W.Endnote { Id = Id };
            Note.Append(Paragraphs);
            Notes.Append(Note);
            OpenXmlElement Reference = _Type == FootnoteType.Footnote
                ? (OpenXmlElement)new W.FootnoteReference { Id = Id, CustomMarkFollows = Custom ? OnOffValue.FromBoolean(true) : null }
                : new W.EndnoteReference { Id = Id, CustomMarkFollows = Custom ? OnOffValue.FromBoolean(true) : null };
            var Run = new W.Run(MarkerCharacterFormat.ToRunProperties(true), Reference);
            if (Custom) Run.Append(new W.Text(CustomMarker));
            return Run;
        }

        private static T NewPart<T>(MainDocumentPart main) where T : OpenXmlPart, IFixedContentTypePart => main.AddNewPart<T>();

        private static IEnumerable<T> Separators<T>() where T : W.FootnoteEndnoteType, new()
        {
            yield return new T { Type = W.FootnoteEndnoteValues.Separator, Id = -1 }.With(new W.Paragraph(new W.Run(new W.SeparatorMark())));
            yield return new T { Type = W.FootnoteEndnoteValues.ContinuationSeparator, Id = 0 }.With(new W.Paragraph(new W.Run(new W.ContinuationSeparatorMark())));
        }
    }

    internal static class ElementExtensions
    {
        public static T With<T>(this T element, OpenXmlElement child) where T : OpenXmlCompositeElement { element.Append(child); return element; }
    }
}

// Stand-in for OpenXmlPowerTools' WmlDocument, Source and DocumentBuilder: a new document holds the body elements
// [Start, Start + Count) of each source in turn (with the first source's styles and parts), built with DocumentFormat.OpenXml.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace OpenXmlPowerTools
{
    public class WmlDocument
    {
        public WmlDocument(string fileName) : this(fileName, File.ReadAllBytes(fileName)) { }

        public WmlDocument(string fileName, byte[] byteArray)
        {
            FileName = fileName;
            DocumentByteArray = byteArray;
        }

        public string FileName { get; }
        public byte[] DocumentByteArray { get; }

        public void SaveAs(string fileName)
        {
            File.WriteAllBytes(fileName, DocumentByteArray);
        }
    }

    public class Source
    {
        public Source(WmlDocument source, int start, int count, bool keepSections)
        {
            WmlDocument = source;
            Start = start;
            Count = count;
            KeepSections = keepSections;
        }

        public WmlDocument WmlDocument { get; }
        public int Start { get; }
        public int Count { get; }
        public bool KeepSections { get; }
    }

    public static class DocumentBuilder
    {
        public static WmlDocument BuildDocument(List<Source> sources)
        {
            using (var stream = new MemoryStream())
            {
                stream.Write(sources[0].WmlDocument.DocumentByteArray, 0, sources[0].WmlDocument.DocumentByteArray.Length);
                using (WordprocessingDocument target = WordprocessingDocument.Open(stream, true))
                {
                    Body body = target.MainDocumentPart.Document.Body;
                    SectionProperties section = body.Elements<SectionProperties>().LastOrDefault();
                    var kept = new List<OpenXmlElement>();
                    foreach (Source source in sources)
                    {
                        using (var sourceStream = new MemoryStream(source.WmlDocument.DocumentByteArray))
                        using (WordprocessingDocument document = WordprocessingDocument.Open(sourceStream, false))
                        {
                            // Only the source body elements are copied. OpenXmlPowerTools also
                            // carries over the images, styles, numbering and other parts that the
                            // copied content refers to. Here, content from later sources keeps
                            // references that are resolved against the first source's package.
                            kept.AddRange(document.MainDocumentPart.Document.Body.ChildElements
                                .Where(e => !(e is SectionProperties))
                                .Skip(source.Start).Take(source.Count)
                                .Select(e => WithoutSections(e.CloneNode(true), source.KeepSections)));
                        }
                    }
                    body.RemoveAllChildren();
                    body.Append(kept);
                    if (section != null)
                        body.Append(section.CloneNode(true));
                    target.MainDocumentPart.Document.Save();
                }
                return new WmlDocument(sources[0].WmlDocument.FileName, stream.ToArray());
            }
        }

        private static OpenXmlElement WithoutSections(OpenXmlElement element, bool keepSections)
        {
            if (!keepSections)
                foreach (SectionProperties section in element.Descendants<SectionProperties>().ToList())
                    section.Remove();
            return element;
        }
    }
}

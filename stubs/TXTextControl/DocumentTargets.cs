// Stand-in for TX Text Control's file loading and document targets (bookmarks): a plain stand-in for the
// text engine. It loads a file by its stream type (RTF, HTML and plain text as text, DOCX and DOC as bytes)
// and names the bookmarks that the content holds (RTF \bkmkstart groups, DOCX w:bookmarkStart elements).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace TXTextControl
{
    public enum StreamType { RichTextFormat, HTMLFormat, XMLFormat, PlainText, CSSFormat, InternalFormat, InternalUnicodeFormat, MSWord, WordprocessingML, AdobePDF, AdobePDFA, SpreadsheetML, PlainAnsiText, CascadingStyleSheet, All }

    /// <summary>A bookmark of the document.</summary>
    public class DocumentTarget
    {
        public DocumentTarget(string targetName) { TargetName = targetName; }
        public string TargetName { get; set; }
        public int Start { get; set; }
    }

    public class DocumentTargetCollection : IEnumerable
    {
        internal readonly List<DocumentTarget> Items = new List<DocumentTarget>();
        public int Count => Items.Count;
        public IEnumerator GetEnumerator() => Items.GetEnumerator();
    }

    public partial class ServerTextControl
    {
        private List<string> _BinaryTargetNames;

        public void Load(string fileName, StreamType type)
        {
            _BinaryTargetNames = null;
            switch (type)
            {
                case StreamType.WordprocessingML:
                    Load(File.ReadAllBytes(fileName), BinaryStreamType.WordprocessingML);
                    using (ZipArchive Zip = ZipFile.OpenRead(fileName))
                    using (Stream Part = Zip.GetEntry("word/document.xml").Open())
                    {
                        XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";
                        _BinaryTargetNames = XDocument.Load(Part).Descendants(W + "bookmarkStart").Select(b => (string)b.Attribute(W + "name")).ToList();
                    }
                    break;
                case StreamType.MSWord:
                case StreamType.InternalFormat:
                case StreamType.AdobePDF:
                    // DOC, PDF and internal-format files give no bookmark names here, while the
                    // library reads the bookmarks they hold.
                    Load(File.ReadAllBytes(fileName), type == StreamType.MSWord ? BinaryStreamType.MSWord : type == StreamType.AdobePDF ? BinaryStreamType.AdobePDF : BinaryStreamType.InternalFormat);
                    _BinaryTargetNames = new List<string>();
                    break;
                default:
                    Load(File.ReadAllText(fileName), type == StreamType.PlainText ? StringStreamType.PlainText : type == StreamType.HTMLFormat ? StringStreamType.HTMLFormat : StringStreamType.RichTextFormat);
                    break;
            }
        }

        public DocumentTargetCollection DocumentTargets
        {
            get
            {
                var Targets = new DocumentTargetCollection();
                IEnumerable<string> Names = _BinaryTargetNames ?? Regex.Matches(_Text, @"\{\\\*\\bkmkstart\s+([^}]*)\}").Cast<Match>().Select(m => m.Groups[1].Value.Trim());
                // Start stays 0 for every target, while the library gives each bookmark's text
                // position.
                foreach (string Name in Names) Targets.Items.Add(new DocumentTarget(Name));
                return Targets;
            }
        }
    }
}

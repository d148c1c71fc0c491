// Stand-in for Aspose.Words' Document: a plain stand-in for the document engine. It reads the stream as plain
// text and saves it as RTF, one paragraph a line; it reads and writes no other format.
using System.IO;
using System.Text;

namespace Aspose.Words
{
    public enum SaveFormat { Rtf }

    public partial class Document
    {
        private readonly string[] _Lines;

        public Document(Stream stream)
        {
            string Text = new StreamReader(stream, Encoding.Default, true).ReadToEnd();
            _Lines = Text.Replace("\r\n", "\n").Split('\n');
        }

        public void Save(Stream stream, SaveFormat format)
        {
            var Rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}");
            foreach (string Line in _Lines)
            {
                Rtf.Append("\\pard\\plain\\f0 ");
                foreach (char c in Line)
                {
                    if (c == '\\' || c == '{' || c == '}') Rtf.Append('\\').Append(c);
                    else if (c > 127) Rtf.Append("\\u").Append((short)c).Append('?');
                    else Rtf.Append(c);
                }
                Rtf.Append("\\par\r\n");
            }
            Rtf.Append('}');
            // The writer is not disposed: the caller reads the stream afterwards.
            var Writer = new StreamWriter(stream, new UTF8Encoding(false));
            Writer.Write(Rtf.ToString());
            Writer.Flush();
        }
    }
}

// Stand-in for SautinSoft's HtmlToRtf: a plain stand-in for the converter. It writes the text of the HTML (tags
// dropped, block ends and line breaks as paragraphs, entities decoded) as RTF in the set font and size. The
// Serial is kept as given; the stand-in holds no key and checks none.
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace SautinSoft
{
    public class HtmlToRtf
    {
        public enum eFontFace { f_Arial, f_Times_New_Roman, f_Courier_New, f_Verdana }

        public class Length
        {
            public float Millimeters { get; private set; }
            public void Mm(float value) => Millimeters = value;
        }

        public class PageSizeSetting
        {
            public float WidthMm { get; private set; }
            public float HeightMm { get; private set; }
            public void A4() { WidthMm = 210f; HeightMm = 297f; }
        }

        public class PageStyleSetting
        {
            public PageSizeSetting PageSize { get; } = new PageSizeSetting();
            public Length PageMarginLeft { get; } = new Length();
        }

        public string Serial { get; set; }
        /// <summary>
        /// Nothing in this stub reads PreserveFontColor, so colours set in the HTML never reach the
        /// RTF, unlike the library, where setting it to true keeps the HTML's font colours.
        /// </summary>
        public bool PreserveFontColor { get; set; }
        public int FontSize { get; set; } = 10;
        public eFontFace FontFace { get; set; }
        public PageStyleSetting PageStyle { get; } = new PageStyleSetting();

        public string ConvertString(string html)
        {
            string Text = Regex.Replace(html ?? string.Empty, @"<(script|style)\b.*?</\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Text = Regex.Replace(Text, @"\s+", " ");
            Text = Regex.Replace(Text, @"<br\s*/?>|</(p|div|li|h[1-6]|tr)>", "\n", RegexOptions.IgnoreCase);
            Text = WebUtility.HtmlDecode(Regex.Replace(Text, "<[^>]*>", ""));
            string Font = FontFace.ToString().Substring(2).Replace('_', ' ');
            var Rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 " + Font + ";}}");
            Rtf.Append("\\paperw").Append((int)(PageStyle.PageSize.WidthMm * 56.7f)).Append("\\paperh").Append((int)(PageStyle.PageSize.HeightMm * 56.7f));
            Rtf.Append("\\margl").Append((int)(PageStyle.PageMarginLeft.Millimeters * 56.7f)).Append("\\f0\\fs").Append(FontSize * 2).Append(' ');
            foreach (string Line in Text.Trim().Split('\n'))
            {
                foreach (char c in Line.Trim())
                {
                    if (c == '\\' || c == '{' || c == '}') Rtf.Append('\\').Append(c);
                    else if (c > 127) Rtf.Append("\\u").Append((short)c).Append('?');
                    else Rtf.Append(c);
                }
                Rtf.Append("\\par ");
            }
            return Rtf.Append('}').ToString();
        }
    }
}

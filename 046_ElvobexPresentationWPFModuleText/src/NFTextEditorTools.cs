using System.Text;
using System.Text.RegularExpressions;

namespace Elvobex.Tools
{
    /// <summary>
    /// HTML helpers of the text editor.
    /// </summary>
    public static class NFHtmlTools
    {
        /// <summary>
        /// Clipboard HTML as the editor loads it: only the fragment between the StartFragment and EndFragment marks (the
        /// whole text when it has none), without scripts and style sheets.
        /// </summary>
        public static string PurgeHtmlSnippetForTextEditor(string Html)
        {
            var fragment = Regex.Match(Html ?? string.Empty, "<!--StartFragment-->(.*)<!--EndFragment-->", RegexOptions.Singleline);
            string snippet = fragment.Success ? fragment.Groups[1].Value : Html ?? string.Empty;
            return Regex.Replace(snippet, "<(script|style)[^>]*>.*?</\\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase);
        }
    }

    /// <summary>
    /// Number helpers of the text editor.
    /// </summary>
    public static class NFMiscTools
    {
        private static readonly int[] Values = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
        private static readonly string[] Numerals = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

        /// <summary>
        /// The Roman numeral of a positive number (endnotes are numbered i, ii, iii, ...); empty for 0 and below.
        /// </summary>
        public static string ConvertArabicToRomanNumber(int Number)
        {
            var result = new StringBuilder();
            for (int i = 0; i < Values.Length; i++)
                for (; Number >= Values[i]; Number -= Values[i]) result.Append(Numerals[i]);
            return result.ToString();
        }
    }
}

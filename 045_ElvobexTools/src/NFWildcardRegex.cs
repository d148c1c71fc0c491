/*
 * A Regex that accepts wildcard patterns. In them, * stands for any run of non-whitespace
 * characters and ? for exactly one, and the whole pattern must sit on word boundaries. The
 * constructors and the static Match, IsMatch and Matches methods all convert the pattern through
 * WildcardToRegex first.
 */
using System.Text.RegularExpressions;

namespace Elvobex.Tools
{
    public class NFWildcardRegex : Regex
    {

        // Methods
        public NFWildcardRegex(string pattern) : base(WildcardToRegex(pattern))
        {
        }

        public NFWildcardRegex(string pattern, RegexOptions options) : base(WildcardToRegex(pattern), options)
        {
        }

        public static string WildcardToRegex(string pattern)
        {
            // Escaping first makes every other metacharacter literal and turns * and ? into \* and
            // \?, which the replacements target. For example "a*.txt" becomes \ba\S*\.txt\b.
            var str = "\\b" + Escape(pattern) + "\\b";
            return str.Replace("\\*", "\\S*")
                .Replace("\\?", "\\S");
        }

        /// <summary>
        /// These hide Regex's own statics; a call made through the Regex type gets plain regex
        /// syntax, not wildcards.
        /// </summary>
        public new static Match Match(string input, string pattern, RegexOptions options)
        {
            return Regex.Match(input, WildcardToRegex(pattern), options);
        }

        public new static Match Match(string input, string pattern)
        {
            return Match(input, pattern, RegexOptions.None);
        }

        public new static bool IsMatch(string input, string pattern, RegexOptions options)
        {
            return Regex.IsMatch(input, WildcardToRegex(pattern), options);
        }

        public new static bool IsMatch(string input, string pattern)
        {
            return IsMatch(input, pattern, RegexOptions.None);
        }

        public new static MatchCollection Matches(string input, string pattern, RegexOptions options)
        {
            return Regex.Matches(input, WildcardToRegex(pattern), options);
        }

        public new static MatchCollection Matches(string input, string pattern)
        {
            return Matches(input, pattern, RegexOptions.None);
        }
    }
}

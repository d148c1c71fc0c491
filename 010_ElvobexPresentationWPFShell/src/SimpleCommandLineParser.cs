using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The Manager's command line parser: each parser is a pattern an argument must match whole; the pattern's
    /// first group is the parameter's name, the text after '=' its value.
    /// </summary>
    public class SimpleCommandLineParser
    {
        private readonly List<Regex> _Parsers = new List<Regex>();

        public void AddParser(string Pattern)
        {
            _Parsers.Add(new Regex("^" + Pattern + "$", RegexOptions.IgnoreCase));
        }

        /// <summary>
        /// Yields (name, value) for each argument that a parser matches, in the order of the arguments; the first
        /// matching parser wins.
        /// </summary>
        public IEnumerable<Tuple<string, string>> ParseCommandLine(string[] Args)
        {
            var result = new List<Tuple<string, string>>();

            foreach (var arg in Args ?? new string[0])
            {
                foreach (var parser in _Parsers)
                {
                    var match = parser.Match(arg);

                    if (match.Success)
                    {
                        var separator = arg.IndexOf('=');
                        result.Add(Tuple.Create(match.Groups[1].Value, separator < 0 ? "" : arg.Substring(separator + 1)));
                        break;
                    }
                }
            }

            return result;
        }
    }
}

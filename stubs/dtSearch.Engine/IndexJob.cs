// Stand-in for dtSearch.Engine's index, list and search jobs. An index is a folder holding one file,
// index.txt: a line a document, its header fields and its words, tab separated and escaped.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace dtSearch.Engine
{
    public class IndexJob
    {
        internal const string IndexFileName = "index.txt";

        public string IndexPath { get; set; }
        public DataSource DataSourceToIndex { get; set; }
        /// <summary>Create starts the index anew; else the documents are added, replacing those of the same *Name.</summary>
        public bool ActionCreate { get; set; }
        public bool ActionAdd { get; set; }
        public bool Cancelled { get; private set; }

        public void Cancel() { Cancelled = true; }

        public bool Execute()
        {
            Directory.CreateDirectory(IndexPath);
            var documents = ActionCreate ? new List<IndexedDocument>() : IndexedDocument.Load(IndexPath);
            if (DataSourceToIndex != null && ActionAdd)
            {
                DataSourceToIndex.Rewind();
                while (!Cancelled && DataSourceToIndex.GetNextDoc())
                {
                    var stream = DataSourceToIndex.Stream;
                    var doc = new IndexedDocument(new Dictionary<string, string>(stream.Fields), stream.Date, Words(stream.TakeText()));
                    documents.RemoveAll(d => d.Name == doc.Name);
                    documents.Add(doc);
                    stream.Fields.Clear();
                }
                DataSourceToIndex.Close();
            }
            IndexedDocument.Save(IndexPath, documents);
            return !Cancelled;
        }

        /// <summary>
        /// Every word is kept here, where dtSearch by default leaves out the words on its noise
        /// word list.
        /// </summary>
        internal static IEnumerable<string> Words(string text)
        {
            return Regex.Matches(text ?? string.Empty, @"\w+").Cast<Match>().Select(m => m.Value.ToLowerInvariant()).Distinct();
        }
    }

    internal class IndexedDocument
    {
        public readonly Dictionary<string, string> Fields;
        public readonly DateTime Date;
        public readonly HashSet<string> Words;

        public IndexedDocument(Dictionary<string, string> fields, DateTime date, IEnumerable<string> words)
        {
            Fields = fields;
            Date = date;
            Words = new HashSet<string>(words);
        }

        public string Name { get { string name; return Fields.TryGetValue("*Name", out name) ? name : string.Empty; } }

        public static List<IndexedDocument> Load(string indexPath)
        {
            string file = Path.Combine(indexPath, IndexJob.IndexFileName);
            var documents = new List<IndexedDocument>();
            if (!File.Exists(file)) return documents;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t').Select(Uri.UnescapeDataString).ToArray();
                var fields = new Dictionary<string, string>();
                for (int i = 2; i + 1 < parts.Length - 1; i += 2) fields[parts[i]] = parts[i + 1];
                documents.Add(new IndexedDocument(fields, new DateTime(long.Parse(parts[0])), parts[parts.Length - 1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)));
            }
            return documents;
        }

        public static void Save(string indexPath, IEnumerable<IndexedDocument> documents)
        {
            File.WriteAllLines(Path.Combine(indexPath, IndexJob.IndexFileName), documents.Select(d =>
                string.Join("\t", new[] { d.Date.Ticks.ToString(), d.Fields.Count.ToString() }
                    .Concat(d.Fields.SelectMany(f => new[] { f.Key, f.Value }))
                    .Concat(new[] { string.Join(" ", d.Words) })
                    .Select(Uri.EscapeDataString))));
        }
    }

    /// <summary>Lists the words of an index that begin with the given text, with the number of documents holding each.</summary>
    public class ListIndexJob
    {
        public string IndexPath { get; set; }
        public string ListIndexFilter { get; set; }
        public int MaxWordsToRetrieve { get; set; }
        public List<KeyValuePair<string, int>> Words { get; } = new List<KeyValuePair<string, int>>();

        public bool Execute()
        {
            Words.Clear();
            string filter = (ListIndexFilter ?? string.Empty).TrimEnd('*').ToLowerInvariant();
            var counts = IndexedDocument.Load(IndexPath).SelectMany(d => d.Words).Where(w => w.StartsWith(filter, StringComparison.Ordinal))
                .GroupBy(w => w).OrderBy(g => g.Key, StringComparer.Ordinal).Select(g => new KeyValuePair<string, int>(g.Key, g.Count()));
            Words.AddRange(MaxWordsToRetrieve > 0 ? counts.Take(MaxWordsToRetrieve) : counts);
            return true;
        }
    }

    /// <summary>
    /// Finds the documents that match the request: words and quoted phrases (every word held; a trailing * matches
    /// word beginnings), joined by AND (or nothing), OR and NOT, in parentheses. OR binds weaker than AND.
    /// </summary>
    public class SearchJob
    {
        public List<string> IndexesToSearch { get; } = new List<string>();
        public string Request { get; set; }
        public int MaxFilesToRetrieve { get; set; }
        public SearchResults Results { get; private set; }

        public bool Execute()
        {
            var tokens = Regex.Matches(Request ?? string.Empty, "\"[^\"]*\"|[()]|[^\\s()\"]+").Cast<Match>().Select(m => m.Value).ToList();
            var hits = IndexesToSearch.SelectMany(IndexedDocument.Load).Where(d => { int at = 0; return tokens.Count > 0 && Any(tokens, ref at, d); });
            Results = new SearchResults((MaxFilesToRetrieve > 0 ? hits.Take(MaxFilesToRetrieve) : hits).ToList());
            return true;
        }

        private static bool Is(List<string> tokens, int at, string word) => at < tokens.Count && tokens[at].Equals(word, StringComparison.OrdinalIgnoreCase);

        private static bool Any(List<string> tokens, ref int at, IndexedDocument d)
        {
            bool found = All(tokens, ref at, d);
            while (Is(tokens, at, "OR")) { at++; found = All(tokens, ref at, d) | found; }
            return found;
        }

        private static bool All(List<string> tokens, ref int at, IndexedDocument d)
        {
            bool found = One(tokens, ref at, d);
            while (at < tokens.Count && tokens[at] != ")" && !Is(tokens, at, "OR"))
            {
                if (Is(tokens, at, "AND")) at++;
                found = One(tokens, ref at, d) & found;
            }
            return found;
        }

        private static bool One(List<string> tokens, ref int at, IndexedDocument d)
        {
            if (at >= tokens.Count) return true;
            string token = tokens[at++];
            if (token.Equals("NOT", StringComparison.OrdinalIgnoreCase)) return !One(tokens, ref at, d);
            // Every word of the token must be in the document, in any order and place, while
            // dtSearch matches a quoted phrase only where its words stand next to each other in
            // that order. Only a trailing * is a wildcard here; dtSearch also takes * and ? within
            // a word.
            if (token != "(") return IndexJob.Words(token.TrimEnd('*')).All(w => token.EndsWith("*") ? d.Words.Any(h => h.StartsWith(w, StringComparison.Ordinal)) : d.Words.Contains(w));
            bool found = Any(tokens, ref at, d);
            if (at < tokens.Count) at++;
            return found;
        }
    }

    public class SearchResults
    {
        private readonly List<IndexedDocument> documents;
        private IndexedDocument current;

        internal SearchResults(List<IndexedDocument> documents) { this.documents = documents; }

        public int Count { get { return documents.Count; } }

        public bool GetNthDoc(int index)
        {
            current = index >= 0 && index < documents.Count ? documents[index] : null;
            return current != null;
        }

        public string DocName { get { return current == null ? null : current.Name; } }

        public DateTime DocDate { get { return current == null ? default(DateTime) : current.Date; } }

        /// <summary>A header field of the current document, such as *Title or *Parent.</summary>
        public string DocField(string name)
        {
            string value;
            return current != null && current.Fields.TryGetValue(name, out value) ? value : null;
        }
    }
}

using System;
using System.Runtime.Serialization;

namespace Elvobex.Common
{
    /// <summary>
    /// A word of a full-text index with the number of documents that hold it, as ListWords and
    /// ListMatchingWords return it.
    /// </summary>
    [DataContract]
    public class NFFulltextIndexWordItem
    {
        [DataMember]
        public string Word { get; set; }

        [DataMember]
        public int DocCount { get; set; }
    }

    /// <summary>
    /// A document found by a full-text search: its file name, title and index info.
    /// </summary>
    [DataContract]
    public class NFFulltextSearchResultItem
    {
        [DataMember]
        public string Filename { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Parent { get; set; }

        [DataMember]
        public DateTime DocDate { get; set; }

        /// <summary>The engine's number of the document in the index.</summary>
        [DataMember]
        public int DocId { get; set; }

        [DataMember]
        public int ScorePercent { get; set; }

        [DataMember]
        public int HitCount { get; set; }

        /// <summary>One "word,count" entry a word that was hit.</summary>
        [DataMember]
        public string[] HitsByWord { get; set; }

        [DataMember]
        public string[] HitDetails { get; set; }

        [DataMember]
        public string HitHighlightingXml { get; set; }

        [DataMember]
        public string Synopsis { get; set; }

        [DataMember]
        public bool ContainsInexactHits { get; set; }

        /// <summary>The document's indexed fields by name (type, parenttype, parentguid).</summary>
        [DataMember]
        public System.Collections.Generic.Dictionary<string, string> UserFields { get; set; }
    }
}

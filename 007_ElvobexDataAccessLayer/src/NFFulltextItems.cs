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
    }
}

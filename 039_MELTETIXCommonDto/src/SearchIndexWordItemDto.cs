/*
 * Carries one word from a search index together with its document count and hit count, as plain
 * serializable data.
 */
namespace MELTETIX.Common.Dto
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SearchIndexWordItemDto
    {
        #region Properties

        [DataMember]
        public string Word { get; set; }

        [DataMember]
        public int DocumentCount { get; set; }

        [DataMember]
        public int HitCount { get; set; }

        #endregion Properties
    }
}

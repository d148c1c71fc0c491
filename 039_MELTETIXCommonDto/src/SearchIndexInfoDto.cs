/*
 * Carries statistics about a search index, such as document counts, fragmentation, size, dates and
 * the range of document ids, with no logic of its own.
 */
namespace MELTETIX.Common.Dto
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class SearchIndexInfoDto
    {
        #region Properties

        [DataMember]
        public Int64 DocCount { get; set; }

        [DataMember]
        public Int64 ObsoleteDocCount { get; set; }

        [DataMember]
        public Int64 Fragmentation { get; set; }

        [DataMember]
        public UInt64 Size { get; set; }

        [DataMember]
        public Int64 PercentFull { get; set; }

        /// <summary>
        /// Dates that are never set stay at DateTime.MinValue, and these DateTime values carry no
        /// offset, unlike the DateTimeOffset values used by other types.
        /// </summary>
        [DataMember]
        public DateTime CreatedDate { get; set; }

        [DataMember]
        public DateTime CompressedDate { get; set; }

        [DataMember]
        public DateTime UpdatedDate { get; set; }

        [DataMember]
        public UInt32 StartingDocId { get; set; }

        [DataMember]
        public UInt32 LastDocId { get; set; }

        #endregion Properties
    }
}

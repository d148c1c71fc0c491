/*
 * Holds full-text index results. SearchIndexResultDto wraps a result code, error fields, lists of
 * hit items and word items, and the echoed re-create request. SearchIndexSearchResultItemDto
 * describes one hit: dates, names, hit counts and positions, scores and user fields. The result
 * constructor gives both lists as empty so producers can add at once. The item constructor creates
 * only UserFields, so the array properties of an item stay null until filled. No property here is
 * computed from another; every count and score is stored exactly as the producer sets it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Dto.Requests;

namespace MELTETIX.Common.Dto.Results
{
    [DataContract]
    public class SearchIndexResultDto
    {
        #region Constructors

        public SearchIndexResultDto()
        {
            // Success, an empty message and code 0 are the starting state;
            // ReCreateSearchIndexRequest is left null.
            this.ResultCode = FulltextIndexResultCode.Ok;
            this.ErrorMessage = "";
            this.ErrorCode = 0;
            this.SearchResultItems = new List<SearchIndexSearchResultItemDto>();
            this.WordItems = new List<SearchIndexWordItemDto>();
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public FulltextIndexResultCode ResultCode
        {
            get;
            set;
        }

        [DataMember]
        public String ErrorMessage
        {
            get;
            set;
        }

        [DataMember]
        public int ErrorCode
        {
            get;
            set;
        }

        /// <summary>
        /// Items are stored in the order they are added, and nothing here sorts them by Score.
        /// </summary>
        [DataMember]
        public IList<SearchIndexSearchResultItemDto> SearchResultItems
        {
            get;
            set;
        }

        [DataMember]
        public IList<SearchIndexWordItemDto> WordItems
        {
            get;
            set;
        }

        [DataMember]
        public ReCreateSearchIndexRequestDto ReCreateSearchIndexRequest
        {
            get;
            set;
        }

        #endregion // Properties
    }

    [DataContract]
    public class SearchIndexSearchResultItemDto
    {
        #region Constructors

        /// <summary>
        /// Only UserFields is created. HitDetails, Hits and HitsByWord remain null, so readers must
        /// check for null before using them.
        /// </summary>
        public SearchIndexSearchResultItemDto()
        {
            this.UserFields = new Dictionary<string, string>();
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public DateTime CreatedDate
        {
            get;
            set;
        }

        [DataMember]
        public string DisplayName
        {
            get;
            set;
        }

        [DataMember]
        public int DocId
        {
            get;
            set;
        }

        [DataMember]
        public string Filename
        {
            get;
            set;
        }

        /// <summary>
        /// Set on its own; nothing ties it to the length of Hits.
        /// </summary>
        [DataMember]
        public int HitCount
        {
            get;
            set;
        }

        [DataMember]
        public string[] HitDetails
        {
            get;
            set;
        }

        /// <summary>
        /// Null until assigned, unlike UserFields, which always starts as an empty dictionary.
        /// </summary>
        [DataMember]
        public int[] Hits
        {
            get;
            set;
        }

        [DataMember]
        public string[] HitsByWord
        {
            get;
            set;
        }

        [DataMember]
        public int IndexedBy
        {
            get;
            set;
        }

        [DataMember]
        public string IndexRetrievedFrom
        {
            get;
            set;
        }

        [DataMember]
        public string Location
        {
            get;
            set;
        }

        [DataMember]
        public DateTime ModifiedDate
        {
            get;
            set;
        }

        [DataMember]
        public int PhraseCount
        {
            get;
            set;
        }

        [DataMember]
        public int Score
        {
            get;
            set;
        }

        /// <summary>
        /// Score and ScorePercent are separate values; this class does not derive one from the
        /// other.
        /// </summary>
        [DataMember]
        public int ScorePercent
        {
            get;
            set;
        }

        [DataMember]
        public string ShortName
        {
            get;
            set;
        }

        [DataMember]
        public int Size
        {
            get;
            set;
        }

        [DataMember]
        public string Synopsis
        {
            get;
            set;
        }

        [DataMember]
        public string Title
        {
            get;
            set;
        }

        [DataMember]
        public int TypeId
        {
            get;
            set;
        }

        /// <summary>
        /// Uses the default string comparer, so keys are case-sensitive: "Author" and "author" are
        /// different entries.
        /// </summary>
        [DataMember]
        public Dictionary<string, string> UserFields
        {
            get;
            set;
        }

        /// <summary>
        /// Defaults to false; a producer sets it per item.
        /// </summary>
        [DataMember]
        public bool VetoThisItem
        {
            get;
            set;
        }

        [DataMember]
        public int WhichIndex
        {
            get;
            set;
        }

        [DataMember]
        public int WordCount
        {
            get;
            set;
        }

        [DataMember]
        public string HitHighlightingXml
        {
            get;
            set;
        }

        [DataMember]
        public bool ContainsInexactHits
        {
            get;
            set;
        }

        #endregion // Properties
    }
}

/*
 * Search request built on EntityDto rather than OperationRequestDto. It carries the query text and
 * conditions, a set of independent boolean search modes, a fuzziness level, a result limit and an
 * optional time range. Nothing here enforces consistency between the flags, so AllWords, AnyWord
 * and Boolean can all be true at once.
 */
using System;
using System.Runtime.Serialization;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public sealed class SearchRequestDto : EntityDto
    {
        [DataMember]
        public string Request { get; set; }

        [DataMember]
        public string BooleanConditions { get; set; }

        [DataMember]
        public string FileConditions { get; set; }

        [DataMember]
        public bool AllWords { get; set; }

        [DataMember]
        public bool AnyWord { get; set; }

        [DataMember]
        public bool Boolean { get; set; }

        [DataMember]
        public bool WithContext { get; set; }

        [DataMember]
        public bool Stemming { get; set; }

        [DataMember]
        public bool AllSynonyms { get; set; }

        [DataMember]
        public bool Phonic { get; set; }

        [DataMember]
        public bool Fuzzy { get; set; }

        [DataMember]
        public int Fuzziness { get; set; }

        [DataMember]
        public bool SearchInFileContents { get; set; }

        [DataMember]
        public bool OpenAttachments { get; set; }

        [DataMember]
        public bool Timespan { get; set; }

        /// <summary>
        /// Both bounds are nullable and null by default. Nothing checks that FromDateTime precedes
        /// ToDateTime or that Timespan is set when they are given.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> FromDateTime { get; set; }

        [DataMember]
        public Nullable<DateTime> ToDateTime { get; set; }

        [DataMember]
        public int MaxDocsToRetrieve { get; set; }

        [DataMember]
        public bool GetPreview { get; set; }
    }
}

/*
 * Full-text search request that does not derive from OperationRequestDto, so it has no JobId,
 * ProcessId or progress defaults. Every member starts at its type default: strings and
 * FilterDocIds are null, and the ints are 0.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class SearchIndexSearchRequestDto
    {
        [DataMember]
        public Guid RepositoryId { get; set; }

        [DataMember]
        public string Request { get; set; }

        [DataMember]
        public string BooleanConditions { get; set; }

        [DataMember]
        public string FileConditions { get; set; }

        /// <summary>
        /// Null unless set. It is declared as IEnumerable, so a deferred sequence is enumerated
        /// during serialization.
        /// </summary>
        [DataMember]
        public IEnumerable<int> FilterDocIds { get; set; }

        [DataMember]
        public FulltextSearchFlags SearchFlags { get; set; }

        [DataMember]
        public bool SearchInFileContents { get; set; }

        /// <summary>
        /// Fuzziness, MaxDocsToRetrieve and PreviewContextSize are unchecked ints, and nothing here
        /// stops negative values.
        /// </summary>
        [DataMember]
        public int Fuzziness { get; set; }

        [DataMember]
        public int MaxDocsToRetrieve { get; set; }

        [DataMember]
        public bool GetPreview { get; set; }

        [DataMember]
        public int PreviewContextSize { get; set; }
    }
}

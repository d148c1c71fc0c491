/*
 * Search index rebuild request for one repository, with flags for forcing creation and caching
 * text.
 */
using System;
using System.Runtime.Serialization;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class ReCreateSearchIndexRequestDto : OperationRequestDto
    {
        [DataMember]
        public Guid RepositoryId { get; set; }

        [DataMember]
        public bool ForceCreate { get; set; }

        [DataMember]
        public bool CacheText { get; set; }
    }
}

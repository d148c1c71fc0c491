/*
 * Migration request that moves a LegacyRepositoryDto source into a RepositoryDto target, with two
 * flags for search index and graph updates.
 */
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class MigrationRequestDto : OperationRequestDto
    {
        [DataMember]
        public LegacyRepositoryDto SourceRepository { get; set; }

        [DataMember]
        public RepositoryDto TargetRepository { get; set; }

        [DataMember]
        public bool UpdateSearchIndex { get; set; }

        [DataMember]
        public bool UpdateGraph { get; set; }
    }
}

/*
 * Purge request for one project, identified by repository and project Guids. Its boolean flags,
 * all false by default, select cleanup steps, including three for erasing entries in the event
 * store and one for checking the query store before deleted events are erased.
 */
using System;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public class PurgeProjectRequestDto : OperationRequestDto
    {
        [DataMember]
        public Guid RepositoryGuid { get; set; }

        [DataMember]
        public Guid ProjectGuid { get; set; }

        [DataMember]
        public bool RemoveSingleMemberSyncGroups { get; set; }

        [DataMember]
        public bool RefreshSortIndices { get; set; }

        [DataMember]
        public bool RemoveCheckoutFlagTags { get; set; }

        [DataMember]
        public bool EraseDeletedEntitiesInEventStore { get; set; }

        [DataMember]
        public bool EraseAntecedentOfSnapshotsInEventStore { get; set; }

        [DataMember]
        public bool EraseIdempotentDeleteCreateEventsInEventStore { get; set; }

        [DataMember]
        public bool CheckQueryStoreBeforeEraseDeletedEvents { get; set; }
    }
}

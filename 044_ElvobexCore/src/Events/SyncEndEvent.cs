/*
 * Records the end of a synchronization job between this project and a partner repository and
 * project, carrying whether the sync ran both ways, whether it was valid, and its result DTO. It
 * belongs to the project rather than an entity: the base constructor gets an empty EntityId,
 * EntityType.Unknown and an empty path, and supplies a new comb Id and a UTC timestamp.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace Elvobex.Core.Events
{
    [DataContract]
    public class SyncEndEvent : Event
    {
        public SyncEndEvent(Guid syncJobId,
            Guid partnerRepositoryId,
            string partnerSingleProjectRepositoryFilename,
            Guid projectId,
            Guid partnerProjectId,
            bool biDirectional,
            bool syncIsValid,
            SynchronizationResultDto syncResult,
            string hostId,
            IdentityDto identityDto)
            : base(projectId: projectId,
                entityId: Guid.Empty,
                entityType: EntityType.Unknown,
                logicalType: 0,
                entityPath: string.Empty,
                hostId: hostId,
                identityDto: identityDto)
        {
            // The base constructor used here leaves Type unset, so it is assigned here.
            this.Type = EventType.SyncEnd;
            this.SyncJobId = syncJobId;
            this.PartnerRepositoryId = partnerRepositoryId;
            this.PartnerSingleProjectRepositoryFilename = partnerSingleProjectRepositoryFilename;
            this.PartnerProjectId = partnerProjectId;
            this.BiDirectional = biDirectional;
            this.SyncIsValid = syncIsValid;
            this.SyncResult = syncResult;
        }

        [DataMember]
        public bool BiDirectional { get; set; }

        [DataMember]
        public Guid PartnerProjectId { get; set; }

        [DataMember]
        public Guid PartnerRepositoryId { get; set; }

        [DataMember]
        public string PartnerSingleProjectRepositoryFilename { get; set; }

        [DataMember]
        public bool SyncIsValid { get; set; }

        /// <summary>
        /// Only the constructor assigns SyncJobId in this code; the private setter still lets the
        /// data contract serializer fill it.
        /// </summary>
        [DataMember]
        public Guid SyncJobId { get; private set; }

        [DataMember]
        public SynchronizationResultDto SyncResult { get; set; }

        /// <summary>
        /// Appends the job and both project ids to the base text; SyncIsValid, SyncResult and the
        /// repository fields are left out.
        /// </summary>
        public override string ToString()
        {
            return base.ToString()
                   + string.Format(
                       "\n SyncJobId: {0}\n ProjectId: {1}\n PartnerProjectId: {2}",
                       this.SyncJobId,
                       this.ProjectId,
                       this.PartnerProjectId);
        }
    }
}

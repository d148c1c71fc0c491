/*
 * Records the start of a synchronization job with a partner repository and project, carrying the
 * same identifying fields as SyncEndEvent but no validity flag or result. The base constructor
 * gets an empty EntityId, EntityType.Unknown and an empty path, so the event belongs to the
 * project, and it receives a new comb Id and UTC timestamp.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace Elvobex.Core.Events
{
    [DataContract]
    public class SyncStartEvent : Event
    {
        public SyncStartEvent(Guid syncJobId,
            Guid partnerRepositoryId,
            string partnerSingleProjectRepositoryFilename,
            Guid projectId,
            Guid partnerProjectId,
            bool biDirectional,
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
            // The base constructor does not set Type, so it is assigned here.
            this.Type = EventType.SyncStart;
            this.SyncJobId = syncJobId;
            this.PartnerRepositoryId = partnerRepositoryId;
            this.PartnerSingleProjectRepositoryFilename = partnerSingleProjectRepositoryFilename;
            this.PartnerProjectId = partnerProjectId;
            this.BiDirectional = biDirectional;
        }

        [DataMember]
        public bool BiDirectional { get; set; }

        [DataMember]
        public Guid PartnerProjectId { get; set; }

        [DataMember]
        public Guid PartnerRepositoryId { get; set; }

        [DataMember]
        public string PartnerSingleProjectRepositoryFilename { get; set; }

        /// <summary>
        /// Set only by the constructor in this code, so callers cannot move the event to another
        /// job.
        /// </summary>
        [DataMember]
        public Guid SyncJobId { get; private set; }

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

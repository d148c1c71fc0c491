/*
 * Request for a subgraph around one entity within a project, given by ContextId and
 * ContextEntityType and limited by MaxPathLength. It does not derive from OperationRequestDto. Six
 * booleans, all false by default, choose which kinds of relations to include.
 */
using System;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public sealed class SubGraphRequestDto
    {
        public SubGraphRequestDto()
        {
        }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public Guid ContextId { get; set; }

        [DataMember]
        public EntityType ContextEntityType { get; set; }

        /// <summary>
        /// Defaults to 0; no range is enforced here.
        /// </summary>
        [DataMember]
        public int MaxPathLength { get; set; }

        [DataMember]
        public bool ListItems { get; set; }

        [DataMember]
        public bool ParentChildRelations { get; set; }

        [DataMember]
        public bool LinkRelations { get; set; }

        [DataMember]
        public bool AttachmentRelations { get; set; }

        [DataMember]
        public bool HyperlinkRelations { get; set; }

        [DataMember]
        public bool SyncGroupRelations { get; set; }
    }
}

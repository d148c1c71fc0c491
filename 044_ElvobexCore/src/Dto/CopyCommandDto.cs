/*
 * Carries the options of a copy request as a data contract. It holds flags for how a copy is made,
 * a level count, a sort index and a title prefix, plus the target parent, project and repository.
 * It has no logic. Every member is serialized, and an unset member stays false, zero, null or
 * Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class CopyCommandDto
    {
        [DataMember]
        public bool AsHyperlink { get; set; }

        [DataMember]
        public bool AsLink { get; set; }

        [DataMember]
        public bool AsSyncCopy { get; set; }

        [DataMember]
        public bool CreateNewIds { get; set; }

        [DataMember]
        public bool CreateOwnDocumentCopy { get; set; }

        [DataMember]
        public bool DeepCopy { get; set; }

        [DataMember]
        public int Levels { get; set; }

        [DataMember]
        public int SortIndex { get; set; }

        [DataMember]
        public EntityType TargetParentEntityType { get; set; }

        [DataMember]
        public Guid TargetParentId { get; set; }

        [DataMember]
        public string TargetParentPath { get; set; }

        [DataMember]
        public Guid TargetProjectId { get; set; }

        [DataMember]
        public Guid TargetRepositoryId { get; set; }

        [DataMember]
        public string TitlePrefix { get; set; }

        [DataMember]
        public bool WaitForQueryStores { get; set; }

        [DataMember]
        public bool WithDependencies { get; set; }
    }
}

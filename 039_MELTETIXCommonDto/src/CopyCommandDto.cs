/*
 * Serializable set of parameters for a copy request: the target repository, project and parent
 * (with the parent's type and path), plus flags and values that shape the copy. It has no
 * behaviour of its own. The empty constructor leaves every Guid empty, every flag false, both ints
 * 0, the enum at its zero value and both strings null until a caller fills them.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
namespace MELTETIX.Common.Dto
{
    [DataContract]
    public class CopyCommandDto
    {
        public CopyCommandDto()
        {
        }

        [DataMember]
        public Guid TargetRepositoryId { get; set; }
        [DataMember]
        public Guid TargetProjectId { get; set; }
        [DataMember]
        public Guid TargetParentId { get; set; }
        [DataMember]
        public EntityType TargetParentEntityType { get; set; }
        [DataMember]
        public string TargetParentPath { get; set; }
        [DataMember]
        public bool CreateNewIds { get; set; }
        [DataMember]
        public bool WithDependencies { get; set; }
        [DataMember]
        public bool DeepCopy { get; set; }
        [DataMember]
        public int Levels { get; set; }
        [DataMember]
        public bool AsSyncCopy { get; set; }
        [DataMember]
        public bool AsLink { get; set; }
        [DataMember]
        public bool AsHyperlink { get; set; }
        [DataMember]
        public bool CreateOwnDocumentCopy { get; set; }
        [DataMember]
        public int SortIndex { get; set; }
        [DataMember]
        public string TitlePrefix { get; set; }
        [DataMember]
        public bool WaitForQueryStores { get; set; }
    }
}

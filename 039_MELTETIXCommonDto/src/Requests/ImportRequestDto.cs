/*
 * Carries the source and target identifiers and the option flags for an import. Variants differ
 * mainly by the ImportSource value their constructors assign. Because it derives from
 * OperationRequestDto, every instance built in code starts with a new JobId, the process name and
 * WithProgress set to true. The other booleans default to false, the ints to 0, the Guids to
 * Guid.Empty and the object references to null.
 */
using System;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public abstract class ImportRequestDto : OperationRequestDto
    {
        /// <summary>
        /// Leaves ImportSource at the enum's default value. Only subclass constructors such as the
        /// archive and PDF variants set it.
        /// </summary>
        protected ImportRequestDto()
        {
        }

        [DataMember]
        public string ServiceBaseUri { get; set; }

        [DataMember]
        public Guid SourceRepositoryGuid { get; set; }

        [DataMember]
        public Guid TargetRepositoryGuid { get; set; }

        [DataMember]
        public Guid SourceProjectGuid { get; set; }

        [DataMember]
        public Guid TargetProjectGuid { get; set; }

        [DataMember]
        public Guid SourceStructureNodeGuid { get; set; }

        [DataMember]
        public Guid TargetStructureNodeGuid { get; set; }

        /// <summary>
        /// Received requests do not run a constructor, so this value comes only from the payload. A
        /// sender that omits it yields the enum's default.
        /// </summary>
        [DataMember]
        public ImportSource ImportSource { get; set; }

        [DataMember]
        public string ProjectFilename { get; set; }

        [DataMember]
        public string ProjectFilesBasePath { get; set; }

        [DataMember]
        public string SourceUri { get; set; }

        [DataMember]
        public bool CreateNewProject { get; set; }

        [DataMember]
        public bool CreateNewGuids { get; set; }

        [DataMember]
        public string ProjectTitle { get; set; }

        [DataMember]
        public string NewStructureNodeTitle { get; set; }

        [DataMember]
        public bool SetOutOfBandMode { get; set; }

        [DataMember]
        public bool OutOfBandMode { get; set; }

        [DataMember]
        public bool OutOfBandFreeAnnotationsArePrivate { get; set; }

        [DataMember]
        public bool ReplaceTargetParent { get; set; }

        [DataMember]
        public bool AsChild { get; set; }

        [DataMember]
        public bool AsSibbling { get; set; }

        [DataMember]
        public bool WithFiles { get; set; }

        /// <summary>
        /// Defaults to 0 and is not checked against any range here.
        /// </summary>
        [DataMember]
        public int NewSortIndex { get; set; }

        [DataMember]
        public bool OnlyStructureNodes { get; set; }

        [DataMember]
        public bool DeleteSourceAfterImport { get; set; }

        [DataMember]
        public bool SaveInFilesystem { get; set; }

        [DataMember]
        public bool FileStoreFilesystem { get; set; }

        /// <summary>
        /// SourceProject and SourceStructureNode are full DTOs serialized with the request,
        /// separate from the Guid fields above. Nothing here keeps the two in agreement.
        /// </summary>
        [DataMember]
        public ProjectDto SourceProject { get; set; }

        [DataMember]
        public StructureNodeDto SourceStructureNode { get; set; }

        [DataMember]
        public bool OpenProject { get; set; }

        [DataMember]
        public bool WaitForDenormalization { get; set; }
    }
}

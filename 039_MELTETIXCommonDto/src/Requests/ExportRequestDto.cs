/*
 * Defines three export request contracts. An abstract ExportRequestDto holds the service name,
 * source name and the repository, target repository, project and structure node Guids. Two sealed
 * variants add document-specific or archive-specific options. Through OperationRequestDto each new
 * instance gets a fresh JobId, the current process name in ProcessId and WithProgress set to true.
 * No member is validated: Guid fields default to Guid.Empty, and collections, strings and Profile
 * stay null until a caller assigns them.
 */
using MELTETIX.Common.Infrastructure;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MELTETIX.Common.Dto.Requests
{
    [DataContract]
    public sealed class ExportToDocumentRequestDto : ExportRequestDto
    {
        public ExportToDocumentRequestDto()
        {
        }

        [DataMember]
        public EntityType ContextEntityType { get; set; }

        [DataMember]
        public Guid ContextEntityGuid { get; set; }

        [DataMember]
        public EntityType RootEntityType { get; set; }

        /// <summary>
        /// Declared as IEnumerable, so a lazily evaluated sequence assigned here is only enumerated
        /// when the request is serialized or read.
        /// </summary>
        [DataMember]
        public IEnumerable<Guid> RootEntityGuids { get; set; }

        [DataMember]
        public bool OnlyListItemAnnotations { get; set; }

        [DataMember]
        public IEnumerable<Guid> TableCellGuids { get; set; }

        [DataMember]
        public string ToProjectTitle { get; set; }

        [DataMember]
        public ExportToDocumentProfileDto Profile { get; set; }
    }

    [DataContract]
    public abstract class ExportRequestDto : OperationRequestDto
    {
        /// <summary>
        /// A protected constructor means only the two sealed variants can be instantiated. It
        /// implicitly runs the OperationRequestDto defaults.
        /// </summary>
        protected ExportRequestDto()
        {
        }

        [DataMember]
        public string ServiceName { get; set; }

        [DataMember]
        public Guid RepositoryGuid { get; set; }

        [DataMember]
        public Guid TargetRepositoryGuid { get; set; }

        [DataMember]
        public Guid ProjectGuid { get; set; }

        [DataMember]
        public Guid StructureNodeGuid { get; set; }

        [DataMember]
        public string SourceName { get; set; }
    }

    [DataContract]
    public sealed class ExportToArchiveRequestDto : ExportRequestDto
    {
        public ExportToArchiveRequestDto()
        {
        }

        [DataMember]
        public string ArchiveFilename { get; set; }

        [DataMember]
        public bool WithAttachedFiles { get; set; }

        [DataMember]
        public bool OnlyStructureNodes { get; set; }

        [DataMember]
        public bool WithAuthorizationData { get; set; }

        [DataMember]
        public bool WithDeletedEntities { get; set; }

        [DataMember]
        public bool CompleteUpdateHistory { get; set; }

        /// <summary>
        /// Null unless set, so the serialized request can carry no cut-off at all rather than a
        /// default DateTimeOffset.
        /// </summary>
        [DataMember]
        public DateTimeOffset? UpToDateTimeOffset { get; set; }

        [DataMember]
        public bool BackstageUi { get; set; }
    }
}

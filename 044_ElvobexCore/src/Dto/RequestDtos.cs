/*
 * Defines the request messages for export, import, purge, query-store regeneration and
 * synchronization as serializable data contracts. Every request derives from OperationRequestDto,
 * whose constructor fills in the process name and a job id and turns progress reporting on.
 * ExportRequestDto and ImportRequestDto add the source and target fields shared by their families,
 * and the two concrete import types set their ImportSource in their constructors. The types only
 * carry data; none of them validates its values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// The protected constructor implicitly chains to the parameterless OperationRequestDto
    /// constructor, so every export request starts with a new JobId.
    /// </summary>
    [DataContract()]
    public abstract class ExportRequestDto : OperationRequestDto
    {
        protected ExportRequestDto() { }

        [DataMember()]
        public Guid ProjectGuid { get; set; }

        [DataMember()]
        public Guid RepositoryGuid { get; set; }

        [DataMember()]
        public string ServiceName { get; set; }

        [DataMember()]
        public string SourceName { get; set; }

        [DataMember()]
        public Guid StructureNodeGuid { get; set; }

        [DataMember()]
        public Guid TargetRepositoryGuid { get; set; }
    }

    /// <summary>
    /// All option flags start false, ArchiveFilename starts null, and UpToDateTimeOffset is
    /// nullable and starts null.
    /// </summary>
    [DataContract()]
    public sealed class ExportToArchiveRequestDto : ExportRequestDto
    {
        public ExportToArchiveRequestDto() { }

        [DataMember()]
        public string ArchiveFilename { get; set; }

        [DataMember()]
        public bool BackstageUi { get; set; }

        [DataMember()]
        public bool CompleteUpdateHistory { get; set; }

        [DataMember()]
        public bool OnlyStructureNodes { get; set; }

        [DataMember()]
        public DateTimeOffset? UpToDateTimeOffset { get; set; }

        [DataMember()]
        public bool WithAttachedFiles { get; set; }

        [DataMember()]
        public bool WithAuthorizationData { get; set; }

        [DataMember()]
        public bool WithDeletedEntities { get; set; }
    }

    /// <summary>
    /// The context and root entity types start at their enum's zero value, ContextEntityGuid at
    /// Guid.Empty, and both Guid sequences and Profile at null.
    /// </summary>
    [DataContract()]
    public sealed class ExportToDocumentRequestDto : ExportRequestDto
    {
        public ExportToDocumentRequestDto() { }

        [DataMember()]
        public EntityType ContextEntityType { get; set; }

        [DataMember()]
        public Guid ContextEntityGuid { get; set; }

        [DataMember()]
        public EntityType RootEntityType { get; set; }

        /// <summary>
        /// This sequence and TableCellGuids start as null rather than empty, so enumerating either
        /// one on a fresh request without a null check throws.
        /// </summary>
        [DataMember()]
        public IEnumerable<Guid> RootEntityGuids { get; set; }

        [DataMember()]
        public bool OnlyListItemAnnotations { get; set; }

        [DataMember()]
        public IEnumerable<Guid> TableCellGuids { get; set; }

        [DataMember()]
        public string ToProjectTitle { get; set; }

        [DataMember()]
        public ExportToDocumentProfileDto Profile { get; set; }
    }

    [DataContract()]
    public sealed class ImportFromArchiveRequestDto : ImportRequestDto
    {
        /// <summary>
        /// ImportSource is set here but keeps its public setter, so it can still be changed after
        /// construction.
        /// </summary>
        public ImportFromArchiveRequestDto() { this.ImportSource = ImportSource.Archive; }
    }

    [DataContract()]
    public sealed class ImportFromPdfRequestDto : ImportRequestDto
    {
        public ImportFromPdfRequestDto() { this.ImportSource = ImportSource.Pdf; }

        [DataMember()]
        public bool BookmarksAsStructureNodes { get; set; }

        [DataMember()]
        public bool FileAsStructureNode { get; set; }

        [DataMember()]
        public bool ImportBookmarks { get; set; }

        [DataMember()]
        public bool UseBookmarksHierarchy { get; set; }
    }

    /// <summary>
    /// Every flag starts false, every Guid at Guid.Empty, every string and object reference at
    /// null, and NewSortIndex at 0 until the caller sets them.
    /// </summary>
    [DataContract()]
    public abstract class ImportRequestDto : OperationRequestDto
    {
        protected ImportRequestDto() { }

        [DataMember()]
        public bool AsChild { get; set; }

        [DataMember()]
        public bool AsSibbling { get; set; }

        [DataMember()]
        public bool CreateNewGuids { get; set; }

        [DataMember()]
        public bool CreateNewProject { get; set; }

        [DataMember()]
        public bool DeleteSourceAfterImport { get; set; }
        
        [DataMember()]
        public bool FileStoreFilesystem { get; set; }

        [DataMember()]
        public ImportSource ImportSource { get; set; }

        [DataMember()]
        public int NewSortIndex { get; set; }

        [DataMember()]
        public string NewStructureNodeTitle { get; set; }

        [DataMember()]
        public bool OnlyStructureNodes { get; set; }

        [DataMember()]
        public bool OpenProject { get; set; }

        [DataMember()]
        public bool OutOfBandFreeAnnotationsArePrivate { get; set; }

        [DataMember()]
        public bool OutOfBandMode { get; set; }

        [DataMember()]
        public string ProjectFilename { get; set; }

        [DataMember()]
        public string ProjectFilesBasePath { get; set; }

        [DataMember()]
        public string ProjectTitle { get; set; }

        [DataMember()]
        public bool ReplaceTargetParent { get; set; }

        [DataMember()]
        public bool SaveInFilesystem { get; set; }

        [DataMember()]
        public string ServiceBaseUri { get; set; }

        [DataMember()]
        public bool SetOutOfBandMode { get; set; }

        /// <summary>
        /// The source project can be given both as an object and by Guid through SourceProjectGuid;
        /// these are separate members, and nothing here keeps them in agreement.
        /// </summary>
        [DataMember()]
        public ProjectDto SourceProject { get; set; }

        [DataMember()]
        public Guid SourceProjectGuid { get; set; }

        [DataMember()]
        public Guid SourceRepositoryGuid { get; set; }

        [DataMember()]
        public StructureNodeDto SourceStructureNode { get; set; }

        [DataMember()]
        public Guid SourceStructureNodeGuid { get; set; }

        [DataMember()]
        public string SourceUri { get; set; }

        [DataMember()]
        public Guid TargetProjectGuid { get; set; }

        [DataMember()]
        public Guid TargetRepositoryGuid { get; set; }

        [DataMember()]
        public Guid TargetStructureNodeGuid { get; set; }

        [DataMember()]
        public bool WaitForDenormalization { get; set; }

        [DataMember()]
        public bool WithFiles { get; set; }
    }

    [DataContract()]
    public abstract class OperationRequestDto
    {
        /// <summary>
        /// ProcessId receives the current process's name, not a numeric id. JobId gets a fresh
        /// Guid, so each request built this way has its own job id. WithProgress starts true while
        /// every other flag starts false.
        /// </summary>
        public OperationRequestDto()
        {
            this.ProcessId = Process.GetCurrentProcess().ProcessName;
            this.JobId = Guid.NewGuid();
            this.WithProgress = true;
        }

        /// <summary>
        /// Works like the parameterless constructor but keeps the caller's job id as given,
        /// including Guid.Empty. None of the request types here chain to it, so each of them gets a
        /// new JobId unless the public setter replaces it afterwards.
        /// </summary>
        public OperationRequestDto(Guid jobId)
        {
            this.ProcessId = Process.GetCurrentProcess().ProcessName;
            this.JobId = jobId;
            this.WithProgress = true;
        }

        [DataMember()]
        public string HostName { get; set; }

        [DataMember()]
        public bool Internal { get; set; }

        [DataMember()]
        public Guid JobId { get; set; }

        [DataMember()]
        public string ProcessId { get; set; }

        [DataMember()]
        public bool Silent { get; set; }

        [DataMember()]
        public bool SuppressMsgDialogs { get; set; }

        [DataMember()]
        public bool SuppressYnDialogs { get; set; }

        [DataMember()]
        public string UserName { get; set; }

        [DataMember()]
        public bool WithGui { get; set; }

        [DataMember()]
        public bool WithProgress { get; set; }
    }

    /// <summary>
    /// All erase, remove and refresh options start false, and ProjectGuid and RepositoryGuid start
    /// as Guid.Empty.
    /// </summary>
    [DataContract()]
    public class PurgeProjectRequestDto : OperationRequestDto
    {
        [DataMember()]
        public bool CheckQueryStoreBeforeEraseDeletedEvents { get; set; }

        [DataMember()]
        public bool EraseAntecedentOfSnapshotsInEventStore { get; set; }

        [DataMember()]
        public bool EraseDeletedEntitiesInEventStore { get; set; }

        [DataMember()]
        public bool EraseIdempotentDeleteCreateEventsInEventStore { get; set; }

        [DataMember()]
        public Guid ProjectGuid { get; set; }

        [DataMember()]
        public bool RefreshSortIndices { get; set; }

        [DataMember()]
        public bool RemoveCheckoutFlagTags { get; set; }

        [DataMember()]
        public bool RemoveSingleMemberSyncGroups { get; set; }

        [DataMember()]
        public Guid RepositoryGuid { get; set; }

        public PurgeProjectRequestDto() { }
    }

    [DataContract()]
    public class RegenerateQueryStoresRequestDto : OperationRequestDto
    {

        [DataMember()]
        public Guid ProjectGuid { get; set; }


        [DataMember()]
        public Guid RepositoryGuid { get; set; }

        public RegenerateQueryStoresRequestDto() { }
    }

    [DataContract()]
    public class SynchronizationRequestDto : OperationRequestDto
    {
        [DataMember()]
        public bool BiDirectional { get; set; }

        /// <summary>
        /// Whole ProjectDto and RepositoryDto objects are held for both sides, so serializing this
        /// request also serializes those objects with all of their DataMembers.
        /// </summary>
        [DataMember()]
        public ProjectDto SourceProject { get; set; }

        [DataMember()]
        public RepositoryDto SourceRepository { get; set; }

        /// <summary>
        /// The filename is only required for SingleProject Repositories
        /// </summary>
        [DataMember()]
        public string SourceSingleProjectRepositoryFilename { get; set; }

        [DataMember()]
        public Guid SourceStructureNodeId { get; set; }

        /// <summary>
        /// SourceWins and TargetWins are independent bools, so both can be true or both false at
        /// once; nothing in this class decides between them.
        /// </summary>
        [DataMember()]
        public bool SourceWins { get; set; }

        [DataMember()]
        public ProjectDto TargetProject { get; set; }

        [DataMember()]
        public RepositoryDto TargetRepository { get; set; }

        /// <summary>
        /// The filename is only required for SingleProject Repositories
        /// </summary>
        [DataMember()]
        public string TargetSingleProjectRepositoryFilename { get; set; }

        [DataMember()]
        public Guid TargetStructureNodeId { get; set; }

        [DataMember()]
        public bool TargetWins { get; set; }

        [DataMember()]
        public bool WaitForDenormalizationsInSource { get; set; }

        [DataMember()]
        public bool WaitForDenormalizationsInTarget { get; set; }

        public SynchronizationRequestDto() { }
    }
}

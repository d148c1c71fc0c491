/*
 * Holds the settings for one attachment: its source (repository, project, document, file, URI),
 * the part of the target it points at (page, sheet, cell range, relation column), and its title
 * and annotation data. Four constructors fill the same property set: from defaults, from another
 * instance, from an NFAttachment, or from an NFDocument together with an NFAttachment. Each sets
 * DomainObjectType and calls Initialize before assigning properties; the copy constructor first
 * runs CopyAllFrom. CreateClone returns a shallow copy with its base state reinitialized.
 * GetDefaultTitleText derives a display title from the source path and the target. Equality
 * depends on Id alone.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

using ZetaLongPaths;

namespace Elvobex.Common
{
    #region Class: NFAttchmentInfo

    /// <summary>
    /// Holds attachment settings as plain properties; only SortIndex and Title raise change
    /// notifications, and the rest are auto-properties without notification.
    /// </summary>
    [Serializable()]
    public class NFAttachmentInfo : NFDomainObject, IEquatable<NFAttachmentInfo>, IValidatableObject
    {
        bool _Disposed = false;
        #region Constructors

        /// <summary>
        /// Defaults describe a file-system attachment into a file document, joined as a sync group,
        /// with relation columns created on demand; all Guids are empty and all strings are empty.
        /// </summary>
        public NFAttachmentInfo() : base()
        {
            DomainObjectType = (int)NFDomainObjectType.Attachment;

            Initialize();

            RepositoryGuid = Guid.Empty;
            SourceRepositoryGuid = Guid.Empty;
            ProjectGuid = Guid.Empty;
            SourceProjectGuid = Guid.Empty;
            ProjectFilename = string.Empty;
            // The SortIndex backing field starts at -1, so assigning 0 here counts as a change and
            // raises a SortIndex PropertyChanged notification during construction.
            SortIndex = 0;
            AttachToNode = null;

            Type = NFAttachmentType.FileSystem;
            AttachAsStructureNode = false;
            AttachAsSyncGroup = true;
            StructureNodeGuid = Guid.Empty;
            StructureNodeLogicalType = 0;
            DocumentGuid = Guid.Empty;
            FileGuid = Guid.Empty;
            ForceUpload = false;
            SourceUri = "";
            SourceType = "";
            DeleteSourceAfterAttach = false;
            CreateNewFilenameIfExists = false;

            TargetType = NFAttachmentTargetType.FileDocument;
            TargetValue1 = "";
            TargetValue2 = "";
            Page = 0;
            Sheet = 0;
            RangeStart = "";
            RangeEnd = "";

            RelationColumnName = "";
            RelationColumnIndex = 0;
            CreateRelationColumnOnDemmand = true;
            AttachToDefaultRelationColumn = false;

            ReferenceDate = null;
            // _Title already starts as string.Empty, so this assignment is no change and raises no
            // Title notifications.
            Title = "";
            Remarks = "";

            AnnotationText = "";
            AnnotationBlob = null;
            // The NFAttachment-based constructors use this same default annotation MIME type,
            // while the copy constructor takes it from the source.
            AnnotationSourceMimeType = "application/nfrtf";
            AnnotationIsReadOnly = false;
            SyncGroupGuid = Guid.Empty;

            XfdfLoaded = false;
        }

        /// <summary>
        /// CopyAllFrom runs first, so base-level state comes from the source. DomainObjectType and
        /// Initialize run after it, so whatever they assign replaces the copied values. The
        /// attachment properties are then copied one by one, except AttachToNode, which is reset to
        /// null. FileReadOnly and RelationRowIndex are not assigned by this constructor, so they
        /// hold only what CopyAllFrom gives them.
        /// </summary>
        public NFAttachmentInfo(NFAttachmentInfo AttachmentInfo) : base()
        {
            this.CopyAllFrom(AttachmentInfo);

            DomainObjectType = (int)NFDomainObjectType.Attachment;

            Initialize();
            // Only this constructor assigns EnginePostfix; the other constructors leave it at its
            // default.
            EnginePostfix = AttachmentInfo.EnginePostfix;
            RepositoryGuid = AttachmentInfo.RepositoryGuid;
            SourceRepositoryGuid = AttachmentInfo.SourceRepositoryGuid;
            ProjectGuid = AttachmentInfo.ProjectGuid;
            SourceProjectGuid = AttachmentInfo.SourceProjectGuid;
            ProjectFilename = AttachmentInfo.ProjectFilename;
            SortIndex = AttachmentInfo.SortIndex;
            // The node reference is dropped rather than shared with the source.
            AttachToNode = null;

            Type = AttachmentInfo.Type;
            AttachAsStructureNode = AttachmentInfo.AttachAsStructureNode;
            AttachAsSyncGroup = AttachmentInfo.AttachAsSyncGroup;
            StructureNodeGuid = AttachmentInfo.StructureNodeGuid;
            StructureNodeLogicalType = AttachmentInfo.StructureNodeLogicalType;
            DocumentGuid = AttachmentInfo.DocumentGuid;
            FileGuid = AttachmentInfo.FileGuid;
            ForceUpload = AttachmentInfo.ForceUpload;
            SourceUri = AttachmentInfo.SourceUri;
            SourceType = AttachmentInfo.SourceType;
            DeleteSourceAfterAttach = AttachmentInfo.DeleteSourceAfterAttach;
            CreateNewFilenameIfExists = AttachmentInfo.CreateNewFilenameIfExists;

            TargetType = AttachmentInfo.TargetType;
            TargetValue1 = AttachmentInfo.TargetValue1;
            TargetValue2 = AttachmentInfo.TargetValue2;
            Page = AttachmentInfo.Page;
            Sheet = AttachmentInfo.Sheet;
            RangeStart = AttachmentInfo.RangeStart;
            RangeEnd = AttachmentInfo.RangeEnd;

            RelationColumnName = AttachmentInfo.RelationColumnName;
            RelationColumnIndex = AttachmentInfo.RelationColumnIndex;
            CreateRelationColumnOnDemmand = AttachmentInfo.CreateRelationColumnOnDemmand;
            AttachToDefaultRelationColumn = AttachmentInfo.AttachToDefaultRelationColumn;

            ReferenceDate = AttachmentInfo.ReferenceDate;
            Title = AttachmentInfo.Title;
            Remarks = AttachmentInfo.Remarks;

            AnnotationText = AttachmentInfo.AnnotationText;
            // The annotation byte array is shared by reference with the source, not duplicated.
            AnnotationBlob = AttachmentInfo.AnnotationBlob;
            AnnotationSourceMimeType = AttachmentInfo.AnnotationSourceMimeType;
            AnnotationIsReadOnly = AttachmentInfo.AnnotationIsReadOnly;
            SyncGroupGuid = AttachmentInfo.SyncGroupGuid;

            XfdfLoaded = AttachmentInfo.XfdfLoaded;
        }

        /// <summary>
        /// Builds from a stored NFAttachment. Repository and project ids fill both the target and
        /// the source fields. The document id, source URI and target location (type, values, page,
        /// sheet, range) come from the attachment. Everything else gets the same defaults as the
        /// parameterless constructor.
        /// </summary>
        public NFAttachmentInfo(NFAttachment Attachment) : base()
        {
            DomainObjectType = (int)NFDomainObjectType.Attachment;

            Initialize();

            RepositoryGuid = Attachment.MyRepositoryId;
            SourceRepositoryGuid = Attachment.MyRepositoryId;
            ProjectGuid = Attachment.MyProjectId;
            SourceProjectGuid = Attachment.MyProjectId;
            ProjectFilename = string.Empty;
            SortIndex = 0;
            AttachToNode = null;

            // AttachmentType and TargetType are cast directly to the enums without a range check,
            // so a value with no named member passes through unchanged.
            Type = (NFAttachmentType)Attachment.AttachmentType;
            AttachAsStructureNode = false;
            AttachAsSyncGroup = true;
            StructureNodeGuid = Guid.Empty;
            StructureNodeLogicalType = 0;
            DocumentGuid = Attachment.DocumentId;
            FileGuid = Guid.Empty;
            ForceUpload = false;
            SourceUri = Attachment.Uri;
            SourceType = "";
            DeleteSourceAfterAttach = false;
            CreateNewFilenameIfExists = false;

            TargetType = (NFAttachmentTargetType)Attachment.TargetType;
            TargetValue1 = Attachment.TargetValue1;
            TargetValue2 = Attachment.TargetValue2;
            Page = Attachment.Page;
            Sheet = Attachment.Sheet;
            RangeStart = Attachment.RangeStart;
            RangeEnd = Attachment.RangeEnd;

            RelationColumnName = "";
            RelationColumnIndex = 0;
            CreateRelationColumnOnDemmand = true;
            AttachToDefaultRelationColumn = false;

            ReferenceDate = null;
            Title = "";
            Remarks = "";

            AnnotationText = "";
            AnnotationBlob = null;
            AnnotationSourceMimeType = "application/nfrtf";
            AnnotationIsReadOnly = false;
            SyncGroupGuid = Guid.Empty;
            XfdfLoaded = false;
        }

        /// <summary>
        /// Works like the NFAttachment constructor, but the document id and the source file come
        /// from the document itself, not from the attachment.
        /// </summary>
        public NFAttachmentInfo(NFDocument Document, NFAttachment Attachment) : base()
        {
            DomainObjectType = (int)NFDomainObjectType.Attachment;

            Initialize();

            RepositoryGuid = Attachment.MyRepositoryId;
            SourceRepositoryGuid = Attachment.MyRepositoryId;
            ProjectGuid = Attachment.MyProjectId;
            SourceProjectGuid = Attachment.MyProjectId;
            ProjectFilename = string.Empty;
            AttachToNode = null;

            SortIndex = 0;
            Type = (NFAttachmentType)Attachment.AttachmentType;
            AttachAsStructureNode = false;
            AttachAsSyncGroup = true;

            // The main file is the first file whose extension is not exactly ".xfdf", using a
            // case-sensitive comparison. For example, files [notes.xfdf, plan.pdf] give plan.pdf.
            // With no files, or with only .xfdf files, MainFile is null.
            NFFile MainFile = Document.Files.FirstOrDefault(SearchFile => SearchFile.Extension != ".xfdf");
            StructureNodeGuid = Guid.Empty;
            StructureNodeLogicalType = 0;
            DocumentGuid = Document.Id;
            FileGuid = Guid.Empty;
            ForceUpload = false;
            // Only when a main file exists is Type promoted from None to FileSystem, and only then
            // are FileReadOnly, SourceUri and SourceType taken from the file. Without one, Type
            // may stay None and those three are left unassigned by this constructor.
            if (MainFile != null)
            {
                if(Type == NFAttachmentType.None)
                {
                    Type = NFAttachmentType.FileSystem;
                }
                FileReadOnly = MainFile.ReadOnly;
                // The source is the file's checked-out filename, and SourceType receives the
                // file's extension string.
                SourceUri = MainFile.FilenameCheckedOut;
                SourceType = MainFile.Extension;
            }
            DeleteSourceAfterAttach = false;
            CreateNewFilenameIfExists = false;

            TargetType = (NFAttachmentTargetType)Attachment.TargetType;
            TargetValue1 = Attachment.TargetValue1;
            TargetValue2 = Attachment.TargetValue2;
            Page = Attachment.Page;
            Sheet = Attachment.Sheet;
            RangeStart = Attachment.RangeStart;
            RangeEnd = Attachment.RangeEnd;

            RelationColumnName = "";
            RelationColumnIndex = 0;
            CreateRelationColumnOnDemmand = true;
            AttachToDefaultRelationColumn = false;

            ReferenceDate = null;
            Title = "";
            Remarks = "";

            AnnotationText = "";
            AnnotationBlob = null;
            AnnotationSourceMimeType = "application/nfrtf";
            AnnotationIsReadOnly = false;
            SyncGroupGuid = Guid.Empty;
            XfdfLoaded = false;
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Marks the instance disposed and always forwards the Disposing flag to the base Dispose,
        /// on repeated calls as well.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
            base.Dispose(Disposing); // Aufruf der Basisklassen Dispose() Funktion
        }
        #endregion

        #region Properties
        [DataMember]
        public string EnginePostfix { get; set; }

        [DataMember]
        public Guid RepositoryGuid { get; set; }
        [DataMember]
        public Guid SourceRepositoryGuid { get; set; }
        [DataMember]
        public Guid ProjectGuid { get; set; }
        [DataMember]
        public Guid SourceProjectGuid { get; set; }
        [DataMember]
        public string ProjectFilename { get; set; }

        private int _SortIndex = -1;
        [DataMember]
        public int SortIndex
        {
            get { return _SortIndex; }
            set
            {
                // Notifies only on an actual change; assigning the current value again raises
                // nothing.
                if (value != _SortIndex)
                {
                    _SortIndex = value;
                    NotifyPropertyChanged("SortIndex");
                }
            }
        }

        [DataMember]
        public NFNode AttachToNode { get; set; }

        [DataMember]
        public NFAttachmentType Type { get; set; }
        [DataMember]
        public bool AttachAsStructureNode { get; set; }
        [DataMember]
        public bool AttachAsSyncGroup { get; set; }
        [DataMember]
        public Guid StructureNodeGuid { get; set; }
        [DataMember]
        public int StructureNodeLogicalType { get; set; }
        [DataMember]
        public Guid DocumentGuid { get; set; }
        [DataMember]
        public Guid FileGuid { get; set; }
        [DataMember]
        public bool FileReadOnly { get; set; }
        [DataMember]
        public bool ForceUpload { get; set; }
        [DataMember]
        public string SourceUri { get; set; }
        [DataMember]
        public string SourceType { get; set; }
        [DataMember]
        public bool DeleteSourceAfterAttach { get; set; }
        [DataMember]
        public bool CreateNewFilenameIfExists { get; set; }

        [DataMember]
        public NFAttachmentTargetType TargetType { get; set; }
        [DataMember]
        public string TargetValue1 { get; set; }
        [DataMember]
        public string TargetValue2 { get; set; }
        [DataMember]
        public int Page { get; set; }
        [DataMember]
        public int Sheet { get; set; }
        [DataMember]
        public string RangeStart { get; set; }
        [DataMember]
        public string RangeEnd { get; set; }

        [DataMember]
        public string RelationColumnName { get; set; }
        [DataMember]
        public int RelationColumnIndex { get; set; }
        [DataMember]
        public int RelationRowIndex { get; set; }
        [DataMember]
        public bool CreateRelationColumnOnDemmand { get; set; }
        [DataMember]
        public bool AttachToDefaultRelationColumn { get; set; }

        [DataMember]
        public Nullable<DateTime> ReferenceDate { get; set; }
        private string _Title = string.Empty;
        [DataMember]
        public string Title
        {
            get { return _Title; }
            set
            {
                // A null backing value is replaced by "" before the comparison, so assigning "" to
                // a null title is treated as no change.
                if(_Title == null)
                {
                    _Title = "";
                }
                // NotifyBeforePropertyChanged is called while the old value is still in place, and
                // NotifyPropertyChanged after the new one is stored.
                if (value != _Title)
                {
                    NotifyBeforePropertyChanged("Title");
                    _Title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }
        [DataMember]
        public string Remarks { get; set; }

        [DataMember]
        public string AnnotationText { get; set; }
        [DataMember]
        public byte[] AnnotationBlob { get; set; }
        [DataMember]
        public string AnnotationSourceMimeType { get; set; }
        [DataMember]
        public bool AnnotationIsReadOnly { get; set; }
        [DataMember]
        public Guid SyncGroupGuid { get; set; }
        [DataMember]
        public bool XfdfLoaded { get; set; }
        #endregion

        #region Functions

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so AnnotationBlob, AttachToNode and the other
        /// reference members are shared with this instance. Initialize then reinitializes the
        /// clone's base state, with NewId passed through (true by default).
        /// </summary>
        public NFAttachmentInfo CreateClone(bool NewId = true)
        {
            NFAttachmentInfo Clone = this.MemberwiseClone() as NFAttachmentInfo;

            Clone.Initialize(NewId);
            return Clone;
        }

        /// <summary>
        /// Starts from BeginWithTitle, and only when that is blank falls back to a name derived
        /// from SourceUri; a target-specific suffix is then appended to whichever text results.
        /// </summary>
        public string GetDefaultTitleText(string BeginWithTitle = "")
        {
            string Title = BeginWithTitle;
            //No Title is managed
            if (string.IsNullOrWhiteSpace(Title) && !string.IsNullOrWhiteSpace(SourceUri))
            {
                // Only file-system sources yield a name; for example, SourceUri C:\Docs\plan.pdf
                // gives plan.pdf. If ZlpFileInfo throws on the path, the exception is swallowed
                // and Title stays as passed in.
                if (Type == NFAttachmentType.FileSystem)
                {
                    try
                    {
                        ZlpFileInfo FileInfo = new ZlpFileInfo(SourceUri);
                        Title = FileInfo.Name;
                    }
                    catch { }
                }
            }

            // The suffix depends on TargetType. Page uses the page number when it is zero or more,
            // otherwise TargetValue1. FileSheet formats TargetValue1 with the same resource
            // string. CellRange appends ", Ausschnitt: " plus TargetValue1, so B2:D9 gives
            // "plan.pdf, Ausschnitt: B2:D9". Any other target type adds nothing.
            switch (TargetType)
            {
                case NFAttachmentTargetType.Page:
                    if (Page >= 0)
                    {
                        Title += string.Format(Elvobex.Tools.Strings.AttachmentTitleForPagesOrRegion, Page);
                    }
                    else
                    {
                        Title += string.Format(Elvobex.Tools.Strings.AttachmentTitleForPagesOrRegion, TargetValue1);
                    }
                    break;
                case NFAttachmentTargetType.FileSheet:
                    Title += string.Format(Elvobex.Tools.Strings.AttachmentTitleForPagesOrRegion, TargetValue1);
                    break;
                case NFAttachmentTargetType.CellRange:
                    Title += string.Format(", Ausschnitt: {0}", TargetValue1);
                    break;
            }
            return Title;
        }

        /// <summary>
        /// Sealed, so derived classes cannot override it; it only forwards NewId to the base
        /// initialization.
        /// </summary>
        public sealed override void Initialize(bool NewId = true)
        {
            base.Initialize(NewId);
        }

        /// <summary>
        /// Stores the state and requests a fulltext index update for any state other than
        /// Unchanged: Added sets the flag true, and Unchanged clears it.
        /// </summary>
        public override void SetState(NFEntityState State)
        {
            this.State = State;
            NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
        }

        /// <summary>
        /// Attachment infos report no parent domain object.
        /// </summary>
        public override NFDomainObject GetParent()
        {
            return null;
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region IEquatable<NFDocumentInfo> Members

        /// <summary>
        /// Compares by Id only, ignoring every other property; a null argument gives false.
        /// </summary>
        public bool Equals(NFAttachmentInfo other)
        {
            if (other == null) return false;
            return Id == other.Id;
        }
        #endregion


        /// <summary>
        /// Yields no results, so validation through this interface always passes for this type.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            yield break;
        }
    }
    #endregion
}

/*
 * Holds the settings of one export-to-document profile as a serializable node, grouped into
 * target, export scope, table, attachment and other options. The constructor gives new instances
 * their starting values, and any member it leaves alone starts as false, null or Guid.Empty.
 * DataContractSerializer does not run constructors, so when a profile is read back that way,
 * members missing from the payload keep those type defaults rather than the constructor values.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto
{
    #region ExportToDocumentProfileDto

    [DataContract]
    public sealed class ExportToDocumentProfileDto : NodeDto
    {
        public ExportToDocumentProfileDto()
        {
            // The entity type is fixed here; every setting below is only a starting value that
            // callers may overwrite.
            EntityType = EntityType.ExportToDocumentProfile;

            //
            // Target
            //
            Target = ExportTextDocumentTarget.Nf;
            // ToProjectType starts as NewProject and PrintWithDialog as true, while Target takes
            // the Nf member.
            ToProjectType = ExportTextDocumentToProjectType.NewProject;
            PrintWithDialog = true;
            // The default MIME type is the Office Open XML word-processing type, that is, a .docx
            // document.
            MimeFormat = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            // Filename and title start empty rather than null; TemplateSingleRepositoryFilename
            // and HeadingStylePrefix get no default and stay null.
            TargetFilename = String.Empty;
            ExportTitle = String.Empty;

            //
            // ExportSpec
            //
            StructureNodeQueryExpression = String.Empty;
            // All four query and sort expressions start empty, and the four matching
            // Use...InProject switches stay false.
            StructureNodeSortExpression = String.Empty;
            ListItemQueryExpression = String.Empty;
            ListItemSortExpression = String.Empty;
            CompleteSubtree = true;
            // Numeric defaults are MaxDepth 5, StartLevel 1 and, further down, MaxTocLevel 4;
            // neither the constructor nor the setters enforce any range on them.
            MaxDepth = 5;
            StartLevel = 1;
            InclusiveRoot = true;
            CreateHeadingLevels = true;
            WithListItems = true;
            WithAnnotations = true;
            // Cover sheet, table of contents, table sheets and attachments start switched off,
            // while list items, annotations and project data start switched on.
            WithCoverSheet = false;
            WithToc = false;
            MaxTocLevel = 4;
            WithTableSheets = false;
            OnlyVisibleTableColumns = true;
            WithTableColumnAnnotations = true;
            WithTableRowNames = true;
            WithProjectData = true;
            WithAttachments = false;
            RecognizeAttachedPages = true;
            EachAttachedPageOnce = true;
            ShowAttachmentSource = true;
            ShowAttachmentSourceWithTitleAndRemarks = true;

            //
            // After format conversion
            //
            OpenTarget = true;
        }

        //
        // Target
        //
        [DataMember]
        public ExportTextDocumentTarget Target { get; set; }
        [DataMember]
        public ExportTextDocumentToProjectType ToProjectType { get; set; }
        [DataMember]
        public string ExportTitle { get; set; }
        /// <summary>
        /// QuickAccess is not set by the constructor and so starts false.
        /// </summary>
        [DataMember]
        public bool QuickAccess { get; set; }
        [DataMember]
        public bool PrintWithDialog { get; set; }

        //
        // ExportSpec
        //
        [DataMember]
        public bool CompleteSubtree { get; set; }
        [DataMember]
        public int MaxDepth { get; set; }
        [DataMember]
        public bool WithProjectData { get; set; }
        [DataMember]
        public bool WithAttachments { get; set; }

        [DataMember]
        public string MimeFormat { get; set; }
        [DataMember]
        public string TargetFilename { get; set; }
        [DataMember]
        public string TemplateSingleRepositoryFilename { get; set; }

        /// <summary>
        /// The three template ids are not set by the constructor and start as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid TemplateRepositoryId { get; set; }

        [DataMember]
        public Guid TemplateProjectId { get; set; }

        [DataMember]
        public Guid TemplateStructureNodeId { get; set; }

        [DataMember]
        public int StartLevel { get; set; }
        [DataMember]
        public string StructureNodeQueryExpression { get; set; }
        [DataMember]
        public string StructureNodeSortExpression { get; set; }
        [DataMember]
        public string ListItemQueryExpression { get; set; }
        [DataMember]
        public string ListItemSortExpression { get; set; }
        [DataMember]
        public bool UseStructureNodeQueriesInProject { get; set; }
        [DataMember]
        public bool UseStructureNodeSortingsInProject { get; set; }
        [DataMember]
        public bool UseListItemQueriesInProject { get; set; }
        [DataMember]
        public bool UseListItemSortingsInProject { get; set; }
        [DataMember]
        public bool InclusiveRoot { get; set; }
        [DataMember]
        public bool CreateHeadingLevels { get; set; }
        [DataMember]
        public string HeadingStylePrefix { get; set; }
        [DataMember]
        public bool WithListItems { get; set; }
        [DataMember]
        public bool WithAnnotations { get; set; }
        [DataMember]
        public bool WithCoverSheet { get; set; }
        [DataMember]
        public bool WithToc { get; set; }
        [DataMember]
        public int MaxTocLevel { get; set; }
        [DataMember]
        public bool WithTableSheets { get; set; }
        /// <summary>
        /// PreserveTextformat, ResolveLinks and CreateHyperlinks get no constructor default and
        /// start false.
        /// </summary>
        [DataMember]
        public bool PreserveTextformat { get; set; }
        [DataMember]
        public bool ResolveLinks { get; set; }
        [DataMember]
        public bool CreateHyperlinks { get; set; }

        //
        // After format conversion
        //
        [DataMember]
        public bool OpenTarget { get; set; }

        // Tables
        [DataMember]
        public bool OnlyVisibleTableColumns { get; set; }
        [DataMember]
        public bool WithTableColumnAnnotations { get; set; }
        [DataMember]
        public bool WithTableRowNames { get; set; }
        /// <summary>
        /// TablesInLandscape starts false, unlike the other three table switches, which the
        /// constructor sets to true.
        /// </summary>
        [DataMember]
        public bool TablesInLandscape { get; set; }
        // Attachments
        [DataMember]
        public bool RecognizeAttachedPages { get; set; }
        [DataMember]
        public bool EachAttachedPageOnce { get; set; }
        [DataMember]
        public bool ShowAttachmentSource { get; set; }
        [DataMember]
        public bool ShowAttachmentSourceWithTitleAndRemarks { get; set; }
        /// <summary>
        /// AutoLandscapeForAttachments starts false, while the four attachment switches above it
        /// start true.
        /// </summary>
        [DataMember]
        public bool AutoLandscapeForAttachments { get; set; }
        // Other details
        [DataMember]
        public bool FootNotesPerChildNode { get; set; }
        /// <summary>
        /// FootNotesPerChildNode, AmericanQuotation and CreateBibliography get no default and start
        /// false.
        /// </summary>
        [DataMember]
        public bool AmericanQuotation { get; set; }
        // Other variants
        [DataMember]
        public bool CreateBibliography { get; set; }
    }
    #endregion ExportToDocumentProfileDto
} // Namespace

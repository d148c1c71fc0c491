/*
 * Describes a stored profile for exporting a node tree to a text document, as a NodeDto subtype
 * with its own EntityType. It adds only serialized settings: target and file, query and sort
 * expressions, depth limits, and switches for headings, list items, annotations, table of
 * contents, tables and attachments. The constructor sets a default for most of them. Members it
 * does not set start at false, null or Guid.Empty, such as HeadingStylePrefix, the template ids
 * and TemplateSingleRepositoryFilename. The class has no logic of its own, so identity, equality
 * and the child lists come from NodeDto and EntityDto.
 */
using System;
using System.Runtime.Serialization;

using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public sealed class ExportToDocumentProfileDto : NodeDto
    {
        /// <summary>
        /// The base constructors run first, so Description, Temporal, the child lists and IsVisible
        /// true are already set before these export defaults apply.
        /// </summary>
        public ExportToDocumentProfileDto() : base()
        {
            EntityType = EntityType.ExportToDocumentProfile;
            Target = ExportTextDocumentTarget.File;
            ToProjectType = ExportTextDocumentToProjectType.NewStructureNodeChild;

            PrintWithDialog = true;
            // The default MIME type is the Office Open XML word-processing type, which is the
            // format of .docx files.
            MimeFormat = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            TargetFilename = string.Empty;

            ExportTitle = string.Empty;

            // The four expressions start empty rather than null, unlike HeadingStylePrefix, which
            // the constructor leaves null.
            StructureNodeQueryExpression = string.Empty;
            StructureNodeSortExpression = string.Empty;
            ListItemQueryExpression = string.Empty;
            ListItemSortExpression = string.Empty;

            // By default the export takes the whole subtree with the root included. MaxDepth 5 and
            // StartLevel 1 are the numeric limits.
            CompleteSubtree = true;
            MaxDepth = 5;
            StartLevel = 1;
            InclusiveRoot = true;

            CreateHeadingLevels = true;
            WithListItems = true;
            WithAnnotations = true;

            // Cover sheet, table of contents and table sheets are off by default. MaxTocLevel is
            // still set to 4 in case WithToc is later turned on.
            WithCoverSheet = false;
            WithToc = false;
            MaxTocLevel = 4;
            WithTableSheets = false;
            OnlyVisibleTableColumns = true;
            WithTableColumnAnnotations = true;
            WithTableRowNames = true;

            // Attachments are off by default, but their related switches start true so they are
            // ready once WithAttachments is set.
            WithProjectData = true;
            WithAttachments = false;
            RecognizeAttachedPages = true;
            EachAttachedPageOnce = true;
            ShowAttachmentSource = true;
            ShowAttachmentSourceWithTitleAndRemarks = true;
            OpenTarget = true;
        }

        /// <summary>
        /// Like the other flags not set in the constructor, this one starts false. An object
        /// restored by a serializer that skips constructors gets false, zero or null for every
        /// member missing from its data.
        /// </summary>
        [DataMember]
        public bool AmericanQuotation { get; set; }

        [DataMember]
        public bool AutoLandscapeForAttachments { get; set; }

        [DataMember]
        public bool CompleteSubtree { get; set; }

        [DataMember]
        public bool CreateBibliography { get; set; }

        [DataMember]
        public bool CreateHeadingLevels { get; set; }

        [DataMember]
        public bool CreateHyperlinks { get; set; }

        [DataMember]
        public bool EachAttachedPageOnce { get; set; }

        [DataMember]
        public string ExportTitle { get; set; }

        [DataMember]
        public bool FootNotesPerChildNode { get; set; }

        [DataMember]
        public string HeadingStylePrefix { get; set; }

        [DataMember]
        public bool InclusiveRoot { get; set; }

        [DataMember]
        public string ListItemQueryExpression { get; set; }

        [DataMember]
        public string ListItemSortExpression { get; set; }

        [DataMember]
        public int MaxDepth { get; set; }

        [DataMember]
        public int MaxTocLevel { get; set; }

        [DataMember]
        public string MimeFormat { get; set; }

        [DataMember]
        public bool OnlyVisibleTableColumns { get; set; }

        [DataMember]
        public bool OpenTarget { get; set; }

        [DataMember]
        public bool PreserveTextformat { get; set; }

        [DataMember]
        public bool PrintWithDialog { get; set; }

        [DataMember]
        public bool QuickAccess { get; set; }

        [DataMember]
        public bool RecognizeAttachedPages { get; set; }

        [DataMember]
        public bool ResolveLinks { get; set; }

        [DataMember]
        public bool ShowAttachmentSource { get; set; }

        [DataMember]
        public bool ShowAttachmentSourceWithTitleAndRemarks { get; set; }

        [DataMember]
        public int StartLevel { get; set; }

        [DataMember]
        public string StructureNodeQueryExpression { get; set; }

        [DataMember]
        public string StructureNodeSortExpression { get; set; }

        [DataMember]
        public bool TablesInLandscape { get; set; }

        [DataMember]
        public ExportTextDocumentTarget Target { get; set; }

        [DataMember]
        public string TargetFilename { get; set; }

        [DataMember]
        public Guid TemplateProjectId { get; set; }

        [DataMember]
        public Guid TemplateRepositoryId { get; set; }

        [DataMember]
        public string TemplateSingleRepositoryFilename { get; set; }

        [DataMember]
        public Guid TemplateStructureNodeId { get; set; }

        [DataMember]
        public ExportTextDocumentToProjectType ToProjectType { get; set; }

        [DataMember]
        public bool UseListItemQueriesInProject { get; set; }

        [DataMember]
        public bool UseListItemSortingsInProject { get; set; }

        [DataMember]
        public bool UseStructureNodeQueriesInProject { get; set; }

        [DataMember]
        public bool UseStructureNodeSortingsInProject { get; set; }

        [DataMember]
        public bool WithAnnotations { get; set; }

        [DataMember]
        public bool WithAttachments { get; set; }

        [DataMember]
        public bool WithCoverSheet { get; set; }

        [DataMember]
        public bool WithListItems { get; set; }

        [DataMember]
        public bool WithProjectData { get; set; }

        [DataMember]
        public bool WithTableColumnAnnotations { get; set; }

        [DataMember]
        public bool WithTableRowNames { get; set; }

        [DataMember]
        public bool WithTableSheets { get; set; }

        [DataMember]
        public bool WithToc { get; set; }
    }
}

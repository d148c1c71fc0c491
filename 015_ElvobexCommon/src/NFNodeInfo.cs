/*
 * Flattens one of ten domain object kinds into a single serializable record of its identity, type,
 * display data, sync timestamp and one resolved parent link. Each typed constructor hands its
 * argument to the matching Initialize overload. The NFDomainObject constructor reads
 * DomainObjectType and downcasts to reach those same overloads. Every Initialize overload first
 * clears the parent to Guid.Empty and Unknown; where the kind has parent ids, it then keeps the
 * first non-empty one in a fixed order that differs by kind. The caller supplies the tree depth as
 * Level, which is -1 when omitted.
 */
#region Imports

using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Web;

using System.ComponentModel.DataAnnotations;


#endregion // Imports

namespace Elvobex.Common {
    /// <summary>
    /// IsReference = true makes the data contract serializer write a shared instance once and refer
    /// to it afterwards. Setters are public and Initialize can be called again on a live instance,
    /// so any field an overload does not assign keeps its earlier value.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFNodeInfo
    {
        #region Constructor(s)
        /// <summary>
        /// A project has no parent lookup, so the resulting record is a root with ParentId
        /// Guid.Empty and ParentNodeType Unknown.
        /// </summary>
        public NFNodeInfo(NFProject Project, int Level = -1)
        {
            this.Initialize(Project, Level);
        }

        public NFNodeInfo(NFStructureNode StructureNode, int Level = -1)
        {
            this.Initialize(StructureNode, Level);
        }

        public NFNodeInfo(NFRelationColumn RelationColumn, int Level = -1)
        {
            this.Initialize(RelationColumn, Level);
        }

        public NFNodeInfo(NFListItem ListItem, int Level = -1)
        {
            this.Initialize(ListItem, Level);
        }

        public NFNodeInfo(NFAnnotation Annotation, int Level = -1)
        {
            this.Initialize(Annotation, Level);
        }

        public NFNodeInfo(NFAuthorizationContext AuthorizationContext, int Level = -1)
        {
            this.Initialize(AuthorizationContext, Level);
        }

        public NFNodeInfo(NFDocument Document, int Level = -1)
        {
            this.Initialize(Document, Level);
        }

        public NFNodeInfo(NFFile File, int Level = -1)
        {
            this.Initialize(File, Level);
        }

        public NFNodeInfo(NFAttachment Attachment, int Level = -1)
        {
            this.Initialize(Attachment, Level);
        }

        public NFNodeInfo(NFTag Tag, int Level = -1)
        {
            this.Initialize(Tag, Level);
        }

        /// <summary>
        /// Dispatches on the runtime kind code, not on the static type, so an object passed as
        /// NFDomainObject still gets the kind-specific parent rules. A DomainObjectType that
        /// matches no case runs no Initialize, so every property keeps its default: Id is
        /// Guid.Empty, the strings are null, and Level is 0 rather than the Level passed in.
        /// </summary>
        public NFNodeInfo(NFDomainObject DomainObject, int Level = -1)
        {
            switch ((NFDomainObjectType)DomainObject.DomainObjectType)
            {
                case NFDomainObjectType.Annotation:
                    this.Initialize(DomainObject as NFAnnotation, Level);
                    break;
                case NFDomainObjectType.AuthorizationContext:
                    this.Initialize(DomainObject as NFAuthorizationContext, Level);
                    break;
                case NFDomainObjectType.Document:
                    this.Initialize(DomainObject as NFDocument, Level);
                    break;
                case NFDomainObjectType.Attachment:
                    this.Initialize(DomainObject as NFAttachment, Level);
                    break;
                case NFDomainObjectType.File:
                    this.Initialize(DomainObject as NFFile, Level);
                    break;
                case NFDomainObjectType.ListItem:
                    this.Initialize(DomainObject as NFListItem, Level);
                    break;
                case NFDomainObjectType.Project:
                    this.Initialize(DomainObject as NFProject, Level);
                    break;
                case NFDomainObjectType.RelationColumn:
                    this.Initialize(DomainObject as NFRelationColumn, Level);
                    break;
                case NFDomainObjectType.StructureNode:
                    this.Initialize(DomainObject as NFStructureNode, Level);
                    break;
                case NFDomainObjectType.Tag:
                    this.Initialize(DomainObject as NFTag, Level);
                    break;
            }
        }
        #endregion // Constructor(s)

        #region Property/field functions

        /// <summary>
        /// Id
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }


        /// <summary>
        /// Cast directly from the source object's integer DomainObjectType, so an unmapped integer
        /// is stored as an unnamed enum value rather than rejected.
        /// </summary>
        [DataMember]
        public NFDomainObjectType NodeType { get; set; }


        /// <summary>
        /// Copied unchanged from the source's LogicalType; its values are not checked here.
        /// </summary>
        [DataMember]
        public int NodeLogicalType { get; set; }


        /// <summary>
        /// Assigned only by the project, structure node, relation column, list item, document, file
        /// and tag overloads; annotation, authorization context and attachment leave it at 0 on a
        /// fresh instance.
        /// </summary>
        [DataMember]
        public int NodeSortIndex { get; set; }


        /// <summary>
        /// Taken from the source's Category, except for annotations, authorization contexts and
        /// attachments, which get an empty string.
        /// </summary>
        [DataMember]
        public string NodeClass { get; set; }


        /// <summary>
        /// Stays null for annotations, authorization contexts and attachments, because their
        /// overloads never assign it.
        /// </summary>
        [DataMember]
        public DateTime? NodeReferencedOn { get; set; }


        /// <summary>
        /// Like NodeReferencedOn, this is left null by the annotation, authorization context and
        /// attachment overloads.
        /// </summary>
        [DataMember]
        public string NodeTitle { get; set; }


        /// <summary>
        /// Guid.Empty means no non-empty parent id was found. It is always paired with
        /// ParentNodeType Unknown in that case, because both are reset together before any parent
        /// test.
        /// </summary>
        [DataMember]
        public Guid ParentId { get; set; }


        [DataMember]
        public NFDomainObjectType ParentNodeType { get; set; }


        [DataMember]
        public Int64 SyncTimestamp { get; set; }

        
        /// <summary>
        /// Set to true only by the attachment overload; every other overload writes false.
        /// </summary>
        [DataMember]
        public bool IsAttachment { get; set; }


        /// <summary>
        /// Filled only from an attachment's DocumentId and Guid.Empty for all other kinds. This
        /// keeps the linked document separate from ParentId.
        /// </summary>
        [DataMember]
        public Guid AttachedDocumentId { get; set; }


        [DataMember]
        public int Level { get; set; }


        /// <summary>
        /// Only the annotation overload writes this, and only ever to true, so it is never reset to
        /// false when Initialize runs again on the same instance.
        /// </summary>
        [DataMember]
        public bool HasRtfTextContent { get; set; }

        #endregion // Property/field functions

        #region Function(s)
        /// <summary>
        /// Projects are treated as roots: no parent field is read and ParentId stays Guid.Empty.
        /// </summary>
        public void Initialize(NFProject Project, int level)
        {
            this.Id = Project.Id;
            this.NodeType = (NFDomainObjectType)Project.DomainObjectType;
            this.NodeLogicalType = Project.LogicalType;
            this.NodeClass = Project.Category;
            this.NodeSortIndex = Project.SortIndex;
            this.NodeReferencedOn = Project.ReferencedOn;
            this.NodeTitle = Project.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            this.SyncTimestamp = Project.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// An owning project takes precedence over a parent structure node. For example, ProjectId
        /// = Guid.Empty with StructureNodeParentId = g gives ParentId g and ParentNodeType
        /// StructureNode.
        /// </summary>
        public void Initialize(NFStructureNode StructureNode, int level)
        {
            this.Id = StructureNode.Id;
            this.NodeType = (NFDomainObjectType)StructureNode.DomainObjectType;
            this.NodeLogicalType = StructureNode.LogicalType;
            this.NodeClass = StructureNode.Category;
            this.NodeSortIndex = StructureNode.SortIndex;
            this.NodeReferencedOn = StructureNode.ReferencedOn;
            this.NodeTitle = StructureNode.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            // The null test must come before the (Guid) cast, because casting a null Guid? throws
            // InvalidOperationException. An id equal to Guid.Empty counts as absent.
            if ((StructureNode.ProjectId != null) && ((StructureNode.ProjectId != null) && ((Guid)StructureNode.ProjectId != Guid.Empty)))
            {
                this.ParentId = (Guid)StructureNode.ProjectId;
                this.ParentNodeType = NFDomainObjectType.Project;
            }
            else if ((StructureNode.StructureNodeParentId != null) && ((StructureNode.StructureNodeParentId != null) && ((Guid)StructureNode.StructureNodeParentId != Guid.Empty)))
            {
                this.ParentId = (Guid)StructureNode.StructureNodeParentId;
                this.ParentNodeType = NFDomainObjectType.StructureNode;
            }
            // The sync timestamp is copied regardless of which parent branch was taken, or if none
            // was.
            this.SyncTimestamp = StructureNode.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// The only parent considered is the structure node; if StructureNodeId is null or empty,
        /// the column stays parentless.
        /// </summary>
        public void Initialize(NFRelationColumn RelationColumn, int level)
        {
            this.Id = RelationColumn.Id;
            this.NodeType = (NFDomainObjectType)RelationColumn.DomainObjectType;
            this.NodeLogicalType = RelationColumn.LogicalType;
            this.NodeClass = RelationColumn.Category;
            this.NodeSortIndex = RelationColumn.SortIndex;
            this.NodeReferencedOn = RelationColumn.ReferencedOn;
            this.NodeTitle = RelationColumn.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            if ((RelationColumn.StructureNodeId != null) && ((RelationColumn.StructureNodeId != null) && ((Guid)RelationColumn.StructureNodeId != Guid.Empty)))
            {
                this.ParentId = (Guid)RelationColumn.StructureNodeId;
                this.ParentNodeType = NFDomainObjectType.StructureNode;
            }
            this.SyncTimestamp = RelationColumn.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// A relation column owner wins over a parent list item. If both ids are set,
        /// ParentNodeType is RelationColumn and ListItemParentId is ignored.
        /// </summary>
        public void Initialize(NFListItem ListItem, int level)
        {
            this.Id = ListItem.Id;
            this.NodeType = (NFDomainObjectType)ListItem.DomainObjectType;
            this.NodeLogicalType = ListItem.LogicalType;
            this.NodeClass = ListItem.Category;
            this.NodeSortIndex = ListItem.SortIndex;
            this.NodeReferencedOn = ListItem.ReferencedOn;
            this.NodeTitle = ListItem.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            if ((ListItem.RelationColumnId != null) && ((ListItem.RelationColumnId != null) && ((Guid)ListItem.RelationColumnId != Guid.Empty)))
            {
                this.ParentId = (Guid)ListItem.RelationColumnId;
                this.ParentNodeType = NFDomainObjectType.RelationColumn;
            }
            else if ((ListItem.ListItemParentId != null) && ((ListItem.ListItemParentId != null) && ((Guid)ListItem.ListItemParentId != Guid.Empty)))
            {
                this.ParentId = (Guid)ListItem.ListItemParentId;
                this.ParentNodeType = NFDomainObjectType.ListItem;
            }
            this.SyncTimestamp = ListItem.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// Sort index, referenced-on date and title are not taken from the annotation, and
        /// NodeClass is forced to an empty string.
        /// </summary>
        public void Initialize(NFAnnotation Annotation, int level)
        {
            this.Id = Annotation.Id;
            this.NodeType = (NFDomainObjectType)Annotation.DomainObjectType;
            this.NodeLogicalType = Annotation.LogicalType;
            this.NodeClass = "";
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;

            // Text that is null, whitespace, or equal to this one fixed RTF literal (compared
            // ignoring case) leaves HasRtfTextContent untouched. Any other text sets it to true.
            if (!string.IsNullOrWhiteSpace(Annotation.ContentText) &&
                !Annotation.ContentText.Equals("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}",StringComparison.InvariantCultureIgnoreCase))
            {
                this.HasRtfTextContent = true;
            }

            // Candidates are tested in the order project, relation column, list item, structure
            // node, document, file, and the first non-empty one wins. For example, ProjectId
            // empty, ListItemId = a and DocumentId = b gives ParentId a with type ListItem.
            if ((Annotation.ProjectId != null) && ((Annotation.ProjectId != null) && ((Guid)Annotation.ProjectId != Guid.Empty)))
            {
                this.ParentId = (Guid)Annotation.ProjectId;
                this.ParentNodeType = NFDomainObjectType.Project;
            }
            else if ((Annotation.RelationColumnId != null) && ((Annotation.RelationColumnId != null) && ((Guid)Annotation.RelationColumnId != Guid.Empty)))
            {
                this.ParentId = (Guid)Annotation.RelationColumnId;
                this.ParentNodeType = NFDomainObjectType.RelationColumn;
            }
            else if ((Annotation.ListItemId != null) && ((Annotation.ListItemId != null) && ((Guid)Annotation.ListItemId != Guid.Empty)))
            {
                this.ParentId = (Guid)Annotation.ListItemId;
                this.ParentNodeType = NFDomainObjectType.ListItem;
            }
            else if ((Annotation.StructureNodeId != null) && ((Annotation.StructureNodeId != null) && ((Guid)Annotation.StructureNodeId != Guid.Empty)))
            {
                this.ParentId = (Guid)Annotation.StructureNodeId;
                this.ParentNodeType = NFDomainObjectType.StructureNode;
            }
            else if ((Annotation.DocumentId != null) && ((Annotation.DocumentId != null) && ((Guid)Annotation.DocumentId != Guid.Empty)))
            {
                this.ParentId = (Guid)Annotation.DocumentId;
                this.ParentNodeType = NFDomainObjectType.Document;
            }
            else if ((Annotation.FileId != null) && ((Annotation.FileId != null) && ((Guid)Annotation.FileId != Guid.Empty)))
            {
                this.ParentId = (Guid)Annotation.FileId;
                this.ParentNodeType = NFDomainObjectType.File;
            }
            this.SyncTimestamp = Annotation.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// Resolves the parent with the same six-way order as annotations, but copies no category,
        /// sort index, date or title.
        /// </summary>
        public void Initialize(NFAuthorizationContext AuthorizationContext, int level)
        {
            this.Id = AuthorizationContext.Id;
            this.NodeType = (NFDomainObjectType)AuthorizationContext.DomainObjectType;
            this.NodeLogicalType = AuthorizationContext.LogicalType;
            this.NodeClass = "";
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            if ((AuthorizationContext.ProjectId != null) && ((AuthorizationContext.ProjectId != null) && ((Guid)AuthorizationContext.ProjectId != Guid.Empty)))
            {
                this.ParentId = (Guid)AuthorizationContext.ProjectId;
                this.ParentNodeType = NFDomainObjectType.Project;
            }
            else if ((AuthorizationContext.RelationColumnId != null) && ((AuthorizationContext.RelationColumnId != null) && ((Guid)AuthorizationContext.RelationColumnId != Guid.Empty)))
            {
                this.ParentId = (Guid)AuthorizationContext.RelationColumnId;
                this.ParentNodeType = NFDomainObjectType.RelationColumn;
            }
            else if ((AuthorizationContext.ListItemId != null) && ((AuthorizationContext.ListItemId != null) && ((Guid)AuthorizationContext.ListItemId != Guid.Empty)))
            {
                this.ParentId = (Guid)AuthorizationContext.ListItemId;
                this.ParentNodeType = NFDomainObjectType.ListItem;
            }
            else if ((AuthorizationContext.StructureNodeId != null) && ((AuthorizationContext.StructureNodeId != null) && ((Guid)AuthorizationContext.StructureNodeId != Guid.Empty)))
            {
                this.ParentId = (Guid)AuthorizationContext.StructureNodeId;
                this.ParentNodeType = NFDomainObjectType.StructureNode;
            }
            else if ((AuthorizationContext.DocumentId != null) && ((AuthorizationContext.DocumentId != null) && ((Guid)AuthorizationContext.DocumentId != Guid.Empty)))
            {
                this.ParentId = (Guid)AuthorizationContext.DocumentId;
                this.ParentNodeType = NFDomainObjectType.Document;
            }
            else if ((AuthorizationContext.FileId != null) && ((AuthorizationContext.FileId != null) && ((Guid)AuthorizationContext.FileId != Guid.Empty)))
            {
                this.ParentId = (Guid)AuthorizationContext.FileId;
                this.ParentNodeType = NFDomainObjectType.File;
            }
            this.SyncTimestamp = AuthorizationContext.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// Documents, like projects, are recorded as roots with no parent lookup.
        /// </summary>
        public void Initialize(NFDocument Document, int level)
        {
            this.Id = Document.Id;
            this.NodeType = (NFDomainObjectType)Document.DomainObjectType;
            this.NodeLogicalType = Document.LogicalType;
            this.NodeClass = Document.Category;
            this.NodeSortIndex = Document.SortIndex;
            this.NodeReferencedOn = Document.ReferencedOn;
            this.NodeTitle = Document.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            this.SyncTimestamp = Document.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// The owning document is the only parent considered; without one, the file stays
        /// parentless.
        /// </summary>
        public void Initialize(NFFile File, int level)
        {
            this.Id = File.Id;
            this.NodeType = (NFDomainObjectType)File.DomainObjectType;
            this.NodeLogicalType = File.LogicalType;
            this.NodeClass = File.Category;
            this.NodeSortIndex = File.SortIndex;
            this.NodeReferencedOn = File.ReferencedOn;
            this.NodeTitle = File.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            if ((File.DocumentId != null) && ((File.DocumentId != null) && ((Guid)File.DocumentId != Guid.Empty)))
            {
                this.ParentId = (Guid)File.DocumentId;
                this.ParentNodeType = NFDomainObjectType.Document;
            }
            this.SyncTimestamp = File.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// A list item owner wins over a structure node owner. The attachment's DocumentId goes
        /// into AttachedDocumentId, not ParentId, so the tree parent and the linked document are
        /// kept apart.
        /// </summary>
        public void Initialize(NFAttachment Attachment, int level)
        {
            this.Id = Attachment.Id;
            this.NodeType = (NFDomainObjectType)Attachment.DomainObjectType;
            this.NodeLogicalType = Attachment.LogicalType;
            this.NodeClass = "";
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            this.IsAttachment = true;
            this.AttachedDocumentId = Guid.Empty;
            if ((Attachment.ListItemId != null) && ((Attachment.ListItemId != null) && ((Guid)Attachment.ListItemId != Guid.Empty)))
            {
                this.ParentId = (Guid)Attachment.ListItemId;
                this.ParentNodeType = NFDomainObjectType.ListItem;
            }
            else if ((Attachment.StructureNodeId != null) && ((Attachment.StructureNodeId != null) && ((Guid)Attachment.StructureNodeId != Guid.Empty)))
            {
                this.ParentId = (Guid)Attachment.StructureNodeId;
                this.ParentNodeType = NFDomainObjectType.StructureNode;
            }
            // This overwrites the Guid.Empty written a few lines earlier, so AttachedDocumentId
            // always ends up as the attachment's DocumentId, even when that is Guid.Empty.
            this.AttachedDocumentId = Attachment.DocumentId;
            this.SyncTimestamp = Attachment.SyncTimestamp;
            this.Level = level;
        }

        /// <summary>
        /// Copies all display fields and resolves the parent in the same order as annotations and
        /// authorization contexts: project, relation column, list item, structure node, document,
        /// file.
        /// </summary>
        public void Initialize(NFTag Tag, int level)
        {
            this.Id = Tag.Id;
            this.NodeType = (NFDomainObjectType)Tag.DomainObjectType;
            this.NodeLogicalType = Tag.LogicalType;
            this.NodeClass = Tag.Category;
            this.NodeSortIndex = Tag.SortIndex;
            this.NodeReferencedOn = Tag.ReferencedOn;
            this.NodeTitle = Tag.Title;
            this.ParentId = Guid.Empty;
            this.ParentNodeType = NFDomainObjectType.Unknown;
            if ((Tag.ProjectId != null) && ((Tag.ProjectId != null) && ((Guid)Tag.ProjectId != Guid.Empty)))
            {
                this.ParentId = (Guid)Tag.ProjectId;
                this.ParentNodeType = NFDomainObjectType.Project;
            }
            else if ((Tag.RelationColumnId != null) && ((Tag.RelationColumnId != null) && ((Guid)Tag.RelationColumnId != Guid.Empty)))
            {
                this.ParentId = (Guid)Tag.RelationColumnId;
                this.ParentNodeType = NFDomainObjectType.RelationColumn;
            }
            else if ((Tag.ListItemId != null) && ((Tag.ListItemId != null) && ((Guid)Tag.ListItemId != Guid.Empty)))
            {
                this.ParentId = (Guid)Tag.ListItemId;
                this.ParentNodeType = NFDomainObjectType.ListItem;
            }
            else if ((Tag.StructureNodeId != null) && ((Tag.StructureNodeId != null) && ((Guid)Tag.StructureNodeId != Guid.Empty)))
            {
                this.ParentId = (Guid)Tag.StructureNodeId;
                this.ParentNodeType = NFDomainObjectType.StructureNode;
            }
            else if ((Tag.DocumentId != null) && ((Tag.DocumentId != null) && ((Guid)Tag.DocumentId != Guid.Empty)))
            {
                this.ParentId = (Guid)Tag.DocumentId;
                this.ParentNodeType = NFDomainObjectType.Document;
            }
            else if ((Tag.FileId != null) && ((Tag.FileId != null) && ((Guid)Tag.FileId != Guid.Empty)))
            {
                this.ParentId = (Guid)Tag.FileId;
                this.ParentNodeType = NFDomainObjectType.File;
            }
            this.SyncTimestamp = Tag.SyncTimestamp;
            this.IsAttachment = false;
            this.AttachedDocumentId = Guid.Empty;
            this.Level = level;
        }

        /// <summary>
        /// Produces a leading blank line and then four "Name: value" lines, each ending with a line
        /// break. For example, a structure node under a project gives NodeType: StructureNode,
        /// ParentNodeType: Project, then the two Guids.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sbOut = new System.Text.StringBuilder();
            sbOut.AppendLine("");
            sbOut.AppendFormat("NodeType: {0}",this.NodeType.ToString());
            sbOut.AppendLine("");
            sbOut.AppendFormat("ParentNodeType: {0}", this.ParentNodeType.ToString());
            sbOut.AppendLine("");
            sbOut.AppendFormat("Id: {0}",this.Id.ToString());
            sbOut.AppendLine("");
            sbOut.AppendFormat("ParentId: {0}",this.ParentId.ToString());
            sbOut.AppendLine("");

            return sbOut.ToString();
        }
        #endregion // Function(s)
    }
}

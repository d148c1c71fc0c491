using System;
using System.Runtime.Serialization;
using System.Text;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;

namespace MELTETIX.Common.Dto
{
    #region EntityInfoDto

    /// <summary>
    /// Flat, serializable summary of one tree entry for display in a tree, built from one of the
    /// entity DTOs through the matching Initialize overload.
    /// </summary>
    [DataContract]
    public class EntityInfoDto
    {
        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of ProjectDto.
        /// </summary>
        /// <param name="project">A ProjectDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(ProjectDto project, int level = -1)
        {
            Initialize(project, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of StructureNodeDto.
        /// </summary>
        /// <param name="structureNode">A StructureNodeDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(StructureNodeDto structureNode, int level = -1)
        {
            Initialize(structureNode, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of TableColumnDto.
        /// </summary>
        /// <param name="tableColumn">A TableColumnDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(TableColumnDto tableColumn, int level = -1)
        {
            Initialize(tableColumn, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of ListItemDto.
        /// </summary>
        /// <param name="listItem">A ListItemDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(ListItemDto listItem, int level = -1)
        {
            Initialize(listItem, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of DocumentDto.
        /// </summary>
        /// <param name="document">A DocumentDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(DocumentDto document, int level = -1)
        {
            Initialize(document, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of FileDto.
        /// </summary>
        /// <param name="file">A FileDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(FileDto file, int level = -1)
        {
            Initialize(file, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of AnnotationDto.
        /// </summary>
        /// <param name="annotation">An AnnotationDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(AnnotationDto annotation, int level = -1)
        {
            Initialize(annotation, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of AttachmentDto.
        /// </summary>
        /// <param name="attachment">An AttachmentDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(AttachmentDto attachment, int level = -1)
        {
            Initialize(attachment, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of CustomEntityDto.
        /// </summary>
        /// <param name="customEntity">A CustomEntityDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(CustomEntityDto customEntity, int level = -1)
        {
            Initialize(customEntity, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of TagDto.
        /// </summary>
        /// <param name="tag">A TagDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(TagDto tag, int level = -1)
        {
            Initialize(tag, level);
        }

        /// <summary>
        /// Constructor setting EntityInfoDto as a subset of an EntityTree aggregate root.
        /// </summary>
        /// <param name="entityDto">An EntityDto instance containing the source data.</param>
        /// <param name="level">A zero-based integer which determines the indent level regarding tree display. Default: -1.</param>
        public EntityInfoDto(EntityDto entityDto, int level = -1)
        {
            // The "as" casts assume EntityType matches the runtime class; a mismatch passes null
            // to Initialize, which then throws on the first member access.
            switch (entityDto.EntityType)
            {
                case EntityType.Project:
                    Initialize(entityDto as ProjectDto, level);
                    break;

                case EntityType.Structure:
                    Initialize(entityDto as StructureNodeDto, level);
                    break;

                case EntityType.TableSheet:
                    Initialize(entityDto as TableSheetDto, level);
                    break;

                case EntityType.TableColumn:
                    Initialize(entityDto as TableColumnDto, level);
                    break;

                case EntityType.TableRow:
                    Initialize(entityDto as TableRowDto, level);
                    break;

                case EntityType.ListItem:
                    Initialize(entityDto as ListItemDto, level);
                    break;

                case EntityType.Document:
                    Initialize(entityDto as DocumentDto, level);
                    break;

                case EntityType.File:
                    Initialize(entityDto as FileDto, level);
                    break;

                case EntityType.Annotation:
                    Initialize(entityDto as AnnotationDto, level);
                    break;

                case EntityType.CustomTreeEntity:
                    Initialize(entityDto as CustomEntityDto, level);
                    break;

                case EntityType.Attachment:
                    Initialize(entityDto as AttachmentDto, level);
                    break;

                case EntityType.Tag:
                    Initialize(entityDto as TagDto, level);
                    break;

                // These types have no summary mapping, so the instance keeps default values: empty
                // Guid for Id and ParentId, zero Level and null strings.
                case EntityType.User:
                case EntityType.Group:
                case EntityType.Authorization:
                case EntityType.Reference:
                case EntityType.Bulletin:
                case EntityType.ListItemList:
                case EntityType.TableRowList:
                case EntityType.QueryResult:
                case EntityType.TreeNode:
                case EntityType.SearchHit:
                case EntityType.DataStore:
                default:
                    // nothing to do
                    break;
            }
        }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public EntityType EntityType { get; set; }

        [DataMember]
        public int EntityLogicalType { get; set; }

        [DataMember]
        public int EntitySortIndex { get; set; }

        [DataMember]
        public string EntityClass { get; set; }

        /// <summary>
        /// Left null for annotations, attachments, custom entities and tags, whose Initialize
        /// overloads never set it.
        /// </summary>
        [DataMember]
        public Temporal EntityTemporal { get; set; }

        /// <summary>
        /// Left null for annotations, attachments and custom entities; tags get a Description built
        /// from their title only.
        /// </summary>
        [DataMember]
        public Description EntityDescription { get; set; }

        /// <summary>
        /// Guid.Empty for projects and documents, which are mapped as roots without a parent in
        /// this summary.
        /// </summary>
        [DataMember]
        public Guid ParentId { get; set; }

        [DataMember]
        public EntityType ParentEntityType { get; set; }

        [DataMember]
        public bool IsAttachment { get; set; }

        /// <summary>
        /// Only set for attachments, where it carries the linked document's id; Guid.Empty for
        /// every other type.
        /// </summary>
        [DataMember]
        public Guid AttachedDocumentId { get; set; }

        /// <summary>
        /// Passed through unchanged; -1 is the constructors' default when the caller gives no
        /// indent level.
        /// </summary>
        [DataMember]
        public int Level { get; set; }

        /// <summary>
        /// Only computed for annotations; false for every other type.
        /// </summary>
        [DataMember]
        public bool HasRtfTextContent { get; set; }

        [DataMember]
        public string AnnotationContentText { get; set; }

        /// <summary>
        /// Projects are tree roots, so parent id and parent type are cleared rather than copied.
        /// </summary>
        public void Initialize(ProjectDto project, int level)
        {
            Id = project.Id;
            EntityType = project.EntityType;
            EntityLogicalType = project.LogicalType;
            EntityClass = project.Category;
            EntitySortIndex = project.SortIndex;
            EntityTemporal = project.Temporal;
            EntityDescription = project.Description;
            ParentId = Guid.Empty;
            ParentEntityType = EntityType.NotSpecified;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(StructureNodeDto structureNode, int level)
        {
            Id = structureNode.Id;
            EntityType = structureNode.EntityType;
            EntityLogicalType = structureNode.LogicalType;
            EntityClass = structureNode.Category;
            EntitySortIndex = structureNode.SortIndex;
            EntityTemporal = structureNode.Temporal;
            EntityDescription = structureNode.Description;
            ParentId = structureNode.ParentId;
            ParentEntityType = structureNode.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(TableSheetDto tableSheet, int level)
        {
            Id = tableSheet.Id;
            EntityType = tableSheet.EntityType;
            EntityLogicalType = tableSheet.LogicalType;
            EntityClass = tableSheet.Category;
            EntitySortIndex = tableSheet.SortIndex;
            EntityTemporal = tableSheet.Temporal;
            EntityDescription = tableSheet.Description;
            ParentId = tableSheet.ParentId;
            ParentEntityType = tableSheet.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(TableColumnDto tableColumn, int level)
        {
            Id = tableColumn.Id;
            EntityType = tableColumn.EntityType;
            EntityLogicalType = tableColumn.LogicalType;
            EntityClass = tableColumn.Category;
            EntitySortIndex = tableColumn.SortIndex;
            EntityTemporal = tableColumn.Temporal;
            EntityDescription = tableColumn.Description;
            ParentId = tableColumn.ParentId;
            ParentEntityType = tableColumn.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(TableRowDto tableRow, int level)
        {
            Id = tableRow.Id;
            EntityType = tableRow.EntityType;
            EntityLogicalType = tableRow.LogicalType;
            EntityClass = tableRow.Category;
            EntitySortIndex = tableRow.SortIndex;
            EntityTemporal = tableRow.Temporal;
            EntityDescription = tableRow.Description;
            ParentId = tableRow.ParentId;
            ParentEntityType = tableRow.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(ListItemDto listItem, int level)
        {
            Id = listItem.Id;
            EntityType = listItem.EntityType;
            EntityLogicalType = listItem.LogicalType;
            EntityClass = listItem.Category;
            EntitySortIndex = listItem.SortIndex;
            EntityTemporal = listItem.Temporal;
            EntityDescription = listItem.Description;
            ParentId = listItem.ParentId;
            ParentEntityType = listItem.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        /// <summary>
        /// Documents are mapped without a parent here, just like projects.
        /// </summary>
        public void Initialize(DocumentDto document, int level)
        {
            Id = document.Id;
            EntityType = document.EntityType;
            EntityLogicalType = document.LogicalType;
            EntityClass = document.Category;
            EntitySortIndex = document.SortIndex;
            EntityTemporal = document.Temporal;
            EntityDescription = document.Description;
            ParentId = Guid.Empty;
            ParentEntityType = EntityType.NotSpecified;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(FileDto file, int level)
        {
            Id = file.Id;
            EntityType = file.EntityType;
            EntityLogicalType = file.LogicalType;
            EntityClass = file.Category;
            EntitySortIndex = file.SortIndex;
            EntityTemporal = file.Temporal;
            EntityDescription = file.Description;
            ParentId = file.ParentId;
            ParentEntityType = file.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        /// <summary>
        /// Annotations carry no category, sort index, temporal or description; those members keep
        /// their defaults. Data.ContentText must not be null, or StartsWith throws.
        /// </summary>
        public void Initialize(AnnotationDto annotation, int level)
        {
            Id = annotation.Id;
            EntityType = annotation.EntityType;
            EntityLogicalType = annotation.LogicalType;
            EntityClass = String.Empty;
            ParentId = annotation.ParentId;
            ParentEntityType = annotation.ParentEntityType;
            AnnotationContentText = annotation.Data.ContentText;
            // Content is treated as RTF when it starts with the RTF header, compared without case,
            // so "{\RTF1" also counts.
            HasRtfTextContent = annotation.Data.ContentText.StartsWith("{\\rtf", StringComparison.OrdinalIgnoreCase);
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        /// <summary>
        /// The only overload that sets IsAttachment to true; AttachedDocumentId points at the
        /// document the attachment refers to.
        /// </summary>
        public void Initialize(AttachmentDto attachment, int level)
        {
            Id = attachment.Id;
            EntityType = attachment.EntityType;
            EntityLogicalType = attachment.LogicalType;
            EntityClass = String.Empty;
            ParentId = attachment.ParentId;
            ParentEntityType = attachment.ParentEntityType;
            IsAttachment = true;
            AttachedDocumentId = attachment.Data.DocumentId;
            Level = level;
        }

        public void Initialize(CustomEntityDto customEntity, int level)
        {
            Id = customEntity.Id;
            EntityType = customEntity.EntityType;
            EntityLogicalType = customEntity.LogicalType;
            EntityClass = String.Empty;
            ParentId = customEntity.ParentId;
            ParentEntityType = customEntity.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        public void Initialize(TagDto tag, int level)
        {
            Id = tag.Id;
            EntityType = tag.EntityType;
            EntityLogicalType = tag.LogicalType;
            EntityClass = tag.Category;
            EntitySortIndex = tag.SortIndex;
            // Tags have no Description of their own, so one is built with empty strings and only
            // the tag title filled in.
            EntityDescription = new Description(null, String.Empty, String.Empty, String.Empty)
            {
                Title = tag.Data.Title
            };
            ParentId = tag.ParentId;
            ParentEntityType = tag.ParentEntityType;
            IsAttachment = false;
            AttachedDocumentId = Guid.Empty;
            Level = level;
        }

        /// <summary>
        /// Multi-line debug text with a leading blank line, listing type, parent type, Id and
        /// ParentId.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("");
            sb.AppendFormat("NodeType: {0}", EntityType);
            sb.AppendLine("");
            sb.AppendFormat("ParentNodeType: {0}", ParentEntityType);
            sb.AppendLine("");
            sb.AppendFormat("Id: {0}", Id.ToString());
            sb.AppendLine("");
            sb.AppendFormat("ParentId: {0}", ParentId.ToString());
            sb.AppendLine("");
            return sb.ToString();
        }
    }
    #endregion EntityInfoDto
} // Namespace

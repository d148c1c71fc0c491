/*
 * Defines a list-item node that holds an ordered tree of child list items, a list of attachments
 * and ten fixed tag slots, each made of a class, a value and a sort index. CreateInstance builds a
 * ready item. AddChild and RemoveChild keep Children numbered by a 1-based SortIndex, and each Add
 * method points the added entry back at this node through ParentId, ParentEntityType and SetPath.
 * CreateClone copies the node either wholesale or shallowly, re-cloning its dependents and
 * re-attaching them to the copy. Annotations, custom entities and tags come from the NodeDto base
 * and are attached through its Add methods.
 */
namespace MELTETIX.Common.Dto
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    using MELTETIX.Common.Dto.ValueObjects;
    using MELTETIX.Common.Infrastructure;
    using MELTETIX.Common.Tools.Interfaces;

    [DataContract]
    public sealed class ListItemDto : NodeDto
    {
        #region Factory-Methods

        /// <summary>
        /// Builds an item with the fixed category and the given project id, then lets Initialize
        /// apply the providers. ReferencedOn is stamped afterwards, so it is read from the system
        /// clock through DateTimeOffset.Now.
        /// </summary>
        public static new ListItemDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
        {
            var dto = new ListItemDto() { Category = "ListItem_Standard", ProjectId = projectId };
            dto.Initialize(timeProvider, guidProvider);
            dto.Temporal.ReferencedOn = DateTimeOffset.Now;
            return dto;
        }

        #endregion

        /// <summary>
        /// Starts with empty Children and Attachments lists and every tag class and value as an
        /// empty string, so none of them is null on a newly constructed item. The sort indexes keep
        /// their default of 0. DataContractSerializer does not run constructors when deserializing,
        /// so these defaults only hold for instances created in code.
        /// </summary>
        public ListItemDto()
        {
            EntityType = EntityType.ListItem;
            this.Children = new List<ListItemDto>();
            this.Attachments = new List<AttachmentDto>();
            this.TagClass1 = string.Empty;
            this.TagValue1 = string.Empty;
            this.TagClass2 = string.Empty;
            this.TagValue2 = string.Empty;
            this.TagClass3 = string.Empty;
            this.TagValue3 = string.Empty;
            this.TagClass4 = string.Empty;
            this.TagValue4 = string.Empty;
            this.TagClass5 = string.Empty;
            this.TagValue5 = string.Empty;
            this.TagClass6 = string.Empty;
            this.TagValue6 = string.Empty;
            this.TagClass7 = string.Empty;
            this.TagValue7 = string.Empty;
            this.TagClass8 = string.Empty;
            this.TagValue8 = string.Empty;
            this.TagClass9 = string.Empty;
            this.TagValue9 = string.Empty;
            this.TagClass10 = string.Empty;
            this.TagValue10 = string.Empty;
        }

        /// <summary>
        /// The setter is private, so outside code can change the contents but cannot replace the
        /// list. AddChild and RemoveChild keep the SortIndex values in step with list positions.
        /// </summary>
        [DataMember]
        public IList<ListItemDto> Children { get; private set; }

        [DataMember]
        public IList<AttachmentDto> Attachments { get; private set; }

        /// <summary>
        /// Ten tag slots follow, each a TagClass, TagValue and TagValueSortIndex with the same
        /// number. Nothing in this class links the three members of a slot or checks their values.
        /// </summary>
        [DataMember]
        public string TagClass1 { get; set; }

        [DataMember]
        public string TagValue1 { get; set; }
        [DataMember]
        public int TagValueSortIndex1 { get; set; }

        [DataMember]
        public string TagClass2 { get; set; }

        [DataMember]
        public string TagValue2 { get; set; }
        [DataMember]
        public int TagValueSortIndex2 { get; set; }

        [DataMember]
        public string TagClass3 { get; set; }

        [DataMember]
        public string TagValue3 { get; set; }
        [DataMember]
        public int TagValueSortIndex3 { get; set; }

        [DataMember]
        public string TagClass4 { get; set; }

        [DataMember]
        public string TagValue4 { get; set; }
        [DataMember]
        public int TagValueSortIndex4 { get; set; }

        [DataMember]
        public string TagClass5 { get; set; }

        [DataMember]
        public string TagValue5 { get; set; }
        [DataMember]
        public int TagValueSortIndex5 { get; set; }

        [DataMember]
        public string TagClass6 { get; set; }

        [DataMember]
        public string TagValue6 { get; set; }
        [DataMember]
        public int TagValueSortIndex6 { get; set; }

        [DataMember]
        public string TagClass7 { get; set; }

        [DataMember]
        public string TagValue7 { get; set; }
        [DataMember]
        public int TagValueSortIndex7 { get; set; }

        [DataMember]
        public string TagClass8 { get; set; }

        [DataMember]
        public string TagValue8 { get; set; }
        [DataMember]
        public int TagValueSortIndex8 { get; set; }

        [DataMember]
        public string TagClass9 { get; set; }

        [DataMember]
        public string TagValue9 { get; set; }
        [DataMember]
        public int TagValueSortIndex9 { get; set; }

        [DataMember]
        public string TagClass10 { get; set; }

        [DataMember]
        public string TagValue10 { get; set; }
        [DataMember]
        public int TagValueSortIndex10 { get; set; }

        /// <summary>
        /// With deepClone, DeepClone copies the whole object and CreateNewId is called on the copy
        /// when newIds is set. Otherwise MemberwiseClone shares every reference with the original,
        /// so each collection is replaced. Authorizations and ExternalReferences are copied item by
        /// item whatever withDependencies says, while annotations, custom entities, tags and
        /// attachments are cloned only when it is true. Temporal and Description are not replaced,
        /// so the shallow copy shares those instances with the original.
        /// </summary>
        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            ListItemDto result;
            if (deepClone)
            {
                result = this.DeepClone();
                if (newIds)
                {
                    result.CreateNewId(guidProvider);
                }
            }
            else
            {
                result = this.MemberwiseClone() as ListItemDto;
                if (newIds)
                {
                    // The new Id must be in place before any dependent below is added, because the
                    // Add methods copy this.Id into each dependent's ParentId.
                    result.CreateNewId(guidProvider);
                }

                // Children are not copied in the shallow path, so the clone starts as a leaf.
                result.Children = new List<ListItemDto>();
                result.Authorizations = new List<Authorization>();
                foreach (Authorization auth in Authorizations)
                {
                    result.Authorizations.Add(auth.CreateClone());
                }

                result.ExternalReferences = new List<ExternalReference>();
                foreach (ExternalReference extRef in ExternalReferences)
                {
                    result.ExternalReferences.Add(extRef.CreateClone());
                }

                result.Annotations = new List<AnnotationDto>();
                // Each dependent is cloned with the same flags and attached through AddAnnotation,
                // which sets its ParentId to the clone's Id and its path through SetPath. The
                // loops below do the same for custom entities, tags and attachments.
                if (withDependencies)
                {
                    foreach (var annotation in this.Annotations)
                    {
                        result.AddAnnotation(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AnnotationDto);
                    }
                }

                result.CustomEntities = new List<CustomEntityDto>();
                if (withDependencies)
                {
                    foreach (var customEntity in this.CustomEntities)
                    {
                        result.AddCustomEntity(customEntity.CreateClone(guidProvider, deepClone, withDependencies, newIds) as CustomEntityDto);
                    }
                }

                result.Tags = new List<TagDto>();
                if (withDependencies)
                {
                    foreach (var tag in this.Tags)
                    {
                        result.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                    }
                }

                result.Attachments = new List<AttachmentDto>();
                if (withDependencies)
                {
                    foreach (var attachment in this.Attachments)
                    {
                        result.AddAttachment(attachment.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AttachmentDto);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the attachment only when Contains reports it absent, setting its parent fields and
        /// path before adding it; a duplicate is left untouched. The count is returned either way,
        /// so adding to a list of 2 returns 3, and passing a duplicate returns 2.
        /// </summary>
        public int AddAttachment(AttachmentDto annotation)
        {
            if (!this.Attachments.Contains(annotation))
            {
                annotation.ParentId = this.Id;
                annotation.ParentEntityType = this.EntityType;
                annotation.SetPath(this);
                this.Attachments.Add(annotation);
            }

            return this.Attachments.Count;
        }

        /// <summary>
        /// Only removes the attachment; its ParentId and path keep their old values.
        /// </summary>
        public void RemoveAttachment(AttachmentDto annotation)
        {
            if (this.Attachments.Contains(annotation))
            {
                this.Attachments.Remove(annotation);
            }
        }

        /// <summary>
        /// Inserts item at index when 0 &lt;= index &lt; Count and otherwise appends it, giving it
        /// the 1-based SortIndex of its new position. Example: with children numbered 1, 2, 3,
        /// index 1 gives the item SortIndex 2 and the former 2 and 3 become 3 and 4. With index -1
        /// or 3, the item is appended with SortIndex 4.
        /// </summary>
        public int AddChild(ListItemDto item, int index = -1)
        {
            if (!this.Children.Contains(item))
            {
                if (index >= 0 && index < this.Children.Count)
                {
                    if (item.SortIndex != index + 1)
                    {
                        item.SortIndex = index + 1;
                    }

                    this.Children.Insert(index, item);
                    // Shifts each later sibling up by one. Entries with a negative SortIndex are
                    // skipped and keep their value.
                    for (int i = index + 1; i < this.Children.Count; i++)
                    {
                        if (this.Children[i].SortIndex >= 0)
                        {
                            this.Children[i].SortIndex += 1;
                        }
                    }
                }
                else
                {
                    if (item.SortIndex != this.Children.Count + 1)
                    {
                        item.SortIndex = this.Children.Count + 1;
                    }

                    this.Children.Add(item);
                }
            }

            // The parent fields and path are set even when the item was already a child, so a
            // repeated call refreshes them without reordering the item.
            item.ParentId = this.Id;
            item.ParentEntityType = this.EntityType;
            item.SetPath(this);

            return this.Children.Count;
        }

        /// <summary>
        /// Removes item and lowers by one the SortIndex of each later sibling that is non-negative,
        /// so removing number 2 from 1, 2, 3, 4 leaves 1, 2, 3. Only ParentId is reset to
        /// Guid.Empty; ParentEntityType and the path keep their old values. An item that is not in
        /// Children is ignored.
        /// </summary>
        public void RemoveChild(ListItemDto item)
        {
            if (this.Children.Contains(item))
            {
                int index = this.Children.IndexOf(item);
                this.Children.Remove(item);

                for (int i = index; i < this.Children.Count; i++)
                {
                    if (this.Children[i].SortIndex >= 0)
                    {
                        this.Children[i].SortIndex -= 1;
                    }
                }

                item.ParentId = Guid.Empty;
            }
        }
    }
}

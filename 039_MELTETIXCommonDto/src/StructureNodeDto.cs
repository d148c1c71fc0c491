using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using ExtensionMethods = MELTETIX.Common.Infrastructure.ExtensionMethods;

namespace MELTETIX.Common.Dto
{
    /// <summary>
    /// The structure node DTO.
    /// </summary>
    /// <seealso cref="NodeDto" />
    [DataContract]
    public sealed class StructureNodeDto : NodeDto
    {
        /// <summary>
        /// Creates a new standard structure node instance.
        /// </summary>
        /// <param name="timeProvider">The timeProvider.</param>
        /// <param name="guidProvider">The guidProvider.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>The <see cref="StructureNodeDto"/>.</returns>
        public static StructureNodeDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
        {
            // The category string marks this as the standard structure node kind. Initialize runs
            // after the object initializer, so ProjectId and Category are already set when it
            // runs.
            var instance = new StructureNodeDto
            {
                Category = "StructureNode_Standard",
                ProjectId = projectId
            };
            instance.Initialize(timeProvider, guidProvider);
            // ReferencedOn comes from the system clock, not from timeProvider. Code that relies on
            // a fixed or faked time through timeProvider still gets the real current time here.
            instance.Temporal.ReferencedOn = DateTimeOffset.Now;
            return instance;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StructureNodeDto"/> class.
        /// </summary>
        public StructureNodeDto()
        {
            // The collections have private setters, so this constructor is the only place they get
            // a starting list. DataContractSerializer does not run constructors, so after
            // deserialization the lists come from the serialized data alone.
            EntityType = EntityType.StructureNode;
            // The counts start at zero. They are not updated by AddChild or AddListItem, so they
            // only carry what a caller or the serialized data put there.
            ChildrenCount = 0;
            ListItemsCount = 0;
            Children = new List<StructureNodeDto>();
            ListItems = new List<ListItemDto>();
            TableSheets = new List<TableSheetDto>();
            Attachments = new List<AttachmentDto>();
            // Tag classes and values start as empty strings rather than null, so callers can
            // compare or concatenate them without null checks. The sort index properties keep the
            // int default of 0.
            TagClass1 = string.Empty;
            TagValue1 = string.Empty;
            TagClass2 = string.Empty;
            TagValue2 = string.Empty;
            TagClass3 = string.Empty;
            TagValue3 = string.Empty;
            TagClass4 = string.Empty;
            TagValue4 = string.Empty;
            TagClass5 = string.Empty;
            TagValue5 = string.Empty;
            TagClass6 = string.Empty;
            TagValue6 = string.Empty;
            TagClass7 = string.Empty;
            TagValue7 = string.Empty;
            TagClass8 = string.Empty;
            TagValue8 = string.Empty;
            TagClass9 = string.Empty;
            TagValue9 = string.Empty;
            TagClass10 = string.Empty;
            TagValue10 = string.Empty;
        }

        /// <summary>
        /// Gets or sets the children count if the <see cref="Children"/> property is set to lazy load.
        /// </summary>
        /// <value>
        /// The children count.
        /// </value>
        [DataMember]
        public int ChildrenCount { get; set; }

        /// <summary>
        /// Gets or sets the list items count if the <see cref="ListItems"/> property is set to lazy load.
        /// </summary>
        /// <value>
        /// The list items count.
        /// </value>
        [DataMember]
        public int ListItemsCount { get; set; }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        [DataMember]
        public IList<StructureNodeDto> Children { get; private set; }

        /// <summary>
        /// Gets the list items.
        /// </summary>
        /// <value>
        /// The list items.
        /// </value>
        [DataMember]
        public IList<ListItemDto> ListItems { get; private set; }

        /// <summary>
        /// Gets the table sheets.
        /// </summary>
        /// <value>
        /// The table sheets.
        /// </value>
        [DataMember]
        public IList<TableSheetDto> TableSheets { get; private set; }

        /// <summary>
        /// Gets the attachments.
        /// </summary>
        /// <value>
        /// The attachments.
        /// </value>
        [DataMember]
        public IList<AttachmentDto> Attachments { get; private set; }
	
        /// <summary>
        /// Gets or sets the tag class1.
        /// </summary>
        /// <value>
        /// The tag class1.
        /// </value>
        [DataMember]
        public string TagClass1 { get; set; }

        /// <summary>
        /// Gets or sets the tag value1.
        /// </summary>
        /// <value>
        /// The tag value1.
        /// </value>
        [DataMember]
        public string TagValue1 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 1.
        /// </summary>
        /// <value>
        /// The tag value sort index 1.
        /// </value>
        [DataMember]
        public int TagValueSortIndex1 { get; set; }

        /// <summary>
        /// Gets or sets the tag class2.
        /// </summary>
        /// <value>
        /// The tag class2.
        /// </value>
        [DataMember]
        public string TagClass2 { get; set; }

        /// <summary>
        /// Gets or sets the tag value2.
        /// </summary>
        /// <value>
        /// The tag value2.
        /// </value>
        [DataMember]
        public string TagValue2 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 2.
        /// </summary>
        /// <value>
        /// The tag value sort index 2.
        /// </value>
        [DataMember]
        public int TagValueSortIndex2 { get; set; }

        /// <summary>
        /// Gets or sets the tag class3.
        /// </summary>
        /// <value>
        /// The tag class3.
        /// </value>
        [DataMember]
        public string TagClass3 { get; set; }

        /// <summary>
        /// Gets or sets the tag value3.
        /// </summary>
        /// <value>
        /// The tag value3.
        /// </value>
        [DataMember]
        public string TagValue3 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 3.
        /// </summary>
        /// <value>
        /// The tag value sort index 3.
        /// </value>
        [DataMember]
        public int TagValueSortIndex3 { get; set; }

        /// <summary>
        /// Gets or sets the tag class4.
        /// </summary>
        /// <value>
        /// The tag class4.
        /// </value>
        [DataMember]
        public string TagClass4 { get; set; }

        /// <summary>
        /// Gets or sets the tag value4.
        /// </summary>
        /// <value>
        /// The tag value4.
        /// </value>
        [DataMember]
        public string TagValue4 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 4.
        /// </summary>
        /// <value>
        /// The tag value sort index 4.
        /// </value>
        [DataMember]
        public int TagValueSortIndex4 { get; set; }

        /// <summary>
        /// Gets or sets the tag class5.
        /// </summary>
        /// <value>
        /// The tag class5.
        /// </value>
        [DataMember]
        public string TagClass5 { get; set; }

        /// <summary>
        /// Gets or sets the tag value5.
        /// </summary>
        /// <value>
        /// The tag value5.
        /// </value>
        [DataMember]
        public string TagValue5 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 5.
        /// </summary>
        /// <value>
        /// The tag value sort index 5.
        /// </value>
        [DataMember]
        public int TagValueSortIndex5 { get; set; }

        /// <summary>
        /// Gets or sets the tag class6.
        /// </summary>
        /// <value>
        /// The tag class6.
        /// </value>
        [DataMember]
        public string TagClass6 { get; set; }

        /// <summary>
        /// Gets or sets the tag value6.
        /// </summary>
        /// <value>
        /// The tag value6.
        /// </value>
        [DataMember]
        public string TagValue6 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 6.
        /// </summary>
        /// <value>
        /// The tag value sort index 6.
        /// </value>
        [DataMember]
        public int TagValueSortIndex6 { get; set; }

        /// <summary>
        /// Gets or sets the tag class7.
        /// </summary>
        /// <value>
        /// The tag class7.
        /// </value>
        [DataMember]
        public string TagClass7 { get; set; }

        /// <summary>
        /// Gets or sets the tag value7.
        /// </summary>
        /// <value>
        /// The tag value7.
        /// </value>
        [DataMember]
        public string TagValue7 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 7.
        /// </summary>
        /// <value>
        /// The tag value sort index 7.
        /// </value>
        [DataMember]
        public int TagValueSortIndex7 { get; set; }

        /// <summary>
        /// Gets or sets the tag class8.
        /// </summary>
        /// <value>
        /// The tag class8.
        /// </value>
        [DataMember]
        public string TagClass8 { get; set; }

        /// <summary>
        /// Gets or sets the tag value8.
        /// </summary>
        /// <value>
        /// The tag value8.
        /// </value>
        [DataMember]
        public string TagValue8{ get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 8.
        /// </summary>
        /// <value>
        /// The tag value sort index 8.
        /// </value>
        [DataMember]
        public int TagValueSortIndex8 { get; set; }

        /// <summary>
        /// Gets or sets the tag class9.
        /// </summary>
        /// <value>
        /// The tag class9.
        /// </value>
        [DataMember]
        public string TagClass9 { get; set; }

        /// <summary>
        /// Gets or sets the tag value9.
        /// </summary>
        /// <value>
        /// The tag value9.
        /// </value>
        [DataMember]
        public string TagValue9 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 9.
        /// </summary>
        /// <value>
        /// The tag value sort index 9.
        /// </value>
        [DataMember]
        public int TagValueSortIndex9 { get; set; }

        /// <summary>
        /// Gets or sets the tag class10.
        /// </summary>
        /// <value>
        /// The tag class10.
        /// </value>
        [DataMember]
        public string TagClass10 { get; set; }

        /// <summary>
        /// Gets or sets the tag value10.
        /// </summary>
        /// <value>
        /// The tag value10.
        /// </value>
        [DataMember]
        public string TagValue10 { get; set; }

        /// <summary>
        /// Gets or sets the sort index for tag value 10.
        /// </summary>
        /// <value>
        /// The tag value sort index 10.
        /// </value>
        [DataMember]
        public int TagValueSortIndex10 { get; set; }

        /// <summary>
        /// Creates a deep or shallow clone particular <see cref="T:MELTETIX.Common.Infrastructure.IEntityDto"/> object.
        /// </summary>
        /// <param name="guidProvider">The unique identifier provider.</param>
        /// <param name="deepClone">indicates if a deep or shallow clone should be created.</param>
        /// <param name="withDependencies">indicates if dependent entities should be cloned as well.</param>
        /// <param name="newIds">indicates if the clone gets new ids.</param>
        /// <returns>
        /// The cloned <see cref="T:MELTETIX.Common.Infrastructure.IEntityDto"/>.
        /// </returns>
        public override IEntityDto CreateClone(IGuidProvider guidProvider, bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // A deep clone copies the whole object graph, including Children, ListItems and
            // TableSheets. The shallow path below instead rebuilds each collection by hand.
            if (deepClone)
            {
                var clone = ExtensionMethods.DeepClone(this);
                if (newIds)
                {
                    // Only the root clone is sent through CreateNewId here. Anything else about
                    // the copied graph is left to DeepClone and CreateNewId.
                    clone.CreateNewId(guidProvider);
                }
                return clone;
            }

            // MemberwiseClone copies references, so every list is still shared with the original
            // at this point. Each list reassigned below is detached from the source before
            // anything is added to it.
            var shallowClone = MemberwiseClone() as StructureNodeDto;
            if (newIds)
            {
                // The new Id must be set before the Add* calls below. Those calls stamp the
                // clone's Id into each copied child's ParentId.
                shallowClone.CreateNewId(guidProvider);
            }

            // Clone is attached to new node -> no need to keep these
            shallowClone.TableSheets = new List<TableSheetDto>();
            // Children are never copied in a shallow clone, even when withDependencies is true.
            shallowClone.Children = new List<StructureNodeDto>();

            // But attributes/tags etc. need to be re-created
            shallowClone.Authorizations = new List<Authorization>();
            // Authorizations are copied whether or not withDependencies is set. They belong to the
            // node itself, not to its dependents.
            foreach (var authorization in Authorizations)
            {

                shallowClone.Authorizations.Add(authorization.CreateClone());

            }
            shallowClone.ExternalReferences = new List<ExternalReference>();
            // ExternalReferences are likewise always copied, each through its own CreateClone.
            foreach (var externalReference in ExternalReferences)
            {

                shallowClone.ExternalReferences.Add(externalReference.CreateClone());

            }

            // TableSheets is reset to an empty list before the conditional copy. This way
            // withDependencies = false leaves the clone with no sheets at all.
            shallowClone.TableSheets = new List<TableSheetDto>();
            if (withDependencies)
            {
                foreach (var annotation in TableSheets)
                {
                    // AddTableSheet renumbers each sheet's SortIndex by append order (1, 2, 3,
                    // ...). It also points ParentId at the clone.
                    shallowClone.AddTableSheet(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TableSheetDto);
                }
            }

            shallowClone.Annotations = new List<AnnotationDto>();
            if (withDependencies)
            {
                foreach (var annotation in Annotations)
                {
                    // Each annotation is cloned with the same flags, so newIds and deepClone carry
                    // down to dependents.
                    shallowClone.AddAnnotation(annotation.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AnnotationDto);
                }
            }
            shallowClone.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (var customEntity in CustomEntities)
                {
                    shallowClone.AddCustomEntity(customEntity.CreateClone(guidProvider, deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }
            shallowClone.Tags = new List<TagDto>();
            if (withDependencies)
            {
                foreach (var tag in Tags)
                {
                    // Tags go through AddTag, so each copied tag is attached to the clone rather
                    // than to the original.
                    shallowClone.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                }
            }
            shallowClone.ListItems = new List<ListItemDto>();
            if (withDependencies)
            {
                foreach (var listItem in ListItems)
                {
                    shallowClone.AddListItem(listItem.CreateClone(guidProvider, deepClone, withDependencies, newIds) as ListItemDto);
                }
            }
            shallowClone.Attachments = new List<AttachmentDto>();
            if (withDependencies)
            {
                foreach (var attachment in Attachments)
                {
                    // Attachments are cloned with the same flags and re-parented to the clone
                    // through AddAttachment.
                    shallowClone.AddAttachment(attachment.CreateClone(guidProvider, deepClone, withDependencies, newIds) as AttachmentDto);
                }
            }

            return shallowClone;
        }

        /// <summary>
        /// Adds the <see cref="AttachmentDto"/>.
        /// </summary>
        /// <param name="annotation">The <see cref="AttachmentDto"/>.</param>
        /// <returns>The new collection count.</returns>
        public int AddAttachment(AttachmentDto annotation)
        {
            // Adding an attachment that is already present changes nothing and just returns the
            // current count. Attachments have no SortIndex handling.
            if (!Attachments.Contains(annotation))
            {
                annotation.ParentId = Id;
                annotation.ParentEntityType = EntityType;
                // ParentId and ParentEntityType are set before SetPath, so the path is built once
                // the attachment already points at this node.
                annotation.SetPath(this);
                Attachments.Add(annotation);
            }
            return Attachments.Count;
        }

        /// <summary>
        /// Removes the <see cref="AttachmentDto"/>.
        /// </summary>
        /// <param name="annotation">The <see cref="AttachmentDto"/>.</param>
        public void RemoveAttachment(AttachmentDto annotation)
        {
            // Removing an attachment that is not present is a no-op. Unlike RemoveChild, the
            // removed attachment's ParentId is left unchanged.
            if (Attachments.Contains(annotation))
            {
                Attachments.Remove(annotation);
            }
        }

        /// <summary>
        /// Adds a child <see cref="StructureNodeDto"/> to the children collection.
        /// </summary>
        /// <param name="node">The <see cref="StructureNodeDto"/> to add.</param>
        /// <param name="index">the index where to add. If outside of the valid range, the node is simply added at the end.</param>
        /// <returns>The new collection count.</returns>
        public int AddChild(StructureNodeDto node, int index = -1)
        {
            // A node already in Children is not inserted again. Its ParentId, type and path are
            // still re-stamped below, and the unchanged count is returned.
            if (!Children.Contains(node))
            {
                // SortIndex is one-based: the position index i holds SortIndex i + 1. Here index
                // must be strictly less than Count. Index == Count or any negative value takes the
                // append branch, which gives the same end position.
                if (index >= 0 && index < Children.Count)
                {
                    if (node.SortIndex != index + 1)
                    {
                        node.SortIndex = index + 1;
                    }
                    // Example: with three children numbered 1, 2, 3, inserting at index 1 gives
                    // the new node SortIndex 2. The loop then shifts the old 2 and 3 to 3 and 4.
                    Children.Insert(index, node);
                    for (int i = index + 1; i < Children.Count; i++)
                    {
                        // Entries with a negative SortIndex are skipped when shifting. Such
                        // entries keep their value and do not take part in the numbering.
                        if (Children[i].SortIndex >= 0)
                        {
                            Children[i].SortIndex++;
                        }
                    }
                }
                else
                {
                    // When appending, SortIndex is set to the new last position. Example: two
                    // existing children give the new node SortIndex 3.
                    if (node.SortIndex != Children.Count + 1)
                    {
                        node.SortIndex = Children.Count + 1;
                    }
                    Children.Add(node);
                }
            }
            // These assignments run even for a duplicate add. They re-sync a node whose parent
            // data was changed elsewhere.
            node.ParentId = Id;
            node.ParentEntityType = EntityType;
            node.SetPath(this);
            return Children.Count;
        }

        /// <summary>
        /// Removes the child <see cref="StructureNodeDto"/> from the children collection.
        /// </summary>
        /// <param name="node">The <see cref="StructureNodeDto"/> to remove.</param>
        public void RemoveChild(StructureNodeDto node)
        {
            if (Children.Contains(node))
            {
                // The position is read before Remove, because it is the start of the range that
                // has to be renumbered.
                var index = Children.IndexOf(node);
                Children.Remove(node);
                // After removal, every later item has moved down one slot. Each non-negative
                // SortIndex is decremented to match. Example: removing SortIndex 2 from 1, 2, 3, 4
                // gives 1, 2, 3.
                for (int i = index; i < Children.Count; i++)
                {
                    if (Children[i].SortIndex >= 0)
                    {
                        Children[i].SortIndex--;
                    }
                }
                // Only ParentId is cleared. ParentEntityType and the path set by SetPath stay on
                // the removed node.
                node.ParentId = Guid.Empty;
            }
        }

        /// <summary>
        /// Adds a specific <see cref="ListItemDto"/> to the list items collection.
        /// </summary>
        /// <param name="item">The <see cref="ListItemDto"/>.</param>
        /// <param name="index">the index where to add. If outside of the valid range, the entry is simply added at the end.</param>
        /// <param name="updateSortIndex">indicates if the sort indexes of the following items are updated.</param>
        /// <returns>The new collection count.</returns>
        public int AddListItem(ListItemDto item, int index = -1, bool updateSortIndex = true)
        {
            // A list item that is already present is not inserted again, but it is still
            // re-parented below.
            if (!ListItems.Contains(item))
            {
                if (updateSortIndex)
                {
                    // With updateSortIndex set, this follows the same one-based insert-or-append
                    // rules as AddChild, including the strict index < Count bound.
                    if (index >= 0 && index < ListItems.Count)
                    {
                        if (item.SortIndex != index + 1)
                        {
                            item.SortIndex = index + 1;
                        }
                        ListItems.Insert(index, item);
                        for (int i = index + 1; i < ListItems.Count; i++)
                        {
                            if (ListItems[i].SortIndex >= 0)
                            {
                                ListItems[i].SortIndex++;
                            }
                        }
                    }
                    else
                    {
                        if (item.SortIndex != ListItems.Count + 1)
                        {
                            item.SortIndex = ListItems.Count + 1;
                        }
                        ListItems.Add(item);
                    }
                }
                else
                {
                    // Without updateSortIndex, a given index sets the item's SortIndex to index + 1
                    // and no other item is renumbered. With the default index of -1 the item keeps
                    // its SortIndex.
                    if (index >= 0)
                    {
                        item.SortIndex = index + 1;
                    }
                    // insert at specific index
                    int i = ListItems.Count;
                    // The item goes before the first entry whose SortIndex is greater than its
                    // own, or at the end if none is greater. Example: existing SortIndex values 1,
                    // 3, 5 with index 2 (SortIndex 3) insert it at position 2, before 5. Entries
                    // with an equal SortIndex stay ahead of it.
                    for (int j = 0; j < ListItems.Count; j++)
                    {
                        if (ListItems[j].SortIndex > item.SortIndex)
                        {
                            i = j;
                            break;
                        }
                    }
                    ListItems.Insert(i, item);
                }
            }
            item.ParentId = Id;
            item.ParentEntityType = EntityType;
            item.SetPath(this);
            return ListItems.Count;
        }

        /// <summary>
        /// Removes the <see cref="ListItemDto"/> from the list items collection.
        /// </summary>
        /// <param name="item">The <see cref="ListItemDto"/>.</param>
        /// <returns>index where list items was located</returns>
        public int RemoveListItem(ListItemDto item)
        {
            // The return value is -1 when the item was not in the list. Otherwise it is the
            // position the item held before removal.
            int index = -1;
            if (ListItems.Contains(item))
            {
                index = ListItems.IndexOf(item);
                ListItems.Remove(item);
                // Later items are decremented the same way as in RemoveChild. Negative values are
                // left untouched.
                for (int i = index; i < ListItems.Count; i++)
                {
                    if (ListItems[i].SortIndex >= 0)
                    {
                        ListItems[i].SortIndex--;
                    }
                }
                item.ParentId = Guid.Empty;
            }
            return index;
        }

        /// <summary>
        /// Adds a specific <see cref="TableSheetDto"/> to the table sheet collection.
        /// </summary>
        /// <param name="sheet">The <see cref="TableSheetDto"/>.</param>
        /// <param name="index">the index where to add. If outside of the valid range, the sheet is simply added at the end.</param>
        /// <returns>The count of the collection after addition.</returns>
        public int AddTableSheet(TableSheetDto sheet, int index = -1)
        {
            // Table sheets follow the same one-based ordering as children. Index must be below
            // Count to insert; anything else appends.
            if (!TableSheets.Contains(sheet))
            {
                if (index >= 0 && index < TableSheets.Count)
                {
                    if (sheet.SortIndex != index + 1)
                    {
                        sheet.SortIndex = index + 1;
                    }
                    TableSheets.Insert(index, sheet);
                    for (int i = index + 1; i < TableSheets.Count; i++)
                    {
                        if (TableSheets[i].SortIndex >= 0)
                        {
                            TableSheets[i].SortIndex++;
                        }
                    }
                }
                else
                {
                    if (sheet.SortIndex != TableSheets.Count + 1)
                    {
                        sheet.SortIndex = TableSheets.Count + 1;
                    }
                    TableSheets.Add(sheet);
                }
            }
            // Re-parenting also runs for a sheet that was already present.
            sheet.ParentId = Id;
            sheet.ParentEntityType = EntityType;
            sheet.SetPath(this);
            return TableSheets.Count;
        }

        /// <summary>
        /// Removes the <see cref="TableSheetDto"/> from the table sheet collection.
        /// </summary>
        /// <param name="sheet">The <see cref="TableSheetDto"/>.</param>
        /// <returns>The index of the <see cref="TableSheetDto"/> before removal, -1 if no removal is needed or done.</returns>
        public int RemoveTableSheet(TableSheetDto sheet)
        {
            // The return value is -1 when the sheet was not present, so callers can tell a no-op
            // apart from removal at position 0.
            int index = -1;
            if (TableSheets.Contains(sheet))
            {
                index = TableSheets.IndexOf(sheet);
                TableSheets.Remove(sheet);
                // The sheets after the removed one shift down a slot, and their non-negative
                // SortIndex values drop by one.
                for (int i = index; i < TableSheets.Count; i++)
                {
                    if (TableSheets[i].SortIndex >= 0)
                    {
                        TableSheets[i].SortIndex--;
                    }
                }
                sheet.ParentId = Guid.Empty;
            }
            return index;
        }
    }
}

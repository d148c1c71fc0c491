/*
 * Models a structure node that owns four ordered collections (child nodes, list items, table
 * sheets and attachments) plus ten tag class/value pairs with sort indexes. Items enter through
 * the Add methods, which keep a 1-based SortIndex in step with list position and point each item's
 * ParentId, ParentEntityType and path at this node. The Remove methods close the gap in numbering
 * and clear ParentId. CreateClone copies the node either through DeepClone or through a
 * member-wise copy whose collections are rebuilt by passing cloned dependents through those same
 * Add methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.Contracts;
using System.Runtime.Serialization;
using Elvobex.Core.Extensions;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public sealed class StructureNodeDto : NodeDto
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public StructureNodeDto()
            : base()
        {
            // ** set entity type **
            EntityType = EntityType.StructureNode;

            // These counts are plain settable integers that the Add and Remove methods never
            // update; they start at 0 and do not follow Children or ListItems.
            ChildrenCount = 0;

            ListItemsCount = 0;

            // The collection setters are private, so the lists are replaced only here and in
            // CreateClone; adding straight to a list skips the parent, path and SortIndex updates
            // that the Add methods perform.
            Children = new List<StructureNodeDto>();
            ListItems = new List<ListItemDto>();
            TableSheets = new List<TableSheetDto>();
            Attachments = new List<AttachmentDto>();

            // Tag classes and values start as empty strings, not null, while the TagValueSortIndex
            // fields keep the int default 0.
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

        [DataMember]
        public IList<AttachmentDto> Attachments
        {
            get;
            private set; 
        }

        [DataMember]
        public IList<StructureNodeDto> Children
        {
            get;
            private set;
        }

        [DataMember]
        public int ChildrenCount
        {
            get;
            set;
        }

        [DataMember]
        public IList<ListItemDto> ListItems   
        {
            get;
            private set;
        }

        [DataMember]
        public int ListItemsCount
        {
            get;
            set;
        }

        [DataMember]
        public IList<TableSheetDto> TableSheets
        {
            get;
            private set;
        }

        [DataMember]
        public string TagClass1 { get; set; }

        [DataMember]
        public string TagClass10 { get; set; }

        [DataMember]
        public string TagClass2 { get; set; }

        [DataMember]
        public string TagClass3 { get; set; }

        [DataMember]
        public string TagClass4 { get; set; }

        [DataMember]
        public string TagClass5 { get; set; }

        [DataMember]
        public string TagClass6 { get; set; }

        [DataMember]
        public string TagClass7 { get; set; }

        [DataMember]
        public string TagClass8 { get; set; }

        [DataMember]
        public string TagClass9 { get; set; }

        [DataMember]
        public string TagValue1 { get; set; }

        [DataMember]
        public string TagValue10 { get; set; }

        [DataMember]
        public string TagValue2 { get; set; }

        [DataMember]
        public string TagValue3 { get; set; }

        [DataMember]
        public string TagValue4 { get; set; }

        [DataMember]
        public string TagValue5 { get; set; }

        [DataMember]
        public string TagValue6 { get; set; }

        [DataMember]
        public string TagValue7 { get; set; }

        [DataMember]
        public string TagValue8 { get; set; }

        [DataMember]
        public string TagValue9 { get; set; }

        [DataMember]
        public int TagValueSortIndex1 { get; set; }

        [DataMember]
        public int TagValueSortIndex10 { get; set; }

        [DataMember]
        public int TagValueSortIndex2 { get; set; }

        [DataMember]
        public int TagValueSortIndex3 { get; set; }

        [DataMember]
        public int TagValueSortIndex4 { get; set; }

        [DataMember]
        public int TagValueSortIndex5 { get; set; }

        [DataMember]
        public int TagValueSortIndex6 { get; set; }

        [DataMember]
        public int TagValueSortIndex7 { get; set; }

        [DataMember]
        public int TagValueSortIndex8 { get; set; }

        [DataMember]
        public int TagValueSortIndex9 { get; set; }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public new static StructureNodeDto CreateInstance(Guid projectId)
        {
            // The new modifier hides the base CreateInstance, so the factory that runs depends on
            // the type named at the call.
            StructureNodeDto structureNodeDto = new StructureNodeDto
            {
                Category = "StructureNode_Standard",
                ProjectId = projectId
            };

            structureNodeDto.Initialize(true);

            // ReferencedOn is stamped after Initialize(true) has run, with the local clock and its
            // offset.
            structureNodeDto.Temporal.ReferencedOn = DateTimeOffset.Now;

            return structureNodeDto;
        }

        /// <summary>
        /// Adding an attachment that is already in the list changes nothing and only returns the
        /// count; only a newly added attachment gets this node's Id, entity type and path.
        /// </summary>
        public int AddAttachment(AttachmentDto annotation)
        {
            if (!Attachments.Contains(annotation))
            {
                annotation.ParentId = Id;
                annotation.ParentEntityType = EntityType;
                annotation.SetPath(this);
                Attachments.Add(annotation);
            }

            return Attachments.Count;
        }

        /// <summary>
        /// Sort indexes are 1-based. With 0 &lt;= index &lt; Count the node is inserted there with
        /// SortIndex index + 1, and each later sibling with a non-negative SortIndex moves up by
        /// one. Any other index, including the default -1 and Count itself, appends with SortIndex
        /// Count + 1. Example: children sorted 1, 2, 3 and AddChild(n, 1) give n SortIndex 2, and
        /// the old 2 and 3 become 3 and 4.
        /// </summary>
        public int AddChild(StructureNodeDto node, int index = -1)
        {
            if (!Children.Contains(node))
            {
                if (index >= 0 && index < Children.Count) 
                {
                    if (node.SortIndex != index + 1)
                        node.SortIndex = index + 1;

                    Children.Insert(index, node);

                    for (int i = (index + 1); i < Children.Count; i++)
                        if (Children[i].SortIndex >= 0)
                            Children[i].SortIndex++;
                }
                else 
                {
                    if (node.SortIndex != Children.Count + 1)
                        node.SortIndex = Children.Count + 1;

                    Children.Add(node);
                }
            }

            // Unlike in AddAttachment, parent id, entity type and path are set even when the node
            // was already a child, so a repeat call refreshes its path without moving or
            // renumbering it.
            node.ParentId = Id;
            node.ParentEntityType = EntityType;
            node.SetPath(this);

            return Children.Count;
        }

        /// <summary>
        /// With updateSortIndex false the list is not renumbered: the item gets SortIndex index + 1
        /// (with the default index -1 it keeps its own) and goes before the first item whose
        /// SortIndex is larger, or at the end. For example, index 4 gives SortIndex 5, placed
        /// before the first item above 5.
        /// </summary>
        public int AddListItem(ListItemDto item, int index = -1, bool updateSortIndex = true)
        {
            // With updateSortIndex true this follows the same insert-or-append numbering as
            // AddChild.
            if (!ListItems.Contains(item))
            {
                if (updateSortIndex)
                {
                    if (index >= 0 && index < ListItems.Count)
                    {
                        if (item.SortIndex != index + 1)
                            item.SortIndex = index + 1;

                        ListItems.Insert(index, item);

                        for (int i = (index + 1); i < ListItems.Count; i++)
                            if (ListItems[i].SortIndex >= 0)
                                ListItems[i].SortIndex++;

                    }
                    else
                    {
                        if (item.SortIndex != ListItems.Count + 1)
                            item.SortIndex = ListItems.Count + 1;
                        ListItems.Add(item);
                    }
                }
                else
                {
                    // The default index of -1 keeps the item's SortIndex in this branch.
                    if (index >= 0)
                        item.SortIndex = index + 1;

                    // The search treats ListItems as sorted by ascending SortIndex. Because the
                    // test is strictly greater, a new item whose SortIndex equals existing ones
                    // goes after them. No other item is renumbered, so equal SortIndex values can
                    // coexist.
                    int i;
                    for (i = 0; i < ListItems.Count; i++)
                        if (ListItems[i].SortIndex > item.SortIndex)
                            break;

                    ListItems.Insert(i, item);
                }
            }

            // As in AddChild, the parent link and path are refreshed even when the item was
            // already present.
            item.ParentId = Id;
            item.ParentEntityType = EntityType;
            item.SetPath(this);

            return ListItems.Count;
        }

        /// <summary>
        /// Uses the same numbering as AddChild: insert at 0 &lt;= index &lt; Count with SortIndex
        /// index + 1 and shift later non-negative sort indexes, otherwise append with Count + 1.
        /// </summary>
        public int AddTableSheet(TableSheetDto sheet, int index = -1)
        {
            if (!TableSheets.Contains(sheet))
            {
                if (index >= 0 && index < TableSheets.Count)
                {
                    if (sheet.SortIndex != index + 1)
                        sheet.SortIndex = index + 1;

                    TableSheets.Insert(index, sheet);

                    for (int i = (index + 1); i < TableSheets.Count; i++)
                        if (TableSheets[i].SortIndex >= 0)
                            TableSheets[i].SortIndex++;
                }
                else
                {
                    if (sheet.SortIndex != TableSheets.Count + 1)
                        sheet.SortIndex = TableSheets.Count + 1;

                    TableSheets.Add(sheet);
                }
            }

            sheet.ParentId = Id;
            sheet.ParentEntityType = EntityType;
            sheet.SetPath(this);

            return TableSheets.Count;
        }

        /// <summary>
        /// Creates a clone of the dto instance.
        /// <param name="deepClone">Flag determining whether to create a deep clone or not</param>
        /// <param name="withDependencies">Flag determining whether to to create a clone including dependencies or not</param>
        /// <param name="newIds">When set to true new ids are reinitialized otherwise not</param>
        /// </summary>
        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // The deep path returns what DeepClone produces and only assigns new ids when asked;
            // the member-wise steps below, including the re-parenting of dependents, do not run
            // for it.
            if (deepClone)
            {
                var cloned = this.DeepClone();
                
                if (newIds)
                    cloned.CreateNewId();
                
                return cloned;
            }

            // MemberwiseClone copies references, so at first the clone shares every list with this
            // node; each list is replaced below before anything is added, so filling the clone's
            // collections does not touch the original's.
            var clonedInstance = MemberwiseClone() as StructureNodeDto;

            // New ids come before any dependent is added because each Add method copies the
            // clone's current Id into ParentId; doing it later would leave dependents holding the
            // source node's id.
            if (newIds)
                clonedInstance.CreateNewId();

            clonedInstance.TableSheets = new List<TableSheetDto>();
            // Children get an empty list and nothing below refills it, so a shallow clone has no
            // child nodes whatever withDependencies says; ChildrenCount and ListItemsCount keep
            // the source values.
            clonedInstance.Children = new List<StructureNodeDto>();

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.Authorizations = new List<Authorization>();

            // Authorizations and ExternalReferences are copied element by element even when
            // withDependencies is false.
            foreach (var authorization in Authorizations)
                clonedInstance.Authorizations.Add(authorization.CreateClone());

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.ExternalReferences = new List<ExternalReference>();

            foreach (var externalReference in ExternalReferences)
                clonedInstance.ExternalReferences.Add(externalReference.CreateClone());

            // ** there might be dependencies, add them to the clone **
            clonedInstance.TableSheets = new List<TableSheetDto>();
            // Each sheet is cloned with the same flags, deepClone being false on this path, and
            // appended with the default index, so the copies are renumbered 1, 2, 3 in source
            // order whatever their original SortIndex.
            if (withDependencies)
                foreach (var item in TableSheets)
                    clonedInstance.AddTableSheet(item.CreateClone(deepClone, withDependencies, newIds) as TableSheetDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Annotations = new List<AnnotationDto>();
            // Annotations, custom entities and tags follow the same pattern, each through its own
            // Add method on the clone.
            if (withDependencies)
                foreach (var item in Annotations)
                    clonedInstance.AddAnnotation(item.CreateClone(deepClone, withDependencies, newIds) as AnnotationDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
                foreach (var item in CustomEntities)
                    clonedInstance.AddCustomEntity(item.CreateClone(deepClone, withDependencies, newIds) as CustomEntityDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Tags = new List<TagDto>();
            if (withDependencies)
                foreach (var item in Tags)
                    clonedInstance.AddTag(item.CreateClone(deepClone, withDependencies, newIds) as TagDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.ListItems = new List<ListItemDto>();
            // AddListItem runs with its defaults, index -1 and updateSortIndex true, so list items
            // are also renumbered from 1 in source order.
            if (withDependencies)
                foreach (var item in ListItems)
                    clonedInstance.AddListItem(item.CreateClone(deepClone, withDependencies, newIds) as ListItemDto);

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Attachments = new List<AttachmentDto>();
            // AddAttachment does no renumbering; it only sets the clone as parent and path.
            if (withDependencies)
                foreach (var item in Attachments)
                    clonedInstance.AddAttachment(item.CreateClone(deepClone, withDependencies, newIds) as AttachmentDto);

            return clonedInstance;
        }

        /// <summary>
        /// Removes the attachment without renumbering or clearing its ParentId, unlike the other
        /// Remove methods; an attachment that is not in the list is ignored.
        /// </summary>
        public void RemoveAttachment(AttachmentDto annotation)
        {
            if (Attachments.Contains(annotation))
            {
                // ** remove ***
                Attachments.Remove(annotation);
            }
        }

        /// <summary>
        /// Removing shifts each later sibling's non-negative SortIndex down by one and clears the
        /// node's ParentId to Guid.Empty, leaving its path as it was. Example: sort indexes 1, 2,
        /// 3, 4 with the second removed become 1, 2, 3. A node that is not in the list is ignored.
        /// </summary>
        public void RemoveChild(StructureNodeDto node)
        {
            if (Children.Contains(node))
            {
                var index = Children.IndexOf(node);

                Children.Remove(node);

                // ** update SortIndex of the underlying StructureNodeDtos **
                for (int i = index; i < Children.Count; i++)
                    if (Children[i].SortIndex >= 0)
                        Children[i].SortIndex--;

                node.ParentId = Guid.Empty;
            }
        }

        /// <returns>the index where the item was, -1 if not found</returns>
        public int RemoveListItem(ListItemDto item)
        {
            // Returns the removed item's 0-based list position, not its SortIndex; renumbering and
            // the clearing of ParentId work as in RemoveChild.
            int index = -1;
            
            if (ListItems.Contains(item))
            {
                index = ListItems.IndexOf(item);

                ListItems.Remove(item);

                // ** update SortIndex of the underlying ListItemDtos **
                for (int i = index; i < ListItems.Count; i++)
                    if (ListItems[i].SortIndex >= 0)
                        ListItems[i].SortIndex--;

                item.ParentId = Guid.Empty;
            }

            return index;
        }

        /// <returns>the index where the item was, -1 if not found</returns>
        public int RemoveTableSheet(TableSheetDto sheet)
        {
            // Works like RemoveListItem for table sheets: returns the 0-based position or -1,
            // decrements later sort indexes and clears ParentId.
            int index = -1;

            if (TableSheets.Contains(sheet))
            {
                index = TableSheets.IndexOf(sheet);

                TableSheets.Remove(sheet);

                // ** update SortIndex of the underlying TableSheetDtos **
                for (int i = index; i < TableSheets.Count; i++)
                    if (TableSheets[i].SortIndex >= 0)
                        TableSheets[i].SortIndex--;

                sheet.ParentId = Guid.Empty;
            }

            return index;
        }
    }
}

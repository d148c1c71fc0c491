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
    /// <summary>
    /// Table cell holding links to list items, ordered by a 1-based SortIndex.
    /// </summary>
    [DataContract]
    public sealed class TableCellDto : NodeDto
    {
        /// <summary>
        /// Creates a new instance
        /// </summary>
        public TableCellDto()
            : base()
        {
            // ** set entity type **
            EntityType = EntityType.TableCell;

            ListItemLinks = new List<ListItemDto>();
        }

        [DataMember]
        public IList<ListItemDto> ListItemLinks
        {
            get;
            private set;
        }

        [DataMember]
        public Guid TableColumnId
        {
            get;
            set;
        }

        [DataMember]
        public Guid TableRowId
        {
            get;
            set;
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        public new static TableCellDto CreateInstance(Guid projectId)
        {
            TableCellDto tableCellDto = new TableCellDto
            {
                Category = "TableCell_Standard",
                ProjectId = projectId
            };

            tableCellDto.Initialize(true);

            tableCellDto.Temporal.ReferencedOn = DateTimeOffset.Now;

            return tableCellDto;
        }

        /// <summary>
        /// A list item with an empty LinkedToId is refused with -1 and is not attached. Otherwise
        /// the return value is the count after the call.
        /// </summary>
        public int AddListItemLink(ListItemDto listItemDto, int index = -1)
        {
            if (listItemDto.LinkedToId == Guid.Empty)
                return -1;

            if (!ListItemLinks.Contains(listItemDto))
            {
                // Unlike the StructureNodeDto add methods, index may equal Count; that inserts at
                // the end, which gives the same SortIndex, Count + 1, as appending.
                if (index >= 0 && index <= ListItemLinks.Count)
                {
                    // ** update SortIndex of the new ListItemDto **
                    if (listItemDto.SortIndex != index + 1)
                        listItemDto.SortIndex = index + 1;

                    ListItemLinks.Insert(index, listItemDto);

                    // ** update SortIndex of the underlying ListItemDtos **
                    for (int i = (index + 1); i < ListItemLinks.Count; i++)
                        if (ListItemLinks[i].SortIndex >= 0)
                            ListItemLinks[i].SortIndex++;
                }
                else
                {
                    // ** update SortIndex of the new ListItemDto **
                    if (listItemDto.SortIndex != ListItemLinks.Count + 1)
                        listItemDto.SortIndex = ListItemLinks.Count + 1;
                    
                    ListItemLinks.Add(listItemDto);
                }
            }

            // Runs even for an item already linked, so its parent link and path are refreshed.
            listItemDto.ParentId = Id;
            listItemDto.ParentEntityType = EntityType;
            listItemDto.SetPath(this);

            return ListItemLinks.Count;
        }

        /// <summary>
        /// Creates a clone of the dto instance.
        /// <param name="deepClone">Flag determining whether to create a deep clone or not</param>
        /// <param name="withDependencies">Flag determining whether to to create a clone including dependencies or not</param>
        /// <param name="newIds">When set to true new ids are reinitialized otherwise not</param>
        /// </summary>
        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // A deep clone skips all the list rebuilding below.
            if (deepClone)
            {
                var cloned = this.DeepClone();
                
                if (newIds)
                    cloned.CreateNewId();
                
                return cloned;
            }

            // MemberwiseClone shares the lists, so each is replaced below before use.
            var clonedInstance = MemberwiseClone() as TableCellDto;

            if (newIds)
                clonedInstance.CreateNewId();

            // Links are never copied, so a shallow clone starts with no list item links, even when
            // withDependencies is true.
            clonedInstance.ListItemLinks = new List<ListItemDto>();

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.Authorizations = new List<Authorization>();
            // Authorizations and external references are copied even when withDependencies is
            // false.
            foreach (var authorization in Authorizations)
                clonedInstance.Authorizations.Add(authorization.CreateClone());

            // ** these are ValueTypes, they must be cloned **
            clonedInstance.ExternalReferences = new List<ExternalReference>();
            foreach (var externalReference in ExternalReferences)
                clonedInstance.ExternalReferences.Add(externalReference.CreateClone());

            // ** there might be dependencies, add them to the clone **
            clonedInstance.Annotations = new List<AnnotationDto>();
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

            return clonedInstance;
        }

        /// <returns>the index where the item was, -1 if not found</returns>
        public int RemoveListItemLink(ListItemDto listItemDto)
        {
            int index = -1;

            if (ListItemLinks.Contains(listItemDto))
            {
                index = ListItemLinks.IndexOf(listItemDto);

                ListItemLinks.Remove(listItemDto);

                // ** update SortIndex of the underlying ListItemDtos **
                for (int i = index; i < ListItemLinks.Count; i++)
                    if (ListItemLinks[i].SortIndex >= 0)
                        ListItemLinks[i].SortIndex--;

                listItemDto.ParentId = Guid.Empty;
            }

            return index;
        }
    }
}

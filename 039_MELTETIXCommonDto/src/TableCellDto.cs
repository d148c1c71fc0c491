using System;
using System.Collections.Generic;
using MELTETIX.Common.Dto.ValueObjects;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System.Runtime.Serialization;
using ExtensionMethods = MELTETIX.Common.Infrastructure.ExtensionMethods;

namespace MELTETIX.Common.Dto
{
	/// <summary>
	/// The table cell DTO.
	/// </summary>
	/// <seealso cref="NodeDto" />
	[DataContract]
	public sealed class TableCellDto : NodeDto
	{
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="timeProvider">The time provider.</param>
		/// <param name="guidProvider">The unique identifier provider.</param>
	    /// <param name="projectId">The project id.</param>
	    /// <returns>A new instance.</returns>
		public static TableCellDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
		{
			// The category string marks this as the standard table cell kind. It is set before
			// Initialize runs.
			var instance = new TableCellDto()
			{
				Category = "TableCell_Standard",
				ProjectId = projectId
			};
			instance.Initialize(timeProvider, guidProvider);
			// The timestamp comes from the system clock, independent of the timeProvider passed
			// in.
			instance.Temporal.ReferencedOn = DateTimeOffset.Now;
			return instance;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableCellDto"/> class.
		/// </summary>
		public TableCellDto()
		{
			EntityType = EntityType.TableCell;
			// Row and column ids are not set here and stay Guid.Empty until AddCell or a caller
			// assigns them.
			ListItemLinks = new List<ListItemDto>();
		}

		/// <summary>
		/// Gets or sets a specific tale row id.
		/// </summary>
		/// <value>
		/// The table row id.
		/// </value>
		[DataMember]
		public Guid TableRowId { get; set; }

		/// <summary>
		/// Gets or sets a specific table column id.
		/// </summary>
		/// <value>
		/// The table column id.
		/// </value>
		[DataMember]
		public Guid TableColumnId { get; set; }

	    /// <summary>
	    /// Gets the list item links.
	    /// </summary>
	    /// <value>
	    /// The list item links.
	    /// </value>
	    [DataMember]
	    public IList<ListItemDto> ListItemLinks { get; private set; }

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
	        // A deep clone keeps ListItemLinks as copied by DeepClone. The shallow path below
	        // starts with no links.
	        if (deepClone)
	        {
	            var clone = ExtensionMethods.DeepClone(this);
                if (newIds)
                {
                    clone.CreateNewId(guidProvider);
                }
	            return clone;
	        }

	        // MemberwiseClone also copies TableRowId and TableColumnId, so a shallow clone keeps
	        // the original's row and column placement.
	        var shallowClone = MemberwiseClone() as TableCellDto;
            if (newIds)
            {
                // The new Id is assigned before the Add* calls, so re-parented dependents pick up
                // the clone's Id.
                shallowClone.CreateNewId(guidProvider);
            }

	        // Clone is attached to table column/row -> no need to keep these
	        shallowClone.ListItemLinks = new List<ListItemDto>();

		    // But attributes/tags etc. need to be re-created
		    shallowClone.Authorizations = new List<Authorization>();
		    // Authorizations and ExternalReferences are copied regardless of withDependencies.
		    foreach (var authorization in Authorizations)
		    {
		        
                shallowClone.Authorizations.Add(authorization.CreateClone());
		        
		    }
		    shallowClone.ExternalReferences = new List<ExternalReference>();
		    foreach (var externalReference in ExternalReferences)
		    {
		        
                shallowClone.ExternalReferences.Add(externalReference.CreateClone());
		        
		    }
		    // Annotations, custom entities and tags are copied only when withDependencies is set.
		    // Otherwise the clone gets empty lists.
		    shallowClone.Annotations = new List<AnnotationDto>();
		    if (withDependencies)
		    {
		        foreach (var annotation in Annotations)
		        {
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
                    shallowClone.AddTag(tag.CreateClone(guidProvider, deepClone, withDependencies, newIds) as TagDto);
                }
            }

	        return shallowClone;
	    }

	    /// <summary>
	    /// Adds a <see cref="T:MELTETIX.Common.Dto.ListItemDto"/> to  the table cell.
	    /// </summary>
	    /// <param name="listItemDto">The list item added.</param>
	    /// <param name="index">The index into which the listItemDto should be added. Defaults to -1. If not within boundaries it will be added after the last item.</param>
	    /// <returns>The new count of the list item links, -1 if the list item is not linked.</returns>
	    public int AddListItemLink(
	        ListItemDto listItemDto,
	        int index = -1)
	    {
	        // Only list items with a non-empty LinkedToId can be linked. The -1 return signals
	        // rejection, and nothing about the item is changed.
	        if (listItemDto.LinkedToId == Guid.Empty)
	        {
	            return -1;
	        }
	        if (!ListItemLinks.Contains(listItemDto))
	        {
	            // Unlike StructureNodeDto, index == Count is accepted here as an explicit insert
	            // at the end. The loop after it then has nothing to shift.
	            if (index >= 0 && index <= ListItemLinks.Count)
	            {
	                if (listItemDto.SortIndex != index + 1)
	                {
                        listItemDto.SortIndex = index + 1;
	                }
	                // Example: links numbered 1, 2 and an insert at index 0 give the new link
	                // SortIndex 1. The others become 2 and 3.
	                ListItemLinks.Insert(index, listItemDto);
	                for (int i = index + 1; i < ListItemLinks.Count; i++)
	                {
	                    if (ListItemLinks[i].SortIndex >= 0)
	                    {
	                        ListItemLinks[i].SortIndex++;
	                    }
	                }
	            }
	            else
	            {
	                if (listItemDto.SortIndex != ListItemLinks.Count + 1)
	                {
                        listItemDto.SortIndex = ListItemLinks.Count + 1;
	                }
	                ListItemLinks.Add(listItemDto);
	            }
	        }
	        // A linked item is re-parented to this cell even though it is a link. This also
	        // happens when the item was already present.
	        listItemDto.ParentId = Id;
	        listItemDto.ParentEntityType = EntityType;
	        listItemDto.SetPath(this);
	        return ListItemLinks.Count;
	    }

	    /// <summary>
	    /// Removes a list item reference from this cell.
	    /// </summary>
	    /// <param name="listItemDto">The list item DTO to be removed from the reference list.</param>
	    /// <returns>The index from which the removal was done, -1 if no removal is needed or done.</returns>
	    public int RemoveListItemLink(ListItemDto listItemDto)
	    {
	        // The return value is -1 when the item was not linked. Otherwise it is its former
	        // position.
	        int index = -1;
	        if (ListItemLinks.Contains(listItemDto))
	        {
	            index = ListItemLinks.IndexOf(listItemDto);
	            ListItemLinks.Remove(listItemDto);
	            // Later links move down one slot, and their non-negative SortIndex values are
	            // decremented to match.
	            for (int i = index; i < ListItemLinks.Count; i++)
	            {
	                if (ListItemLinks[i].SortIndex >= 0)
	                {
	                    ListItemLinks[i].SortIndex--;
	                }
	            }
	            // Only ParentId is cleared. ParentEntityType and the path stay as they were.
	            listItemDto.ParentId = Guid.Empty;
	        }
	        return index;
	    }
	}
}

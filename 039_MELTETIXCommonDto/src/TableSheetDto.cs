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
	/// The table sheet DTO.
	/// </summary>
	/// <seealso cref="NodeDto" />
	[DataContract]
	public sealed class TableSheetDto : NodeDto
	{
		/// <summary>
		/// Creates the instance.
		/// </summary>
		/// <param name="timeProvider">The time provider.</param>
		/// <param name="guidProvider">The unique identifier provider.</param>
        /// <param name="projectId">The project id.</param>
        /// <returns>The new instance.</returns>
		public static TableSheetDto CreateInstance(ITimeProvider timeProvider, IGuidProvider guidProvider, Guid projectId)
		{
			// The category string marks this as the standard sheet kind, set before Initialize.
			var instance = new TableSheetDto()
			{
				Category = "TableSheet_Standard",
				ProjectId = projectId
			};
			instance.Initialize(timeProvider, guidProvider);
			// The timestamp comes from the system clock, not from timeProvider.
			instance.Temporal.ReferencedOn = DateTimeOffset.Now;
			return instance;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="TableSheetDto"/> class.
		/// </summary>
		public TableSheetDto()
		{
			EntityType = EntityType.TableSheet;
			// Rows, columns and cells start empty. Cells refer to rows and columns only by id, not
			// by object reference.
			Rows = new List<TableRowDto>();
			Columns = new List<TableColumnDto>();
			Cells = new List<TableCellDto>();
		}

        /// <summary>
        /// Gets the rows.
        /// </summary>
        /// <value>
        /// The rows.
        /// </value>
        [DataMember]
        public IList<TableRowDto> Rows { get; private set; }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>
        /// The columns.
        /// </value>
        [DataMember]
        public IList<TableColumnDto> Columns { get; private set; }

        /// <summary>
        /// Gets the cells.
        /// </summary>
        /// <value>
        /// The cells.
        /// </value>
        [DataMember]
        public IList<TableCellDto> Cells { get; private set; }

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
            // A deep clone keeps rows, columns and cells. A shallow clone drops all three.
            if (deepClone)
            {
                var clone = ExtensionMethods.DeepClone(this);
                if (newIds)
                {
                    clone.CreateNewId(guidProvider);
                }
                return clone;
            }

            // MemberwiseClone shares every list with the original until it is reassigned below.
            var shallowClone = MemberwiseClone() as TableSheetDto;
            if (newIds)
            {
                // The new Id is assigned before dependents are re-attached through the Add* calls.
                shallowClone.CreateNewId(guidProvider);
            }

            // Clone is attached to new node -> no need to keep these
            shallowClone.Columns = new List<TableColumnDto>();
            // Rows, columns and cells are not carried into a shallow clone, even with
            // withDependencies.
            shallowClone.Rows = new List<TableRowDto>();
            shallowClone.Cells = new List<TableCellDto>();

            // But attributes/tags etc. need to be re-created
            shallowClone.Authorizations = new List<Authorization>();
            // Authorizations and ExternalReferences are always copied, independent of
            // withDependencies.
            foreach (var authorization in Authorizations)
            {

                shallowClone.Authorizations.Add(authorization.CreateClone());

            }
            shallowClone.ExternalReferences = new List<ExternalReference>();
            foreach (var externalReference in ExternalReferences)
            {

                shallowClone.ExternalReferences.Add(externalReference.CreateClone());

            }
            // The remaining dependents are cloned only when withDependencies is true, with the
            // same flags passed down.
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
	    /// Adds a specific <see cref="T:MELTETIX.Common.Dto.TableRowDto"/> to the collection of table rows.
	    /// </summary>
	    /// <param name="row">The row to add.</param>
	    /// <param name="index">the index where to add. If outside of the valid range, the row is simply added at the end.</param>
	    /// <returns>The new count of the collection.</returns>
        public int AddRow(TableRowDto row, int index = -1)
	    {
	        // A duplicate row is not inserted again, but it is still re-parented to this sheet.
	        if (!Rows.Contains(row))
	        {
                // Index may equal Count, which inserts at the end. Negative or larger values
                // append. Either way the row gets SortIndex position + 1.
                if (index >= 0 && index <= Rows.Count)
                {
                    if (row.SortIndex != index + 1)
                    {
                        row.SortIndex = index + 1;
                    }
                    // Example: rows numbered 1, 2, 3 and an insert at index 2 give the new row
                    // SortIndex 3. The old third row becomes 4.
                    Rows.Insert(index, row);
                    for (int i = index + 1; i < Rows.Count; i++)
                    {
                        // Rows with a negative SortIndex are not shifted.
                        if (Rows[i].SortIndex >= 0)
                        {
                            Rows[i].SortIndex++;
                        }
                    }
                }
                else
	            {
                    if (row.SortIndex != Rows.Count + 1)
                    {
                        row.SortIndex = Rows.Count + 1;
                    }
                    Rows.Add(row);
	            }
	        }
            row.ParentId = Id;
            row.ParentEntityType = EntityType;
            row.SetPath(this);
	        return Rows.Count;
	    }

	    /// <summary>
	    /// Removes a specific table row from the collection of table rows.
	    /// </summary>
	    /// <param name="row">The <see cref="T:MELTETIX.Common.Dto.TableRowDto"/> to remove.</param>
	    /// <returns>The index of the <see cref="TableRowDto"/> before removal, -1 if no removal is needed or done.</returns>
	    public int RemoveRow(TableRowDto row)
	    {
            // The return value is -1 when the row was not present. Otherwise it is its former
            // position.
            int index = -1;
            if (Rows.Contains(row))
            {
                index = Rows.IndexOf(row);
                Rows.Remove(row);
                // Later rows drop one slot, and their non-negative SortIndex values follow. Cells
                // that refer to the removed row by TableRowId are not touched.
                for (int i = index; i < Rows.Count; i++)
                {
                    if (Rows[i].SortIndex >= 0)
                    {
                        Rows[i].SortIndex--;
                    }
                }
                row.ParentId = Guid.Empty;
            }
            return index;
        }

	    /// <summary>
	    /// Adds a specific <see cref="TableColumnDto"/> to the collection of table columns.
	    /// </summary>
	    /// <param name="column">The column to add.</param>
	    /// <param name="index">the index where to add. If outside of the valid range, the column is simply added at the end.</param>
	    /// <returns>The new count of the collection.</returns>
        public int AddColumn(TableColumnDto column, int index = -1)
        {
	        if (!Columns.Contains(column))
	        {
                // Columns follow the same rules as rows: index == Count inserts at the end, and
                // any other out-of-range index appends.
                if (index >= 0 && index <= Columns.Count)
                {
                    if (column.SortIndex != index + 1)
                    {
                        column.SortIndex = index + 1;
                    }
                    Columns.Insert(index, column);

                    // Each later column with a non-negative SortIndex is shifted up by one.
                    for (int i = index + 1; i < Columns.Count; i++)
                    {
                        if (Columns[i].SortIndex >= 0)
                        {
                            Columns[i].SortIndex++;
                        }
                    }
                }
                else
	            {
                    if (column.SortIndex != Columns.Count + 1)
                    {
                        column.SortIndex = Columns.Count + 1;
                    }
                    Columns.Add(column);
	            }
	        }
            column.ParentId = Id;
            column.ParentEntityType = EntityType;
            column.SetPath(this);
	        return Columns.Count;
	    }

	    /// <summary>
	    /// Removes a specific table column from the collection of table columns.
	    /// </summary>
	    /// <param name="column">The <see cref="TableColumnDto"/> to remove.</param>
	    /// <returns>The index of the <see cref="TableColumnDto"/> before removal, -1 if no removal is needed or done.</returns>
	    public int RemoveColumn(TableColumnDto column)
	    {
            // The return value is -1 when the column was not present. Otherwise it is its former
            // position.
            int index = -1;
            if (Columns.Contains(column))
            {
                index = Columns.IndexOf(column);
                Columns.Remove(column);
                // Later columns are renumbered down. Cells pointing at this column by
                // TableColumnId keep their id.
                for (int i = index; i < Columns.Count; i++)
                {
                    if (Columns[i].SortIndex >= 0)
                    {
                        Columns[i].SortIndex--;
                    }
                }
                column.ParentId = Guid.Empty;
            }
            return index;
        }

	    /// <summary>
	    /// Adds a specific <see cref="TableCellDto"/> to the collection of table cells.
	    /// </summary>
	    /// <param name="cellDto">The cell to add.</param>
	    /// <param name="tableRowId">The optional row id of the row the cell belongs to.</param>
	    /// <param name="tableColumnId">The optional column id of the column the cell belongs to.</param>
	    /// <returns>The new count of the collection.</returns>
        public int AddCell(TableCellDto cellDto, Guid tableRowId = default(Guid), Guid tableColumnId = default(Guid))
	    {
            // Row and column ids are applied only when the cell is newly added. Guid.Empty
            // arguments leave the cell's existing ids as they are.
            if (!Cells.Contains(cellDto))
            {
                if (tableRowId != Guid.Empty)
                {
                    cellDto.TableRowId = tableRowId;
                }
                if (tableColumnId != Guid.Empty)
                {
                    cellDto.TableColumnId = tableColumnId;
                }

                // Cells are kept in add order with no SortIndex handling. A duplicate cell is not
                // added twice.
                Cells.Add(cellDto);
            }
            // The cell is re-parented even when it was already present.
            cellDto.ParentId = Id;
            cellDto.ParentEntityType = EntityType;
            cellDto.SetPath(this);
	        return Cells.Count;
	    }

	    /// <summary>
	    /// Removes a specific table cell from the collection of cells.
	    /// </summary>
	    /// <param name="cellDto">The <see cref="TableCellDto"/> to remove.</param>
	    /// <returns>True if removed, False otherwise.</returns>
	    public bool RemoveCell(TableCellDto cellDto)
	    {
            // The return value is true only when the cell was present. On removal only ParentId is
            // cleared.
            if (Cells.Contains(cellDto))
            {
                Cells.Remove(cellDto);
                cellDto.ParentId = Guid.Empty;
                return true;
            }
	        return false;
	    }

	}
}

using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;
using Elvobex.Core.ValueObjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Elvobex.Core.Dto
{
    /// <summary>
    /// Represents a data transfer object for table sheet.
    /// </summary>
    [DataContract]
    public sealed class TableSheetDto : NodeDto
    {
        #region Properties, Indexers

        /// <summary>
        /// Gets the list of cells.
        /// </summary>
        [DataMember]
        public IList<TableCellDto> Cells { get; private set; }

        /// <summary>
        /// Gets the list of columns.
        /// </summary>
        [DataMember]
        public IList<TableColumnDto> Columns { get; private set; }

        /// <summary>
        /// Gets the list of rows.
        /// </summary>
        [DataMember]
        public IList<TableRowDto> Rows { get; private set; }
        #endregion
        #region Construction and Destruction

        /// <summary>
        /// Initializes a new instance of the TableSheetDto class.
        /// </summary>
        public TableSheetDto()
        {
            EntityType = EntityType.TableSheet;
            Rows = new List<TableRowDto>();
            Columns = new List<TableColumnDto>();
            Cells = new List<TableCellDto>();
        }

        /// <summary>
        /// Creates a new instance of TableSheetDto.
        /// </summary>
        /// <param name="projectId">The id of the parent project.</param>
        /// <returns></returns>
        public static TableSheetDto CreateInstance(Guid projectId)
        {
            // The category string marks every sheet created here as a standard table sheet.
            TableSheetDto result = new TableSheetDto
            {
                Category = "TableSheet_Standard",
                ProjectId = projectId
            };

            // Initialize runs before Temporal is touched, as the next line dereferences Temporal.
            result.Initialize(true);
            result.Temporal.ReferencedOn = DateTimeOffset.Now;
            return result;
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Adds the given cell to the table sheet, if it's not already added.
        /// </summary>
        /// <param name="cellDto">The cell.</param>
        /// <param name="tableRowId">The id of the row the cell should be owned by.</param>
        /// <param name="tableColumnId">The id of the column the cell should be owned by.</param>
        /// <returns>The count of cells.</returns>
        public int AddCell(TableCellDto cellDto, Guid tableRowId = new Guid(), Guid tableColumnId = new Guid())
        {
            // A cell already in the list keeps its row and column ids; only the parent link and
            // path below are refreshed.
            if (!Cells.Contains(cellDto))
            {
                // Guid.Empty means "not given", so an omitted row or column id never overwrites
                // one the cell already carries.
                if (tableRowId != Guid.Empty)
                {
                    cellDto.TableRowId = tableRowId;
                }
                if (tableColumnId != Guid.Empty)
                {
                    cellDto.TableColumnId = tableColumnId;
                }
                Cells.Add(cellDto);
            }
            // Parent id, entity type and path are set even for a cell that was already present, so
            // re-adding a cell repairs its parent link.
            cellDto.ParentId = Id;
            cellDto.ParentEntityType = EntityType;
            cellDto.SetPath(this);
            return Cells.Count;
        }

        /// <summary>
        /// Adds the given column to the table sheet, if it's not already added.
        /// Also sets the column's sort index according to the order in the table sheet's column collection, if differs.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="index">The new index of the column.</param>
        /// <returns>The count of columns.</returns>
        public int AddColumn(TableColumnDto column, int index = -1)
        {
            if (!Columns.Contains(column))
            {
                // An index outside 0..Count, including the default -1, falls through to an append
                // at the end.
                if ((index >= 0) && (index <= Columns.Count))
                {
                    // SortIndex is one-based: inserting at index 0 gives SortIndex 1.
                    if (column.SortIndex != index + 1)
                    {
                        column.SortIndex = index + 1;
                    }
                    Columns.Insert(index, column);
                    // Columns after the inserted one move down a slot, so their SortIndex rises by
                    // one; with columns at 1,2,3 and an insert at index 1, the new column gets 2
                    // and the old ones become 1,3,4.
                    for (int i = index + 1; i < Columns.Count; i++)
                    {
                        // Entries with a negative SortIndex are left unchanged by the shift.
                        if (Columns[i].SortIndex >= 0)
                        {
                            Columns[i].SortIndex++;
                        }
                    }
                }
                else
                {
                    // An appended column gets Count + 1, the next one-based position: with 3
                    // columns present it becomes 4.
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
        /// Adds the given row to the table sheet, if it's not already added.
        /// Also sets the row's sort index according to the order in the table sheet's row collection, if differs.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <param name="index">The new index of the row.</param>
        /// <returns>The count of rows.</returns>
        public int AddRow(TableRowDto row, int index = -1)
        {
            if (!Rows.Contains(row))
            {
                // An index outside 0..Count, including the default -1, falls through to an append
                // at the end.
                if ((index >= 0) && (index <= Rows.Count))
                {
                    if (row.SortIndex != index + 1)
                    {
                        row.SortIndex = index + 1;
                    }
                    Rows.Insert(index, row);
                    // Rows after the inserted one move down a slot, so their SortIndex rises by
                    // one; a negative SortIndex is left unchanged.
                    for (int i = index + 1; i < Rows.Count; i++)
                    {
                        if (Rows[i].SortIndex >= 0)
                        {
                            Rows[i].SortIndex++;
                        }
                    }
                }
                else
                {
                    // An appended row gets Count + 1, the next one-based position.
                    if (row.SortIndex != Rows.Count + 1)
                    {
                        row.SortIndex = Rows.Count + 1;
                    }
                    Rows.Add(row);
                }
            }
            // Parent id, entity type and path are set even for a row that was already present.
            row.ParentId = Id;
            row.ParentEntityType = EntityType;
            row.SetPath(this);
            return Rows.Count;
        }

        /// <summary>
        /// Creates a clone of the dto object.
        /// Authorizations, External References and Children will be preserved always.
        /// </summary>
        /// <param name="deepClone">True if a deep clone should be created. Dependencies and subnodes will be cloned, too.</param>
        /// <param name="withDependencies">
        /// True if the dependencies should be cloned, too.
        /// Only for deep clone. With False Attachments, Annotations, CustomEntities and Tags will be empty.
        /// </param>
        /// <param name="newIds">
        /// True if new IDs should be generated for the cloned object and all dependencies.
        /// Only for deep clone.
        /// </param>
        /// <returns>The clone.</returns>
        public override IEntityDto CreateClone(bool deepClone = false, bool withDependencies = true, bool newIds = true)
        {
            // A deep clone copies the whole sheet including rows, columns and cells;
            // withDependencies has no effect on this path.
            if (deepClone)
            {
                TableSheetDto result = this.DeepClone();
                if (newIds)
                {
                    result.CreateNewId();
                }
                return result;
            }
            // The shallow path copies scalar members, then replaces every shared list below so the
            // clone never shares a list with this sheet.
            TableSheetDto clone = this.MemberwiseClone() as TableSheetDto;
            if (newIds)
            {
                clone.CreateNewId();
            }
            // A shallow clone always starts with no columns, rows or cells.
            clone.Columns = new List<TableColumnDto>();
            clone.Rows = new List<TableRowDto>();
            clone.Cells = new List<TableCellDto>();
            clone.Authorizations = new List<Authorization>();
            foreach (Authorization a in Authorizations)
            {
                clone.Authorizations.Add(a.CreateClone());
            }

            clone.ExternalReferences = new List<ExternalReference>();
            foreach (ExternalReference er in ExternalReferences)
            {
                clone.ExternalReferences.Add(er.CreateClone());
            }
            clone.Annotations = new List<AnnotationDto>();
            // Annotations, custom entities and tags are only copied when withDependencies is true;
            // otherwise their lists stay empty.
            if (withDependencies)
            {
                foreach (AnnotationDto annotation in Annotations)
                {
                    clone.AddAnnotation(annotation.CreateClone(deepClone, withDependencies, newIds) as AnnotationDto);
                }
            }
            clone.CustomEntities = new List<CustomEntityDto>();
            if (withDependencies)
            {
                foreach (CustomEntityDto customEntity in CustomEntities)
                {
                    clone.AddCustomEntity(customEntity.CreateClone(deepClone, withDependencies, newIds) as CustomEntityDto);
                }
            }
            clone.Tags = new List<TagDto>();
            if (withDependencies)
            {
                foreach (TagDto tag in Tags)
                {
                    clone.AddTag(tag.CreateClone(deepClone, withDependencies, newIds) as TagDto);
                }
            }
            return clone;
        }

        /// <summary>
        /// Removes the given cell from the table sheet and sets the parent id to Guid.Empty.
        /// </summary>
        /// <param name="cellDto">The cell.</param>
        /// <returns>True if the cell was removed, false otherwise.</returns>
        public bool RemoveCell(TableCellDto cellDto)
        {
            if (Cells.Contains(cellDto))
            {
                // Only ParentId is cleared; ParentEntityType and path on the removed cell stay as
                // they were.
                Cells.Remove(cellDto);
                cellDto.ParentId = Guid.Empty;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Removes the given column from the table sheet and sets the parent id to Guid.Empty if removed successfully.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns>The index of the column.</returns>
        public int RemoveColumn(TableColumnDto column)
        {
            int result = -1;
            if (Columns.Contains(column))
            {
                // The index is taken before removal, since it is both the return value and the
                // start of the SortIndex shift.
                result = Columns.IndexOf(column);
                Columns.Remove(column);
                // Columns that followed the removed one move up a slot, so their SortIndex drops
                // by one; negative values are skipped.
                for (int i = result; i < Columns.Count; i++)
                {
                    if (Columns[i].SortIndex >= 0)
                    {
                        Columns[i].SortIndex--;
                    }
                }
                column.ParentId = Guid.Empty;                
            }
            // -1 means the column was not in this sheet and nothing changed.
            return result;
        }

        /// <summary>
        /// Removes the given row from the table sheet and sets the parent id to Guid.Empty if removed successfully.
        /// </summary>
        /// <param name="row">The row.</param>
        /// <returns>The index of the row.</returns>
        public int RemoveRow(TableRowDto row)
        {
            int result = -1;
            if (Rows.Contains(row))
            {
                // The index is taken before removal, since it is both the return value and the
                // start of the SortIndex shift.
                result = Rows.IndexOf(row);
                Rows.Remove(row);
                // Rows that followed the removed one move up a slot, so their SortIndex drops by
                // one; negative values are skipped.
                for (int i = result; i < Rows.Count; i++)
                {
                    if (Rows[i].SortIndex >= 0)
                    {
                        Rows[i].SortIndex--;
                    }
                }
                row.ParentId = Guid.Empty;
            }
            // -1 means the row was not in this sheet and nothing changed.
            return result;
        }
        #endregion
    }
}

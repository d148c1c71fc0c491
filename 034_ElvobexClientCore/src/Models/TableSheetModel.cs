using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
	/// <summary>
	/// Sheet node that owns ordered rows and columns plus the cells placed by row and column id.
	/// SortIndex is 1-based, so the item at list position i normally has SortIndex i + 1; a
	/// negative SortIndex opts an item out of renumbering.
	/// </summary>
	[DataContract(IsReference = true)]
	public class TableSheetModel : NodeModel, IEquatable<TableSheetModel>
	{
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public TableSheetModel()
		{
			EntityType = EntityType.TableSheet;
			Rows = new ObservableCollection<TableRowModel>();
			Columns = new ObservableCollection<TableColumnModel>();
			Cells = new ObservableCollection<TableCellModel>();
		}

		#endregion

		#region Navigation Properties

		/// <summary>
		/// The navigation property for the relationship to the cells.
		/// </summary>
		[DataMember]
		public ObservableCollection<TableCellModel> Cells { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the columns.
		/// </summary>
		[DataMember]
		public ObservableCollection<TableColumnModel> Columns { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the project.
		/// </summary>
		[DataMember]
		public virtual ProjectModel Project { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the rows.
		/// </summary>
		[DataMember]
		public ObservableCollection<TableRowModel> Rows { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the structureNode.
		/// </summary>
		[DataMember]
		public virtual StructureNodeModel StructureNode { get; set; }
		#endregion

		#region Foreign Keys Properties

		/// <summary>
		/// The foreign key for the redundant relationship to the project.
		/// </summary>
		[DataMember]
		public Guid? ProjectId { get; set; }

		/// <summary>
		/// The foreign key for the redundant relationship to the structureNode.
		/// </summary>
		[DataMember]
		public Guid? StructureNodeId { get; set; }

		#endregion

		#region Attributes

		/// <summary>
		/// The type of the table sheet.
		/// </summary>
		[DataMember]
		public TableSheetType TableSheetType
		{
			get
			{
				return _TableSheetType;
			}
			set
			{
				if (_TableSheetType != value)
				{
					NotifyBeforePropertyChanged(nameof(TableSheetType));
					_TableSheetType = value;
					NotifyPropertyChanged(nameof(TableSheetType));
				}
			}
		}

		private bool _Disposed;
		private TableSheetType _TableSheetType = TableSheetType.Undefined;

		#endregion

		#region Create

		public static TableSheetModel CreateInstance(Guid projectId, TableSheetType type)
		{
			var instance =
				new TableSheetModel
				{
					Category = "TableSheet_Standard"
				};
			instance.Initialize();
			instance.Temporal.ReferencedOn = DateTime.Now;
			instance.MyProjectId = projectId;
			instance.TableSheetType = type;
			return instance;
		}

		#endregion

		#region AddDomainObject

		/// <summary>
		/// Adds a annotation to the annotation list if it is not already contained.
		/// </summary>
		public override int AddAnnotation(AnnotationModel annotation)
		{
			if (!Annotations.Contains(annotation))
			{
				annotation.TableSheet = this;
				annotation.TableSheetId = Id;
				annotation.RefreshPathLists();
				Annotations.Add(annotation);
			}
			return Annotations.Count;
		}

		/// <summary>
		/// Adds a cell to the cell list if it is not already contained.
		/// </summary>
		public int AddCell(TableCellModel cell, Guid tableRowId = default(Guid), Guid tableColumnId = default(Guid))
		{
			if (!Cells.Contains(cell))
			{
				if (tableRowId != Guid.Empty)
				{
					cell.TableRowId = tableRowId;
				}
				if (tableColumnId != Guid.Empty)
				{
					cell.TableColumnId = tableColumnId;
				}
				Cells.Add(cell);
			}
			// The parent link is reassigned even for a cell already in the list. The row and
			// column ids are only applied on first add, and Guid.Empty means keep the cell's
			// current id.
			cell.TableSheet = this;
			cell.TableSheetId = Id;
			cell.RefreshPathLists();
			return Cells.Count;
		}

		/// <summary>
		/// Adds a column to the column list  or insert it at the given index if it is not already contained.
		/// </summary>
		public int AddColumn(TableColumnModel column, int index = -1)
		{
			if (!Columns.Contains(column))
			{
				// An index outside 0..Count, including the default -1, falls through to an append.
				// Example: with 3 columns, index 1 inserts at position 1 with SortIndex 2, and the
				// old positions 1 and 2 move to SortIndex 3 and 4.
				if (index >= 0 && index <= Columns.Count)
				{
					if (column.SortIndex != index + 1)
					{
						column.SortIndex = index + 1;
						column.Modified();
					}
					Columns.Insert(index, column);
					// Only items after the insert point shift up by one. Items with a negative
					// SortIndex are left untouched and are not marked modified.
					for (var move = index + 1; move < Columns.Count; move++)
					{
						if (Columns[move].SortIndex >= 0)
						{
							Columns[move].SortIndex++;
							Columns[move].Modified();
						}
					}
				}
				else
				{
					if (column.SortIndex != Columns.Count + 1)
					{
						column.SortIndex = Columns.Count + 1;
						column.Modified();
					}
					Columns.Add(column);
				}
			}

			// The parent link and path are set even when the column was already contained, so
			// calling this again re-parents an existing column without reordering it.
			column.TableSheet = this;
			column.TableSheetId = Id;
			column.RefreshPathLists();
			return Columns.Count;
		}

		/// <summary>
		/// Adds a customEntity to the customEntity list if it is not already contained.
		/// </summary>
		public override int AddCustomEntity(CustomEntityModel customEntity)
		{
			if (!CustomEntities.Contains(customEntity))
			{
				customEntity.TableSheet = this;
				customEntity.TableSheetId = Id;
				customEntity.RefreshPathLists();
				CustomEntities.Add(customEntity);
			}
			return CustomEntities.Count;
		}

		/// <summary>
		/// Adds a row to the row list or insert it at the given index if it is not already contained.
		/// </summary>
		public int AddRow(TableRowModel row, int index = -1)
		{
			if (!Rows.Contains(row))
			{
				// An index of -1 or beyond Count appends with SortIndex Count + 1. Example: an
				// empty sheet gives the first row SortIndex 1.
				if (index >= 0 && index <= Rows.Count)
				{
					if (row.SortIndex != index + 1)
					{
						row.SortIndex = index + 1;
						row.Modified();
					}
					Rows.Insert(index, row);
					for (var move = index + 1; move < Rows.Count; move++)
					{
						if (Rows[move].SortIndex >= 0)
						{
							Rows[move].SortIndex++;
							Rows[move].Modified();
						}
					}
				}
				else
				{
					if (row.SortIndex != Rows.Count + 1)
					{
						row.SortIndex = Rows.Count + 1;
						row.Modified();
					}
					Rows.Add(row);
				}
			}

			// The parent link is reassigned and the path rebuilt even when the row was already
			// present, so a repeat call fixes links without moving the row.
			row.TableSheet = this;
			row.TableSheetId = Id;
			row.RefreshPathLists();
			return Rows.Count;
		}

		/// <summary>
		/// Adds a tag to the tag list if it is not already contained.
		/// </summary>
		public override int AddTag(TagModel tag)
		{
			if (!Tags.Contains(tag))
			{
				tag.TableSheet = this;
				tag.TableSheetId = Id;
				tag.RefreshPathLists();
				Tags.Add(tag);
			}
			return Tags.Count;
		}

		#endregion

		#region Copy

		/// <summary>
		/// Copies the attributes and references from the tableSheet.
		/// </summary>
		public void CopyFrom(TableSheetModel tableSheet)
		{
			if (tableSheet == null)
			{
				return;
			}
			base.CopyFrom(tableSheet);
		}

		#endregion

		#region Create

		/// <summary>
		/// Creates a deep clone of the TableSheet.
		/// </summary>
		public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
		{
			if (deepClone)
			{
				// The deep path copies rows, columns and cells as well. The shallow path below
				// gives the clone empty row, column and cell collections.
				var tableSheetClone = this.DeepClone();
				if (initialize)
				{
					tableSheetClone.Initialize(newIds);
				}
				// Category is copied again after Initialize, so a category set during
				// initialization cannot replace the source category.
				tableSheetClone.Category = Category;

				// set navigation Properties to null
				if (setParentNull)
				{
					tableSheetClone.StructureNode = null;
					tableSheetClone.StructureNodeId = null;
				}

				return tableSheetClone;
			}
			else
			{
				// MemberwiseClone shares every collection reference with the source. Each
				// collection must be replaced before it is filled, or the clone would change the
				// original's lists.
				var tableSheetClone = MemberwiseClone() as TableSheetModel;

				// set navigation Properties to null
				if (setParentNull)
				{
					tableSheetClone.StructureNode = null;
					tableSheetClone.StructureNodeId = null;
				}

				tableSheetClone.Rows = new ObservableCollection<TableRowModel>();
				tableSheetClone.Columns = new ObservableCollection<TableColumnModel>();
				tableSheetClone.Cells = new ObservableCollection<TableCellModel>();
				tableSheetClone.Attachments = new ObservableCollection<AttachmentModel>(Attachments);

				tableSheetClone.Authorizations = new ObservableCollection<AuthorizationModel>();
				foreach (var authorization in Authorizations)
				{
					tableSheetClone.Authorizations.Add(authorization.CreateClone());
				}

				tableSheetClone.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
				foreach (var externalReference in ExternalReferences)
				{
					tableSheetClone.ExternalReferences.Add(externalReference.CreateClone());
				}

				tableSheetClone.Annotations = new ObservableCollection<AnnotationModel>();
				if (withDependencies)
				{
					foreach (var annotation in Annotations)
					{
						// When checkStateofDependencies is true, only changed children are cloned
						// and Unchanged ones are skipped.
						if (!checkStateofDependencies || annotation.State != EntityState.Unchanged)
						{
							tableSheetClone.Annotations.Add(annotation.CreateClone(false, true, true, true));
						}
					}
				}

				tableSheetClone.CustomEntities = new ObservableCollection<CustomEntityModel>();
				if (withDependencies)
				{
					foreach (var customEntity in CustomEntities)
					{
						if (!checkStateofDependencies || customEntity.State != EntityState.Unchanged)
						{
							tableSheetClone.CustomEntities.Add(customEntity.CreateClone(false, true, true, true));
						}
					}
				}

				tableSheetClone.Tags = new ObservableCollection<TagModel>();
				if (withDependencies)
				{
					foreach (var tag in Tags)
					{
						if (!checkStateofDependencies || tag.State != EntityState.Unchanged)
						{
							tableSheetClone.Tags.Add(tag.CreateClone(false, true, true, true));
						}
					}
				}
				tableSheetClone.Category = Category;
				tableSheetClone.IsVisible = IsVisible;

				// Initialize runs last so the cloned children receive the clone's id and parent
				// link.
				if (initialize)
				{
					tableSheetClone.Initialize(newIds);
				}

				return tableSheetClone;
			}
		}

		/// <summary>
		/// New ids are assigned depth-first, and each old id is mapped to its new one.
		/// Dictionary.Add throws if an id is already in the map, so no object may be processed
		/// twice.
		/// </summary>
		public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
		{
			var oldId = Id;
			CreateNewId();
			MyProjectId = projectGuid;
			oldNewGuidMap.Add(oldId, Id);

			// The sheet takes its new Id before the loops, so every child's TableSheetId points at
			// the new id.
			foreach (var tableRow in Rows.ToList())
			{
				tableRow.CreateNewIds(projectGuid, oldNewGuidMap);
				tableRow.TableSheetId = Id;
				tableRow.CreatePathList();
			}

			foreach (var tableColumn in Columns.ToList())
			{
				tableColumn.CreateNewIds(projectGuid, oldNewGuidMap);
				tableColumn.TableSheetId = Id;
				tableColumn.CreatePathList();
			}

			foreach (var tableCell in Cells.ToList())
			{
				tableCell.CreateNewIds(projectGuid, oldNewGuidMap);
				tableCell.TableSheetId = Id;
				tableCell.CreatePathList();
			}

			foreach (var annotation in Annotations.ToList())
			{
				annotation.CreateNewIds(projectGuid, oldNewGuidMap);
				annotation.TableSheetId = Id;
				annotation.CreatePathList();
			}

			foreach (var customEntity in CustomEntities.ToList())
			{
				customEntity.CreateNewIds(projectGuid, oldNewGuidMap);
				customEntity.TableSheetId = Id;
				customEntity.CreatePathList();
			}

			foreach (var tag in Tags.ToList())
			{
				tag.CreateNewIds(projectGuid, oldNewGuidMap);
				tag.TableSheetId = Id;
				tag.CreatePathList();
			}
		}

		#endregion

		#region Path list

		/// <summary>
		/// Recursively goes up to the root and then saves on every step the id and the short type.  
		/// </summary>
		public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
		{
			// Called without a list, this rebuilds this node's own path: the parent chain from the
			// root, without its own entry. Called with a list, it is one step of a parent's
			// recursion and appends "TS" after its ancestors.
			if (pathList == null)
			{
				// A read-only path list, such as one filled by deserialization, cannot be cleared,
				// so it is replaced with a fresh list instead.
				if (PathAsList.IsReadOnly)
				{
					PathAsList = new List<Tuple<string, Guid>>();
				}
				else
				{
					PathAsList.Clear();
				}
				// Only StructureNode is used as the parent, so a sheet linked only to a Project
				// gets an empty path.
				GetParent()?.CreatePathList(PathAsList);
			}
			else
			{
				GetParent()?.CreatePathList(pathList);
				pathList.Add(new Tuple<string, Guid>("TS", Id));
			}
		}
		#endregion

		#region Equals

		public bool Equals(TableSheetModel other)
		{
			if (other == null)
			{
				return false;
			}

			return Id == other.Id;
		}

		#endregion

		#region Find

		/// <summary>
		/// Finds a domain object based on its guid and type inside this node or its descendants.
		/// </summary>
		public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
		{
			// The node's own children are searched first, then rows, columns and cells in that
			// order. The first match wins.
			if (base.FindDomainObject(objectGuid, entityType, out foundObject))
			{
				return true;
			}
			foreach (var row in Rows)
			{
				if (row != null && row.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}
			foreach (var column in Columns)
			{
				if (column != null && column.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}
			foreach (var cell in Cells)
			{
				if (cell != null && cell.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}
			return false;
		}

		public override DomainObjectModel GetParent()
		{
			return StructureNode;
		}

		/// <summary>
		/// Returns a list of TableCellModel, which are linked to a ListItemModel with Id=nodeId.
		/// </summary>
		/// <param name="nodeId">The id where the links of the cells should point to.</param>
		public IList<TableCellModel> GetTableCellsForNodeId(Guid nodeId)
		{
			return
				Cells.Where(
					cell =>
					cell.ListItemLinks.Any(
						link =>
							link.LinkedToId == nodeId)).ToList();
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Initialize all children.
		/// </summary>
		public override void Initialize(bool newId = true)
		{
			// Every child is re-initialized and then pointed back at this sheet's Id, which may be
			// new.
			base.Initialize(newId);
			foreach (var annotation in Annotations)
			{
				annotation.Initialize(newId);
				annotation.TableSheetId = Id;
				annotation.TableSheet = this;
			}
			foreach (var customEntity in CustomEntities)
			{
				customEntity.Initialize(newId);
				customEntity.TableSheetId = Id;
				customEntity.TableSheet = this;
			}
			foreach (var tag in Tags)
			{
				tag.Initialize(newId);
				tag.TableSheetId = Id;
				tag.TableSheet = this;
			}
			foreach (var row in Rows)
			{
				row.Initialize(newId);
				row.TableSheetId = Id;
				row.TableSheet = this;
			}
			foreach (var column in Columns)
			{
				column.Initialize(newId);
				column.TableSheetId = Id;
				column.TableSheet = this;
			}
			foreach (var cell in Cells)
			{
				cell.Initialize(newId);
				cell.TableSheetId = Id;
				cell.TableSheet = this;
			}
		}

		#endregion

		#region Refresh

		/// <summary>
		/// Refreshes the references between child and parent based on the foreign key refereces.
		/// </summary>
		public override void RefreshParentReferences(DomainObjectModel parentModel = null)
		{
			foreach (var annotation in Annotations)
			{
				annotation.TableSheet = this;
				annotation.TableSheetId = Id;
			}

			foreach (var customEntity in CustomEntities)
			{
				customEntity.TableSheet = this;
				customEntity.TableSheetId = Id;
			}

			foreach (var tag in Tags)
			{
				tag.TableSheet = this;
				tag.TableSheetId = Id;
			}

			// A parent of any type other than Project or StructureNode is ignored.
			if (parentModel != null)
			{
				if (parentModel.EntityType == EntityType.Project)
				{
					Project = (ProjectModel)parentModel;
					ProjectId = parentModel.Id;
				}
				else if (parentModel.EntityType == EntityType.StructureNode)
				{
					StructureNode = (StructureNodeModel)parentModel;
					StructureNodeId = parentModel.Id;
				}
			}

			// Rows, columns and cells are refreshed through their own RefreshParentReferences so
			// that their nested children are fixed as well.
			foreach (var row in Rows)
			{
				row.RefreshParentReferences(this);
			}

			foreach (var column in Columns)
			{
				column.RefreshParentReferences(this);
			}

			foreach (var cell in Cells)
			{
				cell.RefreshParentReferences(this);
			}

		}

		/// <summary>
		/// Refreshes the pathlists of the node and the couple.
		/// </summary>
		public override void RefreshPathLists()
		{
			// The sheet's own path is rebuilt first because each child's path extends the path of
			// its parent.
			CreatePathList();

			foreach (var row in Rows.ToList())
			{
				row.RefreshPathLists();
			}

			foreach (var column in Columns.ToList())
			{
				column.RefreshPathLists();
			}

			foreach (var cell in Cells.ToList())
			{
				cell.RefreshPathLists();
			}

			foreach (var annotation in Annotations.ToList())
			{
				annotation.RefreshPathLists();
			}

			foreach (var attachment in Attachments.ToList())
			{
				attachment.RefreshPathLists();
			}

			foreach (var customEntity in CustomEntities.ToList())
			{
				customEntity.RefreshPathLists();
			}

			foreach (var tag in Tags.ToList())
			{
				tag.RefreshPathLists();
			}

		}

		#endregion

		#region RemoveDomainObject

		/// <summary>
		/// Removes a cell from the cell list if it is contained.
		/// </summary>
		public bool RemoveCell(TableCellModel cell)
		{
			if (Cells.Contains(cell))
			{
				Cells.Remove(cell);
				// Only the navigation property is cleared here; TableSheetId keeps its old value.
				cell.TableSheet = null;
				return true;
			}

			return false;
		}
		
		/// <summary>
		/// Removes a column from the column list if it is contained.
		/// </summary>
		/// <returns> index of the removed column or -1 if no column could be removed.</returns>
		public int RemoveColumn(TableColumnModel column, bool removeCells = true)
		{
			var index = -1;
			if (Columns.Contains(column))
			{
				// The index is captured before removal so the renumbering starts at the slot the
				// column vacated. Example: removing position 1 of 4 gives the former positions 2
				// and 3 SortIndex 2 and 3.
				index = Columns.IndexOf(column);
				Columns.Remove(column);
				for (var move = index; move < Columns.Count; move++)
				{
					if (Columns[move].SortIndex >= 0)
					{
						Columns[move].SortIndex--;
						Columns[move].Modified();
					}
				}
				column.TableSheet = null;

				if (removeCells)
				{
					// The matching cells are materialized with ToList first, because RemoveCell
					// changes Cells while this loop runs. Only cells whose TableColumnId matches
					// are removed.
					var cells = Cells.Where(cell => cell.TableColumnId == column.Id).ToList();
					foreach (var cell in cells)
					{
						RemoveCell(cell);
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Removes a row from the row list if it is contained.
		/// </summary>
		/// <returns> index of the removed row or -1 if no row could be removed.</returns>
		public int RemoveRow(TableRowModel row, bool removeCells = true)
		{
			var index = -1;
			if (Rows.Contains(row))
			{
				index = Rows.IndexOf(row);
				Rows.Remove(row);
				for (var move = index; move < Rows.Count; move++)
				{
					if (Rows[move].SortIndex >= 0)
					{
						Rows[move].SortIndex--;
						Rows[move].Modified();
					}
				}
				row.TableSheet = null;

				if (removeCells)
				{
					// The match set is snapshotted before removal so Cells can be changed inside
					// the loop. Cells are matched by TableRowId only.
					var cells = Cells.Where(cell => cell.TableRowId == row.Id).ToList();
					foreach (var cell in cells)
					{
						RemoveCell(cell);
					}
				}
			}

			return index;
		}

		#endregion
		
		#region Set list
		/// <summary>
		/// Sets the projectGuid of itself and all children (that have a project guid).
		/// </summary>
		public override void SetMyProjectId(Guid projectGuid)
		{
			MyProjectId = projectGuid;
			foreach (var row in Rows.ToList())
			{
				row.SetMyProjectId(projectGuid);
			}

			foreach (var column in Columns.ToList())
			{
				column.SetMyProjectId(projectGuid);
			}

			foreach (var cell in Cells.ToList())
			{
				cell.SetMyProjectId(projectGuid);
			}

			foreach (var annotation in Annotations.ToList())
			{
				annotation.MyProjectId = projectGuid;
			}

			foreach (var attachment in Attachments.ToList())
			{
				attachment.MyProjectId = projectGuid;
			}

			foreach (var customEntity in CustomEntities.ToList())
			{
				customEntity.MyProjectId = projectGuid;
			}

			foreach (var tag in Tags.ToList())
			{
				tag.MyProjectId = projectGuid;
			}
		}
		#endregion

		#region ToString

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}


		#endregion

		#region Update

		public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
		{
		}

		#endregion

		#region Dispose

		/// <summary>
		/// The _Disposed flag is set on every call, and the base Dispose runs each time.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
			}
			_Disposed = true;
			base.Dispose(disposing);
		}

		#endregion

	}
}

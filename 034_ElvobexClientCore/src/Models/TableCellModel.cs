using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
	/// <summary>
	/// The table cell model.
	/// </summary>
	[DataContract(IsReference = true)]
	public class TableCellModel : NodeModel, IEquatable<TableCellModel>
	{
		private bool _Disposed;

		/// <summary>
		/// Only used when TableCellType == WithLinkList.
		/// Contains referenced LinkItemModel.
		/// </summary>
		[DataMember]
		public ObservableCollection<ListItemModel> ListItemLinks { get; set; }

		/// <summary>
		/// Defaults to Text, so a cell created by the parameterless constructor (and not yet given
		/// a type) is a text cell.
		/// </summary>
		private TableCellType _TableCellType = TableCellType.Text;

		/// <summary>
		/// Gets or sets the table cell type.
		/// The default value of this property is TableCellType.Text;
		/// </summary>
		[DataMember]
		public TableCellType TableCellType
		{
			get { return this._TableCellType; }
			set
			{
				// Notifications fire only on a real change; assigning the current value raises
				// neither the before- nor the after-change event.
				if (value != this._TableCellType)
				{
					this.NotifyBeforePropertyChanged("TableCellType");
					this._TableCellType = value;
					this.NotifyPropertyChanged("TableCellType");
				}
			}
		}

		/// <summary>
		/// Throws if TableSheet is null; GetTableColumn returns null in that case instead. Yields
		/// null when no column matches TableColumnId.
		/// </summary>
		[IgnoreDataMember]
		public TableColumnModel TableColumn => this.TableSheet.Columns.FirstOrDefault(n => n.Id == this.TableColumnId);

		[DataMember]
		public Guid TableColumnId { get; set; }

		/// <summary>
		/// Throws if TableSheet is null; GetTableRow returns null in that case instead. Yields null
		/// when no row matches TableRowId.
		/// </summary>
		[IgnoreDataMember]
		public TableRowModel TableRow => this.TableSheet.Rows.FirstOrDefault(n => n.Id == this.TableRowId);

		[DataMember]
		public Guid TableRowId { get; set; }

		[DataMember]
		public virtual TableSheetModel TableSheet { get; set; }

		[DataMember]
		public Guid? TableSheetId { get; set; }

		public TableCellModel()
		{
			this.EntityType = EntityType.TableCell;
			// ListItemLinks is created here and replaced in CreateClone, so code in this class
			// does not null-check it before iterating.
			this.ListItemLinks = new ObservableCollection<ListItemModel>();
		}

		public static TableCellModel CreateInstance(Guid projectId, TableCellType type)
		{
			var tableCell = new TableCellModel() { Category = "TableCell_Standard" };
			// Initialize runs before MyProjectId and TableCellType are set, so the id exists first
			// and the type setter raises change notifications on the initialized model.
			tableCell.Initialize(true);
			tableCell.Temporal.ReferencedOn = DateTime.Now;
			tableCell.MyProjectId = projectId;
			tableCell.TableCellType = type;
			return tableCell;
		}

		/// <summary>
		/// Adds a reference annotation into this instance.
		/// </summary>
		/// <param name="annotation">Reference annotation to add.</param>
		/// <returns>Count of all contained annotations after adding.</returns>
		public override int AddAnnotation(AnnotationModel annotation)
		{
			// Duplicates are ignored, but the current count is still returned, so the return value
			// does not show whether anything was added.
			if (!this.Annotations.Contains(annotation))
			{
				// The back-reference and id are set before RefreshPathLists so the annotation's
				// path can be built through this cell.
				annotation.TableCell = this;
				annotation.TableCellId = this.Id;
				annotation.RefreshPathLists();
				this.Annotations.Add(annotation);
			}
			return this.Annotations.Count;
		}

		/// <summary>
		/// Adds a reference customEntity into this instance.
		/// </summary>
		/// <param name="customEntity">Reference customEntity to add.</param>
		/// <returns>Count of all contained references after adding.</returns>
		public override int AddCustomEntity(CustomEntityModel customEntity)
		{
			if (!this.CustomEntities.Contains(customEntity))
			{
				customEntity.TableCell = this;
				customEntity.TableCellId = this.Id;
				customEntity.RefreshPathLists();
				this.CustomEntities.Add(customEntity);
			}
			return this.CustomEntities.Count;
		}

		/// <summary>
		/// Adds an referece listitem into this instance.
		/// Includes setting of parentId and idPath.
		/// </summary>
		/// <param name="listItemModel">Reference listitem to add.</param>
		/// <returns>Count of all contained list items after adding.</returns>
		public int AddListItemLink(ListItemModel listItemModel, int index = -1)
		{
			// Returns -1 without adding when LinkedToId is empty; callers must tell -1 apart from
			// a count.
			if (listItemModel.LinkedToId == Guid.Empty)
			{
				//no linked id exists
				return -1;
			}
			if (!this.ListItemLinks.Contains(listItemModel))
			{
				// An index outside 0..Count-1 (including the default -1) appends. An index equal
				// to Count appends too, through the else branch.
				if (index >= 0 && index < this.ListItemLinks.Count)
				{
					// SortIndex is 1-based: inserting at index 2 gives SortIndex 3, and Modified
					// runs only if the value actually changed.
					if (listItemModel.SortIndex != index + 1)
					{
						// update sort index
						listItemModel.SortIndex = index + 1;
						listItemModel.Modified();
					}
					this.ListItemLinks.Insert(index, listItemModel);
					// Every following link whose SortIndex is not negative moves up by one. Links
					// with a negative SortIndex keep their value, so they are not renumbered.
					for (int i = index + 1; i < this.ListItemLinks.Count; i++)
					{
						// update sort index of following list items
						if (this.ListItemLinks[i].SortIndex >= 0)
						{
							this.ListItemLinks[i].SortIndex++;
							this.ListItemLinks[i].Modified();
						}
					}
				}
				else
				{
					// An appended item gets Count + 1, so with 4 links the new one becomes 5.
					if (listItemModel.SortIndex != this.ListItemLinks.Count + 1)
					{
						// update sort index
						listItemModel.SortIndex = this.ListItemLinks.Count + 1;
						listItemModel.Modified();
					}
					this.ListItemLinks.Add(listItemModel);
				}
			}
			//also add reference to me
			listItemModel.TableCell = this;
			listItemModel.TableCellId = this.Id;
			listItemModel.RefreshPathLists();
			return this.ListItemLinks.Count;
		}

		/// <summary>
		/// Adds a reference tag into this instance.
		/// </summary>
		/// <param name="tag">Reference tag to add.</param>
		/// <returns>Count of all contained references after adding.</returns>
		public override int AddTag(TagModel tag)
		{
			if (!this.Tags.Contains(tag))
			{
				tag.TableCell = this;
				tag.TableCellId = this.Id;
				tag.RefreshPathLists();
				this.Tags.Add(tag);
			}
			return this.Tags.Count;
		}

		/// <summary>
		/// Copies all values from the given model.
		/// </summary>
		/// <param name="tableCell">Instance to copy values from.</param>
		public void CopyAllFrom(TableCellModel tableCell)
		{
			if (tableCell == null)
			{
				return;
			}
			// The cast selects the NodeModel overload; without it the call would resolve back to
			// this method and recurse forever.
			this.CopyAllFrom(tableCell as NodeModel);
			this.TableColumnId = tableCell.TableColumnId;
			this.TableRowId = tableCell.TableRowId;
		}

		/// <summary>
		/// Copies all values from the given model.
		/// </summary>
		/// <param name="tableCell">Instance to copy values from.</param>
		public void CopyFrom(TableCellModel tableCell)
		{
			if (tableCell == null)
			{
				return;
			}

			// The cast selects the NodeModel overload; without it the call would recurse into this
			// method.
			this.CopyFrom(tableCell as NodeModel);
			this.TableColumnId = tableCell.TableColumnId;
			this.TableRowId = tableCell.TableRowId;
		}

		/// <summary>
		/// Creates a clone of this instance.
		/// </summary>
		/// <param name="deepClone">Decides if deep clone or clone of just the references are created.</param>
		/// <param name="withDependencies">Decides, whether the clone shall consist Annotations, CustomEntities, Authorizations, Attachments, ExternalReferences and ListItems or not.</param>
		/// <param name="initialize">Decides, whether the clone shall be initialized or not.</param>
		/// <param name="newIds">Decides, whether or not new ids for this instance should be created.</param>
		/// <param name="setParentNull">Decides, whether or not the parent references should be set to null.</param>
		/// <param name="checkStateofDependencies">Decides, whether clone is done with or without checking the state of dependent objects. If dependent objects are deleted, no clone will be made.</param>
		/// <returns>clone of this instance</returns>
		public override NodeModel CreateClone(bool deepClone = false, bool withDependencies = true, bool initialize = true, bool newIds = true, bool setParentNull = true, bool checkStateofDependencies = false)
		{
			if (deepClone)
			{
				// The deep path skips the dependency filters below; withDependencies and
				// checkStateofDependencies have no effect here.
				var obj = this.DeepClone();
				if (initialize)
				{
					obj.Initialize(newIds);
				}
				obj.Category = this.Category;
				if (setParentNull)
				{
					obj.TableSheet = null;
					obj.TableSheetId = null;
				}

				return obj;
			}

			// MemberwiseClone shares every collection with the original, so each collection the
			// clone must own is replaced below before anything is added to it.
			var node = this.MemberwiseClone() as TableCellModel;
			if (setParentNull)
			{
				node.TableSheet = null;
				node.TableSheetId = null;
			}
			// List item links are never copied in a shallow clone, whatever withDependencies says.
			node.ListItemLinks = new ObservableCollection<ListItemModel>();
			node.Attachments = new ObservableCollection<AttachmentModel>(this.Attachments);

			node.Authorizations = new ObservableCollection<AuthorizationModel>();
			foreach (var auth in this.Authorizations)
			{
				node.Authorizations.Add(auth.CreateClone());
			}
			node.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
			foreach (var extRef in this.ExternalReferences)
			{
				node.ExternalReferences.Add(extRef.CreateClone());
			}

			node.Annotations = new ObservableCollection<AnnotationModel>();
			if (withDependencies)
			{
				foreach (var note in this.Annotations)
				{
					// With checkStateofDependencies set, only children whose State is not
					// Deleted are cloned.
					if (!checkStateofDependencies || note.State != EntityState.Deleted)
					{
						node.Annotations.Add(note.CreateClone(false, true, true, true));
					}
				}
			}

			node.CustomEntities = new ObservableCollection<CustomEntityModel>();
			if (withDependencies)
			{
				foreach (var customEntity in this.CustomEntities)
				{
					if (!checkStateofDependencies || customEntity.State != EntityState.Deleted)
					{
						node.CustomEntities.Add(customEntity.CreateClone(false, true, true, true));
					}
				}
			}

			node.Tags = new ObservableCollection<TagModel>();
			if (withDependencies)
			{
				foreach (var tag in this.Tags)
				{
					if (!checkStateofDependencies || tag.State != EntityState.Deleted)
					{
						node.Tags.Add(tag.CreateClone(false, true, true, true));
					}
				}
			}

			node.Category = this.Category;
			node.IsVisible = this.IsVisible;

			// Initialize runs after the children are in place, so it also re-parents the cloned
			// children to the clone.
			if (initialize)
			{
				node.Initialize(newIds);
			}

			return node;
		}

		/// <summary>
		/// Creates new ids.
		/// </summary>
		/// <param name="projectGuid">New project identifier.</param>
		/// <param name="oldNewGuidMap">Map object that contains all old ids (key) and new ids (value).</param>
		public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
		{
			var oldId = this.Id;
			this.CreateNewId();
			this.MyProjectId = projectGuid;
			// Dictionary.Add throws if the old id is already mapped, so each object may go through
			// this only once per map.
			oldNewGuidMap.Add(oldId, this.Id);

			// Each child gets new ids first, then this cell's new id, then a path built from that
			// id.
			foreach (var listItem in this.ListItemLinks.ToList())
			{
				listItem.CreateNewIds(projectGuid, oldNewGuidMap);
				listItem.TableCellId = this.Id;
				listItem.CreatePathList();
			}

			foreach (var note in this.Annotations.ToList())
			{
				note.CreateNewIds(projectGuid, oldNewGuidMap);
				note.TableCellId = this.Id;
				note.CreatePathList();
			}
			foreach (var customEntity in this.CustomEntities.ToList())
			{
				customEntity.CreateNewIds(projectGuid, oldNewGuidMap);
				customEntity.TableCellId = this.Id;
				customEntity.CreatePathList();
			}
			foreach (var tag in this.Tags.ToList())
			{
				tag.CreateNewIds(projectGuid, oldNewGuidMap);
				tag.TableCellId = this.Id;
				tag.CreatePathList();
			}
		}

		/// <summary>
		/// (Re-)Creates the path list.
		/// </summary>
		public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
		{
			// With no list given, this model rebuilds its own PathAsList from its ancestors. Its
			// own entry is not added, so the path holds only the ancestors.
			if (pathList == null)
			{
				// A read-only list cannot be cleared, so it is replaced with a new list.
				if (this.PathAsList.IsReadOnly)
				{
					// create new list
					this.PathAsList = new List<Tuple<string, Guid>>();
				}
				else
				{
					// clear old list
					this.PathAsList.Clear();
				}
				// append own id recursively from inside to outside
				this.GetParent()?.CreatePathList(this.PathAsList);
			}
			else
			{
				// append own id recursively from outside to inside
				this.GetParent()?.CreatePathList(pathList);
				// When called by a descendant, the parent chain is written first and this cell's
				// "TL" entry comes last, so the path runs from root to leaf.
				pathList.Add(new Tuple<string, Guid>("TL", this.Id));
			}
		}

		/// <summary>
		/// Equalses the specified other.
		/// </summary>
		/// <returns>The equals.</returns>
		/// <param name="other">Other.</param>
		public bool Equals(TableCellModel other)
		{
			if (other == null)
			{
				return false;
			}
			// Equality uses only Id. GetHashCode is not overridden here.
			return this.Id == other.Id;
		}

		/// <summary>
		/// Find reference model with given guid. If the referenced object is not found, the next level will be searched.
		/// </summary>
		/// <returns><c>true</c>, if object was found, <c>false</c> otherwise.</returns>
		/// <param name="objectGuid">Guid of object that is searched.</param>
		/// <param name="entityType">EntityType of the object that is searched.</param>
		/// <param name="foundObject">Found object.</param>
		public override bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
		{
			if (base.FindDomainObject(objectGuid, entityType, out foundObject))
			{
				return true;
			}
			// Null entries in ListItemLinks are skipped, not dereferenced.
			foreach (var listItem in this.ListItemLinks)
			{
				if (listItem != null && listItem.FindDomainObject(objectGuid, entityType, out foundObject))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets the parent of this instance.
		/// </summary>
		/// <returns>Direct parent of this instance.</returns>
		public override DomainObjectModel GetParent()
		{
			return this.TableSheet;
		}

		/// <summary>
		/// Gets the parent TableColumn of this instance.
		/// </summary>
		/// <returns>Direct parent of this instance with matching guid, null if no parent or no matching guid exists.</returns>
		public TableColumnModel GetTableColumn()
		{
			var sheet = this.TableSheet;
			if (sheet == null)
			{
				return null;
			}
			return sheet.Columns.FirstOrDefault(n => n.Id == this.TableColumnId);
		}

		/// <summary>
		/// Gets the parent TableRow of this instance.
		/// </summary>
		/// <returns>Direct parent of this instance with matching guid, null if no parent or no matching guid exists.</returns>
		public TableRowModel GetTableRow()
		{
			var sheet = this.TableSheet;
			if (sheet == null)
			{
				return null;
			}
			return sheet.Rows.FirstOrDefault(n => n.Id == this.TableRowId);
		}

		/// <summary>
		/// Init this instance.
		/// </summary>
		/// <param name="newId">Decides if a new id is created.</param>
		public override void Initialize(bool newId = true)
		{
			base.Initialize(newId);

			foreach (var note in this.Annotations)
			{
				note.Initialize(newId);
				note.TableCellId = this.Id;
				note.TableCell = this;
			}
			foreach (var customEntity in this.CustomEntities)
			{
				customEntity.Initialize(newId);
				customEntity.TableCellId = this.Id;
				customEntity.TableCell = this;
			}
			foreach (var tag in this.Tags)
			{
				tag.Initialize(newId);
				tag.TableCellId = this.Id;
				tag.TableCell = this;
			}

			foreach (var listItem in this.ListItemLinks)
			{
				listItem.Initialize(newId);
				listItem.TableCell = this;
				listItem.TableCellId = this.Id;
			}
		}

		/// <summary>
		/// Refreshes the parent references.
		/// </summary>
		/// <param name="parentModel">Parent model.</param>
		public override void RefreshParentReferences(DomainObjectModel parentModel = null)
		{
			foreach (var note in this.Annotations)
			{
				note.TableCell = this;
				note.TableCellId = this.Id;
			}
			foreach (var customEntity in this.CustomEntities)
			{
				customEntity.TableCell = this;
				customEntity.TableCellId = this.Id;
			}
			foreach (var tag in this.Tags)
			{
				tag.TableCell = this;
				tag.TableCellId = this.Id;
			}
			// The cast throws if parentModel is not a TableSheetModel. A null parent leaves
			// TableSheet unchanged.
			if (parentModel != null)
			{
				this.TableSheet = (TableSheetModel)parentModel;
				this.TableSheetId = parentModel.Id;
			}

			// List items re-parent through their own method, which may also walk their children,
			// unlike the loops above that only set fields.
			foreach (var listItem in this.ListItemLinks)
			{
				listItem.RefreshParentReferences(this);
			}
		}

		/// <summary>
		/// Refreshes the path lists of this model and all it's children or parent, depending, whether they are already existing or not.
		/// </summary>
		public override void RefreshPathLists()
		{
			this.CreatePathList();

			foreach (var listItem in this.ListItemLinks.ToList())
			{
				listItem.RefreshPathLists();
			}

			foreach (var note in this.Annotations.ToList())
			{
				note.RefreshPathLists();
			}
			// Attachments get their paths refreshed but are not re-parented in
			// RefreshParentReferences or Initialize.
			foreach (var att in this.Attachments.ToList())
			{
				att.RefreshPathLists();
			}
			foreach (var customEntity in this.CustomEntities.ToList())
			{
				customEntity.RefreshPathLists();
			}
			foreach (var tag in this.Tags.ToList())
			{
				tag.RefreshPathLists();
			}
		}

		/// <summary>
		/// Remove link to model with given Guid.
		/// </summary>
		/// <returns>True, if model was removed, false, if no child is matching or the childs could not be removed.</returns>
		/// <param name="childGuid">Guid of the model to remove.</param>
		public bool RemoveListItemLink(Guid childGuid)
		{
			var info = this.ListItemLinks.FirstOrDefault(n => n.Id == childGuid);
			if (info != null)
			{
				return this.RemoveListItemLink(info);
			}
			return false;
		}

		/// <summary>
		/// Remove given child.
		/// </summary>
		/// <returns><c>true</c>, if listitem link was removed, <c>false</c> otherwise.</returns>
		/// <param name="listItemModel">ListItemModel to remove.</param>
		public bool RemoveListItemLink(ListItemModel listItemModel)
		{
			if (this.ListItemLinks.Contains(listItemModel))
			{
				var index = this.ListItemLinks.IndexOf(listItemModel);
				this.ListItemLinks.Remove(listItemModel);
				// After the removal, index points at the former successor, and each following
				// non-negative SortIndex moves down by one.
				for (int i = index; i < this.ListItemLinks.Count; i++)
				{
					// update sort index of following list items
					if (this.ListItemLinks[i].SortIndex >= 0)
					{
						this.ListItemLinks[i].SortIndex--;
						this.ListItemLinks[i].Modified();
					}
				}
				// Only the reference is cleared; TableCellId and the path keep their old values.
				listItemModel.TableCell = null;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Sets the id of the project, this models belongs to.
		/// Please note: This method is expensive as it has to transverse to all children to set the id.
		/// </summary>
		/// <param name="projectGuid">Guid of the project.</param>
		public override void SetMyProjectId(Guid projectGuid)
		{
			this.MyProjectId = projectGuid;

			// ListItemLinks are not included here, so linked list items keep their project id.
			foreach (var note in this.Annotations.ToList())
			{
				note.MyProjectId = projectGuid;
			}
			foreach (var att in this.Attachments.ToList())
			{
				att.MyProjectId = projectGuid;
			}
			foreach (var customEntity in this.CustomEntities.ToList())
			{
				customEntity.MyProjectId = projectGuid;
			}
			foreach (var tag in this.Tags.ToList())
			{
				tag.MyProjectId = projectGuid;
			}
		}

		/// <summary>
		/// The method Returns a System.String that represents the current System.Object.
		/// </summary>
		/// <returns>A System.String that represents the current System.Object.</returns>
		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// Updates all ids to links.
		/// </summary>
		/// <param name="oldNewGuidMap">Map object that contains all old ids (key) and new ids (value).</param>
		public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
		{
			foreach (var listItemLink in this.ListItemLinks.ToList())
			{
				listItemLink.UpdateLinkIds(oldNewGuidMap);
			}
		}

		/// <summary>
		/// Releases all resources used by this instance.
		/// </summary>
		/// <param name='disposing'>
		/// True, if the method is called from planned .
		/// False, if the method is called by the Garbage Collector.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (!this._Disposed)
			{
			}

			// Set after the empty check so repeated calls stay harmless. The base always runs, so
			// it is reached on every call.
			this._Disposed = true;
			base.Dispose(disposing);
		}

	}
}

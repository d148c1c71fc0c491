using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
	[DataContract(IsReference = true)]
	public class TableColumnModel : NodeModel, IEquatable<TableColumnModel>
	{
		private bool _Disposed;

		/// <summary>
		/// Defaults to Text, so a column created by the parameterless constructor (and not yet
		/// given a type) is a text column.
		/// </summary>
		private TableColumnType _TableColumnType = TableColumnType.Text;

		/// <summary>
		/// Gets or sets the table column type.
		/// The default value of this property is TableColumnType.Text;
		/// </summary>
		[DataMember]
		public TableColumnType TableColumnType
		{
			get { return this._TableColumnType; }
			set
			{
				// Notifications fire only on a real change; assigning the current value raises
				// neither the before- nor the after-change event.
				if (value != this._TableColumnType)
				{
					this.NotifyBeforePropertyChanged("TableColumnType");
					this._TableColumnType = value;
					this.NotifyPropertyChanged("TableColumnType");
				}
			}
		}

		[DataMember]
		public virtual TableSheetModel TableSheet { get; set; }

		[DataMember]
		public Guid? TableSheetId { get; set; }

		public TableColumnModel()
		{
			this.EntityType = EntityType.TableColumn;
		}

		public static TableColumnModel CreateInstance(Guid projectId, TableColumnType type)
		{
			var tableColumn = new TableColumnModel() { Category = "TableColumn_Standard" };
			// Initialize runs before MyProjectId and the column type are set, so the type setter
			// raises notifications on the initialized model.
			tableColumn.Initialize(true);
			tableColumn.Temporal.ReferencedOn = DateTime.Now;
			tableColumn.MyProjectId = projectId;
			tableColumn.TableColumnType = type;
			return tableColumn;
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
				// path goes through this column.
				annotation.TableColumn = this;
				annotation.TableColumnId = this.Id;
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
				customEntity.TableColumn = this;
				customEntity.TableColumnId = this.Id;
				customEntity.RefreshPathLists();
				this.CustomEntities.Add(customEntity);
			}
			return this.CustomEntities.Count;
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
				tag.TableColumn = this;
				tag.TableColumnId = this.Id;
				tag.RefreshPathLists();
				this.Tags.Add(tag);
			}
			return this.Tags.Count;
		}

		/// <summary>
		/// Copies all values from the given model.
		/// </summary>
		/// <param name="tableColumn">Instance to copy values from.</param>
		public void CopyFrom(TableColumnModel tableColumn)
		{
			if (tableColumn == null)
			{
				return;
			}

			// The cast selects the NodeModel overload; without it the call would recurse into this
			// method. Columns have no extra fields to copy.
			this.CopyFrom(tableColumn as NodeModel);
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
			var node = this.MemberwiseClone() as TableColumnModel;
			if (setParentNull)
			{
				node.TableSheet = null;
				node.TableSheetId = null;
			}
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
			// Dictionary.Add throws if the old id is already mapped, so each column may go through
			// this only once per map.
			oldNewGuidMap.Add(oldId, this.Id);


			foreach (var note in this.Annotations.ToList())
			{
				note.CreateNewIds(projectGuid, oldNewGuidMap);
				note.TableColumnId = this.Id;
				note.CreatePathList();
			}
			foreach (var customEntity in this.CustomEntities.ToList())
			{
				customEntity.CreateNewIds(projectGuid, oldNewGuidMap);
				customEntity.TableColumnId = this.Id;
				customEntity.CreatePathList();
			}
			foreach (var tag in this.Tags.ToList())
			{
				tag.CreateNewIds(projectGuid, oldNewGuidMap);
				tag.TableColumnId = this.Id;
				tag.CreatePathList();
			}
		}

		/// <summary>
		/// (Re-)Creates the path list.
		/// </summary>
		public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
		{
			// With no list given, this model rebuilds its own PathAsList from its ancestors. Its
			// own "TC" entry is not added, so the path holds only the ancestors.
			if (pathList == null)
			{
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
				// Ancestors are written first and this column's "TC" entry comes last, so the path
				// runs from root to leaf.
				pathList.Add(new Tuple<string, Guid>("TC", this.Id));
			}
		}

		/// <summary>
		/// Equalses the specified other.
		/// </summary>
		/// <returns>The equals.</returns>
		/// <param name="other">Other.</param>
		public bool Equals(TableColumnModel other)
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
		/// Init this instance.
		/// </summary>
		/// <param name="newId">Decides if a new id is created.</param>
		public override void Initialize(bool newId = true)
		{
			base.Initialize(newId);

			foreach (var note in this.Annotations)
			{
				note.Initialize(newId);
				note.TableColumnId = this.Id;
				note.TableColumn = this;
			}
			foreach (var customEntity in this.CustomEntities)
			{
				customEntity.Initialize(newId);
				customEntity.TableColumnId = this.Id;
				customEntity.TableColumn = this;
			}
			foreach (var tag in this.Tags)
			{
				tag.Initialize(newId);
				tag.TableColumnId = this.Id;
				tag.TableColumn = this;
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
				note.TableColumn = this;
				note.TableColumnId = this.Id;
			}
			foreach (var customEntity in this.CustomEntities)
			{
				customEntity.TableColumn = this;
				customEntity.TableColumnId = this.Id;
			}
			foreach (var tag in this.Tags)
			{
				tag.TableColumn = this;
				tag.TableColumnId = this.Id;
			}
			// The cast throws if parentModel is not a TableSheetModel. A null parent leaves
			// TableSheet unchanged.
			if (parentModel != null)
			{
				this.TableSheet = (TableSheetModel)parentModel;
				this.TableSheetId = parentModel.Id;
			}
		}

		/// <summary>
		/// Refreshes the path lists of this model and all it's children or parent, depending, whether they are already existing or not.
		/// </summary>
		public override void RefreshPathLists()
		{
			this.CreatePathList();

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
		/// Sets the id of the project, this models belongs to.
		/// Please note: This method is expensive as it has to transverse to all children to set the id.
		/// </summary>
		/// <param name="projectGuid">Guid of the project.</param>
		public override void SetMyProjectId(Guid projectGuid)
		{
			this.MyProjectId = projectGuid;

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

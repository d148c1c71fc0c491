using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
	/// <summary>
	/// A tag attaches to exactly one kind of owner, given by whichever navigation property is set.
	/// It contributes the "TG" path segment.
	/// </summary>
	[DataContract(IsReference = true)]
	public class TagModel : DomainObjectModel, IEquatable<TagModel>
	{
		#region Constructors

		/// <summary>
		/// Default Constructor
		/// </summary>
		public TagModel()
		{
			EntityType = EntityType.Tag;
			// The value object receives this tag and the property name, which lets it report back
			// to its owner.
			_Data = new TagDataModel(this, "Data");
		}

		#endregion

		#region Value Object Properties

		/// <summary>
		/// The value object for Data.
		/// </summary>
		[DataMember]
		public TagDataModel Data
		{
			get
			{
				return _Data;
			}
			set
			{
				if (value != _Data)
				{
					// Replacing Data marks the tag for a fulltext index update before the change
					// is announced. The update is skipped when the same instance is assigned
					// again.
					SetNeedsFulltextIndexUpdate(true);
					NotifyBeforePropertyChanged(nameof(Data));
					_Data = value;
					NotifyPropertyChanged(nameof(Data));
				}
			}
		}

		private TagDataModel _Data;
		#endregion

		#region Navigation Properties

		/// <summary>
		/// The navigation property for the relationship to the document.
		/// </summary>
		[DataMember]
		public virtual DocumentModel Document { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the file.
		/// </summary>
		[DataMember]
		public virtual FileModel File { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the listItem.
		/// </summary>
		[DataMember]
		public virtual ListItemModel ListItem { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the project.
		/// </summary>
		[DataMember]
		public virtual ProjectModel Project { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the structureNode.
		/// </summary>
		[DataMember]
		public virtual StructureNodeModel StructureNode { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the tableCell.
		/// </summary>
		[DataMember]
		public virtual TableCellModel TableCell { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the tableColumn.
		/// </summary>
		[DataMember]
		public virtual TableColumnModel TableColumn { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the tableRow.
		/// </summary>
		[DataMember]
		public virtual TableRowModel TableRow { get; set; }

		/// <summary>
		/// The navigation property for the relationship to the tableSheet.
		/// </summary>
		[DataMember]
		public virtual TableSheetModel TableSheet { get; set; }
		#endregion

		#region Entity Properties

		#region Foreign Keys Properties

		/// <summary>
		/// The foreign key for the redundant relationship to the document.
		/// </summary>
		[DataMember]
		public Guid? DocumentId { get; set; }

		/// <summary>
		/// The foreign key for the redundant relationship to the file.
		/// </summary>
		[DataMember]
		public Guid? FileId { get; set; }

		/// <summary>
		/// The foreign key for the redundant relationship to the listItem.
		/// </summary>
		[DataMember]
		public Guid? ListItemId { get; set; }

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

		/// <summary>
		/// The foreign key for the redundant relationship to the tableCell.
		/// </summary>
		[DataMember]
		public Guid? TableCellId { get; set; }

		/// <summary>
		/// The foreign key for the redundant relationship to the tableColumn.
		/// </summary>
		[DataMember]
		public Guid? TableColumnId { get; set; }

		/// <summary>
		/// The foreign key for the redundant relationship to the tableRow.
		/// </summary>
		[DataMember]
		public Guid? TableRowId { get; set; }

		/// <summary>
		/// The foreign key for the redundant relationship to the tableSheet.
		/// </summary>
		[DataMember]
		public Guid? TableSheetId { get; set; }

		#endregion

		#endregion

		#region Create

		public static TagModel CreateInstance(Guid projectId)
		{
			var instance =
				new TagModel
				{
					MyProjectId = projectId
				};
			// Initialize overwrites Category with "Tag_Standard", so any Category set in the
			// initializer would be lost.
			instance.Initialize();
			return instance;
		}

		#endregion

		#region Copy

		public void CopyAllFrom(TagModel tag)
		{
			if (tag == null)
			{
				return;
			}
			base.CopyAllFrom(tag);
			// The Data contents are copied into this tag's own instance, so the Data reference is
			// never shared with the source.
			Data.CopyFrom(tag.Data);
		}

		/// <summary>
		/// Copies the attributes and references from the tag.
		/// </summary>
		public void CopyFrom(TagModel tag)
		{
			if (tag == null)
			{
				return;
			}
			base.CopyFrom(tag);
			Data.CopyFrom(tag.Data);
		}

		#endregion

		#region Create

		/// <summary>
		/// Creates a deep clone of the Tag.
		/// </summary>
		public TagModel CreateClone(bool deepClone = false, bool initialize = true, bool newIds = true, bool setParentNull = true)
		{
			if (deepClone)
			{
				// Initialize runs before the parents are cleared on this path. Initialize also
				// resets Category to "Tag_Standard".
				var tagClone = this.DeepClone();
				if (initialize)
				{
					tagClone.Initialize(newIds);
				}

				// set navigation Properties to null
				if (setParentNull)
				{
					// Both the navigation property and the foreign key are cleared together, so
					// the clone does not look attached through a stale id.
					tagClone.Project = null;
					tagClone.ProjectId = null;
					tagClone.StructureNode = null;
					tagClone.StructureNodeId = null;
					tagClone.TableSheet = null;
					tagClone.TableSheetId = null;
					tagClone.TableRow = null;
					tagClone.TableRowId = null;
					tagClone.TableColumn = null;
					tagClone.TableColumnId = null;
					tagClone.TableCell = null;
					tagClone.TableCellId = null;
					tagClone.ListItem = null;
					tagClone.ListItemId = null;
					tagClone.Document = null;
					tagClone.DocumentId = null;
					tagClone.File = null;
					tagClone.FileId = null;
				}
				return tagClone;
			}
			else
			{
				// MemberwiseClone shares the collection references with the source. Only Data,
				// Authorizations and ExternalReferences are rebuilt here.
				var tagClone = MemberwiseClone() as TagModel;
				tagClone._Data = new TagDataModel(tagClone, "Data");
				tagClone._Data.CopyFrom(Data);

				// set navigation Properties to null
				if (setParentNull)
				{
					tagClone.Project = null;
					tagClone.ProjectId = null;
					tagClone.StructureNode = null;
					tagClone.StructureNodeId = null;
					tagClone.TableSheet = null;
					tagClone.TableSheetId = null;
					tagClone.TableRow = null;
					tagClone.TableRowId = null;
					tagClone.TableColumn = null;
					tagClone.TableColumnId = null;
					tagClone.TableCell = null;
					tagClone.TableCellId = null;
					tagClone.ListItem = null;
					tagClone.ListItemId = null;
					tagClone.Document = null;
					tagClone.DocumentId = null;
					tagClone.File = null;
					tagClone.FileId = null;
				}

				tagClone.Authorizations = new ObservableCollection<AuthorizationModel>();
				foreach (var authorization in Authorizations)
				{
					tagClone.Authorizations.Add(authorization.CreateClone());
				}

				tagClone.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
				foreach (var externalReference in ExternalReferences)
				{
					tagClone.ExternalReferences.Add(externalReference.CreateClone());
				}
				// The source Category is set here, but the Initialize call that follows resets it
				// to "Tag_Standard".
				tagClone.Category = Category;
				if (initialize)
				{
					tagClone.Initialize(newIds);
				}

				return tagClone;
			}
		}

		public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
		{
			var oldId = Id;
			CreateNewId();
			MyProjectId = projectGuid;
			// Dictionary.Add throws if this old id has already been mapped in the same pass.
			oldNewGuidMap.Add(oldId, Id);
		}
		#endregion

		#region Path list

		/// <summary>
		/// Recursively goes up to the root and then saves on every step the id and the short type.  
		/// </summary>
		public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
		{
			if (pathList == null)
			{
				// A read-only list cannot be cleared, so it is swapped for a new mutable list.
				if (PathAsList.IsReadOnly)
				{
					PathAsList = new List<Tuple<string, Guid>>();
				}
				else
				{
					PathAsList.Clear();
				}
				GetParent()?.CreatePathList(PathAsList);
			}
			else
			{
				GetParent()?.CreatePathList(pathList);
				// The "TG" segment is appended only on this recursive path. A tag's own PathAsList
				// holds only its ancestors.
				pathList.Add(new Tuple<string, Guid>("TG", Id));
			}
		}
		#endregion

		#region Equals

		public bool Equals(TagModel other)
		{
			if (other == null)
			{
				return false;
			}

			return Id == other.Id;
		}

		#endregion

		#region Find

		public override DomainObjectModel GetParent()
		{
			// The first non-null owner wins in this fixed order. A tag with several owners set
			// gets its path from the earliest one, starting with Project.
			if (Project != null)
			{
				return Project;
			}
			if (StructureNode != null)
			{
				return StructureNode;
			}
			if (TableSheet != null)
			{
				return TableSheet;
			}
			if (TableRow != null)
			{
				return TableRow;
			}
			if (TableColumn != null)
			{
				return TableColumn;
			}
			if (TableCell != null)
			{
				return TableCell;
			}
			if (ListItem != null)
			{
				return ListItem;
			}
			if (Document != null)
			{
				return Document;
			}
			if (File != null)
			{
				return File;
			}
			return null;
		}

		#endregion

		#region Initialize

		/// <summary>
		/// Initializes the tag and sets its standard category.
		/// </summary>
		public override void Initialize(bool newId = true)
		{
			base.Initialize(newId);
			// The category is forced after base initialization, so every initialize or clone with
			// initialization ends as "Tag_Standard".
			Category = "Tag_Standard";
		}

		#endregion

		#region Refresh

		/// <summary>
		/// Refreshes the pathlists of the node and the couple.
		/// </summary>
		public override void RefreshPathLists()
		{
			CreatePathList();
		}

		#endregion

		#region Dispose

		private bool _Disposed;
		protected override void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
			}
			// The flag is set on every call, and the base Dispose is reached each time.
			_Disposed = true;
			base.Dispose(disposing);
		}

		#endregion

	}
}

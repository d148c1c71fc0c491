using System;
using System.Collections.Generic;
using System.Linq;
using Elvobex.Common;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Common
{
	/// <summary>
	/// Class that represents a NFRelationColumn object
	/// </summary>
	[Serializable]
	[DataContract(IsReference = true)]
	public class NFRelationColumn : NFNode, IEquatable<NFRelationColumn>, IValidatableObject
	{
		#region private fields
		private Boolean _Disposed = false;
		#endregion

		#region construction / destruction
		/// <summary> 
		/// Default constructor
		/// </summary>
		public NFRelationColumn() : base()
		{
			DomainObjectType = (int)NFDomainObjectType.RelationColumn;
			ListItems = new ObservableCollection<NFListItem>();
			AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
			Annotations = new ObservableCollection<NFAnnotation>();
			Tags = new ObservableCollection<NFTag>();
		}

		/// <summary>
		/// Frees all resources occupied by this instance.
		/// </summary>
		protected override void Dispose(bool Disposing)
		{
			// The base Dispose is called on every call, including repeated ones, not only the
			// first.
			if (!_Disposed)
			{
			}
			_Disposed = true;

			base.Dispose(Disposing);
		}
		#endregion

		#region instance generation method

		/// <summary>
		/// Class method for generating an instance of the class.
		/// </summary>
		/// <param name="ProjectId">Project Id of the new instance</param>
		public static NFRelationColumn GetInstance(Guid ProjectId, NFRelationColumnType Type)
		{
			NFRelationColumn RelationColumn = new NFRelationColumn() {Category = "RelationColumn_Standard" };
			RelationColumn.Initialize();
			RelationColumn.ReferencedOn = DateTime.Now;
			RelationColumn.MyProjectId = ProjectId;
			RelationColumn.RelationColumnType = (Int32)Type;
			return RelationColumn;
		}
		#endregion

		#region properties
		/// <summary>
		/// Defaults to 1. GetInstance overwrites it with the numeric value of the
		/// NFRelationColumnType passed in.
		/// </summary>
		private Int32 _RelationColumnType = 1;
		[DataMember]
		public Int32 RelationColumnType
		{
			get { return _RelationColumnType; }
			set
			{
				if (value != _RelationColumnType)
				{
					NotifyBeforePropertyChanged("RelationColumnType");
					_RelationColumnType = value;
					NotifyPropertyChanged("RelationColumnType");
				}
			}
		}

		/// <summary>
		/// Id of associated project.
		/// </summary>
		[DataMember]
		public Guid? ProjectId { get; set; }

		/// <summary>
		/// look up property to associated project.
		/// </summary>
		[DataMember]
		public virtual NFProject Project { get; set; }

		/// <summary>
		/// Id of associated structure node.
		/// </summary>
		[DataMember]
		public Guid? StructureNodeId { get; set; }

		/// <summary>
		/// look up property to associated structure node.
		/// </summary>
		[DataMember]
		public virtual NFStructureNode StructureNode { get; set; }
		/// <summary>
		/// List of associated list items.
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFListItem> ListItems { get; set; }
		/// <summary>
		/// List of associated AuthorizationContexts.
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }
		/// <summary>
		/// List of associated annotations.
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFAnnotation> Annotations { get; set; }
		/// <summary>
		/// List of associated tags.
		/// </summary>
		[DataMember]
		public virtual ObservableCollection<NFTag> Tags { get; set; }
		#endregion

		#region public methods
		/// <summary>
		/// Copies all data from a RelationColumn object except Id
		/// </summary>
		/// <param name="RelationColumn"></param>
		public void CopyFrom(NFRelationColumn RelationColumn)
		{
			if (RelationColumn == null) return;
			base.CopyFrom(RelationColumn);
			RelationColumnType = RelationColumn.RelationColumnType;
			ProjectId = RelationColumn.ProjectId;
			StructureNodeId = RelationColumn.StructureNodeId;
		}
		/// <summary>
		/// Method for adding a NFListItem object
		/// </summary>
		public Int32 AddListItem(NFListItem Item, Int32 Index = -1, Boolean UpdateSortIndex = true)
		{
			if (!ListItems.Contains(Item))
			{
				if (UpdateSortIndex)
				{
					// SortIndex is the 1-based position in ListItems. An Index inside the current
					// range inserts there and renumbers everything after it. Any other Index,
					// including the default -1, appends.
					if (Index >= 0 && Index < ListItems.Count)
					{
						// Example: with three items and Index 1, the new item gets SortIndex 2 and
						// lands at position 1. The items now at positions 2 and 3 become 3 and 4.
						if (Item.SortIndex != Index + 1) { Item.SortIndex = Index + 1; Item.Modified(true); }
						ListItems.Insert(Index, Item);
						for (Int32 i = Index + 1; i < ListItems.Count; i++)
						{
							// Items with a negative SortIndex are left out of renumbering, so they
							// keep their value through inserts.
							if (ListItems[i].SortIndex >= 0) { ListItems[i].SortIndex = i + 1; ListItems[i].Modified(true); }
						}
					}
					else
					{
						// A SortIndex of 0 counts as unset and becomes the next position after the
						// last item. Any other value the caller set is kept as is.
						if (Item.SortIndex == 0) Item.SortIndex = ListItems.Count + 1;
						ListItems.Add(Item);
					}
				}
				else
				{
					// Without renumbering, the item goes in front of the first entry whose
					// SortIndex is larger. A given Index sets SortIndex to Index + 1; with the
					// default Index -1 the item keeps its SortIndex.
					if (Index >= 0) Item.SortIndex = Index + 1;
					Int32 n = ListItems.Count;
					for (Int32 i = 0; i < ListItems.Count; i++)
					{
						if (ListItems[i].SortIndex > Item.SortIndex)
						{
							n = i;
							break;
						}
					}
					ListItems.Insert(n, Item);
				}
			}
			// These links are set even when the item was already in the list. The item is always
			// detached from a parent list item and becomes a direct child of this column.
			Item.ListItemParent = null;
			Item.ListItemParentId = null;
			Item.RelationColumn = this;
			Item.RelationColumnId = Id;
			// Returns the new count, not the position the item was inserted at.
			return ListItems.Count;
		}

		/// <summary>
		/// Methode for removing a NFListItem object from the list.
		/// </summary>
		/// <param name="Item">List item to remove</param>
		public Int32 RemoveListItem(NFListItem Item)
		{
			// Returns the former position of the removed item, or -1 when the item was not in the
			// list.
			Int32 n = -1;
			if (ListItems.Contains(Item))
			{
				n = ListItems.IndexOf(Item);
				ListItems.Remove(Item);
				// Every following item with a non-negative SortIndex moves down by one, keeping
				// the 1-based numbering without gaps.
				for (Int32 i = n; i < ListItems.Count; i++)
				{
					if (ListItems[i].SortIndex >= 0)
					{
						ListItems[i].SortIndex--;
						ListItems[i].Modified(true);
					}
				}
				Item.RelationColumn = null;
			}

			return n;
		}
		/// <summary>
		/// Set new id of object
		/// </summary>
		public override void Initialize(Boolean NewId = true)
		{
			// The base call runs first, so every child below receives this object's Id as it is
			// after a possible new Id.
			base.Initialize(NewId);
			foreach (NFAnnotation Annot in this.Annotations)
			{
				Annot.Initialize(NewId);
				Annot.RelationColumnId = Id;
				Annot.RelationColumn = this;
			}
			foreach (NFAuthorizationContext Auth in this.AuthorizationContexts)
			{
				Auth.Initialize(NewId);
				Auth.RelationColumnId = Id;
				Auth.RelationColumn = this;
			}
			foreach (NFTag Tag in this.Tags)
			{
				Tag.Initialize(NewId);
				Tag.RelationColumnId = Id;
				Tag.RelationColumn = this;
			}
			foreach (NFListItem Item in this.ListItems)
			{
				Item.Initialize(NewId);
				Item.RelationColumnId = Id;
				Item.RelationColumn = this;
			}
		}

		/// <summary>
		/// Create a shallow copy of this object.
		/// </summary>
		/// <param name="DeepClone"></param>
		/// <param name="WithDependencies"></param>
		/// <returns></returns>
		/// <param name="Initialize"></param>
		/// <param name="NewIds"></param>
		public override NFNode CreateClone(Boolean DeepClone = false, Boolean WithDependencies = true, Boolean Initialize = true, Boolean NewIds = true)
		{
			if (DeepClone)
			{
				// Initialize runs before the owner links are cleared. Children are rebound to the
				// copy, and the copy itself ends up with no project or structure node.
				NFRelationColumn Copy = this.DeepClone();
				if (Initialize) Copy.Initialize(NewIds);
				Copy.Category = this.Category;
				Copy.Project = null;
				Copy.ProjectId = null;
				Copy.StructureNode = null;
				Copy.StructureNodeId = null;

				return Copy;
			}
			else
			{
				// MemberwiseClone shares the collection instances with the source. Each one is
				// replaced below so that changes to the copy never reach the original.
				NFRelationColumn Copy = MemberwiseClone() as NFRelationColumn;
				Copy.Project = null;
				Copy.ProjectId = null;
				Copy.StructureNode = null;
				Copy.StructureNodeId = null;
				// A shallow clone never carries list items, whatever WithDependencies says. Only
				// contexts, annotations and tags are cloned.
				Copy.ListItems = new ObservableCollection<NFListItem>();
				Copy.AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
				if (WithDependencies) foreach (NFAuthorizationContext a in AuthorizationContexts) Copy.AuthorizationContexts.Add(a.CreateClone());
				Copy.Annotations = new ObservableCollection<NFAnnotation>();
				if (WithDependencies) foreach (NFAnnotation a in Annotations) Copy.Annotations.Add(a.CreateClone(true, true));
				Copy.Tags = new ObservableCollection<NFTag>();
				if (WithDependencies) foreach (NFTag t in Tags) Copy.Tags.Add(t.CreateClone(WithDependencies: true, Initialize: Initialize) as NFTag);
				Copy.Category = this.Category;
				Copy.IsVisible = this.IsVisible;
				// Initialize runs last, so the cloned children are rebound to the copy and pick up
				// its Id.
				if (Initialize) Copy.Initialize(NewIds);

				return Copy;
			}
		}

		/// <summary>
		/// Gets the parent object of this object.
		/// </summary>
		/// <returns></returns>
		public override NFDomainObject GetParent()
		{
			// A project link takes precedence over a structure node link when both are set.
			if (Project != null) return Project;
			else if (StructureNode != null) return StructureNode;
			else return null;
		}
		/// <summary>
		/// Gets associated annotations.
		/// </summary>
		/// <returns></returns>
		public override IEnumerable<NFAnnotation> GetAnnotations()
		{
			return Annotations;
		}
		/// <summary>
		/// Method for adding a NFAnnotation object
		/// </summary>
		public override Int32 AddAnnotation(NFAnnotation Annotation)
		{
			if (!Annotations.Contains(Annotation))
			{
				Annotations.Add(Annotation);
				Annotation.RelationColumn = this;
				Annotation.RelationColumnId = Id;
			}
			return Annotations.Count;
		}
		/// <summary>
		/// Method for adding a NFAuthorizationContext object
		/// </summary>
		public override Int32 AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
		{
			if (!AuthorizationContexts.Contains(AuthorizationContext))
			{
				AuthorizationContexts.Add(AuthorizationContext);
				AuthorizationContext.RelationColumn = this;
				AuthorizationContext.RelationColumnId = Id;
			}
			return AuthorizationContexts.Count;
		}

		/// <summary>
		/// Methode for removing a NFAnnotation object from the list.
		/// </summary>
		public override void RemoveAnnotation(NFAnnotation Annotation)
		{
			if (Annotations.Contains(Annotation))
			{
				Annotations.Remove(Annotation);
			}
		}

		/// <summary>
		/// Methode for removing a NFAuthorizationContext object from the list.
		/// </summary>
		public override void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
		{
			if (AuthorizationContexts.Contains(AuthorizationContext))
			{
				AuthorizationContexts.Remove(AuthorizationContext);
			}
		}
		/// <summary>
		/// Method for adding a NFTag object
		/// </summary>
		public override Int32 AddTag(NFTag Tag)
		{
			if (!Tags.Contains(Tag))
			{
				Tags.Add(Tag);
				Tag.RelationColumn = this;
				Tag.RelationColumnId = this.Id;
			}
			return Tags.Count;
		}
		/// <summary>
		/// Methode for removing a NFTag object from the list.
		/// </summary>
		/// <param name="Tag"></param>
		public override void RemoveTag(NFTag Tag)
		{
			if (Tags.Contains(Tag)) Tags.Remove(Tag);
		}
		/// <summary>
		/// Gets the index for a NFTag object by name
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public override Int32 GetTagIndex(String Name)
		{
			for (Int32 i = 0; i < Tags.Count; i++)
			{
				// Tag names are compared case-insensitively, and the first match wins.
				if (Tags[i].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
					return i;
			}
			return -1;
		}
		/// <summary>
		/// Gets a NFTag object for a given tag name.
		/// </summary>
		/// <param name="Name"></param>
		/// <returns></returns>
		public override NFTag GetTag(String Name)
		{
			for (Int32 i = 0; i < Tags.Count; i++)
			{
				if (Tags[i].Name.Equals(Name, StringComparison.InvariantCultureIgnoreCase))
					return Tags[i];
			}
			return null;
		}
		/// <summary>
		/// Sets the state of the object.
		/// </summary>
		/// <param name="State"></param>
		/// <returns></returns>
		public override void SetState(NFEntityState State)
		{
			// The state and the full-text index flag are pushed down to all children. Unchanged is
			// the only state that clears the flag.
			this.State = State;
			NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
			// Iterating over a snapshot keeps the loop valid if a change handler modifies the
			// collection while it runs.
			foreach (NFAnnotation Annotation in new List<NFAnnotation>(this.Annotations))
			{
				Annotation.State = State;
				Annotation.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
			}
			foreach (NFAuthorizationContext Auth in new List<NFAuthorizationContext>(this.AuthorizationContexts))
			{
				Auth.State = State;
				Auth.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
			}
			foreach (NFTag Tag in new List<NFTag>(this.Tags))
			{
				Tag.State = State;
				Tag.NeedsFulltextIndexUpdate = (State != NFEntityState.Unchanged);
			}
			foreach (NFListItem Item in new List<NFListItem>(this.ListItems))
			{
				// List items get SetState instead of a direct assignment, so the state also
				// reaches their own children.
				Item.SetState(State);
			}
		}
		/// <summary>
		/// Creates news Ids for the object and all child objects
		/// </summary>
		public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
		{
			// The new Id must exist before the loops below, because every child stores it as
			// RelationColumnId.
			CreateNewId();
			MyProjectId = ProjectGuid;

			foreach (NFAnnotation Annotation in new List<NFAnnotation>(this.Annotations))
			{
				Annotation.CreateNewId();
				Annotation.MyProjectId = ProjectGuid;
				Annotation.RelationColumnId = Id;
			}
			foreach (NFAuthorizationContext Auth in new List<NFAuthorizationContext>(this.AuthorizationContexts))
			{
				Auth.CreateNewId();
				Auth.MyProjectId = ProjectGuid;
				Auth.RelationColumnId = Id;
			}
			foreach (NFTag Tag in new List<NFTag>(this.Tags))
			{
				// Tags and list items take the old-to-new map and handle their own subtrees.
				// Annotations and contexts only get a fresh Id here.
				Tag.CreateNewIds(ProjectGuid, OldNewGuidMap);
				Tag.RelationColumnId = Id;
			}
			foreach (NFListItem Item in new List<NFListItem>(this.ListItems))
			{
				Item.CreateNewIds(ProjectGuid, OldNewGuidMap);
				Item.RelationColumnId = Id;
			}
		}
		/// <summary>
		/// Update all linked ids after an remapping of ids.
		/// </summary>
		/// <param name="OldNewGuidMap"></param>
		public override void UpdateLinkIds(Dictionary<Guid, Guid> OldNewGuidMap)
		{
			// Run this after CreateNewIds over the whole structure, when the map holds every
			// remapped Id.
			foreach (NFListItem Item in new List<NFListItem>(this.ListItems))
			{
				Item.UpdateLinkIds(OldNewGuidMap);
			}
		}
		/// <summary>
		/// Finds a domain object for a given guid.
		/// </summary>
		/// <param name="ObjectGuid"></param>
		/// <param name="FoundObject"></param>
		/// <returns></returns>
		public override Boolean FindDomainObject(Guid ObjectGuid, out NFDomainObject FoundObject)
		{
			FoundObject = null;
			// Depth-first search: this object, then list items, annotations and tags, in that
			// order. The first hit ends the search.
			if (this.Id == ObjectGuid)
			{
				FoundObject = this;
				return true;
			}

			foreach (NFListItem Item in this.ListItems)
			{
				if (Item.FindDomainObject(ObjectGuid, out FoundObject)) return true;
			}
			foreach (NFAnnotation Annotation in this.Annotations)
			{
				if (Annotation.FindDomainObject(ObjectGuid, out FoundObject)) return true;
			}
			foreach (NFTag Tag in this.Tags)
			{
				if (Tag.FindDomainObject(ObjectGuid, out FoundObject)) return true;
			}
			return false;
		}
		/// <summary>
		/// Gets a string representation of this object for debugging purposes.
		/// </summary>
		/// <returns>a string representation of this object for debugging purposes.</returns>
		public override string ToString()
		{
			return base.ToString();
		}

        #endregion
        #region IEquatable<NFRelationColumn>
        /// <summary>
        /// Determines whether two RelationColumn objects are equal
        /// </summary>
        /// <param name="other">The RelationColumn object to compare this object with</param>
        /// <returns>true, if both RelationColumn objects are considered equal, false otherwise</returns>
        public Boolean Equals(NFRelationColumn other)
		{
			if (other == null) return false;

			// Two relation columns are equal when their Ids match, whatever their other data.
			return this.Id == other.Id;
		}
		#endregion

		#region IValidateableObject Member
		/// <summary>
		/// Method implements IValidatableObject interface
		/// </summary>
		/// <param name="Context"></param>
		/// <returns></returns>
		public IEnumerable<ValidationResult> Validate(ValidationContext Context)
		{
			yield break;
		}
		#endregion
	}
}

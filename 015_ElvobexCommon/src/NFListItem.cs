/*
 * Models one list item in a project tree, with child list items and the annotations, attachments,
 * authorization contexts, tags and records it owns, each linked back to it by object reference and
 * by Id. An item hangs either directly under a relation column or under a parent list item.
 * AddChild and RemoveChild keep siblings ordered by a one-based SortIndex. Initialize, SetState,
 * CreateNewIds, UpdateLinkIds and FindDomainObject each work through the item's dependents and
 * then recurse into Children, so one call on a root covers its whole subtree. CopyFrom,
 * CreateClone and ConvertToStructureNode move content between list items and structure nodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data.Entity;
using MELTETIX.Common.Infrastructure;


namespace Elvobex.Common
{
    /// <summary>
    /// Class representing a ListItem from an NFProject
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFListItem : NFNode, IEquatable<NFListItem>, IValidatableObject
    {
        #region Member Variables

        /// <summary>
        /// Set by Dispose on every call.
        /// </summary>
        private bool _Disposed = false;
        /// <summary>
        /// Backing field for RelationRowIndex. Starts at 0, so assigning 0 to a fresh item raises
        /// no notifications.
        /// </summary>
        private int _RelationRowIndex = 0;
        /// <summary>
        /// Starts as Guid.Empty, so assigning Guid.Empty to a fresh item triggers no state change
        /// and no notification.
        /// </summary>
        private Guid _NewRelationColumnId = Guid.Empty;

        #endregion
        #region Constructor / Destructor

        /// <summary>
        /// Constructor
        /// </summary>
        public NFListItem()
        {
            // Stores the kind as its integer enum value in the inherited DomainObjectType.
            DomainObjectType = (int)NFDomainObjectType.ListItem;
            // Every owned collection starts empty and non-null, so the Add, Remove and Contains
            // helpers can use them at once. DataContractSerializer does not run constructors, so
            // deserialized instances get these collections only from the serialized data.
            Children = new ObservableCollection<NFListItem>();
            Attachments = new ObservableCollection<NFAttachment>();
            AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
            Annotations = new ObservableCollection<NFAnnotation>();
            Tags = new ObservableCollection<NFTag>();
            Records = new ObservableCollection<NFRecord>();
        }

        /// <summary>
        /// Sets Category before Initialize and sets MyProjectId only after it, so Initialize runs
        /// without the project id. With empty collections, Initialize here only does the base work,
        /// which by its documented default assigns a new Id.
        /// </summary>
        public static NFListItem GetInstance(Guid ProjectId)
        {
            NFListItem LI = new NFListItem { Category = "ListItem_Standard" };
            LI.Initialize();
            LI.ReferencedOn = DateTime.Now;
            LI.MyProjectId = ProjectId;
            return LI;
        }

        /// <summary>
        /// Disposes of the NFListItem.
        /// </summary>
        /// <param name="Disposing">If true, this call came from Dispose(). Otherwise, it came from a Destructor.</param>
        protected override void Dispose(bool Disposing)
        {
            // Because _Disposed is set and base.Dispose is called outside this check, repeated
            // calls still reach the base implementation every time.
            if (!_Disposed)
            {
            }

            // Indicate that the NFListItem has been disposed.
            _Disposed = true;

            // Call the base class implementation.
            base.Dispose(Disposing);
        }

        #endregion
        #region Properties

        /// <summary>
        /// Raises the before and after notifications only when the value actually changes.
        /// Assigning the current value does nothing.
        /// </summary>
        [DataMember]
        public int RelationRowIndex
        {
            get { return _RelationRowIndex; }
            set
            {
                if (value != _RelationRowIndex)
                {
                    NotifyBeforePropertyChanged("RelationRowIndex");

                    _RelationRowIndex = value;

                    NotifyPropertyChanged("RelationRowIndex");
                }
            }
        }
        /// <summary>
        /// AddChild and CreateClone set this to null, so an item placed under a parent list item
        /// carries no relation column id.
        /// </summary>
        [DataMember]
        public Guid? RelationColumnId { get; set; }
        [DataMember]
        public virtual NFRelationColumn RelationColumn { get; set; }
        [DataMember]
        public Guid? ListItemParentId { get; set; }
        [DataMember]
        public virtual NFListItem ListItemParent { get; set; }
        [DataMember]
        public virtual ObservableCollection<NFListItem> Children { get; set; }
        [DataMember]
        public virtual ObservableCollection<NFAttachment> Attachments { get; set; }
        [DataMember]
        public virtual ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }
        [DataMember]
        public virtual ObservableCollection<NFAnnotation> Annotations { get; set; }
        [DataMember]
        public virtual ObservableCollection<NFTag> Tags { get; set; }
        [DataMember]
        public virtual ObservableCollection<NFRecord> Records { get; set; }
        /// <summary>
        /// When the value changes, State is forced to Modified only while the change notification
        /// runs, and then the previous State is restored.
        /// </summary>
        [DataMember]
        public Guid NewRelationColumnId
        {
            get { return _NewRelationColumnId; }
            set
            {
                if (value != _NewRelationColumnId)
                {
                    _NewRelationColumnId = value;
                    // The state is saved first so it can be put back after listeners have seen
                    // Modified. Restoring it before NotifyPropertyChanged would hide the change
                    // from them.
                    NFEntityState TempState = State;
                    State = NFEntityState.Modified;
                    NotifyPropertyChanged("NewRelationColumnId");
                    State = TempState;
                }
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Copies the base data, then copies dependents position by position. Annotations and
        /// attachments are copied only where this item already has an entry at the same index, and
        /// extra source entries are skipped. Tags and records are first grown with fresh instances,
        /// so every source entry has a target. Example: source with 3 tags and target with 1 adds
        /// two new tags, then copies all three. Surplus entries in the target are left alone.
        /// </summary>
        public void CopyFrom(NFListItem ListItem)
        {
            if (ListItem == null)
                return;

            base.CopyFrom(ListItem);

            for (int i = 0; i < ListItem.Annotations.Count; i++)
                if (Annotations.Count > i)
                    Annotations[i].CopyFrom(ListItem.Annotations[i]);

            for (int i = 0; i < ListItem.Attachments.Count; i++)
                if (Attachments.Count > i)
                    Attachments[i].CopyFrom(ListItem.Attachments[i]);

            while (ListItem.Tags.Count > Tags.Count)
                AddTag(NFTag.GetInstance(MyProjectId));

            for (int i = 0; i < ListItem.Tags.Count; i++)
                if (Tags.Count > i)
                    Tags[i].CopyFrom(ListItem.Tags[i]);

            // Pads Records with new NFRecord instances until the counts match, so the copy loop
            // below reaches every source record.
            while (ListItem.Records.Count > Records.Count)
                AddRecord(NFRecord.GetInstance(MyProjectId, "Unknown"));

            for (int i = 0; i < ListItem.Records.Count; i++)
                if (Records.Count > i)
                    Records[i].CopyFrom(ListItem.Records[i]);
        }
        /// <summary>
        /// Same position-by-position copy as the list item overload, with a structure node as
        /// source: annotations and attachments only on matching positions, tags and records padded
        /// first.
        /// </summary>
        public void CopyFrom(NFStructureNode StructureNode)
        {
            if (StructureNode == null)
                return;

            base.CopyFrom(StructureNode);

            for (int i = 0; i < StructureNode.Annotations.Count; i++)
                if (Annotations.Count > i)
                    Annotations[i].CopyFrom(StructureNode.Annotations[i]);

            for (int i = 0; i < StructureNode.Attachments.Count; i++)
                if (Attachments.Count > i)
                    Attachments[i].CopyFrom(StructureNode.Attachments[i]);

            while (StructureNode.Tags.Count > Tags.Count)
                AddTag(NFTag.GetInstance(MyProjectId));

            for (int i = 0; i < StructureNode.Tags.Count; i++)
                if (Tags.Count > i)
                    Tags[i].CopyFrom(StructureNode.Tags[i]);

            while (StructureNode.Records.Count > Records.Count)
                AddRecord(NFRecord.GetInstance(MyProjectId, "Unknown"));

            for (int i = 0; i < StructureNode.Records.Count; i++)
                if (Records.Count > i)
                    Records[i].CopyFrom(StructureNode.Records[i]);
        }
        /// <summary>
        /// Builds a new structure node in the same project and gives it one Standard relation
        /// column appended at the end. It then copies this item into the node, adjusts the
        /// category, optionally converts the subtree, and adds clones of every dependent.
        /// </summary>
        public NFStructureNode ConvertToStructureNode(bool Deep = true)
        {
            NFStructureNode StructureNode = NFStructureNode.GetInstance(MyProjectId);
            NFRelationColumn RelationColumn = NFRelationColumn.GetInstance(MyProjectId, NFRelationColumnType.Standard);
            RelationColumn.Title = "Standard";
            RelationColumn.Category = "RelationColumn_Standard";
            StructureNode.AddRelationColumn(RelationColumn, -1);
            StructureNode.CopyFrom(this);

            // Categories starting with "$FILE:" or "ElvobexHyperlink" are left as copied. For
            // others, a "_SyncCopy" suffix on this item is added to the node's category if
            // missing. Example: "Task_SyncCopy" gives the node the suffix without doubling it.
            if (!Category.StartsWith("$FILE:") && !Category.StartsWith("ElvobexHyperlink"))
            {
                if (Category.EndsWith("_SyncCopy") && !StructureNode.Category.EndsWith("_SyncCopy"))
                    StructureNode.Category += "_SyncCopy";
            }

            // With Deep, each child is converted recursively with Deep true and appended in
            // Children order, so the whole subtree becomes structure nodes.
            if (Deep)
            {
                foreach (NFListItem Child in Children)
                    StructureNode.AddChild(Child.ConvertToStructureNode(true), -1);
            }

            // Each dependent is added as a fresh clone rather than the original object, so the new
            // node does not share dependent instances with this item.
            foreach (NFAuthorizationContext AC in AuthorizationContexts)
                StructureNode.AddAuthorizationContext(AC.CreateClone(true));
            foreach (NFAnnotation Anno in Annotations)
                StructureNode.AddAnnotation(Anno.CreateClone(true, true));
            foreach (NFAttachment Att in Attachments)
                StructureNode.AddAttachment(Att.CreateClone(true));
            foreach (NFTag Tag in Tags)
                StructureNode.AddTag(Tag.CreateClone(false, true, true, true) as NFTag);
            foreach (NFRecord Rec in Records)
                StructureNode.AddRecord(Rec.CreateClone(false, true, true, true) as NFRecord);

            return StructureNode;
        }

        /// <summary>
        /// Adds a child to Children and updates the sort index,
        /// setting the parents references to both ListItemParentId and the NFListItem.
        /// </summary>
        /// <param name="Item">New child</param>
        /// <param name="Index">(Optional)Index for the Children collection. If omitted, item is appended at the end.</param>
        /// <param name="UpdateSortIndex">If true, determines whether the item has been added "externally" and 
        /// has to be flagged as 'updated' for the database to pick up the change. This option is set to false for 
        /// database operations and DeepClone()d objects.</param>
        /// <returns></returns>
        public int AddChild(NFListItem Item, int Index = -1, bool UpdateSortIndex = true)
        {
            // Only add the item if it isn't part of the Children collection yet.
            if (!Children.Contains(Item))
            {
                // With UpdateSortIndex true, Index is a list position and siblings are renumbered.
                // With false, Index is read as SortIndex - 1 and nothing is flagged.
                if (UpdateSortIndex)
                {
                    // If a specific position was requested, insert the new child 
                    // at this position. By doing so, also determine whether the
                    // item has been added "externally" and has to be flagged as 'updated'
                    // for the database to pick up the change.
                    if (Index >= 0 && Index < Children.Count)
                    {
                        // The inserted item takes the one-based slot Index + 1 and is flagged
                        // Modified only if that changes its SortIndex. Example: Index 1 gives
                        // SortIndex 2.
                        if (Item.SortIndex != Index + 1)
                        {
                            Item.SortIndex = Index + 1;
                            Item.Modified(true);
                        }

                        // An Index at or past Children.Count does not reach this branch. Example:
                        // Index 5 with 3 children falls through to the append below.
                        Children.Insert(Index, Item);

                        // Update the sort index of all children after the one just inserted
                        for (var i = Index + 1; i < Children.Count; i++)
                            if (Children[i].SortIndex >= 0)
                            {
                                // Every following child with a non-negative SortIndex moves up by
                                // one and is flagged. Example: siblings 1,2,3 and insert at Index
                                // 1 give new 2, while old 2 and 3 become 3 and 4. Negative
                                // SortIndex values are skipped.
                                Children[i].SortIndex++;
                                Children[i].Modified(true);
                            }
                    }
                    // Otherwise simply append the item to the (end of) list.
                    else
                    {
                        // A SortIndex of 0 counts as unset and becomes Count + 1, the item's
                        // one-based end position. A nonzero SortIndex is kept even if it doesn't
                        // match the end position.
                        if (Item.SortIndex == 0)
                            Item.SortIndex = Children.Count + 1;

                        Children.Add(Item);
                    }
                }
                // When UpdateSortIndex is not specified (as when the DB populates 
                // the Datamodel or when the object has been Deepclone()d), the SortIndex
                // is already specified.
                else
                {
                    // Items loaded or cloned already carry their order, so Index here is taken as
                    // SortIndex - 1 rather than a list position. The item goes before the first
                    // child whose SortIndex is larger, and ties land after existing equals.
                    // Example: existing SortIndex 1,2,4 and Index 2 give SortIndex 3, inserted at
                    // position 2. With Index -1 the item keeps the SortIndex it carries.
                    if (Index >= 0)
                        Item.SortIndex = Index + 1;
                    // Defaults to the end when no existing child has a larger SortIndex.
                    int InsertAt = Children.Count;
                    for (int i = 0; i < Children.Count; i++)
                        if (Children[i].SortIndex > Item.SortIndex)
                        {
                            InsertAt = i;
                            break;
                        }
                    Children.Insert(InsertAt, Item);
                }
                
            }

            // Runs even when the item was already in Children, so the links are set again.
            // Clearing the relation column keeps a child from being attached to both a column and
            // a parent item through this path.
            Item.RelationColumn = null;
            Item.RelationColumnId = null;
            Item.ListItemParent = this;
            Item.ListItemParentId = Id;

            // Returns the new child count, not the position where the item landed.
            return Children.Count;
        }

        /// <summary>
        /// Removes a child from Children and updates the sort index.
        /// </summary>
        /// <param name="Item"></param>
        /// <returns></returns>
        public int RemoveChild(NFListItem Item)
        {
            // Stays -1 when the item isn't a child, so callers can tell a no-op from a removal at
            // position 0.
            int Index = -1;
            if (Children.Contains(Item))
            {
                Index = Children.IndexOf(Item);
                Children.Remove(Item);

                // Update the sort index of all remaining children
                for (var i = Index; i < Children.Count; i++)
                    if (Children[i].SortIndex >= 0)
                    {
                        // Children that followed the removed item move down by one and are
                        // flagged, skipping negative SortIndex values. Example: removing the
                        // second of 1,2,3 leaves 1,2.
                        Children[i].SortIndex--;
                        Children[i].Modified(true);
                    }

                // Only the object reference to the parent is cleared here.
                Item.ListItemParent = null;
            }
            return Index;
        }

        /// <summary>
        /// Like the other Add methods, skips items already present, links the attachment back to
        /// this item, and returns the resulting count.
        /// </summary>
        public int AddAttachment(NFAttachment Attachment)
        {
            if (!Attachments.Contains(Attachment))
            {
                Attachments.Add(Attachment);
                Attachment.ListItem = this;
                Attachment.ListItemId = Id;
            }
            // HasAttachments is only ever set to true in this method.
            if (Attachments.Count > 0)
                HasAttachments = true;
            return Attachments.Count;
        }
        public void RemoveAttachment(NFAttachment Attachment)
        {
            if (Attachments.Contains(Attachment))
                Attachments.Remove(Attachment);
        }

        /// <summary>
        /// Walks up the ListItemParent chain and returns the first relation column found, starting
        /// with this item's own. Example: a grandchild whose parent has none but whose grandparent
        /// has one returns the grandparent's column. Returns null at the root.
        /// </summary>
        public NFRelationColumn GetParentRelationColumn()
        {
            if (RelationColumn != null)
                return RelationColumn;

            // When working with newly imported data, this object is the column of a child link.
            // When(if) the link is read from the DB at some later point, its parent structure node
            // will read it and connect it to it's Relation column.
            NFListItem Parent = ListItemParent;
            while (Parent != null)
            {
                if (Parent.RelationColumn != null)
                    return Parent.RelationColumn;
                Parent = Parent.ListItemParent;
            }

            return null;
        }
        /// <summary>
        /// If this item has its own relation column, returns that column's structure node or null
        /// without walking up. Otherwise returns the structure node of the nearest ancestor column
        /// that has one.
        /// </summary>
        public NFStructureNode GetParentStructureNode()
        {
            if (RelationColumn != null)
            {
                if (RelationColumn.StructureNode != null)
                    return RelationColumn.StructureNode;
            }
            else
            {
                // When working with newly imported data, this object is the structure node of a child link.
                // When(if) the link is read from the DB at some later point, its parent structure node
                // will read it and connect it to it's Relation column.
                NFListItem Parent = ListItemParent;
                while (Parent != null)
                {
                    if (Parent.RelationColumn != null && Parent.RelationColumn.StructureNode != null)
                        return Parent.RelationColumn.StructureNode;
                    Parent = Parent.ListItemParent;
                }
            }
            return null;
        }

        /// <summary>
        /// Recursive method to find attachments for the current object and its children.
        /// </summary>
        /// <param name="AttachmentList"></param>
        public void GetAttachmentsRecursive(List<NFAttachment> AttachmentList)
        {
            // Appends in pre-order, own attachments before each child's, to the caller's list.
            // Nothing is removed or de-duplicated.
            AttachmentList.AddRange(Attachments);

            foreach (NFListItem Child in Children)
                Child.GetAttachmentsRecursive(AttachmentList);
        }

        /// <summary>
        /// Lazy iterator that yields a node before its subtree. Changing a Children collection
        /// while the sequence is being enumerated makes the enumerator throw
        /// InvalidOperationException.
        /// </summary>
        private static IEnumerable<NFListItem> TraversePreOrder(NFListItem Parent)
        {
            yield return Parent;

            foreach (var node in Parent.Children)
            {
                foreach (var child in TraversePreOrder(node))
                {
                    yield return child;
                }
            }
        }

        public IEnumerable<NFListItem> GetNodesPreOrder()
        {
            return TraversePreOrder(this);
        }

        /// <summary>
        /// Yields each node only after its entire subtree, so leaves come first and the starting
        /// item comes last.
        /// </summary>
        private static IEnumerable<NFListItem> TraversePostOrder(NFListItem Parent)
        {
            foreach (var node in Parent.Children)
            {
                foreach (var child in TraversePostOrder(node))
                {
                    yield return child;
                }
            }

            yield return Parent;
        }
        
        public IEnumerable<NFListItem> GetNodesPostOrder()
        {
            return TraversePostOrder(this);
        }

        #endregion
        #region Standard Methods

        /// <summary>
        /// Initializes an NFListItem
        /// </summary>
        /// <param name="NewId">If true, a new GUID will be generated, overwriting the Id.
        /// It is useful to set this to false when re-initializing while keeping the Id (e.g. after local serialization/deserialization).</param>
        public override void Initialize(bool NewId = true)
        {
            // The base runs first so the final Id exists before dependents and children are
            // stamped with it. NewId is passed down, so a subtree either all gets new ids or all
            // keeps them.
            base.Initialize(NewId);

            foreach (NFAnnotation Anno in Annotations)
            {
                Anno.Initialize(NewId);
                Anno.ListItemId = Id;
                Anno.ListItem = this;
            }

            foreach (NFAuthorizationContext AC in AuthorizationContexts)
            {
                AC.Initialize(NewId);
                AC.ListItemId = Id;
                AC.ListItem = this;
            }

            foreach (NFAttachment Attachment in Attachments)
            {
                Attachment.Initialize(NewId);
                Attachment.ListItemId = Id;
                Attachment.ListItem = this;
            }

            foreach (NFTag Tag in Tags)
            {
                Tag.Initialize(NewId);
                Tag.ListItemId = Id;
                Tag.ListItem = this;
            }

            foreach (NFRecord Record in Records)
            {
                Record.Initialize(NewId);
                Record.ListItemId = Id;
                Record.ListItem = this;
            }

            // Recursion reinitializes each child's own dependents and descendants and points them
            // at the Id this item now has.
            foreach (NFListItem Child in Children)
            {
                Child.Initialize(NewId);
                Child.ListItemParentId = Id;
                Child.ListItemParent = this;
            }
        }
        /// <summary>
        /// Creates a clone of the object.
        /// </summary>
        /// <param name="DeepClone">If true, the dependencies will be cloned, assigning new guids where they are present.</param>
        /// <param name="WithDependencies">(Used when DeepClone is false) If true, the clone's dependency lists will be populated with clones themselves.</param>
        /// <param name="Initialize">If true, the new clone will assigned a new guid.</param>
        /// <param name="NewIds">If true, new Ids will be assigned, when Initializing.</param>
        /// <returns></returns>
        public override NFNode CreateClone(bool DeepClone = false, bool WithDependencies = true, bool Initialize = true, bool NewIds = true)
        {
            // The deep path copies the whole graph and then detaches the copy from any column or
            // parent item, so it can be added elsewhere.
            if (DeepClone)
            {
                NFListItem DeepCopy = this.DeepClone<NFListItem>();
                if (Initialize)
                    DeepCopy.Initialize(NewIds);
                DeepCopy.RelationColumn = null;
                DeepCopy.RelationColumnId = null;
                DeepCopy.ListItemParent = null;
                DeepCopy.ListItemParentId = null;
                return DeepCopy;
            }
            else
            {
                // MemberwiseClone shares reference fields with the original, so every collection
                // is replaced below. Adding to a shared collection would change the source item.
                NFListItem Clone = this.MemberwiseClone() as NFListItem;
                Clone.RelationColumn = null;
                Clone.RelationColumnId = null;
                Clone.ListItemParent = null;
                Clone.ListItemParentId = null;
                // A shallow clone never gets children, whatever WithDependencies says.
                Clone.Children = new ObservableCollection<NFListItem>();
                Clone.AuthorizationContexts = new ObservableCollection<NFAuthorizationContext>();
                if (WithDependencies)
                    foreach (NFAuthorizationContext AC in AuthorizationContexts)
                        Clone.AuthorizationContexts.Add(AC.CreateClone(true));
                Clone.Annotations = new ObservableCollection<NFAnnotation>();
                if (WithDependencies)
                    foreach (NFAnnotation ANN in Annotations)
                        Clone.Annotations.Add(ANN.CreateClone(true, true));
                Clone.Attachments = new ObservableCollection<NFAttachment>();
                if (WithDependencies)
                    foreach (NFAttachment ATT in Attachments)
                        Clone.Attachments.Add(ATT.CreateClone(true));
                Clone.Tags = new ObservableCollection<NFTag>();
                if (WithDependencies)
                    foreach (NFTag TAG in Tags)
                        Clone.Tags.Add(TAG.CreateClone(false, true, Initialize, true) as NFTag);
                Clone.Records = new ObservableCollection<NFRecord>();
                if (WithDependencies)
                    foreach (NFRecord REC in Records)
                        Clone.Records.Add(REC.CreateClone(false, true, Initialize, true) as NFRecord);
                Clone.Category = Category;
                Clone.IsVisible = IsVisible;
                // Initialize runs last so the clone's Id is stamped onto all the dependents just
                // cloned into it.
                if (Initialize)
                    Clone.Initialize(NewIds);
                return Clone;
            }
        }

        /// <summary>
        /// A relation column takes precedence over a parent list item. Returns null when neither is
        /// set.
        /// </summary>
        public override NFDomainObject GetParent()
        {
            if (RelationColumn != null)
                return RelationColumn;
            else
                return ListItemParent;
        }
        public override IEnumerable<NFAnnotation> GetAnnotations()
        {
            return Annotations;
        }
        /// <summary>
        /// Presence is checked with Contains before adding, so repeated calls don't duplicate.
        /// Returns the new count.
        /// </summary>
        public override int AddAnnotation(NFAnnotation Annotation)
        {
            if (!Annotations.Contains(Annotation))
            {
                Annotations.Add(Annotation);
                Annotation.ListItem = this;
                Annotation.ListItemId = Id;
            }
            return Annotations.Count;
        }
        public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (!AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Add(AuthorizationContext);
                AuthorizationContext.ListItem = this;
                AuthorizationContext.ListItemId = Id;
            }
            return AuthorizationContexts.Count;
        }
        public override void RemoveAnnotation(NFAnnotation Annotation)
        {
            if (Annotations.Contains(Annotation))
                Annotations.Remove(Annotation);
        }
        public override void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (AuthorizationContexts.Contains(AuthorizationContext))
                AuthorizationContexts.Remove(AuthorizationContext);
        }
        public override int AddTag(NFTag Tag)
        {
            if (!Tags.Contains(Tag))
            {
                Tags.Add(Tag);
                Tag.ListItem = this;
                Tag.ListItemId = Id;
            }
            return Tags.Count;
        }
        public override void RemoveTag(NFTag Tag)
        {
            if (Tags.Contains(Tag))
                Tags.Remove(Tag);
        }
        /// <summary>
        /// Returns the position of the first tag whose Name matches, ignoring case under invariant
        /// culture, or -1 when none matches.
        /// </summary>
        public override int GetTagIndex(string Name)
        {
            for (int i = 0; i < Tags.Count; i++)
                if ((Tags[i].Name).Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                    return i;
            return -1;
        }
        public override NFTag GetTag(string Name)
        {
            for (int i = 0; i < Tags.Count; i++)
                if ((Tags[i].Name).Equals(Name, StringComparison.InvariantCultureIgnoreCase))
                    return Tags[i];
            return null;
        }
        public override int AddRecord(NFRecord Record)
        {
            if (!Records.Contains(Record))
            {
                Records.Add(Record);
                Record.ListItem = this;
                Record.ListItemId = Id;
            }
            return Records.Count;
        }
        public override void RemoveRecord(NFRecord Record)
        {
            if (Records.Contains(Record))
                Records.Remove(Record);
        }
        public override int GetAttachmentCount()
        {
            return Attachments.Count;
        }
        public override NFAttachment GetAttachmentAtIndex(int Index)
        {
            // Returns null when Index is at or past the end.
            if (Attachments.Count > Index)
                return Attachments[Index];
            return null;
        }
        public override IEnumerable<NFAttachment> GetAttachments()
        {
            return Attachments;
        }
        /// <summary>
        /// Sets this item and every dependent to State. It sets NeedsFulltextIndexUpdate true for
        /// any state other than Unchanged, then recurses into children. ToList iterates snapshots
        /// of each collection.
        /// </summary>
        public override void SetState(NFEntityState State)
        {
            this.State = State;

            if (State == NFEntityState.Unchanged)
                NeedsFulltextIndexUpdate = false;
            else
                NeedsFulltextIndexUpdate = true;

            foreach (NFAnnotation Annotation in Annotations.ToList())
            {
                Annotation.State = State;
                if (State == NFEntityState.Unchanged)
                    Annotation.NeedsFulltextIndexUpdate = false;
                else
                    Annotation.NeedsFulltextIndexUpdate = true;
            }

            foreach (NFAuthorizationContext AuthorizationContext in AuthorizationContexts.ToList())
            {
                AuthorizationContext.State = State;
                if (State == NFEntityState.Unchanged)
                    AuthorizationContext.NeedsFulltextIndexUpdate = false;
                else
                    AuthorizationContext.NeedsFulltextIndexUpdate = true;
            }

            foreach (NFTag Tag in Tags.ToList())
            {
                Tag.State = State;
                if (State == NFEntityState.Unchanged)
                    Tag.NeedsFulltextIndexUpdate = false;
                else
                    Tag.NeedsFulltextIndexUpdate = true;
            }

            foreach (NFRecord Record in Records.ToList())
            {
                Record.State = State;
                if (State == NFEntityState.Unchanged)
                    Record.NeedsFulltextIndexUpdate = false;
                else
                    Record.NeedsFulltextIndexUpdate = true;
            }

            foreach (NFAttachment Attachment in Attachments.ToList())
            {
                Attachment.State = State;
                if (State == NFEntityState.Unchanged)
                    Attachment.NeedsFulltextIndexUpdate = false;
                else
                    Attachment.NeedsFulltextIndexUpdate = true;
            }

            foreach (NFListItem Child in Children.ToList())
                Child.SetState(State);

        }

        /// <summary>
        /// Assigns a fresh Id and project to this item and its whole subtree, recording old-to-new
        /// pairs in OldNewGuidMap. Dictionary.Add throws if an old id is already mapped.
        /// Annotations, authorization contexts and attachments get new ids here without map
        /// entries, while tags, records and children add their own.
        /// </summary>
        public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
        {
            Guid OldId = Id;
            CreateNewId();
            MyProjectId = ProjectGuid;
            OldNewGuidMap.Add(OldId, Id);

            foreach (NFAnnotation Annotation in Annotations.ToList())
            {
                Annotation.CreateNewId();
                Annotation.MyProjectId = ProjectGuid;
                Annotation.ListItemId = Id;
            }

            foreach (NFAuthorizationContext AuthorizationContext in AuthorizationContexts.ToList())
            {
                AuthorizationContext.CreateNewId();
                AuthorizationContext.MyProjectId = ProjectGuid;
                AuthorizationContext.ListItemId = Id;
            }

            foreach (NFAttachment Attachment in Attachments.ToList())
            {
                Attachment.CreateNewId();
                Attachment.MyProjectId = ProjectGuid;
                Attachment.ListItemId = Id;
            }

            foreach (NFTag Tag in Tags.ToList())
            {
                Tag.CreateNewIds(ProjectGuid, OldNewGuidMap);
                Tag.ListItemId = Id;
            }

            foreach (NFRecord Record in Records.ToList())
            {
                Record.CreateNewIds(ProjectGuid, OldNewGuidMap);
                Record.ListItemId = Id;
            }

            foreach (NFListItem Child in Children.ToList())
            {
                Child.CreateNewIds(ProjectGuid, OldNewGuidMap);
                // Only the id is refreshed. The ListItemParent reference already points to this
                // object.
                Child.ListItemParentId = Id;
            }
        }
        /// <summary>
        /// Meant to run after CreateNewIds has filled the map for the whole copied tree. A
        /// LinkedToId that is not in the map keeps its value. Only children are visited, not tags
        /// or records.
        /// </summary>
        public override void UpdateLinkIds(Dictionary<Guid, Guid> OldNewGuidMap)
        {
            if (IsLink && OldNewGuidMap.ContainsKey(LinkedToId))
                LinkedToId = OldNewGuidMap[LinkedToId];

            foreach (NFListItem Child in Children.ToList())
                Child.UpdateLinkIds(OldNewGuidMap);
        }

        /// <summary>
        /// Depth-first search: first this item, then each child's subtree, then annotations,
        /// attachments, tags and records. The first match wins. FoundObject starts as null for
        /// every call.
        /// </summary>
        public override bool FindDomainObject(Guid ObjectGuid, out NFDomainObject FoundObject)
        {
            FoundObject = null;

            if (Id == ObjectGuid)
            {
                FoundObject = this;
                return true;
            }

            foreach (NFListItem Child in Children)
                if (Child.FindDomainObject(ObjectGuid, out FoundObject))
                    return true;

            foreach (NFAnnotation Annotation in Annotations)
                if (Annotation.FindDomainObject(ObjectGuid, out FoundObject))
                    return true;

            foreach (NFAttachment Attachment in Attachments)
                if (Attachment.FindDomainObject(ObjectGuid, out FoundObject))
                    return true;

            foreach (NFTag Tag in Tags)
                if (Tag.FindDomainObject(ObjectGuid, out FoundObject))
                    return true;

            foreach (NFRecord Record in Records)
                if (Record.FindDomainObject(ObjectGuid, out FoundObject))
                    return true;

            return false;
        }

        /// <summary>
        /// Prefixes a type header line to the base text.
        /// </summary>
        public override string ToString()
        {
            string OutString = "";

            OutString += "\n[NFListItem]";

            OutString += base.ToString();

            return OutString;
        }

        /// <summary>
        /// Identity is by Id alone. Collection Contains uses this through
        /// EqualityComparer&lt;T&gt;.Default, so AddChild treats a different object with the same
        /// Id as already present.
        /// </summary>
        public bool Equals(NFListItem other)
        {
            if (other == null) return false;

            return this.Id == other.Id;
        }

        /// <summary>
        /// Yields no results, so validation of this item always passes.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            yield break;
        }

        #endregion
    }
}

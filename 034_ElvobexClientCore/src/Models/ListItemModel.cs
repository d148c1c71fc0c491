/*
 * Models a list item in a project's node tree: it hangs under a structure node, a table cell or
 * another list item, and owns child list items plus dependent annotations, attachments, custom
 * entities and tags. The add methods, Initialize, RefreshParentReferences and CreateNewIds keep
 * back-references, parent ids and path lists in step, the last three by walking the whole subtree.
 * AddChild (when renumbering) and RemoveChild shift sibling SortIndex values. An item can be
 * cloned shallow or deep, merged from another list item or a structure node, or turned into a
 * structure node. CreateNewIds fills an old-to-new id map that UpdateLinkIds then uses to redirect
 * links.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class ListItemModel : NodeModel, IEquatable<ListItemModel>
    {
        private bool _Disposed;

        /// <summary>
        /// EntityType is fixed here, and Children and Attachments start as empty collections, so
        /// the add methods can be called at once.
        /// </summary>
        public ListItemModel()
        {
            EntityType = EntityType.ListItem;
            Children = new ObservableCollection<ListItemModel>();
            Attachments = new ObservableCollection<AttachmentModel>();
        }

        /// <summary>
        /// Hides the base factory. Initialize runs with a new id before the timestamp and project
        /// id are set, so the item starts with the standard list item category and belongs to
        /// projectId.
        /// </summary>
        public new static ListItemModel CreateInstance(Guid projectId)
        {
            var inst = new ListItemModel
            {
                Category = "ListItem_Standard"
            };
            inst.Initialize();
            inst.Temporal.ReferencedOn = DateTime.Now;
            inst.MyProjectId = projectId;
            return inst;
        }

        [DataMember]
        public ObservableCollection<ListItemModel> Children { get; set; }

        [DataMember]
        public virtual ListItemModel ListItemParent { get; set; }

        [DataMember]
        public Guid? ListItemParentId { get; set; }

        [DataMember]
        public virtual RelationColumnModel RelationColumn { get; set; }

        [DataMember]
        public Guid? RelationColumnId { get; set; }

        [DataMember]
        public virtual StructureNodeModel StructureNode { get; set; }

        [DataMember]
        public Guid? StructureNodeId { get; set; }

        [DataMember]
        public virtual TableCellModel TableCell { get; set; }

        [DataMember]
        public Guid? TableCellId { get; set; }

        /// <summary>
        /// Marked IgnoreDataMember, so it is not part of the data contract.
        /// </summary>
        [IgnoreDataMember]
        public int TableCellSortIndex { get; set; }

        /// <summary>
        /// An annotation already in the list keeps its current links and is not added twice; the
        /// returned count is the list size either way. Attachments, custom entities and tags follow
        /// the same pattern below.
        /// </summary>
        public override int AddAnnotation(AnnotationModel annotation)
        {
            if (!Annotations.Contains(annotation))
            {
                annotation.ListItem = this;
                annotation.ListItemId = Id;
                annotation.RefreshPathLists();
                Annotations.Add(annotation);
            }

            return Annotations.Count;
        }

        public override int AddAttachment(AttachmentModel attachment)
        {
            if (!Attachments.Contains(attachment))
            {
                attachment.ListItem = this;
                attachment.ListItemId = Id;
                attachment.RefreshPathLists();
                Attachments.Add(attachment);
            }

            return Attachments.Count;
        }

        /// <summary>
        /// Children.Contains compares through Equals(ListItemModel), i.e. by Id, so another
        /// instance with the same Id counts as already present and is not inserted. With
        /// renumbering, an index inside the list inserts there with SortIndex index + 1 and shifts
        /// every later non-negative SortIndex up by one: children 1,2,3 plus AddChild(x, 1) give 1,
        /// 2 (x), 3, 4. Any other index, including -1 and Count, appends with SortIndex Count + 1.
        /// </summary>
        public int AddChild(ListItemModel item, int index = -1, bool updateSortIndex = true)
        {
            if (!Children.Contains(item))
            {
                if (updateSortIndex)
                {
                    if (index >= 0 && index < Children.Count)
                    {
                        if (item.SortIndex != index + 1)
                        {
                            item.SortIndex = index + 1;
                            item.Modified();
                        }

                        Children.Insert(index, item);
                        for (var i = index + 1; i < Children.Count; i++)
                        {
                            if (Children[i].SortIndex >= 0)
                            {
                                Children[i].SortIndex++;
                                Children[i].Modified();
                            }
                        }
                    }
                    else
                    {
                        if (item.SortIndex != Children.Count + 1)
                        {
                            item.SortIndex = Children.Count + 1;
                            item.Modified();
                        }

                        Children.Add(item);
                    }
                }
                else
                {
                    // Without renumbering, the item gets SortIndex index + 1 (with the default
                    // index -1 it keeps its own) and goes in before the first child with a higher
                    // SortIndex, or at the end. Siblings keep their SortIndex, so duplicates can
                    // appear.
                    if (index >= 0)
                    {
                        item.SortIndex = index + 1;
                    }
                    var insertIndex = Children.Count;
                    for (var i = 0; i < Children.Count; i++)
                    {
                        if (Children[i].SortIndex > item.SortIndex)
                        {
                            insertIndex = i;
                            break;
                        }
                    }

                    Children.Insert(insertIndex, item);
                }
            }

            // These links are reset even when the item was already a child. With the structure
            // node link cleared, GetParent returns the table cell if one is set, else this item.
            // The path refresh comes last because CreatePathList walks GetParent.
            item.StructureNode = null;
            item.StructureNodeId = null;
            item.ListItemParent = this;
            item.ListItemParentId = Id;
            item.RefreshPathLists();
            return Children.Count;
        }

        public override int AddCustomEntity(CustomEntityModel customEntity)
        {
            if (!CustomEntities.Contains(customEntity))
            {
                customEntity.ListItem = this;
                customEntity.ListItemId = Id;
                customEntity.RefreshPathLists();
                CustomEntities.Add(customEntity);
            }

            return CustomEntities.Count;
        }

        public override int AddTag(TagModel tag)
        {
            if (!Tags.Contains(tag))
            {
                tag.ListItem = this;
                tag.ListItemId = Id;
                tag.RefreshPathLists();
                Tags.Add(tag);
            }

            return Tags.Count;
        }

        /// <summary>
        /// Builds a structure node in the same project from this item's node data, with SyncGroup
        /// cleared. File and hyperlink categories are kept; standard list and structure categories
        /// become StructureNode_Standard and keep a _SyncCopy suffix, e.g.
        /// ListItem_Standard_SyncCopy becomes StructureNode_Standard_SyncCopy. Children are
        /// converted recursively with deep left on. Each dependent is added through its CreateClone
        /// rather than moved.
        /// </summary>
        public StructureNodeModel ConvertToStructureNode(bool deep = true)
        {
            var sm = StructureNodeModel.CreateInstance(MyProjectId, true);
            sm.CopyFrom(this);
            sm.SyncGroup = Guid.Empty;

            if (!Category.StartsWith("$FILE:") && !Category.StartsWith("ElvobexHyperlink"))
            {
                if (Category.StartsWith("StructureNode", StringComparison.OrdinalIgnoreCase) ||
                    Category.StartsWith("_StructureNode", StringComparison.OrdinalIgnoreCase) ||
                    Category.StartsWith("ListItem", StringComparison.OrdinalIgnoreCase) ||
                    Category.StartsWith("_ListItem", StringComparison.OrdinalIgnoreCase))
                {
                    sm.Category = "StructureNode_Standard";
                }

                if (Category.EndsWith("_SyncCopy") && !sm.Category.EndsWith("_SyncCopy"))
                {
                    sm.Category += "_SyncCopy";
                }
            }

            if (deep)
            {
                foreach (var item in Children)
                {
                    sm.AddChild(item.ConvertToStructureNode());
                }
            }

            foreach (var note in Annotations)
            {
                sm.AddAnnotation(note.CreateClone());
            }

            foreach (var attachment in Attachments)
            {
                sm.AddAttachment(attachment.CreateClone());
            }

            foreach (var customEntity in CustomEntities)
            {
                sm.AddCustomEntity(customEntity.CreateClone());
            }

            foreach (var auth in Authorizations)
            {
                sm.AddAuthorization(auth.CreateClone());
            }

            foreach (var extref in ExternalReferences)
            {
                sm.AddExternalReference(extref.CreateClone());
            }

            foreach (var tag in Tags)
            {
                sm.AddTag(tag.CreateClone());
            }

            return sm;
        }

        /// <summary>
        /// Node data comes from the NodeModel overload. Annotations, attachments and custom
        /// entities are overwritten only at positions both lists have, and they get the source
        /// objects themselves, not copies. Source entries beyond this list's length are dropped,
        /// and this list's extra entries stay. Tags are first padded with new tags through AddTag,
        /// so every source tag finds a place. For example, with one own tag and three source tags,
        /// two new tags are added and then all three positions are replaced.
        /// </summary>
        public void CopyFrom(ListItemModel listItem)
        {
            if (listItem == null)
            {
                return;
            }

            CopyFrom((NodeModel) listItem);

            // Merge annotations
            for (var i = 0; i < listItem.Annotations.Count; i++)
            {
                if (Annotations.Count > i)
                {
                    Annotations[i] = listItem.Annotations[i];
                }
            }

            // Merge attachments
            for (var i = 0; i < listItem.Attachments.Count; i++)
            {
                if (Attachments.Count > i)
                {
                    Attachments[i] = listItem.Attachments[i];
                }
            }

            // Merge customEntities
            for (var i = 0; i < listItem.CustomEntities.Count; i++)
            {
                if (CustomEntities.Count > i)
                {
                    CustomEntities[i] = listItem.CustomEntities[i];
                }
            }

            // Merge tags
            for (var i = listItem.Tags.Count - Tags.Count; i > 0; i--)
            {
                AddTag(TagModel.CreateInstance(MyProjectId));
            }

            for (var i = 0; i < listItem.Tags.Count; i++)
            {
                if (Tags.Count > i)
                {
                    Tags[i] = listItem.Tags[i];
                }
            }
        }

        /// <summary>
        /// Same merge rules as the ListItemModel overload, taking the values from a structure node.
        /// </summary>
        public void CopyFrom(StructureNodeModel structureNode)
        {
            if (structureNode == null)
            {
                return;
            }

            CopyFrom((NodeModel) structureNode);

            // Merge annotations
            for (var i = 0; i < structureNode.Annotations.Count; i++)
            {
                if (Annotations.Count > i)
                {
                    Annotations[i] = structureNode.Annotations[i];
                }
            }

            // Merge attachments
            for (var i = 0; i < structureNode.Attachments.Count; i++)
            {
                if (Attachments.Count > i)
                {
                    Attachments[i] = structureNode.Attachments[i];
                }
            }

            // Merge customEntities
            for (var i = 0; i < structureNode.CustomEntities.Count; i++)
            {
                if (CustomEntities.Count > i)
                {
                    CustomEntities[i] = structureNode.CustomEntities[i];
                }
            }

            // Merge tags
            for (var i = structureNode.Tags.Count - Tags.Count; i > 0; i--)
            {
                AddTag(TagModel.CreateInstance(MyProjectId));
            }

            for (var i = 0; i < structureNode.Tags.Count; i++)
            {
                if (Tags.Count > i)
                {
                    Tags[i] = structureNode.Tags[i];
                }
            }
        }

        /// <summary>
        /// The deep path copies the object graph with DeepClone and then only re-initializes and
        /// detaches it. The shallow path starts from MemberwiseClone, which shares every reference,
        /// so each collection is replaced. Children start empty, and authorizations and external
        /// references are always cloned. The other dependents are cloned only when withDependencies
        /// is set.
        /// </summary>
        public override NodeModel CreateClone(bool deepClone = false,
            bool withDependencies = true,
            bool initialize = true,
            bool newIds = true,
            bool setParentNull = true,
            bool checkStateofDependencies = false)
        {
            if (deepClone)
            {
                var inst = this.DeepClone();
                if (initialize)
                {
                    inst.Initialize(newIds);
                }

                if (setParentNull)
                {
                    inst.StructureNode = null;
                    inst.StructureNodeId = null;
                    inst.ListItemParent = null;
                    inst.ListItemParentId = null;
                }

                return inst;
            }
            else
            {
                var inst = MemberwiseClone() as ListItemModel;
                if (setParentNull)
                {
                    inst.StructureNode = null;
                    inst.StructureNodeId = null;
                    inst.ListItemParent = null;
                    inst.ListItemParentId = null;
                }

                inst.Children = new ObservableCollection<ListItemModel>();
                inst.Authorizations = new ObservableCollection<AuthorizationModel>();
                foreach (var auth in Authorizations)
                {
                    inst.Authorizations.Add(auth.CreateClone());
                }

                inst.ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
                foreach (var extref in ExternalReferences)
                {
                    inst.ExternalReferences.Add(extref.CreateClone());
                }

                inst.Annotations = new ObservableCollection<AnnotationModel>();
                if (withDependencies)
                {
                    foreach (var note in Annotations)
                    {
                        // With checkStateofDependencies only dependents whose State is not
                        // Unchanged are kept: of three annotations where one is modified, the
                        // clone gets one.
                        if (!checkStateofDependencies || note.State != EntityState.Unchanged)
                        {
                            inst.Annotations.Add(note.CreateClone(deepClone, initialize, newIds, setParentNull));
                        }
                    }
                }

                inst.CustomEntities = new ObservableCollection<CustomEntityModel>();
                if (withDependencies)
                {
                    foreach (var customEntity in CustomEntities)
                    {
                        if (!checkStateofDependencies || customEntity.State != EntityState.Unchanged)
                        {
                            inst.CustomEntities.Add(customEntity.CreateClone(deepClone, initialize, newIds,
                                setParentNull));
                        }
                    }
                }

                inst.Attachments = new ObservableCollection<AttachmentModel>();
                if (withDependencies)
                {
                    foreach (var attachment in Attachments)
                    {
                        if (!checkStateofDependencies || attachment.State != EntityState.Unchanged)
                        {
                            inst.Attachments.Add(attachment.CreateClone(deepClone, initialize, newIds,
                                setParentNull));
                        }
                    }
                }

                inst.Tags = new ObservableCollection<TagModel>();
                if (withDependencies)
                {
                    foreach (var tag in Tags)
                    {
                        if (!checkStateofDependencies || tag.State != EntityState.Unchanged)
                        {
                            inst.Tags.Add(tag.CreateClone(deepClone, initialize, newIds, setParentNull));
                        }
                    }
                }

                inst.Category = Category;
                inst.IsVisible = IsVisible;

                // Initialize runs last, so the cloned dependents are linked back to the clone and
                // are themselves initialized with the same newIds flag.
                if (initialize)
                {
                    inst.Initialize(newIds);
                }

                return inst;
            }
        }

        /// <summary>
        /// Gives this item a new id and records old to new in oldNewGuidMap; Dictionary.Add throws
        /// if the old id is already a key. The whole subtree is renumbered the same way, and each
        /// child and dependent takes the new id as its parent id before its path is rebuilt. The
        /// loops iterate over ToList snapshots, so they stay valid if a collection changes during
        /// the recursion.
        /// </summary>
        public override void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
        {
            var oldId = Id;
            CreateNewId();
            MyProjectId = projectGuid;
            oldNewGuidMap.Add(oldId, Id);
            foreach (var li in Children.ToList())
            {
                li.CreateNewIds(projectGuid, oldNewGuidMap);
                li.ListItemParentId = Id;
                li.CreatePathList();
            }

            foreach (var no in Annotations.ToList())
            {
                no.CreateNewIds(projectGuid, oldNewGuidMap);
                no.ListItemId = Id;
                no.CreatePathList();
            }

            foreach (var at in Attachments.ToList())
            {
                at.CreateNewIds(projectGuid, oldNewGuidMap);
                at.ListItemId = Id;
                at.CreatePathList();
            }

            foreach (var ce in CustomEntities.ToList())
            {
                ce.CreateNewIds(projectGuid, oldNewGuidMap);
                ce.ListItemId = Id;
                ce.CreatePathList();
            }

            foreach (var ag in Tags.ToList())
            {
                ag.CreateNewIds(projectGuid, oldNewGuidMap);
                ag.ListItemId = Id;
                ag.CreatePathList();
            }
        }

        /// <summary>
        /// Without an argument, this item's PathAsList is rebuilt from its ancestors only, root
        /// first, and does not contain the item itself. When a child passes its list, the ancestors
        /// are added first and then ("LI", Id). For structure node S, list item A under it and B
        /// under A, B's path holds whatever S adds, followed by ("LI", A.Id). A read-only
        /// PathAsList is replaced instead of cleared.
        /// </summary>
        public override void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
        {
            if (pathList == null)
            {
                if (PathAsList.IsReadOnly)
                {
                    PathAsList = new List<Tuple<string, Guid>>();
                }
                else
                {
                    PathAsList.Clear();
                }

                var parent = GetParent();
                parent?.CreatePathList(PathAsList);
            }
            else
            {
                var parent = GetParent();
                parent?.CreatePathList(pathList);
                pathList.Add(new Tuple<string, Guid>("LI", Id));
            }
        }

        /// <summary>
        /// Identity is the Id alone, so two separate instances with the same Id are equal.
        /// </summary>
        public bool Equals(ListItemModel other)
        {
            return other != null && Id.Equals(other.Id);
        }

        /// <summary>
        /// Tries the base lookup first, then searches the child subtrees depth-first in list order
        /// and stops at the first hit; null children are skipped.
        /// </summary>
        public override bool FindDomainObject(Guid objectGuid, EntityType entityType,
            out DomainObjectModel foundObject)
        {
            if (base.FindDomainObject(objectGuid, entityType, out foundObject))
            {
                return true;
            }

            foreach (var li in Children)
            {
                if (li != null && li.FindDomainObject(objectGuid, entityType, out foundObject))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Appends to the caller's list without clearing it: this item's attachments come first,
        /// then each child subtree in order.
        /// </summary>
        public void GetAttachmentsRecursive(List<AttachmentModel> attachmentList)
        {
            attachmentList.AddRange(Attachments);
            foreach (var li in Children)
            {
                li.GetAttachmentsRecursive(attachmentList);
            }
        }

        /// <summary>
        /// Both traversals are lazy iterators over the live Children collections, so changing a
        /// Children list during enumeration makes the enumerator throw. For A with children B
        /// (whose child is C) and D, post-order yields C, B, D, A and pre-order yields A, B, C, D.
        /// </summary>
        public IEnumerable<ListItemModel> GetNodesPostOrder() => TraversePostOrder(this);

        static IEnumerable<ListItemModel> TraversePostOrder(ListItemModel parent)
        {
            foreach (var child in parent.Children)
            {
                foreach (var f in TraversePostOrder(child))
                {
                    yield return f;
                }
            }

            yield return parent;
        }

        public IEnumerable<ListItemModel> GetNodesPreOrder() => TraversePreOrder(this);

        static IEnumerable<ListItemModel> TraversePreOrder(ListItemModel parent)
        {
            yield return parent;
            foreach (var child in parent.Children)
            {
                foreach (var f in TraversePreOrder(child))
                {
                    yield return f;
                }
            }
        }

        /// <summary>
        /// A structure node wins over a table cell, and a table cell over a parent list item; the
        /// result is null when none is set.
        /// </summary>
        public override DomainObjectModel GetParent()
        {
            if (StructureNode != null)
            {
                return StructureNode;
            }

            if (TableCell != null)
            {
                return TableCell;
            }

            return ListItemParent;
        }

        /// <summary>
        /// Walks up through ListItemParent only, until some item has a structure node. A chain that
        /// ends at an item under a table cell yields null.
        /// </summary>
        public StructureNodeModel GetParentStructureNode()
        {
            if (StructureNode != null)
            {
                return StructureNode;
            }

            var listItemParent = ListItemParent;
            while (listItemParent != null)
            {
                if (listItemParent.StructureNode != null)
                {
                    return listItemParent.StructureNode;
                }

                listItemParent = listItemParent.ListItemParent;
            }

            return null;
        }

        /// <summary>
        /// The base runs first so that Id is final before it is written into dependents and
        /// children. Children recurse, so the whole subtree is initialized with the same newId flag
        /// and relinked to its parents.
        /// </summary>
        public override void Initialize(bool newId = true)
        {
            base.Initialize(newId);
            foreach (var no in Annotations)
            {
                no.Initialize(newId);
                no.ListItemId = Id;
                no.ListItem = this;
            }

            foreach (var ce in CustomEntities)
            {
                ce.Initialize(newId);
                ce.ListItemId = Id;
                ce.ListItem = this;
            }

            foreach (var ag in Tags)
            {
                ag.Initialize(newId);
                ag.ListItemId = Id;
                ag.ListItem = this;
            }

            foreach (var att in Attachments)
            {
                att.Initialize(newId);
                att.ListItemId = Id;
                att.ListItem = this;
            }

            foreach (var li in Children)
            {
                li.Initialize(newId);
                li.ListItemParentId = Id;
                li.ListItemParent = this;
            }
        }

        /// <summary>
        /// Only re-sets links, never ids: dependents point back here, and the parent link matching
        /// parentModel's EntityType is set. Other entity types are ignored, and the other parent
        /// links are not cleared. Children recurse with this item as their parent.
        /// </summary>
        public override void RefreshParentReferences(DomainObjectModel parentModel = null)
        {
            foreach (var no in Annotations)
            {
                no.ListItem = this;
                no.ListItemId = Id;
            }

            foreach (var att in Attachments)
            {
                att.ListItem = this;
                att.ListItemId = Id;
            }

            foreach (var ce in CustomEntities)
            {
                ce.ListItem = this;
                ce.ListItemId = Id;
            }

            foreach (var ag in Tags)
            {
                ag.ListItem = this;
                ag.ListItemId = Id;
            }

            if (parentModel != null)
            {
                switch (parentModel.EntityType)
                {
                    case EntityType.StructureNode:
                        StructureNode = (StructureNodeModel) parentModel;
                        StructureNodeId = parentModel.Id;
                        break;
                    case EntityType.ListItem:
                        ListItemParent = (ListItemModel) parentModel;
                        ListItemParentId = parentModel.Id;
                        break;
                    case EntityType.TableCell:
                        TableCell = (TableCellModel) parentModel;
                        TableCellId = parentModel.Id;
                        break;
                }
            }

            foreach (var li in Children)
            {
                li.RefreshParentReferences(this);
            }
        }

        /// <summary>
        /// Rebuilds the path lists of the whole subtree: this item first, then children and all
        /// dependents.
        /// </summary>
        public override void RefreshPathLists()
        {
            CreatePathList();
            foreach (var li in Children.ToList())
            {
                li.RefreshPathLists();
            }

            foreach (var no in Annotations.ToList())
            {
                no.RefreshPathLists();
            }

            foreach (var at in Attachments.ToList())
            {
                at.RefreshPathLists();
            }

            foreach (var ce in CustomEntities.ToList())
            {
                ce.RefreshPathLists();
            }

            foreach (var ag in Tags.ToList())
            {
                ag.RefreshPathLists();
            }
        }

        /// <summary>
        /// Annotations take the SyncGroup of their own item. Each child passes down its own
        /// SyncGroup, not this item's, and no list item's SyncGroup is changed.
        /// </summary>
        public void RefreshSyncGroupIdInDescendants()
        {
            foreach (var note in Annotations)
            {
                note.SyncGroup = SyncGroup;
            }

            foreach (var item in Children)
            {
                item.RefreshSyncGroupIdInDescendants();
            }
        }

        /// <summary>
        /// Returns the former position, or -1 if the item is absent. Later siblings with a
        /// non-negative SortIndex move down by one, so 1,2,3,4 minus the second gives 1,2,3. Only
        /// ListItemParent is cleared; ListItemParentId and the removed item's path list keep their
        /// old values.
        /// </summary>
        public int RemoveChild(ListItemModel item)
        {
            var retVal = -1;
            if (Children.Contains(item))
            {
                retVal = Children.IndexOf(item);
                Children.Remove(item);
                for (var i = retVal; i < Children.Count; i++)
                {
                    if (Children[i].SortIndex >= 0)
                    {
                        Children[i].SortIndex--;
                        Children[i].Modified();
                    }
                }

                item.ListItemParent = null;
            }

            return retVal;
        }

        /// <summary>
        /// Children are updated recursively; dependents only get the field set, without recursing
        /// into them.
        /// </summary>
        public override void SetMyProjectId(Guid projectGuid)
        {
            MyProjectId = projectGuid;
            foreach (var li in Children.ToList())
            {
                li.SetMyProjectId(projectGuid);
            }

            foreach (var no in Annotations.ToList())
            {
                no.MyProjectId = projectGuid;
            }

            foreach (var at in Attachments.ToList())
            {
                at.MyProjectId = projectGuid;
            }

            foreach (var ce in CustomEntities.ToList())
            {
                ce.MyProjectId = projectGuid;
            }

            foreach (var ag in Tags.ToList())
            {
                ag.MyProjectId = projectGuid;
            }
        }

        /// <summary>
        /// Prepends a header line to the base text.
        /// </summary>
        public override string ToString()
        {
            var bld = "";
            bld += "\n[ListItemModel]";
            bld += base.ToString();
            return bld;
        }

        /// <summary>
        /// Redirects this item's link only if its target is a key of the map filled by
        /// CreateNewIds. Links into a renumbered subtree thus follow the copies, while links
        /// elsewhere stay. Only child list items are visited, not dependents.
        /// </summary>
        public override void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
        {
            if (IsLink && oldNewGuidMap.ContainsKey(LinkedToId))
            {
                LinkedToId = oldNewGuidMap[LinkedToId];
            }

            foreach (var listItem in Children.ToList())
            {
                listItem.UpdateLinkIds(oldNewGuidMap);
            }
        }

        /// <summary>
        /// Holds no resources of its own; marks itself as disposed and hands on to the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;

            base.Dispose(disposing);
        }
    }
}

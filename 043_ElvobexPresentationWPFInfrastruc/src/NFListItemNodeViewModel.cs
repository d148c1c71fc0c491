/*
 * Tree-node view model for a list item in the project structure tree, keeping the view's Children
 * collection and the underlying NFListItem's Children in the same order. Expanding or selecting
 * the node runs LoadNextLevel, which calls LoadAndAddChildren to replace the dummy child with one
 * view model per child item, read from the repository or from the item already in memory.
 * AddChild, RemoveChild and ReOrderChild change the model list first, then renumber every
 * sibling's SortIndex from 1, mark them modified and save them in one repository call. Attachment
 * methods save or delete through the repository first and update the in-memory item and its
 * category only after that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Elvobex.Common;
using Telerik.Windows.Controls.GridView;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Every instance is a leaf-capable node over one NFListItem. A link node is built over the
    /// master item and keeps the link item separately.
    /// </summary>
    public sealed class NFListItemNodeViewModel : NFTreeNodeViewModel
    {
        private bool _Disposed = false;

        /// <summary>
        /// The constructor ends with ChildrenLoaded true, so the first LoadAndAddChildren reads the
        /// item's in-memory Children instead of querying the repository.
        /// </summary>
        public NFListItemNodeViewModel(INFProjectStructureViewModel ProjectStructureViewModel, NFTreeNodeViewModel ParentVM, NFListItem ListItem, bool AsLink = false, NFListItem linkItem = null, bool IsNewNode = false)
            : base(ProjectStructureViewModel, ParentVM, ListItem, true, AsLink, linkItem, IsNewNode)
        {
            NodeType = NFDomainObjectType.ListItem;
            RelationColumnsLoaded = false;
            ListItemsLoaded = false;
            this.ListItem = ListItem;
            ChildrenLoaded = true;
            RelationColumnsLoaded = true;
            ListItemsLoaded = true;
        }

        /// <summary>
        /// Always forwards to the base Dispose and sets _Disposed, whatever its value was.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._Disposed)
            {
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #region properties

        private NFListItem _ListItem;

        /// <summary>
        /// Setting a different item also sets the base Node, so GetNode and the base class refer to
        /// the same object.
        /// </summary>
        public NFListItem ListItem
        {
            get
            {
                return _ListItem;
            }
            set
            {
                if (value != _ListItem)
                {
                    Node = value;
                    _ListItem = value;
                    RaisePropertyChanged(() => ListItem);
                }
            }
        }

        /// <summary>
        /// Displays the sort position before the title, e.g. SortIndex 3 and title "Claim" give
        /// "[3]  Claim". Setting it writes only the title through to the item.
        /// </summary>
        public string Title
        {
            get
            {
                return "[" + ListItem.SortIndex.ToString() + "]  " + ListItem.Title;
            }
            set
            {
                if (ListItem != null)
                {
                    ListItem.Title = value;
                    RaisePropertyChanged(() => Title);
                }
            }
        }

        /// <summary>
        /// Passes straight through to the item's ReferencedOn. The setter ignores the value when no
        /// item is set.
        /// </summary>
        public DateTime? ReferencedOn
        {
            get
            {
                return ListItem.ReferencedOn;
            }
            set
            {
                if (ListItem != null)
                {
                    ListItem.ReferencedOn = value;
                    RaisePropertyChanged(() => ReferencedOn);
                }
            }
        }
        #endregion

        /// <summary>
        /// Marks every descendant Deleted, depth first, but leaves ParentNode's own state as it is.
        /// It loops over a ToList copy of each Children collection.
        /// </summary>
        private void DeleteStateRecursive(NFStructureNode ParentNode)
        {
            foreach (NFStructureNode sn in ParentNode.Children.ToList())
            {
                sn.State = NFEntityState.Deleted;
                DeleteStateRecursive(sn);
            }
        }

        /// <summary>
        /// Maps an attachment type to a category name. For Elvobex attachments the document is
        /// loaded and the first file's extension gives "$FILE:" plus that extension, e.g. "$FILE:"
        /// followed by a PDF extension. A missing document or one with no files falls back to
        /// "StructureNode_Standard".
        /// </summary>
        private string GetCategoryString(NFAttachment Attachment)
        {
            switch ((NFAttachmentType)Attachment.AttachmentType)
            {
                case NFAttachmentType.Http:
                    return "Http";
                case NFAttachmentType.JurisOnline:
                    return "JurisOnline";
                case NFAttachmentType.JurisOffline:
                    return "JurisOffline";
                case NFAttachmentType.Elvobex:
                    NFDocument nfDocument = ProjectStructureViewModel.RepositoryService.GetDocument(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, Attachment.DocumentId, true, true, true);
                    if (nfDocument != null && nfDocument.Files.Any())
                    {
                        return "$FILE:" + nfDocument.Files[0].Extension;
                    }
                    else
                    {
                        return "StructureNode_Standard";
                    }
                default:
                    return "StructureNode_Standard";
            }
        }

        public override NFNode GetNode()
        {
            return _ListItem;
        }

        /// <summary>
        /// Both branches differ only in the flag passed to GetFullCategoryName, which is true
        /// exactly when the node is a link.
        /// </summary>
        public override void Refresh()
        {
            if (IsLink)
            {
                Category = this.ProjectStructureViewModel.SystemService.GetCategory(this.GetNode().DomainObjectType, this.GetNode().GetFullCategoryName(true));
            }
            else
            {
                Category = this.ProjectStructureViewModel.SystemService.GetCategory(this.GetNode().DomainObjectType, this.GetNode().GetFullCategoryName(false));
            }
        }

        /// <summary>
        /// Empties both the model's and the view's children and puts back the dummy child. With all
        /// loaded flags false, the next LoadAndAddChildren queries the repository again.
        /// </summary>
        public override void Reset()
        {
            this._ListItem.Children.Clear();
            ChildrenLoaded = false;
            RelationColumnsLoaded = false;
            ListItemsLoaded = false;
            this.Children.Clear();
            this.Children.Add(NFTreeNodeViewModel.DummyChild);
            IsExpanded = false;
        }

        /// <summary>
        /// Acts only while the structure view model has selection events switched on, and only on
        /// selection. Deselection does nothing here.
        /// </summary>
        public override void SelectionChanged(bool Selected)
        {
            if (this.ProjectStructureViewModel.SelectionEvents)
            {
                if (Selected)
                {
                    // The current annotation is saved before anything else reacts to the new
                    // selection.
                    this.ProjectStructureViewModel.InfrastructureClientService.SaveCurrentAnnotation(true, false, false);
                    if (!this.ProjectStructureViewModel.InfrastructureClientService.AttachmentDialogIsActive)
                    {
                        // A change of selection is recorded only when another node was selected
                        // before. For link nodes the link's id is used on both sides.
                        if (this.ProjectStructureViewModel.SelectedNodeViewModel != null &&
                           this.ProjectStructureViewModel.SelectedNodeViewModel != this)
                        {
                            Guid NewNodeId = this.IsLink ? this.LinkNode.Id : this.GetNode().Id;
                            Guid OldNodeId = this.ProjectStructureViewModel.SelectedNodeViewModel.IsLink ? this.ProjectStructureViewModel.SelectedNodeViewModel.LinkNode.Id : this.ProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id;
                            this.ProjectStructureViewModel.CommandManager.AddSelectedTreeNodeChangedAction(this.ProjectStructureViewModel.MyStructureItemViewModel, OldNodeId, NewNodeId);
                        }
                        // With the attachment dialog open, children are not loaded, nothing is
                        // published and nothing is sent to the PDF editor. The node still becomes
                        // the selected one below.
                        LoadNextLevel(false);
                        ProjectStructureViewModel.EventAggregator.GetEvent<NFListItemSelectedInTreeEvent>().Publish(this._ListItem);
                        ProjectStructureViewModel.InfrastructureClientService.SendToPdfEditor("_RelationColumnData", this.GetRelationColumnDataString(), true, 10000);
                    }
                    // The node is stored both on this structure view model and in the static
                    // global selection.
                    ProjectStructureViewModel.SelectedNodeViewModel = this;
                    NFProjectStructureViewModel.SelectedViewModelGlobal = this;
                }
            }
        }

        /// <summary>
        /// Returns true straight away when the level is already loaded, unless Force is set.
        /// Otherwise it always returns true after loading.
        /// </summary>
        public override bool LoadNextLevel(bool Force = false)
        {
            if (!Force && NextLevelLoaded)
            {
                return true;
            }
            // The wait cursor stays on when the structure view model is in the middle of
            // Expanding. Only a standalone load clears it at the end.
            Mouse.OverrideCursor = Cursors.Wait;
            LoadAndAddChildren();
            foreach (var child in Children)
            {
                var ChildVM = child as NFListItemNodeViewModel;

                // The flag tested is this node's ListItemsLoaded, not the child's. Here the
                // constructor sets it true and Reset clears it, so grandchildren are fetched from
                // the repository into each child's item only after a Reset.
                if (ChildVM != null && this.ListItemsLoaded == false)
                {
                    foreach (NFListItem li in this.ProjectStructureViewModel.RepositoryService.GetListItemChildren(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, ChildVM.ListItem.Id).ToList())
                    {
                        ChildVM.ListItem.AddChild(li, -1, true);
                    }
                    ChildVM.ListItemsLoaded = true;
                }
            }
            NextLevelLoaded = true;
            if (!ProjectStructureViewModel.Expanding)
            {
                Mouse.OverrideCursor = null;
            }
            return true;
        }

        /// <summary>
        /// Returns 0 without changes when there is no dummy child, since the view children are then
        /// already built. Otherwise it returns the model's child count after the rebuild.
        /// </summary>
        public override int LoadAndAddChildren()
        {
            if (!HasDummyChild)
            {
                return 0;
            }

            Children.Clear();

            List<NFListItem> children = null;
            if (!ChildrenLoaded)
            {
                children = ProjectStructureViewModel.RepositoryService.GetListItemChildren(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._ListItem.Id).ToList();
            }
            else
            {
                // A ToList copy is needed because AddChildItem adds into _ListItem.Children while
                // this loop runs.
                children = this._ListItem.Children.ToList();
            }
            foreach (NFListItem Item in children)
            {
                // A link child needs its master item. That item comes from an existing tree node,
                // else from the same batch of children, else from the repository. A link whose
                // master is not found gets no view model.
                if (Item.IsLink)
                {
                    NFListItem LinkTo = null;

                    //Master-Node schon geladen?
                    NFTreeNodeViewModel tvm = ProjectStructureViewModel.FindTreeNode(Item.LinkedToId, true, false);
                    if (tvm != null)
                    {
                        LinkTo = tvm.GetNode() as NFListItem;
                    }
                    else
                    {
                        LinkTo = children.SingleOrDefault(sn => sn.Id == Item.LinkedToId);
                        if (LinkTo == null)
                        {
                            LinkTo = ProjectStructureViewModel.RepositoryService.GetListItem(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Item.LinkedToId, false, false, true, true, true, false);
                        }
                    }
                    if (LinkTo != null)
                    {
                        AddChildItem(Item, false, false, false, LinkTo, true, false);
                    }
                }
                else
                {
                    // When the item already has a tree node elsewhere, that node's item instance
                    // is reused, so both nodes share one object.
                    NFTreeNodeViewModel tvm = ProjectStructureViewModel.FindTreeNode(Item.Id, true, false);
                    if (tvm != null)
                    {
                        AddChildItem(tvm.GetNode() as NFListItem, false, false, false, null, true, false);
                    }
                    else
                    {
                        AddChildItem(Item, false, false, false, null, true, false);
                    }
                }
            }
            ChildrenLoaded = true;
            return _ListItem.Children.Count;
        }

        /// <summary>
        /// Puts Item into the model list at SortIndex - 1 and, unless saving fails, builds a view
        /// model and places it in Children. Returns null only on a failed save. When Save is false
        /// the result counts as Success.
        /// </summary>
        public override NFTreeNodeViewModel AddChildItem(NFListItem Item, bool ExpandParent = false, bool SelectNewNode = false, bool Save = false, NFListItem MasterItem = null, bool ChangeSortIndex = true, bool IsNewItem = false)
        {
            if (ExpandParent)
            {
                IsExpanded = true;
            }
            _ListItem.AddChild(Item, Item.SortIndex - 1, true);
            // Out-of-range positions go to the end. With 3 view children, SortIndex 0, or 7 when
            // ChangeSortIndex is set, becomes 4.
            if (Item.SortIndex <= 0 || (ChangeSortIndex && Item.SortIndex > this.Children.Count + 1))
            {
                Item.SortIndex = this.Children.Count + 1;
            }
            NFSaveResult SaveResult = NFSaveResult.Success;
            if (Save)
            {
                SaveResult = ProjectStructureViewModel.RepositoryService.SaveListItem(ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, Item, true, null, true, true);
            }
            if (SaveResult == NFSaveResult.Success)
            {
                NFListItemNodeViewModel itemVM = null;
                if (Item.IsLink && MasterItem != null)
                {
                    itemVM = new NFListItemNodeViewModel(ProjectStructureViewModel, this, MasterItem, true, Item, IsNewItem);
                }
                else
                {
                    itemVM = new NFListItemNodeViewModel(ProjectStructureViewModel, this, Item, false, null, IsNewItem);
                }

                // A SortIndex past the current count appends. Otherwise it is a 1-based position,
                // e.g. SortIndex 2 inserts at index 1.
                if (Item.SortIndex >= this.Children.Count + 1)
                {
                    this.Children.Add(itemVM);
                }
                else
                {
                    this.Children.Insert(Item.SortIndex - 1, itemVM);
                }

                // IsExpanded is set false and then true again after the new child is in Children,
                // so the expanded state changes once more with the child present.
                if (ExpandParent)
                {
                    IsExpanded = false;
                    IsExpanded = true;
                }

                if (SelectNewNode)
                {
                    ProjectStructureViewModel.UnselectAll();
                    itemVM.IsSelected = true;
                }
                return itemVM;
            }
            return null;
        }

        /// <summary>
        /// Inserts ChildNode next to an anchor sibling, or appends it when the anchor is null. If
        /// the anchor's item is not among the model children, the method returns with nothing
        /// changed.
        /// </summary>
        public override void AddChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, bool Before = true, bool Save = true)
        {
            List<NFListItem> SaveList = new List<NFListItem>();

            if (BeforeAfterNode != null)
            {
                // The model index is also used for the view insert, which relies on both child
                // lists being in the same order.
                int Index = this.ListItem.Children.IndexOf(BeforeAfterNode.GetNode() as NFListItem);
                if (Index < 0)
                {
                    return;
                }
                if (Before)
                {
                    this.ListItem.AddChild((ChildNode.GetNode() as NFListItem), Index, true);
                }
                else
                {
                    this.ListItem.AddChild((ChildNode.GetNode() as NFListItem), Index + 1, true);
                }

                // All siblings are renumbered from 1 and saved. E.g. A,B,C with anchor B and
                // Before false gives A,B,X,C with SortIndex 1 to 4.
                for (int i = 0; i < this.ListItem.Children.Count; i++)
                {
                    this.ListItem.Children[i].SortIndex = i + 1;
                    this.ListItem.Children[i].State = NFEntityState.Modified;
                    SaveList.Add(this.ListItem.Children[i]);
                }
                if (Children.Contains(ChildNode) == false)
                {
                    if (Before)
                    {
                        Children.Insert(Index, ChildNode);
                    }
                    else
                    {
                        Children.Insert(Index + 1, ChildNode);
                    }
                }
            }
            else
            {
                // When appending, only the new child gets a SortIndex, equal to the new count, and
                // only it goes into the save list.
                this.ListItem.AddChild(ChildNode.GetNode() as NFListItem, -1, true);
                ChildNode.GetNode().SortIndex = this.ListItem.Children.Count;
                ChildNode.GetNode().State = NFEntityState.Modified;
                SaveList.Add(ChildNode.GetNode() as NFListItem);
                if (this.Children.Contains(ChildNode) == false)
                {
                    this.Children.Add(ChildNode);
                }
            }
            // Parent is set on every path that reaches here, including when ChildNode was already
            // in Children.
            ChildNode.Parent = this;

            if (Save)
            {
                ProjectStructureViewModel.RepositoryService.SaveListItems(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, SaveList, true, true);
            }
        }

        /// <summary>
        /// The model removal and renumbering happen first and are saved before the view node is
        /// removed. The remaining siblings get SortIndex 1 to n.
        /// </summary>
        public override void RemoveChild(NFTreeNodeViewModel ChildNode, bool Save = true)
        {
            List<NFListItem> SaveList = new List<NFListItem>();
            this.ListItem.RemoveChild(ChildNode.GetNode() as NFListItem);

            for (int i = 0; i < this.ListItem.Children.Count; i++)
            {
                this.ListItem.Children[i].SortIndex = i + 1;
                this.ListItem.Children[i].State = NFEntityState.Modified;
                SaveList.Add(this.ListItem.Children[i]);
            }
            if (Save)
            {
                ProjectStructureViewModel.RepositoryService.SaveListItems(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, SaveList, true, true);
            }
            if (this.Children.Contains(ChildNode))
            {
                this.Children.Remove(ChildNode);
            }
        }

        public override void ReOrderChild(NFTreeNodeViewModel ChildNode, NFTreeNodeViewModel BeforeAfterNode, bool Before = true, bool Save = true)
        {
            List<NFListItem> SaveList = new List<NFListItem>();
            
            // If the anchor is not among the children, or is the child itself, nothing is changed
            // and nothing is saved.
            if (ChildNode.GetNode() == BeforeAfterNode.GetNode() || !this.ListItem.Children.Contains(BeforeAfterNode.GetNode() as NFListItem))
            {
                return;
            }
            //Ist noch in der listitem Collection drin
            if (this.ListItem.Children.Contains(ChildNode.GetNode() as NFListItem))
            {
                // The child is taken out of both lists before the anchor is looked up. This is
                // needed because the removal can shift the anchor's index.
                this.ListItem.Children.Remove(ChildNode.GetNode() as NFListItem);
            }
            if (this.Children.Contains(ChildNode))
            {
                this.Children.Remove(ChildNode);
            }
            // Index is read after the removal. E.g. moving A after C in A,B,C,D leaves B,C,D,
            // where C has index 1, so A goes in at 2, giving B,C,A,D.
            int Index = this.ListItem.Children.IndexOf(BeforeAfterNode.GetNode() as NFListItem);
            if (Index >= 0)
            {
                if (Before)
                {
                    this.ListItem.Children.Insert(Index, ChildNode.GetNode() as NFListItem);
                }
                else
                {
                    this.ListItem.Children.Insert(Index + 1, ChildNode.GetNode() as NFListItem);
                }
                for (int i = 0; i < this.ListItem.Children.Count; i++)
                {
                    this.ListItem.Children[i].SortIndex = i + 1;
                    this.ListItem.Children[i].State = NFEntityState.Modified;
                    SaveList.Add(this.ListItem.Children[i]);
                }
                // The view insert reuses the model index, so the view's Children must mirror the
                // model order without the moved node.
                if (Before)
                {
                    Children.Insert(Index, ChildNode);
                }
                else
                {
                    Children.Insert(Index + 1, ChildNode);
                }

                if (Save)
                {
                    ProjectStructureViewModel.RepositoryService.SaveListItems(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, SaveList, true, true);
                }
            }
        }

        /// <summary>
        /// Moves items from another relation column or list item under this item, appending each
        /// one and using the position AddChild returns as its SortIndex.
        /// </summary>
        public override void AddListItems(NFStructureItemViewModel SourceStructureItemViewModel, IList<NFListItem> ListItems)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            NFRelationColumn rc = null;
            NFListItem li = null;
            foreach (NFListItem Item in ListItems)
            {
                if (Item.RelationColumn != null)
                {
                    // rc and li keep only the source of the last item that had one. When rc is
                    // set, its list is renumbered and saved and li's list is not.
                    rc = Item.RelationColumn;
                    Item.RelationColumn.RemoveListItem(Item);
                }
                else if (Item.ListItemParent != null)
                {
                    li = Item.ListItemParent;
                    Item.ListItemParent.RemoveChild(Item);
                }

                Item.SortIndex = this._ListItem.AddChild(Item, -1, true);
                Item.State = NFEntityState.Modified;
            }

            // This item is saved with its new children first. Then the source's remaining items
            // are renumbered from 1 and saved.
            ProjectStructureViewModel.RepositoryService.SaveListItem(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._ListItem, true, null, true, true);
            if (rc != null)
            {
                for (int i = 0; i < rc.ListItems.Count; i++)
                {
                    rc.ListItems[i].SortIndex = i + 1;
                    rc.ListItems[i].State = NFEntityState.Modified;
                }
                ProjectStructureViewModel.RepositoryService.SaveListItems(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, rc.ListItems, true, true);
            }
            else if (li != null)
            {
                for (int i = 0; i < li.Children.Count; i++)
                {
                    li.Children[i].SortIndex = i + 1;
                    li.Children[i].State = NFEntityState.Modified;
                }
                ProjectStructureViewModel.RepositoryService.SaveListItems(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, li.Children, true, true);
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The old children are read through RefreshLoadedSyncCopies before saving and passed into
        /// SaveListItem. The one flag controls both the full-text update and the concurrency
        /// dialog.
        /// </summary>
        public override void Save(bool FullTextUpdateAndConcurrencyDialog = true)
        {
            List<NFNode> oldNodeChildren = this.ProjectStructureViewModel.ProjectController.RefreshLoadedSyncCopies(this.ProjectStructureViewModel.MyStructureItemViewModel, this._ListItem);
            this.ProjectStructureViewModel.RepositoryService.SaveListItem(this.ProjectStructureViewModel.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.ProjectStructureViewModel.MyStructureItemViewModel.Repository.Id, this._ListItem, false, oldNodeChildren, FullTextUpdateAndConcurrencyDialog, FullTextUpdateAndConcurrencyDialog);
        }

        public override NFNode AddAttachment(NFTreeNodeViewModel TreeNode, NFAttachment Attachment)
        {
            // Nodes of any DomainObjectType other than 3 are rejected with null.
            if (TreeNode.GetNode().DomainObjectType != 3)
            {
                return null;
            }
            // For a link node the attachment goes on the link item, not on the master it shows.
            NFListItem li = null;
            if (TreeNode.IsLink)
            {
                li = TreeNode.LinkNode as NFListItem;
            }
            else
            {
                li = TreeNode.GetNode() as NFListItem;
            }
            if (li != null)
            {
                // The attachment is saved as Added first. It is attached in memory, recorded with
                // the command manager and used to set the category only when that save succeeds.
                Attachment.State = NFEntityState.Added;
                if (ProjectStructureViewModel.RepositoryService.SaveAttachment(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, Attachment, true) == NFSaveResult.Success)
                {
                    li.AddAttachment(Attachment);
                    ProjectStructureViewModel.CommandManager.AddCreateAction(this.MyStructureItemViewModel, Attachment, li.GetParent() as NFNode);
                    li.Category = GetCategoryString(Attachment);
                }
                // The tree node is refreshed and li is returned even when the save failed.
                TreeNode.Refresh();
            }
            return li;
        }

        public override NFNode DeleteAttachment(NFTreeNodeViewModel TreeNode, ICollection<Guid> RefreshAttachmentsDocumentGuids)
        {
            if (TreeNode.GetNode().DomainObjectType != 3)
            {
                return null;
            }
            NFListItem li = null;
            if (TreeNode.IsLink)
            {
                li = TreeNode.LinkNode as NFListItem;
            }
            else
            {
                li = TreeNode.GetNode() as NFListItem;
            }
            // Returns null when the item has no attachments, as well as when the type check fails.
            if (li != null && li.HasAttachments)
            {
                // The loop runs over a copy because RemoveAttachment changes li.Attachments.
                foreach (NFAttachment att in li.Attachments.ToList())
                {
                    if (ProjectStructureViewModel.RepositoryService.DeleteAttachment(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, att.Id) == true)
                    {
                        ProjectStructureViewModel.CommandManager.AddDeleteAction(this.MyStructureItemViewModel, att, li.GetParent() as NFNode);
                        li.RemoveAttachment(att);
                        // Each affected document id is added to the caller's collection once, even
                        // if several attachments point to it.
                        if (RefreshAttachmentsDocumentGuids.Contains(att.DocumentId) == false)
                        {
                            RefreshAttachmentsDocumentGuids.Add(att.DocumentId);
                        }
                    }
                }
                // The flag and the "ListItem_Standard" category are set once the loop ends.
                li.HasAttachments = false;
                li.Category = "ListItem_Standard";
                TreeNode.Refresh();
            }
            else
            {
                return null;
            }
            return li;
        }

        /// <summary>
        /// Builds "title~@~R,G,B" from the parent relation column and the colour of its category,
        /// e.g. "Parties~@~255,0,0". Returns an empty string when there is no item.
        /// </summary>
        public override string GetRelationColumnDataString()
        {
            string ResultString = "";
            if (_ListItem != null)
            {
                NFCategory rcc = this.ProjectStructureViewModel.SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, _ListItem.GetParentRelationColumn().Category);
                string RelationColumnString = String.Format("{0}~@~{1},{2},{3}", _ListItem.GetParentRelationColumn().Title, rcc.ColorR, rcc.ColorG, rcc.ColorB);
                ResultString = ResultString + RelationColumnString;
            }
            return ResultString;
        }

        /// <summary>
        /// Gives the title in single quotes, or "?" when no item is set.
        /// </summary>
        public override string ToString()
        {
            if (ListItem != null)
            {
                return "'" + ListItem.Title + "'";
            }
            else
            {
                return "?";
            }
        }
    }
}

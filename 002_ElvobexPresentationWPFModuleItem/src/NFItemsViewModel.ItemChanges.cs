/*
 * Applies changes to the item list of the selected structure node or project: it inserts new list
 * items into the domain model and into Rows, adds and deletes list item attachments, sets tags,
 * updates categories and reloads the selected node or project. Item and attachment changes first
 * change the domain object and persist it through RepositoryService. Only after a successful save
 * do they record an action with CommandManager, update rows and publish events through
 * EventAggregator. Rows is the shared state here, searched by node id or link node id, and several
 * handlers end by calling CommandManager.AsyncHandlerFinished whether or not a matching row was
 * found.
 */
#region Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using Elvobex.Client.Core;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.ServiceLocation;
using Microsoft.WindowsAPICodePack.Dialogs;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.DataForm;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

#endregion

namespace Elvobex.Presentation.WPF.Module.Items
{
    #region ViewModel

    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        #region Fields

        /// <summary>
        /// Adds a new list item to the domain model and to the row collection, optionally saving it
        /// first, and returns the created row or null. A child item, one with a non-empty parent
        /// id, goes under a matching parent row in Rows. Any other item goes into a relation column
        /// of the selected structure node. For a link item with a MasterItem, the row shows the
        /// master's data and children while keeping Item as its link. A selected project adds
        /// nothing.
        /// </summary>
        private NFItemRowViewModel AddNewListItem(NFListItem Item, bool Save = false, NFListItem MasterItem = null)
        {
            if (Node is NFProject)
                return null;

            var OpenWindow = true;
            NFItemRowViewModel VMItem = null;
            var ReturnCode = NFSaveResult.Ok;
            var RelationColumnFound = false;
            NFRelationColumn Column = null;
            // In the child branch, if no row in Rows carries the parent id, or that row's node is
            // not a list item, nothing is added and null is returned.
            if (Item.ListItemParentId != null && Item.ListItemParentId != Guid.Empty)
            {
                var ParentRow = Rows.FirstOrDefault(Row => Row.Node.Id == Item.ListItemParentId);
                if (ParentRow != null && ParentRow.Node is NFListItem)
                {
                    var ParentListItem = ParentRow.Node as NFListItem;
                    ParentListItem.AddChild(Item, -1);

                    // Only a changed parent or item is sent to the repository. With Save false or
                    // nothing changed, ReturnCode stays Ok and the row is built anyway.
                    if (Save)
                    {
                        if (ParentListItem.State != NFEntityState.Unchanged || Item.State != NFEntityState.Unchanged)
                            ReturnCode = RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                        MyStructureItemViewModel.Repository.Id,
                                                                        ParentListItem, true);
                    }

                    if (ReturnCode == NFSaveResult.Ok)
                    {
                        if (Item.IsLink && MasterItem != null)
                        {
                            VMItem = new NFItemRowViewModel(this, ParentRow, MasterItem, true, Item);
                        }
                        else
                        {
                            VMItem = new NFItemRowViewModel(this, ParentRow, Item);
                        }

                        // The document ids of the item's attachments are published so views
                        // showing those documents refresh; an item without attachments sends no
                        // event.
                        var List = new List<Guid>();
                        foreach (var attachment in Item.Attachments)
                        {
                            List.Add(attachment.DocumentId);
                        }

                        if (List.Count > 0)
                            EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(List.ToArray());

                        ParentRow.Children.Add(VMItem);
                        if (Item.IsLink && MasterItem != null)
                        {
                            AddChildRowsRecursive(MasterItem, VMItem);
                        }
                        else
                        {
                            AddChildRowsRecursive(Item, VMItem);
                        }

                        // The create action names the parent list item as its container, not a
                        // relation column.
                        CommandManager.AddCreateAction(MyStructureItemViewModel, Item, ParentListItem);
                    }
                }
            }
            else
            {
                // Counts the list items of every relation column ahead of the matching one; the
                // total is the first Rows index where rows of the item's column can start. With
                // columns holding 3 and 2 items before the item's column, scanning starts at index
                // 5.
                var CreatedRelationColumns = 0;
                if (Node.DomainObjectType == (int)NFDomainObjectType.StructureNode)
                {
                    foreach (var RnColumn in (Node as NFStructureNode).RelationColumns)
                    {
                        var RelGuid = RnColumn.Id;
                        if (Item.RelationColumnId == RelGuid)
                        {
                            // SortIndex is one-based here, so an item with SortIndex 3 is placed
                            // at column position 2.
                            RnColumn.AddListItem(Item, Item.SortIndex - 1);
                            Column = RnColumn;
                            RelationColumnFound = true;
                            break;
                        }

                        CreatedRelationColumns += RnColumn.ListItems.Count;
                    }
                }

                // A column id naming a column outside the selected node is resolved through the
                // project controller. The item is added there, but OpenWindow is cleared, so no
                // row appears in this list. An item without a column id goes to the node itself,
                // and the node's first relation column is used.
                if (!RelationColumnFound)
                {
                    if (Item.RelationColumnId != null)
                    {
                        var RC = ProjectController.FindNode(Item.RelationColumnId.Value) as NFRelationColumn;
                        if (RC != null)
                        {
                            RC.AddListItem(Item, Item.SortIndex - 1);
                            Column = RC;
                            OpenWindow = false;
                        }
                    }
                    else
                    {
                        (Node as NFStructureNode).AddListItem(Item);
                        Column = (Node as NFStructureNode).RelationColumns[0];
                    }
                }

                // Column is still null when the column id resolves to nothing; the item is then
                // neither saved nor shown.
                if (Column == null)
                    return null;

                // An out-of-range sort index is replaced by the column's item count, which already
                // includes the new item, putting it last: a column holding four items after the
                // add gives SortIndex 4.
                if (Item.SortIndex <= 0 || Item.SortIndex > Rows.Count)
                    Item.SortIndex = Column.ListItems.Count;

                // Saves the whole relation column together with the item. A failed save leaves the
                // item in the in-memory column but creates no row, action or event.
                if (Save)
                {
                    if (Column.State != NFEntityState.Unchanged || Item.State != NFEntityState.Unchanged)
                        ReturnCode = RepositoryService.SaveRelationColumn(
                            MyStructureItemViewModel.Engine.EndpointNamePostfix,
                            MyStructureItemViewModel.Repository.Id,
                            Column, true, true, true);
                }

                if (ReturnCode == NFSaveResult.Ok)
                {
                    if (OpenWindow)
                    {
                        if (Item.IsLink && MasterItem != null)
                        {
                            VMItem = new NFItemRowViewModel(this, null, MasterItem, true, Item);
                        }
                        else
                        {
                            VMItem = new NFItemRowViewModel(this, null,
                                                            Item);
                        }
                        
                        // i and CreatedRelationColumns advance together, so the loop walks past
                        // rows of the same column whose sort index is not above the new one.
                        // Starting at 5, with rows 5 and 6 in the same column at sort indices 1
                        // and 2, a new item with sort index 3 is inserted at 7. A new item with an
                        // equal sort index also goes after the existing row.
                        int i;
                        for (i = CreatedRelationColumns; i < Rows.Count; i++)
                        {
                            if (Rows[i].RelationColumnGuid != VMItem.RelationColumnGuid ||
                                VMItem.Node.SortIndex < Rows[i].Node.SortIndex)
                                break;

                            CreatedRelationColumns++;
                        }

                        Rows.Insert(CreatedRelationColumns, VMItem);
                        if (Item.IsLink && MasterItem != null)
                        {
                            AddChildRowsRecursive(MasterItem, VMItem);
                        }
                        else
                        {
                            AddChildRowsRecursive(Item, VMItem);
                        }
                    }

                    // Recorded whether or not a row was shown, with the relation column as the
                    // container.
                    CommandManager.AddCreateAction(MyStructureItemViewModel, Item, Column);

                    var List = new List<Guid>();
                    foreach (var attachment in Item.Attachments)
                    {
                        List.Add(attachment.DocumentId);
                    }

                    if (List.Count > 0)
                        EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(List.ToArray());
                    
                    // A non-link item carrying a sync group not yet known to the project
                    // controller starts that group: the last recorded sync partner is looked up
                    // and paired with the new item.
                    if (Item.SyncGroup != Guid.Empty && !Item.IsLink && !ProjectController.SyncGroupExists(MyStructureItemViewModel, Item.SyncGroup))
                    {
                        var LastSyncPartnerGuid = ProjectController.GetLastSyncPartnerGuid(
                            MyStructureItemViewModel, Item.SyncGroup);
                        
                        if (LastSyncPartnerGuid != Guid.Empty)
                        {
                            // The partner is looked for among loaded nodes first, then fetched
                            // from the repository as a list item, and finally as a structure node,
                            // because its id alone does not say which kind it is.
                            var FoundSyncNode = ProjectController.FindNode(LastSyncPartnerGuid);
                        
                            if (FoundSyncNode == null)
                            {
                                FoundSyncNode = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, LastSyncPartnerGuid);
                                
                                if (FoundSyncNode == null)
                                {
                                    FoundSyncNode = RepositoryService.GetStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, LastSyncPartnerGuid);
                                }
                            }
                        
                            if (FoundSyncNode != null)
                            {
                                // Both the partner and the new item are entered into the sync copy
                                // map under the same group before the partner takes the group id.
                                ProjectController.AddToSyncCopyMap(MyStructureItemViewModel, Item.SyncGroup, LastSyncPartnerGuid);
                                ProjectController.AddToSyncCopyMap(MyStructureItemViewModel, Item.SyncGroup, Item.Id);
                                
                                FoundSyncNode.SyncGroup = Item.SyncGroup;
                                if (FoundSyncNode is NFListItem)
                                {
                                    // The matching rows are collected before the dispatcher call,
                                    // and only the first is refreshed, asynchronously on the UI
                                    // thread.
                                    var FoundRows = Rows.Where(r => r.Node.Id == FoundSyncNode.Id).ToList();
                                    if (FoundRows.Any())
                                    {
                                        InfrastructureClientService.GetUiDispatcher().BeginInvoke(
                                            new Action(()=>
                                            {
                                                FoundRows.First().Refresh();
                                            }));    
                                    }

                                    // The partner is marked modified and saved so its new sync
                                    // group is persisted; the Category notification lets bound
                                    // views redraw it.
                                    FoundSyncNode.NotifyPropertyChanged("Category");                                                                                                                                        
                                    FoundSyncNode.State = NFEntityState.Modified;
                                
                                    this.Save(FoundSyncNode);                                        
                                }
                                else if (FoundSyncNode is NFStructureNode)
                                {
                                    // A structure-node partner is refreshed through its tree node
                                    // in the project structure view, if that tree node is loaded.
                                    var FoundTreeNode =
                                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.FindTreeNode(
                                        FoundSyncNode.Id, false, false);
                                    if (FoundTreeNode != null)
                                    {
                                        InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { FoundTreeNode.Refresh(); }));
                                    }
                                    
                                    FoundSyncNode.NotifyPropertyChanged("Category");                                                                                                                                        
                                    FoundSyncNode.State = NFEntityState.Modified;
                                    
                                    this.Save(FoundSyncNode);
                                }
                            }
                        }
                    }
                    
                }
            }

            // Rows that received children are expanded so the new subtree is visible at once.
            if (VMItem != null && VMItem.Children.Any())
            {
                VMItem.IsExpanded = true;
            }
            
            return VMItem;
        }

        /// <summary>
        /// Finds the row for the attachment's list item, falling back to a row whose link node has
        /// that id, since an attachment on a link item belongs to the link and not to the master
        /// shown in the row. When a row yields an item, the item is saved and both the attachment
        /// views and the relation view are told to refresh. AsyncHandlerFinished runs on every
        /// path, including when no row matches.
        /// </summary>
        private void AddListItemAttachment(NFAttachment Attachment)
        {
            var Row = Rows.FirstOrDefault(n => n.Node.Id == Attachment.ListItemId);
            if (Row == null)
            {
                // NORK-5757 Wiederholbare Felder in Mischliste: Anlagen werden an falsches Listenelement zugeordnet
                Row = Rows.FirstOrDefault(n => n.LinkNode.Id == Attachment.ListItemId);
            }

            if (Row != null)
            {
                var List = new List<Guid> { Attachment.DocumentId };
                var item = AddAttachment(Row, Attachment);
                if (item != null)
                {
                    // AddAttachment returns the item even when the repository save failed, so this
                    // save and the events run in that case as well.
                    Save(item);
                    EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(List.ToArray());
                    EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(Node as NFStructureNode);
                }
            }
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// The attachment passed in only locates the row. DeleteAttachment then removes every
        /// attachment of that row's item, and the collected document ids are published, each once.
        /// AsyncHandlerFinished is called at the end on every path.
        /// </summary>
        private void DeleteListItemAttachment(NFAttachment Attachment)
        {
            var Row = Rows.FirstOrDefault(n => n.Node.Id == Attachment.ListItemId);
            if (Row == null)
            {
                // NORK-5757 Wiederholbare Felder in Mischliste: Anlagen werden an falsches Listenelement zugeordnet
                Row = Rows.FirstOrDefault(n => n.LinkNode.Id == Attachment.ListItemId);
            }

            if (Row != null)
            {
                var List = new List<Guid>();
                var item = DeleteAttachment(Row, List);
                if (item != null)
                {
                    Save(item);
                    if (List.Any())
                        EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(List.ToArray());
                    EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(Node as NFStructureNode);
                }
            }
            CommandManager.AsyncHandlerFinished();
        }



        /// <summary>
        /// Wraps a newly created relation column in its own view model and appends it, without
        /// touching Rows.
        /// </summary>
        private void RelationColumnCreated(NFRelationColumn RelationColumn)
        {
            RelationColumns.Add(new NFRelationColumnViewModel(this, RelationColumn));
        }

        /// <summary>
        /// Rebuilds the list from scratch. The current node is read into a local before Clear() so
        /// the same project or structure node can be selected again afterwards. With no node
        /// selected, the list stays cleared.
        /// </summary>
        private void RelationTableContentModified(object Obj)
        {
            var Node = this.Node;
            Clear();
            
            if (Node != null)
            {
                if (Node is NFProject)
                {
                    TreeNodeSelected(Node as NFProject);
                }
                else if (Node is NFStructureNode)
                {
                    TreeNodeSelected(Node as NFStructureNode);
                }
            }
        }

        /// <summary>
        /// The event payload is ignored; a full refresh goes through OnRefresh.
        /// </summary>
        private void ReloadCurrentListItems(object Obj)
        {
            OnRefresh();
        }

        /// <summary>
        /// An empty guid makes every row update its category; otherwise only rows whose node has
        /// that id are updated, collected into a list first. An id that matches no row changes
        /// nothing, and the async handler is marked finished in both cases.
        /// </summary>
        private void RefreshItemsView(Guid ItemGuid)
        {
            if(ItemGuid != Guid.Empty)
            {
                foreach (NFItemRowViewModel VMItem in Rows.Where(r => r.Node.Id == ItemGuid).ToList())
                {
                   VMItem.UpdateCategory();
                }    
            }
            else
            {
                foreach (NFItemRowViewModel VMItem in Rows)
                {
                    VMItem.UpdateCategory();
                }                
            }

            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Maps an attachment's type to the category name stored on the list item. File-like types
        /// query the repository for the document and use the first file's extension, so an
        /// Extension value of x yields "$FILE:x". A missing document, a document without files and
        /// any type not listed all fall back to "ListItem_Standard". Each call for a file-like type
        /// costs a repository round trip.
        /// </summary>
        private string GetCategoryString(NFAttachment Attachment)
        {
            switch ((NFAttachmentType)Attachment.AttachmentType)
            {
                case NFAttachmentType.Http: return "Http";
                case NFAttachmentType.JurisOnline: return "JurisOnline";
                case NFAttachmentType.JurisOffline: return "JurisOffline";
                case NFAttachmentType.FileSystem:
                case NFAttachmentType.Mapi:
                case NFAttachmentType.Elvobex:
                case NFAttachmentType.FileSystemAbsolute:
                case NFAttachmentType.ExternalFileOffline:
                case NFAttachmentType.ExternalFileOnline:
                    {
                        var doc = RepositoryService.GetDocument(
                                                MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                                MyStructureItemViewModel.Repository.Id,
                                                Attachment.DocumentId,
                                                true, true, true);

                        if (doc != null && doc.Files.Any())
                        {
                            return "$FILE:" + doc.Files[0].Extension;
                        }
                        return "ListItem_Standard";
                    }
                default:
                    return "ListItem_Standard";
            }
        }

        /// <summary>
        /// Works on list item rows only; other rows return null. For a link row, the attachment
        /// goes to the link item, not to the master shown. The attachment is marked Added and saved
        /// first. Only on success is it added to the item, recorded as a create action under the
        /// item's parent and used to set the item's category. The row is refreshed and the item
        /// returned whatever the save result.
        /// </summary>
        private NFListItem AddAttachment(NFItemRowViewModel Row,
        NFAttachment Attachment) // NORK-3120 Realisierung
        {
            if (Row.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
            {
                return null;
            }

            NFListItem item;
            if (Row.IsLink)
            {
                item = Row.LinkNode as NFListItem;
            }
            else
            {
                item = (Row.Node as NFListItem);
            }
            if (item != null)
            {
                Attachment.State = NFEntityState.Added;
                var returnCode = RepositoryService.SaveAttachment(
                    MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                    Attachment, true);
                if (returnCode == NFSaveResult.Ok)
                {
                    item.AddAttachment(Attachment);
                    CommandManager.AddCreateAction(
                        MyStructureItemViewModel, Attachment, item.GetParent() as NFNode
                        );
                    item.Category = GetCategoryString(Attachment);
                }
                Row.Refresh();
            }
            return item;
        }

        /// <summary>
        /// Deletes every attachment of the row's list item, not a single one. Returns null for rows
        /// that are not list items and for items without attachments, so callers then skip saving
        /// and events.
        /// </summary>
        private NFListItem DeleteAttachment(NFItemRowViewModel Row, ICollection<Guid> RefreshAttachmentsDocumentGuids) // NORK-3122 Realisierung
        {
            if (Row.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
            {
                return null;
            }

            NFListItem item;
            if (Row.IsLink)
            {
                item = Row.LinkNode as NFListItem;
            }
            else
            {
                item = (Row.Node as NFListItem);
            }
            if (item != null && item.HasAttachments)
            {
                // Iterates over a copy because RemoveAttachment changes the collection during the
                // loop. Only attachments the repository reports as deleted are recorded, removed
                // and have their document id collected, with duplicates skipped.
                foreach (var attachment in item.Attachments.ToList())
                {
                    if (RepositoryService.DeleteAttachment(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                                           MyStructureItemViewModel.Repository.Id, attachment.Id))
                    {
                        CommandManager.AddDeleteAction(
                            MyStructureItemViewModel, attachment, item.GetParent() as NFNode
                            );
                        item.RemoveAttachment(attachment);

                        if (!RefreshAttachmentsDocumentGuids.Contains(attachment.DocumentId))
                            RefreshAttachmentsDocumentGuids.Add(attachment.DocumentId);

                        // Valvaria attachments also need an event with their Uri, so their external
                        // side can be cleaned up.
                        if ((NFAttachmentType)attachment.AttachmentType == NFAttachmentType.Valvaria)
                        {
                            EventAggregator.GetEvent<NFDeleteValvariaAttachmentEvent>().Publish(attachment.Uri);
                        }
                    }
                }
                // After the loop, the item is flagged as having no attachments and its category is
                // reset to the standard value.
                item.HasAttachments = false;
                item.Category = "ListItem_Standard";
                Row.Refresh();
            }
            else
            {
                return null;
            }
            return item;
        }

        /// <summary>
        /// Moves the selected list item one place up or down, doing nothing when the matching
        /// CanMove check refuses.
        /// </summary>
        private void MoveListItemUpDown(bool Up)
        {
            if (Up)
            {
                if (CanMoveUp())
                {
                    OnMoveUp();
                }
            }
            else
            {
                if (CanMoveDown())
                {
                    OnMoveDown();
                }
            }
        }

        /// <summary>
        /// Re-initializes the view model first, then pushes the current configuration's six tag
        /// headers into the view's tag columns 1 to 6.
        /// </summary>
        private void TagConfigurationChanged(object Obj)
        {
            Initialize();

            View.SetTagColumnHeader(1, InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader);
            View.SetTagColumnHeader(2, InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader);
            View.SetTagColumnHeader(3, InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader);
            View.SetTagColumnHeader(4, InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader);
            View.SetTagColumnHeader(5, InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader);
            View.SetTagColumnHeader(6, InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader);
        }

        /// <summary>
        /// Expects exactly three entries: the node id, the tag id to assign and the property key
        /// that picks one of six tag slots. Any other length returns at once, without the
        /// AsyncHandlerFinished call, and an unknown key leaves the row unchanged. Both ids go
        /// through the Guid string constructor, which throws FormatException on malformed text.
        /// Only rows directly in Rows are searched.
        /// </summary>
        private void SetTagForNode(String[] Params)
        {
            // Params[0] = NodeGuid, 

            if (Params.Length != 3)
                return;

            var VMItem = Rows.FirstOrDefault(r => r.Node.Id == new Guid(Params[0]));
            if (VMItem != null)
            {
                switch (Params[2])
                {
                    case "$NF_Property1":
                        VMItem.Tag1Id = new Guid(Params[1]);
                        break;
                    case "$NF_Property2":
                        VMItem.Tag2Id = new Guid(Params[1]);
                        break;
                    case "$NF_Property3":
                        VMItem.Tag3Id = new Guid(Params[1]);
                        break;
                    case "$NF_Property4":
                        VMItem.Tag4Id = new Guid(Params[1]);
                        break;
                    case "$NF_Property5":
                        VMItem.Tag5Id = new Guid(Params[1]);
                        break;
                    case "$NF_Property6":
                        VMItem.Tag6Id = new Guid(Params[1]);
                        break;
                }
            }

            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Refresh events are switched off while the whole batch is applied and switched back on
        /// afterwards, so each tag change does not trigger its own refresh. Each entry goes through
        /// SetTagForNode, including its AsyncHandlerFinished call.
        /// </summary>
        private void SetTagForListItems(IList<string[]> Items)
        {
            RefreshEventsAllowed = false;

            // For each Item set the Tag with the specified number
            foreach (var item in Items)
            {
                SetTagForNode(item);
            }

            RefreshEventsAllowed = true;
        }

        /// <summary>
        /// Reloads the selected structure node or project. With FromDatabase, the object is fetched
        /// again and swapped into the model in place of the old one; otherwise the same object is
        /// just selected again. A null Node does nothing.
        /// </summary>
        private void Reload(bool FromDatabase = true)
        {
            if (Node == null)
            {
                return;
            }
            if ((Node is NFStructureNode))
            {
                if (FromDatabase)
                {
                    var old = Node as NFStructureNode;
                    var @new = RepositoryService.GetStructureNode(
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        Node.Id, false, false, true, true, true
                        , true, true, true, true);
                    if (@new != null)
                    {
                        // The fetched node passes through the project manager, which may hand back
                        // the node it already holds; the swap below runs only when a different
                        // instance comes back.
                        @new = MyStructureItemViewModel.ProjectManager.RefreshNode(@new);
                        // Ersetzen der alten NFStructureNode im NFPresentationWpfModuleItems.View.NFItems.xaml durch die neue NFStructureNode
                        if (Node != @new)
                        {
                            // Children move from the old node to the new one before the old list
                            // is cleared, so the subtree is kept without being fetched again.
                            foreach (var child in old.Children)
                            {
                                @new.AddChild(child, -1);
                            }
                            old.Children.Clear();
                            if (old.StructureNodeParent != null)
                            {
                                var parent = old.StructureNodeParent;
                                parent.RemoveChild(old);
                                // The new node takes the old node's slot. SortIndex is one-based,
                                // so SortIndex 3 gives position 2, and every sibling is then
                                // marked with Modified(false).
                                parent.AddChild(@new, old.SortIndex - 1);
                                foreach (var child in parent.Children)
                                    child.Modified(false);
                            }
                            if (old.Project != null)
                            {
                                var project = old.Project;
                                project.RemoveRootNode(old);
                                project.AddRootNode(@new, old.SortIndex - 1);
                                foreach(var rootNode in project.RootNodes)
                                 rootNode.Modified(false);
                            }

                            (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel as
                             NFStructureNodeNodeViewModel).StructureNode = @new;
                            // Node is cleared before re-selection, and the old node is disposed
                            // only after the view model has moved to the new one.
                            Node = null;
                            StructureNodeSelectedInTree(@new);
                            old.Dispose();
                        }
                    }
                }
                else
                {
                    // Without a database reload, Node is cleared and the selection handler runs
                    // again for the node already in memory.
                    var tempstruct = Node;
                    Node = null;
                    StructureNodeSelectedInTree((tempstruct as NFStructureNode));
                }
            }
            if ((Node is NFProject))
            {
                if (FromDatabase)
                {
                    var old = Node as NFProject;
                    var @new = ProjectTreeManager.GetProject(Node.Id,
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix);
                    if (@new != null)
                    {

                        // Root nodes move onto the new project's model before the old list is
                        // cleared. The new project manager then becomes the active one, and its
                        // property change events are raised so bindings see it.
                        foreach (var child in old.RootNodes)
                        {
                            @new.ProjectModel.AddRootNode(child, -1);
                        }
                        old.RootNodes.Clear();
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.ProjectManager = @new;
                        InfrastructureClientService.ActiveOpenStructureItemViewModel.RaisePropertyChangedEvents();

                        (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel as
                         NFProjectNodeViewModel).Project = @new.ProjectModel;
                        Node = null;
                        ProjectNodeSelectedInTree(@new.ProjectModel);
                        old.Dispose();
                    }
                }
                else
                {
                    var temproject = Node;
                    Node = null;
                    ProjectNodeSelectedInTree((temproject as NFProject));
                }
            }
        }

        /// <summary>
        /// Looks up the list-item category with the given name and makes it the selected category.
        /// </summary>
        private void ChangeListItemCategory(String CategoryName)
        {
			SelectedListItemCategory = SystemService.GetCategory((int)NFDomainObjectType.ListItem, CategoryName);
        }        

        #endregion
    }    
    #endregion
}

/*
 * Builds and updates the tree of item rows shown for the selected project or structure node, and
 * keeps that tree in step as list items are selected, added, deleted or re-categorized. Choosing a
 * structure node resolves every link target in batches (local project first, then the repository
 * as list items, then as structure nodes), adds one top-level row per relation-column item and
 * hangs nested rows below it through AddChildRowsRecursive. Flags such as PreventSelectionEvents,
 * IgnoreFocusedRowEvent, PopulatingTable and _AddSelectionToCommandManager are set around
 * programmatic changes and reset afterwards. A pending selection request stored in
 * InfrastructureClientService is carried out once the table is built and then cleared. Deleting an
 * item also releases its sync partner, clearing the partner's sync group and saving it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Events;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System.IO;
using Ionic.Zip;
using Microsoft.WindowsAPICodePack.Dialogs;
using MailBee.Mime;
using Elvobex.Tools;
using Microsoft.Win32;
using Elvobex.Client.Core;
using System.Windows;
using Telerik.Windows.Controls.Navigation;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        /// <summary>
        /// Only top-level Rows are searched, and the first row whose node ID matches is selected;
        /// nested child rows are never matched here.
        /// </summary>
        private void ListItemSelected(NFListItem ListItem)
        {
            foreach(NFItemRowViewModel Row in Rows)
            {
                if(Row.Node.Id == ListItem.Id)
                {
                    // The selection is set with PreventSelectionEvents raised, so this
                    // programmatic change is kept apart from selections made by the user, and the
                    // flag is lowered right afterwards.
                    PreventSelectionEvents = true;
                    SelectedRow = Row;
                    PreventSelectionEvents = false;
                    return;
                }
            }
        }

        /// <summary>
        /// Walks ParentItem.Children depth-first and builds one row per child under ParentRow. A
        /// link child is resolved first from the loaded project and then from the repository; if
        /// neither finds the target, Row stays null and the whole subtree below that child is
        /// skipped.
        /// </summary>
        private void AddChildRowsRecursive(NFListItem ParentItem, NFItemRowViewModel ParentRow)
        {
            foreach(NFListItem Item in ParentItem.Children)
            {
                NFItemRowViewModel Row = null;
                if(Item.IsLink)
                {
                    NFNode LinkNode = ProjectController.FindNode(Item.LinkedToId);
                    if(LinkNode != null)
                    {
                        Row = new NFItemRowViewModel(this, ParentRow, LinkNode, true, Item);
                    }
                    else
                    {
                        // The repository fallback is a single-ID query, once per unresolved link,
                        // unlike the batched lookups used for top-level items.
                        LinkNode = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Item.LinkedToId, false, false, true, true, true);
                        if(LinkNode != null)
                        {
                            Row = new NFItemRowViewModel(this, ParentRow, LinkNode, true, Item);
                        }
                    }
                }
                else
                {
                    // A plain item is its own node, so no link item is passed.
                    Row = new NFItemRowViewModel(this, ParentRow, Item, false, null);
                }

                if (Row != null)
                {
                    // Duplicate guard: a row is only attached if ParentRow has no child with the
                    // same node ID yet. Recursion below still runs for the new Row even when it
                    // was not attached.
                    if (ParentRow.Children.FirstOrDefault(n => n.Node.Id == Row.Node.Id) == null)
                    {
                        ParentRow.Children.Add(Row);
                    }

                    // Document IDs of this item's attachments are collected and published in a
                    // single refresh event; nothing is published when the item has no attachments.
                    List<Guid> EntityIds = new List<Guid>();

                    foreach (NFAttachment Att in Item.Attachments)
                    {
                        EntityIds.Add(Att.DocumentId);
                    }

                    if (EntityIds.Count > 0)
                    {
                        EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(EntityIds.ToArray());
                    }

                    // The recursion passes Item (the link item itself, not its target), so the
                    // children walked are those of the item held in this column.
                    AddChildRowsRecursive(Item, Row); //muss auf jeden Fall am Ende stehen. Wenn da am Anfang, dann kann nicht mehr der Parentrow gesetzt werden.
                }
            }
        }

        /// <summary>
        /// Handles selection of a project node: the table is only cleared and rebound when a
        /// different, non-null project is chosen, and the wait cursor is shown for the duration.
        /// </summary>
        private void TreeNodeSelected(NFProject project)
        {
            Mouse.OverrideCursor = Cursors.Wait;
            InfrastructureClientService.ActiveListItem = null;
            View.UnselectAll();
            if (project != null && project != Node)
            {
                // IgnoreFocusedRowEvent is held while Clear runs and Node changes, so focus
                // changes caused by emptying the table are ignored.
                IgnoreFocusedRowEvent = true;
                Clear();
                Node = project;
                IgnoreFocusedRowEvent = false;
                IsEnabled = true;
                ContextIsStructureNode = false;
            }

            InfrastructureClientService.ActiveListItem = null;
            // These notifications make the view re-read column visibility and sortability, which
            // depend on whether the context is a structure node.
            RaisePropertyChanged("ShowRelationColumnColumn");
            RaisePropertyChanged("ColumnsAreSortable");
            UpdateCommandStates();
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Rebuilds the table for a structure node. PopulatingTable stays true until the very end,
        /// including the pending-selection step, which runs even when the same node is selected
        /// again.
        /// </summary>
        private void TreeNodeSelected(NFStructureNode node)
        {
            PopulatingTable = true;
            Mouse.OverrideCursor = Cursors.Wait;
            InfrastructureClientService.ActiveListItem = null;
            View.UnselectAll();
            if (node != null && node != Node)
            {
                IgnoreFocusedRowEvent = true;
                Clear();
                Node = node;

                // A saved table layout is kept in a tag named $NF_ItemsTableQuery (name compared
                // case-insensitively); an empty or missing blob leaves the current layout in
                // place.
                NFTag QueryTag = (Node as NFStructureNode).Tags.FirstOrDefault(n => n.Name.Equals("$NF_ItemsTableQuery", StringComparison.InvariantCultureIgnoreCase));
                if (QueryTag != null && QueryTag.ValueBlob != null && QueryTag.ValueBlob.Length > 0)
                {
                    View.LoadTableQuery(new MemoryStream(QueryTag.ValueBlob));
                }

                if (Node.DomainObjectType == (int)NFDomainObjectType.StructureNode)
                {
                    // First pass: maps every link target ID to its resolved node, or to null when
                    // it still has to be fetched from the repository. Duplicate targets across
                    // columns are entered only once.
                    Dictionary<Guid, NFNode> ListItems = new Dictionary<Guid, NFNode>();
                    foreach (NFRelationColumn RelationColumn in ((NFStructureNode)Node).RelationColumns)
                    {
                        foreach (NFListItem Item in RelationColumn.ListItems.OrderBy(n => n.SortIndex))
                        {
                            if(Item.IsLink)
                            {
                                NFNode LinkNode = ProjectController.FindNode(Item.LinkedToId);
                                if (LinkNode != null)
                                {
                                    if(!ListItems.ContainsKey(Item.LinkedToId))
                                    {
                                        // The as-cast yields null when the local node is not an
                                        // NFListItem, so such an ID is later queried from the
                                        // repository just like an unresolved one.
                                        ListItems.Add(Item.LinkedToId, LinkNode as NFListItem);
                                    }
                                } 
                                else
                                {
                                    if (!ListItems.ContainsKey(Item.LinkedToId))
                                    {
                                        ListItems.Add(Item.LinkedToId, null);
                                    }
                                }
                            }
                        }
                    }

                    //Alle Links abfragen in der oberen Schleife der RelationCulumns und dann gezieht abfragen und die null ergebnisse auflisten und dann einzeln abfragen ob es ein Listitem oder ein Structure node ist.
                    List<Guid> ListItemIDs = ListItems.Where(Kvp => Kvp.Value == null).Select(Kvp => Kvp.Key).ToList();
                    // Example: three unresolved links A, B, C. One batched list-item query returns
                    // A and B, which replace their null entries; C is then gone from the map,
                    // becomes a MissingID and is looked up as a structure node. If it is found
                    // neither way, links to C get no row.
                    if(ListItemIDs.Any())
                    {
                        IList<NFListItem> FoundListItems = RepositoryService.GetListItemsById(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                            ListItemIDs, false, false, true, true, true);
                        foreach(Guid Id in ListItemIDs) { ListItems.Remove(Id); }
                        // The null placeholders are removed first so that Add does not hit an
                        // existing key for the same ID.
                        foreach(NFListItem Item in FoundListItems) { ListItems.Add(Item.Id, Item); }
                        // IDs that did not come back as list items are then looked up as
                        // structure nodes.
                        List<Guid> MissingIDs = ListItemIDs.Where(Id => !ListItems.ContainsKey(Id)).ToList();
                        if(MissingIDs.Any())
                        {
                            IList<NFStructureNode> FoundStructureNodes = RepositoryService.GetStructureNodesById(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                            MissingIDs, false, false, false, false, false, true, true, true);
                            // These IDs are removed again before the structure nodes found for the
                            // same IDs are added. Adding without removing would throw on a
                            // duplicate key if an ID were still present.
                            foreach (Guid Id in MissingIDs) { ListItems.Remove(Id); }
                            foreach (NFStructureNode Item in FoundStructureNodes) { ListItems.Add(Item.Id, Item); }
                        }
                    }

                    // Second pass: one column view model per relation column and one top-level row
                    // per item, in SortIndex order within each column.
                    foreach (NFRelationColumn RelationColumn in ((NFStructureNode)Node).RelationColumns)
                    {
                        RelationColumns.Add(new NFRelationColumnViewModel(this, RelationColumn));
                        foreach (NFListItem Item in RelationColumn.ListItems.OrderBy(n => n.SortIndex))
                        {
                            NFItemRowViewModel Row = null;
                            if (Item.IsLink)
                            {
                                if(ListItems.ContainsKey(Item.LinkedToId))
                                {
                                    // A link row gets the resolved target as its node and the link
                                    // item as the extra argument; links whose targets stayed
                                    // unresolved produce no row.
                                    Row = new NFItemRowViewModel(this, null, ListItems[Item.LinkedToId], true, Item);
                                }
                            }
                            else
                            {
                                Row = new NFItemRowViewModel(this, null, Item, false, null);
                            }

                            if(Row != null)
                            {
                                Rows.Add(Row);
                                AddChildRowsRecursive(Item, Row);
                                if(Row.Children.Any())
                                {
                                    // Rows with children start expanded.
                                    Row.IsExpanded = true;
                                }

                                // Items belonging to a sync group are registered in the sync copy
                                // map so that a later delete can find their counterpart.
                                if(Item.SyncGroup != Guid.Empty)
                                {
                                    ProjectController.AddToSyncCopyMap(MyStructureItemViewModel, Item.SyncGroup, Item.Id);
                                }
                            }
                        }
                    }
                }

                IgnoreFocusedRowEvent = false;
                // NullSelectionAllowed is raised so that the table can start with no selected row.
                NullSelectionAllowed = true;
                SelectedRow = null;
                NullSelectionAllowed = true;
                InfrastructureClientService.ActiveListItem = null;
                IsEnabled = true;
                ContextIsStructureNode = true;
            }

            // A pending selection request set elsewhere is served here: the matching row is
            // searched among top-level rows first and then one level down among their children;
            // deeper rows are not found.
            if(InfrastructureClientService.SelectListItemGuid != Guid.Empty)
            {
                var FoundRow = Rows.Where(r => r.Node.Id == InfrastructureClientService.SelectListItemGuid).ToList();
                if (FoundRow.Count > 0)
                {
                    // _AddSelectionToCommandManager is lowered around the programmatic selection,
                    // and PreventSelectionEvents is lowered so that this selection does raise its
                    // events; the earlier PreventSelectionEvents value is restored afterwards
                    // rather than forced to false.
                    _AddSelectionToCommandManager = false;
                    View.UnselectAll();
                    var vorherpe = PreventSelectionEvents;
                    PreventSelectionEvents = false;
                    View.SelectAndScrollTo(FoundRow[0], InfrastructureClientService.SelectListItemAndShowView);
                    PreventSelectionEvents = vorherpe;
                    _AddSelectionToCommandManager = true;

                    if (InfrastructureClientService.OpenAttachmentAtSelection)
                    {
                        // The one-shot flag is cleared before the document is shown; viewing is
                        // tried first, opening is the fallback.
                        InfrastructureClientService.OpenAttachmentAtSelection = false;
                        if (CanViewDocument())
                        {
                            OnViewDocument();
                        }
                        else if (CanOpenDocument())
                        {
                            OnOpenDocument();
                        }
                    }
                }
                else
                {
                    foreach(var CRow in Rows)
                    {
                        var FoundCRow = CRow.Children.Where(r => r.Node.Id == InfrastructureClientService.SelectListItemGuid).ToList();
                        if(FoundCRow.Count > 0)
                        {
                            _AddSelectionToCommandManager = false;
                            // For a child match the parent row is selected and expanded first, so
                            // the child row exists in the view before it is selected and scrolled
                            // to.
                            SelectedRow = CRow;
                            View.ExpandSelectedItems();
                            View.UnselectAll();
                            var vorherpe = PreventSelectionEvents;
                            PreventSelectionEvents = false;
                            View.SelectAndScrollTo(FoundCRow[0], InfrastructureClientService.SelectListItemAndShowView);
                            PreventSelectionEvents = vorherpe;
                            _AddSelectionToCommandManager = true;
                            if (InfrastructureClientService.OpenAttachmentAtSelection)
                            {
                                InfrastructureClientService.OpenAttachmentAtSelection = false;
                                if (CanViewDocument())
                                {
                                    OnViewDocument();
                                }
                                else if (CanOpenDocument())
                                {
                                    OnOpenDocument();
                                }
                            }
                            break;
                        }
                    }
                }

                // The request is reset whether or not a row was found, so it is served at most
                // once; SelectListItemAndShowView goes back to true.
                InfrastructureClientService.SelectListItemGuid = Guid.Empty;
                InfrastructureClientService.SelectListItemAndShowView = true;
            }

            SortEventAllowed = true;
            RaisePropertyChanged("ShowRelationColumnColumn");
            RaisePropertyChanged("ColumnsAreSortable");
            UpdateCommandStates();
            Mouse.OverrideCursor = null;
            PopulatingTable = false;
        }

        private void ProjectStructureValueChanged(NFNode Node)
        {
        }

        /// <summary>
        /// Only the first top-level row for the structure node is updated, with the category looked
        /// up by the node's full category name.
        /// </summary>
        private void StructureNodeCategoryChanged(NFStructureNode StructureNode)
        {
            if(StructureNode != null)
            {
                List<NFItemRowViewModel> FoundRows = Rows.Where(r => r.Node.Id == StructureNode.Id).ToList();
                if (FoundRows.Count > 0)
                {
                    FoundRows[0].Category = SystemService.GetCategory((int)NFDomainObjectType.StructureNode,
                        (StructureNode).GetFullCategoryName());
                }
            }
        }

        /// <summary>
        /// Guids holds the project ID at index 0 and the list item ID at index 1; requests for
        /// another project are ignored, and when the project matches at least two elements must be
        /// present.
        /// </summary>
        private void SelectListItem(Guid[] Guids)
        {
            if (Guids[0] != MyStructureItemViewModel.Project.Id) { return; }
            List<NFItemRowViewModel> FoundRows = Rows.Where(r => r.Node.Id == Guids[1]).ToList();
            if (FoundRows.Count > 0)
            {
                View.UnselectAll();
                // Only top-level rows are searched; with no match the selection is left untouched.
                View.SelectAndScrollTo(FoundRows[0], true);
            }

            // The structure view model reference is refreshed from the active one before the async
            // handler is marked finished.
            MyStructureItemViewModel = InfrastructureClientService.ActiveOpenStructureItemViewModel;
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Removes a list item from the table or, when it is not shown, straight from the
        /// repository, then refreshes attachments and releases the item's sync partner.
        /// </summary>
        private void DeleteListItem(NFListItem Item)
        {
            // These early returns leave the method before the flag reset and AsyncHandlerFinished
            // calls at the end.
            if (Item == null)
                return;

            if (Node == null)
                return;

            if (Node.DomainObjectType == (int)NFDomainObjectType.StructureNode)
            {
                // A row matches when it shows the item itself or links to it. When found, the
                // row's OnDelete performs the deletion after the item's footnotes are removed.
                List<NFItemRowViewModel> FoundRows = Rows.Where(Row => Row.Node.Id == Item.Id || (Row.LinkNode != null && Row.LinkNode.Id == Item.Id)).ToList();
                if(FoundRows.Count > 0)
                {
                    DeleteFootnotes(Item);
                    FoundRows[0].OnDelete();
                }
                else
                {
                    // Second search, one level down among the children of each top-level row; the
                    // first match ends the loop.
                    bool FoundRowBool = false;
                    foreach (NFItemRowViewModel RootRow in Rows)
                    {
                        if(RootRow.Children != null)
                        {
                            FoundRows = RootRow.Children.Where(Row => Row.Node.Id == Item.Id || (Row.LinkNode != null && Row.LinkNode.Id == Item.Id)).ToList();
                            if(FoundRows.Count > 0)
                            {
                                DeleteFootnotes(Item);
                                FoundRows[0].OnDelete();
                                FoundRowBool = true;
                                break;
                            }
                        }
                    }

                    // An item not shown in the table is deleted through the repository directly.
                    // Only a successful delete records the undo action, detaches the item from its
                    // relation column and publishes the deleted event.
                    if(!FoundRowBool)
                    {
                        if (RepositoryService.DeleteListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Item.Id) == true)
                        {
                            CommandManager.AddDeleteAction(MyStructureItemViewModel, Item, Item.RelationColumn);
                            if (Item.RelationColumn != null)
                            {
                                Item.RelationColumn.RemoveListItem(Item);
                            }
                            EventAggregator.GetEvent<NFListItemDeletedEvent>().Publish(Item);
                        }
                    }
                }
            }
            else
            {
                // Outside a structure-node context there are no rows to delegate to, so the
                // repository delete is always used.
                if (RepositoryService.DeleteListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Item.Id) == true)
                {
                    CommandManager.AddDeleteAction(MyStructureItemViewModel, Item, Item.RelationColumn);
                    if (Item.RelationColumn != null)
                    {
                        Item.RelationColumn.RemoveListItem(Item);
                    }
                    EventAggregator.GetEvent<NFListItemDeletedEvent>().Publish(Item);
                }
            }

            // The attachment refresh is published after every path above, even when the delete did
            // not succeed.
            List<Guid> EntityIds = new List<Guid>();

            foreach (NFAttachment Att in Item.Attachments)
            {
                EntityIds.Add(Att.DocumentId);
            }

            if (EntityIds.Count > 0)
            {
                EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(EntityIds.ToArray());
            }

            //Gegenstück finden und entsprechend enfernen.
            if(Item.SyncGroup != Guid.Empty && Item.IsLink == false)
            {
                // RemoveFromSyncCopyMap returns the partner ID in the same sync group, or
                // Guid.Empty when there is none.
                Guid SyncedId = ProjectController.RemoveFromSyncCopyMap(MyStructureItemViewModel, Item.SyncGroup, Item.Id);
                
                if (SyncedId != Guid.Empty && Item.IsLink == false)
                {
                    // The partner is looked up in the loaded project first, then in the repository
                    // as a list item, then as a structure node.
                    NFNode FoundSyncNode = ProjectController.FindNode(SyncedId);
                    if(FoundSyncNode == null)
                    {
                        FoundSyncNode = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, SyncedId, 
                            false, false, false, false, false, false);
                        if(FoundSyncNode == null)
                        {
                            FoundSyncNode = RepositoryService.GetStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, SyncedId, 
                                false, false, false, false, false, false, false, false, true);
                        }
                    }
                    if(FoundSyncNode != null)
                    {
                        // Clearing SyncGroup dissolves the pairing on the partner's side, after
                        // which it is marked Modified and saved.
                        FoundSyncNode.SyncGroup = Guid.Empty;
                        if(FoundSyncNode is NFListItem)
                        {
                            List<NFItemRowViewModel> FoundRows = Rows.Where(r => r.Node.Id == FoundSyncNode.Id).ToList();
                            if(FoundRows.Any())
                            {
                                // Row and tree-node refreshes are queued on the UI dispatcher with
                                // BeginInvoke instead of being run inline.
                                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => FoundRows.First().Refresh()));
                            }
        
                            FoundSyncNode.NotifyPropertyChanged(nameof(FoundSyncNode.Category));
                            FoundSyncNode.State = NFEntityState.Modified;

                            Save(FoundSyncNode);
                        }
                        else if (FoundSyncNode is NFStructureNode)
                        {
                            NFTreeNodeViewModel FoundTreeNode = InfrastructureClientService.ActiveOpenProjectStructureViewModel.FindTreeNode(FoundSyncNode.Id, true, false);
                            if(FoundTreeNode != null)
                            {
                                InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action( () => FoundTreeNode.Refresh()));
                            }
                            FoundSyncNode.NotifyPropertyChanged(nameof(FoundSyncNode.Category));
                            FoundSyncNode.State = NFEntityState.Modified;

                            Save(FoundSyncNode);
                        }
                    }
                }
            }

            // The attachment-delete message suppression flag is reset before the async handler is
            // marked finished.
            InfrastructureClientService.PreventValvariaDeleteAttachmentMessage = false;
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Adds a single row for a new or restored list item unless a top-level row with its ID
        /// already exists. Links are resolved only from the loaded project; a target that is not a
        /// loaded NFListItem is passed on as null.
        /// </summary>
        private void AddListItem(NFListItem Item)
        {
            if (Rows.Any(Row => Row.Node.Id == Item.Id))
                return;

            PopulatingTable = true;

            NFListItem LinkedItem = null;

            if(Item.IsLink)
            {
                LinkedItem = ProjectController.FindNode(Item.LinkedToId) as NFListItem;
            }

            // The second argument is true for every item whose state is not Added.
            NFItemRowViewModel AddedRow = AddNewListItem(Item, Item.State != NFEntityState.Added, LinkedItem);

            if (AddedRow != null)
            {
                // LogicalType values from 10 to 25 inclusive are only scrolled to; any other value
                // selects and expands the row. Example: 12 is scrolled to, 5 or 30 is selected.
                if(Item.LogicalType < 10 ||
                    Item.LogicalType > 25)
                {
                    SelectedRow = AddedRow;
                    View.ExpandSelectedItems();
                }
                else
                {
                    View.ScrollTo(AddedRow);
                }
            }

            // Both the command manager and the infrastructure service are told that the
            // asynchronous handler has finished.
            CommandManager.AsyncHandlerFinished();
            InfrastructureClientService.AsyncHandlerFinished();
            PopulatingTable = false;
        }

        /// <summary>
        /// Adds rows for several list items, resolving links the same way as for a single item.
        /// </summary>
        private void AddListItems(List<NFListItem> Items)
        {
            PopulatingTable = true;
            List<NFItemRowViewModel> AddedRows = new List<NFItemRowViewModel>();

            NFItemRowViewModel LastRow = null;
            foreach (NFListItem Item in Items)
            {
                // One item already present ends the whole call: rows added for earlier items stay,
                // but they are not selected and AsyncHandlerFinished is not called.
                if (Rows.Any(Row => Row.Node.Id == Item.Id))
                {
                    PopulatingTable = false;
                    return;
                }

                NFListItem LinkedItem = null;

                if (Item.IsLink)
                {
                    LinkedItem = ProjectController.FindNode(Item.LinkedToId) as NFListItem;
                }

                LastRow = AddNewListItem(Item, Item.State != NFEntityState.Added, LinkedItem);
                AddedRows.Add(LastRow);
            }

            // Each added row is assigned to SelectedRow in turn, so the last one added ends up
            // selected.
            foreach(var AddedRow in AddedRows)
            {
                SelectedRow = AddedRow;
            }

            InfrastructureClientService.AsyncHandlerFinished();
            PopulatingTable = false;
        }
    }
}

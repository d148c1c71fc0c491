/*
 * Pastes list items from the clipboard into the item list of the current structure node. OnInsert
 * has two modes. After a cut, it moves the cut rows' list items under the node selected in the
 * structure tree. Otherwise it deep-copies each clipboard item under a target parent found from
 * the selected row or the current node. OnInsertSyncCopy uses the same target and position lookup
 * but makes sync copies and records each source and copy in the sync copy map. Both shift the sort
 * indexes of the list item rows that follow, save the shifted items in one batch, select the last
 * added row and publish a refresh event, while CanInsert gates the paste on editability, clipboard
 * content and node type.
 */
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Items
{
  public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
  {
    /// <summary>
    /// Paste entry point: the cut branch returns early, and the copy branch runs three steps in
    /// order (find sortIndex and targetParentNode, insert each clipboard id, then save and select).
    /// </summary>
    public void OnInsert()
    {
      // Every normal exit below sets the cursor back to null, so a new return path must do the
      // same or the wait cursor stays on.
      Mouse.OverrideCursor = Cursors.Wait;

      // Cut branch: the cut items themselves are moved rather than copied, and SelectionEvents is
      // never switched off on this path.
      if (this.CutCopyPasteManager.LastCopyOperationForCut)
      {
        List<NFListItem> cutListItems = new List<NFListItem>();
        // Ordered by SortIndex so the moved items keep their relative order; rows whose node is
        // not an NFListItem are skipped.
        foreach (NFItemRowViewModel cutRow in this.ClipboardCutRows.OrderBy(n => n.Node.SortIndex))
        {
          // A link row contributes its LinkNode, not the row's own Node.
          if (cutRow.IsLink)
          {
            if (cutRow.LinkNode is NFListItem)
            {
              cutListItems.Add(cutRow.LinkNode as NFListItem);
            }
          }
          else if (cutRow.Node is NFListItem)
          {
            cutListItems.Add(cutRow.Node as NFListItem);
          }
        }
        // Moves from MoveSourceStructureItemViewModel to the node currently selected in the
        // structure tree.
        this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.MoveListItems(this.MoveSourceStructureItemViewModel, cutListItems, this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel, false);
        // Cut markers are cleared in both the structure view and this view after the move.
        this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveAllCutFlags(true);
        this.RemoveAllCutFlags();
        // The current node is kept, Node is cleared, and the kept node is passed to
        // TreeNodeSelected; the event on the next lines publishes whatever Node holds after that
        // call.
        NFStructureNode selectedNode = this.Node as NFStructureNode;
        this.Node = null;
        this.TreeNodeSelected(selectedNode);
        this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this.Node as NFStructureNode);
        Mouse.OverrideCursor = null;
        return;
      }

      // Selection handling stays off from here until the end or until one of the early returns,
      // each of which switches it back on.
      this.SelectionEvents = false;
      NFItemRowViewModel rowModel    = null;
      // Position of the next pasted item; it rises by one after each successful insert so the
      // copies sit next to each other.
      int                sortIndex   = 1;
      List<NFListItem>   updateList  = new List<NFListItem>();
      NFNode             targetParentNode = null;
      // With no clipboard list item data, the method logs a protocol message and stops before
      // anything is changed.
      NFClipboardDataFormat clipboardData = this.CutCopyPasteManager.GetClipboardDataForListItems();
      if (clipboardData == null)
      {
        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsert(): ClipboardData = null");
        this.SelectionEvents = true;
        Mouse.OverrideCursor = null;
        return;
      }
      // Read here for the file-storage flag passed to InsertAsListItem below.
      NFProject project = this.MyStructureItemViewModel.Project;
      // No selected row: append after the highest SortIndex of all rows, for example rows 1, 2 and
      // 5 give sortIndex 6. With no rows it stays 1.
      if (this.SelectedRow == null)
      {
        if (this.Rows.Any())
        {
          sortIndex = this.Rows.Select(n => n.Node.SortIndex).Max() + 1;
        }
        if (this.Node is NFStructureNode)
        {
          // A structure node with no relation columns gets a "Standard" column, which is saved at
          // once so pasted items have a parent; its first column becomes the target.
          if ((this.Node as NFStructureNode).RelationColumns.Count == 0)
          {
            NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
            relationColumn.Title = "Standard";
            (this.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
            this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
          }
          // Checked again after the creation above; if the list is still empty, the paste is
          // aborted.
          if ((this.Node as NFStructureNode).RelationColumns.Count > 0)
          {
            targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsert(): RelationColumns.Count = 0");
            this.SelectionEvents = true;
            Mouse.OverrideCursor = null;
            return;
          }
        }
        else
        {
          // With no selected row, the current node must be a structure node, since it is the only
          // source of a target.
          this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsert(): Node is not NFStructureNode (or null)");
          this.SelectionEvents = true;
          Mouse.OverrideCursor = null;
          return;
        }
      }
      else
      {
        // For a link row, both the position and the target come from the linked node, not the
        // row's own node.
        if (this.SelectedRow.IsLink)
        {
          sortIndex = this.SelectedRow.LinkNode.SortIndex + 1;
          // If the selected node is not a list item, the paste goes to position 1, the start of
          // the list.
          if (this.SelectedRow.LinkNode.DomainObjectType != (int)NFDomainObjectType.ListItem)
          {
            sortIndex = 1;
          }
          // Selected structure node: the pasted items go into its first relation column, which is
          // created if it is missing.
          if (SelectedRow.LinkNode is NFStructureNode)
          {
            if ((this.SelectedRow.LinkNode as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.SelectedRow.LinkNode as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.SelectedRow.LinkNode as NFStructureNode, true, null, true, true);
            }
            if ((this.SelectedRow.LinkNode as NFStructureNode).RelationColumns.Count > 0)
            {
              targetParentNode = (this.SelectedRow.LinkNode as NFStructureNode).RelationColumns[0];
            }
          }
          else if (this.SelectedRow.LinkNode is NFListItem)
          {
            // Makes sure the current structure node has a relation column, because the last
            // fallback below reads RelationColumns[0].
            if (this.Node is NFStructureNode && (this.Node as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
            }
            // Target order: the selected item's relation column, then its parent list item, then
            // the current node's first column, so pasted items become siblings of the selection.
            if ((this.SelectedRow.LinkNode as NFListItem).RelationColumn != null)
            {
              targetParentNode = (this.SelectedRow.LinkNode as NFListItem).RelationColumn;
            }
            else if ((this.SelectedRow.LinkNode as NFListItem).ListItemParent != null)
            {
              targetParentNode = (this.SelectedRow.LinkNode as NFListItem).ListItemParent;
            }
            else if (this.Node is NFStructureNode)
            {
              targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
            }
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): SelectedRow.Node is not NFStructureNode or NFListItem");
            this.SelectionEvents = true;
            Mouse.OverrideCursor = null;
            return;
          }
        }
        else
        {
          // Same steps as the link case, but using the row's own node; for example, a selected
          // SortIndex of 3 starts the paste at 4.
          sortIndex = this.SelectedRow.Node.SortIndex + 1;
          if(this.SelectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
          {
            sortIndex = 1;
          }
          if (this.SelectedRow.Node is NFStructureNode)
          {
            if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.SelectedRow.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.SelectedRow.Node as NFStructureNode, true, null, true, true);
            }
            if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count > 0)
            {
              targetParentNode = (this.SelectedRow.Node as NFStructureNode).RelationColumns[0];
            }
          }
          else if (this.SelectedRow.Node is NFListItem)
          {
            if (this.Node is NFStructureNode && (this.Node as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
            }
            if ((this.SelectedRow.Node as NFListItem).RelationColumn != null)
            {
              targetParentNode = (this.SelectedRow.Node as NFListItem).RelationColumn;
            }
            else if ((this.SelectedRow.Node as NFListItem).ListItemParent != null)
            {
              targetParentNode = (this.SelectedRow.Node as NFListItem).ListItemParent;
            }
            else if (this.Node is NFStructureNode)
            {
              targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
            }
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): SelectedRow.Node is not NFStructureNode or NFListItem");
            this.SelectionEvents = true;
            Mouse.OverrideCursor = null;
            return;
          }
        }
      }
      // Every branch above can leave the target unset, for example for a list item with no column
      // or parent under a non-structure node.
      if (targetParentNode == null)
      {
        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsert(): TargetParentNode = null");
        this.SelectionEvents = true;
        Mouse.OverrideCursor = null;
        return;
      }
      // For each id, every list item row at or after sortIndex moves down one place and then the
      // copy is inserted. For example, with rows 1, 2 and 3, row 2 selected and two ids: row 3
      // becomes 4 and the first copy goes to 3, then row 4 becomes 5 and the second copy goes to
      // 4.
      foreach (Guid listItemId in clipboardData.SourceNodeGuidList)
      {
        foreach(NFItemRowViewModel row in this.Rows)
        {
          if (row.Node.DomainObjectType == (int)NFDomainObjectType.ListItem && row.Node.SortIndex >= sortIndex)
          {
            row.Node.SortIndex ++;
            // A row shifted on several passes is saved only once, with its final index.
            if (!updateList.Contains(row.Node as NFListItem))
            {
              updateList.Add(row.Node as NFListItem);
            }
          }
        }

        // Deep copy from the clipboard's source repository and project into this repository and
        // project, under targetParentNode at sortIndex.
        NFListItem newListItem = this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.DeepCopy, listItemId, clipboardData.SourceRepositoryGuid, clipboardData.SourceProjectGuid, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, targetParentNode, sortIndex, project.FilesInFilesystem || this.MyStructureItemViewModel.Project.FilesInFilesystem);
        if (newListItem != null)
        {
          // The previous PreventSelectionEvents value is restored afterwards rather than forced to
          // false, so an outer caller's setting is kept.
          bool preventSelectionEvents = this.PreventSelectionEvents;
          this.PreventSelectionEvents = true;
          // For a linked copy, the item it links to is looked up by LinkedToId and passed to the
          // new row.
          if (newListItem.IsLink)
          {
            rowModel = this.AddNewListItem(newListItem, false, this.ProjectController.FindNode(newListItem.LinkedToId, false) as NFListItem);
          }
          else
          {
            rowModel = this.AddNewListItem(newListItem, false, null);
          }
          // A null row is only logged; sortIndex still advances because the item itself was
          // created.
          if (rowModel == null)
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsert(): LastNewRow = null");
          }
          this.PreventSelectionEvents = preventSelectionEvents;
          // Advances only on a successful insert, so a failed copy leaves no gap in the order.
          sortIndex++;
        }
        else
        {
          this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsert(): NewListItem = null");
        }
      }
      // Shifted rows are saved in one batch after all inserts.
      if (updateList.Count > 0)
      {
        this.RepositoryService.SaveListItems(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, updateList, true, true);
      }
      this.SelectionEvents = true;
      // rowModel holds only the last AddNewListItem result, so it is null when the last insert
      // failed, even if earlier ones succeeded.
      if (rowModel != null)
      {
        rowModel.IsSelected = true;
        this.SelectedRow = rowModel;
      }
      this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this.Node as NFStructureNode);
      Mouse.OverrideCursor = null;
    }

    /// <summary>
    /// True only when a structure item view model exists and is editable, the clipboard holds list
    /// items, and Node is a structure node whose LogicalType is not ControlAndProtocol.
    /// </summary>
    public bool CanInsert()
    {
      if (this.MyStructureItemViewModel != null)
      {
        if (!this.MyStructureItemViewModel.IsEditable)
          return false;
        if (!this.CutCopyPasteManager.DomainObjectListInClipboard(NFDomainObjectType.ListItem))
          return false;
        if (this.Node is NFStructureNode && this.Node.LogicalType != (int)NFLogicalType.ControlAndProtocol)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Sync-copy paste: it finds the target and position in the same way as OnInsert, but has no
    /// cut branch and returns without a protocol message when the clipboard is empty.
    /// </summary>
    private void OnInsertSyncCopy()
    {
      Mouse.OverrideCursor = Cursors.Wait;
      this.SelectionEvents = false;
      NFItemRowViewModel rowModel = null;
      int sortIndex = 1;
      NFNode targetParentNode = null;
      List<NFListItem> updateList = new List<NFListItem>();
      NFClipboardDataFormat clipboardData = this.CutCopyPasteManager.GetClipboardDataForListItems();
      if (clipboardData == null)
      {
        this.SelectionEvents = true;
        Mouse.OverrideCursor = null;
        return;
      }
      if (this.SelectedRow == null)
      {
        if (this.Rows.Any())
        {
          // Appends after the highest SortIndex of all rows, for example rows 1 and 4 give 5.
          sortIndex = this.Rows.Select(n => n.Node.SortIndex).Max() + 1;
        }
        if (this.Node is NFStructureNode)
        {
          // Creates and saves a "Standard" relation column when the node has none, so the paste
          // has a parent.
          if ((this.Node as NFStructureNode).RelationColumns.Count == 0)
          {
            NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
            relationColumn.Title = "Standard";
            (this.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
            this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
          }
          if ((this.Node as NFStructureNode).RelationColumns.Count > 0)
          {
            targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertSyncCopy(): RelationColumns.Count = 0");
            this.SelectionEvents = true;
            Mouse.OverrideCursor = null;
            return;
          }
        }
        else
        {
          this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertSyncCopy(): Node is not NFStructureNode (or null)");
          this.SelectionEvents = true;
          Mouse.OverrideCursor = null;
          return;
        }
      }
      else
      {
        // A link row takes its position and target from its linked node.
        if (this.SelectedRow.IsLink)
        {
          sortIndex = this.SelectedRow.LinkNode.SortIndex + 1;
          if (this.SelectedRow.LinkNode.DomainObjectType != (int)NFDomainObjectType.ListItem)
          {
            sortIndex = 1;
          }
          if (SelectedRow.LinkNode is NFStructureNode)
          {
            if ((this.SelectedRow.LinkNode as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.SelectedRow.LinkNode as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.SelectedRow.LinkNode as NFStructureNode, true, null, true, true);
            }
            if ((this.SelectedRow.LinkNode as NFStructureNode).RelationColumns.Count > 0)
            {
              targetParentNode = (this.SelectedRow.LinkNode as NFStructureNode).RelationColumns[0];
            }
          }
          else if (this.SelectedRow.LinkNode is NFListItem)
          {
            if (this.Node is NFStructureNode && (this.Node as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
            }
            // Target order is the same as in OnInsert: relation column, then parent list item,
            // then the current node's first column.
            if ((this.SelectedRow.LinkNode as NFListItem).RelationColumn != null)
            {
              targetParentNode = (this.SelectedRow.LinkNode as NFListItem).RelationColumn;
            }
            else if ((this.SelectedRow.LinkNode as NFListItem).ListItemParent != null)
            {
              targetParentNode = (this.SelectedRow.LinkNode as NFListItem).ListItemParent;
            }
            else if (this.Node is NFStructureNode)
            {
              targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
            }
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): SelectedRow.Node is not NFStructureNode or NFListItem");
            this.SelectionEvents = true;
            Mouse.OverrideCursor = null;
            return;
          }
        }
        else
        {
          // Starts right after the selected item, or at 1 when the selected node is not a list
          // item.
          sortIndex = this.SelectedRow.Node.SortIndex + 1;
          if (this.SelectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
          {
            sortIndex = 1;
          }
          if (this.SelectedRow.Node is NFStructureNode)
          {
            if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.SelectedRow.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.SelectedRow.Node as NFStructureNode, true, null, true, true);
            }
            if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count > 0)
            {
              targetParentNode = (this.SelectedRow.Node as NFStructureNode).RelationColumns[0];
            }
          }
          else if (this.SelectedRow.Node is NFListItem)
          {
            if (this.Node is NFStructureNode && (this.Node as NFStructureNode).RelationColumns.Count == 0)
            {
              NFRelationColumn relationColumn = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
              relationColumn.Title = "Standard";
              (this.Node as NFStructureNode).AddRelationColumn(relationColumn, -1);
              this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
            }
            if ((this.SelectedRow.Node as NFListItem).RelationColumn != null)
            {
              targetParentNode = (this.SelectedRow.Node as NFListItem).RelationColumn;
            }
            else if ((this.SelectedRow.Node as NFListItem).ListItemParent != null)
            {
              targetParentNode = (this.SelectedRow.Node as NFListItem).ListItemParent;
            }
            else if (this.Node is NFStructureNode)
            {
              targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
            }
          }
          else
          {
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): SelectedRow.Node is not NFStructureNode or NFListItem");
            this.SelectionEvents = true;
            Mouse.OverrideCursor = null;
            return;
          }
        }
      }
      // Aborts when no target could be found.
      if (targetParentNode == null)
      {
        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertSyncCopy(): TargetParentNode = null");
        this.SelectionEvents = true;
        Mouse.OverrideCursor = null;
        return;
      }
      foreach (Guid sourceListItemGuid in clipboardData.SourceNodeGuidList)
      {
        // Same shifting as in OnInsert: rows at or after sortIndex move down one place before each
        // insert, and each changed row is recorded once.
        foreach (NFItemRowViewModel row in this.Rows)
        {
          if (row.Node.DomainObjectType == (int)NFDomainObjectType.ListItem && row.Node.SortIndex >= sortIndex)
          {
            row.Node.SortIndex++;
            if (!updateList.Contains(row.Node as NFListItem))
            {
              updateList.Add(row.Node as NFListItem);
            }
          }
        }

        // DeepSyncCopy instead of DeepCopy; the file-storage flag is always false here.
        NFListItem newListItem = this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.DeepSyncCopy, sourceListItemGuid, clipboardData.SourceRepositoryGuid, clipboardData.SourceProjectGuid, this.MyStructureItemViewModel.Repository.Id, this.MyStructureItemViewModel.Project.Id, targetParentNode, sortIndex, false);
        if (newListItem != null)
        {
          // The source id and the new copy's id are both recorded under the copy's SyncGroup,
          // which ties the two together in the sync copy map.
          this.ProjectController.AddToSyncCopyMap(this.MyStructureItemViewModel, newListItem.SyncGroup, sourceListItemGuid);
          this.ProjectController.AddToSyncCopyMap(this.MyStructureItemViewModel, newListItem.SyncGroup, newListItem.Id);
          bool preventSelectionEvents = this.PreventSelectionEvents;
          this.PreventSelectionEvents = true;
          // No linked item is passed here, unlike the link case in OnInsert.
          rowModel = this.AddNewListItem(newListItem, false, null);
          this.PreventSelectionEvents = preventSelectionEvents;
          // If the source item is shown in this list, its first row is refreshed, since it is now
          // mapped to the copy's sync group.
          List<NFItemRowViewModel> sourceRows = this.Rows.Where(r => r.Node.Id == sourceListItemGuid).ToList();
          if (sourceRows.Any())
          {
            sourceRows.First().Refresh();
          }
          // Advances only on success; a failed sync copy is not logged and leaves no gap.
          sortIndex++;
        }
      }
      // Shifted rows are saved in one batch, then the last added row is selected and the relation
      // view refreshed.
      if (updateList.Count > 0)
      {
        this.RepositoryService.SaveListItems(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, updateList, true, true);
      }
      this.SelectionEvents = true;
      if (rowModel != null)
      {
        rowModel.IsSelected = true;
        this.SelectedRow = rowModel;
      }
      this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this.Node as NFStructureNode);
      Mouse.OverrideCursor = null;
    }
  }
}

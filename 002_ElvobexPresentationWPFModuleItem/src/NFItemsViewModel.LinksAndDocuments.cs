/*
 * Pastes list-item data from the clipboard into the current item list as links or as hyperlinks,
 * and opens, views, manages or attaches documents for the selected row. Each paste handler first
 * picks a target parent node (a relation column or a list-item parent) from the selected row or
 * from the view's node. It then shifts the sort indexes of existing list-item rows to make room,
 * inserts each clipboard node through the cut/copy/paste manager and adds a row for it. Finally it
 * saves the shifted items in one batch and publishes a refresh event. Selection events are off and
 * the wait cursor is shown while a paste runs, and each early return restores both. Each On
 * handler has a Can predicate that checks context, licence, editability, clipboard content and
 * selection, and the document handlers publish events that carry the selected node.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZetaLongPaths;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items {
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        #region Insert relation

        /// <summary>
        /// Einfügen möglich?
        /// </summary>
        /// <returns></returns>
        private bool CanInsertSyncCopy()
        {
            // Returns true only when all of these hold: licensed, a structure item view model
            // exists and is editable, the last clipboard operation was not a cut, the clipboard
            // holds list-item data for the current project, and the view's node is a structure
            // node whose LogicalType is not Standard. If any check fails, control falls through to
            // the final false.
            if (InfrastructureClientService.LicenseManager)
            {
                if (this.MyStructureItemViewModel != null)
                {
                    if (!this.MyStructureItemViewModel.IsEditable)
                    {
                        return false;
                    }

                    // A pending cut on the clipboard disables this paste, so cut data is never
                    // inserted this way.
                    if (this.CutCopyPasteManager.LastCopyOperationForCut)
                    {
                        return false;
                    }

                    if (this.CutCopyPasteManager.ListItemsDataForProject(this.MyStructureItemViewModel.Project.Id))
                    {

                        // A null Node or a non-structure node fails the `is` test, so only
                        // non-Standard structure nodes accept the paste.
                        if ((this.Node is NFStructureNode) && ((NFStructureNode)this.Node).LogicalType != (int)NFStructureNodeType.Standard)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Daten einfügen
        /// </summary>
        private void OnInsertLink()
        {
            // Wait cursor on and selection events off for the whole paste. Every early return
            // below must reset both, or the cursor stays busy and selection handling stays
            // disabled.
            Mouse.OverrideCursor = Cursors.Wait;

            //Alle Selektion-Events / Actions ausschalten
            this.SelectionEvents = false;

            NFItemRowViewModel lastItemRow = null;
            //Beginn beim Eintrag 1
            int startIndex = 1;
            // Collects existing list items whose SortIndex gets shifted, so they can be saved in
            // one call at the end. The Contains check keeps each item once, because a row can be
            // shifted again for every clipboard node.
            List<NFListItem> changedItems = new List<NFListItem>();
            // Returns null when the clipboard has no usable list-item data, and the paste then
            // ends with no changes.
            NFClipboardDataFormat data = this.CutCopyPasteManager.GetClipboardDataForListItems();
            if (data == null)
            {
                this.SelectionEvents = true;
                Mouse.OverrideCursor = null;
                return;
            }
            NFNode targetParentNode = null;
            //Standard relation column
            if (this.SelectedRow == null)
            {
                if (this.Rows.Any())
                {
                    // With no selection, the links are appended after the highest SortIndex of all
                    // rows. For example, rows with 1, 2 and 5 give startIndex 6. With no rows,
                    // startIndex stays 1.
                    startIndex = this.Rows.Select(n => n.Node.SortIndex).Max() + 1;
                }
                if (this.Node is NFStructureNode)
                {
                    // A structure node without relation columns gets a new "Standard" column
                    // (added with position -1). The node is saved right away so that
                    // RelationColumns[0] exists as the paste target.
                    if ((this.Node as NFStructureNode).RelationColumns.Count == 0)
                    {
                        NFRelationColumn n = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
                        n.Title = "Standard";
                        (this.Node as NFStructureNode).AddRelationColumn(n, -1);
                        this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
                    }

                    if ((this.Node as NFStructureNode).RelationColumns.Count > 0)
                    {
                        targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
                    }
                    else
                    {
                        // If the node still has no column after the add, the paste is logged
                        // through a protocol event and aborted.
                        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): RelationColumns.Count = 0");
                        this.SelectionEvents = true;
                        Mouse.OverrideCursor = null;
                        return;
                    }
                }

            }
            else
            {

                //nur hinter link einfügen?            
                if (this.SelectedRow.IsLink)
                {
                    // Inserts right after the selected link node, so a link at SortIndex 4 gives
                    // startIndex 5. If the link node is not a list item, startIndex falls back to
                    // 1.
                    startIndex = this.SelectedRow.LinkNode.SortIndex + 1;
                    if (this.SelectedRow.LinkNode.DomainObjectType != (int)NFDomainObjectType.ListItem)
                    {
                        startIndex = 1;
                    }

                    // When the link node is itself a structure node, the target is its first
                    // relation column, which is created and saved first if it is missing.
                    if (this.SelectedRow.LinkNode is NFStructureNode)
                    {
                        if ((this.SelectedRow.LinkNode as NFStructureNode).RelationColumns.Count == 0)
                        {
                            NFRelationColumn n = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
                            n.Title = "Standard";
                            (this.SelectedRow.LinkNode as NFStructureNode).AddRelationColumn(n, -1);
                            // This saves the link node that just got the new column.
                            this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.SelectedRow.LinkNode as NFStructureNode, true, null, true, true);
                        }

                        if ((this.SelectedRow.LinkNode as NFStructureNode).RelationColumns.Count > 0)
                        {
                            //Clipbord relations werden standardmäßig zum "Standard" hinzugefügt
                            targetParentNode = (this.SelectedRow.LinkNode as NFStructureNode).RelationColumns[0];
                        }
                    }
                    else if (this.SelectedRow.LinkNode is NFListItem)
                    {
                        //Standard relation column, falls nichts andere vorhanden ist.
                        if (this.Node is NFStructureNode && (this.Node as NFStructureNode).RelationColumns.Count == 0)
                        {
                            // The link points to a list item. The view's structure node gets a
                            // Standard column if it has none, so the last fallback below has a
                            // column to index.
                            NFRelationColumn n = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
                            n.Title = "Standard";
                            (this.Node as NFStructureNode).AddRelationColumn(n, -1);
                            this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
                        }

                        // Target order for a list item: its own relation column, then its
                        // list-item parent, then the view node's first relation column. If Node is
                        // not a structure node and both are null, the target stays null and the
                        // guard after the branches aborts.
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
                        // Link nodes that are neither structure nodes nor list items are logged
                        // and abort the paste.
                        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): SelectedRow.Node is not NFStructureNode or NFListItem");
                        this.SelectionEvents = true;
                        Mouse.OverrideCursor = null;
                        return;
                    }
                }
                else
                {
                    // A non-link row: same placement rule as for links, but based on the row's own
                    // Node. For example, SortIndex 7 gives 8, and a non-list-item node gives 1.
                    startIndex = this.SelectedRow.Node.SortIndex + 1;
                    if (this.SelectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                    {
                        startIndex = 1;
                    }

                    // A selected structure node receives the paste in its first relation column,
                    // which is created and saved here if it does not exist yet.
                    if (this.SelectedRow.Node is NFStructureNode)
                    {
                        //Standard relation column, falls nichts andere vorhanden ist.
                        if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count == 0)
                        {
                            NFRelationColumn n = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
                            n.Title = "Standard";
                            (this.SelectedRow.Node as NFStructureNode).AddRelationColumn(n, -1);
                            this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.SelectedRow.Node as NFStructureNode, true, null, true, true);
                        }

                        // Guarded because the add above may still leave the column list empty;
                        // target then stays null.
                        if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count > 0)
                        {
                            //Clipbord relations werden standardmäßig zum "Standard" hinzugefügt
                            targetParentNode = (this.SelectedRow.Node as NFStructureNode).RelationColumns[0];
                        }
                    }
                    else if (this.SelectedRow.Node is NFListItem)
                    {
                        //Standard relation column, falls nichts andere vorhanden ist.
                        if (this.Node is NFStructureNode && (this.Node as NFStructureNode).RelationColumns.Count == 0)
                        {
                            // Ensures the view's structure node has a Standard column before the
                            // list-item fallback chain below may index RelationColumns[0].
                            NFRelationColumn n = NFRelationColumn.GetInstance(this.MyStructureItemViewModel.Project.Id, NFRelationColumnType.Standard);
                            n.Title = "Standard";
                            (this.Node as NFStructureNode).AddRelationColumn(n, -1);
                            this.RepositoryService.SaveStructureNode(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, this.Node as NFStructureNode, true, null, true, true);
                        }

                        // Same target order as for a selected link to a list item: relation
                        // column, then list-item parent, then the view node's first column.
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
                        // Any other node type under the selected row is logged and the paste is
                        // aborted.
                        this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): SelectedRow.Node is not NFStructureNode or NFListItem");
                        this.SelectionEvents = true;
                        Mouse.OverrideCursor = null;
                        return;
                    }
                }

            }


            // Common guard for all branches above, e.g. a selected structure node whose column
            // list stayed empty.
            if (targetParentNode == null)
            {
                this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish("NFItemsViewModel.OnInsertLink(): TargetParentNode = null");
                this.SelectionEvents = true;
                Mouse.OverrideCursor = null;
                return;
            }

            // For each clipboard node: shift, insert at startIndex, then advance. Trace with
            // startIndex 3, existing rows 3 and 4, and two clipboard nodes: the first pass shifts
            // them to 4 and 5, inserts at 3 and advances to 4. The second pass shifts them to 5
            // and 6 and inserts at 4. If an insert returns null or the source is not found,
            // startIndex is not advanced, so the next pass shifts the same rows again.
            foreach (Guid nodeGuid in data.SourceNodeGuidList)
            {
                //Sortierindex aller Nodes in der aktuellen View um 1 erhöhen, mit Sortindex>= startindex
                foreach (NFItemRowViewModel item in this.Rows)
                {
                    // Only list-item rows are shifted; rows for structure nodes keep their
                    // SortIndex.
                    if (item.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                    {
                        if (item.Node.SortIndex >= startIndex)
                        {
                            item.Node.SortIndex += 1;
                            if (!changedItems.Contains(item.Node as NFListItem))
                            {
                                changedItems.Add(item.Node as NFListItem);
                            }

                        }
                    }
                }

                // The clipboard items go in as links to their sources below targetParentNode,
                // starting at the current startIndex.
                NFListItem newNode = (NFListItem)this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.Link, nodeGuid, data.SourceRepositoryGuid, data.SourceProjectGuid, MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, targetParentNode, startIndex, false);
                // A row is added only if the insert produced a node and the source node is found
                // in the project controller as a list item. That source node is passed to
                // AddNewListItem as the original.
                if (newNode != null)
                {
                    NFListItem orgNode = this.ProjectController.FindNode(nodeGuid, false) as NFListItem;
                    if (orgNode != null)
                    {
                        //Silent:  Um Änderungen in Identical Content zu vermeiden.
                        bool silent = this.PreventSelectionEvents;
                        // The caller's PreventSelectionEvents value is saved, forced on for
                        // AddNewListItem and then restored, so an outer setting is not lost.
                        this.PreventSelectionEvents = true;
                        lastItemRow = this.AddNewListItem(newNode, false, orgNode);
                        this.PreventSelectionEvents = silent;
                        // Advancing startIndex makes the next clipboard node land right after this
                        // one, so clipboard order is kept.
                        startIndex++;
                    }
                }
            }
            //alle anderen Änderungen speichern:
            if (changedItems.Count > 0)
            {
                // Persists only the shifted existing items; the newly inserted nodes are not in
                // this list.
                this.RepositoryService.SaveListItems(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, changedItems, true, true);
            }

            //Alle Selektion-Events / Actions einschalten
            this.SelectionEvents = true;
            //Aktuelles Verfahren auswählen
            if (lastItemRow != null)
            {
                // Runs after SelectionEvents is switched back on, so selecting the last inserted
                // row is handled normally.
                lastItemRow.IsSelected = true;
                this.SelectedRow = lastItemRow;
            }

            // Passes null when Node is not a structure node, because of the `as` cast.
            this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this.Node as NFStructureNode);

            Mouse.OverrideCursor = null;

          }

        /// <summary>
        /// Einfügen möglich?
        /// </summary>
        /// <returns></returns>
        private bool CanInsertLink()
        {
            // Uses the same checks as CanInsertSyncCopy: licence, editable view model, no pending
            // cut, list-item data for this project, and a non-Standard structure node.
            if (InfrastructureClientService.LicenseManager)
            {
                if (this.MyStructureItemViewModel != null)
                {
                    if (!this.MyStructureItemViewModel.IsEditable)
                    {
                        return false;
                    }

                    if (this.CutCopyPasteManager.LastCopyOperationForCut)
                    {
                        return false;
                    }


                    if (this.CutCopyPasteManager.ListItemsDataForProject(this.MyStructureItemViewModel.Project.Id))
                    {
                        if ((this.Node is NFStructureNode)  && ((NFStructureNode)this.Node).LogicalType != (int)NFStructureNodeType.Standard)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }



        private void OnInsertHyperlink()
        {
            // Works like OnInsertLink, with these differences: it checks the cut flag itself,
            // reads link clipboard data, never creates Standard columns, publishes no protocol
            // message when it aborts, and does not look up a source node.
            Mouse.OverrideCursor = Cursors.Wait;

            if (this.CutCopyPasteManager.LastCopyOperationForCut)
            {
                Mouse.OverrideCursor = null;
                return;
            }

            //Alle Selektion-Events / Actions ausschalten
            this.SelectionEvents = false;

            NFItemRowViewModel lastItemRow = null;
            //Beginn beim Eintrag 1
            int startIndex = 1;
            List<NFListItem> changedItems = new List<NFListItem>();
            NFClipboardDataFormat data = this.CutCopyPasteManager.GetClipboardDataForListItemLinks();
            if (data == null)
            {
                this.SelectionEvents = true;
                Mouse.OverrideCursor = null;
                return;
            }
            NFNode targetParentNode = null;
            //Standard relation column

            if (this.SelectedRow == null)
            {
                if (this.Rows.Any())
                {
                    // Same append rule as in OnInsertLink: one past the highest SortIndex of all
                    // rows, or 1 when there are no rows.
                    startIndex = this.Rows.Select(n => n.Node.SortIndex).Max() + 1;
                }
                // Without a selection, the paste needs existing relation columns on the view's
                // structure node; otherwise it returns silently.
                if ((this.Node is NFStructureNode)&& (this.Node as NFStructureNode).RelationColumns.Count > 0)
                {
                    targetParentNode = (this.Node as NFStructureNode).RelationColumns[0];
                }
                else
                {
                    this.SelectionEvents = true;
                    Mouse.OverrideCursor = null;
                    return;
                }
            }
            else
            {
                // Placement follows the row's own Node even for link rows. The next SortIndex is
                // used, or 1 when that node is not a list item.
                startIndex = this.SelectedRow.Node.SortIndex + 1;
                if (this.SelectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                {
                    startIndex = 1;
                }
                // A selected structure node without relation columns leaves the target null, which
                // ends the paste at the guard below.
                if (this.SelectedRow.Node is NFStructureNode)
                {
                    //Standard relation column, falls nichts andere vorhanden ist.
                    if ((this.SelectedRow.Node as NFStructureNode).RelationColumns.Count > 0)
                    {
                        targetParentNode = (this.SelectedRow.Node as NFStructureNode).RelationColumns[0];
                    }
                }
                else if (this.SelectedRow.Node is NFListItem)
                {
                    // For a list item the target is its relation column, else its list-item
                    // parent. There is no fallback to the view node here.
                    if ((this.SelectedRow.Node as NFListItem).RelationColumn != null)
                    {
                        targetParentNode = (this.SelectedRow.Node as NFListItem).RelationColumn;
                    }
                    else if ((this.SelectedRow.Node as NFListItem).ListItemParent != null)
                    {
                        targetParentNode = (this.SelectedRow.Node as NFListItem).ListItemParent;
                    }
                }
            }

            // A silent abort: the cursor and selection events are restored, and no protocol event
            // is sent.
            if (targetParentNode == null)
            {
                this.SelectionEvents = true;
                Mouse.OverrideCursor = null;
                return;
            }

            // Same shift-insert-advance loop as in OnInsertLink, using the Hyperlink operation.
            foreach (Guid nodeGuid in data.SourceNodeGuidList)
            {
                //Sortierindex aller Nodes in der aktuellen View um 1 erhöhen, mit Sortindex>= startindex
                foreach (NFItemRowViewModel item in this.Rows)
                {
                    if (item.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                    {
                        if (item.Node.SortIndex >= startIndex)
                        {
                            item.Node.SortIndex += 1;
                            if (!changedItems.Contains(item.Node as NFListItem))
                            {
                                changedItems.Add(item.Node as NFListItem);
                            }

                        }
                    }
                }

                NFListItem newNode = (NFListItem)this.CutCopyPasteManager.InsertAsListItem(NFCutCopyPasteOperation.Hyperlink, nodeGuid, data.SourceRepositoryGuid, data.SourceProjectGuid, MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, targetParentNode, startIndex, false);
                if (newNode != null)
                {
                  
                        //Silent:  Um Änderungen in Identical Content zu vermeiden.
                        bool silent = this.PreventSelectionEvents;
                        this.PreventSelectionEvents = true;
                        // Null is passed as the original node, because hyperlinks are not resolved
                        // to a source node here.
                        lastItemRow = this.AddNewListItem(newNode, false, null);
                        this.PreventSelectionEvents = silent;
                        startIndex++;
                }
            }
            //alle anderen Änderungen speichern:
            if (changedItems.Count > 0)
            {
                // Saves the existing list items whose SortIndex was shifted by the loop.
                this.RepositoryService.SaveListItems(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id, changedItems, true, true);
            }

            //Alle Selektion-Events / Actions einschalten
            this.SelectionEvents = true;
            //Aktuelles Verfahren auswählen
            if (lastItemRow != null)
            {
                lastItemRow.IsSelected = true;
                this.SelectedRow = lastItemRow;
            }

            // Triggers the relation view refresh; the argument is null when Node is not a
            // structure node.
            this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(this.Node as NFStructureNode);

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Einfügen möglich?
        /// </summary>
        /// <returns></returns>
        private bool CanInsertHyperlink()
        {
            // Like CanInsertLink, but it requires list-item link data without a per-project check.
            // When the ESTA context flag is set, it also reads the clipboard data and requires it
            // to come from the current project.
            if (InfrastructureClientService.LicenseManager)
            {
                if (this.MyStructureItemViewModel != null)
                {
                    if (!this.MyStructureItemViewModel.IsEditable)
                    {
                        return false;
                    }

                    if (this.CutCopyPasteManager.LastCopyOperationForCut)
                    {
                        return false;
                    }


                    if (this.CutCopyPasteManager.ListItemLinksData())
                    {
                        if (NFIntegrationContext.ESTA)
                        {
                            NFClipboardDataFormat dataFormat = this.CutCopyPasteManager.GetClipboardDataForListItemLinks();
                            if (dataFormat == null)
                            {
                                return false;
                            }

                            if (dataFormat.SourceProjectGuid != this.MyStructureItemViewModel.Project.Id)
                            {
                                return false;
                            }
                        }

                        if (((this.Node is NFStructureNode)&&((NFStructureNode)this.Node).LogicalType != (int)NFStructureNodeType.Standard))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region Document
        /// <summary>
        /// Dokument öffnen
        /// </summary>
        public void OnViewDocument()
        {
            // The repository id is written onto the node before publishing, so subscribers find it
            // on the node. SelectedRow must not be null here, which CanViewDocument requires.
            this.SelectedRow.Node.MyRepositoryId = this.MyStructureItemViewModel.Repository.Id;
            this.EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(this.SelectedRow.Node);
        }

        public bool CanViewDocument()
        {
            // Context flags, LicenseManager6 and reader mode disable viewing before any selection
            // checks run.
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A) return false;

            if (this.InfrastructureClientService.LicenseManager6) return false;
            if (this.InfrastructureClientService.ReaderModeByLicense) return false;

            if (this.MyStructureItemViewModel != null && this.SelectedRow != null)
            {
                // Requires a category and attachments, and excludes hyperlink nodes, which
                // OnOpenDocument handles instead.
                if (this.SelectedRow.Category != null && this.SelectedRow.Node.HasAttachments && !this.SelectedRow.Node.IsHyperlink)
                {
                    string fileType;
                    // For "$FILE:" categories, the rest of the name, lowercased, is the file type.
                    // For example, "$FILE:PDF" becomes "pdf", which must be accepted by
                    // ValidInternalViewerFileType.
                    if (this.SelectedRow.Category.CategoryName.StartsWith("$FILE:"))
                    {
                        fileType = this.SelectedRow.Category.CategoryName.Substring("$FILE:".Length).ToLower();
                        if (this.InfrastructureClientService.ValidInternalViewerFileType(fileType))
                        {
                            return true;
                        }
                    }
                    else if (this.SelectedRow.Category.CategoryName.Equals("_ListItem_EFileAttachment") ||
                        this.SelectedRow.Category.CategoryName.Equals("_StructureNode_EFileAttachment") ||
                        this.SelectedRow.Category.CategoryName.Equals("JurisOffline")
                        )
                    {
                        // The three named attachment categories can always be viewed, with no file
                        // type check.
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Dokument öffnen
        /// </summary>
        public void OnOpenDocument()
        {
            // Hyperlink nodes are executed through an event. Other nodes are dispatched by
            // DomainObjectType, and types other than ListItem and StructureNode do nothing.
            if (this.SelectedRow.Node.IsHyperlink)
            {
                EventAggregator.GetEvent<NFExecuteHyperlinkNodeEvent>().Publish(this.SelectedRow.Node);
            }
            else
            {
                switch (this.SelectedRow.Node.DomainObjectType)
                {
                    case (int)NFDomainObjectType.ListItem:
                        NFListItem listItem = this.SelectedRow.Node as NFListItem;
                        if (listItem != null)
                        {
                            // Stamps the repository id on the list item, as OnViewDocument does,
                            // before the open event is published.
                            listItem.MyRepositoryId = this.MyStructureItemViewModel.Repository.Id;
                            this.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(listItem);
                        }
                        break;
                    case (int)NFDomainObjectType.StructureNode:
                        NFStructureNode structureNode = this.SelectedRow.Node as NFStructureNode;
                        if (structureNode != null)
                        {
                            structureNode.MyRepositoryId = this.MyStructureItemViewModel.Repository.Id;
                            // Same stamping and publishing for structure nodes; a failed cast
                            // skips silently.
                            this.EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(structureNode);
                        }
                        break;
                }
            }
        }

        public bool CanOpenDocument()
        {
            if (this.MyStructureItemViewModel != null && this.SelectedRow != null)
            {
                // Unlike the other predicates, this one has no licence or context checks.
                // Attachments or a hyperlink are enough.
                if (this.SelectedRow.Node.HasAttachments || this.SelectedRow.Node.IsHyperlink)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Dokumentenmanager öffnen
        /// </summary>
        public void OnManageDocument()
        {
            NFListItem listItem = this.SelectedRow.Node as NFListItem;
            // Only the first attachment is used. Nothing happens for a non-list-item, for no
            // attachments, or for a DocumentId of Guid.Empty.
            if (listItem != null && listItem.Attachments.Count > 0 && listItem.Attachments[0].DocumentId != Guid.Empty)
            {
                Mouse.OverrideCursor = Cursors.Wait;
                this.EventAggregator.GetEvent<NFSelectAndShowDocumentEvent>().Publish(listItem.Attachments[0].DocumentId);
            }
        }

        public bool CanManageDocument()
        {
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A) return false;

            if (this.InfrastructureClientService.LicenseManager)
            {
                // ContainsKey comes first so that the indexer never throws for a module that is
                // not loaded. The module must also be marked visible.
                if ((this.InfrastructureClientService.LoadedModulesAndVisibility).ContainsKey("NFDocumentModule") &&
                    (this.InfrastructureClientService.LoadedModulesAndVisibility["NFDocumentModule"]))
                {
                    if (this.MyStructureItemViewModel != null && this.SelectedRow != null)
                    {
                        // Uses the same conditions as OnManageDocument, so the command is enabled
                        // only when the handler will publish.
                        if (this.SelectedRow.Node.HasAttachments && this.SelectedRow.IsListItem)
                        {
                            NFListItem listItem = this.SelectedRow.Node as NFListItem;
                            if (listItem.Attachments.Count > 0 && listItem.Attachments[0].DocumentId != Guid.Empty)
                            {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Dokument anbinden
        /// </summary>
        public void OnAttachDocument()
        {
            // Only rows that already have attachments ask for confirmation; answering No cancels
            // before the file dialog. Because of the short-circuit, there is no prompt when
            // nothing is attached.
            if (this.SelectedRow.Node.HasAttachments &&
                this.InfrastructureClientService.ShowMessageBox(Strings.NFItemsViewModel_OnAttachDocument_Möchten_Sie_die_vorhandene_Anbindung_ersetzen_, Strings.NFItemsViewModel_OnAttachDocument_Sicherheitsabfrage, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.Yes) == NFMessageBoxResult.No)
            {
                return;
            }

            try
            {
                // A single-file WinForms open dialog; cancelling leaves the node unchanged.
                System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog
                {
                    Title = Strings.NFItemsViewModel_OnAttachDocument_Datei_wählen,
                    Multiselect = false
                };

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The finally block resets this cursor on every path, including exceptions,
                    // which are rethrown.
                    Mouse.OverrideCursor = Cursors.Wait;

                    //Falls Dokument vorhanden ist:
                    if (this.SelectedRow.Node.HasAttachments)
                    {
                        // The deletion of the old attachment and the save are wrapped in one edit
                        // group in the command manager. DeleteAttachment returns the node to save,
                        // and null skips the save.
                        this.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

                        List<Guid> removedAttachments = new List<Guid>();
                        NFListItem node = this.DeleteAttachment(this.SelectedRow, removedAttachments);
                        if (node != null)
                        {
                            this.Save(node);
                        }

                        this.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);
                    }

                    //Neue Datei hinzufügen:
                    ZlpFileInfo fi = new ZlpFileInfo(dlg.FileName);
                    // Refresh reads the current file state, so Name, Extension and LastWriteTime
                    // describe the chosen file.
                    fi.Refresh();

                    // The engine postfix and parent tree node come from the currently active open
                    // view models, while the repository, project and node come from this view
                    // model.
                    NFExtendedAttachmentInfo attachmentInfo = new NFExtendedAttachmentInfo()
                    {
                        EnginePostfix = this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                        RepositoryGuid = this.MyStructureItemViewModel.Repository.Id,
                        ProjectGuid = this.MyStructureItemViewModel.Project.Id,
                        AttachToNode = this.SelectedRow.Node,
                        SourceUri = fi.FullName,
                        SourceType = fi.Extension,
                        Title = fi.Name,
                        ReferenceDate = fi.LastWriteTime,
                        ParentTreeNodes = new List<NFTreeNodeViewModel> { this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel },
                    };

                    // The upload is published only if the controller resolves and its prerequisite
                    // check passes. Any old attachment was already deleted and saved before this
                    // point.
                    INFAttachmentController attachmentController = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFAttachmentController>();
                    if (attachmentController != null && attachmentController.CheckUploadPrerequisits(fi, attachmentInfo))
                    {
                        this.EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(attachmentInfo);
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }



        public bool CanAttachDocument()
        {
            // Attaching is allowed only for an editable view with a selected list item that has no
            // SyncGroup and is not a link.
            if (NFIntegrationContext.EIP || NFIntegrationContext.E2A) return false;

            if (this.InfrastructureClientService.LicenseManager)
            {
                if (this.MyStructureItemViewModel != null)
                {
                    if (this.MyStructureItemViewModel.IsEditable &&
                        this.SelectedRow != null && this.SelectedRow.Node is NFListItem &&
                        this.SelectedRow.Node.SyncGroup == Guid.Empty && !this.SelectedRow.Node.IsLink)
                    {
                        return true;
                    }
                    else if ((this.SelectedRow != null) && this.SelectedRow.Node.LogicalType >= (int)NFLogicalType.NFPositionGroup)
                    {
                        return false;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}

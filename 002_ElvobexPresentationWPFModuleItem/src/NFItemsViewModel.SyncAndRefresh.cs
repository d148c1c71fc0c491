/*
 * Converts selected list items into structure nodes under the current node, opens the sync-copy
 * and sync-group dialogs, jumps from a link to its master, refreshes the view, restores a saved
 * column layout and keeps clipboard cut flags in step. Most commands come as an On method that
 * acts and a Can method that gates it on license flags, repository editability and the current
 * selection. Conversion works row by row through RepositoryService and records each change with
 * CommandManager. It then publishes reload events through EventAggregator so the affected
 * structure nodes are loaded again. Dialogs are opened only by publishing events, and the
 * sync-copies dialog's open state feeds back into the command checks.
 */
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        #region Convert to Cocument

        /// <summary>
        /// For each selected list item, the repository creates a structure node from it. The new
        /// node is fetched, recorded as a convert action, hung under the current node and entered
        /// into its sync group. The old item is removed from its relation column and from its sync
        /// group, and its row is marked Deleted.
        /// </summary>
        private void OnConvertToStructureNode()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            
            // Collects the ids of structure nodes that were actually created; if it stays empty,
            // no reload events are published at the end.
            List<Guid> documentGuids = new List<Guid>();

            NFStructureNode parentDocument = Node as NFStructureNode;
            if (parentDocument == null)
                return;

            // Rows are visited in the order given by the comparer, not in selection order; a
            // SortedSet also keeps only one entry among rows the comparer ranks as equal.
            foreach (NFItemRowViewModel selectedRow in new SortedSet<NFItemRowViewModel>(SelectedRows, new NFItemRowViewModelSortIndexComparer()))
            {              
                // Rows that are not list items are passed over without any message.
                if (selectedRow.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                {
                    Guid documentGuid = RepositoryService.ConvertListItemToStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                                           MyStructureItemViewModel.Repository.Id,
                                                                                           selectedRow.Node.Id,
                                                                                           Node as NFStructureNode,
                                                                                           true);
                    // Guid.Empty counts as a failed conversion: nothing is recorded for that row
                    // and it is not marked Deleted.
                    if (documentGuid != Guid.Empty)
                    {
                        documentGuids.Add(documentGuid);

                        // The new node is loaded again with every boolean option of
                        // GetStructureNode set to true.
                        NFStructureNode document = RepositoryService.GetStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                                      MyStructureItemViewModel.Repository.Id,
                                                                                      documentGuid,
                                                                                      true, true, true, true, true, true, true, true, true);
                        MyStructureItemViewModel.ProjectManager.EnsureNode(document);
                        if (document != null)
                        {
                            // Records the conversion with the old and new ids and both categories,
                            // so the type change ListItem to StructureNode is known to
                            // CommandManager.
                            CommandManager.AddConvertAction(MyStructureItemViewModel,
                                                           Node as NFStructureNode,
                                                           NFDomainObjectType.ListItem,
                                                           NFDomainObjectType.StructureNode,
                                                           selectedRow.Node.Id,
                                                           documentGuid,
                                                           selectedRow.Node.Category,
                                                           document.Category);

                            // Alte ListItemNode aus Links entfernen.
                            NFListItem listItem = selectedRow.Node as NFListItem;
                            if (listItem != null)
                            {
                                // The item is taken out of its relation column, and the column's
                                // remaining list items are saved back to the repository.
                                NFRelationColumn column = listItem.RelationColumn;
                                column.RemoveListItem(listItem);
                                RepositoryService.SaveListItems(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                MyStructureItemViewModel.Repository.Id,
                                                                column.ListItems,
                                                                false,
                                                                true);
                            }

                            // Neue StructureNode zum Dokumentenbaum hinzufügen.
                            document.SortIndex = 0;
                            // The new node gets sort index 0 before it is added under the current
                            // node.
                            parentDocument.AddChild(document);

                            // Neue StructureNode zur SyncGruppe hinzufügen
                            ProjectController.AddToSyncCopyMap(MyStructureItemViewModel, document.SyncGroup, document.Id);

                            // Alte ListItemNode aus der SyncGruppe entfernen
                            if (listItem != null)
                                ProjectController.RemoveFromSyncCopyMap(MyStructureItemViewModel, listItem.SyncGroup, listItem.Id);
                        }

                        // The row is marked Deleted whenever the conversion returned an id, even
                        // if the fetched node was null.
                        selectedRow.Node.State = NFEntityState.Deleted;
                    }
                }
            }
            
            if (documentGuids.Count > 0)
            {
                // Hier explitzit das Document Node neu laden, um alle Subelemente aufzulisten, die nun in das Document gelinkt werden
                Guid parentNodeId = Node.Id;
                // The parent id is kept in a local before Clear, and its reload event is published
                // after the list has been emptied.
                Clear();
                
                // The parent node reloads first, then each new node in the order it was created.
                EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(parentNodeId);

                foreach (Guid documentGuid in documentGuids)
                {
                    EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Publish(documentGuid);
                }
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Allows conversion only with a license, an editable repository and a structure node as
        /// the current node. The selection must be non-empty and hold only plain list items that
        /// are not links, not database links and have no children.
        /// </summary>
        private bool CanConvertToStructureNode()
        {
            if (!InfrastructureClientService.LicenseManager)
                return false;

            if (MyStructureItemViewModel != null)
            {
                if (!MyStructureItemViewModel.IsEditable) // Data-Engine: Repository ist gesperrt
                    return false;

                if (Node as NFStructureNode == null)
                    return false;

                if (SelectedRows.Count == 0)
                    return false;

                // The first selected row must have no ListItemParent; otherwise conversion is
                // refused at once.
                NFNode firstParent = SelectedRows[0].ListItemParent;
                if (firstParent != null) // Alle Items müssen denselben ListItemParent haben
                    return false;

                foreach (NFItemRowViewModel selectedRow in SelectedRows)
                {
                    if (selectedRow.IsLink) // Links müssen deaktiviert werden
                        return false;

                    if (selectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem) // StructureNodes können nicht nach StructureNodes konvertiert werden!
                        return false;

                    // Excludes every logical type whose value lies in the inclusive range from
                    // DbTable to DbConnectionFilter, so this check depends on the numeric order of
                    // NFLogicalType.
                    if (selectedRow.Node.LogicalType >= (int)NFLogicalType.DbTable && selectedRow.Node.LogicalType <= (int)NFLogicalType.DbConnectionFilter) // Datenbanklinks können nicht nach StructureNodes konvertiert werden!
                        return false;

                    if (selectedRow.Children.Any()) // Konvertierung nur, wenn nut Links
                        return false;

                    if (selectedRow.ListItemParent != null && firstParent != null && selectedRow.ListItemParent.Id != firstParent.Id)
                        return false;
                }

                return true;
            }
            return false;
        }

        #endregion Convert to Cocument

        #region Sync-Kopie

        private void OnShowSyncCopies()
        {
            // Only publishes the selected node; the dialog itself is opened by whoever handles the
            // event.
            EventAggregator.GetEvent<NFShowSyncCopiesDialogEvent>().Publish(SelectedRow.Node);
        }

        // The sync-copies dialog opens and closes: the commands that wait for it read its flag again.
        private void SyncCopiesDialogShown(bool Shown)
        {
            UpdateCommandStates();
        }

        private bool CanShowSyncCopies()
        {
            if (!InfrastructureClientService.LicenseManager)
                return false;

            // Needs a license, exactly one selected row with a non-empty sync group, and no
            // sync-copies dialog already open.
            if ((MyStructureItemViewModel != null) && (SelectedRows.Count == 1) && (SelectedRow != null) && (SelectedRow != null) && (SelectedRow.Node.SyncGroup != Guid.Empty) && !InfrastructureClientService.SyncCopiesDialogIsActive)
            {
                return true;
            }
            return false;
        }

        public void OnShowMaster()
        {
            // Stamps the node with the current repository id, then asks the infrastructure service
            // to find and select it.
            SelectedRow.Node.MyRepositoryId = MyStructureItemViewModel.Repository.Id;
            InfrastructureClientService.FindAndSelectNode(SelectedRow.Node, false);
        }

        public bool CanShowMaster()
        {
            // Available only when exactly one row is selected and that row is a link.
            if ((MyStructureItemViewModel != null) && (SelectedRows.Count == 1) && (SelectedRow != null) && SelectedRow.IsLink)
            {
                return true;
            }
            return false;
        }


        /// <summary>
        /// Fills an NFExtendedAttachmentInfo from the selected row and publishes it so the
        /// attachment dialog opens on that row's sync group. The row's first attachment is used as
        /// the base when it exists, and its first annotation supplies the annotation fields.
        /// </summary>
        private void OnEditSyncGroup()
        {
            NFListItem listItem = SelectedRow.Node as NFListItem;

            NFExtendedAttachmentInfo attachmentInfo = null;
            if (SelectedRow.Node.HasAttachments && listItem != null)
            {
                attachmentInfo = new NFExtendedAttachmentInfo(listItem.Attachments.First());
            }
            else
            {
                attachmentInfo = new NFExtendedAttachmentInfo();
            }
            attachmentInfo.SyncGroupGuid = SelectedRow.Node.SyncGroup;
            // Engine, repository and project come from the active open structure item view model,
            // not from MyStructureItemViewModel.
            attachmentInfo.EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
            attachmentInfo.RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
            attachmentInfo.ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
            attachmentInfo.Title = SelectedRow.Node.Title;
            attachmentInfo.ReferenceDate = SelectedRow.Node.ReferencedOn;

            if (listItem != null && listItem.Annotations.Any())
            {
                attachmentInfo.AnnotationIsReadOnly = listItem.Annotations.First().ReadOnly;
                attachmentInfo.AnnotationSourceMimeType = listItem.Annotations.First().ContentTextMimeFormat;
                attachmentInfo.AnnotationText = listItem.Annotations.First().ContentText;
            }

            // Fixed options: no relation column is created on demand, the item goes to the default
            // relation column named "Standard", and it is not attached as a structure node.
            attachmentInfo.CreateRelationColumnOnDemmand = false;
            attachmentInfo.AttachToDefaultRelationColumn = true;
            attachmentInfo.RelationColumnName = "Standard";
            attachmentInfo.AttachAsStructureNode = false;

            // The wait cursor is set here and is not reset by this method.
            Mouse.OverrideCursor = Cursors.Wait;
            EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(attachmentInfo);

        }

        private bool CanEditSyncGroup()
        {
            // Disabled when LicenseManager is false or when LicenseManager6 is true.
            if ((!InfrastructureClientService.LicenseManager) || (InfrastructureClientService.LicenseManager6))
                return false;

            // Same selection and dialog rules as CanShowSyncCopies.
            if ((MyStructureItemViewModel != null) && (SelectedRows.Count == 1) && (SelectedRow != null) && (SelectedRow.Node.SyncGroup != Guid.Empty) && !InfrastructureClientService.SyncCopiesDialogIsActive)
            {
                return true;
            }
            return false;
        }

        #endregion Sync-Kopie

        #region Refresh

        private void OnRefresh()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            // Reloads with the flag set to true while the wait cursor is shown.
            Reload(true);
            Mouse.OverrideCursor = null;
        }

        private bool CanRefresh()
        {
            if (!InfrastructureClientService.LicenseManager)
                return false;

            // Hyperlink nodes cannot be refreshed.
            if (MyStructureItemViewModel != null && Node != null && Node.IsHyperlink)
                return false;

            // Refresh also needs an active open structure item view model.
            return InfrastructureClientService.ActiveOpenStructureItemViewModel != null;
        }

        #endregion Refresh

        public void Initialize()
        {
            // Turns off empty selection, then restores the table's column layout from a file if
            // one exists.
            NullSelectionAllowed = false;
            // The layout file lies in the user's application data folder under Elvobex\Shell.
            var columnsLayoutFilePath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\Shell", @"Nf7ItemTableColumnsLayout.dat");
            if (ZlpIOHelper.FileExists(columnsLayoutFilePath))
            {
                using (var stream = new ZlpFileInfo(columnsLayoutFilePath).OpenRead())
                {
                    // A layout that fails to load is discarded: the stream is closed first, since
                    // the file is still open, and then the file is deleted, so the next start uses
                    // the default layout.
                    try
                    {
                        View.LoadTableColumnsLayout(stream);
                    }
                    catch (Exception)
                    {
                        stream.Close();
                        ZlpIOHelper.DeleteFile(columnsLayoutFilePath);
                    }
                }
            }
        }

        /// <summary>
        /// Publishes the current single row as an NFListItem, which is null if its node is not a
        /// list item, and then all selected rows, so listeners catch up when this list gains focus.
        /// </summary>
        public void GotFocus()
        {
            if (SelectedRow != null)
            {
                EventAggregator.GetEvent<NFListItemSelectedInListEvent>().Publish(SelectedRow.Node as NFListItem);
            }
            EventAggregator.GetEvent<NFItemRowsSelectedEvent>().Publish(SelectedRows.Select(n => n.Node as NFListItem));
        }
        
        public void CopyNodesToClipboard(IList<NFNode> Nodes, bool Cut = false)
        {
            // Nodes are sorted by SortIndex before being copied; the Cut flag is passed on.
            CutCopyPasteManager.CopyNodesToClipboard(MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, Nodes.OrderBy(n => n.SortIndex), false, Cut);
        }

        public void CopyNodeLinksToClipboard(IList<NFNode> Nodes, bool Cut = false)
        {
            // Nodes are passed in the order given.
            CutCopyPasteManager.CopyNodeLinksToClipboard(MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, Nodes);
        }

        public void RemoveAllCutFlags()
        {
            // Records whether any rows were cut before the set is cleared, so the system clipboard
            // is only cleared when there was a cut to undo.
            bool updateClipboard = ClipboardCutRows.Any();
            // Iterates over a copy of ClipboardCutRows while resetting each row's cut flag.
            foreach (NFItemRowViewModel row in ClipboardCutRows.ToList())
            {
                row.IsClipboardCut = false;
            }

            ClipboardCutRows.Clear();

            if (updateClipboard)
                CutCopyPasteManager.ClearClipboard();

            // Cut flags are also removed in the active project structure view, when one is open.
            if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
            {
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveAllCutFlags(true);
            }

            // Command states are refreshed because paste and cut availability depend on these
            // flags.
            UpdateCommandStates();
        }
       

	}

}

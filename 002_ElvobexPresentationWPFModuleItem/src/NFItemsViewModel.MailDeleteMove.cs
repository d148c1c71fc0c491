/*
 * Carries out four actions on the selected rows of the items list: mailing their attached
 * documents, deleting list items, and moving one list item up or down by a single position.
 * Mailing collects distinct document ids, downloads the documents into the temp directory with the
 * repository file watcher switched off, and passes either the single file or a zip of all files to
 * NFEMailManager. Deleting asks for confirmation, deletes list items grouped by relation column or
 * parent, then renumbers the remaining rows and saves the changed ones, all inside one
 * command-manager edit group. Moving swaps SortIndex with the neighbouring row, saves both items,
 * reorders Rows and the owning collection, records a move action and restores the selection. Each
 * action has a Can method that checks editability, selection and node type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows;
using System.Windows.Input;
using Elvobex.Tools;
using Microsoft.WindowsAPICodePack.Taskbar;
using Telerik.Windows.Controls;
using ZetaLongPaths;
using ZetaLongPaths.Native;
using Ionic.Zip;
using System.Text;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : NFViewModel, INFItemsViewModel
    {
        /// <summary>
        /// Builds a new mail from the documents attached to the selected rows. One distinct
        /// document is attached as its file. Two or more are packed into Attachments.zip and only
        /// the zip is attached. The finally block switches the file watcher back on and resets the
        /// cursor even if a download or the zip save throws.
        /// </summary>
        private void OnAttachToMail()
        {

            // With nothing selected the method leaves before the cursor or file watcher are
            // touched, so the finally block has nothing to undo.
            if (this.SelectedRows.Count == 0)
            {
                return;
            }

            List<string> emailFileNames = new List<string>();
            // Each downloaded file and the zip are written under this one temp directory. The file
            // paths checked later are built from it.
            string tempdir = ZlpPathHelper.GetTempDirectoryPath();

            Mouse.OverrideCursor = Cursors.Wait;

            try
            {
                // The watcher is switched off for the active repository only. The same endpoint
                // postfix and repository id switch it back on in the finally block.
                RepositoryService.EnableFileWatcher(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, false);

                List<Guid> documentGuidsForDownload = new List<Guid>();

                foreach (NFItemRowViewModel selectedRow in this.SelectedRows)
                {
                    // Only structure nodes and list items add ids. A node of any other type adds
                    // nothing here even when HasAttachments is true.
                    if (selectedRow.Node.HasAttachments)
                    {
                        if (selectedRow.Node is NFStructureNode)
                        {
                            foreach (NFAttachment attachment in ((NFStructureNode)selectedRow.Node).Attachments)
                            {
                                // The list keeps document ids unique across rows. For example, two
                                // rows that link the same document X add X once, so X is
                                // downloaded once.
                                if (!documentGuidsForDownload.Contains(attachment.DocumentId))
                                {
                                    documentGuidsForDownload.Add(attachment.DocumentId);
                                }
                            }
                        }
                        if (selectedRow.Node is NFListItem)
                        {
                            foreach (NFAttachment attachment in ((NFListItem)selectedRow.Node).Attachments)
                            {
                                if (!documentGuidsForDownload.Contains(attachment.DocumentId))
                                {
                                    documentGuidsForDownload.Add(attachment.DocumentId);
                                }
                            }

                        }
                    }
                }

                // If no selected row yielded an id, the user gets the same message box as when the
                // repository returns no documents.
                if (documentGuidsForDownload.Count > 0)
                {
                    // All collected ids are fetched in one call. The branch below depends on how
                    // many documents come back, not on how many rows were selected.
                    IList<NFDocument> documents = RepositoryService.GetDocumentsById(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                        documentGuidsForDownload);

                    if (documents != null && documents.Count > 0)
                    {
                        // For example, three selected rows that all link one document give one id
                        // and one document, so the file is attached directly rather than zipped.
                        if (documents.Count == 1)
                        {
                            // The body starts with a resource text. In this branch each attached
                            // file's name is added on its own line.
                            string emailBody = Strings.NFItemsViewModel_OnAttachToMail_;


                            foreach (NFDocument document in documents)
                            {

                                // Download is only attempted when Exists returns true, because of
                                // the short-circuit. A document that fails either check is skipped
                                // without a message, and the mail is still created, possibly with
                                // no attachment.
                                bool docExists = this.DocumentService.Exists(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                        this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                        document);
                                bool docDownloaded = docExists && this.DocumentService.Download(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                                   this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                                   document, tempdir, true, true, false, false);

                                if (docExists && docDownloaded)
                                {
                                    // Only the first file whose Extension is not ".xfdf" is used,
                                    // and any other files of the document are ignored. The
                                    // comparison is ordinal and includes the dot.
                                    NFFile file = document.Files.FirstOrDefault(f => f.Extension != ".xfdf");
                                    if (file != null)
                                    {
                                        string fileName = file.Name;

                                        // Name may carry a backslash path. Only the part after the
                                        // last backslash is used for the temp path. For example,
                                        // Name "Plans\Floor1" with Extension ".pdf" gives
                                        // tempdir\Floor1.pdf.
                                        if (file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                        {
                                            fileName = file.Name.Substring(file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) + 1);
                                        }


                                        string fileToSend = ZlpPathHelper.Combine(tempdir, fileName + file.Extension);
                                        // A file is attached only if it is actually found at the
                                        // computed temp path. Its attributes are reset to Normal
                                        // before it is handed on.
                                        if (ZlpIOHelper.FileExists(fileToSend))
                                        {
                                            ZlpIOHelper.SetFileAttributes(fileToSend, FileAttributes.Normal);

                                            emailFileNames.Add(fileToSend);
                                            // The body line uses the full Name, including any
                                            // backslash path, plus the extension, not the
                                            // shortened fileName used for the path.
                                            emailBody += file.Name + file.Extension;
                                            emailBody += Environment.NewLine;
                                        }
                                    }
                                }
                            }

                            NFEMailManager manager = new NFEMailManager();
                            // The recipient and subject arguments are empty. The list holds zero
                            // or one path, because only the single returned document was
                            // processed.
                            manager.CreateNewMail(String.Empty, String.Empty, emailBody, emailFileNames);
                        }
                        else
                        {
                            // zip file in temp, send zip file

                            string zipFileName = ZlpPathHelper.Combine(tempdir, "Attachments.zip");

                            // In the zip branch the body stays just the resource text, without a
                            // list of file names.
                            string emailBody = Strings.NFItemsViewModel_OnAttachToMail_;

                            // Entry names are encoded as UTF-8 so that non-ASCII file names
                            // survive in the archive.
                            using (ZipFile zip = new ZipFile(Encoding.UTF8))
                            {
                                // Zip64 extensions are written only when sizes or counts need
                                // them. A threshold of -1 turns off DotNetZip's parallel deflate,
                                // so compression runs on one thread.
                                zip.UseZip64WhenSaving = Zip64Option.AsNecessary;
                                zip.ParallelDeflateThreshold = -1;
                                // Both the I/O buffer and the codec buffer are set to about one
                                // megabyte.
                                zip.BufferSize = 1000000;
                                zip.CodecBufferSize = 1000000;

                                foreach (NFDocument document in documents)
                                {

                                    bool docExists = this.DocumentService.Exists(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                            this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                            document);
                                    bool docDownloaded = docExists && this.DocumentService.Download(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                                       this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                                       document, tempdir, true, true, false, false);

                                    if (docExists && docDownloaded)
                                    {
                                        NFFile file = document.Files.FirstOrDefault(f => f.Extension != ".xfdf");
                                        if (file != null)
                                        {
                                            string fileName = file.Name;

                                            if (file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) >= 0)
                                            {
                                                fileName = file.Name.Substring(file.Name.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase) + 1);
                                            }

                                            string fileToSend = ZlpPathHelper.Combine(tempdir, fileName + file.Extension);
                                            // Here emailFileNames serves only as a guard against
                                            // duplicates. Two documents whose files resolve to the
                                            // same temp path are added to the zip once, because a
                                            // second entry with the same name would collide in the
                                            // archive.
                                            if (ZlpIOHelper.FileExists(fileToSend) && !emailFileNames.Contains(fileToSend))
                                            {
                                                // An empty directory path puts the entry at the root
                                                // of the archive, named after the file only.
                                                zip.AddFile(fileToSend, string.Empty);
                                                emailFileNames.Add(fileToSend);
                                            }
                                        }
                                    }
                                }

                                // The archive is written before the using block disposes the
                                // ZipFile. The mail then receives only the zip path, not the
                                // individual files.
                                zip.Save(zipFileName);
                            }

                            NFEMailManager manager = new NFEMailManager();
                            manager.CreateNewMail(String.Empty, String.Empty, emailBody, new List<string>() { zipFileName });
                        }
                    }
                    else
                    {
                        // This case is reached when the repository returns null or an empty list
                        // for the collected ids.
                        this.InfrastructureClientService.ShowMessageBox(Strings.NFItemsViewModel_OnCopyAttachmentToClipboard_Mit_den_gewählten_Verweiszeilen_sind_keine_Dateien_verknüpft_,
                             Strings.NFItemsViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Question);
                    }
                }
                else
                {
                    this.InfrastructureClientService.ShowMessageBox(Strings.NFItemsViewModel_OnCopyAttachmentToClipboard_Mit_den_gewählten_Verweiszeilen_sind_keine_Dateien_verknüpft_,
                                 Strings.NFItemsViewModel_OnNotImplemented_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Question);
                }
            }
            finally
            {
                RepositoryService.EnableFileWatcher(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix, this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id, true);
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Returns true as soon as any selected row reports attachments, and false for an empty
        /// selection. Node type is not checked, so OnAttachToMail can still find no documents for
        /// an enabled command.
        /// </summary>
        private bool CanAttachToMail()
        {
            foreach (NFItemRowViewModel selectedRow in this.SelectedRows)
            {

                if (selectedRow.Node.HasAttachments)
                {
                    return true;
                }

            }

            return false;
        }


        /// <summary>
        /// Asks for confirmation and then deletes the selected list items. Items sharing a relation
        /// column are handled as one group, and items with only a parent form a single further
        /// group. Each group is deleted in reverse order. Afterwards the remaining rows' SortIndex
        /// values are renumbered per relation column, and only changed items are saved.
        /// </summary>
        private void OnDelete()
        {
            string text = "";
            // The single-item wording needs both exactly one selected row and a non-null
            // SelectedRow. For one row with SelectedRow null, the count wording is shown with "1".
            if (this.SelectedRows.Count == 1 && this.SelectedRow != null)
            {
                // Link rows get separate wording from plain rows. Both use the Title of the row's
                // Node.
                if (this.SelectedRows[0].IsLink)
                {
                    text = String.Format(Strings.NFItemsViewModel_OnDelete_Möchten_Sie_die_Verknüpfung_zum_Verweis___0___wirklich_löschen_, this.SelectedRows[0].Node.Title);
                }
                else
                {
                    text = String.Format(Strings.NFItemsViewModel_OnDelete_Möchten_Sie_den_Verweis___0___wirklich_löschen_, this.SelectedRows[0].Node.Title);
                }
            }
            else
            {
                text = String.Format(Strings.NFItemsViewModel_OnDelete_Möchten_Sie_die__0__ausgewählten_Verweise_wirklich_löschen_, this.SelectedRows.Count.ToString());
            }
            // The last argument makes Yes the default result. Any answer other than Yes leaves the
            // method with nothing changed.
            if (this.InfrastructureClientService.ShowMessageBox(text, Strings.NFItemsViewModel_OnAttachDocument_Sicherheitsabfrage,
                NFMessageBoxButton.YesNo, NFMessageBoxImage.Warning, NFMessageBoxResult.Yes) == NFMessageBoxResult.Yes)
            {
                // If the clipboard holds list items and any source id matches a selected row's
                // node or link node, the clipboard is cleared once and the loop stops. This keeps
                // the clipboard from naming a node that is about to be deleted.
                NFClipboardDataFormat clipBoardData = this.CutCopyPasteManager.GetClipboardDataForListItems();

                if (clipBoardData != null)
                {
                    foreach (Guid guid in clipBoardData.SourceNodeGuidList)
                    {
                        if (this.SelectedRows.Any(row => row.Node.Id == guid || (row.IsLink && row.LinkNode.Id == guid)))
                        {
                            this.CutCopyPasteManager.ClearClipboard();
                            break;
                        }
                    }
                }

                Mouse.OverrideCursor = Cursors.Wait;

                this.InfrastructureClientService.CurrentAnnotation = null;

                // Selection and focused-row events are held back while rows disappear. They are
                // released again once deletion is done.
                this.PreventSelectionEvents = true;
                this.IgnoreFocusedRowEvent = true;

                // This opens the edit group that is closed near the end of the method. It spans
                // every DeleteListItem call and the sort-index save.
                this.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

                Dictionary<Guid, List<NFItemRowViewModel>> rowsWithRelationColumns;
                List<SortedSet<NFItemRowViewModel>> listItemsWithRelationColumnSortedLists;

                List<NFItemRowViewModel> rowsNoRelationColumnSortModified;

                rowsWithRelationColumns = new Dictionary<Guid, List<NFItemRowViewModel>>();
                listItemsWithRelationColumnSortedLists = new List<SortedSet<NFItemRowViewModel>>();

                rowsNoRelationColumnSortModified = new List<NFItemRowViewModel>();

                // For a link row, the type test uses Node but the item classified and later
                // deleted is the LinkNode. Only rows placed in one of these groups reach
                // DeleteListItem.
                foreach (NFItemRowViewModel selectedRow in this.SelectedRows)
                {
                    if (selectedRow.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                    {
                        NFListItem listItem = null;
                        if (selectedRow.IsLink)
                        {
                            listItem = selectedRow.LinkNode as NFListItem;
                        }
                        else
                        {
                            listItem = selectedRow.Node as NFListItem;
                        }
                        if (listItem != null)
                        {
                            // A non-empty RelationColumnId takes precedence. A row is put in the
                            // parent-only group only when it has no relation column but has a
                            // non-empty ListItemParentId.
                            if (listItem.RelationColumnId.HasValue && listItem.RelationColumnId.Value != Guid.Empty)
                            {
                                if (!rowsWithRelationColumns.ContainsKey(listItem.RelationColumnId.Value))
                                {
                                    rowsWithRelationColumns.Add(listItem.RelationColumnId.Value, new List<NFItemRowViewModel>());
                                }

                                rowsWithRelationColumns[listItem.RelationColumnId.Value].Add(selectedRow);

                            }
                            else if (listItem.ListItemParentId.HasValue && listItem.ListItemParentId.Value != Guid.Empty)
                            {
                                rowsNoRelationColumnSortModified.Add(selectedRow);
                                continue;
                            }
                        }
                    }
                }

                foreach (KeyValuePair<Guid, List<NFItemRowViewModel>> rowsWithRelationColumn in rowsWithRelationColumns)
                {
                    // Each relation column's rows become one set ordered by
                    // NFItemRowViewModelSortIndexComparer.
                    listItemsWithRelationColumnSortedLists.Add(new SortedSet<NFItemRowViewModel>(rowsWithRelationColumn.Value, new NFItemRowViewModelSortIndexComparer()));
                }

                // The parent-only set is added last, so it is deleted after every relation-column
                // group. It is added even when empty.
                listItemsWithRelationColumnSortedLists.Add(new SortedSet<NFItemRowViewModel>(rowsNoRelationColumnSortModified, new NFItemRowViewModelSortIndexComparer()));

                // now delete all

                foreach (SortedSet<NFItemRowViewModel> listItemsSorted in listItemsWithRelationColumnSortedLists)
                {
                    // Within each set the rows are deleted from last to first in comparer order.
                    // ToList takes a snapshot before DeleteListItem runs.
                    foreach (NFItemRowViewModel selectedRow in listItemsSorted.Reverse().ToList())
                    {
                        if (selectedRow.Node.DomainObjectType == (int)NFDomainObjectType.ListItem)
                        {
                            NFListItem listItem = null;
                            if (selectedRow.IsLink)
                            {
                                listItem = selectedRow.LinkNode as NFListItem;
                            }
                            else
                            {
                                listItem = selectedRow.Node as NFListItem;
                            }

                            this.DeleteListItem(listItem);
                        }
                    }
                }

                Mouse.OverrideCursor = Cursors.Wait;

                this.PreventSelectionEvents = false;
                this.IgnoreFocusedRowEvent = false;

                // Selection moves to the first remaining row after selection events are enabled
                // again. If no rows remain, SelectedRow is left as it is.
                if (this.Rows.Count > 0)
                {
                    this.SelectedRow = this.Rows[0];
                }

                // The renumbering walks Rows in display order and counts from 1 within each
                // relation column id. For example, if a column's remaining rows have SortIndex 1,
                // 2 and 4, the counts are 1, 2 and 3, so only the third row changes from 4 to 3
                // and is marked modified.
                List<NFListItem> sortModifiedListItems = new List<NFListItem>();
                Dictionary<Guid, int> deleteDictionary = new Dictionary<Guid, int>();

                foreach (NFItemRowViewModel row in Rows)
                {
                    NFListItem listItem = null;
                    if (row.IsLink)
                    {
                        listItem = row.LinkNode as NFListItem;
                    }
                    else
                    {
                        listItem = row.Node as NFListItem;
                    }

                    // Items already renumbered in this pass are skipped. List items without a
                    // relation column keep their SortIndex.
                    if (listItem != null && !sortModifiedListItems.Contains(listItem) && listItem.DomainObjectType == (int)NFDomainObjectType.ListItem)
                    {
                        if (listItem.RelationColumnId.HasValue && listItem.RelationColumnId.Value != Guid.Empty)
                        {
                            if (!deleteDictionary.Keys.Contains(listItem.RelationColumnId.Value))
                            {
                                deleteDictionary.Add(listItem.RelationColumnId.Value, 1);
                            }
                            else
                            {
                                deleteDictionary[listItem.RelationColumnId.Value]++;
                            }

                            if (listItem.SortIndex != deleteDictionary[listItem.RelationColumnId.Value])
                            {
                                listItem.SortIndex = deleteDictionary[listItem.RelationColumnId.Value];
                                listItem.Modified(true);

                                sortModifiedListItems.Add(listItem);
                            }
                        }
                    }
                }

				// Changed items are saved in one call. Nothing is saved when every SortIndex
				// already matched its count.
				if (sortModifiedListItems.Count > 0)
				{
					this.RepositoryService.SaveListItems(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id,
					sortModifiedListItems, true, true);
				}

                this.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Allows deletion only in an editable structure with at least one selected row, when every
        /// row is a list item sharing the first row's ListItemParent id.
        /// </summary>
        private bool CanDelete()
        {
            if (this.MyStructureItemViewModel != null)
            {
                if (!this.MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }

                if (this.SelectedRows.Count == 0)
                {
                    return false;
                }

                NFNode parentNodeOfSelectedNodes = this.SelectedRows[0].ListItemParent;

                foreach (NFItemRowViewModel selectedRow in this.SelectedRows)
                {
                    if (selectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                    {
                        return false;
                    }
                    else
                    {
                        // The parent comparison is skipped when either parent is null. For
                        // example, if the first row has parent P and another row has no parent,
                        // deletion is still allowed.
                        if (selectedRow.ListItemParent != null && parentNodeOfSelectedNodes != null &&
                          selectedRow.ListItemParent.Id != parentNodeOfSelectedNodes.Id)
                        {
                            return false;
                        }
                    }
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves the single selected list item one place up by swapping its SortIndex with the row
        /// above. Both items are saved, the display and the owning collection are reordered, a move
        /// action is recorded, and the selection is restored. More than one selected row makes it a
        /// no-op.
        /// </summary>
        private void OnMoveUp()
        {

            if (this.SelectedRows.Count > 1)
            {
                return;
            }

            NFItemRowViewModel tempRow = this.SelectedRow;

            // The search starts at index 1, so a selected first row never matches and nothing
            // happens. Rows are matched by their Node with Equals.
            for (int i = 1; i < this.Rows.Count; i++)
            {
                if (this.Rows[i].Node.Equals(tempRow.Node))
                {
                    this.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

                    this.SelectionEvents = false;

                    NFListItem node2;
                    NFListItem node1;

                    // node2 is the item being moved, which for a link row is its LinkNode. node1
                    // is the item of the row directly above.
                    if (tempRow.IsLink)
                    {
                        node2 = tempRow.LinkNode as NFListItem;
                    }
                    else
                    {
                        node2 = tempRow.Node as NFListItem;
                    }

                    if (this.Rows[i - 1].IsLink)
                    {
                        node1 = this.Rows[i - 1].LinkNode as NFListItem;
                    }
                    else
                    {
                        node1 = this.Rows[i - 1].Node as NFListItem;
                    }

                    // The indices are swapped. For example, a moved item at 5 with the one above
                    // at 4 ends at 4, and the one above ends at 5.
                    int previousSortIndex = node2.SortIndex;

                    node2.SortIndex = node1.SortIndex;
                    node1.SortIndex = previousSortIndex;

                    // Sync copies are refreshed after the swap, so they see the new indices. The
                    // node list each call returns is passed to the matching SaveListItem call.
                    List<NFNode> nodesToDeleteHtmlCache1 = this.ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, node2);
                    List<NFNode> nodesToDeleteHtmlCache2 = this.ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, node1);

                    // Both items are flagged Modified before saving, and each is saved on its own.
                    node2.State = NFEntityState.Modified;
                    node1.State = NFEntityState.Modified;

                    this.RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id,
                                                              node2, false, nodesToDeleteHtmlCache1, true, true);

                    this.RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id,
                                                               node1, false, nodesToDeleteHtmlCache2, true, true);

                    // The displayed row moves from i to i-1, matching the swapped indices.
                    this.Rows.Move(i, i - 1);
                    // change the indexes, move down is same as move up just reversive


                    if (tempRow.Node is NFListItem)
                    {
                        // The moved item also trades places with its predecessor in its relation
                        // column's ListItems or, failing that, in its parent's Children. This
                        // keeps the in-memory order in step with SortIndex.
                        if (node2.RelationColumn != null)
                        {
                            for (int n = 0; n < node2.RelationColumn.ListItems.Count; n++)
                            {
                                if (node2.RelationColumn.ListItems[n].Equals(node2))
                                {
                                    NFListItem moveElement = node2.RelationColumn.ListItems[n - 1];

                                    node2.RelationColumn.ListItems[n - 1] = node2.RelationColumn.ListItems[n];
                                    node2.RelationColumn.ListItems[n] = moveElement;

                                    break;
                                }
                            }
                        }
                        else if (node2.ListItemParent != null)
                        {
                            for (int n = 0; n < node2.ListItemParent.Children.Count; n++)
                            {
                                if (node2.ListItemParent.Children[n].Equals(node2))
                                {
                                    NFListItem moveElement = node2.ListItemParent.Children[n - 1];

                                    node2.ListItemParent.Children[n - 1] = node2.ListItemParent.Children[n];
                                    node2.ListItemParent.Children[n] = moveElement;

                                    break;
                                }
                            }
                        }

                        // The move is recorded in the open edit group with the item's old and new
                        // SortIndex. The same structure and parent are given as source and target.
                        this.CommandManager.AddMoveAction(node2, this.MyStructureItemViewModel, this.MyStructureItemViewModel,
                                                     node2.GetParent() as NFNode, node2.GetParent() as NFNode,
                                                     previousSortIndex, node2.SortIndex);
                    }

                    this.SelectionEvents = true;


                    // Listeners for the relation view of this structure node are told to refresh
                    // after the reorder.
                    this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish((NFStructureNode)this.Node);

                    // SelectedRow is set to null first, which NullSelectionAllowed permits for
                    // this one assignment. Restoring tempRow is then a change from null rather
                    // than a reassignment of the same value.
                    this.NullSelectionAllowed = true;
                    this.SelectedRow = null;
                    this.NullSelectionAllowed = false;

                    this.SelectedRow = tempRow;

                    this.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

                    // Keyboard focus goes back to the tree list view, so further moves can follow
                    // without clicking.
                    View.GetTreeListView().Focus();

                    break;
                }
            }
        }

        /// <summary>
        /// Allows moving up only for one selected top-level row in an editable structure whose node
        /// is a list item. The view must not be sorted by the user, since the move follows Rows
        /// order.
        /// </summary>
        private bool CanMoveUp()
        {
            if (this.MyStructureItemViewModel != null)
            {
                if (!this.MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }

                if (this.SelectedRows.Count > 1)
                {
                    return false;
                }

                if (this.SelectedRow == null)
                {
                    return false;
                }

                if (this.SelectedRow.Parent != null)
                {
                    return false;
                }

                if (this.SelectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                {
                    return false;
                }
                else
                {
                    // Logical types from NFPositionGroup to NFSprechtag, both ends included,
                    // cannot be moved.
                    if (this.SelectedRow.Node.LogicalType >= (int)NFLogicalType.NFPositionGroup && this.SelectedRow.Node.LogicalType <= (int)NFLogicalType.NFSprechtag)
                    {
                        return false;
                    }
                    else
                    {
                        if (this.View.SortedByUser)
                        {
                            return false;
                        }

                        NFListItem selectedNode = this.SelectedRow.IsLink ? (this.SelectedRow.LinkNode as NFListItem) : (this.SelectedRow.Node as NFListItem);

                        if (selectedNode != null && selectedNode.RelationColumn != null)
                        {
                            // The first item of its relation column cannot move up. Note that this
                            // compares the item that is moved (for a link row the link itself),
                            // not the row's Node.
                            if (selectedNode.Equals(selectedNode.RelationColumn.ListItems.First()))
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors OnMoveUp downward. node1 is the moved item, node2 the row below, and their
        /// SortIndex values are swapped, saved, and reordered in Rows and the owning collection.
        /// </summary>
        private void OnMoveDown()
        {
            if (this.SelectedRows.Count > 1)
            {
                return;
            }

            NFItemRowViewModel tempRow = this.SelectedRow;

            // The loop stops before the last row, so a selected last row never matches. Rows are
            // compared by reference to SelectedRow.Node rather than with Equals.
            for (int i = 0; i < this.Rows.Count - 1; i++)
            {
                if (this.Rows[i].Node == this.SelectedRow.Node)
                {
                    this.CommandManager.AddEditGroupStart(this.MyStructureItemViewModel);

                    this.SelectionEvents = false;

                    NFListItem node2;
                    NFListItem node1;

                    if (tempRow.IsLink)
                    {
                        node1 = tempRow.LinkNode as NFListItem;
                    }
                    else
                    {
                        node1 = tempRow.Node as NFListItem;
                    }

                    if (this.Rows[i + 1].IsLink)
                    {
                        node2 = this.Rows[i + 1].LinkNode as NFListItem;
                    }
                    else
                    {
                        node2 = this.Rows[i + 1].Node as NFListItem;
                    }

                    // For example, a moved item at 3 with the one below at 4 ends at 4, and the
                    // one below ends at 3.
                    int previousSortIndex = node1.SortIndex;

                    node1.SortIndex = node2.SortIndex;
                    node2.SortIndex = previousSortIndex;

                    List<NFNode> nodesToDeleteHtmlCache1 = this.ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, node1);
                    List<NFNode> nodesToDeleteHtmlCache2 = this.ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, node2);

                    node1.State = NFEntityState.Modified;
                    node2.State = NFEntityState.Modified;

                    this.RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id,
                                                              node1, false, nodesToDeleteHtmlCache1, true, true);

                    this.RepositoryService.SaveListItem(this.MyStructureItemViewModel.Engine.EndpointNamePostfix, this.MyStructureItemViewModel.Repository.Id,
                                                               node2, false, nodesToDeleteHtmlCache2, true, true);

                    // The displayed row moves from i to i+1, matching the swapped indices.
                    this.Rows.Move(i, i + 1);
                    // change the indexes, move down is same as move up just reversive

                    if (node1 != null)
                    {
                        // The moved item trades places with its successor in its relation column's
                        // ListItems, or otherwise in its parent's Children.
                        if (node1.RelationColumn != null)
                        {
                            for (int n = 0; n < node1.RelationColumn.ListItems.Count; n++)
                            {
                                if (node1.RelationColumn.ListItems[n].Equals(node1))
                                {
                                    NFListItem moveElement = node1.RelationColumn.ListItems[n + 1];

                                    node1.RelationColumn.ListItems[n + 1] = node1.RelationColumn.ListItems[n];
                                    node1.RelationColumn.ListItems[n] = moveElement;

                                    break;
                                }
                            }
                        }
                        else if (node1.ListItemParent != null)
                        {
                            for (int n = 0; n < node1.ListItemParent.Children.Count; n++)
                            {
                                if (node1.ListItemParent.Children[n].Equals(node1))
                                {
                                    NFListItem moveElement = node1.ListItemParent.Children[n + 1];

                                    node1.ListItemParent.Children[n + 1] = node1.ListItemParent.Children[n];
                                    node1.ListItemParent.Children[n] = moveElement;

                                    break;
                                }
                            }
                        }

                        // The move is recorded with the old and new SortIndex of the moved item
                        // inside the open edit group.
                        this.CommandManager.AddMoveAction(node1, this.MyStructureItemViewModel, this.MyStructureItemViewModel,
                                                    node1.GetParent() as NFNode, node1.GetParent() as NFNode,
                                                    previousSortIndex, node1.SortIndex);
                    }

                    this.SelectionEvents = true;

                    this.EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish((NFStructureNode)this.Node);

                    // Clearing and then restoring the selection makes the final assignment a
                    // change from null.
                    this.NullSelectionAllowed = true;
                    this.SelectedRow = null;
                    this.NullSelectionAllowed = false;

                    this.SelectedRow = tempRow;

                    this.CommandManager.AddEditGroupEnd(this.MyStructureItemViewModel);

                    View.GetTreeListView().Focus();

                    break;
                }
            }
        }

        /// <summary>
        /// Applies the same checks as CanMoveUp. The only difference is that it rejects the last
        /// item of the relation column's ListItems instead of the first.
        /// </summary>
        private bool CanMoveDown()
        {
            if (this.MyStructureItemViewModel != null)
            {
                if (!this.MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }

                if (this.SelectedRows.Count > 1)
                {
                    return false;
                }

                if (this.SelectedRow == null)
                {
                    return false;
                }

                if (this.SelectedRow.Parent != null)
                {
                    return false;
                }

                if (this.SelectedRow.Node.DomainObjectType != (int)NFDomainObjectType.ListItem)
                {
                    return false;
                }
                else
                {
                    if (this.SelectedRow.Node.LogicalType >= (int)NFLogicalType.NFPositionGroup && this.SelectedRow.Node.LogicalType <= (int)NFLogicalType.NFSprechtag)
                    {
                        return false;
                    }
                    else
                    {
                        if (this.View.SortedByUser)
                        {
                            return false;
                        }

                        NFListItem selectedNode = this.SelectedRow.IsLink ? (this.SelectedRow.LinkNode as NFListItem) : (this.SelectedRow.Node as NFListItem);

                        if (selectedNode != null && selectedNode.RelationColumn != null)
                        {
                            if (selectedNode.Equals(selectedNode.RelationColumn.ListItems.Last()))
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }
    }
}

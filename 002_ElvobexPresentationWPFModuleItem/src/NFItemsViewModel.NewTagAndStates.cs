/*
 * Supplies the new-tag workflow and the command-state refresh for the items view model.
 * CreateNewTag sets the dialog title on ItemsController, opens the new-tag view in the modal
 * dialog region and then reads NewTagOk and NewTagName back from ItemsController. Odd tag columns
 * (1, 3, 5) add the tag through the infrastructure service's project-wide lists. Even columns (2,
 * 4, 6) check and extend each row's own list, keyed by the tag that row holds in the preceding odd
 * column. UpdateCommandStates makes bound controls re-query every command's CanExecute and the
 * menu visibility properties.
 */
using Microsoft.Win32;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Docking;
using Elvobex.Tools;
using System.ComponentModel;
using Telerik.Windows.Data;
using Microsoft.WindowsAPICodePack.Dialogs;
using DelegateCommand = Microsoft.Practices.Prism.Commands.DelegateCommand;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public sealed partial class NFItemsViewModel : Elvobex.Presentation.WPF.Infrastructure.NFViewModel, INFItemsViewModel
    {
        #region public interface

        /// <summary>
        /// TagColumnIndex picks one of six tag columns. PreviousTagItem is the value UsedRow had
        /// before the edit and is restored on cancel. UsedRow is the row being edited. The method
        /// changes rows in SelectedRows, reloads the view on some paths and works the wait cursor,
        /// so it must run on the UI thread.
        /// </summary>
        public void CreateNewTag(int TagColumnIndex, NFTagItem PreviousTagItem, NFItemRowViewModel UsedRow)
        {
            // Fixed placeholder id. It is written to a tag id just before the real id, so the
            // property always takes two distinct values in a row, even when the real id equals the
            // current one.
            Guid tagIdTemp = new Guid("B5F0D0FB-BC88-405D-A254-D0600B182764");
            NFTagItem newTagItem = null;

            // Generic title, which stays in place when TagColumnIndex is not between 1 and 6.
            ItemsController.NewTagWindowTitle = Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort;
            switch (TagColumnIndex)
            {
                case 1:
                    // For column 1 the column-specific title string is formatted with the
                    // Tag1ColumnHeader from the current tag configuration. Columns 2 to 6 do the
                    // same with their own headers.
                    ItemsController.NewTagWindowTitle = string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__, InfrastructureClientService.CurrentTagConfiguration.Tag1ColumnHeader);
                    break;
                case 2:
                    ItemsController.NewTagWindowTitle = string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__, InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader);
                    break;
                case 3:
                    ItemsController.NewTagWindowTitle = string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__, InfrastructureClientService.CurrentTagConfiguration.Tag3ColumnHeader);
                    break;
                case 4:
                    ItemsController.NewTagWindowTitle = string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__, InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader);
                    break;
                case 5:
                    ItemsController.NewTagWindowTitle = string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__, InfrastructureClientService.CurrentTagConfiguration.Tag5ColumnHeader);
                    break;
                case 6:
                    ItemsController.NewTagWindowTitle = string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Neues_Schlagwort_für___0__, InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader);
                    break;
            }

            // The dialog's outcome is read from ItemsController straight after this call returns,
            // so NewTagOk and NewTagName must already be set at that point.
            this.RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFNewTagView", UriKind.Relative));

            // Cancel path. Only UsedRow is put back to its previous tag. The other selected rows
            // are not touched apart from the CheckAllSelectedRows toggle.
            if (ItemsController.NewTagOk == false)
            {
                // All tag id writes below run while CheckAllSelectedRows is false on every
                // selected row, and it is set back to true afterwards. The same bracket is used on
                // each path that writes ids.
                foreach (NFItemRowViewModel Row in SelectedRows)
                {
                    Row.CheckAllSelectedRows = false;
                }
                switch (TagColumnIndex)
                {
                    case 1:
                        // Placeholder first, then the previous id, so the cell is set again even
                        // when PreviousTagItem.Id is already its value. PreviousTagItem must not
                        // be null here, or this throws NullReferenceException.
                        UsedRow.Tag1Id = tagIdTemp;
                        UsedRow.Tag1Id = PreviousTagItem.Id;
                        break;
                    case 2:
                        UsedRow.Tag2Id = tagIdTemp;
                        UsedRow.Tag2Id = PreviousTagItem.Id;
                        break;
                    case 3:
                        UsedRow.Tag3Id = tagIdTemp;
                        UsedRow.Tag3Id = PreviousTagItem.Id;
                        break;
                    case 4:
                        UsedRow.Tag4Id = tagIdTemp;
                        UsedRow.Tag4Id = PreviousTagItem.Id;
                        break;
                    case 5:
                        UsedRow.Tag5Id = tagIdTemp;
                        UsedRow.Tag5Id = PreviousTagItem.Id;
                        break;
                    case 6:
                        UsedRow.Tag6Id = tagIdTemp;
                        UsedRow.Tag6Id = PreviousTagItem.Id;
                        break;
                }

                foreach (NFItemRowViewModel Row in SelectedRows)
                {
                    Row.CheckAllSelectedRows = true;
                }

                // Cancel returns before the wait cursor is set and without Reload.
                return;
            }

            // Every path after this point sets the wait cursor. The odd-column branch, the default
            // branch and the duplicate-found paths clear it in this method.
            Mouse.OverrideCursor = Cursors.Wait;

            // Odd columns use project-wide tag lists held by the infrastructure service. Even
            // columns use per-row lists that depend on the row's tag in the preceding odd column.
            switch (TagColumnIndex)
            {
                case 1:
                case 3:
                case 5:
                    // The service call gets the active project's id, the column and the typed
                    // name. It returns true when it added the tag. When it returns false it may
                    // still hand back an existing item through newTagItem.
                    if (this.InfrastructureClientService.UpdateTagLists(this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id, TagColumnIndex, ItemsController.NewTagName, ref newTagItem))
                    {
                        foreach (NFItemRowViewModel Row in SelectedRows)
                        {
                            Row.CheckAllSelectedRows = false;

                            switch (TagColumnIndex)
                            {
                                case 1:
                                    // Success path. Every selected row gets the id of the item
                                    // whose Text equals the name exactly, case included. A row is
                                    // left unchanged if no such item is found.
                                    NFTagItem newTag1Item = InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(n => n.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCulture));
                                    if (newTag1Item != null)
                                    {
                                        Row.Tag1Id = newTag1Item.Id;
                                    }
                                    break;
                                case 3:
                                    NFTagItem newTag3Item = InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(n => n.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCulture));
                                    if (newTag3Item != null)
                                    {
                                        Row.Tag3Id = newTag3Item.Id;
                                    }
                                    break;
                                case 5:
                                    NFTagItem newTag5Item = InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(n => n.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCulture));
                                    if (newTag5Item != null)
                                    {
                                        Row.Tag5Id = newTag5Item.Id;
                                    }
                                    break;
                            }

                            Row.CheckAllSelectedRows = true;
                        }

                        // Reload runs only on this success path of the odd-column branch. The
                        // existing-item path below does not reload.
                        Reload(false);
                    }
                    else if (newTagItem != null)
                    {
                        // Service declined to add the tag but returned an item, such as one that
                        // already exists. Only UsedRow is pointed at it, using the same
                        // placeholder-then-real-id sequence as the cancel path.
                        foreach (NFItemRowViewModel Row in SelectedRows)
                        {
                            Row.CheckAllSelectedRows = false;
                        }

                        switch (TagColumnIndex)
                        {
                            case 1:
                                UsedRow.Tag1Id = tagIdTemp;
                                UsedRow.Tag1Id = newTagItem.Id;
                                break;
                            case 3:
                                UsedRow.Tag3Id = tagIdTemp;
                                UsedRow.Tag3Id = newTagItem.Id;
                                break;
                            case 5:
                                UsedRow.Tag5Id = tagIdTemp;
                                UsedRow.Tag5Id = newTagItem.Id;
                                break;
                        }

                        foreach (NFItemRowViewModel Row in SelectedRows)
                        {
                            Row.CheckAllSelectedRows = true;
                        }
                    }

                    // Reached after both outcomes, and also when the service returned false with
                    // newTagItem still null. In that last case no row is changed.
                    Mouse.OverrideCursor = null;
                    break;
                default:
                    // Holds any case-insensitive match found in a row's own list.
                    // showExistsMessage limits the "already exists" box to one showing per call,
                    // however many rows hit it.
                    NFTagItem newTagItem1 = null;
                    bool showExistsMessage = true;
                    foreach (NFItemRowViewModel Row in SelectedRows)
                    {
                        Row.CheckAllSelectedRows = false;

                        switch (TagColumnIndex)
                        {
                            case 2:
                                // The duplicate check ignores case. For example, typing "Vertrag"
                                // when the row's Tag2Items holds "vertrag" counts as a match, and
                                // the row gets the existing "vertrag" id.
                                newTagItem1 = Row.Tag2Items.FirstOrDefault(e => e.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCultureIgnoreCase));
                                if (newTagItem1 != null)
                                {
                                    Mouse.OverrideCursor = null;
                                    if (showExistsMessage)
                                    {
                                        // The first row with a duplicate also clears the wait
                                        // cursor before the box is shown, so the box appears with
                                        // the normal cursor.
                                        this.InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___, ItemsController.NewTagName, InfrastructureClientService.CurrentTagConfiguration.Tag2ColumnHeader), Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Question);
                                        showExistsMessage = false;
                                    }
                                    // The row is pointed at the existing item instead of getting a
                                    // new one.
                                    Row.Tag2Id = newTagItem1.Id;

                                    Row.CheckAllSelectedRows = false;
                                    // Continue skips both the reset of CheckAllSelectedRows to
                                    // true and the break below. The loop then moves on to the next
                                    // selected row.
                                    continue;
                                }
                                else if (UpdateTagLists(TagColumnIndex, ItemsController.NewTagName, InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(e => e.Id == Row.Tag1Id)))
                                {
                                    // The local UpdateTagLists got the column, the name and the
                                    // Tag1 item whose Id matches this row's Tag1Id, which can be
                                    // null. When it returns true, the row's Tag2Items is sorted by
                                    // Text, and then the item whose Text matches the name exactly
                                    // is looked up to take its Id.
                                    Row.Tag2Items.Sort(x => x.Text, ListSortDirection.Ascending);
                                    NFTagItem newTag2Item = Row.Tag2Items.FirstOrDefault(n => n.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCulture));
                                    if (newTag2Item != null)
                                    {
                                        Row.Tag2Id = newTag2Item.Id;
                                    }
                                }
                                break;
                            case 4:
                                // Same flow as column 2. Here the list is Tag4Items, and the
                                // parent tag is looked up in Tag3Items by the row's Tag3Id.
                                newTagItem1 = Row.Tag4Items.FirstOrDefault(e => e.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCultureIgnoreCase));
                                if (newTagItem1 != null)
                                {
                                    Mouse.OverrideCursor = null;
                                    if (showExistsMessage)
                                    {
                                        this.InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___, ItemsController.NewTagName, InfrastructureClientService.CurrentTagConfiguration.Tag4ColumnHeader), Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Question);
                                        showExistsMessage = false;
                                    }
                                    Row.Tag4Id = newTagItem1.Id;

                                    Row.CheckAllSelectedRows = false;
                                    continue;
                                }
                                else if (UpdateTagLists(TagColumnIndex, ItemsController.NewTagName, InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(e => e.Id == Row.Tag3Id)))
                                {
                                    // Sorted ascending by Text before the exact-case lookup, as
                                    // for column 2.
                                    Row.Tag4Items.Sort(x => x.Text, ListSortDirection.Ascending);
                                    NFTagItem newTag4Item = Row.Tag4Items.FirstOrDefault(n => n.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCulture));
                                    if (newTag4Item != null)
                                    {
                                        Row.Tag4Id = newTag4Item.Id;
                                    }
                                }
                                break;
                            case 6:
                                // Same flow again. Here the list is Tag6Items, and the parent tag
                                // is looked up in Tag5Items by the row's Tag5Id.
                                newTagItem1 = Row.Tag6Items.FirstOrDefault(e => e.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCultureIgnoreCase));
                                if (newTagItem1 != null)
                                {
                                    Mouse.OverrideCursor = null;
                                    if (showExistsMessage)
                                    {
                                        this.InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Das_Schlagwort___0___existiert_bereits_in_der_Schlagwortliste_für___1___, ItemsController.NewTagName, InfrastructureClientService.CurrentTagConfiguration.Tag6ColumnHeader), Elvobex.Tools.Strings.NFItemsViewModel_CreateNewTag_Elvobex, NFMessageBoxButton.OK, NFMessageBoxImage.Question);
                                        showExistsMessage = false;
                                    }
                                    Row.Tag6Id = newTagItem1.Id;

                                    Row.CheckAllSelectedRows = false;
                                    continue;
                                }
                                else if (UpdateTagLists(TagColumnIndex, ItemsController.NewTagName, InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(e => e.Id == Row.Tag5Id)))
                                {
                                    // Sorted ascending by Text before the exact-case lookup, as in
                                    // the other even columns.
                                    Row.Tag6Items.Sort(x => x.Text, ListSortDirection.Ascending);
                                    NFTagItem newTag6Item = Row.Tag6Items.FirstOrDefault(n => n.Text.Equals(ItemsController.NewTagName, StringComparison.InvariantCulture));
                                    if (newTag6Item != null)
                                    {
                                        Row.Tag6Id = newTag6Item.Id;
                                    }
                                }
                                break;
                        }

                        // Reached for a row that did not hit the duplicate path, or when
                        // TagColumnIndex matched no case.
                        Row.CheckAllSelectedRows = true;
                        // This break leaves the foreach. Rows are handled in order up to and
                        // including the first one that did not take the duplicate path, and later
                        // rows are left as they were.
                        break;
                    }

                    // The default branch always reloads, including when every row was a duplicate.
                    // Only then is the wait cursor cleared.
                    Reload(false);
                    Mouse.OverrideCursor = null;
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Raises CanExecuteChanged on each command listed, so buttons and menu items bound to them
        /// call CanExecute again. Each command must be a Prism DelegateCommand, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)this.CutCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.CopyCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.CopyAsLinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.CopyAttachmentToClipboardCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertSyncCopyCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertLinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.InsertHyperlinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.MoveUpCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.MoveDownCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ViewDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.OpenDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ManageDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.AttachDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.DeleteAttachmentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.DeleteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.NewEmptyListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.NewDocumentListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.NewUrlListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.NewJurisOnlineListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ExportDocumentsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ExportToZipCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.AttachToMailCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ShowDocumentInExplorerCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ConvertToStructureNodeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ShowSyncCopiesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.ShowMasterCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.EditSyncGroupCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.RefreshCommand).RaiseCanExecuteChanged();
            // Raises change notices for the menu and separator visibility properties, so bindings
            // read their current values again after the command states change.
            this.RaisePropertyChanged("ShowNewMenu");
            this.RaisePropertyChanged("ShowSeparator1");
            this.RaisePropertyChanged("ShowSeparator2");
            this.RaisePropertyChanged("ShowInsertMenu");
            this.RaisePropertyChanged("ShowSeparator4");
            this.RaisePropertyChanged("ShowSeparator5");
            this.RaisePropertyChanged("ShowSeparator6");
            this.RaisePropertyChanged("ShowSeparator7");
            this.RaisePropertyChanged("ShowSeparator8");
        }
    }
}

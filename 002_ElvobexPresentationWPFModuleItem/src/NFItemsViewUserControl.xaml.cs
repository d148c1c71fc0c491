/*
 * Turns the events of a Telerik RadTreeListView of item rows into calls on the NFItemsViewModel
 * found in DataContext, so nearly every handler needs that view model set before it runs.
 * Selection changes are mirrored into the view model's SelectedRows and published through its
 * event aggregator. Files and mail messages can be dropped into the list, and rows or, with Ctrl
 * held, their attachment files can be dragged out. Focus changes record the active pane and save
 * pending row edits. The tag columns map tag ids to display texts and back for filtering, and some
 * logical node types may not be edited.
 */
namespace Elvobex.Presentation.WPF.Module.Items
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;
    using Microsoft.Practices.ServiceLocation;
    using Elvobex.Common;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;
    using Telerik.Windows;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.DragDrop;
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Controls.TreeListView;
    using Telerik.Windows.Controls.TreeView;
    using Telerik.Windows.Data;

    /// <summary>
    /// Interaction logic for NFItemsViewUserControl.xaml
    /// </summary>
    public partial class NFItemsViewUserControl
    {
        #region fields

        /// <summary>
        /// Re-entrancy guard for OnComboBoxSelectionChanged: it is false only while CreateNewTag
        /// runs, so selection changes raised during that call are ignored.
        /// </summary>
        private bool _ComboBoxSelectionEventsAllowed = true;

        /// <summary>
        /// Aus der entsprechenden XAML-Datei übernommen.
        /// </summary>
        private readonly Guid _ComboBoxNewEntryId = new Guid("B5F0D0FB-BC88-405D-A254-D0600B182764");

        private bool _ControlPressed;

        private bool _ShiftPressed;

        private bool _AltPressed;

        /// <summary>
        /// Set on the first qualifying GotFocus and cleared in UserControl_LostFocus, so
        /// ViewModel.GotFocus() runs once per focus stay rather than on every bubbled focus event.
        /// </summary>
        private bool _GotFocus;

        private Point _DragStartPosition;

        #endregion

        /// <summary>
        /// Diese Eigenschaft liefert das Datacontext auf ein geeignetes ViewModel.
        /// </summary>
        /// <remarks>
        /// nicht löschen
        /// </remarks>
        private NFItemsViewModel ViewModel
        {
            get
            {
                // Yields null when DataContext is unset or holds any other type; callers that
                // dereference it need an NFItemsViewModel context first.
                return DataContext as NFItemsViewModel;
            }
        }

        #region constructor

        /// <summary>
        /// Initialisiert die View und registriert die Ereignisbehandler der Tabelle.
        /// </summary>
        [ImportingConstructor]        
        public NFItemsViewUserControl()
        {
            // Has to run first, because the handlers below attach to the TreeListView element that
            // InitializeComponent creates.
            InitializeComponent();

            // The final true argument registers for events already marked handled, so double
            // clicks still arrive after the cell has handled them itself.
            TreeListView.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(this.OnCellDoubleClick), true);

            // SelectionChanged bubbles up from combo boxes inside the cells, and this handler on
            // the grid receives it to spot the "new tag" entry.
            this.TreeListView.AddHandler(Selector.SelectionChangedEvent, new SelectionChangedEventHandler(OnComboBoxSelectionChanged));
            // Replaces the grid's default keyboard command handling with the custom provider bound
            // to this grid.
            this.TreeListView.KeyboardCommandProvider = new NFCustomKeyboardCommandProvider(this.TreeListView);

            // The drop handlers (query, then info on completion) decide whether external files or
            // mails may be dropped and then import them.
            RadDragAndDropManager.AddDropQueryHandler(this.TreeListView, TreeListView_DropQuery);
            RadDragAndDropManager.AddDropInfoHandler(this.TreeListView, TreeListView_DropInfo);

            // The drag handlers build the outgoing payload and drag cue for rows or attachment
            // files.
            RadDragAndDropManager.AddDragQueryHandler(this.TreeListView, TreeListView_DragQuery);
            RadDragAndDropManager.AddDragInfoHandler(this.TreeListView, TreeListView_DragInfo);

            RadDragAndDropManager.AddDragArrowAdjustingHandler(this.TreeListView, TreeListView_DragArrowAdjusting); 
        }

        #endregion

        #region eventhandler

        private void TreeListView_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Delete is handled here, before the grid sees it, so the view model's DeleteCommand
            // runs instead of the grid's built-in delete.
            if (e.Key == Key.Delete)
            {
                if (this.ViewModel.DeleteCommand.CanExecute(null))
                {
                    this.ViewModel.DeleteCommand.Execute(null);
                }

                // Marked handled even when the command cannot execute, so the key never reaches
                // the grid's own delete in either case.
                e.Handled = true;
            }
        }

        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            RadContextMenu senderContextmenu = (RadContextMenu)sender;
            // Null when the menu was opened over empty space or a header rather than a row.
            TreeListViewRow clickedRow = senderContextmenu.GetClickedElement<TreeListViewRow>();
            if (clickedRow != null)//Kontext-Menü wird in einer Zeile geöffnet
            {
                // With two or more rows already selected, right-clicking keeps the multi-selection
                // so the menu acts on all of them. With zero or one, the clicked row becomes both
                // selected and current.
                if (this.TreeListView.SelectedItems.Count < 2)
                {
                    // Selektiert nur die aktuelle Zeile, wie bei einem Routed-Command
                    clickedRow.IsSelected = clickedRow.IsCurrent = true;
                }
            }
            else//Kontext-Menü wird außerhalb einer Zeile geöffnet
            {
                // Outside a row the menu is allowed to stay open only while the view model is
                // enabled.
                senderContextmenu.IsOpen = this.ViewModel.IsEnabled;
            }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
        }

        private void TreeListView_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void TreeListView_Deleting(object sender, GridViewDeletingEventArgs e)
        {
            //alle anderen selektierten Zeilen auch löschen
            foreach(object item in e.Items)
            {
                // Each deleted item is checked one by one, so rows that refuse CanDelete are
                // skipped while the others are still deleted.
                if ((item is NFItemRowViewModel) && (item as NFItemRowViewModel).CanDelete())
                {
                    (item as NFItemRowViewModel).OnDelete(); 
                }
            }

            // Telerik-seitiges Löschen der aktuelle Zeile unterdrücken
            e.Cancel = true;
        }

        private void TreeListView_LostFocus(object sender, RoutedEventArgs e)
        {
            // Commits all pending changes when the grid loses focus, but only if a row is
            // selected.
            if (this.ViewModel != null && this.ViewModel.SelectedRow != null)
            {
                this.ViewModel.SaveAll();
            }
        }

        private void TreeListView_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            // Nothing to sync or publish when the event carries neither list.
            if (e.RemovedItems == null && e.AddedItems == null)
            {
                return;
            }

            if (e.RemovedItems != null)
            {
                // Publishes the underlying NFListItem of each row removed from the selection. A
                // row whose Node is not an NFListItem contributes null.
                this.ViewModel.EventAggregator.GetEvent<NFItemRowsUnSelectedEvent>().Publish(e.RemovedItems.Select(n => (((NFItemRowViewModel)n).Node as NFListItem)));
            }

            if (e.AddedItems != null)
            {
                // Publishes the newly selected rows the same way as the removed ones.
                this.ViewModel.EventAggregator.GetEvent<NFItemRowsSelectedEvent>().Publish(e.AddedItems.Select(n => (((NFItemRowViewModel)n).Node as NFListItem)));
            }

            // Auswahl-Änderung durch Event aufgrund des HotKeys "Unselect ALL" wieder rückgängig machen
            if (this.TreeListView.SelectedItems.Any() == false)
            {
                // When the grid ends up with no selection but the view model forbids that and
                // still holds rows, the method returns before SelectedRows is cleared. The view
                // model therefore keeps its previous selection.
                if (!this.ViewModel.NullSelectionAllowed && this.ViewModel.SelectedRows.Any())
                {
                    e.Handled = true;
                    return;
                }
            }

            // SelectedRows mit tatsächlich selektierten Zeilen synchron halten
            this.ViewModel.SelectedRows.Clear();
            // Rebuilds SelectedRows from the grid's real selection, in grid order, after clearing
            // it.
            foreach(object obj in this.TreeListView.SelectedItems)
            {
                this.ViewModel.SelectedRows.Add(obj as NFItemRowViewModel);
            }

            // wenn mehrere selektierte Eintragszeile unterschiedliches Node.Category
            // haben, dann Multi-Auswahl anzeigen
            if(this.ViewModel.SelectedRows.Count > 1)
            {
                foreach(NFItemRowViewModel rowViewmodel in this.ViewModel.SelectedRows)
                {
                    // Each row is compared with the first selected row. For categories A, A, B the
                    // third row differs, so the multiple-selection entry is chosen.
                    if(rowViewmodel.Node.Category != this.ViewModel.SelectedRows.First().Node.Category)
                    {
                        // The "$$$MULTIPLE" marker category is appended only if it is not already
                        // the last entry, so repeated selection changes do not add duplicates.
                        if (this.ViewModel.ListItemCategories.Last().CategoryName != "$$$MULTIPLE")
                        {
                            NFCategory MultipleCategory = new NFCategory();
                            MultipleCategory.NodeType = (int)NFDomainObjectType.ListItem;
                            MultipleCategory.CategoryName = "$$$MULTIPLE";
                            MultipleCategory.LocalizedName = Elvobex.Tools.Strings.NFItemsViewUserControl_TreeListView_SelectionChanged__Mehrfachauswahl_;

                            this.ViewModel.ListItemCategories.Add(MultipleCategory);
                            // Refreshes the bound category collection so the new entry shows up in
                            // the selector.
                            this.ViewModel.ListItemCategories.UpdateCollection();                    
                        }

                        // Selects the marker entry as the current category. This assumes the
                        // marker stays the last item of ListItemCategories.
                        this.ViewModel.SelectedListItemCategory = this.ViewModel.ListItemCategories.Last();
                    }
                }
            }
            
            // Command-States aktualisieren            
            this.ViewModel.UpdateCommandStates();
        }
        #region Drag&Drop

        private void TreeListView_DropQuery(object sender, DragDropQueryEventArgs e)
        {
            // registriere DropHandler
            if (e.Options.DropDataObject != null)
            {
                // Drops are refused unless there is an active open structure and it is editable.
                if (this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel == null
                    || !this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable)
                {
                    e.QueryResult = false;
                    return;
                }
                try
                {
                    // Wraps the drop data to read the FileGroupDescriptor format, which describes
                    // virtual files such as dragged mail items that have no path on disk.
                    var dataObject = new NFOutlookDataObject((IDataObject)e.Options.DropDataObject);
                    var descriptors = (String[])dataObject.GetData("FileGroupDescriptor");
                    if (descriptors == null)
                    {
                        // Without descriptors, the drop is accepted only if it carries ordinary
                        // file paths.
                        e.QueryResult = e.Options.DropDataObject.ContainsFileDropList();
                    }
                    else
                    {
                        // A descriptor array is accepted only when it lists at least one entry.
                        e.QueryResult = descriptors.Length > 0;
                    }
                }
                catch
                {
                    // Any failure while reading the descriptors falls back to the plain file-list
                    // check instead of rejecting the drop.
                    e.QueryResult = e.Options.DropDataObject.ContainsFileDropList();
                }
            }
            else
            {
                e.QueryResult = false;
            }
        }

        private void TreeListView_DropInfo(object sender, DragDropEventArgs e)
        {
            // Only the final drop is acted on. Earlier status notifications are ignored.
            if (e.Options.Status == DragStatus.DropComplete)
            {
                // In reader mode a completed drop imports nothing.
                if (this.ViewModel.InfrastructureClientService.ReaderMode == true)
                {
                    return;
                }
                if (e.Options.DropDataObject.ContainsFileDropList())
                {
                    // Real files on disk take priority over the mail-message path.
                    StringCollection dataList = e.Options.DropDataObject.GetFileDropList();
                    this.ViewModel.AddFiles(dataList, true);
                    // Clears any cursor override so the normal cursor returns after the import.
                    Mouse.OverrideCursor = null;
                }
                else
                {
                    try
                    {
                        var dataObject = new NFOutlookDataObject((IDataObject)e.Options.DropDataObject);
                        // Imports the dragged mail message and its attachments from the
                        // virtual-file data.
                        this.ViewModel.AddDroppedMailMessageWithAttachments(dataObject);
                        Mouse.OverrideCursor = null;
                    }
                    catch
                    {
                        // The cursor is reset even when the mail import throws. The exception
                        // itself is swallowed.
                        Mouse.OverrideCursor = null;
                    }
                }
            }
        }

        private void TreeListView_DragQuery(object sender, DragDropQueryEventArgs e)
        {
            // Dragging a column header is left to the grid's column reordering, so no payload is
            // built.
            if (e.Options.Source is GridViewHeaderCell)
            {
                return;
            }
            var dragSource = sender as RadTreeListView;
            if(dragSource != null)
            {
                // Takes a snapshot of the selected rows as the default payload. The Ctrl branch
                // below replaces it with a file-list DataObject.
                var selectedItems = dragSource.SelectedItems.ToList();
                e.Options.Payload = selectedItems;
            }

            // Like the drop check, dragging needs an active and editable open structure.
            if (this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel == null
                || this.ViewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel.IsEditable != true)
            {
                // Mirrors the drop rule: dragging out needs an active, editable open structure.
                e.QueryResult = false;
                return;

            }

            List<NFNode> nodeList = new List<NFNode>();
            foreach(object dragItem in dragSource.SelectedItems.ToList())
            {
                if (dragItem is NFItemRowViewModel)
                {
                    var rowViewModel = dragItem as NFItemRowViewModel;
                    // Any structure node in the selection cancels the whole drag, not just that
                    // row.
                    if (rowViewModel.Node is NFStructureNode)
                    {
                        e.QueryResult = false;
                        e.Handled = true;
                        return;
                    }

                    // The range is inclusive, so every logical type from 10 to 25 blocks the drag,
                    // including 16 to 19.
                    if (rowViewModel.Node.LogicalType >= 10
                        && rowViewModel.Node.LogicalType <= 25)
                    {
                        e.QueryResult = false;
                        e.Handled = true;
                        return;
                    }
                    // For a link row, the node it points to is collected instead of the row's own
                    // node.
                    if (rowViewModel.IsLink == true)
                    {
                        nodeList.Add(rowViewModel.LinkNode);
                    }
                    else
                    {
                        nodeList.Add(rowViewModel.Node);
                    }
                }
            }

            // STRG-Taste gedrückt, bei dragStatus=Drag
            if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control && e.Options.Status == DragStatus.DragQuery)
            {
                var attachments = ViewModel.GetSelectedAttachmentFilenames();
                // With no attachments among the selected rows, a Ctrl-drag is refused outright.
                if (!attachments.Any())
                {
                    e.QueryResult = false;
                    e.Handled = true;
                    return;
                }

                var dataObject = new DataObject();
                var fileCollection = new StringCollection();
                foreach(string filename in attachments)
                {
                    fileCollection.Add(filename);
                }
                // Uses the standard file-drop format, so other applications receive the
                // attachments as ordinary files.
                dataObject.SetFileDropList(fileCollection);
                e.Options.Payload = dataObject;
                e.QueryResult = true;

                // Drag-Anzeige 
                BitmapImage img;
                // Picks the single-document icon for exactly one attachment and the multi-document
                // icon otherwise.
                if (attachments.Count == 1)
                {
                    img = (NFImageConverter.ByteArrayToBitmapImage(NFImageConverter.BitmapSourceToPngByteArray(NFImageConverter.GetImageSourceFromInfrastructureAssembly("Images/16x16/document-16x16.png") as BitmapSource))); ;
                }
                else
                {
                    img = (NFImageConverter.ByteArrayToBitmapImage(NFImageConverter.BitmapSourceToPngByteArray(NFImageConverter.GetImageSourceFromInfrastructureAssembly("Images/16x16/documents-16x16.png") as BitmapSource))); ;
                }

                // Shows a 16×16 icon as the drag cue. TreeListView_DragInfo leaves this cue in
                // place because the payload holds a file list.
                e.Options.DragCue = new Telerik.Windows.DragDrop.DragVisual { Content = new Image { Source = img, Height = 16, Width = 16 } };
                // Only copying is offered, so the target gets copies of the files.
                e.Options.Effects = DragDropEffects.Copy;
                e.QueryResult = true;
                e.Handled = true;
                return;
            }

            // Copieren-Check                
            ViewModel.CopyNodesToClipboard(nodeList, false);

            e.QueryResult = true;
            e.Handled = true;
        }

        private void TreeListView_DragArrowAdjusting(object Sender, DragArrowAdjustingEventArgs e)
        {
        }

        private void TreeListView_DragInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Source is GridViewHeaderCell)
            {
                return;
            }

            // The payload is either the list of rows set in the drag query or the attachment
            // DataObject from a Ctrl-drag.
            var selectedItems = e.Options.Payload as IEnumerable;
            if (e.Options.Status == DragStatus.DragInProgress)
            {
                var dataObject = e.Options.Payload as DataObject;

                // STRG-Campl für externe Daten eine eigene Drag-Anzeige
                if (dataObject != null && dataObject.ContainsFileDropList()) return; // hier kommen wir rein wenn per STRG-Key die Attachments herausgezogen werden

                // Otherwise the cue lists the dragged row items.
                var dragCue = new TreeViewDragCue { ItemsSource = selectedItems };
                e.Options.DragCue = dragCue;
            }
        }

        #endregion

        #region TableEvents

        private void TreeListView_DragOver(object sender, DragEventArgs e)
        {

        }

        #endregion

        private void TreeListView_KeyDown(object sender, KeyEventArgs e)
        {

        }

        private void TreeListView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // Escape clears every cut mark the view model holds and consumes the key.
                this.ViewModel.RemoveAllCutFlags();
                e.Handled = true;
            }
        }

        private void TreeListView_Sorting(object sender, GridViewSortingEventArgs e)
        {
            // Sets the flag before sorting starts; the view model reads it, and
            // TreeListView_Sorted follows once sorting finishes.
            this.ViewModel.SortEventAllowed = true;
        }

        private void OnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            GridViewCell gvc = args.OriginalSource as GridViewCell;

            if (gvc != null)
            {
                // Im Edit-Modus: Keine Double-Click-Aktionen sondern normales Edit erlauben.
                if (gvc.Column.IsReadOnly || !gvc.IsInEditMode)
                {
                    // Anzuwendene Aktion in ViewModel verlagert.
                    if (ViewModel.CanViewDocument())
                    {
                        ViewModel.OnViewDocument();
                    }
                    else
                    {
                        if (ViewModel.CanOpenDocument())
                        {
                            ViewModel.OnOpenDocument();
                        }
                        else
                        {
                            if (ViewModel.CanShowMaster())
                            {
                                ViewModel.OnShowMaster();
                            }
                        }
                    }
                }
            }
        }

        /// <remarks>
        /// Methode nicht löschen – wird von XAML referenziert.
        /// </remarks>
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Acts only when the sender is this control itself.
            if (sender as NFItemsViewUserControl == this)
            {
                // Tells other modules that the items view ("Items") now has focus.
                this.ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Items");

                // Tag has to be set, because its string form identifies this pane. The comparison
                // ignores case.
                if (string.IsNullOrWhiteSpace(this.ViewModel.InfrastructureClientService.RecentPaneWithFocus)
                    || !this.ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    // Records this pane as the one with focus; the view model is notified only
                    // once until UserControl_LostFocus clears _GotFocus.
                    this.ViewModel.InfrastructureClientService.RecentPaneWithFocus = this.Tag.ToString();
                    if (_GotFocus == false)
                    {
                        _GotFocus = true;
                        if (this.ViewModel != null)
                        {
                            this.ViewModel.GotFocus();
                        }
                    }
                }
            }
        }

        /// <remarks>
        /// Methode nicht löschen – wird von XAML referenziert.
        /// </remarks>
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFItemsViewUserControl == this)
            {
                // Publishes the matching lost-focus event for the "Items" view.
                this.ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Items");

                // Clears the recorded focus pane only if it is still this one, so a pane that has
                // already taken focus keeps its entry.
                if (this.ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    this.ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
                }
                if (this.ViewModel.SelectedRow != null)
                {
                    // Saves only the selected row's node, and only if it is new or modified.
                    // Unchanged nodes cause no save.
                    if (this.ViewModel.SelectedRow.Node.State == NFEntityState.Modified
                        || this.ViewModel.SelectedRow.Node.State == NFEntityState.Added)
                    {
                        this.ViewModel.Save(this.ViewModel.SelectedRow.Node);
                    }
                }
                // Re-arms the one-time view model notification for the next focus stay.
                _GotFocus = false;
            }
        }

        /// <remarks>
        /// Methode nicht löschen – wird von XAML referenziert.
        /// </remarks>
        private void TreeListView_DataLoaded(object sender, EventArgs e)
        {
        }

        /// <remarks>
        /// Methode nicht löschen – wird von XAML referenziert.
        /// </remarks>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Runs the view model's initialization once the control is loaded, which requires its
            // DataContext to be set by then.
            this.ViewModel.Initialize();
        }

        private void TreeListView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Only marks the column layout as changed. Saving is left to the view model.
            this.ViewModel.TableColumnLayoutChanged = true;
        }

        private void TreeListView_ColumnReordered(object sender, GridViewColumnEventArgs e)
        {
            this.ViewModel.TableColumnLayoutChanged = true;
        }

        /// <summary>
        /// Setzen dynamischer FilterDescriptor-Attribute.
        /// </summary>
        /// <param name="sender">Sender-Objekt, von welchem aus das Event getriggert wird.</param>
        /// <param name="e">Beinhaltet das neue Filter-Feld.</param>
        private void TreeListView_OnFiltering(object sender, GridViewFilteringEventArgs e)
        {
            // The column's UniqueName picks the tag list used for mapping; other columns keep the
            // default filtering.
            string rowHeader = e.ColumnFilterDescriptor.Column.UniqueName;

            switch (rowHeader)
            {                    
                case "Tag1Column":
                    foreach (IFilterDescriptor fd in e.Added)
                    {
                        if (fd is FilterDescriptor)
                        {
                            FilterDescriptor Descriptor = fd as FilterDescriptor;

                            // Only equality filters are mapped. Other operators keep their text
                            // value.
                            if (Descriptor.Operator == FilterOperator.IsEqualTo)
                            {
                                // The distinct-values list shows tag texts, but the cells hold tag
                                // ids. A selected text is therefore swapped for the id of the tag
                                // whose Text matches exactly and case-sensitively. If "Red" is the
                                // text of the tag with id X, the filter value becomes X.
                                var tagItem1 = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(n => n.Text.Equals(Descriptor.Value.ToString(), StringComparison.InvariantCulture));
                                if (tagItem1 != null)
                                {
                                    // With no matching tag the value stays as entered text.
                                    Descriptor.Value = tagItem1.Id;
                                }                                
                            }
                        }
                    }

                    // Marks the filtering event handled for this tag column once the values have
                    // been mapped.
                    e.Handled = true;
                    break;
                case "Tag3Column":
                    foreach (IFilterDescriptor fd in e.Added)
                    {
                        if (fd is FilterDescriptor)
                        {
                            FilterDescriptor Descriptor = fd as FilterDescriptor;

                            if (Descriptor.Operator == FilterOperator.IsEqualTo)
                            {
                                // Same text-to-id mapping as for Tag1Column, using the Tag3 items.
                                var tagItem3 = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(n => n.Text.Equals(Descriptor.Value.ToString(), StringComparison.InvariantCulture));
                                if (tagItem3 != null)
                                {
                                    Descriptor.Value = tagItem3.Id;
                                }
                            }
                        }
                    }

                    e.Handled = true;
                    break;
                case "Tag5Column":
                    foreach (IFilterDescriptor fd in e.Added)
                    {
                        if (fd is FilterDescriptor)
                        {
                            FilterDescriptor Descriptor = fd as FilterDescriptor;

                            if (Descriptor.Operator == FilterOperator.IsEqualTo)
                            {
                                // Same text-to-id mapping, using the Tag5 items.
                                var tagItem5 = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(n => n.Text.Equals(Descriptor.Value.ToString(), StringComparison.InvariantCulture));
                                if (tagItem5 != null)
                                {
                                    Descriptor.Value = tagItem5.Id;
                                }
                            }
                        }
                    }

                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Ist das (Tabellen-)Layout verändert worden, dann wird das Event aufgerufen.
        /// </summary>
        /// <param name="sender">Sender-Objekt, von welchem aus das Event getriggert wird.</param>
        /// <param name="e">Unterdrücken der Standard-Ereignisbehandlung.</param>
        private void TreeListView_Filtered(object sender, GridViewFilteredEventArgs e)
        {
            // Sets the change flag before asking the view model to persist the table query.
            this.ViewModel.TableQueryChanged = true;
            this.ViewModel.SaveTableQuery();
        }

        /// <summary>
        /// Ist das (Tabellen-)Layout verändert worden, dann wird das Event aufgerufen.
        /// </summary>
        /// <param name="sender">Sender-Objekt, von welchem aus das Event getriggert wird.</param>
        /// <param name="e">Unterdrücken der Standard-Ereignisbehandlung.</param>
        private void TreeListView_Grouped(object sender, GridViewGroupedEventArgs e)
        {
            this.ViewModel.TableQueryChanged = true;
            this.ViewModel.SaveTableQuery();
        }

        /// <summary>
        /// Ist das (Tabellen-)Layout verändert worden, dann wird das Event aufgerufen.
        /// </summary>
        /// <param name="sender">Sender-Objekt, von welchem aus das Event getriggert wird.</param>
        /// <param name="e">Unterdrücken der Standard-Ereignisbehandlung.</param>
        private void TreeListView_Sorted(object sender, GridViewSortedEventArgs e)
        {
            this.ViewModel.TableQueryChanged = true;
            this.ViewModel.SaveTableQuery();
        }

        /// <summary>
        /// Event, das vor dem befüllen der Auswahlliste eines AutoFilters in RadTreeListView(Item) aufgerufen wird.
        /// </summary>
        /// <param name="sender">Sener-Objekt, von welchem aus das Event getriggert wird.</param>
        /// <param name="e">Beinhaltet Spaltenobjekt, für welches AutoFilter-Liste gesetzt werden soll.</param>
        private void TreeListView_OnDistinctValuesLoading(object sender, GridViewDistinctValuesLoadingEventArgs e)
        {
            string rowHeader = e.Column.UniqueName;

            switch (rowHeader)
            {                
                case "Tag1Column":
                    // Reads the raw distinct cell values, which for tag columns are tag ids.
                    IEnumerable distinctValues = (sender as RadTreeListView).GetDistinctValues(e.Column, false);
                    List<string> values = new List<string>();

                    foreach (var value in distinctValues)
                    {
                        // Values that are not Guids, and Guids with no tag item, are left out, so
                        // the filter list shows only known tag texts.
                        if (value is Guid)
                        {
                            Guid GuidValue = (Guid) value;

                            NFTagItem tagItem = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag1Items.FirstOrDefault(n => n.Id == GuidValue);

                            if (tagItem != null)
                            {
                                values.Add(tagItem.Text);
                            }
                        }
                    }

                    // The filter list shows texts, and TreeListView_OnFiltering maps a chosen text
                    // back to its id.
                    e.ItemsSource = values;
                    break;
                case "Tag3Column":
                    IEnumerable distinctValues3 = (sender as RadTreeListView).GetDistinctValues(e.Column, false);
                    List<string> values3 = new List<string>();

                    foreach (var value in distinctValues3)
                    {
                        if (value is Guid)
                        {
                            Guid GuidValue = (Guid)value;

                            // Same id-to-text mapping, using the Tag3 items.
                            NFTagItem tagItem = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag3Items.FirstOrDefault(n => n.Id == GuidValue);

                            if (tagItem != null)
                            {
                                values3.Add(tagItem.Text);
                            }
                        }
                    }

                    e.ItemsSource = values3;
                    break;
                case "Tag5Column":
                    IEnumerable distinctValues5 = (sender as RadTreeListView).GetDistinctValues(e.Column, false);
                    List<string> values5 = new List<string>();

                    foreach (var value in distinctValues5)
                    {
                        if (value is Guid)
                        {
                            Guid GuidValue = (Guid)value;

                            // Same id-to-text mapping, using the Tag5 items.
                            NFTagItem tagItem = ViewModel.InfrastructureClientService.CurrentTagConfiguration.Tag5Items.FirstOrDefault(n => n.Id == GuidValue);

                            if (tagItem != null)
                            {
                                values5.Add(tagItem.Text);
                            }
                        }
                    }

                    e.ItemsSource = values5;

                    break;
            }
        }

        private void OnComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!_ComboBoxSelectionEventsAllowed)
            {
                return;
            }

            // Reacts only to a swap from one tag item to another. Initial selections with nothing
            // removed are ignored.
            if (e.RemovedItems.Count > 0 && e.AddedItems.Count > 0
              && e.AddedItems[0] is NFTagItem
              && e.RemovedItems[0] is NFTagItem)
            {
                NFTagItem AddedTagItem = e.AddedItems[0] as NFTagItem;

                // Only the combo box's special "new entry" item, identified by this fixed id,
                // triggers tag creation.
                if (AddedTagItem.Id == _ComboBoxNewEntryId) 
                {
                    _ComboBoxSelectionEventsAllowed = false;

                    // Passes the tag that was selected before, so the view model can fall back to
                    // it, together with the row being edited.
                    ViewModel.CreateNewTag(AddedTagItem.ColumnIndex, e.RemovedItems[0] as NFTagItem, TreeListView.RowInEditMode.Item as NFItemRowViewModel);

                    e.Handled = true;

                    _ComboBoxSelectionEventsAllowed = true;
                }
            }     
        }

        #endregion

        /// <summary>
        /// Index runs from 1 to 6, one per tag column. Any other value is ignored.
        /// </summary>
        public void SetTagColumnHeader(int Index, string Text)
        {
            switch (Index)
            {
                case 1:
                    Tag1Column.Header = Text;
                    break;
                case 2:
                    Tag2Column.Header = Text;
                    break;
                case 3:
                    Tag3Column.Header = Text;
                    break;
                case 4:
                    Tag4Column.Header = Text;
                    break;
                case 5:
                    Tag5Column.Header = Text;
                    break;
                case 6:
                    Tag6Column.Header = Text;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Methode, um Datum und Zeit parsen zu können.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void ReferenceDateColumn_ParseDateTimeValue(object sender, ParseDateTimeEventArgs args)
        {
            // Die eingegebene Zeit kann nicht über die Zellneubeschreibung erfolgen,
            // hier ist der Wert über das ReferenceDate immer der aktuelle.
            TimeSpan tv = args.PreviousValue.TimeOfDay;

            // Das eingegebene Datum aus dem bisherigen Tools-Parse-Algorithmus auslesen
            DateTime tmpRefDate;
            // Reuses the application's own date parser for the typed text.
            if (NFDateTimeTools.ParseDateTime(args.TextToParse, out tmpRefDate))
            {
                args.Result = tmpRefDate;
                // Adds back the previous hours, minutes and seconds. A previous time of 14:30:15
                // turns a parsed midnight into 14:30:15 on the typed day, while milliseconds are
                // not carried over.
                args.Result = args.Result.Value.AddHours(tv.Hours); ;
                args.Result = args.Result.Value.AddMinutes(tv.Minutes);
                args.Result = args.Result.Value.AddSeconds(tv.Seconds);

                args.IsParsingSuccessful = true;
            }
            else
            {
                // On a parse failure the grid is told so, and no Result is set.
                args.IsParsingSuccessful = false;
            }
        }

        /// <summary>
        /// Methode, um Drag- und Edit-Behavior eines NFItemViewUserControl-Zell-"DataTemplate" zu ändern.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeListView_BeginningEdit(object sender, GridViewBeginningEditRoutedEventArgs e)
        {
            // Rows that are not NFItemRowViewModel instances get no edit restrictions.
            NFItemRowViewModel rowViewModel = e.Row.DataContext as NFItemRowViewModel;
            NFNode node = rowViewModel != null ? rowViewModel.Node : null;

            if (node != null)
            {
                // The restrictions apply only to logical types 10 to 15 and 20 to 25.
                if (node.LogicalType == 10
                    || node.LogicalType == 11
                    || node.LogicalType == 12
                    || node.LogicalType == 13
                    || node.LogicalType == 14
                    || node.LogicalType == 15
                    || node.LogicalType == 20
                    || node.LogicalType == 21
                    || node.LogicalType == 22
                    || node.LogicalType == 23
                    || node.LogicalType == 24
                    || node.LogicalType == 25)
                {
                    // Edit des Titels immer verhindern.
                    if (e.Cell.Column.UniqueName.Equals("Node.Title", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Cancelling the begin-edit leaves the title cell read-only for these
                        // types.
                        e.Cancel = true;
                        return;
                    }

                    if (e.Cell.Column.UniqueName.Equals("Tag1Column", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // For Tag1Column only types 13 and 23 stay editable. A type 13 row can
                        // change Tag1, a type 14 row cannot.
                        if (node.LogicalType == 10
                            || node.LogicalType == 11
                            || node.LogicalType == 12
                            || node.LogicalType == 14
                            || node.LogicalType == 15
                            || node.LogicalType == 20
                            || node.LogicalType == 21
                            || node.LogicalType == 22
                            || node.LogicalType == 24
                            || node.LogicalType == 25)
                        {                           
                            e.Cancel = true;
                            return;
                        }
                    }                
                }
            }
        }

        private void OnDragInitialize(object sender, Telerik.Windows.DragDrop.DragInitializeEventArgs e)
        {
            e.AllowedEffects = DragDropEffects.All;

            // Builds a fresh payload whose "DragData" entry carries the data context of the
            // element under the mouse.
            var payload = Telerik.Windows.DragDrop.DragDropPayloadManager.GeneratePayload(null);
            payload.SetData("DragData", (e.OriginalSource as FrameworkElement).DataContext);

            e.Data = payload;
        }

        private void OnGiveFeedback(object sender, Telerik.Windows.DragDrop.GiveFeedbackEventArgs e)
        {
            // Forces the arrow cursor during the drag instead of the default drag-effect cursors.
            e.SetCursor(Cursors.Arrow);
            e.Handled = true;
        }

        private void OnQueryContinueDrag(object sender, Telerik.Windows.DragDrop.QueryContinueDragEventArgs e)
        {

        }

        private void OnDragCompleted(object sender, Telerik.Windows.DragDrop.DragDropCompletedEventArgs e)
        {

        }

        private void OnDragEnter(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {
            // Any drag entering announces copy as the allowed effect.
            e.Effects = DragDropEffects.Copy;
            e.Handled = true;
        }

        private void OnDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {
            // Sources that are not framework elements, such as text content elements, get no
            // allowed effect.
            if (!(e.OriginalSource is FrameworkElement))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
            }
        }

        private void OnDragLeave(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {

        }

        private void OnDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
        {

        }

        private void TreeListView_OnPreviewMouseLeftButtonDown(object Sender, MouseButtonEventArgs e)
        {
            _DragStartPosition = e.GetPosition(null);
        }

        private void TreeListView_OnMouseMove(object Sender, MouseEventArgs e)
        {
        }

        private void TreeListView_OnPreviewMouseMove(object Sender, MouseEventArgs e)
        {
        }
    }
}

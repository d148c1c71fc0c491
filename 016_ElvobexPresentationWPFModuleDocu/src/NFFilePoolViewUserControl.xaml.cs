/*
 * Code-behind for the file pool's tree list grid; it forwards user actions to NFFilePoolViewModel,
 * taken from DataContext. Double-click expands a folder or views or opens a document, Delete runs
 * each row's own delete, selection changes are copied into SelectedRows, and column changes set
 * TableLayoutChanged. Drag and drop accepts Windows file lists or Outlook items from outside and
 * copies the selected file names out. Ctrl+V is tracked across KeyDown and KeyUp to trigger an
 * insert, and focus events report this pane to the shared infrastructure service.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Practices.Prism.Events;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.Persistence;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    public partial class NFFilePoolViewUserControl : UserControl
    {
        /// <summary>
        /// Set on Ctrl down and cleared in KeyUp when Ctrl is released while V is up, or after
        /// Ctrl+V is handled.
        /// </summary>
        private bool _ControlPressed;
        /// <summary>
        /// Set when focus arrives while the recent-pane value names another pane or none; cleared
        /// on every LostFocus.
        /// </summary>
        private bool _GotFocus;

        public NFFilePoolViewUserControl()
        {
            InitializeComponent();

            LayoutRoot.Background = DummyMenu.Background;

            // Replaces the grid's key handling so Insert and Delete do not run the grid's built-in
            // insert and delete commands.
            FilesGridView.KeyboardCommandProvider = new NFCustomKeyboardCommandProvider(FilesGridView);
            // Registered with handledEventsToo set to true, so the double-click reaches this
            // handler even when a cell has already marked the event handled.
            FilesGridView.AddHandler(GridViewCellBase.CellDoubleClickEvent, new EventHandler<RadRoutedEventArgs>(OnCellDoubleClick), true);

            RadDragAndDropManager.AddDropQueryHandler(FilesGridView, FilesGridView_DropQuery);
            RadDragAndDropManager.AddDropInfoHandler(FilesGridView, FilesGridView_DropInfo);
            RadDragAndDropManager.AddDragQueryHandler(FilesGridView, FilesGridView_DragQuery);
            RadDragAndDropManager.AddDragInfoHandler(FilesGridView, FilesGridView_DragInfo);
        }


        // The ViewModel that is automatically bound via the Data Binding mechanism of WPF
        private NFFilePoolViewModel ViewModel { get { return DataContext as NFFilePoolViewModel; } }


        #region [ Event Handlers: RadContextMenu ]


        /// <summary>
        /// When a row was right-clicked and fewer than two rows are selected, that row is selected
        /// and made current. With two or more selected, the multi-selection is kept as it is. A
        /// click outside any row leaves the menu open only while the view model is enabled.
        /// </summary>
        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            RadContextMenu Menu = (RadContextMenu)sender;

            TreeListViewRow RightClickedRowGridViewRow = Menu.GetClickedElement<TreeListViewRow>();
            if (RightClickedRowGridViewRow != null)
            {
                if (FilesGridView.SelectedItems.Count < 2)
                {
                    // Select on RightClick only a single row, not more.
                    RightClickedRowGridViewRow.IsSelected = RightClickedRowGridViewRow.IsCurrent = true;
                }
            }
            else
            {
                Menu.IsOpen = ViewModel.IsEnabled;
            }
        }


        #endregion


        #region [ Event Handlers: RadGridView ]


        private void OnCellDoubleClick(object sender, RadRoutedEventArgs args)
        {
            GridViewCell cell = args.OriginalSource as GridViewCell;
            if (cell == null) return;

            // Acts only on read-only columns or on cells already in edit mode; an editable cell
            // that is not in edit mode is left to the grid. The target is
            // ViewModel.SelectedFileRow, not the clicked cell's row. The priority is: toggle
            // expansion of an expandable row, else view the document, else open it.
            if (cell.Column.IsReadOnly || cell.IsInEditMode)
            {
                if (ViewModel.SelectedFileRow != null)
                {
                    if (ViewModel.SelectedFileRow.IsExpandable)
                    {
                        // Toggle expansion
                        ViewModel.SelectedFileRow.IsExpanded = !ViewModel.SelectedFileRow.IsExpanded;
                    }
                    else if (ViewModel.CanViewDocument())
                    {
                        ViewModel.OnViewDocument();
                    }
                    else if (ViewModel.CanOpenDocument())
                    {
                        ViewModel.OnOpenDocument();
                    }
                }
            }
        }


        /// <summary>
        /// Each row that allows it deletes itself through its view model, and rows that refuse are
        /// skipped. The grid's own removal is always cancelled, so items leave the grid only
        /// through the view model.
        /// </summary>
        private void FilesGridView_Deleting(object sender, GridViewDeletingEventArgs e)
        {
            foreach (object item in e.Items)
            {
                if (item is NFFilePoolRowViewModel && (item as NFFilePoolRowViewModel).CanDelete())
                {
                    (item as NFFilePoolRowViewModel).OnDelete();
                }
            }
            e.Cancel = true;
        }


        /// <summary>
        /// Rebuilds ViewModel.SelectedRows from scratch on every change so it mirrors the grid
        /// selection, then refreshes command states from it.
        /// </summary>
        private void FilesGridView_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            ViewModel.SelectedRows.Clear();
            foreach (object item in FilesGridView.SelectedItems)
            {
                ViewModel.SelectedRows.Add(item as NFFilePoolRowViewModel);
            }
            ViewModel.UpdateCommandStates();
        }


        private void FilesGridView_DataLoaded(object sender, EventArgs e)
        {
        }


        #endregion


        #region [ Event Handlers: Drag & Drop operations ]


        /// <summary>
        /// Accepts a drop only for outside data. That is either an Outlook object whose
        /// FileGroupDescriptor has at least one entry or, when reading that throws, a Windows file
        /// drop list. A drag with no DropDataObject is refused.
        /// </summary>
        private void FilesGridView_DropQuery(object sender, DragDropQueryEventArgs e)
        {
            if (e.Options.DropDataObject != null)
            {
                // It IS some data being dragged from outside into the FilePool: Check if it is usable Outlook data!
                try
                {
                    // Try to access data from Outlook...
                    string[] GroupDescriptor = (string[])new NFOutlookDataObject(e.Options.DropDataObject).GetData("FileGroupDescriptor");
                    e.QueryResult = GroupDescriptor.Length > 0;
                }
                catch
                {
                    // ...if not possible, try it the usual Windows way:
                    e.QueryResult = e.Options.DropDataObject.ContainsFileDropList();
                }
            }
            else
            {
                e.QueryResult = false;
            }
        }


        private void FilesGridView_DropInfo(object sender, DragDropEventArgs e)
        {
            // Only the DropComplete status does any work, and reader mode ignores the drop
            // entirely.
            if (e.Options.Status != DragStatus.DropPossible)
            {
                if ((e.Options.Status == DragStatus.DropComplete))
                {
                    if (ViewModel.InfrastructureClientService.ReaderMode)
                    {
                        return;
                    }

                    Mouse.OverrideCursor = Cursors.Wait;

                    NFFilePoolRowViewModel DropOnRow = null;
                    // The drop target is the first grid row under the mouse. Dropping on empty
                    // space leaves DropOnRow null, and the view model is then called with no
                    // target row.
                    List<GridViewRow> HitElements = FilesGridView.GetElementsInHostCoordinates<GridViewRow>(Mouse.GetPosition(null)).ToList();
                    if (HitElements.Any() && HitElements.First().DataContext is NFFilePoolRowViewModel)
                    {
                        DropOnRow = HitElements.First().DataContext as NFFilePoolRowViewModel;
                    }

                    // File drop lists go to CopyFoldersAndFiles. Anything else is tried as an
                    // Outlook mail or attachment, and any exception there is swallowed so the drop
                    // does nothing.
                    if (e.Options.DropDataObject.ContainsFileDropList())
                    {
                        StringCollection FilenameCollection = e.Options.DropDataObject.GetFileDropList();
                        ViewModel.CopyFoldersAndFiles(new List<string>(FilenameCollection.Cast<string>()), DropOnRow, true);
                    }
                    else
                    {
                        try
                        {
                            ViewModel.AddDroppedMailMessageOrAttachment(new NFOutlookDataObject(e.Options.DropDataObject), DropOnRow);
                        }
                        // ...if being dropped (without being an Outlook Message), so it is a DataObject containing the "FileGroupDescriptor" field...
                        // ...adding could for example fail badly if it is an attachment of an outlook message that is not dropped locally
                        // so if we cant use it, we will simply do nothing!
                        catch { }
                    }

                    Mouse.OverrideCursor = null;
                }
            }
        }


        /// <summary>
        /// Header drags are ignored. Full names of all selected rows, folders included, go to the
        /// clipboard, while the payload holds only non-expandable rows. For example, selecting
        /// folder A and file b.txt puts both names on the clipboard but only b.txt in the payload.
        /// The drag starts whenever at least one row is selected, even if the payload is empty.
        /// </summary>
        private void FilesGridView_DragQuery(object sender, DragDropQueryEventArgs e)
        {
            if (e.Options.Source is GridViewHeaderCell)
            {
                // Do not allow dragging with headers! At least this is the normal behavior...
                return;
            }

            List<object> Items = new List<object>();
            RadTreeListView GridView = sender as RadTreeListView;
            if (GridView != null)
            {
                // Check first to be able to abort the drag if there are no draggable FileRows
                List<string> Filenames = new List<string>();
                foreach (object item in (GridView.SelectedItems).ToList())
                {
                    NFFilePoolRowViewModel FileRow = item as NFFilePoolRowViewModel;
                    if (FileRow != null)
                    {
                        Filenames.Add(FileRow.FullName);
                        if (!FileRow.IsExpandable)
                        {
                            // We do not allow dragging folders within the FilePool!
                            Items.Add(item);
                        }
                    }
                }
                if (Filenames.Any())
                {
                    // It IS draggable to outside applications or another FilePool!
                    e.Options.Payload = Items;
                    ViewModel.CopyFilenamesToClipboard(Filenames);
                    e.QueryResult = true;
                    e.Handled = true;
                }
            }
        }


        private void FilesGridView_DragInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Source is GridViewHeaderCell)
            {
                // Do nothing with headers! At least this is the normal behavior...
                return;
            }

            // During the drag the cue lists the payload items, so folders never appear in it.
            IEnumerable DraggedItems = e.Options.Payload as IEnumerable;
            if (e.Options.Status == DragStatus.DragInProgress)
            {
                TreeViewDragCue CustomDragCue = new TreeViewDragCue { ItemsSource = DraggedItems };
                e.Options.DragCue = CustomDragCue;
            }
        }


        #endregion


        #region [ Event Handlers: Keyboard ]


        private void FilesGridView_KeyDown(object sender, KeyEventArgs e)
        {
            // Records that Ctrl is down and marks the key handled so it is not routed further.
            if ((e.Key == Key.LeftCtrl) || (e.Key == Key.RightCtrl))
            {
                _ControlPressed = true;
                e.Handled = true;
            }
        }


        private void FilesGridView_KeyUp(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.LeftCtrl) || (e.Key == Key.RightCtrl))
            {
                // Releasing Ctrl keeps the flag only while V is still down. So the order Ctrl
                // down, V down, Ctrl up, V up still counts as Ctrl+V when V comes up.
                _ControlPressed = Keyboard.IsKeyDown(Key.V);
            }
            else if (_ControlPressed)
            {
                // V coming up with the flag set runs the view model's insert when it is allowed,
                // and clears the flag either way.
                if (e.Key == Key.V)
                {
                    if (ViewModel.CanInsert())
                    {
                        ViewModel.OnInsert();
                    }
                    e.Handled = true;
                    _ControlPressed = false;
                }
            }
            else
            {
                // Escape is marked handled when no Ctrl sequence is pending.
                if (e.Key == Key.Escape)
                {
                    e.Handled = true;
                }
            }
        }


        #endregion


        #region [ Event Handlers: GUI Control ]


        // User clicked on control of this module, so its PresentationViewModel should have "Focus":
        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // Proceeds only when the sender is this control. Tag must hold a value, since its
            // ToString is used as this pane's name. That name is compared without regard to case
            // and stored as the recent pane with focus when it differs. Selection events are
            // switched on and command states refreshed on every focus gain.
            if ((sender as NFFilePoolViewUserControl) == this)
            {
                ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Document");
                if (String.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) || !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString();
                    if (!_GotFocus)
                    {
                        _GotFocus = true;
                    }
                }
                ViewModel.SelectionEvents = true;
                ViewModel.UpdateCommandStates();
            }
        }


        // User clicked on control of a OTHER module, so its PresentationViewModel should lose its "Focus":
        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            if ((sender as NFFilePoolViewUserControl) == this)
            {
                ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Document");
                // RecentPaneWithFocus is cleared only while it still names this pane, so a name
                // another pane set first is kept. It must not be null here, because Equals is
                // called on it.
                if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
                }
                _GotFocus = false;
            }
        }


        /// <summary>
        /// Initialize runs on every Loaded event, which WPF can raise more than once for the same
        /// control.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
        }


        #endregion


        #region [ Event Handlers: Table Layout Changes triggering "TableLayoutChanged = true" ]


        /// <summary>
        /// This handler and the three below mark the table layout as changed after any column
        /// reorder, width change, filter or sort.
        /// </summary>
        private void FilesGridView_ColumnReordered(object sender, GridViewColumnEventArgs e)
        {
            ViewModel.TableLayoutChanged = true;
        }


        private void FilesGridView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            ViewModel.TableLayoutChanged = true;
        }


        private void FilesGridView_Filtered(object sender, GridViewFilteredEventArgs e)
        {
            ViewModel.TableLayoutChanged = true;
        }


        private void FilesGridView_Sorted(object sender, GridViewSortedEventArgs e)
        {
            ViewModel.TableLayoutChanged = true;
        }


        #endregion


    }
}

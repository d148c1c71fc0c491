/*
 * Handles the files grid's events in the document pane's user control and forwards them to the
 * view model taken from DataContext. The constructor installs a custom keyboard command provider
 * and the drag-and-drop handlers. Dragging rows out copies their nodes to the clipboard, and files
 * dropped from outside are imported through ImportDocument. Selection, delete and layout events
 * update the view model's state. The focus handlers publish module focus events, track
 * RecentPaneWithFocus on the infrastructure service and save a pending file when focus leaves.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZetaLongPaths;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeView;
using Telerik.Windows.Controls.TreeListView;
using Telerik.Windows.Data;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Documents
{
  public partial class NFDocumentViewUserControl
  {
    /// <summary>
    /// Set when this pane becomes the recent focus pane in GotFocus, and cleared on every
    /// LostFocus.
    /// </summary>
    private bool _GotFocus;

    #region Constructor
    public NFDocumentViewUserControl()
    {
      InitializeComponent();
      this.LayoutRoot.Background = this.DummyMenu.Background;
      FilesGridView.KeyboardCommandProvider = new NFCustomKeyboardCommandProvider(FilesGridView);
      RadDragAndDropManager.AddDropQueryHandler(FilesGridView, new EventHandler<DragDropQueryEventArgs>(FilesGridView_DropQuery));
      RadDragAndDropManager.AddDropInfoHandler(FilesGridView, new EventHandler<DragDropEventArgs>(FilesGridView_DropInfo));
      RadDragAndDropManager.AddDragQueryHandler(FilesGridView, new EventHandler<DragDropQueryEventArgs>(FilesGridView_DragQuery));
      RadDragAndDropManager.AddDragInfoHandler(FilesGridView, new EventHandler<DragDropEventArgs>(FilesGridView_DragInfo));
    }
    #endregion

    #region Methods

    /// <summary>
    /// Returns null when DataContext is not an NFDocumentViewModel. The handlers below dereference
    /// it without checking.
    /// </summary>
    private NFDocumentViewModel ViewModel
    {
      get
      {
        return this.DataContext as NFDocumentViewModel;
      }
    }
    private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
    {
      RadContextMenu Menu = (RadContextMenu)sender;
      // After a right-click on a row with fewer than two rows selected, that row becomes selected
      // and current, so commands act on it. An existing multi-selection is kept. Outside any row,
      // the menu opens only while the view model is enabled.
      var ClickedElement = Menu.GetClickedElement<TreeListViewRow>();
      if (ClickedElement != null)
      {
        if (this.FilesGridView.SelectedItems.Count < 2)
          ClickedElement.IsSelected = ClickedElement.IsCurrent = true;
      }
      else
        Menu.IsOpen = this.ViewModel.IsEnabled;
    }
    private void FilesGridView_Deleting(object sender, GridViewDeletingEventArgs e)
    {
      foreach (var o in e.Items)
      {
        if (o is NFFileRowViewModel && (o as NFFileRowViewModel).CanDelete())
        {
          (o as NFFileRowViewModel).OnDelete();
        }
      }
      // Each file row that passes CanDelete deletes itself through OnDelete. Cancelling stops the
      // grid from removing any items on its own.
      e.Cancel = true;
    }
    private void FilesGridView_SelectionChanged(object sender, SelectionChangeEventArgs e)
    {
      // SelectedRows is cleared and refilled from the grid's selection, so it always mirrors it.
      // Command states are then recomputed.
      this.ViewModel.SelectedRows.Clear();
      foreach (var o in this.FilesGridView.SelectedItems)
      {
        this.ViewModel.SelectedRows.Add(o as NFFileRowViewModel);
      }
      this.ViewModel.UpdateCommandStates();
    }
    private void FilesGridView_DataLoaded(object sender, EventArgs e)
    {
    }
    private void FilesGridView_DropQuery(object sender, DragDropQueryEventArgs e)
    {
      // Every drop query is refused. External file drops are instead processed in
      // FilesGridView_DropInfo once the status is DropComplete.
      e.QueryResult = false;
    }
    private void FilesGridView_DropInfo(object sender, DragDropEventArgs e)
    {
      if (e.Options.Status != DragStatus.DropPossible)
      {
        if (e.Options.Status == DragStatus.DropComplete)
        {
          // In reader mode a drop imports nothing.
          if (this.ViewModel.InfrastructureClientService.ReaderMode)
            return;
          // With Ctrl held, ImportDocument is called with false as its last argument, and
          // otherwise with true.
          bool AppendToOwner = ((Keyboard.Modifiers & ModifierKeys.Control) > 0);
          var DropList = e.Options.DropDataObject.GetFileDropList();
          Mouse.OverrideCursor = Cursors.Wait;
          foreach (String DropFile in DropList)
          {
            bool MayQuit = false;
            // Filtering applies only when several files are dropped. A single file goes to
            // ImportDocument without an existence check.
            if (DropList.Count > 1)
            {
              var FileInfo = new ZlpFileInfo(DropFile);
              FileInfo.Refresh();
              if (!FileInfo.Exists)
                continue;
              else
              {
                // Es sollen die xfdf-Dateien ausgeschlossen werden 
                // die schon ein Pdf-Gegenstück haben.
                if (FileInfo.Extension == ".xfdf")
                {
                  bool HasPdfCounterpart = false;
                  foreach (String SiblingFile in DropList)
                  {
                    var Info = new ZlpFileInfo(SiblingFile);
                    Info.Refresh();
                    if (Info.Extension == ".pdf" && ZlpPathHelper.GetFileNameWithoutExtension(FileInfo.FullName).ToLower() == ZlpPathHelper.GetFileNameWithoutExtension(Info.FullName).ToLower())
                    {
                      HasPdfCounterpart = true;
                      break;
                    }
                  }
                  if (HasPdfCounterpart)
                    continue;
                }
              }
            }
            
            if (AppendToOwner)
              this.ViewModel.ImportDocument(DropFile, ref MayQuit, false); 
            else
              this.ViewModel.ImportDocument(DropFile, ref MayQuit, true);
          }
          Mouse.OverrideCursor = null;
        }
      }
    }
    private void FilesGridView_DragQuery(object sender, DragDropQueryEventArgs e)
    {
      // Drags that start on a column header are left alone, so column reordering keeps working.
      if (e.Options.Source is GridViewHeaderCell)
        return;
      RadGridView gridView = sender as RadGridView;
      IList payload;
      if (gridView != null)
      {
        payload = gridView.SelectedItems.ToList();
        e.Options.Payload = payload;
      }
      var Nodes = new List<NFNode>();
      // The nodes of the selected file rows go to the clipboard as soon as the drag starts. The
      // query is then accepted and marked handled.
      foreach (var o in gridView.SelectedItems.ToList())
      {
        if (o is NFFileRowViewModel)
          Nodes.Add((o as NFFileRowViewModel).Node);
      }
      this.ViewModel.CopyNodesToClipboard(Nodes, false);
      e.QueryResult = true;
      e.Handled = true;
    }
    private void FilesGridView_DragInfo(object sender, DragDropEventArgs e)
    {
      if (e.Options.Source is GridViewHeaderCell)
        return;
      IEnumerable payload = e.Options.Payload as IEnumerable;
      if (e.Options.Status == DragStatus.DragInProgress)
      {
        // While dragging, the cue lists the payload items, which are the rows selected when the
        // drag began.
        var dragCue = new TreeViewDragCue() { ItemsSource = payload };
        e.Options.DragCue = dragCue;
      }
    }
    private void UserControl_GotFocus(object sender, RoutedEventArgs e)
    {
      var SenderControl = sender as NFDocumentViewUserControl;
      if (SenderControl == this)
      { // nur diese Pane behandeln, die den Focus bekommen hat. ansonsten wird diese Methode auch von untergelagerten / enthalteneden Usercontrols aufgerufen
        // Publishes "Document" so that subscribers learn which module view has focus.
        this.ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Document");

        if (String.IsNullOrWhiteSpace(this.ViewModel.InfrastructureClientService.RecentPaneWithFocus)
          || !this.ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
        { // Es liegt entweder kein recentPaneWithFocus vor oder es liegt ein anderer vor.
          this.ViewModel.InfrastructureClientService.RecentPaneWithFocus = this.Tag.ToString();
          if (!this._GotFocus)
          {
            this._GotFocus = true;
          }
        }
        // Selection events are switched on at every focus gain, whether or not RecentPaneWithFocus
        // changed.
        this.ViewModel.SelectionEvents = true;

      }
    }

    private void UserControl_LostFocus(object sender, RoutedEventArgs e)
    {
      var SenderControl = sender as NFDocumentViewUserControl;
      if (SenderControl == this)
      { // nur diese Pane behandeln, die den Lostfocus bekommen hat. ansonsten wird diese Methode auch von untergelagerten / enthalteneden Usercontrols aufgerufen
        this.ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Document");
        // RecentPaneWithFocus is cleared only if it still names this pane. A value naming another
        // pane is left in place.
        if (this.ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
        {
          this.ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
        }
        this._GotFocus = false;
        // A selected file in Added or Modified state is saved when focus leaves the pane.
        if (this.ViewModel.SelectedFileRow != null && (this.ViewModel.SelectedFileRow.File.State == NFEntityState.Added || this.ViewModel.SelectedFileRow.File.State == NFEntityState.Modified))
        {
          this.ViewModel.Save(this.ViewModel.SelectedFileRow.File);
        }
      }
    }
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      // Initialize runs on every Loaded event, and WPF can raise Loaded more than once.
      this.ViewModel.Initialize();
    }
    private void FilesGridView_ColumnReordered(object sender, GridViewColumnEventArgs e)
    {
      // The reorder, width, filter, group and sort handlers only set TableLayoutChanged.
      // Serializing the layout is left to SaveTableLayout in NFDocumentView.
      this.ViewModel.TableLayoutChanged = true;
    }
    private void FilesGridView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
    {
      this.ViewModel.TableLayoutChanged = true;
    }
    private void FilesGridView_Filtered(object sender, GridViewFilteredEventArgs e)
    {
      this.ViewModel.TableLayoutChanged = true;
    }
    private void FilesGridView_Grouped(object sender, GridViewGroupedEventArgs e)
    {
      this.ViewModel.TableLayoutChanged = true;
    }
    private void FilesGridView_Sorted(object sender, GridViewSortedEventArgs e)
    {
      this.ViewModel.TableLayoutChanged = true;
    }
    #endregion
  }
}

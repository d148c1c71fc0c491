/*
 * Hosts a project's node tree in a dockable pane and turns tree, keyboard, focus, context-menu and
 * drag-and-drop events into calls on an INFProjectStructureViewModel and published aggregator
 * events. The view model is imported and stored as DataContext, and the view registers itself back
 * on it so the view model can ask it for focus, refresh, scrolling and modifier-key state. Drags
 * of tree nodes start in OnDragInitialize, which records the selected domain nodes in the shared
 * InfrastructureClientService.DragStartNodes. The first drop check then hands those nodes to the
 * view-model clipboard, and the accept rules read the clipboard contents. OnDropQuery and
 * OnDragOver apply the same rule chain to two drag-and-drop event models, choose the drop caption
 * texts, and mark rejected targets.
 */
namespace Elvobex.Presentation.WPF.Module.Structures
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel.Composition;
  using System.Linq;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using Microsoft.Practices.Prism.Events;
  using Elvobex.Common;
  using Elvobex.Presentation.WPF.Infrastructure;
  using Elvobex.Tools;
  using Telerik.Windows;
  using Telerik.Windows.Controls;
  using Telerik.Windows.Controls.Docking;
  using Telerik.Windows.Controls.DragDrop;
  using Telerik.Windows.Controls.TreeView;
  using Telerik.Windows.DragDrop;
  using Telerik.Windows.DragDrop.Behaviors;

  /// <summary>
  /// Interaction logic for NFProjectStructureViewNew.xaml
  /// </summary>
  [Export(typeof(NFProjectStructureViewNew))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public partial class NFProjectStructureViewNew : RadDocumentPane, INFProjectStructureView
  {
    /// <summary>
    /// The Event-Aggregator
    /// </summary>
    [Import]
    public IEventAggregator EventAggregator { get; set; }

    /// <summary>
    /// Finds all children of a given item in the visual tree.
    /// </summary>
    /// <param name="parent">A direct parent of the queried items.</param>
    /// <typeparam name="T">The type of the queried items.</typeparam>
    /// <returns>All descendant items that match the submitted type parameter.</returns>
    private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) 
      where T : DependencyObject
    {
      List<T> foundChildren = new List<T>();

      // Walks the visual tree lazily through yield, depth first in child order; the first-level
      // search result for "parent" excludes parent itself.
      int childrenCount = VisualTreeHelper.GetChildrenCount(parent);
      for (int i = 0; i < childrenCount; i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(parent, i);
        T foundChild = child as T;
        // Recursion happens only below children that are not of type T, so a match's own
        // descendants are never searched; for example, a TextBox nested inside another TextBox is
        // not returned.
        if (foundChild == null)
        {
          foreach (T subChild in FindVisualChildren<T>(child))
          {
            yield return subChild;
          }
        }
        else
        {
          yield return (T)child;
        }
      }
    }

    /// <summary>
    /// Filled by MEF through the Import; the value lives only in DataContext, so if DataContext is
    /// later set to an object of another type the getter returns null.
    /// </summary>
    [Import]
    public INFProjectStructureViewModel ViewModel
    {
      get { return this.DataContext as INFProjectStructureViewModel; }
      set
      {
        DataContext = value;
        if (value != null)
        {
          // Back-reference lets the view model call members of this view; assigning null clears
          // DataContext but leaves the old view model's View pointing here.
          value.View = this;
        }
      }
    }

    /// <summary>
    /// Hides the pane's IsSelected so that selecting it also makes it the active pane of the
    /// nearest enclosing RadDocking.
    /// </summary>
    public bool IsSelected
    {
      get { return base.IsSelected; }
      set
      {
        base.IsSelected = value;

        // Only the first RadDocking ancestor is updated; if the pane has no such ancestor, just
        // the base flag changes.
        foreach (var parent in this.GetParents())
        {
          if (parent is RadDocking)
          {
            ((RadDocking)parent).ActivePane = this;
            break;
          }
        }
      }
    }

    public bool IsHidden
    {
      get { return base.IsHidden; }
      set { base.IsHidden = value; }
    }

    public bool IsFloatingPane
    {
      get { return base.IsFloating; }
    }

    /// <summary>
    /// Starts true; when false, PreviewSelectionChanged cancels selection changes, EditStarted
    /// skips its text selection, and PreviewEditCanceled blocks cancelling an edit.
    /// </summary>
    private bool _IsEnabled = true;
    public bool IsEnabled
    {
      get { return _IsEnabled; }
      set { _IsEnabled = value; }
    }

    /// <summary>
    /// Reads the live keyboard state on each get, so the result reflects the moment of the call;
    /// assigned values are not kept.
    /// </summary>
    public bool IsShiftKeyPressed
    {
      get
      {
        return (Keyboard.Modifiers & ModifierKeys.Shift) > 0;
      }
      set
      {
      }
    }

    public bool IsCtrlKeyPressed
    {
      get
      {
        return (Keyboard.Modifiers & ModifierKeys.Control) > 0;
      }
      set
      {
      }
    }

    /// <summary>
    /// FindResource throws when the key cannot be resolved through this element's resource lookup,
    /// so callers must pass existing keys.
    /// </summary>
    public string GetString(string ResourceKey)
    {
      return FindResource(ResourceKey).ToString();
    }

    /// <summary>
    /// XAML is loaded first because TreeView is created by InitializeComponent and every following
    /// line configures it.
    /// </summary>
    public NFProjectStructureViewNew()
    {
      InitializeComponent();

      // Configure VirtualizationMode
      TreeView.SetValue(TreeViewPanel.VirtualizationModeProperty, VirtualizationMode.Standard);

      // DragDrop
      DragDropManager.DefaultDragDropEffects = DragDropEffects.Copy;

      // handledEventsToo lets these handlers run even after the tree view's own drag handling has
      // already marked the events handled.
      DragDropManager.AddDragInitializeHandler(TreeView, this.OnDragInitialize, handledEventsToo: true);
      DragDropManager.AddGiveFeedbackHandler(TreeView, this.OnGiveFeedback, handledEventsToo: true);
      DragDropManager.AddQueryContinueDragHandler(TreeView, this.OnQueryContinueDrag, handledEventsToo: true);
      DragDropManager.AddDragDropCompletedHandler(TreeView, this.OnDragCompleted, handledEventsToo: true);

      // These four are registered without handledEventsToo, so they run only while the event is
      // still unhandled when it reaches TreeView.
      DragDropManager.AddDragEnterHandler(TreeView, this.OnDragEnter);
      DragDropManager.AddDragOverHandler(TreeView, this.OnDragOver);
      DragDropManager.AddDragLeaveHandler(TreeView, this.OnDragLeave);
      DragDropManager.AddDropHandler(TreeView, this.OnDrop);

      // Handle AutoScroll 
      this.TreeView.Loaded += this.TreeView_Loaded;

      // When the integration context flag ESTA is set, the user cannot close this pane from the
      // docking UI.
      if (NFIntegrationContext.ESTA)
      {
        CanUserClose = false;
      }
    }

    public void Refresh()
    {
      TreeView.Refresh();
    }

    /// <summary>
    /// Expands only the subtree of the currently selected container; with nothing selected the call
    /// does nothing.
    /// </summary>
    public void ExpandAll()
    {
      if (this.TreeView.SelectedContainer != null)
        this.TreeView.SelectedContainer.ExpandAll();
    }

    public void BringIntoView(NFTreeNodeViewModel Node)
    {
      // Builds a backslash-separated Guid path; because the list from GetGuidPathToRoot is
      // reversed before joining, a returned list [C, B, A] becomes "A\B\C", with no leading or
      // trailing separator.
      string GuidPath = "";
      bool First = true;

      foreach (Guid Guid in Node.GetGuidPathToRoot(null, true).Reverse().ToList())
      {
        if (!First)
          GuidPath += "\\";
        GuidPath += Guid;
        First = false;
      }

      // BringPathIntoView resolves each segment against the tree items, so the segment strings
      // must match how the tree identifies its items.
      TreeView.BringPathIntoView(GuidPath);
    }

    /// <summary>
    /// Set on the first qualifying GotFocus and cleared on LostFocus, so ViewModel.GotFocus runs at
    /// most once per focus stay even though focus events can repeat.
    /// </summary>
    private bool _GotFocus = false;

    #region SpecifiedMethods

    public override string ToString()
    {
      return base.ToString();
    }

    #endregion SpecifiedMethods

    #region Event handlers
    /// <summary>
    /// Publishes "Project" on every focus gain by this pane, then records the pane in the shared
    /// RecentPaneWithFocus key.
    /// </summary>
    private void RadDocumentPane_GotFocus(object sender, RoutedEventArgs e)
    {
      if (sender as NFProjectStructureViewNew != this)
        return;
      ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Project");

      // Key is Tag text plus the project Id text, for example Tag "X" and Id "abc" give "Xabc";
      // the compare ignores case, so the view model is told only when the key changes or was
      // empty.
      if (string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) ||
        !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString() + ViewModel.MyStructureItemViewModel.Project.Id.ToString(), StringComparison.InvariantCultureIgnoreCase))
      {
        ViewModel.InfrastructureClientService.RecentPaneWithFocus = this.Tag.ToString() + ViewModel.MyStructureItemViewModel.Project.Id.ToString();

        // Even after the key changes, ViewModel.GotFocus is called only if no earlier focus gain
        // has been recorded since the last LostFocus.
        if (!_GotFocus)
        {
          _GotFocus = true;
          if (ViewModel != null)
          {
            ViewModel.GotFocus(); 
          }
        }
      }
    }

    /// <summary>
    /// Publishes "Project" on focus loss and resets the one-shot guard so the next GotFocus can
    /// notify the view model again.
    /// </summary>
    private void RadDocumentPane_LostFocus(object sender, RoutedEventArgs e)
    {
      if (sender as NFProjectStructureViewNew != this)
        return;
      ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Project");

      // Clears the shared key only when it still names this pane, so a different pane that has
      // already taken focus keeps its entry.
      if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(this.Tag.ToString() + ViewModel.MyStructureItemViewModel.Project.Id.ToString(), StringComparison.InvariantCultureIgnoreCase))
        ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";

      _GotFocus = false;
    }

    /// <summary>
    /// Selektiert den Eintrag unter der Maus bevor das Kontextmenu geöffnet wird
    /// </summary>
    /// <param name="sender">Kontextmenu</param>
    /// <param name="e">Routed Event Args</param>
    private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
    {
      // Visibility is restored here because ItemClick collapses the menu; without this the menu
      // would stay hidden after the first command.
      RadContextMenu rcm = (RadContextMenu)sender;
      rcm.Visibility = Visibility.Visible;

      // GetClickedElement yields the tree item under the click, or null when the menu opened over
      // empty space, in which case selection is left alone.
      RadTreeViewItem clicked = rcm.GetClickedElement<RadTreeViewItem>();

      if (clicked != null && clicked.DataContext != null)
      {
        if (clicked.DataContext is NFTreeNodeViewModel)
        {
          NFTreeNodeViewModel SelectedItem = clicked.DataContext as NFTreeNodeViewModel;
          // With fewer than two nodes selected, the old single selection is dropped so the
          // right-clicked node alone becomes selected; with two or more, the clicked node is added
          // and the multi-selection is kept.
          if (ViewModel.SelectedNodeViewModel != null)
            if ((!ViewModel.SelectedNodeViewModel.Equals(SelectedItem)) && (ViewModel.SelectedNodes.Count < 2))
              ViewModel.SelectedNodeViewModel.IsSelected = false;

          SelectedItem.IsSelected = true;
          // Command states are recomputed after the selection change so menu items reflect the
          // node now under the mouse.
          ViewModel.RefreshCommandStates();
        }
      }
    }

    /// <summary>
    /// Schließt Kontextmenu nach Ausführung eines Kommandos
    /// </summary>
    /// <param name="sender">Kontextmenu</param>
    /// <param name="e">Routed Event Args</param>
    private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
    {
      // Collapsing rather than closing pairs with the Visible reset in the Opened handler.
      RadContextMenu rcm = (RadContextMenu)sender;

      // close context menu
      rcm.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Aktiviert das automatische Scrollen, sobald der TreeView geladen ist.
    /// </summary>
    /// <param name="sender">TreeView</param>
    /// <param name="e">Routed Event Args</param>
    private void TreeView_Loaded(object sender, RoutedEventArgs e)
    {
      // BeginInvoke defers the auto-scroll switch to a later dispatcher pass, after the Loaded
      // handling has finished.
      this.Dispatcher.BeginInvoke(new Action(() =>
      {
        NFTelerikAutoScrollBehavior.SetAllowAutoScroll(TreeView.ScrollViewer, true);
      }));
    }

    /// <summary>
    /// Analysiert den: PreviewSelectionChanged Event
    /// </summary>
    /// <param name="sender">TreeView</param>
    /// <param name="e">Selection Changed Event Args</param>
    private void TreeView_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Adding a project node is cancelled whenever the selection would still hold more than one
      // item; for example 3 selected with 1 removed gives 3 - 1 = 2, which is over 1, so the
      // change is blocked.
      if (e.AddedItems != null && e.RemovedItems != null)
      {
        foreach (NFTreeNodeViewModel node in e.AddedItems)
        {
          // The foreach casts every added item to NFTreeNodeViewModel, so the tree must contain
          // only that type.
          if (node.GetNode() is NFProject && TreeView.SelectedItems.Count - e.RemovedItems.Count > 1)
          {
            e.Handled = true;
            return;
          }
        }
      }

      // Reached when no project rule applied; a disabled view cancels every selection change here.
      e.Handled = !IsEnabled;
    }

    /// <summary>
    /// Analysiert den:KeyUp Event
    /// </summary>
    /// <param name="sender">TreeView</param>
    /// <param name="e">Key Event Args</param>
    private void TreeView_KeyUp(object sender, KeyEventArgs e)
    {
      // Escape clears cut marks on nodes through RemoveAllCutFlags(true) and consumes the key so
      // it goes no further.
      if (e.Key == Key.Escape)
      {
        ViewModel.RemoveAllCutFlags(true);
        e.Handled = true;
      }
    }

    /// <summary>
    /// Analysiert den:DoubleClick Event
    /// </summary>
    /// <param name="sender">TreeView</param>
    /// <param name="e">Mouse Button Eventargs</param>
    private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      // The view model decides whether the double click was consumed, for example so default
      // expand and collapse can still run when it returns false.
      e.Handled = (ViewModel.ProcessDoubleClick());
    }

    /// <summary>
    /// Handled die NFTreeNodesUnSelectedEvent und NFTreeNodeSelectedEvent
    /// </summary>
    /// <param name="sender">TreeView</param>
    /// <param name="e">SelectionChangedEventArgs</param>
    private void TreeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
      // Removed items are announced before added ones, so subscribers see deselection first on a
      // single change.
      if (e.RemovedItems == null && e.AddedItems == null)
        return;

      if (e.RemovedItems != null)
      {
        // Items that are not NFTreeNodeViewModel become null entries rather than being dropped, so
        // the published list keeps the original count.
        List<NFTreeNodeViewModel> RemovedElements = (from Item in e.RemovedItems.Cast<object>() select Item as NFTreeNodeViewModel).ToList() as List<NFTreeNodeViewModel>;
        ViewModel.EventAggregator.GetEvent<NFTreeNodesUnSelectedEvent>().Publish(RemovedElements);
      }

      if (e.AddedItems != null)
      {
        List<NFTreeNodeViewModel> AddedElements = (from Item in e.AddedItems.Cast<object>() select Item as NFTreeNodeViewModel).ToList() as List<NFTreeNodeViewModel>;
        ViewModel.EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Publish(AddedElements);
      }

      // Remembers the selected container for GiveFocusForSelectedTreeViewItem; it is updated only
      // when the sender is a RadTreeView.
      if (sender is RadTreeView)
      {
        RadTreeView Treeview = sender as RadTreeView;
        _SelectedTreeViewItem = Treeview.SelectedContainer;
      }
    }

    /// <summary>
    /// Container of the most recent selection, or null until a selection change has been seen.
    /// </summary>
    private RadTreeViewItem _SelectedTreeViewItem;

    public void GiveFocusForTreeView()
    {
      TreeView.Focus();
    }

    /// <summary>
    /// Does nothing when no selection change has been recorded yet.
    /// </summary>
    public void GiveFocusForSelectedTreeViewItem()
    {
      if (_SelectedTreeViewItem != null)
      {
        _SelectedTreeViewItem.Focus();
      }
    }

    private void TreeView_PreviewEditStarted(object sender, RadTreeViewItemEditedEventArgs e)
    {
    }

    private void TreeView_EditStarted(object sender, RadTreeViewItemEditedEventArgs e)
    {
      // Refreshing the item first brings its edit template up, so the text boxes searched below
      // exist in the visual tree.
      if (e.OriginalSource != null && e.OriginalSource is RadTreeViewItem && IsEnabled)
      {
        RadTreeViewItem Item = e.OriginalSource as RadTreeViewItem;
        Item.Refresh();

        // Selects the text of every TextBox inside the item, so typing replaces the whole name at
        // once.
        foreach (TextBox textBox in FindVisualChildren<TextBox>(Item))
        {
          textBox.SelectAll();
        }
      }
    }

    private void TreeView_PreviewEditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
    {
      // While the view is disabled, cancelling an edit is blocked and the edit stays open.
      if (!IsEnabled)
        e.Handled = true;
    }

    /// <summary>
    /// After a cancel, the edited node is reselected through a false-then-true toggle with
    /// SelectionEvents switched on, so selection notifications fire again for it.
    /// </summary>
    private void TreeView_EditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
    {
      if (e.OriginalSource != null && e.OriginalSource is RadTreeViewItem)
      {
        (e.OriginalSource as RadTreeViewItem).Refresh();

        // NewValue is used only when it is a tree node view model; otherwise the current selection
        // is left untouched.
        if (e.NewValue is NFTreeNodeViewModel)
        {
          ViewModel.SelectedNodeViewModel = e.NewValue as NFTreeNodeViewModel;
          ViewModel.SelectedNodeViewModel.IsSelected = false;
          ViewModel.SelectionEvents = true;
          ViewModel.SelectedNodeViewModel.IsSelected = true;
        }
      }
    }

    private void TreeView_Edited(object sender, RadTreeViewItemEditedEventArgs e)
    {
      // Saves the node that was selected before NewValue replaces it below, so a null
      // SelectedNodeViewModel here throws.
      ViewModel.SelectedNodeViewModel.Save(true);

      // Same reselect toggle as in EditCanceled, so selection listeners are told again after a
      // successful rename.
      if (e.NewValue is NFTreeNodeViewModel)
      {
        ViewModel.SelectedNodeViewModel = e.NewValue as NFTreeNodeViewModel;
        ViewModel.SelectedNodeViewModel.IsSelected = false;
        ViewModel.SelectionEvents = true;
        ViewModel.SelectedNodeViewModel.IsSelected = true;
      }
    }

    private void TreeView_GiveFeedback(object sender, System.Windows.GiveFeedbackEventArgs e)
    {
    }

    private void TreeView_DragStarted(object sender, RadTreeViewDragEventArgs e)
    {
    }

    private void TreeView_PreviewDragStarted(object sender, RadTreeViewDragEventArgs e)
    {
    }

    private void TreeView_DragEnded(object sender, RadTreeViewDragEndedEventArgs e)
    {
    }

    private void TreeView_PreviewDragEnded(object sender, RadTreeViewDragEndedEventArgs e)
    {
    }
    #endregion Event handlers

    #region Drag&Drop

    /// <summary>
    /// Any terminal status, cancel or completion of either drag or drop, ends the drag state and
    /// forgets the tracked dragged nodes.
    /// </summary>
    private void OnDragInfo(object sender, DragDropEventArgs e)
    {
      if (e.Options.Status == DragStatus.DragCancel ||
        e.Options.Status == DragStatus.DragComplete ||
        e.Options.Status == DragStatus.DropCancel ||
        e.Options.Status == DragStatus.DropComplete)
      {
        ViewModel.DragDropIsActive = false;
        _DraggedTreeNodes.Clear();
      }
    }

    /// <summary>
    /// Answers whether a drag may start; statuses other than DragQuery pass straight through to the
    /// final true.
    /// </summary>
    private void OnDragQuery(object sender, DragDropQueryEventArgs e)
    {
      if (e.Options.Status == DragStatus.DragCancel ||
        e.Options.Status == DragStatus.DragComplete ||
        e.Options.Status == DragStatus.DropCancel ||
        e.Options.Status == DragStatus.DropComplete)
      {
        ViewModel.DragDropIsActive = false;
        _DraggedTreeNodes.Clear();
      }

      // The dragged item must be a RadTreeViewItem bound to an NFTreeNodeViewModel in an editable
      // structure, and must not be a project node.
      if (e.Options.Status == DragStatus.DragQuery)
      {
        RadTreeViewItem TreeViewItem = e.Options.Source as RadTreeViewItem;

        if (TreeViewItem == null)
        {
          e.QueryResult = false;
          return;
        }

        NFTreeNodeViewModel DraggedTreeNode = TreeViewItem.DataContext as NFTreeNodeViewModel;

        if (DraggedTreeNode == null)
        {
          e.QueryResult = false;
          return;
        }

        // Editability is read from the node's own structure view model, so nodes of a read-only
        // structure cannot be dragged.
        if (!DraggedTreeNode.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
        {
          e.QueryResult = false;
          return;
        }

        if (DraggedTreeNode is NFProjectNodeViewModel)
        {
          e.QueryResult = false;
          return;
        }
      }

      // Also reached for terminal statuses after the cleanup above, so those always answer true.
      e.QueryResult = true;
    }

    /// <summary>
    /// Decides whether the target item accepts the current drop and sets the drop caption texts;
    /// only DropDestinationQuery is handled, other statuses leave QueryResult as it is.
    /// </summary>
    private void OnDropQuery(object sender, DragDropQueryEventArgs e)
    {
      if (e.Options.Status == DragStatus.DropDestinationQuery)
      {
        // Target must be a tree item bound to a node view model of an editable structure before
        // any data is examined.
        RadTreeViewItem TargetTreeViewItem = e.Options.Destination as RadTreeViewItem;

        if (TargetTreeViewItem == null)
        {
          e.QueryResult = false;
          return;
        }

        NFTreeNodeViewModel TargetTreeNode = TargetTreeViewItem.DataContext as NFTreeNodeViewModel;

        if (TargetTreeNode == null)
        {
          e.QueryResult = false;
          return;
        }

        if (!TargetTreeNode.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
        {
          e.QueryResult = false;
          return;
        }

        // External data is checked first; mail attachments and disk files may only drop Inside a
        // non-project node.
        if (e.Options.DropDataObject != null)
        {
          try
          {
            // FileGroupDescriptor is the shell clipboard format for virtual files; the result is
            // cast to a string array and the drop is accepted only when it names at least one
            // entry.
            object AttachmentsObject = new NFOutlookDataObject(e.Options.DropDataObject).GetData("FileGroupDescriptor");
            if (AttachmentsObject != null)
            {
              string[] StringArray = (string[])AttachmentsObject;

              // Before or After would place files beside a node, so only an Inside drop is allowed
              // for attachments.
              if (TargetTreeViewItem.DropPosition == DropPosition.Before || TargetTreeViewItem.DropPosition == DropPosition.After)
              {
                e.QueryResult = false;
                return;
              }

              if (TargetTreeNode is NFProjectNodeViewModel)
              {
                e.QueryResult = false;
                return;
              }

              e.QueryResult = StringArray.Length > 0;
              return;
            }

            // Datei von der Festplatte?
            if (e.Options.DropDataObject.ContainsFileDropList())
            {
              // Disk files follow the same Inside-only and non-project rules; Ctrl switches the
              // caption between the copy and move texts.
              if (TargetTreeViewItem.DropPosition == DropPosition.Before || TargetTreeViewItem.DropPosition == DropPosition.After)
              {
                e.QueryResult = false;
                return;
              }

              if (TargetTreeNode is NFProjectNodeViewModel)
              {
                e.QueryResult = false;
                return;
              }

              if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste__Kopie__unter__;
              else
                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste__Verschieben__unter__;

              e.QueryResult = true;
              return;
            }
          }
          catch
          {
          }
        }

        // Reached for internal drags and when reading the external data threw, since the empty
        // catch swallows the exception and falls through to these tree checks.
        RadTreeViewItem SourceTreeViewItem = e.OriginalSource as RadTreeViewItem;

        if (SourceTreeViewItem != null)
        {
          // Dropping an item into its own subtree would make it its own ancestor, so descendants
          // of the dragged item are rejected.
          if (TargetTreeViewItem.IsDescendantOf(e.OriginalSource as RadTreeViewItem))
          {
            e.QueryResult = false;
            return;
          }

          NFTreeNodeViewModel SourceTreeNode = (e.OriginalSource as RadTreeViewItem).DataContext as NFTreeNodeViewModel;

          if (SourceTreeNode != null)
          {
            // Dropping a node onto itself is rejected.
            if (SourceTreeNode.Equals(TargetTreeNode))
            {
              e.QueryResult = false;
              return;
            }

            // Parent-type rules: Inside asks whether the source may be a child of the target,
            // while Before or After ask the same of the target's parent, passing the license
            // along.
            NFStructureNode SourceStructureNode = SourceTreeNode.GetNode() as NFStructureNode;

            if (SourceStructureNode != null)
            {
              if (TargetTreeViewItem.DropPosition == DropPosition.Inside)
              {
                if (TargetTreeNode is NFProjectNodeViewModel)
                {
                  if (!SourceStructureNode.CanBeChildOfProject(TargetTreeNode.GetNode() as NFProject, ViewModel.InfrastructureClientService.License))
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
                else if (TargetTreeNode is NFStructureNodeNodeViewModel)
                {
                  if (!SourceStructureNode.CanBeChildOfStructureNode(TargetTreeNode.GetNode() as NFStructureNode, ViewModel.InfrastructureClientService.License))
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
              }
              else
              {
                // A Before or After drop on a node without a parent has no container to join, so
                // it is refused.
                if (TargetTreeNode.Parent != null)
                {
                  if (TargetTreeNode.Parent is NFProjectNodeViewModel)
                  {
                    if (!SourceStructureNode.CanBeChildOfProject(TargetTreeNode.Parent.GetNode() as NFProject, ViewModel.InfrastructureClientService.License))
                    {
                      e.QueryResult = false;
                      return;
                    }
                  }
                  else if (TargetTreeNode.Parent is NFStructureNodeNodeViewModel)
                  {
                    if (!SourceStructureNode.CanBeChildOfStructureNode(TargetTreeNode.Parent.GetNode() as NFStructureNode, ViewModel.InfrastructureClientService.License))
                    {
                      e.QueryResult = false;
                      return;
                    }
                  }
                }
                else
                {
                  e.QueryResult = false;
                  return;
                }
              }
            }

            // Nodes that sit below a link cannot be moved out of it; any link ancestor rejects the
            // drag.
            if (SourceTreeNode.GetAncestors().FirstOrDefault(n => n.IsLink) != null)
            {
              e.QueryResult = false;
              return;
            }

            //Prüfen ob das Ziel Element genau ein Link auf den Ursprungknoten ist 
            if (TargetTreeNode.IsLink && TargetTreeNode.GetNode().Id == SourceTreeNode.GetNode().Id)
            {
              e.QueryResult = false;
              return;
            }

            // Prüfen ob dieses Knoten ein Link auf den Ursprungsknoten ist
            if (TargetTreeNode.GetAncestors().FirstOrDefault(n => n.IsLink && n.GetNode().Id == SourceTreeNode.GetNode().Id) != null)
            {
              e.QueryResult = false;
              return;
            }

            // Link checks keep a dropped subtree from containing a link to the target or to any
            // ancestor of the target, whether the link is the dragged node itself or one found by
            // GetLinksRecursive inside it.
            if (SourceTreeNode.GetNode() is NFStructureNode)
            {
              if (SourceTreeNode.IsLink)
              {
                if (TargetTreeNode.GetNode().Id == SourceTreeNode.LinkNode.LinkedToId)
                {
                  e.QueryResult = false;
                  return;
                }

                if (TargetTreeNode.GetAncestors().FirstOrDefault(n => n.GetNode().Id == SourceTreeNode.LinkNode.LinkedToId) != null)
                {
                  e.QueryResult = false;
                  return;
                }
              }

              // GetLinksRecursive fills the list with link nodes below the source; for example, if
              // the source holds a link to node X and the target lies under X, the drop is
              // refused.
              List<NFStructureNode> SubLinkNodes = new List<NFStructureNode>();
              (SourceTreeNode.GetNode() as NFStructureNode).GetLinksRecursive(null, SubLinkNodes);
              if (SubLinkNodes.Any())
              {
                foreach (NFStructureNode SubLinkNode in SubLinkNodes)
                {
                  //Prüfen ob das Ziel Element ein Link auf den Ursprungsknoten ist 
                  if (TargetTreeNode.GetNode().Id == SubLinkNode.LinkedToId)
                  {
                    e.QueryResult = false;
                    return;
                  }

                  //Prüfen ob dieses Knoten ein Link auf den Ursprungsknoten ist
                  if (TargetTreeNode.GetAncestors().FirstOrDefault(n => n.GetNode().Id == SubLinkNode.LinkedToId) != null)
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
              }
            }
          }
          else
          {
            e.QueryResult = false;
            return;
          }

          // On the first accepted tree-item query the recorded drag nodes go to the view-model
          // clipboard and are cleared, so the clipboard checks below see the dragged nodes and
          // later queries skip this step.
          if (ViewModel.InfrastructureClientService.DragStartNodes.Any())
          {
            ViewModel.CopyNodesToClipboard(ViewModel.InfrastructureClientService.DragStartNodes, false, false);
            ViewModel.InfrastructureClientService.DragStartNodes.Clear();
          }
        }

        // With drawings in the clipboard, the target node must have one of the four LogicalType
        // values listed, and the clipboard must come from this structure's repository.
        if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.NFDrawing))
        {
          // Any LogicalType other than 0, 11, 12 or 10 rejects the drop.
          if (TargetTreeNode.GetNode().LogicalType != 0 &&
            TargetTreeNode.GetNode().LogicalType != 11 &&
            TargetTreeNode.GetNode().LogicalType != 12 &&
            TargetTreeNode.GetNode().LogicalType != 10)
          {
            e.QueryResult = false;
            return;
          }

          ViewModel.IsDropPreviewLineEnabled = false;

          // Drawings from a different repository are rejected by comparing the clipboard's source
          // repository Guid with this structure's repository Id.
          if (ViewModel.GetClipboardDataForFiles().SourceRepositoryGuid != ViewModel.MyStructureItemViewModel.Repository.Id)
          {
            e.QueryResult = false;
            return;
          }

          // Drawings reach a project node only as a Ctrl drop, and never together with structure
          // nodes in the clipboard.
          if (TargetTreeNode is NFProjectNodeViewModel)
          {
            if (!((Keyboard.Modifiers & ModifierKeys.Control) > 0))
            {
              e.QueryResult = false;
              return;
            }

            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
              e.QueryResult = false;
              return;
            }
          }

          if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
          {
            TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
            TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
            TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
          }
          else
          {
            TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
            TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
            TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
          }
        }
        else
        {
          // Preview line starts on and is switched off only when structure nodes are in the
          // clipboard and the target type passes the LogicalType test.
          ViewModel.IsDropPreviewLineEnabled = true;

          if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
          {
            if (TargetTreeNode.GetNode().LogicalType != 0 &&
              TargetTreeNode.GetNode().LogicalType != 11 &&
              TargetTreeNode.GetNode().LogicalType != 12 &&
              TargetTreeNode.GetNode().LogicalType != 10)
            {
              e.QueryResult = false;
              return;
            }

            ViewModel.IsDropPreviewLineEnabled = false;
          }

          // Modifier keys choose the action: Ctrl+Shift uses the link checks, Ctrl alone the copy
          // checks, Shift alone the sync-copy checks, Alt the hyperlink checks, and no modifier a
          // move.
          if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
          {
            // With structure nodes in the clipboard, a Ctrl+Shift drop also requires list items
            // for the project; otherwise project items require structure nodes, and the position
            // decides between the sibling and child link checks.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
              if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
              {
                if (!ViewModel.ListItemsForProjectInClipboard())
                {
                  e.QueryResult = false;
                  return;
                }
                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
              }
              else
              {
                if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.Project))
                {
                  if (!ViewModel.StructureNodesForProjectInClipboard())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }

                // Before or After places the new entry beside the target, so the sibling variant
                // is asked; Inside asks the child variant.
                if (TargetTreeViewItem.DropPosition == DropPosition.Before || TargetTreeViewItem.DropPosition == DropPosition.After)
                {
                  if (!TargetTreeNode.CanInsertAsSibblingLink())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
                else
                {
                  if (!TargetTreeNode.CanInsertAsChildLink())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }

                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_vor__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_nach__;
              }
            }
            else
            {
              // A plain Ctrl copy of structure nodes is accepted without position checks and shows
              // the same caption for every position.
              if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
              {
                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
              }
              else
              {
                if (TargetTreeViewItem.DropPosition == DropPosition.Before || TargetTreeViewItem.DropPosition == DropPosition.After)
                {
                  if (!TargetTreeNode.CanInsertAsSibbling())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
                else
                {
                  if (!TargetTreeNode.CanInsertAsChild())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }

                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_vor__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_nach__;
              }
            }
          }
          else
          {
            // Shift alone follows the same layout as Ctrl+Shift but asks the sync-copy variants of
            // the insert checks.
            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
            {
              if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
              {
                if (!ViewModel.ListItemsForProjectInClipboard())
                {
                  e.QueryResult = false;
                  return;
                }
                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
              }
              else
              {
                if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.Project))
                {
                  if (!ViewModel.StructureNodesForProjectInClipboard())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }

                if (TargetTreeViewItem.DropPosition == DropPosition.Before || TargetTreeViewItem.DropPosition == DropPosition.After)
                {
                  if (!TargetTreeNode.CanInsertAsSibblingSyncCopy())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
                else
                {
                  if (!TargetTreeNode.CanInsertAsChildSyncCopy())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }

                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_vor__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_nach__;
              }
            }
            else
            {
              // Alt asks the hyperlink variants of the insert checks and shows position-specific
              // captions.
              if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
              {
                if (TargetTreeViewItem.DropPosition == DropPosition.Before || TargetTreeViewItem.DropPosition == DropPosition.After)
                {
                  if (!TargetTreeNode.CanInsertAsSibblingHyperlink())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }
                else
                {
                  if (!TargetTreeNode.CanInsertAsChildHyperlink())
                  {
                    e.QueryResult = false;
                    return;
                  }
                }

                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_vor__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_nach__;
              }
              else
              {
                // Without modifiers the drop is a move; moving Inside the item's current parent
                // would change nothing and is rejected.
                if (SourceTreeViewItem != null && e.OriginalSource is RadTreeViewItem)
                {
                  if ((e.OriginalSource as RadTreeViewItem).ParentItem.Equals(TargetTreeViewItem))
                  {
                    if (TargetTreeViewItem.DropPosition == DropPosition.Inside)
                    {
                      e.QueryResult = false;
                      return;
                    }
                  }
                }

                // Targets that are among the tracked dragged nodes are rejected, so a multi-node
                // move cannot drop onto one of its own nodes.
                if (_DraggedTreeNodes.FirstOrDefault(n => n.Equals(TargetTreeNode)) != null)
                {
                  e.QueryResult = false;
                  return;
                }

                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verschieben_vor__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verschieben_nach__;

                // With structure nodes in the clipboard, all three positions show the Inside move
                // caption.
                if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                {
                  TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                  TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                  TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                }
              }
            }
          }

          // Whatever the modifier, a project node accepts only Inside drops and no structure nodes
          // from the clipboard.
          if (TargetTreeNode is NFProjectNodeViewModel)
          {
            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
              e.QueryResult = false;
              return;
            }

            if (TargetTreeViewItem.DropPosition == DropPosition.After || TargetTreeViewItem.DropPosition == DropPosition.Before)
            {
              e.QueryResult = false;
              return;
            }
          }
        }

        // Reached only when every rule above passed for this query.
        e.QueryResult = true;
      }
    }

    /// <summary>
    /// Performs external drops: a completed drop on a node view model adds disk files or a mail
    /// with attachments to that node.
    /// </summary>
    private void OnDropInfo(object sender, DragDropEventArgs e)
    {
      if (e.Options.Status == DragStatus.DragCancel ||
        e.Options.Status == DragStatus.DragComplete ||
        e.Options.Status == DragStatus.DropCancel ||
        e.Options.Status == DragStatus.DropComplete)
      {
        ViewModel.DragDropIsActive = false;
        _DraggedTreeNodes.Clear();
      }

      // DropPossible always reports Copy, whatever modifier keys are held.
      if (e.Options.Status == DragStatus.DropPossible)
      {
        e.Options.Effects = DragDropEffects.Copy;
      }

      // Only DropComplete performs work; an invalid target returns early and also skips the cursor
      // reset at the end.
      if (e.Options.Status == DragStatus.DropComplete)
      {
        RadTreeViewItem TargetTreeViewItem = e.Options.Destination as RadTreeViewItem;

        if (TargetTreeViewItem == null)
        {
          return;
        }

        NFTreeNodeViewModel TargetTreeNode = TargetTreeViewItem.DataContext as NFTreeNodeViewModel;

        if (TargetTreeNode == null)
        {
          return;
        }

        // Disk files take precedence; e.Handled is set only when AddFilenamesFromClipboard reports
        // success.
        if (e.Options.DropDataObject.ContainsFileDropList())
        {
          if (TargetTreeNode.AddFilenamesFromClipboard(e.Options.DropDataObject.GetFileDropList(), true, true))
            e.Handled = true;
        }
        else
        {
          // Any data that is not a file list is tried as a mail message; a failure is swallowed
          // and the event stays unhandled.
          try
          {
            TargetTreeNode.AddDroppedMailMessageWithAttachments(new NFOutlookDataObject(e.Options.DropDataObject));
            e.Handled = true;
          }
          catch
          {
          }
        }

        // Clears any cursor override so the normal cursor returns after the drop.
        Mouse.OverrideCursor = null;
      }
    }

    /// <summary>
    /// DragInitialize
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">DragInitializeEventArgs</param>
    private void OnDragInitialize(object sender, DragInitializeEventArgs e)
    {
      // Resets the last hovered target and permits every effect; OnDragOver later narrows the
      // result per target.
      _CurrentTargetTreeNode = null;
      e.AllowedEffects = DragDropEffects.All;

      // Ensure that a Project can not be draged
      if (((FrameworkElement)e.OriginalSource).DataContext is NFProjectNodeViewModel)
      {
        e.Cancel = true;
        e.Handled = true;
        return;
      }

      // Clear NFInfrastructureClientService.DragStartNodes
      ViewModel.InfrastructureClientService.DragStartNodes.Clear();

      // A link node contributes its LinkNode and every other node its domain node, so the shared
      // DragStartNodes later reaches the clipboard with the link entries themselves rather than
      // their targets.
      foreach (NFTreeNodeViewModel Node in ViewModel.SelectedNodes)
      {
        if (Node.IsLink)
          ViewModel.InfrastructureClientService.DragStartNodes.Add(Node.LinkNode);
        else
          ViewModel.InfrastructureClientService.DragStartNodes.Add(Node.GetNode());
      }

      // Parse Data for drop action
      IDragPayload RadDragPayload = DragDropPayloadManager.GeneratePayload(null);

      // Backup Selection
      RadDragPayload.SetData("DraggedTreeNodes", ViewModel.SelectedNodes.ToList());

      // Payload carries a ToList snapshot of the selection under "DraggedTreeNodes", so selection
      // changes during the drag do not alter what was dragged.
      e.Data = RadDragPayload;
    }

    /// <summary>
    /// GiveFeedback (e.Handled = true)
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">GiveFeedbackEventArgs</param>
    private void OnGiveFeedback(object sender, Telerik.Windows.DragDrop.GiveFeedbackEventArgs e)
    {
      // Arrow cursor is shown for every effect, and marking the event handled keeps the default
      // cursor feedback from replacing it.
      e.SetCursor(Cursors.Arrow);
      e.Handled = true;
    }

    /// <summary>
    /// QueryContinueDrag
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">QueryContinueDragEventArgs</param>
    private void OnQueryContinueDrag(object sender, Telerik.Windows.DragDrop.QueryContinueDragEventArgs e)
    {
    }

    /// <summary>
    /// DragCompleted
    /// </summary>
    /// <param name="sender">Sender</param>
    /// <param name="e">DragDropCompletedEventArgs</param>
    private void OnDragCompleted(object sender, DragDropCompletedEventArgs e)
    {
    }
    /// <summary>
    /// Cleared when a drag or drop ends or is cancelled; OnDropQuery rejects targets found in it.
    /// </summary>
    private List<NFTreeNodeViewModel> _DraggedTreeNodes = new List<NFTreeNodeViewModel>();
    /// <summary>
    /// Null at every drag start, then set by OnDragOver to the last node that passed the target
    /// checks.
    /// </summary>
    private NFTreeNodeViewModel _CurrentTargetTreeNode;

    private void OnDragEnter(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
    }

    /// <summary>
    /// Runs the same rule chain as OnDropQuery for the DragDropManager events registered in the
    /// constructor, and also stores the chosen DropAction in the drag options; each rejection sets
    /// Effects to None and marks the event handled.
    /// </summary>
    private void OnDragOver(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
      //Kann die Anwendung im aktuellen Knoten Empfangen
      TreeViewDragDropOptions data = DragDropPayloadManager.GetDataFromObject(e.Data, TreeViewDragDropOptions.Key) as TreeViewDragDropOptions;

      // Options carry the tree view's drop target and position; without a target item, nothing
      // below can be checked.
      if (data == null || data.DropTargetItem == null)
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      // DropTargetItem is known to be set here.
      NFTreeNodeViewModel TargetTreeNode = data.DropTargetItem.DataContext as NFTreeNodeViewModel;

      if (TargetTreeNode == null)
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      if (!TargetTreeNode.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      // Recorded before the dragged-items check, so a target counts as current even if the drag is
      // then refused for other reasons.
      _CurrentTargetTreeNode = TargetTreeNode;

      // Track the dragged node
      List<NFTreeNodeViewModel> DraggedTreeNodes = data.DraggedItems as List<NFTreeNodeViewModel>;

      // DraggedItems must be exactly a List of NFTreeNodeViewModel; any other collection type
      // rejects the drop.
      if (DraggedTreeNodes == null)
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      // Parent-type and link rules below test only the first dragged node, while the Contains
      // check just after covers every dragged node.
      NFTreeNodeViewModel SourceTreeNode = DraggedTreeNodes.First();

      // Hovering over one of the dragged nodes is refused.
      if (DraggedTreeNodes.Contains(TargetTreeNode))
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      NFStructureNode SourceStructureNode = SourceTreeNode.GetNode() as NFStructureNode;

      if (SourceStructureNode != null)
      {
        // Inside drops check the source against the target as a structure node only; Before and
        // After check against the target's parent as in OnDropQuery.
        if (data.DropPosition == DropPosition.Inside)
        {
          if (!SourceStructureNode.CanBeChildOfStructureNode(TargetTreeNode.GetNode() as NFStructureNode, ViewModel.InfrastructureClientService.License))
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }
        }
        else
        {
          if (TargetTreeNode.Parent != null)
          {
            if (TargetTreeNode.Parent is NFProjectNodeViewModel)
            {
              if (!SourceStructureNode.CanBeChildOfProject(TargetTreeNode.Parent.GetNode() as NFProject, ViewModel.InfrastructureClientService.License))
              {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
              }
            }
            else if (TargetTreeNode.Parent is NFStructureNodeNodeViewModel)
            {
              if (!SourceStructureNode.CanBeChildOfStructureNode(TargetTreeNode.Parent.GetNode() as NFStructureNode, ViewModel.InfrastructureClientService.License))
              {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
              }
            }
          }
          else
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }
        }
      }

      // Same link rules as OnDropQuery, with the paired tests joined by OR so that each pair
      // rejects with a single return.
      if (SourceTreeNode.GetAncestors().FirstOrDefault(n => n.IsLink) != null)
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      //Prüfen ob das Ziel Element genau ein Link auf den Ursprungknoten ist 
      if ((TargetTreeNode.IsLink && TargetTreeNode.GetNode().Id == SourceTreeNode.GetNode().Id) ||
        TargetTreeNode.GetAncestors().FirstOrDefault(n => n.IsLink && n.GetNode().Id == SourceTreeNode.GetNode().Id) != null)
      {
        e.Effects = DragDropEffects.None;
        e.Handled = true;
        return;
      }

      if (SourceTreeNode.GetNode() is NFStructureNode)
      {
        if (SourceTreeNode.IsLink)
        {
          // Prüfen ob das Ziel Element ein Link auf den Ursprungsknoten ist
          if (TargetTreeNode.GetNode().Id == SourceTreeNode.LinkNode.LinkedToId ||
            TargetTreeNode.GetAncestors().FirstOrDefault(n => n.GetNode().Id == SourceTreeNode.LinkNode.LinkedToId) != null)
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }
        }

        List<NFStructureNode> SubLinkNodes = new List<NFStructureNode>();
        (SourceTreeNode.GetNode() as NFStructureNode).GetLinksRecursive(null, SubLinkNodes);
        if (SubLinkNodes.Any())
        {
          foreach (NFStructureNode SubLinkNode in SubLinkNodes)
          {
            //Prüfen ob das Ziel Element ein Link auf den Ursprungsknoten ist 
            if (TargetTreeNode.GetNode().Id == SubLinkNode.LinkedToId ||
              TargetTreeNode.GetAncestors().FirstOrDefault(n => n.GetNode().Id == SubLinkNode.LinkedToId) != null)
            {
              e.Effects = DragDropEffects.None;
              e.Handled = true;
              return;
            }
          }
        }
      }

      // Same clipboard hand-off as in OnDropQuery; whichever handler runs first moves the drag
      // nodes and clears the shared list.
      if (ViewModel.InfrastructureClientService.DragStartNodes.Any())
      {
        ViewModel.CopyNodesToClipboard(ViewModel.InfrastructureClientService.DragStartNodes, false, false);
        ViewModel.InfrastructureClientService.DragStartNodes.Clear();
      }

      // Drawing drops get the same LogicalType, repository and project checks as in OnDropQuery
      // and always use DropAction.Copy.
      if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.NFDrawing))
      {
        if (TargetTreeNode.GetNode().LogicalType != 0 &&
          TargetTreeNode.GetNode().LogicalType != 11 &&
          TargetTreeNode.GetNode().LogicalType != 12 &&
          TargetTreeNode.GetNode().LogicalType != 10)
        {
          e.Effects = DragDropEffects.None;
          e.Handled = true;
          return;
        }

        ViewModel.IsDropPreviewLineEnabled = false;

        if (ViewModel.GetClipboardDataForFiles().SourceRepositoryGuid != ViewModel.MyStructureItemViewModel.Repository.Id)
        {
          e.Effects = DragDropEffects.None;
          e.Handled = true;
          return;
        }

        if (TargetTreeNode is NFProjectNodeViewModel)
        {
          if (!((Keyboard.Modifiers & ModifierKeys.Control) > 0))
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }

          if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }
        }

        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
        {
          TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
          TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
          TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
          data.DropAction = DropAction.Copy;
        }
        else
        {
          TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
          TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
          TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
          data.DropAction = DropAction.Copy;
        }
      }
      else
      {
        // Non-drawing branch mirrors OnDropQuery; every modifier combination yields Copy except
        // the unmodified move, which yields Move.
        ViewModel.IsDropPreviewLineEnabled = true;

        if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
        {
          if (TargetTreeNode.GetNode().LogicalType != 0 &&
            TargetTreeNode.GetNode().LogicalType != 11 &&
            TargetTreeNode.GetNode().LogicalType != 12 &&
            TargetTreeNode.GetNode().LogicalType != 10)
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }

          ViewModel.IsDropPreviewLineEnabled = false;
        }

        // Ctrl+Shift for links, Ctrl for copies, Shift for sync copies and Alt for hyperlinks each
        // set Copy after their checks pass.
        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
        {
          if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
          {
            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
              if (!ViewModel.ListItemsForProjectInClipboard())
              {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
              }
              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
              data.DropAction = DropAction.Copy;
            }
            else
            {
              if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.Project))
              {
                if (!ViewModel.StructureNodesForProjectInClipboard())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              if (data.DropPosition == DropPosition.Before || data.DropPosition == DropPosition.After)
              {
                if (!TargetTreeNode.CanInsertAsSibblingLink())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }
              else
              {
                if (!TargetTreeNode.CanInsertAsChildLink())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_vor__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_nach__;
              data.DropAction = DropAction.Copy;
            }
          }
          else
          {
            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
              data.DropAction = DropAction.Copy;
            }
            else
            {
              if (data.DropPosition == DropPosition.Before || data.DropPosition == DropPosition.After)
              {
                if (!TargetTreeNode.CanInsertAsSibbling())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }
              else
              {
                if (!TargetTreeNode.CanInsertAsChild())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_vor__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_nach__;
              data.DropAction = DropAction.Copy;
            }
          }
        }
        else
        {
          if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
          {
            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
            {
              if (!ViewModel.ListItemsForProjectInClipboard())
              {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
              }
              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
              data.DropAction = DropAction.Copy;
            }
            else
            {
              if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.Project))
              {
                if (!ViewModel.StructureNodesForProjectInClipboard())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              if (data.DropPosition == DropPosition.Before || data.DropPosition == DropPosition.After)
              {
                if (!TargetTreeNode.CanInsertAsSibblingSyncCopy())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }
              else
              {
                if (!TargetTreeNode.CanInsertAsChildSyncCopy())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_vor__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_nach__;
              data.DropAction = DropAction.Copy;
            }
          }
          else
          {
            if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
            {
              if (data.DropPosition == DropPosition.Before || data.DropPosition == DropPosition.After)
              {
                if (!TargetTreeNode.CanInsertAsSibblingHyperlink())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }
              else
              {
                if (!TargetTreeNode.CanInsertAsChildHyperlink())
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_vor__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_nach__;
              data.DropAction = DropAction.Copy;
            }
            else
            {
              // Moving Inside the dragged item's own parent would change nothing, so it is refused
              // as in OnDropQuery.
              if (data.DragSourceItem.ParentItem.Equals(data.DropTargetItem))
              {
                if (data.DropPosition == DropPosition.Inside)
                {
                  e.Effects = DragDropEffects.None;
                  e.Handled = true;
                  return;
                }
              }

              if (DraggedTreeNodes.FirstOrDefault(n => n.Equals(TargetTreeNode)) != null)
              {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
              }

              TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
              TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verschieben_vor__;
              TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verschieben_nach__;
              // Only this branch moves nodes; the structure-node clipboard case below changes
              // captions, not the action.
              data.DropAction = DropAction.Move;

              if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
              {
                TreeView.TextDropIn = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                TreeView.TextDropBefore = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                TreeView.TextDropAfter = Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                data.DropAction = DropAction.Move;
              }
            }
          }
        }

        // Project nodes accept only Inside drops without structure nodes in the clipboard, the
        // same final rule as in OnDropQuery.
        if (TargetTreeNode is NFProjectNodeViewModel)
        {
          if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }

          if (data.DropPosition == DropPosition.After || data.DropPosition == DropPosition.Before)
          {
            e.Effects = DragDropEffects.None;
            e.Handled = true;
            return;
          }
        }
      }

      // Accepted drops leave Effects unchanged and mark the event handled, so the tree view
      // applies data.DropAction.
      e.Handled = true;
    }

    private void OnDragLeave(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
    }

    private void OnDrop(object sender, Telerik.Windows.DragDrop.DragEventArgs e)
    {
    }

    #endregion Drag&Drop
  }
}

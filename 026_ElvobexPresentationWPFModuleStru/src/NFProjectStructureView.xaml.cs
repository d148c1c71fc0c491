/*
 * Hosts one project's structure tree in a docking pane and turns tree gestures into view-model
 * calls. The constructor wires the Telerik drag-and-drop query and info handlers and a click
 * timer, and MEF injects the view model, which gets a back-reference to this view. A drag passes
 * through TreeView_DragStarted, which validates it and fills DragStartNodes. OnDragQuery and
 * OnDropQuery then accept or refuse each hover, and OnDropQuery copies DragStartNodes with
 * CopyNodesToClipboard once its structural checks pass. TreeView_PreviewDragEnded pastes for
 * modifier-key gestures and files, TreeView_DragEnded re-parents the dragged nodes or list items,
 * and the info handlers reset DragDropIsActive and _DraggedTreeNodes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Timers;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.TreeView;
using DataFormats = System.Windows.DataFormats;
using DragDropEffects = System.Windows.DragDropEffects;
using GiveFeedbackEventArgs = System.Windows.GiveFeedbackEventArgs;
using Keyboard = System.Windows.Input.Keyboard;
using ModifierKeys = System.Windows.Input.ModifierKeys;
using MouseButtonEventArgs = System.Windows.Input.MouseButtonEventArgs;
using RoutedEventArgs = System.Windows.RoutedEventArgs;
using Clipboard = System.Windows.Clipboard;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Threading;

    /// <summary>
    /// Interaction logic for NFProjectStructureView.xaml
    /// </summary>
    [Export(typeof(INFProjectStructureView))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public partial class NFProjectStructureView : RadDocumentPane, INFProjectStructureView
    {
        /// <summary>
        /// Lazily walks the visual tree depth-first, in child order, and yields each element of
        /// type T. Once a child matches, its own descendants are not searched, so a T nested inside
        /// another T is never returned. Nothing is visited until the caller enumerates the result,
        /// so the walk sees the tree as it is at enumeration time.
        /// </summary>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            // Only visual children are counted, so logical content that has no generated visuals
            // yet is not reached.
            int childrenCount = VisualTreeHelper.GetChildrenCount(parent);

            for (int i = 0; i < childrenCount; i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);

                // A child that is not a T is searched recursively, and its matches are passed up
                // unchanged. A matching child is yielded without descending further.
                if (child as T is null)
                {
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
                else
                {
                    yield return child as T;
                }
            }
        }


        /// <summary>
        /// Set by the first GotFocus that claims RecentPaneWithFocus and cleared on LostFocus, so
        /// ViewModel.GotFocus runs at most once per focus stay even if GotFocus is raised again.
        /// </summary>
        private bool _GotFocus;
        /// <summary>
        /// Container of the last selection, captured in TreeView_SelectionChanged and used by
        /// GiveFocusForSelectedTreeViewItem. It stays null until the first selection change.
        /// </summary>
        private RadTreeViewItem _SelectedTreeViewItem;
        /// <summary>
        /// Tree nodes accepted in TreeView_DragStarted. OnDropQuery refuses a plain move onto any
        /// of them, and the drag and drop info and query handlers empty the list when a drag or
        /// drop completes or is cancelled.
        /// </summary>
        private List<NFTreeNodeViewModel> _DraggedTreeNodes;
        /// <summary>
        /// Node of the previous item click. A second click on the same node arms _ClickTimer for an
        /// in-place rename.
        /// </summary>
        private NFTreeNodeViewModel _LastClickedTreeNode;
        /// <summary>
        /// Delays a click-started rename until the double-click window has passed. A double-click
        /// or any new item click stops it first.
        /// </summary>
        private System.Timers.Timer _ClickTimer;
        /// <summary>
        /// Set by a double-click and cleared at the end of the next item click, so the click that
        /// belongs to a double-click never arms the rename timer.
        /// </summary>
        private bool _DoubleClick;
        /// <summary>
        /// Backs the IsEnabled property below. It starts true, so the tree reacts to edits and
        /// selection until it is switched off.
        /// </summary>
        private bool _IsEnabled = true;

        public NFProjectStructureView()
        {
            // RadDragAndDropManager members are static, so enabling native drag here, and the
            // start threshold of 100 set below, apply to every Telerik drag in the process, not
            // only to this tree.
            RadDragAndDropManager.EnableNativeDrag = true;

            // Created once and reused for every drag. It is cleared rather than replaced, so it is
            // never null.
            _DraggedTreeNodes = new List<NFTreeNodeViewModel>();

            // The interval is 10% above the system double-click time, e.g. 500 ms gives 550 ms, so
            // a click that turns into a double-click can stop the timer before it fires.
            // System.Timers.Timer raises Elapsed on a worker thread, which is why
            // ClickTimerElapsed marshals its work to the UI dispatcher.
            _ClickTimer = new System.Timers.Timer(System.Windows.Forms.SystemInformation.DoubleClickTime * 1.1);
            _ClickTimer.Elapsed += ClickTimerElapsed;

            // InitializeComponent creates the XAML-named TreeView, so all TreeView setup must come
            // after this call.
            this.InitializeComponent();

            // Standard virtualization discards item containers that scroll out of view, so code
            // here works through view models rather than holding on to containers.
            TreeView.SetValue(TreeViewPanel.VirtualizationModeProperty, VirtualizationMode.Standard);
            // The final true registers each handler for events that are already marked handled, so
            // the query and info callbacks still run after the tree's own drag logic has handled
            // an event.
            TreeView.AddHandler(RadDragAndDropManager.DragInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDragInfo), true);
            TreeView.AddHandler(RadDragAndDropManager.DragQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDragQuery), true);
            TreeView.AddHandler(RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.OnDropQuery), true);
            TreeView.AddHandler(RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.OnDropInfo), true);
            RadDragAndDropManager.DragStartThreshold = 100;
            // Auto-scroll can only be set up once the tree is loaded, so it is done in
            // TreeView_Loaded.
            TreeView.Loaded += this.TreeView_Loaded;

            // When NFIntegrationContext.ESTA is set, the user cannot close the pane.
            if (NFIntegrationContext.ESTA)
            {
                CanUserClose = false;
            }

            // Resolved from the service locator rather than imported, so it is available as soon
            // as the constructor returns. ClickTimerElapsed relies on it for the UI dispatcher.
            this.InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        [Import]
        public IEventAggregator EventAggregator { get; set; }

        public INFInfrastructureClientService InfrastructureClientService { get; set; }

        /// <summary>
        /// Setting the view model makes it the DataContext and gives it a back-reference to this
        /// view through View. The getter returns null whenever DataContext holds anything else. The
        /// handlers below dereference ViewModel directly, so it must be set before the tree raises
        /// events.
        /// </summary>
        [Import]
        public INFProjectStructureViewModel ViewModel
        {
            get { return this.DataContext as INFProjectStructureViewModel; }
            set
            {
                this.DataContext = value;
                if (value != null)
                {
                    // The back-reference lets the view model call Refresh, BringIntoView and the
                    // focus methods on this view.
                    value.View = this;
                }
            }
        }

        /// <summary>
        /// Hides the base property, so the docking activation below happens only when the value is
        /// assigned through this type or INFProjectStructureView. Assigning through a base-class
        /// reference sets only the base flag.
        /// </summary>
        public new bool IsSelected
        {
            get { return base.IsSelected; }
            set
            {
                base.IsSelected = value;

                // Walks up the parents and makes this pane the ActivePane of the first RadDocking
                // found. Without a RadDocking ancestor, only the base flag changes. Activation
                // happens on false as well as true.
                var parents = ParentOfTypeExtensions.GetParents(this);
                foreach (var parent in parents)
                {
                    var radDocking = parent as RadDocking;
                    if (radDocking != null)
                    {
                        radDocking.ActivePane = this;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Passes straight through to the base IsHidden, which the new modifier hides.
        /// </summary>
        public new bool IsHidden
        {
            get { return base.IsHidden; }
            set
            {
                base.IsHidden = value;
            }
        }

        /// <summary>
        /// Read-only view of the base IsFloating state.
        /// </summary>
        public bool IsFloatingPane
        {
            get { return base.IsFloating; }
        }

        /// <summary>
        /// A plain flag that shadows the inherited WPF IsEnabled. Setting it does not disable the
        /// control. It only gates edit start, edit cancel and selection changes in the handlers
        /// here.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _IsEnabled;
            }
            set
            {
                _IsEnabled = value;
            }
        }

        /// <summary>
        /// Reads the live keyboard modifier state on every get, so the value reflects the moment of
        /// the call. Assigning it changes nothing.
        /// </summary>
        public bool IsShiftKeyPressed
        {
            get
            {
                return (Keyboard.Modifiers & ModifierKeys.Shift) > 0;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Reads the Ctrl state live on every get, the same way as IsShiftKeyPressed.
        /// </summary>
        public bool IsCtrlKeyPressed
        {
            get
            {
                return (Keyboard.Modifiers & ModifierKeys.Control) > 0;
            }
            set
            {
                return;
            }
        }

        /// <summary>
        /// Looks the key up through the WPF resource chain of this pane and returns the ToString of
        /// the found resource. FindResource throws when the key is missing.
        /// </summary>
        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        public void Refresh()
        {
            // Forwards to the tree's own Refresh.
            TreeView.Refresh();
        }

        public void ExpandAll()
        {
            // Expands only the subtree of the currently selected container. With nothing selected
            // it does nothing.
            if (TreeView.SelectedContainer != null) TreeView.SelectedContainer.ExpandAll();
        }

        /// <summary>
        /// Builds a backslash-separated path of the node's Guids, from the root down, and hands it
        /// to the tree's BringPathIntoView. GetGuidPathToRoot is reversed to get root-first order,
        /// e.g. root A, child B and node C give "A\B\C".
        /// </summary>
        public void BringIntoView(NFTreeNodeViewModel Node)
        {
            var path = "";
            bool first = true;
            foreach (var guid in Node.GetGuidPathToRoot().Reverse().ToList())
            {
                // The first flag keeps a separator out of the front of the path, so a root-only
                // node yields just its own Guid.
                if (!first)
                {
                    path += "\\";
                }
                path += guid.ToString();
                first = false;
            }

            TreeView.BringPathIntoView(path);
        }

        public new void GiveFocusForTreeView()
        {
            // Moves keyboard focus to the tree control itself.
            TreeView.Focus();
        }

        /// <summary>
        /// Focuses the container recorded by the last selection change. It does nothing before any
        /// selection.
        /// </summary>
        public void GiveFocusForSelectedTreeViewItem()
        {
            if (_SelectedTreeViewItem != null)
            {
                _SelectedTreeViewItem.Focus();
            }
        }

        /// <summary>
        /// Publishes the focus gain for every GotFocus whose sender is this pane. It then records
        /// this pane in the shared RecentPaneWithFocus key, built as the Tag text followed by the
        /// project Id.
        /// </summary>
        private void RadDocumentPane_GotFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFProjectStructureView != this) return;

            ViewModel.EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Project");

            // The key is compared ignoring case. ViewModel.GotFocus is called only when the key
            // changes and _GotFocus is clear, so repeated focus events bubbling up from inside the
            // pane do nothing further.
            if (string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) || !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString() + ViewModel.MyStructureItemViewModel.Project.Id.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString() + ViewModel.MyStructureItemViewModel.Project.Id.ToString();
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
        /// Publishes the focus loss, then clears the shared key only if it still names this pane,
        /// so a pane that has already taken focus and written its own key is not wiped.
        /// </summary>
        private void RadDocumentPane_LostFocus(object sender, RoutedEventArgs e)
        {
            if (sender as NFProjectStructureView != this) return;

            ViewModel.EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Project");

            if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString() + ViewModel.MyStructureItemViewModel.Project.Id.ToString(), StringComparison.InvariantCultureIgnoreCase))
            {
                ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
            }
            // Reset regardless of the key, so the next GotFocus that claims the key calls
            // ViewModel.GotFocus again.
            _GotFocus = false;
        }

        private void TreeView_Loaded(object sender, RoutedEventArgs e)
        {
            // Queued on the dispatcher rather than run inside Loaded, so it executes after the
            // current load processing. It turns on auto-scroll for the tree's ScrollViewer.
            Dispatcher.BeginInvoke(new Action(() => Elvobex.Tools.NFTelerikAutoScrollBehavior.SetAllowAutoScroll(TreeView.ScrollViewer, true)), Array.Empty<object>());
        }

        private void TreeView_PreviewEditStarted(object sender, RadTreeViewItemEditedEventArgs e)
        {
        }

        /// <summary>
        /// Acts only for a tree item while IsEnabled is true. It refreshes the item, then selects
        /// all text in every TextBox in the item's visual tree, so the first keystroke replaces the
        /// existing text.
        /// </summary>
        private void TreeView_EditStarted(object sender, RadTreeViewItemEditedEventArgs e)
        {
            if (e.OriginalSource != null && e.OriginalSource as RadTreeViewItem != null && IsEnabled)
            {
                var treeViewItem = e.OriginalSource as RadTreeViewItem;
                // The refresh comes before the search so the edit TextBox is part of the visual
                // tree when FindVisualChildren walks it.
                treeViewItem.Refresh();
                var x = FindVisualChildren<TextBox>(treeViewItem);
                foreach (var textBox in x)
                {
                    textBox.SelectAll();
                }
            }
        }

        /// <summary>
        /// While IsEnabled is false, the cancel is marked handled in the preview phase.
        /// </summary>
        private void TreeView_PreviewEditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
        {
            if (!IsEnabled)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// After a cancelled edit, the item is refreshed. When NewValue is a tree node, it becomes
        /// SelectedNodeViewModel again.
        /// </summary>
        private void TreeView_EditCanceled(object sender, RadTreeViewItemEditedEventArgs e)
        {
            if (e.OriginalSource != null && e.OriginalSource as RadTreeViewItem != null)
            {
                (e.OriginalSource as RadTreeViewItem).Refresh();
                if (e.NewValue is NFTreeNodeViewModel)
                {
                    // Clearing IsSelected, enabling SelectionEvents and then setting IsSelected
                    // again forces a fresh selection change. With SelectionEvents off,
                    // TreeView_PreviewSelectionChanged would swallow it.
                    ViewModel.SelectedNodeViewModel = e.NewValue as NFTreeNodeViewModel;
                    ViewModel.SelectedNodeViewModel.IsSelected = false;
                    ViewModel.SelectionEvents = true;
                    ViewModel.SelectedNodeViewModel.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Saves the node that is selected when the edit commits, before SelectedNodeViewModel is
        /// replaced. The save runs even when NewValue is not a tree node.
        /// </summary>
        private void TreeView_Edited(object sender, RadTreeViewItemEditedEventArgs e)
        {
            ViewModel.SelectedNodeViewModel.Save(true);
            if (e.NewValue is NFTreeNodeViewModel)
            {
                // The edited node is re-selected the same way as after a cancel.
                ViewModel.SelectedNodeViewModel = e.NewValue as NFTreeNodeViewModel;
                ViewModel.SelectedNodeViewModel.IsSelected = false;
                ViewModel.SelectionEvents = true;
                ViewModel.SelectedNodeViewModel.IsSelected = true;
                // Every other tree node that shares the edited node's Id is refreshed, so all
                // views show the edited value.
                ViewModel.RefreshAllNodesWithId(ViewModel.SelectedNodeViewModel);
            }
        }

        private void TreeView_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
        }

        /// <summary>
        /// Validates a drag before it starts and records what is being dragged. Each refusal marks
        /// the event handled and returns. Refusals happen when the structure is not editable, when
        /// a dragged node is the project node or lies under a link, when no tree nodes are dragged,
        /// or when several nodes do not share one parent.
        /// </summary>
        private void TreeView_DragStarted(object sender, RadTreeViewDragEventArgs e)
        {
            if (!ViewModel.MyStructureItemViewModel.IsEditable)
            {
                e.Handled = true;
                return;
            }

            // DragDropIsActive is set before the per-node checks. OnDragInfo and OnDragQuery clear
            // it when the drag ends.
            ViewModel.DragDropIsActive = true;

            // The previous drag's nodes are dropped so that a refused drag leaves no stale entries
            // for OnDropQuery.
            _DraggedTreeNodes.Clear();

            foreach (var draggedItem in e.DraggedItems)
            {
                if (draggedItem is NFTreeNodeViewModel)
                {
                    if (draggedItem is NFProjectNodeViewModel)
                    {
                        e.Handled = true;
                        return;
                    }

                    // Any ancestor that is a link refuses the whole drag, so content shown through
                    // a link can never be moved from inside the link.
                    if ((draggedItem as NFTreeNodeViewModel).GetAncestors().FirstOrDefault(n => (n as NFViewModelLight).IsLink) != null)
                    {
                        e.Handled = true;
                        return;
                    }

                    _DraggedTreeNodes.Add(draggedItem as NFTreeNodeViewModel);
                }
            }

            // Items that are not tree nodes are skipped above, so a drag made only of such items
            // ends here.
            if (!_DraggedTreeNodes.Any())
            {
                e.Handled = true;
                return;
            }

            // With several nodes, each parent's domain node is compared by reference with the
            // first one's. One mismatch refuses the whole drag, e.g. dragging siblings A and B
            // works, but A together with a child of B does not.
            if (_DraggedTreeNodes.Count > 1)
            {
                NFNode DraggedTreeNodeRoot = _DraggedTreeNodes[0].Parent.GetNode();

                for (int Index = 1; Index < _DraggedTreeNodes.Count; Index++)
                {
                    if (_DraggedTreeNodes[Index].Parent.GetNode() != DraggedTreeNodeRoot)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }

            // Set only once all checks pass, and reset at the end of TreeView_DragEnded.
            ViewModel.RemoveChildIsOkay = true;
            // DragStartNodes is shared through the infrastructure service. It is rebuilt here and
            // emptied in OnDropQuery once its contents have been copied with CopyNodesToClipboard.
            ViewModel.InfrastructureClientService.DragStartNodes.Clear();
            foreach (var draggedTreeNode in _DraggedTreeNodes)
            {
                // A link contributes its LinkNode, and any other node contributes its domain node
                // from GetNode.
                if (draggedTreeNode.IsLink)
                {
                    ViewModel.InfrastructureClientService.DragStartNodes.Add(draggedTreeNode.LinkNode);
                }
                else
                {
                    ViewModel.InfrastructureClientService.DragStartNodes.Add(draggedTreeNode.GetNode());
                }
            }
        }

        private void TreeView_PreviewDragStarted(object sender, RadTreeViewDragEventArgs e)
        {
        }

        /// <summary>
        /// Applies a completed drag as a move. Dragged tree nodes and list items are split into two
        /// lists. Tree nodes are handled by drop position, and list items only when no tree nodes
        /// were dragged. A cancelled drag returns before the wait cursor is shown, and every later
        /// path clears the cursor again.
        /// </summary>
        private void TreeView_DragEnded(object sender, RadTreeViewDragEndedEventArgs e)
        {
            if (e.IsCanceled)
            {
                e.Handled = true;
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            var DraggedTreeNodes = new List<NFTreeNodeViewModel>();
            var DraggedNFListItems = new List<NFListItem>();
            NFStructureItemViewModel SourceStructureItemViewModel = null;
            foreach (var draggedItem in e.DraggedItems)
            {
                if (draggedItem is NFTreeNodeViewModel)
                {
                    DraggedTreeNodes.Add(draggedItem as NFTreeNodeViewModel);
                }
                else if (draggedItem is NFViewModelLight && (draggedItem as NFViewModelLight).Node is NFListItem)//Für die Drop-Liste von Excel und für die Protokollwerte in der Bauphase
                {
                    NFViewModelLight Node = draggedItem as NFViewModelLight;
                    if (Node.IsLink)
                    {
                        DraggedNFListItems.Add(Node.LinkNode as NFListItem);
                    }
                    else
                    {
                        DraggedNFListItems.Add(Node.Node as NFListItem);
                    }

                    Guid SourceProjectId = (Node.Node as NFDomainObject).MyProjectId;
                    foreach (var item in ViewModel.InfrastructureClientService.OpenStructureItems)
                    {
                        if (item.Project.Id == SourceProjectId)
                        {
                            SourceStructureItemViewModel = item;
                            break;
                        }
                    }
                }
            }

            // A drop without a target element changes nothing apart from the resets at the end.
            if (!e.IsCanceled && e.TargetDropItem != null)
            {
                // The target is the data context of the dropped-on element. Anything that is not a
                // tree node aborts without moving.
                NFTreeNodeViewModel TargetTreeNode = (e.TargetDropItem as FrameworkElement).DataContext as NFTreeNodeViewModel;
                if (TargetTreeNode == null)
                {
                    ViewModel.RemoveChildIsOkay = false;
                    Mouse.OverrideCursor = null;
                    return;
                }

                if (DraggedTreeNodes.Count > 0)
                {
                    switch (e.DropPosition)
                    {
                        // Removes one entry per dragged node from the target's parent, starting
                        // just before the target and stepping backwards, e.g. a target at index 5
                        // with two nodes removes index 4, then 3. Each dragged node is also
                        // removed by Id from every tree node that represents its old parent, found
                        // through FindTreeNodes, before MoveTreeNodes is called with true.
                        case DropPosition.Before:
                            {
                                int aktuellerIndex = TargetTreeNode.Parent.Children.IndexOf(TargetTreeNode) - 1;
                                for (int Index = 0; Index < DraggedTreeNodes.Count; Index++)
                                {
                                    TargetTreeNode.Parent.Children.RemoveAt(aktuellerIndex - Index);

                                    //Das ding muss aus dem jeweiligen Model und aller Views gelöscht werden
                                    var treeNodes = DraggedTreeNodes[Index].Parent.ProjectStructureViewModel.FindTreeNodes(new List<NFNode>() { DraggedTreeNodes[Index].Parent.GetNode() });
                                    foreach (var treeNode in treeNodes)
                                    {
                                        // Ids are compared through null-conditional access, so a
                                        // child without a domain node never matches a real node.
                                        if (treeNode.Children.Any(node => node.GetNode()?.Id == DraggedTreeNodes[Index].GetNode()?.Id))
                                        {
                                            var x = treeNode.Children.First(node => node.GetNode()?.Id == DraggedTreeNodes[Index].GetNode()?.Id);
                                            treeNode.Children.Remove(x);
                                        }
                                    }
                                }

                                ViewModel.MoveTreeNodes(DraggedTreeNodes, TargetTreeNode.Parent, TargetTreeNode, true);
                            }
                            break;
                        // Removes at the same index, just after the target, once per dragged node.
                        // Later entries shift up each time, so a target at index 2 with three
                        // nodes removes what were indices 3, 4 and 5. The same old-parent cleanup
                        // follows, then MoveTreeNodes is called with false.
                        case DropPosition.After:
                            {
                                int aktuellerIndex = TargetTreeNode.Parent.Children.IndexOf(TargetTreeNode) + 1;
                                for (int Index = 0; Index < DraggedTreeNodes.Count; Index++)
                                {
                                    TargetTreeNode.Parent.Children.RemoveAt(aktuellerIndex);

                                    //Das ding muss aus dem jeweiligen Model und aller Views gelöscht werden
                                    var treeNodes = DraggedTreeNodes[Index].Parent.ProjectStructureViewModel.FindTreeNodes(new List<NFNode>() { DraggedTreeNodes[Index].Parent.GetNode() });
                                    foreach (var treeNode in treeNodes)
                                    {
                                        if (treeNode.Children.Any(node => node.GetNode()?.Id == DraggedTreeNodes[Index].GetNode()?.Id))
                                        {
                                            var x = treeNode.Children.First(node => node.GetNode()?.Id == DraggedTreeNodes[Index].GetNode()?.Id);
                                            treeNode.Children.Remove(x);
                                        }
                                    }
                                }

                                ViewModel.MoveTreeNodes(DraggedTreeNodes, TargetTreeNode.Parent, TargetTreeNode, false);
                            }
                            break;
                        // Removes the target's last child once per dragged node, e.g. seven
                        // children and two nodes remove indices 6 and 5. In each view of the old
                        // parent, a link is matched by its LinkNode Id among link children, and a
                        // plain node by its domain Id among non-link children, so a link and a
                        // plain node of the same item are kept apart.
                        case DropPosition.Inside:
                            {
                                var LinkNodes = new List<NFTreeNodeViewModel>();

                                for (int Index = 0; Index < DraggedTreeNodes.Count; Index++)
                                {
                                    TargetTreeNode.Children.RemoveAt(TargetTreeNode.Children.Count - 1);

                                    //Das ding muss aus dem jeweiligen Model und aller Views gelöscht werden
                                    var treeNodes = DraggedTreeNodes[Index].Parent.ProjectStructureViewModel.FindTreeNodes(new List<NFNode>() { DraggedTreeNodes[Index].Parent.GetNode() });
                                    foreach (var treeNode in treeNodes)
                                    {
                                        // Each old-parent tree node is collected for reloading
                                        // after the move. A parent shared by several dragged nodes
                                        // is collected once per node.
                                        LinkNodes.Add(treeNode);
                                        var DraggedTreeNode = DraggedTreeNodes[Index];
                                        NFNode movedNodeModel = DraggedTreeNode.GetNode();
                                        if (DraggedTreeNode.IsLink)
                                        {
                                            movedNodeModel = DraggedTreeNode.LinkNode;
                                            var item = treeNode.Children.FirstOrDefault(node => node.IsLink && node.LinkNode.Id == movedNodeModel.Id);
                                            if (item != null)
                                            {
                                                treeNode.Children.Remove(item);
                                            }
                                        }
                                        else
                                        {
                                            movedNodeModel = DraggedTreeNode.GetNode();
                                            var item = treeNode.Children.FirstOrDefault(node => !node.IsLink && node.GetNode()?.Id == movedNodeModel.Id);
                                            if (item != null)
                                            {
                                                treeNode.Children.Remove(item);
                                            }
                                        }
                                    }
                                }

                                // Null as the reference node means the nodes go under the target
                                // with no sibling anchor.
                                ViewModel.MoveTreeNodes(DraggedTreeNodes, TargetTreeNode, null, false);

                                foreach (var LinkNode in LinkNodes)
                                {
                                    //Das ist deshalb erforderlich, da bei Verlagerung von nicht verlinkten Knoten in verlinkte Knoten die nicht anzeigten Links nicht aktualisiert wurden.
                                    //Angeblich kompliziert evetuell können Bildschirmelemente die nicht angezeigt werden nicht aktualisiert werden
                                    ViewModel.ReloadLinkedNodes(LinkNode);
                                }

                            }
                            break;
                        default:
                            break;
                    }
                }
                else if (DraggedNFListItems.Count > 0)
                {
                    // List items may only be dropped on a target whose node has the NFDomainObject
                    // logical type. Otherwise nothing moves.
                    if (TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFDomainObject)
                    {
                        Mouse.OverrideCursor = null;
                        return;
                    }

                    // Only when MoveListItems reports success is the selection cleared and the
                    // target selected.
                    if (ViewModel.MoveListItems(SourceStructureItemViewModel, DraggedNFListItems, TargetTreeNode, true))
                    {
                        ViewModel.UnselectAll();
                        TargetTreeNode.IsSelected = true;
                    }
                }
            }

            // Reset here for every path that reaches the end, including a drop without a target
            // element.
            ViewModel.RemoveChildIsOkay = false;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Handles drops whose content comes from the clipboard calls on the target node, chosen by
        /// the modifier keys at drop time: Ctrl+Shift copies in sync mode, Ctrl copies plainly and
        /// adds files, Shift links, Alt is swallowed, and no modifier only tries files. A cancelled
        /// drop, a drop on a non-tree-node and a drop on a target in another project are refused by
        /// marking the event handled.
        /// </summary>
        private void TreeView_PreviewDragEnded(object sender, RadTreeViewDragEndedEventArgs e)
        {
            // A read-only structure is refused before the wait cursor is set, so that path does
            // not need to reset it.
            if (!ViewModel.MyStructureItemViewModel.IsEditable)
            {
                e.Handled = true;
                return;
            }

            Mouse.OverrideCursor = Cursors.Wait;

            var DraggedTreeNodes = new List<NFTreeNodeViewModel>();
            var DraggedNFListItems = new List<NFListItem>();

            foreach (var draggedItem in e.DraggedItems)
            {
                if (draggedItem is NFTreeNodeViewModel)
                {
                    DraggedTreeNodes.Add(draggedItem as NFTreeNodeViewModel);
                }
                else if (draggedItem is NFViewModelLight && (draggedItem as NFViewModelLight).Node is NFListItem)//Für die Drop-Liste von Excel
                {
                    DraggedNFListItems.Add((draggedItem as NFViewModelLight).Node as NFListItem);

                    Guid SourceProjectId = ((draggedItem as NFViewModelLight).Node as NFDomainObject).MyProjectId;
                    foreach (var item in ViewModel.InfrastructureClientService.OpenStructureItems)
                    {
                        if (item.Project.Id == SourceProjectId)
                        {
                            break;
                        }
                    }
                }
            }

            if (e.IsCanceled)
            {
                e.Handled = true;
                Mouse.OverrideCursor = null;
                return;
            }

            if (!e.IsCanceled && e.TargetDropItem != null)
            {
                NFTreeNodeViewModel TargetTreeNode = (e.TargetDropItem as FrameworkElement).DataContext as NFTreeNodeViewModel;

                if (TargetTreeNode == null)
                {
                    e.Handled = true;
                    Mouse.OverrideCursor = null;
                    return;
                }

                // Project identity is compared through the target's own structure item, so
                // dropping into a tree of a different project is refused.
                if (TargetTreeNode.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id != ViewModel.MyStructureItemViewModel.Project.Id)
                {
                    e.Handled = true;
                    Mouse.OverrideCursor = null;
                    return;
                }

                switch (e.DropPosition)
                {
                    case DropPosition.Before:
                        // Before and After differ only in the last argument to
                        // AddNodesFromClipboardAsSibblings: true for Before and false for After.
                        // With no modifier, the event is handled only when AddFilesFromClipboard
                        // reports that it added something.
                        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)//Copy
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//Sync
                            {
                                //Copy und Sync
                                TargetTreeNode.AddNodesFromClipboardAsSibblings(false, true, true);
                                TargetTreeNode.AddListItemsFromClipboard(false, true);
                                e.Handled = true;
                            }
                            else
                            {
                                TargetTreeNode.AddNodesFromClipboardAsSibblings(false, false, true);
                                TargetTreeNode.AddListItemsFromClipboard(false, false);
                                TargetTreeNode.AddFilesFromClipboard(false);
                                e.Handled = true;
                            }
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//Link
                        {
                            //Link
                            TargetTreeNode.AddNodesFromClipboardAsSibblings(true, false, true);
                            TargetTreeNode.AddListItemsFromClipboard(true, false);
                            e.Handled = true;
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
                        {
                            e.Handled = true;
                        }
                        else if (TargetTreeNode.AddFilesFromClipboard(true))
                        {
                            e.Handled = true;
                        }
                        break;
                    case DropPosition.After:
                        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)//Copy
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//Sync
                            {
                                //Copy und Sync
                                TargetTreeNode.AddNodesFromClipboardAsSibblings(false, true, false);
                                TargetTreeNode.AddListItemsFromClipboard(false, true);
                                e.Handled = true;
                            }
                            else
                            {
                                TargetTreeNode.AddNodesFromClipboardAsSibblings(false, false, false);
                                TargetTreeNode.AddListItemsFromClipboard(false, false);
                                TargetTreeNode.AddFilesFromClipboard(false);
                                e.Handled = true;
                            }
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//Link
                        {
                            //Link
                            TargetTreeNode.AddNodesFromClipboardAsSibblings(true, false, false);
                            TargetTreeNode.AddListItemsFromClipboard(true, false);
                            e.Handled = true;
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
                        {
                            e.Handled = true;
                        }
                        else if (TargetTreeNode.AddFilesFromClipboard(true))
                        {
                            e.Handled = true;
                        }
                        break;
                    // Inside adds the nodes as children. The plain-copy branch also passes on the
                    // system clipboard's file drop list when it is non-empty. The unmodified
                    // branch handles the event if either files or file names were added.
                    case DropPosition.Inside:
                        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)//Copy
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//Sync
                            {
                                //Copy und Sync
                                TargetTreeNode.AddNodesFromClipboardAsChildren(false, true);
                                TargetTreeNode.AddListItemsFromClipboard(false, true);
                                e.Handled = true;
                            }
                            else
                            {
                                TargetTreeNode.AddNodesFromClipboardAsChildren(false, false);
                                TargetTreeNode.AddListItemsFromClipboard(false, false);
                                TargetTreeNode.AddFilesFromClipboard(false);
                                if (Clipboard.GetFileDropList().Count > 0)
                                {
                                    TargetTreeNode.AddFilenamesFromClipboard(Clipboard.GetFileDropList(), true, true);
                                }
                                e.Handled = true;
                            }
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//Link
                        {
                            //Link
                            TargetTreeNode.AddNodesFromClipboardAsChildren(true);
                            TargetTreeNode.AddListItemsFromClipboard(true);
                            e.Handled = true;
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)
                        {
                            e.Handled = true;
                        }
                        else
                        {
                            if (TargetTreeNode.AddFilesFromClipboard(true))
                            {
                                e.Handled = true;
                            }
                            if (Clipboard.GetFileDropList().Count > 0 && TargetTreeNode.AddFilenamesFromClipboard(Clipboard.GetFileDropList(), true, false))
                            {
                                e.Handled = true;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Each of the four terminal statuses ends the drag the same way: DragDropIsActive goes off
        /// and _DraggedTreeNodes is emptied. All other statuses leave the state alone.
        /// </summary>
        private void OnDragInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Status == DragStatus.DragComplete)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DragCancel)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DropCancel)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DropComplete)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
        }

        /// <summary>
        /// Resets drag state on terminal statuses, answers DropPossible with a Copy effect, and on
        /// DropComplete over a tree node imports external data.
        /// </summary>
        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
            if (e.Options.Status == DragStatus.DragComplete
                || e.Options.Status == DragStatus.DragCancel
                || e.Options.Status == DragStatus.DropCancel
                || e.Options.Status == DragStatus.DropComplete)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }

            if (e.Options.Status == DragStatus.DropPossible)
            {
                // DropPossible returns at once, so the DropComplete branch below never runs for
                // it.
                e.Options.Effects = DragDropEffects.Copy;
                return;
            }

            if (e.Options.Status == DragStatus.DropComplete)
            {
                RadTreeViewItem radTreeViewItem = e.Options.Destination as RadTreeViewItem;
                if (radTreeViewItem == null)
                {
                    return;
                }

                NFTreeNodeViewModel TargetTreeNode = (radTreeViewItem as FrameworkElement).DataContext as NFTreeNodeViewModel;

                if (TargetTreeNode == null)
                {
                    return;
                }

                // A file drop list goes to AddFilenamesFromClipboard. Anything else is tried as a
                // mail message through NFOutlookDataObject, and any exception is ignored, so data
                // that is not mail simply does nothing.
                if (e.Options.DropDataObject.ContainsFileDropList())
                {
                    if (TargetTreeNode.AddFilenamesFromClipboard(e.Options.DropDataObject.GetFileDropList(), true, true))
                    {
                        e.Handled = true;
                    }
                }
                else
                {
                    try
                    {
                        TargetTreeNode.AddDroppedMailMessageWithAttachments(new NFOutlookDataObject(e.Options.DropDataObject));
                        e.Handled = true;
                    }
                    catch
                    {
                    }
                }
                // The cursor is cleared only on this DropComplete path, after either import
                // attempt.
                Mouse.OverrideCursor = null;
            }
        }

        /// <summary>
        /// Besides the same terminal-status reset, this decides whether a drag may start. For
        /// DragQuery, the source must be a tree item bound to a tree node in an editable structure,
        /// and it must not be the project node. Every other status, and a DragQuery that passes,
        /// answers true.
        /// </summary>
        private void OnDragQuery(object sender, DragDropQueryEventArgs e)
        {
            if (e.Options.Status == DragStatus.DragComplete)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DragCancel)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DropCancel)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DropComplete)
            {
                ViewModel.DragDropIsActive = false;
                _DraggedTreeNodes.Clear();
            }
            else if (e.Options.Status == DragStatus.DragQuery)
            {
                RadTreeViewItem SourceTreeViewItem = e.Options.Source as RadTreeViewItem;

                if (SourceTreeViewItem == null)
                {
                    e.QueryResult = false;
                    return;
                }

                NFTreeNodeViewModel SourceTreeNode = (SourceTreeViewItem as FrameworkElement).DataContext as NFTreeNodeViewModel;

                if (SourceTreeNode == null)
                {
                    e.QueryResult = false;
                    return;
                }

                // Editability is read from the source node's own structure, not from this view's.
                if (!SourceTreeNode.ProjectStructureViewModel.MyStructureItemViewModel.IsEditable)
                {
                    e.QueryResult = false;
                    return;
                }

                if (SourceTreeNode is NFProjectNodeViewModel)
                {
                    e.QueryResult = false;
                    return;
                }
            }

            e.QueryResult = true;
        }

        /// <summary>
        /// Decides, on each hover, whether the current target accepts the drop, and sets the tree's
        /// drop hint texts. Only DropDestinationQuery is answered; other statuses leave QueryResult
        /// untouched. The checks run in order: target validity, external file or mail data, rules
        /// tied to the dragged tree item, then rules tied to the clipboard contents and the
        /// modifier keys. The first failing check answers false.
        /// </summary>
        private void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            if (e.Options.Status == DragStatus.DropDestinationQuery)
            {
                RadTreeViewItem targetRadTreeViewItem = e.Options.Destination as RadTreeViewItem;

                if (targetRadTreeViewItem == null)
                {
                    e.QueryResult = false;
                    return;
                }

                NFTreeNodeViewModel TargetTreeNode = (targetRadTreeViewItem as FrameworkElement).DataContext as NFTreeNodeViewModel;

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

                // External data is probed first. Mail content exposing FileGroupDescriptor and
                // file drop lists may only go Inside a node that is not the project node. Mail is
                // accepted when at least one descriptor name is present. An exception here falls
                // through to the tree checks below instead of refusing the drop.
                if (e.Options.DropDataObject != null)
                {
                    try //kommt vor, dass drei Punkte im Explorer als nxd gedrag werden. dann macht aber der JGemappte Zugriff auf die Daten eine Exception.
                    {
                        //Aus dem Outlook
                        object objL = new NFOutlookDataObject(e.Options.DropDataObject).GetData("FileGroupDescriptor");
                        if (objL != null)
                        {
                            string[] files = (string[])objL;
                            if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
                            {
                                e.QueryResult = false;
                                return;
                            }

                            if (TargetTreeNode is NFProjectNodeViewModel)
                            {
                                e.QueryResult = false;
                                return;
                            }

                            e.QueryResult = (files.Length > 0);
                            return;
                        }

                        if (e.Options.DropDataObject.ContainsFileDropList())
                        {
                            if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
                            {
                                e.QueryResult = false;
                                return;
                            }
                            if (TargetTreeNode is NFProjectNodeViewModel)
                            {
                                e.QueryResult = false;
                                return;
                            }

                            // For file lists, only the drop-in hint is set, and it is chosen by
                            // whether Ctrl is held.
                            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
                            {
                                TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Liste__Kopie__unter__;
                            }
                            else
                            {
                                TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Liste__Verschieben__unter__;
                            }
 
                            e.QueryResult = true;
                            return;
                        }
                    }
                    catch
                    {
                    }
                }

                // The self and descendant checks depend on the modifiers. With Ctrl plus Shift or
                // Alt, with Shift plus Alt, and with no modifier, dropping onto the source itself
                // or anywhere beneath it is refused. Ctrl alone and Shift alone skip these checks.
                if (e.OriginalSource as RadTreeViewItem != null)
                {
                    var SourceTreeNode = (e.OriginalSource as RadTreeViewItem).DataContext as NFTreeNodeViewModel;
                    if (SourceTreeNode != null)
                    {
                        if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)//Kopie
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0 || (Keyboard.Modifiers & ModifierKeys.Alt) > 0)//Link oder Hyperlink
                            {
                                if ((e.Options.Destination as RadTreeViewItem).IsDescendantOf(e.OriginalSource as RadTreeViewItem))//Selbst zu erzeugender Knoten soll auch kein Kind sein
                                {
                                    e.QueryResult = false;
                                    return;
                                }
                                else if (SourceTreeNode.Equals(TargetTreeNode))//Selbst zu erzeugender Knoten soll auch kein Kind sein
                                {
                                    e.QueryResult = false;
                                    return;
                                }
                            }
                        }
                        else if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)//ist Link
                        {
                            if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)//Hyperlink
                            {
                                if ((e.Options.Destination as RadTreeViewItem).IsDescendantOf(e.OriginalSource as RadTreeViewItem))
                                {
                                    e.QueryResult = false;
                                    return;
                                }
                                else if (SourceTreeNode.Equals(TargetTreeNode))
                                {
                                    e.QueryResult = false;
                                    return;
                                }
                            }
                        }
                        else if ((e.Options.Destination as RadTreeViewItem).IsDescendantOf(e.OriginalSource as RadTreeViewItem))
                        {
                            e.QueryResult = false;
                            return;
                        }
                        else if (SourceTreeNode.Equals(TargetTreeNode))
                        {
                            e.QueryResult = false;
                            return;
                        }

                        // For a structure node source, the license-dependent CanBeChildOf rules
                        // are asked of the new parent. That is the target itself for Inside, and
                        // the target's parent for Before and After, where a target without a
                        // parent is refused. Targets that are neither project nor structure-node
                        // view models are not checked here.
                        NFStructureNode SourceStructureNode = (SourceTreeNode).GetNode() as NFStructureNode;
                        if (SourceStructureNode != null)
                        {
                            if (targetRadTreeViewItem.DropPosition == DropPosition.Inside)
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

                        // Nodes under a link cannot be dragged, the same rule TreeView_DragStarted
                        // applies.
                        if (SourceTreeNode.GetAncestors().FirstOrDefault(n => (n as NFViewModelLight).IsLink) != null)
                        {
                            e.QueryResult = false;
                            return;
                        }

                        // Refuses dropping onto a link to the source node, or anywhere beneath
                        // such a link. Because && binds tighter than ||, the first part covers
                        // only the case where the target is itself a link to the source.
                        if ((TargetTreeNode as NFViewModelLight).IsLink && TargetTreeNode.GetNode().Id == SourceTreeNode.GetNode().Id || TargetTreeNode.GetAncestors().FirstOrDefault(n => (n as NFViewModelLight).IsLink && n.GetNode().Id == SourceTreeNode.GetNode().Id) != null)
                        {
                            e.QueryResult = false;
                            return;
                        }
                        // A linked source may not land on or under the node it links to. Likewise,
                        // no link inside the source's subtree, gathered by GetLinksRecursive, may
                        // end up at or beneath its own link target, e.g. if the source contains a
                        // link to X, then X and X's descendants are refused.
                        if (SourceTreeNode.GetNode() as NFStructureNode != null)
                        {
                            if ((SourceTreeNode as NFViewModelLight).IsLink)
                            {
                                if (TargetTreeNode.GetNode().Id == (SourceTreeNode as NFViewModelLight).LinkNode.LinkedToId || TargetTreeNode.GetAncestors().FirstOrDefault(n => n.GetNode().Id == (SourceTreeNode as NFViewModelLight).LinkNode.LinkedToId) != null)
                                {
                                    e.QueryResult = false;
                                    return;
                                }
                            }

                            List<NFStructureNode> SubLinkNodes = new List<NFStructureNode>();
                            (SourceTreeNode.GetNode() as NFStructureNode).GetLinksRecursive(null, SubLinkNodes);
                            if (SubLinkNodes.Any())
                            {
                                foreach (NFStructureNode SubLinkNode in SubLinkNodes)
                                {
                                    if (TargetTreeNode.GetNode().Id == SubLinkNode.LinkedToId || TargetTreeNode.GetAncestors().FirstOrDefault(n => n.GetNode().Id == SubLinkNode.LinkedToId) != null)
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
                        // A dragged tree item without a tree-node data context is always refused.
                        e.QueryResult = false;
                        return;
                    }

                    // Any structure node in the payload that is an ancestor of the target is
                    // refused, which covers multi-node drags beyond the single source item checked
                    // above.
                    foreach (var node in (System.Collections.IEnumerable)e.Options.Payload)
                    {
                        if (TargetTreeNode.GetAncestors().Where(a => node is NFStructureNodeNodeViewModel && a.GetNode().Equals(((NFStructureNodeNodeViewModel)node).GetNode())).Any())
                        {
                            e.QueryResult = false;
                            return;
                        }
                    }

                    //Drag and Drop darf nur funktionieren, wenn die Drag und Drop zwischenablage keine NFStructureNodes oder NFListItems mehr enthält.
                    if (ViewModel.InfrastructureClientService.DragStartNodes.Any())
                    {
                        // The copy happens on the first query that gets this far, and the list is
                        // then emptied. Later queries in the same drag skip it until
                        // TreeView_DragStarted fills the list again.
                        ViewModel.CopyNodesToClipboard(ViewModel.InfrastructureClientService.DragStartNodes, false, false);
                        ViewModel.InfrastructureClientService.DragStartNodes.Clear();
                    }
                }

                // When the clipboard holds projects, the target's logical type must be
                // NFDomainObject, Project, NFInfo or NFCondition. The clipboard's source
                // repository must also equal this structure's repository.
                if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.Project))
                {
                    if (TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFDomainObject
                            && TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.Project
                            && TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFInfo
                            && TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFCondition)
                    {
                        e.QueryResult = false;
                        return;
                    }

                    // The drop preview line is turned off for project content, so only the drop
                    // hint text indicates where the drop goes.
                    ViewModel.IsDropPreviewLineEnabled = false;

                    //Projekte dürfen nur bewegt werden, wenn sie in einem gemeinsamen Model liegen
                    if (ViewModel.GetClipboardDataForFiles().SourceRepositoryGuid != ViewModel.MyStructureItemViewModel.Repository.Id)
                    {
                        e.QueryResult = false;
                        return;
                    }

                    // A project target additionally requires Ctrl and no structure nodes in the
                    // clipboard.
                    if (TargetTreeNode is NFProjectNodeViewModel)
                    {
                        if ((Keyboard.Modifiers & ModifierKeys.Control) == 0)
                        {
                            e.QueryResult = false;
                            return;
                        }

                        //Ausgelöst durch CTRL + ZIEHEN
                        if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                        {
                            e.QueryResult = false;
                            return;
                        }
                    }

                    // All three hint texts share one string, picked by whether Ctrl is held.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)
                    {
                        TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
                        TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
                        TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Struktur_unter__;
                    }
                    else
                    {
                        TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
                        TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
                        TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Zur_Liste_unter__;
                    }
                }
                else
                {
                    // Otherwise the preview line is on, except when structure nodes are in the
                    // clipboard. That case also restricts the target to the same four logical
                    // types.
                    ViewModel.IsDropPreviewLineEnabled = true;

                    if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                    {
                        if (TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFDomainObject
                            && TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.Project
                            && TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFInfo
                            && TargetTreeNode.GetNode().LogicalType != (int)NFDomainObjectType.NFCondition)
                        {
                            e.QueryResult = false;
                            return;
                        }

                        ViewModel.IsDropPreviewLineEnabled = false;
                    }

                    // Ctrl+Shift with structure nodes needs list items for the project in the
                    // clipboard. With other content, list items require structure nodes, and the
                    // target must allow a sibling or child link depending on the drop position.
                    // Ctrl alone with structure nodes accepts any position with one hint text.
                    // Otherwise the target must allow a sibling or child copy.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) > 0)//Kopie
                    {
                        if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
                        {
                            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                            {
                                if (!ViewModel.ListItemsForProjectInClipboard())
                                {
                                    e.QueryResult = false;
                                    return;
                                }

                                TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                                TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                                TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                            }
                            else
                            {
                                if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.ListItem))
                                {
                                    if (!ViewModel.StructureNodesForProjectInClipboard())
                                    {
                                        e.QueryResult = false;
                                        return;
                                    }
                                }

                                if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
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

                                TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_unter__;
                                TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_vor__;
                                TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verknüpfung_erzeugen_nach__;
                            }
                        }
                        else
                        {
                            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                            {
                                TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                                TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                                TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                            }
                            else
                            {
                                if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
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

                                TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_unter__;
                                TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_vor__;
                                TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Kopie_erzeugen_nach__;
                            }
                        }
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Shift) > 0)
                    {
                        if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                        {
                            if (!ViewModel.ListItemsForProjectInClipboard())
                            {
                                e.QueryResult = false;
                                return;
                            }

                            TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                            TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                            TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                        }
                        else
                        {
                            if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.ListItem))
                            {
                                if (!ViewModel.StructureNodesForProjectInClipboard())
                                {
                                    e.QueryResult = false;
                                    return;
                                }
                            }

                            if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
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

                            TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_unter__;
                            TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_vor__;
                            TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Synchronkopie_erzeugen_nach__;
                        }
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Alt) > 0)//Hyperlinkl
                    {
                        if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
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

                        TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_unter__;
                        TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_vor__;
                        TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Hyperlink_erzeugen_nach__;
                    }
                    else
                    {
                        //Wenn eine Kind-Node verschoben werden soll auf den Elternknoten, soll das ganze nicht funktionieren
                        if (e.OriginalSource as RadTreeViewItem != null && (e.OriginalSource as RadTreeViewItem).ParentItem.Equals(targetRadTreeViewItem) && targetRadTreeViewItem.DropPosition == DropPosition.Inside)
                        {
                            e.QueryResult = false;
                            return;
                        }

                        if (_DraggedTreeNodes.FirstOrDefault(n => n.Equals(TargetTreeNode)) != null)
                        {
                            e.QueryResult = false;
                            return;
                        }

                        TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                        TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verschieben_vor__;
                        TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verschieben_nach__;

                        // With structure nodes in the clipboard, the drop-in string is used for
                        // all three positions.
                        if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                        {
                            TreeView.TextDropIn = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                            TreeView.TextDropBefore = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                            TreeView.TextDropAfter = Elvobex.Tools.Strings.NFProjectStructureView_OnDropQuery_Verschieben_unter__;
                        }
                    }

                    // Whatever the modifiers, a project target takes no structure nodes from the
                    // clipboard and accepts only Inside.
                    if (TargetTreeNode is NFProjectNodeViewModel)
                    {
                        if (ViewModel.DomainObjectListInClipboard(NFDomainObjectType.StructureNode))
                        {
                            e.QueryResult = false;
                            return;
                        }

                        if (targetRadTreeViewItem.DropPosition == DropPosition.Before || targetRadTreeViewItem.DropPosition == DropPosition.After)
                        {
                            e.QueryResult = false;
                            return;
                        }
                    }
                }

                // Reaching this point accepts the drop, including external drags whose source is
                // not a tree item.
                e.QueryResult = true;
                return;
            }
        }

        /// <summary>
        /// Blocks adding the project node to a selection that keeps other items.
        /// SelectedItems.Count minus RemovedItems.Count counts the survivors, e.g. two selected and
        /// none removed gives 2 and blocks, while a plain click replacing one item gives 1 - 1 = 0
        /// and is allowed.
        /// </summary>
        private void TreeView_PreviewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems!=null && e.RemovedItems!=null)
            {
                foreach (var item in e.AddedItems)
                {
                    if (item is NFTreeNodeViewModel && (item as NFTreeNodeViewModel).GetNode() != null && (item as NFTreeNodeViewModel).GetNode() is NFProject && TreeView.SelectedItems.Count - (e.RemovedItems.Count) > 0)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }

            // While SelectionEvents is off, every selection change is swallowed. When it is on,
            // the change goes through only if IsEnabled is true.
            if (!ViewModel.SelectionEvents)
            {
                e.Handled = true;
                return;
            }
            e.Handled = !IsEnabled;
        }
        /// <summary>
        /// Escape clears the cut marks on all nodes.
        /// </summary>
        private void TreeView_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ViewModel.RemoveAllCutFlags(true);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows the menu again after RadContextMenu_ItemClick collapsed it, and moves the
        /// selection to the right-clicked node.
        /// </summary>
        private void RadContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var menu = sender as RadContextMenu;
            menu.Visibility = Visibility.Visible;

            var radTreeViewItem = menu.GetClickedElement<RadTreeViewItem>();
            if (radTreeViewItem != null && radTreeViewItem.DataContext != null)
            {
                NFTreeNodeViewModel NodeViewModel = radTreeViewItem.DataContext as NFTreeNodeViewModel;
                if (NodeViewModel != null)
                {
                    //Das DeSelektieren ist wichtig, damit der Event SelectionChanged aufgelöst wird.
                    if (ViewModel.SelectedNodeViewModel != null && !ViewModel.SelectedNodeViewModel.Equals(NodeViewModel))
                    {
                        // The previous node is deselected only when fewer than two nodes are
                        // selected, so a multi-selection survives opening the menu.
                        if (ViewModel.SelectedNodes.Count < 2)//Sonst geht die Mehrfachauswahl immer verloren
                        {
                            ViewModel.SelectedNodeViewModel.IsSelected = false;
                        }
                    }

                    // Selecting the clicked node comes before RefreshCommandStates, so the menu
                    // commands reflect the clicked node.
                    NodeViewModel.IsSelected = true;

                    //Das hier bitte immer nach dem INDROCED erledigen
                    ViewModel.RefreshCommandStates();
                }
            }
        }

        private void RadContextMenu_ItemClick(object sender, RadRoutedEventArgs e)
        {
            (sender as RadContextMenu).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Stops a pending rename timer and flags the double-click for the next item click. Whether
        /// the event counts as handled is whatever ProcessDoubleClick returns.
        /// </summary>
        private void TreeView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            _ClickTimer.Stop();
            e.Handled = ViewModel.ProcessDoubleClick();
            _DoubleClick = true;
        }

        /// <summary>
        /// Publishes the removed items before the added ones, each as a list in which anything that
        /// is not a tree node becomes null. The sender's selected container is then kept for later
        /// focusing.
        /// </summary>
        private void TreeView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.RemovedItems == null && e.AddedItems == null)
            {
                return;
            }

            if (e.RemovedItems != null)
            {
                var removedItems = e.RemovedItems.Cast<object>().Select(Item => Item as NFTreeNodeViewModel).ToList();
                ViewModel.EventAggregator.GetEvent<NFTreeNodesUnSelectedEvent>().Publish(removedItems);
            }

            if (e.AddedItems != null)
            {
                var addedItems = e.AddedItems.Cast<object>().Select(Item => Item as NFTreeNodeViewModel).ToList();
                ViewModel.EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Publish(addedItems);
            }

            if (sender is RadTreeView)
            {
                var treeview = sender as RadTreeView;
                _SelectedTreeViewItem = treeview.SelectedContainer;
            }
        }

        /// <summary>
        /// Each click first cancels a pending rename. When the
        /// EditStructureNodeWithSecondMouseClick setting is on, a click on the same node as last
        /// time arms the timer unless it follows a double-click, and a click on another node just
        /// remembers that node. E.g. click A, then click A again slowly: the timer fires and A is
        /// renamed, unless a double-click or another click stops it first.
        /// </summary>
        private void TreeView_OnItemClick(object sender, RadRoutedEventArgs e)
        {
            _ClickTimer.Stop();

            if (!ViewModel.SystemService.GetBoolSetting("EditStructureNodeWithSecondMouseClick", false))
            {
                return;
            }

            //Test, ob zwei Mausklicks einen Knoten Editiermodus auslösen
            RadTreeViewItem radTreeViewItem = e.OriginalSource as RadTreeViewItem;
            if (radTreeViewItem != null)
            {
                var ClickedTreeNode = radTreeViewItem.DataContext as NFTreeNodeViewModel;
                if (ClickedTreeNode != null)
                {
                    if (_LastClickedTreeNode != null && ClickedTreeNode.Equals(_LastClickedTreeNode))
                    {
                        if (!_DoubleClick)
                        {
                            _ClickTimer.Start();
                        }
                    }
                    else
                    {
                        _LastClickedTreeNode = ClickedTreeNode;
                    }
                }
            }
            _DoubleClick = false;
        }

        /// <summary>
        /// Runs on a timer thread. It stops the auto-resetting timer so it fires only once, then
        /// marshals the rename onto the UI dispatcher and blocks until it has run. CanRename is
        /// checked on the UI thread just before OnRename.
        /// </summary>
        private void ClickTimerElapsed(object source, ElapsedEventArgs e)
        {
            _ClickTimer.Stop();

            if (_LastClickedTreeNode != null)
            {
                this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    if (_LastClickedTreeNode.CanRename())
                    {
                        _LastClickedTreeNode.OnRename();
                    }
                })
                , Array.Empty<object>()).Wait();
            }
        }

        /// <summary>
        /// Mirrors the tree's expand state into the node view model's IsExpanded.
        /// </summary>
        private void TreeView_OnExpanded(object sender, RadRoutedEventArgs e)
        {
            ((e.OriginalSource as RadTreeViewItem).DataContext as NFTreeNodeViewModel).IsExpanded = true;
        }

        /// <summary>
        /// Mirrors a collapse into the node view model's IsExpanded.
        /// </summary>
        private void TreeView_OnCollapsed(object sender, RadRoutedEventArgs e)
        {
            ((e.OriginalSource as RadTreeViewItem).DataContext as NFTreeNodeViewModel).IsExpanded = false;
        }
    }
}

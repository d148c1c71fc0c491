// Stand-in for Telerik UI for WPF (tree view): RadTreeView and RadTreeViewItem on the WPF TreeView, with
// the editing, selection and drag events the parts handle; only the members the parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.TreeView;

namespace Telerik.Windows.Controls
{
    public class RadTreeViewItemEditedEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewItemEditedEventArgs(object newValue, object oldValue, RoutedEvent routedEvent, object source)
            : base(routedEvent, source)
        {
            NewValue = newValue;
            OldValue = oldValue;
        }

        public object NewValue { get; private set; }
        public object OldValue { get; private set; }
    }

    public class RadTreeViewDragEventArgs : RadRoutedEventArgs
    {
        public RadTreeViewDragEventArgs(IList draggedItems, RoutedEvent routedEvent, object source) : base(routedEvent, source)
        {
            DraggedItems = draggedItems;
        }

        public IList DraggedItems { get; private set; }
    }

    public class RadTreeViewDragEndedEventArgs : RadTreeViewDragEventArgs
    {
        public RadTreeViewDragEndedEventArgs(bool isCanceled, RadTreeViewItem targetDropItem, DropPosition dropPosition, IList draggedItems, RoutedEvent routedEvent, object source)
            : base(draggedItems, routedEvent, source)
        {
            IsCanceled = isCanceled;
            TargetDropItem = targetDropItem;
            DropPosition = dropPosition;
        }

        public bool IsCanceled { get; private set; }
        public RadTreeViewItem TargetDropItem { get; private set; }
        public DropPosition DropPosition { get; private set; }
    }

    public enum DropPosition
    {
        Before,
        Inside,
        After
    }

    public class RadTreeViewItem : TreeViewItem
    {
        public static readonly DependencyProperty IsInEditModeProperty =
            DependencyProperty.Register("IsInEditMode", typeof(bool), typeof(RadTreeViewItem),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsInEditModeChanged));

        private DataTemplate _HeaderTemplate;
        private bool _Editing;

        public DropPosition DropPosition { get; set; }

        /// <summary>
        /// In an editable tree, edit mode shows the item through the tree's ItemEditTemplate; Enter or leaving the
        /// item commits the edit (its bindings' sources are updated, Edited is raised), Escape cancels it
        /// (EditCanceled, unless PreviewEditCanceled is handled).
        /// </summary>
        public bool IsInEditMode
        {
            get { return (bool)GetValue(IsInEditModeProperty); }
            set { SetValue(IsInEditModeProperty, value); }
        }

        private RadTreeView ParentTreeView
        {
            get
            {
                ItemsControl owner = ItemsControlFromItemContainer(this);
                while (owner is RadTreeViewItem)
                    owner = ItemsControlFromItemContainer(owner);
                return owner as RadTreeView;
            }
        }

        /// <summary>
        /// Edit mode starts here only when IsInEditMode is set to true; unlike Telerik, F2 or a
        /// click on the selected item does not start it, and PreviewEditStarted is never raised, so
        /// a handler cannot cancel the start.
        /// </summary>
        private static void OnIsInEditModeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var item = (RadTreeViewItem)d;
            RadTreeView tree = item.ParentTreeView;
            if ((bool)e.NewValue && !item._Editing && tree != null && tree.IsEditable && tree.ItemEditTemplate != null)
            {
                item._Editing = true;
                item._HeaderTemplate = item.HeaderTemplate;
                item.HeaderTemplate = tree.ItemEditTemplate;
                item.Dispatcher.BeginInvoke(new Action(() =>
                {
                    TextBox box = item.EditBoxes().FirstOrDefault();
                    if (box != null)
                        box.Focus();
                    // EditStarted, and Edited and EditCanceled in EndEdit, carry the item's
                    // DataContext as both NewValue and OldValue, whereas Telerik passes the edited
                    // value and the value before editing.
                    item.RaiseEvent(new RadTreeViewItemEditedEventArgs(item.DataContext, item.DataContext, RadTreeView.EditStartedEvent, item));
                }), System.Windows.Threading.DispatcherPriority.Input);
            }
            else if (!(bool)e.NewValue && item._Editing)
            {
                item.EndEdit(true);
            }
        }

        private IEnumerable<TextBox> EditBoxes()
        {
            // The boxes of this item's header, not those of its children.
            return this.ChildrenOfType<TextBox>().Where(box => box.ParentOfType<RadTreeViewItem>() == this);
        }

        private void EndEdit(bool commit)
        {
            if (!_Editing)
                return;
            if (!commit)
            {
                var preview = new RadTreeViewItemEditedEventArgs(DataContext, DataContext, RadTreeView.PreviewEditCanceledEvent, this);
                RaiseEvent(preview);
                if (preview.Handled)
                    return;
            }
            foreach (TextBox box in EditBoxes())
            {
                var binding = box.GetBindingExpression(TextBox.TextProperty);
                if (binding != null)
                {
                    if (commit)
                        binding.UpdateSource();
                    else
                        binding.UpdateTarget();
                }
            }
            _Editing = false;
            HeaderTemplate = _HeaderTemplate;
            IsInEditMode = false;
            RaiseEvent(new RadTreeViewItemEditedEventArgs(DataContext, DataContext, commit ? RadTreeView.EditedEvent : RadTreeView.EditCanceledEvent, this));
        }

        protected override void OnPreviewKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (_Editing && (e.Key == System.Windows.Input.Key.Enter || e.Key == System.Windows.Input.Key.Escape))
            {
                EndEdit(e.Key == System.Windows.Input.Key.Enter);
                e.Handled = true;
            }
            base.OnPreviewKeyDown(e);
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);
            if (!(bool)e.NewValue)
                EndEdit(true);
        }

        public RadTreeViewItem ParentItem
        {
            get { return ItemsControlFromItemContainer(this) as RadTreeViewItem; }
        }

        /// <summary>Regenerates the item's children from its items source.</summary>
        public void Refresh()
        {
            Items.Refresh();
        }

        public void ExpandAll()
        {
            ExpandSubtree();
        }
    }

    public class RadTreeView : System.Windows.Controls.TreeView
    {
        public static readonly RoutedEvent EditedEvent = Register("Edited", typeof(EventHandler<RadTreeViewItemEditedEventArgs>));
        public static readonly RoutedEvent PreviewEditStartedEvent = Register("PreviewEditStarted", typeof(EventHandler<RadTreeViewItemEditedEventArgs>));
        public static readonly RoutedEvent EditStartedEvent = Register("EditStarted", typeof(EventHandler<RadTreeViewItemEditedEventArgs>));
        public static readonly RoutedEvent PreviewEditCanceledEvent = Register("PreviewEditCanceled", typeof(EventHandler<RadTreeViewItemEditedEventArgs>));
        public static readonly RoutedEvent EditCanceledEvent = Register("EditCanceled", typeof(EventHandler<RadTreeViewItemEditedEventArgs>));
        public static readonly RoutedEvent PreviewDragStartedEvent = Register("PreviewDragStarted", typeof(EventHandler<RadTreeViewDragEventArgs>));
        public static readonly RoutedEvent DragStartedEvent = Register("DragStarted", typeof(EventHandler<RadTreeViewDragEventArgs>));
        public static readonly RoutedEvent PreviewDragEndedEvent = Register("PreviewDragEnded", typeof(EventHandler<RadTreeViewDragEndedEventArgs>));
        public static readonly RoutedEvent DragEndedEvent = Register("DragEnded", typeof(EventHandler<RadTreeViewDragEndedEventArgs>));
        public static readonly RoutedEvent ItemClickEvent = Register("ItemClick", typeof(RadRoutedEventHandler));
        public static readonly RoutedEvent PreviewSelectionChangedEvent = Register("PreviewSelectionChanged", typeof(SelectionChangedEventHandler));
        public static readonly RoutedEvent SelectionChangedEvent = Register("SelectionChanged", typeof(SelectionChangedEventHandler));

        public RadTreeView()
        {
            // Selection stays single here: SelectedItems holds at most the one selected item, and
            // PreviewSelectionChanged is raised after the change has happened, so handling it
            // cannot cancel it as in Telerik, whose tree also offers multiple selection.
            SelectedItemChanged += (s, e) =>
            {
                SelectedItems.Clear();
                if (e.NewValue != null)
                    SelectedItems.Add(e.NewValue);
                IList removed = e.OldValue == null ? new object[0] : new[] { e.OldValue };
                IList added = e.NewValue == null ? new object[0] : new[] { e.NewValue };
                RaiseEvent(new SelectionChangedEventArgs(PreviewSelectionChangedEvent, removed, added));
                RaiseEvent(new SelectionChangedEventArgs(SelectionChangedEvent, removed, added));
            };
        }

        public bool IsEditable { get; set; }

        /// <summary>The template an item in edit mode shows its data with.</summary>
        public DataTemplate ItemEditTemplate { get; set; }

        /// <summary>
        /// The drop texts have no effect: this stub has no drag and drop, and nothing raises the
        /// drag events or ItemClick, all of which the Telerik tree raises when items are dragged
        /// and clicked.
        /// </summary>
        public string TextDropIn { get; set; }
        public string TextDropBefore { get; set; }
        public string TextDropAfter { get; set; }

        public ObservableCollection<object> SelectedItems { get; } = new ObservableCollection<object>();

        public ScrollViewer ScrollViewer
        {
            get { return this.ChildrenOfType<ScrollViewer>().FirstOrDefault(); }
        }

        public void Refresh()
        {
            Items.Refresh();
        }

        /// <summary>
        /// Expands the items along a backslash-separated path, matching each part against the item's
        /// SelectedValuePath member (or its text), and selects the last one.
        /// </summary>
        public void BringPathIntoView(string path)
        {
            ItemsControl parent = this;
            RadTreeViewItem container = null;
            foreach (string part in (path ?? string.Empty).Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            {
                object match = parent.Items.Cast<object>().FirstOrDefault(i => part.Equals(PathText(i), StringComparison.OrdinalIgnoreCase));
                if (match == null)
                    return;
                parent.UpdateLayout();
                container = parent.ItemContainerGenerator.ContainerFromItem(match) as RadTreeViewItem;
                if (container == null)
                    return;
                container.IsExpanded = true;
                parent = container;
            }
            if (container != null)
            {
                container.IsSelected = true;
                container.BringIntoView();
            }
        }

        private string PathText(object item)
        {
            if (item == null)
                return null;
            if (string.IsNullOrEmpty(SelectedValuePath))
                return item.ToString();
            PropertyDescriptor property = TypeDescriptor.GetProperties(item)[SelectedValuePath];
            object value = property == null ? null : property.GetValue(item);
            return value == null ? null : value.ToString();
        }

        public RadTreeViewItem SelectedContainer
        {
            get { return SelectedItem == null ? null : FindContainer(this, SelectedItem); }
        }

        private static RadTreeViewItem FindContainer(ItemsControl parent, object item)
        {
            var container = parent.ItemContainerGenerator.ContainerFromItem(item) as RadTreeViewItem;
            if (container != null)
                return container;
            foreach (object child in parent.Items)
            {
                var childContainer = parent.ItemContainerGenerator.ContainerFromItem(child) as ItemsControl;
                container = childContainer == null ? null : FindContainer(childContainer, item);
                if (container != null)
                    return container;
            }
            return null;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new RadTreeViewItem();
        }

        private static RoutedEvent Register(string name, Type handlerType)
        {
            return EventManager.RegisterRoutedEvent(name, RoutingStrategy.Bubble, handlerType, typeof(RadTreeView));
        }

        public event EventHandler<RadTreeViewItemEditedEventArgs> Edited { add { AddHandler(EditedEvent, value); } remove { RemoveHandler(EditedEvent, value); } }
        public event EventHandler<RadTreeViewItemEditedEventArgs> PreviewEditStarted { add { AddHandler(PreviewEditStartedEvent, value); } remove { RemoveHandler(PreviewEditStartedEvent, value); } }
        public event EventHandler<RadTreeViewItemEditedEventArgs> EditStarted { add { AddHandler(EditStartedEvent, value); } remove { RemoveHandler(EditStartedEvent, value); } }
        public event EventHandler<RadTreeViewItemEditedEventArgs> PreviewEditCanceled { add { AddHandler(PreviewEditCanceledEvent, value); } remove { RemoveHandler(PreviewEditCanceledEvent, value); } }
        public event EventHandler<RadTreeViewItemEditedEventArgs> EditCanceled { add { AddHandler(EditCanceledEvent, value); } remove { RemoveHandler(EditCanceledEvent, value); } }
        public event EventHandler<RadTreeViewDragEventArgs> PreviewDragStarted { add { AddHandler(PreviewDragStartedEvent, value); } remove { RemoveHandler(PreviewDragStartedEvent, value); } }
        public event EventHandler<RadTreeViewDragEventArgs> DragStarted { add { AddHandler(DragStartedEvent, value); } remove { RemoveHandler(DragStartedEvent, value); } }
        public event EventHandler<RadTreeViewDragEndedEventArgs> PreviewDragEnded { add { AddHandler(PreviewDragEndedEvent, value); } remove { RemoveHandler(PreviewDragEndedEvent, value); } }
        public event EventHandler<RadTreeViewDragEndedEventArgs> DragEnded { add { AddHandler(DragEndedEvent, value); } remove { RemoveHandler(DragEndedEvent, value); } }
        public event RadRoutedEventHandler ItemClick { add { AddHandler(ItemClickEvent, value); } remove { RemoveHandler(ItemClickEvent, value); } }
        public event SelectionChangedEventHandler PreviewSelectionChanged { add { AddHandler(PreviewSelectionChangedEvent, value); } remove { RemoveHandler(PreviewSelectionChangedEvent, value); } }
        public event SelectionChangedEventHandler SelectionChanged { add { AddHandler(SelectionChangedEvent, value); } remove { RemoveHandler(SelectionChangedEvent, value); } }
    }

    /// <summary>The drag cue the tree shows while items are dragged.</summary>
    public class TreeViewDragCue : ItemsControl { }
}

namespace Telerik.Windows.Controls.TreeView
{
    /// <summary>The tree's items panel; its virtualization mode is WPF's own attached property.</summary>
    public class TreeViewPanel : VirtualizingStackPanel
    {
        public static readonly DependencyProperty VirtualizationModeProperty = VirtualizingPanel.VirtualizationModeProperty;
    }

    public enum DropAction
    {
        None,
        Move,
        Copy
    }

    /// <summary>What a tree view drag carries in its payload.</summary>
    public class TreeViewDragDropOptions
    {
        public const string Key = "TreeViewDragDropOptions";

        public IEnumerable DraggedItems { get; set; }
        public Telerik.Windows.Controls.DropPosition DropPosition { get; set; }
        public Telerik.Windows.Controls.RadTreeViewItem DropTargetItem { get; set; }
        public object DragVisual { get; set; }
        public DropAction DropAction { get; set; }
        public Telerik.Windows.Controls.RadTreeViewItem DragSourceItem { get; set; }
    }
}

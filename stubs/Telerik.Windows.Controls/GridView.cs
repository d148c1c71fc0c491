// Stand-in for Telerik UI for WPF (grid view and tree list view): a plain WPF items control with columns,
// selection, sort/filter/group descriptors and the events the parts handle; only the members the parts use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

namespace Telerik.Windows.Controls
{
    public enum SortingState
    {
        None,
        Ascending,
        Descending
    }

    /// <summary>A grid column: a named binding with a header, width, sort state and filter.</summary>
    public class GridViewColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty =
            DependencyProperty.Register("Header", typeof(object), typeof(GridViewColumn), new PropertyMetadata(null));

        public static readonly DependencyProperty IsVisibleProperty =
            DependencyProperty.Register("IsVisible", typeof(bool), typeof(GridViewColumn), new PropertyMetadata(true));

        private string _UniqueName;

        public GridViewColumn()
        {
            ColumnFilterDescriptor = new ColumnFilterDescriptor(this);
        }

        public object Header
        {
            get { return GetValue(HeaderProperty); }
            set { SetValue(HeaderProperty, value); }
        }

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        /// <summary>The column's key; defaults to its bound member's path.</summary>
        public virtual string UniqueName
        {
            get { return _UniqueName ?? Name; }
            set { _UniqueName = value; }
        }

        public GridViewLength Width { get; set; }
        public int DisplayIndex { get; set; }
        public SortingState SortingState { get; set; }
        public bool IsReadOnly { get; set; }
        public IColumnFilterDescriptor ColumnFilterDescriptor { get; private set; }
        public GridViewDataControl DataControl { get; internal set; }

        public void ClearFilters()
        {
            ColumnFilterDescriptor.Clear();
        }
    }

    public class GridViewBoundColumnBase : GridViewColumn
    {
        public Binding DataMemberBinding { get; set; }

        public override string UniqueName
        {
            get
            {
                string name = base.UniqueName;
                if (string.IsNullOrEmpty(name) && DataMemberBinding != null && DataMemberBinding.Path != null)
                    return DataMemberBinding.Path.Path;
                return name;
            }
            set { base.UniqueName = value; }
        }
    }

    public class GridViewDataColumn : GridViewBoundColumnBase { }

    public class GridViewComboBoxColumn : GridViewBoundColumnBase
    {
        public IEnumerable ItemsSource { get; set; }
        public Binding ItemsSourceBinding { get; set; }
        public string DisplayMemberPath { get; set; }
        public string SelectedValueMemberPath { get; set; }
    }

    public class GridViewCheckBoxColumn : GridViewBoundColumnBase { }

    /// <summary>
    /// GridViewLength holds only a number in this stub, while Telerik's GridViewLength also carries
    /// a unit type (auto, star or pixel).
    /// </summary>
    public struct GridViewLength
    {
        public GridViewLength(double value)
            : this()
        {
            Value = value;
        }

        public double Value { get; private set; }
        /// <summary>
        /// DisplayValue just echoes Value here; in Telerik it is the width the column actually has
        /// on screen.
        /// </summary>
        public double DisplayValue { get { return Value; } }
    }

    public class GridViewColumnCollection : ObservableCollection<GridViewColumn>
    {
        public GridViewColumn this[string uniqueName]
        {
            get { return this.FirstOrDefault(c => c.UniqueName == uniqueName); }
        }
    }

    /// <summary>Commands the grid offers for keys.</summary>
    public static class RadGridViewCommands
    {
        public static readonly RoutedUICommand BeginInsert = new RoutedUICommand("BeginInsert", "BeginInsert", typeof(RadGridViewCommands));
        public static readonly RoutedUICommand Delete = new RoutedUICommand("Delete", "Delete", typeof(RadGridViewCommands));
        public static readonly RoutedUICommand BeginEdit = new RoutedUICommand("BeginEdit", "BeginEdit", typeof(RadGridViewCommands));
    }
}

namespace Telerik.Windows.Controls.GridView
{
    public enum GridViewRowDetailsVisibilityMode
    {
        Collapsed,
        Visible,
        VisibleWhenSelected
    }

    public interface IKeyboardCommandProvider
    {
        IEnumerable<ICommand> ProvideCommandsForKey(Key key);
    }

    /// <summary>Maps a key to the grid commands it runs.</summary>
    public class DefaultKeyboardCommandProvider : IKeyboardCommandProvider
    {
        private readonly GridViewDataControl _Grid;

        public DefaultKeyboardCommandProvider(GridViewDataControl grid)
        {
            _Grid = grid;
        }

        public virtual IEnumerable<ICommand> ProvideCommandsForKey(Key key)
        {
            var commands = new List<ICommand>();
            // Only Insert, Delete and F2 map to commands in this stub, while Telerik's default
            // provider also handles keys such as Enter, Escape, Tab and the arrows.
            if (key == Key.Insert)
                commands.Add(RadGridViewCommands.BeginInsert);
            else if (key == Key.Delete)
                commands.Add(RadGridViewCommands.Delete);
            else if (key == Key.F2)
                commands.Add(RadGridViewCommands.BeginEdit);
            return commands;
        }
    }

    /// <summary>Base of RadGridView and RadTreeListView: items with columns, selection and descriptors.</summary>
    public class GridViewDataControl : ItemsControl
    {
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(GridViewDataControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedItemChanged));

        public static readonly DependencyProperty SelectionModeProperty =
            DependencyProperty.Register("SelectionMode", typeof(SelectionMode), typeof(GridViewDataControl), new PropertyMetadata(SelectionMode.Single));

        /// <summary>
        /// AutoGenerateColumns is stored but never read: this stub generates no columns and draws
        /// no cells, unlike Telerik, which builds columns from the items when it is true.
        /// </summary>
        public static readonly DependencyProperty AutoGenerateColumnsProperty =
            DependencyProperty.Register("AutoGenerateColumns", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(true));

        /// <summary>
        /// IsBusy is only stored here; Telerik shows a busy indicator over the grid while it is
        /// true.
        /// </summary>
        public static readonly DependencyProperty IsBusyProperty =
            DependencyProperty.Register("IsBusy", typeof(bool), typeof(GridViewDataControl), new PropertyMetadata(false));

        public static readonly DependencyProperty RowDetailsTemplateProperty =
            DependencyProperty.Register("RowDetailsTemplate", typeof(DataTemplate), typeof(GridViewDataControl), new PropertyMetadata(null));

        private bool _SyncingSelection;

        public GridViewDataControl()
        {
            Columns = new GridViewColumnCollection();
            Columns.CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (GridViewColumn column in e.NewItems)
                        column.DataControl = this;
            };
            SelectedItems = new ObservableCollection<object>();
            SelectedItems.CollectionChanged += (s, e) =>
            {
                if (_SyncingSelection)
                    return;
                _SyncingSelection = true;
                SelectedItem = SelectedItems.Count > 0 ? SelectedItems[0] : null;
                _SyncingSelection = false;
                RaiseSelectionChanged(e.OldItems, e.NewItems);
            };
            // These descriptor collections are never applied to the items here, so adding a
            // descriptor does not sort, filter or group the rows as it does in Telerik.
            SortDescriptors = new SortDescriptorCollection();
            FilterDescriptors = new FilterDescriptorCollection();
            GroupDescriptors = new GroupDescriptorCollection();
            KeyboardCommandProvider = new DefaultKeyboardCommandProvider(this);
            // Delete is the only command bound in this stub, so Insert and F2 find BeginInsert and
            // BeginEdit unable to run and do nothing, while Telerik begins an insert or an edit.
            CommandBindings.Add(new CommandBinding(RadGridViewCommands.Delete, (s, e) => DeleteSelectedItems()));
            PreviewKeyDown += (s, e) =>
            {
                foreach (ICommand command in KeyboardCommandProvider.ProvideCommandsForKey(e.Key))
                {
                    var routed = command as RoutedCommand;
                    if (routed != null ? routed.CanExecute(null, this) : command.CanExecute(null))
                    {
                        if (routed != null)
                            routed.Execute(null, this);
                        else
                            command.Execute(null);
                        e.Handled = true;
                    }
                }
            };
            // DataLoaded is raised on each WPF Loaded event here, while Telerik raises it after
            // the grid has loaded its data.
            Loaded += (s, e) => DataLoaded?.Invoke(this, EventArgs.Empty);
        }

        public GridViewColumnCollection Columns { get; private set; }
        public ObservableCollection<object> SelectedItems { get; private set; }
        public SortDescriptorCollection SortDescriptors { get; private set; }
        public FilterDescriptorCollection FilterDescriptors { get; private set; }
        public GroupDescriptorCollection GroupDescriptors { get; private set; }
        public IKeyboardCommandProvider KeyboardCommandProvider { get; set; }
        /// <summary>
        /// RowInEditMode is never set in this stub, so it stays null; in Telerik it holds the row
        /// being edited.
        /// </summary>
        public GridViewRow RowInEditMode { get; private set; }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public bool AutoGenerateColumns
        {
            get { return (bool)GetValue(AutoGenerateColumnsProperty); }
            set { SetValue(AutoGenerateColumnsProperty, value); }
        }

        public bool IsBusy
        {
            get { return (bool)GetValue(IsBusyProperty); }
            set { SetValue(IsBusyProperty, value); }
        }

        /// <summary>
        /// RowDetailsVisibilityMode is stored but unused: this stub shows no row details, while
        /// Telerik shows the RowDetailsTemplate according to this mode.
        /// </summary>
        public GridViewRowDetailsVisibilityMode RowDetailsVisibilityMode { get; set; }

        public DataTemplate RowDetailsTemplate
        {
            get { return (DataTemplate)GetValue(RowDetailsTemplateProperty); }
            set { SetValue(RowDetailsTemplateProperty, value); }
        }

        public event EventHandler<SelectionChangeEventArgs> SelectionChanged;
        /// <summary>
        /// Of the events from here down, this stub raises only Deleting and DataLoaded; Telerik
        /// also raises the others as the user reorders or resizes columns, filters, groups, sorts,
        /// shows row details, loads distinct values or begins an edit.
        /// </summary>
        public event EventHandler<GridViewColumnEventArgs> ColumnReordered;
        public event EventHandler<ColumnWidthChangedEventArgs> ColumnWidthChanged;
        public event EventHandler<GridViewFilteredEventArgs> Filtered;
        public event EventHandler<GridViewFilteringEventArgs> Filtering;
        public event EventHandler<GridViewGroupedEventArgs> Grouped;
        public event EventHandler<GridViewSortedEventArgs> Sorted;
        public event EventHandler<GridViewSortingEventArgs> Sorting;
        public event EventHandler<GridViewDeletingEventArgs> Deleting;
        public event EventHandler DataLoaded;
        public event EventHandler<GridViewRowDetailsEventArgs> LoadingRowDetails;
        public event EventHandler<GridViewRowDetailsEventArgs> RowDetailsVisibilityChanged;
        public event EventHandler<GridViewDistinctValuesLoadingEventArgs> DistinctValuesLoading;
        public event EventHandler<GridViewBeginningEditRoutedEventArgs> BeginningEdit;

        public void UnselectAll()
        {
            SelectedItems.Clear();
        }

        public void Rebind()
        {
            Items.Refresh();
        }

        /// <summary>
        /// ScrollIntoView does nothing in this stub, while Telerik scrolls the grid until the
        /// item's row is shown.
        /// </summary>
        public void ScrollIntoView(object item)
        {
        }

        /// <summary>Calls back with the row of the item once it is in view (here at once, when it is realised).</summary>
        public void ScrollIntoViewAsync(object item, Action<FrameworkElement> scrollFinishedCallback)
        {
            ScrollIntoViewAsync(item, null, scrollFinishedCallback);
        }

        public void ScrollIntoViewAsync(object item, GridViewColumn column, Action<FrameworkElement> scrollFinishedCallback)
        {
            // The stub never scrolls and only finds a row that is already realised, so with no
            // such row the callback is never called; Telerik scrolls first and then calls back.
            var row = ItemContainerGenerator.ContainerFromItem(item) as FrameworkElement;
            if (row != null && scrollFinishedCallback != null)
                scrollFinishedCallback(row);
        }

        /// <summary>The distinct values of a column's bound member over the items.</summary>
        public IEnumerable GetDistinctValues(GridViewColumn column, bool filter)
        {
            var bound = column as GridViewBoundColumnBase;
            // The filter argument is ignored and every item is read, while in Telerik it decides
            // whether the other columns' filters narrow the values.
            string path = bound != null && bound.DataMemberBinding != null ? bound.DataMemberBinding.Path.Path : column.UniqueName;
            var values = new List<object>();
            foreach (object item in Items)
            {
                object value = GetMemberValue(item, path);
                if (!values.Contains(value))
                    values.Add(value);
            }
            return values;
        }

        private static object GetMemberValue(object item, string path)
        {
            object value = item;
            foreach (string part in (path ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (value == null)
                    return null;
                PropertyDescriptor property = TypeDescriptor.GetProperties(value)[part];
                value = property == null ? null : property.GetValue(value);
            }
            return value;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is GridViewRow;
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            var row = element as GridViewRow;
            if (row != null)
            {
                row.Item = item;
                row.GridViewDataControl = this;
            }
        }

        internal void SetRowSelected(GridViewRow row, bool selected)
        {
            if (selected && !SelectedItems.Contains(row.Item))
            {
                if (SelectionMode == SelectionMode.Single)
                    SelectedItems.Clear();
                SelectedItems.Add(row.Item);
            }
            else if (!selected)
                SelectedItems.Remove(row.Item);
        }

        private void RaiseSelectionChanged(IList removed, IList added)
        {
            SelectionChanged?.Invoke(this, new SelectionChangeEventArgs(
                removed == null ? new List<object>() : removed.Cast<object>().ToList(),
                added == null ? new List<object>() : added.Cast<object>().ToList()));
        }

        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var grid = (GridViewDataControl)d;
            if (grid._SyncingSelection)
                return;
            grid._SyncingSelection = true;
            var removed = grid.SelectedItems.ToList();
            grid.SelectedItems.Clear();
            if (e.NewValue != null)
                grid.SelectedItems.Add(e.NewValue);
            grid._SyncingSelection = false;
            grid.RaiseSelectionChanged(removed, e.NewValue == null ? null : new[] { e.NewValue });
        }

        /// <summary>Deletes the selected items from the bound list, after the Deleting handlers agreed.</summary>
        private void DeleteSelectedItems()
        {
            var items = SelectedItems.ToList();
            if (items.Count == 0)
                return;
            var deleting = new GridViewDeletingEventArgs(items);
            Deleting?.Invoke(this, deleting);
            if (deleting.Cancel)
                return;
            var list = ItemsSource as IList;
            foreach (object item in items)
            {
                if (list != null && !list.IsReadOnly && !list.IsFixedSize)
                    list.Remove(item);
                else if (ItemsSource == null)
                    Items.Remove(item);
            }
            SelectedItems.Clear();
        }
    }

    public class GridViewRowItem : ContentControl
    {
        public object Item { get; internal set; }
        public GridViewDataControl GridViewDataControl { get; internal set; }
    }

    public class GridViewRow : GridViewRowItem
    {
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(GridViewRow),
                new PropertyMetadata(false, (d, e) =>
                {
                    var row = (GridViewRow)d;
                    if (row.GridViewDataControl != null)
                        row.GridViewDataControl.SetRowSelected(row, (bool)e.NewValue);
                }));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }

        public bool IsCurrent { get; set; }
    }

    public class GridViewCellBase : ContentControl
    {
        public static readonly RoutedEvent CellDoubleClickEvent =
            EventManager.RegisterRoutedEvent("CellDoubleClick", RoutingStrategy.Bubble, typeof(EventHandler<RadRoutedEventArgs>), typeof(GridViewCellBase));

        public GridViewCellBase()
        {
            MouseDoubleClick += (s, e) => RaiseEvent(new RadRoutedEventArgs(CellDoubleClickEvent, this));
        }

        public GridViewColumn Column { get; internal set; }
    }

    public class GridViewCell : GridViewCellBase
    {
        public GridViewRowItem ParentRow { get { return Parent as GridViewRowItem; } }
        public object Value { get { return Content; } }
        public bool IsInEditMode { get; set; }
    }

    public class GridViewHeaderCell : GridViewCellBase { }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.GridView;

    public class RadGridView : GridViewDataControl { }

    public class SelectionChangeEventArgs : RadRoutedEventArgs
    {
        public SelectionChangeEventArgs(IList<object> removedItems, IList<object> addedItems)
        {
            RemovedItems = removedItems;
            AddedItems = addedItems;
        }

        public IList<object> AddedItems { get; private set; }
        public IList<object> RemovedItems { get; private set; }
    }

    public class GridViewColumnEventArgs : EventArgs
    {
        public GridViewColumnEventArgs(GridViewColumn column)
        {
            Column = column;
        }

        public GridViewColumn Column { get; private set; }
    }

    public class ColumnWidthChangedEventArgs : GridViewColumnEventArgs
    {
        public ColumnWidthChangedEventArgs(GridViewColumn column, GridViewLength originalWidth, GridViewLength newWidth) : base(column)
        {
            OriginalWidth = originalWidth;
            NewWidth = newWidth;
        }

        public GridViewLength OriginalWidth { get; private set; }
        public GridViewLength NewWidth { get; private set; }
    }

    public class GridViewFilteredEventArgs : EventArgs
    {
        public GridViewFilteredEventArgs(IColumnFilterDescriptor columnFilterDescriptor, IEnumerable<IFilterDescriptor> added, IEnumerable<IFilterDescriptor> removed)
        {
            ColumnFilterDescriptor = columnFilterDescriptor;
            Added = added;
            Removed = removed;
        }

        public IColumnFilterDescriptor ColumnFilterDescriptor { get; private set; }
        public IEnumerable<IFilterDescriptor> Added { get; private set; }
        public IEnumerable<IFilterDescriptor> Removed { get; private set; }
    }

    public class GridViewFilteringEventArgs : RadRoutedEventArgs
    {
        public bool Cancel { get; set; }

        public GridViewFilteringEventArgs(IColumnFilterDescriptor columnFilterDescriptor, IEnumerable<IFilterDescriptor> added, IEnumerable<IFilterDescriptor> removed)
        {
            ColumnFilterDescriptor = columnFilterDescriptor;
            Added = added;
            Removed = removed;
        }

        public IColumnFilterDescriptor ColumnFilterDescriptor { get; private set; }
        public IEnumerable<IFilterDescriptor> Added { get; private set; }
        public IEnumerable<IFilterDescriptor> Removed { get; private set; }
    }

    public class GridViewGroupedEventArgs : EventArgs
    {
        public GridViewGroupedEventArgs(object groupDescriptor)
        {
            GroupDescriptor = groupDescriptor;
        }

        public object GroupDescriptor { get; private set; }
    }

    public class GridViewSortedEventArgs : EventArgs
    {
        public GridViewSortedEventArgs(GridViewColumn column)
        {
            Column = column;
        }

        public GridViewColumn Column { get; private set; }
    }

    public class GridViewSortingEventArgs : CancelEventArgs
    {
        public GridViewSortingEventArgs(GridViewColumn column, SortingState oldSortingState, SortingState newSortingState)
        {
            Column = column;
            OldSortingState = oldSortingState;
            NewSortingState = newSortingState;
        }

        public GridViewColumn Column { get; private set; }
        public SortingState OldSortingState { get; private set; }
        public SortingState NewSortingState { get; set; }
    }

    public class GridViewDeletingEventArgs : CancelEventArgs
    {
        public GridViewDeletingEventArgs(IEnumerable<object> items)
        {
            Items = items;
        }

        public IEnumerable<object> Items { get; private set; }
    }

    public class GridViewRowDetailsEventArgs : EventArgs
    {
        public GridViewRowDetailsEventArgs(GridViewRow row, FrameworkElement detailsElement)
        {
            Row = row;
            DetailsElement = detailsElement;
        }

        public GridViewRow Row { get; private set; }
        public FrameworkElement DetailsElement { get; private set; }
        public Visibility? Visibility { get; set; }
    }

    public class GridViewDistinctValuesLoadingEventArgs : EventArgs
    {
        public GridViewDistinctValuesLoadingEventArgs(GridViewColumn column)
        {
            Column = column;
        }

        public GridViewColumn Column { get; private set; }
        public IEnumerable ItemsSource { get; set; }
    }

    public class GridViewBeginningEditRoutedEventArgs : RadRoutedEventArgs
    {
        public GridViewBeginningEditRoutedEventArgs(GridViewCell cell)
        {
            Cell = cell;
        }

        public GridViewCell Cell { get; private set; }
        public GridViewRow Row { get { return Cell == null ? null : Cell.ParentRow as GridViewRow; } }
        public bool? Cancel { get; set; }
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    using Telerik.Windows.Controls.GridView;

    public class TreeListViewRow : GridViewRow
    {
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof(bool), typeof(TreeListViewRow), new PropertyMetadata(false));

        public bool IsExpanded
        {
            get { return (bool)GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }
    }
}

namespace Telerik.Windows.Controls
{
    using Telerik.Windows.Controls.GridView;
    using Telerik.Windows.Controls.TreeListView;

    /// <summary>
    /// A grid whose rows are a tree; expanded items are kept by the control. The child rows' binding (ChildTableDefinitions)
    /// and the rows' expanded state binding are kept for the renderer, which is not rebuilt.
    /// </summary>
    public class RadTreeListView : GridViewDataControl
    {
        private readonly HashSet<object> _ExpandedItems = new HashSet<object>();

        public ObservableCollection<TreeListViewTableDefinition> ChildTableDefinitions { get; } = new ObservableCollection<TreeListViewTableDefinition>();
        public Binding IsExpandedBinding { get; set; }

        public void ExpandHierarchyItem(object item)
        {
            if (item == null)
                return;
            _ExpandedItems.Add(item);
            var row = ItemContainerGenerator.ContainerFromItem(item) as TreeListViewRow;
            if (row != null)
                row.IsExpanded = true;
        }

        public void ExpandAllHierarchyItems()
        {
            // Only the top-level items are expanded here, since the stub keeps no child rows,
            // while Telerik expands every level of the hierarchy.
            foreach (object item in Items)
                ExpandHierarchyItem(item);
        }

        public bool IsExpanded(object item)
        {
            return _ExpandedItems.Contains(item);
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewRow();
        }
    }

    /// <summary>Names the member that holds a row's child rows.</summary>
    public class TreeListViewTableDefinition
    {
        public Binding ItemsSource { get; set; }
    }
}

/*
 * A docking pane that hosts the items table user control and implements INFItemsView by forwarding
 * to that control's RadTreeListView. MEF imports the shared view model; setting it makes this pane
 * the model's View and the control's DataContext. Close only hides the pane, so the shared
 * instance can be shown again. Layout, query and column layout go to and from streams through
 * Telerik's PersistenceManager, with the matching property provider registered for RadTreeListView
 * just before each save or load.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Items
{
    /// <summary>
    /// The items pane that NFItemsModule registers in RightPanesRegionFirst: the table of
    /// NFItemsViewUserControl, bound to NFItemsViewModel.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFItemsView : RadPane, INFItemsView
    {
        public NFItemsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The getter casts the control's DataContext, so it returns null while that is null and
        /// needs an NFItemsViewModel otherwise.
        /// </summary>
        [Import]
        private NFItemsViewModel ViewModel
        {
            get { return (NFItemsViewModel)ItemsViewUserControl.DataContext; }
            set
            {
                value.View = this;
                this.ItemsViewUserControl.DataContext = value;
            }
        }

        private RadTreeListView TreeListView
        {
            get { return ItemsViewUserControl.TreeListView; }
        }

        /// <summary>
        /// True if one column is sorted, also by a restored query.
        /// </summary>
        public Boolean SortedByUser
        {
            // With one column sorted ascending and the rest None, Any finds that column and the
            // result is true.
            get { return TreeListView.Columns.Any(c => c.SortingState != SortingState.None); }
        }

        public RadTreeListView GetTreeListView()
        {
            return TreeListView;
        }

        public String GetString(String ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        public void ExpandAll()
        {
            TreeListView.ExpandAllHierarchyItems();
        }

        public void ExpandSelectedItems()
        {
            foreach (var Item in TreeListView.SelectedItems)
                TreeListView.ExpandHierarchyItem(Item);
        }

        public void ScrollTo(NFItemRowViewModel Row)
        {
            // A null row is ignored here.
            if (Row != null)
            {
                // Only the direct parent is expanded, so a row under a collapsed grandparent needs
                // its ancestors expanded already.
                if (Row.Parent != null)
                    TreeListView.ExpandHierarchyItem(Row.Parent);
                TreeListView.ScrollIntoView(Row);
            }
        }

        /// <summary>
        /// ShowView brings the pane to the front of its group before the row is selected.
        /// </summary>
        public void SelectAndScrollTo(NFItemRowViewModel Row, Boolean ShowView = true)
        {
            // A pane that is not in a pane group skips this step and is not brought forward.
            if (ShowView && this.PaneGroup != null)
                this.PaneGroup.SelectedItem = this;
            // Unlike ScrollTo, Row is not checked for null here, so callers must pass a row.
            if (Row.Parent != null)
                TreeListView.ExpandHierarchyItem(Row.Parent);
            // The selection is set in the callback, on the row container the control hands over
            // once the row has been brought into view.
            TreeListView.ScrollIntoViewAsync(Row, f => ((f as GridViewRow)).IsSelected = true);
        }

        public void UnselectAll()
        {
            TreeListView.UnselectAll();
        }

        public void Refresh(INFItemsViewModel ViewModel)
        {
            // Clearing first makes a rebind to the same view model a real value change; setting an
            // equal value alone would not update the bindings.
            ItemsViewUserControl.DataContext = null;
            ItemsViewUserControl.DataContext = ViewModel;
        }

        public void SetFocus()
        {
            Keyboard.Focus(TreeListView);
        }

        /// <summary>
        /// A pane is hidden, not closed.
        /// </summary>
        public void Close()
        {
            Hide();
        }

        public void Show()
        {
            if (this.IsHidden)
                this.IsHidden = false;
        }

        public void Hide()
        {
            if (!this.IsHidden)
                this.IsHidden = true;
        }

        public Boolean Hidden()
        {
            return this.IsHidden;
        }

        public void ClearQuery()
        {
            TreeListView.SortDescriptors.Clear();
            TreeListView.GroupDescriptors.Clear();
            // ToList materialises the filtered columns before ClearFilters changes their filter
            // state, and ForEach is a List method.
            TreeListView.Columns.OfType<GridViewColumn>()
                .Where(c => c.ColumnFilterDescriptor.IsActive)
                .ToList()
                .ForEach(c => c.ClearFilters());
        }

        public Stream SaveTableLayout()
        {
            // This provider saves every column's width, display index, visibility and sorting
            // state, and restores all of them.
            return Save(new NFTelerikTreeListViewCustomPropertyProvider());
        }

        public void LoadTableLayout(Stream LayoutData)
        {
            Load(new NFTelerikTreeListViewCustomPropertyProvider(), LayoutData);
        }

        public Stream SaveTableQuery()
        {
            // The stream holds the full column settings, but this provider restores only each
            // column's sorting state.
            return Save(new NFTelerikTreeListViewCustomPropertyProviderFilterSortGroup());
        }

        public void LoadTableQuery(Stream LayoutData)
        {
            Load(new NFTelerikTreeListViewCustomPropertyProviderFilterSortGroup(), LayoutData);
        }

        public Stream SaveTableColumnsLayout()
        {
            // This provider restores only each column's width, display index and visibility,
            // leaving sorting as it is.
            return Save(new NFTelerikTreeListViewCustomPropertyProviderColumns());
        }

        public void LoadTableColumnsLayout(Stream LayoutData)
        {
            Load(new NFTelerikTreeListViewCustomPropertyProviderColumns(), LayoutData);
        }

        public void SetTagColumnHeader(Int32 Index, String Text)
        {
            ItemsViewUserControl.SetTagColumnHeader(Index, Text);
        }

        /// <summary>
        /// The providers are registered per control type, so the one each call needs replaces any
        /// other first; a stream is loaded with the same provider kind that saved it.
        /// </summary>
        private Stream Save(ICustomPropertyProvider Provider)
        {
            ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), Provider);
            return new PersistenceManager() { AllowCrossVersion = true }.Save(TreeListView);
        }

        private void Load(ICustomPropertyProvider Provider, Stream LayoutData)
        {
            ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView));
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(RadTreeListView), Provider);
            // Rewinding lets a stream that was just written, or already read, load from its start.
            LayoutData.Position = 0;
            new PersistenceManager() { AllowCrossVersion = true }.Load(TreeListView, LayoutData);
        }
    }
}

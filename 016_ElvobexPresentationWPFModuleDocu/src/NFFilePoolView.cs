/*
 * Docked pane that hosts the file pool grid, exported as one shared MEF part and implementing
 * INFFilePoolView so the view model can drive it. MEF injects the view model through the private
 * ViewModel property, which links it back to this pane and makes it the user control's
 * DataContext. The interface methods translate between the view model and the grid. They cover
 * rebinding, selection and scrolling, visibility, sort state as plain name and direction strings,
 * and saving or loading the column layout as a stream through Telerik persistence.
 */
using Elvobex.Tools;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Persistence;
using Telerik.Windows.Persistence.Services;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFFilePoolView : RadPane, INFFilePoolView
    {
        [ImportingConstructor]
        public NFFilePoolView(CompositionContainer container)
        {
            InitializeComponent();
        }


        /// <summary>
        /// The view model gets its back-reference to this pane before it becomes the user control's
        /// DataContext.
        /// </summary>
        [Import]
        private NFFilePoolViewModel ViewModel
        {
            get
            {
                return (NFFilePoolViewModel)FilePoolViewUserControl.DataContext;
            }
            set
            {
                value.View = this;
                FilePoolViewUserControl.DataContext = value;
            }
        }


        #region [ Interface implementation: INFFilePoolView ]


        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }


        public void Refresh()
        {
            FilePoolViewUserControl.FilesGridView.Rebind();
        }


        /// <summary>
        /// Rebuilds the caller's dictionary from the grid's current sort descriptors, keyed by
        /// column UniqueName with the text "Ascending" or "Descending". For example, a grid sorted
        /// by Name descending yields one entry, Name mapped to Descending.
        /// </summary>
        public void GetColumnSortings(ref Dictionary<string, string> ColumnSortings)
        {
            ColumnSortings.Clear();
            foreach (ColumnSortDescriptor item in FilePoolViewUserControl.FilesGridView.SortDescriptors)
            {
                switch (item.SortDirection)
                {
                    case ListSortDirection.Ascending:
                        ColumnSortings.Add(item.Column.UniqueName, "Ascending");
                        break;
                    case ListSortDirection.Descending:
                        ColumnSortings.Add(item.Column.UniqueName, "Descending");
                        break;
                }
            }
        }


        /// <summary>
        /// Replaces all sort descriptors with ones built from the dictionary. Any value other than
        /// "Ascending" is read as descending, and each key is looked up by name in the grid's
        /// Columns.
        /// </summary>
        public void SetColumnSortings(Dictionary<string, string> ColumnSortings)
        {
            FilePoolViewUserControl.FilesGridView.SortDescriptors.Clear();
            foreach (KeyValuePair<string, string> item in ColumnSortings)
            {
                ColumnSortDescriptor SortDescriptor = new ColumnSortDescriptor
                {
                    Column = FilePoolViewUserControl.FilesGridView.Columns[item.Key],
                    SortDirection = (item.Value == "Ascending" ? ListSortDirection.Ascending : ListSortDirection.Descending)
                };
                FilePoolViewUserControl.FilesGridView.SortDescriptors.Add(SortDescriptor);
            }
        }


        public void Reset()
        {
        }


        /// <summary>
        /// Brings this pane to the front of its pane group when it has one. It then scrolls the row
        /// into view asynchronously and marks its row container selected in the callback once the
        /// row is reached.
        /// </summary>
        public void SelectAndScrollTo(NFFilePoolRowViewModel Row)
        {
            if (PaneGroup != null)
            {
                PaneGroup.SelectedItem = this;
            }

            FilePoolViewUserControl.FilesGridView.ScrollIntoViewAsync(Row, null, f => (f as GridViewRow).IsSelected = true);
        }


        public void UnselectAll()
        {
            FilePoolViewUserControl.FilesGridView.UnselectAll();
        }


        public bool IsFloatingPane
        {
            get { return IsFloating; }
        }


        public void Show()
        {
            IsHidden = false;
        }


        public void Hide()
        {
            IsHidden = true;
        }


        public bool Hidden()
        {
            return IsHidden;
        }


        /// <summary>
        /// Swaps the tree list view persistence provider for the custom one, ignoring any error
        /// from the unregister call so the custom provider is registered either way. It then saves
        /// the grid's layout into a new stream, with AllowCrossVersion set on the manager.
        /// </summary>
        public Stream SaveTableLayout()
        {
            try
            {
                // Remove standard treelistview persistence provider
                ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadTreeListView));
            }
            catch { }
            // Now save only gridview with the Custom Persistence Provider
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadTreeListView), new NFTelerikTreeListViewCustomPropertyProvider());
            PersistenceManager manager = new PersistenceManager { AllowCrossVersion = true };
            return manager.Save(FilePoolViewUserControl.FilesGridView);
        }


        public void LoadTableLayout(Stream LayoutData)
        {
            try
            {
                // Remove standard treelistview persistence provider
                ServiceProvider.UnregisterPersistenceProvider<ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadTreeListView));
            }
            catch { }
            // Now load only gridview with the Custom Persistence Provider
            ServiceProvider.RegisterPersistenceProvider<ICustomPropertyProvider>(typeof(Telerik.Windows.Controls.RadTreeListView), new NFTelerikTreeListViewCustomPropertyProvider());
            // Rewinds the stream so a layout that was just written, with its position left at the
            // end, is read from its start.
            LayoutData.Position = 0;
            PersistenceManager manager = new PersistenceManager { AllowCrossVersion = true };
            manager.Load(FilePoolViewUserControl.FilesGridView, LayoutData);
        }


        #endregion


    }
}

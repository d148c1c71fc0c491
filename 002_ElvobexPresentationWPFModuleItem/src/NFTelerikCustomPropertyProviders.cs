using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Persistence.Services;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// One column's layout and sort state as the table persistence keeps it, by the column's
    /// unique name.
    /// </summary>
    public class NFColumnSetting
    {
        public string UniqueName { get; set; }
        public double Width { get; set; }
        public int DisplayIndex { get; set; }
        public bool IsVisible { get; set; }
        public SortingState SortingState { get; set; }
    }

    /// <summary>
    /// Persists a table's layout (order, width and visibility of the columns) and its sorting, for
    /// the PersistenceManager that the views call when they save and load their table layout.
    /// </summary>
    public class NFTelerikTreeListViewCustomPropertyProvider : ICustomPropertyProvider
    {
        private readonly bool _Layout;
        private readonly bool _Sorting;

        public NFTelerikTreeListViewCustomPropertyProvider() : this(true, true)
        {
        }

        protected NFTelerikTreeListViewCustomPropertyProvider(bool Layout, bool Sorting)
        {
            _Layout = Layout;
            _Sorting = Sorting;
        }

        public CustomPropertyInfo[] GetCustomProperties()
        {
            return new[] { new CustomPropertyInfo("Columns", typeof(List<NFColumnSetting>)) };
        }

        public void InitializeObject(object Context)
        {
        }

        public object InitializeValue(CustomPropertyInfo PropertyInfo, object Context)
        {
            return null;
        }

        public object ProvideValue(CustomPropertyInfo PropertyInfo, object Context)
        {
            return ((GridViewDataControl)Context).Columns.Select(c => new NFColumnSetting
            {
                UniqueName = c.UniqueName,
                Width = c.Width.Value,
                DisplayIndex = c.DisplayIndex,
                IsVisible = c.IsVisible,
                SortingState = c.SortingState
            }).ToList();
        }

        /// <summary>
        /// Columns that the saved layout does not name keep their state.
        /// </summary>
        public void RestoreValue(CustomPropertyInfo PropertyInfo, object Context, object Value)
        {
            var Settings = Value as List<NFColumnSetting>;
            if (Settings == null)
                return;
            foreach (var Setting in Settings)
            {
                GridViewColumn Column = ((GridViewDataControl)Context).Columns.FirstOrDefault(c => c.UniqueName == Setting.UniqueName);
                if (Column == null)
                    continue;
                if (_Layout)
                {
                    Column.Width = new GridViewLength(Setting.Width);
                    Column.DisplayIndex = Setting.DisplayIndex;
                    Column.IsVisible = Setting.IsVisible;
                }
                if (_Sorting)
                    Column.SortingState = Setting.SortingState;
            }
        }
    }

    /// <summary>
    /// The table's query: only the sorting of its columns.
    /// </summary>
    public class NFTelerikTreeListViewCustomPropertyProviderFilterSortGroup : NFTelerikTreeListViewCustomPropertyProvider
    {
        public NFTelerikTreeListViewCustomPropertyProviderFilterSortGroup() : base(false, true)
        {
        }
    }

    /// <summary>
    /// Only the columns' order, width and visibility.
    /// </summary>
    public class NFTelerikTreeListViewCustomPropertyProviderColumns : NFTelerikTreeListViewCustomPropertyProvider
    {
        public NFTelerikTreeListViewCustomPropertyProviderColumns() : base(true, false)
        {
        }
    }
}

// The persistence provider that the grid views of 043 (NFSelectView), 016 (NFDocumentView) and 035
// (NFSearchView) register for RadGridView, so that a table's layout is saved and loaded.
// It keeps the columns (order, width, visibility), the sorting, the grouping and the column filters, each as chosen.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using Telerik.Windows.Persistence.Services;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Implements Telerik's ICustomPropertyProvider. GetCustomProperties names the stored
    /// properties, ProvideValue builds each one when the layout is saved, and RestoreValue applies
    /// it when the layout is loaded. The values are lists of the DataContract classes below, so the
    /// serializer can write them.
    /// </summary>
    public class NFTelerikGridViewCustomPropertyProvider : ICustomPropertyProvider
    {
        /// <summary>
        /// Keeps only a column's unique name, position, width number and visibility.
        /// </summary>
        [DataContract]
        public class ColumnSetting
        {
            [DataMember] public string UniqueName;
            [DataMember] public int DisplayIndex;
            [DataMember] public double Width;
            [DataMember] public bool IsVisible;
        }

        /// <summary>
        /// Serves both the sort list and the group list, since each needs only a member name and a
        /// direction.
        /// </summary>
        [DataContract]
        public class SortSetting
        {
            [DataMember] public string Member;
            [DataMember] public ListSortDirection SortDirection;
        }

        /// <summary>
        /// The filter value is kept as a string.
        /// </summary>
        [DataContract]
        public class FilterSetting
        {
            [DataMember] public string UniqueName;
            [DataMember] public FilterOperator Operator;
            [DataMember] public string Value;
        }

        /// <summary>
        /// Set once in the constructor; each flag decides whether one property is saved and
        /// restored.
        /// </summary>
        private readonly bool _Columns;
        private readonly bool _Sorting;
        private readonly bool _Grouping;
        private readonly bool _Filtering;

        public NFTelerikGridViewCustomPropertyProvider() : this(true, true, true, true)
        {
        }

        public NFTelerikGridViewCustomPropertyProvider(bool Columns, bool Sorting, bool Grouping, bool Filtering)
        {
            _Columns = Columns;
            _Sorting = Sorting;
            _Grouping = Grouping;
            _Filtering = Filtering;
        }

        /// <summary>
        /// Only the enabled properties are listed, so a disabled one is neither written on save nor
        /// restored on load.
        /// </summary>
        public CustomPropertyInfo[] GetCustomProperties()
        {
            var Properties = new List<CustomPropertyInfo>();
            if (_Columns) Properties.Add(new CustomPropertyInfo("Columns", typeof(List<ColumnSetting>)));
            if (_Sorting) Properties.Add(new CustomPropertyInfo("Sorting", typeof(List<SortSetting>)));
            if (_Grouping) Properties.Add(new CustomPropertyInfo("Grouping", typeof(List<SortSetting>)));
            if (_Filtering) Properties.Add(new CustomPropertyInfo("Filtering", typeof(List<FilterSetting>)));
            return Properties.ToArray();
        }

        /// <summary>
        /// Nothing needs preparing; the grid is changed only in RestoreValue.
        /// </summary>
        public void InitializeObject(object context)
        {
        }

        public object InitializeValue(CustomPropertyInfo customPropertyInfo, object context)
        {
            return null;
        }

        public object ProvideValue(CustomPropertyInfo customPropertyInfo, object context)
        {
            // The context must be a GridViewDataControl, or the cast throws InvalidCastException.
            var GridView = (GridViewDataControl)context;
            switch (customPropertyInfo.Name)
            {
                case "Columns":
                    // Width is stored as the numeric Value of the column's length, without its
                    // unit type.
                    return GridView.Columns.Select(c => new ColumnSetting { UniqueName = c.UniqueName, DisplayIndex = c.DisplayIndex, Width = c.Width.Value, IsVisible = c.IsVisible }).ToList();
                case "Sorting":
                    // Sort descriptors that ToSetting cannot map come back as null and are dropped
                    // here.
                    return GridView.SortDescriptors.Select(ToSetting).Where(s => s != null).ToList();
                case "Grouping":
                    // Only GroupDescriptor entries are kept, and a group with no direction is
                    // saved as Ascending.
                    return GridView.GroupDescriptors.OfType<GroupDescriptor>().Select(g => new SortSetting { Member = g.Member, SortDirection = g.SortDirection ?? ListSortDirection.Ascending }).ToList();
                case "Filtering":
                    // Only active column filters whose first condition has a non-null value are
                    // saved, and only that first condition. The value is saved through ToString.
                    return GridView.Columns.Where(c => c.ColumnFilterDescriptor.IsActive && Filter(c).Value != null)
                        .Select(c => new FilterSetting { UniqueName = c.UniqueName, Operator = Filter(c).Operator, Value = Filter(c).Value.ToString() }).ToList();
            }
            return null;
        }

        public void RestoreValue(CustomPropertyInfo customPropertyInfo, object context, object value)
        {
            var GridView = (GridViewDataControl)context;
            switch (customPropertyInfo.Name)
            {
                case "Columns":
                    // A null or mistyped value leaves the columns unchanged, and columns absent
                    // from the saved list keep their current settings.
                    foreach (ColumnSetting Setting in (value as List<ColumnSetting>) ?? new List<ColumnSetting>())
                    {
                        // A saved name that no column has here yields null and is skipped.
                        GridViewColumn Column = GridView.Columns[Setting.UniqueName];
                        if (Column == null)
                            continue;
                        Column.DisplayIndex = Setting.DisplayIndex;
                        Column.Width = new GridViewLength(Setting.Width);
                        Column.IsVisible = Setting.IsVisible;
                    }
                    break;
                case "Sorting":
                    // The existing sorts are cleared only when the value is a list, so an empty
                    // saved list removes every sort while a null value leaves them in place.
                    if (value is List<SortSetting> Sorting)
                    {
                        GridView.SortDescriptors.Clear();
                        foreach (SortSetting Setting in Sorting)
                            GridView.SortDescriptors.Add(new SortDescriptor { Member = Setting.Member, SortDirection = Setting.SortDirection });
                    }
                    break;
                case "Grouping":
                    if (value is List<SortSetting> Grouping)
                    {
                        // Grouping follows the same rule as sorting: a list replaces all groups,
                        // and a null value leaves them in place.
                        GridView.GroupDescriptors.Clear();
                        foreach (SortSetting Setting in Grouping)
                            GridView.GroupDescriptors.Add(new GroupDescriptor { Member = Setting.Member, SortDirection = Setting.SortDirection });
                    }
                    break;
                case "Filtering":
                    foreach (FilterSetting Setting in (value as List<FilterSetting>) ?? new List<FilterSetting>())
                    {
                        GridViewColumn Column = GridView.Columns[Setting.UniqueName];
                        if (Column == null)
                            continue;
                        // The value is restored as the saved string, not as its original type.
                        Filter(Column).Operator = Setting.Operator;
                        Filter(Column).Value = Setting.Value;
                    }
                    break;
            }
        }

        private static FilterDescriptor Filter(GridViewColumn Column)
        {
            // Returns the first condition of the column's field filter, which is the only
            // condition saved and restored.
            return ((ColumnFilterDescriptor)Column.ColumnFilterDescriptor).FieldFilter.Filter1;
        }

        private static SortSetting ToSetting(ISortDescriptor Descriptor)
        {
            // A SortDescriptor is stored under its Member, and a ColumnSortDescriptor under its
            // column's unique name. A column sort on column "Name" therefore restores as a
            // SortDescriptor with Member "Name".
            if (Descriptor is SortDescriptor Sort)
                return new SortSetting { Member = Sort.Member, SortDirection = Sort.SortDirection };
            if (Descriptor is ColumnSortDescriptor ColumnSort && ColumnSort.Column != null)
                return new SortSetting { Member = ColumnSort.Column.UniqueName, SortDirection = ColumnSort.SortDirection };
            return null;
        }
    }
}

// Stand-in for Telerik UI for WPF (Telerik.Windows.Data): the sort, filter and group descriptors the grids
// carry; only the members the parts use.
using System.Collections.ObjectModel;
using System.ComponentModel;
using Telerik.Windows.Controls;

namespace Telerik.Windows.Data
{
    /// <summary>
    /// Plain holders for sort, filter and group settings: nothing here builds or applies a filter,
    /// sort or grouping expression. A column filter counts as active once it holds a picked
    /// distinct value or either condition has a non-null Value, and Clear resets just those.
    /// </summary>
    public enum FilterOperator
    {
        IsLessThan,
        IsLessThanOrEqualTo,
        IsEqualTo,
        IsNotEqualTo,
        IsGreaterThanOrEqualTo,
        IsGreaterThan,
        StartsWith,
        EndsWith,
        Contains,
        DoesNotContain,
        IsContainedIn,
        IsNotContainedIn,
        IsNull,
        IsNotNull,
        IsEmpty,
        IsNotEmpty
    }

    public enum FilterCompositionLogicalOperator
    {
        And,
        Or
    }

    public interface IFilterDescriptor { }

    public interface ISortDescriptor { }

    public class FilterDescriptor : IFilterDescriptor
    {
        public string Member { get; set; }
        public FilterOperator Operator { get; set; }
        public object Value { get; set; }
        public bool IsCaseSensitive { get; set; }
    }

    public class SortDescriptor : ISortDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }

    public class GroupDescriptor
    {
        public string Member { get; set; }
        public ListSortDirection? SortDirection { get; set; }
    }

    public class SortDescriptorCollection : Collection<ISortDescriptor> { }

    public class FilterDescriptorCollection : Collection<IFilterDescriptor> { }

    public class GroupDescriptorCollection : Collection<object> { }
}

namespace Telerik.Windows.Controls.GridView
{
    using Telerik.Windows.Data;

    public interface IColumnFilterDescriptor : IFilterDescriptor
    {
        GridViewColumn Column { get; }
        bool IsActive { get; }
        void Clear();
    }

    /// <summary>The filter a column holds: picked distinct values and up to two conditions.</summary>
    public class ColumnFilterDescriptor : IColumnFilterDescriptor
    {
        public ColumnFilterDescriptor(GridViewColumn column)
        {
            Column = column;
            DistinctFilter = new DistinctValuesFilterDescriptor();
            FieldFilter = new FieldFilterDescriptor();
        }

        public GridViewColumn Column { get; private set; }
        public DistinctValuesFilterDescriptor DistinctFilter { get; private set; }
        public FieldFilterDescriptor FieldFilter { get; private set; }

        public bool IsActive
        {
            get { return DistinctFilter.DistinctValues.Count > 0 || FieldFilter.Filter1.Value != null || FieldFilter.Filter2.Value != null; }
        }

        public void Clear()
        {
            DistinctFilter.DistinctValues.Clear();
            FieldFilter.Filter1.Value = null;
            FieldFilter.Filter2.Value = null;
        }
    }

    public class DistinctValuesFilterDescriptor
    {
        public DistinctValuesFilterDescriptor()
        {
            DistinctValues = new Collection<object>();
        }

        public Collection<object> DistinctValues { get; private set; }
    }

    public class FieldFilterDescriptor
    {
        public FieldFilterDescriptor()
        {
            Filter1 = new FilterDescriptor();
            Filter2 = new FilterDescriptor();
        }

        public FilterDescriptor Filter1 { get; private set; }
        public FilterDescriptor Filter2 { get; private set; }
        public FilterCompositionLogicalOperator LogicalOperator { get; set; }
    }

    public class ColumnSortDescriptor : ISortDescriptor
    {
        public GridViewColumn Column { get; set; }
        public ListSortDirection SortDirection { get; set; }
    }
}

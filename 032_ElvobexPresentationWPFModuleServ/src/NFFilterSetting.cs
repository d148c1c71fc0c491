using System.Collections.Generic;
using System.ComponentModel;
using Telerik.Windows.Data;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// A saved column filter of the list grid, as the custom property provider persists and reads
    /// it: the distinct values chosen and up to two conditions joined by one operator.
    /// </summary>
    public class NFFilterSetting
    {
        public string ColumnUniqueName { get; set; }

        public List<object> SelectedDistinctValues { get; set; } = new List<object>();

        public NFFilterDescriptorProxy Filter1 { get; set; }

        public NFFilterDescriptorProxy Filter2 { get; set; }

        public FilterCompositionLogicalOperator FieldFilterLogicalOperator { get; set; }
    }

    /// <summary>
    /// One saved filter condition.
    /// </summary>
    public class NFFilterDescriptorProxy
    {
        public FilterOperator Operator { get; set; }

        public object Value { get; set; }

        public bool IsCaseSensitive { get; set; }
    }

    /// <summary>
    /// One saved sort column.
    /// </summary>
    public class NFSortDescriptorProxy
    {
        public string ColumnUniqueName { get; set; }

        public ListSortDirection SortDirection { get; set; }
    }
}

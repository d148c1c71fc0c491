/*
 * Declares a query controller with filter-item and sort-item property groups, each holding an Ok
 * flag, expression and title, where sort adds Ascending. It also has Initialize and a
 * bool-returning refresh of a query result node.
 */
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFQueryController
    {
        bool QueryFilterItemOk { get; set; }
        string QueryFilterItemExpression { get; set; }
        string QueryFilterItemTitle { get; set; }

        bool QuerySortItemOk { get; set; }
        string QuerySortItemExpression { get; set; }
        string QuerySortItemTitle { get; set; }
        bool QuerySortItemAscending { get; set; }

        void Initialize();

        bool RefreshQueryResult(NFTreeNodeViewModel QueryResultNode);
    }
}

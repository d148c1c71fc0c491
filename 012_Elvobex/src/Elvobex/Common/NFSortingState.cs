/*
 * Names the three sorting states: none, ascending and descending.
 */
namespace Elvobex.Common
{
    public enum NFSortingState
    {
        None,
        Ascending,
        Descending
    }
}

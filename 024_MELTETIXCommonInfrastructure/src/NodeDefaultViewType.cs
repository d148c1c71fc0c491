/*
 * Default view for a node; ItemList is 0 and so is the default value.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum NodeDefaultViewType
    {
        ItemList,
        Relation
    }
}

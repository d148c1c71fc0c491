/*
 * Kinds of link between graph nodes; Unknown, 0, is the default value.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum GraphLinkType
    {
        Unknown = 0,
        ParentChild = 1,
        Link = 2,
        Hyperlink = 3,
        SyncGroup = 4,
        Attached = 5
    }
}

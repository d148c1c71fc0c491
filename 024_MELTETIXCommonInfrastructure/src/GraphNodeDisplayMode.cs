/*
 * Node sizes spaced by 10, from Small at 10 to Large at 30, so the default value 0 matches none.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum GraphNodeDisplayMode
    {
        Small = 10,
        Medium = 20,
        Large = 30,
    }
}

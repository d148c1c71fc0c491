/*
 * Unknown is -1, so an unset value reads as NodeExtension, not Unknown.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum CustomEntityType
    {
        Unknown = -1,
        NodeExtension = 0,
        Visualization = 5,
        Settings = 10,
    }
}

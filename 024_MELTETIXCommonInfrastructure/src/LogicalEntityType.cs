/*
 * Logical entity kinds: None is defined as Unknown + 1, which gives Unknown -1 and None 0, the
 * default value.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum LogicalEntityType
    {
        Unknown = -1,
        None = LogicalEntityType.Unknown + 1
    }
}

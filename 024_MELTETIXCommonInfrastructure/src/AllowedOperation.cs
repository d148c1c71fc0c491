/*
 * Operation permissions numbered as powers of two; All is 1, not Read, Write and Delete combined.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum AllowedOperation
    {
        None = 0,
        All = 1,
        Read = 2,
        Write = 4,
        Delete = 8,
    }
}

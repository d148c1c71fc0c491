/*
 * Attach actions numbered as powers of two, with Unknown as 0.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum AttachAction
    {
        Unknown = 0,
        AttachBox = 1,
        ToList = 2,
        ToStructure = 4,
        ToProject = 8
    }
}

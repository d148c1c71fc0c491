/*
 * Lists two database structure checks with explicit values 2 and 4.
 */
using Elvobex.Common;

namespace Elvobex.Client.Core.DomainModelExtensions
{
    public enum ProjectStructureChecks
    {
        DbOrphanedNoded = 2,
        DbSortOrder = 4,
    }
}

/*
 * Relation column kinds; Default is 0 and Standard is 1.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum RelationColumnType
    {
        Default,
        Standard
    }
}

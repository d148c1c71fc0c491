/*
 * Lowercase field codes for query filters.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct QueryFilterItemCode
    {
        /// <summary>
        /// Title, Remarks and ReferencedOn use the same strings as in QuerySortItemCode.
        /// </summary>
        public const string Title = "title";
        public const string Remarks = "remarks";
        public const string ReferencedOn = "referencedon";
        public const string Tag = "tag";
        public const string Status = "status";
        public const string Type = "type";
    }
}

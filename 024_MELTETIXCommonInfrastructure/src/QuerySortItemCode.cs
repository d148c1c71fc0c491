/*
 * Lowercase field codes for sorting query results.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct QuerySortItemCode
    {
        public const string Title = "title";
        public const string Remarks = "remarks";
        public const string ReferencedOn = "referencedon";
        /// <summary>
        /// Unlike the plain field codes, the two tag codes begin with "__" and end with a colon.
        /// </summary>
        public const string TagAbc = "__tag_abc:";
        public const string TagSortIndex = "__sortindex:";
    }
}

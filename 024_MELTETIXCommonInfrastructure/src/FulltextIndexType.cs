/*
 * Keys for full-text index engines; the only one is dtSearch.
 */
namespace MELTETIX.Common.Infrastructure
{
	public struct FulltextIndexType
	{
		public const string DtSearch = "DtSearch";
	}
}

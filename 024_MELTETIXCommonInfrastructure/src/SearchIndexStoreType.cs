/*
 * Search index storage; InMemory is 0 and so is the default.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum SearchIndexStoreType
    {
        InMemory,
        DtSearch
    }
}

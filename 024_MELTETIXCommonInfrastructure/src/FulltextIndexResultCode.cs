/*
 * Result codes of an indexing or search call. They match ExportResultCode except for
 * SearchLimitReached = 4.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum FulltextIndexResultCode
    {
        Ok = 0,
        Error = 1,
        OtherException = 2,
        NotFound = 3,
        SearchLimitReached = 4,
        Aborted = 100,
        UnknownType = -1
    }
}

/*
 * Result codes of an export. They use the same numbers as FulltextIndexResultCode, which adds
 * SearchLimitReached = 4.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum ExportResultCode
    {
        Ok = 0,
        Error = 1,
        OtherException = 2,
        NotFound = 3,
        Aborted = 100,
        UnknownType = -1
    }
}

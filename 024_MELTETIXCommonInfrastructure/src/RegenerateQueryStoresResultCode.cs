/*
 * Outcome codes for regenerating query stores, with the same numbers as JobResultCode.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum RegenerateQueryStoresResultCode
    {
        Ok = 0,
        Error = 1,
        OtherException = 2,
        NotFound = 3,
        Aborted = 100,
        UnknownType = -1
    }
}

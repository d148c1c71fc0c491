/*
 * Query outcomes 0–2, then 4, 9 and 10; 3 and 5–8 have no member.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum QueryResult
    {
        Ok,
        NotFound,
        Unauthorized,
        OtherException = 4,
        Aborted = 9,
        Unknown = 10
    }
}

/*
 * Job outcome codes: 0–3 for ordinary results, 100 for an abort and -1 for an unrecognised type.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum JobResultCode
    {
        Ok = 0,
        Error = 1,
        OtherException = 2,
        NotFound = 3,
        Aborted = 100,
        UnknownType = -1
    }
}

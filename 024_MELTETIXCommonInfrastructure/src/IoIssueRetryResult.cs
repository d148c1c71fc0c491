/*
 * Retry decisions: Continue, Retry and Exit are 0–2, and None and ItemOk carry on the numbering at
 * 3 and 4.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum IoIssueRetryResult
    {
        Continue,
        Retry,
        Exit,
        None = 3,
        ItemOk = 4
    }
}

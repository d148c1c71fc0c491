/*
 * Delete outcomes; Deleted is 0, so an unset value reads as Deleted.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum DeleteResultType
    {
        NoSuccess = -1,
        Deleted = 0,
        Error = 3,
        NotAuthorized = 5,
        NotFound = 10,
        IoError = 20,
    }
}

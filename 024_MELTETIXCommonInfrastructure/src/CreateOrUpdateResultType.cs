/*
 * Outcome of a create or update. The numbers differ from CreateUpdateResultType, where Created is
 * 1, not 2, so casting between the two enums mixes up outcomes.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum CreateOrUpdateResultType
    {
        None = 0,
        NothingChanged = 1,
        Created = 2,
        Updated = 3,
        DoesExist = 4,
        DoesNotExist = 5,
        Error= 6,
        EntityNotFound = 9,
        GetParentNotSuccessful = 10,
        UpdateParentNotSuccessful = 11,
        IoError = 20
    }
}

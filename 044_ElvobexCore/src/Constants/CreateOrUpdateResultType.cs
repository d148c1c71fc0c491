namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the result of a create or update operation.
    /// </summary>
    public enum CreateOrUpdateResultType
    {
        /// <summary>
        /// Undefined result, no call to actor system.
        /// </summary>
        None = 0,

        /// <summary>
        /// Nothing was changed.
        /// </summary>
        NothingChanged = 1,

        /// <summary>
        /// Created.
        /// </summary>
        Created = 2,

        /// <summary>
        /// Updated.
        /// </summary>
        Updated = 3,

        /// <summary>
        /// Cannot create, Test for Existency return true.
        /// </summary>
        DoesExist = 4,

        /// <summary>
        /// Cannot update, entity not found.
        /// </summary>
        DoesNotExist = 5,

        /// <summary>
        /// Operation ended with an error.
        /// </summary>
        Error = 6,

        /// <summary>
        /// Is used for a failing check during recursion.
        /// </summary>
        EntityNotFound = 9,

        /// <summary>
        /// Could not load ancestors recursively.
        /// </summary>
        GetParentNotSuccessful = 10,

        /// <summary>
        /// Could not update ancestors recursively.
        /// </summary>
        UpdateParentNotSuccessful = 11,

        /// <summary>
        /// Is used for an IO exception.
        /// </summary>
        IoError = 20
    }
}

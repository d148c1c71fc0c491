/*
 * Save outcomes with 18 distinct numbers, 0–17, plus several alias names.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum SaveResult
    {
        Ok = 0,
        ParentMissing = 1,
        CascadingDeleteNotPossible = 2,
        Concurrency = 3,
        OtherException = 4,
        UnknownType = 5,
        NoSuccess = 6,
        RefreshedFromServer = 7,
        NotAuthorized = 8,
        Unknown = 9,
        /// <summary>
        /// Success, SuccessfullySaved and SavedOK are 0, Failed is 6, Error is 4 and
        /// ConcurrencyError is 3. They therefore compare equal to Ok, NoSuccess, OtherException and
        /// Concurrency, and ToString on one of these values may return any of its names.
        /// </summary>
        Success = Ok,
        SuccessfullySaved = Ok,
        SavedOK = Ok,
        SuccessfullyUnchanged = 10,
        SavedRetry = 11,
        Failed = NoSuccess,
        SaveFail = 12,
        Error = OtherException,
        /// <summary>
        /// OtherError (13) and ConcurrencyConflict (14) are new values, not aliases of Error or
        /// ConcurrencyError.
        /// </summary>
        OtherError = 13,
        ConcurrencyError = Concurrency,
        ConcurrencyConflict = 14,
        ConditionalConcurrencyFailed = 15,
        ErrorConditionsOccurred = 16,
        CommunicationFailed = 17
    }
}

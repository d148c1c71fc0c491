/*
 * Holds the outcome of a save request with its transaction id. The parameterless constructor
 * explicitly sets Result to SaveResult.Unknown and leaves TransactionId at Guid.Empty.
 */
using System;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.DataServices
{
    public class SaveOperationResult
    {
        public SaveOperationResult()
        {
            Result = SaveResult.Unknown;
        }
        
        public SaveOperationResult(SaveResult result, Guid transactionId)
        {
            Result = result;
            TransactionId = transactionId;
        }

        public SaveResult Result { get; set; }
        public Guid TransactionId { get; set; }
    }
}

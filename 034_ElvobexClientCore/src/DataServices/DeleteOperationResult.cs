/*
 * Holds the outcome of a delete request as a DeleteResultType and a transaction id; the
 * parameterless constructor leaves both at their type defaults.
 */
using System;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.DataServices
{
    public class DeleteOperationResult
    {
        public DeleteOperationResult()
        {
        }

        public DeleteOperationResult(DeleteResultType result, Guid transactionId)
        {
            Result = result;
            TransactionId = transactionId;
        }

        public DeleteResultType Result { get; set; }
        public Guid TransactionId { get; set; }
    }
}

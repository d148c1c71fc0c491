/*
 * Holds the outcome of a copy request: a SaveResult, the transaction it belongs to and the id of
 * the new copy, which the two-argument constructor leaves unset.
 */
using System;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.DataServices
{
    public class CopyOperationResult
    {
        public CopyOperationResult()
        {
        }

        public CopyOperationResult(SaveResult result, Guid transactionId)
        {
            Result = result;
            TransactionId = transactionId;
        }

        public Guid CopyId { get; set; }
        public SaveResult Result { get; set; }
        public Guid TransactionId { get; set; }
    }
}

/*
 * Records the outcome of a delete as a list of result types, one free-text message and a
 * transaction id; one constructor generates the transaction id and the other takes it from the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class DeleteResultDto
    {
        /// <summary>
        /// Creates a new instance with a new transaction id
        /// </summary>
        public DeleteResultDto()
        {
            TransactionId = Guid.NewGuid();
            DeleteResultTypes = new List<DeleteResultType>();
        }

        /// <summary>
        /// Creates a new instance with a given transaction id
        /// </summary>
        public DeleteResultDto(Guid transactionId)
        {
            TransactionId = transactionId;
            DeleteResultTypes = new List<DeleteResultType>();
        }

        [DataMember]
        public IList<DeleteResultType> DeleteResultTypes
        {
            get;
            set;
        }

        [DataMember]
        public string Message
        {
            get;
            set;
        }

        [DataMember]
        public Guid TransactionId
        {
            get;
            set;
        }

        public void SetError(Exception exception, string message = "")
        {
            // Each call adds another Error entry and appends to Message instead of replacing it,
            // so two calls leave two entries and both texts joined with no separator; message is
            // used only when exception is null.
            DeleteResultTypes.Add(
                DeleteResultType.Error);
                Message += exception != null ? exception.GetExceptionMessage() : message;
        }
    }
}

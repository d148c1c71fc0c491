/*
 * Collects the outcome of a create or update call as a list of result items, a Guid-to-Guid map
 * and a transaction id, all serialized as data members. Both constructors start with empty
 * collections, so callers can add to them without null checks. They differ only in whether the
 * transaction id is newly generated or supplied. SetError turns an exception or a plain message
 * into one more result item and never removes earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Extensions;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class CreateUpdateResultDto
    {
        /// <summary>
        /// Creates a new instance with a new transaction id
        /// </summary>
        public CreateUpdateResultDto()
        {
            TransactionId = Guid.NewGuid();
            CreateUpdateResultItems = new List<CreateUpdateResultItemDto>();
            IdMap = new Dictionary<Guid, Guid>();
        }

        /// <summary>
        /// Creates a new instance with a given transaction id
        /// </summary>
        public CreateUpdateResultDto(Guid transactionId)
        {
            // Uses the caller's id unchanged, Guid.Empty included.
            TransactionId = transactionId;
            CreateUpdateResultItems = new List<CreateUpdateResultItemDto>();
            IdMap = new Dictionary<Guid, Guid>();
        }

        [DataMember]
        public IList<CreateUpdateResultItemDto> CreateUpdateResultItems
        {
            get;
            set;
        }

        [DataMember]
        public IDictionary<Guid, Guid> IdMap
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
            // If any inner exception of an AggregateException is an IOException, the item becomes
            // IoError with no message, even when other inner exceptions carry text.
            if (exception is AggregateException)
            {
                AggregateException aggregateException = exception as AggregateException;
                if (aggregateException.InnerExceptions.Any(ex => ex is System.IO.IOException))
                {
                    CreateUpdateResultItems.Add(new CreateUpdateResultItemDto
                    {
                        CreateUpdateResultType = CreateUpdateResultType.IoError
                    });
                }
                else
                {
                    // Only the first inner exception, which InnerException returns, supplies the
                    // message; the other inner exceptions are dropped.
                    CreateUpdateResultItems.Add(new CreateUpdateResultItemDto
                    {
                        Message = aggregateException.InnerException.GetExceptionMessage(),
                        CreateUpdateResultType = CreateUpdateResultType.Error
                    });
                }
            }
            else if (exception is System.IO.IOException)
            {
                CreateUpdateResultItems.Add(new CreateUpdateResultItemDto
                {
                    CreateUpdateResultType = CreateUpdateResultType.IoError
                });
            }
            else
            {
                // The message argument is used only when exception is null, and a non-null
                // exception makes it ignored; a null exception reaches this branch because null
                // matches neither type test above.
                CreateUpdateResultItems.Add(new CreateUpdateResultItemDto
                {
                    Message = exception != null ? exception.GetExceptionMessage() : message,
                    CreateUpdateResultType = CreateUpdateResultType.Error
                });
            }
        }
    }
}

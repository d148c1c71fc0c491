/*
 * Holds one result record: a result type, an optional message, an entity id and version, a
 * resource URI and concurrency conflict details. SetError in CreateUpdateResultDto fills only the
 * type and, for Error, the message, so the other members keep their defaults of Guid.Empty, 0 and
 * null.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Common.Dto;
using Newtonsoft.Json;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class CreateUpdateResultItemDto
    {
        [DataMember]
        public ConcurrencyConflictInfoDto ConcurrencyConflictInfo
        {
            get;
            set;
        }

        [DataMember]
        public CreateUpdateResultType CreateUpdateResultType
        {
            get;
            set;
        }

        [DataMember]
        public Guid EntityId
        {
            get;
            set;
        }

        [DataMember]
        public int EntityVersion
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
        public Uri ResourceUri
        {
            get;
            set;
        }
    }
}

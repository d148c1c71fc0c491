/*
 * Client entity DTO with a name and an Enabled flag that the constructor turns on, so new clients
 * start enabled.
 */
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;

namespace MELTETIX.Common.Dto
{
    [DataContract]
    public sealed class ClientDto : EntityDto
    {
        public ClientDto()
        {
            EntityType = EntityType.Client;
            Enabled = true;
        }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public bool Enabled { get; set; }
    }
}

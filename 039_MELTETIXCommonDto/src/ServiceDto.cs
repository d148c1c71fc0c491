/*
 * Describes one service endpoint by name, base URI, a local flag and a realtime hub name, with no
 * logic of its own.
 */
namespace MELTETIX.Common.Dto
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class ServiceDto
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string BaseUri { get; set; }

        [DataMember]
        public bool IsLocal { get; set; }

        [DataMember]
        public string RealtimeServiceHubName { get; set; }
    }
}

/*
 * Carries a concurrency-conflict description across a serialization boundary as a plain data
 * contract with no behavior. Each of its thirteen properties is a public auto-property marked
 * [DataMember], so DataContractSerializer writes and reads all of them. Delta holds Event objects,
 * DeltaEventTypeNames holds strings, and Reason is a bare int rather than an enum.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using Newtonsoft.Json;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Events;

namespace Elvobex.Common.Dto
{
  [DataContract]
  public class ConcurrencyConflictInfoDto
  {
    [DataMember]
    public bool Deleted { get; set; }

    [DataMember]
    public IList<Event> Delta { get; set; }

    [DataMember]
    public IList<string> DeltaEventTypeNames { get; set; }

    [DataMember]
    public Guid EntityId { get; set; }

    [DataMember]
    public EntityType EntityType { get; set; }

    [DataMember]
    public int ExpectedVersion { get; set; }

    [DataMember]
    public string Identity1 { get; set; }

    [DataMember]
    public string Identity2 { get; set; }

    [DataMember]
    public bool JustRefresh { get; set; }

    [DataMember]
    public int NewEntityVersion { get; set; }

    [DataMember]
    public bool NotInEventStore { get; set; }

    [DataMember]
    public int Reason { get; set; }

    [DataMember]
    public Guid RepositoryId { get; set; }
  }
}

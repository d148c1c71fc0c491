/*
 * Groups lists of sync start and end events for serialization; the constructor creates both lists
 * empty, so an instance with no events has empty lists rather than null ones.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Elvobex.Core.Events;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class SynchronizationStatusDto
    {
        public SynchronizationStatusDto()
        {
            SyncStartEvents = new List<SyncStartEvent>();
            SyncEndEvents = new List<SyncEndEvent>();
        }

        [DataMember]
        public IList<SyncEndEvent> SyncEndEvents
        {
            get;
            set;
        }

        [DataMember]
        public IList<SyncStartEvent> SyncStartEvents
        {
            get;
            set;
        }
    }
}

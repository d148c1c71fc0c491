/*
 * Carries two update events, each paired with a repository id, along with a merge event, a sync
 * job id and three boolean flags, all as serializable members with no logic of their own.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using Elvobex.Core.Events;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Core.Dto
{
    [DataContract]
    public class SyncMergeConflictInfoDto
    {
        [DataMember]
        public bool Cancel
        {
            get;
            set;
        }

        /// <summary>
        /// Cancel, Event1Wins and Event2Wins are independent booleans that default to false; this
        /// class does not keep them mutually exclusive.
        /// </summary>
        [DataMember]
        public bool Event1Wins
        {
            get;
            set;
        }

        [DataMember]
        public bool Event2Wins
        {
            get;
            set;
        }

        [DataMember]
        public Event MergeEvent
        {
            get;
            set;
        }

        [DataMember]
        public Guid RepositoryId1
        {
            get;
            set;
        }

        [DataMember]
        public Guid RepositoryId2
        {
            get;
            set;
        }

        [DataMember]
        public Guid SyncJobId
        {
            get;
            set;
        }

        [DataMember]
        public Event UpdateEvent1
        {
            get;
            set;
        }

        [DataMember]
        public Event UpdateEvent2
        {
            get;
            set;
        }
    }
}

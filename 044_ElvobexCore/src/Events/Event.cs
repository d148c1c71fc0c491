/*
 * Defines the base record for domain events: its own Id, the entity and project it concerns,
 * timestamps, host and user, and flags for whatever consumes the event. Derived events pick a
 * constructor: a fresh event gets a comb Id and the current UTC time, a copy keeps the entity data
 * but clears Id, and the full constructor restores every stored field. Equality and hashing use Id
 * alone, while ordering uses Timestamp. UpdateEntityIds rewrites EntityId and the ids inside
 * EntityPath through a shared map, using the path helpers in EventExtensions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.Dto;
using Elvobex.Core.Extensions;

namespace Elvobex.Core.Events
{
    [DataContract]
    public class Event : IEvent, IComparable<Event>, IEquatable<Event>
    {
        /// <summary>
        /// Leaves Id as Guid.Empty and turns both update flags on; everything else keeps its
        /// default, so EntityVersion is 0 here rather than the -1 the third constructor defaults
        /// to.
        /// </summary>
        protected Event()
        {
            this.Id = Guid.Empty;
            this.UpdateSearchIndex = true;
            this.UpdateGraph = true;
        }

        /// <summary>
        /// Copies entity, project, time, host and user fields but not Id, Type, Marker,
        /// IdentityDto, PreviousEntityPath or the other flags; Id becomes Guid.Empty and both
        /// update flags are reset to true whatever the source held.
        /// </summary>
        protected Event(Event @event)
        {
            this.Id = Guid.Empty;
            this.EntityId = @event.EntityId;
            this.EntityType = @event.EntityType;
            this.EntityVersion = @event.EntityVersion;
            this.ProjectId = @event.ProjectId;
            this.Timestamp = @event.Timestamp;
            this.TimestampTicks = @event.TimestampTicks;
            this.LogicalType = @event.LogicalType;
            this.EntityPath = @event.EntityPath;
            this.HostId = @event.HostId;
            this.UserId = @event.UserId;
            this.UpdateSearchIndex = true;
            this.UpdateGraph = true;
        }

        /// <summary>
        /// Builds a new event: Comb stamps the current clock into the last bytes of a new Guid, and
        /// TimestampTicks is taken from the same UtcNow value so the two agree. Type is not set
        /// here; derived classes assign it afterwards. A null identityDto leaves UserId null.
        /// </summary>
        protected Event(Guid projectId,
            Guid entityId,
            EntityType entityType,
            int logicalType = 0,
            string entityPath = "",
            string hostId = "",
            IdentityDto identityDto = null,
            int entityVersion = -1)
        {
            this.Id = Guid.NewGuid().Comb();
            this.Timestamp = DateTimeOffset.UtcNow;
            this.TimestampTicks = Timestamp.Value.Ticks;
            this.EntityPath = entityPath;
            this.ProjectId = projectId;
            this.EntityId = entityId;
            this.EntityType = entityType;
            this.EntityVersion = entityVersion;
            this.LogicalType = logicalType;
            this.HostId = hostId;
            this.UserId = identityDto?.Name;
            this.IdentityDto = identityDto;
            this.UpdateSearchIndex = true;
            this.UpdateGraph = true;
        }

        /// <summary>
        /// Restores an event from stored values, including Id, Type and Marker; identityDto must
        /// not be null, since its Name is read without a null check.
        /// </summary>
        protected Event(Guid id,
            EventType type,
            Guid entityId,
            EntityType entityType,
            int entityVersion,
            Guid projectId,
            DateTimeOffset? timestamp,
            long timestampTicks,
            int logicalType,
            string entityPath,
            string hostId,
            IdentityDto identityDto,
            EventMarker marker)
        {
            this.Id = id;
            this.Type = type;
            this.EntityId = entityId;
            this.EntityType = entityType;
            this.EntityVersion = entityVersion;
            this.ProjectId = projectId;
            this.Timestamp = timestamp;
            this.TimestampTicks = timestampTicks;
            this.LogicalType = logicalType;
            this.EntityPath = entityPath;
            this.HostId = hostId;
            this.UserId = identityDto.Name;
            this.Marker = marker;
            this.IdentityDto = identityDto;
            this.UpdateSearchIndex = true;
            this.UpdateGraph = true;
        }


        [DataMember]
        public bool EntityCudOperation { get; set; }

        [DataMember]
        public Guid EntityId { get; set; }

        [DataMember]
        public string EntityPath { get; set; }

        [DataMember]
        public EntityType EntityType { get; set; }

        [DataMember]
        public int EntityVersion { get; set; }

        [DataMember]
        public string HostId { get; set; }

        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public IdentityDto IdentityDto { get; set; }

        [DataMember]
        public int LogicalType { get; set; }

        [DataMember]
        public EventMarker Marker { get; set; }

        [DataMember]
        public string PreviousEntityPath { get; set; }

        [DataMember]
        public Guid ProjectId { get; set; }

        [DataMember]
        public DateTimeOffset? Timestamp { get; set; }

        [DataMember]
        public long TimestampTicks { get; set; }

        [DataMember]
        public EventType Type { get; protected set; }

        [DataMember]
        public bool UpdateGraph { get; set; }

        [DataMember]
        public bool UpdateSearchIndex { get; set; }

        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public bool WaitForCompleteDenormalization { get; set; }

        /// <summary>
        /// The same reference gives 0 and a null other gives 1; if either side has no Timestamp the
        /// result is 1 whichever side is missing it, otherwise the two timestamps decide.
        /// </summary>
        public int CompareTo(Event other)
        {
            if (this == other)
                return 0;

            if (other == null)
                return 1;

            if (!this.Timestamp.HasValue || !other.Timestamp.HasValue)
                return 1;

            return this.Timestamp.Value.CompareTo(other.Timestamp.Value);
        }

        /// <summary>
        /// Only Event instances are accepted; any other IEvent, or null, throws ArgumentException.
        /// </summary>
        public int CompareTo(IEvent other)
        {
            if (other is Event compareTo)
            {
                return this.CompareTo(compareTo);
            }

            throw new ArgumentException();
        }

        /// <summary>
        /// Equality ignores type and every field but Id, so events still holding Guid.Empty from
        /// the first two constructors all compare equal.
        /// </summary>
        public bool Equals(Event other)
        {
            if (other == null) return false;

            return this.Id == other.Id;
        }

        public override bool Equals(object obj)
        {
            if (!(obj is Event compareTo))
            {
                return false;
            }

            return this.Id == compareTo.Id;
        }

        /// <summary>
        /// Matches Equals by hashing Id only, so Id must not change while the event is held in a
        /// hash-based collection.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format(
                "\n Eventtype: {0}\n EntityType: {1}\n EntityId: {2}\n EntityVersion: {3}\n Timestamp: {4}",
                this.GetType().Name, this.EntityType, this.EntityId, this.EntityVersion, this.Timestamp);
        }

        public virtual bool TryMerge(Event otherEvent,
            bool createConflicts,
            IList<SyncMergeConflictInfoDto> mergeConflicts)
        {
            mergeConflicts = new List<SyncMergeConflictInfoDto>();
            return false;
        }

        /// <summary>
        /// idMap is shared across calls: an unmapped EntityId gets a new comb Guid added to the
        /// map, so later events for the same old entity get the same new id. Path segment ids are
        /// only rewritten when already in the map. Example: map {A→B}, EntityPath "PJ" + A + "|"
        /// becomes "PJ" + B + "|".
        /// </summary>
        public virtual void UpdateEntityIds(IDictionary<Guid, Guid> idMap)
        {
            if (!idMap.ContainsKey(this.EntityId))
            {
                idMap.Add(this.EntityId, Guid.NewGuid().Comb());
            }

            this.EntityId = idMap[this.EntityId];

            // The path is parsed into a list before any replacement, so rewriting EntityPath
            // inside the loop does not disturb the enumeration.
            foreach (var pathSegment in this.GetPathAsEnumerable().Where(tuple => idMap.ContainsKey(tuple.Item2)))
            {
                this.ReplaceIdInPath(pathSegment.Item2, idMap[pathSegment.Item2]);
            }
        }
    }
}

using System;

namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Domain event describing one change to one entity, including the entity version the change
    /// refers to.
    /// </summary>
    public interface IEvent
    {
        Guid Id { get; set; }
        EventType Type { get; }
        Guid EntityId { get; set; }

        EntityType EntityType { get; set; }

        int EntityVersion { get; set; }

        Guid ProjectId { get; set; }

        DateTimeOffset? Timestamp { get; set; }

        /// <summary>
        /// A copy of the Timestamp value.
        /// Required as the ORM has issues with mapping the DateTimeOffset values.
        /// </summary>
        long TimestampTicks { get; set; }

        int LogicalType { get; set; }

        /// <summary>
        /// In paremt change only: Subject path before move
        /// </summary>
        string PreviousEntityPath { get; set; }
        /// <summary>
        /// Subject path
        /// </summary>
        string EntityPath { get; set; }

        string HostId { get; set; }
        string UserId { get; set; }

        EventMarker Marker { get; set; }

        /// <summary>
        /// When set, the caller waits until denormalization of this event has finished.
        /// </summary>
        bool WaitForCompleteDenormalization { get; set; }
    }
}

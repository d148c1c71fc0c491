/*
 * Holds a referenced point in time with an optional reminder time and duration; all three are
 * nullable and are carried over by the copy constructor or CreateClone.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Core.ValueObjects
{
    [DataContract]
    public sealed class Temporal : ValueObject<Temporal>
    {
        public Temporal()
        {
        }

        public Temporal(DateTimeOffset? referencedOn, DateTimeOffset? remindOn = default(DateTimeOffset?), TimeSpan? timespan = default(TimeSpan?))
        {
            this.ReferencedOn = referencedOn;
            this.RemindOn = remindOn;
            this.TimeSpan = timespan;
        }

        public Temporal(Temporal temporal)
        {
            this.ReferencedOn = temporal.ReferencedOn;
            this.RemindOn = temporal.RemindOn;
            this.TimeSpan = temporal.TimeSpan;
        }

        [DataMember]
        public DateTimeOffset? ReferencedOn { get; set; }

        [DataMember]
        public DateTimeOffset? RemindOn { get; set; }

        [DataMember]
        public TimeSpan? TimeSpan { get; set; }

        public Temporal CreateClone()
        {
            return this.MemberwiseClone() as Temporal;
        }

        /// <summary>
        /// Shows only ReferencedOn, formatted with the current culture, or the literal "NULL" when
        /// it is absent; RemindOn and TimeSpan never appear.
        /// </summary>
        public override string ToString()
        {
            if (this.ReferencedOn != null)
            {
                return this.ReferencedOn.Value.ToString();
            }
            return "NULL";
        }
    }
}

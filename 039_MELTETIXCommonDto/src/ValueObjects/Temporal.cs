/*
 * Holds an optional reference time, an optional reminder time and an optional duration as a sealed
 * value object. All three are nullable, and the class does not check how they relate to each
 * other. Constructors copy values as given, and ToString renders only the reference time.
 */
using System;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools;

namespace MELTETIX.Common.Dto.ValueObjects
{
    [DataContract]
    public sealed class Temporal : ValueObject<Temporal>
    {
        #region Constructors

        public Temporal()
        {
        }

        /// <summary>
        /// Only referencedOn is required, although it may be null. The reminder and duration
        /// default to null.
        /// </summary>
        public Temporal(DateTimeOffset? referencedOn, DateTimeOffset? remindOn = null, TimeSpan? timespan = null)
        {
            this.ReferencedOn = referencedOn;
            this.RemindOn = remindOn;
            this.TimeSpan = timespan;
        }

        /// <summary>
        /// Throws NullReferenceException if temporal is null; all three members are value types, so
        /// the copy is independent.
        /// </summary>
        public Temporal(Temporal temporal)
        {
            this.ReferencedOn = temporal.ReferencedOn;
            this.RemindOn = temporal.RemindOn;
            this.TimeSpan = temporal.TimeSpan;
        }

        #endregion // Constructors

        #region Properties

        [DataMember]
        public DateTimeOffset? ReferencedOn
        {
            get;
            set;
        }

        [DataMember]
        public DateTimeOffset? RemindOn
        {
            get;
            set;
        }

        [DataMember]
        public TimeSpan? TimeSpan
        {
            get;
            set;
        }

        #endregion // Properties

        #region Public methodss

        public Temporal CreateClone()
        {
            return MemberwiseClone() as Temporal;
        }

        /// <summary>
        /// Returns ReferencedOn formatted with DateTimeOffset.ToString, which follows the current
        /// culture, or the literal "NULL" when it is null. RemindOn and TimeSpan never appear in
        /// the result.
        /// </summary>
        public override string ToString()
        {
            if(this.ReferencedOn != null)
            {
                return this.ReferencedOn.Value.ToString();
            }

            return "NULL";
        }

        #endregion // Public methods
    }
}

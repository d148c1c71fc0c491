/*
 * Holds two optional dates and an optional time span as a serializable value object tied to a
 * domain object. Each setter compares using nullable equality, where null equals null and null
 * differs from any value. Only on a difference does it raise the before-change notification, store
 * the value and raise the change notification. CopyFrom transfers the three values through these
 * setters, and CreateClone makes a shallow copy without notifications.
 */
using System;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class TemporalModel : ValueObjectModel, IDisposable
    {
        private bool _Disposed;
        #region Fields

        // Internal data storage

        private DateTime? _ReferencedOn;

        /// <summary>
        /// All three fields start as null, and null is a valid stored value for each.
        /// </summary>
        private DateTime? _RemindOn;

        private TimeSpan? _TimeSpan;

        #endregion

        #region Constructor
        public TemporalModel() : base(null, string.Empty)
        {

        }

        public TemporalModel(DomainObjectModel domainObjectModel, string propertyName) : base(domainObjectModel, propertyName)
        {

        }
        ~TemporalModel()
        {
            Dispose(false);
        }
        #endregion

        #region Properties

        [DataMember]
        public DateTime? ReferencedOn
        {
            get { return _ReferencedOn; }
            set
            {
                if (value != _ReferencedOn)
                {
                    NotifyBeforePropertyChanged("ReferencedOn");
                    _ReferencedOn = value;
                    NotifyPropertyChanged("ReferencedOn");
                }
            }
        }
        [DataMember]
        public DateTime? RemindOn
        {
            get { return _RemindOn; }
            set
            {
                if (value != _RemindOn)
                {
                    NotifyBeforePropertyChanged("RemindOn");
                    _RemindOn = value;
                    NotifyPropertyChanged("RemindOn");
                }
            }
        }
        [DataMember]
        public TimeSpan? TimeSpan
        {
            get { return _TimeSpan; }
            set
            {
                if (value != _TimeSpan)
                {
                    NotifyBeforePropertyChanged("TimeSpan");
                    _TimeSpan = value;
                    NotifyPropertyChanged("TimeSpan");
                }
            }
        }
        #endregion

        #region Methods
        public override void CopyFrom(ValueObjectModel other)
        {
            base.CopyFrom(other);

            // For null or a model of another type only the base copy runs.
            if (other is TemporalModel)
            {
                var temporalModel = other as TemporalModel;
                ReferencedOn = temporalModel.ReferencedOn;
                RemindOn = temporalModel.RemindOn;
                TimeSpan = temporalModel.TimeSpan;
            }
        }

        public TemporalModel CreateClone()
        {
            // MemberwiseClone copies the fields directly, so the clone raises no notifications.
            return this.MemberwiseClone() as TemporalModel;
        }
        #endregion

        #region Cleanup
        /// <summary>
        /// Cleanup Interface implementation 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guarded block is empty, so both disposal paths only mark the instance as disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {

            }

            _Disposed = true;
        }
        #endregion
    }
}

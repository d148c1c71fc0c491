/*
 * Holds a name, type and value string as a value object that declares and raises its own
 * before-change and change events rather than using those of the model base class. Instances tied
 * to a domain object come from CreateInstance, which passes that object's Id and EntityType to the
 * base ValueObject. Setters notify only when the new value differs, and store it unchanged, with
 * no trimming or null handling.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Elvobex.Core.ValueObjects;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class ExternalReferenceModel : ValueObject<ExternalReferenceModel>, IDisposable, INotifyPropertyChanged
    {
        #region Fields

        // Internal data storage
        private string _Name = "";

        private string _Type = "";

        // Internal data storage
        private string _Value = "";
        private bool _Disposed;

        #endregion

        #region Constructor

        public ExternalReferenceModel()
        {
        }

        /// <summary>
        /// The argument is dereferenced while evaluating the base-constructor arguments, so a null
        /// domainObjectModel throws NullReferenceException before any base code runs.
        /// </summary>
        private ExternalReferenceModel(DomainObjectModel domainObjectModel) :
            base(domainObjectModel.Id, domainObjectModel.EntityType)
        {
        }

        #endregion

        #region Finalization

        ~ExternalReferenceModel()
        {
            Dispose(false);
        }

        #endregion

        public static ExternalReferenceModel CreateInstance(DomainObjectModel domainObjectModel)
        {
            return new ExternalReferenceModel(domainObjectModel);
        }

        public ExternalReferenceModel CreateClone()
        {
            // The shallow copy also copies the event delegate fields, so the clone starts with the
            // same BeforePropertyChanged and PropertyChanged subscribers as the original.
            return MemberwiseClone() as ExternalReferenceModel;
        }

        #region Properties

        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // Values are stored as given, so null can be assigned and later returned; the !=
                // comparison on strings is ordinal and case-sensitive.
                if (value != _Name)
                {
                    NotifyBeforePropertyChanged("Name");
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        [DataMember]
        public string Type
        {
            get { return _Type; }
            set
            {
                if (value != _Type)
                {
                    NotifyBeforePropertyChanged("Type");
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        [DataMember]
        public string Value
        {
            get { return _Value; }
            set
            {
                if (value != _Value)
                {
                    NotifyBeforePropertyChanged("Value");
                    _Value = value;
                    NotifyPropertyChanged("Value");
                }
            }
        }

        #endregion

        #region Cleanup

        /// <summary>
        /// Cleanup Interface implementation 
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The guarded block is empty, so disposing, from either Dispose or the finalizer, only
        /// sets the flag; repeated calls change nothing further.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler BeforePropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising when nobody has subscribed; BeforePropertyChanged below
        /// uses the same check and event-argument type.
        /// </summary>
        public void NotifyPropertyChanged(string info) // Public just to enable change notification outside of class
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        protected void NotifyBeforePropertyChanged(string info)
        {
            if (BeforePropertyChanged != null)
            {
                BeforePropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        #endregion
    }
}

/*
 * Holds four free-text values (title, remarks and two text slots) as a serializable value object
 * tied to a domain object through the base class. Each setter first compares the incoming value
 * with the stored one. Only when they differ does it raise the before-change notification, store
 * the trimmed value (null becomes empty) and raise the change notification. CopyFrom pulls all
 * four values from another instance through those setters, so copying raises the same
 * notifications as editing, and disposal only records a flag.
 */
using System;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    /// <summary>
    /// IsReference = true makes DataContractSerializer keep object identity, so an instance reached
    /// twice in a graph is written once and restored as one shared object.
    /// </summary>
    [DataContract(IsReference = true)]
    public class DescriptionModel : ValueObjectModel, IDisposable
    {
        private bool _Disposed;


        #region Fields

        // Internal data storage
        private string _Remarks = "";
        /// <summary>
        /// The fields start as empty strings, but DataContractSerializer creates objects without
        /// running constructors or field initializers, so a field can be null after
        /// deserialization; the getters return empty for that case.
        /// </summary>
        private string _Text1 = "";
        private string _Text2 = "";
        private string _Title = "";

        #endregion

        #region Constructor

        public DescriptionModel()
            : base(null, string.Empty)
        {
            // The fields already hold empty strings, so these assignments equal the stored values
            // and raise no notifications.
            Title = string.Empty;
            Remarks = string.Empty;
            Text1 = string.Empty;
            Text2 = string.Empty;
        }

        public DescriptionModel(DomainObjectModel domainObjectModel, string propertyName)
            : base(domainObjectModel, propertyName)
        {
            Title = string.Empty;
            Remarks = string.Empty;
            Text1 = string.Empty;
            Text2 = string.Empty;
        }
        ~DescriptionModel()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        [DataMember]
        public string Remarks
        {
            get
            {
                if (_Remarks == null)
                    return string.Empty;
                return _Remarks;
            }
            set
            {
                // The raw value is compared before trimming: with "abc" stored, assigning " abc "
                // counts as a change, raises both notifications and stores "abc" again; assigning
                // null while empty is stored also raises them and keeps empty.
                if (value != _Remarks)
                {
                    NotifyBeforePropertyChanged("Remarks");
                    _Remarks = (null != value) ? value.Trim() : string.Empty;
                    NotifyPropertyChanged("Remarks");
                }
            }
        }
        [DataMember]
        public string Text1
        {
            get
            {
                if (_Text1 == null)
                    return string.Empty;
                return _Text1;
            }
            set
            {
                if (value != _Text1)
                {
                    NotifyBeforePropertyChanged("Text1");
                    _Text1 = (null != value) ? value.Trim() : string.Empty;
                    NotifyPropertyChanged("Text1");
                }
            }
        }
        [DataMember]
        public string Text2
        {
            get
            {
                if (_Text2 == null)
                    return string.Empty;
                return _Text2;
            }
            set
            {
                if (value != _Text2)
                {
                    NotifyBeforePropertyChanged("Text2");
                    _Text2 = (null != value) ? value.Trim() : string.Empty;
                    NotifyPropertyChanged("Text2");
                }
            }
        }
        [DataMember]
        public string Title
        {
            get
            {
                if (_Title == null)
                    return string.Empty;
                return _Title;
            }
            set
            {
                if (value != _Title)
                {
                    NotifyBeforePropertyChanged("Title");
                    _Title = (null != value) ? value.Trim() : string.Empty;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        #endregion

        #region Methods

        public override void CopyFrom(ValueObjectModel other)
        {
            base.CopyFrom(other);

            // For null or a model of another type only the base copy runs; otherwise each value
            // goes through its setter, so only differing values are stored and announced.
            if (other is DescriptionModel)
            {
                var descriptionModel = other as DescriptionModel;
                Title = descriptionModel.Title;
                Remarks = descriptionModel.Remarks;
                Text1 = descriptionModel.Text1;
                Text2 = descriptionModel.Text2;
            }
        }

        public DescriptionModel CreateClone()
        {
            // MemberwiseClone makes a shallow copy without calling a constructor or any setter, so
            // the clone raises no notifications.
            return this.MemberwiseClone() as DescriptionModel;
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
        /// Called with true from Dispose and false from the finalizer; the guarded block is empty,
        /// so either path only marks the instance as disposed.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_Disposed)
            {

            }

            _Disposed = true;
        }
        #endregion
    }
}

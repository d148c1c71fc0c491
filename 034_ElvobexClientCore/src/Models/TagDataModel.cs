/*
 * Holds one tag as a serializable value object tied to a tag model. It carries descriptive strings
 * (name, title, remarks, type, context and context value), a sort index, and separate slots for a
 * string, Guid, long, double, bool, date-time and byte array. Every setter raises the
 * before-change notification, stores the value and raises the change notification only when it
 * detects a difference. How it detects one depends on the type: ordinal equality for strings,
 * value equality for simple types, an element-by-element test for the array and an epsilon test
 * for the double. CopyFrom moves all fourteen values through these setters, so a copy announces
 * only what differs.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace Elvobex.Client.Core.Models
{
    [DataContract(IsReference = true)]
    public class TagDataModel : ValueObjectModel, IDisposable
    {
        #region Fields

        // Internal data storage
        private string _Context = "";
        /// <summary>
        /// String fields start empty and value slots at their defaults, Guid.Empty for the Guid;
        /// after deserialization a string field can be null, and each string getter replaces that
        /// with empty on read.
        /// </summary>
        private string _ContextValue = "";
        private string _Name = "";
        private string _Remarks = "";
        private int _SortIndex;
        private string _Title = "";
        private string _Type = "";
        private byte[] _ValueBlob;
        private bool _ValueBool;
        private DateTime? _ValueDateTime;
        private double _ValueDouble;
        private Guid _ValueGuid = Guid.Empty;
        private long _ValueLong;
        private string _ValueString = "";
        private bool _Disposed;

        #endregion

        #region Constructor

        public TagDataModel() : base(null, string.Empty)
        {
        }

        public TagDataModel(TagModel tagModel, string propertyName) : base(tagModel, propertyName)
        {
        }

        ~TagDataModel()
        {
            Dispose(false);
        }

        #endregion

        #region Properties

        [DataMember]
        public string Context
        {
            get
            {
                if (_Context == null) _Context = "";
                return _Context;
            }
            set
            {
                // Repairing first means a null assignment to an empty value counts as a change and
                // stores null, which the getter later turns back into empty; every string setter
                // here works the same way.
                if (null == _Context) _Context = "";
                if (value != _Context)
                {
                    NotifyBeforePropertyChanged("Context");
                    _Context = value;
                    NotifyPropertyChanged("Context");
                }
            }
        }

        [DataMember]
        public string ContextValue
        {
            get
            {
                if (_ContextValue == null) _ContextValue = "";
                return _ContextValue;
            }
            set
            {
                if (null == _ContextValue) _ContextValue = "";
                if (value != _ContextValue)
                {
                    NotifyBeforePropertyChanged("ContextValue");
                    _ContextValue = value;
                    NotifyPropertyChanged("ContextValue");
                }
            }
        }

        [DataMember]
        public string Name
        {
            get
            {
                if (_Name == null) _Name = "";
                return _Name;
            }
            set
            {
                if (null == _Name) _Name = "";
                if (value != _Name)
                {
                    NotifyBeforePropertyChanged("Name");
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        [DataMember]
        public string Remarks
        {
            get
            {
                if (_Remarks == null) _Remarks = "";
                return _Remarks;
            }
            set
            {
                if (null == _Remarks) _Remarks = "";
                if (value != _Remarks)
                {
                    NotifyBeforePropertyChanged("Remarks");
                    _Remarks = value;
                    NotifyPropertyChanged("Remarks");
                }
            }
        }

        [DataMember]
        public int SortIndex
        {
            get { return _SortIndex; }
            set
            {
                if (value != _SortIndex)
                {
                    NotifyBeforePropertyChanged("SortIndex");
                    _SortIndex = value;
                    NotifyPropertyChanged("SortIndex");
                }
            }
        }

        [DataMember]
        public string Title
        {
            get
            {
                if (_Title == null) _Title = "";
                return _Title;
            }
            set
            {
                if (null == _Title) _Title = "";
                if (value != _Title)
                {
                    NotifyBeforePropertyChanged("Title");
                    _Title = value;
                    NotifyPropertyChanged("Title");
                }
            }
        }

        [DataMember]
        public string Type
        {
            get
            {
                if (_Type == null) _Type = "";
                return _Type;
            }
            set
            {
                if (null == _Type) _Type = "";
                if (value != _Type)
                {
                    NotifyBeforePropertyChanged("Type");
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }

        [DataMember]
        public byte[] ValueBlob
        {
            get { return _ValueBlob; }
            set
            {
                // Deep compare of the byte arrays
                IStructuralEquatable eq = _ValueBlob;
                // With no array stored, every assignment counts as a change, null included.
                // Otherwise the arrays are compared element by element: stored {1,2} and a new
                // {1,2} are equal, so nothing is raised and the old array instance is kept, while
                // {1,3} or null is stored and announced. The getter hands out the stored array
                // itself, and the setter keeps the caller's array, so later edits to its bytes
                // raise no notification.
                if (null == _ValueBlob || !eq.Equals(value, StructuralComparisons.StructuralEqualityComparer))
                {
                    NotifyBeforePropertyChanged("ValueBlob");
                    _ValueBlob = value;
                    NotifyPropertyChanged("ValueBlob");
                }
            }
        }

        [DataMember]
        public bool ValueBool
        {
            get { return _ValueBool; }
            set
            {
                if (value != _ValueBool)
                {
                    NotifyBeforePropertyChanged("ValueBool");
                    _ValueBool = value;
                    NotifyPropertyChanged("ValueBool");
                }
            }
        }

        [DataMember]
        public DateTime? ValueDateTime
        {
            get { return _ValueDateTime; }
            set
            {
                // Nullable comparison: null equals null, and null differs from any date-time.
                if (value != _ValueDateTime)
                {
                    NotifyBeforePropertyChanged("ValueDateTime");
                    _ValueDateTime = value;
                    NotifyPropertyChanged("ValueDateTime");
                }
            }
        }

        [DataMember]
        public double ValueDouble
        {
            get { return _ValueDouble; }
            set
            {
                // double.Epsilon is the smallest positive double, so any nonzero difference
                // counts: going from 1.0 to 1.0000001 raises both notifications.
                if (Math.Abs(value - _ValueDouble) > double.Epsilon)
                {
                    NotifyBeforePropertyChanged("ValueDouble");
                    _ValueDouble = value;
                    NotifyPropertyChanged("ValueDouble");
                }
            }
        }

        [DataMember]
        public Guid ValueGuid
        {
            get { return _ValueGuid; }
            set
            {
                if (value != _ValueGuid)
                {
                    NotifyBeforePropertyChanged("ValueGuid");
                    _ValueGuid = value;
                    NotifyPropertyChanged("ValueGuid");
                }
            }
        }

        [DataMember]
        public long ValueLong
        {
            get { return _ValueLong; }
            set
            {
                if (value != _ValueLong)
                {
                    NotifyBeforePropertyChanged("ValueLong");
                    _ValueLong = value;
                    NotifyPropertyChanged("ValueLong");
                }
            }
        }

        [DataMember]
        public string ValueString
        {
            get
            {
                if (_ValueString == null) _ValueString = "";
                return _ValueString;
            }
            set
            {
                if (null == _ValueString) _ValueString = "";
                if (value != _ValueString)
                {
                    NotifyBeforePropertyChanged("ValueString");
                    _ValueString = value;
                    NotifyPropertyChanged("ValueString");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Creates a copy of the current <see cref="ValueObject"/> type.
        /// </summary>
        /// <remarks>
        /// Copies all properties from the other object into the current object, effectively cloning the other object into the current object.
        /// <para/>
        /// This method is very useful if the current object needs to retain some values from the older version of the object, after the object has been updated from some source (such as the cache or the database).
        /// </remarks>
        /// <param name="other">The other <see cref="ValueObject"/> object to copy from into the current object.</param>
        public override void CopyFrom(ValueObjectModel other)
        {
            base.CopyFrom(other);

            if (other is TagDataModel)
            {
                var tagDataModel = other as TagDataModel;
                Title = tagDataModel.Title;
                Remarks = tagDataModel.Remarks;
                Name = tagDataModel.Name;
                SortIndex = tagDataModel.SortIndex;
                Context = tagDataModel.Context;
                ContextValue = tagDataModel.ContextValue;
                Type = tagDataModel.Type;
                ValueString = tagDataModel.ValueString;
                ValueGuid = tagDataModel.ValueGuid;
                ValueLong = tagDataModel.ValueLong;
                ValueDouble = tagDataModel.ValueDouble;
                ValueBool = tagDataModel.ValueBool;
                ValueDateTime = tagDataModel.ValueDateTime;
                // The array is assigned by reference, so after a differing copy both models share
                // one byte array.
                ValueBlob = tagDataModel.ValueBlob;
            }
        }

        public TagDataModel CreateClone()
        {
            // Shallow copy made without setters: no notifications are raised, and the clone shares
            // the ValueBlob array with this instance.
            return MemberwiseClone() as TagDataModel;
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
        /// The guarded block is empty, so Dispose and the finalizer only set the flag.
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

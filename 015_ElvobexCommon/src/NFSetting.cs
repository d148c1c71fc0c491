/*
 * Stores one named setting whose value can be a string, Guid, integer, double, bool, DateTime or
 * byte array. SetValue records the runtime type name in Type and writes the value into the
 * matching typed field, and GetValue reads Type to choose which field to return. Every setter
 * raises BeforePropertyChanged before and PropertyChanged after a real change. Context and
 * ContextValue are plain strings stored beside the value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows;
using System.Collections;
using System.Collections.Generic;

namespace Elvobex.Common
{
    /// <summary>
    /// IsReference = true keeps object identity when the data contract serializer meets the same
    /// setting twice in one graph.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFSetting : IDisposable, INotifyPropertyChanged, IValidatableObject
    {
        private bool _Disposed = false;

        public static NFSetting GetInstance()
        {
            return new NFSetting();
        }

        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;


        // Name
        private string _Name;
        [DataMember]
        public string Name
        {
            get
            {
                return this._Name;
            }
            set
            {
                // The null field is turned into "" before comparing; on a new instance, assigning
                // "" therefore leaves "" stored and raises no events.
                if (this._Name == null)
                {
                    this._Name = "";
                }
                if (value != this._Name)
                {
                    this.NotifyBeforePropertyChanged("Name");
                    this._Name = value;
                    this.NotifyPropertyChanged("Name");
                }
            }
        }

        // Context
        private string _Context;
        [DataMember]
        public string Context
        {
            get
            {
                return this._Context;
            }
            set
            {
                if (this._Context == null)
                {
                    this._Context = "";
                }
                if (value != this._Context)
                {
                    this.NotifyBeforePropertyChanged("Context");
                    this._Context = value;
                    this.NotifyPropertyChanged("Context");
                }
            }
        }

        // ContextValue
        private string _ContextValue;
        [DataMember]
        public string ContextValue
        {
            get
            {
                return this._ContextValue;
            }
            set
            {
                if (this._ContextValue == null)
                {
                    this._ContextValue = "";
                }
                if (value != this._ContextValue)
                {
                    this.NotifyBeforePropertyChanged("ContextValue");
                    this._ContextValue = value;
                    this.NotifyPropertyChanged("ContextValue");
                }
            }
        }

        // Type
        private string _Type;
        [DataMember]
        public string Type
        {
            get
            {
                return this._Type;
            }
            set
            {
                if (this._Type == null)
                {
                    this._Type = "";
                }
                if (value != this._Type)
                {
                    this.NotifyBeforePropertyChanged("Type");
                    this._Type = value;
                    this.NotifyPropertyChanged("Type");
                }
            }
        }

        // ValueString
        private string _ValueString;
        [DataMember]
        public string ValueString
        {
            get
            {
                return this._ValueString;
            }
            set
            {
                if (this._ValueString == null)
                {
                    this._ValueString = "";
                }
                if (value != this._ValueString)
                {
                    this.NotifyBeforePropertyChanged("ValueString");
                    this._ValueString = value;
                    this.NotifyPropertyChanged("ValueString");
                }
            }
        }

        // ValueGuid
        private Guid _ValueGuid = Guid.Empty;
        [DataMember]
        public Guid ValueGuid
        {
            get
            {
                return this._ValueGuid;
            }
            set
            {
                // A Guid equal to the stored one, including Guid.Empty on a new instance, raises
                // no events.
                if (value != this._ValueGuid)
                {
                    this.NotifyBeforePropertyChanged("ValueGuid");
                    this._ValueGuid = value;
                    this.NotifyPropertyChanged("ValueGuid");
                }
            }
        }

        // ValueLong
        private long _ValueLong;
        [DataMember]
        public long ValueLong
        {
            get
            {
                return this._ValueLong;
            }
            set
            {
                // SetValue writes both Int32 and Int64 inputs here, so this one field backs both
                // types.
                if (value != this._ValueLong)
                {
                    this.NotifyBeforePropertyChanged("ValueLong");
                    this._ValueLong = value;
                    this.NotifyPropertyChanged("ValueLong");
                }
            }
        }

        // ValueDouble
        private double _ValueDouble;
        [DataMember]
        public double ValueDouble
        {
            get
            {
                return this._ValueDouble;
            }
            set
            {
                // A change counts only when the difference exceeds double.Epsilon: assigning 1.0
                // over 1.0 raises nothing, while 1.0 over 0.0 raises both events.
                if (Math.Abs(value - this._ValueDouble) > double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble");
                    this._ValueDouble = value;
                    this.NotifyPropertyChanged("ValueDouble");
                }
            }
        }

        // ValueBool
        private bool _ValueBool;
        [DataMember]
        public bool ValueBool
        {
            get
            {
                return this._ValueBool;
            }
            set
            {
                if (value != this._ValueBool)
                {
                    this.NotifyBeforePropertyChanged("ValueBool");
                    this._ValueBool = value;
                    this.NotifyPropertyChanged("ValueBool");
                }
            }
        }

        // ValueDateTime
        private Nullable<DateTime> _ValueDateTime;
        /// <summary>
        /// Nullable, so a new setting reads null here until a DateTime is stored.
        /// </summary>
        [DataMember]
        public Nullable<DateTime> ValueDateTime
        {
            get
            {
                return this._ValueDateTime;
            }
            set
            {
                if (value != this._ValueDateTime)
                {
                    this.NotifyBeforePropertyChanged("ValueDateTime");
                    this._ValueDateTime = value;
                    this.NotifyPropertyChanged("ValueDateTime");
                }
            }
        }

        // ValueBlob
        private Byte[] _ValueBlob;
        [DataMember]
        public Byte[] ValueBlob
        {
            get
            {
                return this._ValueBlob;
            }
            set
            {
                // Arrays are compared element by element, not by reference: assigning a new array
                // holding the same bytes raises nothing. While the stored array is null, any
                // assignment raises both events.
                if (this._ValueBlob == null || !((IStructuralEquatable)this._ValueBlob).Equals(value, StructuralComparisons.StructuralEqualityComparer))
                {
                    this.NotifyBeforePropertyChanged("ValueBlob");
                    this._ValueBlob = value;
                    this.NotifyPropertyChanged("ValueBlob");
                }
            }
        }


        public NFSetting()
        {
        }

        /// <summary>
        /// Name goes through its setter, so the field is normalized to "" before the given name is
        /// stored; a null Value throws from GetType in SetValue.
        /// </summary>
        public NFSetting(string Name, Object Value)
        {
            this.Name = Name;
            SetValue(Value);
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing argument is not consulted; this only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {

            if (!this._Disposed)
            {

            }

            this._Disposed = true;
        }

        #endregion

        /// <summary>
        /// Runs only if Dispose was not called, since Dispose suppresses finalization.
        /// </summary>
        ~NFSetting()
        {
            Dispose(false);
        }

        public void SetValue(object Value)
        {
            // Type gets the full runtime type name, for example "System.Int32" for 5, and GetValue
            // switches on that exact text.
            Type = Value.GetType().ToString();
            if (Value is String) ValueString = (String)Value;
            else if (Value is Guid) ValueGuid = (Guid)Value;
            else if (Value is Int32) ValueLong = (Int32)Value;
            else if (Value is Int64) ValueLong = (Int64)Value;
            else if (Value is Double) ValueDouble = (Double)Value;
            else if (Value is Boolean) ValueBool = (Boolean)Value;
            else if (Value is DateTime) ValueDateTime = (DateTime)Value;
            else if (Value is Byte[])
            {
                // Type is overwritten with "Blob" for byte arrays, matching the case GetValue
                // checks instead of "System.Byte[]".
                Type = "Blob";
                ValueBlob = (Byte[])Value;
            }
            else ValueString = Value.ToString();
        }

        /// <summary>
        /// Only the field named by Type is read; values left in other fields by earlier SetValue
        /// calls are ignored, since SetValue never clears them.
        /// </summary>
        public object GetValue()
        {
            switch(Type)
            {
                case "System.String": return ValueString;
                case "System.Guid": return ValueGuid;
                // Narrows with a plain cast, so the value comes back as an Int32 rather than a
                // long.
                case "System.Int32": return (Int32)ValueLong;
                case "System.Int64": return ValueLong;
                case "System.Double": return ValueDouble;
                case "System.Boolean": return ValueBool;
                // The nullable is boxed, so a stored DateTime returns as a DateTime and an unset
                // one returns null.
                case "System.DateTime": return ValueDateTime;
                case "Blob": return ValueBlob;
                // Also covers a Type that is null or "", as on a new setting, returning
                // ValueString, which is then null.
                default: return ValueString;
            }
        }

		#region Methods

		/// <summary>
		/// Defers to object.ToString, giving the full type name rather than the setting's name or
		/// value.
		/// </summary>
		public override string ToString()
		{
			return base.ToString();
		}


        #endregion
        #region NotifyPropertyChanged

        /// <summary>
        /// Raised before the field is assigned, so handlers can still read the old value through
        /// the property.
        /// </summary>
        protected void NotifyBeforePropertyChanged(string info)
    {
        PropertyChangedEventHandler h = this.BeforePropertyChanged;
        if (h != null)
            h(this, new PropertyChangedEventArgs(info));
    }
    #endregion
        #region INotifyPropertyChanged Members

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Public, so callers can raise a change notification for any property name without
        /// changing a value.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
                            if (PropertyChanged != null)
                 {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                 }
            }
        #endregion

        /// <summary>
        /// Yields no results, so validation of a setting always passes.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            yield break;
        }
    }
}

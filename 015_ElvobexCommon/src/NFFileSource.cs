/*
 * Describes one file source: a type string, two addresses, a login with password or an
 * integrated-security flag, and optional small and large images. Each setter raises
 * BeforePropertyChanged before storing and PropertyChanged after, and only when the value really
 * changes. CopyFrom moves another source's settings in through these setters, cloning the image
 * arrays so the two objects never share buffers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Xml.Serialization;
namespace Elvobex.Common
{
    [DataContract(IsReference = true)]
    [Serializable()]
    public class NFFileSource : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Gets the class instance.
        /// </summary>
        /// <returns>The class instance.</returns>
        public static NFFileSource GetInstance()
        {
            // Unlike the category's GetInstance, no defaults are set beyond the field
            // initialisers.
            return new NFFileSource();
        }
        private bool _Disposed = false;
        private string _Type = "";
        private string _UriHomeLogin = "";
        private string _UriFileAccess = "";
        private bool _IntegratedSecurity = false;
        private string _Login = "";
        private string _Password = "";
        /// <summary>
        /// Images start as null here; this class has no placeholder, so readers must expect null.
        /// </summary>
        private byte[] _ImageSmall = null;
        private byte[] _ImageLarge = null;

        /// <summary>
        /// The event's delegate field is marked NonSerialized so attached handlers are left out of
        /// binary serialization.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // The finalizer only calls Dispose(false), so it is not needed after an explicit
            // Dispose.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
        }

        ~NFFileSource()
        {
            Dispose(false);
        }
        #endregion
        [DataMember()]
        public string Type
        {
            // Returns the field as stored, so a null assigned through the setter comes back as
            // null, unlike the category's string getters.
            get { return _Type; }
            set
            {
                // Normalising a null field to "" first means a later null assignment still
                // compares as a change and is stored.
                if (_Type == null) _Type = "";
                if (value != _Type)
                {
                    NotifyBeforePropertyChanged("Type");
                    _Type = value;
                    NotifyPropertyChanged("Type");
                }
            }
        }
        [DataMember()]
        public string UriHomeLogin
        {
            get { return _UriHomeLogin; }
            set
            {
                if (_UriHomeLogin == null) _UriHomeLogin = "";
                if (value != _UriHomeLogin)
                {
                    NotifyBeforePropertyChanged("UriHomeLogin");
                    _UriHomeLogin = value;
                    NotifyPropertyChanged("UriHomeLogin");
                }
            }
        }
        [DataMember()]
        public string UriFileAccess
        {
            get { return _UriFileAccess; }
            set
            {
                if (_UriFileAccess == null) _UriFileAccess = "";
                if (value != _UriFileAccess)
                {
                    NotifyBeforePropertyChanged("UriFileAccess");
                    _UriFileAccess = value;
                    NotifyPropertyChanged("UriFileAccess");
                }
            }
        }
        [DataMember()]
        public bool IntegratedSecurity
        {
            get { return _IntegratedSecurity; }
            set
            {
                // Both events fire only when the flag flips.
                if (value != _IntegratedSecurity)
                {
                    NotifyBeforePropertyChanged("IntegratedSecurity");
                    _IntegratedSecurity = value;
                    NotifyPropertyChanged("IntegratedSecurity");
                }
            }
        }
        [DataMember()]
        public string Login
        {
            get { return _Login; }
            set
            {
                if (_Login == null) _Login = "";
                if (value != _Login)
                {
                    NotifyBeforePropertyChanged("Login");
                    _Login = value;
                    NotifyPropertyChanged("Login");
                }
            }
        }
        [DataMember()]
        public string Password
        {
            get { return _Password; }
            set
            {
                if (_Password == null) _Password = "";
                if (value != _Password)
                {
                    NotifyBeforePropertyChanged("Password");
                    _Password = value;
                    NotifyPropertyChanged("Password");
                }
            }
        }
        [XmlIgnore]
        [DataMember()]
        public byte[] ImageSmall
        {
            get { return _ImageSmall; }
            set
            {
                // Contents are compared, not references: assigning a new array with the same bytes
                // raises nothing, while a null current value always counts as a change, even when
                // null is assigned again.
                if (_ImageSmall == null || ((IStructuralEquatable)_ImageSmall).Equals(value, StructuralComparisons.StructuralEqualityComparer) == false)
                {
                    NotifyBeforePropertyChanged("ImageSmall");
                    _ImageSmall = value;
                    NotifyPropertyChanged("ImageSmall");
                }
            }
        }
        [XmlIgnore]
        [DataMember()]
        public byte[] ImageLarge
        {
            get { return _ImageLarge; }
            set
            {
                // Same rule as ImageSmall: equal contents are skipped, and a null stored image
                // always lets the assignment through.
                if (_ImageLarge == null || ((IStructuralEquatable)_ImageLarge).Equals(value, StructuralComparisons.StructuralEqualityComparer) == false)
                {
                    NotifyBeforePropertyChanged("ImageLarge");
                    _ImageLarge = value;
                    NotifyPropertyChanged("ImageLarge");
                }
            }
        }
        /// <summary>
        /// Copies the properties of another file source to this file source.
        /// </summary>
        /// <param name="FileSource">The source file source.</param>
        public void CopyFrom(NFFileSource FileSource)
        {
            // Every value passes through its setter, so only values that differ raise events on
            // this object.
            this.Type = FileSource.Type;
            this.UriHomeLogin = FileSource.UriHomeLogin;
            this.UriFileAccess = FileSource.UriFileAccess;
            this.IntegratedSecurity = FileSource.IntegratedSecurity;
            this.Login = FileSource.Login;
            this.Password = FileSource.Password;
            // A null source image leaves this source's image as it was instead of clearing it.
            if (FileSource.ImageSmall != null)
            {
                // The clone gives this object its own array; the setter then compares its contents
                // with the current image.
                this.ImageSmall = FileSource.ImageSmall.Clone() as byte[];
            }
            if (FileSource.ImageLarge != null)
            {
                this.ImageLarge = FileSource.ImageLarge.Clone() as byte[];
            }
        }
        public override string ToString()
        {
            return base.ToString();
        }

        protected void NotifyBeforePropertyChanged(string info)
        {
            // Raises nothing when no handler is attached.
            if (BeforePropertyChanged != null)
            {
                BeforePropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
        /// <summary>
        /// Called if the property of this object has changed
        /// </summary>
        /// <param name="info">The properties name</param>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Public, so outside code can raise PropertyChanged for this source.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }
    }
}

/*
 * Holds one authorization entry as a serializable value object: a subject, a role, a credential, a
 * type and an integer of allowed operations. It declares its own BeforePropertyChanged and
 * PropertyChanged events. Each setter compares with the stored value and, only on a change, raises
 * BeforePropertyChanged, stores the value, then raises PropertyChanged. Instances come either from
 * the public parameterless constructor or from CreateInstance, which passes a domain object's Id
 * and EntityType to the ValueObject base. AuthorizationTypeName turns Type into a display label
 * and is not serialized.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using Elvobex.Core.ValueObjects;

namespace Elvobex.Client.Core.Models
{
	[DataContract(IsReference = true)]
	public class AuthorizationModel : ValueObject<AuthorizationModel>, IDisposable, INotifyPropertyChanged
	{
        /// <summary>
        /// A plain integer compared numerically; the setter places no limits on it.
        /// </summary>
        private int _AllowedOperations;

        private bool _Disposed;

        private AuthorizationType _Type;

        private string _Credential = "";

        private string _Role = "";

        private string _Subject = "";

        [DataMember]
        public int AllowedOperations
        {
            get
            {
                return this._AllowedOperations;
            }
            set
            {
                if (value != _AllowedOperations)
                {
                    NotifyBeforePropertyChanged("AllowedOperations");
                    _AllowedOperations = value;
                    NotifyPropertyChanged("AllowedOperations");
                }
            }
        }

        [IgnoreDataMember]
        public string AuthorizationTypeName
        {
            get
            {
                // Maps each listed AuthorizationType to a fixed display label. Any value outside
                // the four cases, such as a cast integer, falls to the default label.
                switch (Type)
                {
                case AuthorizationType.Owner:
                    return "Besitzer";
                case AuthorizationType.User:
                    return "Benutzer";
                case AuthorizationType.Guest:
                    return "Gast";
                case AuthorizationType.Undefined:
                    return "Ohne";
                default:
                    return "*Unbekannt*";
                }
            }
        }

        [DataMember]
        public string Credential
        {
            get
            {
                return this._Credential ?? string.Empty;
            }
            set
            {
                // Unlike the model classes, these string setters do not normalise a null field
                // first. Field "" and value null: the two differ, so both events fire and null is
                // stored, while the getter returns "". Field null and value null compare equal, so
                // nothing is raised.
                if (value != _Credential)
                {
                    NotifyBeforePropertyChanged("Credential");
                    _Credential = value;
                    NotifyPropertyChanged("Credential");
                }
            }
        }

        [DataMember]
        public string Role
        {
            get
            {
                return this._Role ?? string.Empty;
            }
            set
            {
                if (value != _Role)
                {
                    NotifyBeforePropertyChanged("Role");
                    _Role = value;
                    NotifyPropertyChanged("Role");
                }
            }
        }

        [DataMember]
        public string Subject
        {
            get
            {
                return this._Subject ?? string.Empty;
            }
            set
            {
                if (value != _Subject)
                {
                    NotifyBeforePropertyChanged("Subject");
                    _Subject = value;
                    NotifyPropertyChanged("Subject");
                }
            }
        }

        [DataMember]
        public AuthorizationType Type
        {
            get
            {
                return this._Type;
            }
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

        /// <summary>
        /// Dereferences domainObjectModel for Id and EntityType, so a null argument throws
        /// NullReferenceException.
        /// </summary>
        public static AuthorizationModel CreateInstance(DomainObjectModel domainObjectModel)
		{
			return new AuthorizationModel(domainObjectModel);
		}

        public AuthorizationModel()
        {
        }

        /// <summary>
        /// Private, so the only way to build an instance tied to a domain object is CreateInstance.
        /// </summary>
        private AuthorizationModel(DomainObjectModel domainObjectModel) : base(domainObjectModel.Id, domainObjectModel.EntityType)
		{
		}

		public AuthorizationModel CreateClone()
		{
			// Shallow copy. The event fields are copied too, so the clone starts with the same
			// subscribers as the original, and no notifications are raised.
			return base.MemberwiseClone() as AuthorizationModel;
		}

		public void Dispose()
		{
			Dispose(true);
            GC.SuppressFinalize(this);
		}

		public void Modified()
		{
		}

		/// <summary>
		/// Public, so code outside the class can raise PropertyChanged too. With no subscribers the
		/// null-conditional call does nothing.
		/// </summary>
		public void NotifyPropertyChanged(string info)
		{
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

		public override string ToString()
		{
			return base.ToString();
		}

		protected virtual void Dispose(bool disposing)
		{
			bool flag = !this._Disposed;
			if (!flag)
			{
			}
			this._Disposed = true;
		}

		~AuthorizationModel()
		{
			Dispose(false);
		}

        /// <summary>
        /// Raised before the field is assigned, so handlers still read the old value through the
        /// getter.
        /// </summary>
        public event PropertyChangedEventHandler BeforePropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Protected, unlike NotifyPropertyChanged, so only this class and subclasses raise the
        /// before-change event.
        /// </summary>
        protected void NotifyBeforePropertyChanged(string info)
        {
            BeforePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }
    }
}

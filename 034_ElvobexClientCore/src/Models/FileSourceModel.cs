/*
 * Holds the settings of one file source (a type, two URIs, login, password, an integrated-security
 * flag and two images) as a data contract that keeps object references. Each setter compares the
 * new value with the current one and, only on a change, raises BeforePropertyChanged, stores the
 * value, then raises PropertyChanged. CopyFrom goes through those setters, so copying raises the
 * same pair of events for every value that differs. Disposal releases nothing and only marks the
 * instance.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;
using System.Xml.Serialization;

namespace Elvobex.Client.Core.Models
{
	[DataContract(IsReference = true)]
	public class FileSourceModel : IDisposable, INotifyPropertyChanged
	{
		private byte[] _ImageLarge = null;
		private byte[] _ImageSmall = null;
		private bool _IntegratedSecurity = false;
		private string _Login = "";
		private string _Password = "";
		private string _Type = "";
		private string _UriFileAccess = "";
		private string _UriHomeLogin = "";
		private bool _Disposed = false;

		/// <summary>
		/// Raised before the field is assigned, so a handler still reads the old value through the
		/// getter; PropertyChanged follows after the assignment.
		/// </summary>
		public event PropertyChangedEventHandler BeforePropertyChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		[XmlIgnore]
		[DataMember]
		public byte[] ImageLarge
		{
			get
			{
				return _ImageLarge;
			}
			set
			{
				// Arrays are compared element by element, so assigning a new array with the same
				// bytes, e.g. {1,2} over {1,2}, raises no events and keeps the old array. While
				// the field is null the comparison is skipped, so any assignment, even null,
				// counts as a change.
				if (_ImageLarge != null && ((IStructuralEquatable)_ImageLarge).Equals(value, StructuralComparisons.StructuralEqualityComparer))
				{
					;
				}
				else
				{
					NotifyBeforePropertyChanged("ImageLarge");
					_ImageLarge = value;
					NotifyPropertyChanged("ImageLarge");
				}
			}
		}

		[XmlIgnore]
		[DataMember]
		public byte[] ImageSmall
		{
			get
			{
				return _ImageSmall;
			}
			set
			{
				if (_ImageSmall != null && ((IStructuralEquatable)_ImageSmall).Equals(value, StructuralComparisons.StructuralEqualityComparer))
				{
					;
				}
				else
				{
					NotifyBeforePropertyChanged("ImageSmall");
					_ImageSmall = value;
					NotifyPropertyChanged("ImageSmall");
				}
			}
		}

		[DataMember]
		public bool IntegratedSecurity
		{
			get
			{
				return _IntegratedSecurity;
			}
			set
			{
				if (value != _IntegratedSecurity)
				{
					NotifyBeforePropertyChanged("IntegratedSecurity");
					_IntegratedSecurity = value;
					NotifyPropertyChanged("IntegratedSecurity");
				}
			}
		}

		[DataMember]
		public string Login
		{
			get
			{
				return _Login;
			}
			set
			{
                // A null field is first turned into an empty string, so assigning "" to it then
                // counts as no change and raises no events. A null value still differs from "" and
                // is stored as null. The other string setters follow the same rule.
                if (_Login == null)
				{
					_Login = "";
				}

				if (value != _Login)
				{
					NotifyBeforePropertyChanged("Login");
					_Login = value;
					NotifyPropertyChanged("Login");
				}
			}
		}

		[DataMember]
		public string Password
		{
			get
			{
				return _Password;
			}
			set
			{
				if (_Password == null)
				{
					_Password = "";
				}

				if (value != _Password)
				{
					NotifyBeforePropertyChanged("Password");
					_Password = value;
					NotifyPropertyChanged("Password");
				}
			}
		}

		[DataMember]
		public string Type
		{
			get
			{
				return _Type;
			}
			set
			{
				if (_Type == null)
				{
					_Type = "";
				}

				if (value != _Type)
				{
					NotifyBeforePropertyChanged("Type");
					_Type = value;
					NotifyPropertyChanged("Type");
				}
			}
		}

		[DataMember]
		public string UriFileAccess
		{
			get
			{
				return _UriFileAccess;
			}
			set
			{
				if (_UriFileAccess == null)
				{
					_UriFileAccess = "";
				}

				if (value != _UriFileAccess)
				{
					NotifyBeforePropertyChanged("UriFileAccess");
					_UriFileAccess = value;
					NotifyPropertyChanged("UriFileAccess");
				}
			}
		}

		[DataMember]
		public string UriHomeLogin
		{
			get
			{
				return _UriHomeLogin;
			}
			set
			{
				if (_UriHomeLogin == null)
				{
					_UriHomeLogin = "";
				}

				if (value != _UriHomeLogin)
				{
					NotifyBeforePropertyChanged("UriHomeLogin");
					_UriHomeLogin = value;
					NotifyPropertyChanged("UriHomeLogin");
				}
			}
		}

		public static FileSourceModel CreateInstance()
		{
			FileSourceModel inst = new FileSourceModel();

			return inst;
		}

		/// <summary>
		/// fileSource must not be null. Strings and the flag are copied as they are. Images are
		/// copied as clones, so the two models don't share arrays, and a null source image leaves
		/// this model's image unchanged instead of clearing it.
		/// </summary>
		public void CopyFrom(FileSourceModel fileSource)
		{
			Type = fileSource.Type;
			UriHomeLogin = fileSource.UriHomeLogin;
			UriFileAccess = fileSource.UriFileAccess;
			IntegratedSecurity = fileSource.IntegratedSecurity;
			Login = fileSource.Login;
			Password = fileSource.Password;

			if (fileSource.ImageSmall != null)
			{
				ImageSmall = fileSource.ImageSmall.Clone() as byte[];
			}

			if (fileSource.ImageLarge != null)
			{
				ImageLarge = fileSource.ImageLarge.Clone() as byte[];
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public void NotifyPropertyChanged(string info)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		/// <summary>
		/// Nothing is released here; both Dispose() and the finalizer end up here, and the method
		/// only records that disposal happened.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
			}

			_Disposed = true;
		}

		protected void NotifyBeforePropertyChanged(string info)
		{
			if (BeforePropertyChanged != null)
			{
				BeforePropertyChanged(this, new PropertyChangedEventArgs(info));
			}
		}

		~FileSourceModel()
		{
			Dispose(false);
		}
	}
}

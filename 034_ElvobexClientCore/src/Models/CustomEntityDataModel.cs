/*
 * Holds a flat, serializable record of generic slots on top of ValueObjectModel: a string key, a
 * long key, and numbered Guid, string, long, double, bool, nullable DateTime, nullable TimeSpan
 * and byte-array values. Every setter follows the same sequence: it compares the incoming value
 * with the backing field, and only when they differ does it call NotifyBeforePropertyChanged,
 * store the value, then call NotifyPropertyChanged with the property's own name. CopyFrom lets the
 * base class copy its part first, then pushes each slot of another instance through these setters,
 * so a bulk copy raises notifications only for slots that actually change. CreateClone makes a
 * shallow copy without any notifications, and the IDisposable members only set a flag and suppress
 * finalization.
 */
using System;
using System.Runtime.Serialization;


namespace Elvobex.Client.Core.Models
{
	//====================================================

	/// <summary>
	/// CustomEntityDataModel entity.
	/// </summary>
	[DataContract(IsReference = true)]
	public class CustomEntityDataModel : ValueObjectModel, IDisposable
	{
		//====================================================

		public CustomEntityDataModel()
			: base(null, string.Empty)
		{
		}

		//------------------------------------------------------

		public CustomEntityDataModel(CustomEntityModel customEntityModel, string propertyName)
			: base(customEntityModel, propertyName)
		{
		}

		//------------------------------------------------------

		~CustomEntityDataModel()
		{
			// Passes false, the usual flag for a finalizer-driven call. Dispose() suppresses
			// finalization, so this line runs only for instances that were never disposed
			// explicitly.
			this.Dispose(false);
		}

		#region Properties

		/// <summary>
		/// Starts as an empty string, but the setter accepts null, so the getter can return null
		/// after a null assignment. DataContractSerializer builds instances without running
		/// constructors or field initializers, so after deserialization this field is null until
		/// the KeyString member is written.
		/// </summary>
		private string _KeyString = "";

		/// <summary>
		/// The data member is on the property, not the field. Serialization reads through the
		/// getter and deserialization writes through the setter, so restoring an object goes
		/// through the change detection and the notification calls below.
		/// </summary>
		[DataMember]
		public string KeyString
		{
			get
			{
				// Returns the field exactly as stored; no null is replaced on the way out.
				return _KeyString;
			}
			set
			{
				// Turns a null field into an empty string before comparing, and raises no
				// notification for it. Example: after KeyString = null the field is null; a later
				// KeyString = "" first makes the field "", then finds the value equal and raises
				// nothing. The field has changed silently from null to empty.
				if (_KeyString == null)
				{
					_KeyString = "";
				}
				// String != is an ordinal, case-sensitive value comparison. Assigning "ABC" over
				// "abc" counts as a change, while an equal string built elsewhere does not.
				// Assigning null over "" counts as a change and stores null.
				if ((value != _KeyString))
				{
					// Runs while the field still holds the old value, so anything reacting to the
					// before-change call sees the previous KeyString.
					this.NotifyBeforePropertyChanged("KeyString");
					// Stores the reference as given. A null is kept here and is only reset to
					// empty at the start of the next assignment.
					_KeyString = value;
					// Runs only after the store, so handlers of this call read the new value. It
					// passes the same name as the before-change call.
					this.NotifyPropertyChanged("KeyString");
				}
			}
		}

		//------------------------------------------------------

		private long _KeyLong;

		/// <summary>
		/// The default is 0 whether the instance came from a constructor or from the serializer, so
		/// a deserialized 0 raises no notification.
		/// </summary>
		[DataMember]
		public long KeyLong
		{
			get
			{
				return _KeyLong;
			}
			set
			{
				// Plain integer equality with no tolerance. Setting KeyLong from 5 to 5 does
				// nothing; setting it from 5 to 6 raises the before-change call, stores 6, then
				// raises the change call.
				if ((value != _KeyLong))
				{
					// If this before-change call throws, the exception leaves the setter before
					// the store. The field keeps its old value and no after-change call is made.
					this.NotifyBeforePropertyChanged("KeyLong");
					_KeyLong = value;
					// If this after-change call throws, the new value has already been stored and
					// stays in place.
					this.NotifyPropertyChanged("KeyLong");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid1 = Guid.Empty;

		/// <summary>
		/// Guid.Empty here equals default(Guid), so the starting value is the same whether the
		/// instance was constructed or deserialized.
		/// </summary>
		[DataMember]
		public Guid Guid1
		{
			get
			{
				return _Guid1;
			}
			set
			{
				// Guid equality compares all 16 bytes, so only a different identifier triggers
				// notifications. Assigning Guid.Empty to a fresh instance raises nothing.
				if ((value != _Guid1))
				{
					this.NotifyBeforePropertyChanged("Guid1");
					_Guid1 = value;
					this.NotifyPropertyChanged("Guid1");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid2 = Guid.Empty;

		/// <summary>
		/// The notification name is a string literal, not nameof, so renaming this property would
		/// leave both calls reporting the old name.
		/// </summary>
		[DataMember]
		public Guid Guid2
		{
			get
			{
				return _Guid2;
			}
			set
			{
				if ((value != _Guid2))
				{
					this.NotifyBeforePropertyChanged("Guid2");
					_Guid2 = value;
					this.NotifyPropertyChanged("Guid2");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid3 = Guid.Empty;

		[DataMember]
		public Guid Guid3
		{
			get
			{
				return _Guid3;
			}
			set
			{
				if ((value != _Guid3))
				{
					this.NotifyBeforePropertyChanged("Guid3");
					_Guid3 = value;
					this.NotifyPropertyChanged("Guid3");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid4 = Guid.Empty;

		[DataMember]
		public Guid Guid4
		{
			get
			{
				return _Guid4;
			}
			set
			{
				if ((value != _Guid4))
				{
					this.NotifyBeforePropertyChanged("Guid4");
					_Guid4 = value;
					this.NotifyPropertyChanged("Guid4");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid5 = Guid.Empty;

		[DataMember]
		public Guid Guid5
		{
			get
			{
				return _Guid5;
			}
			set
			{
				if ((value != _Guid5))
				{
					this.NotifyBeforePropertyChanged("Guid5");
					_Guid5 = value;
					this.NotifyPropertyChanged("Guid5");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid6 = Guid.Empty;

		[DataMember]
		public Guid Guid6
		{
			get
			{
				return _Guid6;
			}
			set
			{
				if ((value != _Guid6))
				{
					this.NotifyBeforePropertyChanged("Guid6");
					_Guid6 = value;
					this.NotifyPropertyChanged("Guid6");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid7 = Guid.Empty;

		[DataMember]
		public Guid Guid7
		{
			get
			{
				return _Guid7;
			}
			set
			{
				if ((value != _Guid7))
				{
					this.NotifyBeforePropertyChanged("Guid7");
					_Guid7 = value;
					this.NotifyPropertyChanged("Guid7");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid8 = Guid.Empty;

		[DataMember]
		public Guid Guid8
		{
			get
			{
				return _Guid8;
			}
			set
			{
				if ((value != _Guid8))
				{
					this.NotifyBeforePropertyChanged("Guid8");
					_Guid8 = value;
					this.NotifyPropertyChanged("Guid8");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid9 = Guid.Empty;

		[DataMember]
		public Guid Guid9
		{
			get
			{
				return _Guid9;
			}
			set
			{
				if ((value != _Guid9))
				{
					this.NotifyBeforePropertyChanged("Guid9");
					_Guid9 = value;
					this.NotifyPropertyChanged("Guid9");
				}
			}
		}

		//------------------------------------------------------

		private Guid _Guid10 = Guid.Empty;

		/// <summary>
		/// Guid10 is the last Guid slot; CopyFrom copies Guid1 through Guid10 in declaration order.
		/// </summary>
		[DataMember]
		public Guid Guid10
		{
			get
			{
				return _Guid10;
			}
			set
			{
				if ((value != _Guid10))
				{
					this.NotifyBeforePropertyChanged("Guid10");
					_Guid10 = value;
					this.NotifyPropertyChanged("Guid10");
				}
			}
		}

		//------------------------------------------------------

		private string _String1 = "";

		[DataMember]
		public string String1
		{
			get
			{
				return _String1;
			}
			set
			{
				// Example of repeated nulls: String1 = null stores null. A second String1 = null
				// first resets the field to "", then sees null != "", raises both calls and stores
				// null again, so each null assignment after the first still notifies.
				if (_String1 == null)
				{
					_String1 = "";
				}
				if ((value != _String1))
				{
					this.NotifyBeforePropertyChanged("String1");
					_String1 = value;
					this.NotifyPropertyChanged("String1");
				}
			}
		}

		//------------------------------------------------------

		private string _String2 = "";

		/// <summary>
		/// No Name is given on the attribute, so the member is serialized under the property name
		/// String2. Renaming the property changes the serialized element name.
		/// </summary>
		[DataMember]
		public string String2
		{
			get
			{
				return _String2;
			}
			set
			{
				if (_String2 == null)
				{
					_String2 = "";
				}
				if ((value != _String2))
				{
					this.NotifyBeforePropertyChanged("String2");
					_String2 = value;
					this.NotifyPropertyChanged("String2");
				}
			}
		}

		//------------------------------------------------------

		private string _String3 = "";

		[DataMember]
		public string String3
		{
			get
			{
				return _String3;
			}
			set
			{
				if (_String3 == null)
				{
					_String3 = "";
				}
				if ((value != _String3))
				{
					this.NotifyBeforePropertyChanged("String3");
					_String3 = value;
					this.NotifyPropertyChanged("String3");
				}
			}
		}

		//------------------------------------------------------

		private string _String4 = "";

		[DataMember]
		public string String4
		{
			get
			{
				return _String4;
			}
			set
			{
				if (_String4 == null)
				{
					_String4 = "";
				}
				if ((value != _String4))
				{
					this.NotifyBeforePropertyChanged("String4");
					_String4 = value;
					this.NotifyPropertyChanged("String4");
				}
			}
		}

		//------------------------------------------------------

		private string _String5 = "";

		[DataMember]
		public string String5
		{
			get
			{
				return _String5;
			}
			set
			{
				if (_String5 == null)
				{
					_String5 = "";
				}
				if ((value != _String5))
				{
					this.NotifyBeforePropertyChanged("String5");
					_String5 = value;
					this.NotifyPropertyChanged("String5");
				}
			}
		}

		//------------------------------------------------------

		private string _String6 = "";

		[DataMember]
		public string String6
		{
			get
			{
				return _String6;
			}
			set
			{
				if (_String6 == null)
				{
					_String6 = "";
				}
				if ((value != _String6))
				{
					this.NotifyBeforePropertyChanged("String6");
					_String6 = value;
					this.NotifyPropertyChanged("String6");
				}
			}
		}

		//------------------------------------------------------

		private string _String7 = "";

		[DataMember]
		public string String7
		{
			get
			{
				return _String7;
			}
			set
			{
				if (_String7 == null)
				{
					_String7 = "";
				}
				if ((value != _String7))
				{
					this.NotifyBeforePropertyChanged("String7");
					_String7 = value;
					this.NotifyPropertyChanged("String7");
				}
			}
		}

		//------------------------------------------------------

		private string _String8 = "";

		[DataMember]
		public string String8
		{
			get
			{
				return _String8;
			}
			set
			{
				if (_String8 == null)
				{
					_String8 = "";
				}
				if ((value != _String8))
				{
					this.NotifyBeforePropertyChanged("String8");
					_String8 = value;
					this.NotifyPropertyChanged("String8");
				}
			}
		}

		//------------------------------------------------------

		private string _String9 = "";

		[DataMember]
		public string String9
		{
			get
			{
				return _String9;
			}
			set
			{
				if (_String9 == null)
				{
					_String9 = "";
				}
				if ((value != _String9))
				{
					this.NotifyBeforePropertyChanged("String9");
					_String9 = value;
					this.NotifyPropertyChanged("String9");
				}
			}
		}

		//------------------------------------------------------

		private string _String10 = "";

		[DataMember]
		public string String10
		{
			get
			{
				return _String10;
			}
			set
			{
				if (_String10 == null)
				{
					_String10 = "";
				}
				if ((value != _String10))
				{
					this.NotifyBeforePropertyChanged("String10");
					_String10 = value;
					this.NotifyPropertyChanged("String10");
				}
			}
		}

		//------------------------------------------------------

		private string _String11 = "";

		[DataMember]
		public string String11
		{
			get
			{
				return _String11;
			}
			set
			{
				if (_String11 == null)
				{
					_String11 = "";
				}
				if ((value != _String11))
				{
					this.NotifyBeforePropertyChanged("String11");
					_String11 = value;
					this.NotifyPropertyChanged("String11");
				}
			}
		}

		//------------------------------------------------------

		private string _String12 = "";

		[DataMember]
		public string String12
		{
			get
			{
				return _String12;
			}
			set
			{
				if (_String12 == null)
				{
					_String12 = "";
				}
				if ((value != _String12))
				{
					this.NotifyBeforePropertyChanged("String12");
					_String12 = value;
					this.NotifyPropertyChanged("String12");
				}
			}
		}

		//------------------------------------------------------

		private string _String13 = "";

		[DataMember]
		public string String13
		{
			get
			{
				return _String13;
			}
			set
			{
				if (_String13 == null)
				{
					_String13 = "";
				}
				if ((value != _String13))
				{
					this.NotifyBeforePropertyChanged("String13");
					_String13 = value;
					this.NotifyPropertyChanged("String13");
				}
			}
		}

		//------------------------------------------------------

		private string _String14 = "";

		[DataMember]
		public string String14
		{
			get
			{
				return _String14;
			}
			set
			{
				if (_String14 == null)
				{
					_String14 = "";
				}
				if ((value != _String14))
				{
					this.NotifyBeforePropertyChanged("String14");
					_String14 = value;
					this.NotifyPropertyChanged("String14");
				}
			}
		}

		//------------------------------------------------------

		private string _String15 = "";

		[DataMember]
		public string String15
		{
			get
			{
				return _String15;
			}
			set
			{
				if (_String15 == null)
				{
					_String15 = "";
				}
				if ((value != _String15))
				{
					this.NotifyBeforePropertyChanged("String15");
					_String15 = value;
					this.NotifyPropertyChanged("String15");
				}
			}
		}

		//------------------------------------------------------

		private string _String16 = "";

		[DataMember]
		public string String16
		{
			get
			{
				return _String16;
			}
			set
			{
				if (_String16 == null)
				{
					_String16 = "";
				}
				if ((value != _String16))
				{
					this.NotifyBeforePropertyChanged("String16");
					_String16 = value;
					this.NotifyPropertyChanged("String16");
				}
			}
		}

		//------------------------------------------------------

		private string _String17 = "";

		[DataMember]
		public string String17
		{
			get
			{
				return _String17;
			}
			set
			{
				if (_String17 == null)
				{
					_String17 = "";
				}
				if ((value != _String17))
				{
					this.NotifyBeforePropertyChanged("String17");
					_String17 = value;
					this.NotifyPropertyChanged("String17");
				}
			}
		}

		//------------------------------------------------------

		private string _String18 = "";

		[DataMember]
		public string String18
		{
			get
			{
				return _String18;
			}
			set
			{
				if (_String18 == null)
				{
					_String18 = "";
				}
				if ((value != _String18))
				{
					this.NotifyBeforePropertyChanged("String18");
					_String18 = value;
					this.NotifyPropertyChanged("String18");
				}
			}
		}

		//------------------------------------------------------

		private string _String19 = "";

		[DataMember]
		public string String19
		{
			get
			{
				return _String19;
			}
			set
			{
				if (_String19 == null)
				{
					_String19 = "";
				}
				if ((value != _String19))
				{
					this.NotifyBeforePropertyChanged("String19");
					_String19 = value;
					this.NotifyPropertyChanged("String19");
				}
			}
		}

		//------------------------------------------------------

		private string _String20 = "";

		[DataMember]
		public string String20
		{
			get
			{
				return _String20;
			}
			set
			{
				if (_String20 == null)
				{
					_String20 = "";
				}
				if ((value != _String20))
				{
					this.NotifyBeforePropertyChanged("String20");
					_String20 = value;
					this.NotifyPropertyChanged("String20");
				}
			}
		}

		//------------------------------------------------------

		private string _String21 = "";

		[DataMember]
		public string String21
		{
			get
			{
				return _String21;
			}
			set
			{
				if (_String21 == null)
				{
					_String21 = "";
				}
				if ((value != _String21))
				{
					this.NotifyBeforePropertyChanged("String21");
					_String21 = value;
					this.NotifyPropertyChanged("String21");
				}
			}
		}

		//------------------------------------------------------

		private string _String22 = "";

		[DataMember]
		public string String22
		{
			get
			{
				return _String22;
			}
			set
			{
				if (_String22 == null)
				{
					_String22 = "";
				}
				if ((value != _String22))
				{
					this.NotifyBeforePropertyChanged("String22");
					_String22 = value;
					this.NotifyPropertyChanged("String22");
				}
			}
		}

		//------------------------------------------------------

		private string _String23 = "";

		[DataMember]
		public string String23
		{
			get
			{
				return _String23;
			}
			set
			{
				if (_String23 == null)
				{
					_String23 = "";
				}
				if ((value != _String23))
				{
					this.NotifyBeforePropertyChanged("String23");
					_String23 = value;
					this.NotifyPropertyChanged("String23");
				}
			}
		}

		//------------------------------------------------------

		private string _String24 = "";

		[DataMember]
		public string String24
		{
			get
			{
				return _String24;
			}
			set
			{
				if (_String24 == null)
				{
					_String24 = "";
				}
				if ((value != _String24))
				{
					this.NotifyBeforePropertyChanged("String24");
					_String24 = value;
					this.NotifyPropertyChanged("String24");
				}
			}
		}

		//------------------------------------------------------

		private string _String25 = "";

		[DataMember]
		public string String25
		{
			get
			{
				return _String25;
			}
			set
			{
				if (_String25 == null)
				{
					_String25 = "";
				}
				if ((value != _String25))
				{
					this.NotifyBeforePropertyChanged("String25");
					_String25 = value;
					this.NotifyPropertyChanged("String25");
				}
			}
		}

		//------------------------------------------------------

		private string _String26 = "";

		[DataMember]
		public string String26
		{
			get
			{
				return _String26;
			}
			set
			{
				if (_String26 == null)
				{
					_String26 = "";
				}
				if ((value != _String26))
				{
					this.NotifyBeforePropertyChanged("String26");
					_String26 = value;
					this.NotifyPropertyChanged("String26");
				}
			}
		}

		//------------------------------------------------------

		private string _String27 = "";

		[DataMember]
		public string String27
		{
			get
			{
				return _String27;
			}
			set
			{
				if (_String27 == null)
				{
					_String27 = "";
				}
				if ((value != _String27))
				{
					this.NotifyBeforePropertyChanged("String27");
					_String27 = value;
					this.NotifyPropertyChanged("String27");
				}
			}
		}

		//------------------------------------------------------

		private string _String28 = "";

		[DataMember]
		public string String28
		{
			get
			{
				return _String28;
			}
			set
			{
				if (_String28 == null)
				{
					_String28 = "";
				}
				if ((value != _String28))
				{
					this.NotifyBeforePropertyChanged("String28");
					_String28 = value;
					this.NotifyPropertyChanged("String28");
				}
			}
		}

		//------------------------------------------------------

		private string _String29 = "";

		[DataMember]
		public string String29
		{
			get
			{
				return _String29;
			}
			set
			{
				if (_String29 == null)
				{
					_String29 = "";
				}
				if ((value != _String29))
				{
					this.NotifyBeforePropertyChanged("String29");
					_String29 = value;
					this.NotifyPropertyChanged("String29");
				}
			}
		}

		//------------------------------------------------------

		private string _String30 = "";

		[DataMember]
		public string String30
		{
			get
			{
				return _String30;
			}
			set
			{
				if (_String30 == null)
				{
					_String30 = "";
				}
				// String30 is the last of the thirty string slots; each follows the same null
				// reset and ordinal comparison.
				if ((value != _String30))
				{
					this.NotifyBeforePropertyChanged("String30");
					_String30 = value;
					this.NotifyPropertyChanged("String30");
				}
			}
		}

		//------------------------------------------------------

		private long _Long1;

		[DataMember]
		public long Long1
		{
			get
			{
				return _Long1;
			}
			set
			{
				// Any difference counts, including sign: -1 to 1 notifies. Unlike the double slots
				// below, there is no tolerance.
				if ((value != _Long1))
				{
					this.NotifyBeforePropertyChanged("Long1");
					_Long1 = value;
					this.NotifyPropertyChanged("Long1");
				}
			}
		}

		//------------------------------------------------------

		private long _Long2;

		[DataMember]
		public long Long2
		{
			get
			{
				return _Long2;
			}
			set
			{
				if ((value != _Long2))
				{
					this.NotifyBeforePropertyChanged("Long2");
					_Long2 = value;
					this.NotifyPropertyChanged("Long2");
				}
			}
		}

		//------------------------------------------------------

		private long _Long3;

		[DataMember]
		public long Long3
		{
			get
			{
				return _Long3;
			}
			set
			{
				if ((value != _Long3))
				{
					this.NotifyBeforePropertyChanged("Long3");
					_Long3 = value;
					this.NotifyPropertyChanged("Long3");
				}
			}
		}

		//------------------------------------------------------

		private long _Long4;

		[DataMember]
		public long Long4
		{
			get
			{
				return _Long4;
			}
			set
			{
				if ((value != _Long4))
				{
					this.NotifyBeforePropertyChanged("Long4");
					_Long4 = value;
					this.NotifyPropertyChanged("Long4");
				}
			}
		}

		//------------------------------------------------------

		private long _Long5;

		[DataMember]
		public long Long5
		{
			get
			{
				return _Long5;
			}
			set
			{
				if ((value != _Long5))
				{
					this.NotifyBeforePropertyChanged("Long5");
					_Long5 = value;
					this.NotifyPropertyChanged("Long5");
				}
			}
		}

		//------------------------------------------------------

		private long _Long6;

		[DataMember]
		public long Long6
		{
			get
			{
				return _Long6;
			}
			set
			{
				if ((value != _Long6))
				{
					this.NotifyBeforePropertyChanged("Long6");
					_Long6 = value;
					this.NotifyPropertyChanged("Long6");
				}
			}
		}

		//------------------------------------------------------

		private long _Long7;

		[DataMember]
		public long Long7
		{
			get
			{
				return _Long7;
			}
			set
			{
				if ((value != _Long7))
				{
					this.NotifyBeforePropertyChanged("Long7");
					_Long7 = value;
					this.NotifyPropertyChanged("Long7");
				}
			}
		}

		//------------------------------------------------------

		private long _Long8;

		[DataMember]
		public long Long8
		{
			get
			{
				return _Long8;
			}
			set
			{
				if ((value != _Long8))
				{
					this.NotifyBeforePropertyChanged("Long8");
					_Long8 = value;
					this.NotifyPropertyChanged("Long8");
				}
			}
		}

		//------------------------------------------------------

		private long _Long9;

		[DataMember]
		public long Long9
		{
			get
			{
				return _Long9;
			}
			set
			{
				if ((value != _Long9))
				{
					this.NotifyBeforePropertyChanged("Long9");
					_Long9 = value;
					this.NotifyPropertyChanged("Long9");
				}
			}
		}

		//------------------------------------------------------

		private long _Long10;

		[DataMember]
		public long Long10
		{
			get
			{
				return _Long10;
			}
			set
			{
				if ((value != _Long10))
				{
					this.NotifyBeforePropertyChanged("Long10");
					_Long10 = value;
					this.NotifyPropertyChanged("Long10");
				}
			}
		}

		//------------------------------------------------------

		private long _Long11;

		[DataMember]
		public long Long11
		{
			get
			{
				return _Long11;
			}
			set
			{
				if ((value != _Long11))
				{
					this.NotifyBeforePropertyChanged("Long11");
					_Long11 = value;
					this.NotifyPropertyChanged("Long11");
				}
			}
		}

		//------------------------------------------------------

		private long _Long12;

		[DataMember]
		public long Long12
		{
			get
			{
				return _Long12;
			}
			set
			{
				if ((value != _Long12))
				{
					this.NotifyBeforePropertyChanged("Long12");
					_Long12 = value;
					this.NotifyPropertyChanged("Long12");
				}
			}
		}

		//------------------------------------------------------

		private long _Long13;

		[DataMember]
		public long Long13
		{
			get
			{
				return _Long13;
			}
			set
			{
				if ((value != _Long13))
				{
					this.NotifyBeforePropertyChanged("Long13");
					_Long13 = value;
					this.NotifyPropertyChanged("Long13");
				}
			}
		}

		//------------------------------------------------------

		private long _Long14;

		[DataMember]
		public long Long14
		{
			get
			{
				return _Long14;
			}
			set
			{
				if ((value != _Long14))
				{
					this.NotifyBeforePropertyChanged("Long14");
					_Long14 = value;
					this.NotifyPropertyChanged("Long14");
				}
			}
		}

		//------------------------------------------------------

		private long _Long15;

		[DataMember]
		public long Long15
		{
			get
			{
				return _Long15;
			}
			set
			{
				if ((value != _Long15))
				{
					this.NotifyBeforePropertyChanged("Long15");
					_Long15 = value;
					this.NotifyPropertyChanged("Long15");
				}
			}
		}

		//------------------------------------------------------

		private long _Long16;

		[DataMember]
		public long Long16
		{
			get
			{
				return _Long16;
			}
			set
			{
				if ((value != _Long16))
				{
					this.NotifyBeforePropertyChanged("Long16");
					_Long16 = value;
					this.NotifyPropertyChanged("Long16");
				}
			}
		}

		//------------------------------------------------------

		private long _Long17;

		[DataMember]
		public long Long17
		{
			get
			{
				return _Long17;
			}
			set
			{
				if ((value != _Long17))
				{
					this.NotifyBeforePropertyChanged("Long17");
					_Long17 = value;
					this.NotifyPropertyChanged("Long17");
				}
			}
		}

		//------------------------------------------------------

		private long _Long18;

		[DataMember]
		public long Long18
		{
			get
			{
				return _Long18;
			}
			set
			{
				if ((value != _Long18))
				{
					this.NotifyBeforePropertyChanged("Long18");
					_Long18 = value;
					this.NotifyPropertyChanged("Long18");
				}
			}
		}

		//------------------------------------------------------

		private long _Long19;

		[DataMember]
		public long Long19
		{
			get
			{
				return _Long19;
			}
			set
			{
				if ((value != _Long19))
				{
					this.NotifyBeforePropertyChanged("Long19");
					_Long19 = value;
					this.NotifyPropertyChanged("Long19");
				}
			}
		}

		//------------------------------------------------------

		private long _Long20;

		[DataMember]
		public long Long20
		{
			get
			{
				return _Long20;
			}
			set
			{
				// Long20 is the last long slot; CopyFrom copies the long slots right after the
				// strings.
				if ((value != _Long20))
				{
					this.NotifyBeforePropertyChanged("Long20");
					_Long20 = value;
					this.NotifyPropertyChanged("Long20");
				}
			}
		}

		//------------------------------------------------------

		private double _Double1;

		[DataMember]
		public double Double1
		{
			get
			{
				return _Double1;
			}
			set
			{
				// double.Epsilon is the smallest positive double (about 4.9e-324), so almost any
				// difference notifies. Example: going from 1.0 to 1.0000000000000002 differs by
				// about 2.2e-16 and raises both calls. Assigning NaN makes the difference NaN and
				// the test false, so the field keeps its value with no notification. The same
				// happens when +Infinity is assigned over +Infinity. Switching between 0.0 and
				// -0.0 differs by zero and is ignored.
				if ((Math.Abs((value - _Double1)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double1");
					_Double1 = value;
					this.NotifyPropertyChanged("Double1");
				}
			}
		}

		//------------------------------------------------------

		private double _Double2;

		[DataMember]
		public double Double2
		{
			get
			{
				return _Double2;
			}
			set
			{
				// A value equal to the stored one passes the test as no change, so writing the
				// same computed result twice raises only one pair of notifications.
				if ((Math.Abs((value - _Double2)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double2");
					_Double2 = value;
					this.NotifyPropertyChanged("Double2");
				}
			}
		}

		//------------------------------------------------------

		private double _Double3;

		[DataMember]
		public double Double3
		{
			get
			{
				return _Double3;
			}
			set
			{
				if ((Math.Abs((value - _Double3)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double3");
					_Double3 = value;
					this.NotifyPropertyChanged("Double3");
				}
			}
		}

		//------------------------------------------------------

		private double _Double4;

		[DataMember]
		public double Double4
		{
			get
			{
				return _Double4;
			}
			set
			{
				if ((Math.Abs((value - _Double4)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double4");
					_Double4 = value;
					this.NotifyPropertyChanged("Double4");
				}
			}
		}

		//------------------------------------------------------

		private double _Double5;

		[DataMember]
		public double Double5
		{
			get
			{
				return _Double5;
			}
			set
			{
				if ((Math.Abs((value - _Double5)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double5");
					_Double5 = value;
					this.NotifyPropertyChanged("Double5");
				}
			}
		}

		//------------------------------------------------------

		private double _Double6;

		[DataMember]
		public double Double6
		{
			get
			{
				return _Double6;
			}
			set
			{
				if ((Math.Abs((value - _Double6)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double6");
					_Double6 = value;
					this.NotifyPropertyChanged("Double6");
				}
			}
		}

		//------------------------------------------------------

		private double _Double7;

		[DataMember]
		public double Double7
		{
			get
			{
				return _Double7;
			}
			set
			{
				if ((Math.Abs((value - _Double7)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double7");
					_Double7 = value;
					this.NotifyPropertyChanged("Double7");
				}
			}
		}

		//------------------------------------------------------

		private double _Double8;

		[DataMember]
		public double Double8
		{
			get
			{
				return _Double8;
			}
			set
			{
				if ((Math.Abs((value - _Double8)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double8");
					_Double8 = value;
					this.NotifyPropertyChanged("Double8");
				}
			}
		}

		//------------------------------------------------------

		private double _Double9;

		[DataMember]
		public double Double9
		{
			get
			{
				return _Double9;
			}
			set
			{
				if ((Math.Abs((value - _Double9)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double9");
					_Double9 = value;
					this.NotifyPropertyChanged("Double9");
				}
			}
		}

		//------------------------------------------------------

		private double _Double10;

		[DataMember]
		public double Double10
		{
			get
			{
				return _Double10;
			}
			set
			{
				if ((Math.Abs((value - _Double10)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double10");
					_Double10 = value;
					this.NotifyPropertyChanged("Double10");
				}
			}
		}

		//------------------------------------------------------

		private double _Double11;

		[DataMember]
		public double Double11
		{
			get
			{
				return _Double11;
			}
			set
			{
				if ((Math.Abs((value - _Double11)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double11");
					_Double11 = value;
					this.NotifyPropertyChanged("Double11");
				}
			}
		}

		//------------------------------------------------------

		private double _Double12;

		[DataMember]
		public double Double12
		{
			get
			{
				return _Double12;
			}
			set
			{
				if ((Math.Abs((value - _Double12)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double12");
					_Double12 = value;
					this.NotifyPropertyChanged("Double12");
				}
			}
		}

		//------------------------------------------------------

		private double _Double13;

		[DataMember]
		public double Double13
		{
			get
			{
				return _Double13;
			}
			set
			{
				if ((Math.Abs((value - _Double13)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double13");
					_Double13 = value;
					this.NotifyPropertyChanged("Double13");
				}
			}
		}

		//------------------------------------------------------

		private double _Double14;

		[DataMember]
		public double Double14
		{
			get
			{
				return _Double14;
			}
			set
			{
				if ((Math.Abs((value - _Double14)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double14");
					_Double14 = value;
					this.NotifyPropertyChanged("Double14");
				}
			}
		}

		//------------------------------------------------------

		private double _Double15;

		[DataMember]
		public double Double15
		{
			get
			{
				return _Double15;
			}
			set
			{
				if ((Math.Abs((value - _Double15)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double15");
					_Double15 = value;
					this.NotifyPropertyChanged("Double15");
				}
			}
		}

		//------------------------------------------------------

		private double _Double16;

		[DataMember]
		public double Double16
		{
			get
			{
				return _Double16;
			}
			set
			{
				if ((Math.Abs((value - _Double16)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double16");
					_Double16 = value;
					this.NotifyPropertyChanged("Double16");
				}
			}
		}

		//------------------------------------------------------

		private double _Double17;

		[DataMember]
		public double Double17
		{
			get
			{
				return _Double17;
			}
			set
			{
				if ((Math.Abs((value - _Double17)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double17");
					_Double17 = value;
					this.NotifyPropertyChanged("Double17");
				}
			}
		}

		//------------------------------------------------------

		private double _Double18;

		[DataMember]
		public double Double18
		{
			get
			{
				return _Double18;
			}
			set
			{
				if ((Math.Abs((value - _Double18)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double18");
					_Double18 = value;
					this.NotifyPropertyChanged("Double18");
				}
			}
		}

		//------------------------------------------------------

		private double _Double19;

		[DataMember]
		public double Double19
		{
			get
			{
				return _Double19;
			}
			set
			{
				if ((Math.Abs((value - _Double19)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double19");
					_Double19 = value;
					this.NotifyPropertyChanged("Double19");
				}
			}
		}

		//------------------------------------------------------

		private double _Double20;

		[DataMember]
		public double Double20
		{
			get
			{
				return _Double20;
			}
			set
			{
				// Double20 is the last double slot; the NaN and signed-zero behavior described for
				// Double1 applies to every double slot.
				if ((Math.Abs((value - _Double20)) > double.Epsilon))
				{
					this.NotifyBeforePropertyChanged("Double20");
					_Double20 = value;
					this.NotifyPropertyChanged("Double20");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool1;

		[DataMember]
		public bool Bool1
		{
			get
			{
				return _Bool1;
			}
			set
			{
				// Defaults to false, so setting false on a fresh or deserialized instance raises
				// nothing. Setting true raises both calls once, and a second true raises nothing.
				if ((value != _Bool1))
				{
					this.NotifyBeforePropertyChanged("Bool1");
					_Bool1 = value;
					this.NotifyPropertyChanged("Bool1");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool2;

		[DataMember]
		public bool Bool2
		{
			get
			{
				return _Bool2;
			}
			set
			{
				if ((value != _Bool2))
				{
					this.NotifyBeforePropertyChanged("Bool2");
					_Bool2 = value;
					this.NotifyPropertyChanged("Bool2");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool3;

		[DataMember]
		public bool Bool3
		{
			get
			{
				return _Bool3;
			}
			set
			{
				if ((value != _Bool3))
				{
					this.NotifyBeforePropertyChanged("Bool3");
					_Bool3 = value;
					this.NotifyPropertyChanged("Bool3");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool4;

		[DataMember]
		public bool Bool4
		{
			get
			{
				return _Bool4;
			}
			set
			{
				if ((value != _Bool4))
				{
					this.NotifyBeforePropertyChanged("Bool4");
					_Bool4 = value;
					this.NotifyPropertyChanged("Bool4");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool5;

		[DataMember]
		public bool Bool5
		{
			get
			{
				return _Bool5;
			}
			set
			{
				if ((value != _Bool5))
				{
					this.NotifyBeforePropertyChanged("Bool5");
					_Bool5 = value;
					this.NotifyPropertyChanged("Bool5");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool6;

		[DataMember]
		public bool Bool6
		{
			get
			{
				return _Bool6;
			}
			set
			{
				if ((value != _Bool6))
				{
					this.NotifyBeforePropertyChanged("Bool6");
					_Bool6 = value;
					this.NotifyPropertyChanged("Bool6");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool7;

		[DataMember]
		public bool Bool7
		{
			get
			{
				return _Bool7;
			}
			set
			{
				if ((value != _Bool7))
				{
					this.NotifyBeforePropertyChanged("Bool7");
					_Bool7 = value;
					this.NotifyPropertyChanged("Bool7");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool8;

		[DataMember]
		public bool Bool8
		{
			get
			{
				return _Bool8;
			}
			set
			{
				if ((value != _Bool8))
				{
					this.NotifyBeforePropertyChanged("Bool8");
					_Bool8 = value;
					this.NotifyPropertyChanged("Bool8");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool9;

		[DataMember]
		public bool Bool9
		{
			get
			{
				return _Bool9;
			}
			set
			{
				if ((value != _Bool9))
				{
					this.NotifyBeforePropertyChanged("Bool9");
					_Bool9 = value;
					this.NotifyPropertyChanged("Bool9");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool10;

		[DataMember]
		public bool Bool10
		{
			get
			{
				return _Bool10;
			}
			set
			{
				if ((value != _Bool10))
				{
					this.NotifyBeforePropertyChanged("Bool10");
					_Bool10 = value;
					this.NotifyPropertyChanged("Bool10");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool11;

		[DataMember]
		public bool Bool11
		{
			get
			{
				return _Bool11;
			}
			set
			{
				if ((value != _Bool11))
				{
					this.NotifyBeforePropertyChanged("Bool11");
					_Bool11 = value;
					this.NotifyPropertyChanged("Bool11");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool12;

		[DataMember]
		public bool Bool12
		{
			get
			{
				return _Bool12;
			}
			set
			{
				if ((value != _Bool12))
				{
					this.NotifyBeforePropertyChanged("Bool12");
					_Bool12 = value;
					this.NotifyPropertyChanged("Bool12");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool13;

		[DataMember]
		public bool Bool13
		{
			get
			{
				return _Bool13;
			}
			set
			{
				if ((value != _Bool13))
				{
					this.NotifyBeforePropertyChanged("Bool13");
					_Bool13 = value;
					this.NotifyPropertyChanged("Bool13");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool14;

		[DataMember]
		public bool Bool14
		{
			get
			{
				return _Bool14;
			}
			set
			{
				if ((value != _Bool14))
				{
					this.NotifyBeforePropertyChanged("Bool14");
					_Bool14 = value;
					this.NotifyPropertyChanged("Bool14");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool15;

		[DataMember]
		public bool Bool15
		{
			get
			{
				return _Bool15;
			}
			set
			{
				if ((value != _Bool15))
				{
					this.NotifyBeforePropertyChanged("Bool15");
					_Bool15 = value;
					this.NotifyPropertyChanged("Bool15");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool16;

		[DataMember]
		public bool Bool16
		{
			get
			{
				return _Bool16;
			}
			set
			{
				if ((value != _Bool16))
				{
					this.NotifyBeforePropertyChanged("Bool16");
					_Bool16 = value;
					this.NotifyPropertyChanged("Bool16");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool17;

		[DataMember]
		public bool Bool17
		{
			get
			{
				return _Bool17;
			}
			set
			{
				if ((value != _Bool17))
				{
					this.NotifyBeforePropertyChanged("Bool17");
					_Bool17 = value;
					this.NotifyPropertyChanged("Bool17");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool18;

		[DataMember]
		public bool Bool18
		{
			get
			{
				return _Bool18;
			}
			set
			{
				if ((value != _Bool18))
				{
					this.NotifyBeforePropertyChanged("Bool18");
					_Bool18 = value;
					this.NotifyPropertyChanged("Bool18");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool19;

		[DataMember]
		public bool Bool19
		{
			get
			{
				return _Bool19;
			}
			set
			{
				if ((value != _Bool19))
				{
					this.NotifyBeforePropertyChanged("Bool19");
					_Bool19 = value;
					this.NotifyPropertyChanged("Bool19");
				}
			}
		}

		//------------------------------------------------------

		private bool _Bool20;

		[DataMember]
		public bool Bool20
		{
			get
			{
				return _Bool20;
			}
			set
			{
				if ((value != _Bool20))
				{
					this.NotifyBeforePropertyChanged("Bool20");
					_Bool20 = value;
					this.NotifyPropertyChanged("Bool20");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime1;

		[DataMember]
		public DateTime? DateTime1
		{
			get
			{
				// Returns null until a value has been assigned.
				return _DateTime1;
			}
			set
			{
				// This is the lifted != for nullables: null to null is no change, and null to a
				// value or a value to null is a change. Two non-null DateTime values compare by
				// ticks alone and ignore Kind. Replacing a Local value with a Utc value of the
				// same ticks raises nothing, and the stored Kind stays as it was.
				if ((value != _DateTime1))
				{
					this.NotifyBeforePropertyChanged("DateTime1");
					_DateTime1 = value;
					this.NotifyPropertyChanged("DateTime1");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime2;

		[DataMember]
		public DateTime? DateTime2
		{
			get
			{
				return _DateTime2;
			}
			set
			{
				if ((value != _DateTime2))
				{
					this.NotifyBeforePropertyChanged("DateTime2");
					_DateTime2 = value;
					this.NotifyPropertyChanged("DateTime2");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime3;

		[DataMember]
		public DateTime? DateTime3
		{
			get
			{
				return _DateTime3;
			}
			set
			{
				if ((value != _DateTime3))
				{
					this.NotifyBeforePropertyChanged("DateTime3");
					_DateTime3 = value;
					this.NotifyPropertyChanged("DateTime3");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime4;

		[DataMember]
		public DateTime? DateTime4
		{
			get
			{
				return _DateTime4;
			}
			set
			{
				if ((value != _DateTime4))
				{
					this.NotifyBeforePropertyChanged("DateTime4");
					_DateTime4 = value;
					this.NotifyPropertyChanged("DateTime4");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime5;

		[DataMember]
		public DateTime? DateTime5
		{
			get
			{
				return _DateTime5;
			}
			set
			{
				if ((value != _DateTime5))
				{
					this.NotifyBeforePropertyChanged("DateTime5");
					_DateTime5 = value;
					this.NotifyPropertyChanged("DateTime5");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime6;

		[DataMember]
		public DateTime? DateTime6
		{
			get
			{
				return _DateTime6;
			}
			set
			{
				if ((value != _DateTime6))
				{
					this.NotifyBeforePropertyChanged("DateTime6");
					_DateTime6 = value;
					this.NotifyPropertyChanged("DateTime6");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime7;

		[DataMember]
		public DateTime? DateTime7
		{
			get
			{
				return _DateTime7;
			}
			set
			{
				if ((value != _DateTime7))
				{
					this.NotifyBeforePropertyChanged("DateTime7");
					_DateTime7 = value;
					this.NotifyPropertyChanged("DateTime7");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime8;

		[DataMember]
		public DateTime? DateTime8
		{
			get
			{
				return _DateTime8;
			}
			set
			{
				if ((value != _DateTime8))
				{
					this.NotifyBeforePropertyChanged("DateTime8");
					_DateTime8 = value;
					this.NotifyPropertyChanged("DateTime8");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime9;

		[DataMember]
		public DateTime? DateTime9
		{
			get
			{
				return _DateTime9;
			}
			set
			{
				if ((value != _DateTime9))
				{
					this.NotifyBeforePropertyChanged("DateTime9");
					_DateTime9 = value;
					this.NotifyPropertyChanged("DateTime9");
				}
			}
		}

		//------------------------------------------------------

		private DateTime? _DateTime10;

		[DataMember]
		public DateTime? DateTime10
		{
			get
			{
				return _DateTime10;
			}
			set
			{
				if ((value != _DateTime10))
				{
					this.NotifyBeforePropertyChanged("DateTime10");
					_DateTime10 = value;
					this.NotifyPropertyChanged("DateTime10");
				}
			}
		}

		//------------------------------------------------------

		private TimeSpan? _TimeSpan1;

		[DataMember]
		public TimeSpan? TimeSpan1
		{
			get
			{
				return _TimeSpan1;
			}
			set
			{
				// TimeSpan.Zero and null are different values here, so clearing a zero span to
				// null notifies. Two non-null spans are equal when their tick counts match.
				if ((value != _TimeSpan1))
				{
					this.NotifyBeforePropertyChanged("TimeSpan1");
					_TimeSpan1 = value;
					this.NotifyPropertyChanged("TimeSpan1");
				}
			}
		}

		//------------------------------------------------------

		private TimeSpan? _TimeSpan2;

		[DataMember]
		public TimeSpan? TimeSpan2
		{
			get
			{
				return _TimeSpan2;
			}
			set
			{
				if ((value != _TimeSpan2))
				{
					this.NotifyBeforePropertyChanged("TimeSpan2");
					_TimeSpan2 = value;
					this.NotifyPropertyChanged("TimeSpan2");
				}
			}
		}

		//------------------------------------------------------

		private TimeSpan? _TimeSpan3;

		[DataMember]
		public TimeSpan? TimeSpan3
		{
			get
			{
				return _TimeSpan3;
			}
			set
			{
				if ((value != _TimeSpan3))
				{
					this.NotifyBeforePropertyChanged("TimeSpan3");
					_TimeSpan3 = value;
					this.NotifyPropertyChanged("TimeSpan3");
				}
			}
		}

		//------------------------------------------------------

		private TimeSpan? _TimeSpan4;

		[DataMember]
		public TimeSpan? TimeSpan4
		{
			get
			{
				return _TimeSpan4;
			}
			set
			{
				if ((value != _TimeSpan4))
				{
					this.NotifyBeforePropertyChanged("TimeSpan4");
					_TimeSpan4 = value;
					this.NotifyPropertyChanged("TimeSpan4");
				}
			}
		}

		//------------------------------------------------------

		private TimeSpan? _TimeSpan5;

		[DataMember]
		public TimeSpan? TimeSpan5
		{
			get
			{
				return _TimeSpan5;
			}
			set
			{
				if ((value != _TimeSpan5))
				{
					this.NotifyBeforePropertyChanged("TimeSpan5");
					_TimeSpan5 = value;
					// TimeSpan5 is the last nullable slot; CopyFrom copies the TimeSpan slots just
					// before the byte arrays.
					this.NotifyPropertyChanged("TimeSpan5");
				}
			}
		}

		//------------------------------------------------------

		private byte[] _Blob1;

		[DataMember]
		public byte[] Blob1
		{
			get
			{
				return _Blob1;
			}
			set
			{
				// byte[] implements IStructuralEquatable, so the field can be viewed through that
				// interface. The null check below runs first, so Equals is never called on a null
				// field.
				System.Collections.IStructuralEquatable a = _Blob1;
				object b = value;
				// This Equals is the one-argument object.Equals, since IStructuralEquatable only
				// adds a two-argument overload, and for arrays it compares references. Assigning
				// the same array instance is ignored, while a new array with identical bytes
				// counts as a change. While the field is null, every assignment raises both calls,
				// even assigning null again.
				if (((a == null) || (a.Equals(b) == false)))
				{
					this.NotifyBeforePropertyChanged("Blob1");
					// Stores the caller's array reference itself. Later edits to that array's
					// contents change this slot without going through the setter or raising any
					// notification.
					_Blob1 = value;
					this.NotifyPropertyChanged("Blob1");
				}
			}
		}

		//------------------------------------------------------

		private byte[] _Blob2;

		[DataMember]
		public byte[] Blob2
		{
			get
			{
				return _Blob2;
			}
			set
			{
				System.Collections.IStructuralEquatable a = _Blob2;
				object b = value;
				// Blob2 uses the same reference-based test as Blob1, so equal bytes in a different
				// array still notify.
				if (((a == null) || (a.Equals(b) == false)))
				{
					this.NotifyBeforePropertyChanged("Blob2");
					_Blob2 = value;
					this.NotifyPropertyChanged("Blob2");
				}
			}
		}
		#endregion

		#region Member Functions

		/// <summary>
		/// Copies another instance into this one. The base part is copied whatever the concrete
		/// type of other is; the slots are copied only when other is a CustomEntityDataModel.
		/// </summary>
		public override void CopyFrom(ValueObjectModel other)
		{
			// Runs before the cast, so a ValueObjectModel of another subtype still has its base
			// state copied and nothing else.
			base.CopyFrom(other);
			// as yields null for a null argument or for any other ValueObjectModel subtype. That
			// skips the slot copy instead of throwing an InvalidCastException.
			CustomEntityDataModel parsed = other as CustomEntityDataModel;
			if ((parsed != null))
			{
				// Each slot goes through its public setter, in declaration order from KeyString to
				// Blob2. Every differing slot raises its before and after calls, and equal slots
				// stay silent. Example: if only String3 and Long1 differ, exactly two pairs of
				// notifications fire, String3 first.
				this.KeyString = parsed.KeyString;
				this.KeyLong = parsed.KeyLong;
				this.Guid1 = parsed.Guid1;
				this.Guid2 = parsed.Guid2;
				this.Guid3 = parsed.Guid3;
				this.Guid4 = parsed.Guid4;
				this.Guid5 = parsed.Guid5;
				this.Guid6 = parsed.Guid6;
				this.Guid7 = parsed.Guid7;
				this.Guid8 = parsed.Guid8;
				this.Guid9 = parsed.Guid9;
				this.Guid10 = parsed.Guid10;
				// A null string in the source is copied as null. The target field is first reset
				// to empty if it was null, so null over null still notifies.
				this.String1 = parsed.String1;
				this.String2 = parsed.String2;
				this.String3 = parsed.String3;
				this.String4 = parsed.String4;
				this.String5 = parsed.String5;
				this.String6 = parsed.String6;
				this.String7 = parsed.String7;
				this.String8 = parsed.String8;
				this.String9 = parsed.String9;
				this.String10 = parsed.String10;
				this.String11 = parsed.String11;
				this.String12 = parsed.String12;
				this.String13 = parsed.String13;
				this.String14 = parsed.String14;
				this.String15 = parsed.String15;
				this.String16 = parsed.String16;
				this.String17 = parsed.String17;
				this.String18 = parsed.String18;
				this.String19 = parsed.String19;
				this.String20 = parsed.String20;
				this.String21 = parsed.String21;
				this.String22 = parsed.String22;
				this.String23 = parsed.String23;
				this.String24 = parsed.String24;
				this.String25 = parsed.String25;
				this.String26 = parsed.String26;
				this.String27 = parsed.String27;
				this.String28 = parsed.String28;
				this.String29 = parsed.String29;
				this.String30 = parsed.String30;
				this.Long1 = parsed.Long1;
				this.Long2 = parsed.Long2;
				this.Long3 = parsed.Long3;
				this.Long4 = parsed.Long4;
				this.Long5 = parsed.Long5;
				this.Long6 = parsed.Long6;
				this.Long7 = parsed.Long7;
				this.Long8 = parsed.Long8;
				this.Long9 = parsed.Long9;
				this.Long10 = parsed.Long10;
				this.Long11 = parsed.Long11;
				this.Long12 = parsed.Long12;
				this.Long13 = parsed.Long13;
				this.Long14 = parsed.Long14;
				this.Long15 = parsed.Long15;
				this.Long16 = parsed.Long16;
				this.Long17 = parsed.Long17;
				this.Long18 = parsed.Long18;
				this.Long19 = parsed.Long19;
				this.Long20 = parsed.Long20;
				// Because of the epsilon test in the setters, a NaN in the source does not
				// overwrite this instance's double value.
				this.Double1 = parsed.Double1;
				this.Double2 = parsed.Double2;
				this.Double3 = parsed.Double3;
				this.Double4 = parsed.Double4;
				this.Double5 = parsed.Double5;
				this.Double6 = parsed.Double6;
				this.Double7 = parsed.Double7;
				this.Double8 = parsed.Double8;
				this.Double9 = parsed.Double9;
				this.Double10 = parsed.Double10;
				this.Double11 = parsed.Double11;
				this.Double12 = parsed.Double12;
				this.Double13 = parsed.Double13;
				this.Double14 = parsed.Double14;
				this.Double15 = parsed.Double15;
				this.Double16 = parsed.Double16;
				this.Double17 = parsed.Double17;
				this.Double18 = parsed.Double18;
				this.Double19 = parsed.Double19;
				this.Double20 = parsed.Double20;
				this.Bool1 = parsed.Bool1;
				this.Bool2 = parsed.Bool2;
				this.Bool3 = parsed.Bool3;
				this.Bool4 = parsed.Bool4;
				this.Bool5 = parsed.Bool5;
				this.Bool6 = parsed.Bool6;
				this.Bool7 = parsed.Bool7;
				this.Bool8 = parsed.Bool8;
				this.Bool9 = parsed.Bool9;
				this.Bool10 = parsed.Bool10;
				this.Bool11 = parsed.Bool11;
				this.Bool12 = parsed.Bool12;
				this.Bool13 = parsed.Bool13;
				this.Bool14 = parsed.Bool14;
				this.Bool15 = parsed.Bool15;
				this.Bool16 = parsed.Bool16;
				this.Bool17 = parsed.Bool17;
				this.Bool18 = parsed.Bool18;
				this.Bool19 = parsed.Bool19;
				this.Bool20 = parsed.Bool20;
				// DateTime values with the same ticks but a different Kind are not copied, because
				// the setter sees no change.
				this.DateTime1 = parsed.DateTime1;
				this.DateTime2 = parsed.DateTime2;
				this.DateTime3 = parsed.DateTime3;
				this.DateTime4 = parsed.DateTime4;
				this.DateTime5 = parsed.DateTime5;
				this.DateTime6 = parsed.DateTime6;
				this.DateTime7 = parsed.DateTime7;
				this.DateTime8 = parsed.DateTime8;
				this.DateTime9 = parsed.DateTime9;
				this.DateTime10 = parsed.DateTime10;
				this.TimeSpan1 = parsed.TimeSpan1;
				this.TimeSpan2 = parsed.TimeSpan2;
				this.TimeSpan3 = parsed.TimeSpan3;
				this.TimeSpan4 = parsed.TimeSpan4;
				this.TimeSpan5 = parsed.TimeSpan5;
				// Byte arrays are shared, not duplicated. After the copy both instances reference
				// the same arrays, so editing the bytes through either one affects both.
				this.Blob1 = parsed.Blob1;
				this.Blob2 = parsed.Blob2;
			}
		}

		//------------------------------------------------------

		/// <summary>
		/// Creates a copy of this object using MemberwiseClone.
		/// </summary>
		/// <returns>The clone.</returns>
		public CustomEntityDataModel CreateClone()
		{
			// MemberwiseClone copies every field of this object and its base class shallowly,
			// without running constructors or setters, so no notifications fire. The byte arrays
			// end up shared with the original, and _Disposed is carried over. The as cast cannot
			// produce null, because MemberwiseClone returns an object of the same runtime type.
			return this.MemberwiseClone() as CustomEntityDataModel;
		}

		//------------------------------------------------------

		#region IDisposable Members

		private bool _Disposed;



		public void Dispose()
		{
			// Passes true to mark an explicit call rather than a finalizer-driven one.
			this.Dispose(true);
			// Comes after Dispose(true), so finalization is suppressed only once disposal has
			// returned without throwing. From then on the finalizer's Dispose(false) does not run
			// for this instance.
			GC.SuppressFinalize(this);
		}

		//------------------------------------------------------

		protected virtual void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
			}
			// Set on every call, so calling Dispose more than once leaves the instance in the same
			// state.
			_Disposed = true;
		}

		#endregion

		//------------------------------------------------------

		public void Modified()
		{
		}

		//------------------------------------------------------

		public override string ToString()
		{
			// Adds nothing of its own; the text comes from the base class's ToString.
			return base.ToString();
		}

		#endregion

		//====================================================
	}
	//====================================================
}
//====================================================

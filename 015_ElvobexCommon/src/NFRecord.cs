/*
 * Defines a serializable record that stores its data in fixed generic slots: two key fields,
 * thirty strings, ten longs, twenty doubles, ten booleans, five nullable dates and two byte
 * arrays, plus links to a parent project, structure node or list item and a list of authorization
 * contexts. Every slot setter compares the new value with the stored one. When it judges them
 * different, it raises a before-notification, assigns, then raises a change notification.
 * GetInstance and Initialize prepare a record and relink its contexts to its Id, while CopyFrom
 * and CopyAllFrom copy another record's slots through those setters. CreateClone and CreateNewIds
 * produce copies or re-keyed records whose contexts point back at the record's Id once linked.
 * Equals decides identity by KeyString first, then KeyLong, then Id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Common
{
    /// <summary>
    /// IsReference = true makes the DataContractSerializer write each object once and refer back to
    /// it. The graph needs this because each context linked through AddAuthorizationContext or
    /// Initialize points back to this record through its Record property, which forms a cycle.
    /// </summary>
    [DataContract(IsReference = true)]
    [Serializable]
    public class NFRecord : NFNode, IEquatable<NFRecord>, IValidatableObject
    {
        #region Properties

        #region Fields

        /// <summary>
        /// Builds a ready-to-use record. The constructor creates the empty context list, and
        /// Initialize(true) runs the base initialization with a request for a new Id and applies
        /// the Unknown default. The reference time, project id and category are stamped on
        /// afterwards. Because the argument overwrites the default, GetInstance(id, "") ends with
        /// an empty Category rather than "Unknown", and a later Initialize call would turn it into
        /// "Unknown" again.
        /// </summary>
        public static NFRecord GetInstance(Guid ProjectId, string Category)
        {
            // The public constructor runs first, so the context list exists before Initialize
            // iterates over it. For a new record that list is empty, and the loop in Initialize
            // does nothing.
            NFRecord Instance = new NFRecord();
            // Initialize must run before Category is set, because it sets an empty Category to
            // "Unknown".
            Instance.Initialize(true);
            // DateTime.Now is local machine time, not UTC, so records created on machines in
            // different time zones carry times with different bases.
            Instance.ReferencedOn = DateTime.Now;
            // This sets the inherited MyProjectId, not the nullable ProjectId property declared
            // below. ProjectId and the Project link stay null, so GetParent returns null for a
            // fresh instance until a parent object is assigned.
            Instance.MyProjectId = ProjectId;
            Instance.Category = Category;
            return Instance;
        }

        /// <summary>
        /// Set to true by Dispose; the shallow path of CreateClone copies its current value into
        /// the clone along with every other field.
        /// </summary>
        private bool _Disposed = false;
        /// <summary>
        /// Textual key. Equals gives it first priority when both records hold a non-blank value,
        /// and of the two copy methods only CopyAllFrom transfers it.
        /// </summary>
        private string _KeyString = "";
        /// <summary>
        /// Numeric key. Equals treats 0 as no key, so two records whose KeyLong is 0 fall through
        /// to comparing Id.
        /// </summary>
        private long _KeyLong;
        /// <summary>
        /// The thirty string slots start as empty strings, so a new record's getters return ""
        /// rather than null. A null can still get in through a setter or through deserialized data.
        /// </summary>
        private string _ValueString1 = "";
        private string _ValueString2 = "";
        private string _ValueString3 = "";
        private string _ValueString4 = "";
        private string _ValueString5 = "";
        private string _ValueString6 = "";
        private string _ValueString7 = "";
        private string _ValueString8 = "";
        private string _ValueString9 = "";
        private string _ValueString10 = "";
        private string _ValueString11 = "";
        private string _ValueString12 = "";
        private string _ValueString13 = "";
        private string _ValueString14 = "";
        private string _ValueString15 = "";
        private string _ValueString16 = "";
        private string _ValueString17 = "";
        private string _ValueString18 = "";
        private string _ValueString19 = "";
        private string _ValueString20 = "";
        private string _ValueString21 = "";
        private string _ValueString22 = "";
        private string _ValueString23 = "";
        private string _ValueString24 = "";
        private string _ValueString25 = "";
        private string _ValueString26 = "";
        private string _ValueString27 = "";
        private string _ValueString28 = "";
        private string _ValueString29 = "";
        private string _ValueString30 = "";
        /// <summary>
        /// The ten long slots default to 0 and are compared exactly by their setters.
        /// </summary>
        private long _ValueLong1;
        private long _ValueLong2;
        private long _ValueLong3;
        private long _ValueLong4;
        private long _ValueLong5;
        private long _ValueLong6;
        private long _ValueLong7;
        private long _ValueLong8;
        private long _ValueLong9;
        private long _ValueLong10;
        /// <summary>
        /// The twenty double slots default to 0.0; their setters compare against Double.Epsilon
        /// rather than using ==.
        /// </summary>
        private double _ValueDouble1;
        private double _ValueDouble2;
        private double _ValueDouble3;
        private double _ValueDouble4;
        private double _ValueDouble5;
        private double _ValueDouble6;
        private double _ValueDouble7;
        private double _ValueDouble8;
        private double _ValueDouble9;
        private double _ValueDouble10;
        private double _ValueDouble11;
        private double _ValueDouble12;
        private double _ValueDouble13;
        private double _ValueDouble14;
        private double _ValueDouble15;
        private double _ValueDouble16;
        private double _ValueDouble17;
        private double _ValueDouble18;
        private double _ValueDouble19;
        private double _ValueDouble20;
        /// <summary>
        /// Ten boolean slots, false by default.
        /// </summary>
        private bool _ValueBool1;
        private bool _ValueBool2;
        private bool _ValueBool3;
        private bool _ValueBool4;
        private bool _ValueBool5;
        private bool _ValueBool6;
        private bool _ValueBool7;
        private bool _ValueBool8;
        private bool _ValueBool9;
        private bool _ValueBool10;
        /// <summary>
        /// Five nullable date slots; null means no value and is the starting state.
        /// </summary>
        private DateTime? _ValueDateTime1;
        private DateTime? _ValueDateTime2;
        private DateTime? _ValueDateTime3;
        private DateTime? _ValueDateTime4;
        private DateTime? _ValueDateTime5;
        /// <summary>
        /// Two byte-array slots, null by default. While a slot is null, its setter always assigns
        /// and notifies, even when the new value is also null.
        /// </summary>
        private byte[] _ValueBlob1;
        private byte[] _ValueBlob2;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Stores the inherited type code and creates the context collection. Initialize,
        /// AddAuthorizationContext, RemoveAuthorizationContext and CreateNewIds dereference
        /// AuthorizationContexts without a null check, so any other route to an instance has to
        /// leave a non-null collection.
        /// </summary>
        public NFRecord()
        {
            // Every NFRecord gets the same code 15; it is written into an inherited member and is
            // not read anywhere in this class.
            DomainObjectType = 15;
            // Each record owns its own collection instance, so adding a context to one record
            // never shows up in another.
            this.AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
        }

        /// <summary>
        /// Records the disposed state and passes the call on to the base. The base call runs on
        /// every invocation, including repeated ones, so what a second Dispose does depends on the
        /// base class.
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
            }
            _Disposed = true;
            base.Dispose(Disposing);
        }
        #endregion


        #region Public Properties

        /// <summary>
        /// First key of the record. Its setter follows the same pattern as every string slot: turn
        /// a null field into "", skip equal values, and otherwise notify before, assign, then
        /// notify after.
        /// </summary>
        [DataMember]
        public string KeyString
        {
            get { return this._KeyString; }
            set
            {
                // Turning a stored null into "" happens silently, without notification, and only
                // affects the comparison that follows. The incoming value itself is not
                // normalized, so assigning null stores null.
                if (_KeyString == null)
                    _KeyString = "";
                // String != compares ordinally and case-sensitively. Changing "abc" to "ABC"
                // therefore raises notifications, even though Equals treats the two keys as the
                // same.
                if (value != this._KeyString)
                {
                    // The field still holds the old value while the before-notification runs,
                    // because the assignment comes after it. The after-notification sees the new
                    // value.
                    this.NotifyBeforePropertyChanged("KeyString");
                    this._KeyString = value;
                    this.NotifyPropertyChanged("KeyString");
                }
            }
        }

        /// <summary>
        /// Numeric key that counts as unset at 0 in Equals. A non-zero value makes KeyLong decide
        /// equality whenever the two string keys are not both filled.
        /// </summary>
        [DataMember]
        public long KeyLong
        {
            get { return this._KeyLong; }
            set
            {
                // Plain value comparison: setting 7 when 7 is stored raises nothing, while 7 to 8
                // raises both notifications.
                if (value != this._KeyLong)
                {
                    this.NotifyBeforePropertyChanged("KeyLong");
                    this._KeyLong = value;
                    this.NotifyPropertyChanged("KeyLong");
                }
            }
        }

        /// <summary>
        /// First of thirty generic text slots with identical setters. They carry no meaning of
        /// their own in this class, and CopyFrom and CopyAllFrom copy all thirty in order.
        /// </summary>
        [DataMember]
        public string ValueString1
        {
            get { return this._ValueString1; }
            set
            {
                // Trace with a stored null and an incoming null: the field becomes "", then null
                // != "" is true, so both notifications fire and null is stored again. Repeated
                // null assignments therefore notify every time.
                if (_ValueString1 == null)
                    _ValueString1 = "";
                // With "a" stored and "a" assigned, the comparison is false, so nothing is raised
                // or written.
                if (value != this._ValueString1)
                {
                    this.NotifyBeforePropertyChanged("ValueString1");
                    this._ValueString1 = value;
                    this.NotifyPropertyChanged("ValueString1");
                }
            }
        }

        /// <summary>
        /// Same guard as ValueString1. Assigning "" to a slot holding null notifies nothing,
        /// because the null field is first turned into "" and then equals the value.
        /// </summary>
        [DataMember]
        public string ValueString2
        {
            get { return this._ValueString2; }
            set
            {
                if (_ValueString2 == null)
                    _ValueString2 = "";
                if (value != this._ValueString2)
                {
                    this.NotifyBeforePropertyChanged("ValueString2");
                    this._ValueString2 = value;
                    this.NotifyPropertyChanged("ValueString2");
                }
            }
        }

        /// <summary>
        /// Comparison is by content, not reference, so assigning a different string object with the
        /// same characters raises nothing.
        /// </summary>
        [DataMember]
        public string ValueString3
        {
            get { return this._ValueString3; }
            set
            {
                if (_ValueString3 == null)
                    _ValueString3 = "";
                if (value != this._ValueString3)
                {
                    this.NotifyBeforePropertyChanged("ValueString3");
                    this._ValueString3 = value;
                    this.NotifyPropertyChanged("ValueString3");
                }
            }
        }

        [DataMember]
        public string ValueString4
        {
            get { return this._ValueString4; }
            set
            {
                if (_ValueString4 == null)
                    _ValueString4 = "";
                if (value != this._ValueString4)
                {
                    this.NotifyBeforePropertyChanged("ValueString4");
                    this._ValueString4 = value;
                    this.NotifyPropertyChanged("ValueString4");
                }
            }
        }

        [DataMember]
        public string ValueString5
        {
            get { return this._ValueString5; }
            set
            {
                if (_ValueString5 == null)
                    _ValueString5 = "";
                if (value != this._ValueString5)
                {
                    this.NotifyBeforePropertyChanged("ValueString5");
                    this._ValueString5 = value;
                    this.NotifyPropertyChanged("ValueString5");
                }
            }
        }

        [DataMember]
        public string ValueString6
        {
            get { return this._ValueString6; }
            set
            {
                if (_ValueString6 == null)
                    _ValueString6 = "";
                if (value != this._ValueString6)
                {
                    this.NotifyBeforePropertyChanged("ValueString6");
                    this._ValueString6 = value;
                    this.NotifyPropertyChanged("ValueString6");
                }
            }
        }

        [DataMember]
        public string ValueString7
        {
            get { return this._ValueString7; }
            set
            {
                if (_ValueString7 == null)
                    _ValueString7 = "";
                if (value != this._ValueString7)
                {
                    this.NotifyBeforePropertyChanged("ValueString7");
                    this._ValueString7 = value;
                    this.NotifyPropertyChanged("ValueString7");
                }
            }
        }

        [DataMember]
        public string ValueString8
        {
            get { return this._ValueString8; }
            set
            {
                if (_ValueString8 == null)
                    _ValueString8 = "";
                if (value != this._ValueString8)
                {
                    this.NotifyBeforePropertyChanged("ValueString8");
                    this._ValueString8 = value;
                    this.NotifyPropertyChanged("ValueString8");
                }
            }
        }

        [DataMember]
        public string ValueString9
        {
            get { return this._ValueString9; }
            set
            {
                if (_ValueString9 == null)
                    _ValueString9 = "";
                if (value != this._ValueString9)
                {
                    this.NotifyBeforePropertyChanged("ValueString9");
                    this._ValueString9 = value;
                    this.NotifyPropertyChanged("ValueString9");
                }
            }
        }

        /// <summary>
        /// Any character difference counts as a change here, including trailing spaces; for
        /// example, "x" to "x " raises both notifications.
        /// </summary>
        [DataMember]
        public string ValueString10
        {
            get { return this._ValueString10; }
            set
            {
                if (_ValueString10 == null)
                    _ValueString10 = "";
                if (value != this._ValueString10)
                {
                    this.NotifyBeforePropertyChanged("ValueString10");
                    this._ValueString10 = value;
                    this.NotifyPropertyChanged("ValueString10");
                }
            }
        }

        [DataMember]
        public string ValueString11
        {
            get { return this._ValueString11; }
            set
            {
                if (_ValueString11 == null)
                    _ValueString11 = "";
                if (value != this._ValueString11)
                {
                    this.NotifyBeforePropertyChanged("ValueString11");
                    this._ValueString11 = value;
                    this.NotifyPropertyChanged("ValueString11");
                }
            }
        }

        [DataMember]
        public string ValueString12
        {
            get { return this._ValueString12; }
            set
            {
                if (_ValueString12 == null)
                    _ValueString12 = "";
                if (value != this._ValueString12)
                {
                    this.NotifyBeforePropertyChanged("ValueString12");
                    this._ValueString12 = value;
                    this.NotifyPropertyChanged("ValueString12");
                }
            }
        }

        [DataMember]
        public string ValueString13
        {
            get { return this._ValueString13; }
            set
            {
                if (_ValueString13 == null)
                    _ValueString13 = "";
                if (value != this._ValueString13)
                {
                    this.NotifyBeforePropertyChanged("ValueString13");
                    this._ValueString13 = value;
                    this.NotifyPropertyChanged("ValueString13");
                }
            }
        }

        [DataMember]
        public string ValueString14
        {
            get { return this._ValueString14; }
            set
            {
                if (_ValueString14 == null)
                    _ValueString14 = "";
                if (value != this._ValueString14)
                {
                    this.NotifyBeforePropertyChanged("ValueString14");
                    this._ValueString14 = value;
                    this.NotifyPropertyChanged("ValueString14");
                }
            }
        }

        /// <summary>
        /// A stored "" receiving null is a change, because null != "" holds, so empty and null are
        /// only treated alike when null is the stored side.
        /// </summary>
        [DataMember]
        public string ValueString15
        {
            get { return this._ValueString15; }
            set
            {
                if (_ValueString15 == null)
                    _ValueString15 = "";
                if (value != this._ValueString15)
                {
                    this.NotifyBeforePropertyChanged("ValueString15");
                    this._ValueString15 = value;
                    this.NotifyPropertyChanged("ValueString15");
                }
            }
        }

        [DataMember]
        public string ValueString16
        {
            get { return this._ValueString16; }
            set
            {
                if (_ValueString16 == null)
                    _ValueString16 = "";
                if (value != this._ValueString16)
                {
                    this.NotifyBeforePropertyChanged("ValueString16");
                    this._ValueString16 = value;
                    this.NotifyPropertyChanged("ValueString16");
                }
            }
        }

        [DataMember]
        public string ValueString17
        {
            get { return this._ValueString17; }
            set
            {
                if (_ValueString17 == null)
                    _ValueString17 = "";
                if (value != this._ValueString17)
                {
                    this.NotifyBeforePropertyChanged("ValueString17");
                    this._ValueString17 = value;
                    this.NotifyPropertyChanged("ValueString17");
                }
            }
        }

        [DataMember]
        public string ValueString18
        {
            get { return this._ValueString18; }
            set
            {
                if (_ValueString18 == null)
                    _ValueString18 = "";
                if (value != this._ValueString18)
                {
                    this.NotifyBeforePropertyChanged("ValueString18");
                    this._ValueString18 = value;
                    this.NotifyPropertyChanged("ValueString18");
                }
            }
        }

        [DataMember]
        public string ValueString19
        {
            get { return this._ValueString19; }
            set
            {
                if (_ValueString19 == null)
                    _ValueString19 = "";
                if (value != this._ValueString19)
                {
                    this.NotifyBeforePropertyChanged("ValueString19");
                    this._ValueString19 = value;
                    this.NotifyPropertyChanged("ValueString19");
                }
            }
        }

        [DataMember]
        public string ValueString20
        {
            get { return this._ValueString20; }
            set
            {
                if (_ValueString20 == null)
                    _ValueString20 = "";
                if (value != this._ValueString20)
                {
                    this.NotifyBeforePropertyChanged("ValueString20");
                    this._ValueString20 = value;
                    this.NotifyPropertyChanged("ValueString20");
                }
            }
        }

        [DataMember]
        public string ValueString21
        {
            get { return this._ValueString21; }
            set
            {
                if (_ValueString21 == null)
                    _ValueString21 = "";
                if (value != this._ValueString21)
                {
                    this.NotifyBeforePropertyChanged("ValueString21");
                    this._ValueString21 = value;
                    this.NotifyPropertyChanged("ValueString21");
                }
            }
        }

        [DataMember]
        public string ValueString22
        {
            get { return this._ValueString22; }
            set
            {
                if (_ValueString22 == null)
                    _ValueString22 = "";
                if (value != this._ValueString22)
                {
                    this.NotifyBeforePropertyChanged("ValueString22");
                    this._ValueString22 = value;
                    this.NotifyPropertyChanged("ValueString22");
                }
            }
        }

        [DataMember]
        public string ValueString23
        {
            get { return this._ValueString23; }
            set
            {
                if (_ValueString23 == null)
                    _ValueString23 = "";
                if (value != this._ValueString23)
                {
                    this.NotifyBeforePropertyChanged("ValueString23");
                    this._ValueString23 = value;
                    this.NotifyPropertyChanged("ValueString23");
                }
            }
        }

        [DataMember]
        public string ValueString24
        {
            get { return this._ValueString24; }
            set
            {
                if (_ValueString24 == null)
                    _ValueString24 = "";
                if (value != this._ValueString24)
                {
                    this.NotifyBeforePropertyChanged("ValueString24");
                    this._ValueString24 = value;
                    this.NotifyPropertyChanged("ValueString24");
                }
            }
        }

        [DataMember]
        public string ValueString25
        {
            get { return this._ValueString25; }
            set
            {
                if (_ValueString25 == null)
                    _ValueString25 = "";
                if (value != this._ValueString25)
                {
                    this.NotifyBeforePropertyChanged("ValueString25");
                    this._ValueString25 = value;
                    this.NotifyPropertyChanged("ValueString25");
                }
            }
        }

        [DataMember]
        public string ValueString26
        {
            get { return this._ValueString26; }
            set
            {
                if (_ValueString26 == null)
                    _ValueString26 = "";
                if (value != this._ValueString26)
                {
                    this.NotifyBeforePropertyChanged("ValueString26");
                    this._ValueString26 = value;
                    this.NotifyPropertyChanged("ValueString26");
                }
            }
        }

        [DataMember]
        public string ValueString27
        {
            get { return this._ValueString27; }
            set
            {
                if (_ValueString27 == null)
                    _ValueString27 = "";
                if (value != this._ValueString27)
                {
                    this.NotifyBeforePropertyChanged("ValueString27");
                    this._ValueString27 = value;
                    this.NotifyPropertyChanged("ValueString27");
                }
            }
        }

        [DataMember]
        public string ValueString28
        {
            get { return this._ValueString28; }
            set
            {
                if (_ValueString28 == null)
                    _ValueString28 = "";
                if (value != this._ValueString28)
                {
                    this.NotifyBeforePropertyChanged("ValueString28");
                    this._ValueString28 = value;
                    this.NotifyPropertyChanged("ValueString28");
                }
            }
        }

        [DataMember]
        public string ValueString29
        {
            get { return this._ValueString29; }
            set
            {
                if (_ValueString29 == null)
                    _ValueString29 = "";
                if (value != this._ValueString29)
                {
                    this.NotifyBeforePropertyChanged("ValueString29");
                    this._ValueString29 = value;
                    this.NotifyPropertyChanged("ValueString29");
                }
            }
        }

        /// <summary>
        /// Last text slot; both copy methods move on from here to the long slots.
        /// </summary>
        [DataMember]
        public string ValueString30
        {
            get { return this._ValueString30; }
            set
            {
                if (_ValueString30 == null)
                    _ValueString30 = "";
                if (value != this._ValueString30)
                {
                    this.NotifyBeforePropertyChanged("ValueString30");
                    this._ValueString30 = value;
                    this.NotifyPropertyChanged("ValueString30");
                }
            }
        }

        /// <summary>
        /// First of ten long slots with exact comparison: 5 to 5 raises nothing, and 5 to 6 raises
        /// both notifications.
        /// </summary>
        [DataMember]
        public long ValueLong1
        {
            get { return this._ValueLong1; }
            set
            {
                if (value != this._ValueLong1)
                {
                    this.NotifyBeforePropertyChanged("ValueLong1");
                    this._ValueLong1 = value;
                    this.NotifyPropertyChanged("ValueLong1");
                }
            }
        }

        /// <summary>
        /// There is no range check; long.MinValue to long.MaxValue is accepted like any other
        /// change.
        /// </summary>
        [DataMember]
        public long ValueLong2
        {
            get { return this._ValueLong2; }
            set
            {
                if (value != this._ValueLong2)
                {
                    this.NotifyBeforePropertyChanged("ValueLong2");
                    this._ValueLong2 = value;
                    this.NotifyPropertyChanged("ValueLong2");
                }
            }
        }

        [DataMember]
        public long ValueLong3
        {
            get { return this._ValueLong3; }
            set
            {
                if (value != this._ValueLong3)
                {
                    this.NotifyBeforePropertyChanged("ValueLong3");
                    this._ValueLong3 = value;
                    this.NotifyPropertyChanged("ValueLong3");
                }
            }
        }

        [DataMember]
        public long ValueLong4
        {
            get { return this._ValueLong4; }
            set
            {
                if (value != this._ValueLong4)
                {
                    this.NotifyBeforePropertyChanged("ValueLong4");
                    this._ValueLong4 = value;
                    this.NotifyPropertyChanged("ValueLong4");
                }
            }
        }

        [DataMember]
        public long ValueLong5
        {
            get { return this._ValueLong5; }
            set
            {
                if (value != this._ValueLong5)
                {
                    this.NotifyBeforePropertyChanged("ValueLong5");
                    this._ValueLong5 = value;
                    this.NotifyPropertyChanged("ValueLong5");
                }
            }
        }

        [DataMember]
        public long ValueLong6
        {
            get { return this._ValueLong6; }
            set
            {
                if (value != this._ValueLong6)
                {
                    this.NotifyBeforePropertyChanged("ValueLong6");
                    this._ValueLong6 = value;
                    this.NotifyPropertyChanged("ValueLong6");
                }
            }
        }

        [DataMember]
        public long ValueLong7
        {
            get { return this._ValueLong7; }
            set
            {
                if (value != this._ValueLong7)
                {
                    this.NotifyBeforePropertyChanged("ValueLong7");
                    this._ValueLong7 = value;
                    this.NotifyPropertyChanged("ValueLong7");
                }
            }
        }

        [DataMember]
        public long ValueLong8
        {
            get { return this._ValueLong8; }
            set
            {
                if (value != this._ValueLong8)
                {
                    this.NotifyBeforePropertyChanged("ValueLong8");
                    this._ValueLong8 = value;
                    this.NotifyPropertyChanged("ValueLong8");
                }
            }
        }

        [DataMember]
        public long ValueLong9
        {
            get { return this._ValueLong9; }
            set
            {
                if (value != this._ValueLong9)
                {
                    this.NotifyBeforePropertyChanged("ValueLong9");
                    this._ValueLong9 = value;
                    this.NotifyPropertyChanged("ValueLong9");
                }
            }
        }

        [DataMember]
        public long ValueLong10
        {
            get { return this._ValueLong10; }
            set
            {
                if (value != this._ValueLong10)
                {
                    this.NotifyBeforePropertyChanged("ValueLong10");
                    this._ValueLong10 = value;
                    this.NotifyPropertyChanged("ValueLong10");
                }
            }
        }

        /// <summary>
        /// First of twenty double slots. A value counts as new when it differs from the stored one
        /// by more than Double.Epsilon, the smallest positive double, so in practice any different
        /// value counts. For example, 0.1 + 0.2 against a stored 0.3 differs by about 5.6e-17 and
        /// raises notifications.
        /// </summary>
        [DataMember]
        public double ValueDouble1
        {
            get { return this._ValueDouble1; }
            set
            {
                // If either number is NaN, the difference is NaN and the > test is false, so
                // assigning NaN leaves the field as it was, and a stored NaN is not replaced
                // through this setter. Positive infinity over positive infinity also gives NaN and
                // raises nothing.
                if (Math.Abs(value - this._ValueDouble1) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble1");
                    this._ValueDouble1 = value;
                    this.NotifyPropertyChanged("ValueDouble1");
                }
            }
        }

        /// <summary>
        /// Example: stored 1.0 and new 1.0 differ by 0, which is not greater than Double.Epsilon,
        /// so no notification is raised.
        /// </summary>
        [DataMember]
        public double ValueDouble2
        {
            get { return this._ValueDouble2; }
            set
            {
                if (Math.Abs(value - this._ValueDouble2) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble2");
                    this._ValueDouble2 = value;
                    this.NotifyPropertyChanged("ValueDouble2");
                }
            }
        }

        [DataMember]
        public double ValueDouble3
        {
            get { return this._ValueDouble3; }
            set
            {
                if (Math.Abs(value - this._ValueDouble3) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble3");
                    this._ValueDouble3 = value;
                    this.NotifyPropertyChanged("ValueDouble3");
                }
            }
        }

        [DataMember]
        public double ValueDouble4
        {
            get { return this._ValueDouble4; }
            set
            {
                if (Math.Abs(value - this._ValueDouble4) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble4");
                    this._ValueDouble4 = value;
                    this.NotifyPropertyChanged("ValueDouble4");
                }
            }
        }

        [DataMember]
        public double ValueDouble5
        {
            get { return this._ValueDouble5; }
            set
            {
                if (Math.Abs(value - this._ValueDouble5) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble5");
                    this._ValueDouble5 = value;
                    this.NotifyPropertyChanged("ValueDouble5");
                }
            }
        }

        [DataMember]
        public double ValueDouble6
        {
            get { return this._ValueDouble6; }
            set
            {
                if (Math.Abs(value - this._ValueDouble6) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble6");
                    this._ValueDouble6 = value;
                    this.NotifyPropertyChanged("ValueDouble6");
                }
            }
        }

        [DataMember]
        public double ValueDouble7
        {
            get { return this._ValueDouble7; }
            set
            {
                if (Math.Abs(value - this._ValueDouble7) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble7");
                    this._ValueDouble7 = value;
                    this.NotifyPropertyChanged("ValueDouble7");
                }
            }
        }

        [DataMember]
        public double ValueDouble8
        {
            get { return this._ValueDouble8; }
            set
            {
                if (Math.Abs(value - this._ValueDouble8) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble8");
                    this._ValueDouble8 = value;
                    this.NotifyPropertyChanged("ValueDouble8");
                }
            }
        }

        [DataMember]
        public double ValueDouble9
        {
            get { return this._ValueDouble9; }
            set
            {
                if (Math.Abs(value - this._ValueDouble9) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble9");
                    this._ValueDouble9 = value;
                    this.NotifyPropertyChanged("ValueDouble9");
                }
            }
        }

        [DataMember]
        public double ValueDouble10
        {
            get { return this._ValueDouble10; }
            set
            {
                if (Math.Abs(value - this._ValueDouble10) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble10");
                    this._ValueDouble10 = value;
                    this.NotifyPropertyChanged("ValueDouble10");
                }
            }
        }

        [DataMember]
        public double ValueDouble11
        {
            get { return this._ValueDouble11; }
            set
            {
                if (Math.Abs(value - this._ValueDouble11) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble11");
                    this._ValueDouble11 = value;
                    this.NotifyPropertyChanged("ValueDouble11");
                }
            }
        }

        [DataMember]
        public double ValueDouble12
        {
            get { return this._ValueDouble12; }
            set
            {
                if (Math.Abs(value - this._ValueDouble12) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble12");
                    this._ValueDouble12 = value;
                    this.NotifyPropertyChanged("ValueDouble12");
                }
            }
        }

        [DataMember]
        public double ValueDouble13
        {
            get { return this._ValueDouble13; }
            set
            {
                if (Math.Abs(value - this._ValueDouble13) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble13");
                    this._ValueDouble13 = value;
                    this.NotifyPropertyChanged("ValueDouble13");
                }
            }
        }

        [DataMember]
        public double ValueDouble14
        {
            get { return this._ValueDouble14; }
            set
            {
                if (Math.Abs(value - this._ValueDouble14) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble14");
                    this._ValueDouble14 = value;
                    this.NotifyPropertyChanged("ValueDouble14");
                }
            }
        }

        [DataMember]
        public double ValueDouble15
        {
            get { return this._ValueDouble15; }
            set
            {
                if (Math.Abs(value - this._ValueDouble15) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble15");
                    this._ValueDouble15 = value;
                    this.NotifyPropertyChanged("ValueDouble15");
                }
            }
        }

        [DataMember]
        public double ValueDouble16
        {
            get { return this._ValueDouble16; }
            set
            {
                if (Math.Abs(value - this._ValueDouble16) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble16");
                    this._ValueDouble16 = value;
                    this.NotifyPropertyChanged("ValueDouble16");
                }
            }
        }

        [DataMember]
        public double ValueDouble17
        {
            get { return this._ValueDouble17; }
            set
            {
                if (Math.Abs(value - this._ValueDouble17) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble17");
                    this._ValueDouble17 = value;
                    this.NotifyPropertyChanged("ValueDouble17");
                }
            }
        }

        [DataMember]
        public double ValueDouble18
        {
            get { return this._ValueDouble18; }
            set
            {
                if (Math.Abs(value - this._ValueDouble18) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble18");
                    this._ValueDouble18 = value;
                    this.NotifyPropertyChanged("ValueDouble18");
                }
            }
        }

        [DataMember]
        public double ValueDouble19
        {
            get { return this._ValueDouble19; }
            set
            {
                if (Math.Abs(value - this._ValueDouble19) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble19");
                    this._ValueDouble19 = value;
                    this.NotifyPropertyChanged("ValueDouble19");
                }
            }
        }

        /// <summary>
        /// Last double slot. Assigning -0.0 over 0.0 gives a difference of 0, so a sign change of
        /// zero raises nothing and the stored sign stays.
        /// </summary>
        [DataMember]
        public double ValueDouble20
        {
            get { return this._ValueDouble20; }
            set
            {
                if (Math.Abs(value - this._ValueDouble20) > Double.Epsilon)
                {
                    this.NotifyBeforePropertyChanged("ValueDouble20");
                    this._ValueDouble20 = value;
                    this.NotifyPropertyChanged("ValueDouble20");
                }
            }
        }

        /// <summary>
        /// First of ten boolean slots; only a real flip between false and true notifies.
        /// </summary>
        [DataMember]
        public bool ValueBool1
        {
            get { return this._ValueBool1; }
            set
            {
                if (value != this._ValueBool1)
                {
                    this.NotifyBeforePropertyChanged("ValueBool1");
                    this._ValueBool1 = value;
                    this.NotifyPropertyChanged("ValueBool1");
                }
            }
        }

        [DataMember]
        public bool ValueBool2
        {
            get { return this._ValueBool2; }
            set
            {
                if (value != this._ValueBool2)
                {
                    this.NotifyBeforePropertyChanged("ValueBool2");
                    this._ValueBool2 = value;
                    this.NotifyPropertyChanged("ValueBool2");
                }
            }
        }

        [DataMember]
        public bool ValueBool3
        {
            get { return this._ValueBool3; }
            set
            {
                if (value != this._ValueBool3)
                {
                    this.NotifyBeforePropertyChanged("ValueBool3");
                    this._ValueBool3 = value;
                    this.NotifyPropertyChanged("ValueBool3");
                }
            }
        }

        [DataMember]
        public bool ValueBool4
        {
            get { return this._ValueBool4; }
            set
            {
                if (value != this._ValueBool4)
                {
                    this.NotifyBeforePropertyChanged("ValueBool4");
                    this._ValueBool4 = value;
                    this.NotifyPropertyChanged("ValueBool4");
                }
            }
        }

        [DataMember]
        public bool ValueBool5
        {
            get { return this._ValueBool5; }
            set
            {
                if (value != this._ValueBool5)
                {
                    this.NotifyBeforePropertyChanged("ValueBool5");
                    this._ValueBool5 = value;
                    this.NotifyPropertyChanged("ValueBool5");
                }
            }
        }

        [DataMember]
        public bool ValueBool6
        {
            get { return this._ValueBool6; }
            set
            {
                if (value != this._ValueBool6)
                {
                    this.NotifyBeforePropertyChanged("ValueBool6");
                    this._ValueBool6 = value;
                    this.NotifyPropertyChanged("ValueBool6");
                }
            }
        }

        [DataMember]
        public bool ValueBool7
        {
            get { return this._ValueBool7; }
            set
            {
                if (value != this._ValueBool7)
                {
                    this.NotifyBeforePropertyChanged("ValueBool7");
                    this._ValueBool7 = value;
                    this.NotifyPropertyChanged("ValueBool7");
                }
            }
        }

        [DataMember]
        public bool ValueBool8
        {
            get { return this._ValueBool8; }
            set
            {
                if (value != this._ValueBool8)
                {
                    this.NotifyBeforePropertyChanged("ValueBool8");
                    this._ValueBool8 = value;
                    this.NotifyPropertyChanged("ValueBool8");
                }
            }
        }

        [DataMember]
        public bool ValueBool9
        {
            get { return this._ValueBool9; }
            set
            {
                if (value != this._ValueBool9)
                {
                    this.NotifyBeforePropertyChanged("ValueBool9");
                    this._ValueBool9 = value;
                    this.NotifyPropertyChanged("ValueBool9");
                }
            }
        }

        [DataMember]
        public bool ValueBool10
        {
            get { return this._ValueBool10; }
            set
            {
                if (value != this._ValueBool10)
                {
                    this.NotifyBeforePropertyChanged("ValueBool10");
                    this._ValueBool10 = value;
                    this.NotifyPropertyChanged("ValueBool10");
                }
            }
        }

        /// <summary>
        /// First of five nullable date slots. The lifted != treats two nulls as equal and null
        /// against a date as different. Between two dates it compares ticks only and ignores
        /// DateTimeKind.
        /// </summary>
        [DataMember]
        public DateTime? ValueDateTime1
        {
            get { return this._ValueDateTime1; }
            set
            {
                // Example: a stored local 10:00 and an incoming UTC value with the same ticks
                // compare equal, so nothing is raised and the stored Kind stays local.
                if (value != this._ValueDateTime1)
                {
                    this.NotifyBeforePropertyChanged("ValueDateTime1");
                    this._ValueDateTime1 = value;
                    this.NotifyPropertyChanged("ValueDateTime1");
                }
            }
        }

        /// <summary>
        /// Setting null over a stored date is a change and notifies, and so is setting a date over
        /// null.
        /// </summary>
        [DataMember]
        public DateTime? ValueDateTime2
        {
            get { return this._ValueDateTime2; }
            set
            {
                if (value != this._ValueDateTime2)
                {
                    this.NotifyBeforePropertyChanged("ValueDateTime2");
                    this._ValueDateTime2 = value;
                    this.NotifyPropertyChanged("ValueDateTime2");
                }
            }
        }

        [DataMember]
        public DateTime? ValueDateTime3
        {
            get { return this._ValueDateTime3; }
            set
            {
                if (value != this._ValueDateTime3)
                {
                    this.NotifyBeforePropertyChanged("ValueDateTime3");
                    this._ValueDateTime3 = value;
                    this.NotifyPropertyChanged("ValueDateTime3");
                }
            }
        }

        [DataMember]
        public DateTime? ValueDateTime4
        {
            get { return this._ValueDateTime4; }
            set
            {
                if (value != this._ValueDateTime4)
                {
                    this.NotifyBeforePropertyChanged("ValueDateTime4");
                    this._ValueDateTime4 = value;
                    this.NotifyPropertyChanged("ValueDateTime4");
                }
            }
        }

        [DataMember]
        public DateTime? ValueDateTime5
        {
            get { return this._ValueDateTime5; }
            set
            {
                if (value != this._ValueDateTime5)
                {
                    this.NotifyBeforePropertyChanged("ValueDateTime5");
                    this._ValueDateTime5 = value;
                    this.NotifyPropertyChanged("ValueDateTime5");
                }
            }
        }

        /// <summary>
        /// First byte-array slot. The setter stores the caller's array reference, so later in-place
        /// edits to that array change the slot without any notification.
        /// </summary>
        [DataMember]
        public byte[] ValueBlob1
        {
            get { return this._ValueBlob1; }
            set
            {
                // The slot counts as changed when nothing is stored yet or the arrays differ
                // element by element. Stored {1,2} and new {1,2} compare equal, so nothing is
                // raised and the stored array object is kept. Stored {1,2} against null compares
                // unequal, so null is stored with notifications, and stored null with new null
                // still notifies.
                if (_ValueBlob1 == null || (!((System.Collections.IStructuralEquatable)_ValueBlob1).Equals(value, System.Collections.StructuralComparisons.StructuralEqualityComparer)))
                {
                    this.NotifyBeforePropertyChanged("ValueBlob1");
                    this._ValueBlob1 = value;
                    this.NotifyPropertyChanged("ValueBlob1");
                }
            }
        }

        /// <summary>
        /// Second byte-array slot, with the same element-wise comparison and reference storage as
        /// ValueBlob1.
        /// </summary>
        [DataMember]
        public byte[] ValueBlob2
        {
            get { return this._ValueBlob2; }
            set
            {
                if (_ValueBlob2 == null || (!((System.Collections.IStructuralEquatable)_ValueBlob2).Equals(value, System.Collections.StructuralComparisons.StructuralEqualityComparer)))
                {
                    this.NotifyBeforePropertyChanged("ValueBlob2");
                    this._ValueBlob2 = value;
                    this.NotifyPropertyChanged("ValueBlob2");
                }
            }
        }

        /// <summary>
        /// Child contexts of this record. The setter is plain and raises no notification. The
        /// shallow CreateClone path replaces the collection, while AddAuthorizationContext and
        /// Initialize keep each entry's Record and RecordId pointing at this record.
        /// </summary>
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }

        /// <summary>
        /// Nullable id of the owning project. It is separate from the inherited MyProjectId that
        /// GetInstance and CreateNewIds set, and the shallow CreateClone path clears it.
        /// </summary>
        [DataMember]
        public Guid? ProjectId { get; set; }

        /// <summary>
        /// Owning project object, which GetParent checks first. This class does not keep the object
        /// and ProjectId in sync with each other.
        /// </summary>
        [DataMember]
        public virtual NFProject Project { get; set; }

        /// <summary>
        /// Nullable id of an owning structure node; the shallow clone path clears it.
        /// </summary>
        [DataMember]
        public Guid? StructureNodeId { get; set; }

        /// <summary>
        /// Structure node object; GetParent returns it only when Project is null.
        /// </summary>
        [DataMember]
        public virtual NFStructureNode StructureNode { get; set; }

        /// <summary>
        /// Nullable id of an owning list item; the shallow clone path clears it.
        /// </summary>
        [DataMember]
        public Guid? ListItemId { get; set; }

        /// <summary>
        /// List item object and GetParent's last choice, used only when Project and StructureNode
        /// are both null.
        /// </summary>
        [DataMember]
        public virtual NFListItem ListItem { get; set; }


        #endregion

        #region Public Methods


        /// <summary>
        /// Überträgt die Properties des übergebenen Datensatzes.
        /// </summary>
        /// <param name="Record"></param>
        public void CopyFrom(NFRecord Record)
        {
            // A null source is ignored silently, leaving this record unchanged.
            if (Record == null) return;
            // Inherited members are handed to base.CopyFrom first, then the slots follow.
            // KeyString, KeyLong, the parent links and the contexts are not touched, so the target
            // keeps its own keys, parent and context list.
            base.CopyFrom(Record);
            // Each slot goes through its public setter. The target therefore raises a before and
            // an after notification for every slot whose value actually differs, and none for
            // equal slots.
            this.ValueString1 = Record.ValueString1;
            this.ValueString2 = Record.ValueString2;
            this.ValueString3 = Record.ValueString3;
            this.ValueString4 = Record.ValueString4;
            this.ValueString5 = Record.ValueString5;
            this.ValueString6 = Record.ValueString6;
            this.ValueString7 = Record.ValueString7;
            this.ValueString8 = Record.ValueString8;
            this.ValueString9 = Record.ValueString9;
            this.ValueString10 = Record.ValueString10;
            this.ValueString11 = Record.ValueString11;
            this.ValueString12 = Record.ValueString12;
            this.ValueString13 = Record.ValueString13;
            this.ValueString14 = Record.ValueString14;
            this.ValueString15 = Record.ValueString15;
            this.ValueString16 = Record.ValueString16;
            this.ValueString17 = Record.ValueString17;
            this.ValueString18 = Record.ValueString18;
            this.ValueString19 = Record.ValueString19;
            this.ValueString20 = Record.ValueString20;
            this.ValueString21 = Record.ValueString21;
            this.ValueString22 = Record.ValueString22;
            this.ValueString23 = Record.ValueString23;
            this.ValueString24 = Record.ValueString24;
            this.ValueString25 = Record.ValueString25;
            this.ValueString26 = Record.ValueString26;
            this.ValueString27 = Record.ValueString27;
            this.ValueString28 = Record.ValueString28;
            this.ValueString29 = Record.ValueString29;
            this.ValueString30 = Record.ValueString30;
            this.ValueLong1 = Record.ValueLong1;
            this.ValueLong2 = Record.ValueLong2;
            this.ValueLong3 = Record.ValueLong3;
            this.ValueLong4 = Record.ValueLong4;
            this.ValueLong5 = Record.ValueLong5;
            this.ValueLong6 = Record.ValueLong6;
            this.ValueLong7 = Record.ValueLong7;
            this.ValueLong8 = Record.ValueLong8;
            this.ValueLong9 = Record.ValueLong9;
            this.ValueLong10 = Record.ValueLong10;
            // Doubles copy through the Epsilon-guarded setters, so a NaN in the source is not
            // taken over and the target keeps its value.
            this.ValueDouble1 = Record.ValueDouble1;
            this.ValueDouble2 = Record.ValueDouble2;
            this.ValueDouble3 = Record.ValueDouble3;
            this.ValueDouble4 = Record.ValueDouble4;
            this.ValueDouble5 = Record.ValueDouble5;
            this.ValueDouble6 = Record.ValueDouble6;
            this.ValueDouble7 = Record.ValueDouble7;
            this.ValueDouble8 = Record.ValueDouble8;
            this.ValueDouble9 = Record.ValueDouble9;
            this.ValueDouble10 = Record.ValueDouble10;
            this.ValueDouble11 = Record.ValueDouble11;
            this.ValueDouble12 = Record.ValueDouble12;
            this.ValueDouble13 = Record.ValueDouble13;
            this.ValueDouble14 = Record.ValueDouble14;
            this.ValueDouble15 = Record.ValueDouble15;
            this.ValueDouble16 = Record.ValueDouble16;
            this.ValueDouble17 = Record.ValueDouble17;
            this.ValueDouble18 = Record.ValueDouble18;
            this.ValueDouble19 = Record.ValueDouble19;
            this.ValueDouble20 = Record.ValueDouble20;
            this.ValueBool1 = Record.ValueBool1;
            this.ValueBool2 = Record.ValueBool2;
            this.ValueBool3 = Record.ValueBool3;
            this.ValueBool4 = Record.ValueBool4;
            this.ValueBool5 = Record.ValueBool5;
            this.ValueBool6 = Record.ValueBool6;
            this.ValueBool7 = Record.ValueBool7;
            this.ValueBool8 = Record.ValueBool8;
            this.ValueBool9 = Record.ValueBool9;
            this.ValueBool10 = Record.ValueBool10;
            // Dates copy by value, and a null source date clears the target date with a
            // notification.
            this.ValueDateTime1 = Record.ValueDateTime1;
            this.ValueDateTime2 = Record.ValueDateTime2;
            this.ValueDateTime3 = Record.ValueDateTime3;
            this.ValueDateTime4 = Record.ValueDateTime4;
            this.ValueDateTime5 = Record.ValueDateTime5;
            // Blobs are copied as new arrays through Clone, so the two records do not share byte
            // buffers. A null source blob is skipped, so a target holding {1} still holds {1}
            // afterwards.
            if (Record.ValueBlob1 != null)
                this.ValueBlob1 = Record.ValueBlob1.Clone() as byte[];
            if (Record.ValueBlob2 != null)
                this.ValueBlob2 = Record.ValueBlob2.Clone() as byte[];
        }

        /// <summary>
        /// Überträgt alle Properties des übergebenen Datensatzes inklusive der Schlüsselfelder.
        /// </summary>
        /// <param name="Record"></param>
        public void CopyAllFrom(NFRecord Record)
        {
            // Same null handling as CopyFrom: nothing is copied and nothing is raised.
            if (Record == null) return;
            // base.CopyAllFrom runs first, then both keys are copied, which makes this the variant
            // that also moves the key fields. Afterwards Equals reports the two records as equal
            // whenever the source had a non-blank KeyString or a non-zero KeyLong.
            base.CopyAllFrom(Record);
            // Keys go through their setters, so changing them raises notifications like any slot,
            // with the case-sensitive comparison described at KeyString.
            this.KeyString = Record.KeyString;
            this.KeyLong = Record.KeyLong;
            this.ValueString1 = Record.ValueString1;
            this.ValueString2 = Record.ValueString2;
            this.ValueString3 = Record.ValueString3;
            this.ValueString4 = Record.ValueString4;
            this.ValueString5 = Record.ValueString5;
            this.ValueString6 = Record.ValueString6;
            this.ValueString7 = Record.ValueString7;
            this.ValueString8 = Record.ValueString8;
            this.ValueString9 = Record.ValueString9;
            this.ValueString10 = Record.ValueString10;
            this.ValueString11 = Record.ValueString11;
            this.ValueString12 = Record.ValueString12;
            this.ValueString13 = Record.ValueString13;
            this.ValueString14 = Record.ValueString14;
            this.ValueString15 = Record.ValueString15;
            this.ValueString16 = Record.ValueString16;
            this.ValueString17 = Record.ValueString17;
            this.ValueString18 = Record.ValueString18;
            this.ValueString19 = Record.ValueString19;
            this.ValueString20 = Record.ValueString20;
            this.ValueString21 = Record.ValueString21;
            this.ValueString22 = Record.ValueString22;
            this.ValueString23 = Record.ValueString23;
            this.ValueString24 = Record.ValueString24;
            this.ValueString25 = Record.ValueString25;
            this.ValueString26 = Record.ValueString26;
            this.ValueString27 = Record.ValueString27;
            this.ValueString28 = Record.ValueString28;
            this.ValueString29 = Record.ValueString29;
            this.ValueString30 = Record.ValueString30;
            this.ValueLong1 = Record.ValueLong1;
            this.ValueLong2 = Record.ValueLong2;
            this.ValueLong3 = Record.ValueLong3;
            this.ValueLong4 = Record.ValueLong4;
            this.ValueLong5 = Record.ValueLong5;
            this.ValueLong6 = Record.ValueLong6;
            this.ValueLong7 = Record.ValueLong7;
            this.ValueLong8 = Record.ValueLong8;
            this.ValueLong9 = Record.ValueLong9;
            this.ValueLong10 = Record.ValueLong10;
            this.ValueDouble1 = Record.ValueDouble1;
            this.ValueDouble2 = Record.ValueDouble2;
            this.ValueDouble3 = Record.ValueDouble3;
            this.ValueDouble4 = Record.ValueDouble4;
            this.ValueDouble5 = Record.ValueDouble5;
            this.ValueDouble6 = Record.ValueDouble6;
            this.ValueDouble7 = Record.ValueDouble7;
            this.ValueDouble8 = Record.ValueDouble8;
            this.ValueDouble9 = Record.ValueDouble9;
            this.ValueDouble10 = Record.ValueDouble10;
            this.ValueDouble11 = Record.ValueDouble11;
            this.ValueDouble12 = Record.ValueDouble12;
            this.ValueDouble13 = Record.ValueDouble13;
            this.ValueDouble14 = Record.ValueDouble14;
            this.ValueDouble15 = Record.ValueDouble15;
            this.ValueDouble16 = Record.ValueDouble16;
            this.ValueDouble17 = Record.ValueDouble17;
            this.ValueDouble18 = Record.ValueDouble18;
            this.ValueDouble19 = Record.ValueDouble19;
            this.ValueDouble20 = Record.ValueDouble20;
            this.ValueBool1 = Record.ValueBool1;
            this.ValueBool2 = Record.ValueBool2;
            this.ValueBool3 = Record.ValueBool3;
            this.ValueBool4 = Record.ValueBool4;
            this.ValueBool5 = Record.ValueBool5;
            this.ValueBool6 = Record.ValueBool6;
            this.ValueBool7 = Record.ValueBool7;
            this.ValueBool8 = Record.ValueBool8;
            this.ValueBool9 = Record.ValueBool9;
            this.ValueBool10 = Record.ValueBool10;
            this.ValueDateTime1 = Record.ValueDateTime1;
            this.ValueDateTime2 = Record.ValueDateTime2;
            this.ValueDateTime3 = Record.ValueDateTime3;
            this.ValueDateTime4 = Record.ValueDateTime4;
            this.ValueDateTime5 = Record.ValueDateTime5;
            // Blob handling matches CopyFrom: each blob is cloned when present and left alone when
            // the source is null.
            if (Record.ValueBlob1 != null)
                this.ValueBlob1 = Record.ValueBlob1.Clone() as byte[];
            if (Record.ValueBlob2 != null)
                this.ValueBlob2 = Record.ValueBlob2.Clone() as byte[];
        }




        /// <summary>
        /// Adds a context once, links it back, and returns the number of contexts afterwards. With
        /// two contexts, adding a new one returns 3. Adding one already in the list returns 2 and
        /// leaves that context's Record and RecordId as they were.
        /// </summary>
        public override int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            // Contains uses the default equality of NFAuthorizationContext, so whether an
            // equal-looking second context counts as a duplicate depends on that type's Equals.
            if (!this.AuthorizationContexts.Contains(AuthorizationContext))
            {
                // The context is added before its links are set, so CollectionChanged listeners on
                // the ObservableCollection see it before Record and RecordId point here.
                this.AuthorizationContexts.Add(AuthorizationContext);
                // The back-reference and RecordId are set only on the add path, and RecordId takes
                // the current Id. If this record's Id changes later, Initialize or CreateNewIds
                // must run to relink the contexts.
                AuthorizationContext.Record = this;
                AuthorizationContext.RecordId = this.Id;
            }

            return this.AuthorizationContexts.Count;
        }

        /// <summary>
        /// Removes the context if present. The removed context keeps its Record and RecordId, so it
        /// still points at this record afterwards.
        /// </summary>
        public override void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            if (this.AuthorizationContexts.Contains(AuthorizationContext))
                this.AuthorizationContexts.Remove(AuthorizationContext);
        }

        /// <summary>
        /// Setzt alle relevanten Schlüsselfelder und Referenzen auf die aktuell
        /// hinterlegten Werte.
        /// </summary>
        /// <param name="NewId">True, falls bei Initialisieren eine neue ID
        /// vergeben werden soll.</param>
        public override void Initialize(bool NewId = true)
        {
            // Base initialization runs first, so the contexts below copy the Id that call leaves
            // in place, whether new or old.
            base.Initialize(NewId);
            // Category is set to "Unknown" here only when it is empty, so an existing category is
            // kept.
            if (string.IsNullOrEmpty(this.Category))
                this.Category = "Unknown";
            // Each context is reinitialized with the same NewId flag and then relinked. Contexts
            // placed in the collection directly, rather than through AddAuthorizationContext, get
            // their links here. Context.Initialize runs before RecordId is written, so the
            // RecordId set here is the final value even if that call changes it.
            foreach (NFAuthorizationContext Context in this.AuthorizationContexts)
            {
                Context.Initialize(NewId);
                Context.RecordId = this.Id;
                Context.Record = this;
            }
        }

        /// <summary>
        /// Erstellt eine Kopie der Instanz
        /// </summary>
        /// <param name="DeepClone">True, falls eine tiefe Kopie erstellt werden soll</param>
        /// <param name="WithDependencies">True, falls die Kopie auch die Listen und 
        /// Beziehungen mit kopiert werden sollen</param>
        /// <param name="Initialize">True, falls die abgeleiteten Properties initialisiert werden sollen.</param>
        /// <param name="NewIds">True, falls neue IDs vergeben werden. Parameter hat nur Relevanz, falls 
        /// Initialize == true.</param>
        /// <remarks>Dient dazu ein Duplikat einer Instanz inklusive aller Beziehungen und untergeordneten
        /// Instanzen zu bilden.</remarks>
        public override NFNode CreateClone(bool DeepClone = false, bool WithDependencies = true, bool Initialize = true, bool NewIds = true)
        {
            // Deep path: the copy comes from DeepClone and is optionally initialized. Unlike the
            // shallow path, this branch does not clear the parent links or replace the context
            // list itself.
            if (DeepClone)
            {
                NFRecord Instance = this.DeepClone();
                // With Initialize true, the deep copy is relinked through Initialize(NewIds). With
                // false, it keeps whatever Id and links the deep copy holds.
                if (Initialize) Instance.Initialize(NewIds);
                return Instance;
            }

            // MemberwiseClone copies every field as it is: strings and numbers, the _Disposed
            // flag, and the two blob array references. On a shallow clone both records share the
            // same byte arrays, so an in-place edit shows in both.
            NFRecord NewInstance = this.MemberwiseClone() as NFRecord;

            // Parent links and their ids are cleared, so the clone starts detached and GetParent
            // returns null until the clone is placed somewhere.
            NewInstance.Project = null;
            NewInstance.ProjectId = null;
            NewInstance.StructureNode = null;
            NewInstance.StructureNodeId = null;
            NewInstance.ListItem = null;
            NewInstance.ListItemId = null;
            // A fresh collection keeps the clone from sharing the source's context list, which
            // MemberwiseClone would otherwise have copied by reference.
            NewInstance.AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
            // With WithDependencies false, the clone has no contexts at all. Otherwise each
            // context is cloned with CreateClone(true), and these copies are not linked to the
            // clone until Initialize runs.
            if (WithDependencies)
            {
                foreach (NFAuthorizationContext Context in this.AuthorizationContexts)
                {
                    // Liste der untergeordneten Instanzen kopieren
                    NewInstance.AuthorizationContexts.Add(Context.CreateClone(true));
                }

            }
            // Category is set again here to restore the source's value. The Initialize call in
            // this method keeps a non-empty category.
            NewInstance.Category = this.Category;

            // When Initialize is false, the clone keeps the source's Id, and the cloned contexts
            // have no RecordId until they are linked again.
            if (Initialize) NewInstance.Initialize(NewIds);
            // Returned as NFNode to match the base signature, so callers cast back to NFRecord.
            return NewInstance;
        }

        /// <summary>
        /// Gibt den im Strukturbaum übergeordneten Node zurück.
        /// </summary>
        /// <returns></returns>
        public override NFDomainObject GetParent()
        {
            // Parent priority is Project, then StructureNode, then ListItem; a record with both
            // Project and ListItem set reports the project. Only the objects are checked, so a
            // record with ProjectId filled but no Project object returns null.
            if (this.Project != null)
                return this.Project;
            if (this.StructureNode != null)
                return this.StructureNode;
            if (this.ListItem != null)
                return this.ListItem;

            return null;
        }

        /// <summary>
        /// Erstellt für die Instanz alle untergeordneten Instanzen neue Ids für Projekt und Instanz.
        /// </summary>
        /// <param name="ProjectGuid">Id des neuen Projektes.</param>
        /// <param name="OldNewGuidMap">Mapping der alten zu den neuen Ids.</param>
        public override void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
        {
            // The old Id is saved before CreateNewId so the pair can be recorded in the map.
            var OldId = this.Id;
            this.CreateNewId();
            // The map is optional. Indexer assignment overwrites an existing key instead of
            // throwing, as Add would on a duplicate.
            if (OldNewGuidMap != null) OldNewGuidMap[OldId] = this.Id;
            // Only MyProjectId moves to the new project; the nullable ProjectId and the Project
            // link are left as they were.
            this.MyProjectId = ProjectGuid;
            // The loop iterates over a snapshot of the list, so the collection is not enumerated
            // while its items are being changed. OldNewGuidMap records the old-to-new mapping
            // for this record and its contexts.
            foreach (NFAuthorizationContext Instance in this.AuthorizationContexts.ToList())
            {
                // Each context gets the same treatment as the record: save the old Id, create a
                // new one, record the pair, and move the context to the new project.
                var OldContextId = Instance.Id;
                Instance.CreateNewId();
                if (OldNewGuidMap != null) OldNewGuidMap[OldContextId] = Instance.Id;
                Instance.MyProjectId = ProjectGuid;
                // This runs after the record's own CreateNewId, so every context points at the new
                // record Id. The Record back-reference is not touched here.
                Instance.RecordId = this.Id;
            }
        }

        /// <summary>
        /// Delegates to the base and adds nothing record-specific.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }


        /// <summary>
        /// Testet, ob die übergebene Instanz den gleichen Inhalt hat wie diese 
        /// Instanz (vergleicht nur semantische Properties).
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(NFRecord other)
        {
            // A null argument is never equal.
            if (null == other) return false;
            // Rule one: when both string keys are non-blank, they alone decide, compared
            // case-insensitively with the invariant culture. "Abc" and "ABC" are equal even if
            // KeyLong and Id differ.
            if (!string.IsNullOrWhiteSpace(this._KeyString) && !string.IsNullOrWhiteSpace(other.KeyString))
            {
                // The field is read for this record and the property for the other; both return
                // the stored key.
                return this._KeyString.Equals(other.KeyString, StringComparison.InvariantCultureIgnoreCase);
            }
            // Rule two applies when at least one string key is blank: if either numeric key is
            // non-zero, the two must match. For example, KeyLong 5 against 0 gives false without
            // looking at Id.
            if (this._KeyLong != 0 || other.KeyLong != 0)
            {
                return this._KeyLong == other.KeyLong;
            }

            // Rule three: with no usable string keys and both KeyLong values 0, the records are
            // equal only if their Ids match.
            return this.Id == other.Id;
        }

        /// <summary>
        /// Validation hook for IValidatableObject. It yields no results, so this class adds no
        /// validation errors of its own.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            // yield break makes the method an iterator that returns an empty sequence when
            // enumerated.
            yield break;
        }

        #endregion
        #endregion
    }
}

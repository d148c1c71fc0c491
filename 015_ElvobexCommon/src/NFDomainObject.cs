/*
 * Holds the identity, edit state, audit fields and version data shared by domain objects, and
 * turns property edits into state changes and change events. Most setters compare with the stored
 * value, raise BeforePropertyChanged, store the value, then call NotifyPropertyChanged. When a
 * PropertyChanged handler is attached, that call moves an Unchanged or Populated object to
 * Modified. Assigning Modified to State stamps SyncTimestamp and fills UpdatedBy, UpdatedOn and
 * UpdatedAt. Serialization callbacks raise flags that switch this tracking off while members are
 * written or restored, and Initialize prepares a new object with a time-ordered Id and creation
 * data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;
using Elvobex.Tools;

namespace Elvobex.Common
{
    /// <summary>
    /// IsReference = true makes the data contract serializer keep object identity, so an object
    /// reached twice in a graph is written once and restored as one instance.
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFDomainObject : IDisposable, INotifyPropertyChanged, IDataErrorInfo, IDeserializationCallback
    {
        /// <summary>
        /// Builds a Guid whose final six bytes come from the current local time and whose other ten
        /// come from a fresh random Guid, so later Ids carry larger time bytes there as long as the
        /// local clock moves forward. Because the lowest tick byte is dropped, calls within 256
        /// ticks (25.6 microseconds) can share the same six bytes and then differ only in the
        /// random part.
        /// </summary>
        private static Guid CreateGuidComb()
        {
            var ticksAsBytes = BitConverter.GetBytes(DateTime.Now.Ticks);
            // BitConverter gives the ticks in machine byte order, so they are turned big-endian
            // first. Offset 1 takes bytes 1 to 6 of the eight, leaving out the highest byte and
            // the lowest byte.
            if (BitConverter.IsLittleEndian)
                Array.Reverse(ticksAsBytes);
            var guidAsBytes = Guid.NewGuid().ToByteArray();

            // copy 6 bytes of the date into the end of the guid
            Array.Copy(ticksAsBytes,
                1,
                guidAsBytes,
                guidAsBytes.Length - 6,
                6);

            // The Guid constructor reads the array in the layout ToByteArray wrote, so the six
            // time bytes become the last group of the Guid's text form, in big-endian order.
            return new Guid(guidAsBytes);
        }

        /// <summary>
        /// Set by Dispose(bool); it keeps the handler release from running a second time.
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// Id stays Guid.Empty until Initialize or CreateNewId runs. RowVersion starts as an empty
        /// array so CopyAllFrom can clone it. The data contract serializer does not run
        /// constructors or field initializers, so these defaults hold only for objects built in
        /// code.
        /// </summary>
        public NFDomainObject()
        {
            State = NFEntityState.Unchanged;
            RowVersion = new byte[0];
            MyProjectId = Guid.Empty;
            MyRepositoryId = Guid.Empty;
        }

        [DataMember]
        public Guid Id { get; set; }

        [XmlIgnore, DataMember]
        public Guid MyProjectId { get; set; }

        [XmlIgnore, DataMember]
        public string MyEnginePostfix { get; set; }

        [XmlIgnore, DataMember]
        public Guid MyRepositoryId { get; set; }

        private NFEntityState _State;

        /// <summary>
        /// Only a real change to Modified outside serialization stamps SyncTimestamp and, unless
        /// DomainObjectType equals the Extent value, fills the Updated fields. A second assignment
        /// of Modified does nothing, so the stamp records the first transition.
        /// </summary>
        [XmlIgnore, DataMember]
        public NFEntityState State
        {
            get => _State;
            set
            {
                if (value != _State)
                {
                    _State = value;
                    if (!_Serializing
                        && !_DeSerializing
                        && _State == NFEntityState.Modified)
                    {
                        SyncTimestamp = DateTime.Now.Ticks;
                        if (DomainObjectType != (int) NFDomainObjectType.Extent) 
                            SetUpdateInfo();
                    }
                }
            }
        }

        [XmlIgnore, DataMember]
        public long SyncTimestamp { get; set; }

        [XmlIgnore, DataMember]
        public byte[] RowVersion { get; set; }

        [XmlIgnore, DataMember]
        public DateTime RowVersionByDateTime { get; set; }

        private int _DomainObjectType;

        /// <summary>
        /// The State setter reads this when the object turns Modified, so a value assigned
        /// afterwards does not undo audit fields already filled.
        /// </summary>
        [XmlIgnore, DataMember]
        public int DomainObjectType
        {
            get => _DomainObjectType;
            set
            {
                if (value != _DomainObjectType)
                {
                    NotifyBeforePropertyChanged("DomainObjectType");
                    _DomainObjectType = value;
                    NotifyPropertyChanged("DomainObjectType");
                }
            }
        }

        private int _LogicalType;

        [XmlIgnore, DataMember]
        public int LogicalType
        {
            get => _LogicalType;
            set
            {
                if (value != _LogicalType)
                {
                    NotifyBeforePropertyChanged("LogicalType");
                    _LogicalType = value;
                    NotifyPropertyChanged("LogicalType");
                }
            }
        }

        private string _Category = "";

        /// <summary>
        /// The field can be null after deserialization. The getter returns empty, and the setter
        /// normalizes the field first, so assigning "" to a null field is not a change. Assigning
        /// null over "" is a change: the field becomes null and the getter still returns empty.
        /// </summary>
        [XmlIgnore, DataMember]
        public string Category
        {
            get => _Category ?? string.Empty;
            set
            {
                if (_Category == null) _Category = "";
                if (value != _Category)
                {
                    NotifyBeforePropertyChanged("Category");
                    _Category = value;
                    NotifyPropertyChanged("Category");
                }
            }
        }

        private string _Culture = "";

        [XmlIgnore, DataMember]
        public string Culture
        {
            // A null, empty or whitespace-only field reads as "de-DE". The setter compares with
            // the raw field, so assigning "de-DE" over an empty field fires both events even
            // though the value read stays the same.
            get
            {
                if (!string.IsNullOrWhiteSpace(_Culture)) return _Culture;
                return "de-DE";
            }
            set
            {
                if (_Culture == null) _Culture = "";
                if (value != _Culture)
                {
                    NotifyBeforePropertyChanged("Culture");
                    _Culture = value;
                    NotifyPropertyChanged("Culture");
                }
            }
        }

        private bool _NeedsFulltextIndexUpdate;

        /// <summary>
        /// Only BeforePropertyChanged is raised here, so changing this flag never passes through
        /// NotifyPropertyChanged and never moves State to Modified.
        /// </summary>
        [XmlIgnore, DataMember]
        public bool NeedsFulltextIndexUpdate
        {
            get => _NeedsFulltextIndexUpdate;

            set
            {
                if (value != _NeedsFulltextIndexUpdate)
                {
                    NotifyBeforePropertyChanged("NeedsFulltextIndexUpdate");
                    _NeedsFulltextIndexUpdate = value;
                }
            }
        }

        private DateTime? _CreatedOn;

        /// <summary>
        /// The Created fields raise PropertyChanged but not BeforePropertyChanged.
        /// </summary>
        [DataMember]
        public DateTime? CreatedOn
        {
            get => _CreatedOn;
            set
            {
                if (value != _CreatedOn)
                {
                    _CreatedOn = value;
                    NotifyPropertyChanged("CreatedOn");
                }
            }
        }

        private DateTime? _UpdatedOn;

        /// <summary>
        /// The name filter in NotifyPropertyChanged drops this and the other Updated fields, so
        /// when SetUpdateInfo fills them from the State setter only BeforePropertyChanged is
        /// raised.
        /// </summary>
        [DataMember]
        public DateTime? UpdatedOn
        {
            get => _UpdatedOn;
            set
            {
                if (value != _UpdatedOn)
                {
                    NotifyBeforePropertyChanged("UpdatedOn");
                    _UpdatedOn = value;
                    NotifyPropertyChanged("UpdatedOn");
                }
            }
        }

        private string _CreatedBy = "";

        [DataMember]
        public string CreatedBy
        {
            get => _CreatedBy ?? string.Empty;
            set
            {
                if (_CreatedBy == null) _CreatedBy = "";
                if (value != _CreatedBy)
                {
                    _CreatedBy = value;
                    NotifyPropertyChanged("CreatedBy");
                }
            }
        }

        private string _UpdatedBy = "";

        [DataMember]
        public string UpdatedBy
        {
            get => _UpdatedBy ?? string.Empty;
            set
            {
                if (_UpdatedBy == null) _UpdatedBy = "";
                if (value != _UpdatedBy)
                {
                    NotifyBeforePropertyChanged("UpdatedBy");
                    _UpdatedBy = value;
                    NotifyPropertyChanged("UpdatedBy");
                }
            }
        }

        private string _CreatedAt = "";

        [DataMember]
        public string CreatedAt
        {
            get => _CreatedAt ?? string.Empty;
            set
            {
                if (_CreatedAt == null) _CreatedAt = "";
                if (value != _CreatedAt)
                {
                    _CreatedAt = value;
                    NotifyPropertyChanged("CreatedAt");
                }
            }
        }

        private string _UpdatedAt = "";

        [DataMember]
        public string UpdatedAt
        {
            get => _UpdatedAt ?? string.Empty;
            set
            {
                if (_UpdatedAt == null) _UpdatedAt = "";
                if (value != _UpdatedAt)
                {
                    NotifyBeforePropertyChanged("UpdatedAt");
                    _UpdatedAt = value;
                    NotifyPropertyChanged("UpdatedAt");
                }
            }
        }

        private string _Secure = "";

        [XmlIgnore, DataMember]
        public string Secure
        {
            get => _Secure ?? string.Empty;
            set
            {
                if (_Secure == null) _Secure = "";
                if (value != _Secure)
                {
                    NotifyBeforePropertyChanged("Secure");
                    _Secure = value;
                    NotifyPropertyChanged("Secure");
                }
            }
        }

        // serializing helpers
        protected bool _Serializing;
        protected bool _DeSerializing;

        /// <summary>
        /// The four callbacks bracket each serialize and deserialize pass with _Serializing and
        /// _DeSerializing. The State setter, NotifyPropertyChanged and SetNeedsFulltextIndexUpdate
        /// check these flags, so writing or restoring members neither marks the object Modified nor
        /// restamps it.
        /// </summary>
        [OnSerializing]
        void OnSerializing(StreamingContext Context)
        {
            _Serializing = true;
        }

        [OnSerialized]
        void OnSerialized(StreamingContext Context)
        {
            _Serializing = false;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext Context)
        {
            _DeSerializing = true;
        }

        [OnDeserialized]
        void OnDeserialized(StreamingContext Context)
        {
            _DeSerializing = false;
        }

        /// <summary>
        /// Copies only Category, Culture and MyProjectId. Culture goes through its getter, so a
        /// blank source culture arrives as an explicit "de-DE". An Unchanged target is then marked
        /// Modified, though with a handler attached the setters' notifications may already have
        /// done so.
        /// </summary>
        protected void CopyFrom(NFDomainObject DomainObject)
        {
            if (DomainObject != null)
            {
                Category = DomainObject.Category;
                Culture = DomainObject.Culture;
                MyProjectId = DomainObject.MyProjectId;

                if (State == NFEntityState.Unchanged)
                    State = NFEntityState.Modified;
            }
        }

        /// <summary>
        /// State is copied early. Copying Modified runs the State setter's stamping, but the
        /// SyncTimestamp and Updated values copied after it overwrite that stamp. If the result is
        /// still Unchanged at the end, the final step marks it Modified and stamps again with the
        /// current user, time and machine. RowVersion is cloned so the two objects do not share one
        /// array. LogicalType, MyEnginePostfix and Secure are not copied.
        /// </summary>
        protected void CopyAllFrom(NFDomainObject DomainObject)
        {
            if (DomainObject != null)
            {
                Id = DomainObject.Id;
                MyProjectId = DomainObject.MyProjectId;
                MyRepositoryId = DomainObject.MyRepositoryId;
                State = DomainObject.State;
                SyncTimestamp = DomainObject.SyncTimestamp;
                RowVersion = DomainObject.RowVersion.Clone() as byte[];
                RowVersionByDateTime = DomainObject.RowVersionByDateTime;

                NeedsFulltextIndexUpdate = DomainObject.NeedsFulltextIndexUpdate;
                DomainObjectType = DomainObject.DomainObjectType;

                Category = DomainObject.Category;
                Culture = DomainObject.Culture;
                
                CreatedOn = DomainObject.CreatedOn;
                UpdatedOn = DomainObject.UpdatedOn;

                CreatedBy = DomainObject.CreatedBy;
                UpdatedBy = DomainObject.UpdatedBy;

                CreatedAt = DomainObject.CreatedAt;
                UpdatedAt = DomainObject.UpdatedAt;

                if (State == NFEntityState.Unchanged)
                    State = NFEntityState.Modified;
            }
        }

        /// <summary>
        /// Leaves the flag untouched while deserializing and for Populated objects.
        /// </summary>
        protected void SetNeedsFulltextIndexUpdate(bool Set = true)
        {
            if (!_DeSerializing && State != NFEntityState.Populated)
                NeedsFulltextIndexUpdate = Set;
        }

        /// <summary>
        /// State becomes Added before Culture and the Created fields are set. NotifyPropertyChanged
        /// only promotes Unchanged or Populated, so those notifications leave the object Added.
        /// With NewId false the existing Id is kept. The invariant culture has an empty name, which
        /// the Culture getter then reads as "de-DE".
        /// </summary>
        public virtual void Initialize(bool NewId = true)
        {
            if (NewId) CreateNewId();
            State = NFEntityState.Added;
            SyncTimestamp = DateTime.Now.Ticks;
            SetNeedsFulltextIndexUpdate(true);

            Culture = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            CreatedBy = NFSystemTools.GetExecutingUsername();
            CreatedOn = DateTime.Now;
            CreatedAt = NFSystemTools.GetMachineFqdn();
        }

        /// <summary>
        /// Returning null makes this object a root for GetPathTopDown; overrides define the
        /// hierarchy.
        /// </summary>
        public virtual NFDomainObject GetParent()
        {
            return null;
        }

        /// <summary>
        /// The base versions of SetState, SetMyProjectId, CreateNewIds and UpdateLinkIds do
        /// nothing.
        /// </summary>
        public virtual void SetState(NFEntityState State)
        {
        }

        public virtual void SetMyProjectId(Guid ProjectGuid)
        {
        }

        public virtual void CreateNewIds(Guid ProjectGuid, Dictionary<Guid, Guid> OldNewGuidMap)
        {
        }

        public virtual void UpdateLinkIds(Dictionary<Guid, Guid> OldNewGuidMap)
        {
        }

        /// <summary>
        /// Matches only this object's own Id; FoundObject is null whenever false is returned.
        /// </summary>
        public virtual bool FindDomainObject(Guid ObjectGuid, out NFDomainObject FoundObject)
        {
            FoundObject = null;
            if (Id == ObjectGuid)
            {
                FoundObject = this;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Does nothing unless State is Modified. The State setter calls this right after storing
        /// Modified, so the check passes there.
        /// </summary>
        public void SetUpdateInfo()
        {
            if (State == NFEntityState.Modified)
            {
                UpdatedBy = NFSystemTools.GetExecutingUsername();
                UpdatedOn = DateTime.Now;
                UpdatedAt = NFSystemTools.GetMachineFqdn();
            }
        }

        public void CreateNewId()
        {
            Id = CreateGuidComb();
        }

        /// <summary>
        /// Only toggles between Unchanged and Modified; every other state is left as it is. For
        /// example, an Added object stays Added after Modified(true).
        /// </summary>
        public void Modified(bool Set = true)
        {
            if (Set)
            {
                if (State == NFEntityState.Unchanged)
                {
                    State = NFEntityState.Modified;
                }
            }
            else
            {
                if (State == NFEntityState.Modified)
                {
                    State = NFEntityState.Unchanged;
                }
            }
        }

        /// <summary>
        /// Only the Disposing path drops the event handlers, so the finalizer path touches no other
        /// objects. _Disposed is set either way, and any later call skips the release.
        /// </summary>
        protected virtual void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
                if (Disposing)
                {
                    BeforePropertyChanged = null;
                    _propertyChangedEvent = null;
                }
            }

            _Disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~NFDomainObject()
        {
            Dispose(false);
        }

        /// <summary>
        /// Walks GetParent up to the first null, then reverses the list so the root comes first and
        /// this object last. For example, C with parent B, whose parent is A, gives A, B, C. An
        /// object without a parent gives a one-item list.
        /// </summary>
        public IList<NFDomainObject> GetPathTopDown()
        {
            List<NFDomainObject> Value = new List<NFDomainObject>();

            NFDomainObject CurrentObject = this;

            do
            {
                Value.Add(CurrentObject);
                CurrentObject = CurrentObject.GetParent();
            } while (CurrentObject != null);

            Value.Reverse();
            return Value;
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler BeforePropertyChanged;

        /// <summary>
        /// Counts adds minus removes on PropertyChanged. Neither the counter nor the handler is
        /// serialized, so a restored object starts with no subscribers.
        /// </summary>
        [NonSerialized] private int _hasPropertyEventSubscriber;
        [NonSerialized] private PropertyChangedEventHandler _propertyChangedEvent;

        public bool HasPropertyEventSubscribers => _hasPropertyEventSubscriber > 0;

        /// <summary>
        /// Lists each public property by reflection between two type-name lines. A property whose
        /// getter throws is left out. The indexer is left out too, because GetValue without index
        /// arguments throws for it.
        /// </summary>
        public override string ToString()
        {
            StringBuilder Summary = new StringBuilder();
            Summary.AppendLine();
            Summary.AppendLine("[" + this.GetType() + "]");
            foreach (var Prop in this.GetType().GetProperties())
            {
                try
                {
                    string Value = Prop.GetValue(this, null) == null
                        ? "NULL"
                        : Prop.GetValue(this, null).ToString();
                    Summary.AppendLine("    " + Prop.Name + " : " + Value + " ");
                }
                catch (Exception)
                {
                    //Ignore property
                }
            }

            Summary.AppendLine("[" + this.GetType() + "]");
            return Summary.ToString();
        }

        /// <summary>
        /// Identity is the Id alone, whatever the runtime type, so two objects that have not been
        /// given an Id both hold Guid.Empty and compare equal. GetHashCode uses the same Id, so
        /// hashing agrees with Equals while the Id stays unchanged.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            NFDomainObject objAsNFDomainObject = obj as NFDomainObject;
            if (objAsNFDomainObject == null)
                return false;
            else
                return this.Id == objAsNFDomainObject.Id;
        }

        public override int GetHashCode()
        {
            return this.Id.GetHashCode();
        }

        protected void NotifyBeforePropertyChanged(string info)
        {
            BeforePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
        }

        /// <summary>
        /// The custom accessors keep the handler in a field the serializer skips and track the
        /// subscriber count behind HasPropertyEventSubscribers.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                _propertyChangedEvent += value;
                _hasPropertyEventSubscriber++;
            }
            remove
            {
                _propertyChangedEvent -= value;
                _hasPropertyEventSubscriber--;
            }
        }

        protected bool _suppressEvents = false;

        /// <summary>
        /// Does nothing if no PropertyChanged handler is attached, during serialization, or when
        /// the name contains UpdatedOn, UpdatedAt or UpdatedBy; that check is a substring match.
        /// Otherwise an Unchanged or Populated object becomes Modified, which runs the State
        /// setter's stamping. The event then fires unless _suppressEvents is set, and suppression
        /// still lets the state change.
        /// </summary>
        public void NotifyPropertyChanged(string info)
        {
            if (_propertyChangedEvent != null && !_Serializing && !_DeSerializing
                && !info.Contains("UpdatedOn") && !info.Contains("UpdatedAt") && !info.Contains("UpdatedBy"))
            {
                if (State == NFEntityState.Unchanged || State == NFEntityState.Populated)
                {
                    State = NFEntityState.Modified;
                }

                if (!_suppressEvents)
                {
                    _propertyChangedEvent(this, new PropertyChangedEventArgs(info));
                }
            }
        }


        #region IDataErrorInfo Members

        /// <summary>
        /// Validation reports no error, both for the whole object and for every column name.
        /// </summary>
        public string Error
        {
            get { return ""; }
        }

        public string this[string columnName]
        {
            get { return ""; }
        }

        #endregion

        /// <summary>
        /// Required by IDeserializationCallback; nothing is done here.
        /// </summary>
        public void OnDeserialization(object sender)
        {
        }
    }
}

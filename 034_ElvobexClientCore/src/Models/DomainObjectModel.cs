namespace Elvobex.Client.Core.Models
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using MELTETIX.Common.Infrastructure;
    using Elvobex.Core.Extensions;

    [DataContract(IsReference = true)]
    public abstract class DomainObjectModel : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// The Deserializing
        /// </summary>
        protected bool _DeSerializing;

        /// <summary>
        /// The Serializing.
        /// </summary>
        protected bool _Serializing;

        /// <summary>
        /// The NotifyPropertyChangedDisabled.
        /// </summary>
        public bool NotifyPropertyChangedDisabled;

        #region Felder

        private string _Category = "";

        /// <summary>
        /// The _CreatedAt.
        /// </summary>
        private string _CreatedAt = "";

        /// <summary>
        /// The _CreatedBy.
        /// </summary>
        private string _CreatedBy = "";

        /// <summary>
        /// The _CreatedOn
        /// </summary>
        private DateTime? _CreatedOn;

        /// <summary>
        /// The _Culture.
        /// </summary>
        private string _Culture = "";

        /// <summary>
        /// The _Disposed
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// The _DomainObjectType
        /// </summary>
        private int _DomainObjectType;

        /// <summary>
        /// The _Done.
        /// </summary>
        private bool _Done;

        /// <summary>
        /// The _LinkedToId.
        /// </summary>
        private Guid _LinkedToId = Guid.Empty;

        /// <summary>
        /// Gets or sets the _LogicalType
        /// </summary>
        private int _LogicalType;

        /// <summary>
        /// Gets or sets a value indicating whether this element needs to be re-indexed for fulltext searches
        /// </summary>
        private bool _NeedsFulltextIndexUpdate;

        /// <summary>
        /// The _Secure.
        /// </summary>
        private string _Secure = "";

        /// <summary>
        /// The _SortIndex
        /// </summary>
        private int _SortIndex;

        /// <summary>
        /// Gets or sets the _State
        /// </summary>
        private EntityState _State;

        /// <summary>
        /// The _Status.
        /// </summary>
        private string _Status = "";

        /// <summary>
        /// The _SyncGroup.
        /// </summary>
        private Guid _SyncGroup = Guid.Empty;

        /// <summary>
        /// The _UpdatedAt.
        /// </summary>
        private string _UpdatedAt = "";

        /// <summary>
        /// The _UpdatedBy.
        /// </summary>
        private string _UpdatedBy = "";

        /// <summary>
        /// The _UpdatedOn
        /// </summary>
        private DateTime? _UpdatedOn;

        /// <summary>
        /// The _Version.
        /// </summary>
        private int _Version;

        #endregion

        #region Events

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler BeforePropertyChanged;

        /// <summary>
        /// Occurs when a property value changes
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Eigenschaften

        /// <summary>
        /// Gets or sets the Authorizations.
        /// </summary>
        [DataMember]
        public ObservableCollection<AuthorizationModel> Authorizations { get; set; }

        /// <summary>
        /// Gets or sets the Category.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string Category
        {
            get { return _Category ?? string.Empty; }
            set
            {
                // A null backing field is normalised to "" before comparing, so assigning "" to a
                // null field counts as no change. Assigning null still stores null, and the getter
                // then returns "".
                if (_Category == null)
                {
                    _Category = "";
                }

                // BeforePropertyChanged fires even while serializing or while notifications are
                // disabled. Only PropertyChanged honours those flags.
                if (value != _Category)
                {
                    NotifyBeforePropertyChanged("Category");
                    _Category = value;
                    NotifyPropertyChanged("Category");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CreatedAt.
        /// </summary>
        [DataMember]
        public string CreatedAt
        {
            get { return _CreatedAt ?? string.Empty; }
            set
            {
                if (_CreatedAt == null)
                {
                    _CreatedAt = "";
                }

                // CreatedAt and CreatedBy raise only PropertyChanged, never BeforePropertyChanged,
                // unlike UpdatedAt and UpdatedBy.
                if (value != _CreatedAt)
                {
                    _CreatedAt = value;
                    NotifyPropertyChanged("CreatedAt");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CreatedBy.
        /// </summary>
        [DataMember]
        public string CreatedBy
        {
            get { return _CreatedBy ?? string.Empty; }
            set
            {
                if (_CreatedBy == null)
                {
                    _CreatedBy = "";
                }

                if (value != _CreatedBy)
                {
                    _CreatedBy = value;
                    NotifyPropertyChanged("CreatedBy");
                }
            }
        }

        /// <summary>
        /// Gets or sets the CreatedOn
        /// </summary>
        [DataMember]
        public DateTime? CreatedOn
        {
            get { return _CreatedOn; }
            set
            {
                if (value != _CreatedOn)
                {
                    _CreatedOn = value;
                    NotifyPropertyChanged("CreatedOn");
                }
            }
        }

        /// <summary>
        /// Gets or sets the Culture.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string Culture
        {
            // A null, empty or whitespace culture reads back as "de-DE". The stored value stays
            // unchanged, so the setter compares against the raw field, not this default.
            get { return string.IsNullOrWhiteSpace(_Culture) ? "de-DE" : _Culture; }
            set
            {
                if (_Culture == null)
                {
                    _Culture = "";
                }

                if (value != _Culture)
                {
                    NotifyBeforePropertyChanged("Culture");
                    _Culture = value;
                    NotifyPropertyChanged("Culture");
                }
            }
        }

        /// <summary>
        /// Gets or sets the DomainObjectType
        /// </summary>
        [XmlIgnore]
        [DataMember]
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

        /// <summary>
        /// Gets or sets the Done.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public bool Done
        {
            get => _Done;
            set
            {
                if (value != _Done)
                {
                    NotifyBeforePropertyChanged("Done");
                    _Done = value;
                    NotifyPropertyChanged("Done");
                }
            }
        }

        /// <summary>
        /// Gets the entity path
        /// </summary>
        [IgnoreDataMember]
        public string EntityPath => GetPathString();

        /// <summary>
        /// Gets or sets the EntityType
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public EntityType EntityType
        {
            // EntityType is a typed view over DomainObjectType and is not serialized itself.
            // Setting it goes through DomainObjectType and so raises DomainObjectType
            // notifications.
            get => (EntityType)DomainObjectType;
            set => DomainObjectType = (int)value;
        }

        /// <summary>
        /// Gets or sets the ExternalReferences.
        /// </summary>
        [DataMember]
        public ObservableCollection<ExternalReferenceModel> ExternalReferences { get; set; }

        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }

        /// <summary>
        /// Gets a value indicating whether this is a link
        /// </summary>
        [IgnoreDataMember]
        public bool IsLink => _LinkedToId != Guid.Empty;

        /// <summary>
        /// Gets a value indicating whether this element is a member of a sync group
        /// </summary>
        [IgnoreDataMember]
        public bool IsSyncGroupMember => _SyncGroup != Guid.Empty;

        /// <summary>
        /// Gets or sets the LinkedToId.
        /// </summary>
        [DataMember]
        public Guid LinkedToId
        {
            get => _LinkedToId;
            set
            {
                if (value != _LinkedToId)
                {
                    // IsLink is derived from LinkedToId, so listeners are told of both changes.
                    _LinkedToId = value;
                    NotifyPropertyChanged("LinkedToId");
                    NotifyPropertyChanged("IsLink");
                }
            }
        }

        /// <summary>
        /// Gets or sets the LogicalType
        /// </summary>
        [XmlIgnore]
        [DataMember]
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

        /// <summary>
        /// Gets or sets the MyProjectId.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public Guid MyProjectId { get; set; }

        /// <summary>
        /// Gets or sets the MyRepositoryId.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public Guid MyRepositoryId { get; set; }
        
        /// <summary>
        /// Gets or sets the MyServiceName.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string MyServiceName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this element needs to be re-indexed for fulltext searches
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public bool NeedsFulltextIndexUpdate
        {
            get => _NeedsFulltextIndexUpdate;
            set
            {
                if (value != _NeedsFulltextIndexUpdate)
                {
                    NotifyBeforePropertyChanged("NeedsFulltextIndexUpdate");
                    _NeedsFulltextIndexUpdate = value;
                    NotifyPropertyChanged("NeedsFulltextIndexUpdate");
                }
            }
        }

        /// <summary>
        /// Gets or sets the PathAsList
        /// </summary>
        [DataMember]
        public IList<Tuple<string, Guid>> PathAsList { get; set; }

        /// <summary>
        /// Gets or sets the RowVersion
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public byte[] RowVersion { get; set; }

        /// <summary>
        /// Gets or sets the RowVersionByDateTime
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public DateTime RowVersionByDateTime { get; set; }

        /// <summary>
        /// Gets or sets the Secure.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string Secure
        {
            get { return _Secure ?? string.Empty; }
            set
            {
                if (_Secure == null)
                {
                    _Secure = "";
                }

                if (value != _Secure)
                {
                    NotifyBeforePropertyChanged("Secure");
                    _Secure = value;
                    NotifyPropertyChanged("Secure");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SimpleCategory Is the part of _Category up to "|"
        /// </summary>
        [XmlIgnore]
        [IgnoreDataMember]
        public string SimpleCategory
        {
            get
            {
                // This reads the raw field, not the Category getter. A null _Category therefore
                // throws here. For "Task|Sub", i is 4 and "Task" is returned; with no "|" the
                // whole category comes back.
                var i = _Category.IndexOf("|", StringComparison.OrdinalIgnoreCase);
                return i < 0 ? _Category : _Category.Substring(0, i);
            }
        }

        /// <summary>
        /// Gets or sets the SortIndex
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public int SortIndex
        {
            get => _SortIndex;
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

        /// <summary>
        /// Gets or sets the State
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public EntityState State
        {
            get => _State;
            set
            {
                // State raises no PropertyChanged and no BeforePropertyChanged of its own, so the
                // NotifyPropertyChanged step that sets Modified cannot recurse through it.
                if (value != _State)
                {
                    _State = value;
                    // Leaving Serializing and DeSerializing aside keeps deserialized objects from
                    // getting a fresh SyncTimestamp and UpdatedOn. A Modified state read from the
                    // wire keeps its transmitted values.
                    if (!_Serializing && !_DeSerializing && _State == EntityState.Modified)
                    {
                        SyncTimestamp = DateTime.Now.Ticks;

                        // ProjectDatabase objects get a new SyncTimestamp when modified but never
                        // an automatic UpdatedOn.
                        if (EntityType != EntityType.ProjectDatabase)
                        {
                            SetUpdateInfo();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the Status.
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public string Status
        {
            get { return _Status ?? string.Empty; }
            set
            {
                if (_Status == null)
                {
                    _Status = "";
                }

                if (value != _Status)
                {
                    NotifyBeforePropertyChanged("Status");
                    _Status = value;
                    NotifyPropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SyncGroup.
        /// </summary>
        [DataMember]
        public Guid SyncGroup
        {
            get => _SyncGroup;
            set
            {
                if (value != _SyncGroup)
                {
                    _SyncGroup = value;
                    NotifyPropertyChanged("SyncGroup");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SyncTimestamp
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public long SyncTimestamp { get; set; }

        /// <summary>
        /// Gets or sets the UpdatedAt.
        /// </summary>
        [DataMember]
        public string UpdatedAt
        {
            get { return _UpdatedAt ?? string.Empty; }
            set
            {
                if (_UpdatedAt == null)
                {
                    _UpdatedAt = "";
                }

                if (value != _UpdatedAt)
                {
                    NotifyBeforePropertyChanged("UpdatedAt");
                    _UpdatedAt = value;
                    NotifyPropertyChanged("UpdatedAt");
                }
            }
        }

        /// <summary>
        /// Gets or sets the UpdatedBy.
        /// </summary>
        [DataMember]
        public string UpdatedBy
        {
            get { return _UpdatedBy ?? string.Empty; }
            set
            {
                if (_UpdatedBy == null)
                {
                    _UpdatedBy = "";
                }

                if (value != _UpdatedBy)
                {
                    NotifyBeforePropertyChanged("UpdatedBy");
                    _UpdatedBy = value;
                    NotifyPropertyChanged("UpdatedBy");
                }
            }
        }

        /// <summary>
        /// Gets or sets the UpdatedOn
        /// </summary>
        [DataMember]
        public DateTime? UpdatedOn
        {
            get { return _UpdatedOn; }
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

        /// <summary>
        /// Gets or sets the Version
        /// </summary>
        [XmlIgnore]
        [DataMember]
        public int Version
        {
            get => _Version;
            set
            {
                if (value != _Version)
                {
                    NotifyBeforePropertyChanged("Version");
                    _Version = value;
                    NotifyPropertyChanged("Version");
                }
            }
        }

        #endregion

        #region Konstruktor und Destruktor

        /// <summary>
        /// Initializes a new instance of the <see cref="DomainObjectModel"/> class.
        /// </summary>
        protected DomainObjectModel()
        {
            // State is set before any other property so it starts as Unchanged. Version = -1
            // passes through NotifyPropertyChanged, but no listener can be attached yet, so State
            // stays Unchanged.
            State = EntityState.Unchanged;

            MyProjectId = Guid.Empty;
            MyRepositoryId = Guid.Empty;

            // -1 differs from the default 0, so the setter runs. A freshly constructed object thus
            // carries Version -1 until one is assigned.
            Version = -1;

            PathAsList = new List<Tuple<string, Guid>>();
            Authorizations = new ObservableCollection<AuthorizationModel>();
            ExternalReferences = new ObservableCollection<ExternalReferenceModel>();
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="DomainObjectModel"/> class.
        /// </summary>
        /// <remarks>
        /// Der Destruktor wird nur aufgerufen, wenn Dispose nicht vom Anwender aufgerufen wurde!
        /// Bitte sehen Sie auch hierzu "Implementing a Dispose Method" auf http://msdn.microsoft.com/en-us/library/fs2xkftw(v=vs.110).aspx
        /// </remarks>
        ~DomainObjectModel()
        {
            Dispose(false);
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Adds an authorization
        /// </summary>
        /// <param name="authorization">The given authorization</param>
        /// <returns>The number of authorizations</returns>
        public virtual int AddAuthorization(AuthorizationModel authorization)
        {
            // Contains uses the item's equality. When the item is already present, its ParentId
            // and ParentEntityType are not overwritten. A null argument throws on ParentId.
            if (!Authorizations.Contains(authorization))
            {
                // The child is stamped with this object's current Id and type. If Id changes
                // later, for example through CreateNewId, children added earlier keep the old
                // ParentId.
                authorization.ParentId = Id;
                authorization.ParentEntityType = EntityType;
                Authorizations.Add(authorization);
            }

            return Authorizations.Count;
        }

        /// <summary>
        /// Adds an external Reference
        /// </summary>
        /// <param name="externalReference">The given external Reference</param>
        /// <returns>The number of external Reference</returns>
        public virtual int AddExternalReference(ExternalReferenceModel externalReference)
        {
            if (!ExternalReferences.Contains(externalReference))
            {
                externalReference.ParentId = Id;
                externalReference.ParentEntityType = EntityType;
                ExternalReferences.Add(externalReference);
            }

            return ExternalReferences.Count;
        }

        /// <summary>
        /// Erstellt eine neue ID
        /// </summary>
        public void CreateNewId()
        {
            // The random Guid is passed through GuidExtension.Comb before being used as the Id.
            Id = GuidExtension.Comb(Guid.NewGuid());
        }

        /// <summary>
        /// Resets all Ids and stores the new Guid in a given temporary Dictionary with the old Guid as key
        /// </summary>
        /// <param name="projectGuid">
        /// The project Guid.
        /// </param>
        /// <param name="oldNewGuidMap">
        /// The temporary Dictionary.
        /// </param>
        public virtual void CreateNewIds(Guid projectGuid, Dictionary<Guid, Guid> oldNewGuidMap)
        {
        }

        /// <summary>
        /// Refreshes the path lists
        /// </summary>
        /// <param name="pathList">
        /// The path list.
        /// </param>
        public virtual void CreatePathList(IList<Tuple<string, Guid>> pathList = null)
        {
        }

        /// <summary>
        /// Führt Anwendungsdefinierte Aufgaben durch, die mit dem Freigeben oder Zurücksetzen von nicht verwalteten Ressourcen verknüpft sind.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object" /> to compare with this instance.</param>
        /// <returns>
        /// <c>true</c> if the specified <see cref="T:System.Object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        /// <remarks>
        /// Equal is defined by same Id
        /// </remarks>
        public override bool Equals(object obj)
        {
            var model = obj as DomainObjectModel;
            // Equality is by Id alone, so two distinct objects that share Guid.Empty before
            // Initialize compare equal. Collections such as Authorizations rely on this.
            return model != null && Id == model.Id;
        }

        /// <summary>
        /// Finds a domain object in its underlying hierarchy
        /// </summary>
        /// <param name="objectGuid">The Id of the used form</param>
        /// <param name="entityType">The type of GUID</param>
        /// <param name="foundObject">The found form</param>
        /// <returns>A value indicating success or failure</returns>
        public virtual bool FindDomainObject(Guid objectGuid, EntityType entityType, out DomainObjectModel foundObject)
        {
            foundObject = null;
            // The base type matches only itself, by Id. entityType is not checked here.
            if (Id == objectGuid)
            {
                foundObject = this;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current.
        /// </returns>
        public override int GetHashCode()
        {
            // The hash follows Id, so changing Id while the object sits in a hash set or
            // dictionary key makes it unfindable.
            return Id.GetHashCode();
        }

        /// <summary>
        /// The gets the parent object
        /// </summary>
        /// <returns>
        /// The parent object
        /// </returns>
        public virtual DomainObjectModel GetParent()
        {
            return null;
        }

        /// <summary>
        /// The gets the path string
        /// </summary>
        /// <returns>
        /// The path string.
        /// </returns>
        public string GetPathString()
        {
            var strBuild = "";
            foreach (var tuple in PathAsList)
            {
                strBuild += tuple.Item1;
                // Each segment is the type name followed by the 32-digit lowercase Guid, then "|".
                // For ("Task", g) the result is "Task" + g.ToString("N") + "|". An empty
                // PathAsList yields "".
                strBuild += tuple.Item2.ToString("N").ToLower();
                strBuild += "|";
            }

            return strBuild;
        }

        /// <summary>
        /// The gets the path">Path</param>
        /// </summary>
        /// <returns>
        /// The<see cref="string" />.
        /// </returns>
        public string GetPathStringTopDown()
        {
            // The result starts and ends with "|", and Guids only, with no type names. For two
            // entries a and b it is "|a|b|". An empty list gives "|".
            var strBuild = "|";
            foreach (var tuple in PathAsList)
            {
                strBuild += tuple.Item2.ToString("N");
                strBuild += "|";
            }

            return strBuild;
        }

        /// <summary>
        /// The gets the path
        /// </summary>
        /// <returns>
        /// The path
        /// </returns>
        public IList<DomainObjectModel> GetPathTopDown()
        {
            var list = new List<DomainObjectModel>();
            var work = this;
            // The loop walks GetParent up to the root, then reverses, so the root comes first and
            // this object comes last. The list is never empty, and a cycle in GetParent would
            // never end.
            do
            {
                list.Add(work);
                work = work.GetParent();
            } while (work != null);

            list.Reverse();
            return list;
        }

        /// <summary>
        /// The gets the path">Path</param>
        /// </summary>
        /// <returns>
        /// The<see cref="IList" />.
        /// </returns>
        public IList<Tuple<int, Guid>> GetPathTopDownTuples()
        {
            // The type name in each PathAsList entry is converted through GetEntityType, and the
            // result is cast to int.
            return PathAsList.Select(tuple => new Tuple<int, Guid>((int)EntityTypeHelper.GetEntityType(tuple.Item1), tuple.Item2))
                             .ToList();
        }

        /// <summary>
        /// The gets the path">Path</param>
        /// </summary>
        /// <returns>
        /// The<see cref="int" />.
        /// </returns>
        public IList<Tuple<EntityType, Guid>> GetPathTopDownTuples2()
        {
            return PathAsList.Select(tuple => new Tuple<EntityType, Guid>(EntityTypeHelper.GetEntityType(tuple.Item1), tuple.Item2))
                             .ToList();
        }

        /// <summary>
        /// Initializes this instance
        /// </summary>
        /// <param name="newId">
        /// a value indicating whether a new guid needs to be generated.
        /// </param>
        public virtual void Initialize(bool newId = true)
        {
            if (newId)
            {
                CreateNewId();
            }

            // Initialize marks the object as Added, not Modified, so the State setter's
            // SyncTimestamp and UpdatedOn logic does not run. The timestamp is set explicitly on
            // the next line.
            State = EntityState.Added;
            SyncTimestamp = DateTime.Now.Ticks;

            // This runs after State is Added, so the Populated guard in
            // SetNeedsFulltextIndexUpdate lets the flag be set.
            SetNeedsFulltextIndexUpdate(true);
            CreatedOn = DateTime.Now;
        }

        /// <summary>
        /// Sets or removes the modified state
        /// </summary>
        /// <param name="set">True to set, false to remove the modified state</param>
        public void Modified(bool set = true)
        {
            if (set)
            {
                // Only Unchanged is promoted. Populated and Added stay as they are, unlike in
                // NotifyPropertyChanged, which also promotes Populated.
                if (State == EntityState.Unchanged)
                {
                    State = EntityState.Modified;
                }
            }
            else
            {
                if (State == EntityState.Modified)
                {
                    State = EntityState.Unchanged;
                }
            }
        }

        /// <summary>
        /// Notifies all listeners that a property is about to change
        /// </summary>
        /// <param name="paramName">The name of the property</param>
        public void NotifyBeforePropertyChanged(string paramName)
        {
            BeforePropertyChanged?.Invoke(this, new PropertyChangedEventArgs(paramName));
        }

        /// <summary>
        /// Notifies all listeners that a property has changed
        /// </summary>
        /// <param name="paramName">The name of the property</param>
        public void NotifyPropertyChanged(string paramName)
        {
            if (NotifyPropertyChangedDisabled)
            {
                return;
            }

            // Events are raised only when someone listens and no serialization is running.
            // NotifyPropertyChangedDisabled is set for the duration, so a handler that sets
            // another property, or the State change below, raises no nested PropertyChanged. It is
            // cleared only after the handler returns; if the handler throws, the flag stays set
            // and later notifications on this instance are dropped.
            if (PropertyChanged != null && !_Serializing && !_DeSerializing)
            {
                NotifyPropertyChangedDisabled = true;

                if (!string.IsNullOrWhiteSpace(paramName)
                    && !paramName.Equals("ListItemsCount", StringComparison.OrdinalIgnoreCase)
                    && !paramName.Equals("ChildrenCount", StringComparison.OrdinalIgnoreCase))
                {
                    // Any real property change moves an Unchanged or Populated object to Modified.
                    // The ListItemsCount and ChildrenCount names, and a blank name, are only
                    // notified and never mark the object dirty. Added and Deleted-style states are
                    // left as they are.
                    if (State == EntityState.Unchanged || State == EntityState.Populated)
                    {
                        State = EntityState.Modified;
                    }
                }

                PropertyChanged(this, new PropertyChangedEventArgs(paramName));
                NotifyPropertyChangedDisabled = false;
            }
        }

        /// <summary>
        /// Refreshes the parents
        /// </summary>
        /// <param name="parentModel">
        /// the parent model">The parent model</param>
        /// </param>
        public virtual void RefreshParentReferences(DomainObjectModel parentModel = null)
        {
        }

        /// <summary>
        /// Refreshes the path lists
        /// </summary>
        public virtual void RefreshPathLists()
        {
        }

        /// <summary>
        /// Removes an authorization
        /// </summary>
        /// <param name="authorization">The given authorization</param>
        public virtual void RemoveAuthorization(AuthorizationModel authorization)
        {
            if (Authorizations.Contains(authorization))
            {
                Authorizations.Remove(authorization);
            }
        }

        /// <summary>
        /// Removes an external reference
        /// </summary>
        /// <param name="externalReference">The given external reference</param>
        public virtual void RemoveExternalReference(ExternalReferenceModel externalReference)
        {
            if (ExternalReferences.Contains(externalReference))
            {
                ExternalReferences.Remove(externalReference);
            }
        }

        /// <summary>
        /// The sets my project Id
        /// </summary>
        /// <param name="projectGuid">
        /// The project Guid.
        /// </param>
        public virtual void SetMyProjectId(Guid projectGuid)
        {
        }

        /// <summary>
        /// Sets the state for this element and all underlying elements
        /// </summary>
        /// <param name="state">The state</param>
        public virtual void SetState(EntityState state)
        {
        }

        /// <summary>
        /// Sets the update time on modify
        /// </summary>
        public void SetUpdateInfo()
        {
            // UpdatedOn is stamped only while State is Modified. Called from the State setter,
            // this always holds.
            if (State == EntityState.Modified)
            {
                UpdatedOn = DateTime.Now;
            }
        }

        /// <summary>
        /// Updates the LinkIds
        /// </summary>
        /// <param name="oldNewGuidMap">
        /// The temporary Dictionary.
        /// </param>
        public virtual void UpdateLinkIds(Dictionary<Guid, Guid> oldNewGuidMap)
        {
        }

        /// <summary>
        /// Copies all properties, including Id and sync notifiers
        /// </summary>
        /// <param name="domainObject">The object from which we copy</param>
        /// <remarks>
        /// This can be used when copying domain objects as result of an update process within a editor
        /// </remarks>
        protected void CopyAllFrom(DomainObjectModel domainObject)
        {
            if (domainObject != null)
            {
                Id = domainObject.Id;
                MyProjectId = domainObject.MyProjectId;
                MyRepositoryId = domainObject.MyRepositoryId;
                Version = domainObject.Version;
                // The copied State is assigned before the properties below. Each of their setters
                // can, through NotifyPropertyChanged, promote Unchanged to Modified when listeners
                // are attached.
                State = domainObject.State;
                SyncTimestamp = domainObject.SyncTimestamp;
                NeedsFulltextIndexUpdate = domainObject.NeedsFulltextIndexUpdate;
                EntityType = domainObject.EntityType;

                Category = domainObject.Category;
                Culture = domainObject.Culture;
                CreatedOn = domainObject.CreatedOn;
                UpdatedOn = domainObject.UpdatedOn;
                CreatedBy = domainObject.CreatedBy;
                UpdatedBy = domainObject.UpdatedBy;
                CreatedAt = domainObject.CreatedAt;
                UpdatedAt = domainObject.UpdatedAt;

                // A copy always leaves an Unchanged target marked Modified, even when every value
                // was equal.
                if (State == EntityState.Unchanged)
                {
                    State = EntityState.Modified;
                }
            }
        }

        /// <summary>
        /// Copies properties from another instance
        /// </summary>
        /// <param name="domainObject">The object from which we copy</param>
        /// <remarks>
        /// This can be used when copying domain objects as result of an update process within a editor
        /// </remarks>
        protected void CopyFrom(DomainObjectModel domainObject)
        {
            if (domainObject != null)
            {
                Category = domainObject.Category;
                Culture = domainObject.Culture;
                MyProjectId = domainObject.MyProjectId;
                CreatedOn = domainObject.CreatedOn;
                UpdatedOn = domainObject.UpdatedOn;
                CreatedBy = domainObject.CreatedBy;
                UpdatedBy = domainObject.UpdatedBy;
                CreatedAt = domainObject.CreatedAt;
                UpdatedAt = domainObject.UpdatedAt;

                if (State == EntityState.Unchanged)
                {
                    State = EntityState.Modified;
                }
            }
        }

        /// <summary>
        /// Führt Anwendungsdefinierte Aufgaben durch, die mit dem Freigeben oder Zurücksetzen von nicht verwalteten
        /// Ressourcen verknüpft sind.
        /// </summary>
        /// <param name="disposing">
        /// True if disposing
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Nothing is released here. Only the flag is set, so subclasses overriding this should
            // still call the base.
            if (!_Disposed)
            {
            }

            _Disposed = true;
        }

        /// <summary>
        /// Sets or removes re-indexing for fulltext searches
        /// </summary>
        /// <param name="set">True to set, false to remove the automatic flag</param>
        protected void SetNeedsFulltextIndexUpdate(bool set)
        {
            // The flag is not touched during deserialization or for Populated objects, so loaded
            // data is not queued for reindexing.
            if (!_DeSerializing && State != EntityState.Populated)
            {
                NeedsFulltextIndexUpdate = set;
            }
        }

        /// <summary>
        /// Called when deserialized.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            _DeSerializing = false;
        }

        /// <summary>
        /// Called when deserializing.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // The flag is set before members are read, which suppresses PropertyChanged,
            // auto-Modified and timestamps while the setters run. OnDeserialized clears it again.
            _DeSerializing = true;
        }

        /// <summary>
        /// Called when serialized.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnSerialized]
        private void OnSerialized(StreamingContext context)
        {
            _Serializing = false;
        }

        /// <summary>
        /// Called when serializing.
        /// </summary>
        /// <param name="context">
        /// The context.
        /// </param>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            // This suppresses notifications for the duration of serialization, including
            // BeforePropertyChanged-free setters touched by getters. OnSerialized clears it again.
            _Serializing = true;
        }

        #endregion
    }
}

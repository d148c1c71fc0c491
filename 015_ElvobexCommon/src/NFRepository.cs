/*
 * Holds the configuration of one data repository: its type, connection strings for the repository,
 * file store and fulltext index, optional secure passwords, access flags and the authorization
 * contexts assigned to it. Most string and flag settings go through setters that raise a
 * before-change and an after-change notification, and only when the value differs. The password,
 * phrase and requirement properties are plain auto-properties. Derived getters turn these settings
 * into effective paths, falling back to fixed subfolders under ConnectionStringRepository when no
 * explicit location is set, and expose RepositoryType as a set of boolean checks. Instances are
 * created through GetInstance, copied with CopyFrom, CopyAllFrom or CreateClone, and compared by
 * Id alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;
using System.Xml.Serialization;
using ZetaLongPaths;
using MELTETIX.Common.Infrastructure;

namespace Elvobex.Common
{
    /// <summary>
    /// Datenrepository
    /// </summary>
    [Serializable]
    [DataContract(IsReference = true)]
    public class NFRepository : NFDomainObject, IEquatable<NFRepository>, IValidatableObject
    {
        #region Private members
        /// <summary>
        /// Set on the first Dispose(bool) call and left true afterwards.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// String fields start as empty strings, so the Length checks in the Complete...Path
        /// getters work on a new instance without a null test.
        /// </summary>
        private string _ConnectionStringFileStore = "";
        private string _ConnectionStringFulltextIndex = "";
        private string _ConnectionStringRepository = "";
        private bool _Enabled;
        private string _EnginePostfix = "";
        private string _FileStoreType = "";
        private string _FileWorkspacePath = "";
        private string _FulltextIndexType = "";
        private string _Name = "";
        private string _PasswordFileStore = "";
        private string _PasswordRepository = "";
        private string _ProjectFilesBasePath = "";
        private bool _OutOfBandModeControl;
        private bool _OutOfBandMode;
        private string _RepositoryType = "";
        private bool _ReadAccess;
        private bool _WriteAccess;
        private string _FilePoolPath = "";
        #endregion private members

        #region static members
        /// <summary>
        /// Liefert eine neue Instanz des Objektes
        /// </summary>
        public static NFRepository GetInstance()
        {
            var repository = new NFRepository();
            // Unlike a plain constructor call, GetInstance also runs Initialize, with NewId
            // defaulting to true, which passes through to the base class.
            repository.Initialize();

            return repository;
        }
        #endregion static members

        #region ctor/dtor
        /// <summary>
        /// Standardkonstruktor
        /// </summary>
        public NFRepository()
        {
            DomainObjectType = 1;
            PasswordForRepositoryRequired = false;
            PasswordForFileStoreRequired = false;
            // Passwords start null, so CopyFrom and CopyAllFrom on a fresh instance leave them
            // null unless the source has one.
            PasswordRepository = null;
            PasswordFileStore = null;
            // These assignments go through the notifying setters. Because the backing fields start
            // false, both count as changes and raise notifications.
            ReadAccess = true;
            WriteAccess = true;
            Phrase1 = String.Empty;
            Phrase2 = String.Empty;
            // Starts with an empty collection, so AddAuthorizationContext and
            // RemoveAuthorizationContext can call Contains without a null check.
            AuthorizationContexts = new System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext>();
        }

        /// <summary>
        /// Desktruktor
        /// </summary>
        protected override void Dispose(bool Disposing)
        {
            if (!_Disposed)
            {
            }
            // The flag is set even when Dispose is reached a second time, and the base
            // implementation is still called on every call.
            _Disposed = true;

            // Call base class implemention.
            base.Dispose(Disposing);
        }

        /// <summary>
        /// Sicherheitsnetz, falls Dispose() durch den Client nicht aufgerufen wird (nur bei indirekter Basisklasse NFObject anders!!)
        /// </summary>
        ~NFRepository()
        {
            // Runs Dispose with Disposing false when the object is finalized without an explicit
            // Dispose.
            Dispose(false);
        }
        #endregion ctor/dtor

        #region Properties

        /// <summary>
        /// All DataMember properties are written by the data contract serializer. IsReference =
        /// true on the class keeps shared references as one object, such as an authorization
        /// context pointing back to this repository.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set
            {
                // A null backing field is turned into an empty string before comparing. For
                // example, with the field null and value "", the field becomes "", the values then
                // match, and no notification is raised.
                if (_Name == null) { _Name = ""; }
                if (value != _Name)
                {
                    // The before-change notification fires ahead of the assignment, so listeners
                    // can still read the old value; every notifying setter below follows the same
                    // order.
                    NotifyBeforePropertyChanged("Name");
                    _Name = value;
                    NotifyPropertyChanged("Name");
                }
            }
        }

        [DataMember]
        public bool Enabled
        {
            get { return _Enabled; }
            set
            {
                if (value != _Enabled)
                {
                    NotifyBeforePropertyChanged("Enabled");
                    _Enabled = value;
                    NotifyPropertyChanged("Enabled");
                }
            }
        }

        [DataMember]
        public bool OutOfBandModeControl
        {
            get { return _OutOfBandModeControl; }
            set
            {
                if (value != _OutOfBandModeControl)
                {
                    NotifyBeforePropertyChanged("OutOfBandModeControl");
                    _OutOfBandModeControl = value;
                    NotifyPropertyChanged("OutOfBandModeControl");
                }
            }
        }

        [DataMember]
        public bool OutOfBandMode
        {
            get { return _OutOfBandMode; }
            set
            {
                if (value != _OutOfBandMode)
                {
                    NotifyBeforePropertyChanged("OutOfBandMode");
                    _OutOfBandMode = value;
                    NotifyPropertyChanged("OutOfBandMode");
                }
            }
        }

        /// <summary>
        /// XmlIgnore keeps EnginePostfix out of XmlSerializer output while DataMember still
        /// includes it in data contract serialization. ReadAccess, WriteAccess and both passwords
        /// are handled the same way.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        public String EnginePostfix
        {
            get { return _EnginePostfix; }
            set
            {
                if (value != _EnginePostfix)
                {
                    NotifyBeforePropertyChanged("EnginePostfix");
                    _EnginePostfix = value;
                    NotifyPropertyChanged("EnginePostfix");
                }
            }
        }

        [DataMember]
        [XmlIgnore]
        public bool ReadAccess
        {
            get { return _ReadAccess; }
            set
            {
                if (value != _ReadAccess)
                {
                    NotifyBeforePropertyChanged("ReadAccess");
                    _ReadAccess = value;
                    NotifyPropertyChanged("ReadAccess");
                }
            }
        }

        [DataMember]
        [XmlIgnore]
        public bool WriteAccess
        {
            get { return _WriteAccess; }
            set
            {
                if (value != _WriteAccess)
                {
                    NotifyBeforePropertyChanged("WriteAccess");
                    _WriteAccess = value;
                    NotifyPropertyChanged("WriteAccess");
                }
            }
        }

        /// <summary>
        /// The boolean checks further down, such as SqlCe and SqlServer, compare against this
        /// value, so its exact text (case aside) decides which of them is true.
        /// </summary>
        [DataMember]
        public string RepositoryType
        {
            get { return _RepositoryType; }
            set
            {
                if (value != _RepositoryType)
                {
                    NotifyBeforePropertyChanged("RepositoryType");
                    _RepositoryType = value;
                    NotifyPropertyChanged("RepositoryType");
                }
            }
        }

        [DataMember]
        public string ConnectionStringRepository
        {
            get { return _ConnectionStringRepository; }
            set
            {
                // Same null-to-empty step as Name. The derived path getters read
                // ConnectionStringRepository to build their fallback folders.
                if (_ConnectionStringRepository == null) { _ConnectionStringRepository = ""; }
                if (value != _ConnectionStringRepository)
                {
                    NotifyBeforePropertyChanged("ConnectionStringRepository");
                    _ConnectionStringRepository = value;
                    NotifyPropertyChanged("ConnectionStringRepository");
                }
            }
        }

        /// <summary>
        /// The requirement flags, passwords and phrases are plain auto-properties and raise no
        /// change notifications.
        /// </summary>
        [DataMember]
        public bool PasswordForRepositoryRequired { get; set; }

        [DataMember]
        [XmlIgnore]
        public SecureString PasswordRepository { get; set; }

        [DataMember]
        public string Phrase1 { get; set; }

        [DataMember]
        public string FileStoreType
        {
            get { return _FileStoreType; }
            set
            {
                if (value != _FileStoreType)
                {
                    NotifyBeforePropertyChanged("FileStoreType");
                    _FileStoreType = value;
                    NotifyPropertyChanged("FileStoreType");
                }
            }
        }

        [DataMember]
        public string ConnectionStringFileStore
        {
            get { return _ConnectionStringFileStore; }
            set
            {
                if (_ConnectionStringFileStore == null) { _ConnectionStringFileStore = ""; }
                if (value != _ConnectionStringFileStore)
                {
                    NotifyBeforePropertyChanged("ConnectionStringFileStore");
                    _ConnectionStringFileStore = value;
                    NotifyPropertyChanged("ConnectionStringFileStore");
                }
            }
        }

        [DataMember]
        public bool PasswordForFileStoreRequired { get; set; }

        [DataMember]
        [XmlIgnore]
        public SecureString PasswordFileStore { get; set; }

        [DataMember]
        public string Phrase2 { get; set; }

        [DataMember]
        public string FulltextIndexType
        {
            get { return _FulltextIndexType; }
            set
            {
                if (value != _FulltextIndexType)
                {
                    NotifyBeforePropertyChanged("FulltextIndexType");
                    _FulltextIndexType = value;
                    NotifyPropertyChanged("FulltextIndexType");
                }
            }
        }

        [DataMember]
        public string ConnectionStringFulltextIndex
        {
            get { return _ConnectionStringFulltextIndex; }
            set
            {
                if (_ConnectionStringFulltextIndex == null) { _ConnectionStringFulltextIndex = ""; }
                if (value != _ConnectionStringFulltextIndex)
                {
                    NotifyBeforePropertyChanged("ConnectionStringFulltextIndex");
                    _ConnectionStringFulltextIndex = value;
                    NotifyPropertyChanged("ConnectionStringFulltextIndex");
                }
            }
        }

        [DataMember]
        public string ProjectFilesBasePath
        {
            get { return _ProjectFilesBasePath; }
            set
            {
                if (_ProjectFilesBasePath == null) { _ProjectFilesBasePath = ""; }
                if (value != _ProjectFilesBasePath)
                {
                    NotifyBeforePropertyChanged("ProjectFilesBasePath");
                    _ProjectFilesBasePath = value;
                    NotifyPropertyChanged("ProjectFilesBasePath");
                }
            }
        }

        [DataMember]
        public string FileWorkspacePath
        {
            get
            {
                // Outside serialization, a blank stored path is replaced by the system temp
                // directory. During serialization or deserialization the raw field is returned, so
                // a blank setting stays blank instead of persisting the temp path.
                if(!_Serializing && !_DeSerializing && string.IsNullOrWhiteSpace(_FileWorkspacePath))
                {
                    return ZlpPathHelper.GetTempDirectoryPath();
                }
                return _FileWorkspacePath;
            }
            set
            {
                if (_FileWorkspacePath == null) { _FileWorkspacePath = ""; }
                if (value != _FileWorkspacePath)
                {
                    NotifyBeforePropertyChanged("FileWorkspacePath");
                    _FileWorkspacePath = value;
                    NotifyPropertyChanged("FileWorkspacePath");
                }
            }
        }

        [DataMember]
        public string FilePoolPath
        {
            get { return _FilePoolPath; }
            set
            {
                if (_FilePoolPath == null) { _FilePoolPath = ""; }
                if (value != _FilePoolPath)
                {
                    NotifyBeforePropertyChanged("FilePoolPath");
                    _FilePoolPath = value;
                    NotifyPropertyChanged("FilePoolPath");
                }
            }
        }

        public string CompleteFileStorePath
        {
            get
            {
                // For the SqlCe and FileSystemStore store types, compared ordinally and ignoring
                // case, an empty ConnectionStringFileStore falls back to the _Dateien subfolder of
                // ConnectionStringRepository. For example, type "sqlce", file store "" and
                // repository "C:\Data" give "C:\Data\_Dateien". Any other store type returns
                // ConnectionStringFileStore unchanged, even when it is empty.
                if ((string.Equals(FileStoreType, "SqlCe", StringComparison.OrdinalIgnoreCase)) || (string.Equals(FileStoreType, "FileSystemStore", StringComparison.OrdinalIgnoreCase)))
                {
                    if (ConnectionStringFileStore.Length > 0)
                    {
                        return ConnectionStringFileStore;
                    }
                    return ZlpPathHelper.Combine(ConnectionStringRepository, "_Dateien");
                }
                else
                {
                    return ConnectionStringFileStore;
                }
            }
        }

        public string CompleteFulltextIndexPath
        {
            get
            {
                // A SqlServer repository or any non-empty ConnectionStringFulltextIndex returns
                // that string directly, so SqlServer with an empty index string yields "".
                // Otherwise the _Volltextindex subfolder is used; for example, repository
                // "C:\Data" gives "C:\Data\_Volltextindex".
                if (string.Equals(RepositoryType, "SqlServer", StringComparison.OrdinalIgnoreCase) || ConnectionStringFulltextIndex.Length > 0)
                {
                    return ConnectionStringFulltextIndex;
                }
                return ZlpPathHelper.Combine(ConnectionStringRepository, "_Volltextindex");
            }
        }

        public string CompleteProjectFilesBasePath
        {
            get
            {
                // An explicit ProjectFilesBasePath takes precedence; an empty one falls back to
                // the _Projekte subfolder of ConnectionStringRepository.
                if (ProjectFilesBasePath.Length > 0)
                {
                    return ProjectFilesBasePath;
                }
                return ZlpPathHelper.Combine(ConnectionStringRepository, "_Projekte");
            }
        }

        /// <summary>
        /// These checks compare RepositoryType case-insensitively with the invariant culture,
        /// whereas the path getters above use ordinal comparison. Each check matches one distinct
        /// literal, so "sqlite" makes SqLite true and every other check false.
        /// </summary>
        public bool SqlCe
        {
            get
            {
                return RepositoryType.Equals("SqlCe", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool SqLite
        {
            get
            {
                return RepositoryType.Equals("SqLite", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool SqlServer
        {
            get
            {
                return RepositoryType.Equals("SqlServer", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool Oracle
        {
            get
            {
                return RepositoryType.Equals("Oracle", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool MySql
        {
            get
            {
                return RepositoryType.Equals("MySql", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool SingleProjectFileSqlCe
        {
            get
            {
                return RepositoryType.Equals("SingleProjectFileSqlCe", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool SingleProjectFileSqLite
        {
            get
            {
                return RepositoryType.Equals("SingleProjectFileSqLite", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool SingleProjectFile
        {
            get
            {
                // True for either single-project-file type. SqlCe and SqLite stay false for these
                // types because they match different literals.
                return SingleProjectFileSqlCe || SingleProjectFileSqLite;
            }
        }

        public bool OfflineSqlCe
        {
            get
            {
                // Matches the literal "Offline", not "OfflineSqlCe".
                return RepositoryType.Equals("Offline", StringComparison.InvariantCultureIgnoreCase);
            }
        }

        public bool OfflineSqLite
        {
            get
            {
                return RepositoryType.Equals("OfflineSqLite", StringComparison.InvariantCultureIgnoreCase);
            }
        }


        /// <summary>
        /// Filled through AddAuthorizationContext, which also links each context back to this
        /// repository. Assigning a collection through the setter skips that linking.
        /// </summary>
        [DataMember]
        public virtual System.Collections.ObjectModel.ObservableCollection<NFAuthorizationContext> AuthorizationContexts { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// The shallow path uses MemberwiseClone, which shares the AuthorizationContexts collection
        /// and the SecureString password instances with the original, so changes to them show up in
        /// both. Passing true delegates to the DeepClone helper instead.
        /// </summary>
        public NFRepository CreateClone(bool DeepClone = false)
        {
            if (DeepClone)
            {
                return this.DeepClone();
            }
            else
            {
                return this.MemberwiseClone() as NFRepository;
            }
        }

        /// <summary>
        /// Überträgt alle Eigenschaften aus dem übergebenen Repository in dieses Object
        /// </summary>
        public void CopyFrom(NFRepository Repository)
        {
            // Copies the settings but keeps this object's Id, unlike CopyAllFrom. The base copy
            // runs first, then each assignment goes through the notifying setters.
            base.CopyFrom(Repository);
            Name = Repository.Name;
            Enabled = Repository.Enabled;
            ReadAccess = Repository.ReadAccess;
            WriteAccess = Repository.WriteAccess;

            RepositoryType = Repository.RepositoryType;
            ConnectionStringRepository = Repository.ConnectionStringRepository;
            PasswordForRepositoryRequired = Repository.PasswordForRepositoryRequired;
            // SecureString.Copy gives this object its own password instance. A null source
            // password leaves this object's password unchanged rather than clearing it.
            if (Repository.PasswordRepository != null)
            {
                PasswordRepository = Repository.PasswordRepository.Copy();
            }

            FileStoreType = Repository.FileStoreType;
            ConnectionStringFileStore = Repository.ConnectionStringFileStore;
            PasswordForFileStoreRequired = Repository.PasswordForFileStoreRequired;
            if (Repository.PasswordFileStore != null)
            {
                PasswordFileStore = Repository.PasswordFileStore.Copy();
            }

            FulltextIndexType = Repository.FulltextIndexType;
            ConnectionStringFulltextIndex = Repository.ConnectionStringFulltextIndex;
            // Reading the source's FileWorkspacePath outside serialization returns the temp
            // directory when the source path is blank, so that resolved path is what gets stored
            // here.
            FileWorkspacePath = Repository.FileWorkspacePath;
            ProjectFilesBasePath = Repository.ProjectFilesBasePath;
        }

        /// <summary>
        /// Überträgt alle Eigenschaften aus dem übergebenen Repository in dieses Object
        /// </summary>
        public void CopyAllFrom(NFRepository Repository)
        {
            base.CopyAllFrom(Repository);
            // Same as CopyFrom except that the Id is also taken over, so afterwards Equals treats
            // both objects as the same repository.
            Id = Repository.Id;
            Name = Repository.Name;
            Enabled = Repository.Enabled;
            ReadAccess = Repository.ReadAccess;
            WriteAccess = Repository.WriteAccess;

            RepositoryType = Repository.RepositoryType;
            ConnectionStringRepository = Repository.ConnectionStringRepository;
            PasswordForRepositoryRequired = Repository.PasswordForRepositoryRequired;
            if (Repository.PasswordRepository != null)
            {
                PasswordRepository = Repository.PasswordRepository.Copy();
            }

            FileStoreType = Repository.FileStoreType;
            ConnectionStringFileStore = Repository.ConnectionStringFileStore;
            PasswordForFileStoreRequired = Repository.PasswordForFileStoreRequired;
            if (Repository.PasswordFileStore != null)
            {
                PasswordFileStore = Repository.PasswordFileStore.Copy();
            }

            FulltextIndexType = Repository.FulltextIndexType;
            ConnectionStringFulltextIndex = Repository.ConnectionStringFulltextIndex;
            FileWorkspacePath = Repository.FileWorkspacePath;
            ProjectFilesBasePath = Repository.ProjectFilesBasePath;
        }

        /// <summary>
        /// Zuordnen eines Autorisierungskontextes zum Repository
        /// </summary>
        public int AddAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            // Contains uses the collection's equality check, so adding a context that is already
            // present changes nothing and only returns the current count. For example, two adds of
            // the same context to an empty collection leave a count of 1.
            if (!AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Add(AuthorizationContext);
                // The back-reference and RepositoryId take this repository's Id at the moment of
                // the call. A later Id change does not reach contexts that were already added.
                AuthorizationContext.Repository = this;
                AuthorizationContext.RepositoryId = Id;
            }
            return AuthorizationContexts.Count;
        }

        /// <summary>
        /// Entfernen eines Autorisierungskontextes vom Repository
        /// </summary>
        public void RemoveAuthorizationContext(NFAuthorizationContext AuthorizationContext)
        {
            // Removal leaves the context's Repository and RepositoryId as they were, and a context
            // that is not in the collection is ignored.
            if (AuthorizationContexts.Contains(AuthorizationContext))
            {
                AuthorizationContexts.Remove(AuthorizationContext);
            }
        }

        public override void Initialize(bool NewId = true)
        {
            // Only forwards to the base; GetInstance reaches it with NewId true.
            base.Initialize(NewId);
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion Methods

        #region IEquatable / IValidatableObject Member
        public bool Equals(NFRepository other)
        {
            // Equality rests on Id alone, so two instances with different settings but the same Id
            // compare equal. A null argument gives false.
            if (other == null) { return false; }
            return Id == other.Id;
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext Context)
        {
            // Yields no results, so validating this object always reports no errors.
            yield break;
        }
        #endregion IEquatable / IValidatableObject Member
    }
}

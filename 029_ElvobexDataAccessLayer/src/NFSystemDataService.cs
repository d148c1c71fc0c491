/*
 * Stores each system-wide list as an XML file, written and read with DataContractSerializer in the
 * Folder directory, and a missing file reads as an empty list. Load and Save are the only paths to
 * disk and both hold syncRoot. Each getter reloads its file, so no list is cached between calls.
 * Virtual repositories live in an in-memory list and are looked up before the stored ones, while
 * testing and deleting repositories builds an NFRepositoryDataService over the given repository to
 * reach its database.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// The Engine's system data: the registered repositories, categories, file sources, settings
    /// and favorites, each list a file under Elvobex in the Engine's data folder (NFENGINE_BASEPATH,
    /// else the common application data folder). Virtual repositories live only in this process.
    /// </summary>
    [Export(typeof(INFSystemDataService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFSystemDataService : INFSystemDataService, IDisposable
    {
        /// <summary>
        /// One lock guards file access and the virtual list; the class is a Shared part, so the
        /// container hands the same instance to all its importers.
        /// </summary>
        private readonly object syncRoot = new object();
        private readonly List<NFRepository> virtualRepositories = new List<NFRepository>();

        /// <summary>
        /// Computed on every access rather than cached, so a change to the environment variable
        /// takes effect on the next load or save.
        /// </summary>
        private static string Folder
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("NFENGINE_BASEPATH") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Elvobex"); }
        }

        /// <summary>
        /// The file name is the list name plus .xml, e.g. "Settings" reads Settings.xml; a missing
        /// file gives a new empty list, never null.
        /// </summary>
        private List<T> Load<T>(string name)
        {
            string file = Path.Combine(Folder, name + ".xml");
            lock (syncRoot)
            {
                if (!File.Exists(file))
                    return new List<T>();
                using (FileStream stream = File.OpenRead(file))
                    return (List<T>)new DataContractSerializer(typeof(List<T>)).ReadObject(stream);
            }
        }

        /// <summary>
        /// Creates the folder on first use and overwrites the whole file, so the items passed in
        /// become the complete list; they are copied into a List&lt;T&gt; to match the type Load
        /// reads back.
        /// </summary>
        private void Save<T>(string name, IEnumerable<T> items)
        {
            lock (syncRoot)
            {
                Directory.CreateDirectory(Folder);
                using (FileStream stream = File.Create(Path.Combine(Folder, name + ".xml")))
                    new DataContractSerializer(typeof(List<T>)).WriteObject(stream, items.ToList());
            }
        }

        public void Dispose()
        {
        }

        public IEnumerable<String> GetSqlInstances()
        {
            // Each row becomes "Server\Instance" when it has a non-empty instance name and the
            // server name alone otherwise, e.g. SRV with SQL1 gives SRV\SQL1.
            return System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources().Rows.Cast<DataRow>()
                .Select(row => row["InstanceName"] is string && ((string)row["InstanceName"]).Length > 0 ? row["ServerName"] + "\\" + row["InstanceName"] : (string)row["ServerName"]).ToList();
        }

        /// <summary>
        /// Opens the repository database without creating it: an empty answer means it exists
        /// (or, when it must not exist, that it does not), else the answer tells what failed. A
        /// MySQL database that need not be absent (the new-repository wizard creates it at its
        /// finish) is tested by its server's login alone.
        /// </summary>
        public String TestDbConnection(String RepositoryType, String ConnectionString, bool DatabaseMustNotExist = true, int TimeoutSeconds = 10)
        {
            // A throwaway repository object carries the type and connection string so its MySql
            // flag and the data service can read them.
            NFRepository repository = NFRepository.GetInstance();
            repository.RepositoryType = RepositoryType;
            repository.ConnectionStringRepository = ConnectionString;
            if (!DatabaseMustNotExist && repository.MySql)
            {
                var login = new Devart.Data.MySql.MySqlConnectionStringBuilder(ConnectionString);
                // Removing Database tests the server login alone, since the database may not exist
                // yet.
                login.Remove("Database");
                try
                {
                    using (DbConnection server = new MySqlConnectionFactory(null, null, login.ConnectionString).CreateConnection(null))
                        server.Open();
                    return "";
                }
                catch (Exception exception)
                {
                    return exception.Message;
                }
            }
            // Initialize runs without creating the database, so it fails when the database is
            // missing, and an empty result means the database opened.
            string error = new NFRepositoryDataService().Initialize(repository, false, false);
            if (!DatabaseMustNotExist)
                return error;
            // The answer is inverted for a database that must not exist: success becomes an error
            // text, and any failure becomes the empty answer.
            return error.Length == 0 ? "Database exists: " + ConnectionString : "";
        }

        public String CreateSqlFilestore(String Servername, String DatabaseName, String BaseFolder, int TimeoutSeconds = 10)
        {
            // Always returns this message and changes nothing.
            return "SQL Server file stores are not supported: this data layer keeps files in the repository database.";
        }

        public void AddVirtualRepository(NFRepository Repository)
        {
            lock (syncRoot)
            {
                // Removing by Id first keeps at most one virtual repository per Id, so the newest
                // replaces the old.
                virtualRepositories.RemoveAll(r => r.Id == Repository.Id);
                virtualRepositories.Add(Repository);
            }
        }

        public bool RemoveVirtualRepository(NFRepository Repository)
        {
            lock (syncRoot)
                return virtualRepositories.RemoveAll(r => r.Id == Repository.Id) > 0;
        }

        public NFRepository GetVirtualRepository(String Filename)
        {
            // Filename is matched against the connection string, ignoring case; the first match
            // wins, and null comes back when none matches.
            lock (syncRoot)
                return virtualRepositories.FirstOrDefault(r => string.Equals(r.ConnectionStringRepository, Filename, StringComparison.OrdinalIgnoreCase));
        }

        public NFRepository GetRepository(Guid RepositoryGuid)
        {
            // Virtual repositories win over stored ones with the same Id. GetRepositories takes
            // syncRoot again inside Load, which works because lock is re-entrant on the same
            // thread.
            lock (syncRoot)
                return virtualRepositories.FirstOrDefault(r => r.Id == RepositoryGuid) ?? GetRepositories().FirstOrDefault(r => r.Id == RepositoryGuid);
        }

        /// <summary>
        /// The stored repositories are handed out as loaded objects (Unchanged), whatever state they were saved in.
        /// </summary>
        public IEnumerable<NFRepository> GetRepositories()
        {
            List<NFRepository> repositories = Load<NFRepository>("Repositories");
            repositories.ForEach(r => r.State = NFEntityState.Unchanged);
            return repositories;
        }

        public void SaveRepositories(IEnumerable<NFRepository> Repositories)
        {
            Save("Repositories", Repositories);
        }

        /// <summary>
        /// Removes the entry, and when asked the repository's database and its file store folder.
        /// </summary>
        public String DeleteRepository(NFRepository Repository, bool DeleteEntry = true, bool DeleteDataStore = false, bool DeleteFileStore = false, bool ThrowException = true)
        {
            try
            {
                // The steps run database, file store, then entry, so when dropping fails the entry
                // is kept and the delete can be tried again.
                if (DeleteDataStore)
                {
                    var store = new NFRepositoryDataService();
                    store.Initialize(Repository, false);
                    store.DropDatabase();
                }
                if (DeleteFileStore && Directory.Exists(Repository.CompleteFileStorePath))
                    Directory.Delete(Repository.CompleteFileStorePath, true);
                // The stored list is rewritten without this Id; virtual repositories are not
                // touched.
                if (DeleteEntry)
                    SaveRepositories(GetRepositories().Where(r => r.Id != Repository.Id));
                return "";
            }
            catch (Exception exception)
            {
                // With ThrowException off the message is returned instead, and an empty string
                // means every requested step succeeded.
                if (ThrowException)
                    throw;
                return exception.Message;
            }
        }

        /// <summary>
        /// Without stored categories each node type has its standard one, which the Manager picks for new nodes.
        /// </summary>
        public IEnumerable<NFCategory> GetCategories()
        {
            List<NFCategory> categories = Load<NFCategory>("Categories");
            // The standard categories exist only in the returned list and are never saved, so once
            // any category is stored they stop appearing.
            if (categories.Count == 0)
                foreach (var standard in new[] {
                    Tuple.Create(NFDomainObjectType.StructureNode, "StructureNode_Standard"),
                    Tuple.Create(NFDomainObjectType.ListItem, "ListItem_Standard"),
                    Tuple.Create(NFDomainObjectType.RelationColumnValue, "RelationColumn_Standard") })
                {
                    NFCategory category = NFCategory.GetInstance();
                    category.NodeType = (int)standard.Item1;
                    category.CategoryName = standard.Item2;
                    categories.Add(category);
                }
            return categories;
        }

        public void SaveCategories(IEnumerable<NFCategory> Categories)
        {
            Save("Categories", Categories);
        }

        public IEnumerable<NFFileSource> GetFileSources()
        {
            return Load<NFFileSource>("FileSources");
        }

        public void SaveFileSources(IEnumerable<NFFileSource> FileSources)
        {
            Save("FileSources", FileSources);
        }

        public NFSetting GetSetting(string Name)
        {
            // The name must match exactly, case included; null comes back when none does, and the
            // settings file is reread on each call.
            return GetSettings().FirstOrDefault(s => s.Name == Name);
        }

        public IEnumerable<NFSetting> GetSettings()
        {
            return Load<NFSetting>("Settings");
        }

        public void SaveSettings(IEnumerable<NFSetting> Settings)
        {
            Save("Settings", Settings);
        }

        public bool AddToFavorites(Guid RepositoryGuid, Guid ProjectGuid)
        {
            List<NFFavorite> favorites = Load<NFFavorite>("Favorites");
            // A repository and project pair is stored only once; a repeat returns false and writes
            // nothing.
            if (favorites.Any(f => f.RepositoryId == RepositoryGuid && f.ProjectId == ProjectGuid))
                return false;
            NFFavorite favorite = NFFavorite.GetInstance();
            favorite.RepositoryId = RepositoryGuid;
            favorite.ProjectId = ProjectGuid;
            favorites.Add(favorite);
            Save("Favorites", favorites);
            return true;
        }

        public IEnumerable<NFFavorite> GetFavorites()
        {
            return Load<NFFavorite>("Favorites");
        }
    }
}

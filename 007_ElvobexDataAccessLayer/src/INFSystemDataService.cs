/*
 * Defines the contract for a system-level data service that extends INFDataService. It covers SQL
 * Server instance listing, connection testing and filestore creation, and both virtual and
 * persisted repositories. It also covers categories, file sources, settings and favorites, plus a
 * result-code enum for remote file lookups.
 */
namespace Elvobex.DataAccessLayer {
    using System;
    using System.Collections.Generic;


    public interface INFSystemDataService : INFDataService {
        void Dispose();

        #region SQL-Server
        IEnumerable<String> GetSqlInstances();
        /// <summary>
        /// Reports its outcome as a string, not a bool; callers get a 10-second timeout and
        /// DatabaseMustNotExist set to true unless they pass other values.
        /// </summary>
        String TestDbConnection(String RepositoryType, String ConnectionString, bool DatabaseMustNotExist = true, int TimeoutSeconds = 10);
        String CreateSqlFilestore(String Servername, String DatabaseName, String BaseFolder, int TimeoutSeconds = 10);
        #endregion SQL-Server

        #region Repositories
        /// <summary>
        /// Virtual repositories are added and removed as objects and fetched by file name, unlike
        /// stored repositories, which are fetched by Guid.
        /// </summary>
        void AddVirtualRepository(Elvobex.Common.NFRepository Repository);
        bool RemoveVirtualRepository(Elvobex.Common.NFRepository Repository);
        Elvobex.Common.NFRepository GetVirtualRepository(String Filename);

        Elvobex.Common.NFRepository GetRepository(Guid RepositoryGuid);
        IEnumerable<Elvobex.Common.NFRepository> GetRepositories();
        void SaveRepositories(IEnumerable<Elvobex.Common.NFRepository> Repositories);
        /// <summary>
        /// With the defaults only the entry is deleted; removing the data store or file store must
        /// be requested explicitly, and ThrowException defaults to true.
        /// </summary>
        String DeleteRepository(Elvobex.Common.NFRepository Repository, bool DeleteEntry = true, bool DeleteDataStore = false, bool DeleteFileStore = false, bool ThrowException = true);
        #endregion Repositories

        #region Categories
        IEnumerable<Elvobex.Common.NFCategory> GetCategories();
        void SaveCategories(IEnumerable<Elvobex.Common.NFCategory> Categories);
        #endregion Categories

        #region Filesources
        IEnumerable<Elvobex.Common.NFFileSource> GetFileSources();
        void SaveFileSources(IEnumerable<Elvobex.Common.NFFileSource> FileSources);
        #endregion Filesources

        #region Settings
        Elvobex.Common.NFSetting GetSetting(string Name);
        IEnumerable<Elvobex.Common.NFSetting> GetSettings();
        void SaveSettings(IEnumerable<Elvobex.Common.NFSetting> Settings);
        #endregion Settings

        #region Favorites
        /// <summary>
        /// Fügt direkt zu den Favoriten hinzu, ohgne dass eine Verarbeitung nötig ist
        /// </summary>
        bool AddToFavorites(Guid RepositoryGuid, Guid ProjectGuid);
        IEnumerable<Elvobex.Common.NFFavorite> GetFavorites();
        #endregion Favorites
    }


    /// <summary>
    /// The values are explicit and Exception is 10, so the codes are not contiguous.
    /// </summary>
    public enum NFRemoteFileInfoResultCode {
        OK = 0,
        DirectoryNotFound = 1,
        FileNotFound = 2,
        FileLocked = 3,
        Exception = 10
    }
}

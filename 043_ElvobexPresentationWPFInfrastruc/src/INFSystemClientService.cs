/*
 * Declares system-level client calls: reachability checks and SQL instance discovery, connection
 * testing and filestore creation, virtual and registered repository management, categories and
 * file sources, typed settings, favorites and a settings list. The engine-bound members take an
 * EnginePostfix first. GetCategory, SetFileSource, the setting accessors, the favorites members
 * and GetSettings take none. Each typed setting getter accepts a DefaultValue, except
 * GetGuidSetting.
 */
using System;
using System.Collections.Generic;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFSystemClientService
    {
        void Initialize();
        // Stellt fest, ob der NF-Client aktiv ist
        bool Ping(string EnginePostfix);

        // Instanzen des Sqlserver auf dem Server
        IEnumerable<string> GetSqlInstances(string EnginePostfix);

        // Tetssstet Connect zur Sqlserver-Datenbank /Filestorage
        string TestDbConnection
        (
            string EnginePostfix,
            string RepositoryType,
            string ConnectionString,
            bool DatabaseMustNotExist = true,
            int TimeoutSeconds = 10
        );

        // Anlegen eines Datenstorage
        string CreateSqlFilestore
        (
            string EnginePostfix,
            string Servername,
            string DatabaseName,
            string BaseFolder,
            int TimeoutSeconds = 10
        );


        /// <summary>
        /// Returns void, while RemoveVirtualRepository returns a bool.
        /// </summary>
        void AddVirtualRepository(string EnginePostfix, NFRepository Repository);

        bool RemoveVirtualRepository(string EnginePostfix, NFRepository Repository);

        /// <summary>
        /// Looks up a virtual repository by a file name string rather than by Guid.
        /// </summary>
        NFRepository GetVirtualRepository(string EnginePostfix, string Filename);

        NFRepository GetRepository(string EnginePostfix, Guid RepositoryGuid);

        IEnumerable<NFRepository> GetRepositories(string EnginePostfix);

        void SaveRepositories(string EnginePostfix, IEnumerable<NFRepository> Repositories);

        /// <summary>
        /// DeleteEntry defaults to true, and DeleteDataStore and DeleteFileStore default to false,
        /// so a bare call requests only the entry deletion. ThrowException defaults to true, and
        /// the method returns a string.
        /// </summary>
        string DeleteRepository
        (
            string EnginePostfix,
            NFRepository Repository,
            bool DeleteEntry = true,
            bool DeleteDataStore = false,
            bool DeleteFileStore = false,
            bool ThrowException = true
        );


        #region Kategorien / Filesource

        /// <summary>
        /// Overloaded: one form takes an NFDomainObject, the other an int type together with a
        /// category name.
        /// </summary>
        NFCategory GetCategory(NFDomainObject DomainObject);

        NFCategory GetCategory(int DomainObjectType, string CategoryName);

        void SetFileSource(NFFile File);

        #endregion
        #region Konfiguration

        void RefreshSettings();

        string GetStringSetting(string Name, string DefaultValue = "");

        /// <summary>
        /// The only typed getter without a DefaultValue parameter.
        /// </summary>
        Guid GetGuidSetting(string Name);

        int GetIntSetting(string Name, int DefaultValue = 0);

        long GetLongSetting(string Name, long DefaultValue = 0);

        double GetDoubleSetting(string Name, double DefaultValue = 0);

        bool GetBoolSetting(string Name, bool DefaultValue = false);

        /// <summary>
        /// Both the return value and the default are nullable, so a null default can come back
        /// unchanged.
        /// </summary>
        DateTime? GetDateTimeSetting(string Name, DateTime? DefaultValue = null);

        byte[] GetBlobSetting(string Name, byte[] DefaultValue = null);

        /// <summary>
        /// Value is typed as object, so a single method covers all the value types the typed
        /// getters read.
        /// </summary>
        void SaveSetting(string Name, object Value);

        IEnumerable<NFCategory> GetCategories(string EnginePostfix);

        IEnumerable<NFFileSource> GetFileSources(string EnginePostfix);

        #endregion
        #region Favoriten

        bool AddToFavorites(Guid RepositoryGuid, Guid ProjectGuid);

        IEnumerable<NFFavorite> GetFavorites();

        #endregion

        #region Einstellungen

        IEnumerable<NFSetting> GetSettings();
        #endregion
    }
}

using Elvobex.Common;
using System;
using System.Data.SqlClient;

namespace Elvobex.DataAccessLayer
{
    #region Project Controller

    /// <summary>
    /// Project-level operations that span repositories: synchronization, migration, import and
    /// export.
    /// </summary>
    public interface INFProjectDataService : INFDataService
    {
        void Dispose();
        /// <summary>
        /// Synchronizes the local project with the remote project
        /// </summary>
        /// <param name="LocalRepositoryGuid">Guid of the local repository</param>
        /// <param name="LocalProjectGuid">Guid of the local project to synchronize</param>
        /// <param name="RemoteRepositoryGuid">Guid of the remote repository</param>
        /// <param name="RemoteProjectGuid">Guid of the remote project to synchronize</param>
        /// <param name="LocalProjectExists">True if the project already exists in the local repository</param>
        /// <param name="RemoteProjectExists">True if the project already exists in the remote repository</param>
        /// <param name="LocalIsMergeMaster">True if overlapping remote datasets shall be overwritten</param>
        /// <param name="LocalSecret">Secret of the local repository, if NULL local secret is not checked</param>
        /// <param name="RemoteSecret">Secret of the remote repository, if NULL remote secret is not checked</param>
        /// <returns></returns>
        NFSyncResult SyncProjects(Guid LocalRepositoryGuid,
                                    Guid LocalProjectGuid,
                                    Guid RemoteRepositoryGuid,
                                    Guid RemoteProjectGuid,
                                    bool LocalProjectExists,
                                    bool RemoteProjectExists,
                                    bool LocalIsMergeMaster = true,
                                    string LocalSecret = "",
                                    string RemoteSecret = "");

        /// <summary>
        /// Cancels a running SyncProjects call; CancelExportImport does the same for Export and
        /// Import.
        /// </summary>
        void CancelSynchronization();

        #region Migration

        /// <summary>
        /// The migration pair mirrors INFMigrationManager at project level.
        /// </summary>
        NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition);

        NFMigrationResult MigrateProjectFromPreVersion6(NFImportDefinition ImportDefinition);

        #endregion Migration
        #region ImportExport
        /// <summary>
        /// Export domain objects from selected projects
        /// </summary>
        /// <param name="ExportDefinition">Definition for the export</param>
        /// <returns>Export result</returns>
        NFExportResult Export(NFExportDefinition ExportDefinition, string FilesBasePath = "");

        /// <summary>
        /// Import domain objects into selected repository
        /// </summary>
        /// <param name="ImportDefinition">Definition for the import</param>
        /// <returns>Import result</returns>
        NFImportResult Import(NFImportDefinition ImportDefinition, string FilesBasePath = "");
        /// <summary>
        /// One cancel method serves both Export and Import.
        /// </summary>
        void CancelExportImport();
        #endregion ImportExport
    }
    #endregion #region Project Controller
}

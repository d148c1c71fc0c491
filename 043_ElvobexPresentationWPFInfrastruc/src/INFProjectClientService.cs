/*
 * Declares per-engine project operations: synchronising a local and a remote project, counting or
 * migrating objects from an NfProject and pre-version-6 data, and running export and import inside
 * the service.
 */
using System;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// SyncProjects takes flags saying whether each side exists; LocalIsMergeMaster defaults to
    /// true and both secrets to empty strings, and Export and Import default FilesBasePath to an
    /// empty string.
    /// </summary>
    public interface INFProjectClientService
    {
        /// <summary>
        ///     SyncProject
        /// </summary>
        NFSyncResult SyncProjects(string EnginePostfix, System.Guid LocalRepositoryGuid, System.Guid LocalProjectGuid,
            System.Guid RemoteRepositoryGuid, System.Guid RemoteProjectGuid, bool LocalProjectExists, bool RemoteProjectExists,
            bool LocalIsMergeMaster = true, string LocalSecret = "", string RemoteSecret = "");

        /// <summary>
        ///     MigrateProject
        /// </summary>
        NFMigrationResult GetObjectCountFromOldNfProject(string EnginePostfix, NFImportDefinition ImportDefinition);

        NFMigrationResult MigrateProjectFromPreVersion6(string EnginePostfix, NFImportDefinition ImportDefinition);

        /// <summary>
        ///     Export project within service.
        /// </summary>
        NFExportResult Export(string EnginePostfix, NFExportDefinition ExportDefinition, string FilesBasePath = "");

        /// <summary>
        ///     Import project into repository.
        /// </summary>
        NFImportResult Import(string EnginePostfix, NFImportDefinition ImportDefinition, string FilesBasePath = "");
    }
}

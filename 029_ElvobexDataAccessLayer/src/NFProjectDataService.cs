/*
 * Provides project-level synchronization, migration from older projects, export and import as one
 * MEF-exported service, handing each call to an imported manager. Migration, export and import
 * first initialize their manager with the repository Guid, file store and base path, then run the
 * operation, so that order must be kept. The sync, import and export managers are optional
 * imports, while the migration manager is required. The cancel methods forward only to the
 * managers that are present.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// The shared creation policy makes the MEF container give the same instance to every importer
    /// of INFProjectDataService.
    /// </summary>
    [Export(typeof(INFProjectDataService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFProjectDataService : INFProjectDataService, INFDataService, IDisposable
    {
        internal static NFProjectDataService Instance = new NFProjectDataService();
        private bool _InitializedComponents = false;

        /// <summary>
        /// AllowDefault lets composition succeed when no sync manager is exported, leaving this
        /// property null, which SyncProjects and CancelSynchronization test for.
        /// </summary>
        [Import(AllowDefault = true)]
        public INFSyncManager SyncManager { get; set; }

        /// <summary>
        /// A plain Import makes composition fail when no migration manager is exported, so the
        /// migration methods use it without a null test.
        /// </summary>
        [Import]
        public INFMigrationManager MigrationManager { get; set; }

        [Import(AllowDefault = true)]
        public INFImportManager ImportManager { get; set; }

        [Import(AllowDefault = true)]
        public INFExportManager ExportManager { get; set; }

        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        [Import]
        public TraceManager TraceManager { get; set; }

        [Import]
        public LogWriter LogWriter { get; set; }

        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

        [ImportingConstructor]
        public NFProjectDataService()
        {
        }

        public void Dispose()
        {
        }

        private void ReleaseManagedResources(bool Disposing)
        {
        }

        /// <summary>
        /// LocalIsMergeMaster and both secrets go to the sync manager unchanged; they default to
        /// true and empty strings.
        /// </summary>
        public NFSyncResult SyncProjects(Guid LocalRepositoryGuid, Guid LocalProjectGuid, Guid RemoteRepositoryGuid, Guid RemoteProjectGuid,
            bool LocalProjectExists, bool RemoteProjectExists, bool LocalIsMergeMaster = true, String LocalSecret = "", String RemoteSecret = "")
        {
            // Without a sync manager (the Sync Framework's, which this build lacks) the sync fails.
            if (SyncManager == null)
                return new NFSyncResult(LocalRepositoryGuid, RemoteRepositoryGuid) { ResultCode = NFSyncResultCode.Error, ErrorMessage = "Synchronization is not available: the Sync Framework is not installed." };
            return SyncManager.Synchronize(LocalRepositoryGuid, LocalProjectGuid, RemoteRepositoryGuid, RemoteProjectGuid, LocalProjectExists, RemoteProjectExists, LocalIsMergeMaster, LocalSecret, RemoteSecret);
        }

        /// <summary>
        /// Does nothing when no sync manager was imported.
        /// </summary>
        public void CancelSynchronization()
        {
            if (SyncManager != null)
                SyncManager.CancelSynchronization();
        }

        public NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition)
        {
            // The manager is initialized from the definition before the count is taken, because it
            // works from that state.
            MigrationManager.Initialize(ImportDefinition.RepositoryGuid, ImportDefinition.FileStoreFilesystem, ImportDefinition.FilesBasePath);
            return MigrationManager.GetObjectCountFromOldNfProject(ImportDefinition);
        }

        public NFMigrationResult MigrateProjectFromPreVersion6(NFImportDefinition ImportDefinition)
        {
            MigrationManager.Initialize(ImportDefinition.RepositoryGuid, ImportDefinition.FileStoreFilesystem, ImportDefinition.FilesBasePath);
            return MigrationManager.MigrateFromPreVersion6(ImportDefinition);
        }

        /// <summary>
        /// The base path comes from the FilesBasePath argument, not from the definition as in
        /// migration, and defaults to an empty string.
        /// </summary>
        public NFExportResult Export(NFExportDefinition ExportDefinition, string FilesBasePath = "")
        {
            ExportManager.Initialize(ExportDefinition, ExportDefinition.FileStoreFilesystem, FilesBasePath);
            return ExportManager.Export(ExportDefinition);
        }

        public NFImportResult Import(NFImportDefinition ImportDefinition, string FilesBasePath = "")
        {
            // The import definition's Secret is also passed to the manager when it is initialized.
            ImportManager.Initialize(ImportDefinition.RepositoryGuid, ImportDefinition.FileStoreFilesystem, FilesBasePath, ImportDefinition.Secret);
            return ImportManager.Import(ImportDefinition);
        }

        /// <summary>
        /// Cancels export and import, each only if its manager was imported, so one call stops
        /// whichever is running.
        /// </summary>
        public void CancelExportImport()
        {
            if (ExportManager != null)
                ExportManager.Cancel();
            if (ImportManager != null)
                ImportManager.Cancel();
        }

        public override string ToString()
        {
            return null;
        }
    }
}

/*
 * Migration contract for projects older than version 6: Initialize supplies a repository and a
 * BackgroundWorker, then an import definition drives either an object count or the migration
 * itself.
 */
using System.ComponentModel;

using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public interface INFMigrationManager
    {
        void Initialize(NFRepository Repository, BackgroundWorker Worker);

        NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition);

        NFMigrationResult MigrateFromPreVersion6(NFImportDefinition ImportDefinition);

        void Cancel();
    }
}

/*
 * Declares a migration manager: Initialize takes a target repository guid and optional filesystem
 * settings, and the other members count or migrate objects described by an NFImportDefinition, or
 * cancel.
 */
using System;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Security;
using Elvobex.Common;

namespace Elvobex.DataAccessLayer
{
    public interface INFMigrationManager
    {
        void Initialize(Guid TargetRepositoryGuid, bool FilesInFilesystem = false, string FilesBasePath = "");
        NFMigrationResult GetObjectCountFromOldNfProject(NFImportDefinition ImportDefinition);
        NFMigrationResult MigrateFromPreVersion6(NFImportDefinition ImportDefinition);
        void Cancel();
    }
}

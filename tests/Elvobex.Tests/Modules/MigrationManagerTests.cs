/*
 * Drives NFMigrationManager through its two entry points, counting and migrating an older data
 * set, against files in a temporary folder of its own. xUnit makes a new instance of the class for
 * each test, so each test gets a fresh folder, ModuleServices and manager. The constructor sets
 * TraceManager and CommonInfrastructureService and then calls Initialize. Dispose deletes the
 * folder and everything in it.
 */
using System;
using System.ComponentModel;
using System.IO;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.ExportImport;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The module's migration manager as the import controller drives it: count the older data set, then migrate it.
    /// Its reads go through Jet/OleDb only (Mono's System.Data.OleDb throws NotImplementedException from every member),
    /// so what runs here are the paths before and around the Jet connection.
    /// </summary>
    public class MigrationManagerTests : IDisposable
    {
        /// <summary>
        /// A random folder name per instance keeps the files of different tests apart.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "mig-" + Guid.NewGuid().ToString("N"));
        private readonly ModuleServices _Services = new ModuleServices();
        private readonly NFMigrationManager _Manager;

        public MigrationManagerTests()
        {
            Directory.CreateDirectory(_Folder);
            // Set up before the manager is built, next to the infrastructure service that is
            // handed to it below.
            _Services.Stand<INFRichTextManager>();
            _Manager = new NFMigrationManager
            {
                TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>(),
                CommonInfrastructureService = _Services.Stand<INFCommonInfrastructureService>(),
            };
            // Called last, once both properties are in place. It gets an empty repository and a
            // BackgroundWorker that these tests never start.
            _Manager.Initialize(new NFRepository(), new BackgroundWorker());
        }

        public void Dispose() => Directory.Delete(_Folder, true);

        [Fact]
        public void AMissingOlderDataSetIsReportedAsNotFound()
        {
            // Only the path is built and no file is written, so both entry points meet a missing
            // file.
            string Missing = Path.Combine(_Folder, "fehlt.nf5");

            // The missing path gives NotFound rather than an exception, and the result carries the
            // path as Filename. The count call below gives NotFound for the same path.
            NFMigrationResult Result = _Manager.MigrateFromPreVersion6(new NFImportDefinition { SourceUri = Missing });

            Assert.Equal(NFMigrationResultCode.NotFound, Result.ResultCode);
            Assert.Equal(Missing, Result.Filename);
            Assert.Equal(NFMigrationResultCode.NotFound, _Manager.GetObjectCountFromOldNfProject(new NFImportDefinition { SourceUri = Missing }).ResultCode);
        }

        [Fact]
        public void CountingADataSetThatNoJetProviderOpensFailsWithItsMessage()
        {
            string File5 = Path.Combine(_Folder, "akte.nf5");
            // The file exists, so the missing-file check passes, but it holds plain text. Counting
            // then ends with Error, the path and a non-empty message instead of throwing.
            File.WriteAllText(File5, "keine Jet-Datenbank");

            NFMigrationResult Result = _Manager.GetObjectCountFromOldNfProject(new NFImportDefinition { SourceUri = File5 });

            Assert.Equal(NFMigrationResultCode.Error, Result.ResultCode);
            Assert.Equal(File5, Result.Filename);
            Assert.False(string.IsNullOrEmpty(Result.ErrorMessage));
        }
    }
}

/*
 * Tests the document store of projects whose files lie in the file system, built from the Engine's
 * own composition. Each test instance creates a unique temp folder, points NFENGINE_BASEPATH at it
 * and builds the Engine host's container; Dispose releases the container, clears the variable and
 * deletes the folder. One test stores a file of a project with FilesInFilesystem set, over a
 * SQLite repository, and finds it again. The other shows that the document service refuses an
 * upload for a repository it does not know.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Text;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Microsoft.Practices.ServiceLocation;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The document store of projects whose files lie in the file system ("FileSystem" source), as
    /// the Engine composes it: the data service that 038's NFDocumentService takes from the service
    /// locator, over a SQLite repository in a temp folder.
    /// </summary>
    public class FilesystemDocumentTests : IDisposable
    {
        /// <summary>
        /// The Guid in "N" format adds 32 hex digits without hyphens, so every test instance works
        /// in a folder of its own.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elvobex_fsdoc_" + Guid.NewGuid().ToString("N"));
        private readonly CompositionContainer container;

        public FilesystemDocumentTests()
        {
            Directory.CreateDirectory(folder);
            // The variable is set and the folder exists before the Engine host is constructed.
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", folder);
            // The Engine's container and service locator as NFEngineHost composes them, its services not started.
            container = new Elvobex.Engine.NFEngineHost(new string[0]).MefContainer;
        }

        /// <summary>
        /// Undoes the constructor. The recursive delete also removes the SQLite file and the
        /// project workspace, because both lie inside the folder.
        /// </summary>
        public void Dispose()
        {
            container.Dispose();
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", null);
            Directory.Delete(folder, true);
        }

        [Fact]
        public void AFileIsStoredInTheProjectsWorkspaceAndFoundThere()
        {
            var repository = NFRepository.GetInstance();
            repository.RepositoryType = "SqLite";
            repository.ConnectionStringRepository = "Data Source=" + Path.Combine(folder, "repository.db");
            var store = container.GetExportedValue<INFRepositoryDataService>();
            store.Initialize(repository);
            NFProject project = NFProject.GetInstance();
            // With FilesInFilesystem set, file content goes into FileWorkspacePath, a subfolder of
            // the temp folder that the assertion further down reads from.
            project.FilesInFilesystem = true;
            project.FileWorkspacePath = Path.Combine(folder, "Akte");
            var bag = new NFConcurrencyItemBag();
            Assert.Equal(NFSaveResult.Ok, store.SaveProject(project, ref bag));
            NFDocument document = NFDocument.GetInstance();
            document.MyProjectId = project.Id;
            NFFile file = NFFile.GetInstance(true, true);
            file.Name = "vertrag";
            file.Extension = ".txt";
            document.AddFile(file);
            Assert.Equal(NFSaveResult.Ok, store.SaveDocument(document, ref bag));

            // As NFDocumentService.GetNFDocumentDataService hands the "FileSystem" source out.
            var files = ServiceLocator.Current.GetInstance<NFFilesystemDocumentDataService>();
            // The service is bound to the repository and to this project, whose workspace receives
            // the upload.
            files.Initialize(repository, project, "");
            files.UploadFile(new NFRemoteFileInfo { RepositoryGuid = repository.Id, ProjectGuid = project.Id, File = file, FileByteStream = new MemoryStream(Encoding.UTF8.GetBytes("Der Kaufpreis ist fällig.")) });

            // The file lands as name plus extension directly in the workspace. The extension
            // carries its own dot, so "vertrag" and ".txt" give vertrag.txt.
            Assert.Equal("Der Kaufpreis ist fällig.", File.ReadAllText(Path.Combine(project.FileWorkspacePath, "vertrag.txt")));
            NFRemoteFileInfo found = files.FileExists(new NFDownloadRequest { RepositoryGuid = repository.Id, ProjectGuid = project.Id, File = file });
            Assert.Equal(NFRemoteFileInfoResultCode.OK, found.ErrorCode);
            // FileExists reports OK and hands back the project's workspace as the base path of the
            // file.
            Assert.Equal(project.FileWorkspacePath, found.FilesytemBasePath);

            // A file that the repository holds no entry of is not found, though it lies in the workspace.
            NFFile stray = NFFile.GetInstance(true, true);
            stray.Name = "vertrag";
            stray.Extension = ".txt";
            stray.DocumentId = document.Id;
            // The stray file has a new id of its own and the request names no project, so the
            // lookup goes by the repository entry and finds nothing.
            Assert.Equal(NFRemoteFileInfoResultCode.FileNotFound, files.FileExists(new NFDownloadRequest { RepositoryGuid = repository.Id, File = stray }).ErrorCode);
        }

        [Fact]
        public void TheDocumentServiceRefusesAFileOfAnUnknownRepository()
        {
            // No repository has been registered with this container, so every RepositoryGuid is
            // unknown to the document service.
            var documents = container.GetExportedValue<INFDocumentService>();
            NFFile file = NFFile.GetInstance(true, true);
            file.Name = "vertrag";
            var request = new NFRemoteFileInfo { RepositoryGuid = Guid.NewGuid(), ProjectGuid = Guid.NewGuid(), File = file, FileByteStream = new MemoryStream(new byte[] { 1 }) };
            ArgumentException refused = Assert.Throws<ArgumentException>(() => documents.UploadFile(request));
            // The refusal is an ArgumentException whose message names the unknown repository's
            // Guid.
            Assert.Contains(request.RepositoryGuid.ToString(), refused.Message);
        }
    }
}

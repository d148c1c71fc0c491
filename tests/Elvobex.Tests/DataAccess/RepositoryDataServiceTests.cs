/*
 * Runs every test twice, once with "MySql" and once with "SqLite", each on a repository that
 * RepositoryStore creates for the test and removes afterwards. The first test saves a project with
 * a root node and its child, then a document with one file. It reads both back and finally writes
 * a changed title through a shallow save. The second test checks that a missing database is
 * reported, as a message or as an exception, when Initialize may not create it. The third checks
 * that a second project under a taken id fails and leaves the first row as it was.
 */
using System;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The repository data service's jobs against the MariaDB server on this machine (ELVOBEX_MYSQL) and
    /// a SQLite file in a temp folder: create the repository, save and read a project with its structure
    /// and documents, and the error paths of a missing database and a duplicate key.
    /// </summary>
    public class RepositoryDataServiceTests : RepositoryStore
    {
        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AProjectWithItsStructureAndDocumentsIsSavedAndReadBack(string type)
        {
            // Created has already asserted that Initialize returned an empty message, so a failed
            // setup stops the test here.
            INFRepositoryDataService service = Created(type);
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte";
            NFStructureNode root = NFStructureNode.GetInstance(project.Id);
            root.Title = "Kapitel";
            NFStructureNode child = NFStructureNode.GetInstance(project.Id);
            child.Title = "Abschnitt";
            root.AddChild(child);
            project.AddRootNode(root);
            // One bag serves every save of the test and is handed on by reference each time.
            var bag = new NFConcurrencyItemBag();
            // A save with default arguments must write the root node and its child as well, since
            // both are read back below.
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));

            NFDocument document = NFDocument.GetInstance();
            document.Title = "Vertrag";
            // The document is tied to the project only through MyProjectId, which
            // GetDocumentsForProject selects on.
            document.MyProjectId = project.Id;
            NFFile file = NFFile.GetInstance();
            file.Name = "vertrag";
            file.Extension = "pdf";
            file.Size = 42;
            document.AddFile(file);
            Assert.Equal(NFSaveResult.Ok, service.SaveDocument(document, ref bag));

            // Recursive: true is asked so that the root's child comes back with it.
            NFProject read = service.GetProject(project.Id, Recursive: true);
            Assert.Equal("Akte", read.Title);
            NFStructureNode readRoot = Assert.Single(read.RootNodes);
            Assert.Equal("Kapitel", readRoot.Title);
            Assert.Equal("Abschnitt", Assert.Single(readRoot.Children).Title);
            NFDocument readDocument = Assert.Single(service.GetDocumentsForProject(project.Id));
            Assert.Equal("Vertrag", readDocument.Title);
            NFFile readFile = Assert.Single(readDocument.Files);
            Assert.Equal("pdf", readFile.Extension);
            Assert.Equal(42, readFile.Size);

            // A saved project is unchanged; a changed title is written by an update.
            read.Title = "Akte 2";
            // The state is marked Modified by hand before a shallow save (DeepSave: false), and
            // GetProject without Recursive is enough to read the new title.
            read.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(read, ref bag, DeepSave: false));
            Assert.Equal("Akte 2", service.GetProject(project.Id).Title);
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AMissingDatabaseIsReportedWhenItMayNotBeCreated(string type)
        {
            // Only the folder is made: no SQLite file is in it and no test database exists on the
            // server, so the repository points at nothing.
            Directory.CreateDirectory(folder);
            var service = new NFRepositoryDataService();
            // With ThrowException: false the failure comes back as a non-empty message; the same
            // call with its default must throw instead.
            Assert.NotEqual("", service.Initialize(Repository(type), CreateIfNotExists: false, ThrowException: false));
            Assert.ThrowsAny<Exception>(() => service.Initialize(Repository(type), CreateIfNotExists: false));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void ANewProjectWithATakenIdFailsAndChangesNothing(string type)
        {
            INFRepositoryDataService service = Created(type);
            NFProject project = NFProject.GetInstance();
            project.Title = "Erste";
            var bag = new NFConcurrencyItemBag();
            Assert.Equal(NFSaveResult.Ok, service.SaveProject(project, ref bag));

            NFProject twin = NFProject.GetInstance();
            // Taking the saved project's id makes this a second new project under a key already
            // stored.
            twin.Id = project.Id;
            twin.Title = "Zweite";
            // The save reports OtherException, the twin is the only object listed as failed, and
            // the stored title is still the first one.
            Assert.Equal(NFSaveResult.OtherException, service.SaveProject(twin, ref bag));
            Assert.Same(twin, service.LastFailedUpdateDomainObjects.Single());
            Assert.Equal("Erste", service.GetProject(project.Id).Title);
        }
    }
}

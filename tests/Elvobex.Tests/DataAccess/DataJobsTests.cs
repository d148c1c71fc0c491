/*
 * Drives the Engine's data jobs end to end through services from its MEF container. These jobs are
 * registering and creating repositories, saving projects with an uploaded file, indexing and
 * searching, export and import, and migration of an older SQLite data set. Each test instance gets
 * its own temp folder and container. Repositories made by Registered are written to the system
 * data service and then reached again through Store, which re-reads them by id. Dispose drops the
 * MariaDB databases the instance created and deletes the folder, which holds the SQLite files,
 * indexes, archives and older data sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Xunit;

namespace Elvobex.Tests.DataAccess
{
    /// <summary>
    /// The Engine's data jobs through the data services as its MEF container composes them, against
    /// MariaDB and a SQLite file: full-text index and search, export and import of a project, and
    /// migration of an older data set. The system data (the registered repositories) lives in a
    /// temp folder named by NFENGINE_BASEPATH.
    /// </summary>
    public class DataJobsTests : IDisposable
    {
        /// <summary>
        /// There is one folder per test instance, because xUnit builds a new instance for each
        /// test.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "elvobex_jobs_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Holds the names of the MariaDB databases made by Registered, so Dispose can drop them.
        /// SQLite repositories are files that go with the folder.
        /// </summary>
        private readonly List<string> databases = new List<string>();
        private readonly CompositionContainer container;

        public DataJobsTests()
        {
            Directory.CreateDirectory(folder);
            // The variable is set before the host is built, so the host's system data goes to this
            // folder.
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", folder);
            // The Engine's container as NFEngineHost composes it, its services not started.
            container = new Elvobex.Engine.NFEngineHost(new string[0]).MefContainer;
        }

        public void Dispose()
        {
            container.Dispose();
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", null);
            using (DbConnection server = new MySqlConnectionFactory(null, null, ConnectionFactoryTests.MySqlServer).CreateConnection(null))
            {
                server.Open();
                foreach (string database in databases)
                    using (DbCommand command = server.CreateCommand())
                    {
                        // IF EXISTS keeps cleanup from throwing for a name whose database was
                        // never created, as when a test fails before Initialize.
                        command.CommandText = "DROP DATABASE IF EXISTS " + database;
                        command.ExecuteNonQuery();
                    }
            }
            // Deleting recursively removes the SQLite files, index folders, archives and older
            // data sets along with the folder.
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// A new repository of the type, registered with the system data service and created.
        /// </summary>
        private NFRepository Registered(string type)
        {
            // Random names let several repositories of one test live side by side.
            string name = "elvobex_job_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var repository = NFRepository.GetInstance();
            repository.RepositoryType = type;
            // Only MariaDB names are recorded, because a SQLite repository is a file inside the
            // folder.
            if (type == "MySql")
                databases.Add(name);
            repository.ConnectionStringRepository = type == "MySql"
                ? ConnectionFactoryTests.MySqlServer + ";Database=" + name
                : "Data Source=" + Path.Combine(folder, name + ".db");
            // Each repository gets its own index folder beside its data.
            repository.ConnectionStringFulltextIndex = Path.Combine(folder, name + "_index");
            var system = container.GetExportedValue<INFSystemDataService>();
            // SaveRepositories takes the whole list, so the new repository is appended to those
            // already registered.
            system.SaveRepositories(system.GetRepositories().Concat(new[] { repository }));
            // Initialize with the new repository creates its database or file before any project
            // is saved.
            container.GetExportedValue<INFRepositoryDataService>().Initialize(repository);
            return repository;
        }

        /// <summary>
        /// Every step that needs the store calls this, which initializes the repository data
        /// service with the registered copy of the repository before returning it.
        /// </summary>
        private INFRepositoryDataService Store(NFRepository repository)
        {
            var store = container.GetExportedValue<INFRepositoryDataService>();
            store.Initialize(system(repository.Id));
            return store;
        }

        /// <summary>
        /// Reads the registered repository with the given id from the system data service.
        /// </summary>
        private NFRepository system(Guid repositoryGuid)
        {
            return container.GetExportedValue<INFSystemDataService>().GetRepository(repositoryGuid);
        }

        /// <summary>
        /// A project with a chapter and a document whose file the document data service holds.
        /// </summary>
        private NFProject SavedProject(NFRepository repository, string chapter, string fileText)
        {
            INFRepositoryDataService store = Store(repository);
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte";
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.Title = chapter;
            project.AddRootNode(node);
            // One bag serves both the project save and the document save.
            var bag = new NFConcurrencyItemBag();
            Assert.Equal(NFSaveResult.Ok, store.SaveProject(project, ref bag));
            NFDocument document = NFDocument.GetInstance();
            document.Title = "Vertrag";
            document.MyProjectId = project.Id;
            // The file record carries only a name and an extension; its bytes come from the upload
            // below.
            NFFile file = NFFile.GetInstance();
            file.Name = "vertrag";
            file.Extension = "txt";
            document.AddFile(file);
            Assert.Equal(NFSaveResult.Ok, store.SaveDocument(document, ref bag));
            var files = container.GetExportedValue<INFDocumentDataService>();
            files.Initialize(repository);
            // The upload sends the text as UTF-8 bytes for the file record just saved with the
            // document, so Download and the full-text index can read it back.
            files.UploadFile(new NFRemoteFileInfo { RepositoryGuid = repository.Id, File = file, FileByteStream = new MemoryStream(Encoding.UTF8.GetBytes(fileText)) });
            return project;
        }

        private string Download(NFRepository repository, NFFile file)
        {
            var files = container.GetExportedValue<INFDocumentDataService>();
            files.Initialize(repository);
            // The request names the repository and the file record. The answer carries a result
            // code and the stream.
            NFRemoteFileInfo answer = files.DownloadFile(new NFDownloadRequest { RepositoryGuid = repository.Id, File = file });
            Assert.Equal(NFRemoteFileInfoResultCode.OK, answer.ErrorCode);
            // Reads the stream back to the string that SavedProject uploaded.
            return new StreamReader(answer.FileByteStream).ReadToEnd();
        }

        [Fact]
        public void TheContainerComposesTheEngineDataServices()
        {
            var store = (NFRepositoryDataService)container.GetExportedValue<INFRepositoryDataService>();
            // The repository data service holds the same full-text service instance that the
            // container exports.
            Assert.Same(container.GetExportedValue<INFFulltextSearchDataService>(), store.FulltextSearchDataService);
            Assert.IsType<NFSqlCeDocumentDataService>(container.GetExportedValue<INFDocumentDataService>());
            Assert.NotNull(container.GetExportedValue<INFSystemDataService>());
            var projects = (NFProjectDataService)container.GetExportedValue<INFProjectDataService>();
            Assert.NotNull(projects.MigrationManager);
            Assert.NotNull(projects.ExportManager);
            Assert.NotNull(projects.ImportManager);
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AProjectIsIndexedAndFoundByTheWordsOfItsNodesAndFiles(string type)
        {
            // Both projects live in one repository, each with one chapter and one document file,
            // and each is indexed on its own.
            NFRepository repository = Registered(type);
            NFProject project = SavedProject(repository, "Kapitel Gewährleistung", "Der Kaufpreis ist sofort fällig.");
            NFProject other = SavedProject(repository, "Mietrecht", "Die Miete ist monatlich fällig.");
            var fulltext = container.GetExportedValue<INFFulltextSearchDataService>();
            Assert.Equal(NFFulltextIndexResultCode.Ok, fulltext.UpdateIndexForProject(repository, project.Id).ResultCode);
            Assert.Equal(NFFulltextIndexResultCode.Ok, fulltext.UpdateIndexForProject(repository, other.Id).ResultCode);

            NFFulltextIndexResult result;
            // The project's file holds kaufpreis, so the hit is its document, titled Vertrag.
            NFFulltextSearchResultItem hit = Assert.Single(fulltext.GetSearchResults(repository, project.Id, out result, "kaufpreis", "", "", null, 0));
            Assert.Equal("Vertrag", hit.Title);
            // Chapter titles are indexed too, so this search finds the node by a word of its
            // title.
            Assert.Equal("Kapitel Gewährleistung", Assert.Single(fulltext.GetSearchResults(repository, Guid.Empty, out result, "gewährleistung", "", "", null, 0)).Title);
            // The project's index documents, as the repository keeps them, limit a search to it.
            IEnumerable<int> docIds = Store(repository).GetDocIdsForProject(other.Id);
            // The other project has two index documents: its chapter and its file.
            Assert.Equal(2, docIds.Count());
            // Both files contain fällig. Limited to the other project's doc ids, only one file is
            // found; without the limit both are.
            Assert.Single(fulltext.GetSearchResults(repository, Guid.Empty, out result, "fällig", "", "", docIds, 0));
            Assert.Equal(2, fulltext.GetSearchResults(repository, Guid.Empty, out result, "fällig", "", "", null, 0).Count);
            // Listing at most 10 words that match the prefix kauf finds only kaufpreis.
            NFFulltextIndexWordItem word = Assert.Single(fulltext.ListMatchingWords(repository, out result, "kauf", 10, 0));
            Assert.Equal("kaufpreis", word.Word);

            // Indexing the project again keeps its documents' ids.
            fulltext.UpdateIndexForProject(repository, project.Id);
            // Two objects per project give four distinct first ids across both projects after the
            // second indexing.
            Assert.Equal(4, Store(repository).GetFulltextIndexInfosForProject(project.Id).Concat(Store(repository).GetFulltextIndexInfosForProject(other.Id)).Select(i => i.FulltextIndexIdFirst).Distinct().Count());
        }

        [Fact]
        public void AHitNamesItsProjectKindAndObjectAsTheManagersSearchReadsItAndTheSearchPanesQueriesFindIt()
        {
            NFRepository repository = Registered("SqLite");
            // The postfix is set before the project is saved and indexed, so it is echoed in the
            // result and built into each hit's file name.
            repository.EnginePostfix = "$Localhost";
            NFProject project = SavedProject(repository, "Kapitel Gewährleistung", "Der Kaufpreis ist sofort fällig.");
            var fulltext = container.GetExportedValue<INFFulltextSearchDataService>();
            fulltext.UpdateIndexForProject(repository, project.Id);
            NFFulltextIndexResult result;

            // The query the search pane sends for all of two words.
            NFFulltextSearchResultItem node = Assert.Single(fulltext.GetSearchResults(repository, project.Id, out result, "(kapitel OR kapitel. OR .kapitel) AND (gewährleistung OR gewährleistung. OR .gewährleistung)", "", "", null, 0));
            // The result reports the repository's postfix.
            Assert.Equal("$Localhost", result.EnginePostfix);
            // The file name splits into the scheme, the postfix, the project id, the nfnode kind
            // and the node id.
            Assert.Equal(new[] { "elvobex", "$Localhost", project.Id.ToString(), "nfnode", project.RootNodes.First().Id.ToString() }, node.Filename.Split(new[] { "://", ":", "/" }, StringSplitOptions.None));
            // The type user field holds the numeric domain object type as text.
            Assert.Equal(((int)NFDomainObjectType.StructureNode).ToString(), node.UserFields["type"]);
            Assert.NotNull(node.HitsByWord);
            Assert.NotNull(node.HitHighlightingXml);
            // A document is found by its main file, which stands with no project.
            Assert.StartsWith("elvobex://$Localhost:" + Guid.Empty + "/nffile/", Assert.Single(fulltext.GetSearchResults(repository, project.Id, out result, "kaufpreis NOT miete", "", "", null, 0)).Filename);
            // The file holds both kaufpreis and fällig, so AND NOT excludes it and nothing is
            // left.
            Assert.Empty(fulltext.GetSearchResults(repository, project.Id, out result, "kaufpreis AND NOT fällig", "", "", null, 0));
        }

        [Fact]
        public void ASearchWithoutAnIndexOrAnIndexOfAMissingProjectReportsIt()
        {
            NFRepository repository = Registered("SqLite");
            var fulltext = container.GetExportedValue<INFFulltextSearchDataService>();
            NFFulltextIndexResult result;
            // A repository that was never indexed yields no hits and reports NotFound.
            Assert.Empty(fulltext.GetSearchResults(repository, Guid.Empty, out result, "kaufpreis", "", "", null, 0));
            Assert.Equal(NFFulltextIndexResultCode.NotFound, result.ResultCode);
            // Indexing an id that belongs to no project fails with OtherException.
            Assert.Equal(NFFulltextIndexResultCode.OtherException, fulltext.UpdateIndexForProject(repository, Guid.NewGuid()).ResultCode);
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnExportedProjectIsImportedIntoAnotherRepositoryOnce(string type)
        {
            // Two repositories of the same type are used: the project leaves the first through an
            // archive and enters the second.
            NFRepository source = Registered(type);
            NFRepository target = Registered(type);
            NFProject project = SavedProject(source, "Kapitel", "Inhalt der Datei");
            var projects = container.GetExportedValue<INFProjectDataService>();
            string archive = Path.Combine(folder, "akte.nfx");
            // The Nfx target writes the archive to TargetUri inside the test folder.
            NFExportResult exported = projects.Export(new NFExportDefinition { RepositoryGuid = source.Id, ProjectGuid = project.Id, ExportTarget = NFExportTarget.Nfx, TargetUri = archive });
            Assert.Equal(NFExportResultCode.Ok, exported.ResultCode);

            var import = new NFImportDefinition { RepositoryGuid = target.Id, SourceUri = archive };
            Assert.Equal(NFImportResultCode.Ok, projects.Import(import).ResultCode);
            INFRepositoryDataService store = Store(target);
            // The imported project keeps its id, so the target is read with the source's project
            // id.
            Assert.Equal("Kapitel", Assert.Single(store.GetProject(project.Id, Recursive: true).RootNodes).Title);
            NFDocument document = Assert.Single(store.GetDocumentsForProject(project.Id));
            // The file bytes travel in the archive and download unchanged from the target.
            Assert.Equal("Inhalt der Datei", Download(target, document.Files.Single()));

            // The project is there already: the second import fails and adds nothing.
            NFImportResult again = projects.Import(import);
            Assert.Equal(NFImportResultCode.Error, again.ResultCode);
            Assert.Single(store.GetDocumentsForProject(project.Id));
            // A missing project exports nothing.
            Assert.Equal(NFExportResultCode.Error, projects.Export(new NFExportDefinition { RepositoryGuid = source.Id, ProjectGuid = Guid.NewGuid(), TargetUri = archive }).ResultCode);
        }

        /// <summary>
        /// An older data set: a chapter with a section, and a document whose file lies beside it.
        /// </summary>
        private string OlderDataSet(bool withFile)
        {
            // The older data set is a SQLite file with the nf5 extension in the test folder.
            string file = Path.Combine(folder, "alt_" + Guid.NewGuid().ToString("N") + ".nf5");
            // This factory takes a full connection string, unlike the base-path form used in
            // ConnectionFactoryTests.
            using (DbConnection connection = new SQLiteConnectionFactory(null).CreateConnection("Data Source=" + file))
            {
                connection.Open();
                // Items hold titles, remarks and a document reference. Nodes place each item by
                // parent id. Documents map a document id to a file path. Item a (Kapitel, id 1)
                // has parent 0, item b (Abschnitt, id 2) sits under it, and item c (Brief, id 3,
                // document 1) sits under b. StructElem is 1 for the two structure rows and 0 for
                // the document row.
                foreach (string sql in new[]
                {
                    "CREATE TABLE Items (GUID TEXT, Title TEXT, Text TEXT, Document INT)",
                    "CREATE TABLE Nodes (ItemGUID TEXT, ParentID INT, ID INT, StructElem INT, Pos INT)",
                    "CREATE TABLE Documents (DocID INT, Path TEXT)",
                    "INSERT INTO Items VALUES ('a', 'Kapitel', 'Bemerkung', NULL), ('b', 'Abschnitt', NULL, NULL), ('c', 'Brief', NULL, 1)",
                    "INSERT INTO Nodes VALUES ('b', 1, 2, 1, 0), ('a', 0, 1, 1, 0), ('c', 2, 3, 0, 0)",
                    "INSERT INTO Documents VALUES (1, 'brief.txt')"
                })
                    using (DbCommand command = connection.CreateCommand())
                    {
                        command.CommandText = sql;
                        command.ExecuteNonQuery();
                    }
            }
            // Leaving the file out lets a test see the migration report it as not found.
            if (withFile)
                File.WriteAllText(Path.Combine(folder, "brief.txt"), "Sehr geehrte Damen und Herren");
            return file;
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void AnOlderDataSetIsMigratedWithItsStructureAndFiles(string type)
        {
            NFRepository repository = Registered(type);
            var projects = container.GetExportedValue<INFProjectDataService>();
            var migration = new NFImportDefinition { RepositoryGuid = repository.Id, SourceUri = OlderDataSet(true), ProjectTitle = "Altakte" };
            // The count of the three items comes back in ErrorCode.
            Assert.Equal(3, projects.GetObjectCountFromOldNfProject(migration).ErrorCode);

            // Migration makes a new project titled from ProjectTitle in the target repository and
            // returns its id.
            NFMigrationResult result = projects.MigrateProjectFromPreVersion6(migration);
            Assert.Equal(NFMigrationResultCode.Ok, result.ResultCode);
            // No file is reported as not found, because brief.txt was written beside the data set.
            Assert.Empty(result.FilenamesNotFound);
            INFRepositoryDataService store = Store(repository);
            NFProject project = store.GetProject(result.ProjectGuid, Recursive: true);
            Assert.Equal("Altakte", project.Title);
            NFStructureNode chapter = Assert.Single(project.RootNodes);
            // Item a's Text becomes the chapter's remarks.
            Assert.Equal("Bemerkung", chapter.Remarks);
            Assert.Equal("Abschnitt", Assert.Single(chapter.Children).Title);
            NFDocument document = Assert.Single(store.GetDocumentsForProject(project.Id));
            Assert.Equal("Brief", document.Title);
            // The document made from item c carries the content of brief.txt.
            Assert.Equal("Sehr geehrte Damen und Herren", Download(repository, document.Files.Single()));
        }

        [Fact]
        public void AMissingOlderDataSetOrItsMissingFilesAreReported()
        {
            NFRepository repository = Registered("SqLite");
            var projects = container.GetExportedValue<INFProjectDataService>();
            var missing = new NFImportDefinition { RepositoryGuid = repository.Id, SourceUri = Path.Combine(folder, "fehlt.nf5") };
            // A source file that does not exist gives NotFound.
            Assert.Equal(NFMigrationResultCode.NotFound, projects.MigrateProjectFromPreVersion6(missing).ResultCode);

            NFMigrationResult result = projects.MigrateProjectFromPreVersion6(new NFImportDefinition { RepositoryGuid = repository.Id, SourceUri = OlderDataSet(false) });
            Assert.Equal(NFMigrationResultCode.Ok, result.ResultCode);
            // Without brief.txt the migration still succeeds and names the file it could not find.
            Assert.Equal("brief.txt", Assert.Single(result.FilenamesNotFound));
        }
    }
}

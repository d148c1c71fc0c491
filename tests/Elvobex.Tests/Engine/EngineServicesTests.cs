namespace Elvobex.Tests.Engine
{
    using System;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using Elvobex.BusinessLayer.ApplicationServices;
    using Elvobex.Common;
    using Elvobex.DataAccessLayer;
    using Elvobex.Engine;
    using Elvobex.Presentation.ApplicationServices;
    using Xunit;

    /// <summary>
    /// The Engine as Program starts it, from NFEngineHost on: in an application domain that reads the Engine's own
    /// App.config (its services and the proxies' client endpoints on 127.0.0.1).
    /// </summary>
    public sealed class EngineFixture : IDisposable
    {
        private readonly AppDomain domain;

        public EngineFixture()
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = Path.GetDirectoryName(typeof(EngineFixture).Assembly.Location),
                ConfigurationFile = Path.Combine(Path.GetDirectoryName(typeof(EngineFixture).Assembly.Location), "ElvobexEngine.exe.config"),
            };
            domain = AppDomain.CreateDomain("Engine", null, setup);
            Engine = (EngineClient)domain.CreateInstanceAndUnwrap(typeof(EngineClient).Assembly.FullName, typeof(EngineClient).FullName);
            Directory.CreateDirectory(Folder);
            Engine.Start(Folder);
            Engine.Prepare("Kapitel Gewährleistung", "Der Kaufpreis ist sofort fällig.");
        }

        /// <summary>The Engine's data folder (NFENGINE_BASEPATH: its registered repositories) and the repositories' files.</summary>
        public string Folder { get; } = Path.Combine(Path.GetTempPath(), "elvobex_engine_" + Guid.NewGuid().ToString("N"));

        public EngineClient Engine { get; }

        public void Dispose()
        {
            Engine.Stop();
            AppDomain.Unload(domain);
            Directory.Delete(Folder, true);
        }
    }

    /// <summary>Runs inside the Engine's domain: hosts the Engine and calls it through the presentation-side proxies.</summary>
    public class EngineClient : MarshalByRefObject
    {
        private NFEngineHost host;
        private string folder;
        private NFRepository repository;
        private NFProject project;
        private NFFile file;

        public void Start(string folder)
        {
            this.folder = folder;
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", folder);
            host = new NFEngineHost(new string[0]);
            host.Start();
        }

        public void Stop()
        {
            host.Stop();
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", null);
        }

        /// <summary>
        /// As the Manager does through the services: a SQLite repository registered with the system service and created
        /// by the repository service, a project with a chapter, and a document whose file the document service stores.
        /// </summary>
        public void Prepare(string chapter, string fileText)
        {
            repository = NFRepository.GetInstance();
            repository.RepositoryType = "SqLite";
            repository.ConnectionStringRepository = "Data Source=" + Path.Combine(folder, "akten.db");
            repository.ConnectionStringFulltextIndex = Path.Combine(folder, "index");
            using (var proxy = new NFSystemServiceProxy())
                proxy.SystemService.SaveRepositories(proxy.SystemService.GetRepositories().Concat(new[] { repository }).ToList());
            project = NFProject.GetInstance();
            project.Title = "Akte";
            var node = NFStructureNode.GetInstance(project.Id);
            node.Title = chapter;
            project.AddRootNode(node);
            var document = NFDocument.GetInstance();
            document.Title = "Vertrag";
            document.MyProjectId = project.Id;
            file = NFFile.GetInstance();
            file.Name = "vertrag";
            file.Extension = "txt";
            document.AddFile(file);
            using (var proxy = new NFRepositoryServiceProxy())
            {
                Assert.Equal("", proxy.RepositoryService.Initialize(repository));
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveProject(repository.Id, project, ref bag));
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveDocument(repository.Id, document, ref bag));
            }
            using (var proxy = new NFDocumentServiceProxy())
            {
                Assert.Equal("", proxy.DocumentService.Initialize(repository));
                proxy.DocumentService.UploadFile(new NFRemoteFileInfo { RepositoryGuid = repository.Id, ProjectGuid = project.Id, File = file, FileByteStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(fileText)) });
            }
        }

        /// <summary>The prepared file's text as the document service downloads it, and the fault of a download from an unknown repository.</summary>
        public string[] DocumentJobs()
        {
            using (var proxy = new NFDocumentServiceProxy())
            {
                var answer = proxy.DocumentService.DownloadFile(new NFDownloadRequest { RepositoryGuid = repository.Id, ProjectGuid = project.Id, File = file });
                string text = new StreamReader(answer.FileByteStream).ReadToEnd();
                return new[] { text, Fault(() => proxy.DocumentService.DownloadFile(new NFDownloadRequest { RepositoryGuid = Guid.NewGuid(), File = file })) };
            }
        }

        /// <summary>
        /// The prepared project as the repository stream service sends it, read as the client services read it
        /// (title and chapter), and what it sends for an unknown project.
        /// </summary>
        public string[] StreamJobs()
        {
            using (var proxy = new NFRepositoryStreamServiceProxy())
            {
                NFProject read = ReadJson(proxy.RepositoryService.GetProjectAsStream(repository.Id, project.Id));
                NFProject unknown = ReadJson(proxy.RepositoryService.GetProjectAsStream(repository.Id, Guid.NewGuid()));
                return new[] { read.Title, read.RootNodes.Single().Title, unknown == null ? null : unknown.Title };
            }
        }

        private static NFProject ReadJson(Stream stream)
        {
            using (var reader = new Newtonsoft.Json.JsonTextReader(new StreamReader(stream)))
                return new Newtonsoft.Json.JsonSerializer().Deserialize<NFProject>(reader);
        }

        /// <summary>
        /// Indexes the prepared project and searches a word of its file; returns the index result, the titles found,
        /// and the result of indexing an unknown project.
        /// </summary>
        public string[] FulltextJobs(string word)
        {
            using (var proxy = new NFFulltextSearchServiceProxy())
            {
                string indexed = proxy.FulltextSearchService.UpdateIndexForProject(repository, project.Id).ResultCode.ToString();
                NFFulltextIndexResult result;
                var hits = proxy.FulltextSearchService.GetSearchResults(repository, project.Id, out result, word, "", "", null, 0);
                string unknown = proxy.FulltextSearchService.UpdateIndexForProject(repository, Guid.NewGuid()).ResultCode.ToString();
                return new[] { indexed, string.Join("|", hits.Select(h => h.Title)), unknown };
            }
        }

        /// <summary>
        /// The Manager's project client service (032) exports the prepared project through the Engine to an archive;
        /// returns the result codes of that export and of exporting an unknown project, and whether the archive exists.
        /// </summary>
        public string[] ClientServiceExport()
        {
            var service = new Elvobex.Presentation.WPF.Module.Services.NFProjectClientService(null, Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>(), null);
            string archive = Path.Combine(folder, "akte.nfx");
            var exported = service.Export(null, new NFExportDefinition { RepositoryGuid = repository.Id, ProjectGuid = project.Id, ExportTarget = NFExportTarget.Nfx, TargetUri = archive });
            var unknown = service.Export(null, new NFExportDefinition { RepositoryGuid = repository.Id, ProjectGuid = Guid.NewGuid(), ExportTarget = NFExportTarget.Nfx, TargetUri = archive + "2" });
            return new[] { exported.ResultCode.ToString(), unknown.ResultCode.ToString(), File.Exists(archive).ToString() };
        }

        /// <summary>The message of the fault a call brings back (FaultException does not cross the domain boundary).</summary>
        private static string Fault(Action call)
        {
            try
            {
                call();
                return null;
            }
            catch (FaultException ex)
            {
                return ex.Message;
            }
        }

        public bool Ping()
        {
            using (var proxy = new NFSystemServiceProxy())
                return proxy.SystemService.Ping();
        }

        /// <summary>
        /// Through one repository proxy: creates a SQLite repository in the folder, saves a project with this title,
        /// and returns the title read back by its id, the one read for an unknown id, and the message of the fault
        /// that saving no project (null) brings back.
        /// </summary>
        public string[] RepositoryJobs(string folder, string title)
        {
            using (var proxy = new NFRepositoryServiceProxy())
            {
                var repository = NFRepository.GetInstance();
                repository.RepositoryType = "SqLite";
                repository.ConnectionStringRepository = "Data Source=" + Path.Combine(folder, "repository.db");
                Assert.Equal("", proxy.RepositoryService.Initialize(repository));
                var project = NFProject.GetInstance();
                project.Title = title;
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveProject(repository.Id, project, ref bag));
                var read = proxy.RepositoryService.GetProject(repository.Id, project.Id);
                var unknown = proxy.RepositoryService.GetProject(repository.Id, Guid.NewGuid());
                string fault = null;
                try
                {
                    proxy.RepositoryService.SaveProject(repository.Id, null, ref bag);
                }
                catch (FaultException ex)
                {
                    fault = ex.Message;
                }
                return new[] { read == null ? null : read.Title, unknown == null ? null : unknown.Title, fault };
            }
        }

        /// <summary>Subscribes to every event, publishes a message and returns what the subscriber received.</summary>
        public string PublishedMessage(string message)
        {
            var subscriber = new Subscriber();
            using (var subscription = new NFSubscriptionServiceProxy(subscriber))
            using (var publishing = new NFPublishingServiceProxy())
            {
                subscription.SubscriptionService.Subscribe("");
                publishing.PublishingService.OnOutputMessage(message);
                Assert.True(subscriber.Received.Wait(10000));
                subscription.SubscriptionService.Unsubscribe("");
                return subscriber.Message;
            }
        }

        [CallbackBehavior(UseSynchronizationContext = false)]
        private class Subscriber : INFPublishingService
        {
            public readonly System.Threading.ManualResetEventSlim Received = new System.Threading.ManualResetEventSlim();
            public string Message;

            public void OnOutputMessage(string Message)
            {
                this.Message = Message;
                Received.Set();
            }

            public void OnProgress(string Message, bool Reset, int Percentage)
            {
            }
        }
    }

    [Collection("Engine")]
    public class EngineServicesTests
    {
        private readonly EngineClient engine;
        private readonly string folder;

        public EngineServicesTests(EngineFixture fixture)
        {
            engine = fixture.Engine;
            folder = fixture.Folder;
        }

        [Fact]
        public void System_service_answers_its_ping()
        {
            Assert.True(engine.Ping());
        }

        [Fact]
        public void A_published_message_reaches_the_subscriber()
        {
            Assert.Equal("Index fertig", engine.PublishedMessage("Index fertig"));
        }

        [Fact]
        public void Document_service_hands_back_the_stored_file_and_shields_an_unknown_repository()
        {
            var results = engine.DocumentJobs();
            Assert.Equal("Der Kaufpreis ist sofort fällig.", results[0]);
            Assert.StartsWith("An error has occurred while consuming this service.", results[1]);
        }

        [Fact]
        public void Repository_stream_service_streams_the_project_and_null_for_an_unknown_one()
        {
            Assert.Equal(new[] { "Akte", "Kapitel Gewährleistung", null }, engine.StreamJobs());
        }

        [Fact]
        public void Fulltext_search_service_indexes_the_project_and_finds_its_document_by_a_word_of_its_file()
        {
            Assert.Equal(new[] { "Ok", "Vertrag", "OtherException" }, engine.FulltextJobs("kaufpreis"));
        }

        [Fact]
        public void Project_client_service_exports_the_project_through_the_Engine_and_reports_an_unknown_one()
        {
            Assert.Equal(new[] { "Ok", "Error", "True" }, engine.ClientServiceExport());
        }

        [Fact]
        public void Repository_service_saves_a_project_and_reads_it_back_and_an_unknown_one_as_null()
        {
            var results = engine.RepositoryJobs(folder, "Akte");
            Assert.Equal("Akte", results[0]);
            Assert.Null(results[1]);
            Assert.StartsWith("An error has occurred while consuming this service.", results[2]);
        }
    }
}

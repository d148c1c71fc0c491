namespace Elvobex.Tests.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.ServiceModel.Dispatcher;
    using Elvobex.BusinessLayer.ApplicationServices;
    using Elvobex.Common;
    using Elvobex.DataAccessLayer;
    using Elvobex.Engine;
    using Elvobex.Presentation.ApplicationServices;
    using Elvobex.Presentation.WPF.Infrastructure;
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
    public partial class EngineClient : MarshalByRefObject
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
            KeepNoAcceptedChannels(host.EngineServer);
        }

        /// <summary>
        /// Mono 6.8's net.tcp listener (TcpChannelListener) keeps the channels it has accepted, and for each client it
        /// takes from its queue reads every kept channel's remote address. A channel that is closing has already closed
        /// its socket, so that read throws and the client just taken is dropped: it waits for the server's preamble for
        /// good (a test hung now and then under load). The Engine's listeners here keep no channels; the dispatcher
        /// keeps and closes them.
        /// </summary>
        internal static void KeepNoAcceptedChannels(object server)
        {
            const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (var field in server.GetType().GetFields(Private).Where(f => typeof(ServiceHostBase).IsAssignableFrom(f.FieldType)))
                foreach (var dispatcher in ((ServiceHostBase)field.GetValue(server)).ChannelDispatchers.OfType<ChannelDispatcher>())
                {
                    var channels = dispatcher.Listener.GetType().GetField("accepted_channels", Private);
                    channels?.SetValue(dispatcher.Listener, Activator.CreateInstance(typeof(NoChannels<>).MakeGenericType(channels.FieldType.GetGenericArguments())));
                }
        }

        private class NoChannels<T> : SynchronizedCollection<T>
        {
            protected override void InsertItem(int index, T item)
            {
            }
        }

        public void Stop()
        {
            host.Stop();
            Environment.SetEnvironmentVariable("NFENGINE_BASEPATH", null);
            using (var server = new MySqlConnectionFactory(null, null, Elvobex.Tests.DataAccess.ConnectionFactoryTests.MySqlServer).CreateConnection(null))
            {
                server.Open();
                foreach (string database in databases)
                    using (var command = server.CreateCommand())
                    {
                        command.CommandText = "DROP DATABASE IF EXISTS " + database;
                        command.ExecuteNonQuery();
                    }
            }
        }

        private readonly List<string> databases = new List<string>();

        /// <summary>
        /// A repository as the Manager's new-repository wizard (032) makes it through the services: the Standard store
        /// (SQLite) named by its folder, or a MySQL login with "[ENCRYPTED]" for its password and the encrypted password
        /// beside it (a Standard store's password as the wizard's store password); created, registered with the system
        /// service and loaded by the repository and document services. The answer is what the repository service's
        /// Initialize gave.
        /// </summary>
        private NFRepository Wizard(string type, out string answer, string password = null)
        {
            var repository = NFRepository.GetInstance();
            repository.RepositoryType = type;
            repository.Name = type + " " + repository.Id;
            string secret = "";
            if (type == "SqLite")
            {
                repository.ConnectionStringRepository = Directory.CreateDirectory(Path.Combine(folder, "Standard_" + repository.Id.ToString("N"))).FullName;
                if (password != null)
                {
                    repository.PasswordForRepositoryRequired = true;
                    repository.PasswordRepository = Elvobex.Tools.NFSecureString.StringToSecureString(password);
                    secret = Elvobex.Tools.NFCryptography.Encrypt(password);
                }
            }
            else
            {
                var login = new Devart.Data.MySql.MySqlConnectionStringBuilder(Elvobex.Tests.DataAccess.ConnectionFactoryTests.MySqlServer);
                secret = Elvobex.Tools.NFSecureString.SecureStringToString(Elvobex.Tools.NFCryptography.Encrypt(Elvobex.Tools.NFSecureString.StringToSecureString(password ?? login.Password)));
                login.Password = "[ENCRYPTED]";
                login.Database = "elvobex_wizard_" + repository.Id.ToString("N").Substring(0, 8);
                databases.Add(login.Database);
                repository.ConnectionStringRepository = login.ConnectionString;
                repository.Phrase1 = secret;
                repository.PasswordForRepositoryRequired = true;
            }
            repository.FulltextIndexType = "DtSearch";
            repository.ConnectionStringFulltextIndex = Path.Combine(folder, "index_" + repository.Id.ToString("N"));
            using (var proxy = new NFRepositoryServiceProxy())
                answer = proxy.RepositoryService.Initialize(repository, true, false, secret);
            using (var proxy = new NFSystemServiceProxy())
                proxy.SystemService.SaveRepositories(proxy.SystemService.GetRepositories().Concat(new[] { repository }).ToList());
            using (var proxy = new NFRepositoryServiceProxy())
                proxy.RepositoryService.LoadAvailableRepositories();
            using (var proxy = new NFDocumentServiceProxy())
                proxy.DocumentService.LoadAvailableRepositories();
            return repository;
        }

        /// <summary>
        /// A repository of the type made by the wizard: Initialize's answer, the rights GetAccessRights gives, the title of a
        /// project saved and read back, and whether a Standard store's folder holds the database file.
        /// </summary>
        public string[] WizardJobs(string type, string password = null)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer, password);
            using (var proxy = new NFRepositoryServiceProxy())
            {
                bool read, write;
                proxy.RepositoryService.GetAccessRights(repository.Id, out read, out write);
                if (!read)
                    return new[] { answer, read + "/" + write };
                var project = NFProject.GetInstance();
                project.Title = "Akte";
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveProject(repository.Id, project, ref bag));
                return new[] { answer, read + "/" + write, proxy.RepositoryService.GetProject(repository.Id, project.Id).Title,
                    (type != "SqLite" || File.Exists(Path.Combine(repository.ConnectionStringRepository, NFFilename.RepositorySqLiteDbFile))).ToString() };
            }
        }

        /// <summary>
        /// The document service's file calls on a file stored in a wizard repository: exists, its content hash, delete,
        /// then exists and download of the deleted file.
        /// </summary>
        public string[] FileJobs(string type, string text)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            NFFile file = NFFile.GetInstance();
            file.Name = "brief";
            file.Extension = "txt";
            var request = new NFDownloadRequest { RepositoryGuid = repository.Id, File = file };
            using (var proxy = new NFDocumentServiceProxy())
            {
                proxy.DocumentService.UploadFile(new NFRemoteFileInfo { RepositoryGuid = repository.Id, File = file, FileByteStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)) });
                return new[]
                {
                    proxy.DocumentService.FileExists(request).ErrorCode.ToString(), proxy.DocumentService.GetFileContentHash(request).Text,
                    proxy.DocumentService.DeleteFile(request).ErrorCode.ToString(), proxy.DocumentService.FileExists(request).ErrorCode.ToString(),
                    proxy.DocumentService.DownloadFile(request).ErrorCode.ToString()
                };
            }
        }

        /// <summary>
        /// Imports an archive of the Manager's export into a wizard repository through the project client service, with
        /// the values the new-project dialog (047) sends: keeping its ids, again with new ids into the file system, once
        /// more keeping them, then the first import as a repository template. Each import's result code, and of each
        /// project imported its title, chapter, the text of its document's file and its files' folder ("-": the
        /// repository's own store).
        /// </summary>
        public string[] ImportJobs(string type, string archive)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            var service = new Elvobex.Presentation.WPF.Module.Services.NFProjectClientService(null, Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>(), null);
            var results = new List<string>();
            Guid first = Guid.Empty;
            foreach (string title in new[] { "", "Akte Neu", "", "Vorlage" })
            {
                var definition = new NFImportDefinition { RepositoryGuid = repository.Id, SaveInRepository = true, CreateNewGuids = title.Length > 0, CreateNewProject = true, WithFiles = true, ProjectTitle = title,
                    FileStoreElvobex = title != "Akte Neu", FileStoreFilesystem = title == "Akte Neu", FilesBasePath = title == "Akte Neu" ? Path.Combine(folder, title) : "" };
                if (title == "Vorlage")
                {
                    definition.ImportSource = NFImportSource.Repository;
                    definition.SourceRepositoryGuid = repository.Id;
                    definition.SourceProjectGuid = first;
                }
                else
                {
                    definition.ImportSource = NFImportSource.Nfx;
                    definition.SourceUri = archive;
                }
                NFImportResult result = service.Import(null, definition, definition.FilesBasePath);
                results.Add(result.ResultCode.ToString());
                if (result.ResultCode != NFImportResultCode.Ok)
                    continue;
                first = first == Guid.Empty ? result.ImportRootGuid : first;
                using (var proxy = new NFRepositoryServiceProxy())
                using (var files = new NFDocumentServiceProxy())
                {
                    NFProject project = proxy.RepositoryService.GetProject(repository.Id, result.ImportRootGuid, true);
                    NFFile file = proxy.RepositoryService.GetDocumentsForProject(repository.Id, project.Id).Single().Files.Single();
                    // The repository keeps no file source: its files are in its own store ("Elvobex").
                    file.SourceType = "Elvobex";
                    var download = files.DocumentService.DownloadFile(new NFDownloadRequest { RepositoryGuid = repository.Id, File = file });
                    results.Add(project.Title + "|" + project.RootNodes.Single().Title + "|" + new StreamReader(download.FileByteStream).ReadToEnd() + "|" + (project.FilesInFilesystem ? project.FileWorkspacePath.Replace(folder, "~") : "-"));
                }
            }
            return results.ToArray();
        }

        /// <summary>
        /// A project of a wizard repository with an annotation, a tag and a chapter with an attachment, deleted through the
        /// repository service: whether it was deleted, and which of the five objects still exist afterwards.
        /// </summary>
        public string[] DeleteJobs(string type)
        {
            string answer;
            NFRepository repository = Wizard(type, out answer);
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte";
            project.AddAnnotation(NFAnnotation.GetInstance(project.Id));
            project.AddTag(NFTag.GetInstance(project.Id));
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            project.AddRootNode(node);
            node.AddAttachment(NFAttachment.GetInstance(project.Id, Guid.NewGuid()));
            var objects = new NFDomainObject[] { project, project.Annotations.Single(), project.Tags.Single(), node, node.Attachments.Single() };
            using (var proxy = new NFRepositoryServiceProxy())
            {
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveCompleteProject(repository.Id, project));
                Assert.True(objects.All(o => proxy.RepositoryService.DomainObjectExists(repository.Id, o.Id, (NFDomainObjectType)o.DomainObjectType)));
                bool deleted = proxy.RepositoryService.DeleteProject(repository.Id, project.Id);
                return new[] { deleted.ToString() }.Concat(objects.Where(o => proxy.RepositoryService.DomainObjectExists(repository.Id, o.Id, (NFDomainObjectType)o.DomainObjectType)).Select(o => o.GetType().Name)).ToArray();
            }
        }

        /// <summary>
        /// A wizard repository, as the navigation lists it, deleted through the system service as the delete-repository
        /// wizard's finish (032) asks, with its entry and stores: the answer, whether the entry is still registered, and
        /// whether its database still exists.
        /// </summary>
        public string[] DeleteRepositoryJobs(string type)
        {
            string answer;
            Guid id = Wizard(type, out answer).Id;
            using (var proxy = new NFSystemServiceProxy())
            {
                NFRepository repository = proxy.SystemService.GetRepositories().Single(r => r.Id == id);
                string deleted = proxy.SystemService.DeleteRepository(repository, true, true, true, false);
                bool stored = type == "SqLite" ? File.Exists(Path.Combine(repository.ConnectionStringRepository, NFFilename.RepositorySqLiteDbFile)) : false;
                if (type != "SqLite")
                    using (var server = new MySqlConnectionFactory(null, null, Elvobex.Tests.DataAccess.ConnectionFactoryTests.MySqlServer).CreateConnection(null))
                    using (var command = server.CreateCommand())
                    {
                        server.Open();
                        command.CommandText = "SELECT COUNT(*) FROM information_schema.SCHEMATA WHERE SCHEMA_NAME = @name";
                        var name = command.CreateParameter();
                        name.ParameterName = "@name";
                        name.Value = new Devart.Data.MySql.MySqlConnectionStringBuilder(repository.ConnectionStringRepository).Database;
                        command.Parameters.Add(name);
                        stored = Convert.ToInt32(command.ExecuteScalar()) > 0;
                    }
                return new[] { deleted, proxy.SystemService.GetRepositories().Any(r => r.Id == id).ToString(), stored.ToString() };
            }
        }

        /// <summary>
        /// The new-repository wizard's connection test of a MySQL login (032: the login's password in the connection
        /// string, the database not required to exist) for a database not yet created.
        /// </summary>
        public string ConnectionTestJob(string password)
        {
            var login = new Devart.Data.MySql.MySqlConnectionStringBuilder(Elvobex.Tests.DataAccess.ConnectionFactoryTests.MySqlServer);
            login.Password = password ?? login.Password;
            login.Database = "elvobex_wizard_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var proxy = new NFSystemServiceProxy())
                return proxy.SystemService.TestDbConnection("MySql", login.ConnectionString, false, 10);
        }

        /// <summary>The sync of the prepared project with another repository, as the project navigation (047) starts it, and its cancel.</summary>
        public string SyncJob()
        {
            using (var proxy = new NFProjectServiceProxy())
            {
                NFSyncResult result = proxy.ProjectService.SyncProjects(repository.Id, project.Id, Guid.NewGuid(), project.Id, true, true, false, "", "");
                proxy.ProjectService.CancelSynchronization();
                return result.ResultCode.ToString();
            }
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
        /// and returns the title read back by its id, the one read for an unknown id, the message of the fault
        /// that saving no project (null) brings back, and the answer to saving a relation column into an unknown repository.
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
                var column = proxy.RepositoryService.SaveRelationColumn(Guid.NewGuid(), NFRelationColumn.GetInstance(project.Id, NFRelationColumnType.Standard), ref bag);
                string fault = null;
                try
                {
                    proxy.RepositoryService.SaveProject(repository.Id, null, ref bag);
                }
                catch (FaultException ex)
                {
                    fault = ex.Message;
                }
                return new[] { read == null ? null : read.Title, unknown == null ? null : unknown.Title, fault, column.ToString() };
            }
        }

        /// <summary>
        /// Subscribes twice on one channel to every event and publishes a message, then unsubscribes and publishes
        /// another: returns the messages the subscriber received.
        /// </summary>
        public string PublishedMessages(string message, string afterwards)
        {
            var subscriber = new Subscriber();
            using (var subscription = new NFSubscriptionServiceProxy(subscriber))
            using (var publishing = new NFPublishingServiceProxy())
            {
                subscription.SubscriptionService.Subscribe("");
                subscription.SubscriptionService.Subscribe("");
                publishing.PublishingService.OnOutputMessage(message);
                Assert.True(subscriber.Received.Wait(10000));
                subscription.SubscriptionService.Unsubscribe("");
                publishing.PublishingService.OnOutputMessage(afterwards);
                System.Threading.Thread.Sleep(1000);
                lock (subscriber.Messages)
                    return string.Join("|", subscriber.Messages);
            }
        }

        [CallbackBehavior(UseSynchronizationContext = false)]
        private class Subscriber : INFPublishingService
        {
            public readonly System.Threading.ManualResetEventSlim Received = new System.Threading.ManualResetEventSlim();
            public readonly List<string> Messages = new List<string>();

            public void OnOutputMessage(string Message)
            {
                lock (Messages)
                    Messages.Add(Message);
                Received.Set();
            }

            public void OnProgress(string Message, bool Reset, int Percentage)
            {
            }
        }

        /// <summary>
        /// The search pane's (035) requests through its asynchronous proxy, on a wizard repository whose project has a
        /// chapter with a note and a list item: its reindex (titles and files, annotations), then for each word the search
        /// of the open project that OnAction sends for all words (the word and its dotted forms, no document ids). The
        /// reindex's result code, then the titles found for each word.
        /// </summary>
        public string[] SearchPaneJobs(params string[] words)
        {
            string answer;
            NFRepository repository = Wizard("SqLite", out answer);
            NFProject project = NFProject.GetInstance();
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.Title = "Gewährleistung";
            project.AddRootNode(node);
            NFAnnotation note = NFAnnotation.GetInstance(project.Id);
            note.Name = "Notiz";
            note.ContentText = note.ContentText.Replace("\\par}", " Der Kaufpreis ist sofort fällig.\\par}");
            node.AddAnnotation(note);
            NFRelationColumn column = NFRelationColumn.GetInstance(project.Id, NFRelationColumnType.Default);
            node.AddRelationColumn(column);
            NFListItem item = NFListItem.GetInstance(project.Id);
            item.Title = "Kaufvertrag";
            column.AddListItem(item);
            using (var proxy = new NFRepositoryServiceProxy())
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveCompleteProject(repository.Id, project));
            var pane = new NFFulltextSearchServiceProxy(repository.EnginePostfix, null);
            var service = pane.FulltextSearchServiceAsync;
            var results = new List<string> { service.EndCreateUpdateIndex(service.BeginCreateUpdateIndex(repository, true, true, false, true, null, null)).ResultCode.ToString() };
            foreach (string word in words)
            {
                NFFulltextIndexResult result;
                var hits = service.EndGetSearchResults(out result, service.BeginGetSearchResults(repository, project.Id, string.Format("({0} OR {0}. OR .{0})", word), "", "", new List<int>(),
                    NFFulltextSearchFlags.SearchWantHitsByWord | NFFulltextSearchFlags.SearchWantHitDetails, true, 0, 0, true, 15, null, null));
                results.Add(string.Join("|", hits.Select(h => h.Title)));
            }
            pane.Close();
            return results.ToArray();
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
        public void A_published_message_reaches_the_subscriber_once_and_an_unsubscribed_one_not()
        {
            Assert.Equal("Index fertig", engine.PublishedMessages("Index fertig", "Sync fertig"));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_wizard_repository_is_created_and_opened_readable_and_writable(string type)
        {
            Assert.Equal(new[] { "", "True/True", "Akte", "True" }, engine.WizardJobs(type));
        }

        [Fact]
        public void A_MySql_login_with_a_wrong_password_is_refused_and_gives_no_rights()
        {
            string[] results = engine.WizardJobs("MySql", "falsch");
            Assert.Contains("Access denied", results[0]);
            Assert.Equal("False/False", results[1]);
        }

        [Fact]
        public void The_wizards_MySql_connection_test_passes_for_a_database_still_to_create_and_refuses_a_wrong_password()
        {
            Assert.Equal("", engine.ConnectionTestJob(null));
            Assert.Contains("Access denied", engine.ConnectionTestJob("falsch"));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void The_file_calls_answer_for_a_stored_and_a_deleted_file(string type)
        {
            string hash;
            using (var sha = System.Security.Cryptography.SHA256.Create())
                hash = BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes("Inhalt"))).Replace("-", "");
            Assert.Equal(new[] { "OK", hash, "OK", "FileNotFound", "FileNotFound" }, engine.FileJobs(type, "Inhalt"));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_project_of_the_Managers_export_imports_also_with_new_ids_into_the_requests_folder_and_as_a_template(string type)
        {
            string archive = Path.Combine(folder, "export_" + type + ".nfx");
            ManagerExport(archive);
            Assert.Equal(new[]
            {
                "Ok", "Akte Müller|Sachverhalt|Der Kaufpreis ist fällig.|-",
                "Ok", "Akte Neu|Sachverhalt|Der Kaufpreis ist fällig.|" + Path.Combine("~", "Akte Neu"),
                "Error",
                "Ok", "Vorlage|Sachverhalt|Der Kaufpreis ist fällig.|-"
            }, engine.ImportJobs(type, archive));
        }

        /// <summary>
        /// The Manager's export (005) of a project with a chapter whose attachment names a document with one file, its
        /// client services answering as the Engine's do.
        /// </summary>
        private static void ManagerExport(string archive)
        {
            NFProject project = NFProject.GetInstance();
            project.Title = "Akte Müller";
            // The exporter's other branch checks its file names as Windows paths, which Mono's temp folder is not.
            project.FilesInFilesystem = true;
            NFStructureNode node = NFStructureNode.GetInstance(project.Id);
            node.Title = "Sachverhalt";
            project.AddRootNode(node);
            NFDocument document = NFDocument.GetInstance();
            document.Title = "Vertrag";
            document.MyProjectId = project.Id;
            NFFile file = NFFile.GetInstance();
            file.Name = "vertrag";
            file.Extension = ".txt";
            document.AddFile(file);
            node.AddAttachment(NFAttachment.GetInstance(project.Id, document.Id));
            var services = new Elvobex.Tests.Modules.ModuleServices();
            foreach (Type service in new[] { typeof(INFDocumentClientService), typeof(INFSystemClientService), typeof(INFRepositoryClientService), typeof(INFRichTextManager) })
                typeof(Elvobex.Tests.Modules.ModuleServices).GetMethod("Stand").MakeGenericMethod(service).Invoke(services, null);
            services.Answers["GetAllProjectDataByDownloadFile"] = args => project;
            services.Answers["GetAllAttachmentDataByDownloadFile"] = args => node.Attachments.ToList();
            services.Answers["GetDocumentDataByIdByDownloadFile"] = args => new List<NFDocument> { document };
            services.Answers["Download"] = args =>
            {
                file.FilenameCheckedOut = Path.Combine((string)args[4], file.Name + file.Extension);
                File.WriteAllText(file.FilenameCheckedOut, "Der Kaufpreis ist fällig.");
                return true;
            };
            var manager = new Elvobex.Presentation.WPF.Module.ExportImport.NFExportManager
            {
                TraceManager = Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager>(),
                CommonInfrastructureService = services.Stand<INFCommonInfrastructureService>(),
            };
            var definition = new NFExportDefinition { ExportTarget = NFExportTarget.Nfx, TargetUri = archive, SourceRootType = NFDomainObjectType.Project, SourceRootGuidList = new List<Guid> { project.Id }, WithFiles = true };
            manager.Initialize(new NFRepository(), definition, null);
            NFExportResult result = manager.Export(definition);
            Assert.True(result.ResultCode == NFExportResultCode.Ok, result.ErrorMessage);
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_deleted_project_leaves_none_of_its_objects(string type)
        {
            Assert.Equal(new[] { "True" }, engine.DeleteJobs(type));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_repository_deleted_as_the_wizard_asks_leaves_neither_its_entry_nor_its_database(string type)
        {
            Assert.Equal(new[] { "", "False", "False" }, engine.DeleteRepositoryJobs(type));
        }

        [Fact]
        public void Sync_answers_that_it_failed()
        {
            Assert.Equal("Error", engine.SyncJob());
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
            Assert.Equal(NFSaveResult.OtherException.ToString(), results[3]);
        }

        [Fact]
        public void The_search_panes_reindex_and_search_find_a_chapter_a_note_and_a_list_item_and_nothing_for_an_absent_word()
        {
            Assert.Equal(new[] { "Ok", "Gewährleistung", "Notiz", "Kaufvertrag", "" }, engine.SearchPaneJobs("Gewährleistung", "Kaufpreis", "Kaufvertrag", "Mietvertrag"));
        }
    }
}

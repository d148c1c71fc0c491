namespace Elvobex.Tests.Engine
{
    using System;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using Elvobex.BusinessLayer.ApplicationServices;
    using Elvobex.Common;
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
            Engine.Start();
        }

        public EngineClient Engine { get; }

        public void Dispose()
        {
            Engine.Stop();
            AppDomain.Unload(domain);
        }
    }

    /// <summary>Runs inside the Engine's domain: hosts the Engine and calls it through the presentation-side proxies.</summary>
    public class EngineClient : MarshalByRefObject
    {
        private NFEngineHost host;

        public void Start()
        {
            host = new NFEngineHost(new string[0]);
            host.Start();
        }

        public void Stop()
        {
            host.Stop();
        }

        public bool Ping()
        {
            using (var proxy = new NFSystemServiceProxy())
                return proxy.SystemService.Ping();
        }

        /// <summary>Creates a SQLite repository in the folder through the repository service; returns its id.</summary>
        public Guid CreateRepository(string folder)
        {
            using (var proxy = new NFRepositoryServiceProxy())
            {
                var repository = NFRepository.GetInstance();
                repository.RepositoryType = "SqLite";
                repository.ConnectionStringRepository = "Data Source=" + Path.Combine(folder, "repository.db");
                Assert.Equal("", proxy.RepositoryService.Initialize(repository));
                return repository.Id;
            }
        }

        /// <summary>Saves a project with this title and reads it back by its id; an empty id reads an unknown project.</summary>
        public string SaveAndReadProject(Guid repositoryId, string title, bool unknown)
        {
            using (var proxy = new NFRepositoryServiceProxy())
            {
                var project = NFProject.GetInstance();
                project.Title = title;
                var bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveProject(repositoryId, project, ref bag));
                var read = proxy.RepositoryService.GetProject(repositoryId, unknown ? Guid.NewGuid() : project.Id);
                return read == null ? null : read.Title;
            }
        }

        /// <summary>Saves no project (null) and returns the message of the fault that comes back.</summary>
        public string FaultOfSavingNoProject(Guid repositoryId)
        {
            using (var proxy = new NFRepositoryServiceProxy())
            {
                try
                {
                    var bag = new NFConcurrencyItemBag();
                    proxy.RepositoryService.SaveProject(repositoryId, null, ref bag);
                    return null;
                }
                catch (FaultException ex)
                {
                    return ex.Message;
                }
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

    public class EngineServicesTests : IClassFixture<EngineFixture>
    {
        private readonly EngineClient engine;

        public EngineServicesTests(EngineFixture fixture)
        {
            engine = fixture.Engine;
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
        public void Repository_service_saves_a_project_and_reads_it_back_and_an_unknown_one_as_null()
        {
            var folder = Path.Combine(Path.GetTempPath(), "elvobex_engine_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var repository = engine.CreateRepository(folder);
                Assert.Equal("Akte", engine.SaveAndReadProject(repository, "Akte", false));
                Assert.Null(engine.SaveAndReadProject(repository, "Akte 2", true));
                Assert.StartsWith("An error has occurred while consuming this service.", engine.FaultOfSavingNoProject(repository));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

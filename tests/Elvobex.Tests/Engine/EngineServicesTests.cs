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

        /// <summary>
        /// Through one repository proxy (Mono's net.tcp listener at times leaves a second session on the same
        /// service waiting for its preamble ack for good): creates a SQLite repository in the folder, saves a
        /// project with this title, and returns the title read back by its id, the one read for an unknown id,
        /// and the message of the fault that saving no project (null) brings back.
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
                var results = engine.RepositoryJobs(folder, "Akte");
                Assert.Equal("Akte", results[0]);
                Assert.Null(results[1]);
                Assert.StartsWith("An error has occurred while consuming this service.", results[2]);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}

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

        /// <summary>Creates a SQLite repository through the repository service, saves a project, reads it back by id
        /// and in the list; returns the title read, or the fault's message of a failing call.</summary>
        public string SaveAndReadProject(string folder, string title)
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
                Assert.Contains(proxy.RepositoryService.GetProjects(repository.Id), p => p.Id == project.Id);
                return proxy.RepositoryService.GetProject(repository.Id, project.Id).Title;
            }
        }

        public string FaultOfUnknownRepository()
        {
            using (var proxy = new NFRepositoryServiceProxy())
            {
                try
                {
                    proxy.RepositoryService.GetProjects(Guid.NewGuid());
                    return null;
                }
                catch (FaultException ex)
                {
                    return ex.Message;
                }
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
        public void Repository_service_saves_a_project_and_reads_it_back()
        {
            var folder = Path.Combine(Path.GetTempPath(), "elvobex_engine_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                Assert.Equal("Akte", engine.SaveAndReadProject(folder, "Akte"));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void A_call_on_an_unknown_repository_comes_back_as_a_shielded_fault()
        {
            var message = engine.FaultOfUnknownRepository();
            Assert.StartsWith("An error has occurred while consuming this service.", message);
        }
    }
}

namespace Elvobex.Tests.Engine
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Elvobex.Common;
    using Elvobex.Engine;
    using Elvobex.Presentation.ApplicationServices;
    using Elvobex.Tools;
    using Xunit;

    public partial class EngineClient
    {
        /// <summary>
        /// A Standard store made by the wizard with a password, holding a project; then 047's login
        /// (NFEnterPasswordViewModel.OnOk: Initialize with the typed password's secret, then the access rights) on the
        /// store as the system service lists it, with a wrong password and with the right one. The creation's answer,
        /// each login's answer and rights, the project's title after the second login, and whether the store's file
        /// reads as plain SQLite.
        /// </summary>
        public string[] LoginJobs(string password, string wrong)
        {
            string answer;
            NFRepository repository = Wizard("SqLite", out answer, password);
            var results = new List<string> { answer };
            var project = NFProject.GetInstance();
            project.Title = "Akte";
            using (var proxy = new NFRepositoryServiceProxy())
            {
                var bag = new NFConcurrencyItemBag();
                proxy.RepositoryService.SaveProject(repository.Id, project, ref bag);
                NFRepository listed;
                using (var system = new NFSystemServiceProxy())
                    listed = system.SystemService.GetRepositories().First(n => n.Id == repository.Id);
                foreach (string typed in new[] { wrong, password })
                {
                    bool read, write;
                    results.Add(proxy.RepositoryService.Initialize(listed, false, false, NFCryptography.Encrypt(typed)));
                    proxy.RepositoryService.GetAccessRights(repository.Id, out read, out write);
                    results.Add(read + "/" + write);
                }
                results.Add(proxy.RepositoryService.GetProject(repository.Id, project.Id).Title);
            }
            results.Add(File.ReadAllText(Path.Combine(repository.ConnectionStringRepository, NFFilename.RepositorySqLiteDbFile)).StartsWith("SQLite format 3").ToString());
            return results.ToArray();
        }

        /// <summary>A Standard store made by the wizard, with the password given or without one, holding two projects of a chapter each.</summary>
        public Guid StandardStore(string password)
        {
            string answer;
            NFRepository repository = Wizard("SqLite", out answer, password);
            using (var proxy = new NFRepositoryServiceProxy())
                foreach (string title in new[] { "A", "B" })
                {
                    var project = NFProject.GetInstance();
                    project.Title = "Akte " + title;
                    project.AddRootNode(NFStructureNode.GetInstance(project.Id));
                    project.RootNodes[0].Title = "Kapitel " + title;
                    var bag = new NFConcurrencyItemBag();
                    Assert.Equal(NFSaveResult.Ok, proxy.RepositoryService.SaveProject(repository.Id, project, ref bag));
                }
            return repository.Id;
        }

        /// <summary>The Engine stopped and started again as a new host, as Program starts it.</summary>
        public void Restart()
        {
            host.Stop();
            host = new NFEngineHost(new string[0]);
            host.Start();
            KeepNoAcceptedChannels(host.EngineServer);
        }
    }

    public partial class StoreClientSide
    {
        /// <summary>
        /// Through the repository client service (032): 047's login (NFEnterPasswordViewModel.OnOk) on the store as the
        /// system service lists it, with each typed password in turn; then the navigation's refresh (GetProjects) and
        /// the opening of its first project (GetProject, through the stream service). Each login's answer, the titles
        /// listed, and the chapters of the project opened.
        /// </summary>
        public string[] LoginAndOpen(Guid repositoryGuid, params string[] typed)
        {
            var service = ClientService();
            NFRepository listed;
            using (var system = new NFSystemServiceProxy())
                listed = system.SystemService.GetRepositories().First(n => n.Id == repositoryGuid);
            var results = typed.Select(t => service.Initialize(null, listed, false, false, NFCryptography.Encrypt(t))).ToList();
            var projects = service.GetProjects(null, repositoryGuid).OrderBy(n => n.Title).ToList();
            results.Add(string.Join("|", projects.Select(n => n.Title)));
            results.Add(string.Join("|", service.GetProject(null, repositoryGuid, projects[0].Id, true).RootNodes.Select(n => n.Title)));
            return results.ToArray();
        }
    }

    [Collection("Engine")]
    public class ProtectedStoreTests : IClassFixture<Elvobex.Tests.Shell.ManagerDomain<StoreClientSide>>
    {
        private readonly EngineClient engine;
        private readonly StoreClientSide manager;

        public ProtectedStoreTests(EngineFixture fixture, Elvobex.Tests.Shell.ManagerDomain<StoreClientSide> domain)
        {
            engine = fixture.Engine;
            manager = domain.Manager;
        }

        [Fact]
        public void After_the_right_login_a_protected_store_lists_its_two_projects_and_one_opens_with_its_chapter()
        {
            Assert.Equal(new[] { "", "Akte A|Akte B", "Kapitel A" }, manager.LoginAndOpen(engine.StandardStore("geheim123"), "geheim123"));
        }

        [Fact]
        public void After_the_Engine_restarts_a_wrong_password_is_refused_the_right_one_opens_the_store_and_a_plain_store_still_opens()
        {
            Guid protectedStore = engine.StandardStore("geheim123"), plainStore = engine.StandardStore(null);
            engine.Restart();
            string[] results = manager.LoginAndOpen(protectedStore, "falsch999", "geheim123");
            Assert.Contains("file is not a database", results[0]);
            Assert.Equal(new[] { "", "Akte A|Akte B", "Kapitel A" }, results.Skip(1));
            Assert.Equal(new[] { "Akte A|Akte B", "Kapitel A" }, manager.LoginAndOpen(plainStore));
        }

        [Fact]
        public void A_password_protected_Standard_store_refuses_a_wrong_login_and_opens_with_its_password()
        {
            string[] results = engine.LoginJobs("geheim123", "falsch999");
            Assert.Equal("", results[0]);
            Assert.Contains("file is not a database", results[1]);
            Assert.Equal(new[] { "False/False", "", "True/True", "Akte", "False" }, results.Skip(2));
        }
    }
}

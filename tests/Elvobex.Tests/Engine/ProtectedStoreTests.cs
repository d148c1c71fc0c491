namespace Elvobex.Tests.Engine
{
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using Elvobex.Common;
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
    }

    [Collection("Engine")]
    public class ProtectedStoreTests
    {
        private readonly EngineClient engine;

        public ProtectedStoreTests(EngineFixture fixture)
        {
            engine = fixture.Engine;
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

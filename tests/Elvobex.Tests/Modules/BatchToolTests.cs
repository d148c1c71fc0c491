/*
 * Runs the batch tool as a separate process against repositories that BatchToolSide sets up and
 * reads back inside the Manager's domain, which returns only ids and strings across the boundary.
 * One test exports every project of the first repository into a folder, imports the archives into
 * the second and compares each project's title, chapters and files folder. The other test checks
 * the exit code and message for an unknown repository and for a missing folder.
 */
using System;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Tests.Engine;
using Elvobex.Tests.Shell;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The batch tool that a repository's "export all projects" and "import all projects" (047) start beside the
    /// Manager's assembly, run as 047 starts it against the started Engine; the repositories are made and read back on
    /// the Manager's side (a domain that reads the Manager's config).
    /// </summary>
    [Collection("Engine")]
    public class BatchToolTests : IClassFixture<ManagerDomain<BatchToolSide>>
    {
        private readonly BatchToolSide _Manager;
        private readonly string _Folder;

        public BatchToolTests(ManagerDomain<BatchToolSide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            // xUnit builds a new instance for every test, so each test gets its own folder name
            // under the Engine's folder; the constructor only composes the path and creates
            // nothing.
            _Folder = Path.Combine(Engine.Folder, "batch_" + Guid.NewGuid().ToString("N"));
        }

        [Fact]
        public void All_projects_exported_into_a_folder_import_into_another_repository_with_their_structure_and_file_store()
        {
            string Archives = Directory.CreateDirectory(Path.Combine(_Folder, "Export")).FullName;
            string Files = Path.Combine(_Folder, "Dateien");
            Guid[] Repositories = _Manager.TwoRepositories(_Folder, Files);
            // Checks that the tool lies in the folder of the Manager's executable as ProgramRunner
            // resolves it.
            Assert.True(File.Exists(Path.Combine(Path.GetDirectoryName(ProgramRunner.ExePath("ElvobexManager")), "NFBatchTool.exe")));

            var Exported = ProgramRunner.Run("NFBatchTool", string.Format("/batchexportnfx {0} \"{1}\"", Repositories[0], Archives));
            Assert.True(Exported.ExitCode == 0, Exported.Output);
            // Export writes one .nfx archive per project, named after its title; sorting the names
            // keeps the comparison independent of the order the folder lists them in.
            Assert.Equal(new[] { "Akte Müller.nfx", "Akte Schulz.nfx" }, Directory.GetFiles(Archives).Select(Path.GetFileName).OrderBy(n => n));
            // The archives go into the second repository with the file-system file store, so each
            // project's files folder is expected below that repository's ProjectFilesBasePath.
            var Imported = ProgramRunner.Run("NFBatchTool", string.Format("/batchimportnfx {0} \"{1}\" filestore_filesystem", Repositories[1], Archives));
            Assert.True(Imported.ExitCode == 0, Imported.Output);

            // Each line has the form title|root chapter|root>sub-chapter|files folder, as Projects
            // builds it; the files folder is the base path joined with the project title.
            Assert.Equal(new[]
            {
                "Akte Müller|Sachverhalt|Rechtslage>Gewährleistung|" + Path.Combine(Files, "Akte Müller"),
                "Akte Schulz|Vertrag|" + Path.Combine(Files, "Akte Schulz"),
            }, _Manager.Projects(Repositories[1]));
        }

        [Fact]
        public void A_wrong_repository_id_or_a_missing_folder_ends_with_a_message_and_a_non_zero_exit()
        {
            // A fresh Guid matches no registered repository, while the temp folder does exist, so
            // only the repository is at fault.
            var Unknown = ProgramRunner.Run("NFBatchTool", string.Format("/batchexportnfx {0} \"{1}\"", Guid.NewGuid(), Path.GetTempPath()));
            Assert.Equal(1, Unknown.ExitCode);
            Assert.Contains("Repository not found", Unknown.Output);
            // _Folder was never created in this test, and the expected message names the folder
            // even though this Guid is unknown too.
            var Missing = ProgramRunner.Run("NFBatchTool", string.Format("/batchimportnfx {0} \"{1}\" filestore_elvobex", Guid.NewGuid(), _Folder));
            Assert.Equal(1, Missing.ExitCode);
            Assert.Contains("Folder not found", Missing.Output);
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class BatchToolSide : MarshalByRefObject
    {
        /// <summary>
        /// Two SQLite repositories registered and opened as the Manager's services do, the first with two projects and
        /// their structure, the second with the folder of its projects' files.
        /// </summary>
        public Guid[] TwoRepositories(string Folder, string Files)
        {
            var Repositories = new[] { NFRepository.GetInstance(), NFRepository.GetInstance() };
            Repositories[1].ProjectFilesBasePath = Files;
            foreach (NFRepository Repository in Repositories)
            {
                Repository.RepositoryType = "SqLite";
                Repository.ConnectionStringRepository = "Data Source=" + Path.Combine(Folder, Repository.Id.ToString("N") + ".db");
            }
            using (var Proxy = new NFSystemServiceProxy())
                Proxy.SystemService.SaveRepositories(Proxy.SystemService.GetRepositories().Concat(Repositories).ToList());
            using (var Proxy = new NFRepositoryServiceProxy())
            using (var Documents = new NFDocumentServiceProxy())
            {
                foreach (NFRepository Repository in Repositories)
                {
                    // An empty string from Initialize means success; both stores must be
                    // initialized before any project is saved.
                    Assert.Equal("", Proxy.RepositoryService.Initialize(Repository));
                    Assert.Equal("", Documents.DocumentService.Initialize(Repository));
                }
                // Each array holds a project title followed by its chapters: the next two become
                // root nodes and a fourth becomes a child of the second root. The first array
                // gives roots Sachverhalt and Rechtslage with Gewährleistung under Rechtslage; the
                // second gives only Vertrag.
                foreach (var Chapters in new[] { new[] { "Akte Müller", "Sachverhalt", "Rechtslage", "Gewährleistung" }, new[] { "Akte Schulz", "Vertrag" } })
                {
                    NFProject Project = NFProject.GetInstance();
                    Project.Title = Chapters[0];
                    foreach (string Chapter in Chapters.Skip(1).Take(2))
                    {
                        NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
                        Node.Title = Chapter;
                        Project.AddRootNode(Node);
                    }
                    if (Chapters.Length > 3)
                    {
                        NFStructureNode Sub = NFStructureNode.GetInstance(Project.Id);
                        Sub.Title = Chapters[3];
                        Project.RootNodes[1].AddChild(Sub);
                    }
                    // Both projects go into the first repository; the second stays empty until the
                    // import.
                    Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(Repositories[0].Id, Project));
                }
            }
            return Repositories.Select(n => n.Id).ToArray();
        }

        /// <summary>Each project of the repository: its title, its chapters (a sub-chapter after '>') and its files' folder.</summary>
        public string[] Projects(Guid RepositoryGuid)
        {
            // Sorts the projects by title, reloads each by id and flattens it to its title, one
            // entry per root node with its direct children after '>', then the files folder or an
            // empty string when files aren't kept in the file system; deeper levels are not shown.
            using (var Proxy = new NFRepositoryServiceProxy())
                return Proxy.RepositoryService.GetProjects(RepositoryGuid).OrderBy(n => n.Title)
                    .Select(n => Proxy.RepositoryService.GetProject(RepositoryGuid, n.Id, true))
                    .Select(p => string.Join("|", new[] { p.Title }.Concat(p.RootNodes.Select(r => string.Join(">", new[] { r.Title }.Concat(r.Children.Select(c => c.Title)))))
                        .Concat(new[] { p.FilesInFilesystem ? p.FileWorkspacePath : "" }))).ToArray();
        }
    }
}

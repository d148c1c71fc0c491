using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services;
using Elvobex.Tests.Shell;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZetaLongPaths;

namespace Elvobex.Tests.Engine
{
    /// <summary>
    /// Project files (one project in one SQLite file, SingleProjectFileSqLite) against the started Engine, through the
    /// 032 client services and 034's tree as the Manager calls them: made as 047's new-project dialog saves "as project
    /// file", opened, closed and opened again as 026's project controller does, a document stored as 016 stores it, and
    /// the tag and text template files that 032 reads.
    /// </summary>
    [Collection("Engine")]
    public class ProjectFileTests : IClassFixture<ManagerDomain<ProjectFileSide>>
    {
        private readonly ProjectFileSide _Manager;
        private readonly EngineClient _Engine;
        private readonly string _Folder;

        public ProjectFileTests(ManagerDomain<ProjectFileSide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            _Engine = Engine.Engine;
            _Folder = Path.Combine(Engine.Folder, "projektdateien_" + Guid.NewGuid().ToString("N"));
        }

        /// <summary>The Manager side's answer within three minutes: under Mono a reply that the Engine doesn't send is waited for for good.</summary>
        private static T Within<T>(Func<T> Call)
        {
            var Answer = Task.Run(Call);
            Assert.True(Answer.Wait(TimeSpan.FromMinutes(3)), "The Engine did not answer");
            return Answer.Result;
        }

        [Fact]
        public void A_new_project_file_is_listed_opened_edited_and_after_closing_reopens_with_its_chapter_and_stored_file()
        {
            Assert.Equal(new[] { "Akte Meier", "Akte Meier:", "True", "%PDF Vertrag", "Akte Meier: Sachverhalt", "True", "%PDF Vertrag" },
                Within(() => _Manager.NewProjectFile(_Folder)));
        }

        [Fact]
        public void A_project_file_made_from_an_nfx_template_opens_and_reopens_with_the_templates_chapters()
        {
            Guid Source = _Engine.WizardRepository("SqLite");
            _Manager.TemplateSource(Source);
            string Archives = Directory.CreateDirectory(Path.Combine(_Folder, "Vorlagen")).FullName;
            var Exported = ProgramRunner.Run("NFBatchTool", string.Format("/batchexportnfx {0} \"{1}\"", Source, Archives));
            Assert.True(Exported.ExitCode == 0, Exported.Output);

            Assert.Equal(new[] { "Ok", "Akte Vogel: Sachverhalt|Rechtslage", "Akte Vogel: Sachverhalt|Rechtslage" },
                Within(() => _Manager.ProjectFileFromTemplate(Path.Combine(_Folder, "Akte Vogel", "Akte Vogel.nfdat"), Path.Combine(Archives, "Vorlage.nfx"))));
        }

        [Fact]
        public void A_tag_files_tags_and_a_template_files_text_templates_are_read_and_a_missing_file_is_not_created()
        {
            string[] Results = Within(() => _Manager.TagsTemplatesAndMissingFile(_Folder));
            Assert.Equal(new[] { "Verfahrensart=Zivilrecht", "Verfahrensart=Strafrecht", "Brief|Vermerk" }, Results.Take(3));
            Assert.StartsWith("Database file not found", Results[3]);
            Assert.Equal("False", Results[4]);
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class ProjectFileSide : MarshalByRefObject
    {
        private const string Postfix = "$Localhost";
        private INFSystemClientService _System;
        private INFRepositoryClientService _Repositories;
        private INFDocumentClientService _Documents;
        private IRepositoryManager _Tree;

        /// <summary>
        /// A project file made without a template (the 047 branch), opened by 034's tree as the published
        /// NFProjectSelectedEvent has 026 open it, a chapter added as 043's new node adds it, a file stored as 016's "add
        /// files" stores it, then exported (016: Exists, Download); closed as 026 closes its pane and opened again by
        /// PrepareProjectAsFile's calls: each answer, the tree, the exported file.
        /// </summary>
        public string[] NewProjectFile(string Folder)
        {
            string ProjectFile = Path.Combine(Folder, "Akte Meier", "Akte Meier.nfdat");
            NFRepository Repository = Made(ProjectFile, "Akte Meier", NFProjectType.Standard);
            var Lines = new List<string> { string.Join("|", _Tree.GetProjects(Postfix, Repository.Id).Select(n => n.ProjectModel.Title)) };
            ProjectManager Opened = _Tree.GetProject(_Tree.GetProjects(Postfix, Repository.Id).First().ProjectModel.Id, Repository.Id, Postfix);
            Lines.Add(Tree(Opened));
            NewNode(Repository, Opened, "Sachverhalt", 0);

            string Source = Path.Combine(Directory.CreateDirectory(Path.Combine(Folder, "Quelle")).FullName, "Vertrag.pdf");
            File.WriteAllText(Source, "%PDF Vertrag");
            var FInfo = new ZlpFileInfo(Source);
            NFProject Project = Opened.ProjectModel;
            Assert.Null(_Repositories.GetFileByFilename(Postfix, Repository.Id, "Vertrag", ".pdf"));
            NFDocument Document = null;
            _Repositories.FileUploadNeccessary(Postfix, Repository.Id, FInfo, Project.Id, Project.FileWorkspacePath, ref Document);
            NFFile Stored = NFFile.GetInstance(FInfo, true, Project.FilesInFilesystem, Project.FileWorkspacePath);
            Stored.MyProjectId = Project.Id;
            _System.SetFileSource(Stored);
            Document = NFDocument.GetInstance();
            Document.Title = FInfo.Name;
            Document.MyProjectId = Project.Id;
            Document.AddFile(Stored);
            Assert.Equal(NFSaveResult.Ok, _Repositories.SaveDocument(Postfix, Repository.Id, Document, true, true));
            _Documents.Upload(Postfix, Repository.Id, Project.Id, Document);
            Lines.AddRange(Exported(Repository, Project, Document, Path.Combine(Folder, "Export1")));

            Close(Repository, Opened);
            ProjectManager Reopened = Open(ProjectFile, out Repository);
            Lines.Add(Tree(Reopened));
            Lines.AddRange(Exported(Repository, Reopened.ProjectModel, _Repositories.GetDocument(Postfix, Repository.Id, Document.Id), Path.Combine(Folder, "Export2")));
            Close(Repository, Reopened);
            return Lines.ToArray();
        }

        /// <summary>"Vorlage" with two chapters, in the repository that the batch tool exports as the .nfx template.</summary>
        public void TemplateSource(Guid RepositoryGuid)
        {
            Compose();
            NFProject Project = NFProject.GetInstance();
            Project.Title = "Vorlage";
            foreach (string Title in new[] { "Sachverhalt", "Rechtslage" })
            {
                NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
                Node.Title = Title;
                Project.AddRootNode(Node);
            }
            Assert.Equal(NFSaveResult.Ok, _Repositories.SaveProject(Postfix, RepositoryGuid, Project, true, true, false));
        }

        /// <summary>
        /// A project file made from an .nfx template (047's branch: the virtual repository, the import through the
        /// project service's asynchronous proxy, then OnImportCompleted's opening through 034's tree), closed and opened
        /// again by PrepareProjectAsFile's calls: the import's answer and the tree twice.
        /// </summary>
        public string[] ProjectFileFromTemplate(string ProjectFile, string Archive)
        {
            Compose();
            NFRepository Repository = Virtual(ProjectFile);
            var Definition = new NFImportDefinition
            {
                EnginePostfix = Repository.EnginePostfix, RepositoryGuid = Repository.Id, Secret = _Repositories.GetSecret(Repository.EnginePostfix, Repository.Id),
                SaveInRepository = false, CreateNewGuids = true, AsTemplate = false, ProjectLogicalType = (int)NFProjectType.Standard, CreateNewProject = true, WithFiles = true,
                ProjectTitle = "Akte Vogel", FileStoreFilesystem = true, FileStoreElvobex = false, FilesBasePath = Path.GetDirectoryName(ProjectFile), SetOutOfBandMode = true,
                OutOfBandMode = false, ImportSource = NFImportSource.Nfx, SourceUri = Archive,
            };
            var Client = new NFProjectServiceProxy(null, null);
            NFImportResult Result = Client.ProjectServiceAsync.EndImport(Client.ProjectServiceAsync.BeginImport(Definition, Definition.FilesBasePath, null, Client));
            Client.Close();
            var Lines = new List<string> { Result.ResultCode + (Result.ErrorMessage ?? "") };
            ProjectManager Opened = _Tree.GetProject(Result.ImportRootGuid, Result.ImportDefinition.RepositoryGuid, Result.ImportDefinition.EnginePostfix, new LoadConfiguration(), new CancellationToken());
            Lines.Add(Tree(Opened));
            Close(Repository, Opened);
            ProjectManager Reopened = Open(ProjectFile, out Repository);
            Lines.Add(Tree(Reopened));
            Close(Repository, Reopened);
            return Lines.ToArray();
        }

        /// <summary>
        /// A tag project file (a first-level tag node over two second-level ones) and a text template file (two template
        /// nodes), both made as new project files; read as 032's file branches read them (UpdateTagLists .AttachmentsAndTagConfiguration.cs:239,
        /// GetTextTemplateLists .TagAndTemplateLists.cs:241, each releasing the file again); then a missing file given to Initialize with
        /// CreateIfNotExists false (047's password login): the tags, the template titles, that answer and whether the
        /// file came to exist.
        /// </summary>
        public string[] TagsTemplatesAndMissingFile(string Folder)
        {
            string TagFile = Path.Combine(Folder, "Schlagworte", "Schlagworte.nfdat"), TemplateFile = Path.Combine(Folder, "Text-Vorlagen", "Text-Vorlagen.nfdat");
            NFRepository Repository = Made(TagFile, "Schlagworte", NFProjectType.Tags);
            ProjectManager Opened = _Tree.GetProject(_Tree.GetProjects(Postfix, Repository.Id).First().ProjectModel.Id, Repository.Id, Postfix);
            NewNode(Repository, Opened, "Verfahrensart", (int)NFLogicalType.FirstLevelTag);
            NewNode(Repository, Opened, "Zivilrecht", (int)NFLogicalType.SecondLevelTag, Opened.ProjectModel.RootNodes[0]);
            NewNode(Repository, Opened, "Strafrecht", (int)NFLogicalType.SecondLevelTag, Opened.ProjectModel.RootNodes[0]);
            Close(Repository, Opened);
            Repository = Made(TemplateFile, "Text-Vorlagen", NFProjectType.TextTemplates);
            Opened = _Tree.GetProject(_Tree.GetProjects(Postfix, Repository.Id).First().ProjectModel.Id, Repository.Id, Postfix);
            NewNode(Repository, Opened, "Brief", 50);
            NewNode(Repository, Opened, "Vermerk", 50);
            Close(Repository, Opened);

            var Lines = new List<string>();
            NFRepository TagRepository = Prepare(TagFile);
            NFProject TagProject = _Repositories.GetProjects(Postfix, TagRepository.Id).First();
            Assert.True(_Repositories.GetAllTags(Postfix, TagRepository.Id, TagProject.Id, out IDictionary<Guid, IList<NFTag>> FirstLevelTags, out IDictionary<Guid, IList<NFTag>> SecondLevelTags));
            Lines.AddRange(FirstLevelTags.Values.SelectMany(n => n).Select(n => n.Title + "=" + n.ValueString));
            Release(TagRepository);
            NFRepository FileRepository = Prepare(TemplateFile);
            NFProject Templates = _Repositories.GetProjectQuick(Postfix, FileRepository.Id, _Repositories.GetProjects(Postfix, FileRepository.Id).First().Id, false, false, true, true, false, false);
            Lines.Add(string.Join("|", Templates.RootNodes.Where(n => n.LogicalType == 50).OrderBy(n => n.SortIndex).Select(n => n.Title)));
            Release(FileRepository);

            string Missing = Path.Combine(Folder, "Fehlt", "Fehlt.nfdat");
            Lines.Add(_Repositories.Initialize(Postfix, FileRepositoryFor(Missing), false, false, ""));
            Lines.Add(File.Exists(Missing).ToString());
            return Lines.ToArray();
        }

        /// <summary>
        /// 047's NFNewProjectViewModel.OnOk, "save as project file" without a template: the virtual repository, and the new
        /// project saved in it (DeepSave off) with its sync group tag, category and standard relation column.
        /// </summary>
        private NFRepository Made(string ProjectFile, string Title, NFProjectType Type)
        {
            Compose();
            NFRepository Repository = Virtual(ProjectFile);
            NFProject Project = NFProject.GetInstance();
            Project.Title = Title;
            Project.OutOfBandModeControl = true;
            Project.FilesInFilesystem = true;
            Project.FileWorkspacePath = Repository.FileWorkspacePath;
            NFTag SyncGroupInfo = NFTag.GetInstance(Project.Id);
            SyncGroupInfo.Type = "GuidString";
            SyncGroupInfo.Name = "$NF_SyncGroupInfo";
            Project.AddTag(SyncGroupInfo);
            Directory.CreateDirectory(Path.Combine(Repository.FileWorkspacePath, "_Auto"));
            Project.LogicalType = (int)Type;
            Project.Category = "Project_" + Type;
            NFRelationColumn Column = NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Standard);
            Column.Title = "Standard";
            Column.Category = "RelationColumn_Standard";
            Project.AddRelationColumn(Column);
            Assert.Equal(NFSaveResult.Ok, _Repositories.SaveProject(Postfix, Repository.Id, Project, false, true, true));
            return Repository;
        }

        /// <summary>047's branch up to the template: the file's folder, the virtual repository, Initialize (creating the file) and the document service.</summary>
        private NFRepository Virtual(string ProjectFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ProjectFile));
            NFRepository Repository = FileRepositoryFor(ProjectFile);
            _System.AddVirtualRepository(Postfix, Repository);
            Assert.Equal("", _Repositories.Initialize(Postfix, Repository, true, true, ""));
            _Documents.Initialize(Postfix, Repository);
            return Repository;
        }

        /// <summary>The repository of a project file as 047 and 026's PrepareProjectAsFile make it, with its folders beside the file.</summary>
        private static NFRepository FileRepositoryFor(string ProjectFile)
        {
            NFRepository Repository = NFRepository.GetInstance();
            Repository.EnginePostfix = Postfix;
            Repository.Name = ProjectFile;
            Repository.RepositoryType = "SingleProjectFileSqLite";
            Repository.ConnectionStringRepository = ProjectFile;
            Repository.FileWorkspacePath = Path.GetDirectoryName(ProjectFile);
            Repository.FulltextIndexType = "DtSearch";
            Repository.ConnectionStringFulltextIndex = Directory.CreateDirectory(Path.Combine(Repository.FileWorkspacePath, "_Volltextindex")).FullName;
            Repository.FilePoolPath = Directory.CreateDirectory(Path.Combine(Repository.FileWorkspacePath, "_Eingang")).FullName;
            return Repository;
        }

        /// <summary>
        /// 026's PrepareProjectAsFile: a virtual repository already known for the file, else a new one, initialized with
        /// CreateIfNotExists; a refused file is released again (its SqlCe retry is no type the data layer opens).
        /// </summary>
        private NFRepository Prepare(string ProjectFile)
        {
            NFRepository Repository = _System.GetVirtualRepository(Postfix, ProjectFile);
            if (Repository != null)
                return Repository;
            Repository = FileRepositoryFor(ProjectFile);
            Directory.CreateDirectory(Path.Combine(Repository.FileWorkspacePath, "_Auto"));
            _System.AddVirtualRepository(Postfix, Repository);
            if (!string.IsNullOrWhiteSpace(_Repositories.Initialize(Postfix, Repository, true, false, "")))
            {
                Release(Repository);
                return null;
            }
            _Documents.Initialize(Postfix, Repository);
            return Repository;
        }

        /// <summary>026's OpenProjectAsFile: the file prepared, its projects listed by 034's tree, the first opened (InitializePhase1).</summary>
        private ProjectManager Open(string ProjectFile, out NFRepository Repository)
        {
            Repository = Prepare(ProjectFile);
            return _Tree.GetProject(_Tree.GetProjects(Postfix, Repository.Id).First().ProjectModel.Id, Repository.Id, Postfix);
        }

        /// <summary>026's PanesClosed for a project file: the virtual repository and its instances released, the tree's project closed.</summary>
        private void Close(NFRepository Repository, ProjectManager Project)
        {
            Release(Repository);
            _Tree.CloseProject(Repository.Id, Project.ProjectModel.Id);
        }

        private void Release(NFRepository Repository)
        {
            if (_System.RemoveVirtualRepository(Postfix, Repository))
            {
                _Repositories.RemoveRepositoryInstance(Postfix, Repository.Id);
                _Documents.RemoveRepositoryInstance(Postfix, Repository.Id);
            }
        }

        /// <summary>043's new (sub) node: added to 034's tree with its standard column and saved through the client service.</summary>
        private void NewNode(NFRepository Repository, ProjectManager Project, string Title, int LogicalType, NFNode Parent = null)
        {
            NFStructureNode Node = Project.AddNewStructureNodeAsync(Parent ?? Project.ProjectModel, "StructureNode_Standard");
            Node.Title = Title;
            Node.LogicalType = LogicalType;
            Node.AddRelationColumn(NFRelationColumn.GetInstance(Project.ProjectModel.Id, NFRelationColumnType.Default));
            Assert.Equal(NFSaveResult.Ok, _Repositories.SaveStructureNode(Postfix, Repository.Id, Node, true, null, true, true));
        }

        /// <summary>016's export of a document: Exists, then the download into the folder; the answer and the file's text.</summary>
        private string[] Exported(NFRepository Repository, NFProject Project, NFDocument Document, string Folder)
        {
            bool Exists = _Documents.Exists(Postfix, Repository.Id, Project.Id, Document);
            _Documents.Download(Postfix, Repository.Id, Project.Id, Document, Folder, true);
            string Downloaded = Path.Combine(Folder, "Vertrag.pdf");
            return new[] { Exists.ToString(), File.Exists(Downloaded) ? File.ReadAllText(Downloaded) : "" };
        }

        private static string Tree(ProjectManager Project)
        {
            return Project.ProjectModel.Title + ":" + (Project.ProjectModel.RootNodes.Any() ? " " : "") + string.Join("|", Project.ProjectModel.RootNodes.OrderBy(n => n.SortIndex).Select(n => n.Title));
        }

        /// <summary>The client services as the Manager's modules compose them, without a window; 034's tree.</summary>
        private void Compose()
        {
            if (_System != null)
                return;
            var Container = new CompositionContainer(new TypeCatalog(typeof(NFSystemClientService), typeof(NFRepositoryClientService), typeof(NFDocumentClientService),
                typeof(NFCommonInfrastructureService), typeof(ZendeRelStringLocalizer)), true);
            Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            Container.ComposeExportedValue<IRegionManager>(new RegionManager());
            Container.ComposeExportedValue<INFInfrastructureClientService>(null);
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>());
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<TraceManager>());
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<LogWriter>());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(Container));
            _System = Container.GetExportedValue<INFSystemClientService>();
            // The bootstrapper's SystemService.Initialize(), which takes the engine from the infrastructure client service.
            typeof(NFSystemClientService).GetProperty("FileSources").SetValue(_System, _System.GetFileSources(Postfix));
            _Repositories = Container.GetExportedValue<INFRepositoryClientService>();
            _Documents = Container.GetExportedValue<INFDocumentClientService>();
            _Tree = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
        }
    }
}

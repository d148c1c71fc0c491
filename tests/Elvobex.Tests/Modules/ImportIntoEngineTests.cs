using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.ExportImport;
using Elvobex.Presentation.WPF.Module.Services;
using Elvobex.Tests.Engine;
using Elvobex.Tests.Shell;
using MELTETIX.Common.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// 005's imports into repositories of the started Engine: an .nfx archive of 005's export (the batch tool's) as a new
    /// project and into an existing project, and a folder as a new project whose files stay in the file system; the type
    /// that 047's new project from a template file and 005's copy "as template" give.
    /// </summary>
    [Collection("Engine")]
    public class ImportIntoEngineTests : IClassFixture<ManagerDomain<ImportSide>>
    {
        private readonly ImportSide _Manager;
        private readonly EngineClient _Engine;
        private readonly string _Folder;

        public ImportIntoEngineTests(ManagerDomain<ImportSide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            _Engine = Engine.Engine;
            _Folder = Directory.CreateDirectory(Path.Combine(Engine.Folder, "import_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>The source project with its document, written by the batch tool's export into one archive.</summary>
        private string Archive(string type)
        {
            Guid Source = _Engine.WizardRepository(type);
            _Manager.SourceProject(Source);
            string Archives = Directory.CreateDirectory(Path.Combine(_Folder, "Export")).FullName;
            var Exported = ProgramRunner.Run("NFBatchTool", string.Format("/batchexportnfx {0} \"{1}\"", Source, Archives));
            Assert.True(Exported.ExitCode == 0, Exported.Output);
            return Path.Combine(Archives, "Akte Müller.nfx");
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void An_archive_imported_by_the_batch_tool_brings_its_document_and_file_entry_attached_to_the_imported_item(string type)
        {
            string Archive = this.Archive(type);
            Guid Target = _Engine.WizardRepository(type);

            var Imported = ProgramRunner.Run("NFBatchTool", string.Format("/batchimportnfx {0} \"{1}\" filestore_elvobex", Target, Path.GetDirectoryName(Archive)));

            Assert.True(Imported.ExitCode == 0, Imported.Output);
            Assert.Equal(new[] { "Mängelrüge", "Gutachten", "1 .pdf Elvobex" }, _Manager.AttachedDocument(Target, "Akte Müller"));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void An_archive_imported_into_an_existing_project_keeps_every_level_below_the_new_node_with_its_items_and_notes(string type)
        {
            string Archive = this.Archive(type);

            Assert.Equal(new[] { "Akte Müller", "Akte Müller>Sachverhalt", "Akte Müller>Rechtslage", "Akte Müller>Rechtslage>Gewährleistung", "Gewährleistung: Mängelrüge (1 note)" },
                _Manager.ImportIntoProject(_Engine.WizardRepository(type), Archive));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_folder_imported_as_a_new_project_keeps_its_two_files_in_the_projects_folder_and_downloads_them(string type)
        {
            string Source = Directory.CreateDirectory(Path.Combine(_Folder, "Mandant")).FullName;
            File.WriteAllText(Path.Combine(Source, "Vertrag.pdf"), "%PDF Vertrag");
            File.WriteAllText(Path.Combine(Source, "Brief.txt"), "Sehr geehrte Damen und Herren");

            Assert.Equal(new[] { "Brief.txt=Sehr geehrte Damen und Herren", "Vertrag.pdf=%PDF Vertrag", "Brief.txt=Sehr geehrte Damen und Herren", "Vertrag.pdf=%PDF Vertrag" },
                _Manager.ImportFolder(_Engine.WizardRepository(type), Source, Path.Combine(_Folder, "Dateien", "Import Müller"), Path.Combine(_Folder, "Download")));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_project_made_from_a_template_file_is_a_standard_project_and_its_copy_as_template_a_template(string type)
        {
            Assert.Equal(new[] { "Akte Vogel 0 Project_Standard", "Vorlage Vogel 0 Project_Template" }, _Manager.FromTemplateAndCopiedAsTemplate(_Engine.WizardRepository(type), _Folder));
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class ImportSide : MarshalByRefObject
    {
        private const string EnginePostfix = "$Localhost";

        /// <summary>
        /// "Akte Müller" with a chapter and a sub-chapter, whose item has a note and is attached to a stored PDF
        /// document, its content uploaded, as the document pane stores one.
        /// </summary>
        public void SourceProject(Guid RepositoryGuid)
        {
            NFProject Project = NFProject.GetInstance();
            Project.Title = "Akte Müller";
            foreach (string Chapter in new[] { "Sachverhalt", "Rechtslage" })
            {
                NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
                Node.Title = Chapter;
                Project.AddRootNode(Node);
            }
            NFStructureNode Sub = NFStructureNode.GetInstance(Project.Id);
            Sub.Title = "Gewährleistung";
            Project.RootNodes[1].AddChild(Sub);
            Sub.EnsureDefaultRelationColumn();
            NFListItem Item = NFListItem.GetInstance(Project.Id);
            Item.Title = "Mängelrüge";
            NFAnnotation Note = NFAnnotation.GetInstance(Project.Id);
            Note.ContentText = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\pard Der Mangel ist erheblich.\par}";
            Item.AddAnnotation(Note);
            Sub.AddListItem(Item);
            NFDocument Document = NFDocument.GetInstance();
            Document.Title = "Gutachten";
            Document.MyProjectId = Project.Id;
            NFFile File = NFFile.GetInstance();
            // An even length: under Mono the export shortens the name two characters at a time (the known Windows path check).
            File.Name = "Gutachten1";
            File.Extension = ".pdf";
            Document.AddFile(File);
            Item.AddAttachment(NFAttachment.GetInstance(Project.Id, Document.Id));
            using (var Proxy = new NFRepositoryServiceProxy())
            using (var Files = new NFDocumentServiceProxy())
            {
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(RepositoryGuid, Project));
                var Bag = new NFConcurrencyItemBag();
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveDocument(RepositoryGuid, Document, ref Bag));
                Files.DocumentService.UploadFile(new Elvobex.DataAccessLayer.NFRemoteFileInfo { RepositoryGuid = RepositoryGuid, File = File, FileByteStream = new MemoryStream(new byte[] { 37, 80, 68, 70 }) });
            }
        }

        /// <summary>
        /// The project of that title in the repository: its item's title, the title of the document its attachment
        /// names, and that document's files (count, extension, store).
        /// </summary>
        public string[] AttachedDocument(Guid RepositoryGuid, string Title)
        {
            using (var Proxy = new NFRepositoryServiceProxy())
            {
                NFProject Project = Proxy.RepositoryService.GetProject(RepositoryGuid, Proxy.RepositoryService.GetProjects(RepositoryGuid).Single(n => n.Title == Title).Id, true, true, true, true, false, true, true);
                NFListItem Item = Items(Project).Single();
                NFDocument Document = Proxy.RepositoryService.GetDocument(RepositoryGuid, Item.Attachments.Single().DocumentId);
                return new[] { Item.Title, Document?.Title, Document == null ? "" : Document.Files.Count + " " + string.Join(",", Document.Files.Select(f => f.Extension + " " + f.SourceType)) };
            }
        }

        /// <summary>
        /// The archive imported into "Leere Akte" as the import wizard hands an import into the selected project on to
        /// 005's import manager; the project read back: each node below it as its path, then each item with its note.
        /// </summary>
        public string[] ImportIntoProject(Guid RepositoryGuid, string Archive)
        {
            CompositionContainer Container = Compose();
            INFRepositoryClientService Repository = Container.GetExportedValue<INFRepositoryClientService>();
            NFProject Target = NFProject.GetInstance();
            Target.Title = "Leere Akte";
            Assert.Equal(NFSaveResult.Ok, Repository.SaveProject(EnginePostfix, RepositoryGuid, Target, false, true, false));
            Target = Repository.GetProject(EnginePostfix, RepositoryGuid, Target.Id, true, true, true, true, false, true, true);
            var Definition = new NFImportDefinition
            {
                EnginePostfix = EnginePostfix, RepositoryGuid = RepositoryGuid, ImportSource = NFImportSource.Nfx, SourceUri = Archive, CreateNewProject = false,
                TargetProject = Target, FileStoreElvobex = !Target.FilesInFilesystem, FileStoreFilesystem = Target.FilesInFilesystem, FilesBasePath = "",
            };
            NFImportResult Result = Import(Container, RepositoryGuid, Definition);
            if (Result.ResultCode != NFImportResultCode.Ok)
                return new[] { Result.ResultCode + " " + Result.ErrorMessage };

            NFProject Read = Repository.GetProject(EnginePostfix, RepositoryGuid, Target.Id, true, true, true, true, false, true, true);
            var Lines = new List<string>();
            Action<NFStructureNode, string> Walk = null;
            Walk = (Node, Path) =>
            {
                Lines.Add(Path + Node.Title);
                foreach (NFStructureNode Child in Node.Children.OrderBy(n => n.SortIndex))
                    Walk(Child, Path + Node.Title + ">");
            };
            foreach (NFStructureNode Root in Read.RootNodes)
                Walk(Root, "");
            foreach (NFListItem Item in Items(Read))
                Lines.Add(Item.GetParentStructureNode()?.Title + ": " + Item.Title + " (" + Item.Annotations.Count(a => a.ContentText.Contains("Der Mangel ist erheblich.")) + " note)");
            return Lines.ToArray();
        }

        /// <summary>
        /// The folder imported as a new project with its files in the file system, as the import wizard hands it on:
        /// the files in the project's folder (name=content), then the same files as the project's documents download.
        /// </summary>
        public string[] ImportFolder(Guid RepositoryGuid, string Source, string Files, string Download)
        {
            // The rich text manager's empty note reads the text editor's templates from the Manager's window (the
            // infrastructure client service, WPF): its answer where no template is chosen, the empty paragraph.
            var Services = new ModuleServices();
            Services.Answers["GetDefaultContentForTexteditor"] = Args => @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Arial;}}\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs22\par}";
            CompositionContainer Container = Compose(Services.Stand<INFRichTextManager>());
            var Definition = new NFImportDefinition
            {
                EnginePostfix = EnginePostfix, RepositoryGuid = RepositoryGuid, ImportSource = NFImportSource.FileSystem, SourceUri = Source, CreateNewProject = true,
                ProjectTitle = "Import Müller", FileStoreElvobex = false, FileStoreFilesystem = true, FilesBasePath = Files,
            };
            NFImportResult Result = Import(Container, RepositoryGuid, Definition);
            if (Result.ResultCode != NFImportResultCode.Ok)
                return new[] { Result.ResultCode + " " + Result.ErrorMessage };

            INFDocumentClientService Documents = Container.GetExportedValue<INFDocumentClientService>();
            Func<string, string> Entry = n => Path.GetFileName(n) + "=" + File.ReadAllText(n);
            using (var Proxy = new NFRepositoryServiceProxy())
            {
                NFProject Project = Proxy.RepositoryService.GetProject(RepositoryGuid, Result.ImportRootGuid, true, true, true, true, false, true, true);
                var Lines = Directory.GetFiles(Project.FileWorkspacePath, "*", SearchOption.AllDirectories).Select(Entry).OrderBy(n => n).ToList();
                foreach (NFListItem Item in Items(Project))
                    if (!Documents.Download(EnginePostfix, RepositoryGuid, Project.Id, Proxy.RepositoryService.GetDocument(RepositoryGuid, Item.Attachments.Single().DocumentId), Download, true))
                        Lines.Add("Download failed: " + Item.Title);

                Lines.AddRange(Directory.GetFiles(Download).Where(n => !n.EndsWith(".nfhash")).Select(Entry).OrderBy(n => n));
                return Lines.ToArray();
            }
        }

        /// <summary>
        /// "Vorlage", a template, in an .nfx of 005's export; a project made from that file by 047's new-project dialog (its
        /// repository branch: the request through the project service's asynchronous proxy to the Engine's import, type
        /// Standard); that project copied into the repository "as template" as 005's controller copies it (its export,
        /// then 005's import manager, type Template). Each project read back: title, logical type, category.
        /// </summary>
        public string[] FromTemplateAndCopiedAsTemplate(Guid RepositoryGuid, string Folder)
        {
            CompositionContainer Container = Compose();
            INFRepositoryClientService Repository = Container.GetExportedValue<INFRepositoryClientService>();
            NFProject Template = NFProject.GetInstance();
            Template.Title = "Vorlage";
            Template.Category = "Project_Template";
            Assert.Equal(NFSaveResult.Ok, Repository.SaveProject(EnginePostfix, RepositoryGuid, Template, false, true, false));
            var Definition = new NFImportDefinition
            {
                EnginePostfix = EnginePostfix, RepositoryGuid = RepositoryGuid, Secret = Repository.GetSecret(EnginePostfix, RepositoryGuid), SaveInRepository = true, CreateNewGuids = true,
                AsTemplate = false, ProjectLogicalType = (int)NFProjectType.Standard, CreateNewProject = true, WithFiles = true, ProjectTitle = "Akte Vogel", FileStoreFilesystem = false,
                FileStoreElvobex = true, FilesBasePath = "", OutOfBandMode = false, ImportSource = NFImportSource.Nfx, SourceUri = Export(Container, RepositoryGuid, Template, Folder),
            };
            var Client = new NFProjectServiceProxy(EnginePostfix, null);
            NFImportResult Made = Client.ProjectServiceAsync.EndImport(Client.ProjectServiceAsync.BeginImport(Definition, Definition.FilesBasePath, null, Client));
            Client.Close();
            Assert.True(Made.ResultCode == NFImportResultCode.Ok, Made.ErrorMessage);
            var Copy = new NFImportDefinition
            {
                EnginePostfix = EnginePostfix, RepositoryGuid = RepositoryGuid, ImportSource = NFImportSource.Nfx, CreateNewGuids = true, AsTemplate = true,
                ProjectLogicalType = (int)NFProjectType.Template, CreateNewProject = true, WithFiles = true, ProjectTitle = "Vorlage Vogel", FileStoreFilesystem = false, FileStoreElvobex = true,
            };
            Copy.SourceUri = Export(Container, RepositoryGuid, Repository.GetProject(EnginePostfix, RepositoryGuid, Made.ImportRootGuid, true, true, true, true, false, true, true), Folder);
            NFImportResult Copied = Import(Container, RepositoryGuid, Copy);
            Assert.True(Copied.ResultCode == NFImportResultCode.Ok, Copied.ErrorMessage);
            return new[] { Made.ImportRootGuid, Copied.ImportRootGuid }.Select(Id => Repository.GetProject(EnginePostfix, RepositoryGuid, Id, false, false, false, false, false, false, false))
                .Select(n => n.Title + " " + n.LogicalType + " " + n.Category).ToArray();
        }

        /// <summary>005's export of a project into a new .nfx of the folder, as the batch tool and the copy into a repository hand it to the export manager.</summary>
        private static string Export(CompositionContainer Container, Guid RepositoryGuid, NFProject Project, string Folder)
        {
            NFRepository Repository = Container.GetExportedValue<INFSystemClientService>().GetRepository(EnginePostfix, RepositoryGuid);
            Repository.EnginePostfix = EnginePostfix;
            var Definition = new NFExportDefinition
            {
                EnginePostfix = EnginePostfix, RepositoryGuid = RepositoryGuid, ProjectGuid = Project.Id, ExportTarget = NFExportTarget.Nfx, SourceRootType = NFDomainObjectType.Project,
                SourceRootGuidList = { Project.Id }, SourceRootTitle = Project.Title, TargetUri = Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".nfx"),
            };
            var Manager = Container.GetExportedValue<INFExportManager>();
            Manager.Initialize(Repository, Definition, null);
            NFExportResult Result = Manager.Export(Definition);
            Assert.True(Result.ResultCode == NFExportResultCode.Ok, Result.ErrorMessage);
            return Definition.TargetUri;
        }

        private static NFImportResult Import(CompositionContainer Container, Guid RepositoryGuid, NFImportDefinition Definition)
        {
            var Manager = Container.GetExportedValue<INFImportManager>();
            Manager.Initialize(Container.GetExportedValue<INFSystemClientService>().GetRepository(EnginePostfix, RepositoryGuid), null);
            return Manager.Import(Definition);
        }

        private static List<NFListItem> Items(NFProject Project)
        {
            var Items = new List<NFListItem>();
            foreach (NFStructureNode Root in Project.RootNodes)
                Root.GetListItems(Items, true, true);
            return Items;
        }

        /// <summary>The client services and 005's import manager, composed as the batch tool composes them without a window.</summary>
        private static CompositionContainer Compose(INFRichTextManager RichTextManager = null)
        {
            var Types = new List<Type> { typeof(NFSystemClientService), typeof(NFRepositoryClientService), typeof(NFDocumentClientService), typeof(NFProjectClientService),
                typeof(NFFulltextSearchClientService), typeof(NFCommonInfrastructureService), typeof(ZendeRelStringLocalizer), typeof(NFImportManager), typeof(NFExportManager) };
            if (RichTextManager == null)
                Types.Add(typeof(NFRichTextManager));
            var Container = new CompositionContainer(new TypeCatalog(Types), true);
            if (RichTextManager != null)
                Container.ComposeExportedValue(RichTextManager);
            Container.ComposeExportedValue<IEventAggregator>(new EventAggregator());
            Container.ComposeExportedValue<IRegionManager>(new RegionManager());
            Container.ComposeExportedValue<INFInfrastructureClientService>(null);
            Container.ComposeExportedValue<INFClientObjectGraphParser>(null);
            Container.ComposeExportedValue<INFViewerController>(null);
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>());
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<TraceManager>());
            Container.ComposeExportedValue(EnterpriseLibraryContainer.Current.GetInstance<LogWriter>());
            ServiceLocator.SetLocatorProvider(() => new MefServiceLocatorAdapter(Container));
            return Container;
        }
    }
}

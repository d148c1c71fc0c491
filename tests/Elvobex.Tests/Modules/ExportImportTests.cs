/*
 * Tests the export and import paths of the ExportImport module against a temporary folder and a
 * fixed project. The project is "Akte Müller", with root nodes "Sachverhalt" and "Rechtslage", and
 * "Gewährleistung" as the child of the second. Services come from ModuleServices: Stand<T>
 * provides each interface, and Answers maps a call name to a delegate over that call's arguments.
 * The download answer returns _Project only for its own id. Exports are checked by reading the
 * written RTF or DOCX back. Imports are checked through the project captured in the
 * SaveProjectByUploadFile answer or through the provider's out values. The last tests drive the
 * services module's object graph walk and a restored date filter directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.ExportImport;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Xunit;

namespace Elvobex.Tests.Modules
{
    public class ExportImportTests : IDisposable
    {
        /// <summary>
        /// A new folder per test instance; the "N" format gives 32 hex digits without hyphens.
        /// Dispose deletes it with everything written into it.
        /// </summary>
        private readonly string _Folder = Path.Combine(Path.GetTempPath(), "mod2-" + Guid.NewGuid().ToString("N"));
        private readonly ModuleServices _Services = new ModuleServices();
        private readonly NFProject _Project = NFProject.GetInstance();

        public ExportImportTests()
        {
            Directory.CreateDirectory(_Folder);
            _Project.Title = "Akte Müller";
            // Root order is Sachverhalt, then Rechtslage, so RootNodes[1] is Rechtslage and
            // receives the child below.
            foreach (string Chapter in new[] { "Sachverhalt", "Rechtslage" })
            {
                NFStructureNode Node = NFStructureNode.GetInstance(_Project.Id);
                Node.Title = Chapter;
                _Project.AddRootNode(Node);
            }
            NFStructureNode Sub = NFStructureNode.GetInstance(_Project.Id);
            Sub.Title = "Gewährleistung";
            _Project.RootNodes[1].AddChild(Sub);
            // The types come from an array at run time, so the public generic Stand is closed over
            // each one by reflection; Manager() and the import tests reach the common
            // infrastructure service through it.
            foreach (Type Service in new[] { typeof(INFDocumentClientService), typeof(INFSystemClientService), typeof(INFRepositoryClientService), typeof(INFRichTextManager), typeof(INFClientObjectGraphParser), typeof(INFFulltextSearchClientService) })
                typeof(ModuleServices).GetMethod("Stand").MakeGenericMethod(Service).Invoke(_Services, null);
            // The manager downloads the project that the definition names, as the Engine hands it out.
            _Services.Answers["GetAllProjectDataByDownloadFile"] = args => (Guid)args[2] == _Project.Id ? _Project : null;
        }

        public void Dispose() => Directory.Delete(_Folder, true);

        /// <summary>
        /// Shared export setup: a new target file in the test folder and the whole project as the
        /// only source root, with context. Tests then change the target kind, the target mode or
        /// the source ids.
        /// </summary>
        private NFExportDefinition Definition(NFExportTarget target, string file) => new NFExportDefinition
        {
            ExportTarget = target,
            ExportTextDocumentTarget = NFExportTextDocumentTarget.NewFile,
            TargetUri = Path.Combine(_Folder, file),
            SourceRootType = NFDomainObjectType.Project,
            SourceRootGuidList = new List<Guid> { _Project.Id },
            WithContext = true,
        };

        /// <summary>The export manager with its MEF imports as the bootstrapper's composition fills them.</summary>
        private NFExportManager Manager()
        {
            var Manager = new NFExportManager();
            Manager.TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>();
            Manager.CommonInfrastructureService = _Services.Stand<INFCommonInfrastructureService>();
            return Manager;
        }

        private static List<NFListItem> Items(NFStructureNode node)
        {
            var Items = new List<NFListItem>();
            // Fills the list passed in; the helper only wraps it so tests can assert on the
            // result.
            node.GetListItems(Items, true, false);
            return Items;
        }

        /// <summary>
        /// Splitting on '\n' and trimming also removes a trailing '\r', and empty lines are
        /// dropped, so comparisons ignore blank lines and line-ending style.
        /// </summary>
        private static List<string> Lines(string text) => text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();

        [Fact]
        public void TextDocumentExportWritesTheProjectAndItsNodesInTreeOrder()
        {
            var Manager = this.Manager();
            NFExportDefinition Definition = this.Definition(NFExportTarget.TextDocument, "akte.rtf");
            // Initialize takes a new, empty repository; the project itself is reached through the
            // download answer.
            Manager.Initialize(new NFRepository(), Definition, null);

            NFExportResult Result = Manager.Export(Definition);

            Assert.True(Result.ResultCode == NFExportResultCode.Ok, Result.ErrorMessage);
            string Rtf = File.ReadAllText(Definition.TargetUri);
            Assert.StartsWith("{\\rtf", Rtf);
            // Each heading links back to its node in the repository.
            Assert.Equal(4, Regex.Matches(Rtf, @"HYPERLINK ""elvobex://localhost/").Count);
            // Removes each {\*\fldinst{...}} group so the HYPERLINK instructions don't show up as
            // text; [^}]* allows no closing brace inside the instruction.
            string Plain = Regex.Replace(Rtf, @"\{\\\*\\fldinst\{[^}]*\}\}", string.Empty);
            Plain = Regex.Replace(Regex.Replace(Plain, @"\\par\b ?", "\n"), @"\\u(\d+)\?", m => ((char)int.Parse(m.Groups[1].Value)).ToString());
            Plain = Regex.Replace(Plain, @"\\[a-z]+-?\d* ?|[{}]", string.Empty);
            Assert.Equal(new[] { "Akte Müller", "Sachverhalt", "Rechtslage", "Gewährleistung" }, Lines(Plain));
        }

        [Fact]
        public void TextDocumentExportOfAProjectWithoutADownloadFails()
        {
            var Manager = this.Manager();
            NFExportDefinition Definition = this.Definition(NFExportTarget.TextDocument, "leer.rtf");
            // An id no download answers: the answer gives null, so the export must end in Error
            // without creating the target file.
            Definition.SourceRootGuidList = new List<Guid> { Guid.NewGuid() };
            Manager.Initialize(new NFRepository(), Definition, null);

            NFExportResult Result = Manager.Export(Definition);

            Assert.Equal(NFExportResultCode.Error, Result.ResultCode);
            Assert.False(File.Exists(Definition.TargetUri));
        }

        [Fact]
        public void DocxExportWritesHeadingsOfTheTreeThatReadBack()
        {
            var Manager = this.Manager();
            NFExportDefinition Definition = this.Definition(NFExportTarget.TextDocument, "akte.docx");
            Manager.Initialize(new NFRepository(), Definition, null);
            // The provider is driven directly with the project as its node list, bypassing
            // Manager.Export.
            var Provider = new NFDocxExportProvider(Manager);

            NFExportResult Result = Provider.Execute(new List<NFNode> { _Project }, Definition);

            Assert.Equal(NFExportResultCode.Ok, Result.ResultCode);
            using (WordprocessingDocument Document = WordprocessingDocument.Open(Definition.TargetUri, false))
            {
                // Keeps body paragraphs with text, so empty spacing paragraphs don't shift the
                // expected list.
                List<string> Texts = Document.MainDocumentPart.Document.Body.Elements<Paragraph>().Select(p => p.InnerText.Trim()).Where(t => t.Length > 0).ToList();
                Assert.Equal(new[] { "Akte Müller", "Sachverhalt", "Rechtslage", "Gewährleistung" }, Texts);
            }
        }

        [Fact]
        public void DocxExportAfterAFailedOneWritesEachHeadingOnce()
        {
            var Manager = this.Manager();
            // The "fehlt" subfolder is never created, so this target cannot be written and the
            // first run throws.
            NFExportDefinition Failed = this.Definition(NFExportTarget.TextDocument, Path.Combine("fehlt", "akte.docx"));
            Manager.Initialize(new NFRepository(), Failed, null);
            var Provider = new NFDocxExportProvider(Manager);
            // ThrowsAny accepts any exception type. The same provider is then reused, so anything
            // left from the failed run would show up as repeated headings.
            Assert.ThrowsAny<Exception>(() => Provider.Execute(new List<NFNode> { _Project }, Failed));
            NFExportDefinition Definition = this.Definition(NFExportTarget.TextDocument, "akte.docx");

            NFExportResult Result = Provider.Execute(new List<NFNode> { _Project }, Definition);

            Assert.Equal(NFExportResultCode.Ok, Result.ResultCode);
            using (WordprocessingDocument Document = WordprocessingDocument.Open(Definition.TargetUri, false))
            {
                List<string> Texts = Document.MainDocumentPart.Document.Body.Elements<Paragraph>().Select(p => p.InnerText.Trim()).Where(t => t.Length > 0).ToList();
                Assert.Equal(new[] { "Akte Müller", "Sachverhalt", "Rechtslage", "Gewährleistung" }, Texts);
            }
        }

        /// <summary>
        /// What the import wizard's finish hands on for an archive of 005's own export, imported back into the
        /// repository that still holds the project: a new project with new ids, its files in the file system, under
        /// the title the wizard shows.
        /// </summary>
        [Fact]
        public void NfxImportMakesANewProjectOfTheExportedOne()
        {
            var Export = this.Manager();
            NFExportDefinition Exported = this.Definition(NFExportTarget.Nfx, "akte.nfx");
            Export.Initialize(new NFRepository(), Exported, null);
            Assert.Equal(NFExportResultCode.Ok, Export.Export(Exported).ResultCode);
            NFProject Saved = null;
            // Captures the project handed to the save call as its third argument and reports
            // success.
            _Services.Answers["SaveProjectByUploadFile"] = args => { Saved = (NFProject)args[2]; return true; };
            // Only the original id exists, so the import finds the exported project still in the
            // repository.
            _Services.Answers["DomainObjectExists"] = args => (Guid)args[2] == _Project.Id;
            var Manager = new NFImportManager
            {
                TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>(),
                CommonInfrastructureService = _Services.Stand<INFCommonInfrastructureService>(),
            };
            Manager.Initialize(new NFRepository(), null);
            string Files = Path.Combine(_Folder, "akte");

            // CreateNewGuids gives every object a new id, and FileStoreFilesystem with
            // FilesBasePath puts the files under that folder instead of the repository store.
            NFImportResult Result = Manager.Import(new NFImportDefinition
            {
                ImportSource = NFImportSource.Nfx, SourceUri = Exported.TargetUri, CreateNewProject = true, CreateNewGuids = true,
                ProjectTitle = "akte", FileStoreElvobex = false, FileStoreFilesystem = true, FilesBasePath = Files,
            });

            Assert.True(Result.ResultCode == NFImportResultCode.Ok, Result.ErrorMessage);
            Assert.Equal(Saved.Id, Result.ImportRootGuid);
            Assert.NotEqual(_Project.Id, Saved.Id);
            // Each root node carries the new project id, not the exported one.
            Assert.All(Saved.RootNodes, n => Assert.Equal(Saved.Id, n.MyProjectId));
            Assert.Equal("akte", Saved.Title);
            Assert.Equal(new[] { "Sachverhalt", "Rechtslage" }, Saved.RootNodes.Select(n => n.Title));
            Assert.Equal("Gewährleistung", Assert.Single(Saved.RootNodes[1].Children).Title);
            Assert.True(Saved.FilesInFilesystem);
            Assert.Equal(Files, Saved.FileWorkspacePath);
        }

        [Fact]
        public void FileSystemImportMakesAProjectOfTheFolderTreeAndItsFiles()
        {
            string Source = Path.Combine(_Folder, "Mandant");
            Directory.CreateDirectory(Path.Combine(Source, "Briefe"));
            // _Auto is a generated folder; the existing comment below says it and everything under
            // it are skipped.
            Directory.CreateDirectory(Path.Combine(Source, "_Auto"));
            // Written directly into the source root, so it must become a list item of the root
            // node, not of a child.
            File.WriteAllText(Path.Combine(Source, "Vertrag.pdf"), "%PDF");
            File.WriteAllText(Path.Combine(Source, "Briefe", "Antwort.docx"), "x");
            File.WriteAllText(Path.Combine(Source, "_Auto", "Kopie.pdf"), "x");
            NFProject Saved = null;
            _Services.Answers["SaveProjectByUploadFile"] = args => { Saved = (NFProject)args[2]; return true; };
            var Manager = new NFImportManager
            {
                TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>(),
                CommonInfrastructureService = _Services.Stand<INFCommonInfrastructureService>(),
            };
            Manager.Initialize(new NFRepository(), null);

            NFImportResult Result = Manager.Import(new NFImportDefinition
            {
                ImportSource = NFImportSource.FileSystem, SourceUri = Source, CreateNewProject = true,
                ProjectTitle = "Import Müller", FilesystemFilesAsListItems = true,
            });

            Assert.True(Result.ResultCode == NFImportResultCode.Ok, Result.ErrorMessage);
            Assert.Equal(NFDomainObjectType.Project, Result.ImportRootType);
            Assert.Equal(Saved.Id, Result.ImportRootGuid);
            Assert.Equal("Import Müller", Saved.Title);
            NFStructureNode Root = Assert.Single(Saved.RootNodes);
            Assert.Equal("Mandant", Root.Title);
            NFListItem File1 = Assert.Single(Items(Root));
            Assert.Equal("Vertrag.pdf", File1.Title);
            // The category is "$FILE:" followed by the file's extension.
            Assert.Equal("$FILE:.pdf", File1.Category);
            // The generated folders (_Auto and the like) stay out with everything under them.
            NFStructureNode Letters = Assert.Single(Root.Children);
            Assert.Equal("Briefe", Letters.Title);
            Assert.Equal("Antwort.docx", Assert.Single(Items(Letters)).Title);
        }

        [Fact]
        public void FileSystemImportIntoAProjectGivesTheNewFolderThatProject()
        {
            string Source = Path.Combine(_Folder, "Briefe");
            Directory.CreateDirectory(Source);
            var Manager = new NFImportManager
            {
                TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>(),
                CommonInfrastructureService = _Services.Stand<INFCommonInfrastructureService>(),
            };
            Manager.Initialize(new NFRepository(), null);

            // The provider is called directly to get the project and folder node it creates
            // through the out parameters.
            NFImportResult Result = new NFFileSystemImportProvider(Manager).Execute(new NFImportDefinition
            {
                ImportSource = NFImportSource.FileSystem, SourceUri = Source, CreateNewProject = false, TargetProject = _Project,
            }, out NFProject RootProject, out NFStructureNode Folder);

            Assert.True(Result.ResultCode == NFImportResultCode.Ok, Result.ErrorMessage);
            Assert.Equal("Briefe", Folder.Title);
            // Import into an existing project: the folder's annotation and its
            // $NF_RelationRowTitle tag carry that project's id.
            Assert.Equal(_Project.Id, Assert.Single(Folder.Annotations).MyProjectId);
            Assert.Equal(_Project.Id, Assert.Single(Folder.Tags, t => t.Name == "$NF_RelationRowTitle").MyProjectId);
        }

        /// <summary>A Word import of a file that isn't there or isn't a .docx imports nothing: it fails, not succeeds.</summary>
        [Fact]
        public void DocxImportOfAMissingOrNonDocxFileFails()
        {
            string Text = Path.Combine(_Folder, "Brief.txt");
            File.WriteAllText(Text, "x");
            var Manager = new NFImportManager
            {
                TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>(),
                CommonInfrastructureService = _Services.Stand<INFCommonInfrastructureService>(),
            };
            Manager.Initialize(new NFRepository(), null);

            // One path that doesn't exist and one existing file with another extension; each must
            // give Error and an empty root guid.
            foreach (string Source in new[] { Path.Combine(_Folder, "Fehlt.docx"), Text })
            {
                NFImportResult Result = Manager.Import(new NFImportDefinition
                {
                    ImportSource = NFImportSource.Docx, SourceUri = Source, CreateNewProject = true, ProjectTitle = "Brief",
                });

                Assert.Equal(NFImportResultCode.Error, Result.ResultCode);
                Assert.Equal(Guid.Empty, Result.ImportRootGuid);
            }
        }

        /// <summary>
        /// The first page's "..." for a text document into an existing one: the file its open dialog picks (WinForms,
        /// under WPF's wait cursor, which Mono can't show) has its bookmarks read, those of Word's own ("_") left out.
        /// </summary>
        [Fact]
        public void FirstPageListsTheBookmarksOfTheExistingWordDocumentChosen()
        {
            NFExportDefinition Definition = this.Definition(NFExportTarget.TextDocument, "brief.docx");
            Definition.ExportTextDocumentTarget = NFExportTextDocumentTarget.ExistingFile;
            // Bookmark 0, _GoBack, encloses bookmark 1, Anlagen, around one run of text.
            using (WordprocessingDocument Document = WordprocessingDocument.Create(Definition.TargetUri, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                Document.AddMainDocumentPart().Document = new Document(new Body(new Paragraph(new BookmarkStart { Id = "0", Name = "_GoBack" },
                    new BookmarkStart { Id = "1", Name = "Anlagen" }, new Run(new Text("Anlagen")), new BookmarkEnd { Id = "1" }, new BookmarkEnd { Id = "0" })));
            // The page is given no definition directly, so Bookmarks and AtBookmark can only be
            // written to this Definition through the controller's ExportDefinition.
            _Services.Stand<INFExportImportController>().ExportDefinition = Definition;
            var Page = new NFExportFirstPageViewModelNew(new NFExportWizardViewModelNew());

            // The private method is invoked with the path itself, so no open dialog is shown.
            typeof(NFExportFirstPageViewModelNew).GetMethod("GetAllDocxBookmarks", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Page, new object[] { Definition.TargetUri });

            Assert.Equal(new[] { "Anlagen" }, Definition.Bookmarks);
            // With _GoBack left out, Anlagen is the only bookmark and becomes the selected one.
            Assert.Equal("Anlagen", Definition.AtBookmark);
        }

        /// <summary>
        /// The services module's walk of a project whose first chapter keeps its items table's saved query (the
        /// $NF_ItemsTableQuery tag), up to three levels: the next chapter stays on the first level, its sub node is walked.
        /// </summary>
        [Fact]
        public void ObjectGraphWalkAfterAChapterWithASavedItemsQueryKeepsTheDepthOfTheNextChapter()
        {
            NFTag Query = NFTag.GetInstance(_Project.Id);
            Query.Name = "$NF_ItemsTableQuery";
            Query.ValueBlob = System.Text.Encoding.UTF8.GetBytes("<Persistence />");
            // The saved query tag goes on the first root node, Sachverhalt.
            _Project.RootNodes[0].AddTag(Query);
            var Parser = new Elvobex.Presentation.WPF.Module.Services.NFClientObjectGraphParser();
            // Not the complete subtree, and at most three levels deep.
            Parser.Initialize(new NFExportDefinition { CompleteSubtree = false, MaxExportDepth = 3 });
            var Parsed = new List<NFDomainObjectParsedEventArgs>();
            // Records every parsed object's event arguments in the order the walk raises them.
            Parser.DomainObjectParsed += (sender, args) => Parsed.Add(args);

            Parser.Parse(_Project);

            // Rechtslage must still sit on logical depth 1 after the walk handles the tagged
            // Sachverhalt, and its child must still be reached.
            Assert.Equal(1, Parsed.Single(a => a.DomainObject.Id == _Project.RootNodes[1].Id).LogicalDepth);
            Assert.Contains(Parsed, a => a.DomainObject.Id == _Project.RootNodes[1].Children[0].Id);
        }

        /// <summary>
        /// A saved items query's date condition, as the walk restores it and the Engine applies it: a list item
        /// dated later on the filter's day is not after that day, but is on or before it.
        /// </summary>
        [Theory]
        [InlineData(Telerik.Windows.Data.FilterOperator.IsGreaterThan, false)]
        [InlineData(Telerik.Windows.Data.FilterOperator.IsLessThanOrEqualTo, true)]
        public void ASavedDateConditionComparesAnItemLaterThatDayByItsDay(Telerik.Windows.Data.FilterOperator Operator, bool Passes)
        {
            // PredicateBuilder.True starts from an always-true predicate; the restore is expected
            // to narrow it by the filter.
            var Container = new Elvobex.Presentation.WPF.Module.Services.NFListItemExpressionContainer { Expression = LinqKit.PredicateBuilder.True<NFListItem>() };
            var Setting = new Elvobex.Presentation.WPF.Module.Services.NFFilterSetting
            {
                ColumnUniqueName = "Node.ReferencedOn",
                Filter1 = new Elvobex.Presentation.WPF.Module.Services.NFFilterDescriptorProxy { Operator = Operator, Value = "2024-03-02" }
            };
            new Elvobex.Presentation.WPF.Module.Services.NFListItemFilterCustomPropertyProvider().RestoreValue(
                new Telerik.Windows.Persistence.Services.CustomPropertyInfo("FilterDescriptors", typeof(List<Elvobex.Presentation.WPF.Module.Services.NFFilterSetting>)),
                Container, new List<Elvobex.Presentation.WPF.Module.Services.NFFilterSetting> { Setting });
            NFListItem Item = NFListItem.GetInstance(_Project.Id);
            // Trace: compared by day, 2024-03-02 is not greater than 2024-03-02, so IsGreaterThan
            // fails, and it is less than or equal, so IsLessThanOrEqualTo passes. Compared with
            // midnight of that day, 14:30 would be greater and the first case would pass.
            Item.ReferencedOn = new DateTime(2024, 3, 2, 14, 30, 0);

            // The expression is turned into a Serialize.Linq node and back before it is compiled,
            // then applied to the item.
            Assert.Equal(Passes, Serialize.Linq.Extensions.ExpressionExtensions.ToExpressionNode(Container.Expression).ToBooleanExpression<NFListItem>().Compile()(Item));
        }
    }
}

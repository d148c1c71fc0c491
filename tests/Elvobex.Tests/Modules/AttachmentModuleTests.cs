/*
 * Drives the attachment module and NFAttachmentController through the Prism events that the
 * program's views publish, with every client service taken from ModuleServices. Stand<T> gives an
 * instance of an interface whose calls are listed by member name in Calls. Answers maps a member
 * name, with getters under their get_ names, to the function whose result the call returns. The
 * first test composes the module through MEF; the others publish attach or pool events and check
 * the resulting items, attachments, pool file and order of Save and Upload calls.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Attachment;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZetaLongPaths;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The attachment module as the Manager composes it: a catalog over the library (its types that load here), the
    /// module's export created by the container, and its Initialize as the module manager runs it.
    /// </summary>
    public class AttachmentModuleTests
    {
        /// <summary>
        /// xUnit makes a new instance for every test, so each test has its own Answers and Calls.
        /// </summary>
        private readonly ModuleServices _Services = new ModuleServices();

        [Fact]
        public void The_module_composes_with_this_versions_attachment_controller()
        {
            // The catalog holds only those types of the module's library that LoadableTypes
            // returns, and the container creates the module as its export.
            using (var Container = new CompositionContainer(new TypeCatalog(Elvobex.Engine.NFEngineHost.LoadableTypes(typeof(NFAttachmentModule).Assembly))))
            {
                // The container exports itself and a fresh region manager, so parts that import
                // either get these.
                Container.ComposeExportedValue(Container);
                Container.ComposeExportedValue<IRegionManager>(new RegionManager());
                var Registry = new RegionViewRegistry();
                var Regions = new System.Collections.Generic.List<string>();
                // Region names are kept in the order views are registered, which is the order the
                // assertion below compares.
                Registry.ContentRegistered += (Sender, Args) => Regions.Add(Args.RegionName);
                _Services.Register<IRegionViewRegistry>(Registry);

                // Exactly one module export must name NFAttachmentModule as its type; Single fails
                // on none or on several.
                var Module = (NFAttachmentModule)Container.GetExports<IModule, IModuleExport>().Single(n => n.Metadata.ModuleType == typeof(NFAttachmentModule)).Value;
                Module.Initialize();

                Assert.IsType<NFAttachmentController>(Module.Controller);
                // The module's controller and the one the container exports under
                // INFAttachmentController are the same instance.
                Assert.Same(Module.Controller, Container.GetExportedValue<INFAttachmentController>());
                // The pool's pane, view button and ribbon tab are placed, and its shared view model is initialised.
                Assert.Equal(new[] { "RightPanesRegionFirst", "ShellViewToggleButtonsRegion", "ShellRibbonRegion" }, Regions.ToArray());
                Assert.NotNull(Container.GetExportedValue<NFAttachmentPoolViewModel>().RefreshCommand);
            }
        }

        [Fact]
        public void A_file_handed_on_silently_becomes_a_stored_document_that_the_node_references()
        {
            var Repository = _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFDocumentClientService>();
            _Services.Stand<INFSystemClientService>();
            NFDocument Saved = null;
            // A true answer makes the controller upload the file, so Upload shows among the calls.
            _Services.Answers["FileUploadNeccessary"] = Args => true;
            // The document handed to SaveDocument as its third argument is kept, so its id can be
            // matched to the attachment's.
            _Services.Answers["SaveDocument"] = Args => { Saved = (NFDocument)Args[2]; return NFSaveResult.Ok; };
            var Controller = new NFAttachmentController();
            // The controller is initialised before anything is published to it.
            Controller.Initialize();

            // The tree's placeholder node stands for the selected node: the view models of real nodes need the WPF
            // project structure view.
            var Selected = NFTreeNodeViewModel.DummyChild;
            // DummyChild is static and shared; it gets this view model here and loses it again in
            // the finally block.
            Selected.MyStructureItemViewModel = new NFStructureItemViewModel { Engine = new NFEngine(), Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
            var ListItem = NFListItem.GetInstance(Selected.MyStructureItemViewModel.Project.Id);
            Guid[] Refreshed = null;
            // The true keeps a strong reference to the handler, which Prism otherwise holds only
            // weakly, so the closure cannot be collected before the publish.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFRefreshAttachmentsEvent>().Subscribe(n => Refreshed = n, true);
            // GetTempFileName makes an empty file, so the source exists when it is attached.
            string File = Path.GetTempFileName();
            try
            {
                // As the COM API hands on an attach request of the plug-ins.
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFAttachSilentEvent>().Publish(new NFExtendedAttachmentInfo
                {
                    SourceUri = "file:///" + File, Type = NFAttachmentType.FileSystem, TargetType = NFAttachmentTargetType.Page, Page = 3,
                    AttachToNode = ListItem, ParentTreeNodes = { Selected }, DeleteSourceAfterAttach = true,
                });

                // One attachment references the saved document and keeps page 3 from the request.
                var Attachment = Assert.Single(ListItem.Attachments);
                Assert.Equal(Saved.Id, Attachment.DocumentId);
                // The documents pane lists the document with its nodes anew.
                Assert.Equal(new[] { Saved.Id }, Refreshed);
                Assert.Equal(3, Attachment.Page);
                // With no title given, the document takes the source file's name.
                Assert.Equal(Path.GetFileName(File), Saved.Title);
                // Only the Save calls and Upload are compared: the document is saved, the file
                // uploaded, then the list item saved.
                Assert.Equal(new[] { "SaveDocument", "Upload", "SaveListItem" }, _Services.Calls.Where(n => n.StartsWith("Save") || n == "Upload").ToArray());
                // DeleteSourceAfterAttach made the controller remove the source file.
                Assert.False(System.IO.File.Exists(File));
            }
            finally
            {
                Selected.MyStructureItemViewModel = null;
                // File.Delete does not throw when the file is already gone, as it is after a
                // passing run.
                System.IO.File.Delete(File);
                Controller.Dispose();
            }
        }

        [Fact]
        public void A_pool_entry_or_a_stored_file_attached_to_the_list_becomes_a_new_item_of_the_selected_node_and_the_attach_is_announced_over()
        {
            _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFDocumentClientService>();
            _Services.Stand<INFSystemClientService>();
            _Services.Stand<INFProjectController>();
            _Services.Stand<INFCommandManager>();
            _Services.Stand<INFCommonInfrastructureService>();
            // Every upload is needed and every save succeeds.
            _Services.Answers["FileUploadNeccessary"] = Args => true;
            _Services.Answers["SaveDocument"] = Args => NFSaveResult.Ok;
            _Services.Answers["SaveStructureNode"] = Args => NFSaveResult.Ok;
            var Item = new NFStructureItemViewModel { Engine = new NFEngine { EndpointNamePostfix = "" }, Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
            NFStructureNode Node = NFStructureNode.GetInstance(Item.Project.Id);
            Item.Project.AddRootNode(Node);
            // LoadAndAddChildren makes Root.Children[0] the view model of Node, which is the node
            // the attach goes under.
            var Root = new NFProjectNodeViewModel(new NFProjectStructureViewModel { MyStructureItemViewModel = Item, View = _Services.Stand<INFProjectStructureView>() }, Item.Project);
            Root.LoadAndAddChildren();
            var Events = ServiceLocator.Current.GetInstance<IEventAggregator>();
            NFListItem Created = null;
            bool? AsStructureNodes = null;
            // Both handlers are held strongly, as above, so their captured variables are still set
            // after the publish.
            Events.GetEvent<NFListItemCreatedEvent>().Subscribe(n => Created = n, true);
            Events.GetEvent<NFAttachmentProcessFinishedEvent>().Subscribe(n => AsStructureNodes = n, true);
            var Controller = new NFAttachmentController();
            Controller.Initialize();
            string File = Path.GetTempFileName();
            try
            {
                // As the pool's attach to the list hands on its selected entry, under the node selected in the tree.
                Events.GetEvent<NFMultipleAttachSilentEvent>().Publish(new[] { new NFExtendedAttachmentInfo(new NFAttachmentInfo { Title = "Report.pdf", SourceUri = File }) { ParentTreeNodes = { Root.Children[0] } } });

                // Node had no relation column before; the new item sits in the only one now,
                // carries the pool entry's title and is the instance the created event carried.
                NFListItem ListItem = Assert.Single(Node.RelationColumns.Single().ListItems);
                Assert.Equal("Report.pdf", ListItem.Title);
                Assert.Same(ListItem, Created);
                Assert.NotEqual(Guid.Empty, Assert.Single(ListItem.Attachments).DocumentId);
                // Here the node is saved, not the list item, after the document and its upload.
                Assert.Equal(new[] { "SaveDocument", "Upload", "SaveStructureNode" }, _Services.Calls.Where(n => n.StartsWith("Save") || n == "Upload").ToArray());
                // The finished event was raised with false.
                Assert.False(AsStructureNodes);
                // Without DeleteSourceAfterAttach the source file stays.
                Assert.True(System.IO.File.Exists(File));

                // A stored file, as the documents pane hands it on, is attached by its document.
                NFDocument Stored = NFDocument.GetInstance();
                Stored.Title = "Vertrag.pdf";
                // A request with only a FileGuid is resolved through GetDocumentForFile, which
                // answers Stored.
                _Services.Answers["GetDocumentForFile"] = Args => Stored;
                Events.GetEvent<NFMultipleAttachSilentEvent>().Publish(new[] { new NFExtendedAttachmentInfo { FileGuid = Guid.NewGuid(), ParentTreeNodes = { Root.Children[0] } } });
                // Created now holds the second new item, which references Stored and takes its
                // title.
                Assert.Equal(Stored.Id, Assert.Single(Created.Attachments).DocumentId);
                Assert.Equal("Vertrag.pdf", Created.Title);
            }
            finally
            {
                System.IO.File.Delete(File);
                Controller.Dispose();
            }
        }

        [Fact]
        public void The_viewers_attach_to_the_list_puts_the_item_in_the_column_and_row_its_ribbon_tab_chose()
        {
            // Stand is generic, so it is called through MakeGenericMethod for each interface in
            // the list.
            foreach (Type Service in new[] { typeof(INFRepositoryClientService), typeof(INFDocumentClientService), typeof(INFSystemClientService), typeof(INFProjectController), typeof(INFCommandManager), typeof(INFCommonInfrastructureService) })
                typeof(ModuleServices).GetMethod("Stand").MakeGenericMethod(Service).Invoke(_Services, null);
            _Services.Answers["SaveDocument"] = Args => NFSaveResult.Ok;
            var Item = new NFStructureItemViewModel { Engine = new NFEngine { EndpointNamePostfix = "" }, Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
            NFStructureNode Node = NFStructureNode.GetInstance(Item.Project.Id);
            // Two columns let the choice by name be seen: "Standard" at index 0 and "Fristen" at
            // index 1.
            foreach (string Title in new[] { "Standard", "Fristen" })
            {
                NFRelationColumn Column = NFRelationColumn.GetInstance(Item.Project.Id, NFRelationColumnType.Standard);
                Column.Title = Title;
                Node.AddRelationColumn(Column);
            }
            Item.Project.AddRootNode(Node);
            var Root = new NFProjectNodeViewModel(new NFProjectStructureViewModel { MyStructureItemViewModel = Item, View = _Services.Stand<INFProjectStructureView>() }, Item.Project);
            Root.LoadAndAddChildren();
            var Controller = new NFAttachmentController();
            Controller.Initialize();
            string File = Path.GetTempFileName();
            try
            {
                // As the viewer's "to list" (or its auto-attach to the list) hands on the tab's column and second row.
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFAttachSilentEvent>().Publish(new NFExtendedAttachmentInfo
                {
                    Title = "Seite 3", SourceUri = File, RelationColumnName = "Fristen", RelationRowIndex = 1, ParentTreeNodes = { Root.Children[0] },
                });

                Assert.Empty(Node.RelationColumns[0].ListItems);
                // The item goes into the column named "Fristen" with row index 1 as given, and the
                // first column stays empty.
                Assert.Equal(1, Assert.Single(Node.RelationColumns[1].ListItems).RelationRowIndex);
            }
            finally
            {
                System.IO.File.Delete(File);
                Controller.Dispose();
            }
        }

        [Fact]
        public void The_pool_view_loads_what_the_viewer_put_in_the_pool_through_the_controller()
        {
            // Folder is not made here; the assertion below expects the pool file in it once
            // entries are published.
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string File = Path.GetTempFileName();
            var Controller = PoolController(Folder);
            try
            {
                // As the viewer's attach-to-pool hands them on: a file that is there, one that is gone (of a stored document).
                var Document = Guid.NewGuid();
                // Three entries: the temp file, which exists; a .docx that was never made, tied to
                // a document; and a .txt that was never made either.
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFAddToAttachmentPoolEvent>().Publish(new[]
                {
                    new NFAttachmentInfo { Title = "Report.pdf", SourceUri = File },
                    new NFAttachmentInfo { Title = "PREP.docx", SourceUri = File + ".gone.docx", DocumentGuid = Document },
                    new NFAttachmentInfo { Title = "Notes.txt", SourceUri = File + ".txt" },
                });
                Assert.True(System.IO.File.Exists(Path.Combine(Folder, NFFilename.AttachmentPoolFilename)));

                var Pool = new NFAttachmentPoolViewModel();
                Pool.Initialize();
                // The name filter "rep" matches Report.pdf and, regardless of case, PREP.docx;
                // Notes.txt does not match.
                Pool.FileFilterOn = true;
                Pool.FileFilterFilename = "rep";
                Pool.RefreshCommand.Execute(null);
                // The view model's private BackgroundWorker is read by reflection so the test can
                // wait for the refresh; SpinUntil gives up after 10000 milliseconds and returns
                // false, which fails the assertion.
                var Worker = (System.ComponentModel.BackgroundWorker)typeof(NFAttachmentPoolViewModel).GetField("BackgroundWorker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Pool);
                Assert.True(SpinWait.SpinUntil(() => !Worker.IsBusy, 10000));

                // The name filter keeps both titles holding "rep", the file that is there first.
                Assert.Equal(3, Pool.PoolItems.Count);
                Assert.Equal(new[] { "Report.pdf", "PREP.docx" }, Pool.ShownItems.Select(n => n.Title).ToArray());
                // Only the entry whose file exists is valid.
                Assert.Equal(new[] { true, false }, Pool.ShownItems.Select(n => n.IsValid).ToArray());

                // Reset drops the filters; the document filter narrows to that document's attachments, as a new controller
                // reads them from the same pool file.
                Pool.Reset();
                // Only PREP.docx carries this document's guid.
                Pool.FileFilterDocumentGuid = Document;
                _Services.Answers["get_AttachmentController"] = Args => new NFAttachmentController();
                Pool.RefreshCommand.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => !Worker.IsBusy, 10000));
                Assert.Equal("PREP.docx", Assert.Single(Pool.ShownItems).Title);
                // Filters narrow ShownItems only; PoolItems still holds all three entries.
                Assert.Equal(3, Pool.PoolItems.Count);
            }
            finally
            {
                Controller.Dispose();
                System.IO.File.Delete(File);
                if (Directory.Exists(Folder))
                    Directory.Delete(Folder, true);
            }
        }

        [Fact]
        public void What_the_pool_view_deletes_leaves_the_pool_file()
        {
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var Controller = PoolController(Folder);
            try
            {
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFAddToAttachmentPoolEvent>().Publish(new[]
                {
                    new NFAttachmentInfo { Title = "Report.pdf", SourceUri = Path.Combine(Folder, "Report.pdf") },
                    new NFAttachmentInfo { Title = "Notes.txt", SourceUri = Path.Combine(Folder, "Notes.txt") },
                });
                var Pool = new NFAttachmentPoolViewModel();
                Pool.Initialize();
                // The FieldInfo is kept, and the worker is read from it afresh at every wait.
                var Worker = typeof(NFAttachmentPoolViewModel).GetField("BackgroundWorker", BindingFlags.NonPublic | BindingFlags.Instance);
                Pool.RefreshCommand.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => !((System.ComponentModel.BackgroundWorker)Worker.GetValue(Pool)).IsBusy, 10000));

                // The entry selected in the pane is deleted: the list is read anew, and so is the pool file by a new controller.
                var View = new PoolView();
                // The pane's selection holds Report.pdf, the entry that DeleteCommand removes.
                View.Selected.Add(Pool.ShownItems.Single(n => n.Title == "Report.pdf"));
                Pool.View = View;
                Pool.DeleteCommand.Execute(null);
                Assert.True(SpinWait.SpinUntil(() => !((System.ComponentModel.BackgroundWorker)Worker.GetValue(Pool)).IsBusy, 10000));
                Assert.Equal("Notes.txt", Assert.Single(Pool.ShownItems).Title);
                // A controller made anew reads the pool file and finds Notes.txt alone.
                Assert.Equal("Notes.txt", Assert.Single(new NFAttachmentController().GetPoolItems(true, false, null)).Title);
            }
            finally
            {
                Controller.Dispose();
                if (Directory.Exists(Folder))
                    Directory.Delete(Folder, true);
            }
        }

        /// <summary>
        /// The pool's pane as the view model sees it: the entries selected in it.
        /// </summary>
        /// <summary>
        /// The shared pool in Folder, as the settings name it, behind a started controller that the pool view reaches.
        /// </summary>
        private NFAttachmentController PoolController(string Folder)
        {
            _Services.Stand<INFSystemClientService>();
            // Settings other than these two answer the default passed as their second argument;
            // the pool is not private, and its path is Folder.
            _Services.Answers["GetBoolSetting"] = Args => (string)Args[0] == "PrivateAttachmentPool" ? false : Args[1];
            _Services.Answers["GetStringSetting"] = Args => (string)Args[0] == "AttachmentPoolPath" ? Folder : Args[1];
            var Controller = new NFAttachmentController();
            Controller.Initialize();
            // From here on, the pool view's get_AttachmentController returns this started
            // controller.
            _Services.Answers["get_AttachmentController"] = Args => Controller;
            _Services.Stand<INFProjectController>();
            return Controller;
        }

        private sealed class PoolView : INFAttachmentPoolView
        {
            /// <summary>
            /// The test fills Selected, and GetSelectedItems returns it as the pane's selection.
            /// </summary>
            public System.Collections.Generic.List<NFAttachmentItemViewModel> Selected { get; } = new System.Collections.Generic.List<NFAttachmentItemViewModel>();
            public System.Collections.Generic.IEnumerable<NFAttachmentItemViewModel> GetSelectedItems() => Selected;
            /// <summary>
            /// Resource keys come back as they are, and the remaining members do nothing.
            /// </summary>
            public string GetString(string ResourceKey) => ResourceKey;
            public void Refresh() { }
            public void Reset() { }
            public bool IsFloatingPane => false;
            public void Show() { }
            public void Hide() { }
            public bool Hidden() => false;
        }

        [Fact]
        public void An_upload_is_checked_against_the_file_and_the_files_stored_under_its_name()
        {
            var Repository = _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFDocumentClientService>();
            // The controller is used without Initialize; CheckUploadPrerequisits is called on it
            // directly.
            var Controller = new NFAttachmentController();
            var Info = new NFExtendedAttachmentInfo { EnginePostfix = "", RepositoryGuid = Guid.NewGuid(), ProjectGuid = Guid.NewGuid() };
            string File = Path.GetTempFileName();
            try
            {
                // A file that is gone is refused before the repository is asked.
                Assert.False(Controller.CheckUploadPrerequisits(new ZlpFileInfo(File + ".missing"), Info));
                // No service was called for the missing file.
                Assert.Empty(_Services.Calls);

                // A name the repository does not hold is taken.
                Assert.True(Controller.CheckUploadPrerequisits(new ZlpFileInfo(File), Info));
                // With no stored file answered, GetFileByFilename is the only call made.
                Assert.Equal(new[] { "GetFileByFilename" }, _Services.Calls.ToArray());

                // A stored file of that name whose content needs no upload is taken as it is, without asking.
                _Services.Answers["GetFileByFilename"] = Args => NFFile.GetInstance();
                Assert.True(Controller.CheckUploadPrerequisits(new ZlpFileInfo(File), Info));
                // FileUploadNeccessary is asked last and has no answer here.
                Assert.Equal("FileUploadNeccessary", _Services.Calls.Last());
                // Neither flag on Info is set in this case.
                Assert.False(Info.ForceUpload || Info.CreateNewFilenameIfExists);
            }
            finally
            {
                System.IO.File.Delete(File);
            }
        }
    
        [Fact]
        public void What_the_attachment_dialogs_ok_hands_on_is_attached_to_the_chosen_node_through_the_controller()
        {
            // The dialog's view model itself does not load under Mono (its SourceImage is a PresentationCore
            // ImageSource): its OK hands the dialog's copy of the attachment on to AttachByDialog, as here.
            _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFDocumentClientService>();
            _Services.Stand<INFSystemClientService>();
            _Services.Answers["FileUploadNeccessary"] = Args => true;
            _Services.Answers["SaveDocument"] = Args => NFSaveResult.Ok;
            var Controller = new NFAttachmentController();
            string Busy = null;
            // The ?? keeps only the first busy message, so later ones cannot overwrite it.
            ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFApplicationBusyMessageEvent>().Subscribe(Text => Busy = Busy ?? Text);

            var Selected = NFTreeNodeViewModel.DummyChild;
            Selected.MyStructureItemViewModel = new NFStructureItemViewModel { Engine = new NFEngine(), Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
            var ListItem = NFListItem.GetInstance(Selected.MyStructureItemViewModel.Project.Id);
            string File = Path.GetTempFileName();
            try
            {
                // AttachByDialog returns true for this request, which is built as the dialog's OK
                // would hand it on.
                Assert.True(Controller.AttachByDialog(new NFExtendedAttachmentInfo
                {
                    SourceUri = File, Type = NFAttachmentType.FileSystem, TargetType = NFAttachmentTargetType.Page, Page = 2,
                    AttachToNode = ListItem, ParentTreeNodes = { Selected }, DeleteSourceAfterAttach = true,
                }));

                // The busy message is the resource text of AttachByDialog.
                Assert.Equal(Strings.NFAttachmentController_AttachByDialog_Anbindungen_werden_erzeugt___, Busy);
                Assert.Equal(2, Assert.Single(ListItem.Attachments).Page);
                // The order is the same as for a silent attach: document, upload, list item.
                Assert.Equal(new[] { "SaveDocument", "Upload", "SaveListItem" }, _Services.Calls.Where(n => n.StartsWith("Save") || n == "Upload").ToArray());
                Assert.False(System.IO.File.Exists(File));
            }
            finally
            {
                Selected.MyStructureItemViewModel = null;
                System.IO.File.Delete(File);
            }
        }

        [Fact]
        public void A_pdf_from_the_pool_attached_to_the_list_becomes_an_item_of_the_files_category()
        {
            foreach (Type Service in new[] { typeof(INFRepositoryClientService), typeof(INFDocumentClientService), typeof(INFCommandManager), typeof(INFCommonInfrastructureService) })
                typeof(ModuleServices).GetMethod("Stand").MakeGenericMethod(Service).Invoke(_Services, null);
            // The pool folder is created below, before the PDF is written into it.
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var Controller = PoolController(Folder);
            _Services.Answers["SaveDocument"] = Args => NFSaveResult.Ok;
            var Item = new NFStructureItemViewModel { Engine = new NFEngine { EndpointNamePostfix = "" }, Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
            NFStructureNode Node = NFStructureNode.GetInstance(Item.Project.Id);
            Item.Project.AddRootNode(Node);
            var Root = new NFProjectNodeViewModel(new NFProjectStructureViewModel { MyStructureItemViewModel = Item, View = _Services.Stand<INFProjectStructureView>() }, Item.Project);
            Root.LoadAndAddChildren();
            Directory.CreateDirectory(Folder);
            string File = Path.Combine(Folder, "Report.pdf");
            // A real file is written in the pool folder, so the pool entry points at something
            // that exists.
            System.IO.File.WriteAllText(File, "%PDF");
            var Events = ServiceLocator.Current.GetInstance<IEventAggregator>();
            try
            {
                // The pool's "to list" hands on its entries under the node selected in the tree.
                Events.GetEvent<NFAddToAttachmentPoolEvent>().Publish(new[] { new NFAttachmentInfo { Title = "Report.pdf", SourceUri = File } });
                // The pool's entries are read back through the controller, and each is wrapped
                // with the selected node as its parent.
                Events.GetEvent<NFMultipleAttachSilentEvent>().Publish(Controller.GetPoolItems(true, false, null).Select(n => new NFExtendedAttachmentInfo(n) { ParentTreeNodes = { Root.Children[0] } }).ToList());

                // The items pane and the tree view it by that category ("Anzeigen").
                Assert.Equal("$FILE:.pdf", Assert.Single(Node.RelationColumns.Single().ListItems).Category);
            }
            finally
            {
                Controller.Dispose();
                // Deleting the folder removes the pool file and the PDF with it.
                Directory.Delete(Folder, true);
            }
        }
    }
}

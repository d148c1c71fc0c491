using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Attachment;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Xunit;
using ZetaLongPaths;

namespace Elvobex.Tests.Modules2
{
    /// <summary>
    /// The attachment module as the Manager composes it: a catalog over the library (its types that load here), the
    /// module's export created by the container, and its Initialize as the module manager runs it.
    /// </summary>
    public class AttachmentModuleTests
    {
        private readonly ModuleServices _Services = new ModuleServices();

        [Fact]
        public void The_module_composes_with_this_versions_attachment_controller()
        {
            using (var Container = new CompositionContainer(new TypeCatalog(Elvobex.Engine.NFEngineHost.LoadableTypes(typeof(NFAttachmentModule).Assembly))))
            {
                Container.ComposeExportedValue(Container);
                Container.ComposeExportedValue<IRegionManager>(new RegionManager());

                var Module = (NFAttachmentModule)Container.GetExports<IModule, IModuleExport>().Single(n => n.Metadata.ModuleType == typeof(NFAttachmentModule)).Value;
                Module.Initialize();

                Assert.IsType<NFAttachmentController>(Module.Controller);
                Assert.Same(Module.Controller, Container.GetExportedValue<INFAttachmentController>());
            }
        }

        [Fact]
        public void A_file_handed_on_silently_becomes_a_stored_document_that_the_node_references()
        {
            var Repository = _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFDocumentClientService>();
            _Services.Stand<INFSystemClientService>();
            NFDocument Saved = null;
            _Services.Answers["FileUploadNeccessary"] = Args => true;
            _Services.Answers["SaveDocument"] = Args => { Saved = (NFDocument)Args[2]; return NFSaveResult.Ok; };
            var Controller = new NFAttachmentController();
            Controller.Initialize();

            // The tree's placeholder node stands for the selected node: the view models of real nodes need the WPF
            // project structure view.
            var Selected = NFTreeNodeViewModel.DummyChild;
            Selected.MyStructureItemViewModel = new NFStructureItemViewModel { Engine = new NFEngine(), Repository = NFRepository.GetInstance(), Project = NFProject.GetInstance() };
            var ListItem = NFListItem.GetInstance(Selected.MyStructureItemViewModel.Project.Id);
            string File = Path.GetTempFileName();
            try
            {
                // As the COM API hands on an attach request of the plug-ins.
                ServiceLocator.Current.GetInstance<IEventAggregator>().GetEvent<NFAttachSilentEvent>().Publish(new NFExtendedAttachmentInfo
                {
                    SourceUri = "file:///" + File, Type = NFAttachmentType.FileSystem, TargetType = NFAttachmentTargetType.Page, Page = 3,
                    AttachToNode = ListItem, ParentTreeNodes = { Selected }, DeleteSourceAfterAttach = true,
                });

                var Attachment = Assert.Single(ListItem.Attachments);
                Assert.Equal(Saved.Id, Attachment.DocumentId);
                Assert.Equal(3, Attachment.Page);
                Assert.Equal(Path.GetFileName(File), Saved.Title);
                Assert.Equal(new[] { "SaveDocument", "Upload", "SaveListItem" }, _Services.Calls.Where(n => n.StartsWith("Save") || n == "Upload").ToArray());
                Assert.False(System.IO.File.Exists(File));
            }
            finally
            {
                Selected.MyStructureItemViewModel = null;
                System.IO.File.Delete(File);
                Controller.Dispose();
            }
        }

        [Fact]
        public void An_upload_is_checked_against_the_file_and_the_files_stored_under_its_name()
        {
            var Repository = _Services.Stand<INFRepositoryClientService>();
            _Services.Stand<INFDocumentClientService>();
            var Controller = new NFAttachmentController();
            var Info = new NFExtendedAttachmentInfo { EnginePostfix = "", RepositoryGuid = Guid.NewGuid(), ProjectGuid = Guid.NewGuid() };
            string File = Path.GetTempFileName();
            try
            {
                // A file that is gone is refused before the repository is asked.
                Assert.False(Controller.CheckUploadPrerequisits(new ZlpFileInfo(File + ".missing"), Info));
                Assert.Empty(_Services.Calls);

                // A name the repository does not hold is taken.
                Assert.True(Controller.CheckUploadPrerequisits(new ZlpFileInfo(File), Info));
                Assert.Equal(new[] { "GetFileByFilename" }, _Services.Calls.ToArray());

                // A stored file of that name whose content needs no upload is taken as it is, without asking.
                _Services.Answers["GetFileByFilename"] = Args => NFFile.GetInstance();
                Assert.True(Controller.CheckUploadPrerequisits(new ZlpFileInfo(File), Info));
                Assert.Equal("FileUploadNeccessary", _Services.Calls.Last());
                Assert.False(Info.ForceUpload || Info.CreateNewFilenameIfExists);
            }
            finally
            {
                System.IO.File.Delete(File);
            }
        }
    }
}

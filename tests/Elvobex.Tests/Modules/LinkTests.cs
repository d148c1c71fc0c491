using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Attachment;
using Elvobex.Presentation.WPF.Module.Items;
using Elvobex.Presentation.WPF.Module.Services;
using Elvobex.Tests.Engine;
using Elvobex.Tests.Shell;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.Prism.Events;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// Links of the items pane (002) against the Engine: a web link as the URL dialog hands it to the attachment
    /// controller (013), and a hyperlink item as "paste as hyperlink" has the Engine copy it, opened as "Öffnen"
    /// publishes them to the items controller. The Manager's side runs in a domain that reads the Manager's config.
    /// </summary>
    [Collection("Engine")]
    public class LinkTests : IClassFixture<ManagerDomain<LinkSide>>
    {
        private readonly LinkSide _Manager;

        public LinkTests(ManagerDomain<LinkSide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            _Manager.Prepare(Engine.Folder);
        }

        [Fact]
        public void A_web_link_of_the_URL_dialog_becomes_an_Http_item_whose_opening_hands_its_address_to_the_system()
        {
            Assert.Equal(new[] { "Http", "https://example.org/akte", "https://example.org/akte" }, _Manager.LinkOpened(NFAttachmentType.Http, "https://example.org/akte", "https://example.org/akte"));
        }

        [Fact]
        public void A_juris_link_of_the_juris_dialog_becomes_a_JurisOnline_item_whose_opening_hands_the_juris_address_of_its_id_to_the_system()
        {
            const string Address = "http://www.juris.de/jportal/portal/page/jurisw.psml?doc.id=KORE312342017&showdoccase=1";
            Assert.Equal(new[] { "JurisOnline", "KORE312342017", Address }, _Manager.LinkOpened(NFAttachmentType.JurisOnline, "KORE312342017", Address));
        }

        [Fact]
        public void A_pasted_hyperlink_item_names_its_source_and_a_hyperlink_to_an_address_opens_it()
        {
            Assert.Equal(new[] { "ElvobexHyperlink", "Quelle", "https://example.org/norm" }, _Manager.HyperlinkFollowed("https://example.org/norm"));
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class LinkSide : MarshalByRefObject
    {
        private readonly ModuleServices _Services = new ModuleServices();
        private NFStructureItemViewModel _Item;
        private NFTreeNodeViewModel _Chapter;

        /// <summary>
        /// Once: a repository with a project whose chapter has its standard relation column and an item, the chapter's
        /// node view model as the tree shows it, the repository client service the modules call.
        /// </summary>
        public void Prepare(string Folder)
        {
            if (_Item != null)
                return;
            _Services.Register<INFCommonInfrastructureService>(new NFCommonInfrastructureService());
            _Services.Register<INFRepositoryClientService>(new NFRepositoryClientService(null, EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>(), null, null, null, null, null));
            _Services.Stand<INFSystemClientService>();
            _Services.Stand<INFDocumentClientService>();
            var Repository = NFRepository.GetInstance();
            Repository.RepositoryType = "SqLite";
            Repository.ConnectionStringRepository = "Data Source=" + Path.Combine(Folder, "verweise.db");
            using (var Proxy = new NFSystemServiceProxy())
                Proxy.SystemService.SaveRepositories(Proxy.SystemService.GetRepositories().Concat(new[] { Repository }).ToList());
            var Project = NFProject.GetInstance();
            Project.Title = "Akte Links";
            NFStructureNode Chapter = NFStructureNode.GetInstance(Project.Id);
            Chapter.Title = "Sachverhalt";
            Project.AddRootNode(Chapter);
            Chapter.AddRelationColumn(NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Standard));
            NFListItem Item = NFListItem.GetInstance(Project.Id);
            Item.Title = "Kaufvertrag";
            Item.SortIndex = 1;
            Chapter.RelationColumns[0].AddListItem(Item);
            using (var Proxy = new NFRepositoryServiceProxy())
            {
                Assert.Equal("", Proxy.RepositoryService.Initialize(Repository));
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(Repository.Id, Project));
            }
            // Opened as the project controller's first phase loads it, through the client core's project tree manager.
            Project = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>().GetProject(Project.Id, Repository.Id, "$Localhost").ProjectModel;
            _Item = new NFStructureItemViewModel { Engine = new NFEngine { EndpointNamePostfix = "$Localhost" }, Repository = Repository, Project = Project };
            // The structure view model schedules on the caller's context, which a call into this domain has none of.
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext.Current ?? new SynchronizationContext());
            var Root = new NFProjectNodeViewModel(new NFProjectStructureViewModel { MyStructureItemViewModel = _Item, View = _Services.Stand<INFProjectStructureView>() }, Project);
            Root.LoadAndAddChildren();
            _Chapter = Root.Children[0];
        }

        private INFRepositoryClientService RepositoryService => _Services.GetInstance<INFRepositoryClientService>();

        private IEventAggregator Events => _Services.GetInstance<IEventAggregator>();

        /// <summary>
        /// The URL or juris dialog's OK (NFAddUrlLinkViewModel.OnOk, NFAddJurisLinkViewModel.OnOk) as it hands the link
        /// (an address, a juris document id) to the attachment controller; the new item read back from the Engine: its
        /// category and link; then opened as the items' "Öffnen" publishes it: what the system's handler was given.
        /// </summary>
        public string[] LinkOpened(NFAttachmentType Type, string Source, string Address)
        {
            var Controller = new NFAttachmentController();
            Controller.Initialize();
            try
            {
                Events.GetEvent<NFAttachSilentEvent>().Publish(new NFExtendedAttachmentInfo
                {
                    EnginePostfix = _Item.Engine.EndpointNamePostfix, RepositoryGuid = _Item.Repository.Id, ProjectGuid = _Item.Project.Id,
                    SourceUri = Source, SourceType = "", Title = Source, Type = Type, TargetType = NFAttachmentTargetType.Document,
                    ReferenceDate = DateTime.Now, AttachToDefaultRelationColumn = true, ParentTreeNodes = { _Chapter },
                });
            }
            finally
            {
                Controller.Dispose();
            }
            Guid Stored = RepositoryService.GetStructureNode("$Localhost", _Item.Repository.Id, _Chapter.GetNode().Id, false, false, true, true)
                .RelationColumns.SelectMany(n => n.ListItems).Single(n => n.Title == Source).Id;
            NFListItem Link = RepositoryService.GetListItem("$Localhost", _Item.Repository.Id, Stored, false, false, true, true, true, true);
            Link.MyRepositoryId = _Item.Repository.Id;
            return new[] { Link.Category, Link.Attachments.Single().Uri, Opened(Address, () => Events.GetEvent<NFOpenAttachedDocumentEvent>().Publish(Link)) };
        }

        /// <summary>
        /// The chapter's item pasted as hyperlink into its column as the paste's branch asks the Engine (CopyListItem as
        /// hyperlink, the copy read back): its category and the title of what its link names, parsed as the items
        /// controller parses it and read from the Engine as it reads it ("Quelle" for the source item); then a hyperlink node holding a web address,
        /// opened as the items' "Öffnen" publishes it: what the system's handler was given.
        /// </summary>
        public string[] HyperlinkFollowed(string Address)
        {
            NFStructureNode Chapter = (NFStructureNode)_Chapter.GetNode();
            NFListItem Source = Chapter.RelationColumns[0].ListItems.Single(n => n.Title == "Kaufvertrag");
            Guid Copy = RepositoryService.CopyListItem("$Localhost", _Item.Repository.Id, Source.Id, _Item.Repository.Id, _Item.Project.Id, Chapter.RelationColumns[0], false, -1, "", false, true, false);
            NFListItem Hyperlink = RepositoryService.GetListItem("$Localhost", _Item.Repository.Id, Copy, false, false, true, true, true, true);

            var Types = new System.Collections.Generic.List<NFDomainObjectType>();
            var Ids = new System.Collections.Generic.List<Guid>();
            string Parameters = "", ProjectFilename = "", EnginePostfix = "";
            Assert.True(NFHyperlinkTools.ParseHyperlink(Hyperlink.Hyperlink, Types, Ids, ref Parameters, ref ProjectFilename, ref EnginePostfix));
            var Found = (NFNode)RepositoryService.GetDomainObject("$Localhost", Ids[Types.IndexOf(NFDomainObjectType.Repository)], Ids.Last(), Types.Last());

            NFListItem WebHyperlink = NFListItem.GetInstance(_Item.Project.Id);
            WebHyperlink.Hyperlink = Address;
            return new[] { Hyperlink.Category, Found.Id == Source.Id ? "Quelle" : Found.Title, Opened(Address, () => Events.GetEvent<NFExecuteHyperlinkNodeEvent>().Publish(WebHyperlink)) };
        }

        /// <summary>
        /// What the system's handler is given when Open runs with the items controller started as the items module
        /// imports it. Under Mono, Process.Start of an address does not reach xdg-open (Mono 6.8 gives up before it):
        /// it starts the address as a program found on the PATH, so a program placed there under the address's name
        /// writes the name it was started by.
        /// </summary>
        private string Opened(string Address, Action Open)
        {
            string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string Program = Path.Combine(Folder, Address), Written = Path.Combine(Folder, "opened.txt");
            Directory.CreateDirectory(Path.GetDirectoryName(Program));
            File.WriteAllText(Program, "#!/bin/sh\nprintf %s \"$0\" > '" + Written + "'\n");
            Process.Start(new ProcessStartInfo("chmod", "+x \"" + Program + "\"") { UseShellExecute = false }).WaitForExit();
            string Path0 = Environment.GetEnvironmentVariable("PATH");
            var Controller = new NFItemsController();
            try
            {
                Environment.SetEnvironmentVariable("PATH", Folder + ":" + Path0);
                Open();
                Assert.True(SpinWait.SpinUntil(() => File.Exists(Written) && new FileInfo(Written).Length > 0, 10000));
                return File.ReadAllText(Written).Substring(Folder.Length + 1);
            }
            finally
            {
                Environment.SetEnvironmentVariable("PATH", Path0);
                Controller.Dispose();
                Directory.Delete(Folder, true);
            }
        }
    }
}

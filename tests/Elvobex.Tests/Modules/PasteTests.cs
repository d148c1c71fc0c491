using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Module.Services;
using Elvobex.Tests.Engine;
using Elvobex.Tests.Shell;
using MELTETIX.Common.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The pastes of 043's cut/copy/paste manager as a sync copy and as a link, with the Engine calls each of its branches
    /// makes through the repository client service (032) and the client core's project tree (034), and the calls of the
    /// sync-copies dialog (002). The manager itself reads the active project from the infrastructure client service,
    /// which Mono can't load. The Manager's side runs in a domain that reads the Manager's config, against the started
    /// Engine.
    /// </summary>
    [Collection("Engine")]
    public class PasteTests : IClassFixture<ManagerDomain<PasteSide>>
    {
        private readonly PasteSide _Manager;
        private readonly string _Folder;

        public PasteTests(ManagerDomain<PasteSide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            _Folder = Engine.Folder;
        }

        [Fact]
        public void An_item_pasted_as_sync_copy_shares_a_new_sync_group_with_its_source_and_the_sync_copies_dialog_lists_both()
        {
            Assert.Equal(new[] { "True", "Kaufvertrag@Rechtslage", "Kaufvertrag@Sachverhalt" }, _Manager.ItemSyncCopy(_Folder));
        }

        [Fact]
        public void An_item_pasted_as_link_points_at_its_source()
        {
            Assert.Equal(new[] { "True", "Rechtslage" }, _Manager.ItemLink(_Folder));
        }

        [Fact]
        public void A_node_pasted_as_link_points_at_its_source_and_one_pasted_as_sync_copy_is_a_copy_in_its_new_sync_group()
        {
            Assert.Equal(new[] { "True", "Sachverhalt|Sachverhalt" }, _Manager.NodeLinkAndSyncCopy(_Folder));
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class PasteSide : MarshalByRefObject
    {
        private const string Engine = "$Localhost";
        private NFRepositoryClientService _Service;
        private Guid _Repository;

        /// <summary>A project with two chapters, "Sachverhalt" holding the item "Kaufvertrag" and "Rechtslage", each with its column.</summary>
        private NFProject Prepare(string Folder)
        {
            if (_Service == null)
            {
                new ModuleServices().Register<INFCommonInfrastructureService>(new NFCommonInfrastructureService());
                _Service = new NFRepositoryClientService(null, EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>(),
                    null, null, null, EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager>(), new NFCommonInfrastructureService());
                var Repository = NFRepository.GetInstance();
                Repository.RepositoryType = "SqLite";
                Repository.ConnectionStringRepository = "Data Source=" + Path.Combine(Folder, "paste.db");
                using (var Proxy = new NFSystemServiceProxy())
                    Proxy.SystemService.SaveRepositories(Proxy.SystemService.GetRepositories().Concat(new[] { Repository }).ToList());
                using (var Proxy = new NFRepositoryServiceProxy())
                    Assert.Equal("", Proxy.RepositoryService.Initialize(Repository));
                _Repository = Repository.Id;
            }
            NFProject Project = NFProject.GetInstance();
            foreach (string Title in new[] { "Sachverhalt", "Rechtslage" })
            {
                NFStructureNode Chapter = NFStructureNode.GetInstance(Project.Id);
                Chapter.Title = Title;
                Project.AddRootNode(Chapter);
                Chapter.EnsureDefaultRelationColumn();
            }
            NFListItem Item = NFListItem.GetInstance(Project.Id);
            Item.Title = "Kaufvertrag";
            Project.RootNodes[0].RelationColumns[0].AddListItem(Item);
            using (var Proxy = new NFRepositoryServiceProxy())
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(_Repository, Project));
            return Project;
        }

        /// <summary>
        /// "Als Sync-Kopie" (002 OnInsertSyncCopy: DeepSyncCopy) as 043's InsertAsListItem pastes it into the second
        /// chapter's column: the copy, then one new sync group saved on the clipboard's source and on the copy (no other
        /// sync copy loaded). Then what the sync-copies dialog loads for the copy's sync group: whether it is a new one,
        /// and each member's title with its chapter.
        /// </summary>
        public string[] ItemSyncCopy(string Folder)
        {
            NFProject Project = Prepare(Folder);
            Guid ItemId = Project.RootNodes[0].RelationColumns[0].ListItems[0].Id;
            NFRelationColumn Target = Project.RootNodes[1].RelationColumns[0];
            NFListItem Source = _Service.GetListItem(Engine, _Repository, ItemId, true, false, false, false, false, false);
            bool Deep = Source.Children.Any() && Source.Children.FirstOrDefault(n => n.Children.Any()) == null;
            Guid CopyId = _Service.CopyListItem(Engine, _Repository, ItemId, _Repository, Project.Id, Target, Deep, 1, String.Empty, false, false, false);
            NFListItem Copy = _Service.GetListItem(Engine, _Repository, CopyId, Deep, false, true, true, true, true);
            // The items pane's row node, as the copy put it on the clipboard.
            NFListItem Clipboard = _Service.GetListItem(Engine, _Repository, ItemId, false, false, true, true, true, true);
            var NeedToDelete = new List<NFNode>();
            Clipboard.SyncGroup = Guid.NewGuid();
            Copy.SyncGroup = Clipboard.SyncGroup;
            Clipboard.State = NFEntityState.Modified;
            Copy.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, _Service.SaveListItem(Engine, _Repository, Clipboard, false, NeedToDelete, false));
            NeedToDelete.Add(Clipboard);
            Assert.Equal(NFSaveResult.Ok, _Service.SaveListItem(Engine, _Repository, Copy, false, NeedToDelete, false));

            Guid SyncGroup = _Service.GetListItem(Engine, _Repository, CopyId).SyncGroup;
            IList<NFListItem> Members = _Service.GetSyncGroupListItems(Engine, _Repository, Project.Id, SyncGroup);
            IDictionary<Guid, Guid> Parents = _Service.GetParentStructureNodeMap(Engine, _Repository, Members.Select(n => n.Id).ToList());
            return new[] { (SyncGroup != Guid.Empty).ToString() }
                .Concat(Members.Select(n => n.Title + "@" + _Service.GetStructureNode(Engine, _Repository, Parents[n.Id]).Title).OrderBy(n => n)).ToArray();
        }

        /// <summary>
        /// "Als Verknüpfung" (002 OnInsertLink: Link) as 043's InsertAsListItem pastes it into the second chapter's column:
        /// whether the entry read back points at the source, and its chapter.
        /// </summary>
        public string[] ItemLink(string Folder)
        {
            NFProject Project = Prepare(Folder);
            Guid ItemId = Project.RootNodes[0].RelationColumns[0].ListItems[0].Id;
            NFListItem Source = _Service.GetListItem(Engine, _Repository, ItemId, false, false, false, false, false, false);
            Assert.False(Source.IsLink);
            Guid LinkId = _Service.CopyListItem(Engine, _Repository, ItemId, _Repository, Project.Id, Project.RootNodes[1].RelationColumns[0], false, 1, String.Empty, true, false, false);
            NFListItem Link = _Service.GetListItem(Engine, _Repository, LinkId, false, false, false, false, false, false);
            Guid Chapter = _Service.GetParentStructureNodeMap(Engine, _Repository, new[] { LinkId })[LinkId];
            return new[] { (Link.LinkedToId == ItemId).ToString(), _Service.GetStructureNode(Engine, _Repository, Chapter).Title };
        }

        /// <summary>
        /// The project tree's pastes (043 InsertAsStructureNode, as the tree's link and sync copy commands and 026's drops
        /// ask) of the first chapter into the second, through the opened project's tree (034): whether the stored link
        /// points at its source; then the sync copy, one new sync group saved on source and copy, and the titles of the
        /// members the sync-copies dialog loads for it.
        /// </summary>
        public string[] NodeLinkAndSyncCopy(string Folder)
        {
            NFProject Project = Prepare(Folder);
            ProjectManager Tree = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>().GetProject(Project.Id, _Repository, Engine);
            NFStructureNode Source = Tree.FindStructureNodeById(Project.RootNodes[0].Id);
            Guid TargetId = Project.RootNodes[1].Id;
            NFStructureNode Link = Tree.CopyStructureNode(Source, TargetId, new CopyConfiguration { DepthLevel = 2, Operation = CutCopyPasteOperation.Link, NewSortIndex = 1 });
            bool Linked = _Service.GetStructureNode(Engine, _Repository, Link.Id).LinkedToId == Source.Id;

            NFStructureNode Copy = Tree.CopyStructureNode(Source, TargetId, new CopyConfiguration { DepthLevel = 2, Operation = CutCopyPasteOperation.DeepSyncCopy, NewSortIndex = 2 });
            var NeedToDelete = new List<NFNode>();
            Source.SyncGroup = Guid.NewGuid();
            Copy.SyncGroup = Source.SyncGroup;
            Source.State = NFEntityState.Modified;
            Copy.State = NFEntityState.Modified;
            Assert.Equal(NFSaveResult.Ok, _Service.SaveStructureNode(Engine, _Repository, Source, false, NeedToDelete, false));
            NeedToDelete.Add(Source);
            Assert.Equal(NFSaveResult.Ok, _Service.SaveStructureNode(Engine, _Repository, Copy, false, NeedToDelete, false));
            IList<NFStructureNode> Members = _Service.GetSyncGroupStructureNodes(Engine, _Repository, Project.Id, _Service.GetStructureNode(Engine, _Repository, Copy.Id).SyncGroup);
            return new[] { Linked.ToString(), string.Join("|", Members.Select(n => n.Title)) };
        }
    }
}

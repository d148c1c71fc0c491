using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.DomainModelExtensions;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services;
using Elvobex.Presentation.WPF.Module.Structures;
using Elvobex.Tests.Engine;
using Elvobex.Tests.Shell;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Xunit;

namespace Elvobex.Tests.Modules
{
    /// <summary>
    /// The jobs of the project tree's context menu (026 NFProjectStructureView) against the Engine, on a project opened
    /// as the project controller opens it (034's project tree) and shown in 043's tree view models, through the
    /// repository client service (032). Where a handler sets WPF's wait cursor (which Mono can't load) its Engine
    /// calls are made as it makes them. The Manager's side runs in a domain that reads the Manager's config.
    /// </summary>
    [Collection("Engine")]
    public class TreeMenuTests : IClassFixture<ManagerDomain<TreeMenuSide>>
    {
        private readonly TreeMenuSide _Manager;

        public TreeMenuTests(ManagerDomain<TreeMenuSide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            _Manager.Prepare(Engine.Folder);
        }

        [Fact]
        public void New_query_nodes_are_stored_after_their_siblings_with_their_children_in_order_and_refresh_to_the_matches()
        {
            Assert.Equal("Kaufvertrag:1 Mietvertrag:2 QueryStructureNodes:3 | QueryResult:1 QueryFilter:2 QuerySort:3 | Kaufvertrag",
                _Manager.NewQueryRefreshed(NFStructureNodeType.QueryStructureNodes));
            Assert.Equal("Kaufvertrag:1 Mietvertrag:2 QueryListItems:3 | QueryFilter:1 QuerySort:2 | Kaufangebot",
                _Manager.NewQueryRefreshed(NFStructureNodeType.QueryListItems));
        }

        [Fact]
        public void Sorting_a_nodes_children_stores_their_order_ascending_and_descending()
        {
            Assert.Equal(new[] { "Antwort Beweis Klage", "Klage Beweis Antwort" }, _Manager.Sorted());
        }

        [Fact]
        public void A_node_moved_down_takes_the_next_ones_place_in_the_project_trees_order()
        {
            Assert.Equal("Antwort:1 Klage:2 Beweis:3", _Manager.MovedDown());
        }

        [Fact]
        public void A_node_converted_to_a_list_item_leaves_the_tree_for_its_parents_first_column()
        {
            Assert.Equal(new[] { "Kaufvertrag", "Notiz" }, _Manager.ConvertedToListItem());
        }

        [Fact]
        public void Inheriting_relation_columns_down_gives_every_node_below_the_columns_it_lacks()
        {
            Assert.Equal(new[] { "Standard Fristen", "Standard Fristen" }, _Manager.InheritedDown());
        }

        [Fact]
        public void The_consistency_check_finds_a_sort_gap_and_an_orphaned_link_which_the_fix_removes()
        {
            Assert.Equal(new[] { "Invalid sort order|Cannot find link target", "", "A:1 B:2" }, _Manager.CheckedAndFixed());
        }

        [Fact]
        public void A_comment_item_made_from_the_tree_goes_last_in_the_nodes_first_column_with_its_empty_note()
        {
            Assert.Equal("Kaufvertrag:1 Neuer Kommentar:2 ListItem_Standard 1", _Manager.NewComment());
        }

        [Fact]
        public void A_relation_column_added_to_a_node_is_inherited_by_its_children_and_removed_again_when_empty()
        {
            Assert.Equal(new[] { "Standard Neue Relationsspalte 2", "Standard Neue Relationsspalte 2", "Standard", "Standard Neue Relationsspalte 2" }, _Manager.ColumnAddedInheritedRemoved());
        }

        [Fact]
        public void A_node_pasted_as_hyperlink_becomes_a_hyperlink_node_to_its_source()
        {
            Assert.Equal(new[] { "ElvobexHyperlink", "Quelle", "Rechtslage" }, _Manager.PastedAsHyperlink());
        }

        [Fact]
        public void A_node_dropped_from_another_project_before_a_root_node_leaves_that_root_node_in_its_sync_group()
        {
            Assert.Equal("Beweis:1:False Sachverhalt:2:True", _Manager.DroppedFromAnotherProject());
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class TreeMenuSide : MarshalByRefObject
    {
        private const string Engine = "$Localhost";
        private readonly ModuleServices _Services = new ModuleServices();
        private NFRepository _Repository;
        private NFStructureItemViewModel _Item;

        private INFRepositoryClientService Service => _Services.GetInstance<INFRepositoryClientService>();

        /// <summary>Once: a repository of the Engine and the services the tree calls.</summary>
        public void Prepare(string Folder)
        {
            if (_Repository != null)
                return;
            _Services.Register<INFCommonInfrastructureService>(new NFCommonInfrastructureService());
            _Services.Register<INFRepositoryClientService>(new NFRepositoryClientService(null, EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>(), null, null, null, null, null));
            _Services.Stand<INFSystemClientService>();
            _Services.Stand<INFCommandManager>();
            _Repository = NFRepository.GetInstance();
            _Repository.RepositoryType = "SqLite";
            _Repository.ConnectionStringRepository = "Data Source=" + Path.Combine(Folder, "baum.db");
            using (var Proxy = new NFSystemServiceProxy())
                Proxy.SystemService.SaveRepositories(Proxy.SystemService.GetRepositories().Concat(new[] { _Repository }).ToList());
            using (var Proxy = new NFRepositoryServiceProxy())
                Assert.Equal("", Proxy.RepositoryService.Initialize(_Repository));
        }

        /// <summary>A new project whose chapter (with its standard column) holds the given child nodes and list items.</summary>
        private NFProject Project(string[] Nodes, string[] Items)
        {
            NFProject Project = NFProject.GetInstance();
            NFStructureNode Chapter = NFStructureNode.GetInstance(Project.Id);
            Chapter.Title = "Sachverhalt";
            Project.AddRootNode(Chapter);
            Chapter.EnsureDefaultRelationColumn();
            Chapter.RelationColumns[0].Title = "Standard";
            foreach (string Title in Nodes)
                Chapter.AddChild(Node(Project, Title));
            foreach (string Title in Items)
            {
                NFListItem Item = NFListItem.GetInstance(Project.Id);
                Item.Title = Title;
                Chapter.RelationColumns[0].AddListItem(Item);
            }
            return Project;
        }

        private static NFStructureNode Node(NFProject Project, string Title)
        {
            NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
            Node.Title = Title;
            return Node;
        }

        /// <summary>
        /// Stores the project and opens it as the project controller's first phase does (034's project tree); its tree as
        /// the structure pane shows it, the chapter's level loaded.
        /// </summary>
        private NFTreeNodeViewModel Open(NFProject Project, out NFProjectStructureViewModel Structure)
        {
            using (var Proxy = new NFRepositoryServiceProxy())
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(_Repository.Id, Project));
            ProjectManager Tree = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>().GetProject(Project.Id, _Repository.Id, Engine);
            _Item = new NFStructureItemViewModel { Engine = new NFEngine { EndpointNamePostfix = Engine }, Repository = _Repository, Project = Tree.ProjectModel, ProjectManager = Tree };
            // The structure view model schedules on the caller's context, which a call into this domain has none of.
            SynchronizationContext.SetSynchronizationContext(SynchronizationContext.Current ?? new SynchronizationContext());
            Structure = new NFProjectStructureViewModel { MyStructureItemViewModel = _Item, View = _Services.Stand<INFProjectStructureView>() };
            var Root = new NFProjectNodeViewModel(Structure, Tree.ProjectModel);
            Root.LoadAndAddChildren();
            Root.Children[0].LoadAndAddChildren();
            return Root.Children[0];
        }

        /// <summary>The stored child nodes of a node, in their order, as "title:sort index".</summary>
        private string Stored(Guid Node)
        {
            return string.Join(" ", Service.GetStructureNode(Engine, _Repository.Id, Node, false, true).Children.OrderBy(n => n.SortIndex).Select(n => n.Title + ":" + n.SortIndex));
        }

        /// <summary>A new sub node as the tree's "new" handlers make it (043): by the project tree, its column, then AddChildNode.</summary>
        private NFTreeNodeViewModel Add(NFTreeNodeViewModel Parent, bool UnderParent, string Category, NFStructureNodeType Type, string Expression = null)
        {
            NFStructureNode Node = _Item.ProjectManager.AddNewStructureNodeAsync(UnderParent ? Parent.GetNode() : null, Category);
            Node.Title = Type.ToString();
            Node.LogicalType = (int)Type;
            Node.ExternalId1 = Expression;
            Node.AddRelationColumn(NFRelationColumn.GetInstance(_Item.Project.Id, NFRelationColumnType.Standard), -1);
            return Parent.AddChildNode(Node, false, false, true, null, true, true);
        }

        /// <summary>
        /// A query node made under the chapter as OnNewSubNodeQueryStructureNodes (under the chapter, then result, filter
        /// and sort) or OnNewSubNodeQueryListItems (filter and sort) make it, a title filter item as OnNewSubNodeFilterItem
        /// adds it, then refreshed as the query controller's RefreshQueryResult calls the client (its filter read within
        /// this opening: 029 does not yet store ExternalId1). The chapter's and the query's stored children, and the
        /// titles of what the result links to.
        /// </summary>
        public string NewQueryRefreshed(NFStructureNodeType Type)
        {
            NFTreeNodeViewModel Chapter = Open(Project(new[] { "Kaufvertrag", "Mietvertrag" }, new[] { "Kaufangebot", "Mietangebot" }), out _);
            bool ForNodes = Type == NFStructureNodeType.QueryStructureNodes;
            NFTreeNodeViewModel Query = Add(Chapter, ForNodes, "_StructureNode_" + Type, Type);
            if (ForNodes)
                Add(Query, false, "_StructureNode_QueryResult", NFStructureNodeType.QueryResult);
            NFTreeNodeViewModel Filter = Add(Query, false, "_StructureNode_Filter", NFStructureNodeType.QueryFilter);
            Add(Query, false, "_StructureNode_Sort", NFStructureNodeType.QuerySort);
            Add(Filter, false, "_StructureNode_FilterItem", NFStructureNodeType.QueryFilterItem, "title$$$[$$$Kauf");

            var Controller = new NFQueryController();
            NFNode Parent = Query.Parent.GetNode();
            IEnumerable<Guid> Linked;
            if (ForNodes)
            {
                var Where = LinqKit.PredicateBuilder.And(LinqKit.PredicateBuilder.True<NFStructureNode>(), QueryFilter<NFStructureNode>(Controller, "GetQueryWhereExpressionForStructureNodes", Filter));
                Service.UpdatePersistentQueryResultForStructureNodes(Engine, _Repository.Id, _Item.Project.Id, Query.GetNode().Id, Parent.Id, (NFDomainObjectType)Parent.DomainObjectType, Where, new Dictionary<string, bool>());
                Guid Result = Query.Children.Single(n => n.GetNode().LogicalType == (int)NFStructureNodeType.QueryResult).GetNode().Id;
                Linked = Service.GetStructureNode(Engine, _Repository.Id, Result, false, true).Children.Select(n => n.LinkedToId);
            }
            else
            {
                var Where = LinqKit.PredicateBuilder.And(LinqKit.PredicateBuilder.True<NFListItem>(), QueryFilter<NFListItem>(Controller, "GetQueryWhereExpressionForListItems", Filter));
                Service.UpdatePersistentQueryResultForListItems(Engine, _Repository.Id, _Item.Project.Id, Query.GetNode().Id, Parent.Id, (NFDomainObjectType)Parent.DomainObjectType, Where, new Dictionary<string, bool>());
                Linked = Service.GetStructureNode(Engine, _Repository.Id, Query.GetNode().Id, false, false, true, true).RelationColumns.SelectMany(c => c.ListItems).Select(n => n.LinkedToId);
            }
            NFStructureNode Stored = Service.GetStructureNode(Engine, _Repository.Id, Parent.Id, false, true, true, true);
            var Titles = Stored.Children.Select(n => (NFNode)n).Concat(Stored.RelationColumns[0].ListItems).ToDictionary(n => n.Id, n => n.Title);
            return this.Stored(Parent.Id) + " | " + this.Stored(Query.GetNode().Id) + " | " + string.Join(" ", Linked.Select(Id => Titles[Id]));
        }

        private static Expression<Func<T, bool>> QueryFilter<T>(NFQueryController Controller, string Method, NFTreeNodeViewModel Filter)
        {
            return (Expression<Func<T, bool>>)typeof(NFQueryController).GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Controller, new object[] { Filter.GetNode() });
        }

        /// <summary>
        /// The chapter's children sorted by title as OnSortAscending and then OnSortDescending sort them, and saved as 032's
        /// SaveStructureNodes sends them (which Mono can't run to its end: after the save it reads the engines of the
        /// infrastructure client service); each time, their titles as stored, in their order.
        /// </summary>
        public string[] Sorted()
        {
            NFTreeNodeViewModel Chapter = Open(Project(new[] { "Klage", "Antwort", "Beweis" }, new string[0]), out _);
            var Results = new List<string>();
            foreach (bool Ascending in new[] { true, false })
            {
                var Nodes = Chapter.Children.Select(n => (NFStructureNode)n.GetNode());
                List<NFStructureNode> Changed = new List<NFStructureNode>();
                int SortIndex = 1;
                foreach (NFStructureNode Node in (Ascending ? Nodes.OrderBy(n => n.Title, StringComparer.InvariantCultureIgnoreCase) : Nodes.OrderByDescending(n => n.Title, StringComparer.InvariantCultureIgnoreCase)).ToList())
                {
                    if (Node.SortIndex != SortIndex)
                    {
                        Node.SortIndex = SortIndex;
                        Node.Modified(true);
                        Changed.Add(Node);
                    }
                    ++SortIndex;
                }
                Changed.ForEach(n => n.StructureNodeParent = null);
                var Bag = new NFConcurrencyItemBag();
                using (var Proxy = new NFRepositoryServiceProxy(Engine))
                    Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveStructureNodes(_Repository.Id, Changed, ref Bag, false));
                Results.Add(string.Join(" ", Service.GetStructureNode(Engine, _Repository.Id, Chapter.GetNode().Id, false, true).Children.OrderBy(n => n.SortIndex).Select(n => n.Title)));
            }
            return Results.ToArray();
        }

        /// <summary>The chapter's first child moved down as OnMoveDown moves it (034 MoveNode); the chapter's children in the project tree's order.</summary>
        public string MovedDown()
        {
            NFTreeNodeViewModel Chapter = Open(Project(new[] { "Klage", "Antwort", "Beweis" }, new string[0]), out _);
            NFStructureNode Parent = _Item.ProjectManager.FindStructureNodeById(Chapter.GetNode().Id);
            _Item.ProjectManager.MoveNode(Parent.Children[0].Id, Elvobex.Core.Constants.NodeMoveDirection.Down);
            return string.Join(" ", Parent.Children.Select(n => n.Title + ":" + n.SortIndex));
        }

        /// <summary>
        /// The chapter's child "Notiz" converted as OnConvertToListItem converts it (the Engine's conversion, the item read
        /// back, added to the parent's first column and the column saved); the chapter's stored column.
        /// </summary>
        public string[] ConvertedToListItem()
        {
            NFTreeNodeViewModel Chapter = Open(Project(new[] { "Notiz" }, new[] { "Kaufvertrag" }), out _);
            var Parent = (NFStructureNode)Chapter.GetNode();
            var Node = (NFStructureNode)Chapter.Children[0].GetNode();
            Guid ItemId = Service.ConvertStructureNodeToListItem(Engine, _Repository.Id, Node.Id, Parent, true);
            NFListItem Item = Service.GetListItem(Engine, _Repository.Id, ItemId, true, true, true, true, true, false);
            _Item.ProjectManager.RemoveNode(Node);
            Parent.RemoveChild(Node);
            Item.SortIndex = 0;
            Parent.RelationColumns[0].AddListItem(Item, -1, true);
            Item.State = NFEntityState.Modified;
            Service.SaveListItems(Engine, Parent.MyRepositoryId, Parent.RelationColumns[0].ListItems, false, false);
            NFStructureNode Stored = Service.GetStructureNode(Engine, _Repository.Id, Parent.Id, false, true, true, true);
            Assert.Empty(Stored.Children);
            return Stored.RelationColumns[0].ListItems.OrderBy(n => n.SortIndex).Select(n => n.Title).ToArray();
        }

        /// <summary>
        /// The tree's "inherit relation columns down" on the chapter (columns "Standard" and "Fristen"), whose child has
        /// "Standard" and whose grandchild no column; the columns child and grandchild have as stored.
        /// </summary>
        public string[] InheritedDown()
        {
            NFProject Project = this.Project(new[] { "Kauf" }, new string[0]);
            NFStructureNode Chapter = Project.RootNodes[0];
            NFRelationColumn Column = NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Standard);
            Column.Title = "Fristen";
            Chapter.AddRelationColumn(Column);
            Chapter.Children[0].EnsureDefaultRelationColumn();
            Chapter.Children[0].RelationColumns[0].Title = "Standard";
            Chapter.Children[0].AddChild(Node(Project, "Mangel"));
            NFTreeNodeViewModel Selected = Open(Project, out NFProjectStructureViewModel Structure);
            Structure.SelectedNodeViewModel = Selected;
            Structure.InheritDownRelationColumnsCommand.Execute(null);
            return new[] { Chapter.Children[0].Id, Chapter.Children[0].Children[0].Id }
                .Select(Id => string.Join(" ", Service.GetStructureNodeRelationColumns(Engine, _Repository.Id, Id).OrderBy(c => c.SortIndex).Select(c => c.Title))).ToArray();
        }

        /// <summary>
        /// A chapter whose children "A" and "B" are stored with sort indexes 1 and 3, and a link to a node that doesn't
        /// exist. The check of ProjectConsistencyChecker.Check (the project as LoadProject loads it, its stored
        /// structure's check) before and after the repairs its Fix makes for these (the orphaned link deleted, the sort
        /// indexes renumbered); the chapter's stored children.
        /// </summary>
        public string[] CheckedAndFixed()
        {
            NFProject Project = this.Project(new[] { "A", "B" }, new string[0]);
            NFStructureNode Chapter = Project.RootNodes[0];
            Chapter.Children[1].SortIndex = 3;
            NFStructureNode Link = Node(Project, "Verknüpfung");
            Link.LinkedToId = Guid.NewGuid();
            Chapter.AddChild(Link);
            Open(Project, out _);
            var Checks = (ProjectStructureChecks)(ConsistencyCheckOptons.DbOrphanedNodes | ConsistencyCheckOptons.DbSortOrder);
            Func<NFProject> Load = () => _Item.ProjectManager.ProjectTreeDataStoreServiceAggregate.ProjectModelDataStoreService.GetProject(Engine, _Repository.Id, Project.Id);
            string Before = string.Join("|", Load().CheckStructureConsistency(Checks).Select(m => m.Split(new[] { " in ", " of " }, StringSplitOptions.None)[0]).Distinct());

            NFProject Loaded = Load();
            List<NFStructureNode> Nodes = Loaded.CollectStructureNodes();
            foreach (NFStructureNode Orphan in Nodes.Where(n => n.IsLink && !Nodes.Any(t => t.Id == n.LinkedToId)))
                Service.DeleteStructureNode(Engine, _Item.ProjectManager.RepositoryId, Orphan.Id);
            foreach (NFStructureNode Node in Load().CollectStructureNodesWithCorruptSortIndex())
            {
                int SortIndex = 1;
                foreach (NFStructureNode Child in Node.Children)
                {
                    if (Child.SortIndex != SortIndex)
                    {
                        Child.State = NFEntityState.Modified;
                        Child.SortIndex = SortIndex;
                        Service.SaveStructureNode(Engine, _Item.ProjectManager.RepositoryId, Child, false, null, true, true);
                    }
                    SortIndex++;
                }
            }
            return new[] { Before, string.Join("|", Load().CheckStructureConsistency(Checks)), Stored(Chapter.Id) };
        }

        /// <summary>
        /// "New empty list item" on the chapter as OnNewEmptyListItem makes it (its first column, an empty note, the
        /// chapter saved); the chapter's stored items as "title:sort index", the new item's category and notes.
        /// </summary>
        public string NewComment()
        {
            var Chapter = (NFStructureNode)Open(Project(new string[0], new[] { "Kaufvertrag" }), out _).GetNode();
            NFListItem Item = NFListItem.GetInstance(_Item.Project.Id);
            Item.Title = Elvobex.Tools.Strings.NFStructureNodeNodeViewModel_OnNewEmptyListItem_Neuer_Kommentar;
            Item.Category = "ListItem_Standard";
            Item.SortIndex = Chapter.AddListItem(Item);
            Item.AddAnnotation(NFAnnotation.GetInstance(_Item.Project.Id));
            Assert.Equal(NFSaveResult.Success, Service.SaveStructureNode(Engine, _Repository.Id, Chapter, true, null, true, false));
            var Items = Service.GetStructureNode(Engine, _Repository.Id, Chapter.Id, false, false, true, true).RelationColumns[0].ListItems.OrderBy(n => n.SortIndex);
            NFListItem Stored = Service.GetListItem(Engine, _Repository.Id, Item.Id, false, false, true);
            return string.Join(" ", Items.Select(n => n.Title + ":" + n.SortIndex)) + " " + Stored.Category + " " + Stored.Annotations.Count;
        }

        /// <summary>
        /// A column added to the chapter as OnAddRelationColumn adds it, inherited by the child as OnInheritRelationColumns
        /// takes its ancestor's columns, then the chapter's empty columns removed as OnRemoveEmptyRelationColumns removes
        /// them (each deleted, the rest saved); the stored columns of chapter, child, chapter and child.
        /// </summary>
        public string[] ColumnAddedInheritedRemoved()
        {
            NFProject Project = this.Project(new[] { "Kauf" }, new string[0]);
            Project.RootNodes[0].Children[0].EnsureDefaultRelationColumn();
            Project.RootNodes[0].Children[0].RelationColumns[0].Title = "Standard";
            var Chapter = (NFStructureNode)Open(Project, out _).GetNode();
            var Child = Chapter.Children[0];
            Func<NFStructureNode, string> Columns = Node => string.Join(" ", Service.GetStructureNodeRelationColumns(Engine, _Repository.Id, Node.Id).OrderBy(c => c.SortIndex).Select(c => c.Title));
            NFRelationColumn Column = NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Standard);
            Column.Title = string.Format(Elvobex.Tools.Strings.NFStructureNodeNodeViewModel_OnAddRelationColumn_Neue_Relationsspalte__0_, Chapter.RelationColumns.Count + 1);
            Column.Category = "RelationColumn_Standard";
            Chapter.AddRelationColumn(Column);
            Assert.Equal(NFSaveResult.Success, Service.SaveStructureNode(Engine, _Repository.Id, Chapter, true, null, true, true));
            var Results = new List<string> { Columns(Chapter) };

            foreach (NFRelationColumn Ancestor in Chapter.RelationColumns)
            {
                NFRelationColumn Own = Child.RelationColumns.FirstOrDefault(c => c.Title.Equals(Ancestor.Title, StringComparison.OrdinalIgnoreCase));
                if (Own == null)
                    Child.AddRelationColumn(Own = (NFRelationColumn)Ancestor.CreateClone(false, true, true, true));
                Own.Category = Ancestor.Category;
                Own.SortIndex = Ancestor.SortIndex;
            }
            Assert.Equal(NFSaveResult.Success, Service.SaveStructureNode(Engine, _Repository.Id, Child, true, null, true, true));
            Results.Add(Columns(Child));

            foreach (NFRelationColumn Empty in Chapter.RelationColumns.Where(c => c.ListItems.Count == 0).Skip(Chapter.RelationColumns.All(c => c.ListItems.Count == 0) ? 1 : 0).ToList())
            {
                Chapter.RemoveRelationColumn(Empty);
                Assert.True(Service.DeleteRelationColumn(Engine, _Repository.Id, Empty.Id));
            }
            Assert.Equal(NFSaveResult.Ok, Service.SaveRelationColumns(Engine, _Repository.Id, Chapter.RelationColumns, false, false));
            return Results.Concat(new[] { Columns(Chapter), Columns(Child) }).ToArray();
        }

        /// <summary>
        /// The first chapter pasted as hyperlink under the second as 043's paste manager pastes it (InsertAsStructureNode
        /// with Hyperlink, as the tree's "paste as hyperlink" asks): the stored node's category, what its hyperlink names
        /// (parsed and read as the items controller reads it: "Quelle" for the source) and its parent.
        /// </summary>
        public string[] PastedAsHyperlink()
        {
            NFProject Project = this.Project(new string[0], new string[0]);
            NFStructureNode Target = Node(Project, "Rechtslage");
            Project.AddRootNode(Target);
            Open(Project, out _);
            Guid Source = Project.RootNodes[0].Id;
            NFStructureNode Pasted = new NFCutCopyPasteManager().InsertAsStructureNode(NFCutCopyPasteOperation.Hyperlink, Source, _Repository.Id, Project.Id, _Repository.Id, Project.Id,
                _Item.ProjectManager.FindStructureNodeById(Target.Id), 1);
            NFStructureNode Stored = Service.GetStructureNode(Engine, _Repository.Id, Pasted.Id);
            var Types = new List<NFDomainObjectType>();
            var Ids = new List<Guid>();
            string Parameters = "", ProjectFilename = "", EnginePostfix = "";
            Assert.True(NFHyperlinkTools.ParseHyperlink(Stored.Hyperlink, Types, Ids, ref Parameters, ref ProjectFilename, ref EnginePostfix));
            var Found = (NFNode)Service.GetDomainObject(Engine, Ids[Types.IndexOf(NFDomainObjectType.Repository)], Ids.Last(), Types.Last());
            return new[] { Stored.Category, Found.Id == Source ? "Quelle" : Found.Title, Service.GetStructureNode(Engine, _Repository.Id, Stored.StructureNodeParentId.Value).Title };
        }

        /// <summary>
        /// The chapter of another project dropped before this project's chapter (in a sync group) as MoveTreeNodes drops
        /// it: new ids in this project, added, then the project node's AddChild, which saves each root node. The root
        /// nodes as stored, in their order, as "title:sort index:whether in a sync group".
        /// </summary>
        public string DroppedFromAnotherProject()
        {
            NFProject Target = Project(new string[0], new string[0]);
            NFTreeNodeViewModel Anchor = Open(Target, out _);
            Anchor.GetNode().SyncGroup = Guid.NewGuid();
            NFProject Other = Project(new string[0], new string[0]);
            Other.RootNodes[0].Title = "Beweis";
            NFTreeNodeViewModel Dropped = Open(Other, out _);
            var Node = (NFStructureNode)Dropped.GetNode();
            var Pairs = new Dictionary<Guid, Guid>();
            Node.CreateNewIds(Target.Id, Pairs);
            Node.UpdateLinkIds(Pairs);
            Node.SetState(NFEntityState.Added);
            Anchor.Parent.AddChild(Dropped, Anchor, true, true);
            return string.Join(" ", new[] { Node.Id, Anchor.GetNode().Id }.Select(Id => Service.GetStructureNode(Engine, _Repository.Id, Id))
                .Select(n => n.Title + ":" + n.SortIndex + ":" + (n.SyncGroup != Guid.Empty)));
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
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
    /// Queries the Manager sends to the Engine as expression nodes, through the repository client service (032) and
    /// the repository proxy (020): the select-object dialog's list (043) as the text editor's "go to note" (046) opens
    /// it, and the filters of a query node (026). The Manager's side runs in a domain that reads the Manager's config.
    /// </summary>
    [Collection("Engine")]
    public class QueryTests : IClassFixture<ManagerDomain<QuerySide>>
    {
        private readonly QuerySide _Manager;
        private readonly EngineClient _Engine;

        public QueryTests(ManagerDomain<QuerySide> Domain, EngineFixture Engine)
        {
            _Manager = Domain.Manager;
            _Engine = Engine.Engine;
            _Manager.Prepare(Engine.Folder);
        }

        [Fact]
        public void The_go_to_note_dialog_lists_the_list_items_of_the_note_types_and_the_first_ones_parent()
        {
            Assert.Equal(new[] { "Fußnote", "Endnote", "Notiz", "Sachverhalt" }, _Manager.GoToNoteRows());
        }

        [Fact]
        public void A_query_nodes_date_filter_finds_its_list_items_and_its_text_filter_its_structure_nodes()
        {
            Assert.Equal(new[] { "Fußnote", "Anlage" }, _Manager.FilteredListItems("referencedon$$$=$$$2021-03-04"));
            Assert.Equal(new[] { "Kaufvertrag", "Kaufpreis" }, _Manager.FilteredStructureNodes("title$$$[$$$Kauf"));
        }

        [Fact]
        public void A_structure_node_query_sorted_by_remarks_finds_its_structure_nodes_in_their_own_order()
        {
            Assert.Equal(new[] { "Kaufvertrag", "Kaufpreis" }, _Manager.FilteredStructureNodes("title$$$[$$$Kauf", "remarks$$$ASC"));
        }

        [Fact]
        public void A_title_suffix_filter_matches_a_title_that_holds_the_text_earlier_as_well()
        {
            Assert.True(_Manager.TitleMatches("GetQueryWhereExpressionForListItems", "title$$$]$$$note", "Fußnote zur Endnote"));
            Assert.True(_Manager.TitleMatches("GetQueryWhereExpressionForStructureNodes", "title$$$]$$$vertrag", "Kaufvertrag und Mietvertrag"));
        }

        [Theory]
        [InlineData("MySql", "title$$$[$$$Kauf", "Kaufangebot, Kaufvertrag")]
        [InlineData("SqLite", "title$$$[$$$Kauf", "Kaufangebot, Kaufvertrag")]
        [InlineData("MySql", "tag$$$$NF_Property1$$$Vertrag", "Kaufvertrag, Mietvertrag")]
        [InlineData("SqLite", "tag$$$$NF_Property1$$$Vertrag", "Kaufvertrag, Mietvertrag")]
        public void A_list_item_query_nodes_refresh_after_a_reopen_keeps_one_column_linking_the_items_that_match_its_stored_filter_now(string type, string filter, string first)
        {
            Assert.Equal(new[] { first, "Kaufmiete, Kaufvertrag" }, _Manager.RefreshedQueryResults(NFStructureNodeType.QueryListItems, _Engine.WizardRepository(type), filter));
        }

        [Theory]
        [InlineData("MySql")]
        [InlineData("SqLite")]
        public void A_structure_node_query_nodes_refresh_after_a_reopen_links_the_nodes_that_match_its_stored_filter_now_under_its_result_node(string type)
        {
            Assert.Equal(new[] { "Kaufangebot, Kaufvertrag", "Kaufmiete, Kaufvertrag" }, _Manager.RefreshedQueryResults(NFStructureNodeType.QueryStructureNodes, _Engine.WizardRepository(type), "title$$$[$$$Kauf"));
        }
    }

    /// <summary>The Manager's side, in the domain that reads the Manager's config.</summary>
    public class QuerySide : MarshalByRefObject
    {
        private readonly ModuleServices _Services = new ModuleServices();
        private NFRepository _Repository;
        private NFProject _Project;

        /// <summary>
        /// Once: a repository with a project whose chapter lists items of several logical types, some dated, and has
        /// sub nodes; the repository client service the modules call.
        /// </summary>
        public void Prepare(string Folder)
        {
            if (_Repository != null)
                return;
            _Services.Register<INFCommonInfrastructureService>(new NFCommonInfrastructureService());
            _Services.Register<INFRepositoryClientService>(new NFRepositoryClientService(null, EnterpriseLibraryContainer.Current.GetInstance<ExceptionManager>(), null, null, null, null, null));
            _Services.Stand<INFSystemClientService>();
            _Services.Stand<INFInfrastructureController>();
            _Repository = NFRepository.GetInstance();
            _Repository.RepositoryType = "SqLite";
            _Repository.ConnectionStringRepository = "Data Source=" + Path.Combine(Folder, "abfragen.db");
            using (var Proxy = new NFSystemServiceProxy())
                Proxy.SystemService.SaveRepositories(Proxy.SystemService.GetRepositories().Concat(new[] { _Repository }).ToList());
            _Project = NFProject.GetInstance();
            _Project.Title = "Akte Kauf";
            NFStructureNode Chapter = Node("Sachverhalt", null);
            _Project.AddRootNode(Chapter);
            Chapter.AddChild(Node("Kaufvertrag", new DateTime(2021, 3, 4)));
            Chapter.AddChild(Node("Mängel", new DateTime(2021, 3, 4)));
            Chapter.AddChild(Node("Kaufpreis", null));
            Chapter.AddRelationColumn(NFRelationColumn.GetInstance(_Project.Id, NFRelationColumnType.Standard));
            foreach (var Item in new[] { Tuple.Create("Brief", 5, (DateTime?)null), Tuple.Create("Fußnote", 10, (DateTime?)new DateTime(2021, 3, 4, 9, 30, 0)),
                Tuple.Create("Endnote", 20, (DateTime?)null), Tuple.Create("Notiz", 25, (DateTime?)new DateTime(2021, 3, 5)), Tuple.Create("Anlage", 30, (DateTime?)new DateTime(2021, 3, 4)) })
            {
                NFListItem ListItem = NFListItem.GetInstance(_Project.Id);
                ListItem.Title = Item.Item1;
                ListItem.LogicalType = Item.Item2;
                ListItem.ReferencedOn = Item.Item3;
                ListItem.SortIndex = Chapter.RelationColumns[0].ListItems.Count + 1;
                Chapter.RelationColumns[0].AddListItem(ListItem);
            }
            using (var Proxy = new NFRepositoryServiceProxy())
            {
                Assert.Equal("", Proxy.RepositoryService.Initialize(_Repository));
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(_Repository.Id, _Project));
            }
        }

        private NFStructureNode Node(string Title, DateTime? ReferencedOn)
        {
            NFStructureNode Node = NFStructureNode.GetInstance(_Project.Id);
            Node.Title = Title;
            Node.ReferencedOn = ReferencedOn;
            Node.SortIndex = _Project.RootNodes.Sum(Sn => Sn.Children.Count) + 1;
            return Node;
        }

        /// <summary>
        /// The select-object dialog's rows as its view model fills them for the dialog info that the text editor's
        /// "go to note" sets (NFTextEditorViewModel), without the clipboard's entries.
        /// </summary>
        public string[] GoToNoteRows()
        {
            _Services.GetInstance<INFInfrastructureController>().SelectObjectInfoForDialog = new NFSelectObjectInfo
            {
                GuiProfile = "SelectFootnode",
                RepositoryGuid = _Repository.Id,
                ProjectGuid = _Project.Id,
                ContextProjectGuid = _Project.Id,
                ShowListItems = true,
                ShowParentObject = true,
                ListItemWhereExpression = Li => Li.LogicalType >= 10 && Li.LogicalType <= 25,
            };
            var ViewModel = new NFSelectObjectViewModel();
            typeof(NFSelectObjectViewModel).GetMethod("FillDialog", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ViewModel, null);
            return ViewModel.Rows.Select(Row => Row.Node.Title).Concat(new[] { ViewModel.ParentRow.Node.Title }).ToArray();
        }

        /// <summary>
        /// The list items of the chapter that a query node's filter with one filter item selects, its expression built
        /// by the query controller and joined as its refresh joins it.
        /// </summary>
        public string[] FilteredListItems(string Filter)
        {
            var Where = LinqKit.PredicateBuilder.And(LinqKit.PredicateBuilder.True<NFListItem>(), QueryFilter<NFListItem>("GetQueryWhereExpressionForListItems", Filter));
            NFStructureNode Chapter = _Project.RootNodes[0];
            return _Services.GetInstance<INFRepositoryClientService>().QueryListItems("", _Repository.Id, _Project.Id, Chapter.Id, NFDomainObjectType.StructureNode, Where, new Dictionary<string, bool>())
                .OrderBy(Li => Li.SortIndex).Select(Li => Li.Title).ToArray();
        }

        /// <summary>
        /// The structure nodes under the chapter that a query node's filter with one filter item selects, sorted by the
        /// map the query controller makes of a sort node with one sort item, if one is given.
        /// </summary>
        public string[] FilteredStructureNodes(string Filter, string Sort = null)
        {
            var Where = LinqKit.PredicateBuilder.And(LinqKit.PredicateBuilder.True<NFStructureNode>(), QueryFilter<NFStructureNode>("GetQueryWhereExpressionForStructureNodes", Filter));
            NFStructureNode Chapter = _Project.RootNodes[0];
            NFStructureNode QuerySort = NFStructureNode.GetInstance(_Project.Id);
            QuerySort.LogicalType = (int)NFStructureNodeType.QuerySort;
            if (Sort != null)
            {
                NFStructureNode Item = NFStructureNode.GetInstance(_Project.Id);
                Item.LogicalType = (int)NFStructureNodeType.QuerySortItem;
                Item.ExternalId1 = Sort;
                QuerySort.AddChild(Item);
            }
            var OrderBy = (Dictionary<string, bool>)typeof(NFQueryController).GetMethod("GetQueryOrderByExpression", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new NFQueryController(), new object[] { QuerySort });
            return _Services.GetInstance<INFRepositoryClientService>().QueryStructureNodes("", _Repository.Id, _Project.Id, Chapter.Id, NFDomainObjectType.StructureNode, Where, OrderBy)
                .Select(Sn => Sn.Title).ToArray();
        }

        /// <summary>
        /// A chapter in a project of its own holding three list items (their first property as the item row fills it from
        /// its $NF_Property1 tag) or three sub nodes, and under it a query node with its children as 043 makes them
        /// (OnNewSubNodeQueryListItems: filter and sort; OnNewSubNodeQueryStructureNodes: result, filter and sort; the
        /// filter's item by OnNewSubNodeFilterItem), each with a standard column and saved through the client service as
        /// the tree's AddChildNode saves it. The query is refreshed as the query controller's refresh reads it back and
        /// calls the client, then two of the objects are renamed (read from the Engine and saved through the client
        /// service) and it is refreshed again. Per refresh: the result's columns (of the query node) or link children (of
        /// its result node), each as the titles of what its entries link to.
        /// </summary>
        public string[] RefreshedQueryResults(NFStructureNodeType Type, Guid RepositoryGuid, string Filter)
        {
            var Service = _Services.GetInstance<INFRepositoryClientService>();
            NFProject Project = NFProject.GetInstance();
            Project.Title = "Akte " + Type;
            NFStructureNode Chapter = NFStructureNode.GetInstance(Project.Id);
            Chapter.Title = "Verträge";
            Project.AddRootNode(Chapter);
            Chapter.AddRelationColumn(NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Standard));
            foreach (string Title in new[] { "Kaufvertrag", "Mietvertrag", "Kaufangebot" })
            {
                NFListItem ListItem = NFListItem.GetInstance(Project.Id);
                ListItem.Title = Title;
                ListItem.TagValue1 = Title.EndsWith("vertrag") ? "Vertrag" : "Angebot";
                NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
                Node.Title = Title;
                if (Type == NFStructureNodeType.QueryListItems)
                    Chapter.RelationColumns[0].AddListItem(ListItem);
                else
                    Chapter.AddChild(Node);
            }
            using (var Proxy = new NFRepositoryServiceProxy())
                Assert.Equal(NFSaveResult.Ok, Proxy.RepositoryService.SaveCompleteProject(RepositoryGuid, Project));
            NFStructureNode Query = null;
            foreach (NFStructureNodeType ChildType in Type == NFStructureNodeType.QueryListItems ? new[] { Type, NFStructureNodeType.QueryFilter, NFStructureNodeType.QuerySort }
                : new[] { Type, NFStructureNodeType.QueryResult, NFStructureNodeType.QueryFilter, NFStructureNodeType.QuerySort })
            {
                NFStructureNode Node = NFStructureNode.GetInstance(Project.Id);
                Node.Title = "Abfrage " + ChildType;
                Node.LogicalType = (int)ChildType;
                Node.AddRelationColumn(NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Standard), -1);
                (Query ?? Chapter).AddChild(Node);
                Assert.Equal(NFSaveResult.Ok, Service.SaveStructureNode("", RepositoryGuid, Node, true, null, true, true));
                Query = Query ?? Node;
            }
            NFStructureNode FilterItem = NFStructureNode.GetInstance(Project.Id);
            FilterItem.LogicalType = (int)NFStructureNodeType.QueryFilterItem;
            FilterItem.ExternalId1 = Filter;
            FilterItem.AddRelationColumn(NFRelationColumn.GetInstance(Project.Id, NFRelationColumnType.Default));
            Query.Children.Single(Sn => Sn.LogicalType == (int)NFStructureNodeType.QueryFilter).AddChild(FilterItem);
            Assert.Equal(NFSaveResult.Ok, Service.SaveStructureNode("", RepositoryGuid, FilterItem, true, null, true, true));
            var Results = new List<string>();
            for (int Refresh = 0; Refresh < 2; Refresh++)
            {
                if (Refresh == 1)
                {
                    NFStructureNode Stored = Service.GetStructureNode("", RepositoryGuid, Chapter.Id, false, true, true, true);
                    foreach (var Renamed in new[] { Tuple.Create("Mietvertrag", "Kaufmiete"), Tuple.Create("Kaufangebot", "Angebot") })
                        if (Type == NFStructureNodeType.QueryListItems)
                        {
                            NFListItem ListItem = Stored.RelationColumns[0].ListItems.Single(Li => Li.Title == Renamed.Item1);
                            ListItem.Title = Renamed.Item2;
                            ListItem.Modified();
                            Assert.Equal(NFSaveResult.Ok, Service.SaveListItem("", RepositoryGuid, ListItem, true, null, true, true));
                        }
                        else
                        {
                            NFStructureNode Node = Stored.Children.Single(Sn => Sn.Title == Renamed.Item1);
                            Node.Title = Renamed.Item2;
                            Node.Modified();
                            Assert.Equal(NFSaveResult.Ok, Service.SaveStructureNode("", RepositoryGuid, Node, false, null, true, true));
                        }
                }
                NFStructureNode Result, Filters = Service.GetStructureNode("", RepositoryGuid, Query.Id, true).Children.Single(Sn => Sn.LogicalType == (int)NFStructureNodeType.QueryFilter);
                var Titles = new Dictionary<Guid, string>();
                if (Type == NFStructureNodeType.QueryListItems)
                {
                    var Where = LinqKit.PredicateBuilder.And(LinqKit.PredicateBuilder.True<NFListItem>(), FilterExpression<NFListItem>("GetQueryWhereExpressionForListItems", Filters));
                    Assert.Equal(2, Service.UpdatePersistentQueryResultForListItems("", RepositoryGuid, Project.Id, Query.Id, Chapter.Id, (NFDomainObjectType)Chapter.DomainObjectType, Where, new Dictionary<string, bool>()));
                    foreach (NFListItem ListItem in Service.GetStructureNode("", RepositoryGuid, Chapter.Id, false, false, true, true).RelationColumns[0].ListItems)
                        Titles[ListItem.Id] = ListItem.Title;
                    Result = Service.GetStructureNode("", RepositoryGuid, Query.Id, false, false, true, true);
                    Results.Add(string.Join(" | ", Result.RelationColumns.Select(Rc => string.Join(", ", Rc.ListItems.Select(Li => Titles[Li.LinkedToId]).OrderBy(Title => Title)))));
                }
                else
                {
                    var Where = LinqKit.PredicateBuilder.And(LinqKit.PredicateBuilder.True<NFStructureNode>(), FilterExpression<NFStructureNode>("GetQueryWhereExpressionForStructureNodes", Filters));
                    Assert.Equal(2, Service.UpdatePersistentQueryResultForStructureNodes("", RepositoryGuid, Project.Id, Query.Id, Chapter.Id, (NFDomainObjectType)Chapter.DomainObjectType, Where, new Dictionary<string, bool>()));
                    foreach (NFStructureNode Node in Service.GetStructureNode("", RepositoryGuid, Chapter.Id, false, true).Children)
                        Titles[Node.Id] = Node.Title;
                    Result = Service.GetStructureNode("", RepositoryGuid, Query.Children.Single(Sn => Sn.LogicalType == (int)NFStructureNodeType.QueryResult).Id, false, true);
                    Results.Add(string.Join(", ", Result.Children.Select(Sn => Titles[Sn.LinkedToId]).OrderBy(Title => Title)));
                }
            }
            return Results.ToArray();
        }

        /// <summary>Whether a list item (or structure node) of the given title passes a query node's filter with one filter item.</summary>
        public bool TitleMatches(string Method, string Filter, string Title)
        {
            NFListItem ListItem = NFListItem.GetInstance(_Project.Id);
            NFStructureNode Node = NFStructureNode.GetInstance(_Project.Id);
            ListItem.Title = Node.Title = Title;
            return Method.EndsWith("ListItems") ? QueryFilter<NFListItem>(Method, Filter).Compile()(ListItem) : QueryFilter<NFStructureNode>(Method, Filter).Compile()(Node);
        }

        /// <summary>The query controller's expression for a query node's filter holding one filter item.</summary>
        private Expression<Func<T, bool>> QueryFilter<T>(string Method, string Filter)
        {
            NFStructureNode QueryFilter = NFStructureNode.GetInstance(_Project.Id);
            QueryFilter.LogicalType = (int)NFStructureNodeType.QueryFilter;
            NFStructureNode Item = NFStructureNode.GetInstance(_Project.Id);
            Item.LogicalType = (int)NFStructureNodeType.QueryFilterItem;
            Item.ExternalId1 = Filter;
            QueryFilter.AddChild(Item);
            return FilterExpression<T>(Method, QueryFilter);
        }

        private static Expression<Func<T, bool>> FilterExpression<T>(string Method, NFStructureNode QueryFilter)
        {
            return (Expression<Func<T, bool>>)typeof(NFQueryController).GetMethod(Method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(new NFQueryController(), new object[] { QueryFilter });
        }
    }
}

/*
 * Runs the client data-store services, the structure node query service and ElvobexApiHttpClient
 * against a ClientCoreHost. Every call goes through that host's configuration and repository id.
 * Each fact first saves a project and nodes through helpers that assert success, then checks one
 * area: loading, tree queries, rename/move/copy/delete, conversion to a list item, error
 * reporting, resending after injected IO issues, or version conflicts. xUnit creates a new
 * instance for each fact, so each fact gets its own host, which Dispose releases afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using AutoMapper;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DataServices;
using Elvobex.Client.Core.ElvobexApiClient;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Client.Core.Models;
using Elvobex.Core.Dto;
using MELTETIX.Common.Infrastructure;
using Xunit;

namespace Elvobex.Tests.ClientCore
{
    public class DataStoreJobsTests : IDisposable
    {
        private readonly ClientCoreHost _host = new ClientCoreHost();
        private readonly ProjectModelDataStoreService _projects;
        private readonly StructureNodeModelDataStoreService _nodes;
        private readonly IStructureNodeQueryService _query;

        /// <summary>
        /// The data-store services are built from the shared container's logger and mapper. The
        /// query service's methods take no configuration argument, so it is given the host's
        /// configuration here, before any query runs.
        /// </summary>
        public DataStoreJobsTests()
        {
            var container = SimpleInjectorContainerHelper.Container;
            _projects = new ProjectModelDataStoreService(container.GetInstance<ILogger>());
            _nodes = new StructureNodeModelDataStoreService(container.GetInstance<ILogger>(), container.GetInstance<IMapper>());
            _query = container.GetInstance<IStructureNodeQueryService>();
            _query.ClientDataServiceConfiguration = _host.Configuration;
        }

        public void Dispose() => _host.Dispose();

        /// <summary>
        /// The save result is asserted here so that a failed setup shows up at once instead of as a
        /// confusing failure later.
        /// </summary>
        private async Task<ProjectModel> NewProjectAsync()
        {
            var project = ProjectModel.CreateInstance();
            project.Title = "Project";
            var saved = await _projects.SaveProjectAsync(_host.Configuration, _host.RepositoryId, project, new SaveConfiguration());
            Assert.Equal(SaveResult.SuccessfullySaved, saved.Result);
            return project;
        }

        private async Task<StructureNodeModel> NewNodeAsync(ProjectModel project, string title, Guid? parentId = null)
        {
            var node = StructureNodeModel.CreateInstance(project.Id);
            node.Title = title;
            // Exactly one link is set: ProjectId for a root, or the parent id for a child. Root
            // and child queries later depend on this.
            if (parentId.HasValue) node.StructureNodeParentId = parentId; else node.ProjectId = project.Id;
            var saved = await _nodes.SaveStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, node);
            Assert.Equal(SaveResult.SuccessfullySaved, saved.Result);
            return node;
        }

        [Fact]
        public async Task A_project_and_its_structure_tree_load_from_the_services()
        {
            var project = await NewProjectAsync();
            var root = await NewNodeAsync(project, "Root");
            await NewNodeAsync(project, "Child", root.Id);

            // The project and the tree are read back through separate calls, so the asserted
            // titles come from the store rather than from the local objects.
            var loaded = await _projects.GetProjectAsync(_host.Configuration, _host.RepositoryId, project.Id, new LoadConfiguration());
            var roots = await _query.GetRootNodesAsync(_host.RepositoryId, project.Id);
            var children = await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, root.Id);

            Assert.Equal("Project", loaded.Description.Title);
            Assert.Equal(new[] { "Root" }, roots.Select(n => n.Description.Title));
            Assert.Equal(new[] { "Child" }, children.Select(n => n.Description.Title));
        }

        [Fact]
        public async Task Nodes_are_renamed_moved_copied_and_deleted_with_their_operation_results()
        {
            var project = await NewProjectAsync();
            var a = await NewNodeAsync(project, "A");
            var b = await NewNodeAsync(project, "B");
            var c = await NewNodeAsync(project, "C", a.Id);

            // Renames C and moves it from A to B in one save. The version goes from 1 to 2, A ends
            // up with no children and B lists C2.
            c.Title = "C2";
            c.StructureNodeParentId = b.Id;
            var moved = await _nodes.SaveStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, c);
            Assert.Equal(SaveResult.SuccessfullySaved, moved.Result);
            Assert.Equal(2, c.Version);
            Assert.Empty(await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, a.Id));
            Assert.Equal(new[] { "C2" }, (await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, b.Id)).Select(n => n.Description.Title));

            // Copies B within the same repository and project, with A as the target model. The
            // "Copy of B" title and the copy's child C2 show that the prefix is applied and that
            // depth 1 brings direct children along.
            var copy = await _nodes.CopyStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, b.Id, _host.RepositoryId, project.Id, a,
                new CopyConfiguration { Operation = CutCopyPasteOperation.CopyDeep, DepthLevel = 1, NewSortIndex = -1, TitlePrefix = "Copy of " });
            Assert.Equal(SaveResult.SuccessfullySaved, copy.Result);
            var copied = await _nodes.GetStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, copy.CopyId, new LoadConfiguration());
            Assert.Equal("Copy of B", copied.Description.Title);
            Assert.Equal(new[] { "C2" }, (await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, copy.CopyId)).Select(n => n.Description.Title));

            // Deleting B also removes its child C, so loading C afterwards returns null.
            var deleted = await _nodes.DeleteStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, b.Id, new SaveConfiguration());
            Assert.Equal(DeleteResultType.Deleted, deleted.Result);
            Assert.Null(await _nodes.GetStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, c.Id, new LoadConfiguration()));
        }

        [Fact]
        public async Task A_structure_node_converted_to_a_list_item_joins_its_parent_and_leaves_the_tree()
        {
            var project = await NewProjectAsync();
            var parent = await NewNodeAsync(project, "Parent");
            var node = await NewNodeAsync(project, "Node", parent.Id);

            // The conversion takes the node's id and the parent model. The returned item must be
            // the parent's only list item, and the parent must have no child nodes left.
            var item = await _nodes.ConvertStructureNodeToListItemAsync(_host.Configuration, _host.RepositoryId, project.Id, node.Id, parent, new SaveConfiguration());

            Assert.Equal("Node", item.Title);
            Assert.Same(item, parent.ListItems.Single());
            Assert.Empty(await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, parent.Id));
        }

        [Fact]
        public async Task A_refused_service_call_is_reported_as_ServiceCallException_and_SaveFail()
        {
            var project = await NewProjectAsync();
            var orphan = StructureNodeModel.CreateInstance(project.Id);
            // The parent id is a fresh Guid that matches no saved node, so the service refuses the
            // save with BadRequest.
            orphan.StructureNodeParentId = Guid.NewGuid();
            DataStoreExceptionHandlerArgs reported = null;
            DataStoreExceptionHandler handler = (sender, args) => reported = args;
            // The event is static, so the handler is removed in finally. Otherwise it would
            // outlive this fact and catch reports from other facts.
            DataStoreServiceBase.HandleDataStoreServiceCallException += handler;
            try
            {
                var saved = await _nodes.SaveStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, orphan);
                Assert.Equal(SaveResult.SaveFail, saved.Result);
            }
            finally
            {
                DataStoreServiceBase.HandleDataStoreServiceCallException -= handler;
            }

            var exception = Assert.IsType<ServiceCallException>(reported.Exception);
            Assert.Equal(HttpStatusCode.BadRequest, exception.StatusCode);
            Assert.Equal(_host.RepositoryId, reported.RepositoryId);
        }

        [Fact]
        public async Task A_node_save_that_the_services_answer_with_an_IO_issue_is_sent_again()
        {
            var project = await NewProjectAsync();
            var client = new ElvobexApiHttpClient(_host.Configuration);
            var root = StructureNodeModel.CreateInstance(project.Id);
            root.ProjectId = project.Id;
            var child = StructureNodeModel.CreateInstance(project.Id);
            child.StructureNodeParentId = root.Id;
            var apiRoot = StructureNodeModel.CreateInstance(project.Id);
            apiRoot.ProjectId = project.Id;
            var apiChild = StructureNodeModel.CreateInstance(project.Id);
            apiChild.StructureNodeParentId = root.Id;

            // Set to 1 again before each of the four saves, so every save meets its own injected
            // IO issue. This covers the data-store service and the api client, for a root and for
            // a child.
            _host.Server.IoIssues = 1;
            Assert.Equal(SaveResult.SuccessfullySaved, (await _nodes.SaveStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, root)).Result);
            _host.Server.IoIssues = 1;
            Assert.Equal(SaveResult.SuccessfullySaved, (await _nodes.SaveStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, child)).Result);
            _host.Server.IoIssues = 1;
            // For the same outcome, the api client reports Success while the data-store service
            // reports SuccessfullySaved.
            Assert.Equal(SaveResult.Success, (await client.SaveStructureNodeAsync(_host.RepositoryId, project.Id, apiRoot)).Result);
            _host.Server.IoIssues = 1;
            Assert.Equal(SaveResult.Success, (await client.SaveStructureNodeAsync(_host.RepositoryId, project.Id, apiChild)).Result);

            // Ordering by a bool puts false first, so the data-store node always precedes the api
            // node. For example, {apiRoot, root} sorts to {root, apiRoot}. Both children were
            // saved under root, so both must be listed there.
            Assert.Equal(new[] { root.Id, apiRoot.Id }, (await _query.GetRootNodesAsync(_host.RepositoryId, project.Id)).Select(n => n.Id).OrderBy(id => id == apiRoot.Id));
            Assert.Equal(new[] { child.Id, apiChild.Id }, (await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, root.Id)).Select(n => n.Id).OrderBy(id => id == apiChild.Id));
        }

        [Fact]
        public async Task The_api_client_saves_a_child_node_under_its_parent()
        {
            var project = await NewProjectAsync();
            var parent = await NewNodeAsync(project, "Parent");
            var client = new ElvobexApiHttpClient(_host.Configuration);
            var child = StructureNodeModel.CreateInstance(project.Id);
            child.Title = "Child";
            child.StructureNodeParentId = parent.Id;

            var saved = await client.SaveStructureNodeAsync(_host.RepositoryId, project.Id, child);

            Assert.Equal(SaveResult.Success, saved.Result);
            // The first save through the api client leaves the node at version 1.
            Assert.Equal(1, child.Version);
            Assert.Equal(new[] { "Child" }, (await _query.GetChildNodesAsync(_host.RepositoryId, project.Id, parent.Id)).Select(n => n.Description.Title));
        }

        [Fact]
        public async Task The_api_client_and_the_query_service_get_structure_nodes_by_their_ids()
        {
            var project = await NewProjectAsync();
            var a = await NewNodeAsync(project, "A");
            await NewNodeAsync(project, "B");
            var c = await NewNodeAsync(project, "C", a.Id);
            var client = new ElvobexApiHttpClient(_host.Configuration);
            var ids = new List<Guid> { a.Id, c.Id };

            // Both paths must return only A and C, in the order of the requested ids, leaving B
            // out.
            Assert.Equal(new[] { "A", "C" }, (await _query.GetByIdsAsync(_host.RepositoryId, project.Id, ids)).Select(n => n.Description.Title));
            Assert.Equal(new[] { "A", "C" }, (await client.GetByIdsAsync(_host.RepositoryId, project.Id, ids)).Select(n => n.Description.Title));
        }

        [Fact]
        public async Task A_node_save_of_the_api_client_that_conflicts_with_a_newer_version_returns_the_conflict()
        {
            var project = await NewProjectAsync();
            var node = await NewNodeAsync(project, "Node");
            // The clone shares the node's id and is saved first as "Theirs". This moves the stored
            // version past the one the node still holds.
            var theirs = (StructureNodeModel)node.CreateClone(false, false, false, false, false, false);
            theirs.Title = "Theirs";
            Assert.Equal(SaveResult.SuccessfullySaved, (await _nodes.SaveStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, theirs)).Result);
            var client = new ElvobexApiHttpClient(_host.Configuration);
            node.Title = "Mine";

            // Each save is raced against a 10-second delay. WhenAny returning the save itself
            // proves the call finished instead of hanging.
            var save = client.SaveStructureNodeAsync(_host.RepositoryId, project.Id, node);
            Assert.Same(save, await Task.WhenAny(save, Task.Delay(TimeSpan.FromSeconds(10))));
            var saveOld = client.SaveStructureNodeOldAsync(_host.RepositoryId, project.Id, node, new SaveConfiguration());
            Assert.Same(saveOld, await Task.WhenAny(saveOld, Task.Delay(TimeSpan.FromSeconds(10))));

            // Both the new and the old client method must report the conflict. The stale node
            // keeps version 1 and the stored title stays "Theirs".
            Assert.Equal(SaveResult.ConditionalConcurrencyFailed, save.Result.Result);
            Assert.Equal(SaveResult.ConditionalConcurrencyFailed, saveOld.Result);
            Assert.Equal(1, node.Version);
            Assert.Equal("Theirs", (await _nodes.GetStructureNodeAsync(_host.Configuration, _host.RepositoryId, project.Id, node.Id, new LoadConfiguration())).Description.Title);
        }

        [Fact]
        public async Task The_api_client_reports_a_refused_call_as_ElvobexApiClientException()
        {
            var project = await NewProjectAsync();
            var client = new ElvobexApiHttpClient(_host.Configuration);

            // Child nodes under a parent id that exists nowhere are refused with BadRequest. The
            // api client throws ElvobexApiClientException, whereas the data-store services report
            // errors through a result and an event.
            var exception = await Assert.ThrowsAsync<ElvobexApiClientException>(() =>
                client.CreateUpdateChildNodesAsync(_host.RepositoryId, project.Id, Guid.NewGuid(), new List<StructureNodeDto> { new StructureNodeDto { Id = Guid.NewGuid() } }));
            Assert.Equal(HttpStatusCode.BadRequest, exception.StatusCode);
        }
    }
}

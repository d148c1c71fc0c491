/*
 * Wraps a remote repository service for reading, saving, copying, converting and deleting
 * structure nodes. Every method creates its own proxy for the given engine postfix and makes the
 * service call. On success it closes the proxy; on any exception it aborts the proxy and rethrows,
 * so no proxy outlives a single method call. Read methods mark each returned node and its loaded
 * child entities as Unchanged before handing them back. Write methods stamp update info first,
 * then copy the row versions the service returns in a concurrency item bag back onto the client
 * objects and reset their state.
 */
using Microsoft.Practices.ServiceLocation;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Serialize.Linq.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Linq.Expressions;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        /// <summary>
        /// Saves the given nodes, retrying while the service reports a concurrency conflict. Before
        /// sending, it detaches each node's parent or project reference and stores it in a
        /// dictionary keyed by node id. It reattaches those references in the finally block, so
        /// they come back whether the save succeeds, is resolved, or throws. Returns the last
        /// result from the service, or Success when the concurrency handler resolves a conflict.
        /// </summary>
        public NFSaveResult SaveStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, IEnumerable<NFStructureNode> Nodes, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);

            // These two maps hold the back-references removed from each node, keyed by node id, so
            // the finally block can put them back.
            Dictionary<Guid, NFProject> structureNodeProjectDictionary = new Dictionary<Guid, NFProject>();
            Dictionary<Guid, NFStructureNode> structureNodeParentDictionary = new Dictionary<Guid, NFStructureNode>();

            foreach (NFStructureNode node in Nodes)
            {
                // Each node records at most one reference: the parent if it has one, otherwise the
                // project. If a node id appears twice in Nodes, the first reference stored for
                // that id wins.
                if (node.StructureNodeParent != null && !structureNodeParentDictionary.ContainsKey(node.Id))
                {
                    structureNodeParentDictionary.Add(node.Id, node.StructureNodeParent);
                }
                else if (node.Project != null && !structureNodeProjectDictionary.ContainsKey(node.Id))
                {
                    structureNodeProjectDictionary.Add(node.Id, node.Project);
                }

                // Both references are cleared on every node, including nodes whose reference was
                // not recorded, so the nodes go to the service without links to their parent or
                // project.
                node.Project = null;
                node.StructureNodeParent = null;
            }

            try
            {
                NFSaveResult result;
                // Each pass uses a new concurrency bag and restamps update info, so a retry after
                // a conflict never reuses row versions from an earlier attempt.
                do
                {
                    var concurrencyItemBag = new NFConcurrencyItemBag();
                    foreach (var node in Nodes)
                    {
                        // Update info is stamped on every pass of the loop, not once, so each
                        // retry carries fresh modification data.
                        node.SetUpdateInfo();
                    }

                    // The bag is passed by reference, and the service fills it with the new row
                    // versions of the saved entities; the code below reads them from it.
                    result = clientProxy.RepositoryService.SaveStructureNodes(RepositoryGuid, Nodes, ref concurrencyItemBag, UpdateFulltextIndex);
                    if (result == NFSaveResult.Success)
                    {
                        // The endpoint postfix for the project lookup comes from the first
                        // accessible engine, not from the EnginePostfix parameter. If no engine is
                        // accessible, FirstOrDefault returns null and reading the postfix throws;
                        // the catch block then aborts the proxy and rethrows.
                        var endpointNamePostfix = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>().AccessibleEngines.FirstOrDefault().EndpointNamePostfix;
                        // The cached project in the project tree manager also takes the new row
                        // versions, so later saves against that project send current versions.
                        _ProjectTreeManager.GetProject(ProjectGuid, RepositoryGuid, endpointNamePostfix).UpdateRowVersions(concurrencyItemBag);

                        foreach (var node in Nodes)
                        {
                            // Row versions are applied to the node first and then to each of its
                            // annotations, authorization contexts, attachments and tags, the same
                            // entity kinds whose state is reset below.
                            concurrencyItemBag.UpdateRowVersion(node);

                            // Fulltext flags are cleared only when this save asked the service to
                            // update the index; otherwise they stay set so a later save can still
                            // index the entities.
                            if (UpdateFulltextIndex)
                            {
                                node.NeedsFulltextIndexUpdate = false;
                            }

                            // ToList takes a snapshot, so updating an annotation cannot disturb
                            // the enumeration of the collection it belongs to.
                            foreach (var annotation in node.Annotations.ToList())
                            {
                                if (UpdateFulltextIndex)
                                {
                                    annotation.NeedsFulltextIndexUpdate = false;
                                }

                                concurrencyItemBag.UpdateRowVersion(annotation);
                            }

                            foreach (var authorizationContext in node.AuthorizationContexts.ToList())
                            {
                                concurrencyItemBag.UpdateRowVersion(authorizationContext);
                            }

                            foreach (var attachment in node.Attachments.ToList())
                            {
                                concurrencyItemBag.UpdateRowVersion(attachment);
                            }

                            foreach (var tag in node.Tags.ToList())
                            {
                                concurrencyItemBag.UpdateRowVersion(tag);
                            }

                            // States are reset only after every row version is applied, which
                            // leaves each saved entity Unchanged and carrying its current version.
                            node.State = NFEntityState.Unchanged;
                            foreach (var annotation in node.Annotations.ToList())
                            {
                                annotation.State = NFEntityState.Unchanged;
                            }

                            foreach (var authorizationContext in node.AuthorizationContexts.ToList())
                            {
                                authorizationContext.State = NFEntityState.Unchanged;
                            }

                            foreach (var attachment in node.Attachments.ToList())
                            {
                                attachment.State = NFEntityState.Unchanged;
                            }

                            foreach (var tag in node.Tags.ToList())
                            {
                                tag.State = NFEntityState.Unchanged;
                            }

                        }
                    }
                    else if (result == NFSaveResult.Concurrency)
                    {
                        // If the handler returns true, the result becomes Success and the loop
                        // ends. If it returns false, the result stays Concurrency and the save is
                        // sent again. Any other result, neither Success nor Concurrency, leaves
                        // the loop at once and is returned unchanged.
                        if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Nodes, ShowConcurrencyAccessDialog))
                        {
                            result = NFSaveResult.Success;
                        }
                    }
                }
                while (result == NFSaveResult.Concurrency);

                // The proxy is closed only once, after the retry loop ends; all attempts share the
                // same proxy.
                clientProxy.Close();

                return result;
            }
            catch (Exception)
            {
                // Abort is used instead of Close because a proxy whose call failed may be in a
                // faulted state.
                clientProxy.Abort();
                throw;
            }
            finally
            {
                // This runs on success and on exception alike. The project map is checked before
                // the parent map, and because each id was stored in only one map, each node gets
                // back exactly the reference it lost.
                foreach (var node in Nodes)
                {
                    if (structureNodeProjectDictionary.ContainsKey(node.Id))
                    {
                        node.Project = structureNodeProjectDictionary[node.Id];
                    }
                    else if (structureNodeParentDictionary.ContainsKey(node.Id))
                    {
                        node.StructureNodeParent = structureNodeParentDictionary[node.Id];
                    }
                }

                // Both maps are cleared after the references are restored.
                structureNodeProjectDictionary.Clear();
                structureNodeParentDictionary.Clear();
            }
        }

        /// <summary>
        /// Deletes one structure node by id and returns the service's boolean result as-is.
        /// </summary>
        public bool DeleteStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.DeleteStructureNode(RepositoryGuid, StructureNodeGuid);
                clientProxy.Close();
                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the root nodes of a project. The With flags choose which related collections the
        /// service fills. ToList materializes the result before the proxy is closed.
        /// </summary>
        public IList<NFStructureNode> GetRootNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.GetRootNodes(RepositoryGuid, ProjectGuid, WithChildren, WithRelationColumns, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();
                clientProxy.Close();

                // Only the returned root nodes and their directly loaded collections are marked
                // Unchanged, along with each tag's authorization contexts. Children loaded through
                // WithChildren are not walked here.
                foreach (var structureNode in result)
                {
                    structureNode.State = NFEntityState.Unchanged;

                    foreach (var relationColumn in structureNode.RelationColumns)
                    {
                        relationColumn.State = NFEntityState.Unchanged;
                    }

                    foreach (var annotation in structureNode.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }

                    foreach (var authorizationContext in structureNode.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in structureNode.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in structureNode.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;

                        foreach (var authorizationContext in tag.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the children of one structure node with the same With flags and the same state
        /// reset as GetRootNodes. Grandchildren returned through WithChildren are not reset.
        /// </summary>
        public IList<NFStructureNode> GetStructureNodeChildren(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, bool WithChildren = false, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.GetStructureNodeChildren(RepositoryGuid, StructureNodeGuid, WithChildren, WithRelationColumns, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();
                clientProxy.Close();

                // Each child and its relation columns, annotations, authorization contexts,
                // attachments, tags and tag authorization contexts are marked Unchanged, one level
                // deep.
                foreach (var structureNode in result)
                {
                    structureNode.State = NFEntityState.Unchanged;

                    foreach (var relationColumn in structureNode.RelationColumns)
                    {
                        relationColumn.State = NFEntityState.Unchanged;
                    }

                    foreach (var annotation in structureNode.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }

                    foreach (var authorizationContext in structureNode.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in structureNode.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in structureNode.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;

                        foreach (var authorizationContext in tag.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns the number of children the service reports, without loading the nodes.
        /// </summary>
        public int GetStructureNodeChildrenCount(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.GetStructureNodeChildrenCount(RepositoryGuid, StructureNodeGuid);
                clientProxy.Close();
                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads a single node. A null result is returned without any state reset. Unlike the list
        /// loaders, WithLinkNodes defaults to true.
        /// </summary>
        public NFStructureNode GetStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false, bool WithLinkNodes = true)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.GetStructureNode(RepositoryGuid, StructureNodeGuid, Recursive, WithChildren, WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags, WithLinkNodes);
                clientProxy.Close();
                if (result != null)
                {
                    // The node's own collections are reset first; descendants are handled
                    // separately below, and only when Recursive is set.
                    result.State = NFEntityState.Unchanged;

                    foreach (var relationColumn in result.RelationColumns)
                    {
                        relationColumn.State = NFEntityState.Unchanged;
                    }

                    foreach (var annotation in result.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }

                    foreach (var authorizationContext in result.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in result.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in result.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;

                        // A snapshot of the tag's authorization contexts is iterated here, unlike
                        // in the list loaders, which iterate the collection directly.
                        foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }

                    // Only Recursive triggers the deep reset. WithChildren alone leaves loaded
                    // children in whatever state the service returned, which differs from
                    // GetStructureNodesById.
                    if (Recursive)
                    {
                        SetNodeStateRecursive(result, NFEntityState.Unchanged);
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads several nodes by id in one call, with the same flags as GetStructureNode except
        /// WithLinkNodes, and applies the same per-node state reset.
        /// </summary>
        public IList<NFStructureNode> GetStructureNodesById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> StructureNodeGuidList, bool Recursive = false, bool WithChildren = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.GetStructureNodesById(RepositoryGuid, StructureNodeGuidList, Recursive, WithChildren, WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();
                clientProxy.Close();

                foreach (var structureNode in result)
                {
                    structureNode.State = NFEntityState.Unchanged;

                    foreach (var relationColumn in structureNode.RelationColumns)
                    {
                        relationColumn.State = NFEntityState.Unchanged;
                    }

                    foreach (var annotation in structureNode.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }

                    foreach (var authorizationContext in structureNode.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in structureNode.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in structureNode.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;

                        foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }

                    // Either Recursive or WithChildren triggers the deep reset here. For example,
                    // WithChildren true with Recursive false still resets every loaded descendant.
                    if (Recursive || WithChildren)
                    {
                        SetNodeStateRecursive(structureNode, NFEntityState.Unchanged);
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Copies a node, optionally deep, to a target repository, project and parent. Returns the
        /// new node's id, or Guid.Empty when the service reports no copy. The target parent is
        /// stamped and sent by id and type, and its row version is refreshed only when a copy was
        /// made.
        /// </summary>
        public Guid CopyStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject, bool DeepCopy, int NewSortIndex = -1, string TitlePrefix = "", bool AsLink = false, bool AsHyperlink = false, bool CreateOwnDocumentCopy = false)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                NFConcurrencyItemBag concurrencyItemBag = new NFConcurrencyItemBag();
                TargetParentObject.SetUpdateInfo();
                // The parent's domain object type is cast to NFDomainObjectType for the service.
                // NewSortIndex, TitlePrefix and the link flags are passed through as given,
                // including the default sort index of -1.
                Guid result = clientProxy.RepositoryService.CopyStructureNode(RepositoryGuid, StructureNodeGuid, TargetRepositoryGuid, TargetProjectGuid, TargetParentObject.Id, (NFDomainObjectType)TargetParentObject.DomainObjectType, DeepCopy, ref concurrencyItemBag, NewSortIndex, TitlePrefix, AsLink, AsHyperlink, CreateOwnDocumentCopy);
                clientProxy.Close();

                // Guid.Empty is treated as no copy made, so the parent keeps its old row version
                // and state.
                if (result != Guid.Empty)
                {
                    concurrencyItemBag.UpdateRowVersion(TargetParentObject);

                    TargetParentObject.State = NFEntityState.Unchanged;
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Converts a structure node into a list item, optionally deep. The parent node and only
        /// its first relation column, if it has any, are stamped before the call. Only those two
        /// get new row versions and the Unchanged state when the service returns a non-empty id.
        /// </summary>
        public Guid ConvertStructureNodeToListItem(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid, NFStructureNode ParentStructureNode, bool Deep)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                NFConcurrencyItemBag concurrencyItemBag = new NFConcurrencyItemBag();
                ParentStructureNode.SetUpdateInfo();
                // Only index 0 of the relation columns is touched. With no columns, the parent
                // alone is stamped and later updated.
                if (ParentStructureNode.RelationColumns.Count > 0)
                {
                    ParentStructureNode.RelationColumns[0].SetUpdateInfo();
                }

                Guid result = clientProxy.RepositoryService.ConvertStructureNodeToListItem(RepositoryGuid, StructureNodeGuid, Deep, ref concurrencyItemBag);
                clientProxy.Close();

                // The same Guid.Empty check as in CopyStructureNode decides whether the bag's row
                // versions are applied.
                if (result != Guid.Empty)
                {
                    concurrencyItemBag.UpdateRowVersion(ParentStructureNode);

                    ParentStructureNode.State = NFEntityState.Unchanged;

                    if (ParentStructureNode.RelationColumns.Count > 0)
                    {
                        concurrencyItemBag.UpdateRowVersion(ParentStructureNode.RelationColumns[0]);
                        ParentStructureNode.RelationColumns[0].State = NFEntityState.Unchanged;
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the structure nodes of a sync group within a project and resets them to Unchanged
        /// one level deep, like GetRootNodes.
        /// </summary>
        public IList<NFStructureNode> GetSyncGroupStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.GetSyncGroupStructureNodes(RepositoryGuid, ProjectGuid, SyncGroupGuid).ToList();
                clientProxy.Close();

                foreach (var structureNode in result)
                {
                    structureNode.State = NFEntityState.Unchanged;

                    foreach (var relationColumn in structureNode.RelationColumns)
                    {
                        relationColumn.State = NFEntityState.Unchanged;
                    }

                    foreach (var annotation in structureNode.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }

                    foreach (var authorizationContext in structureNode.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in structureNode.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in structureNode.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;

                        foreach (var authorizationContext in tag.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns the service's answer on whether the node has any link nodes among its
        /// descendants.
        /// </summary>
        public bool HasAnyLinkDescendants(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = clientProxy.RepositoryService.HasAnyLinkDescendants(RepositoryGuid, StructureNodeGuid);
                clientProxy.Close();
                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Runs a filtered, ordered query over structure nodes in the context of a given domain
        /// object. OrderByMap is passed to the service unchanged, and the result is reset to
        /// Unchanged one level deep.
        /// </summary>
        public IList<NFStructureNode> QueryStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, Expression<Func<NFStructureNode, bool>> WhereExpression, Dictionary<string, bool> OrderByMap, bool WithRelationColumns = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The lambda is cast to the base Expression type and converted by Serialize.Linq
                // into an expression node, a form that can be sent to the service as a parameter.
                var result = clientProxy.RepositoryService.QueryStructureNodes(RepositoryGuid, ProjectGuid, ContextDomainObjectGuid, ContextDomainObjectType, ((Expression)WhereExpression).ToExpressionNode(), OrderByMap, WithRelationColumns, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();
                clientProxy.Close();

                foreach (var structureNode in result)
                {
                    structureNode.State = NFEntityState.Unchanged;

                    foreach (var relationColumn in structureNode.RelationColumns)
                    {
                        relationColumn.State = NFEntityState.Unchanged;
                    }

                    foreach (var annotation in structureNode.Annotations)
                    {
                        annotation.State = NFEntityState.Unchanged;
                    }

                    foreach (var authorizationContext in structureNode.AuthorizationContexts)
                    {
                        authorizationContext.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in structureNode.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in structureNode.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;

                        foreach (var authorizationContext in tag.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }
                    }
                }

                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Sends the same serialized filter and ordering to the service, which stores the query
        /// result under the given query result node. Returns the integer the service reports.
        /// </summary>
        public int UpdatePersistentQueryResultForStructureNodes(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid QueryResultNodeGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, Expression<Func<NFStructureNode, bool>> WhereExpression, Dictionary<string, bool> OrderByMap)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The filter is serialized the same way as in QueryStructureNodes, so both methods
                // accept the same lambdas.
                var result = clientProxy.RepositoryService.UpdatePersistentQueryResultForStructureNodes(RepositoryGuid, ProjectGuid, QueryResultNodeGuid, ContextDomainObjectGuid, ContextDomainObjectType, ((Expression)WhereExpression).ToExpressionNode(), OrderByMap);
                clientProxy.Close();
                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns, for the given node, the sequence of (int, Guid) pairs from the service as-is,
        /// with no materialization or state changes.
        /// </summary>
        public IEnumerable<Tuple<int, Guid>> GetStructureNodePathBottomUp(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            NFRepositoryServiceProxy clientProxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                IEnumerable<Tuple<int, Guid>> result = clientProxy.RepositoryService.GetStructureNodePathBottomUp(RepositoryGuid, StructureNodeGuid);
                clientProxy.Close();
                return result;
            }
            catch (Exception)
            {
                clientProxy.Abort();
                throw;
            }
        }
    }
}

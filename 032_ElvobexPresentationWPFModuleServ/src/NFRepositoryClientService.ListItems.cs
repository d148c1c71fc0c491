/*
 * Wraps a remote repository service for list items, as seen from the client. Each public method
 * creates its own NFRepositoryServiceProxy for the given engine postfix and forwards the call. On
 * success it closes the proxy; on any exception it aborts the proxy and rethrows. Read methods
 * mark the returned items and their annotations, authorization contexts, attachments and tags as
 * Unchanged once the proxy is closed. SaveListItems, CopyListItem and
 * ConvertListItemToStructureNode stamp update info before the call, then copy row versions onto
 * the local objects from an NFConcurrencyItemBag that the service fills by reference.
 */
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Serialize.Linq.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.ApplicationServices;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Threading;
using Elvobex.Client.Core;
using System.Windows.Controls.Primitives;
using Telerik.Windows.DragDrop;

//NUGET
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.GridView.Resources;
using Telerik.Windows.Data;
using Polenter.Serialization;
using NDde.Client;



namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// Service zur Repository-Kapselung
    /// </summary>
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        /// <summary>
        /// Saves the given items and loops while the service reports a concurrency conflict that is
        /// still unresolved. The return value is Success, or any other result that is not
        /// Concurrency. Relation columns and parents are taken off every item for the call and put
        /// back in the finally block, whether the save succeeds, fails or throws.
        /// </summary>
        public NFSaveResult SaveListItems(string EnginePostfix, Guid RepositoryGuid, IEnumerable<NFListItem> ListItems, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            // A fresh proxy per call; it is closed only after the retry loop ends, so every
            // attempt reuses the same connection.
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            // Both maps are keyed by item Id and remember the references cleared below, so the
            // finally block can reattach them.
            var relationColumns = new Dictionary<Guid, NFRelationColumn>();
            var listItemParents = new Dictionary<Guid, NFListItem>();
            foreach (var item in ListItems)
            {
                // The relation column takes precedence: an item with both references set has only
                // its relation column remembered and restored.
                if(item.RelationColumn != null)
                {
                    // If two items share an Id, only the first reference seen is kept, and every
                    // item with that Id gets it back.
                    if(!relationColumns.ContainsKey(item.Id))
                        relationColumns.Add(item.Id, item.RelationColumn);
                }
                else if (item.ListItemParent != null)
                {
                    if (!listItemParents.ContainsKey(item.Id))
                        listItemParents.Add(item.Id, item.ListItemParent);
                }

                // Both references are nulled on every item, so the items go to the service without
                // them.
                item.RelationColumn = null;
                item.ListItemParent = null;
            }

            try
            {
                // Starts as Success but is always overwritten by the first service call inside the
                // loop.
                NFSaveResult nFSaveResult = NFSaveResult.Success;

                do
                {
                    // A new bag per attempt, so a retry never reuses row versions from a failed
                    // attempt.
                    var concurrencyBag = new NFConcurrencyItemBag();

                    foreach (var item in ListItems)
                    {
                        // Update info is stamped again before every attempt, including retries
                        // after a concurrency conflict.
                        item.SetUpdateInfo();
                    }

                    // The service fills concurrencyBag with the new row versions of what it wrote;
                    // they are applied only on Success.
                    nFSaveResult = proxy.RepositoryService.SaveListItems(RepositoryGuid, ListItems, ref concurrencyBag, UpdateFulltextIndex);
                    if (nFSaveResult == NFSaveResult.Success)
                    {
                        foreach (var item in ListItems)
                        {
                            // The fulltext flag is cleared only when this call asked the service
                            // to update the index; otherwise the items still need indexing.
                            if (UpdateFulltextIndex)
                                item.NeedsFulltextIndexUpdate = false;

                            // Copies the server's new row version onto the local item so the next
                            // save is not seen as a conflict.
                            concurrencyBag.UpdateRowVersion(item);

                            // ToList iterates over a snapshot, so the loop does not enumerate the
                            // live collection directly.
                            foreach (var anno in item.Annotations.ToList())
                            {
                                if (UpdateFulltextIndex)
                                    anno.NeedsFulltextIndexUpdate = false;
                                concurrencyBag.UpdateRowVersion(anno);
                            }
                            foreach (var authorizationRule in item.AuthorizationContexts.ToList())
                            {
                                concurrencyBag.UpdateRowVersion(authorizationRule);
                            }

                            // Attachments receive new row versions here, but their State is not
                            // reset in this loop.
                            foreach (var attachement in item.Attachments.ToList())
                            {
                                concurrencyBag.UpdateRowVersion(attachement);
                            }

                            foreach (var tag in item.Tags.ToList())
                            {
                                concurrencyBag.UpdateRowVersion(tag);
                            }

                            // Marking the item and its children Unchanged happens only after all
                            // row versions are applied.
                            item.State = NFEntityState.Unchanged;

                            foreach (var anno in item.Annotations.ToList())
                            {
                                anno.State = NFEntityState.Unchanged;
                            }

                            foreach (var authorizationRule in item.AuthorizationContexts.ToList())
                            {
                                authorizationRule.State = NFEntityState.Unchanged;
                            }

                            foreach (var tag in item.Tags.ToList())
                            {
                                tag.State = NFEntityState.Unchanged;
                            }
                        }
                    }
                    else if (nFSaveResult == NFSaveResult.Concurrency)
                    {
                        // A true result from the handler ends the loop with Success without
                        // another save from this method. A false result keeps Concurrency, so the
                        // do-while sends the save again with a new bag and fresh update info.
                        if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, ListItems, ShowConcurrencyAccessDialog, true))
                            nFSaveResult = NFSaveResult.Success;
                        else
                            nFSaveResult = NFSaveResult.Concurrency;
                    }
                } while (nFSaveResult == NFSaveResult.Concurrency);

                // Reached only when the loop has ended, meaning the result is Success or a value
                // other than Concurrency.
                proxy.Close();

                return nFSaveResult;
            }
            catch (Exception)
            {
                // Abort rather than Close, because the proxy may be in a faulted state; the
                // original exception is rethrown unchanged.
                proxy.Abort();
                throw;
            }
            finally
            {
                // Runs on success, failure and exception alike, so callers always get their items
                // back with the original references.
                foreach (var item in ListItems)
                {
                    if (relationColumns.ContainsKey(item.Id))
                    {
                        item.RelationColumn = relationColumns[item.Id];
                    }
                    else if (listItemParents.ContainsKey(item.Id))
                    {
                        item.ListItemParent = listItemParents[item.Id];
                    }
                }

                // Clearing the maps drops the references they held.
                relationColumns.Clear();
                listItemParents.Clear();
            }
        }

        /// <summary>
        /// Returns the service's boolean unchanged and alters no local state; there is no
        /// concurrency bag here.
        /// </summary>
        public bool DeleteListItem(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The local is named like a save result but holds the service's boolean reply.
                bool nFSaveResult = proxy.RepositoryService.DeleteListItem(RepositoryGuid, ListItemGuid);

                proxy.Close();

                return nFSaveResult;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Fetches the items of a relation column and returns them as a list, with their whole
        /// child graph marked Unchanged.
        /// </summary>
        public IList<NFListItem> GetRelationColumnItems(string EnginePostfix, Guid RepositoryGuid, Guid RelationColumnGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // ToList materialises the reply into a list before the proxy is closed, and that
                // list is what gets returned.
                var items = proxy.RepositoryService.GetRelationColumnItems(RepositoryGuid, RelationColumnGuid).ToList();

                proxy.Close();

                //Alle Items auf persistent stellen
                foreach (var item in items)
                {
                    // Items from the service count as persisted, so their state and their
                    // children's states are reset to Unchanged.
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        // Tag authorization contexts are reset here too, one level deeper than the
                        // item's own children.
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }
                }


                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Same pattern as GetRelationColumnItems, but the service is asked for the children of one
        /// list item.
        /// </summary>
        public IList<NFListItem> GetListItemChildren(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // ToList materialises the reply into a list before the proxy is closed.
                var items = proxy.RepositoryService.GetListItemChildren(RepositoryGuid, ListItemGuid).ToList();

                proxy.Close();

                //Alle Items auf persistent stellen
                foreach (var item in items)
                {
                    // Only the top level of each returned item is reset; no recursive pass is made
                    // here.
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }
                }


                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads one list item. The With flags and Recursive go to the service unchanged and decide
        /// what it includes. The local graph is then marked Unchanged.
        /// </summary>
        public NFListItem GetListItem(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid, bool Recursive=false, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments=false, bool WithTags=false)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The service may return null, for example when the item is not found; this method
                // then returns null without touching any state.
                var item = proxy.RepositoryService.GetListItem(RepositoryGuid, ListItemGuid, Recursive, WithChildren, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);

                proxy.Close();

                // The state reset is skipped for null, so the method simply passes null through to
                // the caller.
                if (item != null)
                {
                    //Alle Items auf persistent stellen
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }

                    // When Recursive is set, SetItemStateRecursive also marks the deeper
                    // descendants Unchanged, beyond the fixed levels handled above.
                    if(Recursive)
                        SetItemStateRecursive(item, NFEntityState.Unchanged);

                }


                return item;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the items for a relation column. Recursive both asks the service for deeper data
        /// and triggers the recursive state reset for each item.
        /// </summary>
        public IList<NFListItem> GetListItems(string EnginePostfix, Guid RepositoryGuid, Guid ReleationColumnGuid, bool Recursive = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // ToList materialises the reply into a list before the proxy is closed, and that
                // list is returned.
                var items = proxy.RepositoryService.GetListItems(RepositoryGuid, ReleationColumnGuid, Recursive, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();

                proxy.Close();

                //Alle Items auf persistent stellen

                foreach (var item in items)
                {
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }

                    // The recursive reset runs per item, after its direct children have already
                    // been handled.
                    if(Recursive)
                        SetItemStateRecursive(item, NFEntityState.Unchanged);

                }

                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads items by a list of ids. Here WithChildren, not a Recursive flag, triggers the
        /// recursive state reset.
        /// </summary>
        public IList<NFListItem> GetListItemsById(string EnginePostfix, Guid RepositoryGuid, IList<Guid> ListItemGuidList, bool WithChildren = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The id list is passed to the service as given; the result's order and count come
                // from the service.
                var items = proxy.RepositoryService.GetListItemsById(RepositoryGuid, ListItemGuidList, WithChildren, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();


                proxy.Close();

                //Alle Items auf persistent stellen

                foreach (var item in items)
                {
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }

                    // When children were requested, SetItemStateRecursive marks them Unchanged as
                    // well.
                    if (WithChildren)
                        SetItemStateRecursive(item, NFEntityState.Unchanged);
                }

                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Copies a list item under TargetParentObject and returns the Guid the service reports. A
        /// non-empty Guid counts as success, and only then is the parent's row version and state
        /// updated. Optional values such as NewSortIndex = -1 and the empty TitlePrefix are
        /// forwarded as they are.
        /// </summary>
        public Guid CopyListItem(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid, Guid TargetRepositoryGuid, Guid TargetProjectGuid, NFNode TargetParentObject, bool DeepCopy, int NewSortIndex = -1, string TitlePrefix = "", bool AsLink = false, bool AsHyperlink = false, bool CreateOwnDocumentCopy = false)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var concurrencyBag = new NFConcurrencyItemBag();

                // The parent is stamped because the service writes to it and reports its new row
                // version in the bag.
                TargetParentObject.SetUpdateInfo();

                // The parent is sent only as its Id plus its DomainObjectType, cast to
                // NFDomainObjectType.
                Guid result = proxy.RepositoryService.CopyListItem(RepositoryGuid, ListItemGuid, TargetRepositoryGuid, TargetProjectGuid, TargetParentObject.Id, (NFDomainObjectType)TargetParentObject.DomainObjectType, DeepCopy, ref concurrencyBag, NewSortIndex, TitlePrefix, AsLink, AsHyperlink, CreateOwnDocumentCopy);

                proxy.Close();

                // Guid.Empty means no copy was made, so the parent keeps its old row version and
                // state.
                if (result != Guid.Empty)
                {
                    concurrencyBag.UpdateRowVersion(TargetParentObject);
                    TargetParentObject.State = NFEntityState.Unchanged;
                }


                return result;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Converts a list item into a structure node. ParentStructureNode is never sent to the
        /// service; it is only stamped before the call and updated from the bag afterwards.
        /// </summary>
        public Guid ConvertListItemToStructureNode(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid, NFStructureNode ParentStructureNode, bool Deep)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var concurrencyBag = new NFConcurrencyItemBag();

                ParentStructureNode.SetUpdateInfo();

                Guid result = proxy.RepositoryService.ConvertListItemToStructureNode(RepositoryGuid, ListItemGuid, Deep, ref concurrencyBag);

                proxy.Close();

                // As in CopyListItem, the parent is updated only when the returned Guid is
                // non-empty.
                if (result != Guid.Empty)
                {
                    concurrencyBag.UpdateRowVersion(ParentStructureNode);
                    ParentStructureNode.State = NFEntityState.Unchanged;
                }


                return result;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Plain pass-through: returns the service's Guid without any local state changes.
        /// </summary>
        public Guid GetParentStructureNodeId(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = proxy.RepositoryService.GetParentStructureNodeId(RepositoryGuid, ListItemGuid);
                proxy.Close();
                return result;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Plain pass-through: the service's id-to-id map is returned as received.
        /// </summary>
        public IDictionary<Guid, Guid> GetParentStructureNodeMap(string EnginePostfix, Guid RepositoryGuid, IEnumerable<Guid> ListItemGuids)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var result = proxy.RepositoryService.GetParentStructureNodeMap(RepositoryGuid, ListItemGuids);
                proxy.Close();
                return result;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Loads the list items of a sync group within a project and marks the whole graph
        /// Unchanged, with no recursive pass.
        /// </summary>
        public IList<NFListItem> GetSyncGroupListItems(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                var items = proxy.RepositoryService.GetSyncGroupListItems(RepositoryGuid, ProjectGuid, SyncGroupGuid).ToList();

                proxy.Close();

                //Alle Items auf persistent stellen
                foreach (var item in items)
                {
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }
                }

                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Runs a query over list items. Recursive defaults to true here, yet no recursive state
        /// reset follows; only the fixed levels below are reset.
        /// </summary>
        public IList<NFListItem> QueryListItems(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, Expression<Func<NFListItem, bool>> WhereExpression, Dictionary<string, bool> OrderByMap, bool Recursive = true, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // ToExpressionNode from Serialize.Linq turns the lambda into a node tree that the
                // proxy can send; OrderByMap goes along with it.
                var items = proxy.RepositoryService.QueryListItems(RepositoryGuid, ProjectGuid, ContextDomainObjectGuid, ContextDomainObjectType, WhereExpression.ToExpressionNode(), OrderByMap, Recursive, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags).ToList();

                proxy.Close();

                //Alle Items auf persistent stellen
                foreach (var item in items)
                {
                    // Reset to Unchanged so the query results are treated as persisted data.
                    item.State = NFEntityState.Unchanged;
                    foreach (var anno in item.Annotations)
                    {
                        anno.State = NFEntityState.Unchanged;
                    }
                    foreach (var authorizationRule in item.AuthorizationContexts)
                    {
                        authorizationRule.State = NFEntityState.Unchanged;
                    }

                    foreach (var attachment in item.Attachments)
                    {
                        attachment.State = NFEntityState.Unchanged;
                    }

                    foreach (var tag in item.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationRule in tag.AuthorizationContexts)
                        {
                            authorizationRule.State = NFEntityState.Unchanged;
                        }
                    }
                }

                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Sends the same kind of serialised filter and ordering to the service and returns its
        /// integer result unchanged.
        /// </summary>
        public int UpdatePersistentQueryResultForListItems(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid QueryResultNodeGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, Expression<Func<NFListItem, bool>> WhereExpression, Dictionary<string, bool> OrderByMap)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The where lambda is serialised with ToExpressionNode, exactly as in
                // QueryListItems.
                var result = proxy.RepositoryService.UpdatePersistentQueryResultForListItems(RepositoryGuid, ProjectGuid, QueryResultNodeGuid, ContextDomainObjectGuid, ContextDomainObjectType, WhereExpression.ToExpressionNode(), OrderByMap);

                proxy.Close();

                return result;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns the list item's path as (int, Guid) tuples, as named bottom-up, exactly as the
        /// service supplies them.
        /// </summary>
        public IEnumerable<Tuple<int, Guid>> GetListItemPathBottomUp(string EnginePostfix, Guid RepositoryGuid, Guid ListItemGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);
            try
            {
                // The reply is not copied into a list before Close, unlike the item-loading
                // methods; it is returned as received.
                var items = proxy.RepositoryService.GetListItemPathBottomUp(RepositoryGuid, ListItemGuid);

                proxy.Close();

                return items;
            }
            catch (Exception)
            {
                proxy.Abort();
                throw;
            }
        }
    }
}

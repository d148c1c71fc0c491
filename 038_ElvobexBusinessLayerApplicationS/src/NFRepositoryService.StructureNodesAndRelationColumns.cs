/*
 * Exposes service operations on structure nodes and relation columns: copying a node, converting a
 * node into a list item, querying nodes, rebuilding stored query results, and saving, deleting and
 * reading relation columns. Each operation first resolves a repository data service from a
 * repository GUID. Most operations then hand the call to that service. The copy, convert and
 * query-result operations instead build or rewire an object graph in memory, then save the owning
 * parent or the new children. When a repository cannot be resolved, an operation returns an empty
 * value (Guid.Empty, an empty list, false, null, -1 or OtherException) instead of throwing. Every
 * operation routes exceptions through ExceptionManager under the "ExceptionShieldingNFEngine"
 * policy.
 */
using Newtonsoft.Json;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Serialize.Linq.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    public partial class NFRepositoryService
    {
        #region INFRepositoryDataServiceBatching
        /// <summary>
        /// Copies a structure node, or a project in hyperlink mode, under a target project or
        /// structure node, possibly in another repository, and returns the new node's id. Three
        /// modes exist: AsLink makes an empty node pointing at the source by LinkedToId; otherwise
        /// the source is loaded and cloned, with DeepCopy taking precedence over AsHyperlink when
        /// both are set. NewSortIndex overrides the sort index only when it is greater than zero,
        /// so the default -1 keeps the index the parent assigns.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid CopyStructureNode(
            Guid RepositoryGuid, Guid StructureNodeGuid, 
            Guid TargetRepositoryGuid, Guid TargetProjectGuid, Guid TargetParentGuid, 
            NFDomainObjectType TargetParentDomainObjectType,
            bool DeepCopy, ref NFConcurrencyItemBag ConcurrencyItemBag, 
            int NewSortIndex = -1, string TitlePrefix = "", bool AsLink = false, 
            bool AsHyperlink = false, bool CreateOwnDocumentCopy = false)
        {
            // Stays Guid.Empty unless the final save of the target parent returns NFSaveResult.Ok,
            // so every early return and every failed save yields Guid.Empty.
            Guid CopyGuid = Guid.Empty;
            try
            {
                // Source and target services are resolved separately, so the same repository may
                // serve both when RepositoryGuid equals TargetRepositoryGuid.
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                INFRepositoryDataService targetRepositoryDataService = this.GetRepositoryDataService(TargetRepositoryGuid, false, true, "", false);
                // If either repository cannot be resolved, nothing is copied and Guid.Empty is
                // returned without an exception.
                if ((repositoryDataService != null) && (targetRepositoryDataService != null))
                {
                    // The parent is looked up in the target repository with the caller's type, but
                    // the check below uses the DomainObjectType of the object actually loaded.
                    NFDomainObject targetParent = targetRepositoryDataService.GetDomainObject(TargetParentGuid, TargetParentDomainObjectType);
                    if (targetParent != null)
                    {
                        // Only a project or a structure node can receive the copy; any other
                        // parent type falls through to return Guid.Empty.
                        if ((targetParent.DomainObjectType == (int)NFDomainObjectType.Project) || 
                            (targetParent.DomainObjectType == (int)NFDomainObjectType.StructureNode))
                        {
                            NFStructureNode newStructureNode = null;
                            if (AsLink)
                            {
                                // If AsLink = true, don't copy, only create "normal" StructureNode that refers to the StructureNodeGuid by LinkedToId
                                newStructureNode = NFStructureNode.GetInstance(TargetProjectGuid);
                                // The source is never read in this mode, so the link node skips id
                                // remapping, annotation updates, document copies and hyperlink
                                // setup, and a nonexistent StructureNodeGuid is not detected here.
                                // TitlePrefix is still prepended to its title further down.
                                newStructureNode.LinkedToId = StructureNodeGuid;
                            }
                            else
                            {
                                NFProject sourceProject = null;
                                NFStructureNode sourceStructureNode = null;
                                // The load flags differ per mode: deep copy requests the full
                                // subtree, hyperlink mode requests almost nothing, and the plain
                                // copy requests the node without its subtree.
                                if (DeepCopy)
                                {
                                    // DeepCopy is only supported for StructureNode as long as there is no UI for creating "normal" projects in hyperlink categories
                                    sourceStructureNode = repositoryDataService.GetStructureNode(StructureNodeGuid, true, false, true, true, true, true, true, true, true);
                                }
                                else if (AsHyperlink)
                                {
                                    // Project and StructureNode are both supported
                                    sourceProject = repositoryDataService.GetProject(StructureNodeGuid, false, false, false, false, false, false, false);
                                    // In hyperlink mode, StructureNodeGuid is first tried as a
                                    // project id and only then as a structure node id.
                                    if (sourceProject == null)
                                    {
                                        sourceStructureNode = repositoryDataService.GetStructureNode(StructureNodeGuid, false, false, false, false, false, false, false, false, true);
                                    }
                                }
                                else
                                {
                                    sourceStructureNode = repositoryDataService.GetStructureNode(StructureNodeGuid, false, false, false, false, true, true, true, true, true);
                                }
                                // Neither a project nor a structure node was found for
                                // StructureNodeGuid, so there is nothing to copy.
                                if ((sourceProject == null) && (sourceStructureNode == null))
                                {
                                    return CopyGuid;
                                }
                                if (sourceStructureNode != null)
                                {
                                    // The clone includes the subtree only when DeepCopy is true;
                                    // it still carries the source ids until CreateNewIds runs
                                    // below.
                                    newStructureNode = sourceStructureNode.CreateClone(DeepCopy, true, true) as NFStructureNode;
                                }
                                else if (sourceProject != null)
                                {
                                    // A project source becomes a new, childless node in the target
                                    // project that copies only the project's title, remarks and
                                    // ReferencedOn.
                                    newStructureNode = NFStructureNode.GetInstance(TargetProjectGuid);
                                    newStructureNode.Title = sourceProject.Title;
                                    newStructureNode.Remarks = sourceProject.Remarks;
                                    newStructureNode.ReferencedOn = sourceProject.ReferencedOn;
                                }
                                else
                                {
                                    return CopyGuid;
                                }

                                // CreateNewIds assigns fresh ids across the cloned tree under
                                // TargetProjectGuid and records each pair as Key = old id, Value =
                                // new id. UpdateLinkIds then redirects links inside the copy that
                                // pointed at old ids. It must run after CreateNewIds, because it
                                // needs the complete map.
                                Dictionary<Guid, Guid> oldNewIds = new Dictionary<Guid, Guid>();
                                newStructureNode.CreateNewIds(TargetProjectGuid, oldNewIds);
                                newStructureNode.UpdateLinkIds(oldNewIds);

                                // update linked notes in annotations of the new structureNode and its decendants that refer to ListItem guids that in the meanwhile got new guids
                                List<NFListItem> childListItems = new List<NFListItem>();
                                // The filter below relies on the numeric order of NFLogicalType:
                                // it keeps values from ListItem through Note inclusive.
                                newStructureNode.GetListItems(childListItems, true, true);
                                foreach (NFListItem childListItem in childListItems.Where(n => (n.LogicalType >= (int)NFLogicalType.ListItem) && (n.LogicalType <= (int)NFLogicalType.Note)))
                                {
                                    // Annotations are searched on the item's direct parent: a list
                                    // item in this branch, a structure node in the else branch.
                                    if (childListItem.GetParent() is NFListItem)
                                    {
                                        NFListItem parentListItem = childListItem.GetParent() as NFListItem;
                                        if ((parentListItem != null) && parentListItem.Annotations.Any())
                                        {
                                            // Only the first annotation whose LogicalType is
                                            // Annotation is rewritten; any others keep their old
                                            // hyperlinks.
                                            NFAnnotation annotation = parentListItem.Annotations.FirstOrDefault(n => n.LogicalType == (int)NFLogicalType.Annotation);
                                            if (annotation != null)
                                            {
                                                foreach (NFListItem ChildNoteListItem in parentListItem.Children.Where(n => (n.LogicalType >= (int)NFLogicalType.ListItem) && (n.LogicalType <= (int)NFLogicalType.Note)))
                                                {
                                                    // Reverse lookup: the child already has its new id,
                                                    // so the map entry is found by Value and its Key
                                                    // gives the old id. For example, a note that was A
                                                    // before cloning and is now B matches entry (A, B),
                                                    // and every hyperlink to A in the annotation text
                                                    // becomes a link to B. This is a linear scan of the
                                                    // map for each child.
                                                    KeyValuePair<Guid, Guid> oldNewId = oldNewIds.FirstOrDefault(n => n.Value == ChildNoteListItem.Id);
                                                    // A default KeyValuePair has Guid.Empty in both
                                                    // parts, which here means the child had no entry in
                                                    // the map.
                                                    if (!oldNewId.Equals(default(KeyValuePair<Guid, Guid>)))
                                                    {
                                                        annotation.ContentText = NFRichTextTools.UpdateHyperlinks(annotation.ContentText, oldNewId.Key.ToString(), oldNewId.Value.ToString());
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    else // direct parent is StructureNode
                                    {
                                        // Here the item hangs directly under a structure node, so
                                        // that node's annotation is the one updated.
                                        NFStructureNode parentStructureNode = childListItem.GetParentStructureNode();
                                        if ((parentStructureNode != null) && parentStructureNode.Annotations.Any())
                                        {
                                            NFAnnotation annotation = parentStructureNode.Annotations.FirstOrDefault(n => n.LogicalType == (int)NFLogicalType.Annotation);
                                            if (annotation != null)
                                            {
                                                List<NFListItem> allChildListItems = new List<NFListItem>();
                                                // In this branch the candidate ids come from the
                                                // list items of the whole new node, collected with
                                                // both flags false, not from the children of
                                                // parentStructureNode.
                                                newStructureNode.GetListItems(allChildListItems, false, false);
                                                foreach (NFListItem ChildNoteListItem in allChildListItems.Where(n => (n.LogicalType >= (int)NFLogicalType.ListItem) && (n.LogicalType <= (int)NFLogicalType.Note)))
                                                {
                                                    KeyValuePair<Guid, Guid> oldNewId = oldNewIds.FirstOrDefault(n => n.Value == ChildNoteListItem.Id);
                                                    if (!oldNewId.Equals(default(KeyValuePair<Guid, Guid>)))
                                                    {
                                                        // Unlike the list-item branch, the text is rewritten
                                                        // only when it actually contains the old id,
                                                        // compared with InvariantCulture.
                                                        if (annotation.ContentText.IndexOf(oldNewId.Key.ToString(), StringComparison.InvariantCulture) >= 0)
                                                        {
                                                            annotation.ContentText = NFRichTextTools.UpdateHyperlinks(annotation.ContentText, oldNewId.Key.ToString(), oldNewId.Value.ToString());
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                                // The copy carries no sync group; a sync group id cloned from the
                                // source is cleared here.
                                newStructureNode.SyncGroup = Guid.Empty;

                                // This runs on the target service, which receives the source
                                // service to read the documents from.
                                if (CreateOwnDocumentCopy)
                                {
                                    // When the source was a project (the hyperlink path),
                                    // sourceStructureNode is null and the project's id is used.
                                    targetRepositoryDataService.CreateOwnDocumentCopiesForStructureNode(newStructureNode, (sourceStructureNode != null) ? sourceStructureNode.MyProjectId : sourceProject.Id, repositoryDataService);
                                }

                                if (AsHyperlink)
                                {
                                    // The hyperlink is built only when the source repository is in
                                    // _RepositoryDictionary; otherwise the cloned Hyperlink value
                                    // stays, but Category is still set below.
                                    if (this._RepositoryDictionary.ContainsKey(RepositoryGuid))
                                    {
                                        if (sourceStructureNode != null)
                                        {
                                            newStructureNode.Hyperlink = NFHyperlinkTools.GetHyperlink(this._RepositoryDictionary.GetRepository(RepositoryGuid), sourceStructureNode, false, "", null);
                                        }
                                        else if (sourceProject != null)
                                        {
                                            newStructureNode.Hyperlink = NFHyperlinkTools.GetHyperlink(this._RepositoryDictionary.GetRepository(RepositoryGuid), sourceProject, false, "", null);
                                        }
                                    }
                                    newStructureNode.Category = "ElvobexHyperlink";
                                }
                            }

                            // TitlePrefix is prepended to all node types except the data-list,
                            // import-parameter and note types listed here. For example, the prefix
                            // "Copy of " turns "Plan" into "Copy of Plan". The default "" leaves
                            // titles unchanged.
                            if ((newStructureNode.LogicalType != (int)NFLogicalType.DataListKlasse) &&
                                (newStructureNode.LogicalType != (int)NFLogicalType.DataList) &&
                                (newStructureNode.LogicalType != (int)NFLogicalType.DataListColumn) &&
                                (newStructureNode.LogicalType != (int)NFLogicalType.ImportParameterSet) &&
                                (newStructureNode.LogicalType != (int)NFLogicalType.ImportParameter) &&
                                (newStructureNode.LogicalType != (int)NFLogicalType.Note))
                            {
                                newStructureNode.Title = TitlePrefix + newStructureNode.Title;
                            }

                            // The new node is attached in memory and persisted only through the
                            // save of its parent; marking the parent Modified makes that save
                            // include the change.
                            if (targetParent.DomainObjectType == (int)NFDomainObjectType.Project)
                            {
                                // append copy to the root of the target project
                                int newStructureNodeSortIndex = (targetParent as NFProject).AddRootNode(newStructureNode);
                                targetParent.State = NFEntityState.Modified;
                                // AddRootNode's returned index is used unless the caller supplied
                                // a positive NewSortIndex, so 0 and -1 both mean "use the next
                                // index".
                                if (NewSortIndex > 0)
                                {
                                    newStructureNode.SortIndex = NewSortIndex;
                                }
                                else
                                {
                                    newStructureNode.SortIndex = newStructureNodeSortIndex;
                                }
                                // ConcurrencyItemBag is passed by ref, so the caller receives
                                // whatever the save records in it.
                                if (targetRepositoryDataService.SaveProject(targetParent as NFProject, ref ConcurrencyItemBag, true, true) == NFSaveResult.Ok)
                                {
                                    CopyGuid = newStructureNode.Id;
                                }
                            }
                            // This is a separate if, not an else; the two branches stay exclusive
                            // because a parent has only one DomainObjectType.
                            if (targetParent.DomainObjectType == (int)NFDomainObjectType.StructureNode)
                            {
                                // append copy to the end of the child list of the target structureNode
                                int newStructureNodeSortIndex = (targetParent as NFStructureNode).AddChild(newStructureNode);
                                // As with a project parent, the Modified state makes
                                // SaveStructureNode persist the newly added child.
                                targetParent.State = NFEntityState.Modified;
                                if (NewSortIndex > 0)
                                {
                                    newStructureNode.SortIndex = NewSortIndex;
                                }
                                else
                                {
                                    newStructureNode.SortIndex = newStructureNodeSortIndex;
                                }
                                // Only an Ok result publishes the new id; any other save result
                                // leaves CopyGuid as Guid.Empty.
                                if (targetRepositoryDataService.SaveStructureNode(targetParent as NFStructureNode, ref ConcurrencyItemBag, true, true) == NFSaveResult.Ok)
                                {
                                    CopyGuid = newStructureNode.Id;
                                }
                            }
                        }
                    }
                }

                return CopyGuid;
            }
            catch (Exception exception)
            {
                // HandleException applies the "ExceptionShieldingNFEngine" policy. If it returns
                // true and supplies a replacement exception, that replacement is thrown. In every
                // other case the bare throw rethrows the original with its stack trace, so no
                // exception is swallowed. The same block closes every operation below.
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Turns a structure node, and with Deep its descendants, into a list item in the first
        /// relation column of its parent node, saves the parent and then deletes the original node.
        /// It returns the new list item's id, or Guid.Empty when any step fails.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid ConvertStructureNodeToListItem(Guid RepositoryGuid, Guid StructureNodeGuid, bool Deep,
            ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            // Despite its name, this variable ends up holding the new list item's id on success,
            // not the parent's.
            Guid ParentGuid = Guid.Empty;

            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    NFStructureNode structureNode = null;
                    if (Deep)
                    {
                        // Deep loads the full subtree so that ConvertToListItem can carry the
                        // descendants along.
                        structureNode = repositoryDataService.GetStructureNode(StructureNodeGuid, true, false, true, true, true, true, true, true, true);
                    }
                    else
                    {
                        structureNode = repositoryDataService.GetStructureNode(StructureNodeGuid, false, false, false, true, true, true, true, true, true);
                    }

                    if (structureNode == null)
                    {
                        return ParentGuid;
                    }

                    // A node without a structure-node parent, for example a project root node, has
                    // no relation column to receive it, so nothing is converted.
                    if ((structureNode.StructureNodeParentId == null) || (structureNode.StructureNodeParentId == Guid.Empty))
                    {
                        return ParentGuid;
                    }

                    // The parent is loaded separately because the new list item is attached to it
                    // and it is the object that gets saved.
                    NFStructureNode parentStructureNode = repositoryDataService.GetStructureNode((Guid)structureNode.StructureNodeParentId, false, false, true, false, false, false, false, false, true);
                    if (parentStructureNode == null)
                    {
                        return ParentGuid;
                    }

                    // A parent without relation columns gets a "Standard" column first, so that
                    // RelationColumns[0] below always exists.
                    if (parentStructureNode.RelationColumns.Count == 0)
                    {
                        // create default relation column

                        NFRelationColumn standardRelationColumn = NFRelationColumn.GetInstance(parentStructureNode.MyProjectId, NFRelationColumnType.Standard);
                        standardRelationColumn.Title = "Standard";
                        standardRelationColumn.Category = "RelationColumn_Standard";
                        parentStructureNode.AddRelationColumn(standardRelationColumn);
                    }

                    // create ListItems from the StructureNode and its decendants
                    NFListItem copyStructureNodeAsListItem = structureNode.ConvertToListItem(Deep);
                    if (copyStructureNodeAsListItem == null)
                    {
                        return ParentGuid;
                    }

                    // The item is always placed in the first relation column; AddListItem returns
                    // the sort index the item receives.
                    copyStructureNodeAsListItem.SortIndex = parentStructureNode.RelationColumns[0].AddListItem(copyStructureNodeAsListItem);

                    // The parent is saved before the original node is deleted, so a failed save
                    // leaves the source intact. If the delete fails after a successful save, the
                    // list item is stored but Guid.Empty is still returned.
                    if (repositoryDataService.SaveStructureNode(parentStructureNode, ref ConcurrencyItemBag, true, true) == NFSaveResult.Ok)
                    {
                        if (repositoryDataService.DeleteStructureNode(StructureNodeGuid))
                        {
                            ParentGuid = copyStructureNodeAsListItem.Id;
                        }
                    }
                }


                return ParentGuid;
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the structure nodes of a project that belong to the given sync group, or an
        /// empty list when the repository cannot be resolved.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFStructureNode> GetSyncGroupStructureNodes(Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.GetSyncGroupStructureNodes(ProjectGuid, SyncGroupGuid);
                }
                else
                {
                    return new List<NFStructureNode>();
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Delegates the link-descendant check to the data service; an unresolved repository
        /// answers false.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool HasAnyLinkDescendants(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.HasAnyLinkDescendants(StructureNodeGuid);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Runs a serialized LINQ expression (Serialize.Linq ExpressionNode) against the project's
        /// structure nodes in the context of the given domain object. The With* flags select which
        /// related data is loaded with each node. Results are reordered only when OrderByMap has
        /// entries.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFStructureNode> QueryStructureNodes(Guid RepositoryGuid, Guid ProjectGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, ExpressionNode Query,
            Dictionary<string, bool> OrderByMap, bool WithRelationColumns=false, bool WithAnnotations=false, bool WithAuthorizationContexts=false, bool WithDocumentLinks=false, bool WithTags=false)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    // Results are always loaded with their references, whatever the With* flags
                    // say.
                    var enu = repositoryDataService.QueryStructureNodes(ProjectGuid, Query,
                        ContextDomainObjectGuid, ContextDomainObjectType,
                        WithRelationColumns, WithAnnotations, WithAuthorizationContexts, 
                        WithDocumentLinks, WithTags, true);  // with references  true!
                    if (OrderByMap.Any())
                    {
                        // Ordering is applied in memory by GetOrderedStructureNodeList, and the
                        // result is materialized as a list.
                        enu = GetOrderedStructureNodeList(enu, OrderByMap).ToList();
                    }
                    return enu;
                }
                else
                {
                    return new List<NFStructureNode>();
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the stored result of a query: the node's QueryResult child gets one link
        /// child per matching node. Returns the number of links written, or -1 when the repository
        /// or that child is missing.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public int UpdatePersistentQueryResultForStructureNodes(Guid RepositoryGuid, Guid ProjectGuid,
            Guid QueryResultNodeGuid, Guid ContextDomainObjectGuid, NFDomainObjectType ContextDomainObjectType, 
            ExpressionNode Query, Dictionary<string, bool> OrderByMap)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    // Only the matching nodes themselves are needed, since each becomes a link
                    // target, so no related data is requested besides references.
                    List<NFStructureNode> StructureNodes = repositoryDataService.QueryStructureNodes(ProjectGuid, Query,
                        ContextDomainObjectGuid, ContextDomainObjectType,
                        false, false, false, false, false, true).ToList();
                    // Ordering happens before the type filter below, so the links keep the
                    // requested order.
                    if (OrderByMap.Any())
                    {
                        StructureNodes = GetOrderedStructureNodeList(StructureNodes, OrderByMap).ToList();
                    }

                    // weed out unwanted structureNodes that have to be linked as ConditionConnectorNode should never be used
                    StructureNodes = StructureNodes.FindAll(n => 
                            ((n.LogicalType != (int)NFLogicalType.DataListKlasse) &&
                            (n.LogicalType != (int)NFLogicalType.DataList) &&
                            (n.LogicalType != (int)NFLogicalType.DataListColumn) &&
                            (n.LogicalType != (int)NFLogicalType.ConditionConnector) &&
                            (n.LogicalType != (int)NFLogicalType.ImportParameterSet) &&
                            (n.LogicalType != (int)NFLogicalType.ImportParameter) &&
                            (n.LogicalType != (int)NFLogicalType.Note)));

                    // QueryResultNodeGuid names the node that owns the query; the links are stored
                    // in its first child whose LogicalType equals NFStructureNodeType.QueryResult.
                    NFStructureNode QueryResultNode = repositoryDataService.GetStructureNode(QueryResultNodeGuid, false, true, false, false, false, false, false, false, true)
                        .Children.FirstOrDefault(Sn => Sn.LogicalType == (int)NFStructureNodeType.QueryResult);
                    if (QueryResultNode == null)
                    {
                        return (-1);
                    }

                    // The result node is reloaded by its own id so that its own Children, the
                    // previous links, are loaded.
                    QueryResultNode = repositoryDataService.GetStructureNode(QueryResultNode.Id, false, true, false, false, false, false, false, false, true);

                    // Old links are deleted in storage one by one, then cleared in memory so that
                    // only the new links are saved below.
                    foreach (NFStructureNode oldChild in QueryResultNode.Children)
                    {
                        repositoryDataService.DeleteStructureNode(oldChild.Id);
                    }

                    QueryResultNode.Children.Clear();

                    foreach (NFStructureNode queriedStructureNode in StructureNodes)
                    {
                        // Each new child is an empty link node in the result node's project that
                        // points to a matching node through LinkedToId.
                        NFStructureNode newChild = NFStructureNode.GetInstance(QueryResultNode.MyProjectId);
                        newChild.LinkedToId = queriedStructureNode.Id;
                        QueryResultNode.AddChild(newChild);
                    }

                    // Only the new children are saved, with a fresh concurrency bag that is not
                    // returned to the caller. The save result is not checked, so the count is
                    // returned regardless of it.
                    NFConcurrencyItemBag concurrencyItemBag = new NFConcurrencyItemBag();
                    repositoryDataService.SaveStructureNodes(QueryResultNode.Children, ref concurrencyItemBag, true);
                    // The count is taken after filtering and equals the number of links added. For
                    // example, 5 query hits of which 1 is a Note produce 4 links and return 4.
                    return (StructureNodes.Count);
                }
                else
                {
                    return (-1);
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Delegates to the data service; an unresolved repository yields an empty list of (int,
        /// Guid) pairs.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Tuple<int, Guid>> GetStructureNodePathBottomUp(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.GetStructureNodePathBottomUp(StructureNodeGuid);
                }
                else
                {
                    return new List<Tuple<int, Guid>>();
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Saves one relation column, forwarding DeepSave and UpdateFulltextIndex unchanged.
        /// Concurrency information comes back through ConcurrencyItemBag.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveRelationColumn(Guid RepositoryGuid, NFRelationColumn Column,
            ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.SaveRelationColumn(Column, ref ConcurrencyItemBag, DeepSave, UpdateFulltextIndex);
                }
                else
                {
                    // A repository that cannot be resolved saves nothing.
                    return NFSaveResult.OtherException;
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Saves several relation columns in a single data-service call; UpdateFulltextIndex is
        /// forwarded unchanged.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveRelationColumns(Guid RepositoryGuid, IEnumerable<NFRelationColumn> RelationColumns,
            ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.SaveRelationColumns(RelationColumns, ref ConcurrencyItemBag, UpdateFulltextIndex);
                }
                else
                {
                    // An unresolved repository likewise saves nothing.
                    return NFSaveResult.OtherException;
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the data service's delete result, or false when the repository cannot be
        /// resolved.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteRelationColumn(Guid RepositoryGuid, Guid RelationColumnGuid)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.DeleteRelationColumn(RelationColumnGuid);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the relation columns of a project, or an empty list when the repository cannot
        /// be resolved.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFRelationColumn> GetProjectRelationColumns(Guid RepositoryGuid, Guid ProjectGuid)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.GetProjectRelationColumns(ProjectGuid);
                }
                else
                {
                    return new List<NFRelationColumn>();
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Returns the relation columns attached to one structure node, or an empty list when the
        /// repository cannot be resolved.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFRelationColumn> GetStructureNodeRelationColumns(Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.GetStructureNodeRelationColumns(StructureNodeGuid);
                }
                else
                {
                    return new List<NFRelationColumn>();
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }

        /// <summary>
        /// Loads a single relation column. Recursive and the With* flags choose which related data
        /// is loaded, and null is returned when the repository cannot be resolved.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFRelationColumn GetRelationColumn(Guid RepositoryGuid, Guid RelationColumnGuid, bool Recursive = false, bool WithAnnotations = false,
            bool WithAuthorizationContexts = false, bool WithTags = false)
        {
            try
            {
                INFRepositoryDataService repositoryDataService = this.GetRepositoryDataService(RepositoryGuid, false, true, "", false);
                if (repositoryDataService != null)
                {
                    return repositoryDataService.GetRelationColumn(RelationColumnGuid, Recursive, WithAnnotations, WithAuthorizationContexts, WithTags);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception exception)
            {
                Exception exceptionToThrow = null;
                if (this.ExceptionManager.HandleException(exception, "ExceptionShieldingNFEngine", out exceptionToThrow))
                {
                    if (exceptionToThrow != null)
                    {
                        throw exceptionToThrow;
                    }
                }
                throw;
            }
        }
        #endregion
    }
}

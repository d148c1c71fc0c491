/*
 * Exposes list item and annotation operations of the repository service as WCF operations, each
 * run while impersonating the caller. Every operation resolves the repository's data service with
 * GetRepositoryDataService and then either forwards the call or chains several data service calls
 * into one workflow. Those workflows copy an item, convert an item into a structure node, or store
 * a query result as link items. A copy reads from a source store and writes into a target store,
 * and it reaches storage only by saving the parent it was attached to. Every exception goes
 * through the Enterprise Library shielding policy and is then rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Security.Principal;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.WCF;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Newtonsoft.Json;
using Elvobex.BusinessLayer.ApplicationServices.State;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using Elvobex.Tools;
using Serialize.Linq.Nodes;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    public partial class NFRepositoryService
        : INFRepositoryService
    {
        #region ListItem Implementation

        /// <summary>
        /// Saves one list item through the repository's data service, passing DeepSave and
        /// UpdateFulltextIndex through unchanged.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveListItem(Guid RepositoryGuid, NFListItem ListItem, ref NFConcurrencyItemBag ConcurrencyItemBag, bool DeepSave = true, bool UpdateFulltextIndex = true)
        {
            // Every operation resolves the store by repository id; when none is found, saves
            // fail without writing, deletes report false and reads return an empty
            // result or null.
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    // ConcurrencyItemBag is forwarded by ref, so whatever the data service changes
                    // in it is visible to the caller after the call returns.
                    return service.SaveListItem(ListItem, ref ConcurrencyItemBag, DeepSave, UpdateFulltextIndex);
                }
                // With no store for this id nothing is written, and the generic OtherException
                // result is reported instead of an exception.
                return NFSaveResult.OtherException;
            }
            catch (Exception ex) {
                Exception newEx;
                // HandleException applies the named shielding policy, returns whether the
                // exception should be rethrown and may hand out a replacement through newEx.
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                // The replacement is thrown only when the policy asks for a rethrow and actually
                // supplied one.
                if (rethrow && (newEx != null)) { throw newEx; }
                // In every other case the original exception is rethrown with throw;, which keeps
                // its stack trace, so no exception leaves this method swallowed even when the
                // policy says not to rethrow.
                throw;
            }
        }

        /// <summary>
        /// Saves a batch of list items in one data service call. Unlike SaveListItem there is no
        /// DeepSave switch, and the shared concurrency bag comes back by ref.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveListItems(Guid RepositoryGuid, IEnumerable<NFListItem> ListItems, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.SaveListItems(ListItems, ref ConcurrencyItemBag, UpdateFulltextIndex);
                }
                return NFSaveResult.OtherException;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the data service's own success flag for the delete, and false when the
        /// repository id has no store.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteListItem(Guid RepositoryGuid, Guid ListItemGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.DeleteListItem(ListItemGuid);
                }
                return false;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Lists the items of one relation column with a fixed load profile. Annotations,
        /// authorization contexts, attachments and tags are loaded, but children are not, whatever
        /// the caller needs.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFListItem> GetRelationColumnItems(Guid RepositoryGuid, Guid RelationColumnGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetRelationColumnItems(
                        RelationColumnGuid,
                        WithChildren: false,
                        WithAnnotations: true,
                        WithAuthorizationContexts: true,
                        WithAttachments: true,
                        WithTags: true);
                }
                return new List<NFListItem>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the children reported by the data service for the given item. An unknown
        /// repository gives an empty list rather than null.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFListItem> GetListItemChildren(Guid RepositoryGuid, Guid ListItemGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetListItemChildren(ListItemGuid);
                }
                return new List<NFListItem>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Loads one list item, passing Recursive and every With flag straight through in this
        /// order. By default all flags are false.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFListItem GetListItem(
            Guid RepositoryGuid, 
            Guid ListItemGuid, 
            bool Recursive = false,
            bool WithChildren = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithDocumentLinks = false,
            bool WithTags = false)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetListItem(
                        ListItemGuid, 
                        Recursive,
                        WithChildren,
                        WithAnnotations,
                        WithAuthorizationContexts,
                        WithDocumentLinks,
                        WithTags);
                }
                // Unlike the list reads, an unknown repository yields null here.
                return null;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Loads the items of the relation column named by ReleationColumnGuid, passing Recursive
        /// and the With flags straight through.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFListItem> GetListItems(
            Guid RepositoryGuid, 
            Guid ReleationColumnGuid, 
            bool Recursive = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithDocumentLinks = false,
            bool WithTags = false)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetListItems(
                        ReleationColumnGuid, 
                        Recursive, 
                        WithAnnotations, 
                        WithAuthorizationContexts,
                        WithDocumentLinks,
                        WithTags);
                }
                return new List<NFListItem>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Loads all listed item ids in one data service call, with the load flags passed through.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFListItem> GetListItemsById(
            Guid RepositoryGuid, 
            IList<Guid> ListItemGuidList,
            bool WithChildren = false,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithAttachments = false,
            bool WithTags = false)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetListItemsById(
                        ListItemGuidList,
                        WithChildren,
                        WithAnnotations,
                        WithAuthorizationContexts,
                        WithAttachments,
                        WithTags);
                }
                // Unlike the other list reads, an unknown repository yields null here rather than
                // an empty list, so a caller that enumerates the result needs a null check.
                return null;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Copies a list item under a new parent, possibly in another repository, and returns the
        /// copy's id. The result is Guid.Empty if either store is missing, the target parent is
        /// absent or is neither a list item nor a relation column, the source item cannot be read,
        /// or saving the parent does not return Ok. With AsLink the copy is a fresh item that only
        /// points at the source; otherwise the source is cloned with new ids.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid CopyListItem(
            Guid RepositoryGuid,
            Guid ListItemGuid, 
            Guid TargetRepositoryGuid,
            Guid TargetProjectGuid,
            Guid TargetParentGuid,
            NFDomainObjectType TargetParentDomainObjectType,
            bool DeepCopy,
            ref NFConcurrencyItemBag ConcurrencyItemBag,
            int NewSortIndex = -1,
            string TitlePrefix = "",
            bool AsLink = false,
            bool AsHyperlink = false,
            bool CreateOwnDocumentCopy = false)
        {
            // copyGuid stays Guid.Empty on every path that does not end in a successful parent
            // save, and that value is the method's failure result.
            var copyGuid = Guid.Empty;
            try {
                INFRepositoryDataService sourceService = GetRepositoryDataService(RepositoryGuid);
                // Source and target stores are resolved separately, so RepositoryGuid and
                // TargetRepositoryGuid may name the same repository or two different ones.
                INFRepositoryDataService targetService = GetRepositoryDataService(TargetRepositoryGuid);
                if (sourceService != null && targetService != null) {
                    // The parent is read from the target store with the caller's declared type,
                    // but the branches below test the loaded object's own DomainObjectType.
                    var parent = targetService.GetDomainObject(TargetParentGuid, TargetParentDomainObjectType);
                    if (parent != null) {
                        // Any other parent type skips the whole copy and Guid.Empty is returned.
                        if (parent.DomainObjectType == (int)NFDomainObjectType.ListItem ||
                            parent.DomainObjectType == (int)NFDomainObjectType.RelationColumn) {

                            NFListItem itemClone = null;
                            if (AsLink) {
                                // A link copy never reads the source. It is a new instance for the
                                // target project that only records the source id in LinkedToId, so
                                // its title starts from the new instance.
                                itemClone = NFListItem.GetInstance(TargetProjectGuid);
                                itemClone.LinkedToId = ListItemGuid;
                            }
                            else {
                                NFListItem sourceItem = null;
                                if (DeepCopy) {
                                    // The arguments follow the order of the GetListItem operation
                                    // above. A deep copy loads recursively with annotations,
                                    // authorization contexts, document links and tags, but with
                                    // WithChildren false.
                                    sourceItem = sourceService.GetListItem(
                                        ListItemGuid,
                                        true,
                                        false,
                                        true,
                                        true,
                                        true,
                                        true);
                                }
                                else if (AsHyperlink) {
                                    // A hyperlink copy reads the item with no load flags given, so
                                    // only the data service's defaults apply.
                                    sourceItem = sourceService.GetListItem(
                                        ListItemGuid);
                                }
                                else {
                                    // A shallow copy asks for the same extras as a deep one, but
                                    // without recursion.
                                    sourceItem = sourceService.GetListItem(
                                        ListItemGuid,
                                        false,
                                        false,
                                        true,
                                        true,
                                        true,
                                        true);
                                }

                                // A missing source item ends the copy with Guid.Empty before
                                // anything is attached or saved.
                                if (sourceItem == null) { return copyGuid; }

                                // The clone's depth follows DeepCopy, while the other three clone
                                // flags are fixed for every non-link copy.
                                itemClone = sourceItem.CreateClone(
                                    DeepCopy,
                                    true,
                                    true,
                                    false) as NFListItem;

                                // CreateNewIds fills this map while it gives the clone fresh ids
                                // for the target project. UpdateLinkIds then uses the map to
                                // redirect links inside the clone, so this call order must be
                                // kept.
                                var mapNewIdFromOldId = new Dictionary<Guid, Guid>();
                                itemClone.CreateNewIds(
                                    TargetProjectGuid, 
                                    mapNewIdFromOldId);
                                itemClone.UpdateLinkIds(mapNewIdFromOldId);

                                // Only the first annotation whose logical type is Note is
                                // adjusted. Any further note annotations keep their text
                                // unchanged.
                                var noteAnnotation = 
                                    itemClone.Annotations.FirstOrDefault(n =>
                                    n.LogicalType == (int)NFLogicalType.Note);
                                
                                if (noteAnnotation != null) {
                                    // The filter takes every child whose logical type lies
                                    // numerically between FootnoteTypeA and EndnoteTypeF, both
                                    // ends included.
                                    var noteLis = itemClone.Children
                                        .Where(n => (n.LogicalType >= (int)NFListItemType.FootnoteTypeA) &&
                                            (n.LogicalType <= (int)NFListItemType.EndnoteTypeF));
                                    foreach (var ChildNoteListItem in noteLis) {
                                        // The map is searched by value for the child's current id,
                                        // one linear scan per note child. The matching key and
                                        // value are then handed to UpdateHyperlinks as the text to
                                        // replace and its replacement.
                                        var keyValue = 
                                            mapNewIdFromOldId.FirstOrDefault(n => 
                                            n.Value == ChildNoteListItem.Id);
                                        
                                        // FirstOrDefault over a dictionary returns a pair of two
                                        // empty Guids when nothing matches. Comparing with that
                                        // default pair skips children without an entry and leaves
                                        // the note text untouched for them.
                                        if (!keyValue.Equals(default(
                                            KeyValuePair<Guid, Guid>)))
                                        {
                                            noteAnnotation.ContentText =
                                                NFRichTextTools.UpdateHyperlinks(
                                                    noteAnnotation.ContentText,
                                                    keyValue.Key.ToString(),
                                                    keyValue.Value.ToString());
                                        }
                                    }
                                }

                                // The copy does not inherit the source's sync group.
                                itemClone.SyncGroup = Guid.Empty;
                                
                                if (CreateOwnDocumentCopy) {
                                    // Document copies are made by the target store, which also
                                    // receives the source item's project id and the source store.
                                    targetService.CreateOwnDocumentCopiesForListItem(
                                        itemClone,
                                        sourceItem.MyProjectId,
                                        sourceService);
                                }
                                if (AsHyperlink) {
                                    // The hyperlink is filled only when the source repository is
                                    // registered in _RepositoryDictionary, while the category
                                    // marker is set in either case.
                                    if (_RepositoryDictionary.ContainsKey(RepositoryGuid)) {
                                        itemClone.Hyperlink = NFHyperlinkTools.GetHyperlink(
                                            _RepositoryDictionary.GetRepository(RepositoryGuid), 
                                            sourceItem);
                                    }
                                    itemClone.Category = 
                                        "ElvobexHyperlink";
                                }
                            }
                            
                            // TitlePrefix defaults to empty, which leaves the title as it is. It
                            // applies alike to link, hyperlink and full copies.
                            itemClone.Title = TitlePrefix + itemClone.Title;

                            if (parent.DomainObjectType ==
                                (int)NFDomainObjectType.RelationColumn) {
                                // AddListItem is called with index -1 and returns the sort index
                                // it used. That index is kept unless NewSortIndex is positive: a
                                // NewSortIndex of 0 or -1 keeps the returned index, while 5
                                // replaces it with 5 after the item is already added.
                                var columnSortIndex = ((NFRelationColumn)parent).AddListItem(
                                    itemClone,
                                    -1,
                                    true);
                                parent.State = NFEntityState.Modified;
                                
                                if (NewSortIndex > 0) {
                                    itemClone.SortIndex = NewSortIndex;
                                }
                                else {
                                    itemClone.SortIndex = columnSortIndex;
                                }
                                // The parent column is saved rather than the clone, so the clone
                                // is persisted only as part of that save.
                                var retColumnSave = targetService.SaveRelationColumn(
                                    (NFRelationColumn)parent,
                                    ref ConcurrencyItemBag);
                                // Only an Ok save publishes the clone's id. Any other result
                                // leaves Guid.Empty.
                                if (retColumnSave == NFSaveResult.Ok) {
                                    copyGuid = itemClone.Id;
                                }
                            }
                            // This is a second if rather than else if, but a parent has only one
                            // DomainObjectType, so at most one of the two branches runs.
                            if (parent.DomainObjectType == (int)NFDomainObjectType.ListItem) {
                                // This branch follows the same sort index rule as the column
                                // branch, using the index returned by AddChild.
                                var itemSortIndex = ((NFListItem)parent).AddChild(
                                    itemClone,
                                    -1,
                                    true);
                                parent.State = NFEntityState.Modified;
                                if (NewSortIndex > 0) {
                                    itemClone.SortIndex = NewSortIndex;
                                }
                                else {
                                    itemClone.SortIndex = itemSortIndex;
                                }
                                // No DeepSave or UpdateFulltextIndex is passed here, so the data
                                // service's own defaults decide how the parent item is saved.
                                var retItemSave = targetService.SaveListItem(
                                    (NFListItem)parent,
                                    ref ConcurrencyItemBag);
                                // As in the column branch, the id is returned only when the parent
                                // save reports Ok.
                                if (retItemSave == NFSaveResult.Ok) {
                                    copyGuid = itemClone.Id;
                                }
                            }
                        }
                    }
                }
                return copyGuid;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Replaces a list item with a structure node built from it, placed under the structure
        /// node that owns the item's relation column, and returns the new node's id. Guid.Empty
        /// comes back when the item, its relation column id, the owning structure node or the
        /// converted node is missing, or when the save or the delete does not succeed. If the save
        /// succeeds but the delete does not, the new node stays saved while Guid.Empty is returned.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid ConvertListItemToStructureNode(
            Guid RepositoryGuid, 
            Guid ListItemGuid, 
            bool Deep, 
            ref NFConcurrencyItemBag ConcurrencyItemBag)
        {
            var ret = Guid.Empty;
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    NFListItem listItem = null;
                    // Deep controls both the recursive load here and the depth passed to
                    // ConvertToStructureNode below. Both loads ask for annotations, authorization
                    // contexts, document links and tags.
                    if (Deep) {
                        listItem = service.GetListItem(
                            ListItemGuid,
                            true,
                            false,
                            true,
                            true,
                            true,
                            true);
                    }
                    else {
                        listItem = service.GetListItem(
                            ListItemGuid,
                            false,
                            false,
                            true,
                            true,
                            true,
                            true);
                    }
                    if (listItem == null) { return ret; }
                    // An item whose relation column id is null or empty has no owning structure
                    // node to attach the conversion to.
                    if (listItem.RelationColumnId == null ||
                        listItem.RelationColumnId == Guid.Empty) { return ret; }

                    // The column is needed only for its StructureNodeId, so it is loaded with all
                    // three flags false.
                    var relationColumn =
                        service.GetRelationColumn(
                            listItem.RelationColumnId.Value, 
                            false,
                            false,
                            false);
                    if (relationColumn.StructureNodeId == null ||
                        relationColumn.StructureNodeId == Guid.Empty) { return ret; }
                    
                    var structureNode = 
                        service.GetStructureNode(
                            relationColumn.StructureNodeId.Value, 
                            false, 
                            true, 
                            false, 
                            false, 
                            false, 
                            false, 
                            false, 
                            false,
                            true);
                    // The owning structure node must exist, because the converted node is added to
                    // it and saved through it.
                    if (structureNode == null) { return ret; }

                    var convertedQueryNode = listItem.ConvertToStructureNode(Deep);
                    if (convertedQueryNode == null) { return ret; }
                    // AddChild returns the sort index given to the new child, and that index is
                    // written back onto the converted node before the save.
                    convertedQueryNode.SortIndex = structureNode.AddChild(convertedQueryNode);

                    // The save comes first and the delete second, so if the save fails the
                    // original list item is kept.
                    var retStructureNodeSave = service.SaveStructureNode(
                        structureNode,
                        ref ConcurrencyItemBag, 
                        true,
                        true);                    
                    if (retStructureNodeSave == NFSaveResult.Ok) {
                        // The new node's id is returned only when both steps succeed.
                        if (service.DeleteListItem(ListItemGuid)) {
                            ret = convertedQueryNode.Id;
                        }
                    }
                }
                return ret;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the parent structure node id reported by the data service. Guid.Empty is
        /// returned when the repository id has no store.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public Guid GetParentStructureNodeId(Guid RepositoryGuid, Guid ListItemGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetParentStructureNodeId(ListItemGuid);
                }
                return Guid.Empty;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Resolves parent structure nodes for many list items in one data service call. An unknown
        /// repository gives an empty map.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IDictionary<Guid, Guid> GetParentStructureNodeMap(Guid RepositoryGuid, IEnumerable<Guid> ListItemGuids)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetParentStructureNodeMap(ListItemGuids);
                }
                return new Dictionary<Guid, Guid>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the list items of one sync group within a project. An unknown repository gives
        /// an empty list.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFListItem> GetSyncGroupListItems(Guid RepositoryGuid, Guid ProjectGuid, Guid SyncGroupGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetSyncGroupListItems(ProjectGuid, SyncGroupGuid);
                }
                return new List<NFListItem>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Runs a serialized LINQ expression (a Serialize.Linq ExpressionNode) against the
        /// project's list items within a context object, then optionally sorts the results. The
        /// trailing true passed to the data service is the same for both query calls in this file.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFListItem> QueryListItems(
            Guid RepositoryGuid,
            Guid ProjectGuid,
            Guid ContextDomainObjectGuid,
            NFDomainObjectType ContextDomainObjectType,
            ExpressionNode Query,
            Dictionary<string, bool> OrderByMap,
            bool Recursive = true,
            bool WithAnnotations = false,
            bool WithAuthorizationContexts = false,
            bool WithDocumentLinks = false,
            bool WithTags = false)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    var lis = service.QueryListItems(
                        ProjectGuid,
                        Query,
                        ContextDomainObjectGuid,
                        ContextDomainObjectType,
                        Recursive,
                        WithAnnotations,
                        WithAuthorizationContexts,
                        WithDocumentLinks,
                        WithTags,
                        true);

                    // Sorting happens only when OrderByMap has entries, and the sorted sequence is
                    // materialized with ToList. With an empty map the data service's sequence is
                    // returned as it is.
                    if (OrderByMap.Any()) {
                        lis = GetOrderedListItemList(
                            lis,
                            OrderByMap)
                            .ToList();
                    }

                    return lis;
                }
                return new List<NFListItem>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Stores a list item query result as link items under an existing query result structure
        /// node, and returns the number of matches, or -1 for an unknown repository. All relation
        /// columns of that node are deleted and replaced by one new standard column holding one
        /// item per match. Each of those items has LinkedToId set to the matched item.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public int UpdatePersistentQueryResultForListItems(
            Guid RepositoryGuid,
            Guid ProjectGuid,
            Guid QueryResultNodeGuid,
            Guid ContextDomainObjectGuid,
            NFDomainObjectType ContextDomainObjectType,
            ExpressionNode Query,
            Dictionary<string, bool> OrderByMap)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    // The query always runs recursively with no extra data loaded. It is
                    // materialized so that sorting, the loop and Count do not enumerate it again.
                    var lis = service
                        .QueryListItems(
                            ProjectGuid,
                            Query,
                            ContextDomainObjectGuid,
                            ContextDomainObjectType,
                            true,
                            false,
                            false,
                            false,
                            false,
                            true)
                        .ToList();

                    if (OrderByMap.Any()) {
                        lis = GetOrderedListItemList(
                            lis,
                            OrderByMap)
                            .ToList();
                    }
                    
                    // The node is loaded with its relation columns so that the old ones can be
                    // removed.
                    var tempQueryResultNode = 
                        service.GetStructureNode(
                            QueryResultNodeGuid,
                            Recursive: false,
                            WithChildren: true,
                            WithAnnotations: false,
                            WithAuthorizationContexts: false,
                            WithRelationColumns: true,
                            WithAttachments: false,
                            WithTags: true);

                    // Old columns are deleted from storage one by one and then cleared from the
                    // loaded node, so the in-memory node holds only the new column before it is
                    // added.
                    foreach (var rc in tempQueryResultNode.RelationColumns) {
                        service.DeleteRelationColumn(rc.Id);
                    }
                    tempQueryResultNode.RelationColumns.Clear();
                    
                    var tempRC = NFRelationColumn.GetInstance(
                        tempQueryResultNode.MyProjectId,
                        NFRelationColumnType.Standard);
                    tempQueryResultNode.AddRelationColumn(tempRC);

                    // For example, three matches produce three link items in the new column, added
                    // in the order of lis after any sort.
                    foreach (var queryLI in lis) {
                        var tempLI = NFListItem.GetInstance(
                            tempQueryResultNode.MyProjectId);
                        tempLI.LinkedToId = queryLI.Id;

                        tempQueryResultNode
                            .RelationColumns
                            .First()
                            .AddListItem(tempLI);
                    }

                    // A local concurrency bag is used, so the caller gets no concurrency
                    // information back, and full text index updating is turned off for these link
                    // items.
                    var concurrencyItemBag = new NFConcurrencyItemBag();
                    service.SaveRelationColumn(
                        tempQueryResultNode.RelationColumns.First(),
                        ref concurrencyItemBag,
                        DeepSave: true,
                        UpdateFulltextIndex: false);

                    // The count is taken from the query matches and is returned whatever the
                    // column save reported.
                    return lis.Count;
                }
                return -1;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the int and Guid pairs produced by the data service for the item's path, in the
        /// order the data service gives them. An unknown repository gives an empty list.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<Tuple<int, Guid>> GetListItemPathBottomUp(Guid RepositoryGuid, Guid ListItemGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetListItemPathBottomUp(ListItemGuid);
                }
                return new List<Tuple<int, Guid>>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        #endregion

        #region Annotation Implementation

        /// <summary>
        /// Saves one annotation and returns the data service's result, with the concurrency bag
        /// passed back by ref.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveAnnotation(Guid RepositoryGuid, NFAnnotation Annotation, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.SaveAnnotation(Annotation, ref ConcurrencyItemBag, UpdateFulltextIndex);
                }
                return NFSaveResult.OtherException;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Saves a batch of annotations in one data service call, with the shared concurrency bag
        /// passed back by ref.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public NFSaveResult SaveAnnotations(Guid RepositoryGuid, IEnumerable<NFAnnotation> Annotations, ref NFConcurrencyItemBag ConcurrencyItemBag, bool UpdateFulltextIndex = true)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.SaveAnnotations(Annotations, ref ConcurrencyItemBag, UpdateFulltextIndex);
                }
                return NFSaveResult.OtherException;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the data service's success flag for deleting one annotation, and false for an
        /// unknown repository.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteAnnotation(Guid RepositoryGuid, Guid AnnotationGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.DeleteAnnotation(AnnotationGuid);
                }
                return false;
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Deletes a list of annotations in one batch call. It has the same outcome as the other
        /// deletes, written here as an early return.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public bool DeleteAnnotations(Guid RepositoryGuid, IList<Guid> AnnotationGuidList)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service == null) { return false; }
                return service.DeleteAnnotations(AnnotationGuidList);
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        /// <summary>
        /// Returns the annotations reported for the given node id. An unknown repository gives an
        /// empty list.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Required)]
        public IEnumerable<NFAnnotation> GetAnnotations(Guid RepositoryGuid, Guid NodeGuid)
        {
            try {
                INFRepositoryDataService service = GetRepositoryDataService(RepositoryGuid);
                if (service != null) {
                    return service.GetAnnotations(NodeGuid);
                }
                return new List<NFAnnotation>();
            }
            catch (Exception ex) {
                Exception newEx;
                var rethrow = ExceptionManager.HandleException(ex, "ExceptionShieldingNFEngine", out newEx);
                if (rethrow && (newEx != null)) { throw newEx; }
                throw;
            }
        }

        #endregion
    }
}

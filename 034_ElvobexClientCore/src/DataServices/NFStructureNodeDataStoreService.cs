/*
 * Reads, saves, copies, deletes and converts structure nodes by calling a repository service
 * through a new NFRepositoryServiceProxy on each call. The proxy is closed once the calls succeed
 * and aborted when an exception is caught. Each service call runs inside a try block that passes
 * exceptions to HandleMiscException and returns an error value, an empty list or null. Loaded and
 * saved models are marked NFEntityState.Unchanged, and SetNodeStateRecursive and
 * SetItemStateRecursive walk child nodes, relation columns and list items when depth is involved.
 * The two save methods detach Project and StructureNodeParent before sending, repeat while the
 * server answers Retry, copy new row versions out of an NFConcurrencyItemBag, and reattach the
 * references in a finally block.
 */
using System;
using System.Collections.Generic;
using AutoMapper;
using Elvobex.Client.Core.Configurations;
using Elvobex.Common;
using MELTETIX.Common.Infrastructure;
using Elvobex.Presentation.ApplicationServices;
using System.Linq;
using System.Threading;
using Microsoft.Practices.Prism;
using Elvobex.Tools;
using Newtonsoft.Json;

namespace Elvobex.Client.Core.DataServices
{
    /// <summary>
    /// Implements IStructureNodeModelDataStoreService on top of DataStoreServiceBase, which
    /// supplies HandleMiscException. Apart from the mapper, the service keeps no state between
    /// calls.
    /// </summary>
    public class NFStructureNodeDataStoreService : DataStoreServiceBase, IStructureNodeModelDataStoreService
    {
        private readonly IMapper _mapper;

        public NFStructureNodeDataStoreService(IMapper mapper) : base()
        {
            _mapper = mapper;
        }

        /// <summary>
        /// Asks the server to turn the node structureNodeId into a list item, then reads that list
        /// item back over the same proxy. parentStructureNode, and its first relation column if it
        /// has any, are the only local models whose concurrency data is sent and refreshed.
        /// </summary>
        public NFListItem ConvertStructureNodeToListItem(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, NFStructureNode parentStructureNode, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = new CancellationToken())
        {
            NFRepositoryServiceProxy Proxy = new NFRepositoryServiceProxy(enginePostfix);
            NFListItem nfListItem = null;

            try
            {
                NFConcurrencyItemBag concurrencyBag = new NFConcurrencyItemBag();
                // SetUpdateInfo has to run before the service call so the current concurrency data
                // goes out with the request. Only the first relation column is prepared, and a
                // node without relation columns skips this step.
                parentStructureNode.SetUpdateInfo();
                if (parentStructureNode.RelationColumns.Count > 0)
                    parentStructureNode.RelationColumns[0].SetUpdateInfo();

                // The bag is passed by ref and comes back holding the row versions the server
                // produced. saveConfiguration.DeepSave is passed on as the deep flag.
                Guid listItemId = Proxy.RepositoryService.ConvertStructureNodeToListItem(repositoryId, structureNodeId, saveConfiguration.DeepSave, ref concurrencyBag);
                // The item is read before listItemId is checked, and the third argument to
                // GetListItem is a fixed false.
                nfListItem = Proxy.RepositoryService.GetListItem(repositoryId, listItemId, false);
                // The proxy is closed as soon as both service calls are done, so the bookkeeping
                // below no longer uses it.
                Proxy.Close();

                // A Guid.Empty id skips only the row-version and state updates; the list item read
                // above is returned in either case.
                if (listItemId != Guid.Empty)
                {
                    // The parent takes its new row version from the bag first and is then marked
                    // Unchanged. The first relation column gets the same two steps.
                    concurrencyBag.UpdateRowVersion(parentStructureNode);
                    parentStructureNode.State = NFEntityState.Unchanged;

                    if (parentStructureNode.RelationColumns.Count > 0)
                    {
                        concurrencyBag.UpdateRowVersion(parentStructureNode.RelationColumns[0]);
                        parentStructureNode.RelationColumns[0].State = NFEntityState.Unchanged;
                    }
                }

                return nfListItem;
            }
            catch (Exception e)
            {
                // On failure the proxy is aborted instead of closed, the exception goes to the
                // base handler with the ShowMessages flag, and the caller receives null.
                Proxy.Abort();
                HandleMiscException(e, saveConfiguration.ShowMessages);
                return null;
            }
        }

        /// <summary>
        /// Copies sourceNodeId from the source repository under targetParentNode in the target
        /// repository and returns the new id in a CopyOperationResult. Only the target parent's
        /// concurrency data is sent and refreshed.
        /// </summary>
        public CopyOperationResult CopyStructureNode(string enginePostfix, Guid sourceRepositoryId, Guid sourceProjectId, Guid sourceNodeId, Guid targetRepositoryId, Guid targetProjectId, NFNode targetParentNode, CopyConfiguration copyConfiguration, CancellationToken cancellationToken = new CancellationToken())
        {
            CopyOperationResult result = new CopyOperationResult();
            NFRepositoryServiceProxy proxy = new NFRepositoryServiceProxy(enginePostfix);

            try
            {
                var concurrencyBag = new NFConcurrencyItemBag();
                // SetUpdateInfo is called on the target parent alone, because it is the only local
                // model whose row version is updated afterwards.
                targetParentNode.SetUpdateInfo();

                // The copy depth is only a yes or no flag: any DepthLevel above 0 means a deep
                // copy. The operation is mapped to two flags, link and hyperlink; a plain copy
                // sets neither.
                var copyId = proxy.RepositoryService.CopyStructureNode(sourceRepositoryId, sourceNodeId, targetRepositoryId, targetProjectId, targetParentNode.Id, (NFDomainObjectType)targetParentNode.DomainObjectType, copyConfiguration.DepthLevel > 0, ref concurrencyBag, copyConfiguration.NewSortIndex, copyConfiguration.TitlePrefix, (copyConfiguration.Operation == CutCopyPasteOperation.Link), copyConfiguration.Operation == CutCopyPasteOperation.Hyperlink, copyConfiguration.CreateDocumentCopy);
                proxy.Close();

                // Result is Success whether or not an id came back, so only CopyId shows whether
                // the server returned a copy. With Guid.Empty the parent keeps its state and
                // CopyId is not set.
                if (copyId != Guid.Empty)
                {
                    concurrencyBag.UpdateRowVersion(targetParentNode);
                    targetParentNode.State = NFEntityState.Unchanged;
                    result.CopyId = copyId;
                }
                result.Result = SaveResult.Success;
                return result;
            }
            catch (Exception e)
            {
                // Failures are never shown to the user here: HandleMiscException gets false
                // whatever copyConfiguration holds, and the result reports SaveResult.Error.
                proxy.Abort();
                HandleMiscException(e, false);
                result.Result = SaveResult.Error;
                return result;
            }
        }

        /// <summary>
        /// Deletes one structure node on the server and maps the boolean reply to Deleted or Error.
        /// No local model is changed.
        /// </summary>
        public DeleteOperationResult DeleteStructureNode(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = new CancellationToken())
        {
            DeleteOperationResult result = new DeleteOperationResult();
            NFRepositoryServiceProxy proxy = new NFRepositoryServiceProxy(enginePostfix);
            try
            {
                bool outcome = proxy.RepositoryService.DeleteStructureNode(repositoryId, structureNodeId);
                proxy.Close();
                // A false reply from the server and a caught exception both end as
                // DeleteResultType.Error, so the result alone does not tell them apart.
                if (outcome)
                {
                    result.Result = DeleteResultType.Deleted;
                }
                else
                {
                    result.Result = DeleteResultType.Error;
                }
                return result;
            }
            catch (Exception e)
            {
                proxy.Abort();

                HandleMiscException(e, saveConfiguration.ShowMessages);

                result.Result = DeleteResultType.Error;
                return result;
            }
        }

        /// <summary>
        /// Loads a single node, passing each With flag of loadConfiguration straight through to the
        /// server. It then marks the model and every part the method walks as Unchanged.
        /// </summary>
        public NFStructureNode GetStructureNode(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, LoadConfiguration loadConfiguration, CancellationToken cancellationToken = new CancellationToken())
        {
            NFRepositoryServiceProxy proxy = new NFRepositoryServiceProxy(enginePostfix);
            try
            {
                // WithDepth is reduced to a bool for the server, so any non-zero value, negative
                // ones included, asks for depth. The recursive reset below runs only for values
                // above 0. With WithDepth set to -1, the server is asked for depth, but the child
                // nodes keep the state they arrived with.
                var model = proxy.RepositoryService.GetStructureNode(repositoryId, structureNodeId,
                    loadConfiguration.WithDepth != 0,
                    loadConfiguration.WithStructureNodes,
                    loadConfiguration.WithTables,
                    loadConfiguration.WithListItems,
                    loadConfiguration.WithAnnotations,
                    loadConfiguration.WithAuthorizations,
                    loadConfiguration.WithAttachments,
                    loadConfiguration.WithTags,
                    loadConfiguration.WithExternalReferences);

                proxy.Close();
                
                // A null model is returned as is, without any state changes.
                if (model != null)
                {
                    model.State = NFEntityState.Unchanged;

                    foreach (var column in model.RelationColumns)
                        column.State = NFEntityState.Unchanged;

                    foreach (var annotation in model.Annotations)
                        annotation.State = NFEntityState.Unchanged;

                    foreach (var authorizationContext in model.AuthorizationContexts)
                        authorizationContext.State = NFEntityState.Unchanged;

                    foreach (var attachment in model.Attachments)
                        attachment.State = NFEntityState.Unchanged;

                    // Tags carry their own authorization contexts, which are reset here as well.
                    // Those contexts are copied with ToList before the loop.
                    foreach (var tag in model.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                            authorizationContext.State = NFEntityState.Unchanged;
                    }

                    // The recursive walk sets the model's State again and then covers its
                    // children, relation columns and their list items. It does not touch the
                    // root's own annotations, attachments and tags, which is why the loops above
                    // handle them.
                    if (loadConfiguration.WithDepth > 0)
                    {
                        SetNodeStateRecursive(model, NFEntityState.Unchanged);
                    }
                }

                return model;
            }
            catch (Exception e)
            {
                proxy.Abort();

                // Any failure ends with null after the base handler has seen the exception.
                HandleMiscException(e, loadConfiguration.ShowMessages);
                return null;
            }
        }

        /// <summary>
        /// Asks the server for the nodes linked to structureNodeId and returns only their ids. The
        /// NFDomainObjectType stored as each dictionary value is dropped.
        /// </summary>
        public IList<Guid> GetStructureNodeLinkIds(string enginePostfix, Guid repositoryId, Guid projectId, Guid structureNodeId, bool showMessages = true, CancellationToken cancellationToken = new CancellationToken())
        {
            NFRepositoryServiceProxy proxy = new NFRepositoryServiceProxy(enginePostfix);
            try
            {
                IDictionary<Guid, NFDomainObjectType> linkIds = proxy.RepositoryService.GetLinkedNodeGuids(repositoryId, projectId, structureNodeId);
                proxy.Close();
                // ToList copies the keys into a new list. A null dictionary would throw here,
                // inside the try, and end in the catch with an empty list.
                return linkIds.Keys.ToList();
            }
            catch(Exception e)
            {
                proxy.Abort();

                HandleMiscException(e, showMessages);
                // On failure an empty list is returned, which looks the same as a node without
                // links.
                return new List<Guid>();
            }
        }

        /// <summary>
        /// Loads the direct children of parentstructureNodeId and marks each child and its direct
        /// collections as Unchanged. There is no depth option and no recursive walk. The parent id
        /// defaults to Guid.Empty and is passed on unchanged. The default LoadConfiguration is a
        /// value-type default, so a bare call passes false for every flag.
        /// </summary>
        public IList<NFStructureNode> GetStructureNodes(string enginePostfix, Guid repositoryId, Guid projectId, Guid parentstructureNodeId = new Guid(), LoadConfiguration loadConfiguration = new LoadConfiguration(), CancellationToken cancellationToken = new CancellationToken())
        {
            NFRepositoryServiceProxy proxy = new NFRepositoryServiceProxy(enginePostfix);
            try
            {
                // Only six load flags reach the server here: structure nodes, tables, annotations,
                // authorizations, attachments and tags.
                var nodes = proxy.RepositoryService.GetStructureNodeChildren(repositoryId, parentstructureNodeId,
                    loadConfiguration.WithStructureNodes,
                    loadConfiguration.WithTables,
                    loadConfiguration.WithAnnotations,
                    loadConfiguration.WithAuthorizations,
                    loadConfiguration.WithAttachments,
                    loadConfiguration.WithTags).ToList();
                proxy.Close();

                // Each child is reset the same way GetStructureNode resets its root, including the
                // authorization contexts under each tag.
                foreach (var node in nodes)
                {
                    node.State = NFEntityState.Unchanged;

                    foreach (var column in node.RelationColumns)
                        column.State = NFEntityState.Unchanged;

                    foreach (var annotation in node.Annotations)
                        annotation.State = NFEntityState.Unchanged;

                    foreach (var authorizationContext in node.AuthorizationContexts)
                        authorizationContext.State = NFEntityState.Unchanged;

                    foreach (var attachment in node.Attachments)
                        attachment.State = NFEntityState.Unchanged;

                    foreach (var tag in node.Tags)
                    {
                        tag.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in tag.AuthorizationContexts)
                            authorizationContext.State = NFEntityState.Unchanged;
                    }
                }

                return nodes;
            }
            catch (Exception e)
            {
                proxy.Abort();
                // Failures always go to the handler with showMessages true, whatever
                // loadConfiguration.ShowMessages holds, and produce an empty list.
                HandleMiscException(e, true);
                return new List<NFStructureNode>();
            }
        }

        /// <summary>
        /// Forwards to SaveStructureNode with the same arguments and no sync copies.
        /// </summary>
        public NFSaveResult SaveStructureNodeOld(string enginePostfix, Guid repositoryGuid, Guid projectGuid, NFStructureNode structureNodeModel, SaveConfiguration saveConfiguration, CancellationToken cancellationToken = new CancellationToken())
        {
            return SaveStructureNode(enginePostfix, repositoryGuid, projectGuid, structureNodeModel, saveConfiguration, cancellationToken);
        }

        /// <summary>
        /// Saves a batch of nodes in one server call and resends the whole batch while the server
        /// answers Retry. It follows the detach, send, refresh and reattach steps of
        /// SaveStructureNode. It does not hide children for a shallow save, walk subtrees or handle
        /// sync copies. The default SaveConfiguration is a value-type default, so DeepSave and
        /// ShowMessages are false unless the caller sets them.
        /// </summary>
        public NFSaveResult SaveStructureNodes(string enginePostfix, Guid repositoryGuid, Guid projectGuid, IList<NFStructureNode> structureNodeModels, SaveConfiguration saveConfiguration = new SaveConfiguration(), CancellationToken cancellationToken = new CancellationToken())
        {
            var result = new SaveOperationResult();

            // Referenz NFRepositoryServiceProxy erstellen
            NFRepositoryServiceProxy Proxy = new NFRepositoryServiceProxy(enginePostfix);

            //Allgemeine Eigenschaften "verstecken" ... verstecken wegen Performance
            Dictionary<Guid, NFProject> SP = new Dictionary<Guid, NFProject>();
            // SP keeps each model's Project and SP2 its StructureNodeParent, keyed by model Id, so
            // the finally block can put them back after the loop below clears them.
            Dictionary<Guid, NFStructureNode> SP2 = new Dictionary<Guid, NFStructureNode>();
            foreach (var structureNodeModel in structureNodeModels)
            {
                // Events stay suppressed for the whole save and are switched back on in finally.
                structureNodeModel.ToggleSuppressEvents(true);
                // A model with a parent is recorded only in SP2, and its Project is recorded only
                // when there is no parent. Both references are nulled either way, so a model that
                // had both gets only its parent back in finally.
                if (structureNodeModel.StructureNodeParent != null)
                {
                    // The ContainsKey checks keep the first entry when two models share an Id. On
                    // restore, a later model with that Id receives the first model's reference.
                    if (!SP2.ContainsKey(structureNodeModel.Id))
                        SP2.Add(structureNodeModel.Id, structureNodeModel.StructureNodeParent);
                }
                else if (structureNodeModel.Project != null)
                {
                    if (!SP.ContainsKey(structureNodeModel.Id))
                        SP.Add(structureNodeModel.Id, structureNodeModel.Project);
                }

                structureNodeModel.Project = null;
                structureNodeModel.StructureNodeParent = null;
            }

            //Es können Operationen fehlschlagen, u.a. weil ein anderer Anwender eine Echtzeit-Bearbeitung unter Verwendung der Identifier gerade nutzt.
            //Parent kommt immer vom Server und somit ist er methodenübergreifend gleich
            //Ergebnis des Speichervorgangs auf dem Server
            try
            {
                 // outcome starts as Success and is overwritten by the server's answer on every
                 // pass.
                 var outcome = NFSaveResult.Success;
                do
                {
                    //Konkurrenzinfos initialisieren
                    var concurrencyBag = new NFConcurrencyItemBag();

                    //Konkurrenzinfos für die versendeten Anfrage anreichern
                    foreach (var structureNodeModel in structureNodeModels)
                        structureNodeModel.SetUpdateInfo();

                    //Änderungen zum Server schicken
                    outcome = Proxy.RepositoryService.SaveStructureNodes(repositoryGuid, structureNodeModels, ref concurrencyBag, saveConfiguration.DeepSave);

                    //Erfolgreiche Operationen aktualisieren
                    if (outcome == NFSaveResult.Success)
                    {
                        // Row versions and states are refreshed only after Success. Any answer
                        // other than Success or Retry ends the loop and is returned, with the
                        // models left as they were.
                        foreach (var structureNodeModel in structureNodeModels)
                        {
                            // Fulltext flags are cleared only for a deep save, on the node and its
                            // annotations, but not on attachments or tags.
                            if (saveConfiguration.DeepSave)
                                structureNodeModel.NeedsFulltextIndexUpdate = false;

                            // Each node takes its own row version from the shared bag, then its
                            // annotations, authorization contexts, attachments and tags. Each
                            // collection is copied with ToList before the loop.
                            concurrencyBag.UpdateRowVersion(structureNodeModel);

                            foreach (var annotation in structureNodeModel.Annotations.ToList())
                            {
                                if (saveConfiguration.DeepSave)
                                    annotation.NeedsFulltextIndexUpdate = false;

                                concurrencyBag.UpdateRowVersion(annotation);
                            }
                            foreach (var authorizationContext in structureNodeModel.AuthorizationContexts.ToList())
                                concurrencyBag.UpdateRowVersion(authorizationContext);
                            foreach (var attachment in structureNodeModel.Attachments.ToList())
                                concurrencyBag.UpdateRowVersion(attachment);
                            foreach (var tag in structureNodeModel.Tags.ToList())
                                concurrencyBag.UpdateRowVersion(tag);

                            // States are reset only after all row versions are in, on the node and
                            // the same four collections. Authorization contexts under tags are not
                            // reset here.
                            structureNodeModel.State = NFEntityState.Unchanged;
                            foreach (var annotation in structureNodeModel.Annotations.ToList())
                                annotation.State = NFEntityState.Unchanged;
                            foreach (var authorizationContext in structureNodeModel.AuthorizationContexts.ToList())
                                authorizationContext.State = NFEntityState.Unchanged;
                            foreach (var attachment in structureNodeModel.Attachments.ToList())
                                attachment.State = NFEntityState.Unchanged;
                            foreach (var tag in structureNodeModel.Tags.ToList())
                                tag.State = NFEntityState.Unchanged;
                        }
                    }

                    // Wiederholungsversuch wegen Konkurrenzproblemen
                    if (outcome == NFSaveResult.Retry)
                        continue;
                } while (outcome == NFSaveResult.Retry);

                // Service-Channel schliessen
                Proxy.Close();

                // Close runs once, after the loop has ended, so every retry uses the same proxy.
                return outcome;
            }
            catch (Exception e)
            {
                //Service-Channel abmelden
                Proxy.Abort();

                // Fehlermeldung konstruieren
                HandleMiscException(e, saveConfiguration.ShowMessages);

                // Benachrichtigung im Fehlerfall
                return NFSaveResult.Error;
            }
            finally
            {
                //Das wird auch im repository aufgebohrt und muss hier mit 
                //am Ende wieder hergestellt werden
                foreach (var structureNodeModel in structureNodeModels)
                {
                    // Events are switched back on first, then the recorded reference is put back,
                    // with SP checked before SP2. A model found in neither map keeps null for both
                    // references.
                    structureNodeModel.ToggleSuppressEvents(false);
                    if (SP.ContainsKey(structureNodeModel.Id))
                        structureNodeModel.Project = SP[structureNodeModel.Id];
                    else if (SP2.ContainsKey(structureNodeModel.Id))
                        structureNodeModel.StructureNodeParent = SP2[structureNodeModel.Id];
                }

                SP.Clear();
                SP2.Clear();
            }
        }
        
        /// <summary>
        /// Saves one node and, on Success, refreshes row versions from the bag for the node, its
        /// direct collections, the whole subtree when DeepSave is set, and any SyncCopies. Each
        /// retry uses a fresh bag and fresh update info. Project, StructureNodeParent and, for a
        /// shallow save, Children are taken off the model before sending. They are put back in
        /// finally whether the save succeeded, failed or threw.
        /// </summary>
        public NFSaveResult SaveStructureNode(string enginePostfix, Guid repositoryId, Guid projectId, NFStructureNode structureNodeModel, SaveConfiguration saveConfig = new SaveConfiguration(), CancellationToken cancellationToken = new CancellationToken(), IList<NFNode> SyncCopies = null)
        {
            // Suppression is switched on before the references are detached and stays on until
            // finally.
            structureNodeModel.ToggleSuppressEvents(true);

            SaveOperationResult result = new SaveOperationResult();

            //Referenz NodeProxy erstellen
            NFRepositoryServiceProxy Proxy = new NFRepositoryServiceProxy(enginePostfix);

            //Allgemeine Eigenschaften "verstecken" ... verstecken wegen Performance
            var Project = structureNodeModel.Project;
            // The original references are kept in locals and written back in finally.
            structureNodeModel.Project = null;
            var Parent = structureNodeModel.StructureNodeParent;
            structureNodeModel.StructureNodeParent = null;

            //Allgemeine Eigenschaften "verstecken" ... verstecken wegen Performance    
            List<NFStructureNode> backupList = new List<NFStructureNode>();
            // For a shallow save the children are moved into backupList and Children is emptied,
            // so they are not part of the model passed to the server. With DeepSave the subtree
            // stays attached.
            if (!saveConfig.DeepSave)
            {
                backupList.AddRange(structureNodeModel.Children);
                structureNodeModel.Children.Clear();
            }

            //Es können Operationen fehlschlagen, u.a. weil ein anderer Anwender eine Echtzeit-Bearbeitung unter Verwendung der Identifier gerade nutzt.
            //Parent kommt immer vom Server und somit ist er methodenübergreifend gleich
            NFSaveResult outcome;
            try
            {
                do
                {
                    //Konkurrenzinfos initialisieren
                    var concurrencyBag = new NFConcurrencyItemBag();

                    //Konkurrenzinfos für die versendeten Anfrage anreichern
                    structureNodeModel.SetUpdateInfo();

                    //Änderungen zum Server schicken
                    outcome = Proxy.RepositoryService.SaveStructureNode(repositoryId, structureNodeModel, ref concurrencyBag,
                        saveConfig.DeepSave, saveConfig.DeepSave);

                    //Erfolgreiche Operationen aktualisieren
                    if (outcome == NFSaveResult.Success)
                    {
                        // As in SaveStructureNodes, fulltext flags on the node and its annotations
                        // are cleared only when DeepSave is set.
                        if (saveConfig.DeepSave)
                            structureNodeModel.NeedsFulltextIndexUpdate = false;

                        concurrencyBag.UpdateRowVersion(structureNodeModel);

                        foreach (var annotation in structureNodeModel.Annotations.ToList())
                        {
                            if (saveConfig.DeepSave)
                                annotation.NeedsFulltextIndexUpdate = false;

                            concurrencyBag.UpdateRowVersion(annotation);
                        }
                        foreach (var authorizationContext in structureNodeModel.AuthorizationContexts.ToList())
                            concurrencyBag.UpdateRowVersion(authorizationContext);
                        foreach (var attachment in structureNodeModel.Attachments.ToList())
                            concurrencyBag.UpdateRowVersion(attachment);
                        foreach (var tag in structureNodeModel.Tags.ToList())
                            concurrencyBag.UpdateRowVersion(tag);

                        // The subtree walk runs only for a deep save, because a shallow save took
                        // the children off the model before sending.
                        if (saveConfig.DeepSave)
                            UpdateRowVersionRecursive(concurrencyBag, structureNodeModel, saveConfig.DeepSave);

                        //A konkurrency cycle will end also all nodes in the SyncCopies list are updated to their new state
                        if (SyncCopies != null)
                        {
                            // Sync copies always have their fulltext flag cleared, whatever
                            // DeepSave is, and take row versions from the same bag. Only
                            // NFListItem and NFStructureNode copies also refresh annotations,
                            // authorization contexts, attachments and tags. No copy's State is
                            // changed here.
                            foreach (var copy in SyncCopies)
                            {
                                copy.NeedsFulltextIndexUpdate = false;
                                concurrencyBag.UpdateRowVersion(copy);

                                if (copy is NFListItem)
                                {
                                    NFListItem listItem = copy as NFListItem;
                                    foreach (var annotation in listItem.Annotations.ToList())
                                    {
                                        annotation.NeedsFulltextIndexUpdate = false;
                                        concurrencyBag.UpdateRowVersion(annotation);
                                    }
                                    foreach (var authorizationContext in listItem.AuthorizationContexts.ToList())
                                        concurrencyBag.UpdateRowVersion(authorizationContext);
                                    foreach (var attachment in listItem.Attachments.ToList())
                                        concurrencyBag.UpdateRowVersion(attachment);
                                    foreach (var tag in listItem.Tags.ToList())
                                        concurrencyBag.UpdateRowVersion(tag);
                                }
                                else if(copy is NFStructureNode)
                                {
                                    NFStructureNode StructureNode = copy as NFStructureNode;
                                    foreach (var annotation in StructureNode.Annotations.ToList())
                                    {
                                        annotation.NeedsFulltextIndexUpdate = false;
                                        concurrencyBag.UpdateRowVersion(annotation);
                                    }
                                    foreach (var authorizationContext in StructureNode.AuthorizationContexts.ToList())
                                        concurrencyBag.UpdateRowVersion(authorizationContext);
                                    foreach (var attachment in StructureNode.Attachments.ToList())
                                        concurrencyBag.UpdateRowVersion(attachment);
                                    foreach (var tag in StructureNode.Tags.ToList())
                                        concurrencyBag.UpdateRowVersion(tag);
                                }
                            }
                        }
                        
                        // The root's own State and its direct collections are reset here.
                        // SetNodeStateRecursive below sets the root's State again and then covers
                        // children, relation columns and list items.
                        structureNodeModel.State = NFEntityState.Unchanged;
                        foreach (var annotation in structureNodeModel.Annotations.ToList())
                            annotation.State = NFEntityState.Unchanged;
                        foreach (var authorizationContext in structureNodeModel.AuthorizationContexts.ToList())
                            authorizationContext.State = NFEntityState.Unchanged;
                        foreach (var attachment in structureNodeModel.Attachments.ToList())
                            attachment.State = NFEntityState.Unchanged;
                        foreach (var tag in structureNodeModel.Tags.ToList())
                            tag.State = NFEntityState.Unchanged;

                        if (saveConfig.DeepSave)
                            SetNodeStateRecursive(structureNodeModel, NFEntityState.Unchanged);
                    }

                    // Wiederholungsversuch wegen Konkurrenzproblemen
                    else if (outcome == NFSaveResult.Retry)
                        continue;

                }
                while (outcome == NFSaveResult.Retry);

                //Service-Channel abmelden
                Proxy.Close();

                // Every outcome other than Success leaves state and row versions as they were and
                // is returned to the caller.
                return outcome;
            }
            catch (Exception e)
            {
                // Service-Channel abmelden
                Proxy.Abort();

                // Fehlermeldung konstruieren
                HandleMiscException(e, saveConfig.ShowMessages);

                // Benachrichtigung im Fehlerfall
                return NFSaveResult.Error;

            }
            finally
            {
                // Runs after both the normal return and the catch. It switches events back on,
                // then restores Project and StructureNodeParent from the locals.
                structureNodeModel.ToggleSuppressEvents(false);
                //Das wird auch im repository aufgebohrt und muss hier mit 
                //am Ende wieder hergestellt werden
                structureNodeModel.Project = Project;
                structureNodeModel.StructureNodeParent = Parent;

                // Children removed for a shallow save are added back in their original order to
                // the collection that was emptied before the try block.
                if (!saveConfig.DeepSave)
                {
                    foreach (var node in backupList)
                        structureNodeModel.Children.Add(node);
                }
            }
        }
                
        // Konvenienzfunktionen

        private void UpdateRowVersionRecursive(NFConcurrencyItemBag ConcurrencyItemBag, NFStructureNode ParentNode, bool UpdateFulltextIndex = true)
        {
            // Walks the subtree below ParentNode depth first and copies row versions from the bag
            // into each child node, relation column and list item, plus their annotations,
            // authorization contexts, tags and, except on relation columns, attachments.
            // ParentNode itself is left to the caller. Each child also refreshes its parent and
            // project, so a parent with three children is refreshed three times from the same bag.
            foreach (var node in ParentNode.Children.ToList())
            {
                // With UpdateFulltextIndex false only row versions change. SaveStructureNode
                // passes DeepSave here, which is always true when this method is reached.
                if (UpdateFulltextIndex)
                    node.NeedsFulltextIndexUpdate = false;

                ConcurrencyItemBag.UpdateRowVersion(node);
                ConcurrencyItemBag.UpdateRowVersion(node.StructureNodeParent);
                ConcurrencyItemBag.UpdateRowVersion(node.Project);
                foreach (var annotation in node.Annotations.ToList())
                {
                    if (UpdateFulltextIndex)
                        annotation.NeedsFulltextIndexUpdate = false;

                    ConcurrencyItemBag.UpdateRowVersion(annotation);
                }
                foreach (var authorizationContext in node.AuthorizationContexts.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(authorizationContext);
                foreach (var attachment in node.Attachments.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(attachment);
                foreach (var tag in node.Tags.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(tag);

                // The recursion finishes this child's own children and relation columns before
                // moving on to the next sibling.
                UpdateRowVersionRecursive(ConcurrencyItemBag, node, UpdateFulltextIndex);
            }

            // Relation columns come after all child nodes. Each column also refreshes the
            // structure node it refers to and every list item it holds.
            foreach (var column in ParentNode.RelationColumns.ToList())
            {
                if (UpdateFulltextIndex)
                    column.NeedsFulltextIndexUpdate = false;

                ConcurrencyItemBag.UpdateRowVersion(column);
                ConcurrencyItemBag.UpdateRowVersion(column.StructureNode);
                foreach (var annotation in column.Annotations.ToList())
                {
                    if (UpdateFulltextIndex)
                        annotation.NeedsFulltextIndexUpdate = false;

                    ConcurrencyItemBag.UpdateRowVersion(annotation);
                }
                foreach (var authorizationContext in column.AuthorizationContexts.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(authorizationContext);
                foreach (var tag in column.Tags.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(tag);

                // List items under a column refresh their parent item and relation column as well,
                // then pass their own children to the NFListItem overload.
                foreach (var listItem in column.ListItems.ToList())
                {
                    if (UpdateFulltextIndex)
                        listItem.NeedsFulltextIndexUpdate = false;

                    ConcurrencyItemBag.UpdateRowVersion(listItem);
                    ConcurrencyItemBag.UpdateRowVersion(listItem.ListItemParent);
                    ConcurrencyItemBag.UpdateRowVersion(listItem.RelationColumn);
                    foreach (var annotation in listItem.Annotations.ToList())
                    {
                        if (UpdateFulltextIndex)
                            annotation.NeedsFulltextIndexUpdate = false;

                        ConcurrencyItemBag.UpdateRowVersion(annotation);
                    }
                    foreach (var authorizationContext in listItem.AuthorizationContexts.ToList())
                        ConcurrencyItemBag.UpdateRowVersion(authorizationContext);
                    foreach (var attachment in listItem.Attachments.ToList())
                        ConcurrencyItemBag.UpdateRowVersion(attachment);
                    foreach (var tag in listItem.Tags.ToList())
                        ConcurrencyItemBag.UpdateRowVersion(tag);

                    UpdateRowVersionRecursive(ConcurrencyItemBag, listItem, UpdateFulltextIndex);
                }
            }
        }

        /// <summary>
        /// This item-level counterpart recurses only through Children. For each list item it
        /// refreshes the item, its parent item, its relation column and its annotations,
        /// authorization contexts, attachments and tags.
        /// </summary>
        private void UpdateRowVersionRecursive(NFConcurrencyItemBag ConcurrencyItemBag, NFListItem ParentItem, bool UpdateFulltextIndex = true)
        {
            foreach (var item in ParentItem.Children.ToList())
            {
                if (UpdateFulltextIndex)
                    item.NeedsFulltextIndexUpdate = false;

                ConcurrencyItemBag.UpdateRowVersion(item);
                ConcurrencyItemBag.UpdateRowVersion(item.ListItemParent);
                ConcurrencyItemBag.UpdateRowVersion(item.RelationColumn);
                foreach (var annotation in item.Annotations.ToList())
                {
                    if (UpdateFulltextIndex)
                        annotation.NeedsFulltextIndexUpdate = false;

                    ConcurrencyItemBag.UpdateRowVersion(annotation);
                }
                foreach (var authorizationContext in item.AuthorizationContexts.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(authorizationContext);
                foreach (var attachment in item.Attachments.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(attachment);
                foreach (var tag in item.Tags.ToList())
                    ConcurrencyItemBag.UpdateRowVersion(tag);

                UpdateRowVersionRecursive(ConcurrencyItemBag, item, UpdateFulltextIndex);
            }
        }

        /// <summary>
        /// Sets State on ParentNode and, below it, on each child node, relation column and list
        /// item, together with their annotations, authorization contexts, attachments, tags and tag
        /// authorization contexts where present. ParentNode's own collections are not touched,
        /// which is why callers reset them first.
        /// </summary>
        private void SetNodeStateRecursive(NFStructureNode ParentNode, NFEntityState State)
        {
            ParentNode.State = State;

            foreach (var node in ParentNode.Children.ToList())
            {
                // The child's State is set here and then again as ParentNode in the recursive
                // call, which leaves the same value.
                node.State = State;

                foreach (var annotation in node.Annotations.ToList())
                    annotation.State = State;
                foreach (var authorizationContext in node.AuthorizationContexts.ToList())
                    authorizationContext.State = State;
                foreach (var attachment in node.Attachments.ToList())
                    attachment.State = State;
                foreach (var tag in node.Tags.ToList())
                {
                    tag.State = State;
                    foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                        authorizationContext.State = State;
                }

                SetNodeStateRecursive(node, State);
            }

            // Relation columns follow all child nodes, and each column's list items become roots
            // for SetItemStateRecursive.
            foreach (var column in ParentNode.RelationColumns.ToList())
            {
                column.State = State;

                foreach (var annotation in column.Annotations.ToList())
                    annotation.State = State;
                foreach (var authorizationContext in column.AuthorizationContexts.ToList())
                    authorizationContext.State = State;
                foreach (var tag in column.Tags)
                {
                    tag.State = State;
                    foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                        authorizationContext.State = State;
                }

                foreach (var root in column.ListItems.ToList())
                {
                    root.State = State;

                    foreach (var annotation in root.Annotations.ToList())
                        annotation.State = State;
                    foreach (var authorizationContext in root.AuthorizationContexts.ToList())
                        authorizationContext.State = State;
                    foreach (var attachment in root.Attachments.ToList())
                        attachment.State = State;
                    foreach (var tag in root.Tags)
                    {
                        tag.State = State;
                        foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                            authorizationContext.State = State;
                    }

                    // The list item's own collections were set just above, so the item walk only
                    // has to cover its descendants.
                    SetItemStateRecursive(root, State);
                }
            }
        }

        /// <summary>
        /// Sets State on ParentItem and on each descendant list item, with their annotations,
        /// authorization contexts, attachments, tags and tag authorization contexts. Descendants
        /// are reached only through Children, and ParentItem's own collections are left to the
        /// caller.
        /// </summary>
        private void SetItemStateRecursive(NFListItem ParentItem, NFEntityState State)
        {
            ParentItem.State = State;

            foreach (var node in ParentItem.Children.ToList())
            {
                node.State = State;

                foreach (var annotation in node.Annotations.ToList())
                    annotation.State = State;
                foreach (var authorizationContext in node.AuthorizationContexts.ToList())
                    authorizationContext.State = State;
                foreach (var attachment in node.Attachments.ToList())
                    attachment.State = State;
                foreach (var tag in node.Tags)
                {
                    tag.State = State;
                    foreach (var authorizationContext in tag.AuthorizationContexts.ToList())
                        authorizationContext.State = State;
                }

                SetItemStateRecursive(node, State);
            }
        }
    }
}

/*
 * Client-side data store for project models that talks to a remote repository service through
 * proxies created per call for the given engine postfix. Each public operation opens a trace scope
 * and creates its own proxy. It closes the proxy on success; on failure it aborts the proxy,
 * routes the exception to HandleMiscException and returns a failure value instead of throwing.
 * Loaded projects and successfully saved ones get the State of the project and its child entities
 * forced to NotModified, so later edits are seen against a clean baseline. Saving also passes each
 * saved entity through the concurrency bag filled by the service, and the private recursive
 * helpers walk the structure node and list item trees for both jobs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.ServiceLocation;
using Newtonsoft.Json;
using Elvobex.Client.Core.Configurations;
using Elvobex.Common;
using Elvobex.Core;
using Elvobex.Core.Dto;
using Elvobex.Presentation.ApplicationServices;

namespace Elvobex.Client.Core.DataServices {
    /// <summary>
    /// HandleMiscException comes from DataStoreServiceBase; its second argument is the calling
    /// method's show-messages choice.
    /// </summary>
    public class NFProjectDataStoreService : DataStoreServiceBase, IProjectModelDataStoreService {
        /// <summary>
        /// Resolved once in the constructor; every public method opens a trace scope on it for the
        /// duration of its remote calls.
        /// </summary>
        private readonly TraceManager _TraceManager;
        /// <summary>
        /// Used only for the trace category of those scopes.
        /// </summary>
        private readonly Elvobex.Common.INFCommonInfrastructureService _CommonInfrastructureService;
        /// <summary>
        /// Both dependencies come from global containers, so the Enterprise Library container and
        /// the service locator must be configured before any instance is created.
        /// </summary>
        public NFProjectDataStoreService()
            : base() {
            this._TraceManager = EnterpriseLibraryContainer.Current.GetInstance<TraceManager>();
            this._CommonInfrastructureService = ServiceLocator.Current.GetInstance<Elvobex.Common.INFCommonInfrastructureService>();
        }
        /// <summary>
        /// Asks the repository to delete one project and maps the boolean answer to Deleted or
        /// Error. A thrown exception also yields Error, so callers cannot tell a refused delete
        /// from a failed call by Result alone.
        /// </summary>
        public DeleteOperationResult DeleteProject(string enginePostfix, Guid repositoryGuid, Guid projectGuid, bool showMessages = true, bool eraseInStore = false, bool waitForResult = false, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            DeleteOperationResult Result = new DeleteOperationResult();
            // The using block ends the trace scope on both the normal return and the exception
            // return.
            using(this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory)) {
                NFRepositoryServiceProxy RepositoryServiceProxy = new NFRepositoryServiceProxy(enginePostfix);
                try {
                    bool ProjectDeleted = RepositoryServiceProxy.RepositoryService.DeleteProject(RepositoryGuid: repositoryGuid, ProjectGuid: projectGuid);
                    // A false answer is still a completed call, so the proxy is closed, not
                    // aborted, before the result is mapped.
                    RepositoryServiceProxy.Close();
                    Result.Result = (ProjectDeleted ? MELTETIX.Common.Infrastructure.DeleteResultType.Deleted : MELTETIX.Common.Infrastructure.DeleteResultType.Error);
                    return Result;
                }
                catch(Exception ex) {
                    // Abort instead of Close on the failure path, the same pattern every method
                    // here follows.
                    RepositoryServiceProxy.Abort();
                    this.HandleMiscException(ex, showMessages);
                    Result.Result = MELTETIX.Common.Infrastructure.DeleteResultType.Error;
                    return Result;
                }
            }
        }

        /// <summary>
        /// Loads one project in two steps: the project graph arrives as a JSON stream from the
        /// stream proxy, then the plain repository proxy supplies three object counts. On any
        /// exception both proxies are aborted, the error is always shown (true is passed), and null
        /// is returned, so callers must check for null.
        /// </summary>
        public NFProject GetProject(string enginePostfix, Guid repositoryGuid, Guid projectGuid, LoadConfiguration projectModelConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            using(this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory)) {
                NFRepositoryServiceProxy RepositoryServiceProxy = new NFRepositoryServiceProxy(enginePostfix);
                NFRepositoryStreamServiceProxy ProjectStreamServiceProxy = new NFRepositoryStreamServiceProxy(enginePostfix);
                try {
                    // The stream is read to its end below before the stream proxy is closed.
                    Stream projectResult = ProjectStreamServiceProxy.RepositoryService.GetProjectAsStream(RepositoryGuid: repositoryGuid, ProjectGuid: projectGuid);

                    NFProject tempNode = null;
                    // Disposing the StreamReader also disposes the underlying response stream, so
                    // the stream is finished with once this block ends.
                    using(StreamReader streamReader = new StreamReader(projectResult)) {
                        using(JsonTextReader reader = new JsonTextReader(streamReader)) {
                            // A default JsonSerializer is used, so the NFProject data on the wire
                            // must match the property names Json.NET maps by default.
                            JsonSerializer serializer = new JsonSerializer();
                            tempNode = serializer.Deserialize<NFProject>(reader);
                        }
                    }

                    // The stream proxy is no longer needed once the graph is in memory; the
                    // repository proxy stays open for the count queries below.
                    ProjectStreamServiceProxy.Close();
                    // A null graph skips the counts and the state reset; null is then returned
                    // after the repository proxy is closed.
                    if(tempNode != null) {
                        // set fake state. for detecting project and property loading we need to explicitly set the states
                        tempNode.State = NFEntityState.NotModified;
                        // Three separate round trips, one per NFDomainObjectType; for example a
                        // project holding 40 structure nodes, 12 list items and 3 attachments gets
                        // 40, 12 and 3 stored here, whatever part of the tree the JSON carried.
                        tempNode.StructureNodeCount = RepositoryServiceProxy.RepositoryService.GetObjectCountForProject(RepositoryGuid: repositoryGuid, ProjectGuid: projectGuid, DomainObjectType: NFDomainObjectType.StructureNode); ;
                        tempNode.ListItemCount = RepositoryServiceProxy.RepositoryService.GetObjectCountForProject(RepositoryGuid: repositoryGuid, ProjectGuid: projectGuid, DomainObjectType: NFDomainObjectType.ListItem);
                        tempNode.AttachmentCount = RepositoryServiceProxy.RepositoryService.GetObjectCountForProject(RepositoryGuid: repositoryGuid, ProjectGuid: projectGuid, DomainObjectType: NFDomainObjectType.Attachment);
                        // The project-level collections are reset in order: relation columns,
                        // annotations, authorization contexts, then tags together with their own
                        // authorization contexts.
                        foreach(NFRelationColumn relCol in tempNode.RelationColumns) {
                            relCol.State = NFEntityState.NotModified;
                        }
                        foreach(NFAnnotation annotation in tempNode.Annotations) {
                            annotation.State = NFEntityState.NotModified;
                        }
                        foreach(NFAuthorizationContext authContext in tempNode.AuthorizationContexts) {
                            authContext.State = NFEntityState.NotModified;
                        }
                        foreach(NFTag tag in tempNode.Tags) {
                            tag.State = NFEntityState.NotModified;
                            // ToList takes a snapshot of the tag's contexts before the loop runs.
                            foreach(NFAuthorizationContext authContext in tag.AuthorizationContexts.ToList()) {
                                authContext.State = NFEntityState.NotModified;
                            }
                        }
                        // The helper sets ParentNode.State again and then covers the children and
                        // relation columns below each root node.
                        foreach(NFStructureNode structureNode in tempNode.RootNodes) {
                            structureNode.State = NFEntityState.NotModified;
                            this.SetNodeStateRecursive(ParentNode: structureNode, State: NFEntityState.NotModified);
                        }
                    }
                    // Reached on both the null and the non-null path, so the repository proxy is
                    // closed once on success.
                    RepositoryServiceProxy.Close();
                    return tempNode;
                }
                catch(Exception ex) {
                    // Both proxies are aborted, whichever of the remote calls failed.
                    ProjectStreamServiceProxy.Abort();
                    RepositoryServiceProxy.Abort();
                    this.HandleMiscException(ex, true);
                    return null;
                }
            }
        }

        /// <summary>
        /// Lists all projects of a repository in one call and resets their states; unlike
        /// GetProject it fetches no object counts and does not touch root nodes. On failure it
        /// returns an empty list, not null, and shows messages according to
        /// loadConfiguration.ShowMessages.
        /// </summary>
        public IList<NFProject> GetProjects(string enginePostfix, Guid repositoryId, LoadConfiguration loadConfiguration = default(LoadConfiguration), System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory)) {
                NFRepositoryServiceProxy RepositoryServiceProxy = new NFRepositoryServiceProxy(enginePostfix);
                try {
                    // ToList materialises the service answer so the proxy can be closed right away
                    // and the list returned as IList.
                    List<NFProject> tempNode = RepositoryServiceProxy.RepositoryService.GetProjects(repositoryId).ToList();
                    // Closed before the state loop, since that loop only touches in-memory
                    // objects.
                    RepositoryServiceProxy.Close();
                    // set fake state. for detecting project and property loading we need to explicitly set the states
                    foreach(NFProject tempProject in tempNode) {
                        tempProject.State = NFEntityState.NotModified;
                        foreach(NFRelationColumn relCol in tempProject.RelationColumns) {
                            relCol.State = NFEntityState.NotModified;
                        }
                        foreach(NFAnnotation annotation in tempProject.Annotations) {
                            annotation.State = NFEntityState.NotModified;
                        }
                        foreach(NFAuthorizationContext authContext in tempProject.AuthorizationContexts) {
                            authContext.State = NFEntityState.NotModified;
                        }
                        foreach(NFTag tag in tempProject.Tags) {
                            tag.State = NFEntityState.NotModified;
                            foreach(NFAuthorizationContext authContext in tag.AuthorizationContexts) {
                                authContext.State = NFEntityState.NotModified;
                            }
                        }
                    }
                    return tempNode;
                }
                catch(Exception ex) {
                    RepositoryServiceProxy.Abort();
                    this.HandleMiscException(ex, loadConfiguration.ShowMessages);
                    return new List<NFProject>();
                }
            }
        }

        /// <summary>
        /// Asks the repository to clean and purge one project and returns its boolean answer.
        /// Failures are never shown to the user (false is passed) and come back as false, the same
        /// value as a refused purge.
        /// </summary>
        public Boolean PurgeProject(string enginePostfix, Guid repositoryId, Guid projectId, PurgeProjectRequestDto purgeRequestDto, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory)) {
                NFRepositoryServiceProxy RepositoryServiceProxy = new NFRepositoryServiceProxy(enginePostfix);
                try {
                    Boolean result = RepositoryServiceProxy.RepositoryService.CleanAndPurgeProject(RepositoryGuid: repositoryId, ProjectGuid: projectId);
                    RepositoryServiceProxy.Close();
                    return result;
                }
                catch(Exception ex) {
                    RepositoryServiceProxy.Abort();
                    this.HandleMiscException(ex, false);
                    return false;
                }
            }
        }

        /// <summary>
        /// Saves a project and, on success, marks everything it sent as clean. With DeepSave false
        /// only project-level data is sent: the root nodes are detached for the call and put back
        /// in finally, so the caller's model keeps its tree whatever the outcome. DeepSave also
        /// decides whether the full-text index is updated and whether the node tree takes part in
        /// the row-version and state updates. Returns the service result, or Unset after an
        /// exception.
        /// </summary>
        public NFSaveResult SaveProject(string enginePostfix, Guid repositoryGuid, NFProject projectModel, SaveConfiguration projectModelSaveConfiguration, System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken)) {
            SaveOperationResult result = new SaveOperationResult();
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory)) {
                NFRepositoryServiceProxy RepositoryServiceProxy = new NFRepositoryServiceProxy(enginePostfix);

                // Holds the detached root nodes in their original order so finally can put them
                // back.
                List<NFStructureNode> tempRootNodes = new List<NFStructureNode>();
                if(!projectModelSaveConfiguration.DeepSave) {
                    tempRootNodes.AddRange(projectModel.RootNodes);
                    // Clearing the collection keeps the structure tree out of the request for a
                    // shallow save.
                    projectModel.RootNodes.Clear();
                }
                try {
                    NFSaveResult saveRes = NFSaveResult.Saved;
                    // The loop runs at least once; each NeedsReload answer sends the whole save
                    // again.
                    do {
                        // A fresh bag for each attempt; it is passed by ref so the service can
                        // hand back a filled bag that the success branch reads.
                        NFConcurrencyItemBag concurrencyItemBag = new NFConcurrencyItemBag();

                        // Called before every attempt, retries included, so each request carries
                        // new update info.
                        projectModel.SetUpdateInfo();
                        // UpdateFulltextIndex is tied to DeepSave: a shallow save never asks for
                        // an index update, and the NeedsFulltextIndexUpdate flags below are
                        // cleared only on a deep save.
                        saveRes = RepositoryServiceProxy.RepositoryService.SaveProject(RepositoryGuid: repositoryGuid, Project: projectModel, ConcurrencyItemBag: ref concurrencyItemBag, DeepSave: projectModelSaveConfiguration.DeepSave, UpdateFulltextIndex: projectModelSaveConfiguration.DeepSave);

                        if(saveRes == NFSaveResult.Saved) {
                            // set fake state. for detecting project and property loading we need to explicitly set the states
                            if(projectModelSaveConfiguration.DeepSave) {
                                // #NF_DOMAIN_MODEL_CHANGE
                                projectModel.NeedsFulltextIndexUpdate = false;
                            }
                            // From here each saved entity is passed to the bag's UpdateRowVersion:
                            // the project first, then its annotations, authorization contexts,
                            // tags and relation columns. ToList snapshots each collection before
                            // iterating.
                            concurrencyItemBag.UpdateRowVersion(projectModel);
                            foreach(NFAnnotation AnnotationItem in projectModel.Annotations.ToList()) {
                                if(projectModelSaveConfiguration.DeepSave) {
                                    // #NF_DOMAIN_MODEL_CHANGE
                                    AnnotationItem.NeedsFulltextIndexUpdate = false;
                                }
                                concurrencyItemBag.UpdateRowVersion(AnnotationItem);
                            }
                            foreach(NFAuthorizationContext AuthContextItem in projectModel.AuthorizationContexts.ToList()) {
                                concurrencyItemBag.UpdateRowVersion(AuthContextItem);
                            }
                            foreach(NFTag TagItem in projectModel.Tags.ToList()) {
                                concurrencyItemBag.UpdateRowVersion(TagItem);
                            }
                            foreach(NFRelationColumn RelationColumnItem in projectModel.RelationColumns.ToList()) {
                                concurrencyItemBag.UpdateRowVersion(RelationColumnItem);
                            }
                            // The tree is walked only on a deep save; on a shallow save RootNodes
                            // was cleared before the call and is empty here.
                            if(projectModelSaveConfiguration.DeepSave) {
                                foreach(NFStructureNode StructureNodeItem in projectModel.RootNodes.ToList()) {
                                    if(projectModelSaveConfiguration.DeepSave) {
                                        // #NF_DOMAIN_MODEL_CHANGE
                                        StructureNodeItem.NeedsFulltextIndexUpdate = false;
                                    }
                                    concurrencyItemBag.UpdateRowVersion(StructureNodeItem);
                                    foreach(NFAnnotation AnnotationItem in StructureNodeItem.Annotations.ToList()) {
                                        if(projectModelSaveConfiguration.DeepSave) {
                                            // #NF_DOMAIN_MODEL_CHANGE
                                            AnnotationItem.NeedsFulltextIndexUpdate = false;
                                        }
                                        concurrencyItemBag.UpdateRowVersion(AnnotationItem);
                                    }
                                    foreach(NFAuthorizationContext AuthContextItem in StructureNodeItem.AuthorizationContexts.ToList()) {
                                        concurrencyItemBag.UpdateRowVersion(AuthContextItem);
                                    }
                                    foreach(NFAttachment AttachmentItem in StructureNodeItem.Attachments.ToList()) {
                                        concurrencyItemBag.UpdateRowVersion(AttachmentItem);
                                    }
                                    foreach(NFTag TagItem in StructureNodeItem.Tags.ToList()) {
                                        concurrencyItemBag.UpdateRowVersion(TagItem);
                                    }
                                    // The helper covers the children and relation columns below
                                    // this root node, with list items handled by its list-item
                                    // overload.
                                    this.UpdateRowVersionRecursive(ConcurrencyItemBag: concurrencyItemBag, ParentNode: StructureNodeItem, UpdateFulltextIndex: projectModelSaveConfiguration.DeepSave);
                                }
                            }

                            // The state reset runs after the row-version pass and has the same
                            // coverage: project-level collections always, the node tree only on a
                            // deep save.
                            projectModel.State = NFEntityState.NotModified;
                            foreach(NFAnnotation AnnotationItem in projectModel.Annotations.ToList()) {
                                AnnotationItem.State = NFEntityState.NotModified;
                            }
                            foreach(NFAuthorizationContext AuthContextItem in projectModel.AuthorizationContexts.ToList()) {
                                AuthContextItem.State = NFEntityState.NotModified;
                            }
                            foreach(NFTag TagItem in projectModel.Tags.ToList()) {
                                TagItem.State = NFEntityState.NotModified;
                            }
                            foreach(NFRelationColumn RelationColumnItem in projectModel.RelationColumns.ToList()) {
                                RelationColumnItem.State = NFEntityState.NotModified;
                            }
                            if(projectModelSaveConfiguration.DeepSave) {
                                foreach(NFStructureNode StructureNodeItem in projectModel.RootNodes.ToList()) {
                                    StructureNodeItem.State = NFEntityState.NotModified;
                                    foreach(NFAnnotation AnnotationItem in StructureNodeItem.Annotations.ToList()) {
                                        AnnotationItem.State = NFEntityState.NotModified;
                                    }
                                    foreach(NFAuthorizationContext AuthContextItem in StructureNodeItem.AuthorizationContexts.ToList()) {
                                        AuthContextItem.State = NFEntityState.NotModified;
                                    }
                                    foreach(NFAttachment AttachmentItem in StructureNodeItem.Attachments.ToList()) {
                                        AttachmentItem.State = NFEntityState.NotModified;
                                    }
                                    foreach(NFTag TagItem in StructureNodeItem.Tags.ToList()) {
                                        TagItem.State = NFEntityState.NotModified;
                                    }
                                    // The helper sets StructureNodeItem.State again, then descends
                                    // into its children and relation columns.
                                    this.SetNodeStateRecursive(ParentNode: StructureNodeItem, State: NFEntityState.NotModified);
                                }
                            }
                        }
                        else if(saveRes == NFSaveResult.NeedsReload) {
                            // NeedsReload is kept, so the loop condition sends the save again
                            // with fresh update info and a new concurrency bag.
                            continue;
                        }
                    } while(saveRes == NFSaveResult.NeedsReload);

                    // Reached with any result other than NeedsReload: Saved, or any other value
                    // the service returned, in which case nothing was marked clean.
                    RepositoryServiceProxy.Close();
                    return saveRes;
                }
                catch(Exception ex) {
                    // Unset marks a thrown exception as distinct from any answer the service gave.
                    RepositoryServiceProxy.Abort();
                    this.HandleMiscException(ex, projectModelSaveConfiguration.ShowMessages);
                    return NFSaveResult.Unset;
                }
                finally {
                    // Runs after success, failure and exception alike; nothing in this method adds
                    // to RootNodes after the Clear, so re-adding the saved nodes restores the
                    // original list in its original order.
                    if(!projectModelSaveConfiguration.DeepSave) {
                        foreach(NFStructureNode structureNode in tempRootNodes) {
                            projectModel.RootNodes.Add(structureNode);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets State on ParentNode and on every entity beneath it. For each child node it sets the
        /// node's annotations, authorization contexts, attachments and tags with their contexts,
        /// then recurses. After that it handles ParentNode's relation columns and their list items.
        /// Example: root R has child C, C has column K holding item L. The order is R.State, then C
        /// and its parts, then the call for C, which sets C.State again and handles K and L. R's
        /// own columns come last.
        /// </summary>
        private void SetNodeStateRecursive(NFStructureNode ParentNode, NFEntityState State) {
            ParentNode.State = State;
            // ToList snapshots the children so the loop iterates over a copy.
            foreach(NFStructureNode StructureNodeItem in ParentNode.Children.ToList()) {
                StructureNodeItem.State = State;
                foreach(NFAnnotation AnnotationItem in StructureNodeItem.Annotations.ToList()) {
                    AnnotationItem.State = State;
                }
                foreach(NFAuthorizationContext AuthContextItem in StructureNodeItem.AuthorizationContexts.ToList()) {
                    AuthContextItem.State = State;
                }
                foreach(NFAttachment AttachmentItem in StructureNodeItem.Attachments.ToList()) {
                    AttachmentItem.State = State;
                }
                foreach(NFTag TagItem in StructureNodeItem.Tags) {
                    TagItem.State = State;
                    foreach(NFAuthorizationContext AuthContextItem in TagItem.AuthorizationContexts.ToList()) {
                        AuthContextItem.State = State;
                    }
                }
                // The recursive call handles this child's own children and relation columns, so
                // each level's columns are reached when that level is visited.
                this.SetNodeStateRecursive(StructureNodeItem, State);
            }
            foreach(NFRelationColumn RelationColumnItem in ParentNode.RelationColumns.ToList()) {
                RelationColumnItem.State = State;
                foreach(NFAnnotation AnnotationItem in RelationColumnItem.Annotations.ToList()) {
                    AnnotationItem.State = State;
                }
                foreach(NFAuthorizationContext AuthContextItem in RelationColumnItem.AuthorizationContexts.ToList()) {
                    AuthContextItem.State = State;
                }
                foreach(NFTag TagItem in RelationColumnItem.Tags) {
                    TagItem.State = State;
                    foreach(NFAuthorizationContext AuthContextItem in TagItem.AuthorizationContexts.ToList()) {
                        AuthContextItem.State = State;
                    }
                }
                // Each list item gets its own parts here, and SetItemStateRecursive handles the
                // nested list items below it.
                foreach(NFListItem ListItem in RelationColumnItem.ListItems.ToList()) {
                    ListItem.State = State;
                    foreach(NFAnnotation AnnotationItem in ListItem.Annotations.ToList()) {
                        AnnotationItem.State = State;
                    }
                    foreach(NFAuthorizationContext AuthContextItem in ListItem.AuthorizationContexts.ToList()) {
                        AuthContextItem.State = State;
                    }
                    foreach(NFAttachment AttachmentItem in ListItem.Attachments.ToList()) {
                        AttachmentItem.State = State;
                    }
                    foreach(NFTag TagItem in ListItem.Tags) {
                        TagItem.State = State;
                        foreach(NFAuthorizationContext AuthContextItem in TagItem.AuthorizationContexts.ToList()) {
                            AuthContextItem.State = State;
                        }
                    }
                    this.SetItemStateRecursive(ParentItem: ListItem, State: State);
                }
            }
        }
        /// <summary>
        /// List-item counterpart of the node walk: sets ParentItem.State, then for each child item
        /// sets its annotations, authorization contexts, attachments and tags with their contexts,
        /// and recurses depth first.
        /// </summary>
        private void SetItemStateRecursive(NFListItem ParentItem, NFEntityState State) {
            ParentItem.State = State;
            foreach(NFListItem ListItem in ParentItem.Children.ToList()) {
                ListItem.State = State;
                foreach(NFAnnotation AnnotationItem in ListItem.Annotations.ToList()) {
                    AnnotationItem.State = State;
                }
                foreach(NFAuthorizationContext AuthContextItem in ListItem.AuthorizationContexts.ToList()) {
                    AuthContextItem.State = State;
                }
                foreach(NFAttachment AttachmentItem in ListItem.Attachments.ToList()) {
                    AttachmentItem.State = State;
                }
                foreach(NFTag TagItem in ListItem.Tags) {
                    TagItem.State = State;
                    foreach(NFAuthorizationContext AuthContextItem in TagItem.AuthorizationContexts.ToList()) {
                        AuthContextItem.State = State;
                    }
                }
                this.SetItemStateRecursive(ParentItem: ListItem, State: State);
            }
        }
        /// <summary>
        /// Passes every entity under ParentNode to the bag, as the success branch of SaveProject
        /// does for the roots. It also clears NeedsFulltextIndexUpdate when UpdateFulltextIndex is
        /// true. Along with each child node, its StructureNodeParent and Project are passed too, so
        /// a parent or the project can go through UpdateRowVersion more than once during one save.
        /// </summary>
        private void UpdateRowVersionRecursive(NFConcurrencyItemBag ConcurrencyItemBag, NFStructureNode ParentNode, Boolean UpdateFulltextIndex = true) {
            foreach(NFStructureNode StructureNodeItem in ParentNode.Children.ToList()) {
                // Cleared only when the save asked for an index update; SaveProject passes
                // DeepSave for this flag.
                if(UpdateFulltextIndex) {
                    StructureNodeItem.NeedsFulltextIndexUpdate = false;
                }
                ConcurrencyItemBag.UpdateRowVersion(StructureNodeItem);
                ConcurrencyItemBag.UpdateRowVersion(StructureNodeItem.StructureNodeParent);
                ConcurrencyItemBag.UpdateRowVersion(StructureNodeItem.Project);
                foreach(NFAnnotation AnnotationItem in StructureNodeItem.Annotations.ToList()) {
                    if(UpdateFulltextIndex) {
                        AnnotationItem.NeedsFulltextIndexUpdate = false;
                    }
                    ConcurrencyItemBag.UpdateRowVersion(AnnotationItem);
                }
                foreach(NFAuthorizationContext AuthContextItem in StructureNodeItem.AuthorizationContexts.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(AuthContextItem);
                }
                foreach(NFAttachment AttachmentItem in StructureNodeItem.Attachments.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(AttachmentItem);
                }
                foreach(NFTag TagItem in StructureNodeItem.Tags.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(TagItem);
                }
                this.UpdateRowVersionRecursive(ConcurrencyItemBag, StructureNodeItem, UpdateFulltextIndex);
            }
            // Relation columns of ParentNode itself, passed with their owning StructureNode; a
            // child's columns are handled when the recursion reaches that child.
            foreach(NFRelationColumn RelationColumnItem in ParentNode.RelationColumns.ToList()) {
                if(UpdateFulltextIndex) {
                    RelationColumnItem.NeedsFulltextIndexUpdate = false;
                }
                ConcurrencyItemBag.UpdateRowVersion(RelationColumnItem);
                ConcurrencyItemBag.UpdateRowVersion(RelationColumnItem.StructureNode);
                foreach(NFAnnotation AnnotationItem in RelationColumnItem.Annotations.ToList()) {
                    if(UpdateFulltextIndex) {
                        AnnotationItem.NeedsFulltextIndexUpdate = false;
                    }
                    ConcurrencyItemBag.UpdateRowVersion(AnnotationItem);
                }
                foreach(NFAuthorizationContext AuthContextItem in RelationColumnItem.AuthorizationContexts.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(AuthContextItem);
                }
                foreach(NFTag TagItem in RelationColumnItem.Tags.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(TagItem);
                }
                // Each list item is passed together with its ListItemParent and its
                // RelationColumn.
                foreach(NFListItem ListItem in RelationColumnItem.ListItems.ToList()) {
                    if(UpdateFulltextIndex) {
                        ListItem.NeedsFulltextIndexUpdate = false;
                    }
                    ConcurrencyItemBag.UpdateRowVersion(ListItem);
                    ConcurrencyItemBag.UpdateRowVersion(ListItem.ListItemParent);
                    ConcurrencyItemBag.UpdateRowVersion(ListItem.RelationColumn);
                    foreach(NFAnnotation AnnotationItem in ListItem.Annotations.ToList()) {
                        if(UpdateFulltextIndex) {
                            AnnotationItem.NeedsFulltextIndexUpdate = false;
                        }
                        ConcurrencyItemBag.UpdateRowVersion(AnnotationItem);
                    }
                    foreach(NFAuthorizationContext AuthContextItem in ListItem.AuthorizationContexts.ToList()) {
                        ConcurrencyItemBag.UpdateRowVersion(AuthContextItem);
                    }
                    foreach(NFAttachment AttachmentItem in ListItem.Attachments.ToList()) {
                        ConcurrencyItemBag.UpdateRowVersion(AttachmentItem);
                    }
                    foreach(NFTag TagItem in ListItem.Tags.ToList()) {
                        ConcurrencyItemBag.UpdateRowVersion(TagItem);
                    }
                    // ListItem is an NFListItem, so overload resolution picks the list-item
                    // overload below, not this method.
                    this.UpdateRowVersionRecursive(ConcurrencyItemBag, ListItem, UpdateFulltextIndex);
                }
            }
        }
        /// <summary>
        /// List-item overload: walks ParentItem's children depth first with the same steps as the
        /// list-item loop above and recurses on itself for deeper levels; ParentItem itself is not
        /// passed here, since its caller already passed it.
        /// </summary>
        private void UpdateRowVersionRecursive(NFConcurrencyItemBag ConcurrencyItemBag, NFListItem ParentItem, Boolean UpdateFulltextIndex = true) {
            foreach(NFListItem ListItem in ParentItem.Children.ToList()) {
                if(UpdateFulltextIndex) {
                    ListItem.NeedsFulltextIndexUpdate = false;
                }
                ConcurrencyItemBag.UpdateRowVersion(ListItem);
                ConcurrencyItemBag.UpdateRowVersion(ListItem.ListItemParent);
                ConcurrencyItemBag.UpdateRowVersion(ListItem.RelationColumn);
                foreach(NFAnnotation AnnotationItem in ListItem.Annotations.ToList()) {
                    if(UpdateFulltextIndex) {
                        AnnotationItem.NeedsFulltextIndexUpdate = false;
                    }
                    ConcurrencyItemBag.UpdateRowVersion(AnnotationItem);
                }
                foreach(NFAuthorizationContext AuthContextItem in ListItem.AuthorizationContexts.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(AuthContextItem);
                }
                foreach(NFAttachment AttachmentItem in ListItem.Attachments.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(AttachmentItem);
                }
                foreach(NFTag TagItem in ListItem.Tags.ToList()) {
                    ConcurrencyItemBag.UpdateRowVersion(TagItem);
                }
                this.UpdateRowVersionRecursive(ConcurrencyItemBag, ListItem, UpdateFulltextIndex);
            }
        }
    }
}

/*
 * Forwards project and structure-node operations to a remote repository service, creating a new
 * proxy for each call from the engine postfix. Every method except SaveStructureNode runs inside a
 * trace scope built from the shared trace manager and trace category. Each method closes its proxy
 * after a successful call, and aborts it before rethrowing on any exception. The read methods
 * reset the State of the returned project graph to Unchanged, so entities loaded from the
 * repository start out unmodified on the client. SaveStructureNode detaches back-references, and
 * for shallow saves the children, before sending the node. It retries while the service reports a
 * concurrency conflict, copies the returned row versions onto local objects and restores the
 * detached parts in every case.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using ZetaLongPaths;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        /// <summary>
        /// Sends the delete request for one project to the service and returns the service's
        /// boolean answer unchanged.
        /// </summary>
        public bool DeleteProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            // The trace scope is disposed when the method leaves, whether by return or by a
            // rethrown exception, so it spans proxy creation, the service call and Close or Abort.
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                // Each call gets its own proxy and is the only holder of it, so every path out of
                // the try must end it with either Close or Abort.
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    // The result is captured first so that Close runs before the value is handed
                    // back; Close is reached only when the call itself returned.
                    bool result = currentProxy.RepositoryService.DeleteProject(RepositoryGuid, ProjectGuid);
                    currentProxy.Close();
                    return result;
                }
                catch (System.Exception)
                {
                    // On any failure the proxy is aborted instead of closed, and the bare throw
                    // rethrows the original exception with its stack trace intact.
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Only the two guids reach the service. Recursive decides whether the root nodes and their
        /// subtrees get their State reset.
        /// </summary>
        public NFProject GetProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool Recursive = false, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                // This method uses the stream proxy instead of the regular one, because the
                // project arrives as a Stream of JSON rather than as an object.
                NFRepositoryStreamServiceProxy currentProxy = new NFRepositoryStreamServiceProxy(EnginePostfix);
                try
                {
                    // The stream is read while the proxy is still open; Close is called only after
                    // deserialization has finished.
                    Stream s = currentProxy.RepositoryService.GetProjectAsStream(RepositoryGuid, ProjectGuid);
                    NFProject result = null;

                    // Disposing the JsonTextReader and StreamReader at the end of the block also
                    // closes the service stream, because both close their input by default.
                    using (StreamReader sr = new StreamReader(s))
                    using (Newtonsoft.Json.JsonTextReader reader = new Newtonsoft.Json.JsonTextReader(sr))
                    {
                        // A default JsonSerializer is used, so property mapping follows Newtonsoft
                        // defaults; a JSON null yields a null result, which skips the reset below
                        // and is returned as null.
                        Newtonsoft.Json.JsonSerializer serializer = new Newtonsoft.Json.JsonSerializer();
                        result = serializer.Deserialize<NFProject>(reader);
                    }

                    currentProxy.Close();

                    if (result != null)
                    {
                        // Deserialized entities carry whatever State deserialization gave them;
                        // setting Unchanged marks the loaded graph as matching the repository.
                        result.State = NFEntityState.Unchanged;

                        // If RelationColumns, Annotations or AuthorizationContexts were null, the
                        // foreach would throw and control would pass to the catch, which aborts
                        // the already closed proxy and rethrows.
                        foreach (NFRelationColumn relationColumn in result.RelationColumns)
                        {
                            relationColumn.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAnnotation annotation in result.Annotations)
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAuthorizationContext authorizationContext in result.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }

                        // Tags carry their own authorization contexts, and those are reset as
                        // well; the inner loop walks a ToList snapshot of that collection.
                        foreach (NFTag tag in result.Tags)
                        {
                            tag.State = NFEntityState.Unchanged;
                            foreach (NFAuthorizationContext authorizationContext in tag.AuthorizationContexts.ToList())
                            {
                                authorizationContext.State = NFEntityState.Unchanged;
                            }
                        }

                        // With Recursive false, root nodes and everything below them keep their
                        // deserialized State. With true, each root is set to Unchanged and then
                        // handed to SetNodeStateRecursive with the same state.
                        if (Recursive)
                        {
                            foreach (NFStructureNode rootNode in result.RootNodes)
                            {
                                rootNode.State = NFEntityState.Unchanged;
                                this.SetNodeStateRecursive(rootNode, NFEntityState.Unchanged);
                            }
                        }
                    }

                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// All six With flags go straight to the service, so which collections the project carries
        /// is decided on the server side. Unlike GetProject, the root nodes are always reset,
        /// because there is no Recursive switch.
        /// </summary>
        public NFProject GetProjectQuick(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, bool WithRelationColumns = false, bool WithItems = false, bool WithAnnotations = false, bool WithAuthorizationContexts = false, bool WithAttachments = false, bool WithTags = false)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    // The proxy is closed right after the call and before the state reset, so the
                    // reset works only on the local copy.
                    NFProject result = currentProxy.RepositoryService.GetProjectQuick(RepositoryGuid, ProjectGuid, WithRelationColumns, WithItems, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);
                    currentProxy.Close();

                    if (result != null)
                    {
                        result.State = NFEntityState.Unchanged;

                        foreach (NFRelationColumn relationColumn in result.RelationColumns)
                        {
                            relationColumn.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAnnotation annotation in result.Annotations)
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAuthorizationContext authorizationContext in result.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }

                        foreach (NFTag tag in result.Tags)
                        {
                            tag.State = NFEntityState.Unchanged;
                            foreach (NFAuthorizationContext authorizationContext in tag.AuthorizationContexts.ToList())
                            {
                                authorizationContext.State = NFEntityState.Unchanged;
                            }
                        }

                        // The root nodes are reset unconditionally; an empty RootNodes collection
                        // simply skips this loop.
                        foreach (NFStructureNode rootNode in result.RootNodes)
                        {
                            rootNode.State = NFEntityState.Unchanged;
                            this.SetNodeStateRecursive(rootNode, NFEntityState.Unchanged);
                        }
                    }

                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Performs the same state reset as GetProjectQuick, but the service call takes only the
        /// two guids, so the client chooses no content flags.
        /// </summary>
        public NFProject GetProjectForOpen(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    // The returned project is reset below exactly like in GetProjectQuick,
                    // including every root node and its subtree.
                    NFProject result = currentProxy.RepositoryService.GetProjectForOpen(RepositoryGuid, ProjectGuid);
                    currentProxy.Close();

                    if (result != null)
                    {
                        result.State = NFEntityState.Unchanged;

                        foreach (NFRelationColumn relationColumn in result.RelationColumns)
                        {
                            relationColumn.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAnnotation annotation in result.Annotations)
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAuthorizationContext authorizationContext in result.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }

                        foreach (NFTag tag in result.Tags)
                        {
                            tag.State = NFEntityState.Unchanged;
                            foreach (NFAuthorizationContext authorizationContext in tag.AuthorizationContexts.ToList())
                            {
                                authorizationContext.State = NFEntityState.Unchanged;
                            }
                        }

                        foreach (NFStructureNode rootNode in result.RootNodes)
                        {
                            rootNode.State = NFEntityState.Unchanged;
                            this.SetNodeStateRecursive(rootNode, NFEntityState.Unchanged);
                        }
                    }

                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Every project of the repository has its own collections and tags reset to Unchanged;
        /// root nodes are not touched here.
        /// </summary>
        public IList<NFProject> GetProjects(string EnginePostfix, Guid RepositoryGuid)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    // ToList copies the service result into a List that is both iterated and
                    // returned; an empty list comes back as it is.
                    List<NFProject> resultList = currentProxy.RepositoryService.GetProjects(RepositoryGuid).ToList();
                    currentProxy.Close();

                    foreach (NFProject project in resultList)
                    {
                        project.State = NFEntityState.Unchanged;

                        foreach (NFRelationColumn relationColumn in project.RelationColumns)
                        {
                            relationColumn.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAnnotation annotation in project.Annotations)
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAuthorizationContext authorizationContext in project.AuthorizationContexts)
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }

                        foreach (NFTag tag in project.Tags)
                        {
                            tag.State = NFEntityState.Unchanged;
                            foreach (NFAuthorizationContext authorizationContext in tag.AuthorizationContexts)
                            {
                                authorizationContext.State = NFEntityState.Unchanged;
                            }
                        }
                    }

                    return resultList;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Asks the service to copy the project into the target repository and returns the Guid the
        /// service reports; no local objects are touched.
        /// </summary>
        public Guid CreateDeepCopyOfProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, Guid TargetRepositoryGuid)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    Guid result = currentProxy.RepositoryService.CreateDeepCopyOfProject(RepositoryGuid, ProjectGuid, TargetRepositoryGuid);
                    currentProxy.Close();
                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }


		/// <summary>
		/// The map is returned exactly as the service delivers it; its keys and value lists are
		/// neither checked nor copied here.
		/// </summary>
		public Dictionary<Guid, List<Guid>> GetSyncCopyMap(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
		{
			using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
			{
				NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
				try
				{
					Dictionary<Guid, List<Guid>> result = currentProxy.RepositoryService.GetSyncCopyMap(RepositoryGuid, ProjectGuid);
					currentProxy.Close();
					return result;
				}
				catch (System.Exception)
				{
					currentProxy.Abort();
					throw;
				}
			}
		}
        /// <summary>
        /// ToList turns the service result into a List so callers receive an IList; the service's
        /// order is kept.
        /// </summary>
        public IList<Guid> GetPathBottomUp(string EnginePostfix, Guid RepositoryGuid, Guid StructureNodeGuid)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    List<Guid> result = currentProxy.RepositoryService.GetPathBottomUp(RepositoryGuid, StructureNodeGuid).ToList();
                    currentProxy.Close();
                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// The third argument to the service is always true, and callers cannot change it through
        /// this method.
        /// </summary>
        public IList<int> GetDocIdsForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    List<int> result = currentProxy.RepositoryService.GetDocIdsForProject(RepositoryGuid, ProjectGuid, true).ToList();
                    currentProxy.Close();
                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// When the caller gives no type, NFDomainObjectType.Unknown is passed to the service
        /// unchanged; no filtering happens on the client.
        /// </summary>
        public int GetObjectCountForProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid, NFDomainObjectType DomainObjectType = NFDomainObjectType.Unknown)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    int result = currentProxy.RepositoryService.GetObjectCountForProject(RepositoryGuid, ProjectGuid, DomainObjectType);
                    currentProxy.Close();
                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Forwards the clean-and-purge request and returns the service's boolean as it is.
        /// </summary>
        public bool CleanAndPurgeProject(string EnginePostfix, Guid RepositoryGuid, Guid ProjectGuid)
        {
            using (this._TraceManager.StartTrace(this._CommonInfrastructureService.TraceCategory))
            {
                NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);
                try
                {
                    bool result = currentProxy.RepositoryService.CleanAndPurgeProject(RepositoryGuid, ProjectGuid);
                    currentProxy.Close();
                    return result;
                }
                catch (System.Exception)
                {
                    currentProxy.Abort();
                    throw;
                }
            }
        }


        /// <summary>
        /// Unlike the other methods, no trace scope is opened here. The node object itself is
        /// changed during the call and put back in the finally block.
        /// </summary>
        public NFSaveResult SaveStructureNode(string EnginePostfix, Guid RepositoryGuid, NFStructureNode Node, bool DeepSave = true, List<NFNode> SyncCopies = null, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            // The proxy is created before the try, so if its constructor fails nothing has been
            // changed on the node yet and no restore is needed.
            NFRepositoryServiceProxy currentProxy = new NFRepositoryServiceProxy(EnginePostfix);

            // The original references are kept so the finally block can put them back after the
            // save, whatever the outcome.
            NFProject origProject = Node.Project;
            NFStructureNode origNodeParent = Node.StructureNodeParent;

            // Project and parent are cleared so they are not sent to the service together with the
            // node.
            Node.Project = null;
            Node.StructureNodeParent = null;

            List<NFStructureNode> savedChildren = new List<NFStructureNode>();
            // For a shallow save, the children are moved into savedChildren and the Children
            // collection is emptied, so only the node itself reaches the service. The children are
            // re-added in finally.
            if (!DeepSave)
            {
                savedChildren.AddRange(Node.Children);
                Node.Children.Clear();
            }

            try
            {
                // The loop keeps going only while the result stays Concurrency; any other value
                // ends it.
                NFSaveResult result = NFSaveResult.Ok;
                do
                {
                    // Each attempt gets a fresh bag, passed by ref so the service can hand back
                    // row versions. SetUpdateInfo is called again on every retry, just before the
                    // node is sent.
                    NFConcurrencyItemBag concurrencyInfo = new NFConcurrencyItemBag();
                    Node.SetUpdateInfo();

                    result = currentProxy.RepositoryService.SaveStructureNode(RepositoryGuid, Node, ref concurrencyInfo, DeepSave, UpdateFulltextIndex);
                    // On Ok, the row versions from concurrencyInfo are applied to the node and its
                    // annotations, authorization contexts, attachments and tags. With DeepSave
                    // they are also applied to the subtree through UpdateRowVersionRecursive.
                    if (result == NFSaveResult.Ok)
                    {
                        //Updateing the faked fulltext update flags to reflect the semantic truth (no necessary update) before issuing the updates to other (sync) copies on our own...
                        if (UpdateFulltextIndex)
                        {
                            Node.NeedsFulltextIndexUpdate = false;
                        }
                        concurrencyInfo.UpdateRowVersion(Node);
                        // Of the node's child kinds, only annotations get their fulltext flag
                        // cleared; authorization contexts, attachments and tags receive row
                        // versions only.
                        foreach (NFAnnotation annotation in Node.Annotations.ToList())
                        {
                            if (UpdateFulltextIndex)
                            {
                                annotation.NeedsFulltextIndexUpdate = false;
                            }
                            concurrencyInfo.UpdateRowVersion(annotation);
                        }
                        foreach (NFAuthorizationContext authorizationContext in Node.AuthorizationContexts.ToList())
                        {
                            concurrencyInfo.UpdateRowVersion(authorizationContext);
                        }
                        foreach (NFAttachment attachment in Node.Attachments.ToList())
                        {
                            concurrencyInfo.UpdateRowVersion(attachment);
                        }
                        foreach (NFTag tag in Node.Tags.ToList())
                        {
                            concurrencyInfo.UpdateRowVersion(tag);
                        }

                        if (DeepSave)
                        {
                            this.UpdateRowVersionRecursive(concurrencyInfo, Node, UpdateFulltextIndex);
                        }

                        // Sync copies are not sent to the service here; only their local row
                        // versions and fulltext flags are updated from the same bag. For example,
                        // a copy that is an NFListItem gets its own row version plus those of its
                        // annotations, authorization contexts, attachments and tags. A copy of any
                        // type other than NFListItem or NFStructureNode gets only its own row
                        // version.
                        if (SyncCopies != null)
                        {
                            foreach (NFNode syncCopy in SyncCopies)
                            {
                                //Updateing the faked fulltext update flags to reflect the semantic truth (no necessary update) before issuing the updates to other (sync) copies on our own...
                                if (UpdateFulltextIndex)
                                {
                                    syncCopy.NeedsFulltextIndexUpdate = false;
                                }
                                concurrencyInfo.UpdateRowVersion(syncCopy);

                                if (syncCopy is NFListItem)
                                {
                                    NFListItem syncCopyItem = syncCopy as NFListItem;

                                    foreach (NFAnnotation annotation in syncCopyItem.Annotations.ToList())
                                    {
                                        if (UpdateFulltextIndex)
                                        {
                                            annotation.NeedsFulltextIndexUpdate = false;
                                        }
                                        concurrencyInfo.UpdateRowVersion(annotation);
                                    }
                                    foreach (NFAuthorizationContext authorizationContext in syncCopyItem.AuthorizationContexts.ToList())
                                    {
                                        concurrencyInfo.UpdateRowVersion(authorizationContext);
                                    }
                                    foreach (NFAttachment attachment in syncCopyItem.Attachments.ToList())
                                    {
                                        concurrencyInfo.UpdateRowVersion(attachment);
                                    }
                                    foreach (NFTag tag in syncCopyItem.Tags.ToList())
                                    {
                                        concurrencyInfo.UpdateRowVersion(tag);
                                    }
                                }
                                else if (syncCopy is NFStructureNode)
                                {
                                    NFStructureNode syncCopyStructureNode = syncCopy as NFStructureNode;

                                    foreach (NFAnnotation annotation in syncCopyStructureNode.Annotations.ToList())
                                    {
                                        if (UpdateFulltextIndex)
                                        {
                                            annotation.NeedsFulltextIndexUpdate = false;
                                        }
                                        concurrencyInfo.UpdateRowVersion(annotation);
                                    }
                                    foreach (NFAuthorizationContext authorizationContext in syncCopyStructureNode.AuthorizationContexts.ToList())
                                    {
                                        concurrencyInfo.UpdateRowVersion(authorizationContext);
                                    }
                                    foreach (NFAttachment attachment in syncCopyStructureNode.Attachments.ToList())
                                    {
                                        concurrencyInfo.UpdateRowVersion(attachment);
                                    }
                                    foreach (NFTag tag in syncCopyStructureNode.Tags.ToList())
                                    {
                                        concurrencyInfo.UpdateRowVersion(tag);
                                    }
                                }
                            }
                        }

                        // The state reset runs only on Ok and after the row versions are applied.
                        // With DeepSave the subtree is reset through SetNodeStateRecursive; the
                        // sync copies keep their State.
                        Node.State = NFEntityState.Unchanged;

                        foreach (NFAnnotation annotation in Node.Annotations.ToList())
                        {
                            annotation.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAuthorizationContext authorizationContext in Node.AuthorizationContexts.ToList())
                        {
                            authorizationContext.State = NFEntityState.Unchanged;
                        }

                        foreach (NFAttachment attachment in Node.Attachments.ToList())
                        {
                            attachment.State = NFEntityState.Unchanged;
                        }

                        foreach (NFTag tag in Node.Tags.ToList())
                        {
                            tag.State = NFEntityState.Unchanged;
                        }

                        if (DeepSave)
                        {
                            this.SetNodeStateRecursive(Node, NFEntityState.Unchanged);
                        }
                    }
                    else if(result == NFSaveResult.Concurrency)
                    {
                        // On a conflict, HandleConcurrencyAccess gets the dialog flag and a fixed
                        // true. If it returns true, the result becomes Ok and the loop ends
                        // without running the row-version and state updates for this attempt.
                        // Otherwise the result stays Concurrency and the do-while sends the node
                        // again.
                        if (this.HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Node, ShowConcurrencyAccessDialog, true) == true)
                        {
                            result = NFSaveResult.Ok;
                        }
                    }
                }
                while (result == NFSaveResult.Concurrency);
                // Close runs once, after the loop; any NFSaveResult other than Ok or Concurrency
                // ends the loop and is returned unchanged.
                currentProxy.Close();
                return result;
            }
            catch (System.Exception)
            {
                // After the abort, the finally block still runs, so the node is restored before
                // the exception reaches the caller.
                currentProxy.Abort();
                throw;
            }
            finally
            {
                // This runs on success and on exception alike, so the caller's node always gets
                // its project and parent back.
                Node.Project = origProject;
                Node.StructureNodeParent = origNodeParent;
                // The saved children are appended in their original order after whatever Children
                // holds at this point.
                if (!DeepSave)
                {
                    foreach (NFStructureNode child in savedChildren)
                    {
                        Node.Children.Add(child);
                    }
                }
            }
        }
    }
}

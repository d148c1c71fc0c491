/*
 * Forwards repository and domain-object requests from the WPF client to a remote repository
 * service. Each call opens its own NFRepositoryServiceProxy, closes it on success, and aborts it
 * before rethrowing on failure. SaveDomainObject, DeleteDomainObject and GetDomainObject pick the
 * typed Save, Delete and Get method of this class from the object's type. SaveProject resends a
 * project while the server reports a concurrency conflict and resolves each conflict through
 * HandleConcurrencyAccess. That helper reloads the server versions of failed updates into a
 * conflict list held by INFServiceController, can show a conflict dialog on the UI dispatcher, and
 * syncs row versions and data into the objects being saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFRepositoryClientService : INFRepositoryClientService, IDisposable
    {
        /// <summary>
        /// Resolves a concurrency conflict after a save and tells the caller whether to stop
        /// retrying. True means the conflict counts as settled, either because the server side won
        /// or because nothing could be reloaded. False means the caller should send again. With
        /// ShowDialog the controller's reaction flags decide; without it ServerWins decides.
        /// </summary>
        private bool HandleConcurrencyAccess(string EnginePostfix, Guid RepositoryGuid, IEnumerable<NFDomainObject> DomainObjectsToSave, bool ShowDialog = true,
            bool ServerWins = true)
        {
            // The conflict list is shared state on the INFServiceController resolved through the
            // service locator, not on this class. It is cleared first so objects from an earlier
            // conflict are not counted again below.
            var infrastructureClientService = ServiceLocator.Current.GetInstance<INFServiceController>();
            infrastructureClientService.ConcurrencyConflictingDomainObjects.Clear();

            //Load failed UpdateNodes nodinfo to have the latest values on server
            var failedUpdateNodeInfos = GetFailedUpdateNodeInfos(EnginePostfix, RepositoryGuid);

            foreach (var nodeInfo in failedUpdateNodeInfos)
            {
                // Each failed node is reloaded without annotations, authorization contexts,
                // attachments or tags. GetDomainObject returns null for types it does not
                // dispatch, such as Document or File, so those nodes add nothing to the list.
                var lastServerVersion = GetDomainObject(EnginePostfix, RepositoryGuid, nodeInfo.Id, nodeInfo.NodeType, false, false, false, false);
                if (lastServerVersion != null)
                {
                    infrastructureClientService.ConcurrencyConflictingDomainObjects.Add(lastServerVersion);
                }
            }


            if (ShowDialog)
            {
                //Global Dialog is shown, only if there are failed or changed Nodes
                if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Any())
                {
                    // Navigation happens directly only on the UI thread. If Application.Current is
                    // null, the null-conditional makes the comparison false and the dispatcher
                    // path below is used.
                    if ((System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                    {
                        _RegionManager.RequestNavigate("ModalSizableDialogRegion",
                            new Uri("/NFConcurrencyConflictsDialogViewUserControl", UriKind.Relative));
                    }
                    else
                    {
                        // The handle is reset before the navigation is queued, so a signal left
                        // from an earlier use cannot release the wait at once. WaitOne then blocks
                        // this worker thread until other code sets NonGuiThreadWaitHandle.
                        _InfrastructureClientService.NonGuiThreadWaitHandle.Reset();
                        _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                        {
                            _RegionManager.RequestNavigate("ModalSizableDialogRegion",
                                new Uri("/NFConcurrencyConflictsDialogViewUserControl", UriKind.Relative));
                        }));
                        _InfrastructureClientService.NonGuiThreadWaitHandle.WaitOne();
                    }



                    // Client wins: each object is synced against the reloaded server copies with
                    // the second flag false and target state Modified. The server-wins branch
                    // instead passes true and Unchanged.
                    if (infrastructureClientService.ConcurrencyReactionClientWins)
                    {
                        foreach (var domainObject in DomainObjectsToSave)
                        {
                            SyncRowVersionAndData(domainObject, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, false, NFEntityState.Modified);
                        }

                        // Within this method the list gets one entry per non-null reload, so the
                        // counts differ when a failed node could not be reloaded. Example: three
                        // failed infos, one of them a Document, give two conflicts against three
                        // infos. Every object is then marked Unchanged and the warning is shown.
                        if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Count != failedUpdateNodeInfos.Count)
                        {
                            foreach (var domainObject in DomainObjectsToSave)
                            {
                                domainObject.State = NFEntityState.Unchanged;
                            }
                            if ((System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                            {
                                _InfrastructureClientService.ShowMessageBox(Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6,
                                    Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                            }
                            else
                            {
                                // BeginInvoke(...).Wait() blocks this worker thread until the UI
                                // dispatcher has run the message box call.
                                _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => _InfrastructureClientService.ShowMessageBox(
                                    Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6,
                                    Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Warning))).Wait();
                            }

                        }
                        // False is returned even after the warning, so SaveProject's loop sends
                        // the project again and the next server result decides.
                        return false;
                    }
                    // Server wins: objects are synced with true and target state Unchanged, and
                    // true lets the caller treat the save as done.
                    if (infrastructureClientService.ConcurrencyReactionServerWins)
                    {
                        foreach (var domainObject in DomainObjectsToSave)
                        {
                            SyncRowVersionAndData(domainObject, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, true, NFEntityState.Unchanged);
                        }

                        if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Count != failedUpdateNodeInfos.Count)
                        {
                            foreach (var domainObject in DomainObjectsToSave)
                            {
                                domainObject.State = NFEntityState.Unchanged;
                            }
                            if ((System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                            {
                                _InfrastructureClientService.ShowMessageBox(Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6,
                                    Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
                            }
                            else
                            {
                                _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => _InfrastructureClientService.ShowMessageBox(
                                    Strings._84FDB569_23B1_4F1D_9AE8_FD93A322E4C6,
                                    Strings.NFConcurrencyConflictsDialogViewUserControl_Title_Konflikte_aufgrund_von_Mehrbenutzer_Zugriff,
                                    NFMessageBoxButton.OK, NFMessageBoxImage.Warning))).Wait();
                            }

                        }

                        return true;
                    }

                }
                else
                {
                    // No conflicting object was reloaded, so no dialog is shown; the objects are
                    // marked Unchanged and the conflict counts as settled.
                    foreach (var domainObject in DomainObjectsToSave)
                    {
                        domainObject.State = NFEntityState.Unchanged;
                    }

                    // Off the UI thread an empty action is queued and waited for. Wait returns
                    // only after the dispatcher has run it, so UI work queued earlier at the same
                    // or higher priority has run too.
                    if (!(System.Windows.Application.Current?.Dispatcher.CheckAccess() == true))
                    {
                        _InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { })).Wait();
                    }
                    return true;
                }
            }
            else
            {
                // Without a dialog nothing is asked. ServerWins takes the place of the user's
                // choice, and the return values keep the same meaning as in the dialog path.
                if (infrastructureClientService.ConcurrencyConflictingDomainObjects.Any())
                {
                    foreach (var domainObject in DomainObjectsToSave)
                    {

                        if (ServerWins)
                        {
                            SyncRowVersionAndData(domainObject, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, true, NFEntityState.Unchanged);
                            return true;
                        }
                        SyncRowVersionAndData(domainObject, infrastructureClientService.ConcurrencyConflictingDomainObjects, true, false, NFEntityState.Modified);
                        return false;
                    }
                }
                // Nothing could be reloaded, so the objects keep their current state and the
                // conflict counts as settled.
                return true;
            }
            // Reached when the dialog path ends with neither reaction flag set; false makes
            // SaveProject send the project again.
            return false;
        }

        /// <summary>
        /// Asks the service to initialize the repository and returns its string result.
        /// CreateIfNotExists, ThrowException and Secret are passed through unchanged.
        /// </summary>
        public string Initialize(string EnginePostfix, NFRepository Repository, bool CreateIfNotExists = true, bool ThrowException = true,
            string Secret = "")
        {
            // Each method in this file creates its own proxy for the given engine and does not
            // keep it after returning.
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                var retVal = proxy.RepositoryService.Initialize(Repository, CreateIfNotExists, ThrowException, Secret);
                // Close sits inside the try, so a failure while closing also lands in the catch
                // and aborts the proxy.
                proxy.Close();
                return retVal;
            }
            catch (Exception Exception)
            {
                // Abort replaces Close after a failure. The bare throw keeps the original stack
                // trace.
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Each call goes to the service; nothing is cached here.
        /// </summary>
        public string GetSecret(string EnginePostfix, Guid RepositoryGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                var retVal = proxy.RepositoryService.GetSecret(RepositoryGuid);
                proxy.Close();
                return retVal;
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Returns the string the service reports for the connection attempt. An exception is not
        /// turned into a result but passed on after aborting.
        /// </summary>
        public string TryToConnect(string EnginePostfix, NFRepository Repository)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                var retVal = proxy.RepositoryService.TryToConnect(Repository);
                proxy.Close();
                return retVal;
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// ReadAccess and WriteAccess are filled by the service call. If that call throws, the
        /// exception leaves the method and the caller never reads them.
        /// </summary>
        public void GetAccessRights(string EnginePostfix, Guid RepositoryGuid, out bool ReadAccess, out bool WriteAccess)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {

                proxy.RepositoryService.GetAccessRights(RepositoryGuid, out ReadAccess, out WriteAccess);
                proxy.Close();

            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        public Guid GetId(string EnginePostfix, Guid RepositoryGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                var retVal = proxy.RepositoryService.GetId(RepositoryGuid);
                proxy.Close();
                return retVal;
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// The service loads its list of repositories on its own side; nothing is returned to the
        /// caller.
        /// </summary>
        public void LoadAvailableRepositories(string EnginePostfix)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                proxy.RepositoryService.LoadAvailableRepositories();
                proxy.Close();
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        public void RemoveRepositoryInstance(string EnginePostfix, Guid RepositoryGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                proxy.RepositoryService.RemoveRepositoryInstance(RepositoryGuid);
                proxy.Close();
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// DbMaintenance is forwarded unchanged and defaults to false.
        /// </summary>
        public void ReOpenSqlCeRepositories(string EnginePostfix, bool DbMaintenance = false)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                proxy.RepositoryService.ReOpenSqlCeRepositories(DbMaintenance);
                proxy.Close();
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        public void EnableFileWatcher(string EnginePostfix, Guid RepositoryGuid, bool Enable)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                proxy.RepositoryService.EnableFileWatcher(RepositoryGuid, Enable);
                proxy.Close();
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Asks the service whether an object with this Guid and type exists in the repository.
        /// </summary>
        public bool DomainObjectExists(string EnginePostfix, Guid RepositoryGuid, Guid ObjectGuid, NFDomainObjectType DomainObjectType)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                var retVal = proxy.RepositoryService.DomainObjectExists(RepositoryGuid, ObjectGuid, DomainObjectType);
                proxy.Close();
                return retVal;
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }

        }

        /// <summary>
        /// Routes a save to the typed method for the object's DomainObjectType.
        /// AuthorizationContext, QueryColumn and any unlisted type return NoChangesToSave without
        /// contacting the server.
        /// </summary>
        public NFSaveResult SaveDomainObject(string EnginePostfix, Guid RepositoryGuid, NFDomainObject DomainObject, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true)
        {
            try
            {
                var retVal = NFSaveResult.NoChangesToSave;
                // Each as cast below yields null if the object's runtime type does not match its
                // DomainObjectType value.
                switch ((NFDomainObjectType)DomainObject.DomainObjectType)
                {
                    case NFDomainObjectType.Annotation:

                        retVal = SaveAnnotation(EnginePostfix, RepositoryGuid, DomainObject as NFAnnotation, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.AuthorizationContext:
                        return NFSaveResult.NoChangesToSave;

                    case NFDomainObjectType.Document:

                        retVal = SaveDocument(EnginePostfix, RepositoryGuid, DomainObject as NFDocument, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.Attachment:

                        // Attachments are saved without an UpdateFulltextIndex flag.
                        retVal = SaveAttachment(EnginePostfix, RepositoryGuid, DomainObject as NFAttachment, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.File:

                        retVal = SaveFile(EnginePostfix, RepositoryGuid, DomainObject as NFFile, UpdateFulltextIndex,
                                          ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.ListItem:

                        retVal = SaveListItem(EnginePostfix, RepositoryGuid, DomainObject as NFListItem, false, null, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.Project:

                        // The false passed here is DeepSave, so a project saved through this
                        // method is sent without its root nodes.
                        retVal = SaveProject(EnginePostfix, RepositoryGuid, DomainObject as NFProject, false, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.RelationColumn:

                        retVal = SaveRelationColumn(EnginePostfix, RepositoryGuid, DomainObject as NFRelationColumn, false, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.QueryColumn:

                        return NFSaveResult.NoChangesToSave;
                    case NFDomainObjectType.StructureNode:

                        retVal = SaveStructureNode(EnginePostfix, RepositoryGuid, DomainObject as NFStructureNode, false, null, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    case NFDomainObjectType.Tag:

                        retVal = SaveTag(EnginePostfix, RepositoryGuid, DomainObject as NFTag, UpdateFulltextIndex, ShowConcurrencyAccessDialog);
                        break;

                    default:
                        return NFSaveResult.NoChangesToSave;
                }
                return retVal;
            }
            catch (Exception Exception)
            {
                // The catch only rethrows, so exceptions reach the caller with their stack intact.
                throw;
            }
        }

        /// <summary>
        /// Deletes by Id for Document, ListItem, Project, RelationColumn and StructureNode. Every
        /// other type, including Tag, returns false without a server call.
        /// </summary>
        public bool DeleteDomainObject(string EnginePostfix, Guid RepositoryGuid, NFDomainObject Object)
        {
            try
            {
                var retVal = false;
                switch ((NFDomainObjectType)Object.DomainObjectType)
                {
                    case NFDomainObjectType.Annotation:

                        return false;

                    case NFDomainObjectType.AuthorizationContext:

                        return false;

                    case NFDomainObjectType.Document:

                        retVal = DeleteDocument(EnginePostfix, RepositoryGuid, Object.Id);
                        break;

                    case NFDomainObjectType.Attachment:

                        return false;

                    case NFDomainObjectType.File:

                        return false;

                    case NFDomainObjectType.ListItem:

                        retVal = DeleteListItem(EnginePostfix, RepositoryGuid, Object.Id);
                        break;

                    case NFDomainObjectType.Project:

                        retVal = DeleteProject(EnginePostfix, RepositoryGuid, Object.Id);
                        break;

                    case NFDomainObjectType.RelationColumn:

                        retVal = DeleteRelationColumn(EnginePostfix, RepositoryGuid, Object.Id);
                        break;

                    case NFDomainObjectType.QueryColumn:

                        return false;

                    case NFDomainObjectType.StructureNode:

                        retVal = DeleteStructureNode(EnginePostfix, RepositoryGuid, Object.Id);
                        break;

                    default:
                        return false;
                }
                return retVal;
            }
            catch (Exception Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Loads an object by Guid and type. Only Project, StructureNode, RelationColumn, ListItem,
        /// Annotation and Tag are handled; other types return null. The With flags pass through
        /// where the typed getter accepts them, and annotations are loaded without any of them.
        /// </summary>
        public NFDomainObject GetDomainObject(string EnginePostfix, Guid RepositoryGuid, Guid DomainObjectGuid, NFDomainObjectType DomainObjectType, bool WithAnnotations = true, bool WithAuthorizationContexts = true,
             bool WithAttachments = true, bool WithTags = true)
        {
            try
            {
                NFDomainObject retVal = null;
                switch (DomainObjectType)
                {
                    case NFDomainObjectType.Project:

                        retVal = GetProject(EnginePostfix, RepositoryGuid, DomainObjectGuid, false, false, false, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);

                        break;

                    case NFDomainObjectType.StructureNode:

                        retVal = GetStructureNode(EnginePostfix, RepositoryGuid, DomainObjectGuid, false, false, false, false, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags, true);
                        break;

                    case NFDomainObjectType.RelationColumn:

                        retVal = GetRelationColumn(EnginePostfix, RepositoryGuid, DomainObjectGuid, WithAnnotations, WithAuthorizationContexts, WithTags);

                        break;

                    case NFDomainObjectType.ListItem:

                        retVal = GetListItem(EnginePostfix, RepositoryGuid, DomainObjectGuid, false, false, WithAnnotations, WithAuthorizationContexts, WithAttachments, WithTags);

                        break;

                    case NFDomainObjectType.Annotation:

                        retVal = GetAnnotation(EnginePostfix, RepositoryGuid, DomainObjectGuid);

                        break;

                    case NFDomainObjectType.Tag:

                        retVal = GetTag(EnginePostfix, RepositoryGuid, DomainObjectGuid, WithAuthorizationContexts);

                        break;

                    default:
                        return null;
                }

                if (retVal != null)
                {
                    // The loaded object is stamped with the repository Guid it was read from.
                    retVal.MyRepositoryId = RepositoryGuid;
                }

                return retVal;
            }
            catch (Exception Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Lists the nodes whose last update failed on the server for this repository.
        /// HandleConcurrencyAccess uses this list to choose which objects to reload.
        /// </summary>
        public IList<NFNodeInfo> GetFailedUpdateNodeInfos(string EnginePostfix, Guid RepositoryGuid)
        {
            var proxy = new NFRepositoryServiceProxy(EnginePostfix);

            try
            {
                // ToList reads the whole result before Close, so the returned list does not depend
                // on the open proxy.
                var retVal = proxy.RepositoryService.GetFailedUpdateNodeInfos(RepositoryGuid).ToList();
                proxy.Close();
                return retVal;
            }
            catch (Exception Exception)
            {
                proxy.Abort();
                throw;
            }
        }

        /// <summary>
        /// Sends the project in a single call, without the concurrency retry of SaveProject. Row
        /// versions and states of the local objects are not updated here.
        /// </summary>
        public NFSaveResult SaveCompleteProject(string EnginePostfix, Guid RepositoryGuid, NFProject Project, bool UpdateFulltextIndex = true)
        {
            // The trace scope covers the whole call and ends when the using block exits, including
            // on exception.
            using (_TraceManager.StartTrace(_CommonInfrastructureService.TraceCategory))
            {
                var proxy = new NFRepositoryServiceProxy(EnginePostfix);

                try
                {
                    // Update info is set on the project before it is sent.
                    Project.SetUpdateInfo();

                    var retVal = proxy.RepositoryService.SaveCompleteProject(RepositoryGuid, Project, UpdateFulltextIndex);

                    proxy.Close();

                    return retVal;
                }
                catch (Exception Exception)
                {
                    proxy.Abort();
                    throw;
                }
            }
        }

        /// <summary>
        /// Saves a project and, on Ok, copies the new row versions into the local objects and marks
        /// them Unchanged. With DeepSave false only the project level is sent.
        /// ForceSaveOfLocalObject matters only when no dialog is shown.
        /// </summary>
        public NFSaveResult SaveProject(string EnginePostfix, Guid RepositoryGuid, NFProject Project, bool DeepSave = true, bool UpdateFulltextIndex = true, bool ShowConcurrencyAccessDialog = true, bool ForceSaveOfLocalObject = false)
        {
            using (_TraceManager.StartTrace(_CommonInfrastructureService.TraceCategory))
            {

                var proxy = new NFRepositoryServiceProxy(EnginePostfix);

                var rootNodes = new List<NFStructureNode>();

                // With DeepSave false the root nodes are moved into rootNodes and
                // Project.RootNodes is emptied, so the service gets the project without its
                // subtree. The finally block puts them back in their old order even when the save
                // throws.
                if (!DeepSave)
                {
                    rootNodes.AddRange(Project.RootNodes);
                    Project.RootNodes.Clear();
                }

                try
                {
                    var retVal = NFSaveResult.NoServerActionRequired;
                    // The same proxy serves every retry and is closed once after the loop.
                    do
                    {
                        // A fresh bag is passed by ref on each attempt. On Ok its UpdateRowVersion
                        // is applied to every saved object below.
                        NFConcurrencyItemBag concurrencyConflictingDomainObjects = new NFConcurrencyItemBag();
                        // Update info is set again on each attempt, so a resend after a conflict
                        // carries fresh values.
                        Project.SetUpdateInfo();

                        retVal = proxy.RepositoryService.SaveProject(RepositoryGuid, Project, ref concurrencyConflictingDomainObjects, DeepSave, UpdateFulltextIndex);

                        if (retVal == NFSaveResult.Ok)
                        {
                            // Row versions are updated for the whole saved graph first; a second
                            // pass then sets the states to Unchanged. The project, its
                            // annotations, authorization contexts, tags and relation columns are
                            // always covered, and root nodes only with DeepSave.
                            concurrencyConflictingDomainObjects.UpdateRowVersion(Project);

                            // NeedsFulltextIndexUpdate is cleared only when the server was asked
                            // to update the index; otherwise the flag stays set for a later save.
                            if (UpdateFulltextIndex)
                            {
                                Project.NeedsFulltextIndexUpdate = false;
                            }

                            // ToList walks a snapshot of each collection rather than the live one.
                            foreach (var annotation in Project.Annotations.ToList())
                            {
                                if (UpdateFulltextIndex)
                                {
                                    annotation.NeedsFulltextIndexUpdate = false;
                                }
                                concurrencyConflictingDomainObjects.UpdateRowVersion(annotation);
                            }

                            foreach (var authorizationContext in Project.AuthorizationContexts.ToList())
                            {
                                concurrencyConflictingDomainObjects.UpdateRowVersion(authorizationContext);
                            }

                            foreach (var tag in Project.Tags.ToList())
                            {
                                concurrencyConflictingDomainObjects.UpdateRowVersion(tag);
                            }

                            foreach (var relCol in Project.RelationColumns.ToList())
                            {
                                concurrencyConflictingDomainObjects.UpdateRowVersion(relCol);
                            }

                            // Root nodes are covered only with DeepSave; without it
                            // Project.RootNodes is empty here anyway.
                            if (DeepSave)
                            {
                                foreach (var rootNode in Project.RootNodes.ToList())
                                {
                                    if (UpdateFulltextIndex)
                                    {
                                        rootNode.NeedsFulltextIndexUpdate = false;
                                    }
                                    concurrencyConflictingDomainObjects.UpdateRowVersion(rootNode);
                                    foreach (var annotation in rootNode.Annotations.ToList())
                                    {
                                        if (UpdateFulltextIndex)
                                        {
                                            annotation.NeedsFulltextIndexUpdate = false;
                                        }
                                        concurrencyConflictingDomainObjects.UpdateRowVersion(annotation);
                                    }
                                    foreach (var authorizationContext in rootNode.AuthorizationContexts.ToList())
                                    {
                                        concurrencyConflictingDomainObjects.UpdateRowVersion(authorizationContext);
                                    }

                                    foreach (var attachment in rootNode.Attachments.ToList())
                                    {
                                        concurrencyConflictingDomainObjects.UpdateRowVersion(attachment);
                                    }

                                    foreach (var tag in rootNode.Tags.ToList())
                                    {
                                        concurrencyConflictingDomainObjects.UpdateRowVersion(tag);
                                    }

                                    // Descendants below each root node get their row versions and
                                    // full-text flag from UpdateRowVersionRecursive.
                                    UpdateRowVersionRecursive(concurrencyConflictingDomainObjects, rootNode, UpdateFulltextIndex);
                                }
                            }

                            // States are reset only on Ok and only after every row version has
                            // been taken. Any other result leaves the states unchanged.
                            Project.State = NFEntityState.Unchanged;
                            foreach (var annotation in Project.Annotations.ToList())
                            {
                                annotation.State = NFEntityState.Unchanged;
                            }
                            foreach (var authorizationContext in Project.AuthorizationContexts.ToList())
                            {
                                authorizationContext.State = NFEntityState.Unchanged;
                            }
                            foreach (var tag in Project.Tags.ToList())
                            {
                                tag.State = NFEntityState.Unchanged;
                            }
                            foreach (var relCol in Project.RelationColumns.ToList())
                            {
                                relCol.State = NFEntityState.Unchanged;
                            }

                            if (DeepSave)
                            {
                                foreach (var rootNode in Project.RootNodes.ToList())
                                {
                                    rootNode.State = NFEntityState.Unchanged;
                                    foreach (var annotation in rootNode.Annotations.ToList())
                                    {
                                        annotation.State = NFEntityState.Unchanged;
                                    }
                                    foreach (var authorizationContext in rootNode.AuthorizationContexts.ToList())
                                    {
                                        authorizationContext.State = NFEntityState.Unchanged;
                                    }
                                    foreach (var attachment in rootNode.Attachments.ToList())
                                    {
                                        attachment.State = NFEntityState.Unchanged;
                                    }
                                    foreach (var tag in rootNode.Tags.ToList())
                                    {
                                        tag.State = NFEntityState.Unchanged;
                                    }
                                    // Descendants of each root node are set to Unchanged
                                    // recursively, matching the row-version pass above.
                                    SetNodeStateRecursive(rootNode, NFEntityState.Unchanged);
                                }
                            }
                        }
                        else if (retVal == NFSaveResult.Concurrency)
                        {
                            // A true result turns the conflict into Ok and
                            // ends the loop. A false result keeps retVal at ConcurrencyConflict,
                            // so the do-while sends the same Project again, now carrying the row
                            // versions that the conflict handling synced into it. Passing
                            // !ForceSaveOfLocalObject means that without a dialog the server
                            // version wins unless the caller asks to force the local object.
                            if (HandleConcurrencyAccess(EnginePostfix, RepositoryGuid, Project, ShowConcurrencyAccessDialog, !ForceSaveOfLocalObject))
                            {
                                retVal = NFSaveResult.Ok;
                            }
                        }
                    } while (retVal == NFSaveResult.Concurrency);

                    proxy.Close();

                    return retVal;
                }
                catch (Exception Exception)
                {
                    // Abort also covers exceptions thrown during conflict handling in any attempt.
                    proxy.Abort();
                    throw;
                }
                finally
                {
                    // rootNodes is filled only when DeepSave is false, so the restore runs only in
                    // that case.
                    if (!DeepSave)
                    {
                        foreach (var rootNode in rootNodes)
                        {
                            Project.RootNodes.Add(rootNode);
                        }
                    }
                }
            }

        }
    }
}

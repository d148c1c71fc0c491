using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using ZetaLongPaths;
using Elvobex.Common;
using Elvobex.Client.Core;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.Events;
#region System.ComponentModel.Composition
using System.ComponentModel.Composition;
#endregion
using Telerik.Windows;
using Telerik.Windows.Controls;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.EnterpriseLibrary.Logging;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
    {
        #region "public methods"
        /// <summary>
        /// Picks a repository, creates the project when the repository does not have it and opens
        /// it otherwise, then waits for the open to finish. With an external context id it also
        /// stamps that id on the active project, creates owner and guest contexts or checks the
        /// caller against the existing owner, and saves the project if anything changed. Returns
        /// false only when no repository fits or the wait times out with a context id.
        /// </summary>
        public bool CreateOpenProject(Guid RepositoryGuid, Guid ProjectGuid, string ExternalContextId, string ExternalContextString, IEnumerable<string> RelationColumnNames, IEnumerable<string> RelationColumnCategiries, string ProjectName = "", bool FilesInFileSystem = false, 
                                        string FilesBasePath = "", string NewOrSelectStructureNodeTitle = "", string ProjectTemplate = "", string ExternalGroupId = "",
                                        string ExternalUserId = "", string ExternalGroupName = "", string ExternalUserName="", string ExternalCallingGroupId="", string ExternalCallingUserId="")
        {
            NFRepository SelectedRepository;
            // A list snapshot of the accessible repositories, so that indexing and Find can be
            // used on it.
            List<NFRepository> AccessibleRepos = AccessibleRepositorys.ToList();
            // Guid.Empty means "take the first accessible repository", so with two repositories
            // the one at index 0 is used.
            if (RepositoryGuid == Guid.Empty)
            {
                if (AccessibleRepos.Count == 0)
                {
                    // This returns before the wait handle is reset, so nothing blocks when no
                    // repository exists.
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Es_ist_kein_Projektspeicher_verfügbar_));
                    return false;
                }
                SelectedRepository = AccessibleRepos[0];
            }
            else
            {
                // A Guid that is given but is not among the accessible repositories is reported
                // and gives false; there is no fallback to the first repository.
                SelectedRepository = AccessibleRepos.Find(n => n.Id == RepositoryGuid);
                if (SelectedRepository == null)
                {
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Der_Projektspeicher_mit_der_ID__0__ist_nicht_verfügbar_, RepositoryGuid));
                    return false;
                }
            }
            // The handle is reset before any event is published, so a signal left over from an
            // earlier operation cannot end the wait below early.
            ProjectNewOpenWaitHandle.Reset();  
            NFProject TestedProject = null;
            // A single-file repository holds one project, so its first project is taken and
            // ProjectGuid is ignored. Other repositories are searched by ProjectGuid with every
            // load flag set to false, which is enough to test whether the project exists.
            if (SelectedRepository.SingleProjectFile)
            {
                TestedProject = RepositoryService.GetProjects(SelectedRepository.EnginePostfix, SelectedRepository.Id).FirstOrDefault();
            }
            else
            {
                TestedProject = RepositoryService.GetProject(SelectedRepository.EnginePostfix, SelectedRepository.Id, ProjectGuid, false, false, false, false, false, false, false);
            }
            // No project was found, so an import definition is published to create one with the
            // given title, file store settings, relation columns and structure node title.
            if (TestedProject == null) //new Project
            {
                // An empty or whitespace template creates the project from data. Otherwise the
                // template is used as the file source URI.
                if (string.IsNullOrWhiteSpace(ProjectTemplate))
                {
                    NFImportDefinition ImportDefinition = new NFImportDefinition
                    {
                        SourceEnginePostfix = SelectedRepository.EnginePostfix,
                        ImportSource = NFImportSource.Data,
                        RepositoryGuid = SelectedRepository.Id,
                        EnginePostfix = SelectedRepository.EnginePostfix,
                        ProjectGuid = ProjectGuid,
                        ProjectTitle = ProjectName,
                        FileStoreFilesystem = FilesInFileSystem,
                        ProjectFilesBasePath = FilesBasePath,
                        RelationColumnNames = RelationColumnNames.ToList(),
                        RelationColumnCategories = RelationColumnCategiries.ToList(),
                        NewStructureNodeTitle = NewOrSelectStructureNodeTitle
                        
                    };
                    EventAggregator.GetEvent<NFCreateProjectEvent>().Publish(ImportDefinition);
                }
                else
                {
                    NFImportDefinition ImportDefinition = new NFImportDefinition
                    {
                        SourceEnginePostfix = SelectedRepository.EnginePostfix,
                        ImportSource = NFImportSource.File,
                        SourceUri = ProjectTemplate,
                        RepositoryGuid = SelectedRepository.Id,
                        EnginePostfix = SelectedRepository.EnginePostfix,
                        ProjectGuid = ProjectGuid,
                        ProjectTitle = ProjectName,
                        FileStoreFilesystem = FilesInFileSystem,
                        ProjectFilesBasePath = FilesBasePath,
                        RelationColumnNames = RelationColumnNames.ToList(),
                        RelationColumnCategories = RelationColumnCategiries.ToList(),
                        NewStructureNodeTitle = NewOrSelectStructureNodeTitle
                    };
                    EventAggregator.GetEvent<NFCreateProjectEvent>().Publish(ImportDefinition); 
                }
            }
            else
            {
                // For an existing project, a single-file repository is opened by its connection
                // string. Any other repository is opened by an array of engine postfix, repository
                // id, project id and structure node title, in that order.
                if (SelectedRepository.SingleProjectFile)
                {
                    EventAggregator.GetEvent<NFOpenProjectAsFileEvent>().Publish(SelectedRepository.ConnectionStringRepository); 
                }
                else
                {
                    EventAggregator.GetEvent<NFOpenProjectEvent>().Publish(new string[]{SelectedRepository.EnginePostfix, SelectedRepository.Id.ToString(), ProjectGuid.ToString(), NewOrSelectStructureNodeTitle}); 
                }
            }
            // This waits at most one minute. After a timeout with a context id the method returns
            // false, and the context and owner steps below do not run.
            if (!ProjectNewOpenWaitHandle.WaitOne(TimeSpan.FromMinutes(1)) && !string.IsNullOrWhiteSpace(ExternalContextId))
            {
                return false;
            }
            // Without a context id the result of the wait is ignored, so true is returned even
            // after a timeout. With one, the steps below act on whatever
            // ActiveOpenStructureItemViewModel is once the wait ends.
            if (!string.IsNullOrWhiteSpace(ExternalContextId))
            { 
                if (ActiveOpenStructureItemViewModel != null && ActiveOpenStructureItemViewModel.Project != null)
                {
                    // The context id is written only when it is missing or differs ignoring case.
                    // Marking the project Modified is what triggers the save further down.
                    if (ActiveOpenStructureItemViewModel.Project.ExternalId1 == null || !ActiveOpenStructureItemViewModel.Project.ExternalId1.Equals(ExternalContextId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ActiveOpenStructureItemViewModel.Project.ExternalId1 = ExternalContextId;
                        ActiveOpenStructureItemViewModel.Project.State = NFEntityState.Modified;
                    }
                    // Owner handling runs only when an external user id is given. Without one,
                    // only the context id is stored.
                    if (!string.IsNullOrWhiteSpace(ExternalUserId))
                    {
                        // Only the first context whose role is "owner" (ignoring case) is
                        // considered.
                        NFAuthorizationContext AuthCtx = ActiveOpenStructureItemViewModel.Project.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                        if (AuthCtx == null)
                        {
                            NFAuthorizationContext OwnerCtx = NFAuthorizationContext.GetInstance(ActiveOpenStructureItemViewModel.Project.Id);
                            OwnerCtx.Role = "owner";
                            OwnerCtx.Credential = string.IsNullOrWhiteSpace(ExternalGroupId) ? ExternalUserId :  ExternalGroupId + @"\" + ExternalUserId;
                            OwnerCtx.Subject = string.IsNullOrWhiteSpace(ExternalGroupName) ? ExternalUserName : string.Format("{0} ({1})", ExternalUserName, ExternalGroupName);
                            OwnerCtx.AllowedOperations = 1;
                            ActiveOpenStructureItemViewModel.Project.AddAuthorizationContext(OwnerCtx);
                            NFAuthorizationContext GuestCtx = NFAuthorizationContext.GetInstance(ActiveOpenStructureItemViewModel.Project.Id);
                            GuestCtx.Role = "guest";
                            GuestCtx.Credential = string.IsNullOrWhiteSpace(ExternalGroupId) ? string.Empty : ExternalGroupId + @"\";
                            GuestCtx.Subject = string.IsNullOrWhiteSpace(ExternalGroupName) ? string.Empty : ExternalGroupName;
                            GuestCtx.AllowedOperations = 0;
                            ActiveOpenStructureItemViewModel.Project.AddAuthorizationContext(GuestCtx);
                            
                            // Both new contexts only reach storage through the save below, which
                            // runs because of this state change.
                            ActiveOpenStructureItemViewModel.Project.State = NFEntityState.Modified;
                            ActiveOpenStructureItemViewModel.OpenedByOwner = true;
                            // The group credential keeps its trailing backslash, for example "G\",
                            // or is empty when there is no group.
                            ActiveOpenStructureItemViewModel.GroupCredential = string.IsNullOrWhiteSpace(ExternalGroupId) ? string.Empty : ExternalGroupId + @"\";
                        }
                        else
                        {
                            string CurrentCredential = string.IsNullOrWhiteSpace(ExternalCallingGroupId) ? ExternalCallingUserId : ExternalCallingGroupId + @"\" + ExternalCallingUserId;
                            ActiveOpenStructureItemViewModel.OpenedByOwner = AuthCtx.Credential.Equals(CurrentCredential, StringComparison.InvariantCultureIgnoreCase);
                            ActiveOpenStructureItemViewModel.GroupCredential = string.IsNullOrWhiteSpace(ExternalCallingGroupId) ? string.Empty : ExternalCallingGroupId + @"\";
                        }
                    }
                    
                    // The project is saved only when it was marked Modified above. Reopening a
                    // project that already has this context id and an owner causes no save.
                    if (ActiveOpenStructureItemViewModel.Project.State != NFEntityState.Unchanged)
                    {
                        RepositoryService.SaveProject(SelectedRepository.EnginePostfix, SelectedRepository.Id, ActiveOpenStructureItemViewModel.Project, false, true, false, false);
                    }
                    EventAggregator.GetEvent<NFProjectOpenedByContextEvent>().Publish(ActiveOpenStructureItemViewModel); 
                }
                else
                {
                    // When no project is active after the wait, this is only reported in the
                    // protocol, and the method still returns true.
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFInfrastructureClientService_CreateOpenProject_CreateOpenProject____Externer_Projektkontext___0____Es_ist_kein_aktives_Projekt_vorhanden_, ExternalContextId));
                }
            }
            return true;
        }
        
        
        
        /// <summary>
        /// Closes the open project that matches both ids, or closes all projects when either id is
        /// Guid.Empty, and then waits for the close to finish. It always returns true.
        /// </summary>
        public bool CloseProject(Guid RepositoryGuid, Guid ProjectGuid, string ExternalProjectContext = "")
        {
            // The reset comes before publishing, so the wait below only ends on a signal raised
            // after this call.
            ProjectNewOpenWaitHandle.Reset();
            if (RepositoryGuid != Guid.Empty && ProjectGuid != Guid.Empty)
            {
                NFStructureItemViewModel ProjectViewModel = OpenStructureItems.FirstOrDefault(n => n.Repository.Id == RepositoryGuid && n.Project.Id == ProjectGuid);
                if (ProjectViewModel != null)
                {
                    EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(ProjectViewModel); 
                }
                else
                {
                    // A project that is not open counts as already closed. The method returns
                    // without waiting and leaves the handle reset.
                    return true;
                }
            }
            else
            {
                EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Publish(null); 
            }
            // This wait has no timeout, so the call blocks until the handle is set again.
            ProjectNewOpenWaitHandle.WaitOne();
            return true;
        }


        /// <summary>
        /// Deletes the active project after the user confirms. ActiveOpenStructureItemViewModel is
        /// used without a null check, so an item must be active. Returns true only when the delete
        /// finished.
        /// </summary>
        public bool DeleteActiveProject()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                ProjectManager pmgr = ActiveOpenStructureItemViewModel.ProjectManager;

                if (pmgr == null) return false;
                // The removal calls below use this captured item rather than reading the active
                // property again.
                NFStructureItemViewModel DeleteStructureViewModel = ActiveOpenStructureItemViewModel;
                INFProjectController ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
                INFDocumentClientService DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();

                // In the integrated context only the owner may delete. A project with no owner
                // context is refused as well, and so is an owner whose credential differs from the
                // current user id ignoring case.
                if (NFIntegrationContext.EIP)
                {
                    NFAuthorizationContext OwnerCtx = pmgr.ProjectModel.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                    if (OwnerCtx == null || !OwnerCtx.Credential.Equals(NFIntegrationContext.EipContextMyUserId, StringComparison.InvariantCultureIgnoreCase))
                    {
                        ShowMessageBox("Dies ist ein freigegebenes Projekt eines anderen Benutzers. Es kann nur durch den Besitzer/Ersteller des Projektes gelöscht werden.",
                                        Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
                                        NFMessageBoxButton.OK,
                                        NFMessageBoxImage.Information); 
                        return false;
                    }
                }

                // A single-file project needs two Yes answers. Both dialogs default to No, and any
                // No returns false.
                if (ActiveOpenStructureItemViewModel.Repository.SingleProjectFile)
                {
                    if (ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_2, pmgr.ProjectModel.Title),
                                    Strings.NFRepositoryItemViewModel_OnDeleteProject_Erste_Sicherheitsabfrage,
                                    NFMessageBoxButton.YesNo,
                                    NFMessageBoxImage.Warning,
                                    NFMessageBoxResult.No) == NFMessageBoxResult.Yes)
                    {
                        NFMessageBoxResult SafeYN = ShowMessageBox(
                                    string.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_3, pmgr.ProjectModel.Title),
                                    Strings.NFRepositoryItemViewModel_OnDeleteProject_Zweite_und_letzte_Sicherheitsabfrage,
                                    NFMessageBoxButton.YesNo,
                                    NFMessageBoxImage.Stop,
                                    NFMessageBoxResult.No);
                        if (SafeYN == NFMessageBoxResult.Yes)
                        {
                            // All projects are closed before the virtual repository and the
                            // project file are removed.
                            ProjectController.CloseAllProjects();
                            Mouse.OverrideCursor = Cursors.Wait;
                            // Repository and document instances are dropped only when the virtual
                            // repository was removed. The file and directory are deleted in either
                            // case.
                            if (SystemService.RemoveVirtualRepository(DeleteStructureViewModel.Engine.EndpointNamePostfix, DeleteStructureViewModel.Repository))
                            {
                                RepositoryService.RemoveRepositoryInstance(DeleteStructureViewModel.Engine.EndpointNamePostfix, DeleteStructureViewModel.Repository.Id);
                                DocumentClientService.RemoveRepositoryInstance(DeleteStructureViewModel.Engine.EndpointNamePostfix, DeleteStructureViewModel.Repository.Id);
                            }
                            string FileName = ActiveOpenStructureItemViewModel.Repository.ConnectionStringRepository;
                            Elvobex.Tools.NFSystemTools.DeleteLockedFile(FileName, 2000);
                            ZlpFileInfo ProjectFile = new ZlpFileInfo(FileName);
                            try
                            {
                                // The whole directory that holds the project file is deleted
                                // recursively, not just the file.
                                ZlpIOHelper.DeleteDirectory(ProjectFile.DirectoryName, true);
                                Mouse.OverrideCursor = null; 
                                ShowMessageBox(string.Format("Das Projekt '{0}' wurde erfolgreich gelöscht.", ProjectFile.Name),
                                        Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
                                        NFMessageBoxButton.OK,
                                        NFMessageBoxImage.Information);
                            }
                            catch (Exception ex)
                            {
                                // The wait cursor is cleared in both the success path and the
                                // error path before a message is shown.
                                Mouse.OverrideCursor = null;
                                ShowMessageBox(string.Format("Bei dem Versuch, das Projekt '{0}' zu löschen, ist ein Fehler aufgetreten:\n\n{1}", ProjectFile.Name,  ex.Message),
                                               "Elvobex Manager",
                                        NFMessageBoxButton.OK,
                                        NFMessageBoxImage.Error);
                               return false;
                            }
                            return true;
                        }
                    }
                    return false;
                }
                // A multi-file project is deleted through the project controller, using a new view
                // model that carries only the engine, the repository and the project manager. The
                // controller's result is returned as it is.
                NFStructureItemViewModel structureItemViewModel = new NFStructureItemViewModel
                {
                    Engine = ActiveOpenStructureItemViewModel.Engine,
                    Repository = ActiveOpenStructureItemViewModel.Repository,
                    ProjectManager = pmgr
                };
                if (ProjectController.DeleteProject(structureItemViewModel, false))
                {
                    return true;
                }
                return false; 
            }
        }
        // Ändert den Projektbesitzer eines Projektes, das über einen externen Projektkontext (ExternalContextId) verfügbar ist.
        // RepositoryId: Der Projektspeicher kann als Guid String oder als Pfadname übergeben werden.
        public int ChangeProjectOwner(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, 
                                        string OldUserId, string OldGroupId, string NewUserId, string NewGroupId, string NewUserName, string NewGroupName)
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                // Both user ids are required and must differ ignoring case. Group ids are not
                // compared, so the same user moving to another group is rejected.
                if (string.IsNullOrWhiteSpace(OldUserId) || string.IsNullOrWhiteSpace(NewUserId) || OldUserId.Equals(NewUserId, StringComparison.InvariantCultureIgnoreCase))
                {
                    return (int)NFComMethodResultCode.ErrorInvalidParameters;
                }
                INFProjectController ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
                INFDocumentClientService DocumentClientService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
                NFComMethodResultCode ResultCode = NFComMethodResultCode.Ok;
                string OldGroupAndUserId = string.IsNullOrWhiteSpace(OldGroupId) ? OldUserId : OldGroupId + @"\" + OldUserId;
                string NewGroupAndUserId = string.IsNullOrWhiteSpace(NewGroupId) ? NewUserId : NewGroupId + @"\" + NewUserId;
                string NewSubject = string.IsNullOrWhiteSpace(NewGroupName) ? NewUserName : string.Format("{0} ({1})", NewUserName, NewGroupName);
                // With no external context id nothing is changed, and Ok is returned.
                if (!string.IsNullOrWhiteSpace(ExternalContextId))
                {
                    if (Elvobex.Tools.NFSystemTools.IsValidFilename(RepositoryId, true, true))
                    {
                        // The context id and both user ids become path segments, so they are first
                        // made compatible with file system names.
                        string SafeContextPath = Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(ExternalContextId, false);
                        string SafeOldUserPath = Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(OldUserId, false);
                        string SafeNewUserPath = Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(NewUserId, false);
                        // The file-based route needs the "$Localhost" engine. Without it the
                        // result is HandOverLocalEngineMissing.
                        var LocalEngine = AccessibleEngines.FirstOrDefault(e => e.EndpointNamePostfix.Equals("$Localhost", StringComparison.InvariantCultureIgnoreCase));
                        if (LocalEngine != null)
                        {
                            // When the integration flag is off, nothing happens on this route, and
                            // Ok is returned.
                            if (NFIntegrationContext.EIP)
                            {
                                NFRepository FoundVirtualRepository = null;
                                List<string> RepoOldPathParts = new List<string>() { RepositoryId, SafeContextPath };
                                if (!string.IsNullOrWhiteSpace(SafeOldUserPath)) RepoOldPathParts.Add(SafeOldUserPath);
                                string RepoOldPathName = ZlpPathHelper.Combine(RepoOldPathParts.ToArray());
                                List<string> RepoNewPathParts = new List<string>() { RepositoryId, SafeContextPath };
                                if (!string.IsNullOrWhiteSpace(SafeNewUserPath)) RepoNewPathParts.Add(SafeNewUserPath);
                                string RepoNewPathName = ZlpPathHelper.Combine(RepoNewPathParts.ToArray());
                                // An existing target directory is reported before anything is
                                // moved, so the old directory stays where it is.
                                if (ZlpIOHelper.DirectoryExists(RepoNewPathName))
                                {
                                    return (int)NFComMethodResultCode.HandOverTargetProjectAlreadyExists;
                                }
                                try
                                {	// Try to move the project directory.
                                    ZlpIOHelper.MoveDirectory(RepoOldPathName, RepoNewPathName, false);
                                }
                                catch (System.Security.SecurityException)
                                {
                                    // Each failure of the move is mapped to its own result code,
                                    // and no later step runs.
                                    return (int)NFComMethodResultCode.HandOverSecurityException;
                                }
                                catch (IOException)
                                {
                                    return (int)NFComMethodResultCode.HandOverIOException;
                                }
                                catch (System.Exception)
                                {
                                    return (int)NFComMethodResultCode.HandOverUnexptectedException;
                                }

                                // After the move, the project file is expected in the new
                                // directory, named after the context segment with the ".nfdat"
                                // extension.
                                string ProjectFilename = ZlpPathHelper.Combine(RepoNewPathName, SafeContextPath + ".nfdat");
                                if (ZlpIOHelper.FileExists(ProjectFilename))
                                {
                                    // PrepareProjectAsFile runs on the UI dispatcher, and this
                                    // thread waits for it, so FoundVirtualRepository is set before
                                    // it is read below.
                                    GetUiDispatcher().BeginInvoke(new Action(() =>
                                    {
                                        FoundVirtualRepository = ProjectController.PrepareProjectAsFile(LocalEngine.EndpointNamePostfix, ProjectFilename);
                                    })).Wait();

                                    // When preparing gives null, the owner is not changed, and the
                                    // result stays Ok.
                                    if (FoundVirtualRepository != null)
                                    {
                                        NFProject ProjectModel = RepositoryService.GetProjects(LocalEngine.EndpointNamePostfix, FoundVirtualRepository.Id).FirstOrDefault();
                                        if (ProjectModel != null)
                                        {
                                            // Only an owner context holding the old credential is
                                            // rewritten. The new credential and subject are marked
                                            // modified together with the project, so the save
                                            // writes them.
                                            NFAuthorizationContext OwnerAuthCtx = ProjectModel.AuthorizationContexts.FirstOrDefault(n =>
                                                                                        n.Credential.Equals(OldGroupAndUserId, StringComparison.InvariantCultureIgnoreCase) && n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                                            if (OwnerAuthCtx != null)
                                            {
                                                OwnerAuthCtx.Credential = NewGroupAndUserId;
                                                OwnerAuthCtx.Subject = NewSubject;
                                                OwnerAuthCtx.Modified(true);
                                                ProjectModel.Modified(true);
                                                RepositoryService.SaveProject(LocalEngine.EndpointNamePostfix, FoundVirtualRepository.Id, ProjectModel, false, false, false, false);
                                            }
                                            else
                                            {
                                                ResultCode = NFComMethodResultCode.HandOverCurrentUserNotProjectOwner;
                                            }
                                        }
                                        // The temporary virtual repository is removed whether or
                                        // not the owner was found. Its repository and document
                                        // instances are dropped only when that removal succeeds.
                                        if (SystemService.RemoveVirtualRepository(LocalEngine.EndpointNamePostfix, FoundVirtualRepository))
                                        {
                                            RepositoryService.RemoveRepositoryInstance(LocalEngine.EndpointNamePostfix, FoundVirtualRepository.Id);
                                            DocumentClientService.RemoveRepositoryInstance(LocalEngine.EndpointNamePostfix, FoundVirtualRepository.Id);
                                        }
                                    }
                                }
                                else
                                {
                                    // At this point the directory has already been moved. It is
                                    // not moved back when the project file is missing.
                                    ResultCode = NFComMethodResultCode.HandOverMovedTargetProjectMissing;
                                }
                            }
                        }
                        else
                        {
                            ResultCode = NFComMethodResultCode.HandOverLocalEngineMissing;
                        }
                    }
                    else    // No path, retrieve main repository
                    {
                        // Route for a main repository: RepositoryId is parsed as a Guid and looked
                        // up among the accessible repositories.
                        Guid RepositoryGuid = Guid.Empty;
                        NFRepository RepositoryModel = null;
                        if (!string.IsNullOrWhiteSpace(RepositoryId))
                        {
                            try
                            {
                                // A string that does not parse leaves RepositoryGuid empty and
                                // RepositoryModel null, so the check below returns
                                // ProjCtxTargetProjectNotFound.
                                RepositoryGuid = new Guid(RepositoryId);    //if invalid Guid exception
                                RepositoryModel = AccessibleRepositorys.FirstOrDefault(n => n.Id == RepositoryGuid);
                            }
                            catch (Exception)
                            {
                                //No guid, ignore
                            }
                        }
                        else
                        {
                            //No RepoId, new owner should not change a eventually open single file project. Select multi file project 
                            NFRepository MultiFileRepo = AccessibleRepositorys.FirstOrDefault(n => !n.RepositoryType.Equals("SingleProjectFileSqLite", StringComparison.InvariantCultureIgnoreCase));
                            if (MultiFileRepo != null)
                            {
                                RepositoryModel = MultiFileRepo;
                                RepositoryGuid = MultiFileRepo.Id;
                            }
                            else
                            {
                                // No multi file repository available
                                return (int)NFComMethodResultCode.ProjCtxNoMultiFileRepoOpen;
                            }
                        }

                        // This also catches a valid Guid that does not belong to any accessible
                        // repository.
                        if (RepositoryGuid == Guid.Empty || RepositoryModel == null) return (int)NFComMethodResultCode.ProjCtxTargetProjectNotFound;

                        // Changing the project owner/lock property is only supported for integrated systems.
                        if (NFIntegrationContext.EIP)
                        {
                            // Every project whose ExternalId1 matches the context id ignoring case
                            // is a candidate. Only the first one whose owner holds the old
                            // credential is updated and saved, and then the loop stops.
                            var FoundProjects = RepositoryService.GetProjects(RepositoryModel.EnginePostfix, RepositoryModel.Id).Where(n => n.ExternalId1 != null && n.ExternalId1.Equals(ExternalContextId, StringComparison.InvariantCultureIgnoreCase));
                            bool FoundOwner = false;
                            foreach (var ContextProject in FoundProjects)
                            {
                                NFAuthorizationContext OwnerAuthCtx = ContextProject.AuthorizationContexts.FirstOrDefault(n => 
                                                                            n.Credential.Equals(OldGroupAndUserId, StringComparison.InvariantCultureIgnoreCase) && n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                                if (OwnerAuthCtx != null)
                                {
                                    OwnerAuthCtx.Credential = NewGroupAndUserId;
                                    OwnerAuthCtx.Subject = NewSubject;
                                    OwnerAuthCtx.Modified(true);
                                    ContextProject.Modified(true);
                                    RepositoryService.SaveProject(RepositoryModel.EnginePostfix, RepositoryModel.Id, ContextProject, false, false, false, false);
                                    FoundOwner = true;
                                    break;
                                }
                            }
                            // No matching owner in any candidate, including when there were no
                            // candidates, gives HandOverCurrentUserNotProjectOwner.
                            if (!FoundOwner) ResultCode = NFComMethodResultCode.HandOverCurrentUserNotProjectOwner;
                        }
                    }
                }
                // Every path that did not return early ends here, with Ok unless a step above set
                // another code.
                return (int) ResultCode;
            }
            
        }


        #endregion

    }
}

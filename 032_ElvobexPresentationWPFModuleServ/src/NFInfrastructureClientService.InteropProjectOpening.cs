using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.IO;
using System.Linq;
using System.Threading;
using JetBrains.Annotations;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using MELTETIX.Common.Infrastructure;
using ZetaLongPaths;
using Repository = Elvobex.Common.NFRepository;


namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// The infrastructure client service.
    /// </summary>
    public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
    {
        #region Override base functions
        /// <summary>
        /// Creates, or opens if already exists, a project in given repository. If this function is executed for the first time for a number of different id combinations, the repository service must be told through <code>ExternalIdType</code> what the id combinations mean. This function is implemented for the purpose of interoperability with other software.
        /// </summary>
        /// <param name="RepositoryId">The repository guid, required.</param>
        /// <param name="ProjectId">The project guid, optional.</param>
        /// <param name="ExternalContextId">External Id, for instance a guid of an object in an external software or a customer identification number.</param>
        /// <param name="ExternalContextString">Additional info, for instance the display name of an object in an external software.</param>
        /// <param name="Name">The new project name, if not specified will take ExternalContextString.</param>
        /// <param name="SingleProjectMode">If set to <code>true</code> will close all open projects except this one.</param>
        /// <param name="ProjectTemplate">Guid, path or relative path of a standard project in repository, will be duplicated for the new project. If a path or relative path was specified, the dataset in nfdat format must be in the <code>FilesBasePath</code> (or default path if <code>FilesBasePath</code> was not set)/<code>RepositoryId</code>, else in the repository folder of the NFRM installation directory.</param>
        /// <param name="FilesInFilesystem">Prompts whether project files are stored in the filesystem.</param>
        /// <param name="FilesBasePath">If files are in the filesystem, the project files are stored beneath this path, else beneath the GUID of the project folder within the repository folder of the NFRM installation directory. If the id of a data source file is just a simple file(s)name, the datasource file is expected to be in the project folder. Leading slash (<code>/</code>) denotes the current drive (usually the drive, where NFRM is installed) or, if UNC path was specified, the current share.</param>
        /// <param name="NewProjectId">GUID of the created project.</param>
        /// <param name="AccessStatus">"PRIVATE" or "SHARED", depending on whether the project is shared with other users.</param>
        /// <param name="OwnerId">Id of the owner of the project.</param>
        /// <returns>Error code. errorcode >= 0 = Successful, errorcode &lt; 0 = Error.</returns>
        /// <remarks>The special character <code>#</code> in <code>ExternalContextId</code> will be translated to <code>$hash;</code> and <code>$</code> to <code>$dollar;</code>If this function is executed for the first time for the given combination of repository id and project dataset file, but no external id (= external context) has been explicitly provided for that repository id yet, one must call <code>INFRepositoryServiceClient.SetExternalIdType</code> or <code>INFClientService.SetExternalIdType</code> beforehand.</remarks>
        [ContractVerification(false)]
        public int CreateOpenProject([NotNull]string RepositoryId, string ProjectId, [NotNull]string ExternalContextId, [NotNull]string ExternalContextString, string Name, bool SingleProjectMode, string ProjectTemplate, bool FilesInFilesystem, string FilesBasePath, string UserId, string GroupId, string UserName, string GroupName, bool ShowSharedProjects, out string NewProjectId, out string AccessStatus, out string OwnerId)
        {
            // The out values start empty so that every early return leaves them defined.
            // NewProjectId is filled only when the method reaches its end. AccessStatus and
            // OwnerId are filled only where the EIP user branches decide them, so on the other
            // paths they stay empty even on success.
            NewProjectId = string.Empty;
            OwnerId = string.Empty;
            AccessStatus = string.Empty;

            // The using block disposes the trace scope on every exit, including the many early
            // returns below.
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                // Waits with no timeout, so the whole call stays blocked until the manager signals
                // readiness.
                ManagerReadyWaitHandle.WaitOne();
                // The wait cursor is set asynchronously on the UI dispatcher. Every exit from this
                // method posts a matching reset to null, so any new return added later must post
                // the same reset or the cursor stays busy.
                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait));

                // The three services are resolved at call time. The project controller prepares
                // virtual repositories and carries the dialog's input and result. The document
                // service is told when a virtual repository instance goes away. The region manager
                // opens the modal dialog.
                var ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
                var DocumentService = ServiceLocator.Current.GetInstance<INFDocumentClientService>();
                var RegionManager = ServiceLocator.Current.GetInstance<IRegionManager>();

                // Clears the stored EIP context before anything can fail or be cancelled, so a
                // failed or cancelled call does not leave the previous call's context in place.
                // The context is written again only after a successful open in the
                // external-context branch.
                if (Infrastructure.NFIntegrationContext.EIP)
                {
                    Infrastructure.NFIntegrationContext.EipContextRepositoryId = string.Empty;
                    Infrastructure.NFIntegrationContext.EipContextExternalContextId = string.Empty;
                    Infrastructure.NFIntegrationContext.EipContextExternalContextString = string.Empty;
                    Infrastructure.NFIntegrationContext.EipContextMyUserId = string.Empty;
                }

                // Guid.Empty marks "not yet resolved" for both guids, and the checks further down
                // rely on that marker. persistenceTargetRepository is the repository that the
                // final overload call works against.
                var ProjectGuid = Guid.Empty;
                var RepositoryGuid = Guid.Empty;
                Repository persistenceTargetRepository = null;
                // These are working copies of the file settings. The file-based branches override
                // them to store files beside the .nfdat file, and the caller's own arguments are
                // left unchanged.
                var FilesInFilesystem2 = FilesInFilesystem;
                var FilesBasePath2 = FilesBasePath;

                var GroupAndUserId = string.IsNullOrWhiteSpace(GroupId) ? UserId : GroupId + "\\" + UserId;
                var GroupAndUserName = string.IsNullOrWhiteSpace(GroupName) ? UserName : $"{UserName} ({GroupName})";

                // A non-blank ExternalContextId selects the interop mode, which binds a project to
                // an external context. Otherwise the plain create/open by repository and project
                // id further down is used.
                if (!string.IsNullOrWhiteSpace(ExternalContextId))
                {
                    var SelectedUserId = string.Empty;

                    // RepositoryId is first tried as a file system path. If
                    // NFSystemTools.IsValidFilename accepts it, it is treated as a base folder for
                    // per-context project files. Otherwise it is parsed as a repository guid in
                    // the else branch.
                    if (NFSystemTools.IsValidFilename(RepositoryId, true, true))
                    {
                        // Eingabe ist ein Dateiname, also ein Repository.

                        var FilenameNfdat = string.Empty;
                        // Both ids are made file-system compatible because they become folder and
                        // file names below. They are only used for paths; the unmodified
                        // ExternalContextId is still what goes to the overload and into the EIP
                        // context.
                        var ExternalContextId2 = NFSystemTools.MakeStringFileSystemCompatible(ExternalContextId, false, 0);
                        var UserId2 = NFSystemTools.MakeStringFileSystemCompatible(UserId, false, 0);

                        // Erzeugen virtuelles Repository.
                        var Engine = AccessibleEngines.FirstOrDefault(e => e.EndpointNamePostfix.Equals("$Localhost", StringComparison.InvariantCultureIgnoreCase));
                        // Virtual repositories are only built on the engine whose
                        // EndpointNamePostfix equals "$Localhost", compared case-insensitively. If
                        // no such engine is accessible, the method returns -2.
                        if (Engine != null)
                        {
                            Repository VirtualRepository;
                            if (!string.IsNullOrWhiteSpace(UserId2) && Infrastructure.NFIntegrationContext.EIP)
                            {
                                // EIP-Anwendung im Mehrbenutzerbetrieb.

                                var GroupUserFolders = new List<string>();
                                // ProjectsFoldersAndFiles maps an owner key to the project
                                // information shown in the dialog, and ProjectsFilesnames maps the
                                // same key to that owner's .nfdat path. Both start with an entry
                                // for the caller whose Project is null and which holds a fresh
                                // NewProjectGuid. That entry stands for "create my own project"
                                // when no own file can be read.
                                var ProjectsFoldersAndFiles = new Dictionary<string, NFUserProjectInfo>();
                                var ProjectsFilesnames = new Dictionary<string, string>();
                                // The context folder is RepositoryId combined with the sanitized
                                // context id; every user's subfolder for this context lives
                                // beneath it.
                                var ContextFolder = ZlpPathHelper.Combine(RepositoryId, ExternalContextId2);
                                ProjectsFoldersAndFiles.Add(GroupAndUserId, new NFUserProjectInfo { NewProjectGuid = Guid.NewGuid(), GroupUserId = GroupAndUserId, GroupUserName = GroupAndUserName });
                                ProjectsFilesnames.Add(GroupAndUserId, ZlpPathHelper.Combine(ContextFolder, UserId2, ExternalContextId2 + ".nfdat"));
                                // Shared projects are only searched when the context folder
                                // already exists. On a first call for a context, only the caller's
                                // starting entry remains.
                                if (ZlpIOHelper.DirectoryExists(ContextFolder))
                                {
                                    // Gemeinschaftsprojekte zusammenstellen.

                                    var Directories = ZlpIOHelper.GetDirectories(ContextFolder, "*", SearchOption.TopDirectoryOnly);
                                    foreach (var Directory in Directories)
                                    {
                                        if (ZlpIOHelper.FileExists(ZlpPathHelper.Combine(Directory.FullName, ExternalContextId2 + ".nfdat")))
                                        {
                                            var SplittedDirectory = Directory.FullName.Split(new[] { ZlpPathHelper.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);
                                            if (SplittedDirectory.Any() && !string.IsNullOrWhiteSpace(SplittedDirectory.Last())) GroupUserFolders.Add(SplittedDirectory.Last());
                                        }
                                    }

                                    foreach (var GroupUserFolder in GroupUserFolders)
                                    {
                                        Repository FoundVirtualRepository;
                                        // The path is rebuilt from the folder name so that it
                                        // matches the layout used for the caller's own file.
                                        var ProjectFilename = ZlpPathHelper.Combine(ContextFolder, GroupUserFolder, ExternalContextId2 + ".nfdat");
                                        if (ZlpIOHelper.FileExists(ProjectFilename))
                                        {
                                            FoundVirtualRepository = null;
                                            // The local is reset before the dispatch so that a
                                            // failed prepare leaves null. The lambda assigns the
                                            // captured local on the UI thread, and Wait ensures
                                            // that assignment has happened before the value is
                                            // tested.
                                            GetUiDispatcher().BeginInvoke((Action)(() => { FoundVirtualRepository = ProjectController.PrepareProjectAsFile(Engine.EndpointNamePostfix, ProjectFilename); })).Wait();
                                            if (FoundVirtualRepository != null)
                                            {
                                                // Virtuelles Repository auffuellen

                                                var FoundProject = RepositoryService.GetProjects(Engine.EndpointNamePostfix, FoundVirtualRepository.Id).FirstOrDefault();
                                                if (FoundProject != null)
                                                {
                                                    // An owner entry whose credential equals the
                                                    // caller's combined id marks the file as the
                                                    // caller's own. That file then replaces the starting
                                                    // entry, so the caller's key now carries a real
                                                    // Project and no NewProjectGuid.
                                                    var AuthorizationContext = FoundProject.AuthorizationContexts.FirstOrDefault(n => n.Credential.Equals(GroupAndUserId, StringComparison.InvariantCultureIgnoreCase) && n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                                                    if (AuthorizationContext != null)
                                                    {
                                                        // Projektdatei gehoert dem anfragenden Benutzer, das Projekt wird also NICHT als Gemeinschaftsprojekt eingetragen.

                                                        if (ProjectsFoldersAndFiles.ContainsKey(GroupAndUserId)) ProjectsFoldersAndFiles.Remove(GroupAndUserId);
                                                        ProjectsFoldersAndFiles.Add(GroupAndUserId, new NFUserProjectInfo { Project = FoundProject.DeepClone(), GroupUserId = GroupAndUserId, GroupUserName = GroupAndUserName });
                                                        continue;
                                                    }
                                                    else if (ShowSharedProjects)
                                                    {
                                                        // Another owner's file is listed only when shared
                                                        // projects are requested and some "guest" entry has
                                                        // the lowest bit of AllowedOperations set. The entry
                                                        // is then keyed by the owner's credential, and its
                                                        // display name falls back to the credential when
                                                        // Subject is blank.
                                                        AuthorizationContext = FoundProject.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase) && (n.AllowedOperations & 1) != 0);
                                                        if (AuthorizationContext != null)
                                                        {
                                                            // Projektdatei wurde mit anderem Benutzer geteilt und Anzeige von Gemeinschaftsprojekten ist gewuenscht, das Projekt wird also als Gemeinschaftsprojekt eingetragen.

                                                            AuthorizationContext = FoundProject.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                                                            if (AuthorizationContext != null)
                                                            {
                                                                // Dictionary.Add throws ArgumentException if a
                                                                // second folder reports an owner credential that is
                                                                // already a key. The file name recorded for it is
                                                                // the same path that was just opened.
                                                                ProjectsFoldersAndFiles.Add(AuthorizationContext.Credential, new NFUserProjectInfo { Project = FoundProject.DeepClone(), GroupUserId = AuthorizationContext.Credential, GroupUserName = string.IsNullOrWhiteSpace(AuthorizationContext.Subject) ? AuthorizationContext.Credential : AuthorizationContext.Subject });
                                                                ProjectsFilesnames.Add(AuthorizationContext.Credential, ZlpPathHelper.Combine(ContextFolder, GroupUserFolder, ExternalContextId2 + ".nfdat"));
                                                            }
                                                        }
                                                    }
                                                }

                                                // Virtuelles Repository entsorgen.

                                                if (SystemService.RemoveVirtualRepository(Engine.EndpointNamePostfix, FoundVirtualRepository))
                                                {
                                                    RepositoryService.RemoveRepositoryInstance(Engine.EndpointNamePostfix, FoundVirtualRepository.Id);
                                                    DocumentService.RemoveRepositoryInstance(Engine.EndpointNamePostfix, FoundVirtualRepository.Id);
                                                }
                                            }
                                        }
                                    }
                                }

                                // A single entry under the caller's own key means there is nothing
                                // to choose between. Shared projects were either absent or not
                                // requested, so no dialog is shown and the caller's own file path
                                // is used.
                                if (ProjectsFoldersAndFiles.Count == 1 && ProjectsFoldersAndFiles.First().Key.Equals(GroupAndUserId, StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Nur eigene Datei gefunden.

                                    SelectedUserId = ProjectsFoldersAndFiles.First().Key;
                                    FilenameNfdat = ProjectsFilesnames.First().Value;
                                    // If no own file could be read, the project is reported as
                                    // "PRIVATE". For an existing own file, it is "SHARED" when
                                    // some guest entry has the lowest AllowedOperations bit set,
                                    // and "PRIVATE" otherwise.
                                    if (ProjectsFoldersAndFiles.First().Value.Project == null)
                                    {
                                        ProjectGuid = Guid.NewGuid(); // Hier koennte man alternativ auch die Datei oeffnen und die Guid ablesen usw.
                                        AccessStatus = "PRIVATE";
                                    }
                                    else
                                    {
                                        ProjectGuid = ProjectsFoldersAndFiles.First().Value.Project.Id;
                                        var AuthorizationContext = ProjectsFoldersAndFiles.First().Value.Project.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase) && (n.AllowedOperations & 1) != 0);
                                        AccessStatus = AuthorizationContext != null ? "SHARED" : "PRIVATE";
                                    }
                                    OwnerId = GroupAndUserId;
                                }
                                else
                                {
                                    // With more than one entry, the dialog input is placed on the
                                    // shared project controller. The list is cleared first so that
                                    // entries from an earlier call do not remain. Only entries
                                    // with a real Project are offered, and the caller's own new
                                    // project stays available through the dialog's create choice.
                                    ProjectController.CreateOpenUserProjectExternalProjectContext = ExternalContextString;
                                    ProjectController.CreateOpenUserProjectProjectName = Name;
                                    ProjectController.CreateOpenUserProjectMyUserId = GroupAndUserId;
                                    ProjectController.CreateOpenUserProjectUserInfos.Clear();
                                    foreach (var UserInfo in ProjectsFoldersAndFiles.Keys)
                                    {
                                        if (ProjectsFoldersAndFiles[UserInfo].Project != null) ProjectController.CreateOpenUserProjectUserInfos.Add(ProjectsFoldersAndFiles[UserInfo].DeepClone());
                                    }

                                    // Runs the navigation to the modal dialog on the UI thread and
                                    // keeps the normal cursor while the dialog is requested. The
                                    // result flags are read straight after this dispatched call
                                    // has completed.
                                    GetUiDispatcher().BeginInvoke((Action)(() =>
                                    {
                                        System.Windows.Input.Mouse.OverrideCursor = null;
                                        RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFCreateOpenUserProjectView", UriKind.Relative));
                                        System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                                    })).Wait();

                                    // Create is checked before Open, so if both flags are set a
                                    // new project is created. The new project is owned by the
                                    // caller and stored at the caller's own path, with a fresh
                                    // guid and status "PRIVATE".
                                    if (ProjectController.CreateOpenUserProjectCreate)
                                    {
                                        SelectedUserId = GroupAndUserId;
                                        FilenameNfdat = ProjectsFilesnames[SelectedUserId];
                                        ProjectGuid = Guid.NewGuid();
                                        OwnerId = GroupAndUserId;
                                        AccessStatus = "PRIVATE";
                                    }
                                    else if (ProjectController.CreateOpenUserProjectOpen)
                                    {
                                        // Open takes the key selected in the dialog. That key must
                                        // exist in both dictionaries or the indexer throws
                                        // KeyNotFoundException. For a shared project, OwnerId
                                        // becomes the other owner's credential.
                                        SelectedUserId = ProjectController.CreateOpenUserProjectSelectedUserId;
                                        FilenameNfdat = ProjectsFilesnames[SelectedUserId];
                                        ProjectGuid = ProjectsFoldersAndFiles[SelectedUserId].Project.Id;
                                        OwnerId = ProjectController.CreateOpenUserProjectSelectedUserId;
                                        var AuthorizationContext = ProjectsFoldersAndFiles[SelectedUserId].Project.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase) && (n.AllowedOperations & 1) != 0);
                                        AccessStatus = AuthorizationContext != null ? "SHARED" : "PRIVATE";
                                    }
                                    else
                                    {
                                        // If neither flag is set, the dialog counts as cancelled.
                                        // The method returns 0, the same code as success, with
                                        // NewProjectId left empty, so callers tell a cancel apart
                                        // by the empty id.
                                        GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                        return 0;
                                    }
                                }
                            }
                            else
                            {
                                // EIP-Anwendung im Einzelbenutzerbetrieb oder ohne EIP.

                                FilenameNfdat = ZlpPathHelper.Combine(RepositoryId, ExternalContextId2, ExternalContextId2 + ".nfdat");
                            }

                            VirtualRepository = null;
                            // Opens the chosen .nfdat file as a virtual repository on the UI
                            // thread, which becomes the target repository. A null result makes the
                            // method return -1.
                            GetUiDispatcher().BeginInvoke((Action)(() => { VirtualRepository = ProjectController.PrepareProjectAsFile(Engine.EndpointNamePostfix, FilenameNfdat); })).Wait();
                            if (VirtualRepository != null)
                            {
                                persistenceTargetRepository = VirtualRepository;
                                RepositoryGuid = VirtualRepository.Id;
                                // The base folder is created if it is missing, so a first call for
                                // a new location can succeed.
                                if (!ZlpIOHelper.DirectoryExists(RepositoryId))
                                {
                                    ZlpIOHelper.CreateDirectory(RepositoryId);
                                }

                                // Projekt finden bzw. neue Guid setzen.

                                var FoundProject = RepositoryService.GetProjects(persistenceTargetRepository.EnginePostfix, persistenceTargetRepository.Id).FirstOrDefault();
                                // The project guid is taken from the first project inside the
                                // prepared file, or is newly created when the file holds none yet.
                                // Because of this, whatever guid the steps above produced is
                                // replaced by the file's actual contents.
                                if (FoundProject != null)
                                {
                                    ProjectGuid = FoundProject.Id;
                                }
                                else
                                {
                                    ProjectGuid = Guid.NewGuid();
                                }
                            }
                            else
                            {
                                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                return -1;
                            }
                        }
                        else
                        {
                            GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                            return -2;
                        }

                        FilesInFilesystem2 = true;
                        FilesBasePath2 = new ZlpFileInfo(FilenameNfdat).DirectoryName;
                    }
                    else
                    {
                        // With a guid in RepositoryId: text that cannot be parsed returns -13,
                        // having no accessible repository at all returns -14, and a guid that
                        // matches no accessible repository returns -4.
                        if (!string.IsNullOrWhiteSpace(RepositoryId))
                        {
                            try
                            {
                                RepositoryGuid = new Guid(RepositoryId);
                            }
                            catch (Exception)
                            {
                                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                return -13;
                            }

                            // check for RepositoryGuid
                            if (!AccessibleRepositorys.Any())
                            {
                                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                return -14;
                            }

                            persistenceTargetRepository = AccessibleRepositorys.FirstOrDefault(n => n.Id == RepositoryGuid);
                            if (persistenceTargetRepository == null)
                            {
                                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                return -4;
                            }
                        }
                        else
                        {
                            // With a blank RepositoryId, the first accessible repository whose
                            // RepositoryType is not "SingleProjectFileSqLite" is used. If there is
                            // none, the method returns -3.
                            var FoundRepository = AccessibleRepositorys.FirstOrDefault(n => !n.RepositoryType.Equals("SingleProjectFileSqLite", StringComparison.InvariantCultureIgnoreCase));
                            if (FoundRepository != null)
                            {
                                persistenceTargetRepository = FoundRepository;
                                RepositoryGuid = FoundRepository.Id;
                            }
                            else
                            {
                                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                return -3;
                            }
                        }

                        // persistenceTargetRepository existiert

                        // Find existing projects.
                        var ProjectsFoldersAndFiles = new Dictionary<string, NFUserProjectInfo>();
                        if (!string.IsNullOrWhiteSpace(UserId) && Infrastructure.NFIntegrationContext.EIP)
                        {
                            // Collects the projects whose ExternalId1 matches the context
                            // case-insensitively, oldest first by CreatedOn. Because of the
                            // ContainsKey guards, the oldest own project wins, and at most one
                            // shared project per owner is listed.
                            var FoundProjects = RepositoryService.GetProjects(persistenceTargetRepository.EnginePostfix, persistenceTargetRepository.Id).Where(n => n.ExternalId1 != null && n.ExternalId1.Equals(ExternalContextId, StringComparison.InvariantCultureIgnoreCase)).OrderBy(n => n.CreatedOn);

                            foreach (var FoundProject in FoundProjects)
                            {
                                var AuthorizationContext = FoundProject.AuthorizationContexts.FirstOrDefault(n => n.Credential.Equals(GroupAndUserId, StringComparison.InvariantCultureIgnoreCase) && n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                                if (AuthorizationContext != null && !ProjectsFoldersAndFiles.ContainsKey(GroupAndUserId))
                                {
                                    // Projektdatenbank gehoert dem anfragenden Benutzer, das Projekt wird also NICHT als Gemeinschaftsprojekt eingetragen.
                                    ProjectsFoldersAndFiles.Add(GroupAndUserId, new NFUserProjectInfo { Project = FoundProject.DeepClone(), GroupUserId = GroupAndUserId, GroupUserName = GroupAndUserName });
                                }
                                else if (ShowSharedProjects)
                                {
                                    AuthorizationContext = FoundProject.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase) && (n.AllowedOperations & 1) != 0);
                                    if (AuthorizationContext != null)
                                    {
                                        AuthorizationContext = FoundProject.AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase));
                                        if (AuthorizationContext != null && !ProjectsFoldersAndFiles.ContainsKey(AuthorizationContext.Credential))
                                        {
                                            // Projektdatei wurde mit anderem Benutzer geteilt und Anzeige von Gemeinschaftsprojekten ist gewuenscht, das Projekt wird also als Gemeinschaftsprojekt eingetragen.
                                            ProjectsFoldersAndFiles.Add(AuthorizationContext.Credential, new NFUserProjectInfo { Project = FoundProject.DeepClone(), GroupUserId = AuthorizationContext.Credential, GroupUserName = string.IsNullOrWhiteSpace(AuthorizationContext.Subject) ? AuthorizationContext.Credential : AuthorizationContext.Subject });
                                        }
                                    }
                                }
                            }

                            // If no project matched, the caller's starting entry with a fresh
                            // NewProjectGuid is added, and the caller gets a new private project
                            // without a dialog.
                            if (!ProjectsFoldersAndFiles.Any())
                            {
                                // Es gab noch kein Projekt.

                                ProjectsFoldersAndFiles.Add(GroupAndUserId, new NFUserProjectInfo { NewProjectGuid = Guid.NewGuid(), GroupUserId = GroupAndUserId, GroupUserName = GroupAndUserName });
                            }

                            if (ProjectsFoldersAndFiles.Count == 1 && ProjectsFoldersAndFiles.First().Key.Equals(GroupAndUserId, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Nur eigene Datei gefunden.
                                SelectedUserId = ProjectsFoldersAndFiles.First().Key;
                                // For the caller's own single entry, the fresh guid is used when
                                // it was set and the existing project's id otherwise. In this
                                // branch the status is always reported as "PRIVATE".
                                if (ProjectsFoldersAndFiles.First().Value.NewProjectGuid != Guid.Empty)
                                {
                                    ProjectGuid = ProjectsFoldersAndFiles.First().Value.NewProjectGuid;
                                }
                                else
                                {
                                    if (ProjectsFoldersAndFiles.First().Value.Project != null)
                                    {
                                        ProjectGuid = ProjectsFoldersAndFiles.First().Value.Project.Id;
                                    }
                                }
                                OwnerId = GroupAndUserId;
                                AccessStatus = "PRIVATE";
                            }
                            else
                            {
                                // Every entry offered here holds a found project, because the
                                // starting entry is only added when nothing was found. The dialog
                                // therefore lists the caller's oldest own project and the shared
                                // projects.
                                ProjectController.CreateOpenUserProjectExternalProjectContext = ExternalContextString;
                                ProjectController.CreateOpenUserProjectProjectName = Name;
                                ProjectController.CreateOpenUserProjectMyUserId = GroupAndUserId;
                                ProjectController.CreateOpenUserProjectUserInfos.Clear();
                                foreach (var UserInfo in ProjectsFoldersAndFiles.Keys)
                                {
                                    ProjectController.CreateOpenUserProjectUserInfos.Add(ProjectsFoldersAndFiles[UserInfo].DeepClone());
                                }

                                GetUiDispatcher().BeginInvoke((Action)(() =>
                                {
                                    System.Windows.Input.Mouse.OverrideCursor = null;
                                    RegionManager.RequestNavigate("ModalDialogRegion", new Uri("/NFCreateOpenUserProjectView", UriKind.Relative));
                                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                                })).Wait();

                                // Create makes a new project in this repository with a fresh guid,
                                // owned by the caller and reported as "PRIVATE".
                                if (ProjectController.CreateOpenUserProjectCreate)
                                {
                                    SelectedUserId = GroupAndUserId;
                                    ProjectGuid = Guid.NewGuid();
                                    OwnerId = GroupAndUserId;
                                    AccessStatus = "PRIVATE";
                                }
                                else if (ProjectController.CreateOpenUserProjectOpen)
                                {
                                    // Open reports the selected key as owner. It reads the access
                                    // status from the found project whose Id equals the selected
                                    // project's id, and First finds it because the entry came from
                                    // that same sequence.
                                    SelectedUserId = ProjectController.CreateOpenUserProjectSelectedUserId;
                                    ProjectGuid = ProjectsFoldersAndFiles[SelectedUserId].Project.Id;
                                    OwnerId = ProjectController.CreateOpenUserProjectSelectedUserId;
                                    var AuthorizationContext = FoundProjects.First(n => n.Id == ProjectGuid).AuthorizationContexts.FirstOrDefault(n => n.Role.Equals("guest", StringComparison.InvariantCultureIgnoreCase) && (n.AllowedOperations & 1) != 0);
                                    AccessStatus = AuthorizationContext != null ? "SHARED" : "PRIVATE";
                                }
                                else
                                {
                                    // A dialog with neither flag set counts as cancelled and
                                    // returns 0 with an empty NewProjectId.
                                    GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                    return 0;
                                }
                            }
                        }
                        else
                        {
                            // EIP-Anwendung im Einzelbenutzerbetrieb oder ohne EIP.

                            // Projekt finden bzw. neue Guid setzen.
                            var FoundProject = RepositoryService.GetProjects(persistenceTargetRepository.EnginePostfix, persistenceTargetRepository.Id).FirstOrDefault(n => n.ExternalId1 != null && n.ExternalId1.Equals(ExternalContextId, StringComparison.InvariantCultureIgnoreCase));
                            // Without EIP or a user id, the first project bound to the same
                            // context is reused, so repeated calls for one context reopen the same
                            // project instead of creating new ones.
                            if (FoundProject != null)
                            {
                                ProjectGuid = FoundProject.Id;
                            }
                            else
                            {
                                ProjectGuid = Guid.NewGuid();
                            }
                        }
                    }

                    // Shared guard for both external-context branches: the caller gets -4 when no
                    // repository was resolved.
                    if (RepositoryGuid == Guid.Empty || persistenceTargetRepository == null)
                    {
                        GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                        return -4;
                    }

                    // An explicit ProjectId overrides any guid chosen above, including the user's
                    // choice in the dialog. Text that is not a guid returns -5.
                    if (!string.IsNullOrWhiteSpace(ProjectId))
                    {
                        try
                        {
                            ProjectGuid = new Guid(ProjectId);
                        }
                        catch (Exception)
                        {
                            GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                            return -5;
                        }
                    }

                    if (ProjectGuid != Guid.Empty)
                    {
                        // Closes every open item whose project differs from the target. ToList
                        // takes a snapshot, so the loop stays valid even if CloseProject changes
                        // OpenStructureItems. The 100 ms sleep follows the closes, before the open
                        // starts.
                        if (SingleProjectMode)
                        {
                            // SingleProjectMode: Close all except this project.
                            foreach (var OpenStructureItemViewModel in OpenStructureItems.ToList().Where(OpenStructureItemViewModel => OpenStructureItemViewModel.Project.Id != ProjectGuid))
                            {
                                CloseProject(OpenStructureItemViewModel.Repository.Id, OpenStructureItemViewModel.Project.Id, "");
                            }

                            Thread.Sleep(100);
                        }

                        if (!CreateOpenProject(RepositoryGuid, ProjectGuid, ExternalContextId, ExternalContextString, new List<string>(), new List<string>(), string.IsNullOrWhiteSpace(Name) ? ExternalContextString : Name, FilesInFilesystem2, FilesBasePath2, string.Empty, ProjectTemplate, GroupId, (SelectedUserId.LastIndexOf('\\') < 0) ? SelectedUserId : SelectedUserId.Substring(SelectedUserId.LastIndexOf('\\') + 1), GroupName, UserName, GroupId, UserId))
                        {
                            GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                            return -11;
                        }

                        // Only after a successful open is the EIP context written, including the
                        // user display name. RepositoryId is stored exactly as given, whether it
                        // is a path or a guid string.
                        if (Infrastructure.NFIntegrationContext.EIP)
                        {
                            Infrastructure.NFIntegrationContext.EipContextRepositoryId = RepositoryId;
                            Infrastructure.NFIntegrationContext.EipContextExternalContextId = ExternalContextId;
                            Infrastructure.NFIntegrationContext.EipContextExternalContextString = ExternalContextString;
                            Infrastructure.NFIntegrationContext.EipContextMyUserId = GroupAndUserId;
                            Infrastructure.NFIntegrationContext.EipContextMyUserName = GroupAndUserName;
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(RepositoryId))
                    {
                        try
                        {
                            // Plain mode: a parsed guid selects an accessible repository. If the
                            // guid matches none, the repository stays null while RepositoryGuid is
                            // still set and passed on.
                            RepositoryGuid = new Guid(RepositoryId);
                            persistenceTargetRepository = AccessibleRepositorys.FirstOrDefault(n => n.Id == RepositoryGuid);
                        }
                        catch (Exception)
                        {
                            // Text that is not a guid may name a single .nfdat file, which is
                            // opened as a virtual repository. A valid path without the .nfdat
                            // extension returns -6, and text that is neither a guid nor a valid
                            // path returns -4.
                            if (NFSystemTools.IsValidFilename(RepositoryId, true, true))
                            {
                                if (RepositoryId.EndsWith(".nfdat", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    // Virtuelles Repository.

                                    var Engine = AccessibleEngines.FirstOrDefault(e => e.EndpointNamePostfix.Equals("$Localhost", StringComparison.InvariantCultureIgnoreCase));
                                    if (Engine != null)
                                    {
                                        Repository VirtualRepository;
                                        VirtualRepository = null;
                                        // Here the given file itself is prepared, rather than a
                                        // per-context file derived from a base folder.
                                        GetUiDispatcher().BeginInvoke((Action)(() => { VirtualRepository = ProjectController.PrepareProjectAsFile(Engine.EndpointNamePostfix, RepositoryId); })).Wait();
                                        if (VirtualRepository != null)
                                        {
                                            persistenceTargetRepository = VirtualRepository;
                                            RepositoryGuid = VirtualRepository.Id;
                                            // As in the external branch, files of a file-based
                                            // project are kept in the folder that holds its .nfdat
                                            // file.
                                            FilesInFilesystem2 = true;
                                            var FileInfo = new ZlpFileInfo(RepositoryId);
                                            FilesBasePath2 = FileInfo.DirectoryName;
                                        }
                                        else
                                        {
                                            GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                            return -1;
                                        }
                                    }
                                    else
                                    {
                                        GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                        return -2;
                                    }
                                }
                                else
                                {
                                    GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                    return -6;
                                }
                            }
                            else
                            {
                                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                                return -4;
                            }
                        }
                    }

                    // Without a resolved repository, the repository of the active open item is
                    // used. ActiveOpenStructureItemViewModel must not be null at this point, or
                    // dereferencing it throws NullReferenceException.
                    if (RepositoryGuid == Guid.Empty)
                    {
                        persistenceTargetRepository = ActiveOpenStructureItemViewModel.Repository;
                        RepositoryGuid = persistenceTargetRepository.Id;
                    }

                    // A given ProjectId is parsed, returning -5 when it is invalid, and passed on
                    // so the overload can open or create that project. Without a ProjectId, a
                    // fresh guid always leads to a new project.
                    if (!string.IsNullOrWhiteSpace(ProjectId))
                    {
                        // ProjectGuid ist empfangen worden.
                        try
                        {
                            ProjectGuid = new Guid(ProjectId);
                        }
                        catch (Exception)
                        {
                            GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                            return -5;
                        }
                    }
                    else if (RepositoryGuid != Guid.Empty)
                    {
                        // Neues Projekt.
                        ProjectGuid = Guid.NewGuid();
                    }

                    if (ProjectGuid != Guid.Empty)
                    {
                        // Works the same way as the single-project handling in the external
                        // branch: every other open project is closed first, followed by the same
                        // short pause.
                        if (SingleProjectMode)
                        {
                            // SingleProjectMode: Close all except this project.
                            foreach (var OpenStructureItemViewModel in OpenStructureItems.ToList().Where(OpenStructureItemViewModel => OpenStructureItemViewModel.Project.Id != ProjectGuid))
                            {
                                CloseProject(OpenStructureItemViewModel.Repository.Id, OpenStructureItemViewModel.Project.Id, "");
                            }

                            Thread.Sleep(100);
                        }

                        // Without a name, a default is formatted from a localized string and the
                        // current DateTime. The external context, group and user arguments are
                        // passed empty. A false result returns -11.
                        if (!CreateOpenProject(RepositoryGuid, ProjectGuid, string.Empty, string.Empty, new List<string>(), new List<string>(), string.IsNullOrWhiteSpace(Name) ? string.Format(Strings.NFComApplication_CreateOpenProject_Neues_Projekt__0_g_, DateTime.Now) : Name, FilesInFilesystem2, FilesBasePath2, string.Empty, ProjectTemplate, "", "", "", "", "", ""))
                        {
                            GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                            return -11;
                        }
                    }
                }

                // Only a completed run reaches this point, so NewProjectId is filled from the
                // resolved guid exactly when the method gets this far.
                NewProjectId = ProjectGuid.ToString();

                GetUiDispatcher().BeginInvoke((Action)(() => System.Windows.Input.Mouse.OverrideCursor = null));
                return 0;
            }
        }
        #endregion
    }
}

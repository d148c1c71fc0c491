/*
 * Lists the projects that the signed-in user owns and then either merges the selected one into the
 * currently open project or deletes it. Initialize fills Projects from one of two sources. If the
 * context repository id is a valid file path, it scans folders for .nfdat project files and
 * records each project's file in a map. If the id is a GUID, it reads the repository's projects
 * and keeps those where the user has the owner role. OkCommand stays disabled until a project is
 * selected; OnOk then closes the view and calls ImportProject or DeleteProject, which use the mode
 * flag and the map that Initialize set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Tools;
using ZetaLongPaths;
using System.Windows;
using Elvobex.Client.Core.Configurations;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Shared MEF part, so one instance is reused each time it is requested, which is why
    /// Initialize clears the selection, list and map before refilling them.
    /// </summary>
    [Export(typeof(NFSelectOwnedProjectViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFSelectOwnedProjectViewModel : NFViewModel
    {
        #region Fields

        // Flag: Has Dispose already been called?
        private bool _Disposed = false;

        /// <summary>
        /// Guid.Empty means nothing is selected, and CanOk reports false for it.
        /// </summary>
        private Guid _SelectedProjectId = Guid.Empty;

        private string _OkButtonText = "OK";

        /// <summary>
        /// Set by Initialize: true when projects come from .nfdat files under a folder, false when
        /// they come from a repository. ImportProject and DeleteProject branch on it.
        /// </summary>
        private bool _SingleProjectFiles = false;

        /// <summary>
        /// Maps each listed project id to the full path of the .nfdat file it was read from. It is
        /// filled only in file mode, and import and delete give up when the selected id is missing
        /// from it.
        /// </summary>
        private readonly Dictionary<Guid, string> _ProjectGuidNfdatFilenameMap = new Dictionary<Guid, string>();
        /// <summary>
        /// Resolved from the SimpleInjector container rather than imported through MEF, and used to
        /// read project models from repositories.
        /// </summary>
        private readonly IRepositoryManager _projectTreeManager;

        #endregion

        #region Constructors

        public NFSelectOwnedProjectViewModel()
            : base(true)
        {
            Projects = new NFObservableCollection<NFProject>();

            // Resolved here, so the container must already be configured when MEF creates this
            // part.
            _projectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();

            // CanOk is re-evaluated only when UpdateCommandStates raises CanExecuteChanged.
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes event unsubscription happen once even if Dispose runs repeatedly; the
            // base implementation is still called every time.
            if (!this._Disposed)
            {
                // Unsubscribe from events.
                UnsubscribeFromEvents();
            }
            _Disposed = true;

            // Call base class implementation.
            base.Dispose(disposing);
        }

        #endregion

        #region MEF Imports

        [Import]
        public INFProjectController ProjectController { get; set; }

        [Import]
        public INFExportManager ExportManager { get; set; }

        [Import]
        public INFImportManager ImportManager { get; set; }

        #endregion

        #region Properties
        public INFSelectOwnedProjectView View { get; set; }

        /// <summary>
        /// Repräsentiert die ID des angemeldeten Benutzers
        /// </summary>
        public string MyUserId
        {
            get
            {
                return NFIntegrationContext.EipContextMyUserId;
            }
        }

        /// <summary>
        /// Repräsentiert den Namen des angemeldeten Benutzers
        /// </summary>
        public string MyUserName
        {
            get
            {
                return NFIntegrationContext.EipContextMyUserName;
            }
        }

        public NFObservableCollection<NFProject> Projects
        {
            get;
            set;
        }

        /// <summary>
        /// Selected project's id, bound from the view; Empty disables OK.
        /// </summary>
        public Guid SelectedProjectId
        {
            get
            {
                return this._SelectedProjectId;
            }
            set
            {
                // Only a real change raises PropertyChanged and refreshes OK's enabled state, so
                // assigning the same id again does nothing.
                if (this._SelectedProjectId != value)
                {
                    this._SelectedProjectId = value;
                    RaisePropertyChanged("SelectedProjectId");
                    UpdateCommandStates();
                }
            }
        }

        public string OkButtonText
        {
            get
            {
                return this._OkButtonText;
            }
            set
            {
                if (this._OkButtonText != value)
                {
                    this._OkButtonText = value;
                    RaisePropertyChanged("OkButtonText");
                }
            }
        }
        #endregion

        #region Commands
        public ICommand OkCommand { get; private set; }
        #endregion

        #region Command Implementations
        /// <summary>
        /// Closes the dialog first, then runs the action chosen by the context value: 1 imports the
        /// selection and 2 deletes it. Any other value only closes the dialog.
        /// </summary>
        public void OnOk()
        {
            this.View.Close();

            switch (NFIntegrationContext.EipSelectOwnedProjectAction)
            {
                case 1:
                    Mouse.OverrideCursor = Cursors.Wait;
                    ImportProject();
                    break;
                case 2:
                    Mouse.OverrideCursor = Cursors.Wait;
                    DeleteProject();
                    break;
            }
            // Clears the wait cursor after every branch, including early returns inside the
            // actions; those actions also clear it before showing message boxes so the user does
            // not see a wait cursor over a dialog.
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Bound as OkCommand's CanExecute, so OK is enabled exactly when a project id is selected.
        /// </summary>
        public bool CanOk()
        {
            return SelectedProjectId != Guid.Empty;
        }

        #endregion

        /// <summary>
        /// Copies the selected project into the open project in two steps. First it exports the
        /// project to a temporary .nfx file, then it imports that file into the active project with
        /// new GUIDs. It returns silently if the selection or its source repository cannot be
        /// found.
        /// </summary>
        private void ImportProject()
        {
            var SelectedProject = Projects.FirstOrDefault(n => n.Id == this.SelectedProjectId);

            if (SelectedProject == null)
                return;

            // A fresh GUID name in the temp directory keeps repeated imports from colliding on the
            // same file.
            var TargetFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), Guid.NewGuid().ToString() + ".nfx");

            NFEngine engine = null;
            NFRepository repo = null;

            // In file mode the project lives in its own .nfdat file, so it is opened as a
            // repository on the local engine for the export. Otherwise it is exported from the
            // active structure item's engine and repository.
            if (this._SingleProjectFiles)
            {
                // Picks the engine whose endpoint postfix equals "$Localhost" ignoring case;
                // without one, file mode cannot open the file and the import stops.
                engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault(e => e.EndpointNamePostfix.Equals("$Localhost", StringComparison.InvariantCultureIgnoreCase));

                if (engine != null)
                {
                    // The file path comes from the map Initialize built, so a project id missing
                    // from the map ends the import here.
                    if (this._ProjectGuidNfdatFilenameMap.ContainsKey(SelectedProject.Id))
                    {
                        repo = this.ProjectController.PrepareProjectAsFile(engine.EndpointNamePostfix, this._ProjectGuidNfdatFilenameMap[SelectedProject.Id]);

                        if (repo == null)
                            return;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // In repository mode the export uses the engine and repository of the active
                // structure item.
                engine = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine;
                repo = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository;
            }

            // Exports only the selected project root, with document and item data and its files,
            // to the temp .nfx. The repository secret is fetched for the engine and repository
            // chosen above.
            var exportDefinition = new NFExportDefinition()
            {
                ExportTextDocumentTarget = NFExportTextDocumentTarget.DocumentAndItemData,
                ExportProject = true,
                ExportTarget = NFExportTarget.Nfx,
                FileStoreFilesystem = SelectedProject.FilesInFilesystem,
                FilesBasePath = SelectedProject.FileWorkspacePath,
                ProjectGuid = SelectedProject.Id,
                EnginePostfix = engine.EndpointNamePostfix,
                RepositoryGuid = repo.Id,
                Secret = RepositoryService.GetSecret(engine.EndpointNamePostfix, repo.Id),
                SourceRootGuidList = new List<Guid>() { SelectedProject.Id },
                SourceRootTitle = SelectedProject.Title,
                SourceRootType = NFDomainObjectType.Project,
                TargetUri = TargetFilePath,
                WithFiles = true
            };

            // Initialize must run before Export, with the same repository and definition.
            ExportManager.Initialize(repo, exportDefinition, null);

            var result = ExportManager.Export(exportDefinition);

            // Import is attempted only after a successful export; either failure shows the stage
            // (Export or Import) and the error message to the user.
            if (result.ResultCode == NFExportResultCode.Ok)
            {
                // Imports into the existing active project instead of creating a new one, with new
                // GUIDs so the copied items get ids of their own. It stores in the repository, not
                // the filesystem, removes the temp source after import and suppresses message and
                // yes/no dialogs.
                var importDefinition = new NFImportDefinition()
                {
                    CreateNewGuids = true,
                    CreateNewProject = false,
                    TargetProject = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project,
                    DeleteSourceAfterImport = true,
                    FilesBasePath = SelectedProject.FileWorkspacePath,
                    FileStoreFilesystem = SelectedProject.FilesInFilesystem,
                    FileStoreElvobex = !SelectedProject.FilesInFilesystem,
                    ImportSource = NFImportSource.Nfx,
                    ProjectFilename = string.Empty,
                    ProjectTitle = string.Empty,
                    RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                    EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                    SourceUri = TargetFilePath,
                    SaveInFilesystem = false,
                    SaveInRepository = true,
                    Silent = false,
                    WithFiles = true,
                    WithGui = true,
                    SuppressMsgDialogs = true,
                    SuppressYnDialogs = true
                };

                // The import manager is bound to the active repository, the same one named in the
                // definition's RepositoryGuid and engine postfix.
                ImportManager.Initialize(InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository, null);
                var result2 = ImportManager.Import(importDefinition);

                // On success the first root node of the open project tree is refreshed so the
                // merged items appear.
                if (result2.ResultCode == NFImportResultCode.Ok)
                {
                    Mouse.OverrideCursor = null;
                    InfrastructureClientService.ShowMessageBox(
                        string.Format("Das Verfahren '{0}' wurde erfolgreich mit dem geöffneten Verfahren '{1}' verbunden.", SelectedProject.Title, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title),
                        "Elvobex Manager",
                        NFMessageBoxButton.OK,
                        NFMessageBoxImage.Information);

                    //Aktualisiete Baum
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.RootNodes.First().OnRefresh();
                }
                else
                {
                    Mouse.OverrideCursor = null;
                    InfrastructureClientService.ShowMessageBox(
                        string.Format("Es ist ein Fehler beim Verbinden des Verfahrens '{0}' aufgetreten (Import):\n\n{1}", SelectedProject.Title, result2.ErrorMessage),
                        "Elvobex Manager",
                        NFMessageBoxButton.OK,
                        NFMessageBoxImage.Error);
                }
            }
            else
            {
                Mouse.OverrideCursor = null;
                InfrastructureClientService.ShowMessageBox(
                    string.Format("Es ist ein Fehler beim Verbinden des Verfahrens '{0}' aufgetreten (Export):\n\n{1}", SelectedProject.Title, result.ErrorMessage),
                    "Elvobex Manager",
                    NFMessageBoxButton.OK,
                    NFMessageBoxImage.Error);
            }

            // Releases the repository that file mode prepared from the .nfdat file, on the engine
            // it was opened with. This runs whatever the export or import result was.
            if (this._SingleProjectFiles)
            {
                SystemService.RemoveVirtualRepository(engine.EndpointNamePostfix, repo);
                RepositoryService.RemoveRepositoryInstance(engine.EndpointNamePostfix, repo.Id);
                DocumentService.RemoveRepositoryInstance(engine.EndpointNamePostfix, repo.Id);
            }

            // The temp .nfx is deleted at the end in every path that reaches this line, whatever
            // the result.
            NFSystemTools.DeleteLockedFile(TargetFilePath, 5000);
        }

        /// <summary>
        /// Deletes the selected project. In file mode it removes the folder that holds the
        /// project's .nfdat file after two confirmations. In repository mode it passes the project
        /// to ProjectController.DeleteProject.
        /// </summary>
        private void DeleteProject()
        {
            var SelectedProject = Projects.FirstOrDefault(n => n.Id == this.SelectedProjectId);

            if (SelectedProject == null)
                return;

            // Both confirmations must return Yes; && skips the second dialog when the first is
            // declined.
            if (this._SingleProjectFiles)
            {
                if (
                    InfrastructureClientService.ShowMessageBox(
                        string.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_2,
                        SelectedProject.Title),
                        Strings.NFRepositoryItemViewModel_OnDeleteProject_Erste_Sicherheitsabfrage,
                        NFMessageBoxButton.YesNo,
                        NFMessageBoxImage.Warning) == NFMessageBoxResult.Yes
                    &&
                    InfrastructureClientService.ShowMessageBox(
                        string.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_3,
                        SelectedProject.Title),
                        Strings.NFRepositoryItemViewModel_OnDeleteProject_Zweite_und_letzte_Sicherheitsabfrage,
                        NFMessageBoxButton.YesNo,
                        NFMessageBoxImage.Stop) == NFMessageBoxResult.Yes
                        )
                {
                    // If the selected project is the one open now, all projects are closed first,
                    // so its folder is not deleted while it is open.
                    if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id == this.SelectedProjectId)
                    {
                        ProjectController.CloseAllProjects();
                    }

                    // Only projects found through the map can be deleted in file mode; others are
                    // skipped without a message.
                    if (_ProjectGuidNfdatFilenameMap.ContainsKey(SelectedProject.Id))
                    {
                        Mouse.OverrideCursor = Cursors.Wait;

                        var info = new ZlpFileInfo(_ProjectGuidNfdatFilenameMap[SelectedProject.Id]);

                        try
                        {
                            // Deletes the whole directory containing the .nfdat file, recursively,
                            // not just the file. Any exception is caught and shown with the file
                            // name.
                            ZlpIOHelper.DeleteDirectory(info.DirectoryName, true);
                            Mouse.OverrideCursor = null;
                            InfrastructureClientService.ShowMessageBox(
                                string.Format("Das Projekt '{0}' wurde erfolgreich gelöscht.", info.Name),
                                Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
                                NFMessageBoxButton.OK,
                                NFMessageBoxImage.Information);
                        }
                        catch (Exception ex)
                        {
                            Mouse.OverrideCursor = null;
                            InfrastructureClientService.ShowMessageBox(
                                string.Format("Bei dem Versuch, das Projekt '{0}' zu löschen, ist ein Fehler aufgetreten:\n\n{1}", info.Name, ex.Message),
                                "Elvobex Manager",
                                NFMessageBoxButton.OK,
                                NFMessageBoxImage.Error);
                        }
                    }
                }
            }
            else
            {
                // Loads the project through the first accessible engine and the repository id that
                // GetAllOwnedProjectsRepository stored on the project.
                var projectManager = this._projectTreeManager.GetProject(SelectedProject.Id, SelectedProject.MyRepositoryId, InfrastructureClientService.AccessibleEngines.FirstOrDefault().EndpointNamePostfix, default(LoadConfiguration), default);

                var rootNodeViewModel = new NFStructureItemViewModel()
                {
                    Engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault(),
                    Repository = InfrastructureClientService.AccessibleRepositorys.FirstOrDefault(n => n.Id == SelectedProject.MyRepositoryId),
                    ProjectManager = projectManager
                };

                // DeleteProject works on a structure item, so a temporary one is built with the
                // engine, the repository matching MyRepositoryId and the loaded project manager.
                ProjectController.DeleteProject(rootNodeViewModel, false);
            }
        }

        private void GetAllOwnedProjectsNfdat(string BasePath)
        {
            var engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault(e => e.EndpointNamePostfix.Equals("$Localhost", StringComparison.InvariantCultureIgnoreCase));

            if (engine != null)
            {
                var firstLevelDirs = ZlpIOHelper.GetDirectories(BasePath, "*");
                var UserLogonName = string.Empty;
                var UserDomain = string.Empty;

                // The part before the first backslash is the domain and the rest is the logon
                // name; with no backslash the whole id is the logon.
                var pos = NFIntegrationContext.EipContextMyUserId.IndexOf("\\");

                if (pos >= 0)
                {
                    UserDomain = NFIntegrationContext.EipContextMyUserId.Substring(0, pos);
                    UserLogonName = NFIntegrationContext.EipContextMyUserId.Substring(pos + 1);
                }
                else
                {
                    UserDomain = string.Empty;
                    UserLogonName = NFIntegrationContext.EipContextMyUserId;
                }

                // First-level folder names are not checked; every one of them is searched.
                foreach (var firstLevelDir in firstLevelDirs)
                {
                    var secondLevelDirs = ZlpIOHelper.GetDirectories(firstLevelDir.FullName, "*");

                    foreach (var secondLevelDir in secondLevelDirs)
                    {
                        var side = secondLevelDir.FullName.LastIndexOf("\\", StringComparison.InvariantCultureIgnoreCase);

                        if (side >= 0)
                        {
                            var secondLevelDirName = secondLevelDir.FullName.Substring(side + 1);

                            // A second-level folder named like the domain is searched one level
                            // deeper for a folder named like the logon. A folder named like the
                            // logon holds the files directly.
                            if (secondLevelDirName.Equals(UserDomain, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // The logon name is used as the search pattern, so only folders
                                // with that name are returned and the first of them is taken.
                                var thirdLevelDirs = ZlpIOHelper.GetDirectories(secondLevelDir.FullName, UserLogonName);

                                var thirdLevelDir = thirdLevelDirs.FirstOrDefault();
                                if (thirdLevelDir != null && !string.IsNullOrWhiteSpace(thirdLevelDir.FullName))
                                {
                                    // Only the first matching .nfdat file is opened, even if the
                                    // folder holds more.
                                    var projFiles = ZlpIOHelper.GetFiles(thirdLevelDir.FullName, "*.nfdat");

                                    var firstProjFile = projFiles.FirstOrDefault();
                                    if (firstProjFile != null && !string.IsNullOrWhiteSpace(firstProjFile.FullName))
                                    {
                                        // The file is opened as a temporary repository on the
                                        // local engine just long enough to read its project model.
                                        var repo = this.ProjectController.PrepareProjectAsFile(engine.EndpointNamePostfix, firstProjFile.FullName);

                                        if (repo != null)
                                        {
                                            // The first project in the file's repository is taken
                                            // as that file's project.
                                            var proj = this._projectTreeManager.GetProjects(engine.EndpointNamePostfix, repo.Id, default).FirstOrDefault().ProjectModel;

                                            if (proj != null)
                                            {
                                                // Unless the context asks to show it, the project
                                                // currently open is left out. A project id that is
                                                // already mapped is also skipped, so the first file
                                                // found for an id wins.
                                                if (NFIntegrationContext.EipOwnedProjectsShowActiveProject == false && InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id == proj.Id)
                                                { continue; }
                                                else if (!_ProjectGuidNfdatFilenameMap.ContainsKey(proj.Id))
                                                {
                                                    this.Projects.Add(proj);
                                                    // A project id already mapped from another file
                                                    // is not added again.
                                                    _ProjectGuidNfdatFilenameMap.Add(proj.Id, firstProjFile.FullName);
                                                }
                                            }

                                            // After the project is recorded or found to be mapped
                                            // already, the repository prepared from the file is
                                            // released.
                                            SystemService.RemoveVirtualRepository(engine.EndpointNamePostfix, repo);
                                            RepositoryService.RemoveRepositoryInstance(engine.EndpointNamePostfix, repo.Id);
                                            DocumentService.RemoveRepositoryInstance(engine.EndpointNamePostfix, repo.Id);
                                        }
                                    }
                                }
                            }
                            else if (secondLevelDirName.Equals(UserLogonName, StringComparison.InvariantCultureIgnoreCase))
                            {
                                // Same handling as the domain branch, for files placed directly in
                                // a folder named like the logon.
                                var projFiles = ZlpIOHelper.GetFiles(secondLevelDir.FullName, "*.nfdat");

                                var firstProjFile = projFiles.FirstOrDefault();
                                if (firstProjFile != null && !string.IsNullOrWhiteSpace(firstProjFile.FullName))
                                {
                                    var repo = this.ProjectController.PrepareProjectAsFile(engine.EndpointNamePostfix, firstProjFile.FullName);

                                    if (repo != null)
                                    {
                                        var proj = _projectTreeManager.GetProjects(engine.EndpointNamePostfix, repo.Id, default).FirstOrDefault().ProjectModel;

                                        if (proj != null)
                                        {
                                            if (NFIntegrationContext.EipOwnedProjectsShowActiveProject == false && InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id == proj.Id)
                                            { continue; }
                                            else if (!_ProjectGuidNfdatFilenameMap.ContainsKey(proj.Id))
                                            {
                                                this.Projects.Add(proj);
                                                _ProjectGuidNfdatFilenameMap.Add(proj.Id, firstProjFile.FullName);
                                            }
                                        }

                                        SystemService.RemoveVirtualRepository(engine.EndpointNamePostfix, repo);
                                        RepositoryService.RemoveRepositoryInstance(engine.EndpointNamePostfix, repo.Id);
                                        DocumentService.RemoveRepositoryInstance(engine.EndpointNamePostfix, repo.Id);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repository mode: lists the repository's projects where one authorization context has the
        /// user's id as its credential and the role "owner", both compared ignoring case. If no
        /// accessible repository has this id, the list stays empty.
        /// </summary>
        private void GetAllOwnedProjectsRepository(Guid RepositoryGuid)
        {
            var repo = InfrastructureClientService.AccessibleRepositorys.FirstOrDefault(n => n.Id == RepositoryGuid);

            if (repo != null)
            {
                var projects = _projectTreeManager.GetProjects(repo.EnginePostfix, repo.Id, default);

                foreach (var p in projects)
                {
                    // Ownership is decided only from AuthorizationContexts; other roles or
                    // credentials for the same user do not count.
                    if (p.ProjectModel.AuthorizationContexts.FirstOrDefault(n => n.Credential.Equals(NFIntegrationContext.EipContextMyUserId, StringComparison.InvariantCultureIgnoreCase) && n.Role.Equals("owner", StringComparison.InvariantCultureIgnoreCase)) != null)
                    {
                        // The empty block skips the active project unless the context asks to show
                        // it.
                        if (NFIntegrationContext.EipOwnedProjectsShowActiveProject == false && InfrastructureClientService.ActiveOpenStructureItemViewModel != null && InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id == p.ProjectModel.Id)
                        { }
                        else
                        {
                            // The repository id is stored on the project so DeleteProject can find
                            // its repository later.
                            p.ProjectModel.MyRepositoryId = RepositoryGuid;
                            this.Projects.Add(p.ProjectModel);
                        }
                    }
                }
            }
        }

        #region Methods

        /// <summary>
        /// Must be called before the view is shown, because all state is rebuilt here. It sets the
        /// OK text for the action, clears the old list, map and selection, fills the list in file
        /// or repository mode, sorts it by title and selects the first entry.
        /// </summary>
        public void Initialize()
        {
            Mouse.OverrideCursor = Cursors.Wait;

            switch (NFIntegrationContext.EipSelectOwnedProjectAction)
            {
                case 1:
                    this.OkButtonText = "Verbinden/Hinzufügen";
                    break;
                case 2:
                    this.OkButtonText = "Löschen";
                    break;
            }

            // Clears the field directly, so no change notification is raised. If the list ends up
            // empty, SelectedProjectId is never set again and the view is not told of the reset.
            this._SelectedProjectId = Guid.Empty;
            Projects.Clear();
            _ProjectGuidNfdatFilenameMap.Clear();

            // A context repository id that is a valid filename switches to file mode and is used
            // as the base folder to scan.
            if (NFSystemTools.IsValidFilename(NFIntegrationContext.EipContextRepositoryId, true, true))
            {
                this._SingleProjectFiles = true;

                GetAllOwnedProjectsNfdat(NFIntegrationContext.EipContextRepositoryId);
            }
            else
            {
                this._SingleProjectFiles = false;

                var asGuid = Guid.Empty;

                // Otherwise the id must parse as a GUID; if it does not, no projects are loaded
                // and OK stays disabled.
                if (Guid.TryParse(NFIntegrationContext.EipContextRepositoryId, out asGuid))
                {
                    GetAllOwnedProjectsRepository(asGuid);
                }
            }

            // Sorted by title ascending before choosing a default, so the alphabetically first
            // project is preselected.
            Projects.Sort(x => x.Title, ListSortDirection.Ascending);
           
            // Selecting the first project through the property raises PropertyChanged and enables
            // OK.
            if (Projects.Any())
            {
                this.SelectedProjectId = Projects.First().Id;
            }

            RaisePropertyChanged("MyUserId");
            UpdateCommandStates();

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Refreshes OK's enabled state; OkCommand is always created as a DelegateCommand in the
        /// constructor, so the cast holds.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)OkCommand).RaiseCanExecuteChanged();
        }

        public override void GetSettings()
        {
        }

        public override void SaveSettings()
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
    }
}

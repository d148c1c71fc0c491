/*
 * Manages one repository's list of projects, the selected project, the login and lock flags, and
 * the commands that act on them. Each command is a DelegateCommand that pairs an On handler with a
 * Can predicate, and UpdateCommandStates re-queries all of them whenever the selection, the login
 * state or the background-operation state changes. Most handlers either publish an aggregator
 * event for a wizard or dialog to handle, or navigate a modal region. Batch export and import
 * start the external NFBatchTool process. Syncing and fulltext indexing start asynchronous service
 * calls. Instance fields carry the guids, items and stopwatch from each start method to its
 * completion callback, and that callback posts UI work through the dispatcher. The constructor
 * subscribes to the background start and end events, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.WindowsAPICodePack.Dialogs;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;
using Strings = Elvobex.Tools.Strings;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	/// <summary>
	/// Holds one repository's project list, selection and login state, together with the commands
	/// for projects and for the repository itself.
	/// </summary>
	public sealed class NFRepositoryItemViewModel : NFViewModel
	{
		#region Construction and Destruction

		/// <summary>
		/// Guards Dispose so that UnsubscribeFromEvents runs at most once, even when Dispose is
		/// called repeatedly.
		/// </summary>
		private bool _Disposed;
		private NFProjectNavigationViewModel _ProjectNavigationViewModel;
		/// <summary>
		/// While this is false, the SelectedItem setter ignores every assignment. OnDeleteProject
		/// clears it for the span of a delete, so a selection change raised by removing the item
		/// from ProjectInfos cannot replace the item being deleted.
		/// </summary>
		private bool _SelectionsAllowed = true;

		/// <summary>
		/// Repository starts as null. Caption, ImageSmall, the lock flags and most Can methods read
		/// Repository without a null check, so they must not be evaluated until the creator assigns
		/// it. Every command pairs an On handler with a Can predicate, and UpdateCommandStates
		/// depends on each being a DelegateCommand when it casts them.
		/// </summary>
		public NFRepositoryItemViewModel(NFProjectNavigationViewModel ProjectNavigationViewModel) : base(true)
		{
			ProjectInfos = new NFObservableCollection<NFStructureItemViewModel>();
			Repository = null;
			TableLayoutChanged = false;

			// Assigned through the property rather than the field, so bindings receive a
			// PropertyChanged notification.
			this.ProjectNavigationViewModel = ProjectNavigationViewModel;
			// Subscribes here so command states follow the background start and end events from
			// the moment the item exists; Dispose removes these subscriptions again.
			SubscribeToEvents();

			OpenProjectCommand = new DelegateCommand(OnOpenProject, CanOpenProject);
			NewProjectCommand = new DelegateCommand(OnNewProject, CanNewProject);
			ExportProjectCommand = new DelegateCommand(OnExportProject, CanExportProject);
			ImportProjectCommand = new DelegateCommand(OnImportProject, CanImportProject);
			DeleteProjectCommand = new DelegateCommand(OnDeleteProject, CanDeleteProject);
			ShowProjectPropertiesCommand = new DelegateCommand(OnShowProjectProperties, CanShowProjectProperties);
			ExportAllProjectsCommand = new DelegateCommand(OnExportAllProjects, CanExportAllProjects);
			ImportAllProjectsCommand = new DelegateCommand(OnImportAllProjects, CanImportAllProjects);
			SyncOfflineCopyCommand = new DelegateCommand(OnSyncOfflineCopy, CanSyncOfflineCopy);
			SyncWithOnlineSourceCommand = new DelegateCommand(OnSyncWithOnlineSource, CanSyncWithOnlineSource);
			RemoveWriteProtectionCommand = new DelegateCommand(OnRemoveWriteProtection, CanRemoveWriteProtection);
			LoginCommand = new DelegateCommand(OnLogin, CanLogin);
			DeleteRepositoryCommand = new DelegateCommand(OnDeleteRepository, CanDeleteRepository);
			EditRepositoryCommand = new DelegateCommand(OnEditRepository, CanEditRepository);
			RepositoryInfoCommand = new DelegateCommand(OnRepositoryInfo, CanRepositoryInfo);
			CreateFulltextIndexCommand = new DelegateCommand(OnCreateFulltextIndex, CanCreateFulltextIndex);
			RefreshCommand = new DelegateCommand(OnRefresh, CanRefresh);
		}

		/// <summary>
		/// Unsubscribes only on an explicit dispose (disposing is true); a finalizer call skips
		/// that step. base.Dispose runs on every call, including calls after the first.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_Disposed)
			{
				if (disposing)
				{
					UnsubscribeFromEvents();
				}
			}
			_Disposed = true;
			base.Dispose(disposing);
		}

		#endregion

		#region Properties

		/// <summary>
		/// Its EndpointNamePostfix selects the service endpoint for every repository and project
		/// service call in this class, including the GetProject checks against the offline and
		/// partner repositories.
		/// </summary>
		public NFEngine Engine { get; set; }
		public NFRepository Repository { get; set; }

		public string Caption
		{
			get
			{
				return Repository.Name;
			}
		}

		/// <summary>
		/// The switch compares RepositoryType case-sensitively, so a value such as "sqlite" falls
		/// through to the question-mark image. SqlCe and SqLite share one icon, Offline and
		/// OfflineSqLite share another, and the three server types share the server icon.
		/// </summary>
		public ImageSource ImageSmall
		{
			get
			{
				switch (Repository.RepositoryType)
				{
					case "SqlServer":
					case "Oracle":
					case "MySql":
						return NFInfrastructureImage.GetImageSource("Images/24x24/server-24x24.png");
					case "SqlCe":
						return NFInfrastructureImage.GetImageSource("Images/24x24/meine-projekte.png");
					case "SqLite":
						return NFInfrastructureImage.GetImageSource("Images/24x24/meine-projekte.png");
					case "Offline":
						return NFInfrastructureImage.GetImageSource("Images/24x24/Offline-Projekte-24x24.png");
					case "OfflineSqLite":
						return NFInfrastructureImage.GetImageSource("Images/24x24/Offline-Projekte-24x24.png");
					case "Favorites":
						return NFInfrastructureImage.GetImageSource("Images/favorite_16x16.png");
					default:
						return NFInfrastructureImage.GetImageSource("Images/questionmark_green_16x16.png");
				}
			}
		}

		private NFStructureItemViewModel _SelectedItem;

		/// <summary>
		/// Assigning the same instance again does nothing, and so does any assignment while
		/// _SelectionsAllowed is false. A real change notifies bindings and re-evaluates every
		/// command, because many Can methods depend on the selection.
		/// </summary>
		public NFStructureItemViewModel SelectedItem
		{
			get
			{
				return _SelectedItem;
			}
			set
			{
				if (!ReferenceEquals(_SelectedItem, value) && _SelectionsAllowed)
				{
					_SelectedItem = value;
					RaisePropertyChanged("SelectedItem");
					UpdateCommandStates();
				}
			}
		}

		private NFStructureItemViewModel _CurrentItem;

		/// <summary>
		/// Kept separately from SelectedItem. Changing it raises only its own notification and
		/// leaves command states untouched.
		/// </summary>
		public NFStructureItemViewModel CurrentItem
		{
			get
			{
				return _CurrentItem;
			}
			set
			{
				if (!ReferenceEquals(_CurrentItem, value))
				{
					_CurrentItem = value;
					RaisePropertyChanged("CurrentItem");
				}
			}
		}

		public NFProjectNavigationViewModel ProjectNavigationViewModel
		{
			get
			{
				return _ProjectNavigationViewModel;
			}
			set
			{
				if (!ReferenceEquals(_ProjectNavigationViewModel, value))
				{
					_ProjectNavigationViewModel = value;
					RaisePropertyChanged("ProjectNavigationViewModel");
				}
			}
		}

		#endregion

		#region ProjectManagement

		/// <summary>
		/// Filled by Reload and by the fulltext-index callback, each time from
		/// RepositoryService.GetProjects after a Clear. The sync code also reads the ProjectInfos
		/// list of the offline repository item and of every other repository item.
		/// </summary>
		public NFObservableCollection<NFStructureItemViewModel> ProjectInfos { get; set; }

		/// <summary>
		/// Set only by OnClosed, and only from a dialog result that has a value.
		/// </summary>
		public bool ConfirmationStatus { get; set; }

		private bool _LoginRequired;
		/// <summary>
		/// The three lock flags are computed from this property and LoggedIn, so each change
		/// re-raises all three and refreshes the commands, LoginCommand included.
		/// </summary>
		public bool LoginRequired
		{
			get
			{
				return _LoginRequired;
			}
			set
			{
				if (_LoginRequired != value)
				{
					_LoginRequired = value;
					RaisePropertyChanged("LoginRequired");
					RaisePropertyChanged("ShowClosedYellowLock");
					RaisePropertyChanged("ShowClosedRedLock");
					RaisePropertyChanged("ShowOpenRedLock");
					UpdateCommandStates();
				}
			}
		}

		private bool _LoggedIn;
		public bool LoggedIn
		{
			get
			{
				return _LoggedIn;
			}
			set
			{
				if (_LoggedIn != value)
				{
					_LoggedIn = value;
					RaisePropertyChanged("LoggedIn");
					RaisePropertyChanged("ShowClosedYellowLock");
					RaisePropertyChanged("ShowClosedRedLock");
					RaisePropertyChanged("ShowOpenRedLock");
					UpdateCommandStates();
				}
			}
		}

		/// <summary>
		/// Depends only on Repository.WriteAccess. It is re-raised together with the login flags.
		/// </summary>
		public bool ShowClosedYellowLock
		{
			get
			{
				return !Repository.WriteAccess;
			}
		}

		public bool ShowClosedRedLock
		{
			get
			{
				// When LoginRequired is true, exactly one red-lock flag is true: the closed lock
				// before login and the open lock after it. Both flags are false when no login is
				// required.
				return LoginRequired && !LoggedIn;
			}
		}

		public bool ShowOpenRedLock
		{
			get
			{
				return LoginRequired && LoggedIn;
			}
		}

		private NFSortingState _CategorySortingState;
		/// <summary>
		/// Like TitleSortingState, this raises PropertyChanged only when the new value differs from
		/// the stored one.
		/// </summary>
		public NFSortingState CategorySortingState
		{
			get
			{
				return _CategorySortingState;
			}
			set
			{
				if (value != _CategorySortingState)
				{
					_CategorySortingState = value;
					RaisePropertyChanged("CategorySortingState");
				}
			}
		}

		private NFSortingState _TitleSortingState;
		public NFSortingState TitleSortingState
		{
			get
			{
				return _TitleSortingState;
			}
			set
			{
				if (value != _TitleSortingState)
				{
					_TitleSortingState = value;
					RaisePropertyChanged("TitleSortingState");
				}
			}
		}

		public bool TableLayoutChanged { get; set; }

		#endregion

		#region Commands

		public ICommand OpenProjectCommand { get; private set; }
		public ICommand NewProjectCommand { get; private set; }
		public ICommand ExportProjectCommand { get; private set; }
		public ICommand ImportProjectCommand { get; private set; }
		public ICommand DeleteProjectCommand { get; private set; }
		public ICommand ShowProjectPropertiesCommand { get; private set; }
		public ICommand ExportAllProjectsCommand { get; private set; }
		public ICommand ImportAllProjectsCommand { get; private set; }
		public ICommand SyncOfflineCopyCommand { get; private set; }
		public ICommand SyncWithOnlineSourceCommand { get; private set; }
		public ICommand RemoveWriteProtectionCommand { get; private set; }
		public ICommand LoginCommand { get; private set; }
		public ICommand DeleteRepositoryCommand { get; private set; }
		public ICommand EditRepositoryCommand { get; private set; }
		public ICommand RepositoryInfoCommand { get; private set; }
		public ICommand CreateFulltextIndexCommand { get; private set; }
		public ICommand RefreshCommand { get; private set; }
		
		/// <summary>
		/// Each ShowSeparator flag is true when at least one command in the menu group it precedes
		/// is available, so a separator disappears when its group would be empty. The flags listed
		/// in UpdateCommandStates are re-raised there after command states change.
		/// </summary>
		public bool ShowSeparator1
		{
			get { return CanNewProject() || CanExportProject() || CanImportProject(); }
		}

		public bool ShowSeparator2
		{
			get { return CanDeleteProject(); }
		}

		public bool ShowSeparator3
		{
			get { return CanShowProjectProperties(); }
		}

		public bool ShowSeparator4
		{
			get { return CanLogin(); }
		}

		public bool ShowSeparator5
		{
			get { return CanSyncOfflineCopy() || CanSyncWithOnlineSource() || CanRemoveWriteProtection(); }
		}

		public bool ShowSeparator6
		{
			get { return CanCreateFulltextIndex(); }
		}

		public bool ShowSeparator8
		{
			get { return CanRefresh(); }
		}

		public bool ShowSeparator9
		{
			get { return CanExportAllProjects() || CanImportAllProjects(); }
		}

		/// <summary>
		/// Needs ProjectNavigationViewModel to be set, because it asks the parent whether a new
		/// repository may be created.
		/// </summary>
		public bool ShowRepositoryMenu
		{
			get
			{
				return ProjectNavigationViewModel.CanNewRepository() || CanEditRepository() || CanDeleteRepository();
			}
		}

		// NewProject

		private void OnNewProject()
		{
			// Navigates the modal dialog region to the new-project view by relative URI; the view
			// handles the rest.
			RegionManager.RequestNavigate("ModalDialogRegion", new Uri(@"/NFNewProjectView", UriKind.Relative));
		}

		/// <summary>
		/// Example: a writable online repository outside reader mode gives true; the offline SQLite
		/// repository or any read-only repository gives false. Unlike most Can methods, this one
		/// does not check for a running background operation.
		/// </summary>
		private bool CanNewProject()
		{
			return !Repository.OfflineSqLite && Repository.WriteAccess && !InfrastructureClientService.ReaderMode;
		}

		// ExportProject

		private void OnExportProject()
		{
			// Exports only the selected project to an .nfx file. The same id goes into ProjectGuid
			// and into the single-entry source root list, and the repository secret from
			// RepositoryService travels with the definition. SelectedItem must be non-null, which
			// CanExportProject requires before the command can run.
			NFExportDefinition exportParams = new NFExportDefinition
			{
				EnginePostfix = Engine.EndpointNamePostfix,
				RepositoryGuid = Repository.Id,
				ProjectGuid = SelectedItem.Project.Id,
				ExportTarget = NFExportTarget.Nfx,
				SourceRootType = NFDomainObjectType.Project,
				SourceRootGuidList = new List<Guid> { SelectedItem.Project.Id },
				SourceRootTitle = SelectedItem.Project.Title,
				FileStoreFilesystem = SelectedItem.Project.FilesInFilesystem,
				FilesBasePath = SelectedItem.Project.FileWorkspacePath,
				Secret = RepositoryService.GetSecret(Engine.EndpointNamePostfix, Repository.Id)
			};
			EventAggregator.GetEvent<NFShowExportWizardEvent>().Publish(exportParams);
		}

		private bool CanExportProject()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			if (SelectedItem != null)
			{
				return true;
			}
			return false;
		}

		// ImportProject

		private void OnImportProject()
		{
			// Asks the import wizard to read from the file system into a newly created project; no
			// target repository id is set in this definition.
			var importParams = new NFImportDefinition
			{
				EnginePostfix = Engine.EndpointNamePostfix,
				ImportSource = NFImportSource.FileSystem,
				CreateNewProject = true
			};
			EventAggregator.GetEvent<NFShowImportWizardEvent>().Publish(importParams);
		}

		/// <summary>
		/// Uses the same rule as CanImportAllProjects: no background work running, not the offline
		/// SQLite repository, and write access on this repository.
		/// </summary>
		private bool CanImportProject()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			if (!Repository.OfflineSqLite && Repository.WriteAccess)
			{
				return true;
			}
			return false;
		}


		// BatchExportAllProjects

		private void OnExportAllProjects()
		{
			// The user's documents folder is the starting folder for both dialogs. Leaving either
			// dialog without OK ends the command before anything is started.
			var selectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			// Version 6 and above use the Windows API Code Pack folder picker. Older systems fall
			// back to the WinForms FolderBrowserDialog, which the using block disposes.
			if (Environment.OSVersion.Version.Major >= 6)	// Vista or higher
			{
				var cofd = new CommonOpenFileDialog
				{
					Title = Strings.NFReferenceExportWizardViewModel_SelectFile_Exportpfad_wählen_,
					InitialDirectory = selectedPath,
					RestoreDirectory = true,
					IsFolderPicker = true
				};
				if (cofd.ShowDialog() == CommonFileDialogResult.Ok)
				{
					selectedPath = cofd.FileName;
				}
				else
				{
					return;
				}
			}
			else
			{
				using (var cofd = new System.Windows.Forms.FolderBrowserDialog())
				{
					cofd.Description = Strings.NFReferenceExportWizardViewModel_SelectFile_Exportpfad_wählen_;
					cofd.ShowNewFolderButton = true;
					cofd.SelectedPath = selectedPath;
					if (cofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						selectedPath = cofd.SelectedPath;
					}
					else
					{
						return;
					}
				}
			}

			// The batch tool starts only when no process of that name is running. If one is
			// running, or the executable is missing from this assembly's folder, the command ends
			// without any message.
			if (Process.GetProcessesByName("NFBatchTool").Length == 0)
			{
				var path = ZlpPathHelper.GetDirectoryPathNameFromFilePath(System.Reflection.Assembly.GetExecutingAssembly().Location);
				if (string.IsNullOrWhiteSpace(path))
				{
					return;
				}
				var file = ZlpPathHelper.Combine(path, "NFBatchTool.exe");
				if (!ZlpIOHelper.FileExists(file))
				{
					return;
				}
				// Example: choosing the folder C:\Export Data gives /batchexportnfx <repository
				// id> "C:\Export Data". The quotes keep a path with spaces as one argument, while
				// the Guid prints in its default hyphenated form, which contains no spaces.
				var parameters = string.Format("/batchexportnfx {0} \"{1}\"", Repository.Id, selectedPath);
				Process.Start(file, parameters);
			}
		}

		/// <summary>
		/// False for a password-protected repository, and also false while ProjectInfos holds no
		/// items.
		/// </summary>
		private bool CanExportAllProjects()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			return !Repository.PasswordForRepositoryRequired && ProjectInfos.Any();
		}

		// BatchImportAllProjects

		private void OnImportAllProjects()
		{
			// When the repository already holds projects, the user must accept that files with
			// matching Guids overwrite them. The dialog defaults to No, and No ends the command.
			if (ProjectInfos.Any())
			{
				if (InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFProjectsViewModel_OnImportAllProjects_Im_Projektspeicher___0___sind_bereits__1__Projekte_enthalten__Falls_Projekte_die_gleichen_Guids_haben__werden_diese_überschrieben___Sollen_die_gefundenen_nfx_Dateien_dennoch_alle_importiert_werden_,
																				Repository.Name, ProjectInfos.Count),
																				Strings.ElvobexManagerDialogTitle,
						NFMessageBoxButton.YesNo,
						NFMessageBoxImage.Question,
						NFMessageBoxResult.No
					) == NFMessageBoxResult.No)
				{
					return;
				}
			}

			var selectedPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			if (Environment.OSVersion.Version.Major >= 6)	// Vista or higher
			{
				var cofd = new CommonOpenFileDialog
				{
					Title = Strings.NFReferenceExportWizardViewModel_SelectFile_Exportpfad_wählen_,
					InitialDirectory = selectedPath,
					RestoreDirectory = true,
					IsFolderPicker = true
				};
				if (cofd.ShowDialog() == CommonFileDialogResult.Ok)
				{
					selectedPath = cofd.FileName;
				}
				else
				{
					return;
				}
			}
			else
			{
				using (var cofd = new System.Windows.Forms.FolderBrowserDialog())
				{
					cofd.Description = Strings.NFReferenceExportWizardViewModel_SelectFile_Exportpfad_wählen_;
					cofd.ShowNewFolderButton = true;
					cofd.SelectedPath = selectedPath;
					if (cofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
					{
						selectedPath = cofd.SelectedPath;
					}
					else
					{
						return;
					}
				}
			}

			// Checks the chosen folder for *.nfx files before launching anything, so a folder
			// without them gets an information message instead of a tool run.
			if (ZlpIOHelper.GetFiles(selectedPath, "*.nfx").Length == 0)
			{
				InfrastructureClientService.ShowMessageBox(Strings.NFProjectsViewModel_OnImportAllProjects_Hier_befinden_sich_keine_Projektkopien_im_Elvobex_Austauschformat_,
														   Strings.ElvobexManagerDialogTitle,
														   NFMessageBoxButton.OK,
														   NFMessageBoxImage.Information);
				return;
			}

			// As with the export, a running NFBatchTool process or a missing executable ends the
			// command silently. The final Yes/No/Cancel question is asked only after the tool is
			// known to exist.
			if (Process.GetProcessesByName("NFBatchTool").Length == 0)
			{
				var path = ZlpPathHelper.GetDirectoryPathNameFromFilePath(System.Reflection.Assembly.GetExecutingAssembly().Location);
				if (string.IsNullOrWhiteSpace(path))
				{
					return;
				}
				var file = ZlpPathHelper.Combine(path, "NFBatchTool.exe");
				if (!ZlpIOHelper.FileExists(file))
				{
					return;
				}

				var result = InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFProjectsViewModel_OnImportAllProjects_Sollen_die_Projekte_im_Verzeichnis_Inhalt_wirklich_nach__0__importiert_werden__Bitte_wählen_Sie_zusätzlich_das_zu_verwendende_Linksystem_aus, Repository.Name),
																	Strings.ElvobexManagerDialogTitle,
																	NFMessageBoxButton.YesNoCancel,
																	NFMessageBoxImage.Question,
																	NFMessageBoxResult.Cancel);
				// Yes selects filestore_elvobex, No selects filestore_filesystem, Cancel stops;
				// the question asks both "import?" and "which link system?".
				if (result == NFMessageBoxResult.Cancel)
				{
					return;
				}
				// Example: answering No for the folder D:\nfx gives /batchimportnfx <repository
				// id> "D:\nfx" filestore_filesystem.
				var parameters = string.Format("/batchimportnfx {0} \"{1}\" {2}", Repository.Id, selectedPath, result == NFMessageBoxResult.Yes ? "filestore_elvobex" : "filestore_filesystem");
				Process.Start(file, parameters);
			}
		}

		private bool CanImportAllProjects()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			if (!Repository.OfflineSqLite && Repository.WriteAccess)
			{
				return true;
			}
			return false;
		}

		// Login

		public void OnLogin()
		{
			// Navigates the modal region to the password view; LoggedIn is not changed by this
			// method.
			RegionManager.RequestNavigate("ModalDialogRegion", new Uri(@"/NFEnterPasswordView", UriKind.Relative));
		}

		/// <summary>
		/// Offered only while a login is required and not yet done; ShowSeparator4 follows this
		/// result.
		/// </summary>
		private bool CanLogin()
		{
			return LoginRequired && !LoggedIn;
		}

		//SyncOfflineCopy

		private Guid _LocalRepositoryGuid;
		/// <summary>
		/// These fields carry data from the sync start methods to their completion callbacks, which
		/// may run on a worker thread. Both sync directions reuse the fields and _StopWatch, so
		/// only one sync may run at a time. The Can methods keep to that by returning false while
		/// BackgroundOperationIsRunning is set.
		/// </summary>
		private Guid _LocalProjectGuid;
		private Guid _RemoteRepositoryGuid;
		private Guid _RemoteProjectGuid;
		private bool _FoundOfflineProject;
		private NFStructureItemViewModel _MigratedStructureItemNavigationItem;
		private NFStructureItemViewModel _OfflineStructureItemNavigationItem;
		private NFStructureItemViewModel _RemoteStructureItemNavigationItem;
		/// <summary>
		/// Shared by both sync directions and by fulltext indexing. Each start restarts it, and
		/// each completion stops it and logs the Hours, Minutes and Seconds of Elapsed.
		/// </summary>
		private readonly Stopwatch _StopWatch = new Stopwatch();

		/// <summary>
		/// Copies the selected online project into the offline repository. "Local" means the
		/// offline repository and "remote" means the selected item's repository; the project keeps
		/// the same id on both sides.
		/// </summary>
		private void OnSyncOfflineCopy()
		{
			// With no offline repository item there is nowhere to sync to. CanSyncOfflineCopy
			// already excludes this case, so this check covers direct calls.
			if (_ProjectNavigationViewModel.OfflineRepositoryItem == null)
			{
				return;
			}

			_LocalRepositoryGuid = _ProjectNavigationViewModel.OfflineRepositoryItem.Repository.Id;
			_RemoteRepositoryGuid = SelectedItem.Repository.Id;
			_LocalProjectGuid = SelectedItem.Project.Id;
			_RemoteProjectGuid = SelectedItem.Project.Id;

			// Find out whether the project already exists in the offline repository
			_FoundOfflineProject = false;
			_OfflineStructureItemNavigationItem = null;
			// A list entry counts only if both ids match and RepositoryService can still load its
			// project. An entry whose project no longer loads is skipped, which leads to a first
			// synchronization instead of a sync against a missing project.
			foreach (var projectInfo in _ProjectNavigationViewModel.OfflineRepositoryItem.ProjectInfos)
			{
				if (projectInfo.Repository.Id == _LocalRepositoryGuid && projectInfo.Project.Id == _LocalProjectGuid)
				{
					if (RepositoryService.GetProject(Engine.EndpointNamePostfix, _LocalRepositoryGuid, _LocalProjectGuid, false, false, false, false, false, false, false) == null)
					{
						continue;
					}
					_OfflineStructureItemNavigationItem = projectInfo;
					_FoundOfflineProject = true;
					break;
				}
			}

			// Offline-Projekt existiert noch nicht => erstmalige Synchronisierung
			if (_FoundOfflineProject == false)
			{
				// Neues Projekt in das Offline Repository exportieren ...
				var exportParams = new NFExportDefinition
				{
					FirstSynchronization = true,
					EnginePostfix = Engine.EndpointNamePostfix,
					RepositoryGuid = Repository.Id,
					ProjectGuid = SelectedItem.Project.Id,
					ExportTarget = NFExportTarget.Repository,
					SourceRootType = NFDomainObjectType.Project,
					SourceRootGuidList = new List<Guid> { SelectedItem.Project.Id },
					SourceRootTitle = SelectedItem.Project.Title,
					FileStoreFilesystem = SelectedItem.Project.FilesInFilesystem,
					FilesBasePath = SelectedItem.Project.FileWorkspacePath,
					Secret = RepositoryService.GetSecret(Engine.EndpointNamePostfix, Repository.Id),
					TargetEnginePostfix = _ProjectNavigationViewModel.OfflineRepositoryItem.Engine.EndpointNamePostfix,
					TargetRepositoryGuid = _ProjectNavigationViewModel.OfflineRepositoryItem.Repository.Id,
					TargetSecret = RepositoryService.GetSecret(_ProjectNavigationViewModel.OfflineRepositoryItem.Engine.EndpointNamePostfix, _ProjectNavigationViewModel.OfflineRepositoryItem.Repository.Id),
					AsTemplate = false,
					SyncLocalRepositoryGuid = _LocalRepositoryGuid,
					SyncLocalProjectGuid = _LocalProjectGuid,
					SyncRemoteRepositoryGuid = _RemoteRepositoryGuid,
					SyncRemoteProjectGuid = _RemoteProjectGuid,
					SyncLocalSecret = RepositoryService.GetSecret(Engine.EndpointNamePostfix, _LocalRepositoryGuid),
					SyncRemoteSecret = RepositoryService.GetSecret(Engine.EndpointNamePostfix, _RemoteRepositoryGuid)
				};
				// The first copy goes through the export pipeline, not BeginSyncProjects. The
				// definition targets the offline repository with that repository's engine and
				// secret, and it carries the sync ids and secrets of both sides. The method
				// returns without setting the busy state or starting the stopwatch.
				EventAggregator.GetEvent<NFExecuteExportEvent>().Publish(exportParams);
				return;
			}

			// Status setzen
			_SyncRemoteItem = SelectedItem; // SyncRemoteItem wird an OnSyncOfflineCopyCompleted übergeben
			// The busy state is set before the asynchronous call, so every Can method that checks
			// BackgroundOperationIsRunning returns false until a completion path clears it.
			InfrastructureClientService.BackgroundOperationIsInDeterminate = true;
			InfrastructureClientService.BackgroundOperationText = string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopy_Synchronisierung_des_Projekts___0___in_den_Offline_Projektspeicher_läuft___, SelectedItem.Project.Title);
			InfrastructureClientService.BackgroundOperationIsRunning = true;
			_StopWatch.Restart();
			Mouse.OverrideCursor = Cursors.AppStarting;

			// Synchronize the Projects asynchronously
			var projectServiceProxy = new NFProjectServiceProxy(Engine.EndpointNamePostfix);
			// The proxy is passed as the async state, so the callback can end the call and close
			// the same proxy. _FoundOfflineProject is always true here, because the false case
			// returned above.
			projectServiceProxy.ProjectServiceAsync.BeginSyncProjects(_LocalRepositoryGuid,
																	  _LocalProjectGuid,
																	  _RemoteRepositoryGuid,
																	  _RemoteProjectGuid,
																	  _FoundOfflineProject,
																	  true,  // 'SyncDirectionFlag'
																	  false, // 'SynchronizeRemoteSnapshotVersions'
																	  RepositoryService.GetSecret(Engine.EndpointNamePostfix, _LocalRepositoryGuid),
																	  RepositoryService.GetSecret(Engine.EndpointNamePostfix, _RemoteRepositoryGuid),
																	  OnSyncOfflineCopyCompleted, projectServiceProxy);
		}

		/// <summary>
		/// Runs when the service finishes, possibly off the UI thread, so cursor changes, busy
		/// flags, list updates and message boxes are posted through the UI dispatcher. Every path
		/// stops the stopwatch and clears the busy state; only Ok also updates and saves the sync
		/// metadata of both project copies.
		/// </summary>
		private void OnSyncOfflineCopyCompleted(IAsyncResult Result)
		{
			var projectServiceProxy = Result.AsyncState as NFProjectServiceProxy;
			bool endFailed;
			// If EndSyncProjects throws, syncResult is null and endFailed is true. FailSync then
			// closes the proxy, clears the busy state and shows the error, and nothing below runs.
			var syncResult = EndAsyncCall(() => projectServiceProxy.ProjectServiceAsync.EndSyncProjects(Result), out endFailed);
			if (endFailed)
			{
				FailSync(projectServiceProxy, string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_2, _SyncRemoteItem.Project.Title));
				return;
			}
			// Closed only after a successful End call. The failure path closes the proxy through
			// CloseProxy instead, which swallows exceptions.
			projectServiceProxy.Close();

			if (syncResult.ResultCode == NFSyncResultCode.Ok)
			{
				if (_FoundOfflineProject == false)
				{
					// Projekt wurde gefunden, ist aber noch nicht im Cache vorhanden => hinzufügen, damit der Cache im Folgenden auf den aktuellen Stand gebracht wird
					var project = RepositoryService.GetProject(Engine.EndpointNamePostfix, _LocalRepositoryGuid, _LocalProjectGuid, false, false, false, false, false, false, false);
					if (project != null)
					{
						_OfflineStructureItemNavigationItem = new NFStructureItemViewModel
						{
							Engine = Engine,
							Repository = _ProjectNavigationViewModel.OfflineRepositoryItem.Repository,
							Project = project,
							IsOpen = false,
							IsVisible = true
						};
						InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
						{
							_ProjectNavigationViewModel.OfflineRepositoryItem.ProjectInfos.Add(_OfflineStructureItemNavigationItem);
						}));
					}
				}
				// Progress 90 and 95 are published around the metadata updates of the offline and
				// online copies.
				EventAggregator.GetEvent<NFProgressEvent>().Publish(90);

				// The offline entry found at start is reloaded, then marked as synced, not checked
				// out, and linked to the partner repository returned by the service. It is then
				// saved to the offline repository.
				if (_OfflineStructureItemNavigationItem != null)
				{
					// Neue Offline Navigationsdaten regenerieren und NavigationViewModel für Offline-Repository aktualisieren
					_ProjectNavigationViewModel.ReloadProjectByItem(_OfflineStructureItemNavigationItem);

					_OfflineStructureItemNavigationItem.Project.LastSyncBy = NFSystemTools.GetExecutingUsername();
					_OfflineStructureItemNavigationItem.Project.LastSyncOn = DateTime.Now;
					_OfflineStructureItemNavigationItem.Project.SyncPartnerRepositoryId = syncResult.RemoteRepositoryGuid;
					_OfflineStructureItemNavigationItem.Project.CheckedOut = false;
					_OfflineStructureItemNavigationItem.Project.CheckedOutBy = "";
					_OfflineStructureItemNavigationItem.Project.State = NFEntityState.Modified;
					RepositoryService.SaveProject(Engine.EndpointNamePostfix, _ProjectNavigationViewModel.OfflineRepositoryItem.Repository.Id, _OfflineStructureItemNavigationItem.Project, false, false, false, false);
				}
				EventAggregator.GetEvent<NFProgressEvent>().Publish(95);

				// Neue Online Navigationsdaten regenerieren und NavigationViewModel für Online-Repository aktualisieren
				_ProjectNavigationViewModel.ReloadProjectByItem(_SyncRemoteItem);

				// Projekt auf db4o Server auschecken
				_SyncRemoteItem.Project.LastSyncBy = NFSystemTools.GetExecutingUsername();
				// The online copy gets the same sync stamp but is marked as checked out by the
				// current user, the opposite flag to the offline copy. It is saved back to its own
				// repository.
				_SyncRemoteItem.Project.LastSyncOn = DateTime.Now;
				_SyncRemoteItem.Project.CheckedOut = true;
				_SyncRemoteItem.Project.CheckedOutBy = NFSystemTools.GetExecutingUsername();
				_SyncRemoteItem.Project.CheckedOutOn = DateTime.Now;
				_SyncRemoteItem.Project.State = NFEntityState.Modified;
				RepositoryService.SaveProject(Engine.EndpointNamePostfix, _SyncRemoteItem.Repository.Id, _SyncRemoteItem.Project, false, false, false, false);

				// Öffnende Editoren schließen
				if (_SyncRemoteItem.IsOpen)
				{
					// NFCloseProjectEvent is published only for copies that are open in an editor;
					// copies that are not open are left alone.
					EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(_SyncRemoteItem);
				}
				if ((_OfflineStructureItemNavigationItem != null) && _OfflineStructureItemNavigationItem.IsOpen)
				{
					EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(_OfflineStructureItemNavigationItem);
				}

				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				// Example: an elapsed time of 1 h 5 min 7 s gives the format arguments 1, 5 and 7.
				// Elapsed.Hours excludes whole days, so a run longer than 24 hours reports only
				// the remainder.
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					// Queued before the busy-state reset. The dispatcher runs equal-priority
					// BeginInvoke items in order, so this repository's table is refreshed before
					// the success message appears.
					ProjectNavigationViewModel.RefreshProjectTable(Repository.Id);
				}));

				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					Mouse.OverrideCursor = null;
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Das_Online_Projekt___0___wurde_erfolgreich_in_die_Offline_Kopie_synchronisiert_, _SyncRemoteItem.Project.Title),
																			 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
																			 NFMessageBoxButton.OK,
																			 NFMessageBoxImage.Information);
				}));
			}
			else if (syncResult.ResultCode == NFSyncResultCode.Aborted)
			{
				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				// Aborted logs the duration and shows a warning; no project metadata is changed or
				// saved.
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					Mouse.OverrideCursor = null;
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Die_Synchronisierung_des_Online_Projekts___0___wurde_vorzeitig_abgebrochen_, _SyncRemoteItem.Project.Title),
																			 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
																			 NFMessageBoxButton.OK,
																			 NFMessageBoxImage.Warning);
				}));
			}
			else
			{
				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				var errMsg = string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_, _SyncRemoteItem.Project.Title);
				// The service's error text is appended only to the protocol entry; the message box
				// shows the localized text without it.
				errMsg += syncResult.ErrorMessage;
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(errMsg);

				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					Mouse.OverrideCursor = null;
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_2, _SyncRemoteItem.Project.Title),
																			 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler,
																			 NFMessageBoxButton.OK,
																			 NFMessageBoxImage.Error);
				}));
			}
		}

		/// <summary>
		/// Requires an offline repository item, a selected project, write access on both
		/// repositories, that this repository is not the offline SQLite one, and no reader mode.
		/// Example: a read-only offline repository disables the command even when the online one is
		/// writable.
		/// </summary>
		private bool CanSyncOfflineCopy()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			return (
				       ProjectNavigationViewModel.OfflineRepositoryItem != null &&
				       SelectedItem != null &&
				       !Repository.OfflineSqLite &&
				       Repository.WriteAccess &&
				       ProjectNavigationViewModel.OfflineRepositoryItem.Repository.WriteAccess &&
				       !InfrastructureClientService.ReaderMode
			       );
		}

		//SyncWithOnlineSource

		private NFStructureItemViewModel _SyncRemoteItem;
		/// <summary>
		/// _SyncRemoteItem (offline-copy direction) and _SyncLocalItem (online-source direction)
		/// capture the selected item at start, so the callbacks still refer to it after the
		/// selection changes.
		/// </summary>
		private NFStructureItemViewModel _SyncLocalItem;

		/// <summary>
		/// Pushes the selected offline project back to its partner repository.
		/// SyncPartnerRepositoryId.Value throws when it has no value, and CanSyncWithOnlineSource
		/// enables the command only when it has one; OfflineRepositoryItem must also be set.
		/// </summary>
		private void OnSyncWithOnlineSource()
		{
			_LocalRepositoryGuid = _ProjectNavigationViewModel.OfflineRepositoryItem.Repository.Id;
			_RemoteRepositoryGuid = SelectedItem.Project.SyncPartnerRepositoryId.Value;
			_LocalProjectGuid = SelectedItem.Project.Id;
			_RemoteProjectGuid = SelectedItem.Project.Id;

			// Find out, on which server the Engine.EndpointNamePostfix with the Guid of the synchrone Project exists
			_RemoteStructureItemNavigationItem = null;
			// Searches every repository item for an entry that has the partner repository id and
			// the same project id and still loads. The inner break leaves only the project loop,
			// so the outer check ends the search. If nothing is found, the method returns with no
			// message and no busy state.
			foreach (NFRepositoryItemViewModel repoItem in _ProjectNavigationViewModel.RepositoryItems)
			{
				foreach (NFStructureItemViewModel projectInfo in repoItem.ProjectInfos)
				{
					if (projectInfo.Repository.Id == _RemoteRepositoryGuid && projectInfo.Project.Id == _RemoteProjectGuid)
					{
						if (RepositoryService.GetProject(Engine.EndpointNamePostfix, _RemoteRepositoryGuid, _RemoteProjectGuid, false, false, false, false, false, false, false) == null)
						{
							continue;
						}
						_RemoteStructureItemNavigationItem = projectInfo;
						break;
					}
				}
				if (_RemoteStructureItemNavigationItem != null)
				{
					break;
				}
			}
			if (_RemoteStructureItemNavigationItem == null)
			{
				return;
			}

			// Status setzen
			_SyncLocalItem = SelectedItem; // SyncLocalItem wird an OnSyncWithOnlineSourceCompleted übergeben
			InfrastructureClientService.BackgroundOperationIsInDeterminate = true;
			InfrastructureClientService.BackgroundOperationText = string.Format(Strings.NFRepositoryItemViewModel_OnSyncWithOnlineSource_Synchronisierung_des_Offline_Projekts___0___in_den_Online_Projektspeicher___1___läuft___, SelectedItem.Project.Title, _RemoteStructureItemNavigationItem.Repository.Name);
			InfrastructureClientService.BackgroundOperationIsRunning = true;
			_StopWatch.Restart();
			Mouse.OverrideCursor = Cursors.AppStarting;

			// Synchronize the Projects asynchronously
			var projectServiceProxy = new NFProjectServiceProxy(Engine.EndpointNamePostfix);
			// The online side is passed first here, whereas OnSyncOfflineCopy passes the offline
			// side first; the secrets follow the same order. The existence flag is fixed to true
			// because the partner entry was just found.
			projectServiceProxy.ProjectServiceAsync.BeginSyncProjects(
				_RemoteRepositoryGuid,
				_RemoteProjectGuid,
				_LocalRepositoryGuid,
				_LocalProjectGuid,
				true,  // 'SourceProjectExists'
				true,  // 'SyncDirectionFlag'
				false, // 'SynchronizeRemoteSnapshotVersions'
				RepositoryService.GetSecret(Engine.EndpointNamePostfix, _RemoteRepositoryGuid),
				RepositoryService.GetSecret(Engine.EndpointNamePostfix, _LocalRepositoryGuid),
				OnSyncWithOnlineSourceCompleted, projectServiceProxy);
		}

		/// <summary>
		/// Mirrors OnSyncOfflineCopyCompleted with the roles swapped. On Ok, the offline copy in
		/// _SyncLocalItem is stamped as checked out by the current user and the online copy as not
		/// checked out, both are saved, and open editors of both copies are closed.
		/// </summary>
		private void OnSyncWithOnlineSourceCompleted(IAsyncResult Result)
		{
			var projectServiceProxy = Result.AsyncState as NFProjectServiceProxy;
			bool endFailed;
			var syncResult = EndAsyncCall(() => projectServiceProxy.ProjectServiceAsync.EndSyncProjects(Result), out endFailed);
			if (endFailed)
			{
				FailSync(projectServiceProxy, string.Format(Strings.NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_3, _SyncLocalItem.Project.Title));
				return;
			}
			projectServiceProxy.Close();

			if (syncResult.ResultCode == NFSyncResultCode.Ok)
			{
				EventAggregator.GetEvent<NFProgressEvent>().Publish(90);

				// Neue Online Navigationsdaten regenerieren und NavigationViewModel für Online-Repository aktualisieren
				_ProjectNavigationViewModel.ReloadProjectByItem(_SyncLocalItem);
				_SyncLocalItem.Project.LastSyncBy = NFSystemTools.GetExecutingUsername();
				_SyncLocalItem.Project.LastSyncOn = DateTime.Now;
				_SyncLocalItem.Project.CheckedOut = true;
				_SyncLocalItem.Project.CheckedOutBy = NFSystemTools.GetExecutingUsername();
				_SyncLocalItem.Project.CheckedOutOn = DateTime.Now;
				_SyncLocalItem.Project.State = NFEntityState.Modified;
				RepositoryService.SaveProject(Engine.EndpointNamePostfix, _SyncLocalItem.Repository.Id, _SyncLocalItem.Project, false, false, false, false);
				EventAggregator.GetEvent<NFProgressEvent>().Publish(95);

				// Neue Offline Navigationsdaten regenerieren und NavigationViewModel für Offline-Repository aktualisieren
				_ProjectNavigationViewModel.ReloadProjectByItem(_RemoteStructureItemNavigationItem);
				_RemoteStructureItemNavigationItem.Project.LastSyncBy = NFSystemTools.GetExecutingUsername();
				_RemoteStructureItemNavigationItem.Project.LastSyncOn = DateTime.Now;
				_RemoteStructureItemNavigationItem.Project.CheckedOut = false;
				_RemoteStructureItemNavigationItem.Project.CheckedOutBy = "";
				_RemoteStructureItemNavigationItem.Project.State = NFEntityState.Modified;
				RepositoryService.SaveProject(Engine.EndpointNamePostfix, _RemoteStructureItemNavigationItem.Repository.Id, _RemoteStructureItemNavigationItem.Project, false, false, false, false);

				// Öffnende Editoren schließen
				if (_SyncLocalItem.IsOpen)
				{
					EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(_SyncLocalItem);
				}
				if (_RemoteStructureItemNavigationItem.IsOpen)
				{
					EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(_RemoteStructureItemNavigationItem);
				}

				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					// Refreshes this repository's table, which in this direction is the offline
					// repository, since only offline repositories enable the command.
					ProjectNavigationViewModel.RefreshProjectTable(Repository.Id);
				}));

				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					Mouse.OverrideCursor = null;
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_Das_Offline_Projekt___0___wurde_erfolgreich_mit_seiner_Online_Kopie_synchronisiert_, _SyncLocalItem.Project.Title),
																			 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
																			 NFMessageBoxButton.OK,
																			 NFMessageBoxImage.Information);
				}));
			}
			else if (syncResult.ResultCode == NFSyncResultCode.Aborted)
			{
				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					Mouse.OverrideCursor = null;
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_Die_Synchronisierung_des_Offline_Projekts___0___wurde_vorzeitig_abgebrochen_, _SyncLocalItem.Project.Title),
																			 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
																			 NFMessageBoxButton.OK,
																			 NFMessageBoxImage.Warning);
				}));
			}
			else
			{
				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Dauer_der_letzten_Synchronisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				var errMsg = string.Format(Strings.NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_2, _SyncLocalItem.Project.Title);
				// As in the other direction, only the protocol entry receives the service's error
				// text.
				errMsg += syncResult.ErrorMessage;
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(errMsg);

				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					Mouse.OverrideCursor = null;
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnSyncWithOnlineSourceCompleted_3, _SyncLocalItem.Project.Title),
																			 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler,
																			 NFMessageBoxButton.OK,
																			 NFMessageBoxImage.Error);
				}));
			}
		}

		/// <summary>
		/// Only an offline repository (SQLite or SQL CE) offers this command. The selected project
		/// must name a sync partner that appears in RepositoryItems, and both repositories need
		/// write access outside reader mode. Example: a partner id that matches no loaded
		/// repository item disables the command.
		/// </summary>
		private bool CanSyncWithOnlineSource()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			if (ProjectNavigationViewModel.OfflineRepositoryItem != null && SelectedItem != null)
			{
				if (Repository.OfflineSqLite || Repository.OfflineSqlCe)
				{
					if (SelectedItem.Project.SyncPartnerRepositoryId.HasValue)
					{
						var matchingOnlineRepository = ProjectNavigationViewModel.RepositoryItems.FirstOrDefault(n => n.Repository.Id == SelectedItem.Project.SyncPartnerRepositoryId.Value);
						if (matchingOnlineRepository != null && Repository.WriteAccess && matchingOnlineRepository.Repository.WriteAccess)
						{
							return !InfrastructureClientService.ReaderMode;
						}
					}
				}
			}
			return false;
		}

		//RemoveWriteProtection

		private void OnRemoveWriteProtection()
		{
			// Clears the checked-out flag, such as the one a sync sets, and saves at once.
			// RaisePropertyChangedEvents lets the item's bindings show the change, and the wait
			// cursor covers the synchronous save.
			Mouse.OverrideCursor = Cursors.Wait;
			SelectedItem.Project.CheckedOut = false;
			SelectedItem.Project.State = NFEntityState.Modified;
			RepositoryService.SaveProject(Engine.EndpointNamePostfix, SelectedItem.Repository.Id, SelectedItem.Project, false, true, true, false);
			SelectedItem.RaisePropertyChangedEvents();

			Mouse.OverrideCursor = null;
		}

		/// <summary>
		/// Offered only when the selected project is checked out and this repository is writable,
		/// outside reader mode and outside background work.
		/// </summary>
		private bool CanRemoveWriteProtection()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			return (SelectedItem != null) && Repository.WriteAccess && SelectedItem.Project.CheckedOut && !InfrastructureClientService.ReaderMode;
		}

		//DeleteRepository

		private void OnDeleteRepository()
		{
			// The delete wizard that listens for this event receives the whole repository object.
			EventAggregator.GetEvent<NFShowDeleteRepositoryWizardEvent>().Publish(Repository);
		}

		private bool CanDeleteRepository()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			// Requires LoggedIn to be true; LoginRequired being false is not enough.
			return Repository != null && LoggedIn && !InfrastructureClientService.ReaderMode;
		}

		//EditRepository

		private void OnEditRepository()
		{
			// Passes a properties bag with no structure item, which makes this a repository-level
			// edit. OnShowProjectProperties, by contrast, passes the selected item.
			Mouse.OverrideCursor = Cursors.Wait;
			EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Publish(new NFPropertiesBag(null, Repository));
		}

		private bool CanEditRepository()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			return (Repository != null) && !InfrastructureClientService.ReaderMode;
		}

		// RepositoryInfo

		private void OnRepositoryInfo()
		{
			InfrastructureClientService.ShowMessageBox(Strings.NFRepositoryItemViewModel_OnRepositoryInfo_Diese_Funktion_ist_noch_nicht_implementiert_,
													   Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
													   NFMessageBoxButton.OK,
													   NFMessageBoxImage.Information); // Hinweis
		}

		private bool CanRepositoryInfo()
		{
			// Always enabled, regardless of background work or access rights.
			return true;
		}

		// CreateFulltextIndex

		private void OnCreateFulltextIndex()
		{
			// The question defaults to No, and only Yes starts indexing.
			if (InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndex_Soll_die_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___jetzt_gestartet_werden_, Repository.Name),
														   Strings.NFRepositoryItemViewModel_OnCreateFulltextIndex_Bestätigung,
														   NFMessageBoxButton.YesNo,
														   NFMessageBoxImage.Question,
														   NFMessageBoxResult.No) == NFMessageBoxResult.Yes)
			{
				// Status setzen
				InfrastructureClientService.BackgroundOperationIsInDeterminate = true;
				InfrastructureClientService.BackgroundOperationText = Strings.NFRepositoryItemViewModel_OnCreateFulltextIndex_Volltext_Indizierung_läuft___;
				InfrastructureClientService.BackgroundOperationIsRunning = true;
				_StopWatch.Restart();
				Mouse.OverrideCursor = Cursors.AppStarting;

				// Create the Index asynchronously
				var projectServiceProxy = new NFFulltextSearchServiceProxy(Engine.EndpointNamePostfix);
				// The proxy is passed as the async state, so OnCreateFulltextIndexCompleted can
				// end the call and close it.
				projectServiceProxy.FulltextSearchServiceAsync.BeginCreateUpdateIndex(Repository, true, true, false, true, OnCreateFulltextIndexCompleted, projectServiceProxy);
			}
		}

		/// <summary>
		/// Stops the stopwatch and logs the duration before ending the call. The logged time
		/// therefore runs from start to callback, and it is logged even when EndCreateUpdateIndex
		/// then throws.
		/// </summary>
		private void OnCreateFulltextIndexCompleted(IAsyncResult Result)
		{
			// The catch resets the background status and reports the error, so a failing
			// EndCreateUpdateIndex does not leave the UI stuck in the busy state.
			try
			{
				// Abschlussmeldung in Protokoll aufnehmen
				_StopWatch.Stop();
				EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Dauer_der_letzten_Volltextindex_Aktualisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

				// Endmeldung in der Statusleiste aktualisieren und CursorBusy wieder deaktivieren
				var projectServiceProxy = Result.AsyncState as NFFulltextSearchServiceProxy;
				var fulltextIndexResult = projectServiceProxy.FulltextSearchServiceAsync.EndCreateUpdateIndex(Result);
				projectServiceProxy.Close();

				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					// Projektliste leeren und neu hinzufügen
					ProjectInfos.Clear();
					// After every completed index run, whatever the result code, the project list
					// is rebuilt on the UI thread from a fresh GetProjects call. These items get
					// no Category, unlike those built by Reload.
					var projects = RepositoryService.GetProjects(Engine.EndpointNamePostfix, Repository.Id).ToList();
					foreach (var project in projects)
					{
						ProjectInfos.Add(
							new NFStructureItemViewModel
							{
								Engine = Engine,
								Repository = Repository,
								Project = project,
								IsOpen = false,
								IsVisible = true
							});
					}
				}));

				// Queued after the rebuild, so the list is refreshed before the busy state clears,
				// and both happen before any result message, which is queued later still.
				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationText = "";
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					Mouse.OverrideCursor = null;
				}));

				// Only Ok publishes NFFulltextIndexRefreshedEvent, and it is published from the
				// callback thread rather than through the dispatcher.
				if (fulltextIndexResult.ResultCode == NFFulltextIndexResultCode.Ok)
				{
					InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
					{
						InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Der_Volltextindex_für_den_Elvobex_Projektspeicher___0___wurde_erfolgreich_erzeugt_bzw__aktualisiert_, Repository.Name),
																Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
																NFMessageBoxButton.OK,
																NFMessageBoxImage.Information);
					}));
					
					// Update flag in repository view
					EventAggregator.GetEvent<NFFulltextIndexRefreshedEvent>().Publish(Repository);
				}
				else if (fulltextIndexResult.ResultCode == NFFulltextIndexResultCode.Aborted)
				{
					InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
					{
						InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Die_Volltextindizierung_für_den_Elvobex_Projektspeicher___0___wurde_vorzeitig_abgebrochen_, Repository.Name),
																Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
																NFMessageBoxButton.OK,
																NFMessageBoxImage.Warning);
					}));
				}
				else
				{
					// The service's error text goes both into the protocol and into the message
					// box, as the second argument of the same format string.
					EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Bei_der_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___trat_ein_Fehler_auf_, Repository.Name, fulltextIndexResult.ErrorMessage));
					
					InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
					{
						InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Bei_der_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___trat_ein_Fehler_auf_, Repository.Name, fulltextIndexResult.ErrorMessage),
																Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler,
																NFMessageBoxButton.OK,
																NFMessageBoxImage.Error);
					}));
				}
			}
			catch (Exception ex)
			{
				// The proxy is read again from the async state because the variable inside the try
				// block may never have been assigned. Closing can itself throw, so CloseProxy
				// discards that exception.
				var failedProxy = Result.AsyncState as NFFulltextSearchServiceProxy;
				if (failedProxy != null)
				{
					CloseProxy(() => failedProxy.Close());
				}
				InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
				{
					InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
					InfrastructureClientService.BackgroundOperationText = "";
					InfrastructureClientService.BackgroundOperationIsRunning = false;
					Mouse.OverrideCursor = null;
					InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFRepositoryItemViewModel_OnCreateFulltextIndexCompleted_Bei_der_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___trat_ein_Fehler_auf_, Repository.Name, ex.Message),
															Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler,
															NFMessageBoxButton.OK,
															NFMessageBoxImage.Error);
				}));
			}
		}

		/// <summary>
		/// Shared failure path of both sync callbacks when EndSyncProjects throws. It closes the
		/// proxy and ignores any error, stops the stopwatch without logging a duration, and on the
		/// UI thread clears the busy state and shows the given message.
		/// </summary>
		private void FailSync(NFProjectServiceProxy projectServiceProxy, string message)
		{
			CloseProxy(() => projectServiceProxy.Close());
			_StopWatch.Stop();
			InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
			{
				Mouse.OverrideCursor = null;
				InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
				InfrastructureClientService.BackgroundOperationIsRunning = false;
				InfrastructureClientService.ShowMessageBox(message,
														 Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Fehler,
														 NFMessageBoxButton.OK,
														 NFMessageBoxImage.Error);
			}));
		}

		/// <summary>
		/// Turns an exception from an End call into a flag. On success, failed is false and the
		/// result is returned. On any exception, failed is true and default(T) is returned, which
		/// is null for a reference type, so callers must test failed before using the result. The
		/// exception itself is discarded.
		/// </summary>
		private static T EndAsyncCall<T>(Func<T> end, out bool failed)
		{
			failed = false;
			try
			{
				return end();
			}
			catch (Exception)
			{
				failed = true;
				return default(T);
			}
		}

		/// <summary>
		/// Runs a close action and discards any exception, so cleanup inside an error path cannot
		/// raise a second error.
		/// </summary>
		private static void CloseProxy(Action close)
		{
			try
			{
				close();
			}
			catch (Exception)
			{
			}
		}

		private bool CanCreateFulltextIndex()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}

			//Favoritenlisten-Repositories bekommen keine toolbars mehr. Der CreateFulltextIndexCommand wird über den Context-
			//menü-mechanismus angezogen.
			if (String.Equals(Repository.RepositoryType, "Favorites", StringComparison.OrdinalIgnoreCase))
			{
				return false;
			}
			// Any open project blocks indexing. With three projects listed and one of them IsOpen,
			// the loop returns false before write access is checked.
			foreach (var item in ProjectInfos)
			{
				if (item.IsOpen)
				{
					return false;
				}
			}
			
			if (Repository.WriteAccess)
			{
				return !InfrastructureClientService.ReaderMode;
			}
			
			return false;
		}

		// ShowProjectProperties

		private void OnShowProjectProperties()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			// The bag pairs the selected structure item with its project, whereas OnEditRepository
			// passes null in place of the item.
			EventAggregator.GetEvent<NFShowPropertiesDialogEvent>().Publish(new NFPropertiesBag(SelectedItem, SelectedItem.Project));
		}

		private bool CanShowProjectProperties()
		{
			return SelectedItem != null;
		}

		//Refresh

		private void OnRefresh()
		{
			// Reload runs synchronously on the calling thread, so the wait cursor covers the whole
			// service round-trip.
			Mouse.OverrideCursor = Cursors.Wait;
			Reload();
			Mouse.OverrideCursor = null;
		}

		private bool CanRefresh()
		{
			// Disabled for password-protected repositories whatever the value of LoggedIn;
			// background work does not disable it.
			return !Repository.PasswordForRepositoryRequired;
		}

		// OpenProject
		
		public void OnOpenProject()
		{
			// Publishes the selection first, then marks the matching list entry as open. An entry
			// that is already open is left as is and the collection is not refreshed.
			// UpdateCommandStates follows because CanCreateFulltextIndex depends on open entries.
			EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(SelectedItem);
			foreach (var projectInfo in ProjectInfos)
			{
				// The match goes through the static object.Equals, so an Equals override on the
				// item type decides it.
				if (Equals(projectInfo, SelectedItem) && !projectInfo.IsOpen)
				{
					projectInfo.IsOpen = true;
					ProjectInfos.UpdateCollection();
					break;
				}
			}
			UpdateCommandStates();
		}

		public bool CanOpenProject()
		{
			return (SelectedItem != null);
		}

		//DeleteProject
		
		public void OnDeleteProject()
		{
			// For a Favorites repository nothing happens at all. Otherwise, deletion is refused
			// while any structure item is open anywhere in the client.
			if (!String.Equals(Repository.RepositoryType, "Favorites", StringComparison.OrdinalIgnoreCase))
			{
				if (InfrastructureClientService.OpenStructureItems.Any())
				{
					InfrastructureClientService.ShowMessageBox(Strings.NFRepositoryItemViewModel_OnDeleteProject_,
															   Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis,
															   NFMessageBoxButton.OK,
															   NFMessageBoxImage.Information); // Hinweis
					return;
				}

				// Selection changes are ignored from here until the delete ends, so afterwards
				// SelectedItem still refers to the deleted item. The reselection loop below needs
				// that to skip the deleted item by project id.
				_SelectionsAllowed = false;
				if (SelectedItem.IsOpen)
				{
					EventAggregator.GetEvent<NFCloseProjectEvent>().Publish(SelectedItem);
				}
				// The entry leaves ProjectInfos only when ProjectController reports success. On
				// failure it stays, and the selection logic below still runs.
				if (ProjectController.DeleteProject(SelectedItem, false))
				{
					ProjectInfos.Remove(SelectedItem);
				}
				_SelectionsAllowed = true;

				// select previously selected item - if exists
				if (InfrastructureClientService.OpenStructureItems.Count > 0)
				{
					// The first open item of a different project becomes the selection. With no
					// open items, or only items of the deleted project, the selection is cleared.
					bool wasFound = false;
					foreach (NFStructureItemViewModel item in InfrastructureClientService.OpenStructureItems)
					{
						if (item.Project.Id != SelectedItem.Project.Id)
						{
							SelectedItem = item;
							wasFound = true;
							break;
						}
					}

					if (!wasFound)
					{
						SelectedItem = null;
					}
				}
				else
				{
					SelectedItem = null;
				}

			}
		}

		public bool CanDeleteProject()
		{
			if (InfrastructureClientService.BackgroundOperationIsRunning)
			{
				return false;
			}
			// Needs a selected project, write access and no background work running.
			if ((SelectedItem != null) && Repository.WriteAccess)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Both handlers ignore the text and only re-evaluate the commands, because many Can
		/// methods return false while a background operation runs.
		/// </summary>
		private void BackgroundOperationStarted(string Text)
		{
			UpdateCommandStates();
		}

		private void BackgroundOperationEnded(string Text)
		{
			UpdateCommandStates();
		}

		/// <summary>
		/// Lädt die komplette Liste aller für den Benutzer sichtbaren Projekte neu.
		/// </summary>
		private void Reload()
		{
			// Clears before fetching, so an exception from GetProjects leaves the list empty. Each
			// item starts closed and visible, with its category taken from SystemService.
			ProjectInfos.Clear();
			var projects = RepositoryService.GetProjects(Engine.EndpointNamePostfix, Repository.Id).ToList();
			foreach (var project in projects)
			{
				var structureItem = new NFStructureItemViewModel
				{
					Engine = Engine,
					Repository = Repository,
					Project = project,
					IsOpen = false,
					IsVisible = true,
					Category = SystemService.GetCategory(project)
				};
				ProjectInfos.Add(structureItem);
			}
			UpdateCommandStates();
		}

		public void RaisePropertyChangedEvents()
		{
			// Re-raises only Caption; the other properties derived from Repository are not
			// re-raised here.
			RaisePropertyChanged("Caption");
		}

		/// <summary>
		/// Handles a change of dependent data (table layout).
		/// </summary>
		public void RefreshProjectTable()
		{
			// Refreshes the views over the existing items without reloading them from the service.
			ProjectInfos.UpdateCollection();
		}

		/// <summary>
		/// Raises CanExecuteChanged on every command so bound controls query the Can methods again,
		/// then re-raises the separator and repository-menu flags derived from them. The casts hold
		/// because the constructor creates each command as a DelegateCommand.
		/// </summary>
		public override void UpdateCommandStates()
		{
			((DelegateCommand)OpenProjectCommand).RaiseCanExecuteChanged();
			((DelegateCommand)NewProjectCommand).RaiseCanExecuteChanged();
			((DelegateCommand)ExportProjectCommand).RaiseCanExecuteChanged();
			((DelegateCommand)ImportProjectCommand).RaiseCanExecuteChanged();
			((DelegateCommand)DeleteProjectCommand).RaiseCanExecuteChanged();
			((DelegateCommand)ShowProjectPropertiesCommand).RaiseCanExecuteChanged();
			((DelegateCommand)ExportAllProjectsCommand).RaiseCanExecuteChanged();
			((DelegateCommand)ImportAllProjectsCommand).RaiseCanExecuteChanged();
			((DelegateCommand)SyncOfflineCopyCommand).RaiseCanExecuteChanged();
			((DelegateCommand)SyncWithOnlineSourceCommand).RaiseCanExecuteChanged();
			((DelegateCommand)RemoveWriteProtectionCommand).RaiseCanExecuteChanged();
			((DelegateCommand)LoginCommand).RaiseCanExecuteChanged();
			((DelegateCommand)CreateFulltextIndexCommand).RaiseCanExecuteChanged();
			((DelegateCommand)DeleteRepositoryCommand).RaiseCanExecuteChanged();
			((DelegateCommand)EditRepositoryCommand).RaiseCanExecuteChanged();
			((DelegateCommand)RepositoryInfoCommand).RaiseCanExecuteChanged();
			((DelegateCommand)RefreshCommand).RaiseCanExecuteChanged();
			RaisePropertyChanged("ShowSeparator1");
			RaisePropertyChanged("ShowSeparator2");
			RaisePropertyChanged("ShowSeparator3");
			RaisePropertyChanged("ShowSeparator4");
			RaisePropertyChanged("ShowSeparator5");
			RaisePropertyChanged("ShowSeparator6");
			RaisePropertyChanged("ShowSeparator8");
			RaisePropertyChanged("ShowRepositoryMenu");
		}

		public override void SubscribeToEvents()
		{
			// ThreadOption.UIThread makes Prism call both handlers on the UI thread, whichever
			// thread publishes the event.
			EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Subscribe(BackgroundOperationStarted, ThreadOption.UIThread);
			EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Subscribe(BackgroundOperationEnded, ThreadOption.UIThread);
		}

		public override void UnsubscribeFromEvents()
		{
			// Passes the same method groups as SubscribeToEvents so that Prism can match the
			// subscriptions; Dispose calls this method.
			EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Unsubscribe(BackgroundOperationStarted);
			EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Unsubscribe(BackgroundOperationEnded);
		}
		#endregion

		public override string ToString()
		{
			return base.ToString();
		}

		void OnClosed(object sender, Telerik.Windows.Controls.WindowClosedEventArgs e)
		{
			// Copies the Telerik window's dialog result into ConfirmationStatus. A window closed
			// without a result leaves the previous value in place.
			if (e.DialogResult.HasValue)
			{
				ConfirmationStatus = e.DialogResult.Value;
			}
		}
	}
}

/*
 * Runs a three-page import wizard that fills in a shared import definition taken from the
 * export/import controller and hands it to that controller's Import call. Initialize has to run
 * before each opening. It drops old targets and moves the PropertyChanged subscription to the
 * controller's current definition. It then loads saved defaults, takes the import target from the
 * active project structure selection, builds the list of repositories the user may manage, picks
 * one, and shows the first page. The navigation commands move CurrentPage by its index in Pages,
 * and every change on the definition re-evaluates which buttons are enabled. Finish may ask
 * whether to copy a project from an export file that already exists, then imports and closes the
 * view only on success.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using ZetaLongPaths;
using Elvobex.Tools;


namespace Elvobex.Presentation.WPF.Module.ExportImport
{
	/// <summary>
	/// CreationPolicy.Shared makes the MEF container hand out one instance, so fields survive
	/// between openings of the wizard; this is why Initialize clears and rebuilds its state each
	/// time.
	/// </summary>
	[Export(typeof(NFImportWizardViewModel))]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public sealed class NFImportWizardViewModel : NFViewModel
	{
		/// <summary>
		/// Guards Dispose so the event unsubscription runs at most once.
		/// </summary>
		private bool _Disposed = false;

		// private properties

		private NFWizardPageViewModelBase _CurrentPage;
		/// <summary>
		/// Built lazily by the Pages getter; its order is the order in which the wizard shows its
		/// pages.
		/// </summary>
		private ReadOnlyCollection<NFWizardPageViewModelBase> _Pages;

		/// <summary>
		/// The three targets are set only in Initialize, from the node selected in the open project
		/// structure, and passed unchanged to Import in OnFinish.
		/// </summary>
		private NFProject _TargetProject;
		private NFStructureNode _TargetStructureNode;
		/// <summary>
		/// Holds the project of the target structure node, replaced by its parent structure node
		/// when it has one.
		/// </summary>
		private NFNode _TargetStructureNodeParent;
		/// <summary>
		/// Backing field for SelectedRepositoryId; its setter also pushes repository data into the
		/// import definition.
		/// </summary>
		private Guid _SelectedRepositoryId;

		public NFImportWizardViewModel() : base(true)
		{
			// Services are resolved once here; the commands are created before any page exists,
			// and their Can methods build Pages lazily when first queried.
			this.ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
			this.ExportImportController = ServiceLocator.Current.GetInstance<INFExportImportController>();

			this.NotImplementedCommand = new DelegateCommand(this.OnNotImplemented, this.CanNotImplemented);
			this.MovePreviousCommand = new DelegateCommand(this.OnMovePrevious, this.CanMovePrevious);
			this.MoveNextCommand = new DelegateCommand(this.OnMoveNext, this.CanMoveNext);
			this.FinishCommand = new DelegateCommand(this.OnFinish, this.CanFinish);
			this.CancelCommand = new DelegateCommand(this.OnCancel, this.CanCancel);
					
			// Takes the controller's definition without subscribing to its PropertyChanged;
			// Initialize later replaces it and adds the subscription.
			this.ImportDefinition = this.ExportImportController.ImportDefinition;
		}		

		/// <summary>
		/// Unsubscribes only on an explicit dispose that has not already run, but always calls the
		/// base Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!this._Disposed)
			{
				if (disposing)
				{
					this.UnsubscribeFromEvents();
				}
			}
			this._Disposed = true;
			base.Dispose(disposing);
		}

		// public Properties

		public INFImportWizardView View { get; set; }

		public INFProjectController ProjectController { get; private set; }
		public INFExportImportController ExportImportController { get; private set; }

		public ObservableCollection<NFRepository> Repositories { get; private set; }
		public NFImportDefinition ImportDefinition { get; set; }
		/// <summary>
		/// The setter acts only when the value changes; with a non-empty id and a definition
		/// present it copies the id into the definition. It depends on Repositories, which
		/// Initialize builds before it sets this property.
		/// </summary>
		public Guid SelectedRepositoryId {
			get { return _SelectedRepositoryId; }
			set {
				if(this._SelectedRepositoryId != value) {
					this._SelectedRepositoryId = value;
					this.RaisePropertyChanged(nameof(SelectedRepositoryId));
					if(value != Guid.Empty && this.ImportDefinition != null) {
						this.ImportDefinition.RepositoryGuid = this._SelectedRepositoryId;
						// If the id is not in Repositories, the guid is still written but the base
						// path and secret keep their old values.
						var selectedRepository = this.Repositories.FirstOrDefault(n => n.Id == this._SelectedRepositoryId);
						if(selectedRepository != null) {
							this.ImportDefinition.ProjectFilesBasePath = selectedRepository.ProjectFilesBasePath;
							this.ImportDefinition.Secret = this.RepositoryService.GetSecret(selectedRepository.EnginePostfix, this._SelectedRepositoryId);
						}
					}
				}
			} 
		}
		
		/// <summary>
		/// Clears IsCurrentPage on the old page and sets it on the new one, so at most one page is
		/// flagged at a time.
		/// </summary>
		public NFWizardPageViewModelBase CurrentPage
		{
			get { return _CurrentPage; }
			private set
			{
				if (value == _CurrentPage) { return; }
				if (_CurrentPage != null)
				{
					_CurrentPage.IsCurrentPage = false;
				}
				_CurrentPage = value;
				if (_CurrentPage != null)
				{
					_CurrentPage.IsCurrentPage = true;
				}
				this.RaisePropertyChanged(nameof(CurrentPage));
				// IsOnLastPage is derived from the current page, so it is announced together with
				// CurrentPage.
				this.RaisePropertyChanged(nameof(IsOnLastPage));
			}
		}

		/// <summary>
		/// With three pages, index 2 gives true; with no current page the index is -1 and the
		/// result is false.
		/// </summary>
		public bool IsOnLastPage { get { return CurrentPageIndex == Pages.Count - 1; } }

		private int CurrentPageIndex
		{
			get
			{
				// Returns -1 before Initialize has set the first page.
				if (CurrentPage == null) { return -1; }
				return Pages.IndexOf(CurrentPage);
			}
		}

		public ReadOnlyCollection<NFWizardPageViewModelBase> Pages
		{
			get
			{
				if (_Pages == null)
				{
					CreatePages();
				}
				return _Pages;
			}
		}
		
		public bool IciImportPossible
		{
			get
			{
				// True only when exactly one node is selected in the open project structure, that
				// node is a project node, and the ICI integration flag is set.
				return (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null &&
						 this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Count == 1 &&
						 this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.First() is NFProjectNodeViewModel &&
						 NFIntegrationContext.ICI
						 );
			}
		}

		public string FooterTextLabel { get; set; }
		public string FooterTextContent { get; set; }

		// LocalizationProperties

		public string ButtonPreviousText
		{
			// Looked up on each read, so the text follows the localizer's current language.
			get { return this.Localizer.GetString("Common", "WizardPrevious", "", ""); }
		}
		public string ButtonNextText
		{
			get { return this.Localizer.GetString("Common", "WizardNext", "", ""); }
		}
		public string ButtonFinishText
		{
			get { return this.Localizer.GetString("Manager.Module.ExportImport", "ImportWizardFinish", "", ""); }
		}
		public string ButtonCancelText
		{
			get { return this.Localizer.GetString("Common", "Cancel", "", ""); }
		}

		// Commands

		public ICommand MovePreviousCommand { get; private set; }
		public ICommand MoveNextCommand { get; private set; }
		public ICommand FinishCommand { get; private set; }
		public ICommand CancelCommand { get; private set; }

		public ICommand NotImplementedCommand { get; private set; }

		// Command Implementations

		/// <summary>
		/// The targets of an earlier opening, which Initialize sets only when a node is selected, are dropped.
		/// </summary>
		private void Clear()
		{
			this._TargetProject = null;
			this._TargetStructureNode = null;
			this._TargetStructureNodeParent = null;
		}

		private void CreatePages()
		{
			// In der Reihenfolge aufnehmen, wie die Seiten im Assistenten angezeigt werden
			var pages = new List<NFWizardPageViewModelBase>()
			{
				new NFImportFirstPageViewModel(this), 
				new NFImportSecondPageViewModel(this),
				new NFImportThirdPageViewModel(this)

			};
			// Wrapping the list keeps the page set fixed after creation.
			this._Pages = new ReadOnlyCollection<NFWizardPageViewModelBase>(pages);
		}

		private void OnNotImplemented()
		{
		}
		/// <summary>
		/// Always enabled and does nothing when run.
		/// </summary>
		private bool CanNotImplemented()
		{
			return true;
		}

		private void OnMovePrevious()
		{
			// Relies on CanMovePrevious having kept the index above 0; the command states are
			// refreshed afterwards because the new page changes what each button allows.
			CurrentPage = Pages[CurrentPageIndex - 1];
			this.UpdateCommandStates();
		}
		private bool CanMovePrevious()
		{
			return CurrentPageIndex > 0;
		}

		private void OnMoveNext()
		{
			CurrentPage = Pages[CurrentPageIndex + 1];
			this.UpdateCommandStates();
		}
		private bool CanMoveNext()
		{
			// Moving forward needs a current page that validates and is not the last one.
			return (this.CurrentPage != null && this.CurrentPage.IsValid() && CurrentPageIndex < Pages.Count - 1);
		}

		private void OnFinish()
		{
			// With IgnoreOutOfBandMode set, both out-of-band flags are forced off before anything
			// else is checked.
			if(this.InfrastructureClientService.IgnoreOutOfBandMode)
            {
				this.ImportDefinition.SetOutOfBandMode = false;
				this.ImportDefinition.OutOfBandMode = false;
			}
			// Wenn Projekt aus Exportdatei:
			if(ImportDefinition.ImportSource == NFImportSource.Nfx && !ImportDefinition.SaveInFilesystem)
            {
				// Projektguid im System vorhanden?
				var projectOriginal = GetProjectInfoObject();
				// Checks the repository for the project id stored in the export file; when there
				// is no project info, no repository or no match, the import runs without a
				// question and without new guids.
				if(projectOriginal != null && ImportDefinition.RepositoryGuid != Guid.Empty && RepositoryService.DomainObjectExists(this.ImportDefinition.EnginePostfix, this.ImportDefinition.RepositoryGuid, projectOriginal.Id, NFDomainObjectType.Project))
                {
					if(ImportDefinition.CreateNewProject)
                    {
						var messageQuestion = string.Format(Strings.NFImportWizardViewModel_OnFinish_, projectOriginal.Title);
						// Cancel leaves the wizard open with nothing imported, No closes it
						// without importing, and Yes goes on with a copy of the project.
						var resultAsk = this.InfrastructureClientService.ShowMessageBox(messageQuestion, Strings.NFImportWizardViewModel_OnFinish_Hinweis, NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel);
						if(resultAsk == NFMessageBoxResult.Cancel)
                        {
							return;
                        }
						else if(resultAsk == NFMessageBoxResult.No)
                        {
							this.View.Close();
							return;
						}
						// Only an unchanged title is altered, so for an original and a typed title
						// both "Plan", the title becomes the copy prefix, a space, then "Plan".
						if (ImportDefinition.ProjectTitle.Equals(projectOriginal.Title, StringComparison.InvariantCulture)) ImportDefinition.ProjectTitle = Strings.NFImportWizardViewModel_OnFinish__Importierte_KOPIE__ + " " + projectOriginal.Title;
					}
					// Set whenever the project already exists in the repository, whether or not
					// CreateNewProject was chosen.
					this.ImportDefinition.CreateNewGuids = true;
				}
			}
			// The view closes only when Import reports success; on failure the wizard stays open
			// with its entries.
			if(ExportImportController.Import(this.ImportDefinition, this._TargetProject, this._TargetStructureNode, this._TargetStructureNodeParent)) this.View.Close();
		}
		private bool CanFinish()
		{
			// All pages have to validate before Finish is enabled.
			var allValid = Pages[0].IsValid();
			foreach (var page in Pages)
			{
				allValid = allValid && page.IsValid();
			}
			return allValid;
		}

		private void OnCancel()
		{			
			// Closes without importing and without saving settings.
			this.View.Close();
		}
		private bool CanCancel()
		{
			return true;
		}


		// public functions

		public void Initialize()
		{
			// Order matters: the old targets are cleared, the handler moves from the old
			// definition to the current one so handlers are not added twice, and saved defaults
			// load before the selection and repository steps override them.
			this.Clear();
			if(this.ImportDefinition != null) 
                this.ImportDefinition.PropertyChanged -= this.ImportDefinition_PropertyChanged;
			this.ImportDefinition = ExportImportController.ImportDefinition;
			this.ImportDefinition.PropertyChanged += this.ImportDefinition_PropertyChanged;
			this.RaisePropertyChanged(nameof(ImportDefinition));
			GetSettings();

			if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
			{
				this.ImportDefinition.Project = this.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project;
				// A selected project node becomes the target project, and a selected structure
				// node becomes the target node; with any other selection the targets stay null.
				if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null && this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel is NFProjectNodeViewModel)
				{
					_TargetProject = ImportDefinition.TargetProject = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFProject;
				}
				else if (this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel != null && this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel is NFStructureNodeNodeViewModel)
				{
					_TargetStructureNode = ImportDefinition.TargetStructureNode = this.InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFStructureNode;
					if (_TargetStructureNode != null && _TargetStructureNode.Project != null)
					{
						_TargetStructureNodeParent = _TargetStructureNode.Project;
					}
				
					if (_TargetStructureNode != null && _TargetStructureNode.StructureNodeParent != null)
                    {
						_TargetStructureNodeParent = _TargetStructureNode.StructureNodeParent;
					}
				}
			}

			// When importing into an existing project, the file store flags follow that project
			// and replace the defaults from GetSettings.
			if (!ImportDefinition.CreateNewProject && this.ImportDefinition.Project != null)
			{
				ImportDefinition.FileStoreElvobex   = !ImportDefinition.Project.FilesInFilesystem;
				ImportDefinition.FileStoreFilesystem = this.ImportDefinition.Project.FilesInFilesystem;
				
				if (ImportDefinition.FileStoreFilesystem)
				{
					ImportDefinition.FilesBasePath = ImportDefinition.Project.FileWorkspacePath;
				}
			}
			// Repositories stored as a single project file are excluded, and of the rest only
			// those where the user may both edit projects and manage the repository are kept.
			var accessible = new ObservableCollection<NFRepository>(this.InfrastructureClientService.AccessibleRepositorys.Where(rep => !rep.SingleProjectFileSqLite && !rep.SingleProjectFileSqlCe));
			this.Repositories = new ObservableCollection<NFRepository>();
			foreach (var repository in accessible)
			{
				var projectsEdit = false;
				var repoManage = false;
				RepositoryService.GetAccessRights(repository.EnginePostfix, repository.Id, out projectsEdit, out repoManage);
				if(repoManage && projectsEdit) Repositories.Add(repository);
			}
			this.RaisePropertyChanged(nameof(Repositories));
			// The repository is chosen in this order: the one already in the definition, the
			// active navigation repository unless it is offline, then the first accessible one.
			if (ImportDefinition.RepositoryGuid != Guid.Empty)
			{
				SelectedRepositoryId = ImportDefinition.RepositoryGuid;
			}
			else if (this.InfrastructureClientService.ActiveRepositoryInNavigation != null && !this.InfrastructureClientService.ActiveRepositoryInNavigation.OfflineSqLite && !this.InfrastructureClientService.ActiveRepositoryInNavigation.OfflineSqlCe)
			{
				SelectedRepositoryId = (this.InfrastructureClientService.ActiveRepositoryInNavigation.Id);
			}
			else if (this.Repositories.Any())
			{
				SelectedRepositoryId = (this.Repositories[0].Id);
			}

			var selectedRepository = this.Repositories.FirstOrDefault(n => n.Id == this.SelectedRepositoryId);

			// For example, if the active navigation repository lacks the needed rights, it is not
			// in Repositories, so no repository is found and the branch below switches the import
			// to file system storage with an empty repository guid.
			if(this.Repositories.Any() && SelectedRepositoryId != Guid.Empty && selectedRepository != null)
			{
				ImportDefinition.EnginePostfix = this.Repositories.First(r => r.Id == this.SelectedRepositoryId).EnginePostfix;
				ImportDefinition.RepositoryGuid = this.SelectedRepositoryId;
				ImportDefinition.ProjectFilesBasePath = this.Repositories.First(r => r.Id == this.SelectedRepositoryId).ProjectFilesBasePath;
			}
			else
			{
				ImportDefinition.EnginePostfix = "$Localhost";
				ImportDefinition.SaveInFilesystem = true;
				ImportDefinition.SaveInRepository = false;
				ImportDefinition.RepositoryGuid = Guid.Empty;
			}
			// Reader mode always imports from an export file, whatever GetSettings restored.
			if (this.InfrastructureClientService.ReaderMode) ImportDefinition.ImportSource = NFImportSource.Nfx;
			// Starts at the first page and refreshes the buttons for it.
			this.CurrentPage = Pages[0];
			this.UpdateCommandStates();
		}

		/// <summary>
		/// Opens SourceUri as a zip archive and, if it has a projectinfo.json entry, extracts that
		/// entry to the temp directory and deserializes it into a project with ISO dates and null
		/// values ignored; returns null when the entry is absent.
		/// </summary>
		public NFProject GetProjectInfoObject()
		{
			NFProject result = null;
			// A fixed file name is used, so any leftover copy is deleted first and the extracted
			// copy is deleted after reading.
			var tempfile = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "projectinfo.json");
			if (ZlpIOHelper.FileExists(tempfile))
			{
				ZlpIOHelper.DeleteFile(tempfile);
			}

			using (var zip = Ionic.Zip.ZipFile.Read(ImportDefinition.SourceUri))
			{
				if(zip.EntryFileNames.Contains("projectinfo.json"))
				{
					zip["projectinfo.json"].Extract(ZlpPathHelper.GetTempDirectoryPath(), Ionic.Zip.ExtractExistingFileAction.OverwriteSilently);
					var json = new Newtonsoft.Json.JsonSerializer();
					json.Converters.Add(new Newtonsoft.Json.Converters.IsoDateTimeConverter());
					json.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;
					using (var fileReader = new StreamReader(tempfile))
					using (var jsonReader = new Newtonsoft.Json.JsonTextReader(fileReader))
					{
						result = json.Deserialize<NFProject>(jsonReader);
					}
					if (ZlpIOHelper.FileExists(tempfile))
					{
						ZlpIOHelper.DeleteFile(tempfile);
					}
				}
			}
			return result;
		}



		/// <summary>
		/// Raising CanExecuteChanged makes WPF query every Can method again; IciImportPossible is
		/// raised too because it depends on the current selection.
		/// </summary>
		public override void UpdateCommandStates()
		{
			((DelegateCommand)this.NotImplementedCommand).RaiseCanExecuteChanged();
			((DelegateCommand)this.MovePreviousCommand).RaiseCanExecuteChanged();
			((DelegateCommand)this.MoveNextCommand).RaiseCanExecuteChanged();
			((DelegateCommand)this.FinishCommand).RaiseCanExecuteChanged();
			((DelegateCommand)this.CancelCommand).RaiseCanExecuteChanged();
			this.RaisePropertyChanged(nameof(IciImportPossible));
		}

		public override void GetSettings()
		{
			// Under the ESTA integration context out-of-band mode is always off; otherwise it
			// comes from the saved setting, defaulting to off.
			if(NFIntegrationContext.ESTA_ANY)
            {
				ImportDefinition.OutOfBandMode = false;
			}
			else
            {
				ImportDefinition.OutOfBandMode = SystemService.GetBoolSetting("NewProjectOutOfBandMode", false);
			}

			// The saved import source is restored only when no source has been chosen yet; a saved
			// ICI source falls back to export file when ICI import is not possible now.
			if(string.IsNullOrWhiteSpace(ImportDefinition.SourceUri))
            {
				ImportDefinition.ImportSource = (NFImportSource)SystemService.GetIntSetting(nameof(ImportDefinition.ImportSource), (int)NFImportSource.Nfx);
				if(ImportDefinition.ImportSource == NFImportSource.Ici && !this.IciImportPossible)
                {
					ImportDefinition.ImportSource = NFImportSource.Nfx;
				}
			}
			// Defaults to Elvobex\Projekte below the user's Personal folder.
			ImportDefinition.ProjectBasePath = SystemService.GetStringSetting(nameof(ImportDefinition.ProjectBasePath), ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "Projekte"));
			// "FileStore" selects the Elvobex store; "FileSystem" and any other value select the
			// file system.
			switch (SystemService.GetStringSetting("DocumentStoreType", "FileSystem"))
			{
				case "FileStore":
					ImportDefinition.FileStoreElvobex = true;
					ImportDefinition.FileStoreFilesystem = false;
					break;
				case "FileSystem":
					ImportDefinition.FileStoreFilesystem = true;
					ImportDefinition.FileStoreElvobex = false;
					break;
				default:
					ImportDefinition.FileStoreFilesystem = true;
					ImportDefinition.FileStoreElvobex = false;
					break;
			}
			ImportDefinition.SaveInRepository = SystemService.GetBoolSetting("NewProjectSaveInRepository", true);
			ImportDefinition.SaveInFilesystem = SystemService.GetBoolSetting("NewProjectSaveInFilesystem", false);
			ImportDefinition.PreserveTextformat = SystemService.GetBoolSetting("ImportPreserveTextformat", false);
			ImportDefinition.FilesystemFilesAsListItems = SystemService.GetBoolSetting("ImportFilesystemFilesAsListItems", true);
			ImportDefinition.FilesystemImportFiles = SystemService.GetBoolSetting("ImportFilesystemImportFiles", true);
		}

		public override void SaveSettings()
		{
			// Out-of-band mode is saved only when saving to the file system.
			if(ImportDefinition.SaveInFilesystem) SystemService.SaveSetting("NewProjectOutOfBandMode", ImportDefinition.OutOfBandMode);
			SystemService.SaveSetting(nameof(ImportDefinition.ImportSource), (int)ImportDefinition.ImportSource);
			SystemService.SaveSetting("ImportPreserveTextformat", ImportDefinition.PreserveTextformat);
			SystemService.SaveSetting("ImportFilesystemFilesAsListItems", ImportDefinition.FilesystemFilesAsListItems);
			SystemService.SaveSetting("ImportFilesystemImportFiles", ImportDefinition.FilesystemImportFiles);
			SystemService.SaveSetting("NewProjectSaveInRepository", ImportDefinition.SaveInRepository);
			SystemService.SaveSetting("NewProjectSaveInFilesystem", ImportDefinition.SaveInFilesystem);

			// Stores the last-used location per source type, and only when that path still exists:
			// the containing directory for file sources and the folder itself for a file system
			// import; other sources store nothing.
			switch(ImportDefinition.ImportSource)
            {
				case NFImportSource.Docx:
					if (ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
					{
						SystemService.SaveSetting("ImportDocxPath", (new ZlpFileInfo(ImportDefinition.SourceUri)).DirectoryName);
					}
					break;
				case NFImportSource.Html:
					if (ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
					{
						SystemService.SaveSetting("ImportHtmlPath", (new ZlpFileInfo(ImportDefinition.SourceUri)).DirectoryName);
					}
					break;
				case NFImportSource.FileSystem:
					if (ZlpIOHelper.DirectoryExists(ImportDefinition.SourceUri))
					{
						SystemService.SaveSetting("ImportFolderPath", ImportDefinition.SourceUri);
					}
					break;
				case NFImportSource.Nfx:
					if (ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
					{
						SystemService.SaveSetting("ImportNfxPath", (new ZlpFileInfo(ImportDefinition.SourceUri)).DirectoryName);
					}
					break;
				case NFImportSource.Nf5:
					if (ZlpIOHelper.FileExists(ImportDefinition.SourceUri))
					{
						SystemService.SaveSetting("ImportNf5Path", (new ZlpFileInfo(ImportDefinition.SourceUri)).DirectoryName);
					}
					break;
				default:
					break;
			}


		}

		public override string ToString()
		{
			return base.ToString();
		}

		// EventHandlers

		private void ImportDefinition_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Every change on the definition may change page validity, so the buttons are
			// refreshed; exceptions from the refresh are caught and discarded, so they never reach
			// the code that changed the definition.
			try
			{
				this.UpdateCommandStates();
			}
			catch
			{
			}
		}
	}
}

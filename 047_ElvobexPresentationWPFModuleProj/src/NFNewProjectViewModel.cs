/*
 * Runs the dialog that creates a new project, either inside a chosen repository or as a standalone
 * project file on disk, optionally filled from a template project or an exported template file.
 * The constructor builds the project-type list from license flags and wires the commands.
 * Initialize fills Repositories and TemplateProjectViewModels, which stay null until then and
 * which several setters and CanOk read, so it has to run before the view is used; it ends by
 * calling GetSettings to restore stored choices. The property setters keep ProjectFilename,
 * FilesBasePath and OutOfBandMode in step with the name, target and folders, and call
 * RaiseCanExecuteChanged on OkCommand so CanOk re-validates. OnOk either saves a fresh project at
 * once or starts an asynchronous import whose callback, OnImportCompleted, applies the
 * tag-definition choice, publishes an event and resets the progress display.
 */
#pragma warning disable 1591, 1573

namespace Elvobex.Presentation.WPF.Module.Projects
{
  using System;
  using System.ComponentModel.Composition;
  using System.Linq;
  using System.Threading;
  using System.Windows.Forms;
  using System.Windows.Input;
  using Microsoft.Practices.Prism.Commands;
  using Microsoft.Practices.Prism.Regions;
  using Microsoft.Practices.Prism.ViewModel;
  using Microsoft.WindowsAPICodePack.Dialogs;
  using Elvobex.Client.Core.Configurations;
  using Elvobex.Client.Core.DomainManagers;
  using Elvobex.Client.Core.IoCContainer;
  using Elvobex.Common;
  using Elvobex.Presentation.ApplicationServices;
  using Elvobex.Presentation.WPF.Infrastructure;
  using Elvobex.Tools;
  using ZetaLongPaths;
  using MessageBox = System.Windows.MessageBox;


  //-------------------------------------------------------------------------------------------
  // NFNewProjectViewModel
  //-------------------------------------------------------------------------------------------

  [Export(typeof(NFNewProjectViewModel))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public sealed class NFNewProjectViewModel
    : NFViewModel
  {

    #region Felder
    /// <summary>
    /// Lets Dispose call UnsubscribeFromEvents just once, however often Dispose itself is called.
    /// </summary>
    private bool _Disposed;
    /// <summary>
    /// Backing field of OutOfBandMode; apart from the forced-false path in its setter, it changes
    /// only through that setter.
    /// </summary>
    private bool _OutOfBandMode = false;
    /// <summary>
    /// Initialize sets this to false and GetSettings sets it to true at its end, so the
    /// OutOfBandMode warning appears only for changes made after the stored settings are restored.
    /// </summary>
    private bool _ShowOutOfBandMessage;
    private NFImageListItem _SelectedProjectType;
    private Guid _SelectedRepositoryId;
    private Guid _SelectedTemplateProjectId;
    private string _Name = "";
    /// <summary>
    /// Initial label only; Initialize overwrites it with a localized string before the dialog is
    /// used.
    /// </summary>
    private string _TagDefinitionsProjectName = "<Ohne Schlagwörter>";
    /// <summary>
    /// SaveInRepository/SaveInFilesystem, FileStoreElvobex/FileStoreFilesystem and
    /// TemplateFromRepository/TemplateFromFilesystem act as pairs, but no setter clears its
    /// partner; GetSettings and Initialize set both members of each pair.
    /// </summary>
    private bool _SaveInRepository = true;
    private bool _SaveInFilesystem = false;
    private bool _AddProjectNameDirectory = true;
    private bool _FileStoreElvobex = true;
    private bool _FileStoreFilesystem = false;
    private bool _TemplateFromRepository = true;
    private bool _TemplateFromFilesystem = false;
    /// <summary>
    /// Full path of the project file (".nfdat") for the file-system target; SaveInRepository clears
    /// it to "" when the repository target is switched on.
    /// </summary>
    private string _ProjectFilename = "";
    /// <summary>
    /// Folder for the project's documents; depending on target and store it is derived from the
    /// repository's ProjectFilesBasePath or from ProjectBasePath, and it is "" for the internal
    /// store.
    /// </summary>
    private string _FilesBasePath = "";
    private string _TemplateProjectFilename = "";
    /// <summary>
    /// Taken from the container in the constructor and used by OnImportCompleted to load the
    /// project that an import has just created.
    /// </summary>
    private IRepositoryManager _ProjectTreeManager;
    #endregion // Felder


    #region Konstruktor
    /// <summary>
    /// Passes true to the base view model, then fills ProjectTypes and creates the commands;
    /// Initialize later selects ProjectTypes[0], so at least one of the license branches below has
    /// to add an entry.
    /// </summary>
    public NFNewProjectViewModel()
      : base(true)
    {
      // ProjectTypes
      this.ProjectTypes = new NFObservableCollection<NFImageListItem>();
      // LicenseManager6 takes precedence: when it is set, the list holds Standard alone and the
      // other two license flags are not read.
      if (this.InfrastructureClientService.LicenseManager6)
      {
        // Number carries the NFProjectType value that OnOk later copies into project.LogicalType;
        // Image holds the icon converted to PNG bytes.
        this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeStandard, Number = (int)NFProjectType.Standard, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/ELVOBEX-MAIN-ICON-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
      }
      else
      {
        // LicenseManager adds Standard, Template and TextTemplates; LicenseEFileLight, checked
        // separately below, appends EFiles, Tags and Queries, so with both set the list has six
        // entries in that order.
        if (this.InfrastructureClientService.LicenseManager)
        {
          this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeStandard, Number = (int)NFProjectType.Standard, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/ELVOBEX-MAIN-ICON-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
          this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeTemplate, Number = (int)NFProjectType.Template, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/ProjektVorlage-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
          this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeTextTemplates, Number = (int)NFProjectType.TextTemplates, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/TextTemplates-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
        }
        if (this.InfrastructureClientService.LicenseEFileLight)
        {
          this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeEFiles, Number = (int)NFProjectType.EFiles, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/Aktensammlung-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
          this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeTags, Number = (int)NFProjectType.Tags, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/Sachmerkmale-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
          this.ProjectTypes.Add(new NFImageListItem() { String1 = Strings.ProjectTypeQueries, Number = (int)NFProjectType.Queries, Image = NFImageConverter.BitmapSourceToPngByteArray(NFInfrastructureImage.GetImageSource("Images/24x24/Abfragen-24x24.png") as System.Windows.Media.Imaging.BitmapSource) });
        }
      }

      // The repository manager comes from the container rather than from the base view model, and
      // only OnImportCompleted uses it.
      this._ProjectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
      // The three selector commands can always execute; only OkCommand has a real CanExecute,
      // which the setters refresh through RaiseCanExecuteChanged.
      this.SelectTagDefinitionsCommand = new DelegateCommand(this.OnSelectTagDefinitions, this.CanSelectTagDefinitions);
      this.SelectProjectDataFolderCommand = new DelegateCommand(this.OnSelectProjectDataFolder, this.CanSelectProjectDataFolder);
      this.SelectProjectFileFolderCommand = new DelegateCommand(this.OnSelectProjectFileFolder, this.CanSelectProjectFileFolder);
      this.SelectTemplateProjectCommand = new DelegateCommand(this.OnSelectTemplateProject, this.CanSelectTemplateProject);
      this.OkCommand = new DelegateCommand(this.OnOk, this.CanOk);
    }
    #endregion // Konstruktor


    #region Dispose
    /// <summary>
    /// Unsubscribes from events on the first call only, then marks the instance as disposed and
    /// forwards every call to the base class.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (!this._Disposed)
      {
        this.UnsubscribeFromEvents();
      }

      this._Disposed = true;

      base.Dispose(disposing);
    }
    #endregion // Dispose


    #region Properties
    public INFNewProjectView View { get; set; }
    /// <summary>
    /// The title is looked up in the localizer on every read and is not cached.
    /// </summary>
    public string Title { get { return this.Localizer.GetString("Manager.Module.Navigation", "NewProjectTitle", "", ""); } }

    public NFObservableCollection<NFImageListItem> ProjectTypes { get; private set; }
    /// <summary>
    /// Changing the type re-evaluates OK, because CanOk rejects a repository template whose
    /// LogicalType differs from the selected Number.
    /// </summary>
    public NFImageListItem SelectedProjectType
    {
      get { return _SelectedProjectType; }
      set
      {
        if (_SelectedProjectType != value)
        {
          _SelectedProjectType = value;
          this.RaisePropertyChanged("SelectedProjectType");
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    public NFObservableCollection<NFRepository> Repositories { get; private set; }
    /// <summary>
    /// Besides storing the Id, keeps dependent state in step: with the file-system store the files
    /// folder follows the newly chosen repository, and with the repository target OutOfBandMode
    /// takes over that repository's flag.
    /// </summary>
    public Guid SelectedRepositoryId
    {
      get { return _SelectedRepositoryId; }
      set
      {
        if (_SelectedRepositoryId != value)
        {
          _SelectedRepositoryId = value;
          this.RaisePropertyChanged("SelectedRepositoryId");

          // Example: repository ProjectFilesBasePath "D:\Files" and Name " Case 1 " give
          // FilesBasePath "D:\Files\" plus the file-system-compatible form of "Case 1"; the name
          // is trimmed before it is converted.
          if (this.FileStoreFilesystem && _SelectedRepositoryId != Guid.Empty)
          {
            // FirstOrDefault is used here, so an Id that is not in Repositories simply leaves
            // FilesBasePath unchanged.
            var repo = this.Repositories.FirstOrDefault(r => r.Id == _SelectedRepositoryId);
            if (repo != null)
            {
              this.FilesBasePath = ZlpPathHelper.Combine(repo.ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
            }
          }
          // Guid.Empty, which Initialize assigns while it resets the list, is skipped so that no
          // repository lookup happens for it.
          if (this.Repositories.Any() && this.SaveInRepository && _SelectedRepositoryId != Guid.Empty)
          {
            var repo = this.Repositories.FirstOrDefault(r => r.Id == this.SelectedRepositoryId);
            if (repo != null)
            { 
              this.OutOfBandMode = repo.OutOfBandMode;
            }
          }
        }
      }
    }

    public NFObservableCollection<NFStructureItemViewModel> TemplateProjectViewModels { get; private set; }
    /// <summary>
    /// Guid.Empty stands for the "without template" entry that Initialize places first in
    /// TemplateProjectViewModels.
    /// </summary>
    public Guid SelectedTemplateProjectId
    {
      get { return _SelectedTemplateProjectId; }
      set
      {
        if (_SelectedTemplateProjectId != value)
        {
          _SelectedTemplateProjectId = value;
          this.RaisePropertyChanged("SelectedTemplateProjectId");
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Every change recomputes the derived paths and then re-evaluates OK; a null name skips the
    /// path updates but still triggers the re-check.
    /// </summary>
    public string Name
    {
      get { return _Name; }
      set
      {
        if (_Name != value)
        {
          _Name = value;
          this.RaisePropertyChanged("Name");

          if (_Name != null)
          {
            if (this.SaveInFilesystem)
            {
              // With an empty ProjectBasePath the previous ProjectFilename and FilesBasePath are
              // kept unchanged.
              if (!string.IsNullOrWhiteSpace(this.ProjectBasePath))
              {
                // Layout with its own folder: with base "C:\P" and a sanitized name N this gives
                // "C:\P\N\N.nfdat" and files in "C:\P\N"; without it, "C:\P\N.nfdat" with files
                // directly in "C:\P".
                if (this.AddProjectNameDirectory)
                {
                  this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0), NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0) + ".nfdat");
                  this.FilesBasePath = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
                }
                else
                {
                  this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0) + ".nfdat");
                  this.FilesBasePath = this.ProjectBasePath;
                }
              }
            }
            else
            { 
              // Repository target with the file-system store: the files folder follows the name
              // under the selected repository. First requires SelectedRepositoryId to match an
              // entry and throws InvalidOperationException otherwise.
              if (this.FileStoreFilesystem && this.Repositories.Any())
              {
                var repo = this.Repositories.Where(r => r.Id == this.SelectedRepositoryId).First();
                this.FilesBasePath = ZlpPathHelper.Combine(repo.ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
              }
            }
          }
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// IgnoreOutOfBandMode forces the field to false and returns without raising PropertyChanged,
    /// whatever value is assigned.
    /// </summary>
    public bool OutOfBandMode
    {
      get { return _OutOfBandMode; }
      set
      {
        // Verhindert das der OutOfBandMode aktiviert wird
        if (this.InfrastructureClientService.IgnoreOutOfBandMode)
        {
          this._OutOfBandMode = false;
          return;
        }

        if (value != _OutOfBandMode)
        {
          // The warning appears only when the mode is switched on for a file-system project and
          // only after GetSettings has finished.
          if (value && this.SaveInFilesystem && _ShowOutOfBandMessage)
          {
            this.InfrastructureClientService.ShowMessageBox(Strings._f2245706_24d6_4ae2_8f89_9a0cb2b4fa1b, Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Warning);
          }
          // The value is stored as the file-target preference only while the repository target is
          // off, so values copied from a repository's own flag are not written to the setting.
          if (!this.SaveInRepository)
          {
            this.SystemService.SaveSetting("NewProjectOutOfBandMode", value);
          }
          _OutOfBandMode = value;
          this.RaisePropertyChanged("OutOfBandMode");
        }
      }
    }

    /// <summary>
    /// Before comparing, the setter replaces a null field (not the incoming value) with "", then
    /// stores and announces any different value.
    /// </summary>
    public string TagDefinitionsProjectName
    {
      get
      {
        return _TagDefinitionsProjectName;
      }
      set
      {
        if (_TagDefinitionsProjectName == null)
        {
          _TagDefinitionsProjectName = "";
        }
        if (value != _TagDefinitionsProjectName)
        {
          _TagDefinitionsProjectName = value;
          this.RaisePropertyChanged("TagDefinitionsProjectName");
        }
      }
    }

    /// <summary>
    /// Switching the repository target on clears ProjectFilename, re-derives the files folder from
    /// the selected repository and copies that repository's OutOfBandMode; switching it off changes
    /// only the flag.
    /// </summary>
    public bool SaveInRepository
    {
      get { return _SaveInRepository; }
      set
      {
        if (value != _SaveInRepository)
        {
          _SaveInRepository = value;
          this.RaisePropertyChanged("SaveInRepository");
          if (_SaveInRepository)
          {
            this.ProjectFilename = "";
            if (this.FileStoreFilesystem && this.Repositories.Any())
            {
              var repo = this.Repositories.Where(r => r.Id == this.SelectedRepositoryId).First();
              this.FilesBasePath = ZlpPathHelper.Combine(repo.ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
            }
            // Both lookups use First, so once Repositories has entries SelectedRepositoryId has to
            // match one of them.
            if (this.Repositories.Any())
            {
              var repo = this.Repositories.Where(r => r.Id == this.SelectedRepositoryId).First();
              this.OutOfBandMode = repo.OutOfBandMode;
            }
          }
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Switching the file target on with a non-empty ProjectBasePath computes the same two layouts
    /// as the Name setter and restores the stored OutOfBandMode preference; with an empty base path
    /// only the flag changes.
    /// </summary>
    public bool SaveInFilesystem
    {
      get { return _SaveInFilesystem; }
      set
      {
        if (value != _SaveInFilesystem)
        {
          _SaveInFilesystem = value;
          this.RaisePropertyChanged("SaveInFilesystem");
          if (_SaveInFilesystem && !string.IsNullOrWhiteSpace(this.ProjectBasePath))
          {
            if (this.AddProjectNameDirectory)
            {
              this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0), NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0) + ".nfdat");
              this.FilesBasePath = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
            }
            else
            {
              this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0) + ".nfdat");
              this.FilesBasePath = this.ProjectBasePath;
            }
            // Reads the preference that the OutOfBandMode setter stores under
            // "NewProjectOutOfBandMode" while the repository target is off.
            this.OutOfBandMode = this.SystemService.GetBoolSetting("NewProjectOutOfBandMode", false);
          }

          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Choosing the internal store clears FilesBasePath, because no folder is used; clearing the
    /// flag leaves the path as it is, and OK is not re-evaluated here.
    /// </summary>
    public bool FileStoreElvobex
    {
      get { return _FileStoreElvobex; }
      set
      {
        if (value != _FileStoreElvobex)
        {
          _FileStoreElvobex = value;
          this.RaisePropertyChanged("FileStoreElvobex");
          if (_FileStoreElvobex)
          {
            this.FilesBasePath = "";
          }
        }
      }
    }

    /// <summary>
    /// Enabling the file-system store re-derives FilesBasePath from the selected repository
    /// whenever Repositories has entries. GetSettings sets this flag before the target flags, so a
    /// later SaveInFilesystem change replaces this path with the one based on ProjectBasePath.
    /// </summary>
    public bool FileStoreFilesystem
    {
      get { return _FileStoreFilesystem; }
      set
      {
        if (value != _FileStoreFilesystem)
        {
          _FileStoreFilesystem = value;
          this.RaisePropertyChanged("FileStoreFilesystem");
          if (_FileStoreFilesystem && this.Repositories.Any())
          {
            var repo = this.Repositories.Where(r => r.Id == this.SelectedRepositoryId).First();
            this.FilesBasePath = ZlpPathHelper.Combine(repo.ProjectFilesBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
          }
        }
      }
    }

    /// <summary>
    /// Choosing repository templates clears TemplateProjectFilename, so OnOk's check for an
    /// existing template file finds nothing and the file is not used.
    /// </summary>
    public bool TemplateFromRepository
    {
      get { return _TemplateFromRepository; }
      set
      {
        if (value != _TemplateFromRepository)
        {
          _TemplateFromRepository = value;
          this.RaisePropertyChanged("TemplateFromRepository");
          if (_TemplateFromRepository)
          {
            this.TemplateProjectFilename = "";
          }
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }
    /// <summary>
    /// The setter leaves TemplateFromRepository unchanged; callers set both flags of the pair.
    /// </summary>
    public bool TemplateFromFilesystem
    {
      get { return _TemplateFromFilesystem; }
      set
      {
        if (value != _TemplateFromFilesystem)
        {
          _TemplateFromFilesystem = value;
          this.RaisePropertyChanged("TemplateFromFilesystem");
          if (_TemplateFromFilesystem)
          {
            // The file is the template: the repository's list goes back to "no template", which OnOk would take first.
            this.SelectedTemplateProjectId = Guid.Empty;
          }
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// A plain auto-property with no change notification and no path update;
    /// OnSelectProjectDataFolder recomputes ProjectFilename and FilesBasePath itself after
    /// assigning it.
    /// </summary>
    public string ProjectBasePath { get; set; }

    /// <summary>
    /// OK is re-evaluated on every assignment, even when the value is unchanged, because CanOk
    /// checks this path's validity and whether the file already exists.
    /// </summary>
    public string ProjectFilename
    {
      get
      {
        return _ProjectFilename;
      }
      set
      {
        if (_ProjectFilename == null)
        {
          _ProjectFilename = "";
        }
        if (value != _ProjectFilename)
        {
          _ProjectFilename = value;
          this.RaisePropertyChanged("ProjectFilename");
        }
        ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Recomputes both paths whenever ProjectBasePath is non-empty, regardless of the target in
    /// use; example: base "C:\P" with the flag on gives "C:\P\N\N.nfdat", with it off
    /// "C:\P\N.nfdat".
    /// </summary>
    public bool AddProjectNameDirectory
    {
      get { return _AddProjectNameDirectory; }
      set
      {
        if (value != _AddProjectNameDirectory)
        {
          _AddProjectNameDirectory = value;
          this.RaisePropertyChanged("AddProjectNameDirectory");
          if (!string.IsNullOrWhiteSpace(this.ProjectBasePath))
          {
            if (_AddProjectNameDirectory)
            {
              this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0), NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0) + ".nfdat");
              this.FilesBasePath = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0));
            }
            else
            {
              this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name.Trim(), true, 0) + ".nfdat");
              this.FilesBasePath = this.ProjectBasePath;
            }
          }
          ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }
      }
    }

    /// <summary>
    /// Unlike ProjectFilename and TemplateProjectFilename, this setter does not call
    /// RaiseCanExecuteChanged on OkCommand.
    /// </summary>
    public string FilesBasePath
    {
      get
      {
        return _FilesBasePath;
      }
      set
      {
        if (_FilesBasePath == null)
        {
          _FilesBasePath = "";
        }
        if (value != _FilesBasePath)
        {
          _FilesBasePath = value;
          this.RaisePropertyChanged("FilesBasePath");
        }
      }
    }

    /// <summary>
    /// OK is re-evaluated on every assignment because CanOk requires a non-blank file name to exist
    /// and to be a valid file name.
    /// </summary>
    public string TemplateProjectFilename
    {
      get
      {
        return _TemplateProjectFilename;
      }
      set
      {
        if (_TemplateProjectFilename == null)
        {
          _TemplateProjectFilename = "";
        }
        if (value != _TemplateProjectFilename)
        {
          _TemplateProjectFilename = value;
          this.RaisePropertyChanged("TemplateProjectFilename");
        }
        ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
      }
    }

    /// <summary>
    /// Bound by the view; each is a DelegateCommand created in the constructor.
    /// </summary>
    public ICommand SelectTagDefinitionsCommand { get; private set; }
    public ICommand SelectProjectDataFolderCommand { get; private set; }
    public ICommand SelectProjectFileFolderCommand { get; private set; }
    public ICommand SelectTemplateProjectCommand { get; private set; }
    public ICommand OkCommand { get; private set; }
    #endregion // Properties


    #region Command-Handler für Buttons
    /// <summary>
    /// Opens the tag-definition selection in the modal child region and reads its outcome from
    /// ProjectController as soon as RequestNavigate returns; OnOk and OnImportCompleted later read
    /// the same ProjectController fields.
    /// </summary>
    private void OnSelectTagDefinitions()
    {
      this.RegionManager.RequestNavigate("ModalChildDialogRegion", new Uri("/NFSelectTagDefinitionsView", UriKind.Relative));

      // A cancelled selection leaves the label and the controller's setting as they were.
      if (!this.ProjectController.SelectTagDefinitionsOk)
      {
        return;
      }

      // Only the label shown to the user is set here; OnOk and OnImportCompleted turn the same
      // setting into TagDefinitionsSource.
      switch (this.ProjectController.SelectTagDefinitionsSetting)
      {
        case NFTagDefinitionsSetting.None:
          this.TagDefinitionsProjectName = Strings._83d033e1_2716_483f_bb64_d63db0535d8b;
          break;
        case NFTagDefinitionsSetting.FromSettings:
          this.TagDefinitionsProjectName = Strings._84d033e1_2716_483f_bb64_d63db0535d8b;
          break;
        case NFTagDefinitionsSetting.FromRepository:
          // The label combines the localized prefix with the title of the project chosen in the
          // repository.
          this.TagDefinitionsProjectName = Strings._85d033e1_2716_483f_bb64_d63db0535d8b + this.ProjectController.SelectTagDefinitionsStructureItem.Project.Title;
          break;
        case NFTagDefinitionsSetting.FromFilesystem:
          // Only the file name part, without its folder, is appended; a blank file name leaves the
          // previous label.
          if (!string.IsNullOrWhiteSpace(this.ProjectController.SelectTagDefinitionsProjectFilename))
          {
            this.TagDefinitionsProjectName = Strings._85d033e1_2716_483f_bb64_d63db0535d8b + new ZlpFileInfo(this.ProjectController.SelectTagDefinitionsProjectFilename).Name;
          }
          break;
      }
    }
    /// <summary>
    /// The command is never disabled.
    /// </summary>
    private bool CanSelectTagDefinitions()
    {
      return true;
    }

    /// <summary>
    /// On Windows versions with major number 6 or higher the folder picker comes from
    /// CommonOpenFileDialog, otherwise from the Windows Forms FolderBrowserDialog; both branches
    /// then derive the paths in the same way.
    /// </summary>
    private void OnSelectProjectDataFolder()
    {
      if (System.Environment.OSVersion.Version.Major >= 6)
      {
        var dialog = new CommonOpenFileDialog
        {
          Title = Strings.NFNewProjectViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt,
          InitialDirectory = this.ProjectBasePath,
          RestoreDirectory = true,
          IsFolderPicker = true
        };
        // Cancel leaves ProjectBasePath and both derived paths unchanged.
        if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
        {
          // ProjectBasePath raises no notification, so the paths are derived right here; unlike in
          // the setters, the name is passed without being trimmed first.
          this.ProjectBasePath = dialog.FileName;
          if (this.AddProjectNameDirectory)
          {
            this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.Name, true, 0), NFSystemTools.MakeStringFileSystemCompatible(this.Name, true, 0) + ".nfdat");
            this.FilesBasePath = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name, true, 0));
          }
          else
          {
            this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.Name, true, 0) + ".nfdat");
            this.FilesBasePath = this.ProjectBasePath;
          }
        }
      }
      else
      {
        var dialog = new FolderBrowserDialog
        {
          Description = Strings.NFNewProjectViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt,
          ShowNewFolderButton = true,
          SelectedPath = this.ProjectBasePath
        };
        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          this.ProjectBasePath = dialog.SelectedPath;
          if (this.AddProjectNameDirectory)
          {
            this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.Name, true, 0), NFSystemTools.MakeStringFileSystemCompatible(this.Name, true, 0) + ".nfdat");
            this.FilesBasePath = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(_Name, true, 0));
          }
          else
          {
            this.ProjectFilename = ZlpPathHelper.Combine(this.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.Name, true, 0) + ".nfdat");
            this.FilesBasePath = this.ProjectBasePath;
          }
        }
      }
    }
    private bool CanSelectProjectDataFolder()
    {
      return true;
    }

    /// <summary>
    /// Only FilesBasePath changes; the dialog opens at the current folder, and unlike
    /// ProjectFilename this does not re-evaluate OK.
    /// </summary>
    private void OnSelectProjectFileFolder()
    {
      if (System.Environment.OSVersion.Version.Major >= 6)
      {
        var dialog = new CommonOpenFileDialog
        {
          Title = Strings.NFNewProjectViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage,
          InitialDirectory = this.FilesBasePath,
          RestoreDirectory = true,
          IsFolderPicker = true
        };
        if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
        {
          this.FilesBasePath = dialog.FileName;
        }
      }
      else
      {
        var dialog = new FolderBrowserDialog
        {
          Description = Strings.NFNewProjectViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage,
          ShowNewFolderButton = true,
          SelectedPath = this.FilesBasePath
        };
        if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        {
          this.FilesBasePath = dialog.SelectedPath;
        }
      }
    }
    private bool CanSelectProjectFileFolder()
    {
      return true;
    }

    /// <summary>
    /// The start folder is the directory remembered under "TemplateProjectPath", falling back to
    /// the user's Personal folder when none is stored or the stored one no longer exists.
    /// </summary>
    private void OnSelectTemplateProject()
    {
      string startPath = this.SystemService.GetStringSetting("TemplateProjectPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
      if (!ZlpIOHelper.DirectoryExists(startPath))
      {
        startPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
      }

      // FilterIndex 1 selects the first entry of the localized filter string.
      var dialog = new OpenFileDialog
      {
        Title = Strings.NFNewProjectViewModel_OnSelectTemplateProject_Projektvorlage_wählen,
        InitialDirectory = startPath,
        Filter = Strings.NFNewProjectViewModel_OnSelectTemplateProject_Elvobex_Projekt_Export____nfx____nfx,
        FilterIndex = 1,
        RestoreDirectory = true
      };

      // Cancel changes nothing; on OK the chosen file becomes the template and its folder is
      // remembered for the next call.
      if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
      {
        var fileInfo = new ZlpFileInfo(dialog.FileName);
        this.TemplateProjectFilename = dialog.FileName;
        this.SystemService.SaveSetting("TemplateProjectPath", fileInfo.DirectoryName);
      }
    }
    private bool CanSelectTemplateProject()
    {
      return true;
    }

    /// <summary>
    /// Shows the wait cursor, stores the dialog preferences, trims the name (which runs the Name
    /// setter and re-derives paths from the trimmed name) and checks for a template file. It then
    /// runs the repository branch and the file-system branch, each guarded by its own flag, so both
    /// run if both flags are set and neither runs if none is.
    /// </summary>
    private void OnOk()
    {
      Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

      // Preferences are written before any folder check, so they stay stored even when the user
      // then cancels at a prompt.
      this.SaveSettings();

      // Projektnamen einmal trimmen, übergeben wird der getrimmte Name
      this.Name = this.Name.Trim();

      // Vorlage geäet?
      bool TemplateFromFS = false;
      // TemplateFromFS is true only for a non-blank TemplateProjectFilename that exists; any
      // exception from the check leaves it false.
      try
      {
        if (!string.IsNullOrWhiteSpace(this.TemplateProjectFilename))
        {
          TemplateFromFS = ZlpIOHelper.FileExists(this.TemplateProjectFilename);
        }
      }
      catch { }

      if (this.SaveInRepository)
      {
        #region SaveInRepository
        // With the file-system store the target folder must be empty or the user must confirm; a
        // missing folder is created, and the "_Eingang" subfolder is ensured below it in both
        // cases.
        if (this.FileStoreFilesystem)
        {
          if (ZlpIOHelper.DirectoryExists(this.FilesBasePath))
          {
            // A folder counts as non-empty if it holds any file or any subfolder.
            if (ZlpIOHelper.GetFiles(this.FilesBasePath, "*.*").Length != 0 || ZlpIOHelper.GetDirectories(this.FilesBasePath, "*").Length != 0)
            {
              // Projekt im RepositoryPath ist nicht leer
              Mouse.OverrideCursor = null;
              // No is the default answer; choosing it leaves OnOk with the dialog still open and
              // the cursor reset.
              if (this.InfrastructureClientService.ShowMessageBox(Strings.NFNewProjectViewModel_OnOk_, Strings.NFNewProjectViewModel_OnOk_Wichtiger_Hinweis, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.No) == NFMessageBoxResult.No)
              {
                return;
              }
              // After Yes the wait cursor returns and creation goes on using the existing folder.
              Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            }
          }
          else
          {
            ZlpIOHelper.CreateDirectory(this.FilesBasePath);
          }
          string eingang = ZlpPathHelper.Combine(this.FilesBasePath, "_Eingang");
          if (!ZlpIOHelper.DirectoryExists(eingang))
          {
            ZlpIOHelper.CreateDirectory(eingang);
          }
        }

        // A template from the repository list takes precedence over a template file; the file is
        // used only when the list is on "without template".
        if ((this.SelectedTemplateProjectId != Guid.Empty) || (TemplateFromFS))
        {
          // Importieren/kopieren
          NFImportDefinition importDefinition = new NFImportDefinition
          {
            EnginePostfix = this.Repositories.First(n => n.Id == SelectedRepositoryId).EnginePostfix,
            RepositoryGuid = this.SelectedRepositoryId,
            Secret = this.RepositoryService.GetSecret(this.Repositories.First(n => n.Id == SelectedRepositoryId).EnginePostfix, this.SelectedRepositoryId),
            SaveInRepository = true,
            CreateNewGuids = true,
            AsTemplate = false,
            ProjectLogicalType = SelectedProjectType.Number,
            CreateNewProject = true,
            WithFiles = true,
            ProjectTitle = this.Name,
            FileStoreFilesystem = this.FileStoreFilesystem,
            FileStoreElvobex = this.FileStoreElvobex,
            FilesBasePath = this.FilesBasePath,
            // Es gibt keinen OutOfBand-Modus!
            OutOfBandMode = this.InfrastructureClientService.IgnoreOutOfBandMode ? false : this.OutOfBandMode
          };

          // Each Source field below looks up the same entry in TemplateProjectViewModels with
          // First, so the selected Id has to be present there.
          if (this.SelectedTemplateProjectId != Guid.Empty)
          {
            importDefinition.ImportSource = NFImportSource.Repository;
            importDefinition.SourceEnginePostfix = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Engine.EndpointNamePostfix;
            importDefinition.SourceRepositoryGuid = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Repository.Id;
            importDefinition.SourceSecret = this.RepositoryService.GetSecret(this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Engine.EndpointNamePostfix, this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Repository.Id);
            importDefinition.SourceProjectGuid = this.SelectedTemplateProjectId;
            importDefinition.SourceFileStoreFilesystem = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Project.FilesInFilesystem;
            importDefinition.SourceFileStoreElvobex = !importDefinition.FileStoreFilesystem;
            importDefinition.SourceFilesBasePath = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Project.FileWorkspacePath;
          }
          else
          {
            // A file template is imported from the path in TemplateProjectFilename.
            importDefinition.ImportSource = NFImportSource.Nfx;
            importDefinition.SourceUri = this.TemplateProjectFilename;
          }

          // Fenster schließen
          this.View.Close();
          // Fortschrittsanzeige im Hauptfenster anzeigen
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = true;
          // The progress text names the project by the trimmed title stored in the import
          // definition.
          this.InfrastructureClientService.BackgroundOperationText = string.Format(Strings.NFNewProjectViewModel_OnOk_Das_neue_Projekt___0___wird_angelegt___, importDefinition.ProjectTitle);
          this.InfrastructureClientService.BackgroundOperationIsRunning = true;
          Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
          // Async starten
          NFProjectServiceProxy client = new NFProjectServiceProxy(this.Repositories.First(Repository => Repository.Id == this.SelectedRepositoryId).EnginePostfix, null);
          // The import runs asynchronously after the dialog has closed; the proxy is passed as the
          // state object so that OnImportCompleted can end the call and close it, and the callback
          // sends its UI updates through GetUiDispatcher.
          client.ProjectServiceAsync.BeginImport(importDefinition, importDefinition.FilesBasePath, OnImportCompleted, client);
        }
        else
        {
          // Neues Projekt
          NFProject project = NFProject.GetInstance();
          // Without a template the project is built here and saved synchronously.
          project.Title = this.Name;
          project.FilesInFilesystem = this.FileStoreFilesystem;
          // FileWorkspacePath is set only when the project's files are stored in the file system.
          if (project.FilesInFilesystem)
          {
            project.FileWorkspacePath = this.FilesBasePath;
          }

          // Gruppeninfo-Schlagwort zufügen (OutOfBand-Modus)
          NFTag syncGroupInfo = NFTag.GetInstance(project.Id);
          // The file-system branch adds the same "$NF_SyncGroupInfo" tag of type GuidString at
          // sort index 0.
          syncGroupInfo.Type = "GuidString";
          syncGroupInfo.Name = "$NF_SyncGroupInfo";
          syncGroupInfo.SortIndex = 0;
          project.AddTag(syncGroupInfo);

          // Template projects are stored with the Standard logical type and the category
          // "Project_Template"; Initialize gathers templates by that category, and CanOk therefore
          // matches them against the Standard type.
          project.LogicalType = SelectedProjectType.Number;
          switch ((NFProjectType)project.LogicalType)
          {
            case NFProjectType.Standard: project.Category = "Project_Standard"; break;
            case NFProjectType.EFiles: project.Category = "Project_EFiles"; break;
            case NFProjectType.Tags: project.Category = "Project_Tags"; break;
            case NFProjectType.Queries: project.Category = "Project_Queries"; break;
            case NFProjectType.Template:
              project.LogicalType = (int)NFProjectType.Standard;
              project.Category = "Project_Template";
              break;
            case NFProjectType.TextTemplates: project.Category = "Project_TextTemplates"; break;
          }

          // None applies a default tag-definition file only for EFiles projects and only if the
          // stored path names an existing file; the other cases match the labels set in
          // OnSelectTagDefinitions.
          switch (this.ProjectController.SelectTagDefinitionsSetting)
          {
            case NFTagDefinitionsSetting.None:
              if (NFProjectType.EFiles == (unchecked((NFProjectType)(project.LogicalType))))
              {
                var filename = this.SystemService.GetStringSetting("DefaultFileTagDefinitionsProjectFilename", "");
                if (!string.IsNullOrWhiteSpace(filename))
                {
                  if (ZlpIOHelper.FileExists(filename))
                  {
                    project.TagDefinitionsSource = filename;
                  }
                }
              }
              break;
            case NFTagDefinitionsSetting.FromSettings:
              project.TagDefinitionsSource = "$FROMSETTINGS";
              break;
            case NFTagDefinitionsSetting.FromRepository:
              project.TagDefinitionsSource = this.ProjectController.SelectTagDefinitionsStructureItem.Project.Id.ToString();
              break;
            case NFTagDefinitionsSetting.FromFilesystem:
              if (!string.IsNullOrWhiteSpace(this.ProjectController.SelectTagDefinitionsProjectFilename))
              {
                project.TagDefinitionsSource = this.ProjectController.SelectTagDefinitionsProjectFilename;
              }
              break;
          }

          // Each new project receives one Standard relation column.
          NFRelationColumn standardRC = NFRelationColumn.GetInstance(project.Id, NFRelationColumnType.Standard);
          standardRC.Title = "Standard";
          standardRC.Category = "RelationColumn_Standard";
          project.AddRelationColumn(standardRC);

          NFEngine engine = null;
          // The engine is the accessible engine whose EndpointNamePostfix equals the repository's
          // EnginePostfix; First throws if none matches.
          var repo = this.Repositories.First(r => r.Id == this.SelectedRepositoryId);
          engine = this.InfrastructureClientService.AccessibleEngines.First(e => e.EndpointNamePostfix == repo.EnginePostfix);
          // On success an NFProjectCreatedEvent carries the new structure item; otherwise nothing
          // is published, but the view is closed in either case.
          if (this.RepositoryService.SaveProject(engine.EndpointNamePostfix, repo.Id, project, false, true, true) == NFSaveResult.Ok)
          {
            NFStructureItemViewModel structureItem = new NFStructureItemViewModel();
            structureItem.Engine = engine;
            structureItem.Repository = repo;
            structureItem.Project = project;
            structureItem.IsOpen = false;
            structureItem.IsVisible = true;
            structureItem.Category = this.SystemService.GetCategory(project);

            this.EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(structureItem);
          }
          Mouse.OverrideCursor = null;
          this.View.Close();
        }
        #endregion
      }

      // The file-system target builds a new repository that points at the project file, registers
      // and initializes it, and then imports or creates the project inside it.
      if (this.SaveInFilesystem)
      {
        #region SaveInFilesystem
        // The checked folder is the project file's directory: with AddProjectNameDirectory that is
        // the name folder, without it ProjectBasePath itself, so any other content there triggers
        // the prompt.
        var fi = new ZlpFileInfo(this.ProjectFilename);
        if (ZlpIOHelper.DirectoryExists(fi.DirectoryName))
        {
          if (ZlpIOHelper.GetFiles(fi.DirectoryName, "*.*").Length != 0 || ZlpIOHelper.GetDirectories(fi.DirectoryName, "*").Length != 0)
          {
            // Projektverzeichnis ist nicht leer
            Mouse.OverrideCursor = null;
            // Same confirmation as in the repository branch; No returns with the dialog still
            // open.
            if (this.InfrastructureClientService.ShowMessageBox(Strings.NFNewProjectViewModel_OnOk_2, Strings.NFNewProjectViewModel_OnOk_Wichtiger_Hinweis, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question, NFMessageBoxResult.No) == NFMessageBoxResult.No)
            {
              return;
            }
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
          }
        }
        else
        {
          ZlpIOHelper.CreateDirectory(fi.DirectoryName);
        }

        // Repository vorbereiten
        var engine = this.InfrastructureClientService.AccessibleEngines.First(e => e.EndpointNamePostfix.ToLower() == "$Localhost".ToLower());
        // A single-project-file repository is created whose connection string and Name are the
        // project file path and whose workspace is the file's directory.
        NFRepository repo = NFRepository.GetInstance();
        repo.EnginePostfix = engine.EndpointNamePostfix;
        repo.Name = this.ProjectFilename;
        repo.RepositoryType = "SingleProjectFileSqLite";
        repo.ConnectionStringRepository = this.ProjectFilename;
        repo.FileWorkspacePath = fi.DirectoryName;

        repo.FulltextIndexType = "DtSearch";
        // The full-text index lives in "_Volltextindex" next to the project file; the folder is
        // created if it is missing.
        repo.ConnectionStringFulltextIndex = ZlpPathHelper.Combine(fi.DirectoryName, "_Volltextindex");
        if (!ZlpIOHelper.DirectoryExists(repo.ConnectionStringFulltextIndex))
        {
          ZlpIOHelper.CreateDirectory(repo.ConnectionStringFulltextIndex);
        }

        // The file pool is the "_Eingang" subfolder next to the project file.
        repo.FilePoolPath = ZlpPathHelper.Combine(fi.DirectoryName, "_Eingang");
        if (!ZlpIOHelper.DirectoryExists(repo.FilePoolPath))
        {
          ZlpIOHelper.CreateDirectory(repo.FilePoolPath);
        }

        // Virtuelle Repository hinzufügen
        this.SystemService.AddVirtualRepository(engine.EndpointNamePostfix, repo);

        // Repo vorbereiten
        this.RepositoryService.Initialize(engine.EndpointNamePostfix, repo, true, true, "");
        // Datasystem vorbereiten
        this.DocumentService.Initialize(engine.EndpointNamePostfix, repo);

        // Same import as in the repository branch, but aimed at the new repository, with
        // SaveInRepository false and SetOutOfBandMode true.
        if ((this.SelectedTemplateProjectId != Guid.Empty) || (TemplateFromFS))
        {
          // Importieren/kopieren
          NFImportDefinition importDefinition = new NFImportDefinition
          {
            EnginePostfix = repo.EnginePostfix,
            RepositoryGuid = repo.Id,
            Secret = this.RepositoryService.GetSecret(repo.EnginePostfix, repo.Id),
            SaveInRepository = false,
            CreateNewGuids = true,
            AsTemplate = false,
            ProjectLogicalType = SelectedProjectType.Number,
            CreateNewProject = true,
            WithFiles = true,
            ProjectTitle = this.Name,
            FileStoreFilesystem = this.FileStoreFilesystem,
            FileStoreElvobex = this.FileStoreElvobex,
            FilesBasePath = this.FilesBasePath,
            SetOutOfBandMode = true,
            // Es gibt keinen OutOfBand-Modus!
            OutOfBandMode = this.InfrastructureClientService.IgnoreOutOfBandMode ? false : this.OutOfBandMode
          };

          if (this.SelectedTemplateProjectId != Guid.Empty)
          {
            importDefinition.ImportSource = NFImportSource.Repository;
            importDefinition.SourceEnginePostfix = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Engine.EndpointNamePostfix;
            importDefinition.SourceRepositoryGuid = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Repository.Id;
            importDefinition.SourceSecret = this.RepositoryService.GetSecret(this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Engine.EndpointNamePostfix, this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Repository.Id);
            importDefinition.SourceProjectGuid = this.SelectedTemplateProjectId;
            importDefinition.SourceFileStoreFilesystem = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Project.FilesInFilesystem;
            importDefinition.SourceFileStoreElvobex = !importDefinition.FileStoreFilesystem;
            importDefinition.SourceFilesBasePath = this.TemplateProjectViewModels.First(n => n.Project.Id == this.SelectedTemplateProjectId).Project.FileWorkspacePath;
          }
          else
          {
            importDefinition.ImportSource = NFImportSource.Nfx;
            importDefinition.SourceUri = this.TemplateProjectFilename;
          }

          // Fenster schließen
          this.View.Close();
          // Fortschrittsanzeige im Hauptfenster anzeigen
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = true;
          this.InfrastructureClientService.BackgroundOperationText = string.Format(Strings.NFNewProjectViewModel_OnOk_Das_neue_Projekt___0___wird_angelegt___, importDefinition.ProjectTitle);
          this.InfrastructureClientService.BackgroundOperationIsRunning = true;
          Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
          // Async starten
          NFProjectServiceProxy client = new NFProjectServiceProxy(repo.EnginePostfix, null);
          // The callback receives the proxy built for the new repository's engine.
          client.ProjectServiceAsync.BeginImport(importDefinition, importDefinition.FilesBasePath, OnImportCompleted, client);
        }
        else
        {
          // Neues Projekt
          if (!this.Name.StartsWith("$$$"))
          {
            // A project created without a template uses explicit out-of-band control and keeps its
            // files in the repository workspace, whatever file store was chosen.
            NFProject project = NFProject.GetInstance();
            project.Title = this.Name;
            project.OutOfBandModeControl = true;
            project.OutOfBandMode = this.InfrastructureClientService.IgnoreOutOfBandMode ? false : this.OutOfBandMode;

            project.FilesInFilesystem = true;
            // Der FileWorkspacePath des Projektes wird immer auf das Arbeitsverzeichnis des Repositories gesetzt
            project.FileWorkspacePath = repo.FileWorkspacePath;
            // The workspace folder is created if it does not exist yet.
            if (project.FileWorkspacePath != null && !ZlpIOHelper.DirectoryExists(project.FileWorkspacePath))
            {
              ZlpIOHelper.CreateDirectory(project.FileWorkspacePath);
            }

            // Gruppeninfo-Schlagwort zufügen (OutOfBand-Modus)
            NFTag syncGroupInfo = NFTag.GetInstance(project.Id);
            syncGroupInfo.Type = "GuidString";
            syncGroupInfo.Name = "$NF_SyncGroupInfo";
            syncGroupInfo.SortIndex = 0;
            project.AddTag(syncGroupInfo);

            // The "_Auto" subfolder is created under the workspace alongside the project.
            var tempPath = ZlpPathHelper.Combine(repo.FileWorkspacePath, "_Auto");
            if (!ZlpIOHelper.DirectoryExists(tempPath))
            {
              ZlpIOHelper.CreateDirectory(tempPath);
            }

            project.LogicalType = SelectedProjectType.Number;
            switch ((NFProjectType)project.LogicalType)
            {
              case NFProjectType.Standard: project.Category = "Project_Standard"; break;
              case NFProjectType.EFiles: project.Category = "Project_EFiles"; break;
              case NFProjectType.Tags: project.Category = "Project_Tags"; break;
              case NFProjectType.Queries: project.Category = "Project_Queries"; break;
              case NFProjectType.Template:
                project.LogicalType = (int)NFProjectType.Standard;
                project.Category = "Project_Template";
                break;
              case NFProjectType.TextTemplates: project.Category = "Project_TextTemplates"; break;
            }

            // Unlike the repository branch there is no None case, so the default tag-definition
            // file for EFiles projects is not applied here.
            switch (this.ProjectController.SelectTagDefinitionsSetting)
            {
              case NFTagDefinitionsSetting.FromSettings:
                project.TagDefinitionsSource = "$FROMSETTINGS";
                break;
              case NFTagDefinitionsSetting.FromRepository:
                project.TagDefinitionsSource = this.ProjectController.SelectTagDefinitionsStructureItem.Project.Id.ToString();
                break;
              case NFTagDefinitionsSetting.FromFilesystem:
                if (!string.IsNullOrWhiteSpace(this.ProjectController.SelectTagDefinitionsProjectFilename))
                {
                  project.TagDefinitionsSource = this.ProjectController.SelectTagDefinitionsProjectFilename;
                }
                break;
            }

            NFRelationColumn standardRC = NFRelationColumn.GetInstance(project.Id, NFRelationColumnType.Standard);
            standardRC.Title = "Standard";
            standardRC.Category = "RelationColumn_Standard";
            project.AddRelationColumn(standardRC);

            // Success publishes NFProjectSelectedEvent rather than NFProjectCreatedEvent, matching
            // what OnImportCompleted does for imports that are not saved in a repository.
            if (this.RepositoryService.SaveProject(engine.EndpointNamePostfix, repo.Id, project, false, true, true) == NFSaveResult.Ok)
            {
              NFStructureItemViewModel structureItem = new NFStructureItemViewModel();
              structureItem.Engine = engine;
              structureItem.Repository = repo;
              structureItem.Project = project;
              structureItem.IsOpen = false;
              structureItem.IsVisible = true;
              structureItem.Category = this.SystemService.GetCategory(project);

              this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(structureItem);
            }
          }
          else
          {
            // Importieren/kopieren
            NFImportDefinition importDefinition = new NFImportDefinition
            {
              EnginePostfix = repo.EnginePostfix,
              RepositoryGuid = repo.Id,
              Secret = this.RepositoryService.GetSecret(repo.EnginePostfix, repo.Id),
              SaveInRepository = false,
              CreateNewGuids = true,
              AsTemplate = false,
              ProjectLogicalType = SelectedProjectType.Number,
              CreateNewProject = true,
              WithFiles = true,
              ProjectTitle = this.Name.Substring(3),
              FileStoreFilesystem = true,
              FileStoreElvobex = false,
              FilesBasePath = this.FilesBasePath,
              ProjectFilesBasePath = repo.FileWorkspacePath,
              SetOutOfBandMode = true,
              // Es gibt keinen OutOfBand-Modus!
              OutOfBandMode = this.InfrastructureClientService.IgnoreOutOfBandMode ? false : this.OutOfBandMode
            };
            // The three relation column names are paired by index with the three categories added
            // below.
            importDefinition.RelationColumnNames.Add("Kläger");
            importDefinition.RelationColumnNames.Add("Beklagter");
            importDefinition.RelationColumnNames.Add("Gericht");
            importDefinition.RelationColumnCategories.Add("RelationColumn_3");
            importDefinition.RelationColumnCategories.Add("RelationColumn_6");
            importDefinition.RelationColumnCategories.Add("RelationColumn_9");

            // The built-in RTF text is replaced by the content of the file at this fixed path when
            // that file exists.
            String templateRtf = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Arial;}}\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs22\par}";
            if (ZlpIOHelper.FileExists(@"C:\Daten\TestContent.rtf"))
            {
              templateRtf = ZlpIOHelper.ReadAllText(@"C:\Daten\TestContent.rtf");
            }

            // A name such as "$$$Demo" leads here, with the title "Demo" after Substring(3); a
            // null result publishes nothing.
            NFProject project = this.ProjectController.CreateTestProject(repo, importDefinition, true, 3, 24, 5, 10, 8, templateRtf, @"C:\Daten\Attachments");
            if (project != null)
            {
              NFStructureItemViewModel structureItem = new NFStructureItemViewModel();
              structureItem.Engine = engine;
              structureItem.Repository = repo;
              structureItem.Project = project;
              structureItem.IsOpen = false;
              structureItem.IsVisible = true;
              structureItem.Category = this.SystemService.GetCategory(project);
              this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(structureItem);
            }
          }

          // Fenster schließen
          Mouse.OverrideCursor = null;
          // The dialog closes whether or not saving succeeded.
          this.View.Close();
        }

        // The new repository is added to the accessible repositories unless Contains already finds
        // it there.
        if (!this.InfrastructureClientService.AccessibleRepositorys.Contains(repo))
        {
          this.InfrastructureClientService.AccessibleRepositorys.Add(repo);
        }
        #endregion
      }

      // Runs after whichever branches applied, including the case where neither target flag is
      // set.
      this.View.Close();
    }
    /// <summary>
    /// Rules: a repository template must have the selected logical type; a non-blank template file
    /// must exist and be a valid file name; every target needs a non-blank trimmed name. The
    /// repository target also needs a selected repository and, with the file-system store, a valid
    /// FilesBasePath; the file target needs a valid ProjectFilename that does not exist yet. No
    /// target gives false.
    /// </summary>
    private bool CanOk()
    {
      if (this.TemplateFromRepository)
      {
        if (this._SelectedTemplateProjectId != Guid.Empty)
        {
          // Example: a template stored as Standard while EFiles is selected disables OK until the
          // type or the template changes.
          var project = this.TemplateProjectViewModels.First(n => n.Project.Id == this._SelectedTemplateProjectId).Project;
          if (project.LogicalType != this.SelectedProjectType.Number)
          {
            return false;
          }
        }
      }
      if (TemplateFromFilesystem)
      {
        // A blank template file name does not block OK; OnOk then sees no template file and
        // creates an empty project.
        if (!string.IsNullOrWhiteSpace(this.TemplateProjectFilename))
        {
          // Dateimuss auch existieren
          if (!ZlpIOHelper.FileExists(this.TemplateProjectFilename) || !NFSystemTools.IsValidFilename(this.TemplateProjectFilename, true, true))
          {
            return false;
          }
        }
      }

      if (this.SaveInRepository)
      {
        if (this.FileStoreFilesystem)
        {
          // A name of only spaces fails here, because it is trimmed before the blank check.
          return
            !string.IsNullOrWhiteSpace(_Name.Trim())
            && NFSystemTools.IsValidFilename(this.FilesBasePath, true, true)
            && SelectedRepositoryId != Guid.Empty
            ;
        }
        else
        {
          return
            !string.IsNullOrWhiteSpace(_Name.Trim())
            && SelectedRepositoryId != Guid.Empty
            ;
        }
      }
      else if (this.SaveInFilesystem)
      {
        // An existing project file disables OK, so an existing file is never overwritten from this
        // dialog.
        return
          !string.IsNullOrWhiteSpace(_Name.Trim())
          && NFSystemTools.IsValidFilename(this.ProjectFilename, true, true)
          && !ZlpIOHelper.FileExists(this.ProjectFilename)
          ;
      }

      return false;
    }

    /// <summary>
    /// Callback of BeginImport. It ends the call, closes the proxy and, on success, loads the new
    /// project, applies the tag-definition choice, publishes an event, resets the progress display
    /// and reports the result.
    /// </summary>
    private void OnImportCompleted(IAsyncResult Result)
    {
      NFProjectServiceProxy client = Result.AsyncState as NFProjectServiceProxy;
      if (client != null)
      {
        NFImportResult ImportResult;
        try
        {
          // If EndImport throws, the proxy is closed with any error ignored, the progress display
          // is reset on the UI thread and no message is shown.
          ImportResult = client.ProjectServiceAsync.EndImport(Result);
        }
        catch
        {
          try { client.Close(); } catch { }
          this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
          {
            Mouse.OverrideCursor = null;
            this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
            this.InfrastructureClientService.BackgroundOperationIsRunning = false;
          }));
          return;
        }
        client.Close();
        // The project is loaded by ImportRootGuid from the target repository named in the returned
        // import definition.
        if (ImportResult.ResultCode == NFImportResultCode.Ok && ImportResult.ImportDefinition != null)
        {
          ProjectManager manager = this._ProjectTreeManager.GetProject(ImportResult.ImportRootGuid, ImportResult.ImportDefinition.RepositoryGuid, ImportResult.ImportDefinition.EnginePostfix, new LoadConfiguration(), new CancellationToken());
          if (manager != null)
          {
            // Applies the same tag-definition choices as OnOk, marks the model as modified and
            // saves it; None keeps what the import produced.
            switch (this.ProjectController.SelectTagDefinitionsSetting)
            {
              case NFTagDefinitionsSetting.FromSettings:
                manager.ProjectModel.TagDefinitionsSource = "$FROMSETTINGS";
                manager.ProjectModel.Modified(true);
                manager.SaveProject(new SaveConfiguration(), new CancellationToken());
                break;
              case NFTagDefinitionsSetting.FromRepository:
                manager.ProjectModel.TagDefinitionsSource = this.ProjectController.SelectTagDefinitionsStructureItem.Project.Id.ToString();
                manager.ProjectModel.Modified(true);
                manager.SaveProject(new SaveConfiguration(), new CancellationToken());
                break;
              case NFTagDefinitionsSetting.FromFilesystem:
                if (!string.IsNullOrWhiteSpace(this.ProjectController.SelectTagDefinitionsProjectFilename))
                {
                  manager.ProjectModel.TagDefinitionsSource = this.ProjectController.SelectTagDefinitionsProjectFilename;
                  manager.ProjectModel.Modified(true);
                  manager.SaveProject(new SaveConfiguration(), new CancellationToken());
                }
                break;
            }

            NFStructureItemViewModel structureItem = new NFStructureItemViewModel();
            // The engine is matched by EndpointNamePostfix, and First throws if it is no longer
            // accessible.
            structureItem.Engine = this.InfrastructureClientService.AccessibleEngines.First(r => r.EndpointNamePostfix == ImportResult.ImportDefinition.EnginePostfix);
            structureItem.Repository = this.SystemService.GetRepository(ImportResult.ImportDefinition.EnginePostfix, ImportResult.ImportDefinition.RepositoryGuid);
            structureItem.ProjectManager = manager;
            structureItem.IsOpen = false;
            structureItem.IsVisible = true;
            structureItem.ForceDocumentListLoad = true;
            structureItem.Category = this.SystemService.GetCategory(manager.ProjectModel);

            // Event senden
            if (ImportResult.ImportDefinition.SaveInRepository)
            {
              // Repository imports publish NFProjectCreatedEvent and then pause this thread for
              // 500 ms; project-file imports publish NFProjectSelectedEvent.
              this.EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(structureItem);
              System.Threading.Thread.Sleep(500);
            }
            else
            {
              this.EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(structureItem);
            }
          }
        }
        // The cursor and progress flags are reset on the UI thread for every result code.
        this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
        {
          Mouse.OverrideCursor = null;
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
          this.InfrastructureClientService.BackgroundOperationIsRunning = false;
        }));
        // Ok and Aborted show a message; every other code also sends the error text to the
        // protocol through NFProtocolCompleteItemEvent before showing the error message.
        switch (ImportResult.ResultCode)
        {
          case NFImportResultCode.Ok:
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { this.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFNewProjectViewModel_OnImportCompleted_, ImportResult.ImportDefinition.ProjectTitle), Strings.NFNewProjectViewModel_OnImportCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information); }));
            break;
          case NFImportResultCode.Aborted:
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { this.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFNewProjectViewModel_OnImportCompleted_Die_Anlage_von_Projekt___0___wurde_vorzeitig_abgebrochen_, ImportResult.ImportDefinition.ProjectTitle), Strings.NFNewProjectViewModel_OnImportCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Warning); }));
            break;
          default:
            string message = string.Format(Strings.NFNewProjectViewModel_OnImportCompleted_2, ImportResult.ImportDefinition.ProjectTitle);
            message += ImportResult.ErrorMessage;
            this.EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(message);
            this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { this.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFNewProjectViewModel_OnImportCompleted_3, ImportResult.ImportDefinition.ProjectTitle), Strings.NFNewProjectViewModel_OnImportCompleted_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Error); }));
            break;
        }
      }
      else
      {
        // Without a proxy in the state object nothing can be ended; only the progress display is
        // reset.
        this.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
        {
          Mouse.OverrideCursor = null;
          this.InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
          this.InfrastructureClientService.BackgroundOperationIsRunning = false;
        }));
      }
    }
    #endregion // Command-Handler für Buttons


    #region Initialisierung a Settings
    /// <summary>
    /// Prepares the dialog for another use: clears the name and paths, resets the tag-definition
    /// choice on ProjectController, reloads repositories and templates, restores settings, and
    /// finally makes sure ProjectBasePath exists.
    /// </summary>
    public void Initialize()
    {
      // Suppresses the OutOfBandMode warning while the values are restored; GetSettings turns it
      // back on at its end.
      this._ShowOutOfBandMessage = false;
      this.Name = "";
      this.ProjectBasePath = "";
      this.ProjectFilename = "";
      this.FilesBasePath = "";
      this.ProjectController.SelectTagDefinitionsOk = false;
      this.ProjectController.SelectTagDefinitionsSetting = NFTagDefinitionsSetting.None;
      this.ProjectController.SelectTagDefinitionsStructureItem = null;
      this.ProjectController.SelectTagDefinitionsProjectFilename = string.Empty;
      this.TagDefinitionsProjectName = Strings._83d033e1_2716_483f_bb64_d63db0535d8b;
      // Resetting the selection to Guid.Empty makes the later assignment count as a change, so the
      // SelectedRepositoryId setter runs its path and mode logic even if the same repository is
      // chosen again.
      if (this.Repositories != null)
      {
        this.Repositories.Clear();
        this.SelectedRepositoryId = Guid.Empty;
      }
      // Repositories flagged OfflineSqLite or OfflineSqlCe are excluded as targets.
      this.Repositories = new NFObservableCollection<NFRepository>(this.InfrastructureClientService.AccessibleRepositorys.Where(rep => !rep.OfflineSqLite && !rep.OfflineSqlCe).ToList());
      this.RaisePropertyChanged("Repositories");
      // The repository active in navigation is preferred if it is not offline; otherwise the first
      // list entry is used, and with an empty list the selection stays Guid.Empty.
      if ((this.InfrastructureClientService.ActiveRepositoryInNavigation != null) && !this.InfrastructureClientService.ActiveRepositoryInNavigation.OfflineSqLite && !this.InfrastructureClientService.ActiveRepositoryInNavigation.OfflineSqlCe)
      {
        this.SelectedRepositoryId = this.InfrastructureClientService.ActiveRepositoryInNavigation.Id;
      }
      else if (this.Repositories.Any())
      {
        this.SelectedRepositoryId = this.Repositories[0].Id;
      }
      // The first project type becomes the default, which the constructor's order makes Standard
      // when it is present.
      this.SelectedProjectType = this.ProjectTypes[0];
      if (this.TemplateProjectViewModels != null)
      {
        this.TemplateProjectViewModels.Clear();
        this.SelectedTemplateProjectId = Guid.Empty;
      }
      // The "without template" entry with Id Guid.Empty goes first; then come the accessible
      // projects with category "Project_Template", the category OnOk writes for the Template type.
      NFObservableCollection<NFStructureItemViewModel> templates = new NFObservableCollection<NFStructureItemViewModel>();
      // Ohne Vorlage
      templates.Add(new NFStructureItemViewModel { Repository = null, Project = new NFProject { Id = Guid.Empty, Title = Strings.NFNewProjectViewModel_Initialize__Ohne_Vorlage_ } });

      foreach (var structureItem in this.InfrastructureClientService.AccessibleStructureItems.Where(Si => Si.Project.Category == "Project_Template"))
      {
        templates.Add(structureItem);
      }
      this.TemplateProjectViewModels = templates;
      this.RaisePropertyChanged("TemplateProjectViewModels");
      this.SelectedTemplateProjectId = TemplateProjectViewModels.First().Project.Id;
      // Raised explicitly because the setter stays silent when the Id was already Guid.Empty.
      this.RaisePropertyChanged("SelectedTemplateProjectId");

      // Restores store type, base path, target and template flags and OutOfBandMode before the
      // repository fallbacks below.
      this.GetSettings();

      // Wenn keine Repositories, dann keine Sicherung im Repository
      if (!this.Repositories.Any())
      {
        // With no repositories the file target is forced; SaveInFilesystem is set first, so its
        // setter derives the paths.
        this.SaveInFilesystem = true;
        this.SaveInRepository = false;
      }

      // For the repository target the selected repository's flag replaces the OutOfBandMode that
      // GetSettings had set to false.
      if (this.SaveInRepository && this.Repositories.Any())
      {
        var repo = this.Repositories.Where(r => r.Id == this.SelectedRepositoryId).First();
        this.OutOfBandMode = repo.OutOfBandMode;
      }

      // Creates the base folder, which is either stored or a default below the Personal folder, if
      // it does not exist.
      if (!ZlpIOHelper.DirectoryExists(this.ProjectBasePath))
      {
        ZlpIOHelper.CreateDirectory(this.ProjectBasePath);
      }
    }

    /// <summary>
    /// "FileStore" selects the internal store; "FileSystem", the default, and any other value
    /// select the file-system store. In those cases FileStoreFilesystem is set first, so its setter
    /// derives FilesBasePath from the selected repository.
    /// </summary>
    public override void GetSettings()
    {
      switch (this.SystemService.GetStringSetting("DocumentStoreType", "FileSystem"))
      {
        case "FileStore":
          this.FileStoreElvobex = true;
          this.FileStoreFilesystem = false;
          break;
        case "FileSystem":
          this.FileStoreFilesystem = true;
          this.FileStoreElvobex = false;
          break;
        default:
          this.FileStoreFilesystem = true;
          this.FileStoreElvobex = false;
          break;
      }

      // Without a stored value the base path is a fixed subfolder path under the user's Personal
      // folder.
      this.ProjectBasePath = this.SystemService.GetStringSetting("ProjectBasePath", ZlpPathHelper.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Elvobex", "Projekte"));

      // With LicenseManager the four stored flags apply; without it the dialog is limited to the
      // file target and file templates.
      if (this.InfrastructureClientService.LicenseManager)
      {
        this.SaveInRepository = this.SystemService.GetBoolSetting("NewProjectSaveInRepository", true);
        this.SaveInFilesystem = this.SystemService.GetBoolSetting("NewProjectSaveInFilesystem", false);
        this.TemplateFromRepository = this.SystemService.GetBoolSetting("NewProjectTemplateFromRepository", true);
        this.TemplateFromFilesystem = this.SystemService.GetBoolSetting("NewProjectTemplateFromFilesystem", false);
      }
      else
      {
        this.SaveInRepository = false;
        this.SaveInFilesystem = true;
        this.TemplateFromRepository = false;
        this.TemplateFromFilesystem = true;
      }

      // OutOfBandMode is restored only for the file target; the repository target starts with
      // false, which Initialize then replaces with the repository's own flag.
      if (this.SaveInFilesystem)
      {
        // Im Terminalbetrieb ist der OutOfBand-Modus immer gesetzt, war nicht der Anforderung entspricht und deaktiviert werden muss
        if (NFIntegrationContext.ESTA_ANY)
        {
          this.OutOfBandMode = false;
        }
        else
        {
          this.OutOfBandMode = this.SystemService.GetBoolSetting("NewProjectOutOfBandMode", false);
        }
      }
      else
      {
        this.OutOfBandMode = false;
      }
      // From here on, switching OutOfBandMode on for a file project shows the warning.
      this._ShowOutOfBandMessage = true;
    }

    /// <summary>
    /// OutOfBandMode is stored only for the file target; the four target and template flags are
    /// stored on every call.
    /// </summary>
    public override void SaveSettings()
    {
      if (this.SaveInFilesystem)
      {
        this.SystemService.SaveSetting("NewProjectOutOfBandMode", this.OutOfBandMode);
      }
      this.SystemService.SaveSetting("NewProjectSaveInRepository", this.SaveInRepository);
      this.SystemService.SaveSetting("NewProjectSaveInFilesystem", this.SaveInFilesystem);
      this.SystemService.SaveSetting("NewProjectTemplateFromRepository", this.TemplateFromRepository);
      this.SystemService.SaveSetting("NewProjectTemplateFromFilesystem", this.TemplateFromFilesystem);
    }
    #endregion // Initialisierung a Settings


    /// <summary>
    /// Returns the base class result unchanged.
    /// </summary>
    public override string ToString()
    {
      return base.ToString();
    }
  }
}

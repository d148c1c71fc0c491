/*
 * Backs a dialog that chooses where tag definitions come from: none, the settings, a project from
 * the repository, or a project file on disk. Initialize calls GetSettings, which fills
 * TagsProjectViewModels with the accessible structure items whose project LogicalType is 2.
 * GetSettings then restores the previous choice kept on ProjectController. The three editable
 * properties refresh both commands when they change, so OK is enabled only while the chosen source
 * is complete. OnOk writes the source back to ProjectController, together with either the
 * repository item or the filename, then sets SelectTagDefinitionsOk and closes View.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    /// <summary>
    /// The shared creation policy gives one instance per MEF container, so the same object and its
    /// collection are reused each time the dialog opens; GetSettings therefore resets state rather
    /// than relying on the constructor.
    /// </summary>
    [Export(typeof(NFSelectTagDefinitionsViewModel2))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFSelectTagDefinitionsViewModel2 : NFViewModel
    {
        // private members
        private bool _Disposed;
        private NFTagDefinitionsSetting _TagDefinitionsSource = NFTagDefinitionsSetting.None;
        private string _TagsProjectFilename = "";
        private Guid _SelectedTagsProjectId;

        public NFSelectTagDefinitionsViewModel2()
            : base(true)
        {
            // DelegateCommand re-queries CanOk and CanSelectTagsProject only when
            // UpdateCommandStates raises CanExecuteChanged, which is why each property setter
            // calls it.
            this.SelectTagsProjectCommand = new DelegateCommand(this.OnSelectTagsProject, this.CanSelectTagsProject);
            this.OkCommand = new DelegateCommand(this.OnOk, this.CanOk);
        }

        protected override void Dispose(bool disposing)
        {
            // Events are unsubscribed only on the first call, but the base implementation still
            // runs on every call.
            if (!_Disposed)
            {
                this.UnsubscribeFromEvents();
            }

            _Disposed = true;

            // Call base class implementation.
            base.Dispose(disposing);
        }

        public INFSelectTagDefinitionsView View { get; set; }

        public NFTagDefinitionsSetting TagDefinitionsSource
        {
            get
            {
                return this._TagDefinitionsSource;
            }

            set
            {
                if (this._TagDefinitionsSource != value)
                {
                    this._TagDefinitionsSource = value;
                    this.RaisePropertyChanged("TagDefinitionsSource");
                    this.UpdateCommandStates();
                }
            }
        }

        public NFObservableCollection<NFStructureItemViewModel> TagsProjectViewModels { get; private set; }

        public Guid SelectedTagsProjectId
        {
            get
            {
                return this._SelectedTagsProjectId;
            }

            set
            {
                if (this._SelectedTagsProjectId != value)
                {
                    this._SelectedTagsProjectId = value;
                    this.RaisePropertyChanged("SelectedTagsProjectId");
                    this.UpdateCommandStates();
                }
            }
        }


        public string TagsProjectFilename
        {
            get
            {
                return this._TagsProjectFilename;
            }

            set
            {
                // Turns a null backing field into an empty string before the comparison below.
                if (this._TagsProjectFilename == null)
                {
                    this._TagsProjectFilename = "";
                }

                if (value != this._TagsProjectFilename)
                {
                    this._TagsProjectFilename = value;
                    this.RaisePropertyChanged("TagsProjectFilename");
                }

                // Runs even when the name is unchanged, so assigning the same path again makes
                // CanOk re-check whether the file exists.
                this.UpdateCommandStates();
            }
        }

        public bool FromRepositoryEnabled
        {
            get
            {
                // False before the first GetSettings, while the collection is still null, and also
                // when no project matched.
                return (this.TagsProjectViewModels != null) && this.TagsProjectViewModels.Any();
            }
        }

        public ICommand SelectTagsProjectCommand { get; private set; }

        public ICommand OkCommand { get; private set; }

        private void OnSelectTagsProject()
        {
            // Starts in the folder saved under TagsProjectPath. It falls back to the user's
            // Personal folder when no setting exists or the saved folder is gone.
            string initialTagsProjectDir = base.SystemService.GetStringSetting("TagsProjectPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            if (!ZlpIOHelper.DirectoryExists(initialTagsProjectDir)) initialTagsProjectDir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            System.Windows.Forms.OpenFileDialog fileDialog1 = new System.Windows.Forms.OpenFileDialog
            {
                Title = Strings.NFSettingsTagsViewModel_OnSelectTagsProject_Projekt_mit_Schlagwort_Definitionen_wählen,
                InitialDirectory = initialTagsProjectDir,
                Filter = Strings.NFSettingsTagsViewModel_OnSelectTagsProject_Elvobex_Projekt____nfdat____nfdat,
                FilterIndex = 1,
                RestoreDirectory = true
            };

            // Cancelling leaves both the filename and the saved folder unchanged.
            if (fileDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ZlpFileInfo fileInfo = new ZlpFileInfo(fileDialog1.FileName);

                this.TagsProjectFilename = fileDialog1.FileName;
                // Stores the chosen file's folder so the next dialog opens there.
                base.SystemService.SaveSetting("TagsProjectPath", fileInfo.DirectoryName);

            }
        }

        private bool CanSelectTagsProject()
        {
            return true;
        }

        private void OnOk()
        {
            // save settings
            this.SaveSettings();

            base.ProjectController.SelectTagDefinitionsOk = true;
            base.ProjectController.SelectTagDefinitionsSetting = this.TagDefinitionsSource;

            // Only the value for the chosen source is written; the controller's other field keeps
            // whatever it held before.
            if (this.TagDefinitionsSource == NFTagDefinitionsSetting.FromRepository)
            {
                // Yields null if no loaded project has the selected id.
                base.ProjectController.SelectTagDefinitionsStructureItem = this.TagsProjectViewModels.FirstOrDefault(n => n.Project.Id == this.SelectedTagsProjectId);
            }

            if (this.TagDefinitionsSource == NFTagDefinitionsSetting.FromFilesystem)
            {
                base.ProjectController.SelectTagDefinitionsProjectFilename = this.TagsProjectFilename;
            }

            this.View.Close();
        }

        private bool CanOk()
        {
            switch (this.TagDefinitionsSource)
            {
                case NFTagDefinitionsSetting.None:
                    return true;
                case NFTagDefinitionsSetting.FromSettings:
                    return true;
                case NFTagDefinitionsSetting.FromRepository:
                    // Needs at least one loaded project and a selected id other than Guid.Empty.
                    return this.TagsProjectViewModels.Any() && this.SelectedTagsProjectId != Guid.Empty;
                case NFTagDefinitionsSetting.FromFilesystem:
                    // True only when the name is not blank and ZlpIOHelper finds the file, so a
                    // path to a deleted file keeps OK disabled.
                    return !(string.IsNullOrWhiteSpace(this.TagsProjectFilename) || !ZlpIOHelper.FileExists(this.TagsProjectFilename));
                default:
                    return false;
            }

        }

        public void Initialize()
        {
            // Loads the list and restores the saved choice first, then refreshes both commands for
            // the final state.
            this.GetSettings();
            this.UpdateCommandStates();
        }

        public override void UpdateCommandStates()
        {
            ((DelegateCommand)this.SelectTagsProjectCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)this.OkCommand).RaiseCanExecuteChanged();
        }

        public override void GetSettings()
        {
            // On a reopened dialog the old list is emptied and the selection cleared before a new
            // collection replaces it.
            if (this.TagsProjectViewModels != null)
            {
                this.TagsProjectViewModels.Clear();
                this.SelectedTagsProjectId = Guid.Empty;
            }

            this.TagsProjectViewModels = new NFObservableCollection<NFStructureItemViewModel>();
            // Copies the accessible structure items whose project LogicalType is 2; the result may
            // be empty.
            foreach (NFStructureItemViewModel itemViewModel in new NFObservableCollection<NFStructureItemViewModel>(base.InfrastructureClientService.AccessibleStructureItems.Where(item => item.Project.LogicalType == 2)))
            {
                this.TagsProjectViewModels.Add(itemViewModel);
            }
            
            // The collection property has a private auto-setter that raises nothing. Bindings are
            // therefore told here about the new list and about FromRepositoryEnabled, which
            // depends on it.
            this.RaisePropertyChanged("TagsProjectViewModels");
            this.RaisePropertyChanged("FromRepositoryEnabled");

            this.TagDefinitionsSource = NFTagDefinitionsSetting.None;

            if (this.TagsProjectViewModels.Any())
            {
                // Assigning a fresh random id first makes the next assignment always differ from
                // the stored value. The setter then raises SelectedTagsProjectId even when the
                // first project's id was already selected. The first project becomes the default
                // selection.
                this.SelectedTagsProjectId = Guid.NewGuid();
                this.SelectedTagsProjectId = this.TagsProjectViewModels.First().Project.Id;
            }

            // Restores the last confirmed choice. If the stored repository item is no longer in
            // the list, the dialog stays on None with the first project selected.
            if (base.ProjectController.SelectTagDefinitionsSetting == NFTagDefinitionsSetting.FromRepository)
            {
                if (base.ProjectController.SelectTagDefinitionsStructureItem != null)
                {
                    NFStructureItemViewModel itemViewModel = this.TagsProjectViewModels.FirstOrDefault(Item => Item.Project.Id == base.ProjectController.SelectTagDefinitionsStructureItem.Project.Id);
                    if (itemViewModel != null)
                    {
                        this.SelectedTagsProjectId = Guid.NewGuid();
                        this.SelectedTagsProjectId = itemViewModel.Project.Id;
                        this.TagDefinitionsSource = NFTagDefinitionsSetting.FromRepository;
                        return;
                    }
                }
            }
            else if (base.ProjectController.SelectTagDefinitionsSetting == NFTagDefinitionsSetting.FromFilesystem)
            {
               // The stored filename is restored without a check; CanOk decides from file
               // existence whether OK is enabled.
               this.TagsProjectFilename = base.ProjectController.SelectTagDefinitionsProjectFilename;
               this.TagDefinitionsSource = NFTagDefinitionsSetting.FromFilesystem;
               return;
            }
            else if (base.ProjectController.SelectTagDefinitionsSetting == NFTagDefinitionsSetting.FromSettings)
            {
                this.TagDefinitionsSource = NFTagDefinitionsSetting.FromSettings;
            }            
        }

        public override void SaveSettings()
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}

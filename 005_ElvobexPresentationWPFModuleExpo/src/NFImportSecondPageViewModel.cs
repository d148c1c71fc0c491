/*
 * Backs the import wizard page where the user chooses where a new project and its files are
 * stored. OnSelectProjectDataFolder sets ProjectBasePath and derives ProjectFilename and
 * FilesBasePath from it and the current ProjectTitle. OnSelectProjectFileFolder overrides
 * FilesBasePath alone, so picking the base folder after the file folder replaces the earlier
 * file-folder choice. IsValid checks anything only when CreateNewProject is set, with separate
 * rules for repository storage and file system storage.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    using System;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;
    using Microsoft.WindowsAPICodePack.Dialogs;

    using Elvobex.Common;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;

    using SystemFile = System.IO.File;
    using SystemDirectory = System.IO.Directory;

    using ZetaLongPaths;

    public sealed class NFImportSecondPageViewModel : NFWizardPageViewModelBase
    {
        #region -------------- Constructors -------------
        /// <summary>
        /// Both folder commands can always run, since their CanExecute methods return true.
        /// </summary>
        public NFImportSecondPageViewModel(NFImportWizardViewModel WizardViewModel) :
            base(WizardViewModel)
        {
            this.ImportWizardViewModel = WizardViewModel;
            this.SelectProjectDataFolderCommand = new DelegateCommand(this.OnSelectProjectDataFolder, this.CanSelectProjectDataFolder);
            this.SelectProjectFileFolderCommand = new DelegateCommand(this.OnSelectProjectFileFolder, this.CanSelectProjectFileFolder);


        }
        #endregion -------------- Constructors -------------

        #region -------------- Properties ---------------
        #endregion -------------- Properties ---------------

        #region -------------- Fields ---------------
        /// <summary>
        /// Set on the first Dispose call, so the unsubscribe happens at most once.
        /// </summary>
        private bool _Disposed;
        #endregion -------------- Fields ---------------

        #region -------------- methods ------------------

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

        #endregion -------------- methods ------------------

        #region -------------- VM Properties -------------
        /// <summary>
        /// Shared wizard view model whose ImportDefinition holds the title, storage flags and paths
        /// this page reads and writes.
        /// </summary>
        public NFImportWizardViewModel ImportWizardViewModel { get; private set; }
        #endregion -------------- Properties -------------

        #region -------------- Life Cycle ---------------

        #endregion -------------- Life Cycle ---------------

        #region -------------- Commands ------------------

        #endregion -------------- Commands ------------------

        #region -------------- Event Handlers ------------
        /// <summary>
        /// Wert der ww.
        /// </summary>
        public override string DisplayName
        {
            get
            {
return Strings.NFImportSecondPageViewModel_DisplayName_Ziel;
            }
        }

        public ICommand SelectProjectDataFolderCommand { get; private set; }
        public ICommand SelectProjectFileFolderCommand { get; private set; }





        /// <summary>
        /// The dialog opens at the current ProjectBasePath. Both dialog branches apply the same
        /// path derivation once a folder is confirmed, and a cancelled dialog changes nothing.
        /// </summary>
        private void OnSelectProjectDataFolder()
        {
            // Systems with major version 6 or higher get the CommonOpenFileDialog folder picker,
            // and older ones get the WinForms FolderBrowserDialog.
            if (System.Environment.OSVersion.Version.Major >= 6)
            {
                var _OpenDialog = new CommonOpenFileDialog();
                _OpenDialog.Title = Strings.NFImportSecondPageViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt;
                _OpenDialog.InitialDirectory = this.ImportWizardViewModel.ImportDefinition.ProjectBasePath;

                _OpenDialog.RestoreDirectory = true;
                _OpenDialog.IsFolderPicker = true;
                if (_OpenDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    this.ImportWizardViewModel.ImportDefinition.ProjectBasePath = _OpenDialog.FileName;

                    // With AddProjectNameDirectory the project gets its own subfolder, named after
                    // the file-system-compatible title, which also holds the files. Otherwise the
                    // .nfdat file sits directly in the base folder and the files share it. For
                    // example, base D:\P with compatible title T gives D:\P\T\T.nfdat and D:\P\T,
                    // or else D:\P\T.nfdat and D:\P.
                    if (this.ImportWizardViewModel.ImportDefinition.AddProjectNameDirectory)
                    {
                        // The title is read at pick time, so later changes to ProjectTitle or
                        // AddProjectNameDirectory leave these paths as they are until a folder is
                        // picked again.
                        this.ImportWizardViewModel.ImportDefinition.ProjectFilename = ZlpPathHelper.Combine(this.ImportWizardViewModel.ImportDefinition.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle), NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle) + ".nfdat");
                        this.ImportWizardViewModel.ImportDefinition.FilesBasePath = ZlpPathHelper.Combine(this.ImportWizardViewModel.ImportDefinition.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle));
                    }
                    else
                    {
                        this.ImportWizardViewModel.ImportDefinition.ProjectFilename = ZlpPathHelper.Combine(this.ImportWizardViewModel.ImportDefinition.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle) + ".nfdat");
                        this.ImportWizardViewModel.ImportDefinition.FilesBasePath = this.ImportWizardViewModel.ImportDefinition.ProjectBasePath;
                    }
                }
            }
            else
            {
                System.Windows.Forms.FolderBrowserDialog _Folder = new System.Windows.Forms.FolderBrowserDialog();
                _Folder.Description = Strings.NFImportSecondPageViewModel_OnSelectProjectDataFolder_Basisverzeichnis_für_Projekt;
                //  it creates new folder
                _Folder.ShowNewFolderButton = true;
                _Folder.SelectedPath = this.ImportWizardViewModel.ImportDefinition.ProjectBasePath;
                if (_Folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.ImportWizardViewModel.ImportDefinition.ProjectBasePath = _Folder.SelectedPath;

                    // Same derivation as in the CommonOpenFileDialog branch above.
                    if (this.ImportWizardViewModel.ImportDefinition.AddProjectNameDirectory)
                    {
                        this.ImportWizardViewModel.ImportDefinition.ProjectFilename = ZlpPathHelper.Combine(this.ImportWizardViewModel.ImportDefinition.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle), NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle) + ".nfdat");
                        this.ImportWizardViewModel.ImportDefinition.FilesBasePath = ZlpPathHelper.Combine(this.ImportWizardViewModel.ImportDefinition.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle));
                    }
                    else
                    {
                        this.ImportWizardViewModel.ImportDefinition.ProjectFilename = ZlpPathHelper.Combine(this.ImportWizardViewModel.ImportDefinition.ProjectBasePath, NFSystemTools.MakeStringFileSystemCompatible(this.ImportWizardViewModel.ImportDefinition.ProjectTitle) + ".nfdat");
                        this.ImportWizardViewModel.ImportDefinition.FilesBasePath = this.ImportWizardViewModel.ImportDefinition.ProjectBasePath;
                    }
                }
            }

        }

        private bool CanSelectProjectDataFolder()
        {
            return true;
        }
        /// <summary>
        /// Sets FilesBasePath only; ProjectBasePath and ProjectFilename are left unchanged. The
        /// dialog opens at the current FilesBasePath.
        /// </summary>
        private void OnSelectProjectFileFolder()
        {
            if (System.Environment.OSVersion.Version.Major >= 6)
            {
                var _OpenDialog = new CommonOpenFileDialog();
                _OpenDialog.Title = Strings.NFImportSecondPageViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage;
                _OpenDialog.InitialDirectory = this.ImportWizardViewModel.ImportDefinition.FilesBasePath;

                _OpenDialog.RestoreDirectory = true;
                _OpenDialog.IsFolderPicker = true;
                if (_OpenDialog.ShowDialog() == CommonFileDialogResult.Ok)
                {
                    this.ImportWizardViewModel.ImportDefinition.FilesBasePath = _OpenDialog.FileName;
                }
            }
            else
            {
                System.Windows.Forms.FolderBrowserDialog _Folder = new System.Windows.Forms.FolderBrowserDialog();
                _Folder.Description = Strings.NFImportSecondPageViewModel_OnSelectProjectFileFolder_Basisverzeichnis_für_Dateiablage;
                //  it creates new folder
                _Folder.ShowNewFolderButton = true;
                _Folder.SelectedPath = this.ImportWizardViewModel.ImportDefinition.FilesBasePath;
                if (_Folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    this.ImportWizardViewModel.ImportDefinition.FilesBasePath = _Folder.SelectedPath;
                }
            }
        }

        private bool CanSelectProjectFileFolder()
        {
            return true;
        }
        /// <summary>
        /// Methode der ww.
        /// </summary>
        /// <returns>Rückgabewert</returns>
        public override bool IsValid()
        {
            // When CreateNewProject is false the page needs nothing, and the method returns true.
            if (this.ImportWizardViewModel.ImportDefinition.CreateNewProject == true)
            {
                // Repository storage is checked first, so it wins if both storage flags are set.
                // It needs a non-blank title and a non-empty RepositoryGuid; when files are kept
                // in the file system, FilesBasePath must also pass IsValidFilename as a path.
                if (this.ImportWizardViewModel.ImportDefinition.SaveInRepository == true)
                {
                    if (this.ImportWizardViewModel.ImportDefinition.FileStoreFilesystem)
                    {
                        return (string.IsNullOrWhiteSpace(this.ImportWizardViewModel.ImportDefinition.ProjectTitle
                                        ) == false
                && NFSystemTools.IsValidFilename(this.ImportWizardViewModel.ImportDefinition.FilesBasePath,
                                            ForPath: true) == true
                                            && this.ImportWizardViewModel.ImportDefinition.RepositoryGuid != Guid.Empty);
                    }
                    else
                    {
                        return (string.IsNullOrWhiteSpace(this.ImportWizardViewModel.ImportDefinition.ProjectTitle
                                        ) == false
                                            && this.ImportWizardViewModel.ImportDefinition.RepositoryGuid != Guid.Empty);
                    }

                }
                else if (this.ImportWizardViewModel.ImportDefinition.SaveInFilesystem)
                {
                    // File system storage needs a non-blank title and a valid ProjectFilename. The
                    // page stays invalid while a file already exists at that path.
                    return (string.IsNullOrWhiteSpace(this.ImportWizardViewModel.ImportDefinition.ProjectTitle
                                ) == false
                        && NFSystemTools.IsValidFilename(this.ImportWizardViewModel.ImportDefinition.ProjectFilename,
                                            ForPath: true) == true
                        && !ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.ProjectFilename)
                        );
                }
                else
                {
                    // A new project with neither storage option chosen is invalid.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Methode UpdateCommandStates.
        /// </summary>
        public override void UpdateCommandStates()
        {
        }
        /// <summary>
        /// Methode der ww.
        /// </summary>
        /// <returns>Rückgabewert</returns>
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion -------------- Event Handlers -------------
    }
}

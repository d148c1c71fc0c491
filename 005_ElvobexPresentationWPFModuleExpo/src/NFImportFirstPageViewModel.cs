/*
 * Backs the first page of the import wizard, where the user picks the import source: a folder for
 * FileSystem sources and a single file for the other source types. SelectUriCommand runs
 * OnSelectUri, which shows a folder or file dialog and writes SourceUri and a suggested
 * ProjectTitle into the shared ImportDefinition. It then stores the folder used in a setting for
 * that source, so the next dialog opens there. IsValid accepts any existing file or directory
 * path, but in ReaderMode only for Nfx sources. UpdateCommandStates refreshes the select command.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    using System;
    using System.IO;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.WindowsAPICodePack.Dialogs;

    using Elvobex.Common;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;

    using SystemFile = System.IO.File;
    using SystemDirectory = System.IO.Directory;

    using ZetaLongPaths;

    public sealed class NFImportFirstPageViewModel : NFWizardPageViewModelBase
    {
        #region -------------- Constructors -------------
        /// <summary>
        /// Keeps the wizard typed as the import wizard for access to ImportDefinition.
        /// SelectUriCommand is created as a DelegateCommand, and the cast in UpdateCommandStates
        /// relies on that.
        /// </summary>
        public NFImportFirstPageViewModel(NFImportWizardViewModel WizardViewModel) :
            base(WizardViewModel)
        {
            this.ImportWizardViewModel = WizardViewModel;
            this.SelectUriCommand = new DelegateCommand(this.OnSelectUri, this.CanSelectUri);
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
        /// Shared wizard view model whose ImportDefinition this page fills in; it is set once in
        /// the constructor.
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
return Strings.NFImportFirstPageViewModel_DisplayName_Datenquelle;
            }
        }

        public ICommand SelectUriCommand { get; private set; }


        /// <summary>
        /// ImportSource decides between picking a folder and picking a file. The switch at the end
        /// then saves the remembered folder for that same source.
        /// </summary>
        private void OnSelectUri()
        {
            if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.FileSystem)
            {
                // The last import folder is read from ImportFolderPath, with a fallback to
                // Personal when the setting is unset or the folder no longer exists.
                string _InitialDirectory = this.SystemService.GetStringSetting("ImportFolderPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));

                if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                {
                    _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }


                // Systems with major version 6 or higher get the CommonOpenFileDialog folder
                // picker, and older ones get the WinForms FolderBrowserDialog. Both branches set
                // SourceUri and ProjectTitle the same way.
                if (System.Environment.OSVersion.Version.Major >= 6)
                {
                    var _OpenDialog = new CommonOpenFileDialog();
                    _OpenDialog.Title = Strings.NFImportFirstPageViewModel_OnSelectUri_Basisverzeichnis_auswählen;
                    _OpenDialog.InitialDirectory = _InitialDirectory;

                    _OpenDialog.RestoreDirectory = true;
                    _OpenDialog.IsFolderPicker = true;
                    if (_OpenDialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        this.ImportWizardViewModel.ImportDefinition.SourceUri = _OpenDialog.FileName;
                        ZlpDirectoryInfo _DirectoryInfo = new ZlpDirectoryInfo(_OpenDialog.FileName);
                        // Refresh reloads the directory information before Parent, FullName and
                        // Name are read.
                        _DirectoryInfo.Refresh();

                        // For a new project the title is the full path, or a fixed resource string
                        // when Parent is null. When importing into an existing project it is just
                        // the folder name. For example, picking C:\Data\Notes gives C:\Data\Notes
                        // for a new project and Notes otherwise.
                        if (this.ImportWizardViewModel.ImportDefinition.CreateNewProject)
                        {
                            if (_DirectoryInfo.Parent != null)
                            {
                                this.ImportWizardViewModel.ImportDefinition.ProjectTitle = _DirectoryInfo.FullName;
                            }
                            else
                            {
                                this.ImportWizardViewModel.ImportDefinition.ProjectTitle = Strings.NFImportFirstPageViewModel_OnSelectUri_Verzeichnis_Import;
                            }
                        }
                        else
                        {
                            this.ImportWizardViewModel.ImportDefinition.ProjectTitle = _DirectoryInfo.Name;
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.FolderBrowserDialog _Folder = new System.Windows.Forms.FolderBrowserDialog();
                    _Folder.Description = Strings.NFImportFirstPageViewModel_OnSelectUri_Basisverzeichnis_auswählen;
                    //  it creates new folder
                    _Folder.ShowNewFolderButton = true;
                    _Folder.SelectedPath = _InitialDirectory;
                    if (_Folder.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        this.ImportWizardViewModel.ImportDefinition.SourceUri = _Folder.SelectedPath;
                        ZlpDirectoryInfo _DirectoryInfo = new ZlpDirectoryInfo(_Folder.SelectedPath);
                        _DirectoryInfo.Refresh();
                        if (this.ImportWizardViewModel.ImportDefinition.CreateNewProject)
                        {
                            if (_DirectoryInfo.Parent != null)
                            {
                                this.ImportWizardViewModel.ImportDefinition.ProjectTitle = _DirectoryInfo.FullName;
                            }
                            else
                            {
                                this.ImportWizardViewModel.ImportDefinition.ProjectTitle = Strings.NFImportFirstPageViewModel_OnSelectUri_Verzeichnis_Import;
                            }
                        }
                        else
                        {
                            this.ImportWizardViewModel.ImportDefinition.ProjectTitle = _DirectoryInfo.Name;
                        }
                    }
                }
            }
            else
            {
                string _InitialDirectory = "";
                string _File = "";

                // Each file source has its own remembered-folder setting and filter, with the same
                // fallback to Personal.
                if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Docx)
                {
                    _InitialDirectory = this.SystemService.GetStringSetting("ImportDocxPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                    {
                        _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }
                    _File = Strings.NFImportFirstPageViewModel_OnSelectUri_Microsoft_Word____docx____docx;
                }
                else if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Nfx)
                {
                    _InitialDirectory = this.SystemService.GetStringSetting("ImportNfxPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                    {
                        _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }

                    _File = Strings.NFImportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx;
                }
                else if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Html)
                {
                    _InitialDirectory = this.SystemService.GetStringSetting("ImportHtmlPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                    {
                        _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }

                    _File = Strings.NFImportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm;
                }
                else if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Nf5)
                {
                    _InitialDirectory = this.SystemService.GetStringSetting("ImportNf5Path", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                    {
                        _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }

                    _File = Strings.NFImportFirstPageViewModel_OnSelectUri_Elvobex_5____nf5____nf5;
                }
                else if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Ici)
                {
                    _InitialDirectory = this.SystemService.GetStringSetting("ImportIciPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                    {
                        _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }
                    // Ici uses an inline filter that shows only .html files.
                    _File = "ICI-Importdatei (*.html)|*.html";
                }
                else
                {
                    // A source not listed above keeps an empty initial directory and shows all
                    // files.
                    _File = "(*.*)|*.*";
                }

                System.Windows.Forms.OpenFileDialog _OpenDialog = new System.Windows.Forms.OpenFileDialog();

                _OpenDialog.Title = Strings.NFImportFirstPageViewModel_OnSelectUri_Quelldatei_wählen;

                // Set filter options and filter index.
                _OpenDialog.InitialDirectory = _InitialDirectory;
                _OpenDialog.Filter = _File;
                // FilterIndex is one-based, so the first filter pair is preselected.
                _OpenDialog.FilterIndex = 1;
                _OpenDialog.RestoreDirectory = true;


                if (_OpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    ZlpFileInfo _FileInfo = new ZlpFileInfo(_OpenDialog.FileName);
                    // SourceUri is cleared before the picked path is assigned, so the path is
                    // always set from an empty value, even when the same file is picked again.
                    this.ImportWizardViewModel.ImportDefinition.SourceUri = "";
                    this.ImportWizardViewModel.ImportDefinition.SourceUri = _OpenDialog.FileName;


                    // The title is the file name without its extension; for example, Report.docx
                    // gives Report. Unlike the folder branch, it does not depend on
                    // CreateNewProject.
                    this.ImportWizardViewModel.ImportDefinition.ProjectTitle = string.Format("{0}", ZlpPathHelper.GetFileNameWithoutExtension(_FileInfo.Name));
                }
            }
            // Runs after either branch, whether or not a dialog was confirmed. A folder is saved
            // only when SourceUri names an existing path of the expected kind, and sources without
            // a case save nothing.
            switch (this.ImportWizardViewModel.ImportDefinition.ImportSource)
            {
                case NFImportSource.Docx:
                    {
                        if (ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.SourceUri))
                        {
                            // For file sources the saved value is the file's directory; for
                            // example, C:\In\Report.docx saves C:\In.
                            this.SystemService.SaveSetting("ImportDocxPath", new ZlpFileInfo(this.ImportWizardViewModel.ImportDefinition.SourceUri).DirectoryName);
                        }
                        break;
                    }
                case NFImportSource.Html:
                    {
                        if (ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.SourceUri))
                        {
                            this.SystemService.SaveSetting("ImportHtmlPath", new ZlpFileInfo(this.ImportWizardViewModel.ImportDefinition.SourceUri).DirectoryName);
                        }
                        break;
                    }
                case NFImportSource.FileSystem:
                    {
                        if (ZlpIOHelper.DirectoryExists(this.ImportWizardViewModel.ImportDefinition.SourceUri))
                        {
                            // For FileSystem the chosen folder itself is saved.
                            this.SystemService.SaveSetting("ImportFolderPath", this.ImportWizardViewModel.ImportDefinition.SourceUri);
                        }
                        break;
                    }
                case NFImportSource.Nfx:
                    {
                        if (ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.SourceUri))
                        {
                            this.SystemService.SaveSetting("ImportNfxPath", new ZlpFileInfo(this.ImportWizardViewModel.ImportDefinition.SourceUri).DirectoryName);
                        }
                        break;
                    }
                case NFImportSource.Nf5:
                    {
                        if (ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.SourceUri))
                        {
                            this.SystemService.SaveSetting("ImportNf5Path", new ZlpFileInfo(this.ImportWizardViewModel.ImportDefinition.SourceUri).DirectoryName);
                        }
                        break;
                    }
                case NFImportSource.Ici:
                    {
                        if (ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.SourceUri))
                        {
                            this.SystemService.SaveSetting("ImportIciPath", new ZlpFileInfo(this.ImportWizardViewModel.ImportDefinition.SourceUri).DirectoryName);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Always true, so RaiseCanExecuteChanged in UpdateCommandStates never disables the button.
        /// </summary>
        private bool CanSelectUri()
        {
            return true;
        }
        /// <summary>
        /// Methode der ww.
        /// </summary>
        /// <returns>Rückgabewert</returns>
        public override bool IsValid()
        {
            // A blank SourceUri is invalid. A path naming an existing file or directory is valid,
            // except that in ReaderMode only the Nfx source passes. The path kind is not compared
            // with ImportSource, so outside ReaderMode a folder is accepted even with a Docx
            // source.
            if (!string.IsNullOrWhiteSpace(this.ImportWizardViewModel.ImportDefinition.SourceUri))
            {
                if (ZlpIOHelper.FileExists(this.ImportWizardViewModel.ImportDefinition.SourceUri) == true)
                {
                    if (this.InfrastructureClientService.ReaderMode)
                    {
                        if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Nfx)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    return true;
                }
                else if (ZlpIOHelper.DirectoryExists(this.ImportWizardViewModel.ImportDefinition.SourceUri) == true)
                {
                    if (this.InfrastructureClientService.ReaderMode)
                    {
                        if (this.ImportWizardViewModel.ImportDefinition.ImportSource == NFImportSource.Nfx)
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Methode UpdateCommandStates.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)this.SelectUriCommand).RaiseCanExecuteChanged();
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

/*
 * Backs the first page of the export wizard, where the user picks the export target file and, for
 * text documents, the bookmark to write at. SelectUriCommand runs OnSelectUri. It opens a file
 * dialog filtered by the ExportTarget of the shared ExportDefinition, which the wizard view model
 * holds, and stores the chosen path there. For text documents it also reads the document's
 * bookmark names into that definition. The folder of the chosen file is remembered in the
 * ExportExistingDocPath setting. IsValid decides whether the page's choices are complete, from the
 * text-document destination, the target path and the ReaderMode flag.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    using System;
    using System.IO;
    using System.Windows.Input;

    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.ViewModel;

    using Elvobex.Common;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;

    using SystemFile = System.IO.File;
    using SystemDirectory = System.IO.Directory;

    using ZetaLongPaths;

    public sealed class NFExportFirstPageViewModel : NFWizardPageViewModelBase
    {
        #region -------------- Constructors -------------
        /// <summary>
        /// Keeps the wizard view model typed as the export wizard so the page can reach its
        /// ExportDefinition. The command can always run because CanSelectUri returns true.
        /// </summary>
        public NFExportFirstPageViewModel(NFExportWizardViewModel WizardViewModel) :
            base(WizardViewModel)
        {
            this.ExportWizardViewModel = WizardViewModel;
            this.SelectUriCommand = new DelegateCommand(this.OnSelectUri, this.CanSelectUri);
        }
        #endregion -------------- Constructors -------------

        #region -------------- Properties ---------------
        #endregion -------------- Properties ---------------

        #region -------------- Fields ---------------
        /// <summary>
        /// Set on the first Dispose call, so the unsubscribe can happen at most once.
        /// </summary>
        private bool _Disposed;
        #endregion -------------- Fields ---------------

        #region -------------- methods ------------------

        /// <summary>
        /// Unsubscribes only on the first call and only when disposing is true; base.Dispose is
        /// still called every time.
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


        /// <summary>
        /// Loads the document into a server-side TX Text Control and appends the names of its
        /// targets to Bookmarks. The list is cleared first, so picking a document again replaces
        /// the names already there.
        /// </summary>
        private void GetAllDocxBookmarks(string Filename)
        {
            // The server control is created, loaded and disposed inside this method, so no
            // document stays loaded once the bookmark names are read.
            using (TXTextControl.ServerTextControl _ServerTextControl = new TXTextControl.ServerTextControl())
            {
                _ServerTextControl.Create();

                var _FileInfo = new ZlpFileInfo(Filename);
                // The extension is compared in lower case to pick the load format, so ".DOCX"
                // matches too. Any other extension skips loading entirely.
                switch (_FileInfo.Extension.ToLower())
                {
                    case ".docx":
                        _ServerTextControl.Load(Filename, TXTextControl.StreamType.WordprocessingML);
                        break;
                    case ".doc":
                        _ServerTextControl.Load(Filename, TXTextControl.StreamType.MSWord);
                        break;
                    case ".rtf":
                        _ServerTextControl.Load(Filename, TXTextControl.StreamType.RichTextFormat);
                        break;
                }

                this.ExportWizardViewModel.ExportDefinition.Bookmarks.Clear();
                foreach (var _Item in _ServerTextControl.DocumentTargets)
                {
                    if (_Item != null)
                    {
                        // Targets whose names begin with an underscore are left out. For example,
                        // a document with targets Intro, _Toc1 and End yields Intro and End, and
                        // AtBookmark becomes Intro.
                        if (!(_Item as TXTextControl.DocumentTarget).TargetName.StartsWith("_"))
                        {
                            this.ExportWizardViewModel.ExportDefinition.Bookmarks.Add((_Item as TXTextControl.DocumentTarget).TargetName);
                        }
                    }
                }

                // The first bookmark becomes the default insertion point. With no bookmarks,
                // AtBookmark is cleared.
                if (this.ExportWizardViewModel.ExportDefinition.Bookmarks.Count > 0)
                {
                    this.ExportWizardViewModel.ExportDefinition.AtBookmark = this.ExportWizardViewModel.ExportDefinition.Bookmarks[0];
                }
                else
                {
                    this.ExportWizardViewModel.ExportDefinition.AtBookmark = null;
                }
            }
        }

        #endregion -------------- methods ------------------

        #region -------------- VM Properties -------------
        /// <summary>
        /// Shared wizard view model whose ExportDefinition this page reads and writes; it is set
        /// once in the constructor.
        /// </summary>
        public NFExportWizardViewModel ExportWizardViewModel { get; private set; }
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
return Strings.NFExportFirstPageViewModel_DisplayName_Dateiformat__Auswahl__Ziel;
            }
        }

        /// <summary>
        /// Bound command that runs OnSelectUri.
        /// </summary>
        public ICommand SelectUriCommand { get; private set; }


        /// <summary>
        /// Does nothing when the export target is FileSystem. For every other target an open-file
        /// dialog is used, so only an existing file can be picked as the destination.
        /// </summary>
        private void OnSelectUri()
        {
            if (this.ExportWizardViewModel.ExportDefinition.ExportTarget != NFExportTarget.FileSystem)
            {
                // Personal is the default start folder. Only the TextDocument target replaces it
                // with the remembered ExportExistingDocPath, and it falls back to Personal again
                // if that folder no longer exists.
                string _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string _InitialFile = "";
                if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.TextDocument)
                {
                    _InitialDirectory = this.SystemService.GetStringSetting("ExportExistingDocPath", System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal));
                    if (ZlpIOHelper.DirectoryExists(_InitialDirectory) == false)
                    {
                        _InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    }
                    _InitialFile = Strings._05ECA569_23B1_4F1D_9AE8_FD93A322E4CA;
                }
                else if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.Nfx)
                {
                    _InitialFile = Strings.NFExportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx;
                }
                else if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.Html)
                {
                    _InitialFile = Strings.NFExportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm;
                }
                else
                {
                    // Targets other than TextDocument, Nfx and Html get a filter that shows all
                    // files.
                    _InitialFile = "(*.*)|*.*";
                }

                System.Windows.Forms.OpenFileDialog _OpenDialog = new System.Windows.Forms.OpenFileDialog();


                // Set filter options and filter index.
                _OpenDialog.Title = Strings.NFExportFirstPageViewModel_OnSelectUri_Zieldatei_wählen;
                _OpenDialog.InitialDirectory = _InitialDirectory;
                _OpenDialog.Filter = _InitialFile;
                // FilterIndex is one-based, so the first filter pair is preselected.
                // RestoreDirectory puts the process's current directory back after the dialog
                // closes.
                _OpenDialog.FilterIndex = 1;
                _OpenDialog.RestoreDirectory = true;

                if (_OpenDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // A locked file is rejected with a stop message, and TargetUri keeps its
                    // earlier value.
                    if (NFSystemTools.IsFileLocked(_OpenDialog.FileName))
                    {
                        this.InfrastructureClientService.ShowMessageBox(
                            string.Format(Strings.NFExportFirstPageViewModel_OnSelectUri_, _OpenDialog.FileName)
                            , Strings.NFExportFirstPageViewModel_OnSelectUri_Elvobex
                            , NFMessageBoxButton.OK
                            , NFMessageBoxImage.Stop);
                    }
                    else
                    {
                        this.ExportWizardViewModel.ExportDefinition.TargetUri = _OpenDialog.FileName;
                        if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.TextDocument)
                        {
                            // The wait cursor covers loading the document for its bookmarks. If
                            // GetAllDocxBookmarks throws, the reset to null below is not reached.
                            Mouse.OverrideCursor = Cursors.Wait;

                            this.GetAllDocxBookmarks(this.ExportWizardViewModel.ExportDefinition.TargetUri);
                            Mouse.OverrideCursor = null;
                        }
                    }
                }
                // Runs whether or not the dialog was confirmed, so a cancelled dialog saves the
                // folder of the previous TargetUri again if that file exists. The setting is saved
                // for every non-FileSystem target, though only TextDocument reads it.
                if (ZlpIOHelper.FileExists(this.ExportWizardViewModel.ExportDefinition.TargetUri))
                {
                    this.SystemService.SaveSetting("ExportExistingDocPath", new ZlpFileInfo(this.ExportWizardViewModel.ExportDefinition.TargetUri).DirectoryName);
                }
            }
        }

        /// <summary>
        /// Always true, so the select command is never disabled.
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
            // Branches on ExportTextDocumentTarget, not ExportTarget. Print and Preview need no
            // path. NewFile needs a non-blank TargetUri naming an existing file or directory. Any
            // other value is invalid. In ReaderMode an otherwise valid case passes only for the
            // Nfx target; for example, Preview with Html in ReaderMode returns false.
            if (this.ExportWizardViewModel.ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.Print
                || this.ExportWizardViewModel.ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.Preview)
            {
                if (this.InfrastructureClientService.ReaderMode)
                {
                    if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.Nfx)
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
            else if (this.ExportWizardViewModel.ExportDefinition.ExportTextDocumentTarget == NFExportTextDocumentTarget.NewFile && !string.IsNullOrWhiteSpace(this.ExportWizardViewModel.ExportDefinition.TargetUri))
            {
                // An existing file and an existing directory are accepted alike, under the same
                // ReaderMode rule.
                if (ZlpIOHelper.FileExists(this.ExportWizardViewModel.ExportDefinition.TargetUri) == true)
                {
                    if (this.InfrastructureClientService.ReaderMode)
                    {
                        if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.Nfx)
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
                else if (ZlpIOHelper.DirectoryExists(this.ExportWizardViewModel.ExportDefinition.TargetUri) == true)
                {
                    if (this.InfrastructureClientService.ReaderMode)
                    {
                        if (this.ExportWizardViewModel.ExportDefinition.ExportTarget == NFExportTarget.Nfx)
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

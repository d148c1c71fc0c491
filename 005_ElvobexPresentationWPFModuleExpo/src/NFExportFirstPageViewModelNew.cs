/*
 * First export-wizard page, which lets the user pick the export target file and decides whether
 * the wizard may go on. It works on the ExportDefinition shared through the wizard view model.
 * OnSelectUri, bound to SelectUriCommand, shows a file dialog filtered by ExportTarget and stores
 * the chosen path in TargetUri. For text-document targets it also loads that document to fill
 * Bookmarks and AtBookmark. The folder of an existing target is remembered in a setting and used
 * as the dialog's start folder next time, and IsValid combines the text-document target mode, the
 * path's existence and reader mode.
 */
using Microsoft.Practices.Prism.Commands;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.IO;
using System.Windows.Forms;
using System.Windows.Input;
using TXTextControl;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public sealed class NFExportFirstPageViewModelNew : NFWizardPageViewModelBase
    {
        private bool _Disposed;

        public NFExportWizardViewModelNew ExportWizardViewModel
        {
            get;
            private set;
        }

        public override string DisplayName
        {
            get
            {
                return Strings.NFExportFirstPageViewModel_DisplayName_Dateiformat__Auswahl__Ziel;
            }
        }

        public ICommand SelectUriCommand
        {
            get;
            private set;
        }

        public NFExportFirstPageViewModelNew(NFExportWizardViewModelNew WizardViewModel)
            : base(WizardViewModel)
        {
            ExportWizardViewModel = WizardViewModel;
            // CanSelectUri always returns true, so the command is never disabled.
            SelectUriCommand = new DelegateCommand(OnSelectUri, CanSelectUri);
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes unsubscribing happen at most once even if Dispose runs again; the
            // base Dispose is still called every time.
            if (!_Disposed && disposing)
            {
                UnsubscribeFromEvents();
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Loads the document into a non-visual text control and replaces the Bookmarks list with
        /// the document's target names.
        /// </summary>
        private void GetAllDocxBookmarks(string Filename)
        {
            using (ServerTextControl serverTextControl = new ServerTextControl())
            {
                serverTextControl.Create();
                // The extension is lowercased, so ".DOCX" matches too; any other extension loads
                // nothing, which leaves the list empty and AtBookmark null.
                switch (new ZlpFileInfo(Filename).Extension.ToLower())
                {
                    case ".docx":
                        serverTextControl.Load(Filename, StreamType.WordprocessingML);
                        break;
                    case ".doc":
                        serverTextControl.Load(Filename, StreamType.MSWord);
                        break;
                    case ".rtf":
                        serverTextControl.Load(Filename, StreamType.RichTextFormat);
                        break;
                }
                ExportWizardViewModel.ExportDefinition.Bookmarks.Clear();
                foreach (DocumentTarget item in serverTextControl.DocumentTargets)
                {
                    if (item != null)
                    {
                        // Names beginning with an underscore are skipped and never offered as
                        // bookmarks.
                        if (!item.TargetName.StartsWith("_"))
                        {
                            // The list is cleared first, so only names from this file are kept.
                            ExportWizardViewModel.ExportDefinition.Bookmarks.Add(item.TargetName);
                        }
                    }
                }
                // The first bookmark found becomes the default insertion point; with none,
                // AtBookmark is cleared so no name from an earlier file remains.
                if (ExportWizardViewModel.ExportDefinition.Bookmarks.Count > 0)
                {
                    ExportWizardViewModel.ExportDefinition.AtBookmark = ExportWizardViewModel.ExportDefinition.Bookmarks[0];
                }
                else
                {
                    ExportWizardViewModel.ExportDefinition.AtBookmark = null;
                }
            }
        }

        private void OnSelectUri()
        {
            // Html targets open no dialog here, so TargetUri is left as it is.
            if (ExportWizardViewModel.ExportDefinition.ExportTarget != Common.NFExportTarget.Html)
            {
                // Start folder for every target except text documents, which use the remembered
                // folder below.
                string folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                string filter = "";
                if (ExportWizardViewModel.ExportDefinition.ExportTarget == Common.NFExportTarget.TextDocument)
                {
                    // For a text document the dialog opens in the folder last used, falling back to the
                    // Personal folder if that folder no longer exists.
                    folderPath = SystemService.GetStringSetting("ExportExistingDocPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
                    if (!ZlpIOHelper.DirectoryExists(folderPath))
                    {
                        folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    }
                    filter = Strings._05ECA569_23B1_4F1D_9AE8_FD93A322E4CA;
                }
                else if (ExportWizardViewModel.ExportDefinition.ExportTarget == Common.NFExportTarget.Nfx)
                {
                    filter = Strings.NFExportFirstPageViewModel_OnSelectUri_Elvobex_Export____nfx____nfx;
                }
                else if (ExportWizardViewModel.ExportDefinition.ExportTarget == Common.NFExportTarget.Html)
                {
                    filter = Strings.NFExportFirstPageViewModel_OnSelectUri_HTML____html____html_HTML____htm____htm;
                }
                else
                {
                    // Fallback filter that shows all files, for targets without a filter of their
                    // own.
                    filter = "(*.*)|*.*";
                }
                // FilterIndex 1 preselects the first filter entry, and RestoreDirectory puts the
                // process's current directory back after the dialog closes.
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Title = Strings.NFExportFirstPageViewModel_OnSelectUri_Zieldatei_wählen,
                    InitialDirectory = folderPath,
                    Filter = filter,
                    FilterIndex = 1,
                    RestoreDirectory = true
                };
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // A file reported as locked is not taken: TargetUri keeps its old value and a
                    // warning naming the file is shown.
                    if (!NFSystemTools.IsFileLocked(openFileDialog.FileName))
                    {
                        ExportWizardViewModel.ExportDefinition.TargetUri = openFileDialog.FileName;
                        if (ExportWizardViewModel.ExportDefinition.ExportTarget == Common.NFExportTarget.TextDocument)
                        {
                            // Mouse.OverrideCursor applies to the whole application, so it is set
                            // only for the load and cleared to null afterwards.
                            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                            GetAllDocxBookmarks(ExportWizardViewModel.ExportDefinition.TargetUri);
                            Mouse.OverrideCursor = null;
                        }
                    }
                    else
                    {
                        InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFExportFirstPageViewModel_OnSelectUri_, openFileDialog.FileName), Strings.NFExportFirstPageViewModel_OnSelectUri_Elvobex, Common.NFMessageBoxButton.OK, Common.NFMessageBoxImage.Warning);
                    }
                }
                // Runs even if the dialog was cancelled: whatever TargetUri now names, if it
                // exists as a file its folder is saved as "ExportExistingDocPath" for the next
                // text-document selection.
                if (ZlpIOHelper.FileExists(ExportWizardViewModel.ExportDefinition.TargetUri))
                {
                    SystemService.SaveSetting("ExportExistingDocPath", new ZlpFileInfo(ExportWizardViewModel.ExportDefinition.TargetUri).DirectoryName);
                }
            }
        }
        private bool CanSelectUri()
        {
            return true;
        }

        /// <summary>
        /// New file or folder targets are always valid, while an existing-file target needs a
        /// non-blank TargetUri that exists as a file or folder. In reader mode only the Elvobex
        /// target passes.
        /// </summary>
        public override bool IsValid()
        {
            if (ExportWizardViewModel.ExportDefinition.ExportTextDocumentTarget == Common.NFExportTextDocumentTarget.NewFile)
            {
                if (InfrastructureClientService.ReaderMode)
                {
                    return ExportWizardViewModel.ExportDefinition.ExportTarget == Common.NFExportTarget.Nfx;
                }
                return true;
            }
            if (ExportWizardViewModel.ExportDefinition.ExportTextDocumentTarget == Common.NFExportTextDocumentTarget.ExistingFile && !string.IsNullOrWhiteSpace(ExportWizardViewModel.ExportDefinition.TargetUri) && (ZlpIOHelper.FileExists(ExportWizardViewModel.ExportDefinition.TargetUri) || ZlpIOHelper.DirectoryExists(ExportWizardViewModel.ExportDefinition.TargetUri)))
            {
                if (InfrastructureClientService.ReaderMode)
                {
                    return ExportWizardViewModel.ExportDefinition.ExportTarget == Common.NFExportTarget.Nfx;
                }
                return true;
            }
            // Any ExportTextDocumentTarget other than NewFile or ExistingFile also ends here as
            // invalid.
            return false;
        }

        /// <summary>
        /// Nothing to refresh, as this page's only command is always executable.
        /// </summary>
        public override void UpdateCommandStates()
        {
        }

        public override string ToString()
        {
            return base.ToString();
        }
    }
}

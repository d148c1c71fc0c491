using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows.Forms;

namespace Elvobex.Presentation.WPF.Shell {
    /// <summary>ViewModel for document file view settings (repository).</summary>
    /// <datum>26.04.2017</datum>
    public sealed class NFSettingsFilePoolViewModel : NFViewModel, INFSettingsFilePoolViewModel, INFSettingsGroupViewModel {
        #region Poperties
        public INFSettingsFilePoolView View {
            get;
            set;
        }

        /// <summary>
        /// The page's two choices: the pool of the open repository or project, or one global folder.
        /// </summary>
        public bool PerRepositoryOrProject { get; set; } = true;
        public bool Global { get; set; } = true;

        public string FilePoolPath { get; set; }

        #region Commands

        /// <summary>Command to select storage folder for file pool.</summary>
        public ICommand SelectFilePoolFolderCommand {
            get;
            private set;
        }

        /// <summary>On select file pool folder execute.</summary>
        /// <datum>26.04.2017</datum>
        private void OnSelectFilePoolFolder() {

            // Neuen Pfad abfragen (Lastpath verwenden)
            using (var fbd = new FolderBrowserDialog()) {
                fbd.ShowNewFolderButton = true;
                // When no pool path is stored yet, the dialog starts at My Documents. Otherwise it
                // opens on the current pool path so the user can adjust it.
                if (FilePoolPath == null) {
                    fbd.RootFolder = Environment.SpecialFolder.MyDocuments;
                } else {
                    fbd.SelectedPath = FilePoolPath;
                }
                fbd.Description = Elvobex.Tools.Strings.NFSettingsFilePoolViewModel_txtBrowseDialogueDescription;
                fbd.ShowNewFolderButton = true;

                DialogResult result = fbd.ShowDialog();
                // Both OK and Yes count as a chosen folder. Cancel or closing the dialog leaves
                // FilePoolPath unchanged.
                if (result == System.Windows.Forms.DialogResult.OK || result == DialogResult.Yes) {

                    var confirmationResult =
                        InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.
                        NFSettingsFilePool_WWARNUNG_TEXT, Elvobex.Tools.Strings.
                        NFSettingsFilePool_WARNUNG_TITLE, NFMessageBoxButton.YesNo, NFMessageBoxImage.Warning);
                    // The new folder is taken only after the user confirms the warning. Answering
                    // No discards the selection and keeps the old path.
                    if (confirmationResult == NFMessageBoxResult.Yes) {


                        FilePoolPath = fbd.SelectedPath;
                        // The text box is written directly as well as the property, so View must
                        // be assigned before this command runs.
                        this.View.tbFilePoolPath.Text = FilePoolPath;
                    }
                }
            }
        }

        private bool CanSelectFilePoolFolder() {
            return true;
        }

        #endregion
        #endregion

        #region Methoden
        /// <summary>
        /// Loads the pool choice and path under the names and defaults the file pool (016) reads.
        /// If reading fails, the error is only logged and the values stay as they were.
        /// </summary>
        public override void GetSettings() {
            try {
                PerRepositoryOrProject = SystemService.GetBoolSetting(NFSettingName.FilePoolPerRepositoryOrProject, true);
                Global = SystemService.GetBoolSetting(NFSettingName.FilePoolGlobal, !PerRepositoryOrProject);
                FilePoolPath = SystemService.GetStringSetting(NFSettingName.FilePoolGlobalPath, ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"Elvobex\Eingang"));

            } catch (Exception ex) {
                NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
            }
        }

        /// <summary>Save settings.</summary>
        /// <datum>26.04.2017</datum>
        public override void SaveSettings() {
            // Each value is written to the settings file as it is saved. Any failure is logged and
            // swallowed, so the caller never sees an exception and cannot tell whether the save
            // worked.
            try {
                SystemService.SaveSetting(NFSettingName.FilePoolPerRepositoryOrProject, PerRepositoryOrProject);
                SystemService.SaveSetting(NFSettingName.FilePoolGlobal, Global);
                SystemService.SaveSetting(NFSettingName.FilePoolGlobalPath, FilePoolPath);
            } catch (Exception ex) {
                NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
            }
        }

        /// <summary>Update command states.</summary>
        /// <datum>26.04.2017</datum>
        public override void UpdateCommandStates() {
        }

        public override string ToString() {
            return Title;
        }
        #endregion

        #region INFSettingsFilePoolViewModel implementation
        public string Title { get; set; }
        public void Initialize() {
            Title = Elvobex.Tools.Strings.NFSettingsFilePoolViewModel_Title_Datei_Eingang;
            SelectFilePoolFolderCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(OnSelectFilePoolFolder, CanSelectFilePoolFolder);
        }
        public void GotFocus() {
        }
        protected override void Dispose(bool disposing) {
        }
        #endregion
    }
}

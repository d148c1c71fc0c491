using System;
using System.ComponentModel.DataAnnotations;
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
        /// Both flags start as true for every new instance. Nothing in this class changes or reads
        /// them.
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
                if (Elvobex.FilePool.FilePoolOperationEngine.CreateModeFilePoolOperationEngine().FilePoolPath == null) {
                    fbd.RootFolder = Environment.SpecialFolder.MyDocuments;
                } else {
                    fbd.SelectedPath = Elvobex.FilePool.FilePoolOperationEngine.CreateModeFilePoolOperationEngine().FilePoolPath;
                }
                fbd.Description = Elvobex.Resources.Properties.Resources.NFSettingsFilePoolViewModel_txtBrowseDialogueDescription;
                fbd.ShowNewFolderButton = true;

                DialogResult result = fbd.ShowDialog();
                // Both OK and Yes count as a chosen folder. Cancel or closing the dialog leaves
                // FilePoolPath unchanged.
                if (result == System.Windows.Forms.DialogResult.OK || result == DialogResult.Yes) {

                    var confirmationResult =
                        NFMessageBoxOle.Show(Properties.Resources.
                        NFSettingsFilePool_WWARNUNG_TEXT, Properties.Resources.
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
        /// Loads the pool path from the user settings. If reading fails, the error is only logged
        /// and FilePoolPath keeps whatever value it had before.
        /// </summary>
        public override void GetSettings() {
            try {
                // User
                FilePoolPath = Elvobex.PresentationWpfContainer.Settings.FilePoolPath;

            } catch (Exception ex) {
                NFStaticLog.Error(this, ex);
            }
        }

        /// <summary>Save settings.</summary>
        /// <datum>26.04.2017</datum>
        public override void SaveSettings() {
            // The path is copied into the user settings and persisted in the same call. Any
            // failure is logged and swallowed, so the caller never sees an exception and cannot
            // tell whether the save worked.
            try {
                // User
                Elvobex.PresentationWpfContainer.Settings.FilePoolPath = FilePoolPath;

                // User
                Elvobex.PresentationWpfContainer.Settings.Save();
            } catch (Exception ex) {
                NFStaticLog.Error(this, ex);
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
        }
        public void GotFocus() {
        }
        protected override void Dispose(bool disposing) {
        }
        #endregion
    }
}

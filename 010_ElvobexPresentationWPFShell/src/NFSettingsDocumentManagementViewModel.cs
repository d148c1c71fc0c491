using System;
using System.ComponentModel.DataAnnotations;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell {
    /// <summary>ViewModel for document file view settings (user).</summary>
    /// <datum>14.03.2017</datum>
    public sealed class NFSettingsDocumentManagementViewModel : NFViewModel, INFSettingsDocumentManagementViewModel, INFSettingsGroupViewModel {
        #region Poperties
        public INFSettingsDocumentManagementView View {
            get;
            set;
        }

        /// <summary>
        /// Neither GetSettings nor SaveSettings in this class sets or reads this flag.
        /// </summary>
        public bool SettingsLoaded { get; set; }

        #region Dokumentenlaufwerk

        /// <summary>Document store types.</summary>
        public enum EnumDocumentStoreType {
            SqlServer,
            FileSystem,
            OpenDMS
        }

        /// <summary>Dokument Verwaltungsart.</summary>
        public EnumDocumentStoreType DocumentStoreType { get; set; }
        #endregion
        #region Documents

        /// <summary>Automatisch Dokumente löschen nach dem 1 Anzeigen.</summary>
        public bool AutoDeleteDocuments { get; set; }

        /// <summary>Dokumentenanzeige nach aktuellem Projekt filtern.</summary>
        public bool DocumentViewProjectFilter { get; set; }

        #region Commands
        /// <summary>On ok.</summary>
        /// <datum>14.03.2017</datum>
        private void OnOk() {
        }

        private bool CanOk() {
            return true;
        }

        #endregion
        #endregion
        #endregion
        #region Methoden
        /// <summary>
        /// A failure while loading is only logged. Properties not yet assigned at that point keep
        /// their previous values.
        /// </summary>
        public override void GetSettings() {
            try {
                // Allgemein
                DocumentStoreType = EnumDocumentStoreType.FileSystem;
                AutoDeleteDocuments = Elvobex.PresentationWpfContainer.Settings.AutomaticDeleteDocuments;
                DocumentViewProjectFilter = Elvobex.PresentationWpfContainer.Settings.DocumentViewProjectFilter;

            } catch (Exception ex) {
                NFStaticLog.Error(this, ex);
            }
        }

        /// <summary>Save settings.</summary>
        /// <datum>14.03.2017</datum>
        public override void SaveSettings() {
            try {
                // Allgemein
                ApplicationSettings.DocumentStoreType = (int)DocumentStoreType;
                Elvobex.PresentationWpfContainer.Settings.AutomaticDeleteDocuments = AutoDeleteDocuments;
                Elvobex.PresentationWpfContainer.Settings.DocumentViewProjectFilter = DocumentViewProjectFilter;

                // Only the two document flags go through the user settings object saved here. The
                // store type goes to ApplicationSettings instead. Errors are logged and swallowed.
                Elvobex.PresentationWpfContainer.Settings.Save();
            } catch (Exception ex) {
                NFStaticLog.Error(this, ex);
            }
        }

        /// <summary>Update command states.</summary>
        /// <datum>14.03.2017</datum>
        public override void UpdateCommandStates() {
        }

        public override string ToString() {
            return Title;
        }
        #endregion
        #region INFSettingsDocumentManagementViewModel implementation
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

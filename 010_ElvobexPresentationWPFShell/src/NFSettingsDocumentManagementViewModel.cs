/*
 * View model for the document-management settings page. GetSettings reads the store type and two
 * document flags through SystemService, SaveSettings writes the same three values back, and a
 * failure in either is written to the trace log instead of being thrown. Initialize sets the
 * Title, which ToString returns.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;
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

        public bool SettingsLoaded { get; set; }

        #region Dokumentenlaufwerk

        /// <summary>Document store types.</summary>
        public enum EnumDocumentStoreType {
            /// <summary>
            /// SaveSettings stores these member names as text and GetSettings parses them back, so
            /// renaming a member makes old stored values fail to parse; they then fall back to
            /// FileSystem.
            /// </summary>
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
        public override void GetSettings() {
            // An unparseable stored store type, such as "Foo", makes TryParse return false, so
            // FileSystem is used and no exception is thrown.
            try {
                // Allgemein
                DocumentStoreType = Enum.TryParse(SystemService.GetStringSetting(NFSettingName.DocumentStoreType, "FileSystem"), out EnumDocumentStoreType StoreType) ? StoreType : EnumDocumentStoreType.FileSystem;
                // The second argument is the default handed to the settings service, so
                // auto-delete is off and project filtering is on unless the service returns
                // otherwise.
                AutoDeleteDocuments = SystemService.GetBoolSetting(NFSettingName.AutoDeleteDocuments, false);
                DocumentViewProjectFilter = SystemService.GetBoolSetting(NFSettingName.DocumentViewProjectFilter, true);

            } catch (Exception ex) {
                // If a read fails partway, properties assigned before it keep their new values and
                // the rest keep their previous ones.
                NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
            }
        }

        /// <summary>Save settings.</summary>
        /// <datum>14.03.2017</datum>
        public override void SaveSettings() {
            try {
                // Allgemein
                SystemService.SaveSetting(NFSettingName.DocumentStoreType, DocumentStoreType.ToString());
                // Writes go in the same order as the reads, so if one throws, the values after it
                // are not saved.
                SystemService.SaveSetting(NFSettingName.AutoDeleteDocuments, AutoDeleteDocuments);
                SystemService.SaveSetting(NFSettingName.DocumentViewProjectFilter, DocumentViewProjectFilter);

                // Each value is written to the settings file as it is saved. Errors are logged and
                // swallowed.
            } catch (Exception ex) {
                NFLogHelper.WriteTraceSource(TraceEventType.Error, ex.ToString());
            }
        }

        /// <summary>Update command states.</summary>
        /// <datum>14.03.2017</datum>
        public override void UpdateCommandStates() {
        }

        public override string ToString() {
            // Title stays null until Initialize has run.
            return Title;
        }
        #endregion
        #region INFSettingsDocumentManagementViewModel implementation
        public string Title { get; set; }
        public void Initialize() {
            Title = Elvobex.Tools.Strings.NFSettingsDocumentManagementViewModel_Title_Dokumentverwaltung;
        }
        public void GotFocus() {
        }
        protected override void Dispose(bool disposing) {
        }
        #endregion
    }
}

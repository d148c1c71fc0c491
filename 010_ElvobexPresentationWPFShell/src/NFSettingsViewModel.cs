namespace Elvobex.Presentation.WPF.Shell
{
    using System.ComponentModel.Composition;
    using System.Xml.Serialization;


    using System.Windows.Input;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Common;
    using Elvobex.Tools;

    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed partial class NFSettingsViewModel : NFViewModel, INFSettingsViewModel
    {
        #region Dispose

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #endregion Dispose
        #region Public Properties

        public INFSettingsView View
        {
            get;
            set;
        }

        public NFObservableCollection<INFSettingsGroupViewModel> SettingGroups
        {
            get; 
            set;
        }

        public bool LanguageChanged
        {
            get; 
            set;
        }

        public bool WindowSettingsChanged
        {
            get; 
            set;
        }

        public INFSettingsGroupViewModel SelectedSettingGroup
        {
            get; 
            set;
        }

        public NFSettingsGeneralViewModel GeneralViewModel
        {
            get; 
            set;
        }

        public NFSettingsUserInterfaceViewModel UserInterfaceViewModel
        {
            get; 
            set;
        }

        public NFSettingsTextEditorViewModel TextEditorViewModel {
            get;
            set;
        }
        public NFSettingsDocumentManagementViewModel DocumentManagementViewModel
        {
            get; 
            set;
        }

        public NFSettingsGlobalShortcutsViewModel GlobalShortcutsViewModel
        {
            get; 
            set;
        }

        public NFSettingsPluginsViewModel PluginsViewModel
        {
            get; 
            set;
        }
        
        public NFSettingsFilePoolViewModel FilePoolViewModel
        {
            get; 
            set;
        }

        public NFSettingsExportImportViewModel ExportImportViewModel
        {
            get; 
            set;
        }

        public NFSettingsViewerViewModel ViewerViewModel
        {
            get; 
            set;
        }

        public NFSettingsTagsViewModel TagsViewModel
        {
            get; 
            set;
        }

        public NFSettingsAttachmentsViewModel AttachmentsViewModel
        {
            get; 
            set;
        }

        public NFSettingsUpdatesViewModel UpdatesViewModel
        {
            get; 
            set;
        }

        public bool GroupSelectorEnabled { get; set; } = true;

        public ICommand OkCommand
        {
            get; 
            private set;
        }

        #endregion Public Properties
        #region Private Methods

        /// <summary>
        /// Order matters: exceptions are undone and settings saved before Exit announces the close,
        /// so listeners of the exit event see the stored state.
        /// </summary>
        private void OnOk()
        {
            SavePakPaths();

            // Also runs on cancel in Exit, so on confirm it runs once here and Exit is called with
            // false to avoid a second run.
            UndoExceptions();

            SaveSettings();

            Exit(false);
        }

        private bool CanOk()
        {
            return true;
        }

        #endregion Private Methods
        #region INFSettingsViewModel

        /// <summary>
        /// Shared by confirm and cancel; only a cancel undoes exceptions here, and both paths raise
        /// the exit event.
        /// </summary>
        public void Exit(bool Cancel = false)
        {
            if (Cancel)
                UndoExceptions();

            // Listeners react to this event name, so renaming it silently stops the close notice.
            Services.EventDistributor.Value.Distribute("Settings_Exited");
        }

        public override void UpdateCommandStates()
        {
        }

        public override string ToString()
        {
            return "";
        }

        public void Initialize()
        {
        }

        public void GotFocus()
        {
        }

        #endregion INFSettingsViewModel
    }
}

/*
 * Runs the settings dialog as a list of setting groups. Initialize creates twelve group view
 * models and puts them in SettingGroups in display order. Each group is initialized and loaded
 * from stored settings, then the first group is selected and OkCommand is created. Selecting a
 * group sets IsVisible on every group, so only that group's page shows. OkCommand saves each group
 * in list order and then calls Exit, which publishes NFSettingsOkEvent and closes View if one is
 * attached.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.ComponentModel.Composition;
    using System.Xml.Serialization;


    using System.Windows.Input;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Common;
    using Elvobex.Tools;
    using Microsoft.Practices.Prism.Commands;

    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed partial class NFSettingsViewModel : NFViewModel, INFSettingsViewModel
    {
        #region Dispose

        /// <summary>
        /// Adds no cleanup of its own; the group view models it created are not disposed here.
        /// </summary>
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

        private INFSettingsGroupViewModel _SelectedSettingGroup;

        /// <summary>
        /// The group the list selects: only its page is visible (each page's visibility follows its group's
        /// IsVisible).
        /// </summary>
        public INFSettingsGroupViewModel SelectedSettingGroup
        {
            get { return _SelectedSettingGroup; }
            set
            {
                _SelectedSettingGroup = value;
                // SettingGroups is null until Initialize has run, so setting this earlier throws a
                // NullReferenceException. Selecting the Viewer group, for example, leaves only its
                // IsVisible true and the other eleven false, and a null value hides every group.
                foreach (var Group in SettingGroups)
                    Group.IsVisible = Group == value;
            }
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

        public INFSettingsTextEditorViewModel TextEditorViewModel {
            get;
            set;
        }
        public NFSettingsDocumentManagementViewModel DocumentManagementViewModel
        {
            get; 
            set;
        }

        public INFSettingsGlobalShortcutsViewModel GlobalShortcutsViewModel
        {
            get; 
            set;
        }

        public NFSettingsPluginsViewModel PluginsViewModel
        {
            get; 
            set;
        }
        
        public INFSettingsFilePoolViewModel FilePoolViewModel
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

        public INFSettingsAttachmentsViewModel AttachmentsViewModel
        {
            get; 
            set;
        }

        public NFSettingsUpdatesViewModel UpdatesViewModel
        {
            get; 
            set;
        }

        /// <summary>
        /// Starts true; nothing in this class changes it.
        /// </summary>
        public bool GroupSelectorEnabled { get; set; } = true;

        public ICommand OkCommand
        {
            get; 
            // Assigned only at the end of Initialize, so a view that binds before then sees null.
            private set;
        }

        #endregion Public Properties
        #region Private Methods

        /// <summary>
        /// Order matters: settings are saved before Exit announces the close, so listeners of the
        /// exit event see the stored state.
        /// </summary>
        private void OnOk()
        {
            SaveSettings();

            Exit(false);
        }

        /// <summary>
        /// Always true, so the DelegateCommand keeps OK enabled and never needs a
        /// RaiseCanExecuteChanged call.
        /// </summary>
        private bool CanOk()
        {
            return true;
        }

        #endregion Private Methods
        #region INFSettingsViewModel

        /// <summary>
        /// Shared by confirm and cancel; both paths raise the exit event and close the dialog.
        /// </summary>
        public void Exit(bool Cancel = false)
        {
            // The modules that hang on the settings (the file pool) reload on this event.
            EventAggregator.GetEvent<NFSettingsOkEvent>().Publish(null);

            // The event is published even when no view is attached; only the close is skipped.
            if (View != null)
                View.Close();
        }

        /// <summary>
        /// Saves every group's page.
        /// </summary>
        public override void SaveSettings()
        {
            // Each group writes its own keys through its SaveSettings, one group after another in
            // list order. Like SelectedSettingGroup, this needs Initialize to have run first.
            foreach (var Group in SettingGroups)
                Group.SaveSettings();
        }

        public override void UpdateCommandStates()
        {
        }

        /// <summary>
        /// Returns an empty string rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return "";
        }

        /// <summary>
        /// Creates the groups of this version's pages, each loaded from the stored settings, and
        /// the OK command.
        /// </summary>
        public void Initialize()
        {
            GeneralViewModel = new NFSettingsGeneralViewModel();
            UserInterfaceViewModel = new NFSettingsUserInterfaceViewModel();
            TextEditorViewModel = new NFSettingsTextEditorViewModel();
            ViewerViewModel = new NFSettingsViewerViewModel();
            DocumentManagementViewModel = new NFSettingsDocumentManagementViewModel();
            ExportImportViewModel = new NFSettingsExportImportViewModel();
            PluginsViewModel = new NFSettingsPluginsViewModel();
            TagsViewModel = new NFSettingsTagsViewModel();
            UpdatesViewModel = new NFSettingsUpdatesViewModel();
            AttachmentsViewModel = new NFSettingsAttachmentsViewModel();
            FilePoolViewModel = new NFSettingsFilePoolViewModel();
            GlobalShortcutsViewModel = new NFSettingsGlobalShortcutsViewModel();
            // Display order differs from creation order: Attachments comes right after Viewer, and
            // FilePool and GlobalShortcuts come before Plugins. Index 0 is General.
            SettingGroups = new NFObservableCollection<INFSettingsGroupViewModel> { GeneralViewModel, UserInterfaceViewModel, TextEditorViewModel, ViewerViewModel, AttachmentsViewModel, DocumentManagementViewModel, ExportImportViewModel, FilePoolViewModel, GlobalShortcutsViewModel, PluginsViewModel, TagsViewModel, UpdatesViewModel };
            foreach (var Group in SettingGroups)
            {
                // Initialize comes before GetSettings for each group, so a group's title and setup
                // exist before its stored values are loaded into it.
                Group.Initialize();
                Group.GetSettings();
            }
            // Opens the dialog on General and, through the setter, hides the other eleven pages.
            SelectedSettingGroup = SettingGroups[0];
            // Created last, so OK cannot run before every group has loaded its values.
            OkCommand = new DelegateCommand(OnOk, CanOk);
        }

        public void GotFocus()
        {
        }

        #endregion INFSettingsViewModel
    }
}

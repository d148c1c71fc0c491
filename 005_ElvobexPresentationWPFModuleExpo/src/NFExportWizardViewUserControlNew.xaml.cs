using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// The export wizard that the export/import controller navigates to in the sizable modal region by the name
    /// "NFExportWizardViewUserControlNew": the current page of its view model (format, source and target; bookmarks
    /// and options; relation tables), and the back, next, finish and cancel buttons.
    /// </summary>
    [Export("NFExportWizardViewUserControlNew")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFExportWizardViewUserControlNew : NFDialogUserControl, INFConcreteDialogUserControl, INFExportWizardViewNew
    {
        public NFExportWizardViewUserControlNew()
        {
            InitializeComponent();
        }

        [Import]
        private NFExportWizardViewModelNew ViewModel
        {
            get { return DataContext as NFExportWizardViewModelNew; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        public Window ParentWindow { get; set; }

        public string Title { get { return "Export"; } }

        public string HelpContext { get { return ""; } }

        /// <summary>
        /// The shared view model starts again on its first page, with the definition the controller was handed and the
        /// stored choices, each time the wizard opens.
        /// </summary>
        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
        }

        /// <summary>
        /// The choices are stored when the wizard closes, for its next start.
        /// </summary>
        private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ViewModel.SaveSettings();
        }

        public string GetString(string ResourceKey)
        {
            return TryFindResource(ResourceKey) as string;
        }

        public void Close()
        {
            if (ParentWindow != null)
                ParentWindow.Close();
        }

        public void Refresh(NFExportWizardViewModelNew ViewModel)
        {
            this.ViewModel = ViewModel;
        }
    }
}

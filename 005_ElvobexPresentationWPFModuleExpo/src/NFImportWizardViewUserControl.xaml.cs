using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    /// <summary>
    /// The import wizard that the export/import controller navigates to in the sizable modal region by the name
    /// "NFImportWizardViewUserControl": the current page of its view model (the source and its file or folder; the
    /// new project's title, repository or project file and file store, or the place in the selected project; the
    /// options) with back, next, import and cancel.
    /// </summary>
    [Export("NFImportWizardViewUserControl")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFImportWizardViewUserControl : NFDialogUserControl, INFConcreteDialogUserControl, INFImportWizardView
    {
        public NFImportWizardViewUserControl()
        {
            InitializeComponent();
        }

        [Import]
        private NFImportWizardViewModel ViewModel
        {
            get { return DataContext as NFImportWizardViewModel; }
            set
            {
                value.View = this;
                DataContext = value;
            }
        }

        public Window ParentWindow { get; set; }

        public string Title { get { return "Import"; } }

        public string HelpContext { get { return ""; } }

        /// <summary>
        /// The shared view model starts again on its first page, with the definition the controller was handed, each
        /// time the wizard opens.
        /// </summary>
        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
        }

        /// <summary>
        /// The choices that Initialize reads back through GetSettings are stored when the wizard closes.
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

        public void Refresh(NFImportWizardViewModel ViewModel)
        {
            this.ViewModel = ViewModel;
        }
    }
}

using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsExportImportViewUserControl : UserControl, INFSettingsExportImportView
    {
        public NFSettingsExportImportViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsExportImportViewModel ViewModel
        {
            get { return DataContext as INFSettingsExportImportViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsDocumentManagementViewUserControl : UserControl, INFSettingsDocumentManagementView
    {
        public NFSettingsDocumentManagementViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsDocumentManagementViewModel ViewModel
        {
            get { return DataContext as INFSettingsDocumentManagementViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsPluginsViewUserControl : UserControl, INFSettingsPluginsView
    {
        public NFSettingsPluginsViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsPluginsViewModel ViewModel
        {
            get { return DataContext as INFSettingsPluginsViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

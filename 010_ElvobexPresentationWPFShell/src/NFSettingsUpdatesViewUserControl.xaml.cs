using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsUpdatesViewUserControl : UserControl, INFSettingsUpdatesView
    {
        public NFSettingsUpdatesViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsUpdatesViewModel ViewModel
        {
            get { return DataContext as INFSettingsUpdatesViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

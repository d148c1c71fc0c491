using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsUserInterfaceViewUserControl : UserControl, INFSettingsUserInterfaceView
    {
        public NFSettingsUserInterfaceViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsUserInterfaceViewModel ViewModel
        {
            get { return DataContext as INFSettingsUserInterfaceViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

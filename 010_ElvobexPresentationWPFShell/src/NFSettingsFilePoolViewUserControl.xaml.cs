using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsFilePoolViewUserControl : UserControl, INFSettingsFilePoolView
    {
        public NFSettingsFilePoolViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsFilePoolViewModel ViewModel
        {
            get { return DataContext as INFSettingsFilePoolViewModel; }
        }

        System.Windows.Controls.TextBox INFSettingsFilePoolView.tbFilePoolPath
        {
            get { return tbFilePoolPath; }
        }

        public void Refresh()
        {
        }
    }
}

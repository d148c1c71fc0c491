using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsGeneralViewUserControl : UserControl, INFSettingsGeneralView
    {
        public NFSettingsGeneralViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsGeneralViewModel ViewModel
        {
            get { return DataContext as INFSettingsGeneralViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsTagsViewUserControl : UserControl, INFSettingsTagsView
    {
        public NFSettingsTagsViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsTagsViewModel ViewModel
        {
            get { return DataContext as INFSettingsTagsViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

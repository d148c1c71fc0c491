using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The settings page of NFSettingsView for its group; the group's view model is its DataContext.
    /// </summary>
    public partial class NFSettingsAttachmentsViewUserControl : UserControl, INFSettingsAttachmentsView
    {
        public NFSettingsAttachmentsViewUserControl()
        {
            InitializeComponent();
        }

        public INFSettingsAttachmentsViewModel ViewModel
        {
            get { return DataContext as INFSettingsAttachmentsViewModel; }
        }

        public void Refresh()
        {
        }
    }
}

using System;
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

        /// <summary>
        /// Null when the path fits the checked pool; true when a path is given while the private pool (the project's) is checked.
        /// </summary>
        public bool? TryAttachmentPoolPathMatchesWithRadioButton()
        {
            var Path = AttachmentPoolPathTextBox.Text;
            if (string.IsNullOrWhiteSpace(Path))
                return null;
            if (PrivateAttachmentPoolRadioButton.IsChecked == true)
                return true;
            return null;
        }

        public void Refresh()
        {
        }
    }
}

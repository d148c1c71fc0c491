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
        /// Null when the path fits the checked pool; else which one is checked (true: the private
        /// pool, for which a path goes unused; false: a shared pool in the user's own documents).
        /// </summary>
        public bool? TryAttachmentPoolPathMatchesWithRadioButton()
        {
            var Path = AttachmentPoolPathTextBox.Text;
            if (string.IsNullOrWhiteSpace(Path))
                return null;
            if (PrivateAttachmentPoolRadioButton.IsChecked == true)
                return true;
            if (SharedAttachmentPoolRadioButton.IsChecked == true && Path.StartsWith(Environment.GetFolderPath(Environment.SpecialFolder.Personal), StringComparison.OrdinalIgnoreCase))
                return false;
            return null;
        }

        public void Refresh()
        {
        }
    }
}

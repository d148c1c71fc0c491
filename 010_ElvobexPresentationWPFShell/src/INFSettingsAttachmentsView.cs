namespace Elvobex.Presentation.WPF.Shell
{

    /// <summary>
    /// The attachments settings page.
    /// </summary>
    public interface INFSettingsAttachmentsView : INFSettingsGroupView
    {

        INFSettingsAttachmentsViewModel ViewModel { get; }

        /// <summary>
        /// Whether the chosen pool path fits the checked pool radio button: null when it does.
        /// </summary>
        bool? TryAttachmentPoolPathMatchesWithRadioButton();
    }
}

namespace Elvobex.Presentation.WPF.Shell
{

    /// <summary>
    /// The attachments settings page.
    /// </summary>
    public interface INFSettingsAttachmentsView : INFSettingsGroupView
    {

        INFSettingsAttachmentsViewModel ViewModel { get; }
    }
}

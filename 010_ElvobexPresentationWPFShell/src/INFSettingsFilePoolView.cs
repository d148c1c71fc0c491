namespace Elvobex.Presentation.WPF.Shell
{

    /// <summary>
    /// The file pool settings page.
    /// </summary>
    public interface INFSettingsFilePoolView : INFSettingsGroupView
    {

        INFSettingsFilePoolViewModel ViewModel { get; }
    }
}

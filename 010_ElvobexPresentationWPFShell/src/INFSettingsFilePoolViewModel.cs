/*
 * File-pool settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsFilePoolViewModel : INFSettingsGroupViewModel
    {

        INFSettingsFilePoolView View { get; set; }
    }
}

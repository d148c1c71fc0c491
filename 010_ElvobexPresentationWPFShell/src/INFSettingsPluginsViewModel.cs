/*
 * Plugins settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsPluginsViewModel : INFSettingsGroupViewModel
    {

        INFSettingsPluginsView View { get; set; }
    }
}

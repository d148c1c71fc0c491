/*
 * General settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsGeneralViewModel : INFSettingsGroupViewModel
    {

        INFSettingsGeneralView View { get; set; }
    }
}

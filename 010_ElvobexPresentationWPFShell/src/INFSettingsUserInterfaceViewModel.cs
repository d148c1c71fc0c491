/*
 * User-interface settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsUserInterfaceViewModel : INFSettingsGroupViewModel
    {

        INFSettingsUserInterfaceView View { get; set; }
    }
}

/*
 * Tags settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsTagsViewModel : INFSettingsGroupViewModel
    {

        INFSettingsTagsView View { get; set; }
    }
}

/*
 * Text-editor settings-group view model, adding a settable back-link to its view.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsTextEditorViewModel : INFSettingsGroupViewModel
    {

        INFSettingsTextEditorView View { get; set; }
    }
}

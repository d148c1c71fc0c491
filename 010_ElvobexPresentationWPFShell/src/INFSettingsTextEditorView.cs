/*
 * Text-editor settings-group view, exposing its view model read-only.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsTextEditorView : INFSettingsGroupView
    {

        INFSettingsTextEditorViewModel ViewModel { get; }
    }
}

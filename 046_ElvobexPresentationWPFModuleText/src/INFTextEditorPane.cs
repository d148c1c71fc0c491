using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// The text editor as a docked pane.
    /// </summary>
    public interface INFTextEditorPane : INFTextEditorView
    {
    }

    /// <summary>
    /// The text editor as an independent window.
    /// </summary>
    public interface INFTextEditorWindow : INFTextEditorView
    {
    }
}

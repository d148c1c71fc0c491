namespace Elvobex.Presentation.WPF.Shell
{

    /// <summary>
    /// The file pool settings page.
    /// </summary>
    public interface INFSettingsFilePoolView : INFSettingsGroupView
    {

        INFSettingsFilePoolViewModel ViewModel { get; }

        /// <summary>
        /// The pool path's text box, which the folder selection fills.
        /// </summary>
        System.Windows.Controls.TextBox tbFilePoolPath { get; }
    }
}

namespace Elvobex.Presentation.WPF.Module.Projects
{
    /// <summary>
    /// The controller that MEF creates once for the projects module.
    /// </summary>
    public interface INFBaseController
    {
    }

    /// <summary>
    /// The project navigation pane as NFProjectNavigationViewModel sees it.
    /// </summary>
    public interface INFProjectNavigationView
    {
        void Show();
        void Hide();
        bool Hidden();
    }

    /// <summary>
    /// The projects module's dialogs as their view models see them.
    /// </summary>
    public interface INFNewProjectView
    {
        void Close();
    }

    public interface INFEnterPasswordView
    {
        void Close();
    }

    public interface INFSelectTagDefinitionsView
    {
        void Close();
    }
}

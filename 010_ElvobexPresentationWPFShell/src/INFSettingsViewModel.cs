/*
 * Settings window view model: view link, group-selector flag, language and window change flags,
 * initialization, focus, and Exit, whose Cancel defaults to false.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsViewModel
    {

        INFSettingsView View { get; set; }

        bool GroupSelectorEnabled { get; set; }

        bool LanguageChanged { get; set; }

        bool WindowSettingsChanged { get; set; }

        void Initialize();

        void GotFocus();

        void Exit(bool Cancel = false);
    }
}

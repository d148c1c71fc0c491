/*
 * Base for each settings-group view model: title, visibility, settings load and save,
 * initialization, focus and command states.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsGroupViewModel
    {

        string Title { get; set; }

        bool IsVisible { get; set; }

        void GetSettings();

        void SaveSettings();

        void Initialize();

        void GotFocus();

        void UpdateCommandStates();
    }
}

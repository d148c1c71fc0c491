/*
 * Global-shortcuts settings view: besides its view model, it can activate and deactivate the
 * shortcuts.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFSettingsGlobalShortcutsView : INFSettingsGroupView
    {

        INFSettingsGlobalShortcutsViewModel ViewModel { get; }

        void ActivateGlobalShortcuts();

        void DeactivateGlobalShortcuts();
    }
}

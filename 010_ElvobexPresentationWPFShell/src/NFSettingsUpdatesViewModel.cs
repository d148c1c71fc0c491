using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The updates settings group of NFSettingsView; it holds no stored values of its own, so it loads and saves
    /// through NFViewModel's GetSettings and SaveSettings.
    /// </summary>
    public sealed class NFSettingsUpdatesViewModel : NFViewModel, INFSettingsUpdatesViewModel, INFSettingsGroupViewModel
    {
        public INFSettingsUpdatesView View { get; set; }

        public void Initialize()
        {
            // The settings dialog's list shows the group by its title.
            Title = "Updates";
        }

        public void GotFocus()
        {
        }
    }
}

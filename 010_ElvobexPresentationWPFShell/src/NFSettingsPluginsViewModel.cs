using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The plugins settings group of NFSettingsView; it holds no stored values of its own, so it loads and saves
    /// through NFViewModel's GetSettings and SaveSettings.
    /// </summary>
    public sealed class NFSettingsPluginsViewModel : NFViewModel, INFSettingsPluginsViewModel, INFSettingsGroupViewModel
    {
        public INFSettingsPluginsView View { get; set; }

        public void Initialize()
        {
            // The settings dialog's list shows the group by its title.
            Title = Elvobex.Tools.Strings.NFSettingsPluginsViewModel_Title_Plug_in_Installation;
        }

        public void GotFocus()
        {
        }
    }
}

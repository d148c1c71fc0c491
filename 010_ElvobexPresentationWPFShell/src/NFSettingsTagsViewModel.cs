using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The tags settings group of NFSettingsView; it holds no stored values of its own, so it loads and saves
    /// through NFViewModel's GetSettings and SaveSettings.
    /// </summary>
    public sealed class NFSettingsTagsViewModel : NFViewModel, INFSettingsTagsViewModel, INFSettingsGroupViewModel
    {
        public INFSettingsTagsView View { get; set; }

        public void Initialize()
        {
            // The settings dialog's list shows the group by its title.
            Title = Elvobex.Tools.Strings.NFSettingsTagsViewModel_Title_Schlagwörter;
        }

        public void GotFocus()
        {
        }
    }
}

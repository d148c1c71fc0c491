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
        }

        public void GotFocus()
        {
        }

        /// <summary>
        /// The settings dialog's list shows the group by this name.
        /// </summary>
        public override string ToString()
        {
            return Elvobex.Tools.Strings.NFSettingsTagsViewModel_Title_Schlagwörter;
        }
    }
}

/*
 * Base settings-group view contract whose single member refreshes the view.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    public interface INFSettingsGroupView
    {

        void Refresh();
    }
}

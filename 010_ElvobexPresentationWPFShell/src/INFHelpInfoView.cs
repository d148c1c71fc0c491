/*
 * Help-info view contract whose only member clears every current selection.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    public interface INFHelpInfoView
    {

        void ClearAllSelections();
    }
}

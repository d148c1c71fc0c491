/*
 * Start page pane: view model link, selected and hidden flags, read-only floating state, refresh,
 * and clearing the recent-projects list.
 */
namespace Elvobex.Presentation.WPF.Shell
{

    public interface INFStartPageView
    {

        INFStartPageViewModel ViewModel { get; set; }


        bool IsSelected { get; set; }

        bool IsHidden { get; set; }

        bool IsFloatingPane { get; }


        void Refresh();

        void ClearRecentProjectsListSelection();
    }
}

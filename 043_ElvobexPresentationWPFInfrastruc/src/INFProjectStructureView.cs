/*
 * Declares what a project structure view exposes to its view model: selection, visibility, enabled
 * and modifier-key flags, resource string lookup, and tree operations for refresh, expand-all,
 * bringing a node into view and focus.
 */
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFProjectStructureView
    {
        INFProjectStructureViewModel ViewModel { get; set; }
        bool IsSelected { get; set; }
        bool IsHidden { get; set; }
        bool IsFloatingPane { get; }
        bool IsEnabled { get; set; }
        bool IsShiftKeyPressed { get; set; }
        bool IsCtrlKeyPressed { get; set; }

        string GetString(string ResourceKey);

        void Refresh();
        void ExpandAll();
        void BringIntoView(NFTreeNodeViewModel Node);
        void GiveFocusForTreeView();
        void GiveFocusForSelectedTreeViewItem();
    }
}

/*
 * Narrow view contracts that the structure dialogs' view models call back through, to set a
 * dialog's title where it has one and to close the dialog.
 */
namespace Elvobex.Presentation.WPF.Module.Structures
{
    /// <summary>
    /// The structure dialogs as their view models see them.
    /// </summary>
    public interface INFNewStructureNodeView
    {
        void SetTitle(string Title);
        void Close();
    }

    public interface INFQueryFilterItemView
    {
        void SetTitle(string Title);
        void Close();
    }

    public interface INFQuerySortItemView
    {
        void SetTitle(string Title);
        void Close();
    }

    public interface INFSelectTagDefinitionsView
    {
        void Close();
    }

    public interface INFViewFileSheetView
    {
        void Close();
    }
}

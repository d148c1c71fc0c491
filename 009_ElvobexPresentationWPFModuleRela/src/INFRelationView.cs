using System;

namespace Elvobex.Presentation.WPF.Module.Relations
{
    /// <summary>
    /// The relation table as NFRelationViewModel sees it; the pane and the independent window
    /// both show it through NFRelationViewUserControl.
    /// </summary>
    public interface INFRelationView
    {
        bool IsFloatingPane { get; }
        String GetString(String ResourceKey);
        void Initialize();
        void EnableDragDrop(Boolean Enable);
        void AnnotationContentChanged(Guid Id);
        void BeginBindings();
        void CommitBindings();
        void CancelBindings();
        void Refresh();
        void Show();
        void Hide();
        Boolean Hidden();
    }

    /// <summary>
    /// The relation table in its own window (setting RelationTableAsIndependentWindow).
    /// </summary>
    public interface INFRelationWindow : INFRelationView
    {
    }

    /// <summary>
    /// The relation table as a pane of the shell's right panes region.
    /// </summary>
    public interface INFRelationPane : INFRelationView
    {
    }
}

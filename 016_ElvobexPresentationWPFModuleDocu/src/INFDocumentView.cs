/*
 * Declares the contracts between the document and file-pool panes and their view models. Each view
 * offers pane visibility and floating state, resource string lookup, refresh and reset, selecting
 * and scrolling to a row, and saving or loading its grid layout as a stream. The file-pool view
 * also reads and writes column sortings keyed by string. Both view-model interfaces carry only a
 * flag for whether sorting is allowed.
 */
using System.IO;
using System.Collections.Generic;
namespace Elvobex.Presentation.WPF.Module.Documents
{
  public interface INFDocumentView
  {
    bool IsFloatingPane { get; }
    string GetString(string ResourceKey);
    void Refresh();
    void Reset();
    void SelectAndScrollTo(NFFileRowViewModel Row);
    void UnselectAll();
    void Show();
    void Hide();
    bool Hidden();
    Stream SaveTableLayout();
    void LoadTableLayout(Stream LayoutData);
  }
  public interface INFFilePoolView
  {
    bool IsFloatingPane { get; }
    string GetString(string ResourceKey);
    void Refresh();
    /// <summary>
    /// The dictionary is passed by ref, so an implementation may fill the caller's instance or
    /// replace it.
    /// </summary>
    void GetColumnSortings(ref Dictionary<string, string> ColumnSortings);
    void SetColumnSortings(Dictionary<string, string> ColumnSortings);
    void Reset();
    void SelectAndScrollTo(NFFilePoolRowViewModel Row);
    void UnselectAll();
    void Show();
    void Hide();
    bool Hidden();
    Stream SaveTableLayout();
    void LoadTableLayout(Stream LayoutData);
  }

  public interface INFDocumentViewModel
  {
    bool SortingAllowed { get; set; }

  }
  public interface INFFilePoolViewModel
  {
    bool SortingAllowed { get; set; }

  }

}

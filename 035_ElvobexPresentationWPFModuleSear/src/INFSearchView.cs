/*
 * Lets the search view model drive its pane without depending on it directly: resource strings,
 * grid refresh, visibility, floating state, and saving or restoring the result table layout.
 */
using System.IO;

namespace Elvobex.Presentation.WPF.Module.Search
{
  public interface INFSearchView
  {
    bool IsFloatingPane { get; }
    /// <param name="ResourceKey"></param>
    /// <returns></returns>
    string GetString(string ResourceKey);

    void Refresh();

    void Show();

    void Hide();
    /// <returns></returns>
    bool Hidden();

    Stream SaveTableLayout();

    void LoadTableLayout(Stream LayoutData);
  }
}

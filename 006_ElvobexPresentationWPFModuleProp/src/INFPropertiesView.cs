/*
 * Contract for a properties view covering showing, hiding, refreshing, looking up resource strings
 * and expanding named groups.
 */
using System;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    public interface INFPropertiesView
    {
        bool IsFloatingPane { get; }

        string GetString(string ResourceKey);
        void Refresh();
        void Show();
        void Hide();
        bool Hidden();
        void Test();
        void Initialize();
        bool IsGroupExpanded(String Name);
        /// <summary>
        /// Expand defaults to true, so a call giving only a name asks for expansion.
        /// </summary>
        void ExpandGroup(String Name, bool Expand = true);
    }
}

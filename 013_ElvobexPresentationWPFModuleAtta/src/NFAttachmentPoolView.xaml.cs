using Elvobex.Presentation.WPF.Infrastructure;
using System.Collections.Generic;
using Elvobex.Common;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    public interface INFAttachmentPoolView
    {
        /// <summary>
        /// Liefert alle selektierten Einträge zurück.
        /// </summary>
        IEnumerable<NFAttachmentItemViewModel> GetSelectedItems();

        /// <summary>
        /// Resolves a resource key to the localized text shown in the pool pane.
        /// </summary>
        string GetString(string ResourceKey);

        void Refresh();

        /// <summary>
        /// Löscht die Suchergebnisliste und macht die Benutzeroberfläche wieder schreibbar.
        /// </summary>
        void Reset();

        /// <summary>
        /// True when the pane floats instead of being docked, which decides how Show and Hide take
        /// effect.
        /// </summary>
        bool IsFloatingPane { get; }

        /// <summary>
        /// Zeigt die Anlagenliste im Ribbon an.
        /// </summary>
        void Show();

        /// <summary>
        /// Blendet die Anlagenliste im Ribbon aus.
        /// </summary>
        void Hide();

        /// <summary>
        /// Reports whether the attachment list is currently hidden, so callers can avoid showing it
        /// twice.
        /// </summary>
        bool Hidden();
    }

    public interface INFAttachmentPoolViewModel
    {
        /// <summary>
        /// Prüft, ob schreibend auf der Pool zugegriffen wird.
        /// </summary>
        void Save(bool ShowMessages = true);
    }
}

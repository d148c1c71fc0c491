using Elvobex.Presentation.WPF.Infrastructure;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Elvobex.Common;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// The attachment pool's pane, which NFAttachmentModule registers in RightPanesRegionFirst: the pool's list.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFAttachmentPoolView : RadPane, INFAttachmentPoolView
    {
        public NFAttachmentPoolView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The view model gets this view before it becomes the list's DataContext.
        /// </summary>
        [Import]
        private NFAttachmentPoolViewModel ViewModel
        {
            get { return (NFAttachmentPoolViewModel)PoolViewUserControl.DataContext; }
            set
            {
                value.View = this;
                PoolViewUserControl.DataContext = value;
            }
        }

        public IEnumerable<NFAttachmentItemViewModel> GetSelectedItems()
        {
            return PoolViewUserControl.GetSelectedItems();
        }

        public string GetString(string ResourceKey)
        {
            return FindResource(ResourceKey).ToString();
        }

        public void Refresh()
        {
            PoolViewUserControl.AttachmentTileView.Items.Refresh();
        }

        public void Reset()
        {
            PoolViewUserControl.AttachmentTileView.UnselectAll();
        }

        public bool IsFloatingPane
        {
            get { return IsFloating; }
        }

        public void Show()
        {
            IsHidden = false;
        }

        public void Hide()
        {
            IsHidden = true;
        }

        public bool Hidden()
        {
            return IsHidden;
        }
    }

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

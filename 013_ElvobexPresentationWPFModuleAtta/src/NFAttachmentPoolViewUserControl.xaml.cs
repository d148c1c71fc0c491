using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// Interaction logic for NFAttachmentPoolViewUserControl.xaml
    /// </summary>
    public partial class NFAttachmentPoolViewUserControl : UserControl
    {
        private bool isPanelDragged;
        
        #region Private static member variables (alphabetical)
        
        #endregion
        #region Private static properties (alphabetical)
        NFAttachmentPoolViewModel VM
        {
            // Null whenever the DataContext is missing or is not an NFAttachmentPoolViewModel, so
            // callers must check before use.
            get { return this.DataContext as NFAttachmentPoolViewModel; }
        }
        #endregion
        #region Lifetime

        public NFAttachmentPoolViewUserControl()
        {
            this.InitializeComponent();
        }
        #endregion
        #region Public static methods (alphabetical)
        #endregion
        #region Public static commands (alphabetical)
        #endregion
        #region Public properties (alphabetical)
        #endregion
        #region GeneratedEventHandler(alfabetically)
        /// <summary>
        /// Returns null, not an empty sequence, when the tile view has no SelectedItems collection.
        /// </summary>
        public IEnumerable<NFAttachmentItemViewModel> GetSelectedItems()
        {
           IEnumerable<NFAttachmentItemViewModel> Items;
           if (AttachmentTileView.SelectedItems != null)
           {
               // The query is lazy, so it reflects the selection at the time it is enumerated
               // rather than when it was built. Any selected object that is not an
               // NFAttachmentItemViewModel yields a null entry instead of being skipped.
               Items = AttachmentTileView.SelectedItems.Cast<object>().Select(Item => Item as NFAttachmentItemViewModel);
               return Items;
           }
            else
           {
               return null;
           }
        }

        private void RadMenuItem_DownloadAttachment_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RadMenuItem_RemoveFile_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RadMenuItem_AddFile_Click(object sender, RoutedEventArgs e)
        {

        }

        private void RadContextMenu_GlobalTreeViewFileItemList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void ButtonContextMenu_ItemInTileview_DownloadAttachment_Click(object sender, Telerik.Windows.Controls.RadRoutedEventArgs e)
        {

        }

        /// <summary>
        /// Detect and deny drag int the tileview for all kind of dragging
        /// </summary>
        private void Dock_TileViewDragStarted(object sender, Telerik.Windows.Controls.TileViewDragEventArgs e)
        {
            // Cancel the drag when a panel is no dragged but resize on the panel border is requested.
            // MouseMove and MouseDown make problems prohibiting resizing of the panels. Must catch TileViewDragStarted instead.
            e.Cancel = true;
        }
        #endregion
    }
}

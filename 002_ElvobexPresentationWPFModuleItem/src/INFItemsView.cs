/*
 * Declares the contracts between the items table's views and the view models behind them.
 * INFItemsView is what a view model calls on its view: expanding, scrolling and selecting rows,
 * showing and hiding, and saving or loading the table's layout, query and column layout as
 * streams. INFItemsViewModel is what rows and views read and call back: services, rows and
 * selection, clipboard, save and file-adding actions. The three dialog contracts only close a
 * dialog or set its title.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Collections.ObjectModel;
using System.IO;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.Prism.Events;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Items
{
    /// <summary>
    /// The items table as its view model sees it: the items pane (NFItemsView) and the sync copies
    /// dialog (NFSyncCopiesDialogViewUserControl).
    /// </summary>
    public interface INFItemsView
    {
        /// <summary>
        /// In NFItemsView this is true as soon as any column has a sorting state other than None.
        /// </summary>
        Boolean SortedByUser { get; }
        RadTreeListView GetTreeListView();
        String GetString(String ResourceKey);
        void ExpandAll();
        void ExpandSelectedItems();
        void ScrollTo(NFItemRowViewModel Row);
        /// <summary>
        /// ShowView defaults to true, so a plain call also brings the view forward.
        /// </summary>
        void SelectAndScrollTo(NFItemRowViewModel Row, Boolean ShowView = true);
        void UnselectAll();
        /// <summary>
        /// NFItemsView rebinds by clearing its table control's DataContext and then setting it to
        /// the given view model.
        /// </summary>
        void Refresh(INFItemsViewModel ViewModel);
        void SetFocus();
        void Close();
        void Show();
        void Hide();
        Boolean Hidden();
        void ClearQuery();
        /// <summary>
        /// Each Load method reads a stream written by its matching Save method, and the stream is
        /// rewound before loading.
        /// </summary>
        Stream SaveTableLayout();
        void LoadTableLayout(Stream LayoutData);
        Stream SaveTableQuery();
        void LoadTableQuery(Stream LayoutData);
        Stream SaveTableColumnsLayout();
        void LoadTableColumnsLayout(Stream LayoutData);
        /// <summary>
        /// NFItemsView passes the index and text unchanged to its table user control.
        /// </summary>
        void SetTagColumnHeader(Int32 Index, String Text);
    }

    /// <summary>
    /// What the item rows (NFItemRowViewModel) and the table views use of the view model that holds
    /// them: NFItemsViewModel or NFSyncCopiesDialogViewModel.
    /// </summary>
    public interface INFItemsViewModel
    {
        INFCommandManager CommandManager { get; set; }
        IEventAggregator EventAggregator { get; set; }
        INFInfrastructureClientService InfrastructureClientService { get; set; }
        INFRepositoryClientService RepositoryService { get; set; }
        INFSystemClientService SystemService { get; set; }
        NFStructureItemViewModel MyStructureItemViewModel { get; }
        NFNode Node { get; }
        NFCategory NoRelationColumnCategory { get; set; }
        NFRelationColumn RelationColumnDummy { get; set; }
        NFCategory RelationColumnDummyCategory { get; set; }
        NFObservableCollection<NFRelationColumnViewModel> RelationColumns { get; set; }
        ObservableCollection<NFItemRowViewModel> Rows { get; set; }
        NFItemRowViewModel SelectedRow { get; set; }
        ObservableCollection<NFItemRowViewModel> SelectedRows { get; set; }
        bool PopulatingTable { get; set; }
        bool PreventSelectionEvents { get; set; }
        bool RefreshEventsAllowed { get; set; }

        /// <summary>
        /// The Can methods report whether the On method of the same name applies to the current
        /// state.
        /// </summary>
        void OnCopy();
        bool CanCopy();
        void OnInsert();
        bool CanInsert();
        void OnOpenDocument();
        bool CanOpenDocument();
        /// <summary>
        /// Cut defaults to false, so a call without it copies.
        /// </summary>
        void CopyNodesToClipboard(IList<NFNode> Nodes, bool Cut = false);
        void CopyNodeLinksToClipboard(IList<NFNode> Nodes, bool Cut = false);
        void SaveAll();
        void Save(NFItemRowViewModel Row);
        void Save(NFNode Node);
        void CheckForListItemPreSelection();
        void RemoveAllCutFlags();
        /// <summary>
        /// Copy defaults to true.
        /// </summary>
        void AddFiles(StringCollection Filenames, bool Copy = true);
        IList<string> GetSelectedAttachmentFilenames();
        void AddDroppedMailMessageWithAttachments(NFOutlookDataObject OutlookDataObject);
    }

    public interface INFAddJurisLinkView
    {
        void Close();
    }

    public interface INFAddUrlLinkView
    {
        void Close();
    }

    public interface INFNewTagView
    {
        void SetTitle(string Title);
        void Close();
    }
}

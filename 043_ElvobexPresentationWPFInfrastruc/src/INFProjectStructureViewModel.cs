/*
 * Declares the view model contract for a project structure tree, extending INFViewModel. It holds
 * the root, selected, checked and cut node collections, guid lists for expanded and checked state,
 * and sort flags. It exposes node commands as settable ICommand properties. Its methods handle
 * two-phase initialization, finding, expanding, selecting and checking tree nodes, moving nodes
 * and list items, and clipboard queries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Threading.Tasks;
using Elvobex.Common;
using Elvobex.Client.Core.DomainManagers;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFProjectStructureViewModel : INFViewModel
    {
        /// <summary>
        /// Pairs with INFProjectStructureView.ViewModel, so the view and the view model can each
        /// reach the other.
        /// </summary>
        INFProjectStructureView View { get; set; }

        INFQueryController QueryController { get; set; }
        INFRichTextManager RichTextManager { get; set; }

        NFTreeNodeViewModel SelectedNodeViewModel { get; set; }
        bool IsNodesCheckable { get; set; }
        /// <summary>
        /// ObservableCollection raises change events when items are added or removed, but not when
        /// the setter replaces the whole collection.
        /// </summary>
        ObservableCollection<NFTreeNodeViewModel> RootNodes { get; set; }
        ObservableCollection<NFTreeNodeViewModel> SelectedNodes { get; set; }
        ObservableCollection<NFTreeNodeViewModel> CheckedNodes { get; set; }
        ObservableCollection<NFTreeNodeViewModel> ClipboardCutNodes { get; set; }
        /// <summary>
        /// Plain List&lt;Guid&gt; values, unlike the ObservableCollection members, raise no change
        /// notifications when edited.
        /// </summary>
        List<Guid> ExpandedNodeGuids { get; set; }
        List<Guid> InitialCheckedNodeGuids { get; set; }
        List<Guid> AddedCheckedNodeGuids { get; set; }
        List<Guid> RemovedCheckedNodeGuids { get; set; }
        /// <summary>
        /// Maps one guid to a list of tree node view models, so several tree nodes can share a
        /// single guid.
        /// </summary>
        Dictionary<Guid, List<NFTreeNodeViewModel>> StructureNodeViewModels { get; set; }
        bool EditSyncGroupMode { get; set; }
        bool SortByTitle { get; set; }
        bool SortByTitleAscending { get; set; }
        bool SortByReferencedOn { get; set; }
        bool SortByReferencedOnAscending { get; set; }

        /// <summary>
        /// Get-only: StructureNodesInClipboard, HasFile, FileTitle, FileNode and EFileAttachments
        /// are derived by the implementer and cannot be assigned through this interface.
        /// </summary>
        bool StructureNodesInClipboard { get; }
        bool SelectionEvents { get; set; }
        bool CheckEvents { get; set; }
        bool Expanding { get; set; }
        bool ShowListItems { get; set; }
        bool DragDropIsActive { get; set; }
        bool RemoveChildIsOkay { get; set; }
        bool IsDropPreviewLineEnabled { get; set; }
        bool HasFile { get; }
        bool IsModifiedInEditorPanel { get; set; }
        string FileTitle { get; }
        NFTreeNodeViewModel FileNode { get; }
        IList<NFAttachment> EFileAttachments { get; }

        /// <summary>
        /// A BackgroundWorker for file pagination and a TaskScheduler named for the UI, both
        /// assignable by the caller.
        /// </summary>
        BackgroundWorker UpdateFilePaginationWorker { get; set; }
        TaskScheduler UiScheduler { get; set; }

        #region CommandHandling
        ICommand NotImplementedCommand { get; set; }
        #endregion

        #region NodeCommandHandling
        ICommand CopyCommand { get; set; }
        ICommand CopyAsLinkCommand { get; set; }

        ICommand InsertAsSibblingCommand { get; set; }
        ICommand InsertAsSibblingSyncCopyCommand { get; set; }
        ICommand InsertAsSibblingLinkCommand { get; set; }
        ICommand InsertAsSibblingHyperlinkCommand { get; set; }

        ICommand InsertAsChildCommand { get; set; }
        ICommand InsertAsChildSyncCopyCommand { get; set; }
        ICommand InsertAsChildLinkCommand { get; set; }
        ICommand InsertAsChildHyperlinkCommand { get; set; }

        ICommand NewNodeCommand { get; set; }
        ICommand NewSubNodeCommand { get; set; }
        ICommand NewEmptyListItemCommand { get; set; }
        ICommand NewDocumentListItemCommand { get; set; }
        ICommand DeleteCommand { get; set; }
        ICommand AddRelationColumnCommand { get; set; }
        ICommand InheritRelationColumnsCommand { get; set; }
        ICommand DeleteEmptyRelationColumnsCommand { get; set; }
        ICommand MoveUpCommand { get; set; }
        ICommand MoveDownCommand { get; set; }
        ICommand ConvertToListItemCommand { get; set; }
        #endregion

        /// <summary>
        /// Initialization takes two calls. The ref parameter lets phase one assign a new object to
        /// the caller's StructureItemViewModel variable, and it returns a ProjectManager.
        /// </summary>
        ProjectManager InitializePhase1(ref NFStructureItemViewModel StructureItemViewModel);
        void InitializePhase2();

        void SaveExpandedState();
        void LoadExpandedState();

        /// <summary>
        /// PathTopDown lists guids from the top of the tree downward. Both flags default to true,
        /// and the result is a single tree node view model.
        /// </summary>
        NFTreeNodeViewModel ExpandByPath(IList<Guid> PathTopDown, bool SelectLast = true, bool BringIntoView = true);
        /// <summary>
        /// The two bool filters narrow the guid search to master nodes or link nodes, and both must
        /// be supplied.
        /// </summary>
        NFTreeNodeViewModel FindTreeNode(Guid NodeGuid, bool OnlyMasterNode, bool OnlyLinkNode);
        NFTreeNodeViewModel FindTreeNode(NFNode Node);
        IList<NFTreeNodeViewModel> FindTreeNodes(IList<NFNode> Nodes);
        void UpdateHyperlinkPathPart(string orgPath, string newPath);
        void SelectTreeNodes(NFTreeNodeViewModel TreeNode);
        void UnSelectAllTreeNodes(Guid ProjectGuid);
        void UnselectAll();

        void UnSelectTreeNodes(Guid[] GuidArray);
        /// <summary>
        /// Guid-array overload of SelectTreeNodes, which sits next to the unselect and check
        /// methods that also take guid arrays.
        /// </summary>
        void SelectTreeNodes(Guid[] GuidArray);
        void UnCheckAll();
        void UnCheckTreeNode(Guid[] GuidArray);
        void CheckTreeNode(Guid[] GuidArray);
        /// <summary>
        /// Unlike CheckTreeNode, it has a BringIntoView flag, which defaults to true.
        /// </summary>
        void CheckTreeNodePlus(Guid[] GuidArray, bool BringIntoView = true);
        IEnumerable<Guid> GetCheckedNodeGuids();

        /// <summary>
        /// Clears the clipboard by default; pass false to clear only the cut flags.
        /// </summary>
        void RemoveAllCutFlags(bool ClearClipboard = true);
        void GotFocus();

        void SaveAllSelectedNodes();
        void DeleteStructureNode(NFStructureNode StructureNode);
        void RefreshAllNodesWithId(NFTreeNodeViewModel SourceTreeNode);

        /// <summary>
        /// BeforeAfterNode is the reference position, and Before picks which side of it the nodes
        /// go. The default is before.
        /// </summary>
        bool MoveTreeNodes(IList<NFTreeNodeViewModel> TreeNodes, NFTreeNodeViewModel NewParent, NFTreeNodeViewModel BeforeAfterNode, bool Before = true);
        /// <summary>
        /// Source structure item and list items are passed separately from the target parent. The
        /// identical-parents check defaults to on.
        /// </summary>
        bool MoveListItems(NFStructureItemViewModel SourceStructureItemViewModel, IList<NFListItem> ListItems, NFTreeNodeViewModel NewParent, bool CheckForIdenticalParents = true);

        /// <summary>
        /// With both flags left false, this is a plain copy; AsLink and Cut change that per call.
        /// </summary>
        void CopyNodesToClipboard(IList<NFNode> Nodes, bool AsLink = false, bool Cut = false);
        void CopyNodeLinksToClipboard(IList<NFNode> Nodes);

        bool DomainObjectListInClipboard(NFDomainObjectType Type);

        NFClipboardDataFormat GetClipboardDataForFiles();

        bool StructureNodesForProjectInClipboard();
        bool StructureNodeLinksInClipboard();
        bool ListItemsForProjectInClipboard();
        bool ListItemLinksInClipboard();

        bool ProcessDoubleClick();

        /// <summary>
        /// Two separate command state methods; this interface does not say how they differ.
        /// </summary>
        void RefreshCommandStates();
        void UpdateCommandStates();

        void ReloadLinkedNodes(NFTreeNodeViewModel sourceTreeNode);
    }
}

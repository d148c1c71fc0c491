/*
 * Drives the tree of one project's structure nodes in the WPF client. It builds the root project
 * node, then finds, selects, checks, expands, moves and deletes node view models, and it answers
 * events that other parts of the client publish through the Prism event aggregator. Most menu
 * commands are DelegateCommands whose execute and can-execute methods forward to the selected node
 * view model; some can-execute methods are also gated by licence flags. UpdateCommandStates
 * re-queries all of them, and the separator properties, whenever selection or background state
 * changes. InitializePhase1 must run before InitializePhase2, because the second phase reads the
 * structure item view model the first one stores. A BackgroundWorker numbers the sheets of the
 * PDFs attached to the selected node's list items and rewrites the project's page references to
 * those sheet numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.ComponentModel.Composition;
using System.Collections.ObjectModel;
using Elvobex.Client.Core;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure.View;
using MessageBox = System.Windows.MessageBox;
using System.Threading.Tasks;
using Telerik.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using System.Windows.Input;
using TXTextControl;
using Cursor = System.Windows.Input.Cursor;
using Cursors = System.Windows.Input.Cursors;
using Mouse = System.Windows.Input.Mouse;
using Elvobex.Core;
using Telerik.Windows.Controls.RibbonView;
using Elvobex.Client.Core.Configurations;
using System.IO;
using System.Linq;
using System.Globalization;
using System.ComponentModel;
using ZetaLongPaths;
using Elvobex.Core.Extensions;
using Polenter.Serialization;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// ViewModel, return by the IProjectViewModel
    /// </summary>
    [Export(typeof(INFProjectStructureViewModel))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public sealed class NFProjectStructureViewModel : NFViewModel, INFProjectStructureViewModel
    {
        #region Private Variables

        /// <summary>
        /// Static, so it is shared by every instance of this view model. GotFocus compares it with
        /// the local selection to decide whether the selection events must be published again, and
        /// then stores the local selection in it.
        /// </summary>
        public static NFTreeNodeViewModel SelectedViewModelGlobal;
        /// <summary>
        /// Guards Dispose so that unsubscribing and clearing the roots happen at most once, even
        /// when Dispose is called repeatedly.
        /// </summary>
        private bool _Disposed;
        private LogWriter _logWriter;
        /// <summary>
        /// Backing field of SelectedNodeViewModel. Nearly every command's execute and can-execute
        /// method reads it, so it decides what the context menu offers.
        /// </summary>
        private NFTreeNodeViewModel _SelectedNodeViewModel;
        /// <summary>
        /// Set by CutStructureNode and consumed by PasteStructureNode. A cut event must therefore
        /// arrive before its matching paste event. The paste resets the field to null, so each cut
        /// view model is pasted at most once.
        /// </summary>
        private NFTreeNodeViewModel _CutNodeViewModel;
        /// <summary>
        /// Both sort directions start as ascending. Only their own property setters change them.
        /// </summary>
        private bool _SortByTitleAscending = true;
        private bool _SortByReferencedOnAscending = true;
        /// <summary>
        /// Starts as true. The IsDropPreviewLineEnabled property exposes it and raises a change
        /// notification only when the value actually changes.
        /// </summary>
        private bool _IsDropPreviewLineEnabled = true;
        /// <summary>
        /// TaskScheduler.FromCurrentSynchronizationContext throws when the current thread has no
        /// synchronization context. This initializer, and the matching line in the constructor,
        /// therefore require the instance to be created on the UI thread.
        /// </summary>
        private TaskScheduler _UiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        #endregion

        /// <summary>
        /// Managed cleanup runs only for an explicit dispose and only the first time. The disposed
        /// flag and the base call happen in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    // Removes every aggregator subscription made in SubscribeToEvents, so that
                    // published events no longer reach a disposed instance.
                    UnsubscribeFromEvents();
                    RootNodes.Clear();
                }
            }
            _Disposed = true;
            // Call base class implementation.
            base.Dispose(disposing);
        }

        #region Public Properties

        public ProjectManager Project { get; set; }
        public INFProjectController ProjectController { get; set; }
        public INFQueryController QueryController { get; set; }
        public INFRichTextManager RichTextManager { get; set; }
        public IRepositoryManager ProjectTreeManager { get; set; }
        /// <summary>
        /// While false, the node view models are meant to ignore selection changes. This class
        /// turns it off around bulk work such as OnDelete and ExpandByPath. DeleteStructureNode
        /// moves the selection to the parent only while it is true.
        /// </summary>
        public bool SelectionEvents { get; set; }
        /// <summary>
        /// UnCheckAll turns this off while it clears check states in bulk, and turns it back on
        /// when done.
        /// </summary>
        public bool CheckEvents { get; set; }
        /// <summary>
        /// LoadExpandedState holds this at true while it restores a saved expansion, and resets it
        /// to false on every exit path.
        /// </summary>
        public bool Expanding { get; set; }
        public bool ShowListItems { get; set; }
        public bool DragDropIsActive { get; set; }
        /// <summary>
        /// MoveTreeNodes sets it to true at the start of a move. It sets it back to false on each
        /// rejection, on the failure path inside the add and on success, so other code can tell
        /// whether a child removal is part of a move.
        /// </summary>
        public bool RemoveChildIsOkay { get; set; }
        /// <summary>
        /// Holds the tree's top level. InitializePhase2 fills it with exactly one project node, and
        /// the File... properties below search the children of each entry.
        /// </summary>
        public ObservableCollection<NFTreeNodeViewModel> RootNodes { get; set; }
        /// <summary>
        /// The multi-selection. OnDelete and ProcessDoubleClick count it, and UnselectAll both
        /// deselects its members and clears it.
        /// </summary>
        public ObservableCollection<NFTreeNodeViewModel> SelectedNodes { get; set; }
        /// <summary>
        /// Nodes whose check state is set while nodes are checkable. UnCheckAll clears it together
        /// with the three Guid lists that track checking.
        /// </summary>
        public ObservableCollection<NFTreeNodeViewModel> CheckedNodes { get; set; }
        /// <summary>
        /// View models currently flagged as cut. RemoveAllCutFlags clears their flags, and empties
        /// this list only when asked to clear the clipboard.
        /// </summary>
        public ObservableCollection<NFTreeNodeViewModel> ClipboardCutNodes { get; set; }
        /// <summary>
        /// Ids of expanded nodes. SaveExpandedState serializes this list to a per-project file, and
        /// LoadExpandedState clears it before restoring.
        /// </summary>
        public List<Guid> ExpandedNodeGuids { get; set; }
        public List<Guid> InitialCheckedNodeGuids { get; set; }
        public List<Guid> AddedCheckedNodeGuids { get; set; }
        public List<Guid> RemovedCheckedNodeGuids { get; set; }
        /// <summary>
        /// Maps a node id to every loaded view model of that node, for example a master row and its
        /// link rows. FindTreeNode and FindTreeNodes look only here. InitializePhase2 registers the
        /// root under the project id.
        /// </summary>
        public Dictionary<Guid, List<NFTreeNodeViewModel>> StructureNodeViewModels { get; set; }
        public bool EditSyncGroupMode { get; set; }
        /// <summary>Set by the services when the annotation of the open project was changed in the editor panel.</summary>
        public bool IsModifiedInEditorPanel { get; set; }
        /// <summary>
        /// Setting a different node raises the change notification and refreshes every command's
        /// can-execute state, so menus follow the selection. Setting the same reference again does
        /// nothing.
        /// </summary>
        public NFTreeNodeViewModel SelectedNodeViewModel
        {
            get
            {
                return _SelectedNodeViewModel;
            }
            set
            {
                if (value != _SelectedNodeViewModel)
                {
                    _SelectedNodeViewModel = value;
                    RaisePropertyChanged("SelectedNodeViewModel");
                    UpdateCommandStates();
                }
            }
        }

        private bool _IsNodesCheckable;
        /// <summary>
        /// Toggled by the attach-mode event. It also re-evaluates the commands, because some node
        /// view models may offer different actions while nodes are checkable.
        /// </summary>
        public bool IsNodesCheckable {
            get
            {
                return _IsNodesCheckable;
            }
            set
            {
                if (value != _IsNodesCheckable)
                {
                    _IsNodesCheckable = value;
                    RaisePropertyChanged("IsNodesCheckable");
                    UpdateCommandStates();
                }
            }
        }
        public bool IsDropPreviewLineEnabled
        {
            get
            {
                return _IsDropPreviewLineEnabled;
            }
            set
            {
                if (value != _IsDropPreviewLineEnabled)
                {
                    _IsDropPreviewLineEnabled = value;
                    RaisePropertyChanged("IsDropPreviewLineEnabled");
                }
            }
        }
        /// <summary>
        /// The tree view this model drives. Methods such as AddStructureNodes, CheckTreeNodePlus
        /// and ExpandByPath call BringIntoView and Refresh on it, so it must be set before those
        /// run.
        /// </summary>
        public INFProjectStructureView View { get; set; }

        /// <summary>
        /// Returns false whenever the structure item is not editable. Only then does it ask the
        /// clipboard manager whether a list of structure nodes is held.
        /// </summary>
        public bool StructureNodesInClipboard
        {
            get
            {
                // Short-circuits here so that a read-only project never reports pasteable content,
                // whatever the clipboard holds.
                if (!this.MyStructureItemViewModel.IsEditable)
                {
                    return false;
                }
                return CutCopyPasteManager.DomainObjectListInClipboard(NFDomainObjectType.StructureNode);
            }
        }

        #endregion

        #region Real Commands

        /// <summary>
        /// Created, wired and made cancellable in the constructor. AbortAllBackgroundOperations
        /// cancels it, and the DoWork handler polls CancellationPending between steps.
        /// </summary>
        public BackgroundWorker UpdateFilePaginationWorker { get; set; }

        /// <summary>
        /// Captured again from the constructor's synchronization context, so it refers to the UI
        /// thread's scheduler.
        /// </summary>
        public TaskScheduler UiScheduler { get; set; }

        #endregion

        #region Commands

        // Functionality
        // ============================
        public ICommand NotImplementedCommand { get; set; }

        /// <summary>
        /// Each command property is assigned a DelegateCommand in the constructor.
        /// UpdateCommandStates casts it back to DelegateCommand, so assigning any other ICommand
        /// through the public setter would make that cast throw.
        /// </summary>
        public ICommand CutCommand { get; set; }

        public ICommand CopyCommand { get; set; }

        public ICommand CopyAsLinkCommand { get; set; }

        public ICommand CopyAttachmentToClipboardCommand { get; set; }

        public ICommand InsertAsSibblingCommand { get; set; }

        public ICommand InsertAsSibblingSyncCopyCommand { get; set; }

        public ICommand InsertAsSibblingLinkCommand { get; set; }

        public ICommand InsertAsSibblingHyperlinkCommand { get; set; }

        public ICommand InsertAsChildCommand { get; set; }

        public ICommand InsertAsChildSyncCopyCommand { get; set; }

        public ICommand InsertAsChildLinkCommand { get; set; }

        public ICommand InsertAsChildHyperlinkCommand { get; set; }

        public ICommand RenameCommand { get; set; }

        public ICommand EnableCommand { get; set; }

        public ICommand DisableCommand { get; set; }

        public ICommand NewNodeCommand { get; set; }

        public ICommand NewSubNodeCommand { get; set; }

        public ICommand NewEmptyListItemCommand { get; set; }

        public ICommand NewDocumentListItemCommand { get; set; }

        public ICommand UpdateFilePaginationCommand { get; set; }

        public ICommand GotoFileSheetCommand { get; set; }

        /// <summary>
        /// This command and the others with private setters can only be assigned inside the class,
        /// which the constructor does once.
        /// </summary>
        public ICommand ViewDocumentCommand { get; private set; }

        public ICommand OpenDocumentCommand { get; private set; }

        public ICommand ManageDocumentCommand { get; private set; }

        public ICommand AttachDocumentCommand { get; private set; }

        public ICommand DeleteAttachmentCommand { get; private set; }

        public ICommand DeleteCommand { get; set; }

        public ICommand AddRelationColumnCommand { get; set; }

        public ICommand InheritRelationColumnsCommand { get; set; }

        public ICommand InheritDownRelationColumnsCommand { get; set; }

        public ICommand DeleteEmptyRelationColumnsCommand { get; set; }

        public ICommand MoveUpCommand { get; set; }

        public ICommand MoveDownCommand { get; set; }

        public ICommand SortAscendingCommand { get; set; }

        public ICommand SortDescendingCommand { get; set; }

        public ICommand ConvertToListItemCommand { get; set; }

        public ICommand ExportCommand { get; set; }

        public ICommand ImportCommand { get; set; }

        public ICommand ShowSyncCopiesCommand { get; set; }

        public ICommand ShowMasterCommand { get; private set; }

        public ICommand DoConsistencyCheckCommand { get; private set; }

        public ICommand FixInconsistenciesCommand { get; private set; }

        public ICommand ExpandAllCommand { get; set; }

        public ICommand RefreshCommand { get; private set; }

        public ICommand ShowPropertiesCommand { get; private set; }

        public ICommand MaintenanceCommand { get; private set; }

        public ICommand EditTagConfigurationCommand { get; private set; }

        public ICommand NewSubNodeCollectionFolderCommand { get; set; }

        public ICommand NewSubNodeEFileCommand { get; set; }

        public ICommand NewSubNodeDocumentsCommand { get; set; }

        public ICommand NewSubNodePropertyClassCommand { get; set; }

        public ICommand NewSubNodePropertyCommand { get; set; }

        public ICommand NewSubNodeQueryStructureNodesCommand { get; set; }

        public ICommand NewSubNodeQueryListItemsCommand { get; set; }

        public ICommand RefreshQueryResultCommand { get; set; }

        public ICommand NewSubNodeBooleanAndCommand { get; set; }

        public ICommand NewSubNodeBooleanOrCommand { get; set; }

        public ICommand NewSubNodeBooleanNotCommand { get; set; }

        public ICommand NewSubNodeFilterItemCommand { get; set; }

        public ICommand NewSubNodeSortItemCommand { get; set; }

        public ICommand NewSubNodeTemplateSetCommand { get; set; }

        public ICommand NewSubNodeTextEditorTemplateCommand { get; set; }

        #endregion

        #region Separator and Menu visibilities
        /// <summary>
        /// Shown only when at least one clipboard action is available and the New submenu is shown
        /// as well, so the line separates two groups that are both present.
        /// </summary>
        public bool ShowSeparator1
        {
            get
            {
                return (CanCut() || CanCopy() || CanCopyAsLink()) && ShowNewMenu;
            }
        }

        /// <summary>
        /// Separates the insert group and is shown when either the sibling submenu or the child
        /// submenu has any enabled entry.
        /// </summary>
        public bool ShowSeparator2
        {
            get
            {
                return ShowInsertMenu || ShowInsertAsChildMenu;
            }
        }

        /// <summary>
        /// Visible when either sync-copy navigation entry applies. CanShowMaster is true only for a
        /// selected link.
        /// </summary>
        public bool ShowSeparator3
        {
            get
            {
                return CanShowSyncCopies() || CanShowMaster();
            }
        }

        /// <summary>
        /// Shown when export or import is possible. Both are licence-gated, so without the licence
        /// this separator stays hidden.
        /// </summary>
        public bool ShowSeparator4
        {
            get
            {
                return CanExport() || CanImport();
            }
        }

        public bool ShowSeparator5
        {
            get
            {
                return CanExpandAll();
            }
        }

        /// <summary>
        /// Appears only when the selected node can move in at least one direction.
        /// </summary>
        public bool ShowSeparator6
        {
            get
            {
                return CanMoveUp() || CanMoveDown();
            }
        }

        /// <summary>
        /// Covers the delete, convert and document group. Any one of its seven entries being
        /// enabled makes the separator visible.
        /// </summary>
        public bool ShowSeparator7
        {
            get
            {
                return CanDelete() || CanConvertToListItem() || CanViewDocument() || CanOpenDocument() || CanManageDocument() || CanAttachDocument() || CanDeleteAttachment();
            }
        }

        /// <summary>
        /// Note that it tests add, inherit and remove-empty but not the inherit-down command. The
        /// three tested ones are all licence-gated.
        /// </summary>
        public bool ShowSeparator8
        {
            get
            {
                return CanAddRelationColumn() || CanInheritRelationColumns() || CanRemoveEmptyRelationColumns();
            }
        }

        /// <summary>
        /// CanExpandAll is also part of ShowSeparator5, so expand-all can make both separators
        /// visible at once.
        /// </summary>
        public bool ShowSeparator9
        {
            get
            {
                return CanRefresh() || CanRefreshQueryResult() || CanExpandAll() || CanEditTagConfiguration() || CanShowProperties() || CanMaintenance();
            }
        }

        public bool ShowSeparator10
        {
            get
            {
                return CanUpdateFilePagination() || CanGotoFileSheet();
            }
        }

        /// <summary>
        /// Requires at least one file-structure entry and at least one of the basic new-node
        /// entries, so it only separates two non-empty groups. The expression is the same as
        /// ShowSeparatorNew2.
        /// </summary>
        public bool ShowSeparator100
        {
            get
            {
                return (CanNewSubNodeCollectionFolder() || CanNewSubNodeEFile() || CanNewSubNodeDocuments()) && (CanNewNode() || CanNewSubNode() || CanNewEmptyListItem() || CanNewDocumentListItem());
            }
        }

        /// <summary>
        /// The New submenu is visible if any of its nineteen entries, including the query refresh,
        /// can run. When every can-execute is false the whole submenu is hidden.
        /// </summary>
        public bool ShowNewMenu
        {
            get
            {
                return CanNewNode() || CanNewSubNode() || CanNewEmptyListItem() || CanNewDocumentListItem() ||
                       CanNewSubNodeCollectionFolder() || CanNewSubNodeEFile() || CanNewSubNodeDocuments() ||
                       CanNewSubNodePropertyClass() || CanNewSubNodeProperty() ||
                       CanNewSubNodeQueryStructureNodes() || CanNewSubNodeQueryListItems() || CanRefreshQueryResult() ||
                       CanNewSubNodeBooleanAnd() || CanNewSubNodeBooleanOr() || CanNewSubNodeBooleanNot() || CanNewSubNodeFilterItem() || CanNewSubNodeSortItem() ||
                       CanNewSubNodeTemplateSet() || CanNewSubNodeTextEditorTemplate();
            }
        }

        public bool ShowSortMenu
        {
            get
            {
                return CanSortAscending() || CanSortDescending();
            }
        }

        /// <summary>
        /// Follows only the query refresh entry, which sits at the top of the New submenu.
        /// </summary>
        public bool ShowSeparatorNew0
        {
            get
            {
                return CanRefreshQueryResult();
            }
        }

        /// <summary>
        /// Separates node creation from list item creation, and is shown only when both sides have
        /// an enabled entry.
        /// </summary>
        public bool ShowSeparatorNew1
        {
            get
            {
                return (CanNewNode() || CanNewSubNode()) && (CanNewEmptyListItem() || CanNewDocumentListItem());
            }
        }

        /// <summary>
        /// Each of the separators New2 to New4 takes all earlier groups as its left side, so a
        /// separator appears whenever some earlier group and its own next group are both present.
        /// </summary>
        public bool ShowSeparatorNew2
        {
            get
            {
                return (CanNewNode() || CanNewSubNode() || CanNewEmptyListItem() || CanNewDocumentListItem()) && (CanNewSubNodeCollectionFolder() || CanNewSubNodeEFile() || CanNewSubNodeDocuments());
            }
        }

        public bool ShowSeparatorNew3
        {
            get
            {
                return (CanNewNode() || CanNewSubNode() || CanNewEmptyListItem() || CanNewDocumentListItem() || CanNewSubNodeCollectionFolder() || CanNewSubNodeEFile() || CanNewSubNodeDocuments()) && (CanNewSubNodePropertyClass() || CanNewSubNodeProperty());
            }
        }

        /// <summary>
        /// The right side lists the query and boolean, filter and sort entries. Template sets and
        /// text editor templates are not part of any separator condition.
        /// </summary>
        public bool ShowSeparatorNew4
        {
            get
            {
                return (CanNewNode() || CanNewSubNode() || CanNewEmptyListItem() || CanNewDocumentListItem() || CanNewSubNodeCollectionFolder() || CanNewSubNodeEFile() || CanNewSubNodeDocuments() || CanNewSubNodePropertyClass() || CanNewSubNodeProperty()) && (CanNewSubNodeQueryStructureNodes() || CanNewSubNodeQueryListItems() || CanNewSubNodeBooleanAnd() || CanNewSubNodeBooleanOr() || CanNewSubNodeBooleanNot() || CanNewSubNodeFilterItem() || CanNewSubNodeSortItem());
            }
        }

        /// <summary>
        /// True if any of the four sibling insert variants applies. CanInsertAsSibblingLink checks
        /// only the licence flag, so with the licence this submenu always shows.
        /// </summary>
        public bool ShowInsertMenu
        {
            get
            {
                return CanInsertAsSibbling() || CanInsertAsSibblingSyncCopy() || CanInsertAsSibblingLink() || CanInsertAsSibblingHyperlink();
            }
        }

        /// <summary>
        /// Mirrors ShowInsertMenu for the child insert variants. CanInsertAsChildLink likewise
        /// depends only on the licence flag.
        /// </summary>
        public bool ShowInsertAsChildMenu
        {
            get
            {
                return CanInsertAsChild() || CanInsertAsChildSyncCopy() || CanInsertAsChildLink() || CanInsertAsChildHyperlink();
            }
        }

        private bool _SortByTitle;
        /// <summary>
        /// Plain notifying flag. Nothing in this class reads it, so its effect lies with the
        /// bindings.
        /// </summary>
        public bool SortByTitle
        {
            get
            {
                return _SortByTitle;
            }
            set
            {
                if (value != _SortByTitle)
                {
                    _SortByTitle = value;
                    RaisePropertyChanged("SortByTitle");
                }
            }
        }

        /// <summary>
        /// Starts as true through its field initializer and raises a notification only on a real
        /// change.
        /// </summary>
        public bool SortByTitleAscending
        {
            get
            {
                return _SortByTitleAscending;
            }
            set
            {
                if (value != _SortByTitleAscending)
                {
                    _SortByTitleAscending = value;
                    RaisePropertyChanged("SortByTitleAscending");
                }
            }
        }

        private bool _SortByReferencedOn;
        public bool SortByReferencedOn
        {
            get
            {
                return _SortByReferencedOn;
            }
            set
            {
                if (value != _SortByReferencedOn)
                {
                    _SortByReferencedOn = value;
                    RaisePropertyChanged("SortByReferencedOn");
                }
            }
        }

        public bool SortByReferencedOnAscending
        {
            get
            {
                return _SortByReferencedOnAscending;
            }
            set
            {
                if (value != _SortByReferencedOnAscending)
                {
                    _SortByReferencedOnAscending = value;
                    RaisePropertyChanged("SortByReferencedOnAscending");
                }
            }
        }

        /// <summary>
        /// Looks only one level below each root node, for a child whose category is
        /// "_StructureNode_FileManager". Deeper nodes and unloaded children are not found.
        /// </summary>
        public bool HasFile
        {
            get
            {
                foreach (NFTreeNodeViewModel projectNode in RootNodes)
                {
                    foreach (NFTreeNodeViewModel structureNode in projectNode.Children)
                    {
                        // A root whose children are not loaded yields nothing here. The search
                        // depends on the loaded Children collection, not on the repository.
                        if (structureNode.GetNode().Category == "_StructureNode_FileManager")
                        {
                            return true;
                        }
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Uses the same search as HasFile and returns the title of the first match. With no match
        /// it returns an empty string rather than null.
        /// </summary>
        public string FileTitle
        {
            get
            {
                foreach (NFTreeNodeViewModel projectNode in RootNodes)
                {
                    foreach (NFTreeNodeViewModel structureNode in projectNode.Children)
                    {
                        if (structureNode.GetNode().Category == "_StructureNode_FileManager")
                        {
                            return structureNode.GetNode().Title;
                        }
                    }
                }
                return "";
            }
        }

        /// <summary>
        /// Same search again, returning the first matching view model, or null when there is none.
        /// </summary>
        public NFTreeNodeViewModel FileNode
        {
            get
            {
                foreach (NFTreeNodeViewModel projectNode in RootNodes)
                {
                    foreach (NFTreeNodeViewModel structureNode in projectNode.Children)
                    {
                        if (structureNode.GetNode().Category == "_StructureNode_FileManager")
                        {
                            return structureNode;
                        }
                    }
                }
                return null;
            }
        }
        
        /// <summary>
        /// Collects, from the first matching node only, the first attachment of each list item in
        /// its first relation column, in SortIndex order.
        /// </summary>
        public IList<NFAttachment> EFileAttachments
        {
            get
            {
                var attachments = new List<NFAttachment>();

                foreach (NFTreeNodeViewModel projectNode in RootNodes)
                {
                    foreach (NFTreeNodeViewModel structureNode in projectNode.Children)
                    {
                        if (structureNode.GetNode().Category == "_StructureNode_FileManager")
                        {
                            // The pattern match skips a matching view model whose node is not an
                            // NFStructureNode. The break below still ends the inner loop in that
                            // case.
                            if(structureNode.GetNode() is NFStructureNode node)
                            {
                                // Assumes the node has at least one relation column, because index
                                // 0 is read directly.
                                foreach (NFListItem item in 
                                    node.RelationColumns[0].ListItems.OrderBy(n => n.SortIndex))
                                {
                                    // An item counts only when it has an attachment, the first one
                                    // references a document and its target type is 30, the value
                                    // the pagination worker writes for paginated documents. For
                                    // example, items with sort indices 3, 1 and 2 are visited as
                                    // 1, 2, 3.
                                    if (item.Attachments.Any() && item.Attachments[0].DocumentId != Guid.Empty &&
                                        item.Attachments[0].TargetType == 30)
                                    {
                                        attachments.Add(item.Attachments[0]);
                                    }
                                }
                            }
                            // Stops after the first matching child. If another root also has such
                            // a child, the outer loop still continues into it.
                            break;
                        }
                    }
                }

                // Returns an empty list when there is no matching node, never null.
                return attachments;
            }
        }
        #endregion

        /// <summary>
        /// Resolves the controllers from the Prism service locator and the repository manager from
        /// the SimpleInjector container. It initialises every collection before subscribing to
        /// events, so the handlers never see null lists.
        /// </summary>
        public NFProjectStructureViewModel() : base(true)
        {
            // The Enterprise Library log writer is used only by the catch blocks of
            // InitializePhase1 and MoveListItems.
            _logWriter = EnterpriseLibraryContainer.Current.GetInstance<LogWriter>();
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            QueryController = ServiceLocator.Current.GetInstance<INFQueryController>();
            RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
            // Comes from a different container than the three controllers above, so both
            // containers must be configured before this view model is created.
            ProjectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();
            // Selection and check events start enabled. Expanding and list-item display start
            // disabled until the tree is built.
            SelectionEvents = true;
            CheckEvents = true;
            Expanding = false;
            ShowListItems = false;
            RootNodes = new ObservableCollection<NFTreeNodeViewModel>();
            SelectedNodes = new ObservableCollection<NFTreeNodeViewModel>();
            CheckedNodes = new ObservableCollection<NFTreeNodeViewModel>();
            ClipboardCutNodes = new ObservableCollection<NFTreeNodeViewModel>();
            ExpandedNodeGuids = new List<Guid>();
            InitialCheckedNodeGuids = new List<Guid>();
            AddedCheckedNodeGuids = new List<Guid>();
            RemovedCheckedNodeGuids = new List<Guid>();
            StructureNodeViewModels = new Dictionary<Guid, List<NFTreeNodeViewModel>>();
            
            #region Background Worker

            // Progress reporting and cancellation are enabled so that the progress handler and
            // AbortAllBackgroundOperations can work.
            UpdateFilePaginationWorker = new BackgroundWorker() { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            UpdateFilePaginationWorker.DoWork += UpdateFilePaginationWorkerDoWork;
            UpdateFilePaginationWorker.RunWorkerCompleted += UpdateFilePaginationWorkerRunWorkerCompleted;
            UpdateFilePaginationWorker.ProgressChanged += UpdateFilePaginationWorkerProgressChanged;
            #endregion

            // Requires a synchronization context on the current thread, like the field
            // initializer.
            UiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

            // Subscribes before the commands exist. Handlers run on the UI thread, where this
            // constructor is running too.
            SubscribeToEvents();

            #region Command Creation

            // Each command pairs an On method with a Can method. DelegateCommand asks the Can
            // method again only when UpdateCommandStates raises CanExecuteChanged.
            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
            CutCommand = new DelegateCommand(OnCut, CanCut);
            CopyCommand = new DelegateCommand(OnCopy, CanCopy);
            CopyAsLinkCommand = new DelegateCommand(OnCopyAsLink, CanCopyAsLink);
            CopyAttachmentToClipboardCommand = new DelegateCommand(OnCopyAttachmentToClipboard, CanCopyAttachmentToClipboard);

            InsertAsSibblingCommand = new DelegateCommand(OnInsertAsSibbling, CanInsertAsSibbling);
            InsertAsSibblingSyncCopyCommand = new DelegateCommand(OnInsertAsSibblingSyncCopy, CanInsertAsSibblingSyncCopy);
            InsertAsSibblingLinkCommand = new DelegateCommand(OnInsertAsSibblingLink, CanInsertAsSibblingLink);
            InsertAsSibblingHyperlinkCommand = new DelegateCommand(OnInsertAsSibblingHyperlink, CanInsertAsSibblingHyperlink);

            InsertAsChildCommand = new DelegateCommand(OnInsertAsChild, CanInsertAsChild);
            InsertAsChildSyncCopyCommand = new DelegateCommand(OnInsertAsChildSyncCopy, CanInsertAsChildSyncCopy);
            InsertAsChildLinkCommand = new DelegateCommand(OnInsertAsChildLink, CanInsertAsChildLink);
            InsertAsChildHyperlinkCommand = new DelegateCommand(OnInsertAsChildHyperlink, CanInsertAsChildHyperlink);

            RenameCommand = new DelegateCommand(OnRename, CanRename);
            EnableCommand = new DelegateCommand(OnEnable, CanEnable);
            DisableCommand = new DelegateCommand(OnDisable, CanDisable);
            NewNodeCommand = new DelegateCommand(OnNewNode, CanNewNode);
            NewSubNodeCommand = new DelegateCommand(OnNewSubNode, CanNewSubNode);
            NewEmptyListItemCommand = new DelegateCommand(OnNewEmptyListItem, CanNewEmptyListItem);
            NewDocumentListItemCommand = new DelegateCommand(OnNewDocumentListItem, CanNewDocumentListItem);
            UpdateFilePaginationCommand = new DelegateCommand(OnUpdateFilePagination, CanUpdateFilePagination);
            GotoFileSheetCommand = new DelegateCommand(OnGotoFileSheet, CanGotoFileSheet);
            ViewDocumentCommand = new DelegateCommand(OnViewDocument, CanViewDocument);
            OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);
            ManageDocumentCommand = new DelegateCommand(OnManageDocument, CanManageDocument);
            AttachDocumentCommand = new DelegateCommand(OnAttachDocument, CanAttachDocument);
            DeleteAttachmentCommand = new DelegateCommand(OnDeleteAttachment, CanDeleteAttachment);
            DeleteCommand = new DelegateCommand(OnDelete, CanDelete);
            AddRelationColumnCommand = new DelegateCommand(OnAddRelationColumn, CanAddRelationColumn);
            InheritRelationColumnsCommand = new DelegateCommand(OnInheritRelationColumns, CanInheritRelationColumns);
            InheritDownRelationColumnsCommand = new DelegateCommand(OnInheritDownRelationColumns, CanInheritDownRelationColumns);
            DeleteEmptyRelationColumnsCommand = new DelegateCommand(OnRemoveEmptyRelationColumns, CanRemoveEmptyRelationColumns);
            MoveUpCommand = new DelegateCommand(OnMoveUp, CanMoveUp);
            MoveDownCommand = new DelegateCommand(OnMoveDown, CanMoveDown);
            SortAscendingCommand = new DelegateCommand(OnSortAscending, CanSortAscending);
            SortDescendingCommand = new DelegateCommand(OnSortDescending, CanSortDescending);
            ConvertToListItemCommand = new DelegateCommand(OnConvertToListItem, CanConvertToListItem);
            ExportCommand = new DelegateCommand(OnExport, CanExport);
            ImportCommand = new DelegateCommand(OnImport, CanImport);
            ShowSyncCopiesCommand = new DelegateCommand(OnShowSyncCopies, CanShowSyncCopies);
            ShowMasterCommand = new DelegateCommand(OnShowMaster, CanShowMaster);
            // The consistency check and fix commands have no can-execute method, so they are
            // always enabled and are absent from UpdateCommandStates.
            DoConsistencyCheckCommand = new DelegateCommand(OnDoConsistencyCheck);
            FixInconsistenciesCommand = new DelegateCommand(OnFixConsistencyCheck);
            ExpandAllCommand = new DelegateCommand(OnExpandAll, CanExpandAll);
            RefreshCommand = new DelegateCommand(OnRefresh, CanRefresh);
            ShowPropertiesCommand = new DelegateCommand(OnShowProperties, CanShowProperties);
            MaintenanceCommand = new DelegateCommand(OnMaintenance, CanMaintenance);

            EditTagConfigurationCommand = new DelegateCommand(OnEditTagConfiguration, CanEditTagConfiguration);
            NewSubNodeCollectionFolderCommand = new DelegateCommand(OnNewSubNodeCollectionFolder, CanNewSubNodeCollectionFolder);
            NewSubNodeEFileCommand = new DelegateCommand(OnNewSubNodeEFile, CanNewSubNodeEFile);
            NewSubNodeDocumentsCommand = new DelegateCommand(OnNewSubNodeDocuments, CanNewSubNodeDocuments);
            NewSubNodePropertyClassCommand = new DelegateCommand(OnNewSubNodePropertyClass, CanNewSubNodePropertyClass);
            NewSubNodePropertyCommand = new DelegateCommand(OnNewSubNodeProperty, CanNewSubNodeProperty);
            NewSubNodeQueryStructureNodesCommand = new DelegateCommand(OnNewSubNodeQueryStructureNodes, CanNewSubNodeQueryStructureNodes);
            NewSubNodeQueryListItemsCommand = new DelegateCommand(OnNewSubNodeQueryListItems, CanNewSubNodeQueryListItems);
            RefreshQueryResultCommand = new DelegateCommand(OnRefreshQueryResult, CanRefreshQueryResult);
            NewSubNodeBooleanAndCommand = new DelegateCommand(OnNewSubNodeBooleanAnd, CanNewSubNodeBooleanAnd);
            NewSubNodeBooleanOrCommand = new DelegateCommand(OnNewSubNodeBooleanOr, CanNewSubNodeBooleanOr);
            NewSubNodeBooleanNotCommand = new DelegateCommand(OnNewSubNodeBooleanNot, CanNewSubNodeBooleanNot);
            NewSubNodeFilterItemCommand = new DelegateCommand(OnNewSubNodeFilterItem, CanNewSubNodeFilterItem);
            NewSubNodeSortItemCommand = new DelegateCommand(OnNewSubNodeSortItem, CanNewSubNodeSortItem);
            NewSubNodeTemplateSetCommand = new DelegateCommand(OnNewSubNodeTemplateSet, CanNewSubNodeTemplateSet);
            NewSubNodeTextEditorTemplateCommand = new DelegateCommand(OnNewSubNodeTextEditorTemplate, CanNewSubNodeTextEditorTemplate);
            #endregion
        }
        #region Handlers

        private void ItemsValueChanged(NFNode Node)
        {
        }

        /// <summary>
        /// Handles the expand-by-path event. It expands, selects and scrolls to the last node, then
        /// clears any cursor override that the publisher may have set.
        /// </summary>
        private void ExpandByPathAndSelect(IList<Guid> PathTopDown)
        {
            ExpandByPath(PathTopDown, true, true);
            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Private Functions

        /// <summary>
        /// Builds the path of the per-project expansion file, named after the project id with a
        /// .pex extension, in a folder under the user's application data. The folder is created
        /// when missing, so the returned path can always be written.
        /// </summary>
        private string GetExpandedStateFilename()
        {
            string directory = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Elvobex\ProjectConfig");
            if(!ZlpIOHelper.DirectoryExists(directory))
            {
                ZlpIOHelper.CreateDirectory(directory);
            }
            // The project id makes the file unique per project, so each project keeps its own
            // saved expansion.
            return ZlpPathHelper.Combine(directory, MyStructureItemViewModel.Project.Id.ToString() + ".pex");
        }

        /// <summary>
        /// Handles a batch of new structure nodes. The parent is taken from the first node only, so
        /// every node in the batch is expected to share that parent.
        /// </summary>
        private void AddStructureNodes(List<NFStructureNode> StructureNodes)
        {
            // An empty batch returns at once. AsyncHandlerFinished is then never called for it.
            if (!StructureNodes.Any())
            {
                return;
            }
            List<Guid> attachmentsGuids = new List<Guid>();

            // A project id picks a root-level parent. Otherwise the structure parent id picks a
            // structure node as parent. With neither, the nodes are not added to the tree.
            NFTreeNodeViewModel projectNode = null;
            if (StructureNodes.First().ProjectId != null && StructureNodes.First().ProjectId != Guid.Empty)
            {
                projectNode = FindTreeNode(StructureNodes.First().ProjectId.Value, true, false) as NFProjectNodeViewModel;
            }
            else if (StructureNodes.First().StructureNodeParentId != null && StructureNodes.First().StructureNodeParentId != Guid.Empty)
            {
                projectNode = FindTreeNode(StructureNodes.First().StructureNodeParentId.Value, true, false) as NFStructureNodeNodeViewModel;
            }
            if (projectNode != null)
            {
                // Lets the project manager know about the nodes before they are added to the tree,
                // because the node view models work against that manager.
                Project.EnsureNodes(StructureNodes);

                NFTreeNodeViewModel lastDisplayedChild = null;
                // Iterates over a copy, so changes to the passed list during AddChildNode cannot
                // break the loop.
                foreach (NFStructureNode node in StructureNodes.ToList())
                {
                    // Nodes that are new or changed, meaning any state other than Unchanged, are
                    // passed as such. A null return means the node was not shown, and no create
                    // action is recorded for it.
                    NFTreeNodeViewModel vmNode = projectNode.AddChildNode(node, false, false, node.State != NFEntityState.Unchanged, null, false, false, true);
                    if (vmNode != null)
                    {
                        lastDisplayedChild = vmNode;
                        CommandManager.AddCreateAction(MyStructureItemViewModel, node, projectNode.GetNode());
                    }

                    // Attachment ids are gathered for every node, shown or not, but they are
                    // published only when at least one node was displayed.
                    foreach (NFAttachment attachment in node.Attachments)
                    {
                        attachmentsGuids.Add(attachment.DocumentId);
                    }
                }
                // Everything below, including the attachment refresh and the view refresh, is
                // skipped when no node ended up displayed.
                if (lastDisplayedChild != null)
                {
                    // Collapses and re-expands the parent so that its expansion state is set
                    // afresh after the children were added.
                    projectNode.IsExpanded = false;
                    projectNode.IsExpanded = true;
                    // GetGuidPathToRoot lists ids bottom-up, so the reverse turns it into the
                    // top-down order that ExpandByPath walks. The last argument of ExpandByPath
                    // stops it from selecting, so only the last added child is scrolled to.
                    List<Guid> path = projectNode.GetGuidPathToRoot(null, true).Reverse().ToList();
                    ExpandByPath(path, false, false);
                    View.BringIntoView(lastDisplayedChild);
                    if (attachmentsGuids.Count > 0)
                    {
                        EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentsGuids.ToArray());
                    }
                    View.Refresh();
                }
            }
            // Signals completion to the service on every path that gets past the empty-batch
            // check, even when no parent was found.
            InfrastructureClientService.AsyncHandlerFinished();
        }

        /// <summary>
        /// Handles a single new structure node. It adds the node to the tree, joins it to an
        /// existing sync group if needed, and refreshes its attachments.
        /// </summary>
        private void AddStructureNode(NFStructureNode StructureNode)
        {
            NFStructureNode linkedNode = null;
            // For a link, the linked-to node is looked up so that AddChildNode can build the link
            // row. It stays null when the controller does not find it.
            if (StructureNode.IsLink)
            {
                linkedNode = ProjectController.FindNode(StructureNode.LinkedToId, false) as NFStructureNode;
            }

            NFTreeNodeViewModel projectNode = null;
            // The parent is chosen the same way as in AddStructureNodes: a project id first, then
            // the structure parent id.
            if (StructureNode.ProjectId != null && StructureNode.ProjectId != Guid.Empty)
            {
                projectNode = FindTreeNode(StructureNode.ProjectId.Value, true, false) as NFProjectNodeViewModel;
            }
            else if (StructureNode.StructureNodeParentId != null && StructureNode.StructureNodeParentId != Guid.Empty)
            {
                projectNode = FindTreeNode(StructureNode.StructureNodeParentId.Value, true, false) as NFStructureNodeNodeViewModel;
            }
            if (projectNode != null)
            {
                // Registers the node in the project manager before the tree adds it, whatever the
                // result of AddChildNode.
                MyStructureItemViewModel.ProjectManager.AddExistingStructureNode(StructureNode);

                // A non-empty first tag class and a state other than Unchanged are passed as
                // flags. The sync and attachment steps run only when a child view model was
                // actually created.
                if (projectNode.AddChildNode(StructureNode, true, StructureNode.TagClass1.IsNotNullOrWhiteSpace(), StructureNode.State != NFEntityState.Unchanged, linkedNode, false, true, false) != null)
                {
                    CommandManager.AddCreateAction(MyStructureItemViewModel, StructureNode, projectNode.GetNode());
                    #region Update SyncCopies

                    // Only a non-link node that carries a sync group takes part. Links share the
                    // master's data, so they are not joined to a group.
                    if (StructureNode.SyncGroup != Guid.Empty && !StructureNode.IsLink)
                    {
                        // When the group is not yet in the sync-copy map, the node has just become
                        // the second member. The remaining steps then bring its partner into the
                        // map as well.
                        if(!ProjectController.SyncGroupExists(MyStructureItemViewModel, StructureNode.SyncGroup))
                        {
                            // Guid.Empty means no partner is known, and nothing more is done for
                            // the sync group.
                            Guid syncPartnerGuid = ProjectController.GetLastSyncPartnerGuid(MyStructureItemViewModel, StructureNode.SyncGroup);
                            if(syncPartnerGuid != Guid.Empty)
                            {
                                // The partner is looked up in the loaded tree first, then in the
                                // project manager, and finally fetched from the repository as a
                                // list item.
                                NFNode syncPartner = ProjectController.FindNode(syncPartnerGuid, false);
                                if (syncPartner == null)
                                {
                                    syncPartner = MyStructureItemViewModel.ProjectManager.FindStructureNodeById(syncPartnerGuid);
                                    if (syncPartner == null)
                                    {
                                        // nicht geladen
                                        syncPartner = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, syncPartnerGuid, false, false, false, false, false, false);
                                    }
                                }

                                // Both ids are added under the group, so each side can later find
                                // the other through the map.
                                if(syncPartner != null)
                                {
                                    ProjectController.AddToSyncCopyMap(MyStructureItemViewModel, StructureNode.SyncGroup, syncPartnerGuid);
                                    ProjectController.AddToSyncCopyMap(MyStructureItemViewModel, StructureNode.SyncGroup, StructureNode.Id);

                                    // The partner gets the same group id. It is then marked
                                    // Modified and saved with its refreshed sync copies, so the
                                    // repository records the pairing.
                                    syncPartner.SyncGroup = StructureNode.SyncGroup;
                                    if (syncPartner is NFStructureNode partner)
                                    {
                                        var partnerNode = FindTreeNode(partner.Id, true, false);
                                        if (partnerNode != null)
                                        {
                                            // The refresh is queued with BeginInvoke on the UI
                                            // dispatcher. It therefore runs after this handler
                                            // returns, not immediately.
                                            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { partnerNode.Refresh(); }));
                                        }
                                        partner.NotifyPropertyChanged("Category");
                                        partner.State = NFEntityState.Modified;
                                        // The loaded sync copies are collected before saving and
                                        // handed to SaveStructureNode together with the partner.
                                        var syncCopies = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, partner);

                                        RepositoryService.SaveStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                                            partner, false, syncCopies, true, true);
                                    }
                                    else if (syncPartner is NFListItem listItem)
                                    {
                                        // A list item partner gets the same treatment, but there
                                        // is no tree row to refresh for it.
                                        listItem.NotifyPropertyChanged("Category");
                                        listItem.State = NFEntityState.Modified;
                                        var syncCopies = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, syncPartner);

                                        RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                                    listItem, false, syncCopies, true, true);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Update PaginationReferences

                    // Publishes the document ids of the new node's attachments, if there are any,
                    // so that views showing those documents can reload.
                    List<Guid> attachmentsGuids = new List<Guid>();
                    foreach (NFAttachment attachment in StructureNode.Attachments)
                    {
                        attachmentsGuids.Add(attachment.DocumentId);
                    }
                    if (attachmentsGuids.Count > 0)
                    {
                        EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentsGuids.ToArray());
                    }
                    #endregion
                }
            }
            // Both completion signals and the view refresh run on every path, even when no parent
            // view model was found.
            CommandManager.AsyncHandlerFinished();
            InfrastructureClientService.AsyncHandlerFinished();
            View.Refresh();
        }

        public void UpdateHyperlinkPathPart(string orgPath, string newPath)
        {
            var orgPathEncoded = orgPath.Replace("\\", "///");
            var newPathEncoded = newPath.Replace("\\", "///");
            foreach (NFStructureNode node in GetAllHyperlinkNodes())
            {
                // Only hyperlinks that contain the encoded old path are touched. The replacement
                // itself is done by NFHyperlinkTools.
                if(node.Hyperlink.Contains(orgPathEncoded))
                {
                    node.Hyperlink = NFHyperlinkTools.ReplacePathInHyperlink(node.Hyperlink, orgPathEncoded, newPathEncoded);
                }
            }
        }

        /// <summary>
        /// Removes a node's view model, all link rows to it and all its descendants. It also
        /// dissolves the node's sync pairing. It calls itself for every link and child.
        /// </summary>
        public void DeleteStructureNode(NFStructureNode StructureNode)
        {
            // The first lookup may return a link row for the id. In that case it is looked up
            // again with OnlyMasterNode set, so that the master row gets deleted.
            NFStructureNodeNodeViewModel structureNode = FindTreeNode(StructureNode.Id, false, false) as NFStructureNodeNodeViewModel;
            if (structureNode != null && structureNode.GetNode().Id == StructureNode.Id && structureNode.IsLink)
            {
                structureNode = FindTreeNode(StructureNode.Id, true, false) as NFStructureNodeNodeViewModel;
            }
            if (structureNode != null)
            {
                // Only a master row carries links and children. A link row is removed on its own.
                if (!structureNode.IsLink)
                {
                    // FindTreeNodes returns every view model registered under this node's id. The
                    // link rows among them are deleted first, each through its own link node.
                    var nodes = FindTreeNodes(new List<NFNode>() { StructureNode });
                    var linkedNodes = nodes.Where(node => node.IsLink).ToList();
                    foreach (var link in linkedNodes)
                    {
                        DeleteStructureNode(link.LinkNode as NFStructureNode);
                    }
                    // A node whose children were never loaded still holds a dummy child. Its real
                    // children are loaded first, so the recursion can reach them.
                    if (structureNode.HasDummyChild)
                    {
                        structureNode.LoadAndAddChildren();
                    }
                    // Iterates over a copy of Children, because each recursive call removes a
                    // child from that collection.
                    foreach (NFTreeNodeViewModel subNode in structureNode.Children.ToList())
                    {
                        if (subNode.IsLink)
                        {
                            DeleteStructureNode(subNode.LinkNode as NFStructureNode);
                        }
                        else
                        {
                            DeleteStructureNode(subNode.GetNode() as NFStructureNode);
                        }
                    }
                }
                // The node view model's own delete runs after all its links and descendants have
                // been handled.
                structureNode.OnDelete();
                // With selection events on, the selection moves to the parent. OnDelete turns them
                // off and selects a node once at the end.
                if(SelectionEvents)
                {
                    structureNode.IsSelected = false;
                    structureNode.Parent.IsSelected = true;
                }
                // Update others, if necessary
                if (StructureNode.SyncGroup != Guid.Empty && !structureNode.IsLink)
                {
                    // Removing this id from the sync-copy map returns the remaining partner, if
                    // any. Guid.Empty means the group had no other member.
                    var syncPartnerGuid = ProjectController.RemoveFromSyncCopyMap(MyStructureItemViewModel, StructureNode.SyncGroup, StructureNode.Id);
                    if (syncPartnerGuid != Guid.Empty)
                    {
                        NFNode syncPartner = ProjectController.FindNode(syncPartnerGuid, false);
                        if (syncPartner == null)
                        {
                            syncPartner = MyStructureItemViewModel.ProjectManager.FindStructureNodeById(syncPartnerGuid);
                            if (syncPartner == null)
                            {
                                // nicht geladen
                                syncPartner = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, syncPartnerGuid, false, false, false, false, false, false);
                            }
                        }
                        if (syncPartner != null)
                        {
                            // The partner leaves the group. All of its tree rows are refreshed on
                            // the UI dispatcher, and it is saved as Modified together with its
                            // refreshed sync copies.
                            syncPartner.SyncGroup = Guid.Empty;
                            if (syncPartner is NFStructureNode partner)
                            {
                                var nodesForFind = new List<NFNode> { partner };
                                foreach (var FoundTreeNode in FindTreeNodes(nodesForFind))
                                {
                                    InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => { FoundTreeNode.Refresh(); }));
                                }
                                partner.NotifyPropertyChanged("Category");
                                partner.State = NFEntityState.Modified;
                                var syncCopies = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, partner);

                                RepositoryService.SaveStructureNode(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                                    partner, false, syncCopies, true, true);
                            }
                            else if (syncPartner is NFListItem listItem)
                            {
                                listItem.NotifyPropertyChanged("Category");
                                listItem.State = NFEntityState.Modified;

                                var syncCopies = ProjectController.RefreshLoadedSyncCopies(MyStructureItemViewModel, syncPartner);

                                RepositoryService.SaveListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                                    listItem, false, syncCopies, true, true);
                            }
                        }
                    }
                }
            }
            // Signals completion even when the view model was not found. Because of the recursion,
            // this runs once per deleted node.
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Adds an attachment to the structure node it names, saves the node and publishes the
        /// attachment and relation-view refresh events.
        /// </summary>
        private void AddStructureNodeAttachment(NFAttachment Attachment)
        {
            // An attachment without a structure node id belongs elsewhere. It returns before
            // AsyncHandlerFinished is called.
            if (!Attachment.StructureNodeId.HasValue)
            {
                return;
            }

            NFTreeNodeViewModel foundTreeNode = FindTreeNode(Attachment.StructureNodeId != null ? Attachment.StructureNodeId.Value : Guid.Empty, true, false);
            if (foundTreeNode != null)
            {
                List<Guid> attachmentGuids = new List<Guid>();
                attachmentGuids.Add(Attachment.DocumentId);

                // AddAttachment returns the node it changed. A null or non-structure result skips
                // saving and both events.
                NFStructureNode foundNode = foundTreeNode.AddAttachment(foundTreeNode, Attachment) as NFStructureNode;
                if (foundNode != null)
                {
                    // Saves the node before the refresh events, so that listeners reading from the
                    // repository see the new attachment.
                    foundTreeNode.Save(true);

                    EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentGuids.ToArray());
                    EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(foundNode);
                }
            }
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Mirror image of AddStructureNodeAttachment for removal.
        /// </summary>
        private void DeleteStructureNodeAttachment(NFAttachment Attachment)
        {
            if (!Attachment.StructureNodeId.HasValue)
            {
                return;
            }

            NFTreeNodeViewModel foundTreeNode = FindTreeNode(Attachment.StructureNodeId != null ? Attachment.StructureNodeId.Value : Guid.Empty, true, false);
            if (foundTreeNode != null)
            {
                List<Guid> attachmentGuids = new List<Guid>();

                // The passed list starts empty and is filled by DeleteAttachment with the ids it
                // removed. The attachment refresh is published only when the list is not empty.
                NFStructureNode foundNode = foundTreeNode.DeleteAttachment(foundTreeNode, attachmentGuids) as NFStructureNode;
                if (foundNode != null)
                {
                    foundTreeNode.Save(true);

                    if (attachmentGuids.Any())
                    {
                        EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(attachmentGuids.ToArray());
                    }
                    EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Publish(foundNode);
                }
            }
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Handles a cut event. Nodes[0] is the cut node. Its master row is removed from its parent
        /// and kept for the paste event that follows.
        /// </summary>
        private void CutStructureNode(NFNode[] Nodes)
        {
            NFStructureNodeNodeViewModel structureNode = FindTreeNode(Nodes[0].Id, false, false) as NFStructureNodeNodeViewModel;
            if (structureNode != null)
            {
                // Stores the removed view model so that PasteStructureNode can re-insert the same
                // instance.
                _CutNodeViewModel = structureNode;
                structureNode.Parent.RemoveChild(structureNode, true);
            }
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Handles the paste event. Nodes[0] carries the pasted node's target SortIndex, and
        /// Nodes[1] is the new parent, either a project or a structure node.
        /// </summary>
        private void PasteStructureNode(NFNode[] Nodes)
        {
            NFTreeNodeViewModel newParent = null;
            // Any other type of parent leaves newParent null, and the paste does nothing apart
            // from signalling completion.
            if (Nodes[1] is NFProject)
            {
                newParent = FindTreeNode(Nodes[1].Id, true, false) as NFProjectNodeViewModel;
            }
            else if (Nodes[1] is NFStructureNode)
            {
                newParent = FindTreeNode(Nodes[1].Id, true, false) as NFStructureNodeNodeViewModel;
            }
            if (newParent != null && _CutNodeViewModel != null)
            {
                _CutNodeViewModel.GetNode().State = NFEntityState.Modified;
                // SortIndex is 1-based. It is placed before the child now at that position. For
                // example, SortIndex 2 under four children inserts before Children[1]. Larger
                // values append at the end.
                if (Nodes[0].SortIndex <= newParent.Children.Count)
                {
                    newParent.AddChild(_CutNodeViewModel, newParent.Children[Nodes[0].SortIndex - 1], true, true);
                }
                else
                {
                    newParent.AddChild(_CutNodeViewModel, null, false, true);
                }
                // Clears the stored view model so that a second paste event cannot insert it
                // again.
                _CutNodeViewModel = null;
            }
            CommandManager.AsyncHandlerFinished();
        }

        //Selection by other projects
        //===========================

        private void TriggerStructureNodeSelection(Guid StructureNodeGuid)
        {
            // Looks up any row for the id, master or link, and makes it the only selected node. An
            // unknown id changes nothing.
            NFStructureNodeNodeViewModel node = FindTreeNode(StructureNodeGuid, false, false) as NFStructureNodeNodeViewModel;
            if (node != null)
            {
                UnselectAll();
                node.IsSelected = true;
            }
        }

        /// <summary>
        /// Reloads a node from scratch. It resets the row, reloads every loaded row with the same
        /// node as its parent, then expands, refreshes and selects it as the only selection.
        /// </summary>
        private void ReloadStructureNode(Guid StructureNodeGuid)
        {
            NFTreeNodeViewModel node = FindTreeNode(StructureNodeGuid, false, false);
            if (node != null)
            {
                node.Reset();
                // The parent is passed, so every other loaded row of that parent's node is
                // reloaded too.
                ReloadLinkedNodes(node.Parent);
                UnselectAll();
                node.IsExpanded = true;
                node.Refresh();
                node.IsSelected = true;
            }

            CommandManager.AsyncHandlerFinished();

        }

        /// <summary>
        /// Expands each child whose id is in the list and descends only into those children. A
        /// listed node below a collapsed ancestor is therefore never reached.
        /// </summary>
        private void ExpandRecursive(NFTreeNodeViewModel ParentTreeNode, IList<Guid> GuidList)
        {
            foreach (NFTreeNodeViewModel childNode in ParentTreeNode.Children)
            {
                if (GuidList.Contains(childNode.GetNode().Id))
                {
                    childNode.IsExpanded = true;
                    ExpandRecursive(childNode, GuidList);
                }
            }
        }

        /// <summary>
        /// Attach mode makes the nodes checkable and refreshes the view, so that check boxes appear
        /// or disappear.
        /// </summary>
        private void AttachModeActivated(bool Activated)
        {
            IsNodesCheckable = Activated;
            View.Refresh();
        }

        /// <summary>
        /// Subscribed on a background thread. It only requests cancellation, which takes effect
        /// when DoWork next polls CancellationPending. The argument is not used.
        /// </summary>
        private void AbortAllBackgroundOperations(bool AbortImmediate)
        {
            if (UpdateFilePaginationWorker.IsBusy)
            {
                UpdateFilePaginationWorker.CancelAsync();
            }
        }

        /// <summary>
        /// Background operations change what can run, so both the start and the end event re-query
        /// the commands. The text argument is not used.
        /// </summary>
        private void BackgroundOperationStarted(string Text)
        {
            UpdateCommandStates();
        }

        private void BackgroundOperationEnded(string Text)
        {
            UpdateCommandStates();
        }

        /// <summary>
        /// Reacts only when the attachment process worked on structure nodes. It then refreshes the
        /// commands and asks for the current list items to be reloaded.
        /// </summary>
        private void AttachmentProcessFinished(bool AsStructureNode)
        {
            if (AsStructureNode)
            {
                UpdateCommandStates();
                EventAggregator.GetEvent<NFReloadCurrentListItemsEvent>().Publish(null);
            }
        }
        #endregion

        #region Functions / Events

        private void OnNotImplemented()
        {
            SelectedNodeViewModel.OnNotImplemented();
        }

        private bool CanNotImplemented()
        {
            return true;
        }

        /// <summary>
        /// Most execute methods below forward to the selected node view model. The matching Can
        /// method returns false when no node is selected, so a command cannot run without one.
        /// </summary>
        private void OnCut()
        {
            SelectedNodeViewModel.OnCut();
        }

        /// <summary>
        /// The pattern is the same for every Can method: null selection means false, otherwise the
        /// node view model decides.
        /// </summary>
        private bool CanCut()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanCut();
        }

        private void OnCopy()
        {
            SelectedNodeViewModel.OnCopy();
        }

        private bool CanCopy()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanCopy();
        }

        private void OnCopyAsLink()
        {
            SelectedNodeViewModel.OnCopyAsLink();
        }

        /// <summary>
        /// The licence check runs first, so without that licence the entry stays disabled, whatever
        /// is selected.
        /// </summary>
        private bool CanCopyAsLink()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanCopyAsLink();
        }

        private void OnCopyAttachmentToClipboard()
        {
            SelectedNodeViewModel.OnCopyAttachmentToClipboard();
        }

        private bool CanCopyAttachmentToClipboard()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanCopyAttachmentToClipboard();
        }

        /// <summary>
        /// The multi-selection is cleared before the selected node inserts, so that only the
        /// inserted result is selected afterwards.
        /// </summary>
        private void OnInsertAsSibbling()
        {
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsSibbling();
        }

        private bool CanInsertAsSibbling()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInsertAsSibbling();
        }

        private void OnInsertAsSibblingSyncCopy()
        {
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsSibblingSyncCopy();
        }

        /// <summary>
        /// Sync copies need the licence in both insert positions, sibling and child.
        /// </summary>
        private bool CanInsertAsSibblingSyncCopy()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInsertAsSibblingSyncCopy();
        }

        /// <summary>
        /// CanInsertAsSibblingLink checks only the licence. The node's own test therefore runs here
        /// at execution, and a refused insert shows an error box instead of being disabled.
        /// </summary>
        private void OnInsertAsSibblingLink()
        {
            if (SelectedNodeViewModel == null || !SelectedNodeViewModel.CanInsertAsSibblingLink())
            {
                InfrastructureClientService.ShowMessageBox("Aufgrund von Rekursionen ist das Einfügen einer Verknüpfung an dieser Stelle nicht möglich!",
                    "Einfügen nicht möglich", NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Error);
                return;
            }
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsSibblingLink();
        }

        /// <summary>
        /// Checks only the licence. The node-level check is done in OnInsertAsSibblingLink.
        /// </summary>
        private bool CanInsertAsSibblingLink()
        {
            return InfrastructureClientService.LicenseManager;
        }

        private void OnInsertAsSibblingHyperlink()
        {
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsSibblingHyperlink();
        }

        /// <summary>
        /// Hyperlink insertion is gated by the licence and then by the node view model.
        /// </summary>
        private bool CanInsertAsSibblingHyperlink()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInsertAsSibblingHyperlink();
        }

        private void OnInsertAsChild()
        {
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsChild();
        }

        private bool CanInsertAsChild()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInsertAsChild();
        }

        private void OnInsertAsChildSyncCopy()
        {
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsChildSyncCopy();
        }

        private bool CanInsertAsChildSyncCopy()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInsertAsChildSyncCopy();
        }

        /// <summary>
        /// Works like OnInsertAsSibblingLink: the node's recursion check runs at execution, and a
        /// failure shows the same error box without inserting.
        /// </summary>
        private void OnInsertAsChildLink()
        {
            if (SelectedNodeViewModel == null || !SelectedNodeViewModel.CanInsertAsChildLink())
            {
                InfrastructureClientService.ShowMessageBox("Aufgrund von Rekursionen ist das Einfügen einer Verknüpfung an dieser Stelle nicht möglich!",
                    "Einfügen nicht möglich", NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Error);
                return;
            }
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsChildLink();
        }

        /// <summary>
        /// Checks only the licence, like its sibling counterpart.
        /// </summary>
        private bool CanInsertAsChildLink()
        {
            return InfrastructureClientService.LicenseManager;
        }

        private void OnInsertAsChildHyperlink()
        {
            UnselectAll();
            SelectedNodeViewModel.OnInsertAsChildHyperlink();
        }

        private bool CanInsertAsChildHyperlink()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInsertAsChildHyperlink();
        }

        private void OnRename()
        {
            SelectedNodeViewModel.OnRename();
        }

        private bool CanRename()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanRename();
        }

        private void OnEnable()
        {
            SelectedNodeViewModel.OnEnable();
        }

        private bool CanEnable()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanEnable();
        }

        private void OnDisable()
        {
            SelectedNodeViewModel.OnDisable();
        }

        private bool CanDisable()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanDisable();
        }

        /// <summary>
        /// Clears the multi-selection before creating a node, like the insert commands. Creating a
        /// list item below does not clear it.
        /// </summary>
        private void OnNewNode()
        {
            UnselectAll();
            SelectedNodeViewModel.OnNewNode();
        }

        private bool CanNewNode()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewNode();
        }

        private void OnNewSubNode()
        {
            UnselectAll();
            SelectedNodeViewModel.OnNewSubNode();
        }

        private bool CanNewSubNode()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNode();
        }

        private void OnNewEmptyListItem()
        {
            SelectedNodeViewModel.OnNewEmptyListItem();
        }

        private bool CanNewEmptyListItem()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewEmptyListItem();
        }

        private void OnNewDocumentListItem()
        {
            SelectedNodeViewModel.OnNewDocumentListItem();
        }

        private bool CanNewDocumentListItem()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewDocumentListItem();
        }

        /// <summary>
        /// Forwards to the node view model. The pagination work itself runs in
        /// UpdateFilePaginationWorker, whose handlers are defined at the end of this class.
        /// </summary>
        private void OnUpdateFilePagination()
        {
            SelectedNodeViewModel.OnUpdateFilePagination();
        }

        private bool CanUpdateFilePagination()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanUpdateFilePagination();
        }

        private void OnGotoFileSheet()
        {
            SelectedNodeViewModel.OnGotoFileSheet();
        }

        private bool CanGotoFileSheet()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanGotoFileSheet();
        }

        private void OnViewDocument()
        {
            SelectedNodeViewModel.OnViewDocument();
        }

        private bool CanViewDocument()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanViewDocument();
        }

        private void OnOpenDocument()
        {
            SelectedNodeViewModel.OnOpenDocument();
        }

        private bool CanOpenDocument()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanOpenDocument();
        }

        public void OnManageDocument()
        {
            SelectedNodeViewModel.OnManageDocument();
        }

        /// <summary>
        /// Public, unlike most Can methods, and gated by the licence before the node view model is
        /// asked.
        /// </summary>
        public bool CanManageDocument()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanManageDocument();
        }

        private void OnAttachDocument()
        {
            SelectedNodeViewModel.OnAttachDocument();
        }

        private bool CanAttachDocument()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanAttachDocument();
        }

        public void OnDeleteAttachment()
        {
            SelectedNodeViewModel.OnDeleteAttachment();
        }

        public bool CanDeleteAttachment()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanDeleteAttachment();
        }

        /// <summary>
        /// Deletes every selected structure node after a confirmation. It clears the clipboard if
        /// it holds any of them, renumbers the remaining siblings and saves them, all inside one
        /// edit group.
        /// </summary>
        private void OnDelete()
        {
            string WarningText = "";
            // One selected node gets a message with its title, worded differently for a link.
            // Several selected nodes get a message with their count.
            if (SelectedNodes.Count == 1)
            {
                if(SelectedNodes[0].IsLink)
                {
                    WarningText = String.Format(Localizer.GetString("Manager.Module.Project", "ConfirmDeleteSingleStructureNodeLink", "", ""), 
                                                            SelectedNodes[0].GetNode().Title);
                }
                else
                {
                    WarningText = String.Format(Localizer.GetString("Manager.Module.Project", "ConfirmDeleteSingleStructureNode", "", ""), 
                                                            SelectedNodes[0].GetNode().Title);
                }
            }
            else
            {
                WarningText = String.Format(Localizer.GetString("Manager.Module.Project", "ConfirmDeleteStructureNodes", "", ""),
                                                SelectedNodes.Count.ToString());
            }
            // The box is opened with Yes as its preset result. Any answer other than Yes ends the
            // method before anything changes.
            if (InfrastructureClientService.ShowMessageBox(WarningText, Localizer.GetString("Manager.Module.Project", "ConfirmDeleteTitle", "", ""),
                NFMessageBoxButton.YesNo, Elvobex.Common.NFMessageBoxImage.Exclamation, Elvobex.Common.NFMessageBoxResult.Yes) != Elvobex.Common.NFMessageBoxResult.Yes)
            {
                // Abort
                return;
            }

            try
            {
                // Clears the clipboard when it holds any selected node or a node that a selected
                // link points to, so a later paste cannot bring back a deleted node.
                NFClipboardDataFormat clipboardData = CutCopyPasteManager.GetClipboardDataForStructureNodes();
                if (clipboardData != null)
                {
                    IList<Guid> list = clipboardData.SourceNodeGuidList;
                    foreach (Guid guid in list)
                    {
                        if (SelectedNodes.Any(node => node.Identity == guid.ToString() || (node.IsLink && node.LinkNode.Id == guid)))
                        {
                            CutCopyPasteManager.ClearClipboard();
                            break;
                        }
                    }
                }

                // Also clears the clipboard when it holds list items, or list item links, that
                // belong to the first relation column of a selected non-link node.
                clipboardData = CutCopyPasteManager.GetClipboardDataForListItems();
                if (clipboardData != null)
                {
                    IList<Guid> list = clipboardData.SourceNodeGuidList;
                    foreach (Guid guid in list)
                    {
                        foreach (NFTreeNodeViewModel node in SelectedNodes)
                        {
                            if (!node.IsLink)
                            {
                                NFStructureNode structureNode = (NFStructureNode)node.GetNode();
                                if (structureNode.RelationColumns.Count > 0)
                                {
                                    // The break leaves only the inner loop. The outer loop keeps
                                    // checking, and may clear the clipboard again.
                                    if (structureNode.RelationColumns[0].ListItems.Any(item => item.Id == guid || (item.IsLink && item.LinkedToId == guid)))
                                    {
                                        CutCopyPasteManager.ClearClipboard();
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                // The parent of the first selected node is remembered before deletion, because it
                // gets the final selection and its children are renumbered.
                NFTreeNodeViewModel NewSelectedNode = SelectedNodes[0].Parent;
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

                // Selection events stay off while nodes are removed, so that each deletion does
                // not move the selection. The finally block turns them back on even if an
                // exception is thrown.
                SelectionEvents = false;
                // Brackets all deletions and the renumbering into one command manager group.
                CommandManager.AddEditGroupStart(MyStructureItemViewModel);

                // Orders the selection with NFTreeNodeViewModelSortIndexComparer. The reverse loop
                // then deletes from the highest index down.
                var structureNodesToDelete = new SortedSet<NFTreeNodeViewModel>(SelectedNodes, new NFTreeNodeViewModelSortIndexComparer());
                foreach (var node in structureNodesToDelete.Reverse())
                {
                    if (node.GetNode().DomainObjectType == (int)NFDomainObjectType.StructureNode)
                    {
                        NFStructureNode nodeToDelete = null;
                        // A link row is deleted through its link node, so the link itself is
                        // removed and its target stays.
                        if (node.IsLink)
                        {
                            nodeToDelete = node.LinkNode as NFStructureNode;
                        }
                        else
                        {
                            nodeToDelete = node.GetNode() as NFStructureNode;
                        }
                        DeleteStructureNode(nodeToDelete);
                    }
                }

                SelectionEvents = true;

                // The deleted rows are gone from the tree, so the multi-selection is emptied
                // before the parent is selected.
                SelectedNodes.Clear();
                
                NewSelectedNode.IsSelected = true;

                // Re-Sort all node after deletion of all other nodes to avoid errors
                var sortedStructureNodes = new List<NFStructureNode>();
                // Gives the remaining children consecutive indices starting at 1. For example,
                // siblings left at 1, 3 and 4 become 1, 2 and 3.
                int i = 1;
                foreach (NFTreeNodeViewModel structureNode in NewSelectedNode.Children)
                {
                    NFStructureNode node = null;
                    if (structureNode.IsLink)
                    {
                        node = structureNode.LinkNode as NFStructureNode;
                    }
                    else
                    {
                        node = structureNode.GetNode() as NFStructureNode;
                    }
                    // A node that appears twice, once directly and once through a link row, is
                    // numbered and saved only once.
                    if (node != null && !sortedStructureNodes.Contains(node))
                    {
                        node.SortIndex = i;
                        sortedStructureNodes.Add(node);
                        i++;
                    }
                }
                // Saves the renumbered siblings in one call. Nothing is saved when the parent has
                // no children left.
                if (sortedStructureNodes.Count > 0)
                {
                    RepositoryService.SaveStructureNodes(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                        MyStructureItemViewModel.Project.Id, sortedStructureNodes, true, true);
                }
                // Closes the group and resets the wait cursor. If an exception is thrown before
                // this point, both steps are skipped.
                CommandManager.AddEditGroupEnd(MyStructureItemViewModel);
                Mouse.OverrideCursor = null;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // Restores selection events on every exit path, including after an exception.
                SelectionEvents = true;
            }
        }

        /// <summary>
        /// Asks only the single selected node, although OnDelete then works on the whole
        /// multi-selection.
        /// </summary>
        private bool CanDelete()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanDelete();
        }
        private void OnAddRelationColumn()
        {
            SelectedNodeViewModel.OnAddRelationColumn();
        }

        /// <summary>
        /// The relation column commands are all licence-gated before the node view model is asked.
        /// </summary>
        private bool CanAddRelationColumn()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanAddRelationColumn();
        }

        private void OnInheritRelationColumns()
        {
            SelectedNodeViewModel.OnInheritRelationColumns();
        }

        private bool CanInheritRelationColumns()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInheritRelationColumns();
        }

        private void OnInheritDownRelationColumns()
        {
            SelectedNodeViewModel.OnInheritDownRelationColumns();
        }

        private bool CanInheritDownRelationColumns()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanInheritDownRelationColumns();
        }

        private void OnRemoveEmptyRelationColumns()
        {
            SelectedNodeViewModel.OnRemoveEmptyRelationColumns();
        }

        private bool CanRemoveEmptyRelationColumns()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanRemoveEmptyRelationColumns();
        }

        private void OnMoveUp()
        {
            SelectedNodeViewModel.OnMoveUp();
        }

        private bool CanMoveUp()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanMoveUp();
        }

        private void OnMoveDown()
        {
            SelectedNodeViewModel.OnMoveDown();
        }

        private bool CanMoveDown()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanMoveDown();
        }

        private void OnSortAscending()
        {
            SelectedNodeViewModel.OnSortAscending();
        }

        private bool CanSortAscending()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanSortAscending();
        }

        private void OnSortDescending()
        {
            SelectedNodeViewModel.OnSortDescending();
        }

        private bool CanSortDescending()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanSortDescending();
        }

        private void OnConvertToListItem()
        {
            SelectedNodeViewModel.OnConvertToListItem();
        }


        private bool CanConvertToListItem()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanConvertToListItem();
        }


        private void OnExport()
        {
            SelectedNodeViewModel.OnExport();
        }

        private bool CanExport()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanExport();
        }

        private void OnImport()
        {
            SelectedNodeViewModel.OnImport();
        }

        private bool CanImport()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanImport();
        }

        private void OnShowSyncCopies()
        {
            SelectedNodeViewModel.OnShowSyncCopies();
        }

        private bool CanShowSyncCopies()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanShowSyncCopies();
        }

        /// <summary>
        /// Opens the master of the selected link. The current repository id is stamped on the node
        /// first, so the lookup service knows where to search.
        /// </summary>
        private void OnShowMaster()
        {
            SelectedNodeViewModel.GetNode().MyRepositoryId = MyStructureItemViewModel.Repository.Id;
            InfrastructureClientService.FindAndSelectNode(SelectedNodeViewModel.GetNode(), false);
        }

        /// <summary>
        /// Runs a read-only consistency check over the view model, orphaned database nodes and
        /// database sort order, with a wait cursor shown meanwhile.
        /// </summary>
        private void OnDoConsistencyCheck()
        {
            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
            try
            {
                ProjectConsistencyChecker checker = new ProjectConsistencyChecker(this);
                // The three option flags are combined so that one Check call covers all three
                // areas.
                checker.Check(ConsistencyCheckOptons.ViewModel | ConsistencyCheckOptons.DbOrphanedNodes | ConsistencyCheckOptons.DbSortOrder);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        private void OnFixConsistencyCheck()
        {
            // Opens the repair dialog modally with this view model, so it can inspect the tree.
            NFFixProjectConsistency dlg = new NFFixProjectConsistency(this);
            dlg.ShowDialog();

            System.Windows.Forms.Cursor oldCursor = System.Windows.Forms.Cursor.Current;
            try
            {
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = oldCursor;
            }
        }

        /// <summary>
        /// Licence-gated. Beyond that it needs only a selected link, and does not ask the node view
        /// model.
        /// </summary>
        private bool CanShowMaster()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.IsLink;
        }

        private void OnExpandAll()
        {
            SelectedNodeViewModel.OnExpandAll();
        }

        private bool CanExpandAll()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanExpandAll();
        }

        private void OnRefresh()
        {
            SelectedNodeViewModel.OnRefresh();
        }

        private bool CanRefresh()
        {
            if (!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanRefresh();
        }

        private void OnShowProperties()
        {
            SelectedNodeViewModel.OnShowProperties();
        }

        private bool CanShowProperties()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanShowProperties();
        }

        private void OnMaintenance()
        {
            SelectedNodeViewModel.OnMaintenance();
        }

        private bool CanMaintenance()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanMaintenance();
        }

        private void OnEditTagConfiguration()
        {
            SelectedNodeViewModel.OnEditTagConfiguration();
        }

        private bool CanEditTagConfiguration()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanEditTagConfiguration();
        }

        private void OnNewSubNodeCollectionFolder()
        {
            SelectedNodeViewModel.OnNewSubNodeCollectionFolder();
        }

        /// <summary>
        /// Collection folders and document sub-nodes need the file licence. The electronic-file
        /// sub-node below has no licence check.
        /// </summary>
        private bool CanNewSubNodeCollectionFolder()
        {
            if(!InfrastructureClientService.LicenseEFileFull)
            {
                return false;
            }
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeCollectionFolder();
        }

        private void OnNewSubNodeEFile()
        {
            SelectedNodeViewModel.OnNewSubNodeEFile();
        }

        private bool CanNewSubNodeEFile()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeEFile();
        }

        private void OnNewSubNodeDocuments()
        {
            SelectedNodeViewModel.OnNewSubNodeDocuments();
        }

        private bool CanNewSubNodeDocuments()
        {
            if (!InfrastructureClientService.LicenseEFileFull)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeDocuments();
        }

        private void OnNewSubNodePropertyClass()
        {
            SelectedNodeViewModel.OnNewSubNodePropertyClass();
        }

        private bool CanNewSubNodePropertyClass()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodePropertyClass();
        }

        private void OnNewSubNodeProperty()
        {
            SelectedNodeViewModel.OnNewSubNodeProperty();
        }

        private bool CanNewSubNodeProperty()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeProperty();
        }

        private void OnNewSubNodeQueryStructureNodes()
        {
            SelectedNodeViewModel.OnNewSubNodeQueryStructureNodes();
        }

        private bool CanNewSubNodeQueryStructureNodes()
        {
            if(!InfrastructureClientService.LicenseManager)
            {
                return false;
            }

            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeQueryStructureNodes();
        }

        private void OnNewSubNodeQueryListItems()
        {
            SelectedNodeViewModel.OnNewSubNodeQueryListItems();
        }

        private bool CanNewSubNodeQueryListItems()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeQueryListItems();
        }

        private void OnRefreshQueryResult()
        {
            SelectedNodeViewModel.OnRefreshQueryResult();
        }

        private bool CanRefreshQueryResult()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanRefreshQueryResult();
        }

        private void OnNewSubNodeBooleanAnd()
        {
            SelectedNodeViewModel.OnNewSubNodeBooleanAnd();
        }

        private bool CanNewSubNodeBooleanAnd()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeBooleanAnd();
        }

        private void OnNewSubNodeBooleanOr()
        {
            SelectedNodeViewModel.OnNewSubNodeBooleanOr();
        }

        private bool CanNewSubNodeBooleanOr()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeBooleanOr();
        }

        private void OnNewSubNodeBooleanNot()
        {
            SelectedNodeViewModel.OnNewSubNodeBooleanNot();
        }

        private bool CanNewSubNodeBooleanNot()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeBooleanNot();
        }

        private void OnNewSubNodeFilterItem()
        {
            SelectedNodeViewModel.OnNewSubNodeFilterItem();
        }

        private bool CanNewSubNodeFilterItem()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeFilterItem();
        }

        private void OnNewSubNodeSortItem()
        {
            SelectedNodeViewModel.OnNewSubNodeSortItem();
        }

        private bool CanNewSubNodeSortItem()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeSortItem();
        }

        private void OnNewSubNodeTemplateSet()
        {
            SelectedNodeViewModel.OnNewSubNodeTemplateSet();
        }

        private bool CanNewSubNodeTemplateSet()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeTemplateSet();
        }
        private void OnNewSubNodeTextEditorTemplate()
        {
            SelectedNodeViewModel.OnNewSubNodeTextEditorTemplate();
        }

        private bool CanNewSubNodeTextEditorTemplate()
        {
            return SelectedNodeViewModel != null && SelectedNodeViewModel.CanNewSubNodeTextEditorTemplate();
        }
        #endregion
        
        #region Public Functions
        /// <summary>
        /// Stores the structure item view model and loads its project through the repository
        /// manager. For a single-project-file repository it adjusts the out-of-band settings and
        /// saves them, then returns the project manager, or null when the project could not be
        /// loaded.
        /// </summary>
        public ProjectManager InitializePhase1(ref NFStructureItemViewModel StructureItemViewModel)
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                // Must happen first: InitializePhase2, the lookups and most handlers read
                // MyStructureItemViewModel.
                MyStructureItemViewModel = StructureItemViewModel;

                #region Get the selected project from the repository

                // Loads with a default LoadConfiguration. A null result skips everything below,
                // and null is returned.
                Project = ProjectTreeManager.GetProject(MyStructureItemViewModel.Project.Id, MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Engine.EndpointNamePostfix, default(LoadConfiguration));
                
                #endregion

                #region Fill the in memory structure

                if (Project != null)
                {
                    try
                    {
                        StructureItemViewModel.ProjectManager = Project;
                        // In a single-project-file repository the project uses the repository's
                        // workspace path. The out-of-band mode is initialised from a system
                        // setting exactly once, guarded by OutOfBandModeControl, and then saved.
                        if (StructureItemViewModel.Repository.SingleProjectFile)
                        {
                            StructureItemViewModel.Project.FileWorkspacePath = StructureItemViewModel.Repository.FileWorkspacePath;
                            if (!NFIntegrationContext.ESTA_ANY && !StructureItemViewModel.Project.OutOfBandModeControl)
                            {
                                StructureItemViewModel.Project.OutOfBandModeControl = true;
                                StructureItemViewModel.Project.OutOfBandMode = SystemService.GetBoolSetting("PdfEditorOutOfBandMode", true);
                                StructureItemViewModel.Project.Modified(true);
                                Project.SaveProject(default(SaveConfiguration));
                            }
                        }

                        // When the service says out-of-band mode is to be ignored, a project that
                        // has it switched on is switched off and saved again.
                        if (InfrastructureClientService.IgnoreOutOfBandMode && Project.ProjectModel.OutOfBandMode)
                        {
                            Project.ProjectModel.OutOfBandMode = false;
                            Project.SaveProject(default(SaveConfiguration));
                        }
                    }
                    catch(Exception ex)
                    {
                        // Errors here are logged and swallowed, so the loaded project is still
                        // returned and initialisation continues.
                        _logWriter.Write("NFProjectStructureViewModel:InitializePhase1 error " + ex.Message);
                        _logWriter.Write("NFProjectStructureViewModel:InitializePhase1 error " + ex.StackTrace);
                    }
                }
                #endregion
                return Project;
            }
        }

        /// <summary>
        /// Builds the tree: a single project root, its registration in the lookup map, the restored
        /// expansion state and a selection of the root.
        /// </summary>
        public void InitializePhase2()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                // Clears the roots, but not StructureNodeViewModels. The Add below throws an
                // ArgumentException if the project id is already registered, so this method can
                // run only once per instance.
                RootNodes.Clear();
                RootNodes.Add(new NFProjectNodeViewModel(this, MyStructureItemViewModel.Project, false, null, false));
                StructureNodeViewModels.Add(MyStructureItemViewModel.Project.Id, new List<NFTreeNodeViewModel>() { RootNodes.First() });

                // Restoring expansion needs the root to be in place, because it starts from
                // RootNodes.
                LoadExpandedState();

                UnselectAll();
                // Passing the project id twice means: in this project, select the node with the
                // project id, which is the root itself.
                SelectTreeNodes(new Guid[] {MyStructureItemViewModel.Project.Id, MyStructureItemViewModel.Project.Id});
            }
        }

        /// <summary>
        /// Save the expand status of every node to serialize them to a file 
        /// </summary>
        public void SaveExpandedState()
        {
            // With that licence flag set, nothing is saved. LoadExpandedState has the same guard,
            // so both stay consistent.
            if (InfrastructureClientService.LicenseManager6)
            {
                return;
            }
            // Writes the current id list with SharpSerializer to the per-project file, replacing
            // the previous content.
            new SharpSerializer(true).Serialize(ExpandedNodeGuids, GetExpandedStateFilename());
        }

        /// <summary>
        /// Restores the expansion saved by SaveExpandedState. The root is always expanded. Deeper
        /// levels are restored only when the setting asks for it and the file exists.
        /// </summary>
        public void LoadExpandedState()
        {
            if (InfrastructureClientService.LicenseManager6)
            {
                return;
            }
            // Every return below resets Expanding, so the flag never stays set after this method.
            Expanding = true;
            if (RootNodes.Count > 0)
            {
                RootNodes.First().IsExpanded = true;
            }

            // Without the show-last-view setting only the root is expanded.
            if (!SystemService.GetBoolSetting("ShowLastProjectViewWhenOpened", false))
            {
                Expanding = false;
                return;
            }

            // A missing file simply means nothing was saved yet, which is not an error.
            string filename = GetExpandedStateFilename();
            if(!ZlpIOHelper.FileExists(filename))
            {
                Expanding = false;
                return;
            }

            SharpSerializer deserializer = new SharpSerializer(true);
            try
            {
                List<Guid> guids = deserializer.Deserialize(filename) as List<Guid>;

                if (guids != null)
                {
                    // More than 200 saved ids triggers a confirmation with No preselected.
                    // Answering No keeps only the root expanded.
                    if (guids.Count > 200)
                    {
                        Mouse.OverrideCursor = null;
                        if (InfrastructureClientService.ShowMessageBox(Strings.NFProjectStructureViewModel_LoadExpandedState_,
                                Strings.NFProjectStructureViewModel_LoadExpandedState_Bestätigung,
                                NFMessageBoxButton.YesNo, Elvobex.Common.NFMessageBoxImage.Question,
                                Elvobex.Common.NFMessageBoxResult.No) == Elvobex.Common.NFMessageBoxResult.No)
                        {
                            Expanding = false;
                            return;
                        }
                    }
                    // Cleared before re-expanding, so the list reflects only the restored state.
                    ExpandedNodeGuids.Clear();
                    // Starts from every root whose id was saved and descends through
                    // ExpandRecursive, which expands only saved ids reachable through expanded
                    // parents.
                    foreach (var treeNode in RootNodes)
                    {
                        if (guids.Contains(treeNode.GetNode().Id))
                        {
                            treeNode.IsExpanded = true;
                            ExpandRecursive(treeNode, guids);
                        }
                    }

                }

            }

            catch
            {
                // A file that cannot be deserialized is deleted, so the next load does not fail on
                // it again.
                Elvobex.Tools.NFSystemTools.DeleteLockedFile(filename, 1000);
            }

            Expanding = false;
        }

        /// <summary>
        /// Follows a top-down id path from the roots, expanding each match. It can select and
        /// scroll to the last node, and returns that node, or null when the path is empty or not
        /// fully found.
        /// </summary>
        public NFTreeNodeViewModel ExpandByPath(IList<Guid> PathTopDown, bool SelectLast = true, bool BringIntoView = true)
        {
            // A null or empty path changes nothing and returns null.
            if (PathTopDown == null || !PathTopDown.Any())
            {
                return null;
            }

            // Selection events are suppressed while expanding. They are turned back on just before
            // selecting the last node and restored at the end.
            bool tempSE = SelectionEvents;
            SelectionEvents = false;

            NFTreeNodeViewModel lastNode = null;
            // Each level is searched only among the children of the node matched at the previous
            // level, starting with the roots.
            IList<NFTreeNodeViewModel> children = RootNodes.ToList();

            // Asynchronous preloading is switched off during the walk and back on afterwards.
            InfrastructureClientService.AsyncPreLoadingInTree = false;
            foreach (Guid guid in PathTopDown)
            {
                NFTreeNodeViewModel node = null;
                foreach (NFTreeNodeViewModel child in children)
                {
                    // A link row matches either through its own id or through its link node's id.
                    if (child.GetNode().Id == guid || (child.IsLink && child.LinkNode.Id == guid))
                    {
                        child.IsExpanded = true;
                        children = child.Children.ToList();
                        node = child;
                        // Only the final path id ends the search at this node. Earlier ids just
                        // expand and descend. Because the test compares values, an earlier repeat
                        // of the final id also ends the walk there.
                        if (guid != PathTopDown.Last())
                        {
                            break;
                        }
                        lastNode = child;
                        // Without selection the last node is recorded but left unselected, as
                        // AddStructureNodes and CheckTreeNodePlus need.
                        if (!SelectLast)
                        {
                            break;
                        }
                        UnselectAll();
                        SelectionEvents = tempSE;
                        child.IsSelected = true;
                        break;
                    }
                }
                // When a level has no match, the walk stops and lastNode stays null. A partial
                // path is expanded as far as it matched.
                if (node == null)
                {
                    break;
                }
            }

            InfrastructureClientService.AsyncPreLoadingInTree = true;

            // Restores the caller's flag whatever happened in the loop.
            SelectionEvents = tempSE;
            if (lastNode != null && BringIntoView)
            {
                View.BringIntoView(lastNode);
            }

            // A pending request to open an attachment on selection is consumed here, unless a list
            // item is to be selected. The document is viewed if possible, otherwise opened.
            if (lastNode != null  && InfrastructureClientService.SelectListItemGuid == Guid.Empty && InfrastructureClientService.OpenAttachmentAtSelection)
            {
                InfrastructureClientService.OpenAttachmentAtSelection = false;
                if (lastNode.CanViewDocument())
                {
                    lastNode.OnViewDocument();
                }
                else if (lastNode.CanOpenDocument())
                {
                    lastNode.OnOpenDocument();
                }
            }
            return lastNode;
        }

        /// <summary>
        /// Finds a view model for a node id through StructureNodeViewModels. The first list holding
        /// a matching row is taken, and within it the first row whose node or link node has that
        /// id.
        /// </summary>
        public NFTreeNodeViewModel FindTreeNode(Guid NodeGuid, bool OnlyMasterNode, bool OnlyLinkNode)
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                // Scans every registered list, so the cost grows with the number of loaded nodes.
                var treeNodes = StructureNodeViewModels.Values.Where(v => v.Any(n => n.GetNode().Id == NodeGuid || (n.LinkNode != null && n.LinkNode.Id == NodeGuid))).FirstOrDefault();
                NFTreeNodeViewModel foundTreeNode = treeNodes?.Where(n => n.GetNode().Id == NodeGuid || (n.LinkNode != null && n.LinkNode.Id == NodeGuid)).FirstOrDefault();
                if (foundTreeNode == null)
                {
                    return null;
                }
                // Returns the row immediately when a master is asked for and the found row is not
                // a link.
                if (OnlyMasterNode && foundTreeNode.LinkNode == null)
                {
                    return foundTreeNode;
                }
                // Checked only when a link is asked for and a master is not. The row qualifies if
                // its link node or its node has the id.
                if (OnlyLinkNode && !OnlyMasterNode && foundTreeNode.LinkNode != null)
                {
                    if (foundTreeNode.LinkNode.Id == NodeGuid || foundTreeNode.Node.Id == NodeGuid)
                    {
                        return foundTreeNode;
                    }
                }
                if (foundTreeNode.Node.Id == NodeGuid || (foundTreeNode.LinkNode != null && foundTreeNode.LinkNode.Id == NodeGuid))
                {
                    return foundTreeNode;
                }
                return null;
            }
        }

        /// <summary>
        /// Delegates to the project controller. UpdateHyperlinkPathPart is the only caller here.
        /// </summary>
        private IList<NFStructureNode> GetAllHyperlinkNodes()
        {
            return ProjectController.GetAllHyperlinkNodes();
        }

        /// <summary>
        /// Returns every view model registered under the ids of the given nodes, for example a
        /// master and its link rows, in one flat list. Unknown ids add nothing.
        /// </summary>
        public IList<NFTreeNodeViewModel> FindTreeNodes(IList<NFNode> Nodes)
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                var nodeIds = Nodes.Select(n => n.Id);

                var result = new List<NFTreeNodeViewModel>();
                // Matches dictionary keys, not view model contents, so only rows registered under
                // the node's own id are found.
                var treeNodeResult = StructureNodeViewModels.Where(k => nodeIds.Contains(k.Key)).Select(k => k.Value);
                treeNodeResult.ToList().ForEach(l => result.AddRange(l));

                return result;
            }
        }

        /// <summary>
        /// Convenience overload that accepts any row, master or link.
        /// </summary>
        public NFTreeNodeViewModel FindTreeNode(NFNode Node)
        {
            return FindTreeNode(Node.Id, false, false);
        }

        /// <summary>
        /// Builds the project-and-node id pair expected by the array overload.
        /// </summary>
        public void SelectTreeNodes(NFTreeNodeViewModel TreeNode)
        {
            SelectTreeNodes(new Guid[] { MyStructureItemViewModel.Project.Id, TreeNode.GetNode().Id });
        }

        /// <summary>
        /// Ignores events for other projects, because every open project has its own instance
        /// subscribed.
        /// </summary>
        public void UnSelectAllTreeNodes(Guid ProjectGuid)
        {
            if (ProjectGuid != MyStructureItemViewModel.Project.Id)
            {
                return;
            }
            UnselectAll();
            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Deselects a copy of the list, because deselecting may change SelectedNodes, and then
        /// empties it. Null entries are skipped.
        /// </summary>
        public void UnselectAll()
        {
            foreach (var node in SelectedNodes.ToList())
            {
                if(node != null)
                {
                    node.IsSelected = false;
                }
            }
            SelectedNodes.Clear();
        }

        /// <summary>
        /// Element 0 is the project id and element 1 the node id. An unknown node clears the whole
        /// selection instead.
        /// </summary>
        public void UnSelectTreeNodes(Guid[] GuidArray)
        {
            if (GuidArray[0] != MyStructureItemViewModel.Project.Id)
            {
                return;
            }
            NFTreeNodeViewModel foundTreeNode = FindTreeNode(GuidArray[1], false, false);
            if (foundTreeNode != null)
            {
                if (foundTreeNode.Parent != null)
                {
                    foundTreeNode.Parent.IsExpanded = true;
                }
                foundTreeNode.IsSelected = false;
            }
            else
            {
                // An id that is not loaded cannot be deselected on its own, so everything is
                // deselected to stay consistent.
                UnselectAll();
            }

            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Selects a node of this project. The parent is expanded first, so the row is present.
        /// </summary>
        public void SelectTreeNodes(Guid[] GuidArray)
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                if (GuidArray[0] != MyStructureItemViewModel.Project.Id)
                {
                    return;
                }
                NFTreeNodeViewModel foundTreeNode = FindTreeNode(GuidArray[1], false, false);
                if (foundTreeNode != null)
                {
                    if (foundTreeNode.Parent != null)
                    {
                        foundTreeNode.Parent.IsExpanded = true;
                    }
                    // Notifies the row with its current state before setting it, so selection
                    // handling runs even when the row was already selected.
                    foundTreeNode.SelectionChanged(foundTreeNode.IsSelected);
                    foundTreeNode.IsSelected = true;
                }
                CommandManager.AsyncHandlerFinished();
            }
        }

        /// <summary>
        /// Turns off check events while clearing, so that unchecking many rows does not fire
        /// per-row handling. The tracking lists are reset to empty afterwards.
        /// </summary>
        public void UnCheckAll()
        {
            CheckEvents = false;
            foreach (NFTreeNodeViewModel node in CheckedNodes.ToList())
            {
                node.CheckState = false;
            }

            CheckedNodes.Clear();

            InitialCheckedNodeGuids.Clear();
            AddedCheckedNodeGuids.Clear();
            RemovedCheckedNodeGuids.Clear();

            CheckEvents = true;
        }

        /// <summary>
        /// Works only on master rows. A node that is not loaded is left alone, unlike
        /// CheckTreeNodePlus.
        /// </summary>
        public void UnCheckTreeNode(Guid[] GuidArray)
        {
            if (GuidArray[0] != MyStructureItemViewModel.Project.Id)
            {
                return;
            }
            NFTreeNodeViewModel foundTreeNode = FindTreeNode(GuidArray[1], true, false);
            if (foundTreeNode != null)
            {
                if (foundTreeNode.Parent != null)
                {
                    foundTreeNode.Parent.IsExpanded = true;
                }
                foundTreeNode.CheckState = false;
            }

            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Event handler signature. It checks with scrolling enabled.
        /// </summary>
        public void CheckTreeNode(Guid[] GuidArray)
        {
            CheckTreeNodePlus(GuidArray);
        }
        /// <summary>
        /// Checks a node of this project. When it is not loaded, its path is fetched from the
        /// repository and expanded without selection, then the row is checked.
        /// </summary>
        public void CheckTreeNodePlus(Guid[] GuidArray, bool BringIntoView = true)
        {
            if (GuidArray[0] != MyStructureItemViewModel.Project.Id)
            {
                return;
            }
            NFTreeNodeViewModel foundTreeNode = FindTreeNode(GuidArray[1], true, false);
            if (foundTreeNode != null)
            {
                if (foundTreeNode.Parent != null)
                {
                    foundTreeNode.Parent.IsExpanded = true;
                }
                foundTreeNode.CheckState = true;
                if (BringIntoView)
                {
                    View.BringIntoView(foundTreeNode);
                }
            }
            else
            {
                // The repository returns the path bottom-up. Reversing it gives the top-down order
                // ExpandByPath needs.
                IList<Guid> path = RepositoryService.GetPathBottomUp(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, GuidArray[1]).Reverse().ToList();
                // A path of length one or less holds no parent chain to expand, so nothing is
                // checked.
                if (path.Count > 1)
                {
                    foundTreeNode = ExpandByPath(path, false, BringIntoView);
                    if (foundTreeNode != null)
                    {
                        foundTreeNode.CheckState = true;
                    }
                }
            }

            CommandManager.AsyncHandlerFinished();
        }

        /// <summary>
        /// Snapshot of the checked ids, taken over a copy, so later changes to CheckedNodes do not
        /// affect the result.
        /// </summary>
        public IEnumerable<Guid> GetCheckedNodeGuids()
        {
            return CheckedNodes.ToList().Select(TreeNode => TreeNode.GetNode().Id).ToList();
        }

        /// <summary>
        /// Removes the cut marker from every flagged row. The list and the clipboard are emptied
        /// only when rows were flagged and clearing was requested.
        /// </summary>
        public void RemoveAllCutFlags(bool ClearClipboard = true)
        {
            bool operationDone = ClipboardCutNodes.Any();
            foreach (NFTreeNodeViewModel node in ClipboardCutNodes.ToList())
            {
                node.IsClipboardCut = false;
            }
            // With ClearClipboard false the rows lose their flags but stay listed.
            if (operationDone && ClearClipboard)
            {
                ClipboardCutNodes.Clear();
                CutCopyPasteManager.ClearClipboard();
            }
            UpdateCommandStates();
        }

        /// <summary>
        /// On focus it republishes the selection so other panels follow this tree. The single-node
        /// event is sent only when the selection is new to this shared static or belongs to another
        /// node than the current annotation's parent.
        /// </summary>
        public void GotFocus()
        {
            if (SelectedNodeViewModel != null)
            {
                // The annotation test makes a refocus publish again when the editor shows an
                // annotation of a different node, even if the selected row did not change.
                if (!SelectedNodeViewModel.Equals(SelectedViewModelGlobal) || (InfrastructureClientService.CurrentAnnotation != null && 
                    InfrastructureClientService.CurrentAnnotation.GetParent() != null && !InfrastructureClientService.CurrentAnnotation.GetParent().Equals(SelectedNodeViewModel.GetNode())))
                {
                    switch(SelectedNodeViewModel.NodeType)
                    {
                        case NFDomainObjectType.Project:
                            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Publish(SelectedNodeViewModel.GetNode() as NFProject);
                            break;
                        case NFDomainObjectType.StructureNode:
                            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Publish(SelectedNodeViewModel.GetNode() as NFStructureNode);
                            break;
                    }
                    // Records the published node in the static field shared by all instances.
                    SelectedViewModelGlobal = SelectedNodeViewModel;
                }
            }
            // The multi-selection event is published on every focus, without null entries.
            EventAggregator.GetEvent<NFTreeNodesSelectedEvent>().Publish(SelectedNodes.ToList().Where(n => n != null).ToList());
        }

        /// <summary>
        /// Saves each selected node that is new or modified, or that has at least one new or
        /// modified attachment. Unchanged nodes are not saved.
        /// </summary>
        public void SaveAllSelectedNodes()
        {
            foreach (NFTreeNodeViewModel node in SelectedNodes)
            {
                if(node != null)
                {
                    NFAttachment newAttachment = node.GetNode().GetAttachments().FirstOrDefault(n => n.State == NFEntityState.Added || n.State == NFEntityState.Modified);
                    if (node.GetNode().State == NFEntityState.Added || node.GetNode().State == NFEntityState.Modified || newAttachment != null)
                    {
                        node.Save(true);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the source node's data into every other loaded row with the same id, then
        /// refreshes those rows. When the source is the root itself, only the root is refreshed.
        /// </summary>
        public void RefreshAllNodesWithId(NFTreeNodeViewModel SourceTreeNode)
        {
            if (RootNodes.Any())
            {
                if (RootNodes.First().Equals(SourceTreeNode))
                {
                    RootNodes.First().Refresh();
                    return;
                }
                foreach (NFTreeNodeViewModel node in RootNodes.First().GetLoadedDescendantsWithId(SourceTreeNode.GetNode().Id))
                {
                    if (!node.Equals(SourceTreeNode))
                    {
                        // Link rows also get the new title on their link node, so their display
                        // follows the master.
                        node.GetNode().CopyAllFrom(SourceTreeNode.GetNode());
                        if (node.IsLink)
                        {
                            node.LinkNode.Title = SourceTreeNode.GetNode().Title;
                        }
                        // The copies are marked Unchanged, because they mirror data the source
                        // already holds and need no save of their own.
                        node.GetNode().State = NFEntityState.Unchanged;
                        node.Refresh();
                    }
                }
            }

        }

        /// <summary>
        /// Moves rows under a new parent, before or after an anchor or at the end. It refuses moves
        /// that would create link cycles, handles moves between projects and records the actions in
        /// one group. Returns true on success.
        /// </summary>
        public bool MoveTreeNodes(IList<NFTreeNodeViewModel> TreeNodes, NFTreeNodeViewModel NewParent, NFTreeNodeViewModel BeforeAfterNode, bool Before = true)
        {
            // Set for the whole move. Each early exit below resets it before returning.
            RemoveChildIsOkay = true;
            try
            {
                foreach (NFTreeNodeViewModel TreeNode in TreeNodes)
                {

                    // Refuses when the new parent is a link to the moved node, or has such a link
                    // among its ancestors, because the node would end up inside itself.
                    if ((NewParent.IsLink && NewParent.GetNode().Id == TreeNode.GetNode().Id) ||
                        NewParent.GetAncestors(null).FirstOrDefault(n => n.IsLink && n.GetNode().Id == TreeNode.GetNode().Id) != null)
                    {
                        RemoveChildIsOkay = false;
                        InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_,
                            Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_Operation_nicht_möglich,
                            NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Exclamation);
                        return false;
                    }

                    if (TreeNode.GetNode() is NFStructureNode)
                    {
                        if (TreeNode.IsLink)
                        {
                            // A moved link may not go into its own target or below it.
                            if (NewParent.GetNode().Id == TreeNode.LinkNode.LinkedToId || NewParent.GetAncestors(null).FirstOrDefault(n => n.GetNode().Id == TreeNode.LinkNode.LinkedToId) != null)
                            {
                                RemoveChildIsOkay = false;
                                InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_,
                                    Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_Operation_nicht_möglich, NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Exclamation);

                                return false;
                            }
                        }
                        // Collects all links inside the moved subtree. None may point to the new
                        // parent or to one of its ancestors.
                        List<NFStructureNode> subLinkNodes = new List<NFStructureNode>();
                        (TreeNode.GetNode() as NFStructureNode).GetLinksRecursive(null, subLinkNodes);
                        if (subLinkNodes.Any())
                        {
                            foreach (var SubLinkNode in subLinkNodes)
                            {
                                if (NewParent.GetNode().Id == SubLinkNode.LinkedToId || NewParent.GetAncestors(null).FirstOrDefault(n => n.GetNode().Id == SubLinkNode.LinkedToId) != null)
                                {
                                    RemoveChildIsOkay = false;
                                    InfrastructureClientService.ShowMessageBox(Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_,
                                            Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_Operation_nicht_möglich, NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Exclamation);

                                    return false;
                                }
                            }
                        }
                    }
                }

                // For moves between projects whose files live in the file system, each attachment
                // of certain types needs a decision. The code checks types 1, 8, 9 and 129 to 139.
                if (TreeNodes[0].ProjectStructureViewModel.MyStructureItemViewModel.Project.FilesInFilesystem == true
                    && TreeNodes[0].ProjectStructureViewModel.MyStructureItemViewModel.Project.Id != MyStructureItemViewModel.Project.Id)
                {
                    // Zu Anbindungen genutzte Dokumente, die im übergeordneten Projekt liegen, duerfen nicht ins neue Projekt verschoben werden

                    foreach (NFTreeNodeViewModel Node in TreeNodes)
                    {
                        if (Node.GetNode() is NFStructureNode node)
                        {
                            List<NFAttachment> attachments = new List<NFAttachment>();
                            node.GetAttachmentsRecursive(attachments);
                            foreach (NFAttachment att in attachments)
                            {
                               // These attachment type values come from the domain model. Only the
                               // listed values trigger the prompt.
                               if (att.AttachmentType == 9 
                                   || att.AttachmentType == 1 
                                   || att.AttachmentType == 8
                                   || (att.AttachmentType >= 129 && att.AttachmentType <= 139))
                               {
                                    Mouse.OverrideCursor = null;
                                    // Answering Yes cancels the whole move. Answering No drops
                                    // that attachment from the node and continues with the wait
                                    // cursor.
                                    if (InfrastructureClientService.ShowMessageBox(
                                        Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_2,
                                        Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_Strukturpunkt_mit_Anbindung_verschieben,
                                        NFMessageBoxButton.YesNo, Elvobex.Common.NFMessageBoxImage.Warning,
                                        Elvobex.Common.NFMessageBoxResult.Yes) == Elvobex.Common.NFMessageBoxResult.Yes)
                                    {
                                        RemoveChildIsOkay = false;
                                        return false;
                                    }
                                    else
                                    {
                                        node.RemoveAttachment(att);
                                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                                    }
                                }
                            }
                            // Keeps the node's has-attachments flag in line after attachments were
                            // removed.
                            node.HasAttachments = node.Attachments.Any();
                        }
                    }
                }
                // Starts the command manager group before any row is moved. The success path
                // closes it.
                CommandManager.AddEditGroupStart(MyStructureItemViewModel);

                IEnumerable<NFTreeNodeViewModel> orderedStructureNodes = null;
                // Inserting before the anchor processes ascending, inserting after it processes
                // descending, so repeated inserts at the same anchor keep the original order. For
                // example, sort indices 2 and 5 placed after X: 5 goes in first, then 2, giving X,
                // 2, 5.
                if (BeforeAfterNode != null)
                {
                    // Link rows sort by their link node's index, because that index places the
                    // link among its siblings.
                    orderedStructureNodes = Before ? TreeNodes.OrderBy(n => (n.IsLink == true ? n.LinkNode.SortIndex : n.GetNode().SortIndex)) :
                        TreeNodes.OrderByDescending(n => n.IsLink == true ? n.LinkNode.SortIndex : n.GetNode().SortIndex);
                }
                else
                {
                    orderedStructureNodes = TreeNodes.OrderBy(n => (n.IsLink == true ? n.LinkNode.SortIndex : n.GetNode().SortIndex));
                }

                // Materialises the ordering once. The loop then iterates over a further copy.
                IList<NFTreeNodeViewModel> orderedStructureNodesList = orderedStructureNodes as IList<NFTreeNodeViewModel> ?? orderedStructureNodes.ToList();
                foreach (NFTreeNodeViewModel Node in orderedStructureNodesList.ToList())
                {
                    // Within the same project the move is recorded as an action. The target index
                    // is the anchor's index before it, the anchor's index plus one after it, or
                    // the child count plus one at the end.
                    if (Node.ProjectStructureViewModel.MyStructureItemViewModel.Project.Id == MyStructureItemViewModel.Project.Id)
                    {
                        CommandManager.AddMoveAction(
                            Node.GetNode(),
                            Node.ProjectStructureViewModel.MyStructureItemViewModel,
                            MyStructureItemViewModel,
                            Node.Parent.GetNode(),
                            NewParent.GetNode(),
                            Node.GetNode().SortIndex,
                            BeforeAfterNode != null ? Before ? BeforeAfterNode.GetNode().SortIndex : BeforeAfterNode.GetNode().SortIndex + 1 : NewParent.Children.Count + 1);
                    }
                    else
                    {
                        // Across projects, the node is looked up in this project's manager, the
                        // row is deleted in the source tree and switched to that node. New ids are
                        // then assigned, links are remapped and the node is marked Added.
                        NFStructureNode newNode = null;
                        if (Node.Node is NFStructureNode)
                        {
                            if (Node.IsLink)
                            {
                                newNode = MyStructureItemViewModel.ProjectManager.FindStructureNodeById(Node.LinkNode.Id);
                            }
                            else
                            {
                                newNode = MyStructureItemViewModel.ProjectManager.FindStructureNodeById(Node.Node.Id);
                            }
                        }

                        Node.ProjectStructureViewModel.DeleteStructureNode(Node.GetNode() as NFStructureNode);
                        Node.SetNode(newNode);

                        var pairs = new Dictionary<Guid, Guid>();

                        var node = Node.GetNode() as NFDomainObject;

                        // CreateNewIds fills the old-to-new id pairs, which UpdateLinkIds then
                        // uses to redirect links inside the moved data.
                        node.CreateNewIds(MyStructureItemViewModel.Project.Id, pairs);
                        node.UpdateLinkIds(pairs);
                        node.SetState(NFEntityState.Added);
                    }
                    // A move to another parent removes and re-adds the row. A move within the same
                    // parent only reorders it, and only when an anchor is given.
                    if (!NewParent.GetNode().Equals(Node.Parent.GetNode()))
                    {

                        // A link parent's row is not where the child lives, so the removal goes to
                        // the master row of that parent, which is then reloaded.
                        if (Node.Parent.IsLink)
                        {
                            NFTreeNodeViewModel originalNode = FindTreeNode(Node.Parent.GetNode().Id, true, false);
                            originalNode.RemoveChild(Node, true);
                            originalNode.Reload(false, false, true, true);
                        }
                        else
                        {
                            // Removing from a master parent also reloads every other loaded row of
                            // that parent.
                            Node.Parent.RemoveChild(Node, true);
                            ReloadLinkedNodes(Node.Parent);
                        }

                        try
                        {
                            // Adds to the new parent, then mirrors the row into each link row of
                            // that parent that lacks it, at the anchor's position in the parent
                            // node's Children.
                            NewParent.AddChild(Node, BeforeAfterNode, Before, true);

                            foreach (NFTreeNodeViewModel foundTreeNode in NewParent.ProjectStructureViewModel.FindTreeNodes(new List<NFNode>() { NewParent.GetNode() }))
                            {
                                if (!foundTreeNode.Children.Contains(Node) && foundTreeNode.IsLink)
                                {
                                    if (Before && BeforeAfterNode != null)
                                    {
                                        // The anchor's position is taken from the domain node's
                                        // Children list. A link anchor is looked up through its
                                        // link node.
                                        int BeforeAfterNodeIndex = (NewParent.GetNode() as NFStructureNode).Children.IndexOf(BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode);
                                        foundTreeNode.Children.Insert(BeforeAfterNodeIndex, Node);
                                    }
                                    else if (BeforeAfterNode != null)
                                    {
                                        int BeforeAfterNodeIndex = (NewParent.GetNode() as NFStructureNode).Children.IndexOf(BeforeAfterNode.IsLink ? BeforeAfterNode.LinkNode as NFStructureNode : BeforeAfterNode.GetNode() as NFStructureNode);
                                        foundTreeNode.Children.Insert(BeforeAfterNodeIndex + 1, Node);
                                    }
                                }
                            }
                        }
                        catch 
                        {
                            // On failure the row goes back to the end of its old parent, and the
                            // exception is rethrown to the outer catch, which returns false.
                            RemoveChildIsOkay = false;
                            Node.Parent.AddChild(Node, null, false, true);
                            throw;
                        }

                    }
                    else
                    {
                        // Without an anchor a same-parent move changes nothing.
                        if (BeforeAfterNode != null)
                        {
                            NewParent.ReOrderChild(Node, BeforeAfterNode, Before, true);
                        }
                    }
                }
                // Reloads every row of the new parent, links included, so they all show the new
                // children.
                foreach (NFTreeNodeViewModel foundTreeNode in NewParent.ProjectStructureViewModel.FindTreeNodes(new List<NFNode>() { NewParent.GetNode() }))
                {
                    foundTreeNode.Reload(false, false, true, true);
                }

                // Refreshes the last node in processing order.
                orderedStructureNodesList.ToList().Last().OnRefresh();

                CommandManager.AddEditGroupEnd(MyStructureItemViewModel);
                // The move finished, so child removals elsewhere are no longer treated as part of
                // it.
                RemoveChildIsOkay = false;
                return true;
            }
            catch (Exception)
            {
                // Any failure is swallowed and reported as false. The group started above is not
                // closed on this path.
                return false;
            }

        }

        /// <summary>
        /// Moves list items into the first relation column of a structure node. Within the project
        /// it records move actions. Across projects it deletes the items in the source and re-adds
        /// them with new ids. Returns false on a refused move or an error.
        /// </summary>
        public bool MoveListItems(NFStructureItemViewModel SourceStructureItemViewModel, IList<NFListItem> ListItems, NFTreeNodeViewModel NewParent, bool CheckForIdenticalParents = true)
        {
            try
            {
                // Dropping items onto the node that is already selected in the same project is a
                // no-op that counts as success.
                if (CheckForIdenticalParents && SourceStructureItemViewModel.Project.Id == MyStructureItemViewModel.Project.Id && Equals(SelectedNodeViewModel.GetNode(), NewParent.GetNode()))
                {
                    return true;
                }

                // Only a structure node can take list items. For other targets nothing happens,
                // and true is returned.
                if (NewParent.GetNode().DomainObjectType == (int)NFDomainObjectType.StructureNode)
                {
                    // Same attachment check as in MoveTreeNodes: Yes cancels, No removes the
                    // attachment and continues.
                    if (SourceStructureItemViewModel.Project.FilesInFilesystem == true
                        && SourceStructureItemViewModel.Project.Id != MyStructureItemViewModel.Project.Id)
                    {
                        // Zu Anbindungen genutzte Dokumente, die im übergeordneten Projekt liegen, duerfen nicht ins neue Projekt verschoben werden

                        foreach (NFListItem item in ListItems)
                        {
                            List<NFAttachment> attachments = new List<NFAttachment>();
                            item.GetAttachmentsRecursive(attachments);
                            foreach (NFAttachment att in attachments)
                            {
                                if (att.AttachmentType == 9
                                    || att.AttachmentType == 1
                                    || att.AttachmentType == 8
                                    || (att.AttachmentType >= 129 && att.AttachmentType <= 139))
                                {
                                    Mouse.OverrideCursor = null;
                                    if (InfrastructureClientService.ShowMessageBox(
                                        Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_2,
                                        Elvobex.Tools.Strings.NFProjectStructureViewModel_MoveTreeNodes_Strukturpunkt_mit_Anbindung_verschieben,
                                        NFMessageBoxButton.YesNo, Elvobex.Common.NFMessageBoxImage.Warning,
                                        Elvobex.Common.NFMessageBoxResult.Yes) == Elvobex.Common.NFMessageBoxResult.Yes)
                                    {
                                        return false;
                                    }
                                    else
                                    {
                                        item.RemoveAttachment(att);
                                        Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                                    }
                                }
                            }
                            item.HasAttachments = item.Attachments.Any();
                        }
                    }
                    // Moves the selection to the target node before the items are added.
                    SelectedNodeViewModel.IsSelected = false;
                    NewParent.IsSelected = true;

                    // Sorts by sort index with NFNodeSortIndexComparer, so the move works in the
                    // items' display order.
                    List<NFListItem> sortedListItems = new SortedSet<NFListItem>(ListItems, new NFNodeSortIndexComparer()).ToList();

                    NFNode parent = null;
                    int newParentSortIndex = 1;
                    // Without a relation column, parent stays null and the new index starts at 1.
                    // Otherwise the items go after the existing ones, so five existing items give
                    // a first new index of 6.
                    if ((NewParent.GetNode() as NFStructureNode).RelationColumns.Count > 0)
                    {
                        parent = (NewParent.GetNode() as NFStructureNode).RelationColumns[0];
                        newParentSortIndex = (NewParent.GetNode() as NFStructureNode).RelationColumns[0].ListItems.Count + 1;
                    }

                    // The old parent is taken from the first item, so the items are expected to
                    // share a parent.
                    NFNode oldParent = sortedListItems.First().GetParent() as NFNode;

                    // Old indices are collected in sorted order and then reversed, so they line up
                    // with the list after it is reversed below.
                    List<int> oldIndices = new List<int>();
                    foreach (NFListItem item in sortedListItems)
                    {
                        oldIndices.Add(item.SortIndex);
                    }
                    oldIndices.Reverse();

                    if (SourceStructureItemViewModel.Project.Id == MyStructureItemViewModel.Project.Id)
                    {
                        CommandManager.AddEditGroupStart(MyStructureItemViewModel);

                        // Adds the items before recording the actions.
                        NewParent.AddListItems(SourceStructureItemViewModel, sortedListItems.ToList());

                        // Actions are recorded from the last item to the first. With three items
                        // and a start of 6, the targets are 8, 7 and 6, paired with old indices
                        // from the highest down.
                        sortedListItems.Reverse();
                        int i = 0;
                        foreach (NFListItem item in sortedListItems)
                        {
                            CommandManager.AddMoveAction(
                                item,
                                SourceStructureItemViewModel,
                                MyStructureItemViewModel,
                                oldParent,
                                parent,
                                oldIndices[i],
                                newParentSortIndex + sortedListItems.Count - i - 1);
                            i++;
                        }


                        CommandManager.AddEditGroupEnd(MyStructureItemViewModel);
                    }
                    else
                    {
                        // Across projects each item is deleted in the source repository, then gets
                        // new ids, remapped links and the Added state before being added.
                        foreach (NFListItem item in sortedListItems)
                        {
                            RepositoryService.DeleteListItem(SourceStructureItemViewModel.Engine.EndpointNamePostfix, SourceStructureItemViewModel.Repository.Id, item.Id);

                            var pairs = new Dictionary<Guid, Guid>();
                            item.CreateNewIds(MyStructureItemViewModel.Project.Id, pairs);
                            item.UpdateLinkIds(pairs);
                            item.SetState(NFEntityState.Added);
                        }
                        NewParent.AddListItems(SourceStructureItemViewModel, sortedListItems.ToList());
                    }
                    // Remembers the first moved item, so the list view can select it after the
                    // move.
                    InfrastructureClientService.SelectListItemGuid = sortedListItems.First().Id;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Errors are logged with message and stack trace and reported as false. The event
                // group may then still be open.
                _logWriter.Write("NFProjectStructureViewModel:MoveListItems error " + ex.Message);
                _logWriter.Write("NFProjectStructureViewModel:MoveListItems error " + ex.StackTrace);
                return false;

            }

        }

        /// <summary>
        /// Puts the nodes on the clipboard in sort order. For a cut it also records this instance
        /// in the shared manager, and for a copy it clears that record.
        /// </summary>
        public void CopyNodesToClipboard(IList<NFNode> Nodes, bool AsLink = false, bool Cut = false)
        {
            CutCopyPasteManager.CopyNodesToClipboard(MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, Nodes.OrderBy(n => n.SortIndex), AsLink, Cut);
            if (Cut)
            {
                CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel = this;
            }
            else
            {
                CutCopyPasteManager.LastCopyOperationForCutProjectStructureViewModel = null;
            }
        }

        public void CopyNodeLinksToClipboard(IList<NFNode> Nodes)
        {
            CutCopyPasteManager.CopyNodeLinksToClipboard(MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, Nodes);
        }

        /// <summary>
        /// The clipboard helpers below only add this project's or repository's ids to calls on the
        /// shared clipboard manager.
        /// </summary>
        public bool DomainObjectListInClipboard(NFDomainObjectType Type)
        {
            return CutCopyPasteManager.DomainObjectListInClipboard(Type);
        }

        public NFClipboardDataFormat GetClipboardDataForFiles()
        {
            return CutCopyPasteManager.GetClipboardDataForFiles();
        }

        public bool StructureNodesForProjectInClipboard()
        {
            return CutCopyPasteManager.StructureNodesDataForProject(MyStructureItemViewModel.Project.Id);
        }

        public bool StructureNodeLinksInClipboard()
        {
            return CutCopyPasteManager.StructureNodeLinksData();
        }

        public bool ListItemsForProjectInClipboard()
        {
            return CutCopyPasteManager.ListItemsDataForProject(MyStructureItemViewModel.Project.Id);
        }

        public bool ListItemLinksInClipboard()
        {
            return CutCopyPasteManager.ListItemLinksData();
        }

        /// <summary>
        /// On double-click with exactly one node selected: open the master for a link, else view
        /// the document, else open it. The result is false on every path.
        /// </summary>
        public bool ProcessDoubleClick()
        {
            if (SelectedNodes.Count == 1)
            {
                if (CanShowMaster())
                {
                    OnShowMaster();
                    return false;
                }
                if (SelectedNodeViewModel.CanViewDocument())
                {
                    SelectedNodeViewModel.OnViewDocument();
                    return false;
                }
                if (SelectedNodeViewModel.CanOpenDocument())
                {
                    SelectedNodeViewModel.OnOpenDocument();
                    return false;
                }
            }
            return false;
        }

        public void RefreshCommandStates()
        {
            RaisePropertyChanged("StructureNodeInClipboard");
            RaisePropertyChanged("StructureNodeCopyInClipboard");
            RaisePropertyChanged("StructureNodeLinkInClipboard");
        }

        /// <summary>
        /// Reloads every row that shows the same node as the given row, searching from the roots of
        /// the tree the row belongs to.
        /// </summary>
        public void RefreshLinkedNodes(NFTreeNodeViewModel nodeViewModel)
        {
            RefreshLinkedNodesRecursive(nodeViewModel.ProjectStructureViewModel.RootNodes, nodeViewModel);
        }

        /// <summary>
        /// Depth-first search. A match is reloaded with its expansion kept, and its own children
        /// are not searched further.
        /// </summary>
        private void RefreshLinkedNodesRecursive(IEnumerable<NFTreeNodeViewModel> nodes, NFTreeNodeViewModel nodeViewModel)
        {
            foreach (NFTreeNodeViewModel node in nodes)
            {
                // The first dummy child ends the search at this level, because a dummy marks
                // children that were never loaded.
                if (node.IsDummy || node.Equals(NFTreeNodeViewModel.DummyChild))
                {
                    return;
                }
                if (node != nodeViewModel)
                {
                    // Matches either the same node object or another object with the same id.
                    if ((node.GetNode() == nodeViewModel.GetNode()))
                    {
                        node.Reload(false, node.IsExpanded, false, true);
                    }
                    else if (node.GetNode().Id == nodeViewModel.GetNode().Id)
                    {
                        node.Reload(false, node.IsExpanded, false, true);
                    }
                    else if (node.Children != null)
                    {
                        RefreshLinkedNodesRecursive(node.Children, nodeViewModel);
                    }
                }
            }
        }

        /// <summary>
        /// Guards ReloadLinkedNodes against re-entry. A reload can trigger another reload, which
        /// would otherwise recurse.
        /// </summary>
        private bool _isReloadingNodes;

        /// <summary>
        /// Re-entrant calls return at once. The finally block clears the guard even if the refresh
        /// throws.
        /// </summary>
        public void ReloadLinkedNodes(NFTreeNodeViewModel sourceTreeNode)
        {
            if (_isReloadingNodes)
            {
                return;
            }

            _isReloadingNodes = true;

            try
            {
                RefreshLinkedNodes(sourceTreeNode);
            }
            finally
            {
                _isReloadingNodes = false;
            }
        }

        /// <summary>
        /// Tells WPF to re-query every command's can-execute method, then raises change
        /// notifications for all menu and separator visibilities that derive from them.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)CutCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)CopyCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)CopyAsLinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)CopyAttachmentToClipboardCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)InsertAsSibblingCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InsertAsSibblingSyncCopyCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InsertAsSibblingLinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InsertAsSibblingHyperlinkCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)InsertAsChildCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InsertAsChildSyncCopyCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InsertAsChildLinkCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InsertAsChildHyperlinkCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)RenameCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)EnableCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DisableCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewNodeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewEmptyListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewDocumentListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)UpdateFilePaginationCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)GotoFileSheetCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ViewDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)OpenDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ManageDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachDocumentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteAttachmentCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AddRelationColumnCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InheritRelationColumnsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)InheritDownRelationColumnsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)DeleteEmptyRelationColumnsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MoveUpCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MoveDownCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SortAscendingCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)SortDescendingCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ConvertToListItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ExportCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ImportCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ShowSyncCopiesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ShowMasterCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)RefreshCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ExpandAllCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)ShowPropertiesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)MaintenanceCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)EditTagConfigurationCommand).RaiseCanExecuteChanged();

            ((DelegateCommand)NewSubNodeCollectionFolderCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeEFileCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeDocumentsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodePropertyClassCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodePropertyCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeQueryStructureNodesCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeQueryListItemsCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)RefreshQueryResultCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeBooleanAndCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeBooleanOrCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeBooleanNotCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeFilterItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeSortItemCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeTemplateSetCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)NewSubNodeTextEditorTemplateCommand).RaiseCanExecuteChanged();

            // The separator and menu properties are computed, so only these notifications make the
            // bound menu update.
            RaisePropertyChanged("ShowSeparator1");
            RaisePropertyChanged("ShowSeparator2");
            RaisePropertyChanged("ShowSeparator3");
            RaisePropertyChanged("ShowSeparator4");
            RaisePropertyChanged("ShowSeparator5");
            RaisePropertyChanged("ShowSeparator6");
            RaisePropertyChanged("ShowSeparator7");
            RaisePropertyChanged("ShowSeparator8");
            RaisePropertyChanged("ShowSeparator9");
            RaisePropertyChanged("ShowSeparator10");
            RaisePropertyChanged("ShowSeparator100");
            RaisePropertyChanged("ShowNewMenu");
            RaisePropertyChanged("ShowSortMenu");
            RaisePropertyChanged("ShowSeparatorNew0");
            RaisePropertyChanged("ShowSeparatorNew1");
            RaisePropertyChanged("ShowSeparatorNew2");
            RaisePropertyChanged("ShowSeparatorNew3");
            RaisePropertyChanged("ShowSeparatorNew4");
            RaisePropertyChanged("ShowInsertMenu");
            RaisePropertyChanged("ShowInsertAsChildMenu");
        }

        /// <summary>
        /// Every handler is marshalled to the UI thread, except the abort handler, which runs on a
        /// background thread and only cancels the worker.
        /// </summary>
        public override void SubscribeToEvents()
        {
            EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Subscribe(UnSelectAllTreeNodes, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFUnSelectTreeNodeEvent>().Subscribe(UnSelectTreeNodes, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Subscribe(SelectTreeNodes, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFUnCheckTreeNodeEvent>().Subscribe(UnCheckTreeNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFCheckTreeNodeEvent>().Subscribe(CheckTreeNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFExpandByPathAndSelectEvent>().Subscribe(ExpandByPathAndSelect, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFItemsValueChangedEvent>().Subscribe(ItemsValueChanged, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDetailsValueChangedEvent>().Subscribe(ItemsValueChanged, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAddStructureNodeEvent>().Subscribe(AddStructureNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAddStructureNodesEvent>().Subscribe(AddStructureNodes, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDeleteStructureNodeEvent>().Subscribe(DeleteStructureNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAddStructureNodeAttachmentEvent>().Subscribe(AddStructureNodeAttachment, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDeleteStructureNodeAttachmentEvent>().Subscribe(DeleteStructureNodeAttachment, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFCutStructureNodeEvent>().Subscribe(CutStructureNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFPasteStructureNodeEvent>().Subscribe(PasteStructureNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFTriggerStructureNodeSelectionEvent>().Subscribe(TriggerStructureNodeSelection, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Subscribe(ReloadStructureNode, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAttachModeActivatedEvent>().Subscribe(AttachModeActivated, ThreadOption.UIThread);
            // Runs on a background thread. CancelAsync only sets a flag, so no UI access is
            // needed.
            EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Subscribe(AbortAllBackgroundOperations, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Subscribe(BackgroundOperationStarted, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Subscribe(BackgroundOperationEnded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Subscribe(AttachmentProcessFinished, ThreadOption.UIThread);
        }

        /// <summary>
        /// Mirrors SubscribeToEvents one for one. Dispose calls it, so a disposed instance gets no
        /// more events.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFUnSelectAllTreeNodesEvent>().Unsubscribe(UnSelectAllTreeNodes);
            EventAggregator.GetEvent<NFUnSelectTreeNodeEvent>().Unsubscribe(UnSelectTreeNodes);
            EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Unsubscribe(SelectTreeNodes);
            EventAggregator.GetEvent<NFUnCheckTreeNodeEvent>().Unsubscribe(UnCheckTreeNode); 
            EventAggregator.GetEvent<NFCheckTreeNodeEvent>().Unsubscribe(CheckTreeNode); 
            EventAggregator.GetEvent<NFExpandByPathAndSelectEvent>().Unsubscribe(ExpandByPathAndSelect);
            EventAggregator.GetEvent<NFItemsValueChangedEvent>().Unsubscribe(ItemsValueChanged);
            EventAggregator.GetEvent<NFDetailsValueChangedEvent>().Unsubscribe(ItemsValueChanged);
            EventAggregator.GetEvent<NFAddStructureNodeEvent>().Unsubscribe(AddStructureNode);
            EventAggregator.GetEvent<NFAddStructureNodesEvent>().Unsubscribe(AddStructureNodes);
            EventAggregator.GetEvent<NFDeleteStructureNodeEvent>().Unsubscribe(DeleteStructureNode);
            EventAggregator.GetEvent<NFAddStructureNodeAttachmentEvent>().Unsubscribe(AddStructureNodeAttachment);
            EventAggregator.GetEvent<NFDeleteStructureNodeAttachmentEvent>().Unsubscribe(DeleteStructureNodeAttachment);
            EventAggregator.GetEvent<NFCutStructureNodeEvent>().Unsubscribe(CutStructureNode);
            EventAggregator.GetEvent<NFPasteStructureNodeEvent>().Unsubscribe(PasteStructureNode);
            EventAggregator.GetEvent<NFTriggerStructureNodeSelectionEvent>().Unsubscribe(TriggerStructureNodeSelection);
            EventAggregator.GetEvent<NFReloadStructureNodeEvent>().Unsubscribe(ReloadStructureNode);
            EventAggregator.GetEvent<NFAttachModeActivatedEvent>().Unsubscribe(AttachModeActivated);
            EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Unsubscribe(AbortAllBackgroundOperations);
            EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Unsubscribe(BackgroundOperationStarted);
            EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Unsubscribe(BackgroundOperationEnded);
            EventAggregator.GetEvent<NFAttachmentProcessFinishedEvent>().Unsubscribe(AttachmentProcessFinished);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region UpdateFilePagination Background Worker

        /// <summary>
        /// Runs on a worker thread. It collects the PDFs of the selected node's list items in sort
        /// order, gives each one a starting sheet number and stamps the numbers into the files. It
        /// then rewrites every page reference in the project to those sheets.
        /// </summary>
        private void UpdateFilePaginationWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            // Result starts as true. A failed stamping sets it to false, and the completion
            // handler reads it to show the partial-result message.
            e.Result = true;
            double progressValue = 0;

            var viewerController = ServiceLocator.Current.GetInstance<INFViewerController>();
            // Reads the selected node when the work starts. Without a structure node, a relation
            // column or list items, the work ends successfully with no change.
            NFStructureNode viewModel = SelectedNodeViewModel.GetNode() as NFStructureNode;
            if (viewModel == null)
            {
                return;
            }
            if (!viewModel.RelationColumns.Any() || !viewModel.RelationColumns[0].ListItems.Any())
            {
                return;
            }
            // Cursor changes must run on the UI thread, so they are queued through the dispatcher.
            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
                }));

            List<NFFile> files = new List<NFFile>();
            List<NFAttachment> attachments = new List<NFAttachment>();
            List<NFListItem> updatedDocumentListItems = new List<NFListItem>();
            List<NFStructureNode> updatedTables = new List<NFStructureNode>();
            // Sheets are numbered in list order, so the SortIndex ordering decides which file
            // comes first.
            var listItems = viewModel.RelationColumns[0].ListItems.OrderBy(n => n.SortIndex).ToList();
            // The first loop accounts for 10 percent of progress. With four items each step adds
            // 2.5.
            double perDocumentProgress = 10.0 / listItems.Count; //10% gesamt
            foreach (NFListItem node in listItems)
            {
                // Cancellation or an earlier failure stops here with Cancel set.
                if (UpdateFilePaginationWorker.CancellationPending || !(bool)e.Result)
                {
                    e.Cancel = true;
                    return;
                }
                // Only items whose first attachment references a document and has target type 0,
                // 30, 22 or 1 qualify.
                if (node.Attachments.Any() && node.Attachments[0].DocumentId != Guid.Empty)
                {
                    if (node.Attachments[0].TargetType == 0 || node.Attachments[0].TargetType == 30 
                        || node.Attachments[0].TargetType == 22 || node.Attachments[0].TargetType == 1)
                    {
                        NFDocument doc = RepositoryService.GetDocument(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id,
                            node.Attachments[0].DocumentId, true, true, true);

                        // The first file is used when it is a PDF, otherwise the second one. A
                        // document with neither contributes nothing.
                        if (doc.Files.Any())
                        {
                            if (doc.Files[0].Extension.ToLower() == ".pdf")
                            {
                                attachments.Add(node.Attachments[0]);
                                files.Add(doc.Files[0]);
                            }
                            else if (doc.Files.Count > 1 && doc.Files[1].Extension.ToLower() == ".pdf")
                            {
                                attachments.Add(node.Attachments[0]);
                                files.Add(doc.Files[1]);
                            }
                        }
                    }
                }
                progressValue += perDocumentProgress;
                UpdateFilePaginationWorker.ReportProgress((int)Math.Round(progressValue));
            }
            InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.AppStarting;
            }));

            // Stamping accounts for 40 percent, split across the files. Without files the whole 40
            // is added in one step below.
            perDocumentProgress = files.Count > 0 ? 40.0 / files.Count : 40.0 ; //40% gesamt
            int i = 0;
            if (files.Any())
            {             
                // Sheet numbers start at 1 and run on across files.
                int sheetNumber = 1;
                List<Guid> accessRefresh = new List<Guid>();
                foreach (NFFile file in files)
                {
                    if (UpdateFilePaginationWorker.CancellationPending || !(bool)e.Result)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // The attachments and files lists were filled together, so index i pairs each
                    // file with its attachment.
                    if (file.DocumentId.HasValue)
                    {
                        // The attachment is marked as paginated with type 30, and TargetValue1
                        // gets the file's first sheet number, which later steps parse back.
                        attachments[i].TargetType = 30;
                        attachments[i].TargetValue1 = sheetNumber.ToString(CultureInfo.InvariantCulture);
                        attachments[i].State = NFEntityState.Modified;
                        // A failed stamping sets Result to false. The check at the top of the next
                        // iteration then cancels the run. A failure on the last file instead
                        // completes with the partial-result message.
                        if (!(viewerController.AddSheetNumbersAsAnnotations(file, sheetNumber)))
                        {
                            e.Result = false;
                        }
                        // A double-sided file uses one sheet per two pages, rounded up. For
                        // example, 5 pages take 5/2 + 5%2 = 3 sheets, so a file starting at sheet
                        // 1 is followed by one starting at sheet 4. A single-sided file uses one
                        // sheet per page.
                        if (file.DoubleSided)
                        {
                            sheetNumber += file.PageCount / 2 + file.PageCount % 2;
                        }
                        else
                        {
                            sheetNumber += file.PageCount;
                        }

                        // Collects the ids of the stamped documents, so their attachment views can
                        // be refreshed once the numbers are saved.
                        accessRefresh.Add(file.DocumentId.Value);
                    }
                    i++;
                    progressValue += perDocumentProgress;
                    UpdateFilePaginationWorker.ReportProgress((int)Math.Round(progressValue));
                }
                if (UpdateFilePaginationWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // Saves the sheet numbers before rewriting references, because the following loop
                // reads them back from TargetValue1.
                RepositoryService.SaveAttachments(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, attachments, true);

                if (UpdateFilePaginationWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                EventAggregator.GetEvent<NFRefreshAttachmentsEvent>().Publish(accessRefresh.ToArray());
            }
            else
            {
                // Adds the file step's share at once when there was nothing to stamp.
                progressValue += perDocumentProgress;
                UpdateFilePaginationWorker.ReportProgress((int)Math.Round(progressValue));
            }
            
            List<NFDocument> updatedDocuments = new List<NFDocument>();

            List<NFAttachment> attachmentsToRemove = new List<NFAttachment>();
            // Loads all project attachments except the paginated type 30 ones, because those
            // already hold sheet starts.
            List<NFAttachment> allAttachments = RepositoryService.GetAttachmentsForProject(MyStructureItemViewModel.Engine.EndpointNamePostfix,
                MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id).Where(n => n.TargetType != 30).ToList();

            // This loop accounts for 47 percent. Progress is reported before the cancellation
            // check in each iteration.
            perDocumentProgress = 47.0 / allAttachments.Count; //47% gesamt
            foreach (NFAttachment Attachment in allAttachments)
            {
                progressValue += perDocumentProgress;
                UpdateFilePaginationWorker.ReportProgress((int)Math.Round(progressValue));

                if (UpdateFilePaginationWorker.CancellationPending)
                {
                    e.Cancel = true;
                    return;
                }

                // An attachment on a paginated document is rewritten from page to sheet numbers.
                // Otherwise only a type 8 reference is reverted to a page reference.
                NFAttachment attachment = attachments.FirstOrDefault(n => n.DocumentId == Attachment.DocumentId);
                if (attachment != null)
                {
                    // The document's first sheet, as written in the stamping phase.
                    int sheetCount = Int32.Parse(attachment.TargetValue1);
                    // Each document is fetched at most once and cached in updatedDocuments. A
                    // document without files is skipped.
                    NFDocument doc = updatedDocuments.FirstOrDefault(n => n.Id == Attachment.DocumentId);
                    if(doc == null)
                    {
                        doc = RepositoryService.GetDocument(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Attachment.DocumentId, true, true, true);
                        if (doc == null || !doc.Files.Any())
                        {
                            continue;
                        }
                        updatedDocuments.Add(doc);
                    }
                        
                    NFFile pdfFile = doc.Files.FirstOrDefault(f => f.Extension.ToLower() == ".pdf");
                    if (pdfFile != null)
                    {
                        NFListItem listItem = null;
                        NFStructureNode structureNode = null;
                        // The list item is fetched from the repository, while the structure node
                        // is taken from the project manager. Only one of them is looked up,
                        // depending on which id the attachment carries.
                        if (Attachment.ListItemId != null && Attachment.ListItemId.Value != Guid.Empty)
                        {
                            listItem = RepositoryService.GetListItem(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, Attachment.ListItemId.Value, false, false, false, false, false, false);
                        }
                        else if (Attachment.StructureNodeId != null && Attachment.StructureNodeId.Value != Guid.Empty)
                        {
                            structureNode = MyStructureItemViewModel.ProjectManager.FindStructureNodeById(Attachment.StructureNodeId.Value);
                        }
                        // Type 1 becomes type 8 and gets a sheet number, and type 22 becomes type
                        // 23 with sheet ranges. Existing type 8 and 23 attachments are recomputed
                        // the same way.
                        if (Attachment.TargetType == 1)
                        {
                            Attachment.TargetType = 8;
                            
                            // Double-sided: sheet is start + (page - 1) / 2. An odd page is the
                            // front of the sheet and an even page the back. For example, start 4
                            // and page 4 give sheet 5, back.
                            if(pdfFile.DoubleSided)
                            {
                                Attachment.Sheet = sheetCount + ((Attachment.Page - 1) / 2);
                                Attachment.TargetValue1 = $"{Attachment.Sheet} ({(Attachment.Page % 2 == 1 ? Resources.Strings.FileSheetFrontShort : Resources.Strings.FileSheetBackShort)})";
                                Attachment.TargetValue2 = Attachment.Page % 2 == 1 ? "SHEETFRONT" : "SHEETBACK";
                            }
                            else
                            {
                                // Single-sided: sheet is start + page - 1. For example, start 4
                                // and page 3 give sheet 6.
                                Attachment.Sheet = sheetCount + Attachment.Page - 1;
                                Attachment.TargetValue1 = Attachment.Sheet.ToString(CultureInfo.InvariantCulture);
                                Attachment.TargetValue2 = "";
                            }
                        }
                        else if (Attachment.TargetType == 22)
                        {
                            Attachment.TargetType = 23;
                            // TargetValue1 holds a page range such as "3-6". Anything that does
                            // not split into exactly two parts leaves both pages at 0, so no range
                            // is written.
                            string[] range = Attachment.TargetValue1.Split(new[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
                            int pageStart = 0;
                            int pageEnd = 0;
                            if (range.Length == 2)
                            {
                                int.TryParse(range[0], out pageStart);
                                int.TryParse(range[1], out pageEnd);
                            }
                            // A range is written only when the start is at least 1 and the end is
                            // not before it. The pages are kept in RangeStart and RangeEnd for
                            // later runs.
                            if (pageEnd >= pageStart && pageStart > 0)
                            {
                                Attachment.RangeStart = pageStart.ToString();
                                Attachment.RangeEnd = pageEnd.ToString();
                                if (pdfFile.DoubleSided)
                                {
                                    Attachment.TargetValue1 = $"{sheetCount + ((pageStart - 1) / 2)} ({(pageStart % 2 == 1 ? Resources.Strings.FileSheetFrontShort : Resources.Strings.FileSheetBackShort)}) - {sheetCount + ((pageEnd - 1) / 2)} ({(pageEnd % 2 == 1 ? Resources.Strings.FileSheetFrontShort : Resources.Strings.FileSheetBackShort)})";
                                    Attachment.TargetValue2 = pageStart % 2 == 1 ? "SHEETFRONT" : "SHEETBACK";
                                }
                                else
                                {
                                    // Single-sided: with first sheet 10, pages 3-6 become "12-15".
                                    Attachment.TargetValue1 = $"{sheetCount + pageStart - 1}-{sheetCount + pageEnd - 1}";
                                    Attachment.TargetValue2 = "";
                                }
                            }
                        }
                        else if (Attachment.TargetType == 8)
                        {
                            if (pdfFile.DoubleSided)
                            {
                                Attachment.Sheet = sheetCount + ((Attachment.Page - 1) / 2);
                                Attachment.TargetValue1 = $"{Attachment.Sheet} ({(Attachment.Page % 2 == 1 ? Resources.Strings.FileSheetFrontShort : Resources.Strings.FileSheetBackShort)})";
                                Attachment.TargetValue2 = Attachment.Page % 2 == 1 ? "SHEETFRONT" : "SHEETBACK";
                            }
                            else
                            {
                                Attachment.Sheet = sheetCount + Attachment.Page - 1;
                                Attachment.TargetValue1 = Attachment.Sheet.ToString(CultureInfo.InvariantCulture);
                                Attachment.TargetValue2 = "";
                            }
                        }
                        else if (Attachment.TargetType == 23)
                        {
                            // A type 23 attachment is recomputed from its stored RangeStart and
                            // RangeEnd, not from TargetValue1, which already holds sheet text.
                            int pageStart = 0;
                            int pageEnd = 0;
                            int.TryParse(Attachment.RangeStart, out pageStart);
                            int.TryParse(Attachment.RangeEnd, out pageEnd);
                            if (pageEnd >= pageStart && pageStart > 0)
                            {
                                if (pdfFile.DoubleSided)
                                {
                                    Attachment.TargetValue1 = $"{sheetCount + ((pageStart - 1) / 2)} ({(pageStart % 2 == 1 ? Resources.Strings.FileSheetFrontShort : Resources.Strings.FileSheetBackShort)}) - {sheetCount + ((pageEnd - 1) / 2)} ({(pageEnd % 2 == 1 ? Resources.Strings.FileSheetFrontShort : Resources.Strings.FileSheetBackShort)})";
                                    Attachment.TargetValue2 = pageStart % 2 == 1 ? "SHEETFRONT" : "SHEETBACK";
                                }
                                else
                                {
                                    Attachment.TargetValue1 = $"{sheetCount + pageStart - 1}-{sheetCount + pageEnd - 1}";
                                    Attachment.TargetValue2 = "";
                                }
                            }
                        }
                        // A remark that starts with the localized prefix resource is replaced with
                        // the formatted sheet text, and its owner is queued for saving.
                        if (Attachment.TargetType == 8 || Attachment.TargetType == 23)
                        {
                            if (listItem != null && listItem.Remarks.StartsWith(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000113, StringComparison.InvariantCultureIgnoreCase))
                            {
                                listItem.Remarks = string.Format(Elvobex.Tools.Strings.NFDocxExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte, Attachment.TargetValue1);
                                listItem.State = NFEntityState.Modified;
                                updatedDocumentListItems.Add(listItem);
                            }
                            else if (structureNode != null && structureNode.Remarks.StartsWith(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000113, StringComparison.InvariantCultureIgnoreCase))
                            {
                                structureNode.Remarks = string.Format(Elvobex.Tools.Strings.NFDocxExportProvider_InsertTitleAndDateIntoTableCell_Blatt__0__der_Akte, Attachment.TargetValue1);
                                structureNode.State = NFEntityState.Modified;
                                updatedTables.Add(structureNode);
                            }
                        }
                    }
                    // Marks the attachment Modified and queues it for saving, even when no PDF was
                    // found in its document.
                    Attachment.State = NFEntityState.Modified;
                    attachmentsToRemove.Add(Attachment);
                }
                else if (Attachment.TargetType == 8)
                {
                    // A type 8 attachment whose document was not paginated in this run goes back
                    // to type 1. The page number is placed back into TargetValue1 and the sheet is
                    // reset to 0.
                    Attachment.TargetType = 1;
                    Attachment.Sheet = 0;
                    Attachment.TargetValue1 = Attachment.Page.ToString(CultureInfo.InvariantCulture);
                    Attachment.TargetValue2 = "";
                    Attachment.State = NFEntityState.Modified;
                    attachmentsToRemove.Add(Attachment);
                }
            }
            if (UpdateFilePaginationWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Only attachments, list items and tables that changed are saved, each kind in a
            // separate call.
            if (attachmentsToRemove.Any())
            {
                RepositoryService.SaveAttachments(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, attachmentsToRemove, true);
            }

            if (updatedDocumentListItems.Any())
            {
                RepositoryService.SaveListItems(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, updatedDocumentListItems, true, false);
            }

            if (updatedTables.Any())
            {
                RepositoryService.SaveStructureNodes(MyStructureItemViewModel.Engine.EndpointNamePostfix, MyStructureItemViewModel.Repository.Id, MyStructureItemViewModel.Project.Id, updatedTables, true, false);
            }

            if (UpdateFilePaginationWorker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Reports the last progress steps. The completion handler then resets the global
            // progress flags.
            UpdateFilePaginationWorker.ReportProgress(98);

            UpdateFilePaginationWorker.ReportProgress(99);
        }

        /// <summary>
        /// Raised on the UI thread because the worker was created there. It publishes the
        /// percentage to the global progress display.
        /// </summary>
        private void UpdateFilePaginationWorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            InfrastructureClientService.BackgroundOperationProgress = e.ProgressPercentage;
        }

        /// <summary>
        /// Runs on the UI thread when the worker ends. It resets the cursor and progress flags,
        /// then reports an error, a cancellation, a partial result or success.
        /// </summary>
        private void UpdateFilePaginationWorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Mouse.OverrideCursor = null;
            // An exception from DoWork is written to the protocol event and also shown in an error
            // box.
            if (e.Error != null)
            {
                InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
                InfrastructureClientService.BackgroundOperationIsRunning = false;
                string x = String.Format(Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_);
                x += e.Error.ToString();
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(x);
                InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_2),
                    Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Fehler,
                    NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Error);
            }
            else if (e.Cancelled)
            {
                InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
                InfrastructureClientService.BackgroundOperationIsRunning = false;
                InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginierung_der_Akte_wurde_vorzeitig_abgebrochen_),
                    Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Hinweis,
                    NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Warning);
            }
            else
            {
                InfrastructureClientService.BackgroundOperationIsInDeterminate = false;
                InfrastructureClientService.BackgroundOperationIsRunning = false;

                // On normal completion the root is refreshed, so the tree shows the new sheet
                // numbers.
                RootNodes.First().OnRefresh();
                // Result is false when a file could not be stamped. Then the partial-result
                // message is shown instead of the success message.
                if (e.Result != null && !(bool)e.Result)
                {
                    InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginierung_der_Akte_konnte_nicht_vollständig_ausgeführt_werden_),
                        Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Hinweis,
                        NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Warning);
                }
                else
                {
                    InfrastructureClientService.ShowMessageBox(String.Format(Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Die_Paginierung_der_Akte_wurde_erfolgreich_erzeugt_bzw__aktualisiert_),
                        Elvobex.Tools.Strings.NFProjectStructureViewModel_UpdateFilePaginationWorkerRunWorkerCompleted_Hinweis,
                        NFMessageBoxButton.OK, Elvobex.Common.NFMessageBoxImage.Information);
                }
            }
        }

        #endregion
    }
}

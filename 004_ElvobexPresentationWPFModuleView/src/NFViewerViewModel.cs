/*
 * Drives a docked file viewer that shows PDFs, bitmaps, audio and video, and turns what is shown
 * into attachment requests for the open project. Display requests arrive as aggregator events
 * subscribed in the constructor for the object's whole life. Tree-selection, relation, shortcut
 * and close events are subscribed only while the view is visible, through SubscribeToEvents and
 * UnsubscribeFromEvents. The attachment-info handlers open the file through INFViewerView and
 * stamp ShownAttachmentInfo with the active engine and tree node. The attach commands copy that
 * info through CreateAttachmentInfo, optionally highlight the selected PDF text, and publish it to
 * the dialog, silent-attach or pool events. Settings are read once in the constructor, and several
 * toggles write themselves back through SystemService as they change.
 */
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using System.Windows.Forms;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using System.Windows.Input;
using System.Drawing;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Exported to MEF as one shared instance, so every importer gets the same view model and the
    /// same subscriptions. While its visibility-dependent events are subscribed, it also sits in
    /// the infrastructure's shutdown, all-projects-closed and project-closed subscriber lists
    /// through the three interfaces implemented here.
    /// </summary>
    [Export(typeof(NFViewerViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFViewerViewModel : NFViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber, INFProjectClosedSubscriber
    {
        /// <summary>
        /// Guards Dispose so the aggregator subscriptions are released only once, even if Dispose
        /// is called again.
        /// </summary>
        private bool _Disposed;

        private Guid _MyGuid = Guid.NewGuid();
        /// <summary>
        /// Visibility of the PDF viewer, saved when WinFormControlsVisibility hides the hosted
        /// controls and written back when it shows them again.
        /// </summary>
        private bool _PdfViewerWasVisible;
        /// <summary>
        /// Same saved-visibility role as the PDF flag above, for the video and audio viewer.
        /// </summary>
        private bool _VideoAudioViewerWasVisible;
        /// <summary>
        /// Path of the file last routed to the viewer. Empty means nothing is loaded, which Title
        /// and the Can* checks test with IsNullOrWhiteSpace.
        /// </summary>
        private string _Filename = "";
        private string _Message1 = "";
        private string _Message2 = "";

        /// <summary>
        /// First of three mutually exclusive tracking modes. Turning any one on clears the other
        /// two fields and switches the PDF viewer into Track mode.
        /// </summary>
        private bool _AutoAttachByDialog;
        private bool _AutoAttachToList;
        private bool _CollectAndAttachMarkings;
        private bool _RefreshAllways;
        private bool _AppendTitleText;
        private bool _FullscreenMode;
        private bool _MenuMinimized;
        /// <summary>
        /// GetSettings forces this back to true on every load, whatever value was saved.
        /// </summary>
        private bool _TargetInDocument = true;
        /// <summary>
        /// Backing field of TitleText, not of the computed Title property.
        /// </summary>
        private string _Title = "";

        /// <summary>
        /// Combined with IsEnabled in the getter, so the column picker is active only when both are
        /// true.
        /// </summary>
        private bool _RelationColumnSelectionEnabled;
        private NFRelationColumnViewModel _SelectedRelationColumn;
        private NFCategory _SelectedRelationColumnCategory;
        private NFRelationRowModel _SelectedRelationRow;

        /// <summary>
        /// Order matters here. GetSettings runs before the commands exist and reaches only setters
        /// that never call UpdateCommandStates. Anything that does call it must come after the
        /// commands are created, because it casts each command and would fail on a null one.
        /// </summary>
        public NFViewerViewModel() : base(true)
        {
            // Resolved once from the global service locator when the view model is created.
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();

            IsEnabled = true;
            ShownEFileStructureNode = null;
            RelationColumns = new NFObservableCollection<NFRelationColumnViewModel>();
            RelationRows = new NFObservableCollection<NFRelationRowModel>();

            GetSettings();

            // These nine display subscriptions live from construction until Dispose, so a file can
            // be pushed to the viewer even while it is hidden; each handler then sets ViewVisible
            // itself. ThreadOption.UIThread dispatches every handler onto the UI thread, where the
            // WPF and WinForms controls are touched.
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFWinFormControlsVisibilityEvent>().Subscribe(WinFormControlsVisibility, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFViewPdfByAttachmentInfoEvent>().Subscribe(ViewPdfByAttachmentInfo, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFViewBitmapByAttachmentInfoEvent>().Subscribe(ViewBitmapByAttachmentInfo, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFPlayVideoByAttachmentInfoEvent>().Subscribe(PlayVideoByAttachmentInfo, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFPlayAudioByAttachmentInfoEvent>().Subscribe(PlayAudioByAttachmentInfo, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFViewFileEvent>().Subscribe(ViewFile, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFViewFileByAttachmentInfoEvent>().Subscribe(ViewFileByAttachmentInfo, ThreadOption.UIThread);

            // Every command is a Prism DelegateCommand, and UpdateCommandStates depends on that
            // when it casts them to raise CanExecuteChanged.
            NotImplementedCommand = new DelegateCommand(OnNotImplemented, CanNotImplemented);
            HelpCommand = new DelegateCommand(OnHelp, CanHelp);
            LoadFileCommand = new DelegateCommand(OnLoadFile, CanLoadFile);
            CloseFileCommand = new DelegateCommand(OnCloseFile, CanCloseFile);
            AttachViaDialogCommand = new DelegateCommand(OnAttachViaDialog, CanAttachViaDialog);
            AttachToStructureCommand = new DelegateCommand(OnAttachToStructure, CanAttachToStructure);
            AttachToListCommand = new DelegateCommand(OnAttachToList, CanAttachToList);
            AttachToPoolCommand = new DelegateCommand(OnAttachToPool, CanAttachToPool);
            AddHyperlinkAsLinkAnnotationCommand = new DelegateCommand(OnAddHyperlinkAsLinkAnnotation, CanAddHyperlinkAsLinkAnnotation);

            // Assigned only after all commands exist. A true value changes the property, and the
            // setter then calls UpdateCommandStates, which needs every command to be non-null.
            RefreshAllways = SystemService.GetBoolSetting("RefreshViewerByListItemSelection", false);

            // Raises CanExecuteChanged once so bound controls pick up the initial enabled state.
            UpdateCommandStates();
        }

        /// <summary>
        /// Releases the nine constructor subscriptions, then the visibility-dependent ones through
        /// UnsubscribeFromEvents, which returns early when nothing is subscribed. The base Dispose
        /// runs on every call, including repeated ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
                EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
                EventAggregator.GetEvent<NFWinFormControlsVisibilityEvent>().Unsubscribe(WinFormControlsVisibility);
                EventAggregator.GetEvent<NFViewPdfByAttachmentInfoEvent>().Unsubscribe(ViewPdfByAttachmentInfo);
                EventAggregator.GetEvent<NFViewBitmapByAttachmentInfoEvent>().Unsubscribe(ViewBitmapByAttachmentInfo);
                EventAggregator.GetEvent<NFPlayVideoByAttachmentInfoEvent>().Unsubscribe(PlayVideoByAttachmentInfo);
                EventAggregator.GetEvent<NFPlayAudioByAttachmentInfoEvent>().Unsubscribe(PlayAudioByAttachmentInfo);
                EventAggregator.GetEvent<NFViewFileEvent>().Unsubscribe(ViewFile);
                EventAggregator.GetEvent<NFViewFileByAttachmentInfoEvent>().Unsubscribe(ViewFileByAttachmentInfo);

                UnsubscribeFromEvents();
            }

            _Disposed = true;
            base.Dispose(disposing);
        }

        #region Properties

        /// <summary>
        /// Supplied from outside after construction. ViewVisible and most handlers dereference it,
        /// so it must be set before the view is shown or any display event arrives.
        /// </summary>
        public INFViewerView View { get; set; }

        /// <summary>
        /// Also assigned from outside. The auto-attach setters, the attach commands,
        /// WinFormControlsVisibility and ProjectClosed use it directly, so it must be set before
        /// they run.
        /// </summary>
        public NFPdfViewerViewModel PdfViewModel { get; set; }

        public NFBitmapViewerViewModel BitmapViewModel { get; set; }

        public NFVideoAudioViewerViewModel VideoAudioViewModel { get; set; }

        /// <summary>
        /// Reads the view's real hidden state instead of a field, so it follows the docking
        /// framework when the pane is hidden or closed. The setter acts only on a real change:
        /// showing calls View.Show and then subscribes; hiding first clears the viewer with Clear's
        /// defaults, then unsubscribes, then hides.
        /// </summary>
        public bool ViewVisible
        {
            get { return !View.Hidden(); }
            set
            {
                if (!View.Hidden() != value)
                {
                    if (value)
                    {
                        View.Show();
                        SubscribeToEvents();
                    }
                    else
                    {
                        Clear();
                        UnsubscribeFromEvents();
                        View.Hide();
                    }

                    RaisePropertyChanged("ViewVisible");
                }
            }
        }

        public INFProjectController ProjectController { get; private set; }

        /// <summary>
        /// The attachment currently displayed; null means nothing attachable is shown, which
        /// disables CloseFile and every attach command. The attach commands never publish it
        /// directly but copy it through CreateAttachmentInfo.
        /// </summary>
        public NFExtendedAttachmentInfo ShownAttachmentInfo { get; set; }

        /// <summary>
        /// Set only by ViewPdfByAttachmentInfo when the shown PDF belongs to an e-file node.
        /// CreateAttachmentInfo needs it to build the second hyperlink of the combined SourceUri.
        /// </summary>
        public NFStructureNode ShownEFileStructureNode { get; set; }

        /// <summary>
        /// Changing the path also raises Title, whose text ends with the file's name.
        /// </summary>
        public string Filename
        {
            get
            {
                return _Filename;
            }
            set
            {
                if (value != _Filename)
                {
                    _Filename = value;
                    RaisePropertyChanged("Filename");
                    RaisePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Status text embedded in Title. Each display handler resets it to empty first,
        /// ViewPdfByAttachmentInfo may append an e-file marker, and CanAddHyperlinkAsLinkAnnotation
        /// searches it for the text of Strings.NFViewerView_OpenPdfFile_OUT_OF_BAND.
        /// </summary>
        public string Message1
        {
            get
            {
                return _Message1;
            }
            set
            {
                if (value != _Message1)
                {
                    _Message1 = value;
                    RaisePropertyChanged("Message1");
                    RaisePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Second status slot, placed after Message1 in Title and raising Title on change.
        /// </summary>
        public string Message2
        {
            get
            {
                return _Message2;
            }
            set
            {
                if (value != _Message2)
                {
                    _Message2 = value;
                    RaisePropertyChanged("Message2");
                    RaisePropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// Built on every read from the dialog title, both messages, an optional fullscreen marker
        /// and the bare file name. Example: Filename "C:\docs\a.pdf", empty messages and fullscreen
        /// off give the dialog title, then four spaces (one after each empty message plus the fixed
        /// two), then "a.pdf". Having no backing field, it relies on each input setter to raise
        /// Title.
        /// </summary>
        public string Title
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Filename))
                {
                    if (FullscreenMode)
                    {
                        return string.Format("{0} {1} {2} {3}",
                            Strings.ElvobexManagerDialogTitle, Message1, Message2,
                            Strings.NFViewerViewModel_Title_VOLLBILDANSICHT);
                    }

                    return string.Format("{0} {1} {2}",
                        Strings.ElvobexManagerDialogTitle, Message1, Message2);
                }

                // Only the name part is shown. ZlpFileInfo comes from ZetaLongPaths, which handles
                // paths beyond the classic length limit.
                var file = new ZetaLongPaths.ZlpFileInfo(Filename);

                if (FullscreenMode)
                {
                    return string.Format("{0} {1} {2} {3}  {4}",
                        Strings.ElvobexManagerDialogTitle, Message1, Message2,
                        Strings.NFViewerViewModel_Title_VOLLBILDANSICHT,
                        file.Name);
                }

                return string.Format("{0} {1} {2}  {3}",
                    Strings.ElvobexManagerDialogTitle, Message1, Message2,
                    file.Name);
            }
        }

        /// <summary>
        /// Entering fullscreen also minimizes the menu, and leaving it restores the menu, because
        /// MenuMinimized is set to the same value before the field changes. Both values are
        /// persisted. The key written here must stay identical to the one GetSettings reads.
        /// </summary>
        public bool FullscreenMode
        {
            get
            {
                return _FullscreenMode;
            }
            set
            {
                if (value != _FullscreenMode)
                {
                    MenuMinimized = value;
                    _FullscreenMode = value;
                    RaisePropertyChanged("FullscreenMode");
                    RaisePropertyChanged("Title");
                    SystemService.SaveSetting("VieweFullscreenMode", _FullscreenMode);
                }
            }
        }

        /// <summary>
        /// Persisted on every change. It is also driven by FullscreenMode, so the last of the two
        /// assignments decides its value.
        /// </summary>
        public bool MenuMinimized
        {
            get
            {
                return _MenuMinimized;
            }
            set
            {
                if (value != _MenuMinimized)
                {
                    _MenuMinimized = value;
                    RaisePropertyChanged("MenuMinimized");
                    SystemService.SaveSetting("ViewerMenuMinimized", _MenuMinimized);
                }
            }
        }

        /// <summary>
        /// Persisted on change, though GetSettings overwrites it with true on every load.
        /// </summary>
        public bool TargetInDocument
        {
            get
            {
                return _TargetInDocument;
            }
            set
            {
                if (value != _TargetInDocument)
                {
                    _TargetInDocument = value;
                    RaisePropertyChanged("TargetInDocument");
                    SystemService.SaveSetting("AttachTargetInDocument", _TargetInDocument);
                }
            }
        }

        /// <summary>
        /// Switching on clears AutoAttachToList and CollectAndAttachMarkings by writing their
        /// fields directly, so their setters' track-mode side effects are skipped; it then puts the
        /// PDF viewer into Track mode. Switching off sets Undefined. Command states refresh either
        /// way because CanAddHyperlinkAsLinkAnnotation requires all three modes to be off.
        /// </summary>
        public bool AutoAttachByDialog
        {
            get
            {
                return _AutoAttachByDialog;
            }
            set
            {
                if (value != _AutoAttachByDialog)
                {
                    _AutoAttachByDialog = value;
                    RaisePropertyChanged("AutoAttachByDialog");

                    if (_AutoAttachByDialog)
                    {
                        _AutoAttachToList = false;
                        RaisePropertyChanged("AutoAttachToList");

                        _CollectAndAttachMarkings = false;
                        RaisePropertyChanged("CollectAndAttachMarkings");

                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }
                    else
                    {
                        PdfViewModel.TrackModeState = TrackModeState.Undefined;
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Same exclusivity rule as AutoAttachByDialog, with this mode as the one left on.
        /// </summary>
        public bool AutoAttachToList
        {
            get
            {
                return _AutoAttachToList;
            }
            set
            {
                if (value != _AutoAttachToList)
                {
                    _AutoAttachToList = value;
                    RaisePropertyChanged("AutoAttachToList");

                    if (_AutoAttachToList)
                    {
                        _AutoAttachByDialog = false;
                        RaisePropertyChanged("AutoAttachByDialog");

                        _CollectAndAttachMarkings = false;
                        RaisePropertyChanged("CollectAndAttachMarkings");

                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }
                    else
                    {
                        PdfViewModel.TrackModeState = TrackModeState.Undefined;
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Same exclusivity rule again. OnAttachToPool also reads this flag to decide whether a
        /// highlight must use the selected relation column's color.
        /// </summary>
        public bool CollectAndAttachMarkings
        {
            get
            {
                return _CollectAndAttachMarkings;
            }
            set
            {
                if (value != _CollectAndAttachMarkings)
                {
                    _CollectAndAttachMarkings = value;
                    RaisePropertyChanged("CollectAndAttachMarkings");

                    if (_CollectAndAttachMarkings)
                    {
                        _AutoAttachByDialog = false;
                        RaisePropertyChanged("AutoAttachByDialog");

                        _AutoAttachToList = false;
                        RaisePropertyChanged("AutoAttachToList");

                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }
                    else
                    {
                        PdfViewModel.TrackModeState = TrackModeState.Undefined;
                    }

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Persisted under the same key the constructor reads. ViewPdfByAttachmentInfo checks that
        /// key to clear the viewer before opening a PDF; the handler reads the setting, not this
        /// property.
        /// </summary>
        public bool RefreshAllways
        {
            get
            {
                return _RefreshAllways;
            }
            set
            {
                if (value != _RefreshAllways)
                {
                    _RefreshAllways = value;
                    RaisePropertyChanged("RefreshAllways");
                    SystemService.SaveSetting("RefreshViewerByListItemSelection", _RefreshAllways);
                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Free text, separate from the computed Title; Clear resets it to empty.
        /// </summary>
        public string TitleText
        {
            get { return _Title; }
            set
            {
                if (value != _Title) { _Title = value; RaisePropertyChanged("TitleText"); }
            }
        }

        /// <summary>
        /// The setter notifies only when the stored flag changes. A change of IsEnabled alone
        /// reaches the UI only through the explicit notifications in UpdateCommandStates and
        /// Initialize.
        /// </summary>
        public bool RelationColumnSelectionEnabled
        {
            get
            {
                return _RelationColumnSelectionEnabled && IsEnabled;
            }
            set
            {
                if (value != _RelationColumnSelectionEnabled)
                {
                    _RelationColumnSelectionEnabled = value;
                    RaisePropertyChanged("RelationColumnSelectionEnabled");
                }
            }
        }

        /// <summary>
        /// Persisted on every change and restored by GetSettings.
        /// </summary>
        public bool AppendTitleText
        {
            get
            {
                return _AppendTitleText;
            }
            set
            {
                if (value != _AppendTitleText)
                {
                    _AppendTitleText = value;
                    RaisePropertyChanged("AppendTitleText");
                    SystemService.SaveSetting("ViewerAppendTitleText", _AppendTitleText);
                }
            }
        }

        /// <summary>
        /// Rebuilt on each tree selection. After a structure node is selected, index 0 is the
        /// synthetic column added by StructureNodeSelectedInTree.
        /// </summary>
        public NFObservableCollection<NFRelationColumnViewModel> RelationColumns { get; set; }

        /// <summary>
        /// Selecting a column copies its category, whose RGB values color highlights in the attach
        /// commands, and enables the picker. Clearing the selection disables the picker but leaves
        /// the last category in place.
        /// </summary>
        public NFRelationColumnViewModel SelectedRelationColumn
        {
            get
            {
                return _SelectedRelationColumn;
            }
            set
            {
                if (value != _SelectedRelationColumn)
                {
                    _SelectedRelationColumn = value;
                    RaisePropertyChanged("SelectedRelationColumn");

                    if (_SelectedRelationColumn != null)
                    {
                        SelectedRelationColumnCategory = _SelectedRelationColumn.Category;
                        RelationColumnSelectionEnabled = true;
                    }
                    else
                    {
                        RelationColumnSelectionEnabled = false;
                    }
                }
            }
        }

        public NFCategory SelectedRelationColumnCategory
        {
            get
            {
                return _SelectedRelationColumnCategory;
            }
            set
            {
                if (value != _SelectedRelationColumnCategory)
                {
                    _SelectedRelationColumnCategory = value;
                    RaisePropertyChanged("SelectedRelationColumnCategory");
                }
            }
        }

        /// <summary>
        /// Filled from the node's row-title tags or appended to by RelationRowCreated.
        /// NFRelationRowModel.ToString supplies the displayed text.
        /// </summary>
        public NFObservableCollection<NFRelationRowModel> RelationRows { get; set; }

        /// <summary>
        /// Toggles RelationColumnSelectionEnabled the same way a column selection does, so
        /// whichever of the two selections changed last decides the flag.
        /// </summary>
        public NFRelationRowModel SelectedRelationRow
        {
            get
            {
                return _SelectedRelationRow;
            }
            set
            {
                if (value != _SelectedRelationRow)
                {
                    _SelectedRelationRow = value;
                    RaisePropertyChanged("SelectedRelationRow");

                    if (_SelectedRelationRow != null)
                    {
                        RelationColumnSelectionEnabled = true;
                    }
                    else
                    {
                        RelationColumnSelectionEnabled = false;
                    }
                }
            }
        }

        public string LastFilenameWithAnnotationError { get; set; }

        /// <summary>
        /// Read from settings on every access with no cached value, so Initialize raises a change
        /// notice to make bindings read it again.
        /// </summary>
        public bool UseImplicitRelationRow
        {
            get
            {
                return SystemService.GetBoolSetting("UseImplicitRelationRow", false);
            }
        }

        #region Commands

        public ICommand NotImplementedCommand { get; private set; }

        public ICommand HelpCommand { get; private set; }

        public ICommand LoadFileCommand { get; private set; }

        public ICommand CloseFileCommand { get; private set; }

        public ICommand AttachViaDialogCommand { get; private set; }

        public ICommand AttachToStructureCommand { get; private set; }

        public ICommand AttachToListCommand { get; private set; }

        public ICommand AttachToPoolCommand { get; private set; }

        public ICommand AddHyperlinkAsLinkAnnotationCommand { get; private set; }

        #endregion

        #endregion

        #region Subscriber

        private void ResetSecondaryViews(object Obj) { }

        /// <summary>
        /// Runs after a docking layout is restored, for any pane. A reader-mode license hides the
        /// viewer whatever the layout says. For the viewer's own pane, the subscriptions are then
        /// aligned with the visibility the layout produced.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (ViewVisible && InfrastructureClientService.ReaderModeByLicense)
            {
                ViewVisible = false;
            }

            if (Tag == "ViewerPane")
            {
                RaisePropertyChanged("ViewVisible");

                if (ViewVisible)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// For the viewer's own pane, re-raises ViewVisible from the view's hidden state and drops
        /// or keeps the visibility-dependent subscriptions to match.
        /// </summary>
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "ViewerPane")
            {
                RaisePropertyChanged("ViewVisible");

                if (ViewVisible)
                {
                    SubscribeToEvents();
                }
                else
                {
                    UnsubscribeFromEvents();
                }
            }
        }

        /// <summary>
        /// Empties both relation lists, re-enables the view model and disables the picker.
        /// SelectedRelationColumn and SelectedRelationRow keep their old objects, so a later
        /// StructureNodeSelectedInTree can still match their titles.
        /// </summary>
        private void ProjectNodeSelectedInTree(NFProject Project)
        {
            UpdateCommandStates();

            RelationColumns.Clear();
            RelationRows.Clear();
            IsEnabled = true;
            RelationColumnSelectionEnabled = false;
        }

        /// <summary>
        /// Rebuilds the column and row lists for the selected node and keeps the user's previous
        /// choices by title where possible. Column 0 is always a synthetic entry of type Empty with
        /// an empty Guid. The attach commands treat that entry like no relation column and mark
        /// text in the configured default color. The node's own columns follow in their stored
        /// order.
        /// </summary>
        private void StructureNodeSelectedInTree(NFStructureNode StructureNode)
        {
            // Captured before the lists are cleared, because the view-model objects are replaced
            // and can only be matched by title afterwards.
            var previousSelectedRelationColumn = SelectedRelationColumn;
            var previousSelectedRelationRow = SelectedRelationRow;

            UpdateCommandStates();

            RelationColumns.Clear();
            RelationRows.Clear();
            IsEnabled = true;

            // Created as Standard, then retyped as Empty, the value the attach commands test to
            // fall back to the default highlight color.
            var relationColumn = NFRelationColumn.GetInstance(Guid.Empty, NFRelationColumnType.Standard);
            relationColumn.Title = Strings.NFViewerViewModel_StructureNodeSelectedInTree_EINZELN;
            relationColumn.RelationColumnType = (int)NFRelationColumnType.Empty;

            var relationColumnViewModel = new NFRelationColumnViewModel(this, relationColumn);

            // The category is deep-cloned before it is painted white (255, 255, 255), so the
            // category object the view model was given keeps its own color.
            relationColumnViewModel.Category = MELTETIX.Common.Infrastructure.ExtensionMethods.DeepClone(relationColumnViewModel.Category);
            relationColumnViewModel.Category.ColorR = 255;
            relationColumnViewModel.Category.ColorG = 255;
            relationColumnViewModel.Category.ColorB = 255;
            RelationColumns.Add(relationColumnViewModel);

            foreach (var rc in StructureNode.RelationColumns)
            {
                RelationColumns.Add(new NFRelationColumnViewModel(this, rc));
            }
            // Always true at this point, because the synthetic column was just added. Titles are
            // compared case-insensitively, so a previous "Evidence" re-selects a new "evidence";
            // with no match the selection falls back to index 0.
            if (RelationColumns.Count > 0)
            {
                if (previousSelectedRelationColumn != null)
                {
                    var match = RelationColumns.FirstOrDefault(n => n.RelationColumn.Title.Equals(previousSelectedRelationColumn.RelationColumn.Title, StringComparison.OrdinalIgnoreCase));

                    SelectedRelationColumn = match ?? RelationColumns[0];
                }
                else
                {
                    SelectedRelationColumn = RelationColumns[0];
                }
            }

            // Rows come from the node's tags named "$NF_RelationRowTitle", matched
            // case-insensitively. Each tag's SortIndex becomes the row's Index and its string
            // value the title.
            foreach (var tag in StructureNode.Tags.Where(n => n.Name.Equals("$NF_RelationRowTitle", StringComparison.OrdinalIgnoreCase)))
            {
                RelationRows.Add(new NFRelationRowModel
                {
                    Index = tag.SortIndex,
                    Title = tag.ValueString
                });
            }
            // Row selection is restored the same way as the column, by case-insensitive title,
            // else the first row. With no matching tags the list stays empty and the old selection
            // object is kept.
            if (RelationRows.Count > 0)
            {
                if (previousSelectedRelationRow != null)
                {
                    var match = RelationRows.FirstOrDefault(n => n.Title.Equals(previousSelectedRelationRow.Title, StringComparison.OrdinalIgnoreCase));

                    SelectedRelationRow = match ?? RelationRows[0];
                }
                else
                {
                    SelectedRelationRow = RelationRows[0];
                }
            }

            // Set last so it overrides whatever the two selection setters left behind. It is true
            // here because the synthetic column guarantees at least one entry.
            RelationColumnSelectionEnabled = RelationColumns.Count > 0;
        }

        /// <summary>
        /// Appends the new column at the end without touching the current selection.
        /// </summary>
        private void RelationColumnCreated(NFRelationColumn RelationColumn)
        {
            RelationColumns.Add(new NFRelationColumnViewModel(this, RelationColumn));
        }

        /// <summary>
        /// The new row gets the current count as its index, so with three rows the fourth gets
        /// Index 3. Rows loaded from tags use their SortIndex instead, so the two numberings can
        /// differ.
        /// </summary>
        private void RelationRowCreated(string RowName)
        {
            RelationRows.Add(new NFRelationRowModel {Index = RelationRows.Count, Title = RowName});
        }

        /// <summary>
        /// A refresh request reuses the selection handler, which rebuilds everything from scratch.
        /// </summary>
        private void RelationViewForProjectNodeRefresh(NFProject Project)
        {
            ProjectNodeSelectedInTree(Project);
        }

        /// <summary>
        /// Same reuse for a structure node. Previous column and row titles are re-matched, so a
        /// refresh keeps the user's selection where titles survive.
        /// </summary>
        private void RelationViewForStructureNodeRefresh(NFStructureNode StructureNode)
        {
            StructureNodeSelectedInTree(StructureNode);
        }

        /// <summary>
        /// Finds the displayed column by Id and replaces its category with the one SystemService
        /// resolves from the column's full category name. A column that is not on display is
        /// ignored.
        /// </summary>
        private void RelationColumnCategoryChanged(NFRelationColumn RelationColumn)
        {
            var relationColumn = RelationColumns.FirstOrDefault(n => n.RelationColumn.Id == RelationColumn.Id);

            if (relationColumn != null)
            {
                relationColumn.Category = SystemService.GetCategory((int)NFDomainObjectType.RelationColumn, RelationColumn.GetFullCategoryName());
            }
        }

        private void AllProjectsClosed(object ob)
        {
            View.Clear(true);
        }

        /// <summary>
        /// Used both as an event handler and directly by the attach commands, which release the
        /// shown file before it is attached.
        /// </summary>
        private void CloseFileInViewer(string Filename)
        {
            View.CloseDocument(Filename);
        }

        /// <summary>
        /// Passes true for all three Clear flags: close all, Enabled true, and keep the PDF viewer
        /// visible. Clear's own defaults pass false for the last two.
        /// </summary>
        private void ClearViewer(object Obj)
        {
            View.Clear(true, true, true);
        }

        #region Event Handler

        /// <summary>
        /// Shows a plain file path by building a fresh attachment info. Its engine postfix comes
        /// from the active structure item, or "$Localhost" when none is open. The lower-cased
        /// extension picks the viewer. m4a audio and mp4 video return early on Windows Vista and
        /// Windows 7, and any extension not listed opens nothing. ShownAttachmentInfo is not
        /// assigned here.
        /// </summary>
        private void ViewFile(string Filename)
        {
            Message1 = "";

            // When the viewer is not an independent window it is hidden first. The following
            // ViewVisible = true then sees a change and runs View.Show and SubscribeToEvents even
            // if the pane was already open.
            if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
            {
                View.Hide();
            }

            ViewVisible = true;

            var fileInfo = new ZetaLongPaths.ZlpFileInfo(Filename);
            var extendedAttachmentInfo = new NFExtendedAttachmentInfo
            {
                EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel != null ? InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix : "$Localhost",
                SourceUri = fileInfo.FullName,
                SourceType = fileInfo.Extension
            };

            // Set before the extension switch, so Title and the Can* checks see the new path even
            // when an early return below plays nothing.
            this.Filename = Filename;

            var extension = fileInfo.Extension.ToLower();

            switch (extension)
            {
                case ".pdf":
                    View.OpenPdfFile(extendedAttachmentInfo);
                    break;
                case ".jpg":
                case ".jpeg":
                case ".tif" :
                case ".tiff":
                case ".png":
                case ".bmp":
                    View.ShowBitmapFile(extendedAttachmentInfo);
                    break;

                case ".wav":
                case ".mp3":
                case ".m4a":
                    {
                        // SourceType holds the raw extension, so it is lower-cased before the
                        // comparison; ".M4A" is caught as well.
                        if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                        {
                            if (extendedAttachmentInfo.SourceType.ToLower() == ".m4a")
                            {
                                return;
                            }
                        }
                        View.PlayAudio(extendedAttachmentInfo);
                        break;
                    }

                case ".avi":
                case ".wmv":
                case ".mpg":
                case ".mpeg":
                case ".mp4":
                    {
                        if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                        {
                            if (extendedAttachmentInfo.SourceType.ToLower() == ".mp4")
                            {
                                return;
                            }

                        }
                        View.PlayVideo(extendedAttachmentInfo);
                        break;
                    }

            }
        }

        /// <summary>
        /// Same routing and early returns as ViewFile, but the caller's attachment info is passed
        /// to the view unchanged and its SourceUri becomes Filename.
        /// </summary>
        private void ViewFileByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            Message1 = "";

            if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
            {
                View.Hide();
            }

            ViewVisible = true;

            var fileInfo = new ZetaLongPaths.ZlpFileInfo(AttachmentInfo.SourceUri);

            Filename = AttachmentInfo.SourceUri;

            var extension = fileInfo.Extension.ToLower();

            switch (extension)
            {
                case ".pdf":
                    View.OpenPdfFile(AttachmentInfo);
                    break;

                case ".jpg":
                case ".jpeg":
                case ".tif":
                case ".tiff":
                case ".png":
                case ".bmp":
                    View.ShowBitmapFile(AttachmentInfo);
                    break;

                case ".wav":
                case ".mp3":
                case ".m4a":
                    {
                        if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                        {
                            if (AttachmentInfo.SourceType.ToLower() == ".m4a")
                            {
                                return;
                            }
                        }
                        View.PlayAudio(AttachmentInfo);
                        break;
                    }

                case ".avi":
                case ".wmv":
                case ".mpg":
                case ".mpeg":
                case ".mp4":
                    {
                        if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                        {
                            if (AttachmentInfo.SourceType.ToLower() == ".mp4")
                            {
                                return;
                            }
                        }

                        View.PlayVideo(AttachmentInfo);
                        break;
                    }
            }
        }

        /// <summary>
        /// Opens a PDF. If ShownAttachmentInfo is then set, it is stamped with the active engine
        /// postfix and the selected tree node's id and logical type, so later attach commands know
        /// where the document came from. When that node is an e-file, or the attachment type is one
        /// of the three e-file kinds, the node is kept in ShownEFileStructureNode and a marker is
        /// appended to Message1; otherwise the field is cleared.
        /// </summary>
        private void ViewPdfByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            Message1 = "";

            if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
            {
                View.Hide();
            }
            ViewVisible = true;
            // With the refresh setting on, the viewer is cleared with Clear's defaults before the
            // new PDF opens. The setting is read directly, not through RefreshAllways.
            if (SystemService.GetBoolSetting("RefreshViewerByListItemSelection", false))
            {
                Clear();
            }
            View.OpenPdfFile(AttachmentInfo);

            // Read after OpenPdfFile, so it reflects whatever ShownAttachmentInfo holds once the
            // new PDF is open. If it is null, ShownEFileStructureNode keeps its previous value.
            if (ShownAttachmentInfo != null)
            {
                // Without an active structure item nothing is stamped and the e-file node is
                // dropped.
                if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
                {
                    ShownAttachmentInfo.EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
                    ShownAttachmentInfo.StructureNodeGuid = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id;
                    ShownAttachmentInfo.StructureNodeLogicalType = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType;

                    if (ShownAttachmentInfo.StructureNodeLogicalType == (int)NFStructureNodeType.EFile || ShownAttachmentInfo.Type == NFAttachmentType.EFileBaseFile || ShownAttachmentInfo.Type == NFAttachmentType.EFileReferenceFile || ShownAttachmentInfo.Type == NFAttachmentType.EFileVersionFile)
                    {
                        ShownEFileStructureNode = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode() as NFStructureNode;
                        // Message1 was reset at the start of the handler, so the marker appears
                        // once instead of building up across calls.
                        Message1 += Strings.NFViewerViewModel_ViewPdfByAttachmentInfo__AKTEN_Anzeige;
                    }
                    else
                    {
                        ShownEFileStructureNode = null;
                    }
                }
                else
                {
                    ShownEFileStructureNode = null;
                }
            }

            UpdateCommandStates();
        }

        /// <summary>
        /// Same show sequence as the PDF handler, without the refresh clear. It expects an active
        /// structure item and a selected node whenever ShownAttachmentInfo is set. The e-file node
        /// is always cleared, so CreateAttachmentInfo builds no combined hyperlink for a bitmap.
        /// </summary>
        private void ViewBitmapByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            Message1 = "";

            if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
            {
                View.Hide();
            }
            ViewVisible = true;
            View.ShowBitmapFile(AttachmentInfo);

            if (ShownAttachmentInfo != null)
            {
                ShownAttachmentInfo.EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
                ShownAttachmentInfo.StructureNodeGuid = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id;
                ShownAttachmentInfo.StructureNodeLogicalType = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType;
            }

            ShownEFileStructureNode = null;

            UpdateCommandStates();
        }

        /// <summary>
        /// Same sequence as the bitmap handler, playing video instead. The OS early returns of
        /// ViewFile do not apply here.
        /// </summary>
        private void PlayVideoByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            Message1 = "";

            if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
            {
                View.Hide();
            }
            ViewVisible = true;
            View.PlayVideo(AttachmentInfo);

            if (ShownAttachmentInfo != null)
            {
                ShownAttachmentInfo.EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
                ShownAttachmentInfo.StructureNodeGuid = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id;
                ShownAttachmentInfo.StructureNodeLogicalType = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType;
            }

            ShownEFileStructureNode = null;

            UpdateCommandStates();
        }

        /// <summary>
        /// Same sequence again for audio, likewise without the OS check used by ViewFile.
        /// </summary>
        private void PlayAudioByAttachmentInfo(NFExtendedAttachmentInfo AttachmentInfo)
        {
            Message1 = "";

            if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
            {
                View.Hide();
            }
            ViewVisible = true;
            View.PlayAudio(AttachmentInfo);

            if (ShownAttachmentInfo != null)
            {
                ShownAttachmentInfo.EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix;
                ShownAttachmentInfo.StructureNodeGuid = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().Id;
                ShownAttachmentInfo.StructureNodeLogicalType = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType;
            }

            ShownEFileStructureNode = null;

            UpdateCommandStates();
        }

        /// <summary>
        /// On false, saves the visibility of the PDF and media viewers and hides both; on true,
        /// writes the saved values back. The saved flags are overwritten on every false call, so
        /// two false calls before a true store and later restore false.
        /// </summary>
        private void WinFormControlsVisibility(bool Visible)
        {
            if (!Visible)
            {
                _PdfViewerWasVisible = PdfViewModel.IsVisible;
                _VideoAudioViewerWasVisible = VideoAudioViewModel.IsVisible;

                PdfViewModel.IsVisible = false;
                VideoAudioViewModel.IsVisible = false;
            }
            else
            {
                PdfViewModel.IsVisible = _PdfViewerWasVisible;
                VideoAudioViewModel.IsVisible = _VideoAudioViewerWasVisible;
            }
        }

        /// <summary>
        /// Re-evaluates the commands because CanAttachViaDialog is false while the attachment
        /// dialog is active.
        /// </summary>
        private void AttachmentDialogShown(bool Shown)
        {
            UpdateCommandStates();
        }

        /// <summary>
        /// Only visibility changes of the attachment module matter here, since CanAttachToPool
        /// requires that module to be active.
        /// </summary>
        private void ChangedModuleVisibility(Tuple<string, bool> Data)
        {
            if (Data.Item1.Equals("NFAttachmentModule", StringComparison.InvariantCultureIgnoreCase))
            {
                UpdateCommandStates();
            }
        }

        private void GuiReset(object Obj)
        {
            View.ResetGui();
        }

        /// <summary>
        /// Global shortcuts do not pass through command binding. The handler therefore checks that
        /// this application is in the foreground and repeats the command's CanExecute test before
        /// running it.
        /// </summary>
        private void GlobalShortcutAttachByDialog(object Obj)
        {
            if (NFSystemTools.MyApplicationIsInForeground() && CanAttachViaDialog())
            {
                OnAttachViaDialog();
            }
        }

        /// <summary>
        /// Same guard for the attach-to-list shortcut.
        /// </summary>
        private void GlobalShortcutAttachToList(object Obj)
        {
            if (NFSystemTools.MyApplicationIsInForeground() && CanAttachToList())
            {
                OnAttachToList();
            }
        }

        /// <summary>
        /// Same guard for the attach-to-structure shortcut, including its single-node and node-type
        /// checks.
        /// </summary>
        private void GlobalShortcutAttachToStructure(object Obj)
        {
            if (NFSystemTools.MyApplicationIsInForeground() && CanAttachToStructure())
            {
                OnAttachToStructure();
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Raises notifications for two properties whose getters compute their values, so bindings
        /// made after construction read the current values.
        /// </summary>
        public void Initialize()
        {
            RaisePropertyChanged("RelationColumnSelectionEnabled");
            RaisePropertyChanged("UseImplicitRelationRow");
        }

        #region Reset/Clear

        /// <summary>
        /// The defaults pass CloseAll true, Enabled false and KeepPdfViewerVisible false to the
        /// view. It also drops the base Node and TitleText and disables the relation picker.
        /// ViewVisible's hide path and the PDF refresh setting use these defaults.
        /// </summary>
        public void Clear(bool CloseAll = true, bool Enabled = false, bool KeepPdfViewerVisible = false)
        {
            View.Clear(CloseAll, Enabled, KeepPdfViewerVisible);

            Node = null;
            TitleText = "";

            RelationColumnSelectionEnabled = false;
        }

        /// <summary>
        /// Closes only the PDF documents and disables the view model. The picker flag is set false
        /// explicitly, and its getter would read false anyway while IsEnabled is false.
        /// </summary>
        public void CloseAllDocuments()
        {
            PdfViewModel.CloseAllDocuments();

            IsEnabled = false;
            RelationColumnSelectionEnabled = false;
        }

        #endregion

        #region Publish

        /// <summary>
        /// Returns a copy of ShownAttachmentInfo filled in by the view, or null when nothing is
        /// shown. For an e-file node with a known repository, the copy becomes a new e-file
        /// attachment: a base file when the source repository is the active one, a reference file
        /// otherwise, with document and file guids zeroed. When the document has files and an
        /// e-file node is known, SourceUri becomes two hyperlinks joined by "|$|": first the
        /// document's first file, then the e-file node.
        /// </summary>
        public NFExtendedAttachmentInfo CreateAttachmentInfo()
        {
            NFExtendedAttachmentInfo newAttachmentInfo = null;

            if (ShownAttachmentInfo != null)
            {
                // A copy, so the attach steps can change SourceUri, type and guids without
                // altering what the viewer holds.
                newAttachmentInfo = new NFExtendedAttachmentInfo(ShownAttachmentInfo);
            }

            if (newAttachmentInfo != null)
            {
                View.FillAttachmentInfo(newAttachmentInfo);

                // Repository and document are looked up with the original info's engine,
                // repository and document guids, not with the copy's.
                var repository = SystemService.GetRepository(ShownAttachmentInfo.EnginePostfix, ShownAttachmentInfo.RepositoryGuid);

                if (repository != null && ShownAttachmentInfo.StructureNodeLogicalType == (int)NFStructureNodeType.EFile)
                {
                    if (ShownAttachmentInfo.RepositoryGuid == InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id)
                    {
                        newAttachmentInfo.Type = NFAttachmentType.EFileBaseFile;
                    }
                    else
                    {
                        newAttachmentInfo.Type = NFAttachmentType.EFileReferenceFile;
                    }

                    // Zeroed after the type is chosen. The attach commands' source-versus-target
                    // check runs only when one of these guids is set, so it is skipped for e-file
                    // attachments.
                    newAttachmentInfo.DocumentGuid = Guid.Empty;
                    newAttachmentInfo.FileGuid = Guid.Empty;

                    var document = RepositoryService.GetDocument(ShownAttachmentInfo.EnginePostfix, ShownAttachmentInfo.RepositoryGuid, ShownAttachmentInfo.DocumentGuid);

                    if (document != null && document.Files.Count > 0 && ShownEFileStructureNode != null)
                    {
                        newAttachmentInfo.SourceUri = string.Format("{0}|$|{1}",
                                                                NFHyperlinkTools.GetHyperlink(repository, document.Files[0], false, ShownAttachmentInfo.EnginePostfix),
                                                                NFHyperlinkTools.GetHyperlink(repository, ShownEFileStructureNode, false, ShownAttachmentInfo.EnginePostfix));
                    }
                }
            }

            return newAttachmentInfo;
        }

        /// <summary>
        /// Points the info at the active project and repository and marks it as not a structure
        /// node. It clears the parent-node list, sets the reference date for a file that exists on
        /// disk, and publishes the info to open the attachment dialog. A null info is ignored.
        /// </summary>
        public void AttachViaDialog(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (AttachmentInfo != null)
            {
                AttachmentInfo.RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
                AttachmentInfo.ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
                AttachmentInfo.AttachAsStructureNode = false;
                AttachmentInfo.ParentTreeNodes.Clear();

                if (ZetaLongPaths.ZlpIOHelper.FileExists(AttachmentInfo.SourceUri))
                {
                    var file = new ZetaLongPaths.ZlpFileInfo(AttachmentInfo.SourceUri);

                    DateTime? newDocumentDate = null;
                    // With automatic dates on, the setting picks the date: "Now" and any unknown
                    // value give the current time, and the default "LastAccess" gives the file's
                    // last write time. With automatic dates off, ReferenceDate becomes null. A
                    // SourceUri that is not an existing file leaves ReferenceDate untouched.
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now":
                                newDocumentDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                newDocumentDate = file.LastWriteTime;
                                break;
                            default:
                                newDocumentDate = DateTime.Now;
                                break;
                        }
                    }

                    AttachmentInfo.ReferenceDate = newDocumentDate;
                }

                // For a document already in a store, the path is replaced by display text: the
                // store label, a space, the file name and a closing bracket, e.g. label + "
                // a.pdf]".
                if (AttachmentInfo.DocumentGuid != Guid.Empty)
                {
                    var file = new ZetaLongPaths.ZlpFileInfo(AttachmentInfo.SourceUri);
                    AttachmentInfo.SourceUri = Strings.NFDocumentViewModel_OnAttachViaDialog__Dokumentenspeicher__ + " " + file.Name + "]";
                }

                EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(AttachmentInfo);
            }
        }

        /// <summary>
        /// Attaches without a dialog as a structure node, with the first selected tree node as
        /// parent. CanAttachToStructure requires exactly one selected node, so index 0 exists when
        /// the command runs it. Date rules are the same as in AttachViaDialog.
        /// </summary>
        public void AttachToStructure(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (AttachmentInfo != null)
            {
                AttachmentInfo.RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
                AttachmentInfo.ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
                AttachmentInfo.AttachAsStructureNode = true;
                AttachmentInfo.ParentTreeNodes = new List<NFTreeNodeViewModel> { InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes[0] };

                if (ZetaLongPaths.ZlpIOHelper.FileExists(AttachmentInfo.SourceUri))
                {
                    var file = new ZetaLongPaths.ZlpFileInfo(AttachmentInfo.SourceUri);

                    DateTime? newDocumentDate = null;
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now":
                                newDocumentDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                newDocumentDate = file.LastWriteTime;
                                break;
                            default:
                                newDocumentDate = DateTime.Now;
                                break;
                        }
                    }

                    AttachmentInfo.ReferenceDate = newDocumentDate;
                }

                EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(AttachmentInfo);
            }
        }

        /// <summary>
        /// Differs from AttachToStructure only in AttachAsStructureNode being false. The same
        /// silent-attach event carries both kinds, with the selected node as parent.
        /// </summary>
        public void AttachToList(NFExtendedAttachmentInfo AttachmentInfo)
        {
            if (AttachmentInfo != null)
            {
                AttachmentInfo.RepositoryGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id;
                AttachmentInfo.ProjectGuid = InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id;
                AttachmentInfo.AttachAsStructureNode = false;
                AttachmentInfo.ParentTreeNodes = new List<NFTreeNodeViewModel> { InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes[0] };

                if (ZetaLongPaths.ZlpIOHelper.FileExists(AttachmentInfo.SourceUri))
                {
                    var file = new ZetaLongPaths.ZlpFileInfo(AttachmentInfo.SourceUri);

                    DateTime? newDocumentDate = null;
                    if (SystemService.GetBoolSetting("AutoDateTimeForDocuments", true))
                    {
                        switch (SystemService.GetStringSetting("DateForAttachedDocuments", "LastAccess"))
                        {
                            case "Now":
                                newDocumentDate = DateTime.Now;
                                break;
                            case "LastAccess":
                                newDocumentDate = file.LastWriteTime;
                                break;
                            default:
                                newDocumentDate = DateTime.Now;
                                break;
                        }
                    }

                    AttachmentInfo.ReferenceDate = newDocumentDate;
                }

                EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(AttachmentInfo);
            }
        }

        /// <summary>
        /// Wraps the single info in a list because the pool event carries a batch. A null info is
        /// ignored.
        /// </summary>
        public void AttachToPool(NFAttachmentInfo AttachmentInfo)
        {
            if (AttachmentInfo != null)
            {
                EventAggregator.GetEvent<NFAddToAttachmentPoolEvent>().Publish(new List<NFAttachmentInfo> { AttachmentInfo });
            }
        }

        #endregion

        #region Settings

        /// <summary>
        /// Restores visibility and display preferences. FullscreenMode is applied before
        /// MenuMinimized because its setter also sets MenuMinimized; reading MenuMinimized
        /// afterwards lets its own saved value win. A restored value that differs from the current
        /// one is written straight back to its key by the setter. Any exception falls back to
        /// hidden, menu not minimized and TargetInDocument true; FullscreenMode and AppendTitleText
        /// keep whatever was set before the failure.
        /// </summary>
        public override void GetSettings()
        {
            try
            {
                IsVisible = SystemService.GetBoolSetting("ViewerWindowVisible", false);
                FullscreenMode = SystemService.GetBoolSetting("VieweFullscreenMode", false);
                MenuMinimized = SystemService.GetBoolSetting("ViewerMenuMinimized", false);
                AppendTitleText = SystemService.GetBoolSetting("ViewerAppendTitleText", false);
                TargetInDocument = true;
            }
            catch
            {
                IsVisible = false;
                MenuMinimized = false;
                TargetInDocument = true;
            }
        }

        /// <summary>
        /// Only window visibility is saved here; the other preferences are saved by their own
        /// setters.
        /// </summary>
        public override void SaveSettings()
        {
            SystemService.SaveSetting("ViewerWindowVisible", IsVisible);
        }

        #endregion

        #region Command helpers

        /// <summary>
        /// Raises CanExecuteChanged on the seven commands whose state can change. NotImplemented
        /// and Help are left out since their Can methods return true. The casts require each
        /// command to be the DelegateCommand created in the constructor.
        /// </summary>
        public override void UpdateCommandStates()
        {
            ((DelegateCommand)LoadFileCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)CloseFileCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachViaDialogCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachToStructureCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachToListCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AttachToPoolCommand).RaiseCanExecuteChanged();
            ((DelegateCommand)AddHyperlinkAsLinkAnnotationCommand).RaiseCanExecuteChanged();

            // Raised explicitly because both values depend on IsEnabled, which can change without
            // going through these properties' setters.
            RaisePropertyChanged("RelationColumnSelectionEnabled");
            RaisePropertyChanged("IsEnabled");
        }

        #endregion

        #region Subscribe/Unsubscribe

        /// <summary>
        /// Writes the viewer's visibility into the module table on every call, even when already
        /// subscribed, then subscribes the sixteen visibility-dependent handlers. The
        /// _SubscribedToEvents flag prevents double subscription. The method also joins the three
        /// infrastructure subscriber lists, checking Contains first so the object is never listed
        /// twice.
        /// </summary>
        public override void SubscribeToEvents()
        {
            InfrastructureClientService.LoadedModulesAndVisibility["NFViewerModule"] = View != null && !View.Hidden();

            if (_SubscribedToEvents)
            {
                return;
            }

            base.SubscribeToEvents();

            // Handlers that run only while the viewer is visible: tree selection, relation list
            // changes, closing and clearing, global shortcuts, the attachment dialog, module
            // visibility and GUI reset.
            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Subscribe(ResetSecondaryViews, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(ProjectNodeSelectedInTree, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(StructureNodeSelectedInTree, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Subscribe(RelationColumnCreated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFRelationRowCreatedEvent>().Subscribe(RelationRowCreated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFRelationViewForProjectRefreshEvent>().Subscribe(RelationViewForProjectNodeRefresh, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Subscribe(RelationViewForStructureNodeRefresh, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFRelationColumnCategoryChangedEvent>().Subscribe(RelationColumnCategoryChanged, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFCloseFileInViewerEvent>().Subscribe(CloseFileInViewer, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFClearViewerEvent>().Subscribe(ClearViewer, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFGlobalShortcutAttachByDialogEvent>().Subscribe(GlobalShortcutAttachByDialog, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFGlobalShortcutAttachToListEvent>().Subscribe(GlobalShortcutAttachToList, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFGlobalShortcutAttachToStructureEvent>().Subscribe(GlobalShortcutAttachToStructure, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Subscribe(AttachmentDialogShown, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFChangedModuleVisibilityEvent>().Subscribe(ChangedModuleVisibility, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFGuiResetEvent>().Subscribe(GuiReset, ThreadOption.UIThread);
            
            // Set only after every subscription is made; the base class, called first, owns the
            // flag.
            _SubscribedToEvents = true;

            if (!InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                InfrastructureClientService.AllProjectsClosedSubscribers.Add(this);
            }

            if (!InfrastructureClientService.ProjectClosedSubscribers.Contains(this))
            {
                InfrastructureClientService.ProjectClosedSubscribers.Add(this);
            }

            if (!InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                InfrastructureClientService.ShutDownSubscribers.Add(this);
            }
        }

        /// <summary>
        /// Marks the viewer as not visible in the module table on every call, then mirrors
        /// SubscribeToEvents by removing the sixteen handlers and the subscriber-list entries. A
        /// call while not subscribed changes only the table entry.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            InfrastructureClientService.LoadedModulesAndVisibility["NFViewerModule"] = false;

            if (!_SubscribedToEvents)
            {
                return;
            }

            base.UnsubscribeFromEvents();

            EventAggregator.GetEvent<NFResetSecondaryViewsEvent>().Unsubscribe(ResetSecondaryViews);
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(ProjectNodeSelectedInTree);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(StructureNodeSelectedInTree);
            EventAggregator.GetEvent<NFRelationColumnCreatedEvent>().Unsubscribe(RelationColumnCreated);
            EventAggregator.GetEvent<NFRelationRowCreatedEvent>().Unsubscribe(RelationRowCreated);
            EventAggregator.GetEvent<NFRelationViewForProjectRefreshEvent>().Unsubscribe(RelationViewForProjectNodeRefresh);
            EventAggregator.GetEvent<NFRelationViewForStructureNodeRefreshEvent>().Unsubscribe(RelationViewForStructureNodeRefresh);
            EventAggregator.GetEvent<NFRelationColumnCategoryChangedEvent>().Unsubscribe(RelationColumnCategoryChanged);
            EventAggregator.GetEvent<NFCloseFileInViewerEvent>().Unsubscribe(CloseFileInViewer);
            EventAggregator.GetEvent<NFClearViewerEvent>().Unsubscribe(ClearViewer);
            EventAggregator.GetEvent<NFGlobalShortcutAttachByDialogEvent>().Unsubscribe(GlobalShortcutAttachByDialog);
            EventAggregator.GetEvent<NFGlobalShortcutAttachToListEvent>().Unsubscribe(GlobalShortcutAttachToList);
            EventAggregator.GetEvent<NFGlobalShortcutAttachToStructureEvent>().Unsubscribe(GlobalShortcutAttachToStructure);
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Unsubscribe(AttachmentDialogShown);
            EventAggregator.GetEvent<NFChangedModuleVisibilityEvent>().Unsubscribe(ChangedModuleVisibility);
            EventAggregator.GetEvent<NFGuiResetEvent>().Unsubscribe(GuiReset);

            _SubscribedToEvents = false;

            if (InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                InfrastructureClientService.AllProjectsClosedSubscribers.Remove(this);
            }

            if (InfrastructureClientService.ProjectClosedSubscribers.Contains(this))
            {
                InfrastructureClientService.ProjectClosedSubscribers.Remove(this);
            }

            if (InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                InfrastructureClientService.ShutDownSubscribers.Remove(this);
            }
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region Commands Implementation

        #region Misc

        private void OnNotImplemented()
        {
            InfrastructureClientService.ShowMessageBox(Strings.NFViewerViewModel_OnNotImplemented_Diese_Funktion_ist_noch_nicht_implementiert_, Strings.NFViewerViewModel_OnNotImplemented_Hinweis,
                NFMessageBoxButton.OK, NFMessageBoxImage.Information);
        }

        private bool CanNotImplemented()
        {
            return true;
        }

        private void OnHelp()
        {
            NFHelpProvider.ShowHelp("532");
        }

        private bool CanHelp()
        {
            return true;
        }

        #endregion

        #region Loading and Closing File

        /// <summary>
        /// Lets the user pick a file, starting in the last used folder or in Personal when that
        /// folder no longer exists, and remembers the chosen folder. If the file lies inside an
        /// open project's workspace, or inside its repository's file base path when that project
        /// keeps files in the file system, a warning is shown for each matching project. The file
        /// is then routed by extension like ViewFile, without touching Message1 or the view's
        /// visibility.
        /// </summary>
        private void OnLoadFile()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                var folderPath = SystemService.GetStringSetting("ViewerOpenFilePath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));

                if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(folderPath))
                {
                    folderPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                string filter = Strings.NFViewerViewModel_OnLoadFile_Unterstütze_Formate___pdf___jpg___jpeg___tif___tiff___png___bmp___wav___mp3___m4a___avi___wmv___mpg___mpeg___mp4_;

                var dialog = new OpenFileDialog
                {
                    Title = Strings.NFViewerViewModel_OnLoadFile_Datei_wählen,
                    InitialDirectory = folderPath,
                    Filter = filter,
                    FilterIndex = 1,
                    RestoreDirectory = true
                };

                // RestoreDirectory makes the dialog put the process's current directory back after
                // it closes.
                if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var fileInfo = new ZetaLongPaths.ZlpFileInfo(dialog.FileName);

                    // DirectoryName can be null for a root path; then the folder is not saved and
                    // no project check runs.
                    if (fileInfo.DirectoryName != null)
                    {
                        SystemService.SaveSetting("ViewerOpenFilePath", fileInfo.DirectoryName);

                        foreach (var pvm in InfrastructureClientService.OpenStructureItems)
                        {
                            if ((!string.IsNullOrWhiteSpace(pvm.Project.FileWorkspacePath) &&
                                fileInfo.DirectoryName.StartsWith(pvm.Project.FileWorkspacePath, StringComparison.InvariantCultureIgnoreCase))
                                ||
                                (!string.IsNullOrWhiteSpace(pvm.Repository.ProjectFilesBasePath) && pvm.Project.FilesInFilesystem &&
                                fileInfo.DirectoryName.StartsWith(pvm.Repository.ProjectFilesBasePath, StringComparison.InvariantCultureIgnoreCase))
                                )
                            {
                                // Opening a file from inside a project's workspace or file store
                                // lets the user stop, since editing it here would bypass the
                                // project; only "Cancel" cancels.
                                if (InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnLoadFile_, pvm.Project.Title), Strings.ElvobexManagerDialogTitle,
                                    NFMessageBoxButton.OKCancel, NFMessageBoxImage.Warning, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Cancel)
                                {
                                    return;
                                }
                            }
                        }
                    }

                    NFExtendedAttachmentInfo attachmentInfo = new NFExtendedAttachmentInfo
                    {
                        EnginePostfix = InfrastructureClientService.ActiveOpenStructureItemViewModel != null ? InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix : "$Localhost",
                        SourceUri = fileInfo.FullName,
                        SourceType = fileInfo.Extension
                    };

                    Filename = dialog.FileName;

                    var extension = fileInfo.Extension.ToLower();

                    switch (extension)
                    {
                        case ".pdf":
                            View.OpenPdfFile(attachmentInfo);
                            break;
                        case ".jpg":
                        case ".jpeg":
                        case ".tif" :
                        case ".tiff":
                        case ".png":
                        case ".bmp":
                            View.ShowBitmapFile(attachmentInfo);
                            break;
                        case ".wav":
                        case ".mp3":
                        case ".m4a":
                            {
                                if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                                {
                                    if (attachmentInfo.SourceType.ToLower() == ".m4a")
                                    {
                                        return;
                                    }
                                }
                                View.PlayAudio(attachmentInfo);
                                break;
                            }
                        case ".avi":
                        case ".wmv":
                        case ".mpg":
                        case ".mpeg":
                        case ".mp4":
                            {
                                if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                                {
                                    if (attachmentInfo.SourceType.ToLower() == ".mp4")
                                    {
                                        return;
                                    }
                                }
                                View.PlayVideo(attachmentInfo);
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// Loading arbitrary files is disabled under a reader-mode license.
        /// </summary>
        private bool CanLoadFile()
        {
            if (InfrastructureClientService.ReaderModeByLicense)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// For a PDF, only the active document is closed through the PDF view model. Any other file
        /// type clears the viewer while keeping the PDF viewer visible, then refreshes the
        /// commands.
        /// </summary>
        private void OnCloseFile()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                if (Filename.ToLower().EndsWith(".pdf"))
                {
                    PdfViewModel.CloseActiveDocument();
                }
                else
                {
                    Clear(true, false, true);

                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Depends only on ShownAttachmentInfo, not on Filename.
        /// </summary>
        private bool CanCloseFile()
        {
            return ShownAttachmentInfo != null;
        }

        #endregion

        #region Attach/Publish

        /// <summary>
        /// Copies the shown attachment and refuses to attach a stored document into a different
        /// project or repository. It optionally highlights the selected PDF text, releases a plain
        /// file from the viewer, and opens the attachment dialog. The page range is reset after
        /// every run that reaches the end.
        /// </summary>
        private void OnAttachViaDialog()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                var newAttachmentInfo = CreateAttachmentInfo();

                if (newAttachmentInfo != null)
                {
                    //============================================================================================================
                    // Check if attach target and source are different
                    //============================================================================================================

                    if (newAttachmentInfo.DocumentGuid != Guid.Empty || newAttachmentInfo.FileGuid != Guid.Empty)
                    {
                        // Projects that keep files in the file system compare project ids, others
                        // compare repository ids. An empty source id skips the check here, while
                        // OnAttachToStructure and OnAttachToList compare even an empty id.
                        if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                        {
                            if (newAttachmentInfo.SourceProjectGuid != Guid.Empty && InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id != newAttachmentInfo.SourceProjectGuid)
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnAttachViaDialog__0__verwendet_ein_anderes_Projekt_, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title),
                                    Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                return;
                            }
                        }
                        else
                        {
                            if (newAttachmentInfo.SourceRepositoryGuid != Guid.Empty && InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id != newAttachmentInfo.SourceRepositoryGuid)
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnAttachViaDialog__0__verwendet_einen_anderen_Dokumentenspeicher__1__, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Name),
                                    Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                return;
                            }
                        }
                    }

                    //============================================================================================================
                    // Check if text marking / highlight requested
                    //============================================================================================================

                    var textMarked = false;

                    // Only while the PDF viewer is visible. The selected text becomes the
                    // annotation text; if marking is enabled, text is selected and reader mode is
                    // off, a highlight is drawn. A real relation column supplies its category
                    // color; the synthetic Empty column or no selection uses the configured RGB
                    // settings, which default to yellow. A failed highlight clears the selection,
                    // returns to Track mode and aborts the attach.
                    if (PdfViewModel.IsVisible)
                    {
                        if (!string.IsNullOrWhiteSpace(PdfViewModel.SelectedText))
                        {
                            newAttachmentInfo.AnnotationText = PdfViewModel.SelectedText;
                        }

                        if (SelectedRelationColumn != null && SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.Empty)
                        {
                            if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                !InfrastructureClientService.ReaderMode)
                            {
                                if (!View.CreateHightlightMarking(SelectedRelationColumn.Category.ColorR, SelectedRelationColumn.Category.ColorG, SelectedRelationColumn.Category.ColorB))
                                {
                                    PdfViewModel.SelectedText = "";
                                    PdfViewModel.TrackModeState = TrackModeState.Track;
                                    return;
                                }
                            }
                            // Set for any real relation column even when no highlight was drawn,
                            // so the saved-copy step below runs whenever such a column is
                            // selected.
                            textMarked = true;
                        }
                        else
                        {
                            if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                !InfrastructureClientService.ReaderMode)
                            {
                                if (!View.CreateHightlightMarking(SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R),
                                    SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G),
                                    SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B)))
                                {
                                    PdfViewModel.SelectedText = "";
                                    PdfViewModel.TrackModeState = TrackModeState.Track;
                                    return;
                                }
                                textMarked = true;
                            }
                        }

                        // Selection and Track mode are reset whether or not a highlight was made,
                        // so the next selection starts fresh.
                        PdfViewModel.SelectedText = "";
                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }

                    //============================================================================================================
                    // Close file before attach process
                    //============================================================================================================

                    if (ShownAttachmentInfo.DocumentGuid == Guid.Empty)
                    {
                        // Only plain files, with no document guid, are released. A marked PDF is
                        // first saved from the viewer under its own name in the temp folder, and
                        // that copy is attached and flagged for deletion afterwards; e.g.
                        // C:\docs\a.pdf becomes <temp>\a.pdf.
                        if (textMarked)
                        {
                            var fi = new ZetaLongPaths.ZlpFileInfo(ShownAttachmentInfo.SourceUri);

                            var tmpFolder = ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath();
                            var tmpFile = ZetaLongPaths.ZlpPathHelper.Combine(tmpFolder, fi.Name);

                            PdfViewModel.View.SavePdfFileAs(tmpFile);

                            newAttachmentInfo.SourceUri = tmpFile;
                            newAttachmentInfo.DeleteSourceAfterAttach = true;
                        }

                        // The user is informed before the file is closed in the viewer. The close
                        // happens only if the original path still exists on disk.
                        InfrastructureClientService.ShowMessageBox(Strings.NFViewerViewModel_OnAttachViaDialog_,
                                    Strings.NFViewerViewModel_OnAttachViaDialog_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Information);

                        if (ZetaLongPaths.ZlpIOHelper.FileExists(ShownAttachmentInfo.SourceUri))
                        {
                            CloseFileInViewer(ShownAttachmentInfo.SourceUri);
                        }
                    }

                    AttachViaDialog(newAttachmentInfo);

                    // Resets the PDF page range so it does not carry over to the next attach.
                    PdfViewModel.FromPage = 0;
                    PdfViewModel.ToPage = 0;
                }
            }
        }

        /// <summary>
        /// Needs a shown file that is not an e-file base file, an open project structure, and no
        /// attachment dialog already active.
        /// </summary>
        private bool CanAttachViaDialog()
        {
            return !string.IsNullOrWhiteSpace(Filename) && ShownAttachmentInfo != null &&
                ShownAttachmentInfo.Type != NFAttachmentType.EFileBaseFile && InfrastructureClientService.ActiveOpenProjectStructureViewModel != null &&
                !InfrastructureClientService.AttachmentDialogIsActive;
        }

        /// <summary>
        /// Follows OnAttachViaDialog step by step, with three differences: the highlight always
        /// uses the configured color whatever relation column is selected, textMarked is set only
        /// when a highlight was drawn, and the result is attached silently as a structure node.
        /// </summary>
        private void OnAttachToStructure()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                var newAttachmentInfo = CreateAttachmentInfo();

                if (newAttachmentInfo != null)
                {
                    //============================================================================================================
                    // Check if attach target and source are different
                    //============================================================================================================

                    if (newAttachmentInfo.DocumentGuid != Guid.Empty || newAttachmentInfo.FileGuid != Guid.Empty)
                    {
                        if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                        {
                            if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id != newAttachmentInfo.SourceProjectGuid)
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnAttachViaDialog__0__verwendet_ein_anderes_Projekt_, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title),
                                    Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                return;
                            }
                        }
                        else
                        {
                            if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id != newAttachmentInfo.SourceRepositoryGuid)
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnAttachViaDialog__0__verwendet_einen_anderen_Dokumentenspeicher__1__, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Name),
                                    Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                return;
                            }
                        }
                    }

                    //============================================================================================================
                    // Check if text marking / highlight requested
                    //============================================================================================================

                    var textMarked = false;

                    if (PdfViewModel.IsVisible)
                    {
                        if (!string.IsNullOrWhiteSpace(PdfViewModel.SelectedText))
                        {
                            newAttachmentInfo.AnnotationText = PdfViewModel.SelectedText;
                        }

                        if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) && !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) 
                            && !InfrastructureClientService.ReaderMode)
                        {
                            if (!View.CreateHightlightMarking(SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R), 
                                SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G),
                                SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B)))
                            {
                                PdfViewModel.SelectedText = "";
                                PdfViewModel.TrackModeState = TrackModeState.Track;
                                return;
                            }
                            textMarked = true;
                        }

                        PdfViewModel.SelectedText = "";
                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }

                    //============================================================================================================
                    // Close file before attach process
                    //============================================================================================================

                    if (ShownAttachmentInfo.DocumentGuid == Guid.Empty)
                    {
                        if (textMarked)
                        {
                            var fi = new ZetaLongPaths.ZlpFileInfo(ShownAttachmentInfo.SourceUri);

                            var tmpFolder = ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath();
                            var tmpFile = ZetaLongPaths.ZlpPathHelper.Combine(tmpFolder, fi.Name);

                            PdfViewModel.View.SavePdfFileAs(tmpFile);

                            newAttachmentInfo.SourceUri = tmpFile;
                            newAttachmentInfo.DeleteSourceAfterAttach = true;
                        }

                        InfrastructureClientService.ShowMessageBox(Strings.NFViewerViewModel_OnAttachToStructure_,
                                    Strings.NFViewerViewModel_OnAttachViaDialog_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Information);

                        if (ZetaLongPaths.ZlpIOHelper.FileExists(ShownAttachmentInfo.SourceUri))
                        {
                            CloseFileInViewer(ShownAttachmentInfo.SourceUri);
                        }
                    }

                    AttachToStructure(newAttachmentInfo);

                    PdfViewModel.FromPage = 0;
                    PdfViewModel.ToPage = 0;
                }
            }
        }

        /// <summary>
        /// Also requires exactly one selected tree node whose logical type is Result, EFile,
        /// SubProcess or Decision. The SelectedNodes count is tested before the node is read.
        /// </summary>
        private bool CanAttachToStructure()
        {
            return !string.IsNullOrWhiteSpace(Filename) && ShownAttachmentInfo != null &&
                ShownAttachmentInfo.Type != NFAttachmentType.EFileBaseFile && InfrastructureClientService.ActiveOpenProjectStructureViewModel != null &&
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Count == 1 && (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Result ||
                                                                                                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Result ||
                                                                                                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.EFile ||
                                                                                                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.SubProcess ||
                                                                                                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Decision);
        }

        /// <summary>
        /// Uses OnAttachViaDialog's highlight logic, including the relation-column color and its
        /// textMarked rule, but attaches silently to the selected node. It shows the same notice as
        /// OnAttachToStructure.
        /// </summary>
        private void OnAttachToList()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                var newAttachmentInfo = CreateAttachmentInfo();

                if (newAttachmentInfo != null)
                {
                    //============================================================================================================
                    // Check if attach target and source are different
                    //============================================================================================================

                    if (newAttachmentInfo.DocumentGuid != Guid.Empty || newAttachmentInfo.FileGuid != Guid.Empty)
                    {
                        if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.FilesInFilesystem)
                        {
                            if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id != newAttachmentInfo.SourceProjectGuid)
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnAttachViaDialog__0__verwendet_ein_anderes_Projekt_, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title),
                                    Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                return;
                            }
                        }
                        else
                        {
                            if (InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id != newAttachmentInfo.SourceRepositoryGuid)
                            {
                                InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFViewerViewModel_OnAttachViaDialog__0__verwendet_einen_anderen_Dokumentenspeicher__1__, InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Title, InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Name),
                                    Strings.ElvobexManagerDialogTitle, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                                return;
                            }
                        }
                    }

                    //============================================================================================================
                    // Check if text marking / highlight requested
                    //============================================================================================================

                    var textMarked = false;

                    if (PdfViewModel.IsVisible)
                    {
                        if (!string.IsNullOrWhiteSpace(PdfViewModel.SelectedText))
                        {
                            newAttachmentInfo.AnnotationText = PdfViewModel.SelectedText;
                        }

                        if (SelectedRelationColumn != null && SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.Empty)
                        {
                            if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) && 
                                !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                !InfrastructureClientService.ReaderMode)
                            {
                                if (!View.CreateHightlightMarking(SelectedRelationColumn.Category.ColorR, SelectedRelationColumn.Category.ColorG, SelectedRelationColumn.Category.ColorB))
                                {
                                    PdfViewModel.SelectedText = "";
                                    PdfViewModel.TrackModeState = TrackModeState.Track;
                                    return;
                                }
                            }
                            textMarked = true;
                        }
                        else
                        {
                            if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                !InfrastructureClientService.ReaderMode)
                            {
                                if (!View.CreateHightlightMarking(SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R),
                                    SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G),
                                    SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B)))
                                {
                                    PdfViewModel.SelectedText = "";
                                    PdfViewModel.TrackModeState = TrackModeState.Track;
                                    return;
                                }
                                textMarked = true;
                            }
                        }

                        PdfViewModel.SelectedText = "";
                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }

                    //============================================================================================================
                    // Close file before attach process
                    //============================================================================================================

                    if (ShownAttachmentInfo.DocumentGuid == Guid.Empty)
                    {
                        if (textMarked)
                        {
                            var fi = new ZetaLongPaths.ZlpFileInfo(ShownAttachmentInfo.SourceUri);

                            var tmpFolder = ZetaLongPaths.ZlpPathHelper.GetTempDirectoryPath();
                            var tmpFile = ZetaLongPaths.ZlpPathHelper.Combine(tmpFolder, fi.Name);

                            PdfViewModel.View.SavePdfFileAs(tmpFile);

                            newAttachmentInfo.SourceUri = tmpFile;
                            newAttachmentInfo.DeleteSourceAfterAttach = true;
                        }

                        InfrastructureClientService.ShowMessageBox(Strings.NFViewerViewModel_OnAttachToStructure_,
                                    Strings.NFViewerViewModel_OnAttachViaDialog_Elvobex_Manager, NFMessageBoxButton.OK, NFMessageBoxImage.Information);

                        if (ZetaLongPaths.ZlpIOHelper.FileExists(ShownAttachmentInfo.SourceUri))
                        {
                            CloseFileInViewer(ShownAttachmentInfo.SourceUri);
                        }
                    }

                    AttachToList(newAttachmentInfo);

                    PdfViewModel.FromPage = 0;
                    PdfViewModel.ToPage = 0;
                }
            }
        }

        /// <summary>
        /// Like CanAttachToStructure, but the selected node must also be a structure node by domain
        /// type before its logical type is checked.
        /// </summary>
        private bool CanAttachToList()
        {
            return !string.IsNullOrWhiteSpace(Filename) && ShownAttachmentInfo != null && ShownAttachmentInfo.Type != NFAttachmentType.EFileBaseFile &&
                InfrastructureClientService.ActiveOpenProjectStructureViewModel != null && InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes.Count == 1 && InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().DomainObjectType == (int)NFDomainObjectType.StructureNode &&
                (InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Result ||
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.EFile ||
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.SubProcess ||
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel.GetNode().LogicalType == (int)NFStructureNodeType.Decision);
        }

        /// <summary>
        /// Copies the shown attachment as a pool item with the "Standard" relation column at index
        /// 0 and XfdfLoaded false. A plain file outside the pool folder is copied into the pool
        /// first, and the viewer switches to that copy. A file already in the pool, an unusable
        /// pool folder, or a stored document is published as is, with an optional highlight. This
        /// command has no source-versus-target check.
        /// </summary>
        private void OnAttachToPool()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                var newAttachmentInfo = new NFAttachmentInfo(CreateAttachmentInfo())
                {
                    RelationColumnName = "Standard",
                    RelationColumnIndex = 0,
                    XfdfLoaded = false
                };

                if (newAttachmentInfo.DocumentGuid == Guid.Empty)
                {
                    var sourceZlpFileInfo = new ZetaLongPaths.ZlpFileInfo(newAttachmentInfo.SourceUri);
                    // An empty result means the pool folder could not be created, and the copy
                    // step is then skipped.
                    var folder = GetAttachmentPoolFolder();

                    // Comparing directory names case-insensitively keeps a file that already sits
                    // in the pool from being copied onto itself.
                    if (!string.IsNullOrWhiteSpace(folder) && !sourceZlpFileInfo.DirectoryName.Equals(folder, StringComparison.InvariantCultureIgnoreCase))
                    {
                        var filename = ZetaLongPaths.ZlpPathHelper.Combine(folder, sourceZlpFileInfo.Name);
                        
                        newAttachmentInfo.SourceUri = filename;
                        
                        // Extended copy used to reopen the pooled file in the viewer. It starts
                        // with the pool path, and its title and path are adjusted together with
                        // the pool item below.
                        var attachmentInfo = new NFExtendedAttachmentInfo(newAttachmentInfo);

                        // check if file exists
                        if (ZetaLongPaths.ZlpIOHelper.FileExists(filename))
                        {
                            // The target name is already taken. Yes, the default, reopens the
                            // existing pool file and stops without publishing. No makes a numbered
                            // copy. Cancel stops.
                            var result = InfrastructureClientService.ShowMessageBox("Eine Datei mit demselben Namen existiert bereits im Anbindungs-Pool. Möchten Sie stattdessen nun diese vorhandene Datei in der Schnellansicht öffnen und die Anbindung anschließend erneut ausführen?\n\nMit 'Nein' wird eine umbenannte Kopie der Datei im Anbindungs-Pool erzeugt und in der Schnellansicht geöffnet.\n\nMit 'Abbrechen' wird der Anbindungs-Vorgang abgebrochen.\n", "Elvobex Manager",
                                NFMessageBoxButton.YesNoCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Yes);

                            // Cancel
                            if (result == NFMessageBoxResult.Cancel) { return; }

                            // Yes -> Open file in viewer
                            if (result == NFMessageBoxResult.Yes)
                            {
                                View.CloseActiveDocument(true);
                                View.OpenPdfFile(attachmentInfo);
                                return;
                            }

                            // No -> Keep both files but generate unique filename for new file in pool
                            var targetFileInfo = new ZetaLongPaths.ZlpFileInfo(filename);
                            // A number is inserted before the extension and counted up until the
                            // name is free; e.g. with pool\a.pdf taken the copy becomes
                            // pool\a.1.pdf, or pool\a.2.pdf if that exists too.
                            var counter = 1;

                            do
                            {
                                filename = ZetaLongPaths.ZlpPathHelper.Combine(targetFileInfo.DirectoryName,
                                    ZetaLongPaths.ZlpPathHelper.GetFileNameWithoutExtension(targetFileInfo.FullName) + "." + counter.ToString(CultureInfo.InvariantCulture) + targetFileInfo.Extension);
                                counter++;
                            } 
                            while (ZetaLongPaths.ZlpIOHelper.FileExists(filename));
                            
                            targetFileInfo = new ZetaLongPaths.ZlpFileInfo(filename);
                            targetFileInfo.Refresh();

                            // Both titles swap the old file name for the numbered one, so a title
                            // "a.pdf" becomes "a.1.pdf". A title without the old name stays
                            // unchanged.
                            newAttachmentInfo.Title = newAttachmentInfo.Title.Replace(sourceZlpFileInfo.Name, targetFileInfo.Name);

                            attachmentInfo.Title = attachmentInfo.Title.Replace(sourceZlpFileInfo.Name, targetFileInfo.Name);
                            
                            newAttachmentInfo.SourceUri = filename;
                            attachmentInfo.SourceUri = filename;
                        }

                        // With the PDF viewer visible, the pool file is written from the viewer's
                        // current state, including any new highlight, and then reopened from the
                        // pool. Otherwise the source file is copied with overwrite allowed and
                        // opened by extension. The save here happens whether or not a highlight
                        // was drawn.
                        if (PdfViewModel.IsVisible)
                        {
                            if (!string.IsNullOrWhiteSpace(PdfViewModel.SelectedText))
                            {
                                newAttachmentInfo.AnnotationText = PdfViewModel.SelectedText;
                            }

                            if (SelectedRelationColumn != null && SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.Empty)
                            {
                                if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                    !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                    !InfrastructureClientService.ReaderMode)
                                {
                                    if (!View.CreateHightlightMarking(SelectedRelationColumn.Category.ColorR, SelectedRelationColumn.Category.ColorG, SelectedRelationColumn.Category.ColorB))
                                    {
                                        PdfViewModel.SelectedText = "";
                                        PdfViewModel.TrackModeState = TrackModeState.Track;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                    !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                    !InfrastructureClientService.ReaderMode)
                                {
                                    if (!View.CreateHightlightMarking(SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R),
                                        SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G),
                                        SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B)))
                                    {
                                        PdfViewModel.SelectedText = "";
                                        PdfViewModel.TrackModeState = TrackModeState.Track;
                                        return;
                                    }
                                }
                            }

                            PdfViewModel.SelectedText = "";
                            PdfViewModel.TrackModeState = TrackModeState.Track;

                            View.SavePdfFileAs(filename);
                            View.CloseActiveDocument(false);
                            View.OpenPdfFile(attachmentInfo);
                        }
                        else
                        {
                            ZetaLongPaths.ZlpIOHelper.CopyFile(sourceZlpFileInfo.FullName, filename, true);

                            // Routing matches ViewFile, including the early return for m4a and mp4
                            // on Windows Vista and 7. Here that return also skips the pool
                            // publish.
                            switch (sourceZlpFileInfo.Extension.ToLower())
                            {
                                case ".pdf":
                                    View.OpenPdfFile(attachmentInfo);
                                    break;
                                case ".jpg":
                                case ".jpeg":
                                case ".tif":
                                case ".tiff":
                                case ".png":
                                case ".bmp":
                                    View.ShowBitmapFile(attachmentInfo);
                                    break;
                                case ".wav":
                                case ".mp3":
                                case ".m4a":
                                    {
                                        if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                                        {
                                            if (newAttachmentInfo.SourceType.ToLower() == ".m4a")
                                            {
                                                return;
                                            }
                                        }
                                        View.PlayAudio(attachmentInfo);
                                        break;
                                    }
                                case ".avi":
                                case ".wmv":
                                case ".mpg":
                                case ".mpeg":
                                case ".mp4":
                                    {
                                        if (NFSystemTools.GetOsVersion() == NFOsVersion.WindowsVista || NFSystemTools.GetOsVersion() == NFOsVersion.Windows7)
                                        {
                                            if (newAttachmentInfo.SourceType.ToLower() == ".mp4")
                                            {
                                                return;
                                            }
                                        }
                                        View.PlayVideo(attachmentInfo);
                                        break;
                                    }
                            }
                        }
                    }
                    else
                    {
                        // Pool folder unusable or file already in it: nothing is copied, and only
                        // a highlight may be applied. With CollectAndAttachMarkings on, a
                        // highlight needs a real relation column and uses its color, else none is
                        // drawn. With it off, the configured color is used.
                        if (PdfViewModel.IsVisible)
                        {
                            if (!string.IsNullOrWhiteSpace(PdfViewModel.SelectedText))
                            {
                                newAttachmentInfo.AnnotationText = PdfViewModel.SelectedText;
                            }

                            if (CollectAndAttachMarkings)
                            {
                                if (SelectedRelationColumn != null && SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.Empty &&
                                    SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                    !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) && 
                                    !InfrastructureClientService.ReaderMode)
                                {
                                    if (!View.CreateHightlightMarking(SelectedRelationColumn.Category.ColorR, SelectedRelationColumn.Category.ColorG, SelectedRelationColumn.Category.ColorB))
                                    {
                                        PdfViewModel.SelectedText = "";
                                        PdfViewModel.TrackModeState = TrackModeState.Track;
                                        return;
                                    }
                                }
                            }
                            else
                            {
                                if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                    !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                    !InfrastructureClientService.ReaderMode)
                                {
                                    if (!View.CreateHightlightMarking(SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R),
                                        SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G),
                                        SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B)))
                                    {
                                        PdfViewModel.SelectedText = "";
                                        PdfViewModel.TrackModeState = TrackModeState.Track;
                                        return;
                                    }
                                }
                            }

                            PdfViewModel.SelectedText = "";
                            PdfViewModel.TrackModeState = TrackModeState.Track;
                        }
                    }
                }
                else
                {
                    // Stored documents follow the same highlight rules, without any copying.
                    if (PdfViewModel.IsVisible)
                    {
                        if (!string.IsNullOrWhiteSpace(PdfViewModel.SelectedText))
                        {
                            newAttachmentInfo.AnnotationText = PdfViewModel.SelectedText;
                        }

                        if (CollectAndAttachMarkings)
                        {
                            if (SelectedRelationColumn != null && SelectedRelationColumn.RelationColumn.RelationColumnType != (int)NFRelationColumnType.Empty &&
                                SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) && 
                                !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                !InfrastructureClientService.ReaderMode)
                            {
                                if (!View.CreateHightlightMarking(SelectedRelationColumn.Category.ColorR, SelectedRelationColumn.Category.ColorG, SelectedRelationColumn.Category.ColorB))
                                {
                                    PdfViewModel.SelectedText = "";
                                    PdfViewModel.TrackModeState = TrackModeState.Track;
                                    return;
                                }
                            }
                        }
                        else
                        {
                            if (SystemService.GetBoolSetting("PdfEditorMarkTextSelections", true) &&
                                !string.IsNullOrWhiteSpace(newAttachmentInfo.AnnotationText) &&
                                !InfrastructureClientService.ReaderMode)
                            {
                                if (!View.CreateHightlightMarking(SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorR", Color.Yellow.R),
                                    SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorG", Color.Yellow.G),
                                    SystemService.GetIntSetting("PdfEditorMarkTextSelectionsColorB", Color.Yellow.B)))
                                {
                                    PdfViewModel.SelectedText = "";
                                    PdfViewModel.TrackModeState = TrackModeState.Track;
                                    return;
                                }
                            }
                        }

                        PdfViewModel.SelectedText = "";
                        PdfViewModel.TrackModeState = TrackModeState.Track;
                    }
                }

                // Reached on every path that did not return early; the page range is reset
                // afterwards.
                AttachToPool(newAttachmentInfo);

                PdfViewModel.FromPage = 0;
                PdfViewModel.ToPage = 0;
            }
        }

        /// <summary>
        /// Unlike the other attach checks, an e-file base file is accepted here.
        /// </summary>
        private bool CanAttachToPool()
        {
            // Pool attach depends on the attachment module being loaded and visible, not on the
            // tree selection.
            return !string.IsNullOrWhiteSpace(Filename) && ShownAttachmentInfo != null && 
                InfrastructureClientService.ModuleIsActive("NFAttachmentModule");
        }

        /// <summary>
        /// The private pool, the default, is Elvobex\AttachmentPool under the user's Personal
        /// folder. The shared pool comes from the AttachmentPoolPath setting, which defaults to the
        /// same subpath under Common Documents; a blank setting falls back there too. A missing
        /// folder is created. If that fails, the error is published to the protocol and an empty
        /// string is returned, which OnAttachToPool treats as no pool.
        /// </summary>
        private string GetAttachmentPoolFolder()
        {
            var folder = string.Empty;

            if (SystemService.GetBoolSetting("PrivateAttachmentPool", true))
            {
                // Personal
                folder = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Elvobex", "AttachmentPool");
            }
            else
            {
                // Common
                folder = SystemService.GetStringSetting("AttachmentPoolPath", ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Elvobex", "AttachmentPool"));

                if (string.IsNullOrWhiteSpace(folder))
                {
                    folder = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), "Elvobex", "AttachmentPool");
                }
            }

            if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(folder))
            {
                try
                {
                    ZetaLongPaths.ZlpIOHelper.CreateDirectory(folder);
                }
                catch (Exception e)
                {
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFSettingsFilePoolViewModel_GetSettings_, folder, e.Message));
                    return string.Empty;
                }
            }

            return folder;
        }

        #endregion

        #region AddHyperlinkAsLinkAnnotationCommand

        /// <summary>
        /// Switches the PDF view model into link mode and activates the viewer's "RectLinkTool"
        /// command.
        /// </summary>
        private void OnAddHyperlinkAsLinkAnnotation()
        {
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                PdfViewModel.LinkState = LinkState.LinkMode;
                View.ExecutePdfXChangeCommand("RectLinkTool");
            }
        }

        /// <summary>
        /// Allowed only outside reader mode, for a PDF, with all three auto-attach modes off, an
        /// open project structure, and no out-of-band marker text in Message1. The auto-attach
        /// setters refresh command states for this reason.
        /// </summary>
        private bool CanAddHyperlinkAsLinkAnnotation()
        {
            if (InfrastructureClientService.ReaderMode) 
            {
                return false;    
            }

            return !string.IsNullOrWhiteSpace(Filename) && Filename.ToLower().EndsWith(".pdf") && AutoAttachByDialog == false &&
                AutoAttachToList == false && CollectAndAttachMarkings == false && InfrastructureClientService.ActiveOpenProjectStructureViewModel != null &&
                !Message1.Contains(Strings.NFViewerView_OpenPdfFile_OUT_OF_BAND);
        }

        #endregion

        #endregion

        /// <summary>
        /// Called through the shutdown subscriber list. Settings are saved first, then PDF
        /// annotations, and the view is shut down last, after it has saved the annotations.
        /// </summary>
        public void ShutDown()
        {
            SaveSettings();
            View.SavePdfAnnotations();
            View.ShutDown();
        }

        /// <summary>
        /// Callback when every project is closed; it only saves the PDF annotations.
        /// </summary>
        public void AllProjectsClosed()
        {
            View.SavePdfAnnotations();
        }

        /// <summary>
        /// Closes every open PDF whose attachment belongs to the closed project and has a positive
        /// document id. Ids are collected first, so the map is not iterated while documents are
        /// being closed. For example, ids 3 and 7 of that project lead to CloseDocument(3, true)
        /// and CloseDocument(7, true), in the order found.
        /// </summary>
        public void ProjectClosed(NFStructureItemViewModel StructureItemViewModel)
        {
            var indexList = new List<int>();

            foreach (var attach in PdfViewModel.AttachmentInfoMap)
            {
                if (attach.Value.ProjectGuid == StructureItemViewModel.Project.Id && attach.Value.DocumentId > 0)
                {
                    indexList.Add(attach.Value.DocumentId);
                }
            }

            foreach (var index in indexList)
            {
                View.CloseDocument(index, true);
            }
        }

        #region Class NFRelationRowModel

        /// <summary>
        /// Row entry for the relation list. ToString returns Title, so a list control without a
        /// template shows the title.
        /// </summary>
        public class NFRelationRowModel
        {
            public int Index { get; set; }

            public string Title { get; set; }

            public override string ToString()
            {
                return Title;
            }
        }

        #endregion
    }
}

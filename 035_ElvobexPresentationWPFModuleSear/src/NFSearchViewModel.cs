/*
 * Runs the full-text search pane. It gathers the search options, rewrites the typed expression
 * into the query string sent to a full-text search service, and starts searches and re-indexing
 * asynchronously. It then turns the returned hits into result rows that the view lists and opens.
 * The scope is either the chosen open project (StructureItemViewModel) or a chosen repository
 * (Repository), and setting either one to a non-null value refetches the index size and
 * fragmentation shown. OnAction and OnReindex run on the UI thread, set SearchIsRunning and the
 * shared background-operation flags, and pass the service proxy as async state; the completion
 * callbacks run on a service thread and push every UI change through the UI dispatcher, waiting
 * for each block before going on. Event-aggregator subscriptions keep the scope and the context
 * tree node in step with project, tree and docking events, and the result table layout is kept in
 * a file under the user's application data folder.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Client.Core.Configurations;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Module.Search
{
    #region NFSearchViewModel

    /// <summary>
    /// Exported to MEF with a shared creation policy. Every import from the same container
    /// therefore gets this one instance, with one search state, one set of event subscriptions and
    /// one entry in the shutdown and all-projects-closed subscriber lists.
    /// </summary>
    [Export(typeof(NFSearchViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFSearchViewModel : NFViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber
    {
        #region Field Definitions

        /// <summary>
        /// Guards only _SearchIsRunning. That flag is written on the UI thread, by the abort
        /// handler on a background thread and by the completion callbacks, and the result loops
        /// poll it on the callback thread, so both accessors of SearchIsRunning take this lock.
        /// </summary>
        private readonly object _LockObject = new object();
        private string _ExpanderText = "";
        private bool _AllWords = true;
        private bool _AnyWord;
        private bool _BooleanSearch;
        private bool _Disposed;
        private bool _Fuzzy;
        /// <summary>
        /// OnAction sends this as the fuzziness level only when Fuzzy is true; otherwise it sends 0
        /// whatever this field holds.
        /// </summary>
        private int _FuzzyValue = 0;
        private bool _FileContents;
        private bool _OneEntryPerFile;
        private bool _OpenAttachments;
        /// <summary>
        /// Both ends of the date filter start at construction time. The FromDate and ToDate setters
        /// clamp against each other, so the range never becomes inverted.
        /// </summary>
        private DateTime _FromDate = DateTime.Now;
        /// <summary>
        /// Reentrancy guard for SelectedSearchResultRow. While a selection change is raising its
        /// notification, any further assignment made in response is dropped.
        /// </summary>
        private bool _IgnoreFocusedRowEvent;
        private bool _Phonic;
        private bool _PreventSelectionEvents;
        private bool _ReplaceMode;
        private string _ReplaceBy = "";
        private NFRepository _Repository;
        private NFRepository _ReIndexRepository;
        /// <summary>
        /// Preview zoom in percent. PreviewWidth scales a base width of 800 by it, so the default
        /// 80 gives 640.
        /// </summary>
        private double _PreviewZoomValue = 80;
        private NFSearchResultRowViewModel _SelectedSearchResultRow;
        private string _SearchExpression = "";
        /// <summary>
        /// Defaults to project scope. The constructor also keeps it on in the restricted
        /// integration contexts.
        /// </summary>
        private bool _SearchInOpenProject = true;
        /// <summary>
        /// Read and written only through SearchIsRunning, which takes _LockObject.
        /// </summary>
        private bool _SearchIsRunning;
        /// <summary>
        /// Tree node selected in the active project's tree. It limits results to its subtree when
        /// UseContextTreeNode is set and UseContextTreeNodeAllowed holds at callback time.
        /// </summary>
        private NFTreeNodeViewModel _ContextTreeNode;
        private bool _UseContextTreeNode;
        private bool _SearchInRepository;
        private bool _ShowSearchForm;
        private bool _Stemming;
        private bool _Synonym;
        private bool _Timespan;
        private DateTime _ToDate = DateTime.Now;
        private bool _WholeWords;
        /// <summary>
        /// Passed to the search service as the preview context size. It is loaded from the
        /// "SearchPreviewContextSize" setting and saved there only by SaveSettings.
        /// </summary>
        private int _PreviewContextSize = 15;
        private NFSortingState _CategorySortingState;
        private NFSortingState _FoundInAnnotationSortingState;
        private NFSortingState _FoundInFileSortingState;
        private NFSortingState _FoundInTitleSortingState;
        private NFSortingState _HitsSortingState;
        private NFSortingState _ReferencedOnSortingState;
        private NFSortingState _RemarksSortingState;
        private NFSortingState _ScoreSortingState;
        private NFSortingState _TitleSortingState;
        private NFSortingState _SearchResultRemarksSortingState;
        /// <summary>
        /// The three index strings are set only by RefreshIndexData. They keep their previous
        /// values when the metadata request fails.
        /// </summary>
        private string _IndexSize = "";
        private string _IndexSizeUnit = "";
        private string _IndexFragmentation = "";
        /// <summary>
        /// Restarted when a re-index starts and stopped in both completion callbacks. Each callback
        /// publishes its elapsed hours, minutes and seconds to the protocol bar.
        /// </summary>
        private readonly System.Diagnostics.Stopwatch _StopWatch = new System.Diagnostics.Stopwatch();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Order matters here. The result collection and the resolved services must exist before
        /// SubscribeToEvents, because the subscribed handlers read them. GetSettings runs last, so
        /// the stored FileContents value, masked by the integration context, replaces whatever the
        /// earlier steps left.
        /// </summary>
        public NFSearchViewModel()
            : base(true)
        {
            SearchResultRows = new NFObservableCollection<NFSearchResultRowViewModel>();
            SelectionEvents = true;
            // ProjectController is asked for nodes already loaded in open projects before the
            // repository service is queried; RichTextManager converts hit previews in AttachHit.
            ProjectController = ServiceLocator.Current.GetInstance<INFProjectController>();
            RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
            ProjectsInRepository = new System.Collections.Generic.List<NFProject>();

            TableLayoutChanged = false;

            // View is still null at this point, so SubscribeToEvents records the module as not
            // visible in LoadedModulesAndVisibility.
            SubscribeToEvents();

            // Actions...
            ActionCommand = new DelegateCommand(OnAction, CanAction);
            // Each command pairs an execute method with a Can method. UpdateCommandStates raises
            // CanExecuteChanged on all four, so bound buttons re-query after state changes.
            ReindexCommand = new DelegateCommand(OnReindex, CanReindex);
            FindAndSelectCommand = new DelegateCommand(OnFindAndSelect, CanFindAndSelect);
            OpenDocumentCommand = new DelegateCommand(OnOpenDocument, CanOpenDocument);

            // Holds the service's own collection of accessible repositories rather than a copy, so
            // additions made there show up in the view.
            Repositories = InfrastructureClientService.AccessibleRepositorys;

            // With the field defaults in force, these three assignments match what is already
            // stored, so the setters raise nothing and save nothing. GetSettings applies the same
            // integration-context mask to FileContents again when it loads the setting.
            if ((NFIntegrationContext.EIP) || (NFIntegrationContext.E2A) || (NFIntegrationContext.ESTA_ANY))
            {
                SearchInRepository  = false;
                SearchInOpenProject = true;
                FileContents        = false;
            }

            // _ShowSearchForm starts false, so this assignment runs the setter. The setter also
            // sets ExpanderText to the resource string for the expanded state.
            ShowSearchForm = true;

            // Loading goes through the property setters, so the side effects described at
            // GetSettings apply here.
            GetSettings();
        }

        /// <summary>
        /// Unsubscribes only when called with disposing true and not yet disposed. _Disposed is set
        /// on every call, including one with disposing false, and after that no later call
        /// unsubscribes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed && disposing)
            {
                UnsubscribeFromEvents();
            }

            _Disposed = true;

            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public INFSearchView View { get; set; }

        /// <summary>
        /// Requires View to be set, since both accessors call into it. The setter compares the
        /// current Hidden state with the requested visibility, so Show or Hide and the notification
        /// happen only on a real change.
        /// </summary>
        public bool ViewVisible
        {
            get
            {
                return !View.Hidden();
            }
            set
            {
                if (View.Hidden() != !value)
                {
                    if (value)
                    {
                        View.Show();
                    }
                    else
                    {
                        View.Hide();
                    }

                    RaisePropertyChanged("ViewVisible");
                }
            }
        }
        public INFProjectController   ProjectController     { get; private set; }

        public INFRichTextManager     RichTextManager         { get; set; }

        /// <summary>
        /// ExpanderText follows this flag. The expander label switches between two resource strings
        /// whenever the form is shown or hidden, for example when a search that returns rows sets
        /// it to false.
        /// </summary>
        public bool ShowSearchForm
        {
            get
            {
                return _ShowSearchForm;
            }
            set
            {
                if (value != _ShowSearchForm)
                {
                    _ShowSearchForm = value;
                    RaisePropertyChanged("ShowSearchForm");

                    // Show/hide search form...
                    ExpanderText = _ShowSearchForm ? Strings.NFSearchViewModel_ShowSearchForm_Suchformular_ausblenden : Strings.NFSearchViewModel_ShowSearchForm_Suchformular_einblenden;
                }
            }
        }

        public string ExpanderText
        {
            get
            {
                return _ExpanderText;
            }
            set
            {
                if (value != _ExpanderText)
                {
                    _ExpanderText = value;
                    RaisePropertyChanged("ExpanderText");
                }
            }
        }

        /// <summary>
        /// Projects of the repository chosen in repository scope. The Repository setter fills it
        /// when the repository allows reading, and it is emptied when switching back to project
        /// scope.
        /// </summary>
        public System.Collections.Generic.List<NFProject> ProjectsInRepository { get; set; }

        /// <summary>
        /// Also raises UseContextTreeNodeAllowed, whose value depends on this flag. The two scope
        /// flags are set independently here; OnAction, OnReindex, CanAction and CanReindex decide
        /// the scope from SearchInOpenProject alone.
        /// </summary>
        public bool SearchInOpenProject
        {
            get
            {
                return _SearchInOpenProject;
            }
            set
            {
                if (value != _SearchInOpenProject)
                {
                    _SearchInOpenProject = value;
                    RaisePropertyChanged("SearchInOpenProject");
                    RaisePropertyChanged("UseContextTreeNodeAllowed");

                    // Assigning null and then the old value forces the StructureItemViewModel
                    // setter through its full path for the current project: index data is
                    // refetched, the context tree node is retaken from that project's tree, and
                    // the search expression is restored. The null step does no refresh, because
                    // that branch needs a non-null value.
                    if (_SearchInOpenProject)
                    {
                        NFStructureItemViewModel tmpSIVM                = StructureItemViewModel;
                        StructureItemViewModel                          = null;
                        StructureItemViewModel                          = tmpSIVM;
                        ProjectsInRepository.Clear();
                    }
                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// When switched on, the same null-and-back assignment makes the Repository setter refetch
        /// the index data and reload ProjectsInRepository for the current repository.
        /// </summary>
        public bool SearchInRepository
        {
            get
            {
                return _SearchInRepository;
            }
            set
            {
                if (value != _SearchInRepository)
                {
                    _SearchInRepository = value;
                    RaisePropertyChanged("SearchInRepository");

                    if (_SearchInRepository)
                    {
                        NFRepository tmpRepo            = Repository;
                        Repository                      = null;
                        Repository                      = tmpRepo;
                    }
                    UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Computed on every read from the service's repository list.
        /// AllAccessibleRepositoriesLoaded and NoRepositoryAvailable raise its notification, since
        /// nothing else signals a change.
        /// </summary>
        public bool RepositoriesAvailable
        {
            get
            {
                return base.InfrastructureClientService.AccessibleRepositorys.Any();
            }
        }

        /// <summary>
        /// Pass-through to the shared list of open projects held by the infrastructure service.
        /// ProjectOpened, ProjectClosed and ProjectActivated pick the scope item from this list.
        /// </summary>
        public NFObservableCollection<NFStructureItemViewModel> StructureItemViewModels
        {
            get
            {
                return base.InfrastructureClientService.OpenStructureItems;
            }
            set
            {
                base.InfrastructureClientService.OpenStructureItems = value;
            }
        }

        /// <summary>
        /// Setting a new project runs in a fixed order: wait cursor on, index data refreshed and
        /// context node retaken for the new value, field stored, notification raised, search
        /// expression written back, cursor off. A null value skips the refresh and context steps
        /// and simply clears the scope.
        /// </summary>
        public NFStructureItemViewModel StructureItemViewModel
        {
            get
            {
                return _MyStructureItemViewModel;
            }
            set
            {
                if (value != _MyStructureItemViewModel)
                {
                    // The wait cursor covers the synchronous metadata and lookup calls that
                    // follow. It is reset at the end of this block.
                    _ = Mouse.OverrideCursor = Cursors.Wait;

                    // Retain selected search expression...
                    string retainedSearchExpression             = SearchExpression;

                    // The search expression was captured just before this point. If anything
                    // reacting to the change alters SearchExpression, the write-back afterwards
                    // restores it; the setter ignores the write when the text is unchanged.
                    if (value != null)
                    {
                        // Refresh IndexData
                        RefreshIndexData(value.Engine.EndpointNamePostfix, value.Repository);

                        // Retain TreeNode context...
                        INFProjectStructureViewModel    contextToRetain = base.InfrastructureClientService.OpenProjectStructureViewModels.FirstOrDefault(n => n.MyStructureItemViewModel.Project.Id == value.Project.Id);
                        // The matching project structure view is found by project Id. When no
                        // structure view is open for that project, ContextTreeNode keeps its
                        // earlier value.
                        if (contextToRetain != null)
                        {
                            ContextTreeNode                         = contextToRetain.SelectedNodeViewModel;
                        }
                    }

                    // Stored only after RefreshIndexData has run, so listeners of the notification
                    // see the new project together with its index figures.
                    _MyStructureItemViewModel = value;

                    RaisePropertyChanged("StructureItemViewModel");

                    // Restore search expression...
                    SearchExpression  = retainedSearchExpression;

                    _ = Mouse.OverrideCursor = null;
                }
            }
        }

        public NFObservableCollection<NFRepository> Repositories { get; set; }

        /// <summary>
        /// Same shape as StructureItemViewModel. A non-null repository has its index data refreshed
        /// before the field changes, and then its project list is reloaded. A null value only
        /// clears the selection and leaves ProjectsInRepository and the expression untouched.
        /// </summary>
        public NFRepository Repository
        {
            get
            {
                return _Repository;
            }
            set
            {
                if (value != _Repository)
                {
                    _ = Mouse.OverrideCursor = Cursors.Wait;

                    string retainedSearchExpression             = SearchExpression;

                    if (value != null)
                    {
                        // Refresh IndexData
                        RefreshIndexData(value.EnginePostfix, value);
                    }

                    _Repository = value;

                    RaisePropertyChanged("Repository");

                    if (value != null)
                    {
                        // Get ProjectsAssignedToRepository

                        ProjectsInRepository.Clear();

                        // Without read access the list stays empty after the Clear, so the
                        // repository can be selected but lists no projects.
                        if (_Repository.ReadAccess)
                        {
                            // The projects are fetched by the repository's engine postfix and Id
                            // and appended to the freshly cleared list, so selecting the same
                            // repository again never duplicates entries.
                            ProjectsInRepository.AddRange(RepositoryService.GetProjects(_Repository.EnginePostfix, _Repository.Id));
                        }

                        // Restore search expression...
                        SearchExpression = retainedSearchExpression;
                    }

                    _ = Mouse.OverrideCursor = null;
                }
            }
        }
        /// <summary>
        /// Never holds null: the setter drops null, and the field starts as an empty string, so
        /// CanAction can read Length without a null check. Each accepted change re-evaluates the
        /// commands, which enables Action as soon as text is typed.
        /// </summary>
        public string SearchExpression
        {
            get
            {
                return _SearchExpression;
            }
            set
            {
                if (value != _SearchExpression && value != null)
                {
                    _SearchExpression = value;
                    RaisePropertyChanged("SearchExpression");

                    UpdateCommandStates();
                }
            }
        }



        /// <summary>
        /// Notifies whenever the current or the new value is null, so clearing an already empty
        /// node raises again. Two non-null nodes notify only when Equals reports them as different.
        /// UseContextTreeNodeAllowed is raised too, because it reads this property.
        /// </summary>
        public NFTreeNodeViewModel ContextTreeNode
        {
            get
            {
                return _ContextTreeNode;
            }
            set
            {
                if (_ContextTreeNode == null || value == null || !value.Equals(_ContextTreeNode))
                {
                    _ContextTreeNode = value;
                    RaisePropertyChanged("ContextTreeNode");
                    RaisePropertyChanged("UseContextTreeNodeAllowed");
                }
            }
        }

        /// <summary>
        /// Takes effect only in OnGetSearchResultsCompleted, and only when ContextTreeNode is set
        /// and UseContextTreeNodeAllowed holds at that moment.
        /// </summary>
        public bool UseContextTreeNode
        {
            get
            {
                return _UseContextTreeNode;
            }
            set
            {
                if (value != _UseContextTreeNode)
                {
                    _UseContextTreeNode = value;
                    RaisePropertyChanged("UseContextTreeNode");
                }
            }
        }

        public bool ReplaceMode
        {
            get
            {
                return _ReplaceMode;
            }
            set
            {
                if (value != _ReplaceMode)
                {
                    _ReplaceMode = value;
                    RaisePropertyChanged("ReplaceMode");
                }
            }
        }

        public string ReplaceBy
        {
            get
            {
                return _ReplaceBy;
            }
            set
            {
                if (value != _ReplaceBy)
                {
                    _ReplaceBy = value;
                    RaisePropertyChanged("ReplaceBy");
                }
            }
        }

        /// <summary>
        /// AllWords and AnyWord decide how OnAction joins plain words: with AND, with OR, or with
        /// spaces when both are false. In that last case the localized operator words are first
        /// replaced by the service's operators.
        /// </summary>
        public bool AllWords
        {
            get
            {
                return _AllWords;
            }
            set
            {
                if (value != _AllWords)
                {
                    _AllWords = value;
                    RaisePropertyChanged("AllWords");
                }
            }
        }

        public bool AnyWord
        {
            get
            {
                return _AnyWord;
            }
            set
            {
                if (value != _AnyWord)
                {
                    _AnyWord = value;
                    RaisePropertyChanged("AnyWord");
                }
            }
        }

        public bool BooleanSearch
        {
            get
            {
                return _BooleanSearch;
            }
            set
            {
                if (value != _BooleanSearch)
                {
                    _BooleanSearch = value;
                    RaisePropertyChanged("BooleanSearch");
                }
            }
        }

        public bool WholeWords
        {
            get
            {
                return _WholeWords;
            }
            set
            {
                if (value != _WholeWords)
                {
                    _WholeWords = value;
                    RaisePropertyChanged("WholeWords");
                }
            }
        }

        /// <summary>
        /// Each change is saved at once under "SearchFileContents". The value is sent to the
        /// service with every search, and it also decides whether file hits are kept when the
        /// results are filtered.
        /// </summary>
        public bool FileContents
        {
            get
            {
                return _FileContents;
            }
            set
            {
                if (value != _FileContents)
                {
                    _FileContents = value;
                    RaisePropertyChanged("FileContents");

                    // Save Setting
                    base.SystemService.SaveSetting("SearchFileContents", FileContents);
                }
            }
        }

        /// <summary>
        /// Saved at once under "SearchOpenAttachments". OnFindAndSelect passes it to
        /// FindAndSelectNode, so selecting a result can also open its attachments.
        /// </summary>
        public bool OpenAttachments
        {
            get
            {
                return _OpenAttachments;
            }
            set
            {
                if (value != _OpenAttachments)
                {
                    _OpenAttachments = value;
                    RaisePropertyChanged("OpenAttachments");

                    // Save Setting
                    base.SystemService.SaveSetting("SearchOpenAttachments", OpenAttachments);
                }
            }
        }

        /// <summary>
        /// Saved at once under "SearchOneEntryPerFile". For file hits, when it is set, a file
        /// linked into several nodes of the same project yields one row for that project instead of
        /// one row per node.
        /// </summary>
        public bool OneEntryPerFile
        {
            get
            {
                return _OneEntryPerFile;
            }
            set
            {
                if (value != _OneEntryPerFile)
                {
                    _OneEntryPerFile = value;
                    RaisePropertyChanged("OneEntryPerFile");

                    // Save Setting
                    base.SystemService.SaveSetting("SearchOneEntryPerFile", OneEntryPerFile);
                }
            }
        }

        /// <summary>
        /// Stemming, Phonic, Synonym and Fuzzy each add one flag to the search flags in OnAction.
        /// They are not saved as settings.
        /// </summary>
        public bool Stemming
        {
            get
            {
                return _Stemming;
            }
            set
            {
                if (value != _Stemming)
                {
                    _Stemming = value;
                    RaisePropertyChanged("Stemming");
                }
            }
        }

        public bool Phonic
        {
            get
            {
                return _Phonic;
            }
            set
            {
                if (value != _Phonic)
                {
                    _Phonic = value;
                    RaisePropertyChanged("Phonic");
                }
            }
        }

        public bool Synonym
        {
            get
            {
                return _Synonym;
            }
            set
            {
                if (value != _Synonym)
                {
                    _Synonym = value;
                    RaisePropertyChanged("Synonym");
                }
            }
        }

        public bool Fuzzy
        {
            get
            {
                return _Fuzzy;
            }
            set
            {
                if (value != _Fuzzy)
                {
                    _Fuzzy = value;
                    RaisePropertyChanged("Fuzzy");
                }
            }
        }

        /// <summary>
        /// Sent to the service only while Fuzzy is set.
        /// </summary>
        public int FuzzyValue
        {
            get
            {
                return _FuzzyValue;
            }
            set
            {
                if (value != _FuzzyValue)
                {
                    _FuzzyValue = value;
                    RaisePropertyChanged("FuzzyValue");
                }
            }
        }

        /// <summary>
        /// Enables the date filter in OnGetSearchResultsCompleted. That filter compares only the
        /// date part of a node's ReferencedOn with FromDate and ToDate.
        /// </summary>
        public bool Timespan
        {
            get
            {
                return _Timespan;
            }
            set
            {
                if (value != _Timespan)
                {
                    _Timespan = value;
                    RaisePropertyChanged("Timespan");
                }
            }
        }

        /// <summary>
        /// A start later than ToDate is clamped to ToDate; for example, a value two days after
        /// ToDate stores ToDate itself. The notification is raised in that case too, so bindings
        /// re-read the stored value instead of keeping the typed one.
        /// </summary>
        public DateTime FromDate
        {
            get
            {
                return _FromDate;
            }
            set
            {
                if (value != _FromDate)
                {
                    if (value > ToDate)
                    {
                        _FromDate = ToDate;
                    }
                    else
                    {
                        _FromDate = value;
                    }
                    RaisePropertyChanged("FromDate");
                }
            }
        }

        /// <summary>
        /// Mirror of FromDate: an end earlier than FromDate is stored as FromDate. After either
        /// setter has run, FromDate is never later than ToDate.
        /// </summary>
        public DateTime ToDate
        {
            get { return _ToDate; }
            set
            {
                if (value != _ToDate)
                {
                    if (value < FromDate)
                    {
                        _ToDate = FromDate;
                    }
                    else
                    {
                        _ToDate = value;
                    }
                    RaisePropertyChanged("ToDate");
                }
            }
        }

        /// <summary>
        /// Loaded from settings with a default of 15. A change here is not saved at once; it is
        /// persisted only by SaveSettings.
        /// </summary>
        public int PreviewContextSize
        {
            get
            {
                return _PreviewContextSize;
            }
            set
            {
                if (value != _PreviewContextSize)
                {
                    _PreviewContextSize = value;
                    RaisePropertyChanged("PreviewContextSize");
                }
            }
        }

        /// <summary>
        /// PreviewWidth is derived from this value, so its notification is raised here as well.
        /// </summary>
        public double PreviewZoomValue
        {
            get
            {
                return _PreviewZoomValue;
            }
            set
            {
                if (value != _PreviewZoomValue)
                {
                    _PreviewZoomValue = value;
                    RaisePropertyChanged("PreviewZoomValue");
                    RaisePropertyChanged("PreviewWidth");
                }
            }
        }

        /// <summary>
        /// IndexSize, IndexSizeUnit and IndexFragmentation are display strings. RefreshIndexData
        /// formats them with the current thread culture.
        /// </summary>
        public string IndexSize
        {
            get
            {
                return _IndexSize;
            }
            set
            {
                if (value != _IndexSize)
                {
                    _IndexSize = value;
                    RaisePropertyChanged("IndexSize");
                }
            }
        }

        public string IndexSizeUnit
        {
            get
            {
                return _IndexSizeUnit;
            }
            set
            {
                if (value != _IndexSizeUnit)
                {
                    _IndexSizeUnit = value;
                    RaisePropertyChanged("IndexSizeUnit");
                }
            }
        }

        public string IndexFragmentation
        {
            get
            {
                return _IndexFragmentation;
            }
            set
            {
                if (value != _IndexFragmentation)
                {
                    _IndexFragmentation = value;
                    RaisePropertyChanged("IndexFragmentation");
                }
            }
        }

        /// <summary>
        /// Set true by OnAction and OnReindex. It is cleared by the completion callbacks on the UI
        /// dispatcher and by AbortAllBackgroundOperations on a background thread. The result loops
        /// check it before each item and stop as soon as it is false.
        /// </summary>
        public bool SearchIsRunning
        {
            get
            {
                bool isRunning;
                lock(_LockObject)
                {
                    isRunning = _SearchIsRunning;
                }
                return isRunning;
            }
            set
            {
                lock(_LockObject)
                {
                    _SearchIsRunning = value;
                }
            }
        }
        /// <summary>
        /// Context filtering is offered only for a structure node in project scope.
        /// OnGetSearchResultsCompleted evaluates this again when the results arrive, so switching
        /// scope during a search turns the filter off.
        /// </summary>
        public bool UseContextTreeNodeAllowed
        {
            get
            {
                // GetNode is read on each evaluation. A selected project node, or any node that is
                // not an NFStructureNode, makes this false.
                return ContextTreeNode != null && ContextTreeNode.GetNode() is NFStructureNode && SearchInOpenProject;
            }
        }

        /// <summary>
        /// False in the restricted integration contexts. Otherwise the value comes from the license
        /// manager flag of the infrastructure service.
        /// </summary>
        public bool RepositoryContextSearchAllowed
        {
            get
            {
                if  ((NFIntegrationContext.E2A) || (NFIntegrationContext.EIP) || (NFIntegrationContext.ESTA_ANY))
                {
                    return false;
                }

                return base.InfrastructureClientService.LicenseManager;
            }
        }

        /// <summary>
        /// Only the two contexts named here disable document search; ESTA_ANY does not affect this
        /// property.
        /// </summary>
        public bool DocumentSearchAllowed
        {
            get
            {
                return (!NFIntegrationContext.E2A) && (!NFIntegrationContext.EIP);
            }
        }

        public NFSortingState CategorySortingState
        {
            get
            {
                return _CategorySortingState;
            }
            set
            {
                if (value != _CategorySortingState)
                {
                    _CategorySortingState = value;
                    RaisePropertyChanged("CategorySortingState");
                }
            }
        }

        public NFSortingState TitleSortingState
        {
            get
            {
                return _TitleSortingState;
            }
            set
            {
                if (value != _TitleSortingState)
                {
                    _TitleSortingState = value;
                    RaisePropertyChanged("TitleSortingState");
                }
            }
        }

        public NFSortingState ReferencedOnSortingState
        {
            get
            {
                return _ReferencedOnSortingState;
            }
            set
            {
                if (value != _ReferencedOnSortingState)
                {
                    _ReferencedOnSortingState = value;
                    RaisePropertyChanged("ReferencedOnSortingState");
                }
            }
        }

        public NFSortingState ScoreSortingState
        {
            get
            {
                return _ScoreSortingState;
            }
            set
            {
                if (value != _ScoreSortingState)
                {
                    _ScoreSortingState = value;
                    RaisePropertyChanged("ScoreSortingState");
                }
            }
        }

        public NFSortingState HitsSortingState
        {
            get
            {
                return _HitsSortingState;
            }
            set
            {
                if (value != _HitsSortingState)
                {
                    _HitsSortingState = value;
                    RaisePropertyChanged("HitsSortingState");
                }
            }
        }

        public NFSortingState FoundInTitleSortingState
        {
            get
            {
                return _FoundInTitleSortingState;
            }
            set
            {
                if (value != _FoundInTitleSortingState)
                {
                    _FoundInTitleSortingState = value;
                    RaisePropertyChanged("FoundInTitleSortingState");
                }
            }
        }

        public NFSortingState FoundInAnnotationSortingState
        {
            get
            {
                return _FoundInAnnotationSortingState;
            }
            set
            {
                if (value != _FoundInAnnotationSortingState)
                {
                    _FoundInAnnotationSortingState = value;
                    RaisePropertyChanged("FoundInAnnotationSortingState");
                }
            }
        }

        public NFSortingState FoundInFileSortingState
        {
            get
            {
                return _FoundInFileSortingState;
            }
            set
            {
                if (value != _FoundInFileSortingState)
                {
                    _FoundInFileSortingState = value;
                    RaisePropertyChanged("FoundInFileSortingState");
                }
            }
        }

        public NFSortingState RemarksSortingState
        {
            get
            {
                return _RemarksSortingState;
            }
            set
            {
                if (value != _RemarksSortingState)
                {
                    _RemarksSortingState = value;
                    RaisePropertyChanged("RemarksSortingState");
                }
            }
        }

        public NFSortingState SearchResultRemarksSortingState
        {
            get
            {
                return _SearchResultRemarksSortingState;
            }
            set
            {
                if (value != _SearchResultRemarksSortingState)
                {
                    _SearchResultRemarksSortingState = value;
                    RaisePropertyChanged("SearchResultRemarksSortingState");
                }
            }
        }

        #endregion

        #region Properties from INavigationView

        /// <summary>
        /// When false, every assignment to SelectedSearchResultRow is ignored, including the null
        /// set by Reset and by the project event handlers. The constructor turns it on.
        /// </summary>
        public bool SelectionEvents { get; set; }

        #endregion

        #region Properties from INFListItemsView

        /// <summary>
        /// Base width 800 scaled by the zoom percentage: 80 gives 640, and 125 gives 1000.
        /// </summary>
        public double PreviewWidth
        {
            get
            {
                return 800 * (PreviewZoomValue / 100);
            }
        }

        /// <summary>
        /// A change is accepted only while selection events are on and no earlier change is still
        /// notifying. Commands are refreshed only for a non-null row, so callers that clear the
        /// selection refresh the commands themselves, as Reset does.
        /// </summary>
        public NFSearchResultRowViewModel SelectedSearchResultRow
        {
            get
            {
                return _SelectedSearchResultRow;
            }
            set
            {
                if (SelectionEvents && !_IgnoreFocusedRowEvent)
                {
                    if (value != _SelectedSearchResultRow)
                    {
                        // Set for the duration of the notification and cleared again whether or
                        // not the notification throws, so a failing handler cannot leave selection
                        // blocked.
                        _IgnoreFocusedRowEvent = true;
                        try
                        {
                            _SelectedSearchResultRow = value;
                            RaisePropertyChanged("SelectedSearchResultRow");

                            // Update Command-Status...
                            if (_SelectedSearchResultRow != null) UpdateCommandStates();

                            _IgnoreFocusedRowEvent = false;
                        }
                        catch (Exception)
                        {
                            _IgnoreFocusedRowEvent = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Cleared by OnAction and Reset, and filled on the UI thread at the end of a search. The
        /// result callback also scans it so it can reuse the node objects of rows already shown
        /// instead of loading them again.
        /// </summary>
        public NFObservableCollection<NFSearchResultRowViewModel> SearchResultRows { get; set; }

        /// <summary>
        /// While true, Reset, the result display and ShutDown write the table layout to the layout
        /// file. This class itself only ever sets it to false, in the constructor and in Reset
        /// after saving.
        /// </summary>
        public bool TableLayoutChanged { get; set; }
        #endregion

        #region Properties for Search

        /// <summary>
        /// The Current* properties record what OnAction sent: the repository, the project Guid
        /// (Guid.Empty for a whole-repository search), the flags, the file-content switch and the
        /// fuzziness.
        /// </summary>
        public NFRepository CurrentSearchRepository { get; set; }

        public Guid CurrentProjectGuid { get; set; }

        /// <summary>
        /// Holds SearchExpression after the operator-word rewrite, not the cleaned query string
        /// that is actually sent to the service.
        /// </summary>
        public string CurrentSearchExpression { get; set; }

        public NFFulltextSearchFlags CurrentSearchFlags { get; set; }

        public bool CurrentFileContents { get; set; }

        public int CurrentFuzziness { get; set; }
        #endregion

        #region Properties from Commands

        /// <summary>
        /// Bound by the view; each property is assigned once in the constructor and cast back to
        /// DelegateCommand in UpdateCommandStates.
        /// </summary>
        public ICommand ActionCommand { get; private set; }

        public ICommand ReindexCommand { get; private set; }

        public ICommand FindAndSelectCommand { get; private set; }

        public ICommand OpenDocumentCommand { get; private set; }

        #endregion

        #region Private Methods
        /// <summary>
        /// Asks the search service for the index metadata of one repository through ref parameters
        /// and, only on success, formats size and fragmentation for display. Sizes use powers of
        /// ten. For example, 2,345,678,901 bytes is at least 10^9, so the unit is GB and the text
        /// is 2.35 with the culture's decimal mark. Anything below 10^6 is shown in KB, so 0 bytes
        /// gives 0.00 KB.
        /// </summary>
        private void RefreshIndexData(string EnginePostfix, NFRepository ForRepository)
        {
            long docsTotal      = 0;
            long docsDeleted    = 0;
            long docsPending    = 0;
            UInt64 indexSize    = 0;
            long indexVersion   = 0;
            // The remaining counts, version and dates are requested along with size, total and
            // deleted, but this method does not display them.
            DateTime createdOn       = DateTime.Now;
            DateTime lastModifiedOn  = DateTime.Now;
            DateTime lastOptimizedOn = DateTime.Now;

            // When the call returns false, the previous size, unit and fragmentation stay on
            // screen.
            if  (FulltextSearchService.GetIndexMetaData(EnginePostfix, ForRepository, ref docsTotal, ref docsDeleted, ref docsPending, ref indexSize, ref indexVersion, ref createdOn, ref lastModifiedOn, ref lastOptimizedOn))
            {
                // The unsigned size is converted to double, so the comparisons against Math.Pow
                // and the divisions keep their fractional part for the two-decimal text.
                Double iS                       = indexSize;
                if      (iS >= Math.Pow(10, 12))
                {
                    IndexSizeUnit               = "TB";
                    IndexSize                   = string.Format(Thread.CurrentThread.CurrentCulture, "{0:F2}", (iS / Math.Pow(10, 12)));
                }
                else if (iS >= Math.Pow(10, 9))
                {
                    IndexSizeUnit               = "GB";
                    IndexSize                   = string.Format(Thread.CurrentThread.CurrentCulture, "{0:F2}", (iS / Math.Pow(10, 9)));
                }
                else if (iS >= Math.Pow(10, 6))
                {
                    IndexSizeUnit               = "MB";
                    IndexSize                   = string.Format(Thread.CurrentThread.CurrentCulture, "{0:F2}", (iS / Math.Pow(10, 6)));
                }
                else
                {
                    IndexSizeUnit               = "KB";
                    IndexSize                   = string.Format(Thread.CurrentThread.CurrentCulture, "{0:F2}", (iS / Math.Pow(10, 3)));
                }

                // Fragmentation is deleted documents as a percentage of all documents, with one
                // decimal: 30 deleted of 400 gives 7.5. An index with no documents shows 0 instead
                // of dividing by zero.
                IndexFragmentation              = (docsTotal > 0 ? string.Format(Thread.CurrentThread.CurrentCulture, "{0:F1}", (100.0 * (((Double) docsDeleted) / ((Double) docsTotal)))) : "0");
            }
        }

        /// <summary>
        /// Handles the index-refreshed event on the UI thread. It refetches the index data when the
        /// refreshed repository, compared by Id, is the one in the active scope. A null repository
        /// in the event is ignored by both branches.
        /// </summary>
        private void FulltextIndexRefreshed(NFRepository RefreshedRepository)
        {
            if (SearchInRepository && RefreshedRepository != null && Repository.Id == RefreshedRepository.Id)
            {
                RefreshIndexData(RefreshedRepository.EnginePostfix, RefreshedRepository);
            }

            // Project scope compares with the repository of the selected open project. When no
            // project is selected, this branch does nothing.
            if (SearchInOpenProject && StructureItemViewModel != null && RefreshedRepository != null && StructureItemViewModel.Repository.Id == RefreshedRepository.Id)
            {
                RefreshIndexData(RefreshedRepository.EnginePostfix, RefreshedRepository);
            }
        }

        /// <summary>
        /// Handler of the docking-config-loaded event. Under reader-mode licensing it hides the
        /// pane; for the search pane's own tag it raises the visibility notification, so bound
        /// toggles match the loaded layout.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            // Hide Main Tabs in Reader Mode
            if (ViewVisible && InfrastructureClientService.ReaderModeByLicense)
            {
                ViewVisible = false;
            }

            // Other panes' tags do not raise the notification, except through the ViewVisible
            // setter when reader mode hides the pane.
            if (Tag == "SearchPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        /// <summary>
        /// Closing the search pane through docking changes View's hidden state without going
        /// through the ViewVisible setter. The notification is raised here so bindings stay in
        /// step.
        /// </summary>
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "SearchPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        /// <summary>
        /// Makes the newly opened project the scope item when it is in the open list; otherwise it
        /// falls back to the first open item. It then clears the selected row, while the result
        /// rows stay until the next search or Reset.
        /// </summary>
        private void ProjectOpened(NFStructureItemViewModel projectViewModel)
        {
            // Restore StructureItem if available...
            NFStructureItemViewModel contextToRetain = StructureItemViewModels.FirstOrDefault(p => p.Project.Id == projectViewModel.Project.Id);
            // Matching is by project Id, because the event's view model may be a different
            // instance from the one in the open list.
            if (contextToRetain != null)
            {
                StructureItemViewModel       = contextToRetain;
            }
            else
            {
                if (StructureItemViewModels.Count > 0)          // Unexpected
                {
                    StructureItemViewModel    = StructureItemViewModels[0];
                }
            }

            // Update Command-Status...
            UpdateCommandStates();

            // Remove all Serch-Results...
            SelectedSearchResultRow = null;
        }

        /// <summary>
        /// Clears the results first, then chooses the new scope item: the active open project if it
        /// is in the list, or else the first remaining item when the closed project was the scope
        /// or no scope was set. If no project remains, the scope item keeps its old value.
        /// </summary>
        private void ProjectClosed(NFStructureItemViewModel projectViewModel)
        {
            // Remove all Serch-Results...
            Reset();

            // Set or change StructureItem
            NFStructureItemViewModel retainStructureItemViewModel = null;
            // ActiveOpenStructureItemViewModel may still point to a project, but it is used only
            // when the open list contains an item with the same project Id.
            if (InfrastructureClientService.ActiveOpenStructureItemViewModel != null)
            {
                retainStructureItemViewModel = StructureItemViewModels.FirstOrDefault(p => p.Project.Id == InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id);
            }

            // Restore StructureItem if currently active...
            if (retainStructureItemViewModel != null)
            {
                // Returning here leaves the closed project's fallback logic unused, since the
                // active project takes priority.
                StructureItemViewModel        = retainStructureItemViewModel;
                return;
            }

            // Alter StructureItem if closing Project is current...
            if (StructureItemViewModel == null || StructureItemViewModel.Project.Id == projectViewModel.Project.Id)
            {
                if (StructureItemViewModels.Count > 0)
                {
                    StructureItemViewModel    = StructureItemViewModels[0];
                }
            }
        }

        /// <summary>
        /// Event-aggregator handler. The context node belongs to a project tree, so it is cleared
        /// once no project is open. The parameter is not read.
        /// </summary>
        private void AllProjectsClosed(Object ob)
        {
            ContextTreeNode                 = null;
        }

        /// <summary>
        /// Works like ProjectOpened, but afterwards the context node is taken from the active
        /// project structure view's selection. That replaces the value the StructureItemViewModel
        /// setter took from the matching open structure.
        /// </summary>
        private void ProjectActivated(NFStructureItemViewModel projectViewModel)
        {
            // Restore if available...
            NFStructureItemViewModel restoreItemViewModel = StructureItemViewModels.FirstOrDefault(p => p.Project.Id == projectViewModel.Project.Id);
            // Scope selection follows the same rule as ProjectOpened: the matching open item, else
            // the first one.
            if (restoreItemViewModel != null)
            {
                StructureItemViewModel       = restoreItemViewModel;
            }
            else
            {
                if (StructureItemViewModels.Count > 0)          // Unexpected
                {
                    StructureItemViewModel    = StructureItemViewModels[0];
                }
            }

            // Get ContextNode after StructureItemViewModel!
            ContextTreeNode                 = (InfrastructureClientService.ActiveOpenProjectStructureViewModel).SelectedNodeViewModel;

            // Update Command-Status...
            UpdateCommandStates();

            // Remove all Serch-Results...
            SelectedSearchResultRow         = null;
        }

        /// <summary>
        /// A project node is not a structure node, so context filtering cannot use it. Clearing the
        /// node also makes UseContextTreeNodeAllowed false.
        /// </summary>
        private void ProjectNodeSelectedInTree(NFProject Project)
        {
            ContextTreeNode                  = null;
        }

        /// <summary>
        /// Tracks the selection in the active project's tree, so a later search can restrict
        /// results to that subtree.
        /// </summary>
        private void StructureNodeSelectedInTree(NFStructureNode StructureNode)
        {
            ContextTreeNode                  = (InfrastructureClientService.ActiveOpenProjectStructureViewModel).SelectedNodeViewModel;
        }

        /// <summary>
        /// Subscribed on a background thread. It sends a cancel request to the full-text service of
        /// every accessible engine without waiting for a reply and ignores any exception. It then
        /// clears SearchIsRunning, so running result loops stop at their next item.
        /// </summary>
        private void AbortAllBackgroundOperations(bool AbortImmediate)
        {
            // Emergency Shotdown all fulltextsearch-services
            foreach (NFEngine engine in InfrastructureClientService.AccessibleEngines)
            {
                // One proxy per engine, built from that engine's endpoint postfix.
                NFFulltextSearchServiceProxy searchServiceProxy = new NFFulltextSearchServiceProxy(engine.EndpointNamePostfix, null);

                try
                {
                    // Fire-and-forget: there is no callback and no state, so the outcome of the
                    // cancel is not observed here.
                    searchServiceProxy.FulltextSearchServiceAsync.BeginCancelOperation(null, null);
                }
                catch
                {
                    // Ignore
                }
            }

            // Only the search flag is cleared here. The shared background-operation flags are
            // cleared by the completion callbacks when the service answers.
            SearchIsRunning                 = false;
        }

        /// <summary>
        /// CanAction and CanReindex read BackgroundOperationIsRunning, so the commands are
        /// re-queried whenever any background operation starts or ends.
        /// </summary>
        private void BackgroundOperationStarted(String Text)
        {
            UpdateCommandStates();
        }

        private void BackgroundOperationEnded(String Text)
        {
            UpdateCommandStates();
        }

        /// <summary>
        /// Picks the default repository for repository scope: the repository active in navigation
        /// when set, otherwise the first accessible one. With neither, Repository stays unchanged.
        /// In all cases RepositoriesAvailable is announced again.
        /// </summary>
        private void AllAccessibleRepositoriesLoaded(object Obj)
        {
            // Default = ActiveOpenStructureItemViewModel-Repo, else AccessibleRepository[0]

            if (InfrastructureClientService.ActiveRepositoryInNavigation != null)
            {
                Repository                  = InfrastructureClientService.ActiveRepositoryInNavigation;
            }
            else if (InfrastructureClientService.AccessibleRepositorys.Any())
            {
                Repository                  = InfrastructureClientService.AccessibleRepositorys.First();
            }

            RaisePropertyChanged("RepositoriesAvailable");
        }

        /// <summary>
        /// Only re-announces RepositoriesAvailable, which now evaluates false through the service
        /// list.
        /// </summary>
        private void NoRepositoryAvailable(object Obj)
        {
            RaisePropertyChanged("RepositoriesAvailable");
        }

        /// <summary>
        /// Starts a search. It clears previous results, optionally rewrites localized operator
        /// words, and builds a cleaned query in which each plain word also matches with a leading
        /// or trailing dot. It then collects the flags, picks repository and project from the
        /// scope, records the parameters, starts the asynchronous search and shows the busy state.
        /// Results arrive in OnGetSearchResultsCompleted.
        /// </summary>
        private void OnAction()
        {
            // Stays 0 unless Fuzzy is set, so the service receives a fuzziness value only for
            // fuzzy searches.
            int searchFuzzyness         = 0;

            // Once again reset all values before new search.
            SearchResultRows.Clear();

            // Make act changes to the tileview visible...
            SearchResultRows.UpdateCollection();

            // Determine Flags...
            NFFulltextSearchFlags searchFlags = (NFFulltextSearchFlags.SearchWantHitsByWord | NFFulltextSearchFlags.SearchWantHitDetails);

            //Correct SearchExpression for AND OR NOT
            if  (!AllWords && !AnyWord)
            {
                // Only when neither AllWords nor AnyWord is chosen is the expression treated as
                // the user's own query. Parentheses get a leading space so they separate from the
                // words, and "a(b)" becomes "a (b )". Every Replace writes through the
                // SearchExpression setter, so the rewritten text appears in the input box.
                SearchExpression                  = SearchExpression.Replace("("                                                , " (");
                SearchExpression                  = SearchExpression.Replace(")"                                                , " )");

                // Each group of three resource strings is replaced by the same operator with
                // spaces around it. The groups run in the order AND, OR, NOT, contains, and the
                // extra spaces disappear later when the query is split on spaces.
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__und_          , " AND ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__Und_2         , " AND ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__UND_3         , " AND ");

                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__oder_         , " OR ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__Oder_2        , " OR ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__ODER_3        , " OR ");

                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__nicht_        , " NOT ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__Nicht_2       , " NOT ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__NICHT_3       , " NOT ");

                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__enth_lt_      , " contains ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__Enth_lt_2     , " contains ");
                SearchExpression                  = SearchExpression.Replace(Strings.NFSearchViewModel_OnAction__ENTH_LT_3     , " contains ");
            }

            // The query that is actually sent. SearchExpression itself stays as the user sees it.
            string cleanSearchExpression          = string.Empty;

            // Splitting on the double quote alternates outside and inside parts. For example, a "b
            // c" d splits into three parts: index 0 and index 2 lie outside the quotes, and index
            // 1 lies inside.
            string[] SearchParts                  = SearchExpression.Split(new string[] { "\"", }, StringSplitOptions.None);
            if (SearchExpression.Contains("\"") && SearchParts.Length > 0)
            {
                // SearchParts-Length should be uneven
                if (SearchParts.Length % 2 == 0)
                {
                    // An even number of parts means an unmatched quote. The method returns here,
                    // after the rows were cleared but before any busy state or SearchIsRunning was
                    // set, so nothing needs undoing.
                    return;
                }

                // In the quoted path, words are joined by spaces only; AllWords and AnyWord add no
                // AND or OR here.
                for (int i = 0; i < SearchParts.Length; i++)
                {
                    string part = SearchParts[i].Trim();

                    // Ungerade "sollten innen sein.
                    if (i % 2 == 0)
                    {
                        // Outside-quote words. RemoveEmptyEntries guarantees that each token has a
                        // first and a last character, which the checks that follow index directly.
                        string[] wordParts = part.Split(new string[] { " ", }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string wordPart in wordParts)
                        {
                            // A word gets the dot expansion when it starts and ends with a letter
                            // or digit, contains no dot, is not AND, OR or NOT in any letter case,
                            // and does not start with w/ or pre/. For example, contract becomes
                            // (contract OR contract. OR .contract), while w/3 and x. stay as
                            // typed.
                            if  (char.IsLetterOrDigit(wordPart[0])
                              && char.IsLetterOrDigit(wordPart[wordPart.Length - 1])
                              && !(wordPart.Contains(".") || wordPart.Equals("AND", StringComparison.InvariantCultureIgnoreCase) || wordPart.Equals("OR", StringComparison.CurrentCultureIgnoreCase) || wordPart.Equals("NOT", StringComparison.InvariantCultureIgnoreCase) || wordPart.ToLower().StartsWith("w/") || wordPart.ToLower().StartsWith("pre/")))
                            {
                                //Explizatives OR mit . restriktiver suchen
                                cleanSearchExpression += string.Format("({0} OR {0}. OR .{0})", wordPart);
                            }
                            else
                            {
                                // Tokens that fail the test are passed through unchanged, so
                                // operators and proximity tokens keep their meaning inside the
                                // quoted path.
                                cleanSearchExpression += wordPart;
                            }

                            cleanSearchExpression += " ";
                        }
                    }
                    // Gerade "sollten außen sein.
                    else
                    {
                        // Inside-quote parts become a phrase, expanded the same way when they
                        // start and end with a letter or digit and contain no dot: b c becomes ("b
                        // c" OR "b c." OR ".b c"). An empty pair of quotes adds "".
                        if (part.Length > 0 && char.IsLetterOrDigit(part[0]) && char.IsLetterOrDigit(part[part.Length - 1]) && !(part.Contains(".")))
                        {
                            //Explizatives OR mit . restriktiver suchen
                            cleanSearchExpression += string.Format("(\"{0}\" OR \"{0}.\" OR \".{0}\")", part);
                        }
                        else
                        {
                            cleanSearchExpression += string.Format("\"{0}\"", part);
                        }

                        cleanSearchExpression += " ";
                    }
                }
            }
            else
            {
                // Unquoted path. isFirst suppresses a joiner before the first token. addSpace
                // records that the previous token was an explicit AND, OR or NOT, so the next word
                // is joined by a plain space instead of an automatic AND or OR.
                string[] wordParts              = SearchExpression.Split(new string[] { " ", }, StringSplitOptions.RemoveEmptyEntries);
                bool addSpace                   = false;
                bool isFirst                    = true;
                foreach (string wordPart in wordParts)
                {
                    // Trace with AllWords set for "apple OR pear": apple comes first and is
                    // expanded. OR is not a word, so it gets a leading space and sets addSpace.
                    // pear then gets one space instead of AND, giving (apple …) OR (pear …). In
                    // the same mode, "apple pear" gives (apple …) AND (pear …).
                    if (char.IsLetterOrDigit(wordPart[0])
                      && char.IsLetterOrDigit(wordPart[wordPart.Length - 1])
                      && !(wordPart.Contains(".") || wordPart.Equals("AND", StringComparison.InvariantCultureIgnoreCase) || wordPart.Equals("OR", StringComparison.CurrentCultureIgnoreCase) || wordPart.Equals("NOT", StringComparison.InvariantCultureIgnoreCase) || wordPart.ToLower().StartsWith("w/") || wordPart.ToLower().StartsWith("pre/")))
                    {
                        if (!isFirst)
                        {
                            if (addSpace)
                            {
                                cleanSearchExpression += " ";
                                addSpace    = false;
                            }
                            else if (AllWords)
                            {
                                // The joiner depends on the mode: AND for all words, OR for any
                                // word, and a single space when the user writes the operators.
                                cleanSearchExpression += " AND ";
                            }
                            else if (AnyWord)
                            {
                                cleanSearchExpression += " OR ";
                            }
                            else
                            {
                                cleanSearchExpression += " ";
                            }
                        }
                        //Explizatives OR mit . restriktiver suchen
                        cleanSearchExpression += string.Format("({0} OR {0}. OR .{0})", wordPart);
                    }
                    else
                    {
                        // addSpace is reset for every non-word token, so only an AND, OR or NOT
                        // directly before a word suppresses its joiner.
                        addSpace                  = false;
                        if (!isFirst)
                        {
                            cleanSearchExpression += " ";
                            // This check uses the invariant culture for all three keywords, while
                            // the word test above uses the current culture for OR.
                            if (wordPart.Equals("AND", StringComparison.InvariantCultureIgnoreCase) || wordPart.Equals("OR", StringComparison.InvariantCultureIgnoreCase) || wordPart.Equals("NOT", StringComparison.InvariantCultureIgnoreCase))
                            {
                                addSpace            = true;
                            }
                        }
                        // In AllWords or AnyWord mode, w/ and pre/ proximity tokens are dropped
                        // and only their leading space remains, so the next word then gets the
                        // automatic joiner. Without either mode, they are passed through.
                        if(AllWords || AnyWord)
                        {
                            if (!(wordPart.ToLower().StartsWith("w/") || wordPart.ToLower().StartsWith("pre/")))
                            {
                                cleanSearchExpression += wordPart;
                            }
                        }
                        else
                        {
                            cleanSearchExpression     += wordPart;
                        }
                    }

                    isFirst                     = false;
                }
            }

            // The base flags always ask for hits by word and hit details, which the result rows,
            // the hit-count halving and OnOpenDocument rely on. Each optional feature adds one
            // flag.
            if (Stemming) searchFlags     |=  NFFulltextSearchFlags.SearchStemming;
            if (Synonym)  searchFlags     |=  NFFulltextSearchFlags.SearchSynonyms;  //Synonym Synergismus Synopsis
            if (Phonic)   searchFlags     |=  NFFulltextSearchFlags.SearchPhonic;
            if (Fuzzy)                    { searchFlags     |=  NFFulltextSearchFlags.SearchFuzzy;
                                                                searchFuzzyness   =   FuzzyValue;
                                          }

            // Guid.Empty as project Guid asks the service to search the whole repository.
            Guid searchInProjectGuid        = Guid.Empty;
            NFRepository searchRepository   = null;

            if (SearchInOpenProject)
            {
                                                                                  // CanAction guarantees that StructureItemViewModel
                                                                                  // is set when project scope is on. A repository
                                                                                  // marked SingleProjectFile is searched without a
                                                                                  // project Guid; otherwise the open project's Id
                                                                                  // restricts the search. The index figures are
                                                                                  // refreshed in both scopes before the search starts.
                                                                                  searchRepository    = StructureItemViewModel.Repository;
                if  (!searchRepository.SingleProjectFile)                       searchInProjectGuid   = StructureItemViewModel.Project.Id;
                                                                                //Update IndexData...
                                                                                RefreshIndexData(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository);
            }
            else
            {
                                                                                  searchRepository    = Repository;
                                                                                //Update IndexData...
                                                                                RefreshIndexData(Repository.EnginePostfix, Repository);
            }

            // Prepare Search
            CurrentSearchRepository         = searchRepository;
            // These recorded values describe the search being started and do not change with later
            // edits to the form.
            CurrentProjectGuid              = searchInProjectGuid;
            CurrentSearchExpression         = SearchExpression;
            CurrentSearchFlags              = searchFlags;
            CurrentFileContents             = FileContents;
            // After this snapshot, a new proxy for the search repository's engine is created and
            // passed both as the client and as the async state, so the completion callback can end
            // the call and close the proxy. The service receives the cleaned and trimmed query,
            // the flags, the FileContents switch, the fuzziness and PreviewContextSize; the other
            // arguments are fixed.
            CurrentFuzziness                = searchFuzzyness;

            // ActionProgress maintenance
            NFFulltextSearchServiceProxy ulSearchServiceProxy = new NFFulltextSearchServiceProxy(searchRepository.EnginePostfix, null);

            // Start Search
            ulSearchServiceProxy.FulltextSearchServiceAsync.BeginGetSearchResults(searchRepository, searchInProjectGuid, cleanSearchExpression.Trim(), "", "", new List<int>(), searchFlags, FileContents, searchFuzzyness, 0, true, PreviewContextSize, OnGetSearchResultsCompleted, ulSearchServiceProxy);


            // Show BusyAnimation...
            InfrastructureClientService.BackgroundOperationIsInDeterminate    = true;
            // Shows the shared indeterminate busy indicator with the resource text.
            // BackgroundOperationIsRunning, together with SearchIsRunning, disables Action and
            // Reindex until a callback clears them.
            InfrastructureClientService.BackgroundOperationText               = Strings.NFSearchViewModel_OnAction_Suche_wird_ausgeführt___;
            InfrastructureClientService.BackgroundOperationIsRunning          = true;

            // The AppStarting cursor stays until the callback's finally block resets it.
            _ = Mouse.OverrideCursor = Cursors.AppStarting;

            SearchIsRunning                 = true;
            UpdateCommandStates();

            // Refreshes the view at once, so the emptied result table shows while the service
            // works.
            View.Refresh();
        }

        /// <summary>
        /// Action is possible only when no search and no background operation runs, and the active
        /// scope has a target and a non-empty expression.
        /// </summary>
        private bool CanAction()
        {
            if (SearchIsRunning || base.InfrastructureClientService.BackgroundOperationIsRunning) return false;

            if (SearchInOpenProject)     return StructureItemViewModel != null            && SearchExpression.Length > 0;
            else                         return Repository             != null            && SearchExpression.Length > 0;
        }
        #endregion

        #region Private Methods for ReIndex

        /// <summary>
        /// Re-indexes the repository of the active scope after an OK/Cancel confirmation whose
        /// default button is Cancel. On OK it shows the busy state, restarts the stopwatch, starts
        /// the asynchronous index update with the proxy as state, and marks an operation as running
        /// so both commands are disabled.
        /// </summary>
        private void OnReindex()
        {
            // CanReindex ensures the chosen scope has a target, so neither branch yields null
            // here.
            NFRepository reIndexRepository          = (SearchInOpenProject) ? StructureItemViewModel.Repository : Repository;

            // The repository's name is formatted into the confirmation text. Only the OK result
            // starts the work.
            if (base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnReindex_Soll_die_Volltext_Indizierung_für_den_Elvobex_Projektspeicher___0___jetzt_gestartet_werden_, reIndexRepository.Name), Strings.NFSearchViewModel_OnReindex_Bestätigung, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Ok)
            {
                base.InfrastructureClientService.BackgroundOperationIsInDeterminate  = true;
                base.InfrastructureClientService.BackgroundOperationText             = Strings.NFSearchViewModel_OnReindex_Volltext_Indizierung_läuft___;
                base.InfrastructureClientService.BackgroundOperationIsRunning        = true;

                _StopWatch.Restart();
                
                _ = Mouse.OverrideCursor              = Cursors.AppStarting;

                // ActionProgress maintenance
                NFFulltextSearchServiceProxy ulSearchServiceProxy = new NFFulltextSearchServiceProxy(reIndexRepository.EnginePostfix, null);

                // The four boolean arguments are the same for every re-index started from this
                // pane.
                ulSearchServiceProxy.FulltextSearchServiceAsync.BeginCreateUpdateIndex(reIndexRepository, true, true, false, true, OnReindexCompleted, ulSearchServiceProxy);

                SearchIsRunning                 = true;
                UpdateCommandStates();
            }
        }

        /// <summary>
        /// Runs on the service callback thread. Each UI step goes through the dispatcher and is
        /// waited for, so the busy state is cleared and the index figures are refreshed before any
        /// result message appears. On Ok the index-refreshed event is published afterwards, which
        /// makes FulltextIndexRefreshed, here and in other subscribers, refetch index data.
        /// </summary>
        private void OnReindexCompleted(IAsyncResult Result)
        {
            try
            {
                // Stopped before EndCreateUpdateIndex, so the published duration runs from the
                // start until the callback, whatever the outcome.
                _StopWatch.Stop();

                // Update BottomBar..
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFSearchViewModel_OnReindexCompleted_Dauer_der_letzten_Volltextindex_Aktualisierung___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));

                // The proxy comes back through AsyncState, as it was passed to
                // BeginCreateUpdateIndex.
                NFFulltextSearchServiceProxy ulSearchServiceProxy = Result.AsyncState as NFFulltextSearchServiceProxy;

                // An exception here or in any later step goes to the catch block, which closes the
                // proxy and resets the UI state.
                NFFulltextIndexResult FulltextIndexResult = ulSearchServiceProxy.FulltextSearchServiceAsync.EndCreateUpdateIndex(Result);
                ulSearchServiceProxy.Close();

                base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    base.InfrastructureClientService.BackgroundOperationIsInDeterminate  = false;
                    base.InfrastructureClientService.BackgroundOperationText             = "";
                    base.InfrastructureClientService.BackgroundOperationIsRunning        = false;

                    // The repository is recomputed from the scope current at completion. In
                    // project scope with no project selected, no index refresh happens.
                    NFRepository reIndexRepository = (SearchInOpenProject) ? ((StructureItemViewModel != null) ? StructureItemViewModel.Repository : null) : Repository;
                    if (reIndexRepository != null) RefreshIndexData(reIndexRepository.EnginePostfix, reIndexRepository);

                    SearchIsRunning                 = false;
                    UpdateCommandStates();

                })).Wait();

                // Result codes map to three outcomes. Ok shows success and announces the refreshed
                // index, Aborted shows a warning, and any other code first writes the error
                // message to the protocol bar and then shows it.
                if (FulltextIndexResult.ResultCode == NFFulltextIndexResultCode.Ok)
                {
                    base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                    {
                        _ = Mouse.OverrideCursor = null;

                        // Show that this is done...
                        base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnReindexCompleted_Der_Volltextindex_wurde_erfolgreich_erzeugt_bzw__aktualisiert_), Strings.NFSearchViewModel_OnReindexCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);

                    })).Wait();


                    // Same scope rule as above, so the event can carry null when no project is
                    // selected in project scope.
                    NFRepository reIndexRepository = (SearchInOpenProject) ? ((StructureItemViewModel != null) ? StructureItemViewModel.Repository : null) : Repository;
                    EventAggregator.GetEvent<NFFulltextIndexRefreshedEvent>().Publish(reIndexRepository);
                }

                else if (FulltextIndexResult.ResultCode == NFFulltextIndexResultCode.Aborted)
                {
                    base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                    {
                        _ = Mouse.OverrideCursor = null;

                        // Show that this is done...
                        base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnReindexCompleted_Die_Volltextindizierung_wurde_vorzeitig_abgebrochen_), Strings.NFSearchViewModel_OnReindexCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);

                    })).Wait();
                }
                else
                {
                    // The error text goes to the protocol bar from the callback thread, before the
                    // dialog is shown on the UI thread.
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFSearchViewModel_OnReindexCompleted_Bei_der_Volltext_Indizierung_trat_ein_Fehler_auf_, FulltextIndexResult.ErrorMessage));

                    base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                    {
                        _ = Mouse.OverrideCursor = null;

                        // Show that this is done...
                        base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnReindexCompleted_Bei_der_Volltext_Indizierung_trat_ein_Fehler_auf_, FulltextIndexResult.ErrorMessage), Strings.NFSearchViewModel_OnReindexCompleted_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Stop);

                    })).Wait();
                }
            }
            catch (Exception ex)
            {
                // Reported, not rethrown: on this callback thread an exception would end the application.
                (Result.AsyncState as NFFulltextSearchServiceProxy)?.Close();
                // Repeats the UI reset of the normal path, because the exception may have come
                // before that reset ran, and then shows the exception message.
                base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    _ = Mouse.OverrideCursor = null;

                    base.InfrastructureClientService.BackgroundOperationIsInDeterminate  = false;
                    base.InfrastructureClientService.BackgroundOperationText             = "";
                    base.InfrastructureClientService.BackgroundOperationIsRunning        = false;

                    SearchIsRunning                 = false;
                    UpdateCommandStates();

                    base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnReindexCompleted_Bei_der_Volltext_Indizierung_trat_ein_Fehler_auf_, ex.Message), Strings.NFSearchViewModel_OnReindexCompleted_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Stop);
                })).Wait();
            }
        }

        /// <summary>
        /// Re-indexing needs no expression, only a target in the active scope and no running
        /// operation.
        /// </summary>
        private bool CanReindex()
        {
            if (SearchIsRunning || base.InfrastructureClientService.BackgroundOperationIsRunning) return false;

            if (SearchInOpenProject)    return StructureItemViewModel != null;
            else                        return Repository             != null;
        }
        #endregion

        #region Private Methods for Search
        /// <summary>
        /// Completion callback of the search, running on the service thread. On Ok it filters the
        /// raw hits to the scope, resolves each hit to a node, and applies the project,
        /// context-node and date checks. It builds the rows off the UI thread, asks for
        /// confirmation when more than 50 rows result, and then adds the rows on the UI thread.
        /// Other result codes only show a message. Every path clears the busy state, and the
        /// finally block resets the cursor and publishes the duration.
        /// </summary>
        private void OnGetSearchResultsCompleted(IAsyncResult Result)
        {
            try
            {
                Elvobex.Common.NFFulltextIndexResult FulltextIndexResult = null;
                NFFulltextSearchServiceProxy ulSearchServiceProxy = Result.AsyncState as NFFulltextSearchServiceProxy;

                // EndGetSearchResults returns the hits. Through the out parameter it also returns
                // the result code and the engine postfix, repository and project Guids that the
                // later lookups use.
                IList<NFFulltextSearchResultItem> aggregatedResults = ulSearchServiceProxy.FulltextSearchServiceAsync.EndGetSearchResults(out FulltextIndexResult, Result);
                List<NFFulltextSearchResultItem>  filteredResults   = new List<NFFulltextSearchResultItem>();

                // Closed right after ending the call, since nothing later uses the proxy.
                ulSearchServiceProxy.Close();

                // Only an Ok result builds rows. Every other code goes to the message branch at
                // the end.
                if (FulltextIndexResult.ResultCode == NFFulltextIndexResultCode.Ok)
                {
                    // Invoke blocks until the busy text has changed, so the user sees the second
                    // phase begin before filtering starts.
                    base.InfrastructureClientService.GetUiDispatcher().Invoke(new Action(() =>
                        {
                            base.InfrastructureClientService.BackgroundOperationText    = Strings.NFSearchViewModel_OnAction_Suchergebnis_wird_aufgebaut___;
                        }));

                    // Each result Filename is split at "://", ":" and "/". Only names with exactly
                    // five parts whose first part is "elvobex" are used. In those, part 2 is the
                    // project Guid, part 3 the object type and part 4 the object Guid, which may
                    // have a suffix.
                    string[] separators             = new string[] { "://", ":", "/" };
                    // The parse variables are reused across iterations and across both passes.
                    // Each iteration assigns them before reading them.
                    string[] splittedResults;

                    Guid projectGuid                = Guid.Empty;
                    Guid DomainObjectGuid           = Guid.Empty;
                    // Set inside the confirmation dialog's dispatcher callback and read afterwards
                    // on this thread. The Wait on that dispatch orders the write before the read.
                    bool abort                      = false;
                    Guid searchGuid                 = Guid.Empty;
                    bool contextTreeNodeToUse       = false;
                    Guid contextNodeGuid            = Guid.Empty;

                    // Caches of ancestor paths for context filtering. Each entry is a list of
                    // (int, Guid) pairs whose Guid is a node Id. ByParent holds full paths that do
                    // not contain the context node, so any node whose own or parent Id appears in
                    // one lies outside the context subtree. ByNested holds paths cut at the
                    // context node, so a node whose own or parent Id appears there lies inside it.
                    // Both caches let siblings skip the path lookup.
                    List<List<Tuple<int, Guid>>>    filteredContextByParent = new List<List<Tuple<int, Guid>>>();
                    List<List<Tuple<int, Guid>>>    filteredContextByNested = new List<List<Tuple<int, Guid>>>();

                    // Decided once per callback, so all hits are filtered the same way even if the
                    // context node changes meanwhile.
                    if (UseContextTreeNode && ContextTreeNode != null&& UseContextTreeNodeAllowed)
                    {
                        contextTreeNodeToUse        = true;
                        contextNodeGuid             = ContextTreeNode.GetNode().Id;
                    }

                    //****************************************************************************************************** Filtering

                    int countVar                    = aggregatedResults.Count();
                    // The raw and filtered counts go to the protocol line, so the effect of the
                    // pre-filter can be compared.
                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish(countVar.ToString() + " raw search results");

                    // Pre-filtering is needed only for project scope in a repository holding
                    // several projects, because file hits carry Guid.Empty as project even though
                    // the service was given the project Guid. In every other case all raw hits
                    // pass to the second pass.
                    if  (SearchInOpenProject && !StructureItemViewModel.Repository.SingleProjectFile)
                    {
                        // Only interested in Files and Nodes in specified project
                        foreach (NFFulltextSearchResultItem result in aggregatedResults)
                        {
                            // A cleared SearchIsRunning, for example from the abort handler, stops
                            // filtering at the next hit. The hits kept so far go on to the second
                            // pass, which then stops at once for the same reason.
                            if (SearchIsRunning == false) 
                            {                 
                                break;
                            }

                            splittedResults         = result.Filename.Split(separators, StringSplitOptions.None);
                            // The prefix test lower-cases the first part, so its letter case in
                            // the index does not matter.
                            if(splittedResults.Count() == 5 && splittedResults[0].ToLower() == "elvobex")
                            {
                                try
                                {
                                    // The Guid constructor throws on a malformed string. The hit
                                    // is then logged and skipped, rather than the whole result
                                    // being aborted.
                                    projectGuid     = new Guid(splittedResults[2]);
                                }
                                catch (Exception )
                                {
                                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Invalid Project GUID (1): " + (string.IsNullOrWhiteSpace(splittedResults[2]) ? "NULL/EMPTY" : splittedResults[2] ));

                                    continue;
                                }

                                // A non-empty project Guid marks a node or annotation hit, which
                                // is kept only for the open project. Guid.Empty marks a file hit,
                                // which is kept only when file contents are searched and the file
                                // has linked nodes in the lookup below.
                                if (projectGuid != Guid.Empty)
                                {
                                    if (projectGuid == StructureItemViewModel.Project.Id)
                                    {
                                        // Node, correct Project
                                        filteredResults.Add(result);
                                    }
                                }
                                else
                                {
                                    // Files have Guid.Empty...
                                    if (FileContents && splittedResults[3].ToLower() == "nffile")
                                    {
                                        string fileGuidString   = splittedResults[4];
                                        // Guid.Empty.ToString() is the 36-character "D" form, so
                                        // the object part is cut to its first 36 characters and
                                        // any suffix is dropped before parsing.
                                        if(fileGuidString.Length > Guid.Empty.ToString().Length) fileGuidString = fileGuidString.Substring(0, Guid.Empty.ToString().Length);
                                        // TryParse is used here instead of the throwing
                                        // constructor, so a bad file Guid is only logged.
                                        if (Guid.TryParse(fileGuidString, out searchGuid))
                                        {
                                            // Get all linked nodes, also in other projects...
                                            IDictionary<Guid, NFDomainObjectType> linkedNodes = RepositoryService.GetLinkedNodeGuids(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, StructureItemViewModel.Project.Id, searchGuid);
                                            // The hit is kept when the linked-node lookup for this
                                            // project and file returns at least one entry.
                                            if (linkedNodes.Any())
                                            {
                                                filteredResults.Add(result);
                                            }
                                        }
                                        else
                                        {
                                            EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Invalid File GUID (1): " + (string.IsNullOrWhiteSpace(fileGuidString) ? "NULL/EMPTY" : fileGuidString));
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // Names without five parts, or whose first part differs, are only
                                // logged. The log shows the part count, the first part and the
                                // full name.
                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: SplitResults (1): " + splittedResults.Count().ToString() + "  " + (splittedResults.Any()? splittedResults[0] : "Empty" )+ " | " + result.Filename);
                            }
                        }
                    }
                    else
                    {
                        // All Results
                        filteredResults.AddRange(aggregatedResults);
                    }

                    // After this count, the second pass works only on the kept hits.
                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish(filteredResults.Count().ToString() + " filtered search results");

                    //******************************************************************************************************

                    List<NFSearchResultRowViewModel> resultRows = new List<NFSearchResultRowViewModel>();

                    // Iterate through all "filteredResults"
                    foreach (NFFulltextSearchResultItem result in filteredResults)
                    {
                        // Second pass over the kept hits: each name is parsed again, the object is
                        // resolved by the type part, and rows are built.
                        if (SearchIsRunning == false) 
                        {
                            break;
                        }

                        splittedResults             = result.Filename.Split(separators, StringSplitOptions.None);
                        if (splittedResults.Count() == 5 && splittedResults[0].ToLower() == "elvobex")
                        {
                            try
                            {
                                projectGuid         = new Guid(splittedResults[2]);
                            }
                            catch (Exception)
                            {
                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Invalid Project GUID (2): " + (string.IsNullOrWhiteSpace(splittedResults[2]) ? "NULL/EMPTY" : splittedResults[2]));

                                continue;
                            }

                            // In project scope, node and annotation hits from other projects are
                            // skipped silently. File hits with Guid.Empty pass on to their own
                            // checks.
                            if (SearchInOpenProject && projectGuid != Guid.Empty && projectGuid != StructureItemViewModel.Project.Id)
                            {
                                // Already filtered
                            }
                            else 
                            {

                                // Files have Guid.Empty as Project...
                                string projectGuidString    = splittedResults[4];
                                // Whatever follows a "|" in the part after the 36-character Guid
                                // becomes domainObjectName, which is used only as a value on file
                                // rows. For example, a part "G|abc" whose G has 36 characters
                                // gives abc. Without a "|" the name stays empty.
                                string domainObjectName     = string.Empty;

                                int length = projectGuidString.Length;
                                if (length > Guid.Empty.ToString().Length)
                                {
                                    projectGuidString   = splittedResults[4].Substring(0, Guid.Empty.ToString().Length);
                                    string domainObjectGuidAndTypeString = splittedResults[4].Substring(Guid.Empty.ToString().Length);

                                    int index = domainObjectGuidAndTypeString.IndexOf("|", StringComparison.InvariantCultureIgnoreCase);
                                    if (index >= 0)
                                    {
                                        domainObjectName = domainObjectGuidAndTypeString.Substring(index + 1);
                                    }
                                }

                                //DomainObjectGuid is an indexed extra.. we use this!!! 
                                try
                                {
                                    // This Guid identifies the hit object itself: the node, the
                                    // annotation's object or the file, depending on the type part.
                                    DomainObjectGuid = new Guid(projectGuidString);
                                }
                                catch (Exception )
                                {
                                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Invalid GuidString (1): " + (string.IsNullOrWhiteSpace(projectGuidString) ? "NULL/EMPTY" : projectGuidString));

                                    continue;
                                }

                                // A hit word containing a space comes from an alternation that
                                // matched more than one word. When one is found, an even HitCount
                                // is halved for the row: six hits show as 3, while seven stay 7.
                                bool hasRegexAlternation    = false;
                                foreach (var hitByWord in result.HitsByWord)
                                {
                                    // HitsByWord entries are read as text, a comma and a count.
                                    // The last comma is used, so commas inside the text stay with
                                    // the text; indexPos > 0 skips entries with nothing before the
                                    // comma.
                                    int indexPos = hitByWord.LastIndexOf(",", StringComparison.InvariantCultureIgnoreCase);
                                    if (indexPos > 0)
                                    {
                                        var hitWord = hitByWord.Substring(0, indexPos);
                                        if (hitWord.Contains(" ") && hitWord.Length > 0)
                                        {
                                            //RegEx Alternation
                                            hasRegexAlternation = true;
                                            break;
                                        }
                                    }
                                }

                                //ParentGuid unbedingt nehmen, da sonst bei verknüpften Adressen im zweiten Level Knoten fehlen
                                switch (splittedResults[3].ToLower())
                                {
                                    // The type part is lower-cased before the switch, so a case
                                    // label only matches if its constant is itself lower-case.
                                    // Hits of any other type add no row.
                                    case (NFIndexWordsType.NFNode      ):
                                        {
                                            NFNode foundNode = null;
                                            NFDomainObjectType foundNodeType;
                                            try
                                            {
                                                // The object type comes from the hit's "type" user
                                                // field as an integer. A missing field or a
                                                // non-number is logged and the hit is skipped.
                                                foundNodeType        = (NFDomainObjectType)int.Parse(result.UserFields["type"]);
                                            }
                                            catch (Exception )
                                            {
                                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Invalid DomainObjectType in SearchResultItem.UserFields (1)");
                                                continue;
                                            }

                                            // The node lookup runs from cheapest to most
                                            // expensive: a row already in SearchResultRows, then
                                            // nodes loaded by ProjectController, then the
                                            // repository service.
                                            foreach (NFSearchResultRowViewModel Row in SearchResultRows)
                                            {
                                                if (Row.Node.Id == DomainObjectGuid)
                                                {
                                                    foundNode     = Row.Node;
                                                    break;
                                                }
                                            }

                                            if (foundNode == null)
                                            {
                                                foundNode  = ProjectController.FindNode(DomainObjectGuid, true);
                                                if (foundNode == null)
                                                {
                                                    foundNode = RepositoryService.GetDomainObject(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, DomainObjectGuid, foundNodeType, true, true, true, true) as NFNode;

                                                    if (foundNode == null)
                                                    {
                                                        EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Node not found (1): " + DomainObjectGuid.ToString() + "  " + foundNodeType.ToString());

                                                        continue;
                                                    }
                                                }

                                                // A node found by one of the two lookups that is a
                                                // link is skipped. This check is not applied to a
                                                // node reused from an existing row.
                                                if (foundNode.IsLink)
                                                {
                                                    continue;
                                                }
                                            }

                                            //Checks: SearchInOpenProject(this Project), Timespan
                                            if (SearchInOpenProject && (foundNode.MyProjectId != StructureItemViewModel.Project.Id))
                                            {
                                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Project GUID of node (" + foundNode.MyProjectId.ToString() + ") does not fit the selected project GUID (" + StructureItemViewModel.Project.Id.ToString() + ")");

                                                continue;
                                            }

                                            //Checks: ContextTreeNode
                                            if (contextTreeNodeToUse)
                                            {
                                                // Context filtering for a structure node. Trace with
                                                // context node C: hit N has the bottom-up path N, P,
                                                // C, R. Because C is on it, entries are removed from
                                                // the end until C is last, leaving N, P, C in
                                                // ByNested, and N is kept. A later hit M with parent
                                                // P matches that cached path and is kept without a
                                                // lookup. Hit X with path X, Q, R lacks C, so its
                                                // full path goes to ByParent and X is skipped. Its
                                                // sibling Y, whose parent is Q, is then skipped
                                                // without a lookup. ByNested is checked first, so a
                                                // node matching both caches is kept.
                                                if (foundNodeType == NFDomainObjectType.StructureNode)
                                                {
                                                    Guid ParentGuid               = Guid.Empty;
                                                    // The parent Id stays Guid.Empty for a root node,
                                                    // which then matches a cache only by its own Id.
                                                    if (((NFStructureNode)foundNode).StructureNodeParentId != null)
                                                                                    if (((NFStructureNode)foundNode).StructureNodeParentId.Value       != Guid.Empty)
                                                                                      ParentGuid = ((NFStructureNode)foundNode).StructureNodeParentId.Value;

                                                    //Gefunden oder Parent = moveContextNode = 1.Level = !Show!
                                                    if (filteredContextByNested.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                    {
                                                        //Act as the node has no context...
                                                    }
                                                    //Fail
                                                    else if (filteredContextByParent.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                    {
                                                        continue;
                                                    }
                                                    // Vergleich und bei erfolg Nested neubauen + Prüfen für jetzt... oder SearchedTreeNode in Nested
                                                    else
                                                    {
                                                        // The repository service is asked only when neither
                                                        // cache decides the node.
                                                        List<Tuple<int, Guid>> SuccessfullContextPath = new List<Tuple<int, Guid>>(RepositoryService.GetStructureNodePathBottomUp(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, foundNode.Id));

                                                        // Anderer Ast... nicht interessant anzeigen...
                                                        if (!SuccessfullContextPath.Exists(n => n.Item2 == contextNodeGuid))
                                                        {
                                                            // The whole path is cached, so any later hit below
                                                            // any node of this branch is rejected from the
                                                            // cache.
                                                            filteredContextByParent.Add(SuccessfullContextPath);
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            // Walks from the last entry backwards and stops at
                                                            // the context node. Because the path is bottom-up,
                                                            // the removed entries are the ancestors above the
                                                            // context node.
                                                            for (int i = SuccessfullContextPath.Count - 1; i >= 0; i--)
                                                            {
                                                                if (SuccessfullContextPath[i].Item2 == contextNodeGuid)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    SuccessfullContextPath.RemoveAt(i);
                                                                    continue;
                                                                }
                                                            }
                                                            filteredContextByNested.Add(SuccessfullContextPath);
                                                        }
                                                    }
                                                }
                                                else if (foundNodeType == NFDomainObjectType.ListItem)
                                                {
                                                    //!!! klappt so weil zweites NFList ausgenommen wird, in NFList gibts aber pot. mehrere NFListItems
                                                    Guid ParentGuid               = Guid.Empty;
                                                    // For list items, the relation column Id is the
                                                    // parent when it is set and not empty; otherwise the
                                                    // list-item parent Id is used. The rest follows the
                                                    // structure-node rule, using the list-item path.
                                                    if (((NFListItem)foundNode).RelationColumnId != null && ((NFListItem)foundNode).RelationColumnId.Value != Guid.Empty)
                                                                                      ParentGuid = ((NFListItem)foundNode).RelationColumnId.Value;
                                                    else if (((NFListItem)foundNode).ListItemParentId != null && ((NFListItem)foundNode).ListItemParentId.Value != Guid.Empty)
                                                                                      ParentGuid = ((NFListItem)foundNode).ListItemParentId.Value;

                                                    //Gefunden oder Parent = moveContextNode = 1.Level = !Show!
                                                    if (filteredContextByNested.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                    {
                                                        //Act as the node has no context...
                                                    }
                                                    //Fail
                                                    else if (filteredContextByParent.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                    {
                                                        continue;
                                                    }
                                                    // Vergleich und bei erfolg Nested neubauen + Prüfen für jetzt... oder SearchedTreeNode in Nested
                                                    else
                                                    {
                                                        List<Tuple<int, Guid>> SuccessfullContextPath = new List<Tuple<int, Guid>>(RepositoryService.GetListItemPathBottomUp(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, foundNode.Id));

                                                        // Anderer Ast... nicht interessant anzeigen...
                                                        if (!SuccessfullContextPath.Exists(n => n.Item2 == contextNodeGuid))
                                                        {
                                                            filteredContextByParent.Add(SuccessfullContextPath);
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            for (int i = SuccessfullContextPath.Count - 1; i >= 0; i--)
                                                            {
                                                                if (SuccessfullContextPath[i].Item2 == contextNodeGuid)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    SuccessfullContextPath.RemoveAt(i);
                                                                    continue;
                                                                }
                                                            }
                                                            filteredContextByNested.Add(SuccessfullContextPath);
                                                        }
                                                    }
                                                }
                                            }

                                            //Checks: Timespan
                                            if (Timespan)
                                            {
                                                // Nodes without a ReferencedOn date pass the date
                                                // filter. Only the date parts are compared, so a
                                                // node referenced late in the evening of the ToDate
                                                // day still falls inside the range.
                                                if (foundNode.ReferencedOn != null)
                                                {
                                                    if (foundNode.ReferencedOn.Value.Date < FromDate.Date) continue;
                                                    if (foundNode.ReferencedOn.Value.Date > ToDate.Date)   continue;
                                                }
                                            }

                                            //Remove the title hit on top of each synopsis
                                            if (!string.IsNullOrWhiteSpace(result.Synopsis))
                                            {
                                                // Removes every paragraph that starts with this
                                                // style prefix, together with its closing tag,
                                                // searching again from the start after each removal.
                                                // For example, <p
                                                // style="font-family:x">Title</p>rest becomes rest.
                                                // The hit's own Synopsis is changed.
                                                string pTagBlueRed = "<p style=\"font-family:";
                                                string closingTag  = "</p>";
                                                int iOpening       = result.Synopsis.IndexOf(pTagBlueRed, StringComparison.InvariantCultureIgnoreCase);
                                                while (iOpening >= 0)
                                                {
                                                    // When no closing tag follows, IndexOf returns -1
                                                    // and iClosing lands one before iOpening. That ends
                                                    // the loop and leaves the rest of the text as it is.
                                                    int iClosing = iOpening + result.Synopsis.Substring(iOpening).IndexOf(closingTag, StringComparison.InvariantCultureIgnoreCase);
                                                    if (iClosing > iOpening)
                                                    {
                                                        result.Synopsis = string.Format("{0}{1}", result.Synopsis.Substring(0, iOpening), result.Synopsis.Substring(iClosing + closingTag.Length));
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                    // The search restarts at the beginning, because the
                                                    // removal shifted every later position.
                                                    iOpening = result.Synopsis.IndexOf(pTagBlueRed, StringComparison.InvariantCultureIgnoreCase);
                                                }
                                            }

                                            // Overwrite wrong RepositoryGuid with the correct one from Index!!!
                                            foundNode.MyRepositoryId = FulltextIndexResult.RepositoryGuid;

                                            if (foundNode is NFStructureNode)
                                            {
                                                // For a structure node hit, the whole project is
                                                // loaded, with depth -1 and every With option on, to
                                                // find the nodes linked to the found node. The found
                                                // node is appended to that list, and each entry gets
                                                // its own row with the same hit data.
                                                IList<NFStructureNode> structureNodeList = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>().GetProject(foundNode.MyProjectId, foundNode.MyRepositoryId, FulltextIndexResult.EnginePostfix, new LoadConfiguration { WithDepth = -1, WithAnnotations = true, WithAttachments = true, WithListItems = true, WithStructureNodes = true, WithTags = true }).FindLinkedNodes(foundNode.Id);
                                                structureNodeList.Add((NFStructureNode) foundNode);

                                                foreach (NFStructureNode structureNode in structureNodeList)
                                                {
                                                    // The three booleans distinguish the kind of hit in
                                                    // the row: true, false, false for node hits; false,
                                                    // true, false for annotation hits; and false, false,
                                                    // true, together with the file name, for file hits.
                                                    resultRows.Add(new NFSearchResultRowViewModel(this, structureNode, null, result.DocId
                                                                                                        , result.ScorePercent
                                                                                                        , (hasRegexAlternation && result.HitCount % 2 == 0) ? result.HitCount / 2 : result.HitCount
                                                                                                        , result.HitsByWord, result.HitDetails, result.HitHighlightingXml, result.Synopsis
                                                                                                        , result.ContainsInexactHits
                                                                                                        , true, false, false, "", false, "", null));
                                                }
                                            }
                                            else
                                            {
                                                NFSearchResultRowViewModel newItem = new NFSearchResultRowViewModel(this, foundNode, null, result.DocId
                                                                                                    , result.ScorePercent
                                                                                                    , (hasRegexAlternation && result.HitCount % 2 == 0) ? result.HitCount / 2 : result.HitCount
                                                                                                    , result.HitsByWord, result.HitDetails, result.HitHighlightingXml, result.Synopsis
                                                                                                    , result.ContainsInexactHits
                                                                                                    , true, false, false, "", false, "", null);

                                                resultRows.Add(newItem);
                                            }
                                        }
                                        break;
                                    // Annotation hits are shown on their parent node. The parent's
                                    // type and Guid come from user fields, the parent is resolved
                                    // through the same three lookups, and the project, context and
                                    // date checks are applied to the parent.
                                    case (NFIndexWordsType.NFAnnotation):
                                        {
                                            NFDomainObjectType foundNodeType;
                                            Guid parentGuid = Guid.Empty;
                                            try
                                            {
                                                // A missing or malformed parent field logs every
                                                // user field of the hit before the hit is skipped,
                                                // which shows what the index delivered.
                                                foundNodeType       = (NFDomainObjectType)int.Parse(result.UserFields["parenttype"]);
                                                parentGuid          = new Guid(result.UserFields["parentguid"]);
                                            }
                                            catch (Exception )
                                            {
                                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Annotation: Invalid ParentDomainObjectType or ParentGuid (1):");
                                                foreach (var userField in result.UserFields)
                                                {
                                                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish(userField.ToString());
                                                }
                                                continue;
                                            }

                                            //Find Parent first!
                                            NFNode parentNode = null;
                                            // Same cheapest-first lookup as for node hits. There
                                            // is no link check here.
                                            foreach (NFSearchResultRowViewModel Row in SearchResultRows)
                                            {
                                                if (Row.Node.Id == parentGuid)
                                                {
                                                    parentNode   = Row.Node;
                                                    break;
                                                }
                                            }

                                            if (parentNode == null)
                                            {
                                                parentNode = ProjectController.FindNode(parentGuid, true);
                                                if (parentNode == null)
                                                {
                                                    parentNode = RepositoryService.GetDomainObject(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, parentGuid, foundNodeType, true, true, true, true) as NFNode;

                                                    if (parentNode == null)
                                                    {
                                                        EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: ParentNode not found (1): " + parentGuid.ToString() + "  " + foundNodeType.ToString());
                                                        continue;
                                                    }
                                                }
                                            }

                                            //Checks: SearchInOpenProject (this Project), Timespan
                                            if (SearchInOpenProject && (parentNode.MyProjectId != StructureItemViewModel.Project.Id))
                                            {
                                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results for annotations: Project GUID of parent node (" + parentNode.MyProjectId.ToString() + ") does not fit the selected project GUID (" + StructureItemViewModel.Project.Id.ToString() + ")");

                                                continue;
                                            }

                                            //Checks: ContextTreeNode
                                            if (contextTreeNodeToUse)
                                            {
                                                // Here the node's own DomainObjectType decides the
                                                // branch, not a user field, since the parent object
                                                // is already resolved.
                                                if ((NFDomainObjectType)parentNode.DomainObjectType == NFDomainObjectType.StructureNode)
                                                {
                                                    parentGuid              = Guid.Empty;
                                                    if (((NFStructureNode)parentNode).StructureNodeParentId != null)
                                                                              if (((NFStructureNode)parentNode).StructureNodeParentId.Value       != Guid.Empty)
                                                                                parentGuid = ((NFStructureNode)parentNode).StructureNodeParentId.Value;

                                                    //Gefunden oder Parent = moveContextNode = 1.Level = !Show!
                                                    if (filteredContextByNested.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == parentNode.Id  || n.Item2 == parentGuid)))
                                                    {
                                                        //Act as the node has no context...
                                                    }
                                                    //Fail
                                                    else if (filteredContextByParent.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == parentNode.Id  || n.Item2 == parentGuid)))
                                                    {
                                                        continue;
                                                    }
                                                    // Vergleich und bei erfolg Nested neubauen + Prüfen für jetzt... oder SearchedTreeNode in Nested
                                                    else
                                                    {
                                                        List<Tuple<int, Guid>> SuccessfullContextPath = new List<Tuple<int, Guid>>(RepositoryService.GetStructureNodePathBottomUp(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, parentNode.Id));

                                                        // Anderer Ast... nicht interessant anzeigen...
                                                        if (!SuccessfullContextPath.Exists(n => n.Item2 == contextNodeGuid))
                                                        {
                                                            filteredContextByParent.Add(SuccessfullContextPath);
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            for (int i = SuccessfullContextPath.Count - 1; i >= 0; i--)
                                                            {
                                                                if (SuccessfullContextPath[i].Item2 == contextNodeGuid)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    SuccessfullContextPath.RemoveAt(i);
                                                                    continue;
                                                                }
                                                            }
                                                            filteredContextByNested.Add(SuccessfullContextPath);
                                                        }
                                                    }
                                                }
                                                else if ((NFDomainObjectType)parentNode.DomainObjectType == NFDomainObjectType.ListItem)
                                                {
                                                    //!!! klappt so weil zweites NFList ausgenommen wird, in NFList gibts aber pot. mehrere NFListItems
                                                    parentGuid              = Guid.Empty;
                                                    // From here on, parentGuid is reused for the
                                                    // parent's own parent Id; the parent's Id itself is
                                                    // read from parentNode.
                                                    if (((NFListItem)parentNode).RelationColumnId != null && ((NFListItem)parentNode).RelationColumnId.Value != Guid.Empty)
                                                                                parentGuid = ((NFListItem)parentNode).RelationColumnId.Value;
                                                    else if (((NFListItem)parentNode).ListItemParentId != null && ((NFListItem)parentNode).ListItemParentId.Value != Guid.Empty)
                                                                                parentGuid = ((NFListItem)parentNode).ListItemParentId.Value;

                                                    //Gefunden oder Parent = moveContextNode = 1.Level = !Show!
                                                    if (filteredContextByNested.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == parentNode.Id  || n.Item2 == parentGuid)))
                                                    {
                                                        //Act as the node has no context...
                                                    }
                                                    //Fail
                                                    else if (filteredContextByParent.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == parentNode.Id  || n.Item2 == parentGuid)))
                                                    {
                                                        continue;
                                                    }
                                                    // Vergleich und bei erfolg Nested neubauen + Prüfen für jetzt... oder SearchedTreeNode in Nested
                                                    else
                                                    {
                                                        List<Tuple<int, Guid>> SuccessfullContextPath = new List<Tuple<int, Guid>>(RepositoryService.GetListItemPathBottomUp(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, parentNode.Id));

                                                        // Anderer Ast... nicht interessant anzeigen...
                                                        if (!SuccessfullContextPath.Exists(n => n.Item2 == contextNodeGuid))
                                                        {
                                                            filteredContextByParent.Add(SuccessfullContextPath);
                                                            continue;
                                                        }
                                                        else
                                                        {
                                                            for (int i = SuccessfullContextPath.Count - 1; i >= 0; i--)
                                                            {
                                                                if (SuccessfullContextPath[i].Item2 == contextNodeGuid)
                                                                {
                                                                    break;
                                                                }
                                                                else
                                                                {
                                                                    SuccessfullContextPath.RemoveAt(i);
                                                                    continue;
                                                                }
                                                            }
                                                            filteredContextByNested.Add(SuccessfullContextPath);
                                                        }
                                                    }
                                                }
                                            }

                                            //Checks: Timespan
                                            if (Timespan)
                                            {
                                                // Same date rule as for node hits, applied to the
                                                // annotation's parent.
                                                if (parentNode.ReferencedOn != null)
                                                {
                                                    if (parentNode.ReferencedOn.Value.Date < FromDate.Date) continue;
                                                    if (parentNode.ReferencedOn.Value.Date > ToDate.Date) continue;
                                                }
                                            }

                                            //Remove the title hit on top of each synopsis
                                            if (!string.IsNullOrWhiteSpace(result.Synopsis))
                                            {
                                                string pTagBlueRed = "<p style=\"font-family:";
                                                string closingTag  = "</p>";
                                                int iOpening = result.Synopsis.IndexOf(pTagBlueRed, StringComparison.InvariantCultureIgnoreCase);
                                                while (iOpening >= 0)
                                                {
                                                    int iClosing = iOpening + result.Synopsis.Substring(iOpening).IndexOf(closingTag, StringComparison.InvariantCultureIgnoreCase);
                                                    if (iClosing > iOpening)
                                                    {
                                                        result.Synopsis = string.Format("{0}{1}", result.Synopsis.Substring(0, iOpening), result.Synopsis.Substring(iClosing + closingTag.Length));
                                                    }
                                                    else
                                                    {
                                                        break;
                                                    }
                                                    iOpening = result.Synopsis.IndexOf(pTagBlueRed, StringComparison.InvariantCultureIgnoreCase);
                                                }
                                            }

                                            // Overwrite wrong RepositoryGuid with the correct one from Index!!!
                                            parentNode.MyRepositoryId = FulltextIndexResult.RepositoryGuid;

                                            // One row for the parent node, marked as an annotation
                                            // hit and carrying no file.
                                            NFSearchResultRowViewModel newItem = new NFSearchResultRowViewModel(this, parentNode, null, result.DocId
                                                                                                , result.ScorePercent
                                                                                                , (hasRegexAlternation && result.HitCount % 2 == 0) ? result.HitCount / 2 : result.HitCount
                                                                                                , result.HitsByWord, result.HitDetails, result.HitHighlightingXml, result.Synopsis
                                                                                                , result.ContainsInexactHits
                                                                                                , false, true, false, "", false, "", null);

                                            resultRows.Add(newItem);
                                        }
                                        break;
                                    case (NFIndexWordsType.NFFile):
                                        {
                                            //Only documents with file have file annotations
                                            if (FileContents)
                                            {
                                                // File hits add nothing unless file contents are
                                                // searched. The file's document is looked up by the
                                                // file Guid, and the file must be one of that
                                                // document's Files.
                                                NFDocument parentDocument = RepositoryService.GetDocumentForFile(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, DomainObjectGuid);
                                                if (parentDocument  != null)
                                                {
                                                    // The file object is taken from the document, so the
                                                    // row later has its Name, Extension and DocumentId
                                                    // for AttachHit.
                                                    NFFile foundFile    = parentDocument.Files.FirstOrDefault(n => n.Id == DomainObjectGuid);
                                                    if (foundFile       != null)
                                                    {
                                                        // Linked nodes...
                                                        IDictionary<Guid, NFDomainObjectType> linkedNodes = RepositoryService.GetLinkedNodeGuids(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, FulltextIndexResult.ProjectGuid, DomainObjectGuid);

                                                        // Projects that have already received a row for this
                                                        // file, used by the OneEntryPerFile rule.
                                                        List<Guid>  foundProjects = new List<Guid>();
                                                        foreach (KeyValuePair<Guid, NFDomainObjectType> KeyValuePair in linkedNodes)
                                                        {
                                                            // Every node linked to the file is resolved like a
                                                            // node hit and may yield its own row. Nodes of other
                                                            // projects are dropped only in project scope.
                                                            NFNode foundNode = SearchResultRows.Where(Row => Row.Node.Id == KeyValuePair.Key).Select(Row => Row.Node).FirstOrDefault();
                                                            if (foundNode == null)
                                                            {
                                                                foundNode   = ProjectController.FindNode(KeyValuePair.Key, true);
                                                                if (foundNode == null)
                                                                {
                                                                    foundNode = RepositoryService.GetDomainObject(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, KeyValuePair.Key, KeyValuePair.Value, true, true, true, true) as NFNode;

                                                                    if (foundNode == null)
                                                                    {
                                                                        EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Node for file not found (1): " + KeyValuePair.Key.ToString() + "  " + KeyValuePair.Value.ToString());

                                                                        continue;
                                                                    }
                                                                }
                                                            }
                                                            //Only nodes of the open project when searching in it
                                                            if (!SearchInOpenProject || foundNode.MyProjectId == StructureItemViewModel.Project.Id)
                                                            {
                                                                //...and for one entry only once in the grid
                                                                if (!OneEntryPerFile || !foundProjects.Contains(foundNode.MyProjectId))
                                                                {
                                                                    // Recorded before the context and date checks that
                                                                    // follow have run.
                                                                    foundProjects.Add(foundNode.MyProjectId);

                                                                    //Checks: ContextTreeNode
                                                                    if (contextTreeNodeToUse)
                                                                    {
                                                                        // The context and date checks work as for node hits,
                                                                        // but on each linked node.
                                                                        if ((NFDomainObjectType)foundNode.DomainObjectType == NFDomainObjectType.StructureNode)
                                                                        {
                                                                            Guid ParentGuid = Guid.Empty;
                                                                            if (((NFStructureNode)foundNode).StructureNodeParentId != null)
                                                                                                      if (((NFStructureNode)foundNode).StructureNodeParentId.Value != Guid.Empty)
                                                                                                        ParentGuid = ((NFStructureNode)foundNode).StructureNodeParentId.Value;

                                                                            //Gefunden oder Parent = moveContextNode = 1.Level = !Show!
                                                                            if (filteredContextByNested.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                                            {
                                                                                //Act as the node has no context...
                                                                            }
                                                                            //Fail
                                                                            else if (filteredContextByParent.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                                            {
                                                                                continue;
                                                                            }
                                                                            // Vergleich und bei erfolg Nested neubauen + Prüfen für jetzt... oder SearchedTreeNode in Nested
                                                                            else
                                                                            {
                                                                                List<Tuple<int, Guid>> SuccessfullContextPath = new List<Tuple<int, Guid>>(RepositoryService.GetStructureNodePathBottomUp(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, foundNode.Id));

                                                                                // Anderer Ast... nicht interessant anzeigen...
                                                                                if (!SuccessfullContextPath.Exists(n => n.Item2 == contextNodeGuid))
                                                                                {
                                                                                    filteredContextByParent.Add(SuccessfullContextPath);
                                                                                    continue;
                                                                                }
                                                                                else
                                                                                {
                                                                                    for (int i = SuccessfullContextPath.Count - 1; i >= 0; i--)
                                                                                    {
                                                                                        if (SuccessfullContextPath[i].Item2 == contextNodeGuid)
                                                                                        {
                                                                                            break;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            SuccessfullContextPath.RemoveAt(i);
                                                                                            continue;
                                                                                        }
                                                                                    }
                                                                                    filteredContextByNested.Add(SuccessfullContextPath);
                                                                                }
                                                                            }
                                                                        }
                                                                        else if ((NFDomainObjectType)foundNode.DomainObjectType == NFDomainObjectType.ListItem)
                                                                        {
                                                                            //!!! klappt so weil zweites NFList ausgenommen wird, in NFList gibts aber pot. mehrere NFListItems
                                                                            Guid ParentGuid = Guid.Empty;
                                                                            if (((NFListItem)foundNode).RelationColumnId != null && ((NFListItem)foundNode).RelationColumnId.Value != Guid.Empty)
                                                                                                        ParentGuid = ((NFListItem)foundNode).RelationColumnId.Value;
                                                                            else if (((NFListItem)foundNode).ListItemParentId != null && ((NFListItem)foundNode).ListItemParentId.Value != Guid.Empty)
                                                                                                        ParentGuid = ((NFListItem)foundNode).ListItemParentId.Value;

                                                                            //Gefunden oder Parent = moveContextNode = 1.Level = !Show!
                                                                            if (filteredContextByNested.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                                            {
                                                                                //Act as the node has no context...
                                                                            }
                                                                            //Fail
                                                                            else if (filteredContextByParent.Any(SuccessfullContextPath => SuccessfullContextPath.Exists(n => n.Item2 == foundNode.Id  || n.Item2 == ParentGuid)))
                                                                            {
                                                                                continue;
                                                                            }
                                                                            // Vergleich und bei erfolg Nested neubauen + Prüfen für jetzt... oder SearchedTreeNode in Nested
                                                                            else
                                                                            {
                                                                                List<Tuple<int, Guid>> SuccessfullContextPath = new List<Tuple<int, Guid>>(RepositoryService.GetListItemPathBottomUp(FulltextIndexResult.EnginePostfix, FulltextIndexResult.RepositoryGuid, foundNode.Id));

                                                                                // Anderer Ast... nicht interessant anzeigen...
                                                                                if (!SuccessfullContextPath.Exists(n => n.Item2 == contextNodeGuid))
                                                                                {
                                                                                    filteredContextByParent.Add(SuccessfullContextPath);
                                                                                    continue;
                                                                                }
                                                                                else
                                                                                {
                                                                                    for (int i = SuccessfullContextPath.Count - 1; i >= 0; i--)
                                                                                    {
                                                                                        if (SuccessfullContextPath[i].Item2 == contextNodeGuid)
                                                                                        {
                                                                                            break;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            SuccessfullContextPath.RemoveAt(i);
                                                                                            continue;
                                                                                        }
                                                                                    }
                                                                                    filteredContextByNested.Add(SuccessfullContextPath);
                                                                                }
                                                                            }
                                                                        }
                                                                    }

                                                                    //Checks: Timespan
                                                                    if (Timespan)
                                                                    {
                                                                        if (foundNode.ReferencedOn != null)
                                                                        {
                                                                            if (foundNode.ReferencedOn.Value.Date < FromDate.Date) continue;
                                                                            if (foundNode.ReferencedOn.Value.Date > ToDate.Date)   continue;
                                                                        }
                                                                    }

                                                                    // Overwrite wrong RepositoryGuid with the correct one from Index!!!
                                                                    foundNode.MyRepositoryId = FulltextIndexResult.RepositoryGuid;

                                                                    // The row carries the node, the file, the file name
                                                                    // with its extension, and the domainObjectName
                                                                    // parsed from the hit name.
                                                                    NFSearchResultRowViewModel newItem = new NFSearchResultRowViewModel(this, foundNode, foundFile, result.DocId
                                                                                                                        , result.ScorePercent
                                                                                                                        , (hasRegexAlternation && result.HitCount % 2 == 0) ? result.HitCount / 2 : result.HitCount
                                                                                                                        , result.HitsByWord, result.HitDetails, result.HitHighlightingXml, result.Synopsis
                                                                                                                        , result.ContainsInexactHits
                                                                                                                        , false, false, true, foundFile.Name + foundFile.Extension, false, domainObjectName, null);

                                                                    resultRows.Add(newItem);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Logged when the document exists but none of its
                                                        // files has the hit's Guid.
                                                        EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Document contains no File (1) ");
                                                    }
                                                }
                                                else
                                                {
                                                    // Logged when the file Guid leads to no document;
                                                    // the hit adds no row.
                                                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: Document not found for File (1):" + DomainObjectGuid.ToString());
                                                }
                                            }

                                        }
                                        break;
                                } //End of Switch
                            }
                        }
                        else
                        {
                            EventAggregator.GetEvent<NFProtocolLineEvent>().Publish("Error in Search results: SplitResults (2): " + splittedResults.Count().ToString() + "  " + (splittedResults.Any() ? splittedResults[0] : "Empty") + " | " + result.Filename);
                        }
                    }

                    // Large result sets need confirmation before display. Over 200, over 100 and
                    // over 50 rows pick three different resource messages, each showing the count
                    // with OK as the default. Cancel sets abort. With 150 rows, the over-100
                    // message appears. Wait blocks this thread until the dialog closes.
                    if (resultRows.Count > 50)
                    {
                        // Abort procedure because of huge amount of results...
                        base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() => 
                        {
                            _ = Mouse.OverrideCursor = null;

                            // The thresholds are checked from the largest down, so each count
                            // falls into exactly one message.
                            if (resultRows.Count > 200)
                            {
                                if (base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_, resultRows.Count), Strings.NFSearchViewModel_OnReindex_Bestätigung, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Ok) == NFMessageBoxResult.Cancel)
                                    abort   = true;
                            }
                            else if (resultRows.Count > 100)
                            {
                                if (base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_2, resultRows.Count), Strings.NFSearchViewModel_OnReindex_Bestätigung, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Ok) == NFMessageBoxResult.Cancel)
                                    abort   = true;
                            }
                            else
                            {
                                if (base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_3, resultRows.Count), Strings.NFSearchViewModel_OnReindex_Bestätigung, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Ok) == NFMessageBoxResult.Cancel)
                                    abort   = true;
                            }

                            // The wait cursor is set again while the rows are added; the finally
                            // block clears it.
                            _ = Mouse.OverrideCursor = Cursors.Wait;
                        })).Wait();
                    }

                    // Show SearchResultRows...
                    base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                        {
                            // On abort, the busy state is cleared and Reset empties the table, so
                            // no rows are added.
                            if (abort == true)
                            {
                                base.InfrastructureClientService.BackgroundOperationIsInDeterminate    = false;
                                base.InfrastructureClientService.BackgroundOperationText               = "";
                                base.InfrastructureClientService.BackgroundOperationIsRunning          = false;

                                SearchIsRunning = false;
                                UpdateCommandStates();

                                Reset();
                            }
                            else if (resultRows.Count > 0)
                            {
                                // ListView.ItemsSource refresh...
                                string layoutFilePath           = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvobex\\Shell", "Nf7SearchResultsTableLayout.dat");
                                // A changed layout is saved, and then the layout file is loaded
                                // back before the rows are added. TableLayoutChanged is not
                                // cleared here, so later displays save again until Reset clears
                                // it.
                                if (TableLayoutChanged)
                                {
                                    using (FileStream fs        = new ZlpFileInfo(layoutFilePath).OpenCreate())
                                    {
                                        View.SaveTableLayout().CopyTo(fs);
                                    }
                                }
                                // Without a saved file, the view keeps its current layout.
                                if (ZlpIOHelper.FileExists(layoutFilePath))
                                {
                                    using (FileStream fs        = new ZlpFileInfo(layoutFilePath).OpenRead())
                                    {
                                        try
                                        {
                                            View.LoadTableLayout(fs);
                                        }
                                        catch (Exception )
                                        {
                                            // The stream is closed before the unreadable layout
                                            // file is deleted, because a file still open for
                                            // reading cannot be deleted. The using block then
                                            // disposes the closed stream, which is harmless.
                                            fs.Close();
                                            ZlpIOHelper.DeleteFile(layoutFilePath);
                                        }
                                    }
                                }

                                // Rows are added one by one on the UI thread, after the layout has
                                // been applied.
                                foreach (var row in resultRows)
                                {
                                    // Categories are resolved on the UI thread just before each
                                    // row is added. OnOpenDocument later reads Category to decide
                                    // how to open the row.
                                    row.Category        = SystemService.GetCategory(row.Node.DomainObjectType, row.Node.GetFullCategoryName(false));

                                    SearchResultRows.Add(row);
                                }

                                View.Refresh();

                                base.InfrastructureClientService.BackgroundOperationIsInDeterminate    = false;
                                base.InfrastructureClientService.BackgroundOperationText               = "";
                                base.InfrastructureClientService.BackgroundOperationIsRunning          = false;

                                SearchIsRunning = false;
                                UpdateCommandStates();

                                // After a search with rows, the search form is collapsed and the
                                // expander label switches.
                                ShowSearchForm  = false;
                            }
                            else
                            {
                                base.InfrastructureClientService.BackgroundOperationIsInDeterminate    = false;
                                base.InfrastructureClientService.BackgroundOperationText               = "";
                                base.InfrastructureClientService.BackgroundOperationIsRunning          = false;

                                SearchIsRunning = false;
                                UpdateCommandStates();

                                _ = Mouse.OverrideCursor = null;

                                base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_Der_Suchausdruck___0___führte_zu_keinem_Treffer_, SearchExpression), Strings.NFSearchViewModel_OnReindexCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                            }
                        })).Wait();
                }
                else
                {
                    // For any result code other than Ok, no rows are built.
                    base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                        {
                            base.InfrastructureClientService.BackgroundOperationIsInDeterminate    = false;
                            base.InfrastructureClientService.BackgroundOperationText               = "";
                            base.InfrastructureClientService.BackgroundOperationIsRunning          = false;

                            SearchIsRunning                 = false;
                            UpdateCommandStates();

                            _ = Mouse.OverrideCursor = null;

                            // NotFound is reported as no hits for the current SearchExpression,
                            // Aborted as a warning, and any other code shows the service's error
                            // message.
                            if (FulltextIndexResult.ResultCode == NFFulltextIndexResultCode.NotFound)
                            {
                                base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_Der_Suchausdruck___0___führte_zu_keinem_Treffer_, SearchExpression), Strings.NFSearchViewModel_OnReindexCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                            }
                            else if (FulltextIndexResult.ResultCode == NFFulltextIndexResultCode.Aborted)
                            {
                                base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_4), Strings.NFSearchViewModel_OnReindexCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Exclamation);
                            }
                            else
                            {
                                base.InfrastructureClientService.ShowMessageBox(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_6, FulltextIndexResult.ErrorMessage), Strings.NFSearchViewModel_OnReindexCompleted_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                            }
                        })).Wait();
                }
            }
            catch (Exception )
            {
                // The busy state and SearchIsRunning are cleared on the UI thread before the
                // exception propagates, so the commands can be used again.
                base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                        {
                            base.InfrastructureClientService.BackgroundOperationIsInDeterminate    = false;
                            base.InfrastructureClientService.BackgroundOperationText               = "";
                            base.InfrastructureClientService.BackgroundOperationIsRunning          = false;

                            SearchIsRunning = false;
                            UpdateCommandStates();
                        })).Wait();
                // Rethrown after the reset; the finally block still runs first.
                throw;
            }
            finally
            {
                // Runs on every path, after any catch block has finished its dispatch. The cursor
                // is reset, and then the stopwatch is stopped and its elapsed time published.
                base.InfrastructureClientService.GetUiDispatcher().BeginInvoke(new Action(() =>
                {
                    _ = Mouse.OverrideCursor = null;                    // Show search results in all cases
                })).Wait();

                _StopWatch.Stop();

                // Update BottomBar..
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFSearchViewModel_OnGetSearchResultsCompleted_Dauer_der_letzten_Suche_inkl__Aufbau_und_Anzeige_der_Ergebnisliste___0_00___1_00___2_00_, _StopWatch.Elapsed.Hours, _StopWatch.Elapsed.Minutes, _StopWatch.Elapsed.Seconds));
            }
        }

        /// <summary>
        /// Finds the position of one word index among the hits on one page. HitsByWord holds the
        /// word positions of the hits in parentheses, and PageNumbers lists page(count) pairs that
        /// hand out those positions in order. For HitsByWord "x (10 25 40)" and PageNumbers
        /// "1(2),3(1)", page 1 gets 10 and 25 and page 3 gets 40. So (1, 25) gives 1, (3, 40) gives
        /// 0, and page 2 gives -1.
        /// </summary>
        private int GetHitIndexOnPage(int Page, int WordIndex, string HitsByWord, string PageNumbers)
        {
            // A negative page or word index returns -1 before anything is parsed.
            if  ((Page < 0) || (WordIndex < 0))
            {
                return -1;
            }

            Dictionary<int, List<int>> pagesAndHits = new Dictionary<int, List<int>>();

            // The first parentheses in HitsByWord are used; missing or reversed ones return -1.
            int ix1 = HitsByWord.IndexOf("(", StringComparison.InvariantCultureIgnoreCase);
            int ix2 = HitsByWord.IndexOf(")", StringComparison.InvariantCultureIgnoreCase);
            if (ix1 < 0 || ix2 <= ix1)
            {
                return -1;
            }

            // Non-numeric entries inside the parentheses are skipped, so they take no position.
            string[]     words = HitsByWord.Substring((ix1 + 1), (ix2 - ix1 - 1)).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            List<int>    loci  = new List<int>();

            foreach (string word in words)
            {
                int wordIndex = 0;
                if  (int.TryParse(word, out wordIndex))
                {
                    loci.Add(wordIndex);
                }
            }

            int posWord       = 0;
            // Entries without parentheses, or with a non-numeric page or count, are skipped and
            // use up no positions.
            string[] pages    = PageNumbers.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string pageOfWord in pages)
            {
                ix1           = pageOfWord.IndexOf("(", StringComparison.InvariantCultureIgnoreCase);
                ix2           = pageOfWord.IndexOf(")", StringComparison.InvariantCultureIgnoreCase);
                if (ix1 >= 0 && ix2 > ix1)
                {
                    int page       = 0;
                    if (int.TryParse(pageOfWord.Substring(0     , ix1)                    , out page))
                    {
                        int hitCount = 0;
                        if (int.TryParse(pageOfWord.Substring((ix1 + 1), (ix2 - ix1 - 1)), out hitCount))
                        {
                            List<int>  loca     = new List<int>();
                            // If a page claims more hits than positions remain, only the remaining
                            // ones are taken, but posWord still advances by the full count.
                            for (int i = 0; i < hitCount; i++)
                            {
                                if ((posWord + i) < loci.Count)
                                {
                                    loca.Add(loci[posWord + i]);
                                }
                            }

                            // A page listed twice in PageNumbers makes Dictionary.Add throw an
                            // ArgumentException.
                            pagesAndHits.Add(page, loca);
                            posWord += hitCount;
                        }
                    }
                }
            }


            // IndexOf returns -1 when the word index is not among that page's positions.
            if (pagesAndHits.ContainsKey(Page))
            {
                return (pagesAndHits[Page].IndexOf(WordIndex, 0));
            }

            return -1;
        }

        /// <summary>
        /// Clears the results and the selection. A changed table layout is saved first; otherwise
        /// the stored layout is loaded, and a file that fails to load is deleted. Called when a
        /// project closes and when a large result is declined.
        /// </summary>
        public void Reset()
        {
            string layoutFilePath = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvobex\\Shell", "Nf7SearchResultsTableLayout.dat");

            // Saving and loading are exclusive here: after a save, the view already shows that
            // layout.
            if (TableLayoutChanged)
            {
                using (FileStream fs = new ZlpFileInfo(layoutFilePath).OpenCreate())
                {
                    View.SaveTableLayout().CopyTo(fs);
                }
            }
            else if (ZlpIOHelper.FileExists(layoutFilePath))
            {
                using (FileStream fs = new ZlpFileInfo(layoutFilePath).OpenRead())
                {
                    try
                    {
                        View.LoadTableLayout(fs);
                    }
                    catch (Exception )
                    {
                        fs.Close();
                        ZlpIOHelper.DeleteFile(layoutFilePath);
                    }
                }
            }

            // Cleared after saving, so the next Reset loads the saved layout instead of saving it
            // again.
            TableLayoutChanged  = false;
            SearchResultRows.Clear();
            // Ignored while SelectionEvents is off.
            SelectedSearchResultRow = null;

            UpdateCommandStates();
        }


        /// <summary>
        /// Attaches the selected file hit to the active project. HyperlinkUrl is a
        /// semicolon-separated list whose first part is the command; it may contain Page= and Word=
        /// parts. For example, "Command=ToBoxWText;Page=3;Word=17" gives page 3 and word index 17.
        /// The preview is the marked word from the synopsis, wrapped in ellipsis markers and
        /// converted to the application's rich-text type.
        /// </summary>
        public void AttachHit(string HyperlinkUrl)
        {
            // Nothing happens without an active open project or without a file on the selected
            // row.
            if (base.InfrastructureClientService.ActiveOpenStructureItemViewModel == null || SelectedSearchResultRow.File == null) return;
            // Also nothing when the row's node comes from a different repository than the active
            // project; the search callbacks set that Id from the index.
            if  (base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id  != SelectedSearchResultRow.Node.MyRepositoryId) return;

            string[]        urlParts        = HyperlinkUrl.Split(new Char[] {';'}, StringSplitOptions.RemoveEmptyEntries);

            int             page            = 0;
            // Page stays 0 when no Page= part is present. int.TryParse sets its out value to 0 on
            // failure, so an unparsable number also gives 0.
            string          pageUrl         = urlParts.FirstOrDefault(n => n.StartsWith("Page=", StringComparison.InvariantCultureIgnoreCase));
            if (!string.IsNullOrWhiteSpace(pageUrl))
            {
                //Ausgenommen die Zahl ist alternativ-dezimal!!!
                int.TryParse(pageUrl.Substring(5), System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, System.Globalization.CultureInfo.CurrentCulture, out page);
            }

            // Starts at -1 for a missing Word= part, but an unparsable Word= value leaves 0,
            // because TryParse resets the out value on failure.
            int             wordIndex       = -1;
            string          wordIndexUrl    = urlParts.FirstOrDefault(n => n.StartsWith("Word=", StringComparison.InvariantCultureIgnoreCase));
            if (!string.IsNullOrWhiteSpace(wordIndexUrl))
            {
                //Ausgenommen die Zahl ist alternativ-dezimal!!!
                int.TryParse(wordIndexUrl.Substring(5), System.Globalization.NumberStyles.AllowThousands | System.Globalization.NumberStyles.AllowLeadingSign | System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite, System.Globalization.CultureInfo.CurrentCulture, out wordIndex);
            }

            string annotationText   = SelectedSearchResultRow.Synopsis;
            string preview          = string.Empty;

            // The synopsis marks each word with a span whose id is its index, so index 17 is
            // looked up by the opening text <span id="17".
            string beginWord        = string.Format(System.Globalization.CultureInfo.CurrentCulture, "<span id=\"{0:N0}\"", wordIndex);
            string endWord          = "</span>";
            int ix1 = annotationText.IndexOf(beginWord, StringComparison.InvariantCultureIgnoreCase);
            if (ix1 >= 0)
            {
                // The end is the first closing span after the start, and the marked text includes
                // both tags. If either is missing, the preview stays empty.
                int ix2             = ix1 + annotationText.Substring(ix1).IndexOf(endWord, StringComparison.InvariantCultureIgnoreCase);
                if (ix2 > ix1)
                {
                    string markedWord = annotationText.Substring(ix1    , ix2- ix1 + endWord.Length);
                    // Converted from HTML to plain text first, so only the word remains, then
                    // wrapped in [...] markers and converted from plain text to the application's
                    // rich-text type.
                    preview         = string.Format("[...] {0} [...]", RichTextManager.ConvertTextFormatAsText("text/html", "text/plain", markedWord));
                    preview         = RichTextManager.ConvertTextFormatAsText("text/plain", "application/nfrtf", preview, null);
                }
            }



            // The events below are published only when an attachment controller can be resolved.
            INFAttachmentController attachmentController = ServiceLocator.Current.GetInstance<INFAttachmentController>();

            // All target Guids come from the active open project, so the attachment goes into the
            // active project, not into the project of the hit. The page goes both into Page and,
            // as text, into TargetValue1.
            NFExtendedAttachmentInfo eAttInfo  = new NFExtendedAttachmentInfo()
                                                                    { EnginePostfix             = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Engine.EndpointNamePostfix,
                                                                      RepositoryGuid            = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                      SourceRepositoryGuid      = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Repository.Id,
                                                                      ProjectGuid               = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                      SourceProjectGuid         = base.InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id,
                                                                      DocumentGuid              = (Guid) SelectedSearchResultRow.File.DocumentId,
                                                                      FileGuid                  = SelectedSearchResultRow.File.Id,
                                                                      SourceType                = SelectedSearchResultRow.File.Extension,
                                                                      Type                      = NFAttachmentType.Elvobex,
                                                                      TargetType                = NFAttachmentTargetType.Page,
                                                                      TargetValue1              = page.ToString(),
                                                                      Page                      = page,
                                                                      Title                     = "", };

            //Add one for the search result
            eAttInfo.ParentTreeNodes            = new List<NFTreeNodeViewModel>() { InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes[0] };

            // Six commands are supported: Box, Structure and List targets, each with or without
            // the preview text. Box opens the attachment dialog with a source URI; Structure and
            // List attach silently and differ only in AttachAsStructureNode.
            string firstUrlPart             = urlParts[0];

            switch (firstUrlPart)
            {
                // Box target without text: dialog event, not attached as a structure node.
                case "Command=ToBoxWOText":
                {
                    eAttInfo.AttachAsStructureNode  = false;
                    eAttInfo.SourceUri              = Strings.NFDocumentViewModel_OnAttachViaDialog__Dokumentenspeicher__ + " " + SelectedSearchResultRow.File.Name + SelectedSearchResultRow.File.Extension + "]";

                    // Attach via dialog...
                    if (attachmentController != null)
                    {
                        EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(eAttInfo);
                    }
                    break;
                }

                // Structure target without text: silent attach as a structure node.
                case "Command=ToStructureWOText":
                {
                    // Attach node only...
                    eAttInfo.AttachAsStructureNode  = true;

                    // Silent...
                    if (attachmentController != null)
                    {
                        EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(eAttInfo);
                    }
                    break;
                }

                // List target without text: silent attach, not as a structure node.
                case "Command=ToListWOText":
                {
                    // Attach node only for list items...
                    eAttInfo.AttachAsStructureNode  = false;

                    // Silent...
                    if (attachmentController != null)
                    {
                        EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(eAttInfo);
                    }
                    break;
                }

                // The with-text variants also pass the preview as annotation text, with source
                // type "text/html".
                case "Command=ToBoxWText":
                {
                    eAttInfo.AttachAsStructureNode  = false;
                    eAttInfo.SourceUri              = Strings.NFDocumentViewModel_OnAttachViaDialog__Dokumentenspeicher__ + " " + SelectedSearchResultRow.File.Name + SelectedSearchResultRow.File.Extension + "]";
                    eAttInfo.AnnotationText         = preview;
                    eAttInfo.AnnotationSourceMimeType = "text/html";

                    // Attach via dialog...
                    if (attachmentController != null)
                    {
                        EventAggregator.GetEvent<NFShowAttachmentDialogEvent>().Publish(eAttInfo);
                    }
                    break;
                }

                case "Command=ToStructureWText":
                {
                    // Attach node only...
                    eAttInfo.AttachAsStructureNode  = true;
                    eAttInfo.AnnotationText         = preview;
                    eAttInfo.AnnotationSourceMimeType = "text/html";

                    // Silent...
                    if (attachmentController != null)
                    {
                        EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(eAttInfo);
                    }
                    break;
                }

                case "Command=ToListWText":
                {
                    // Attach node only for list items...
                    eAttInfo.AttachAsStructureNode  = false;
                    eAttInfo.AnnotationText         = preview;
                    eAttInfo.AnnotationSourceMimeType = "text/html";

                    // Silent...
                    if (attachmentController != null)
                    {
                        EventAggregator.GetEvent<NFAttachSilentEvent>().Publish(eAttInfo);
                    }
                    break;
                }

                // Any other first part attaches nothing.
                default:
                    return;
            }
        }

        /// <summary>
        /// Selects the result's node in the tree; OpenAttachments decides whether its attachments
        /// open too.
        /// </summary>
        public void OnFindAndSelect()
        {
            // When the row's FoundIn text equals the localized annotation label, the row's hits
            // and hit details are copied into the shared service under the node's Id, replacing
            // any earlier ones, before the node is selected.
            if (SelectedSearchResultRow.FoundIn == base.Localizer.GetString("Manager.Module.Search", "SearchResultPlaceAnnotation", "", ""))
            {
                base.InfrastructureClientService.FoundWordsAndIndicesForGuid = SelectedSearchResultRow.Node.Id;
                base.InfrastructureClientService.FoundWordsAndIndices.Clear();
                base.InfrastructureClientService.FoundWordsAndIndices.AddRange(SelectedSearchResultRow.HitsByWords);
                base.InfrastructureClientService.FoundWordsAndIndicesDetails.Clear();
                base.InfrastructureClientService.FoundWordsAndIndicesDetails.AddRange(SelectedSearchResultRow.HitDetails);
            }

            base.InfrastructureClientService.FindAndSelectNode(SelectedSearchResultRow.Node, OpenAttachments);
        }

        /// <summary>
        /// Needs a selected row; CanOpenDocument adds conditions on the row's node.
        /// </summary>
        public bool CanFindAndSelect()
        {
            return (SelectedSearchResultRow != null);
        }

        /// <summary>
        /// Parameterless form for the command: page 0 and no word index.
        /// </summary>
        public void OnOpenDocument()
        {
            OnOpenDocument(0);
        }

        /// <summary>
        /// Hyperlink nodes jump to their target node. All other nodes write two temporary files for
        /// the viewer, the hit highlighting XML and a search list, and then publish an open or view
        /// event for the node.
        /// </summary>
        public void OnOpenDocument(int Page, int WordIndex = -1)
        {
            if (SelectedSearchResultRow.Node.IsHyperlink)
            {
                List<NFDomainObjectType> tDomainObjectTypes = new List<NFDomainObjectType>();
                List<Guid>               guidPathnList      = new List<Guid>();
                string                   hyperlinkSearchtext= "";
                string                   hyperlinkTitle     = "";
                string                   hyperlinkFilepath  = "";

                // Only hyperlinks whose first path element is a project are followed. The last
                // Guid and type of the path identify the target node.
                if (NFHyperlinkTools.ParseHyperlink(SelectedSearchResultRow.Node.Hyperlink, tDomainObjectTypes, guidPathnList, ref hyperlinkSearchtext, ref hyperlinkFilepath, ref hyperlinkTitle) && tDomainObjectTypes[0] == NFDomainObjectType.Project)
                {
                    NFNode foundNode = null;

                    if (!string.IsNullOrWhiteSpace(hyperlinkFilepath))
                    {
                        // A hyperlink with a file path is opened as a project file on the engine
                        // whose endpoint postfix is "$Localhost"; First throws when no such engine
                        // is accessible. If the file cannot be prepared, a message names the path.
                        NFRepository fileRepo = ProjectController.PrepareProjectAsFile(InfrastructureClientService.AccessibleEngines.First(e => e.EndpointNamePostfix.Equals("$Localhost", StringComparison.InvariantCultureIgnoreCase)).EndpointNamePostfix, hyperlinkFilepath);
                        if (fileRepo != null)
                        {
                            foundNode       = RepositoryService.GetDomainObject(fileRepo.EnginePostfix, fileRepo.Id, guidPathnList.Last(), tDomainObjectTypes.Last(), true, true, true, true) as NFNode;
                        }
                        else
                        {
                            base.InfrastructureClientService.ShowMessageBox(string.Format(Elvobex.Tools.Strings.NFSearchViewModel_OnOpenDocument_7, hyperlinkFilepath), Elvobex.Tools.Strings.NFSearchViewModel_OnOpenDocument_Ungültiger_Elvobex_Hyperlink, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                        }
                    }
                    else
                    {
                        // Without a file path, each accessible engine is asked, with the first
                        // path Guid as repository, and the loop stops at the first engine that
                        // finds the node.
                        foreach (NFEngine engine in InfrastructureClientService.AccessibleEngines)
                        {
                            foundNode       = RepositoryService.GetDomainObject(engine.EndpointNamePostfix, guidPathnList[0], guidPathnList.Last(), tDomainObjectTypes.Last(), true, true, true, true) as NFNode;

                            if (foundNode != null)
                            {
                                base.InfrastructureClientService.FindAndSelectNode(foundNode, false);
                                break;
                            }
                        }
                    }
                    if (foundNode != null)
                    {
                        base.InfrastructureClientService.FindAndSelectNode(foundNode, false);
                    }
                }
            }
            else
            {
                // Both temporary files are deleted before writing, so a row without highlighting
                // data or hit details never leaves an older file behind for the viewer.
                string hitFilePath = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7PdfHitHighlighting.xml");
                if (ZlpIOHelper.FileExists(hitFilePath))
                {
                    ZlpIOHelper.DeleteFile(hitFilePath);
                }
                // The XML is written as stored on the row; nothing is written when it is empty or
                // whitespace.
                if (!string.IsNullOrWhiteSpace(SelectedSearchResultRow.HitHighlightingXml))
                {
                    using (FileStream fs    = new ZlpFileInfo(hitFilePath).OpenCreate())
                    {
                        using (StreamWriter sw  = new StreamWriter(fs))
                        {
                            sw.Write(SelectedSearchResultRow.HitHighlightingXml);

                        }
                    }
                }

                string searchFilePath           = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), string.Format(CultureInfo.InvariantCulture, "$Nf7PdfEditorSearch.txt"));
                if (ZlpIOHelper.FileExists(searchFilePath))
                {
                    ZlpIOHelper.DeleteFile(searchFilePath);
                }
                // The file is written only when the row has hit details.
                if (SelectedSearchResultRow.HitDetails.Any())
                {
                    int hitIndexOnPage = -1;
                    // Only the first HitsByWords entry is used to locate the hit on the page. -1
                    // is written when there is no entry or no match.
                    if (SelectedSearchResultRow.HitsByWords.Count > 0)
                    {
                        hitIndexOnPage  = GetHitIndexOnPage(Page, WordIndex, SelectedSearchResultRow.HitsByWords.First(), SelectedSearchResultRow.PageNumbers);
                    }

                    using (FileStream fs            = new ZlpFileInfo(searchFilePath).OpenCreate())
                    {
                        using (StreamWriter sw      = new StreamWriter(fs))
                        {
                            sw.WriteLine(Page.ToString());
                            sw.WriteLine(hitIndexOnPage.ToString());

                            List<string> phrases    = new List<string>();
                            // Duplicates are skipped in both lists, because hits may overlap.
                            List<string> distinctWords    = new List<string>();        //Highlight only distinct words in this list, because the hits may overlap!!!

                            //RegEx alternations (orthografic and cumpound) matching more than one word!
                            foreach (string hitOfWord in SelectedSearchResultRow.HitsByWords)
                            {
                                // Words and phrases are first collected from HitsByWords,
                                // splitting each entry at its last comma; entries whose text
                                // contains a space become phrases.
                                int index = hitOfWord.LastIndexOf(",", StringComparison.InvariantCultureIgnoreCase);
                                if (index > 0)
                                {
                                    string searchWord    = hitOfWord.Substring(0, index);
                                    if (searchWord.Contains(" "))
                                    {
                                        if (searchWord.Length > 0 && !phrases.Contains(searchWord))
                                        {
                                            phrases.Add(searchWord);
                                        }
                                    }
                                    else
                                    {
                                        if (searchWord.Length > 0 && !distinctWords.Contains(searchWord))
                                        {
                                            distinctWords.Add(searchWord);
                                        }
                                    }
                                }
                            }

                            // Without phrases, the single words are rebuilt from HitDetails
                            // instead. When a word index is given, only details whose hits
                            // attribute lists that index contribute their word.
                            if (!phrases.Any())
                            {
                                //Preparing
                                distinctWords.Clear();

                                //DetailedHits order by ` word ` and findag not by the finding order inside the induvidual words...
                                //<hit ` word="todt" ` rect="1.695900,0.802599,17.456600,18.649899"
                                //`            hits="0,1,2,3,4,5,6,7,"
                                //`            linehits="0"/ >
                                foreach (string hitDetailHit in SelectedSearchResultRow.HitDetails)
                                {
                                    bool useDetailed    = true;
                                    int index           = -1;

                                    //Filter in hitindex of Page
                                    if (WordIndex >= 0)
                                    {
                                        useDetailed     = false;
                                        // The 6 added to the index is the length of hits=" (and of
                                        // word=" further on), so the substring starts right after
                                        // the opening quote. index > 0 also skips an attribute at
                                        // the very start of the text.
                                        index           = hitDetailHit.IndexOf("hits=\"", StringComparison.InvariantCultureIgnoreCase);
                                        if (index > 0)
                                        {
                                            int iEndIndex = hitDetailHit.IndexOf("\"", (index + 6), StringComparison.InvariantCultureIgnoreCase);
                                            if (iEndIndex > index)
                                            {
                                                // The positions in the hits attribute are split on
                                                // spaces and compared with WordIndex as integers.
                                                IEnumerable<string> wordParts = hitDetailHit.Substring((index + 6), iEndIndex - index - 6).Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                                                foreach (string wordPart in wordParts)
                                                {
                                                    int position  = 0;
                                                    if (int.TryParse(wordPart, out position) && position == WordIndex)
                                                    {
                                                        useDetailed   = true;
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    //Das war eine Hitindex Filterung und geht jetzt weiter
                                    if (useDetailed)
                                    {
                                        // Without a word index, every detail contributes its word.
                                        index = hitDetailHit.IndexOf("word=\"", StringComparison.InvariantCultureIgnoreCase);
                                        if (index > 0)
                                        {
                                            int iEndIndex = hitDetailHit.IndexOf("\"", (index + 6), StringComparison.InvariantCultureIgnoreCase);
                                            if (iEndIndex > index)
                                            {
                                                string searchWord    = hitDetailHit.Substring((index + 6), iEndIndex - index - 6);
                                                if (searchWord.Contains(" "))
                                                {
                                                    if (searchWord.Length > 0 && !phrases.Contains(searchWord))
                                                    {
                                                        phrases.Add(searchWord);
                                                    }
                                                }
                                                else
                                                {
                                                    if (searchWord.Length > 0 && !distinctWords.Contains(searchWord))
                                                    {
                                                        distinctWords.Add(searchWord);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //Phrases first
                            foreach (string phrase in phrases)
                            {
                                // Phrases are written first, so the viewer gets them before the
                                // single words.
                                sw.WriteLine(phrase);
                            }

                            //Cherrypick distinct words
                            foreach (var DistinctWord in distinctWords)
                            {
                                bool phrasePartFound    = false;

                                //Regex sind unterwegs...
                                foreach (string phrase in phrases)
                                {
                                    // A word is left out when it equals, ignoring case, any
                                    // space-separated token of a phrase.
                                    if (phrase.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(n => n.Equals(DistinctWord, StringComparison.InvariantCultureIgnoreCase)) != null)
                                    {
                                        phrasePartFound     = true;
                                        break;
                                    }
                                }

                                if (!phrasePartFound)
                                {
                                    sw.WriteLine(DistinctWord);
                                }
                            }
                        }
                    }
                }

                // Opening depends on the node type: structure nodes and list items are opened, and
                // other types do nothing. The node first gets the row's engine and repository, so
                // the open handlers load from the repository the hit came from.
                switch ((NFDomainObjectType)SelectedSearchResultRow.Node.DomainObjectType)
                {
                    case NFDomainObjectType.StructureNode:
                    {
                        if (SelectedSearchResultRow.Node is NFStructureNode)
                        {
                            NFStructureNode oNode = SelectedSearchResultRow.Node as NFStructureNode;
                            oNode.MyEnginePostfix = SelectedSearchResultRow.Repository.EnginePostfix;
                            oNode.MyRepositoryId  = SelectedSearchResultRow.Repository.Id;

                            // Categories beginning with $FILE: carry the file extension, so
                            // $FILE:PDF gives pdf. Such nodes open only when the internal viewer
                            // supports the extension, and the license flag chooses between the
                            // open and the view event. Three fixed category names make the same
                            // open-or-view choice without the extension check; all other
                            // categories use the open event.
                            if (SelectedSearchResultRow.Category.CategoryName.StartsWith("$FILE:"))
                            {
                                string fileExtension = SelectedSearchResultRow.Category.CategoryName.Substring("$FILE:".Length).ToLower();
                            
                                if (base.InfrastructureClientService.ValidInternalViewerFileType(fileExtension))
                                {
                                    if (base.InfrastructureClientService.LicenseManager6)
                                    {
                                        EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(oNode);
                                    }
                                    else
                                    {
                                        EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(oNode);
                                    }
                                }
                            }
                            else if  (SelectedSearchResultRow.Category.CategoryName.Equals("_ListItem_EFileAttachment")
                                   || SelectedSearchResultRow.Category.CategoryName.Equals("_StructureNode_EFileAttachment")
                                   || SelectedSearchResultRow.Category.CategoryName.Equals("JurisOffline")
                                    )
                            {
                                if (base.InfrastructureClientService.LicenseManager6)
                                {
                                    EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(oNode);
                                }
                                else
                                {
                                    EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(oNode);
                                }
                            }
                            else
                            {
                                EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(oNode);
                            }
                        }
                        break;
                    }

                    // Same rules as for structure nodes, applied when the node is an NFListItem.
                    // Any other node object with this type opens nothing.
                    case NFDomainObjectType.ListItem:
                    {
                        NFListItem oNode = SelectedSearchResultRow.Node as NFListItem;
                        if (oNode != null)
                        {
                            oNode.MyEnginePostfix = SelectedSearchResultRow.Repository.EnginePostfix;
                            oNode.MyRepositoryId  = SelectedSearchResultRow.Repository.Id;

                            if (SelectedSearchResultRow.Category.CategoryName.StartsWith("$FILE:"))
                            {
                                string fileExtension = SelectedSearchResultRow.Category.CategoryName.Substring("$FILE:".Length).ToLower();

                                if (base.InfrastructureClientService.ValidInternalViewerFileType(fileExtension))
                                {
                                    if (base.InfrastructureClientService.LicenseManager6)
                                    {
                                        EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(oNode);
                                    }
                                    else
                                    {
                                        EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(oNode);
                                    }
                                }
                            }
                            else if  (SelectedSearchResultRow.Category.CategoryName.Equals("_ListItem_EFileAttachment") 
                                   || SelectedSearchResultRow.Category.CategoryName.Equals("_StructureNode_EFileAttachment") 
                                   || SelectedSearchResultRow.Category.CategoryName.Equals("JurisOffline")
                                    )
                            {
                                if (base.InfrastructureClientService.LicenseManager6)
                                {
                                    EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(oNode);
                                }
                                else
                                {
                                    EventAggregator.GetEvent<NFViewAttachedDocumentEvent>().Publish(oNode);
                                }
                            }
                            else
                            {
                                EventAggregator.GetEvent<NFOpenAttachedDocumentEvent>().Publish(oNode);
                            }
                        }
                        break;
                    }

                    default:
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Open needs a selected row whose node has attachments or is a hyperlink.
        /// </summary>
        public bool CanOpenDocument()
        {
            return ((SelectedSearchResultRow != null) && (SelectedSearchResultRow.Node.HasAttachments || SelectedSearchResultRow.Node.IsHyperlink));
        }
        #endregion

        #region Methods from INFSearchView

        /// <summary>
        /// Subscribes the handlers with Prism's event aggregator. Almost all of them run on the UI
        /// thread, because they touch bound properties. The abort handler runs on a background
        /// thread, where it sends the cancels and clears the locked SearchIsRunning flag. The
        /// method also records the module's visibility and registers this instance with both
        /// subscriber lists without duplicates.
        /// </summary>
        public override void SubscribeToEvents()
        {
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectOpenedEvent>().Subscribe(ProjectOpened, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectClosedEvent>().Subscribe(ProjectClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Subscribe(AllProjectsClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Subscribe(ProjectNodeSelectedInTree, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Subscribe(StructureNodeSelectedInTree, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFFulltextIndexRefreshedEvent>().Subscribe(FulltextIndexRefreshed, ThreadOption.UIThread);

            // Action...
            EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Subscribe(AbortAllBackgroundOperations, ThreadOption.BackgroundThread);
            EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Subscribe(BackgroundOperationStarted, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Subscribe(BackgroundOperationEnded, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFAllAccessibleRepositoriesLoadedEvent>().Subscribe(AllAccessibleRepositoriesLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFNoRepositoryAvailableEvent>().Subscribe(NoRepositoryAvailable, ThreadOption.UIThread);

            // Written on every call. It is false while View has not been set, as during
            // construction.
            base.InfrastructureClientService.LoadedModulesAndVisibility["NFSearchModule"]       = (View != null) && !View.Hidden();

            // The Contains checks keep repeated subscription from registering this instance twice.
            if  (!base.InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                 base.InfrastructureClientService.AllProjectsClosedSubscribers.Add(this);
            }

            if  (!base.InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                 base.InfrastructureClientService.ShutDownSubscribers.Add(this);
            }
        }

        /// <summary>
        /// Mirrors SubscribeToEvents: it unsubscribes each handler, marks the module as not visible
        /// and removes this instance from both subscriber lists.
        /// </summary>
        public override void UnsubscribeFromEvents()
        {
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);
            EventAggregator.GetEvent<NFProjectOpenedEvent>().Unsubscribe(ProjectOpened);
            EventAggregator.GetEvent<NFProjectClosedEvent>().Unsubscribe(ProjectClosed);
            EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Unsubscribe(AllProjectsClosed);
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);
            EventAggregator.GetEvent<NFProjectNodeSelectedInTreeEvent>().Unsubscribe(ProjectNodeSelectedInTree);
            EventAggregator.GetEvent<NFStructureNodeSelectedInTreeEvent>().Unsubscribe(StructureNodeSelectedInTree);
            EventAggregator.GetEvent<NFFulltextIndexRefreshedEvent>().Unsubscribe(FulltextIndexRefreshed);

            // Action...
            EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Unsubscribe(AbortAllBackgroundOperations);
            EventAggregator.GetEvent<NFBackgroundOperationStartedEvent>().Unsubscribe(BackgroundOperationStarted);
            EventAggregator.GetEvent<NFBackgroundOperationEndedEvent>().Unsubscribe(BackgroundOperationEnded);

            EventAggregator.GetEvent<NFAllAccessibleRepositoriesLoadedEvent>().Unsubscribe(AllAccessibleRepositoriesLoaded);
            EventAggregator.GetEvent<NFNoRepositoryAvailableEvent>().Unsubscribe(NoRepositoryAvailable);

            base.InfrastructureClientService.LoadedModulesAndVisibility["NFSearchModule"]       = false;

            if  (base.InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                 base.InfrastructureClientService.AllProjectsClosedSubscribers.Remove(this);
            }

            if  (base.InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                 base.InfrastructureClientService.ShutDownSubscribers.Remove(this);
            }
        }

        /// <summary>
        /// Raising CanExecuteChanged makes bound controls query the Can methods again. Call it
        /// after any change to the state those methods read.
        /// </summary>
        public override void UpdateCommandStates()
        {
            // Action...
            ((DelegateCommand) ActionCommand).RaiseCanExecuteChanged();

            // ReIndex...
            ((DelegateCommand) ReindexCommand).RaiseCanExecuteChanged();
            ((DelegateCommand) FindAndSelectCommand).RaiseCanExecuteChanged();
            ((DelegateCommand) OpenDocumentCommand).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// These setters save each value straight back, so loading the settings also writes them
        /// again. FileContents is loaded after the constructor's integration-context block and
        /// stays false in those restricted contexts.
        /// </summary>
        public override void GetSettings()
        {
            #region Suche

            // TileView...
            FileContents        = base.SystemService.GetBoolSetting("SearchFileContents", true) && !((NFIntegrationContext.EIP) || (NFIntegrationContext.E2A) || (NFIntegrationContext.ESTA_ANY));
            OneEntryPerFile     = base.SystemService.GetBoolSetting("SearchOneEntryPerFile", true);
            OpenAttachments     = base.SystemService.GetBoolSetting("SearchOpenAttachments", false);

            // Unlike the three switches, these two setters do not save, so their values persist
            // only through SaveSettings.
            PreviewContextSize  = base.SystemService.GetIntSetting("SearchPreviewContextSize", 15);
            PreviewZoomValue    = base.SystemService.GetDoubleSetting("SearchPreviewZoomValue", 80);

            #endregion
        }

        /// <summary>
        /// Writes all five search settings; ShutDown calls it.
        /// </summary>
        public override void SaveSettings()
        {
            #region Suche

            // TileView...
            base.SystemService.SaveSetting("SearchFileContents", FileContents);
            base.SystemService.SaveSetting("SearchOneEntryPerFile", OneEntryPerFile);
            base.SystemService.SaveSetting("SearchOpenAttachments", OpenAttachments);
            base.SystemService.SaveSetting("SearchPreviewContextSize", PreviewContextSize);
            base.SystemService.SaveSetting("SearchPreviewZoomValue", PreviewZoomValue);

            #endregion
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion

        #region Methods from INFShutDownSubscriber
        /// <summary>
        /// Saves the settings and, when changed, the result table layout. The stored layout is not
        /// reloaded here.
        /// </summary>
        public void ShutDown()
        {
            // Save data here...
            SaveSettings();

            string layoutFilePath           = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Elvobex\\Shell", "Nf7SearchResultsTableLayout.dat");
            // The layout is written only when TableLayoutChanged is still set.
            if  (TableLayoutChanged)
            {
                using (FileStream fs = new ZlpFileInfo(layoutFilePath).OpenCreate())
                {
                    View.SaveTableLayout().CopyTo(fs);
                }
            }
        }
        #endregion

        #region Methods from INFAllProjectsClosedSubscriber

        /// <summary>
        /// Member of INFAllProjectsClosedSubscriber with no body; the context node is cleared by
        /// the AllProjectsClosed(object) event handler instead.
        /// </summary>
        public void AllProjectsClosed()
        {
        }

        #endregion
    }
    #endregion
}

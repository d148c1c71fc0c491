/*
 * Holds the client infrastructure service's state: lock objects, the current annotation, search
 * word lists, background operation progress values, cached file type icons and strings, and a
 * repository manager that is resolved from the container when the instance is created. MEF sets
 * the imported services after construction, so they are still null while field initializers run.
 * The properties are plain auto-properties whose setters raise no change notification. The
 * exceptions are LicenseManager, which is computed, and CurrentAnnotation, which wraps a field.
 * Dispose closes the wait handles and skips any that were never set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Security;
using System.Threading;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Services
{
    /// <summary>
    /// The shared state that INFInfrastructureClientService declares and the other parts of this class read and
    /// set: modes, licence flags (false until the licence is read), command line options, the active selection,
    /// the open items and the dialog flags. Collections start empty.
    /// </summary>
    public partial class NFInfrastructureClientService
    {
        /// <summary>
        /// A readonly lock object, so that every thread locking on it uses the same instance.
        /// </summary>
        private readonly object _LockObject = new object();
        /// <summary>
        /// A second lock object, distinct from _LockObject, so that code holding one does not wait
        /// on the other.
        /// </summary>
        private readonly object _LockCurrentAnnotationObject = new object();
        private NFAnnotation _CurrentAnnotation;
        private bool _SelectListItemAndShowView;
        private Guid _FoundWordsAndIndicesForGuid;
        /// <summary>
        /// Both word lists start as empty lists rather than null, so they can be enumerated before
        /// anything fills them.
        /// </summary>
        private List<string> _WordsAndIndices = new List<string>();
        private List<string> _WordsAndIndicesDetails = new List<string>();
        private Guid _ShowNoteHyperlinkForGuid;
        private Guid _ShowNoteHyperlinkGuid;
        private bool _OpenTagsProjectPossible;
        private bool _BackgroundOperationIsRunning;
        private bool _BackgroundOperationIsInDeterminate;
        private bool _BackgroundOperationAbortButtonIsEnabled;
        private string _BackgroundOperationText;
        private double _BackgroundOperationProgress;
        private System.Windows.Threading.Dispatcher _Dispatcher;
        private INFTextEditorViewModel _DetailViewModel;
        /// <summary>
        /// Membership uses NFListItem's equality, so adding an item that equals one already present
        /// leaves a single entry.
        /// </summary>
        private HashSet<NFListItem> _NFListItems = new HashSet<NFListItem>();
        /// <summary>
        /// Keys are compared with the default, case-sensitive string comparer, so two keys such as
        /// "A" and "a" make separate entries in both caches.
        /// </summary>
        private readonly Dictionary<string, System.Windows.Media.ImageSource> _FileTypeIcons = new Dictionary<string, System.Windows.Media.ImageSource>();
        private readonly Dictionary<string, string> _FileTypeStrings = new Dictionary<string, string>();
        private System.Collections.Hashtable _IconsInfo;
        /// <summary>
        /// Resolved from the static container while the service is constructed, before any MEF
        /// import is set. The container must already be configured, or GetInstance throws from the
        /// constructor.
        /// </summary>
        private Elvobex.Client.Core.DomainManagers.IRepositoryManager _ProjectTreeManager = Elvobex.Client.Core.IoCContainer.SimpleInjectorContainerHelper.Container.GetInstance<Elvobex.Client.Core.DomainManagers.IRepositoryManager>();

        [Import]
        public Microsoft.Practices.Prism.Events.IEventAggregator EventAggregator { get; set; }

        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

        [Import]
        public Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager TraceManager { get; set; }

        [Import]
        public INFSystemClientService SystemService { get; set; }

        [Import]
        public INFRepositoryClientService RepositoryService { get; set; }

        public bool CommandImportToEngine { get; set; }

        public string CommandImportEnginePostfix { get; set; }

        /// <summary>The asynchronous handlers started and not yet finished.</summary>
        public int AsyncActionCount { get; set; }
        /// <summary>Set while an asynchronous handler has been started.</summary>
        public bool AsyncAction { get; set; }
        /// <summary>
        /// The setter can replace the whole collection, and anything still holding the old instance
        /// keeps seeing its old contents. The same holds for every collection property initialized
        /// below.
        /// </summary>
        public NFObservableCollection<NFEngine> AccessibleEngines { get; set; } = new NFObservableCollection<NFEngine>();
        public NFObservableCollection<NFRepository> AccessibleRepositorys { get; set; } = new NFObservableCollection<NFRepository>();
        public NFObservableCollection<NFStructureItemViewModel> AccessibleStructureItems { get; set; } = new NFObservableCollection<NFStructureItemViewModel>();
        public NFListItem ActiveListItem { get; set; }
        public INFProjectStructureViewModel ActiveOpenProjectStructureViewModel { get; set; }
        public NFStructureItemViewModel ActiveOpenStructureItemViewModel { get; set; }
        public NFRelationColumn ActiveRelationColumn { get; set; }
        public NFRepository ActiveRepositoryInNavigation { get; set; }
        public List<INFAllProjectsClosedSubscriber> AllProjectsClosedSubscribers { get; set; } = new List<INFAllProjectsClosedSubscriber>();
        /// <summary>
        /// Stored as its own flag and not computed from ESTAMode or ESTALightMode, unlike
        /// LicenseManager.
        /// </summary>
        public bool AnyESTAMode { get; set; }
        public bool AsyncPreLoadingInTree { get; set; }
        public bool AttachmentDialogIsActive { get; set; }
        /// <summary>The targets an attachment can point at (the properties pane's target editor lists them).</summary>
        public Dictionary<int, string> AttachmentTargetTypes { get; set; } = Enum.GetValues(typeof(NFAttachmentTargetType)).Cast<NFAttachmentTargetType>().ToDictionary(t => (int)t, t => t.ToString());
        public byte[] ClientLogo { get; set; }
        public bool CommandImportAndExit { get; set; }
        public bool CommandImportDeleteSource { get; set; }
        public string CommandImportFilesBasePath { get; set; }
        public bool CommandImportFilesInFilesystem { get; set; }
        public string CommandImportProjectName { get; set; }
        public string CommandImportTargetName { get; set; }
        public bool CommandImportToFile { get; set; }
        public bool CommandImportToRepository { get; set; }
        public INFCommandManager CommandManager { get; set; }
        public bool CommandSuppressMsgDialogs { get; set; }
        public bool CommandSuppressOpenProject { get; set; }
        public bool CommandSuppressYnDialogs { get; set; }
        /// <summary>
        /// Reads and writes _CurrentAnnotation directly; the accessor itself takes no lock.
        /// </summary>
        public NFAnnotation CurrentAnnotation { get => _CurrentAnnotation; set => _CurrentAnnotation = value; }
        public bool E2AMode { get; set; }
        public bool EIPMode { get; set; }
        public bool ESTALightMode { get; set; }
        public bool ESTAMode { get; set; }
        public bool EmmbeddedMode { get; set; }
        public bool ExceptionContinueImpossible { get; set; }
        public bool ExceptionContinuePossible { get; set; }
        public string ExceptionDetailText { get; set; }
        /// <summary>
        /// Owned by the service: Dispose closes it.
        /// </summary>
        public EventWaitHandle ExceptionDialogExitWaitHandle { get; set; }
        public bool ForcedReaderMode { get; set; }
        public string HardwareId { get; set; }
        /// <summary>
        /// Only code inside this class can change it; callers elsewhere can only read it.
        /// </summary>
        public bool IgnoreOutOfBandMode { get; private set; }
        public NFObservableCollection<NFRepository> InAccessibleRepositorys { get; set; } = new NFObservableCollection<NFRepository>();
        public string JurisLogin { get; set; }
        public SecureString JurisPassword { get; set; }
        /// <summary>
        /// Values are stored as the IEnumerable given. A lazy query stored here runs again each
        /// time it is enumerated. The same holds for SavedAttachmentPatterns.
        /// </summary>
        public Dictionary<System.Guid, IEnumerable<System.Guid>> LastAttachmentPatterns { get; set; } = new Dictionary<System.Guid, IEnumerable<System.Guid>>();
        public bool LaunchedByCom { get; set; }
        public string LaunchedByHyperlink { get; set; }
        public string LaunchedByHyperlinkFilename { get; set; }
        public string LaunchedByUri { get; set; }
        public int License { get; set; }
        public string LicenseClientId { get; set; }
        public bool LicenseEFileFull { get; set; }
        public bool LicenseEFileLight { get; set; }
        public string LicenseLicenseId { get; set; }
        public bool LicenseLockedByHardwareId { get; set; }
        /// <summary>
        /// Computed on every read and has no setter. It is true when any one of the four edition
        /// flags is set; for example, LicenseManagerProfessional alone gives true. It is false
        /// while all four are false, as they are at start.
        /// </summary>
        public bool LicenseManager => LicenseManager6 || LicenseManagerStandard || LicenseManagerProfessional || LicenseManagerEnterprise;
        public bool LicenseManager6 { get; set; }
        public bool LicenseManagerEnterprise { get; set; }
        public bool LicenseManagerProfessional { get; set; }
        public bool LicenseManagerStandard { get; set; }
        public string LicenseStatusRowText { get; set; }
        public string LicenseStatusText { get; set; }
        public string LicenseTypeText { get; set; }
        public string LicenseVersionNumberLimit { get; set; }
        public bool LicenseViewer { get; set; }
        public bool Licensed { get; set; }
        public string LicenseeText { get; set; }
        public NFObservableCollection<NFNameCategoryItem> ListItemCategories { get; set; } = new NFObservableCollection<NFNameCategoryItem>();
        public Dictionary<string, bool> LoadedModulesAndVisibility { get; set; } = new Dictionary<string, bool>();
        public int MainWindowHeight { get; set; }
        public int MainWindowLeft { get; set; }
        public int MainWindowTop { get; set; }
        public int MainWindowWidth { get; set; }
        public IntPtr ManagerWindowHandle { get; set; }
        public NFObservableCollection<INFProjectStructureViewModel> OpenProjectStructureViewModels { get; set; } = new NFObservableCollection<INFProjectStructureViewModel>();
        public NFObservableCollection<NFStructureItemViewModel> OpenStructureItems { get; set; } = new NFObservableCollection<NFStructureItemViewModel>();
        public bool PreReleaseMode { get; set; }
        public string ProductEdition { get; set; }
        public List<INFProjectClosedSubscriber> ProjectClosedSubscribers { get; set; } = new List<INFProjectClosedSubscriber>();
        public bool ProjectInRepository { get; set; }
        public bool ProjectInVirtualRepository { get; set; }
        public NFStructureItemViewModel PropertiesStructureItem { get; set; }
        /// <summary>
        /// Get-only and created once, so the same buffer instance serves for the service's whole
        /// lifetime.
        /// </summary>
        public IProtocolBuffer ProtocolBuffer { get; } = new ProtocolBuffer();
        public bool ReaderMode { get; set; }
        public bool ReaderModeByLicense { get; set; }
        public string RecentPaneWithFocus { get; set; }
        public bool RemoteControlled { get; set; }
        public NFObservableCollection<NFRepository> RepositorysNotFound { get; set; } = new NFObservableCollection<NFRepository>();
        public bool SaveAtShutDown { get; set; }
        public Dictionary<System.Guid, IEnumerable<System.Guid>> SavedAttachmentPatterns { get; set; } = new Dictionary<System.Guid, IEnumerable<System.Guid>>();
        /// <summary>
        /// Guid.Empty until a value is assigned.
        /// </summary>
        public System.Guid SelectListItemGuid { get; set; }
        public int SelectedRelationRowIndex { get; set; }
        public bool ShutDownRunning { get; set; }
        public List<INFShutDownSubscriber> ShutDownSubscribers { get; set; } = new List<INFShutDownSubscriber>();
        public bool SingleProjectMode { get; set; }
        public bool StartUpFinished { get; set; }
        public NFObservableCollection<NFNameCategoryItem> StructureNodeCategories { get; set; } = new NFObservableCollection<NFNameCategoryItem>();
        public bool SyncCopiesDialogIsActive { get; set; }
        public NFObservableCollection<NFStructureNode> TextEditorTemplateNodes { get; set; } = new NFObservableCollection<NFStructureNode>();
        public INFTextEditorView TextEditorView { get; set; }
        public NFObservableCollection<NFStructureNode> TextExportTemplateSetNodes { get; set; } = new NFObservableCollection<NFStructureNode>();
        /// <summary>
        /// 0.0 until a value is assigned, so any size scaled by it before then comes out as zero.
        /// </summary>
        public double UiScaleFactor { get; set; }

        /// <summary>
        /// Goes to the System.Diagnostics.Trace listeners, with no category, and does not use the
        /// imported TraceManager.
        /// </summary>
        public void Trace(string message) => System.Diagnostics.Trace.WriteLine(message);

        /// <summary>Closes the wait handles the service holds.</summary>
        public void Dispose()
        {
            // Each handle is disposed only if it is set. The references are not cleared
            // afterwards, so a later wait on one of these handles throws ObjectDisposedException.
            ExceptionDialogExitWaitHandle?.Dispose();
            ProjectNewOpenWaitHandle?.Dispose();
            NonGuiThreadWaitHandle?.Dispose();
            ManagerReadyWaitHandle?.Dispose();
        }
    }
}

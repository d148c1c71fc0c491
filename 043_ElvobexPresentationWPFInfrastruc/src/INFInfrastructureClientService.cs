/*
 * Declares the shared client-side application state and helpers: license and mode flags, launch
 * and command-line options, open and accessible repositories, projects and view models, tag
 * configuration, background-operation progress, wait handles for cross-thread coordination, and
 * methods for dialogs, licensing, file-type lookup and project management. Nearly all members are
 * read-write properties with no rules attached, so one implementation acts as a store that any
 * holder of the interface can change. IgnoreOutOfBandMode, LicenseManager, ProtocolBuffer,
 * SoftwareUpdatesAllowed, LicenseInstallAllowed and LicenseFilename have no setter and can only be
 * read through this contract.
 */
using Elvobex.Common;
using System.Collections.Generic;
using Elvobex.Tools;
using System.Security;
using Microsoft.Practices.Prism;
using System.Windows.Media;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Events;
using System.Threading;
using System.Windows.Threading;
using System;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public interface INFInfrastructureClientService
    {
        void Trace(string message);

        bool IgnoreOutOfBandMode { get; }

        string HardwareId { get; set; }

        int License { get; set; }

        bool LicenseEFileLight { get; set; }
        bool LicenseEFileFull { get; set; }

        /// <summary>
        /// LicenseManager has only a getter, while the edition flags LicenseManager6, Standard,
        /// Professional and Enterprise below are each settable on their own.
        /// </summary>
        bool LicenseManager { get; }

        bool LicenseManager6 { get; set; }

        bool LicenseManagerStandard { get; set; }

        bool LicenseManagerProfessional { get; set; }

        bool LicenseManagerEnterprise { get; set; }

        bool LicenseViewer { get; set; }

        bool ReaderMode { get; set; }

        bool ReaderModeByLicense { get; set; }

        bool ForcedReaderMode { get; set; }

        bool RemoteControlled { get; set; }

        bool PreReleaseMode { get; set; }

        bool EmmbeddedMode { get; set; }

        bool EIPMode { get; set; }

        bool E2AMode { get; set; }

        bool ESTAMode { get; set; }

        bool ESTALightMode { get; set; }

        /// <summary>
        /// AnyESTAMode is settable by itself, so nothing in this contract ties it to ESTAMode or
        /// ESTALightMode.
        /// </summary>
        bool AnyESTAMode { get; set; }

        bool SingleProjectMode { get; set; }

        byte[] ClientLogo { get; set; }

        bool ProjectInRepository { get; set; }

        bool ProjectInVirtualRepository { get; set; }

        INFTextEditorView TextEditorView { get; set; }

        /// <summary>
        /// Keyed by string with a bool per key; indexing a Dictionary with an absent key throws
        /// KeyNotFoundException, so TryGetValue avoids that when a module may be missing.
        /// </summary>
        Dictionary<string, bool> LoadedModulesAndVisibility { get; set; }

        NFObservableCollection<NFEngine> AccessibleEngines { get; set; }

        /// <summary>
        /// The GuiManager unregisters each handler after success and calls all registered handlers when
        /// all projects are closed
        /// </summary>
        List<INFAllProjectsClosedSubscriber> AllProjectsClosedSubscribers { get; set; }

        /// <summary>
        /// The GuiManager unregisters each handler after success and calls all registered handlers when
        /// project is closed to warn subscribers about the upcoming exiting manager
        /// </summary>
        List<INFProjectClosedSubscriber> ProjectClosedSubscribers { get; set; }

        /// <summary>
        /// Not all handlers have implemented the method ShutDown rigth because all objects are gone already at first subsciber
        /// and host.ShutDown() is called.
        /// </summary>
        List<INFShutDownSubscriber> ShutDownSubscribers { get; set; }

        bool ShutDownRunning { get; set; }

        INFCommandManager CommandManager { get; set; }

        INFProjectStructureViewModel ActiveOpenProjectStructureViewModel { get; set; }

        NFRepository ActiveRepositoryInNavigation { get; set; }

        NFStructureItemViewModel ActiveOpenStructureItemViewModel { get; set; }

        NFListItem ActiveListItem { get; set; }

        NFObservableCollection<NFStructureItemViewModel> OpenStructureItems { get; set; }

        NFObservableCollection<NFStructureItemViewModel> AccessibleStructureItems { get; set; }

        NFObservableCollection<INFProjectStructureViewModel> OpenProjectStructureViewModels { get; set; }

        /// <summary>
        /// AccessibleRepositorys, InAccessibleRepositorys and RepositorysNotFound are three
        /// separate collections; nothing here keeps a repository out of more than one.
        /// </summary>
        NFObservableCollection<NFRepository> AccessibleRepositorys { get; set; }

        NFObservableCollection<NFRepository> InAccessibleRepositorys { get; set; }

        NFObservableCollection<NFRepository> RepositorysNotFound { get; set; }

        Dictionary<int, string> AttachmentTargetTypes { get; set; }

        NFRelationColumn ActiveRelationColumn { get; set; }

        NFAnnotation CurrentAnnotation { get; set; }

        NFStructureItemViewModel PropertiesStructureItem { get; set; }

        NFObservableCollection<NFNameCategoryItem> StructureNodeCategories { get; set; }

        NFObservableCollection<NFNameCategoryItem> ListItemCategories { get; set; }

        NFObservableCollection<NFStructureNode> TextEditorTemplateNodes { get; set; }

        NFObservableCollection<NFStructureNode> TextExportTemplateSetNodes { get; set; }

        /// <summary>
        /// LastAttachmentPatterns and SavedAttachmentPatterns map a Guid to a sequence of Guids; an
        /// IEnumerable value may be lazily evaluated, so enumerating it twice can re-run whatever
        /// produced it.
        /// </summary>
        Dictionary<System.Guid, IEnumerable<System.Guid>> LastAttachmentPatterns { get; set; }

        Dictionary<System.Guid, IEnumerable<System.Guid>> SavedAttachmentPatterns { get; set; }

        /// <summary>
        /// ProtocolBuffer has no setter, so callers share the buffer the implementation exposes
        /// rather than replacing it.
        /// </summary>
        IProtocolBuffer ProtocolBuffer { get; }

        bool StartUpFinished { get; set; }

        bool SaveAtShutDown { get; set; }

        /// <summary>
        /// ExceptionContinuePossible and ExceptionContinueImpossible are independent flags; nothing
        /// here prevents both being true or both false.
        /// </summary>
        bool ExceptionContinuePossible { get; set; }

        bool ExceptionContinueImpossible { get; set; }

        string ExceptionDetailText { get; set; }

        /// <summary>
        /// A thread blocked in WaitOne on an EventWaitHandle resumes only after another thread
        /// calls Set, so any waiter on this handle depends on some other code setting it.
        /// </summary>
        EventWaitHandle ExceptionDialogExitWaitHandle { get; set; }

        /// <summary>
        /// The four LaunchedBy members are separate properties, so more than one launch source can
        /// be set at the same time.
        /// </summary>
        string LaunchedByUri { get; set; }

        bool LaunchedByCom { get; set; }

        string LaunchedByHyperlinkFilename { get; set; }

        string LaunchedByHyperlink { get; set; }

        bool CommandSuppressMsgDialogs { get; set; }

        bool CommandSuppressYnDialogs { get; set; }

        bool CommandSuppressOpenProject { get; set; }

        /// <summary>
        /// CommandImportToFile and CommandImportToRepository are independent bools, so nothing in
        /// this contract prevents both being true.
        /// </summary>
        bool CommandImportToFile { get; set; }

        bool CommandImportToRepository { get; set; }

        string CommandImportTargetName { get; set; }

        bool CommandImportFilesInFilesystem { get; set; }
        string CommandImportFilesBasePath { get; set; }

        bool CommandImportDeleteSource { get; set; }

        string CommandImportProjectName { get; set; }

        bool CommandImportAndExit { get; set; }

        bool AttachmentDialogIsActive { get; set; }

        bool SyncCopiesDialogIsActive { get; set; }

        /// <summary>
        /// A raw IntPtr carries no link to a live window, so this value can outlast the window it
        /// was taken from.
        /// </summary>
        IntPtr ManagerWindowHandle { get; set; }

        string JurisLogin { get; set; }

        /// <summary>
        /// SecureString implements IDisposable, and this contract sets no rule on who disposes an
        /// instance that gets replaced.
        /// </summary>
        SecureString JurisPassword { get; set; }

        double UiScaleFactor { get; set; }

        /// <summary>
        /// MainWindowLeft, Top, Width and Height are settable one at a time, while
        /// NotifyMainWindowPositionAndSize takes all four in one call.
        /// </summary>
        int MainWindowLeft { get; set; }

        int MainWindowTop { get; set; }

        int MainWindowWidth { get; set; }

        int MainWindowHeight { get; set; }

        string RecentPaneWithFocus { get; set; }

        bool AsyncPreLoadingInTree { get; set; }

        int SelectedRelationRowIndex { get; set; }

        System.Guid SelectListItemGuid { get; set; }

        bool SelectListItemAndShowView { get; set; }

        System.Guid FoundWordsAndIndicesForGuid { get; set; }

        List<string> FoundWordsAndIndices { get; set; }

        List<string> FoundWordsAndIndicesDetails { get; set; }

        System.Guid ShowNoteHyperlinkForGuid { get; set; }

        System.Guid ShowNoteHyperlinkGuid { get; set; }

        /// <summary>
        /// The three wait handles are settable, so code that cached one keeps waiting on the old
        /// handle if another is assigned.
        /// </summary>
        EventWaitHandle ProjectNewOpenWaitHandle { get; set; }

        EventWaitHandle NonGuiThreadWaitHandle { get; set; }

        EventWaitHandle ManagerReadyWaitHandle { get; set; }

        bool BackgroundOperationIsRunning { get; set; }

        bool BackgroundOperationIsInDeterminate { get; set; }

        bool BackgroundOperationAbortButtonIsEnabled { get; set; }

        string BackgroundOperationText { get; set; }

        /// <summary>
        /// A double with no range fixed by this contract.
        /// </summary>
        double BackgroundOperationProgress { get; set; }

        bool OpenTagsProjectPossible { get; set; }

        bool OpenAttachmentAtSelection { get; set; }

        string AnnotationTextBeforeFirstChange { get; set; }

        string ImportPath { get; set; }

        string ExportPath { get; set; }

        WatiN.Core.Browser BrowserForJuris { get; set; }

        bool PreventValvariaDeleteAttachmentMessage { get; set; }

        /// <summary>
        /// Licensed and the License text properties are all settable independently of
        /// SetLicenseFlags and InstallLicenseFile, so nothing here keeps them in step.
        /// </summary>
        bool Licensed { get; set; }

        bool LicenseLockedByHardwareId { get; set; }

        string LicenseLicenseId { get; set; }

        string LicenseClientId { get; set; }

        string LicenseVersionNumberLimit { get; set; }

        string LicenseTypeText { get; set; }

        string LicenseeText { get; set; }

        string LicenseStatusRowText { get; set; }

        string LicenseStatusText { get; set; }

        string ProductEdition { get; set; }

        List<NFNode> DragStartNodes { get; set; }

        /// <summary>
        /// SoftwareUpdatesAllowed, LicenseInstallAllowed and LicenseFilename are get-only, unlike
        /// the other license members, so they cannot be set through this interface.
        /// </summary>
        bool SoftwareUpdatesAllowed { get; }

        bool LicenseInstallAllowed { get; }

        string LicenseFilename { get; }

        bool ShowMissingLicenseMessage { get; set; }

        int ExternalCommunicationPort { get; set; }

        /// <summary>
        /// TagConfigurationMap is keyed by Guid, while CurrentTagConfiguration and
        /// EmptyTagConfiguration are separate settable slots.
        /// </summary>
        Dictionary<System.Guid, NFTagConfiguration> TagConfigurationMap { get; set; }

        NFTagConfiguration CurrentTagConfiguration { get; set; }

        NFTagConfiguration EmptyTagConfiguration { get; set; }

        /// <summary>
        /// Takes the property name as a plain string, so a misspelt name still compiles; nameof
        /// keeps it in step with renames.
        /// </summary>
        void RaisePropertyChangedPublic(string PropertyName);

        void AsyncHandlerStarted();

        void AsyncHandlerFinished();

        /// <summary>
        /// TimeoutMilliseconds defaults to 0, and this contract leaves the meaning of 0 to the
        /// implementation.
        /// </summary>
        void WaitUntilAsyncHandlersFinished(int TimeoutMilliseconds = 0);

        /// <summary>
        /// SetUiDispatcher and GetUiDispatcher pass a WPF Dispatcher in and out; a Dispatcher is
        /// bound to the thread that created it, so work queued through its Invoke or BeginInvoke
        /// runs on that thread.
        /// </summary>
        void SetUiDispatcher(Dispatcher dispatcher);

        Dispatcher GetUiDispatcher();

        bool ModuleIsActive(string Name);

        /// <summary>
        /// Takes an edition text and a mode text.
        /// </summary>
        void SetLicenseFlags(string EditionText, string ModeText);

        void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height);

        string ShowFileDialogBox(string messageBoxText, string initalDirectory, string filter);

        NFMessageBoxResult ShowMessageBox(string messageBoxText, string caption, NFMessageBoxButton button, NFMessageBoxImage icon);

        /// <summary>
        /// Same as the overload above plus a defaultResult; both use the NF message-box enums
        /// rather than WPF's own MessageBox types.
        /// </summary>
        NFMessageBoxResult ShowMessageBox(string messageBoxText, string caption, NFMessageBoxButton button, NFMessageBoxImage icon, NFMessageBoxResult defaultResult);

        void ParseCmdLineParameters(string[] CmdLineArguments);

        /// <summary>
        /// Takes no arguments, so it can only act on state the implementation already holds, for
        /// example from an earlier ParseCmdLineParameters call.
        /// </summary>
        void ExecuteCmdLineParameters();

        /// <summary>
        /// ShowMessage defaults to false; the bool result carries the outcome.
        /// </summary>
        bool InstallLicenseFile(string Filename, bool ShowMessage = false);

        void FillFileTypeCache(string Folder);

        /// <summary>
        /// Force defaults to true for both file-type lookups, so callers must pass false explicitly
        /// to get the other behaviour.
        /// </summary>
        ImageSource GetFileTypeIconImage(string Extension, bool Force = true);

        string GetFileTypeString(string Extension, bool Force = true);

        bool ValidInternalViewerFileType(string Extension);

        IList<NFFileInfo> GetRecentFileData();

        void FindAndSelectNode(NFNode Node, bool OpenAttachment = false);

        /// <summary>
        /// Command defaults to an empty string, ProcessMustRun to false and Timeout to 10000.
        /// </summary>
        bool SendToPdfEditor(string Topic, string Command = "", bool ProcessMustRun = false, int Timeout = 10000);

        /// <summary>
        /// Every flag has a default, so a bare SaveCurrentAnnotation() call passes
        /// FullTextUpdateAndConcurrencyDialog true, UpdateListItemsList false and Force false.
        /// </summary>
        void SaveCurrentAnnotation(bool FullTextUpdateAndConcurrencyDialog = true, bool UpdateListItemsList = false,
            bool Force = false);

        /// <summary>
        /// SourceType, ReferenceDate, Title and MailTextRtf are ref parameters, so callers pass
        /// initialised variables and read them back afterwards; ReferenceDate is nullable, so it
        /// can come back without a date.
        /// </summary>
        string ExpandMailMessageFile(string Filename, ref string SourceType, ref System.Nullable<System.DateTime> ReferenceDate,
            ref string Title, ref string MailTextRtf);

        void ApplicationReady();

        /// <summary>
        /// out of band mode means that a project is edited from extern, without to check 
        /// the concurrency states.
        /// </summary>
        bool OutOfBandModeIsActive(System.Guid RepositoryGuid);

        NFStructureItemViewModel GetStructureItemViewModelByProjectGuid(System.Guid ProjectGuid);

        /* Project management */

        int CreateOpenProject(string RepositoryId, string ProjectId, string ExternalContextId,
            string ExternalContextString, string Name, bool SingleProjectMode, string ProjectTemplate,
            bool FilesInFilesystem, string FilesBasePath, string UserId, string GroupId, string UserName, string GroupName,
            bool ShowSharedProjects, out string NewProjectId, out string AccessStatus, out string OwnerId);

        /// <summary>
        /// Unlike the string-id overload above, which returns an int and reports NewProjectId,
        /// AccessStatus and OwnerId through out parameters, this Guid overload returns a bool, and
        /// every argument after RelationColumnCategiries has a default, all empty strings apart
        /// from FilesInFileSystem false.
        /// </summary>
        bool CreateOpenProject(System.Guid RepositoryGuid, System.Guid ProjectGuid, string ExternalContextId,
            string ExternalContextString,
            IEnumerable<string> RelationColumnNames, IEnumerable<string> RelationColumnCategiries,
            string ProjectName = "", bool FilesInFileSystem = false, string FilesBasePath = "",
            string NewOrSelectStructureNodeTitle = "", string ProjectTemplate = "",
            string ExternalGroupId = "", string ExternalUserId = "",
            string ExternalGroupName = "", string ExternalUserName = "",
            string ExternalCallingGroupId = "", string ExternalCallingUserId = "");

        bool CloseProject(System.Guid RepositoryGuid, System.Guid ProjectGuid, string ExternalProjectContext = "");

        /// <summary>
        /// Do all to delete the project and close it
        /// </summary>
        bool DeleteActiveProject();

        /// <summary>
        /// Returns an int like the string-id CreateOpenProject and takes every id as a string
        /// rather than a Guid.
        /// </summary>
        int ChangeProjectOwner(string RepositoryId, string ProjectId, string ExternalContextId,
            string ExternalContextString, string OldUserId, string OldGroupId, string NewUserId, string NewGroupId,
            string NewUserName, string NewGroupName);

        /// <summary>
        /// Everything but the bool comes back through out parameters, which C# requires the
        /// implementation to assign on every normal return path, including failure.
        /// </summary>
        bool GetSourceDataForAttachment(NFAttachment Attachment,
            out string EnginePostfix, out System.Guid RepositoryGuid, out string ProjectFilename,
            out System.Guid DocumentGuid, out NFDomainObjectType ParentNodeType, out System.Guid ParentNodeGuid);

        bool ActivateTagConfiguration(NFProject Project, bool MessagesAllowed = false);

        /// <summary>
        /// There are two overloads, by project Guid or by configuration instance; MessagesAllowed
        /// defaults to false in both and in ActivateTagConfiguration.
        /// </summary>
        bool RefreshTagConfiguration(System.Guid ProjectGuid, bool MessagesAllowed = false);

        bool RefreshTagConfiguration(NFTagConfiguration TagConfiguration, bool MessagesAllowed = false);

        /// <summary>
        /// FoundTagItem is passed by ref, so the method can hand a tag item back through the
        /// caller's variable.
        /// </summary>
        bool UpdateTagLists(System.Guid ProjectGuid, int NewTagColumnIndex, string NewTagText,
            ref NFTagItem FoundTagItem);

        void RefreshTagColumnsinUi();

        bool RefreshTextTemplateLists(string EnginePostfix, System.Guid RepositoryGuid, System.Guid ProjectGuid);

        /// <summary>
        /// Takes no arguments, unlike RefreshTextTemplateLists, so it can only use state the
        /// implementation already holds.
        /// </summary>
        bool GetTextTemplateLists();

        string GetCompleteExceptionText(System.Exception ex);
    }
}  
// interface

/*
 * Runs one import on a dedicated STA thread and then attaches what the import produced to a
 * repository. Each import source has its own provider, and that provider parses the input into
 * either a new project or a structure node. Initialize must run before Import: it stores the
 * repository and creates the cancellation source that ImportDoWork and every provider read.
 * ImportDoWork picks a placement from the flags on the import definition, which can be a new
 * project, under a target project or node, beside a node, or in place of a node. It saves the
 * result through the repository service and, if the project is already open, updates the loaded
 * tree. Import blocks until the worker finishes and returns the result it stored in the shared
 * _Result field.
 */
namespace Elvobex.Presentation.WPF.Module.ExportImport {
    using System;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Composition;
    using Microsoft.Practices.Prism;
    using Microsoft.Practices.Prism.Events;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Practices.EnterpriseLibrary.Logging;
    using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
    using Elvobex.Common;
    using Elvobex.Client.Core;
    using Elvobex.Client.Core.Configurations;
    using Elvobex.Presentation.WPF.Infrastructure;
    using Elvobex.Tools;



    /// <summary>
    /// MEF exports one shared instance per container, so _CancelSource, _Result and the providers
    /// are common to every caller of Import and Cancel.
    /// </summary>
    [Serializable()]
    [Export(typeof(INFImportManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class NFImportManager : NFController, INFImportManager {

        // --------------------------------------------------------------------------------------------------
        // Fields

        private Boolean _Disposed;
        
        /// <summary>
        /// Created in Initialize and never replaced elsewhere. After Cancel it stays cancelled, so
        /// any later import whose provider returns will throw at the token check and report Aborted
        /// until Initialize runs again.
        /// </summary>
        private CancellationTokenSource _CancelSource;

        /// <summary>
        /// Maps each import source to its provider. Filled once in the constructor and read-only
        /// afterwards; a source with no entry makes ImportDoWork skip all work.
        /// </summary>
        private readonly IDictionary<NFImportSource, INFImportProvider> _Providers;
        
        /// <summary>
        /// Set by Initialize and passed to the full-text index update. It is null until Initialize
        /// has run.
        /// </summary>
        private NFRepository _Repository;
        private BackgroundWorker _Worker;
        /// <summary>
        /// Written by the worker thread in ImportDoWork and read by Import after Join. This one
        /// field carries the outcome between the two threads.
        /// </summary>
        private NFImportResult _Result;


        // --------------------------------------------------------------------------------------------------
        // Constructors

        public NFImportManager() {
            // Resolved through the service locator rather than a MEF import, so it is already
            // available while the constructor builds the providers.
            this.RichTextManager = ServiceLocator.Current.GetInstance<INFRichTextManager>();
            // Each provider receives this manager, which gives it access to the manager's
            // services. The four entries are the only sources ImportDoWork can handle.
            this._Providers = new Dictionary<NFImportSource, INFImportProvider> {
                { NFImportSource.Nfx, new NFNfxImportProvider(this) },
                { NFImportSource.Docx, new NFDocxImportProvider(this) },
                { NFImportSource.FileSystem, new NFFileSystemImportProvider(this) },
                { NFImportSource.Ici, new NFIciImportProvider(this) },
            };
        }


        // --------------------------------------------------------------------------------------------------
        // Destructors

        protected override void Dispose(Boolean disposing) {
            // Event unsubscription happens only on an explicit Dispose call, and only the first
            // time. Finalizer-driven calls and repeated calls skip it.
            if (!this._Disposed) {
                if (disposing) {
                    this.UnsubscribeFromEvents();
                }
            }
            this._Disposed = true;
            // The base dispose runs on every call, whether or not this instance was already
            // disposed.
            base.Dispose(disposing);
        }


        // --------------------------------------------------------------------------------------------------
        // Properties Public

        public INFRichTextManager RichTextManager { get; set; }

        /// <summary>
        /// The four imported properties are set by MEF composition after construction. Initialize
        /// and Import use TraceManager and CommonInfrastructureService, so the instance must be
        /// composed before either is called.
        /// </summary>
        [Import()]
        public ExceptionManager ExceptionManager { get; set; }

        [Import()]
        public TraceManager TraceManager { get; set; }

        [Import()]
        public LogWriter LogWriter { get; set; }

        [Import()]
        public INFCommonInfrastructureService CommonInfrastructureService { get; set; }

        // --------------------------------------------------------------------------------------------------
        // Properties 

        public NFRepository Repository {
            // Returns the repository handed to Initialize, or null before that.
            get { return this._Repository; }
        }


        // --------------------------------------------------------------------------------------------------
        // Methods

        private void ImportDoWork(NFImportDefinition ImportDefinition) {

            // Seeds a result that carries the source and the definition, so an unknown source
            // still returns them. A successful provider call replaces this object with the
            // provider's own result.
            this._Result = new NFImportResult {
                SourceUri = ImportDefinition.SourceUri,
                ImportDefinition = ImportDefinition,
            };

            try {
                // Only the four registered sources do any work. For any other source the placement
                // logic is skipped, and only the target clearing below runs.
                if (this._Providers.ContainsKey(ImportDefinition.ImportSource)) {

                    NFProject _ImportedProject;
                    NFStructureNode _ImportedStructureNode;
                    // The provider parses the input and returns either a project or a single
                    // structure node through the out parameters. Either one can be null.
                    this._Result = this._Providers[ImportDefinition.ImportSource].Execute(ImportDefinition, out _ImportedProject, out _ImportedStructureNode);

                    // Cancellation is checked only after the provider returns. If Cancel was
                    // called, this throws OperationCanceledException, and the catch turns that
                    // into Aborted.
                    CancellationToken _CancelToken = this._CancelSource.Token;
                    _CancelToken.ThrowIfCancellationRequested();

                    // Placement and saving happen only when the provider reported Ok. Any other
                    // provider code is returned as it stands.
                    if (this._Result.ResultCode == NFImportResultCode.Ok) {

                        // At least one output object must exist, otherwise nothing is persisted
                        // and no protocol lines are published.
                        if ((_ImportedProject != null) || (_ImportedStructureNode != null)) {
                            // Publishes a time-stamped protocol line before persisting. A matching
                            // line is published after the repositories are reopened.
                            this.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000046);

                            // When both outputs are present, the project takes precedence as the
                            // recorded import root.
                            if (_ImportedProject != null) {
                                this._Result.ImportRootType = NFDomainObjectType.Project;
                                this._Result.ImportRootGuid = _ImportedProject.Id;
                            }
                            else if (_ImportedStructureNode != null) {
                                this._Result.ImportRootType = NFDomainObjectType.StructureNode;
                                this._Result.ImportRootGuid = _ImportedStructureNode.Id;
                            }
                            // Resets the code to Error after the root was recorded, so only a save
                            // that succeeds below sets it back to Ok. For example,
                            // CreateNewProject with no imported project matches no branch and
                            // stays Error.
                            this._Result.ResultCode = NFImportResultCode.Error;

                            // Owner of the imported content, used for the full-text index update.
                            // It remains Guid.Empty when no placement branch matches.
                            Guid _OwnerGuid = Guid.Empty;
                            /* Immer neues Projekt anlegen. */
                            if (ImportDefinition.CreateNewProject && (_ImportedProject != null)) {
                                _OwnerGuid = _ImportedProject.Id;
                                // Out-of-band settings are copied onto the new project only when
                                // SetOutOfBandMode is requested and the ESTA_ANY integration flag
                                // is off.
                                if (!NFIntegrationContext.ESTA_ANY && ImportDefinition.SetOutOfBandMode) {
                                    _ImportedProject.OutOfBandModeControl = true;
                                    _ImportedProject.OutOfBandMode = ImportDefinition.OutOfBandMode;
                                }

                                // The whole project is saved as a new project. The boolean result
                                // maps directly to Ok or Error.
                                if (base.DocumentService.SaveProjectByUploadFile(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedProject)) {
                                    this._Result.ResultCode = NFImportResultCode.Ok;
                                }
                                else {
                                    this._Result.ResultCode = NFImportResultCode.Error;
                                }
                            }

                            /* Immer in ein existierendes Projekt importieren. */
                            else if (!ImportDefinition.CreateNewProject) {
                                // Here an imported project is not kept as a project. Its root
                                // nodes are moved into the target project or under the target
                                // node.
                                if (_ImportedProject != null) {
                                    if (ImportDefinition.TargetProject != null) {
                                        _OwnerGuid = ImportDefinition.TargetProject.Id;
                                        // ResultCode is overwritten on each pass, so it reflects
                                        // only the last root node. With three roots where the
                                        // second fails and the third saves, the result is Ok. With
                                        // no roots, it stays Error.
                                        foreach (NFStructureNode _RootNode in _ImportedProject.RootNodes) {
                                            // Each moved root gets SortIndex 0 before it is
                                            // attached to its new owner and saved.
                                            _RootNode.SortIndex = 0;
                                            ImportDefinition.TargetProject.AddRootNode(_RootNode, -1);
                                            if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _RootNode, true, null, false, false) == NFSaveResult.Success) {

                                                // The in-memory tree is refreshed only when the
                                                // target project is already loaded. Otherwise the
                                                // saved node appears when the project is loaded
                                                // later.
                                                if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetProject.Id)) {
                                                    var _DomainManager = this.ProjectTreeManager;
                                                    var _ProjectId = ImportDefinition.TargetProject.Id;
                                                    var _RepositoryId = ImportDefinition.TargetProject.MyRepositoryId;
                                                    var _EnginePostfix = ImportDefinition.TargetProject.MyEnginePostfix;
                                                    var _Configuration = default(LoadConfiguration);
                                                    var _CancellationToken = default(CancellationToken);
                                                    // GetProject is called with a default load
                                                    // configuration and a default token, so this refresh
                                                    // cannot be cancelled through _CancelSource.
                                                    _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_RootNode);
                                                }
                                                this._Result.ResultCode = NFImportResultCode.Ok;
                                            }
                                            else {
                                                this._Result.ResultCode = NFImportResultCode.Error;
                                            }
                                        }
                                    }
                                    else if (ImportDefinition.TargetStructureNode != null) {
                                        // For a node target, the owner is the node's project,
                                        // taken from MyProjectId.
                                        _OwnerGuid = ImportDefinition.TargetStructureNode.MyProjectId;
                                        foreach (NFStructureNode _RootNode in _ImportedProject.RootNodes) {
                                            _RootNode.SortIndex = 0;
                                            ImportDefinition.TargetStructureNode.AddChild(_RootNode, -1);
                                            if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _RootNode, true, null, false, false) == NFSaveResult.Success) {

                                                if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.MyProjectId)) {
                                                    var _DomainManager = this.ProjectTreeManager;
                                                    var _ProjectId = ImportDefinition.TargetStructureNode.MyProjectId;
                                                    var _RepositoryId = ImportDefinition.TargetStructureNode.MyRepositoryId;
                                                    var _EnginePostfix = ImportDefinition.TargetStructureNode.MyEnginePostfix;
                                                    var _Configuration = default(LoadConfiguration);
                                                    var _CancellationToken = default(CancellationToken);
                                                    _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_RootNode);
                                                }
                                                this._Result.ResultCode = NFImportResultCode.Ok;
                                            }
                                            else {
                                                this._Result.ResultCode = NFImportResultCode.Error;
                                            }
                                        }
                                    }
                                }
                                else {
                                    // The imported node goes under the target. A target project
                                    // takes precedence over a target node, and a set AsChild flag
                                    // with neither target matches nothing and leaves Error.
                                    if (ImportDefinition.AsChild || (ImportDefinition.TargetProject != null)) {
                                        if (ImportDefinition.TargetProject != null) {
                                            _OwnerGuid = ImportDefinition.TargetProject.Id;
                                            // From here on the imported node is known to be
                                            // non-null, because the outer check requires one
                                            // output and the imported project is null in this
                                            // branch.
                                            _ImportedStructureNode.SortIndex = 0;
                                            ImportDefinition.TargetProject.AddRootNode(_ImportedStructureNode, -1);
                                            if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedStructureNode, true, null, false, false) == NFSaveResult.Success) {

                                                if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetProject.Id)) {
                                                    var _DomainManager = this.ProjectTreeManager;
                                                    var _ProjectId = ImportDefinition.TargetProject.Id;
                                                    var _RepositoryId = ImportDefinition.TargetProject.MyRepositoryId;
                                                    var _EnginePostfix = ImportDefinition.TargetProject.MyEnginePostfix;
                                                    var _Configuration = default(LoadConfiguration);
                                                    var _CancellationToken = default(CancellationToken);
                                                    _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_ImportedStructureNode);
                                                }
                                                this._Result.ResultCode = NFImportResultCode.Ok;
                                            }
                                            else {
                                                this._Result.ResultCode = NFImportResultCode.Error;
                                            }
                                        }
                                        else if (ImportDefinition.TargetStructureNode != null) {
                                            _OwnerGuid = ImportDefinition.TargetStructureNode.MyProjectId;
                                            _ImportedStructureNode.SortIndex = 0;
                                            ImportDefinition.TargetStructureNode.AddChild(_ImportedStructureNode, -1);
                                            if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedStructureNode, true, null, false, false) == NFSaveResult.Success) {

                                                if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.MyProjectId)) {
                                                    var _DomainManager = this.ProjectTreeManager;
                                                    var _ProjectId = ImportDefinition.TargetStructureNode.MyProjectId;
                                                    var _RepositoryId = ImportDefinition.TargetStructureNode.MyRepositoryId;
                                                    var _EnginePostfix = ImportDefinition.TargetStructureNode.MyEnginePostfix;
                                                    var _Configuration = default(LoadConfiguration);
                                                    var _CancellationToken = default(CancellationToken);
                                                    _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_ImportedStructureNode);
                                                }
                                                this._Result.ResultCode = NFImportResultCode.Ok;
                                            }
                                            else {
                                                this._Result.ResultCode = NFImportResultCode.Error;
                                            }
                                        }
                                    }
                                    else if (ImportDefinition.AsSibbling) {
                                        // Sibling placement needs a target node. Without one,
                                        // nothing is saved and the result stays Error.
                                        if (ImportDefinition.TargetStructureNode != null) {
                                            // A node that belongs directly to a project is a root
                                            // node, so its sibling becomes another root of that
                                            // project. Otherwise the new node is added under the
                                            // target's parent.
                                            if (ImportDefinition.TargetStructureNode.Project != null) {
                                                _OwnerGuid = ImportDefinition.TargetStructureNode.Project.Id;
                                                _ImportedStructureNode.SortIndex = 0;
                                                ImportDefinition.TargetStructureNode.Project.AddRootNode(_ImportedStructureNode, -1);
                                                if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedStructureNode, true, null, false, false) == NFSaveResult.Success) {

                                                    if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.MyProjectId)) {
                                                        var _DomainManager = this.ProjectTreeManager;
                                                        var _ProjectId = ImportDefinition.TargetStructureNode.MyProjectId;
                                                        var _RepositoryId = ImportDefinition.TargetStructureNode.MyRepositoryId;
                                                        var _EnginePostfix = ImportDefinition.TargetStructureNode.MyEnginePostfix;
                                                        var _Configuration = default(LoadConfiguration);
                                                        var _CancellationToken = default(CancellationToken);
                                                        _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_ImportedStructureNode);
                                                    }
                                                    this._Result.ResultCode = NFImportResultCode.Ok;
                                                }
                                                else {
                                                    this._Result.ResultCode = NFImportResultCode.Error;
                                                }
                                            }
                                            else if (ImportDefinition.TargetStructureNode.StructureNodeParent != null) {
                                                // The owner comes from the parent node's project id,
                                                // so index updates go to the same project as
                                                // root-level siblings.
                                                _OwnerGuid = ImportDefinition.TargetStructureNode.StructureNodeParent.MyProjectId;
                                                _ImportedStructureNode.SortIndex = 0;
                                                ImportDefinition.TargetStructureNode.StructureNodeParent.AddChild(_ImportedStructureNode, -1);
                                                if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedStructureNode, true, null, false, false) == NFSaveResult.Success) {

                                                    if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.MyProjectId)) {
                                                        var _DomainManager = this.ProjectTreeManager;
                                                        var _ProjectId = ImportDefinition.TargetStructureNode.MyProjectId;
                                                        var _RepositoryId = ImportDefinition.TargetStructureNode.MyRepositoryId;
                                                        var _EnginePostfix = ImportDefinition.TargetStructureNode.MyEnginePostfix;
                                                        var _Configuration = default(LoadConfiguration);
                                                        var _CancellationToken = default(CancellationToken);
                                                        _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_ImportedStructureNode);
                                                    }
                                                    this._Result.ResultCode = NFImportResultCode.Ok;
                                                }
                                                else {
                                                    this._Result.ResultCode = NFImportResultCode.Error;
                                                }
                                            }
                                        }
                                    }
                                    else if (ImportDefinition.ReplaceTargetParent && (ImportDefinition.TargetStructureNode != null)) {
                                        // Replacement removes the target node and puts the
                                        // imported node in the same place: among the project's
                                        // roots or under the target's parent.
                                        if ((ImportDefinition.TargetStructureNode.Project != null)) {
                                            _OwnerGuid = ImportDefinition.TargetStructureNode.Project.Id;
                                            // The target is deleted from the repository before
                                            // anything is saved. If the delete fails, the imported
                                            // node is not attached and the result stays Error.
                                            if (base.RepositoryService.DeleteStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.Id)) {
                                                // The imported node takes over the deleted node's
                                                // SortIndex. For example, a target at index 4 is
                                                // replaced by a node with index 4.
                                                _ImportedStructureNode.SortIndex = ImportDefinition.TargetStructureNode.SortIndex;
                                                ImportDefinition.TargetStructureNode.Project.AddRootNode(_ImportedStructureNode, -1);
                                                if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedStructureNode, true, null, false, false) == NFSaveResult.Success) {

                                                    if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.MyProjectId)) {
                                                        var _DomainManager = this.ProjectTreeManager;
                                                        var _ProjectId = ImportDefinition.TargetStructureNode.MyProjectId;
                                                        var _RepositoryId = ImportDefinition.TargetStructureNode.MyRepositoryId;
                                                        var _EnginePostfix = ImportDefinition.TargetStructureNode.MyEnginePostfix;
                                                        var _Configuration = default(LoadConfiguration);
                                                        var _CancellationToken = default(CancellationToken);
                                                        _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_ImportedStructureNode);
                                                    }
                                                    this._Result.ResultCode = NFImportResultCode.Ok;
                                                }
                                                else {
                                                    this._Result.ResultCode = NFImportResultCode.Error;
                                                }
                                            }
                                        }
                                        else if (ImportDefinition.TargetStructureNode.StructureNodeParent != null) {
                                            _OwnerGuid = ImportDefinition.TargetStructureNode.StructureNodeParent.MyProjectId;
                                            if (base.RepositoryService.DeleteStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.Id)) {
                                                _ImportedStructureNode.SortIndex = ImportDefinition.TargetStructureNode.SortIndex;
                                                ImportDefinition.TargetStructureNode.StructureNodeParent.AddChild(_ImportedStructureNode, -1);
                                                if (base.RepositoryService.SaveStructureNode(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, _ImportedStructureNode, true, null, false, false) == NFSaveResult.Success) {

                                                    if (this.ProjectTreeManager.IsProjectLoaded(ImportDefinition.RepositoryGuid, ImportDefinition.TargetStructureNode.MyProjectId)) {
                                                        var _DomainManager = this.ProjectTreeManager;
                                                        var _ProjectId = ImportDefinition.TargetStructureNode.MyProjectId;
                                                        var _RepositoryId = ImportDefinition.TargetStructureNode.MyRepositoryId;
                                                        var _EnginePostfix = ImportDefinition.TargetStructureNode.MyEnginePostfix;
                                                        var _Configuration = default(LoadConfiguration);
                                                        var _CancellationToken = default(CancellationToken);
                                                        _DomainManager.GetProject(_ProjectId, _RepositoryId, _EnginePostfix, _Configuration, _CancellationToken).EnsureNode(_ImportedStructureNode);
                                                    }
                                                    this._Result.ResultCode = NFImportResultCode.Ok;
                                                }
                                                else {
                                                    this._Result.ResultCode = NFImportResultCode.Error;
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Reopens the repositories after every placement attempt, whether or
                            // not a save succeeded.
                            base.RepositoryService.ReOpenSqlCeRepositories(ImportDefinition.EnginePostfix, false);
                            this.EventAggregator.GetEvent<NFProtocolLineWithDateTimeStampEvent>().Publish(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000047);

                            // The index update uses _OwnerGuid, which is the new project's id, the
                            // target project's id, or the target node's project id, depending on
                            // the branch that ran.
                            if (ImportDefinition.CreateFulltextSearchIndex) {
                                base.FulltextSearchService.UpdateIndexForProject(ImportDefinition.EnginePostfix, this._Repository, _OwnerGuid, true, true);
                            }
                        }
                    }
                }
                // Clears the target references on the definition handed back in the result, so the
                // result does not keep those domain objects. The catch path does not clear them.
                ImportDefinition.TargetProject = null;
                ImportDefinition.TargetStructureNode = null;
                this._Result.ImportDefinition = ImportDefinition;
            }
            catch (Exception _Exception) {
                this._Result.ImportDefinition = ImportDefinition;
                // OperationCanceledException comes from the token check above, or from a provider
                // that observes the same token. It is reported as Aborted without an error
                // message.
                if (_Exception is OperationCanceledException) {
                    this._Result.ResultCode = NFImportResultCode.Aborted;
                }
                else {
                    // Any other exception becomes Error with a formatted message, and the result
                    // still carries the definition.
                    this._Result.ResultCode = NFImportResultCode.Error;
                    this._Result.ErrorMessage = NFDebugTools.GetExceptionMessage(_Exception, true, true, true, -1);
                }
            }
            finally {
                // Forces a full garbage collection after every import, whether it succeeded,
                // failed or was aborted.
                GC.Collect();
            }
        }

        public override string ToString() {
            return base.ToString();
        }

        // --------------------------------------------------------------------------------------------------
        // Methods INFImportManager

        public void Initialize(NFRepository Repository, BackgroundWorker Worker) {
            // Every provider receives the same token, so one Cancel call reaches whichever
            // provider is running as well as the check in ImportDoWork.
            using (this.TraceManager.StartTrace(this.CommonInfrastructureService.TraceCategory)) {
                this._Repository = Repository;
                this._Worker = Worker;

                // Each Initialize call creates a fresh source, which clears an earlier
                // cancellation for the imports that follow.
                this._CancelSource = new CancellationTokenSource();
                foreach (KeyValuePair<NFImportSource, INFImportProvider> _KeyValuePair in this._Providers) {
                    _KeyValuePair.Value.CancelToken = this._CancelSource.Token;
                }
            }
        }

        public NFImportResult Import(NFImportDefinition ImportDefinition) {
            using (this.TraceManager.StartTrace(this.CommonInfrastructureService.TraceCategory)) {
                try {
                    // The import runs on its own thread while the caller waits. ImportDoWork
                    // catches its own exceptions, so failures reach the caller only through
                    // _Result.
                    var _ImportThread = new Thread(() => { this.ImportDoWork(ImportDefinition); });
                    // The apartment state has to be set before Start, because a thread that has
                    // started cannot change it.
                    _ImportThread.SetApartmentState(ApartmentState.STA);

                    _ImportThread.Start();
                    // Blocks the calling thread until the worker ends or twelve hours pass,
                    // whichever comes first.
                    _ImportThread.Join(TimeSpan.FromHours(12));

                    // Returns the shared field that ImportDoWork wrote on the worker thread.
                    return this._Result;
                }
                catch (Exception _Exception) {
                    // Covers failures while creating or starting the thread. In that case the
                    // message uses a depth argument of 4 instead of the -1 used in ImportDoWork.
                    this._Result.ResultCode = NFImportResultCode.Error;
                    this._Result.ErrorMessage = NFDebugTools.GetExceptionMessage(_Exception, true, true, true, 4);
                    return this._Result;
                }
            }
        }

        /// <summary>
        /// Signals the token shared with the providers. It does nothing before Initialize has
        /// created the source.
        /// </summary>
        public void Cancel() {
            if (this._CancelSource != null) {
                this._CancelSource.Cancel();
            }
        }
    }
}

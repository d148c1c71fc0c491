/*
 * Coordinates the lifecycle of open projects in the WPF shell, reacting to aggregator events to
 * create, open, activate, close and delete projects while keeping a view-model-to-pane map in step
 * with the document group. Opening a project exports a new view from the MEF container and
 * registers it. InitializePhase1 then runs on a background worker, and the completion handler runs
 * InitializePhase2, shows the pane, publishes events and finally releases
 * ProjectNewOpenWaitHandle. Per-project sync-group membership lives in SyncCopyMap: on open it is
 * read from the project's "$NF_SyncGroupInfo" tags or rebuilt from the repository, and for
 * writable projects it is written back to those tags when the pane closes. Helpers search node
 * trees, copy edits onto sync copies and generate populated test projects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Common;
using Elvobex.Client.Core;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.IoCContainer;
using Telerik.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using System.Windows.Threading;
using System.ComponentModel;
using Elvobex.Tools;
using System.IO;
using System.Diagnostics;
using ZetaLongPaths;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition.Hosting;

namespace Elvobex.Presentation.WPF.Module.Structures
{
//---------------------------------------------------------------
// Class NFProjectController
//---------------------------------------------------------------
    /// <summary>
    /// MEF component: Steuert Aktionen mit Projekten
    /// </summary>
    [Export(typeof(INFProjectController))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFProjectController : NFController, INFProjectController
    {
        //---------------------------------------------------------------
        #region Datenelemente / Konstruktor
        //---------------------------------------------------------------
        private readonly Dictionary<NFStructureItemViewModel, Lazy<INFProjectStructureView>> _DocumentPanes = new Dictionary<NFStructureItemViewModel, Lazy<INFProjectStructureView>>();
        /// <summary>
        /// Guards Dispose so that event unsubscription runs at most once; later calls skip it but
        /// still reach base.Dispose.
        /// </summary>
        private bool _Disposed = false;
        /// <summary>
        /// Last project whose activation was published. PaneActivated compares against it by
        /// reference, so activating the same pane again does not raise NFProjectActivatedEvent a
        /// second time. It is reset to null when the last pane closes.
        /// </summary>
        private NFStructureItemViewModel _LastActivatedStructureItemViewModel = null;
        /// <summary>
        /// Callback for a load that goes through the worker; RunWorkerCompleted invokes and clears
        /// it after the busy indicator is switched off. When the project is already open,
        /// OpenAndSelectProject runs the callback at once and never stores it.
        /// </summary>
        private Action _OpenProjectCallBackAction = null;
        /// <summary>
        /// View model of the pane currently being loaded. It is set before RunWorkerAsync and read
        /// by both DoWork (phase 1) and RunWorkerCompleted (phase 2), so only one load may run at a
        /// time; OpenAndSelectProject returns early while the worker is busy.
        /// </summary>
        private INFProjectStructureViewModel _OpenProjectStructureViewModel = null;
        /// <summary>
        /// Used only while generating a test project. The key is a sync group id; the value is null
        /// for a still free group, or a pair of the document the group is bound to and the list
        /// item ids in it. CreateTestProject fills it with SyncGroupCount free groups before
        /// generation and turns the used ones into tags afterwards.
        /// </summary>
        private readonly Dictionary<Guid, Tuple<Guid, List<Guid>>> _SyncCopiesMap = new Dictionary<Guid, Tuple<Guid, List<Guid>>>();
        /// <summary>
        /// Created on the first worker-based load and reused afterwards, so the DoWork, completion
        /// and progress handlers are attached only once.
        /// </summary>
        private BackgroundWorker _OpenProjectWorker = null;
        /// <summary>
        /// Snapshot of the active tree's selected nodes, taken when the attachment dialog opens and
        /// replayed and cleared when it closes.
        /// </summary>
        private List<NFTreeNodeViewModel> _SelectedNodesBeforeAttachmentDialog = null;
        /// <summary>
        /// Repository tree manager resolved in the constructor; OpenProject and OpenProjectAsFile
        /// load their project managers through it.
        /// </summary>
        private IRepositoryManager _ProjectTreeManager = null;

        /// <summary>
        /// Konstruktor
        /// </summary>
        public NFProjectController()
            : base()
        {
            // Resolved from the SimpleInjector container at construction; the MEF-imported
            // properties are only assigned after the constructor has returned.
            _ProjectTreeManager = SimpleInjectorContainerHelper.Container.GetInstance<IRepositoryManager>();

            // Both sync maps start empty. Entries are keyed by the structure item view model of an
            // open project and are added when a project opens or a sync group is first created.
            SyncCopyMap = new Dictionary<NFStructureItemViewModel, Dictionary<Guid, List<Guid>>>();

            LastSyncPartnerGuidMap = new Dictionary<NFStructureItemViewModel, Dictionary<Guid, Guid>>();

            CreateOpenUserProjectUserInfos = new List<NFUserProjectInfo>();

            // Subscribing in the constructor means the single shared instance
            // (CreationPolicy.Shared) handles project events from the moment MEF creates it until
            // Dispose unsubscribes.
            SubscribeToEvents();
        }

        /// <summary>
        /// Destruktor
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // UnsubscribeFromEvents runs only on the first Dispose call with disposing true;
            // _Disposed is set even for a finalizer-style call, so a later explicit Dispose would
            // not unsubscribe.
            if (!_Disposed)
            {
                if (disposing)
                    UnsubscribeFromEvents();
            }

            _Disposed = true;

            base.Dispose(disposing);
        }
        #endregion
        //---------------------------------------------------------------
        #region Öffentliche Eigenschaften
        //---------------------------------------------------------------
        public Dictionary<NFStructureItemViewModel, Dictionary<Guid/*NodeSyncGroup*/, List<Guid>/*NodeInfo*/>> SyncCopyMap
        {
            // Per open project, maps each sync group id to the ids of the nodes that are copies of
            // one another. It is filled from the "$NF_SyncGroupInfo" tags or from the repository
            // when the project opens, maintained by AddToSyncCopyMap and RemoveFromSyncCopyMap,
            // and written back to tags and removed when the pane closes.
            get;
            set;
        }

        /// <summary>
        /// Per open project, maps a dissolved sync group id to the single node left when
        /// RemoveFromSyncCopyMap shrank the group to one member; GetLastSyncPartnerGuid reads it
        /// back. Entries are overwritten but not removed anywhere in this class.
        /// </summary>
        public Dictionary<NFStructureItemViewModel, Dictionary<Guid/*NodeSyncGroup*/, Guid>/*NodeInfo*/> LastSyncPartnerGuidMap
        {
            get;
            set;
        }

        public string EipContextMyUserId
        {
            get;
            set;
        }
        #endregion
        //---------------------------------------------------------------
        #region Importierte Eigenschaften
        //---------------------------------------------------------------
        /// <summary>
        /// Projektfenstergruppe
        /// </summary>
        [Import]
        public RadPaneGroup MdiDocumentGroup
        {
            // Document group that RunWorkerCompleted adds each newly loaded project pane to.
            get;
            set;
        }

        [Import]
        public CompositionContainer MefContainer
        {
            // Supplies a fresh INFProjectStructureView through GetExport for each opened project
            // and receives ReleaseExport when that project's pane closes.
            get;
            set;
        }

        [Import]
        public INFAttachmentController AttachmentController
        {
            get;
            set;
        }
        #endregion
        //---------------------------------------------------------------
        #region Neuer Strukturpunkt
        //---------------------------------------------------------------
        public bool NewNodeCanInheritRelationColumns
        {
            get;
            set;
        }

        public bool NewNodeCategorySelectionEnabled
        {
            get;
            set;
        }

        public bool NewNodeAsSubNode
        {
            get;
            set;
        }

        public bool NewNodeOk
        {
            get;
            set;
        }

        public string NewNodeWindowTitle
        {
            get;
            set;
        }

        public string NewNodeTitle
        {
            get;
            set;
        }

        public bool NewNodeInheritsRelationColumns
        {
            get;
            set;
        }

        public string NewNodeCategory
        {
            get;
            set;
        }

        public int NewNodeCount
        {
            get;
            set;
        }
        #endregion
        //---------------------------------------------------------------
        #region Projekt erstellen/öffnen
        //---------------------------------------------------------------
        public bool CreateOpenUserProjectCreate
        {
            get;
            set;
        }

        public bool CreateOpenUserProjectOpen
        {
            get;
            set;
        }

        public string CreateOpenUserProjectExternalProjectContext
        {
            get;
            set;
        }

        public string CreateOpenUserProjectProjectName
        {
            get;
            set;
        }

        public string CreateOpenUserProjectMyUserId
        {
            get;
            set;
        }

        public string CreateOpenUserProjectSelectedUserId
        {
            get;
            set;
        }

        public List<NFUserProjectInfo> CreateOpenUserProjectUserInfos
        {
            get;
            set;
        }
        #endregion
        //---------------------------------------------------------------
        #region Projekt selektieren
        //---------------------------------------------------------------
        public string SelectOwnedProjectTitle
        {
            get;
            set;
        }

        public Guid SelectOwnedProjectSelectedProjectId
        {
            get;
            set;
        }
        #endregion
        //---------------------------------------------------------------
        #region Tag-Definitionen auswählen
        //---------------------------------------------------------------
        public bool SelectTagDefinitionsOk
        {
            get;
            set;
        }

        public NFTagDefinitionsSetting SelectTagDefinitionsSetting
        {
            get;
            set;
        }

        public NFStructureItemViewModel SelectTagDefinitionsStructureItem
        {
            get;
            set;
        }

        public string SelectTagDefinitionsProjectFilename
        {
            get;
            set;
        }
        #endregion
        //---------------------------------------------------------------
        #region Methoden
        //---------------------------------------------------------------
        /// <summary>
        /// Setzt ein Projekt zurück
        /// </summary>
        private void ResetProject(NFProject Project)
        {
            // Clears the in-memory node tree and flags the project Modified. CloseProject,
            // CloseAllProjects and PanesClosed all end a project this way.
            Project.RootNodes.Clear();

            Project.State = NFEntityState.Modified;
        }

        private void OpenProjectWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. The argument is the structure item passed to
            // RunWorkerAsync; any other argument leaves e.Result null, so the completion handler
            // skips the display steps.
            if ((e.Argument != null) && (e.Argument is NFStructureItemViewModel))
            {
                // InitializePhase1 takes the item by ref and may replace it, so everything after
                // it, including the SyncCopyMap key and e.Result, uses the possibly new instance.
                // A null return ends the work with no result; RunWorkerCompleted then only clears
                // the busy state, runs the callback and releases the wait handle.
                NFStructureItemViewModel StructureItemViewModel = e.Argument as NFStructureItemViewModel;

                // Phase 1
                if (_OpenProjectStructureViewModel.InitializePhase1(ref StructureItemViewModel) == null)
                    return;

                // ProjectSyncCopyMap erstellen
                try
                {
                    // The map is built only once per view model; a project already present in
                    // SyncCopyMap keeps its current entry.
                    if (!SyncCopyMap.ContainsKey(StructureItemViewModel))
                    {
                        // Any tag named "$NF_SyncGroupInfo" (compared case-insensitively),
                        // including the marker tag that carries no group, means the project
                        // already stores its groups. Without such a tag the map is rebuilt from
                        // the repository, but only for writable projects; a read-only project then
                        // gets no SyncCopyMap entry.
                        if (StructureItemViewModel.Project.Tags.FirstOrDefault(
                                n => n.Name.Equals("$NF_SyncGroupInfo", StringComparison.InvariantCultureIgnoreCase)) == null)
                        {
                            if (!StructureItemViewModel.IsReadOnly)
                            {
                                RecreateSyncCopyInfos(StructureItemViewModel);
                            }
                        }
                        else
                        {
                            // Each group tag holds the group id in ValueGuid and its member ids,
                            // comma-separated, in ValueString. Example: ValueGuid G with
                            // ValueString "A,,B,x" gives Map[G] = [A, B], because the empty entry
                            // is dropped by RemoveEmptyEntries and "x" fails TryParse. Tags with
                            // an empty ValueGuid are skipped, and for a second tag with the same G
                            // the first tag wins.
                            Dictionary<Guid, List<Guid>> Map = new Dictionary<Guid, List<Guid>>();
                            foreach (NFTag Tag in StructureItemViewModel.Project.Tags.Where(
                                                    n => n.Name.Equals("$NF_SyncGroupInfo", StringComparison.InvariantCultureIgnoreCase) &&
                                                         (n.ValueGuid != Guid.Empty)))
                            {
                                if (!Map.ContainsKey(Tag.ValueGuid))
                                {
                                    List<Guid> NodeList = new List<Guid>();
                                    foreach (string NodeGuidString in Tag.ValueString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                                    {
                                        Guid NodeGuid;
                                        if (Guid.TryParse(NodeGuidString, out NodeGuid))
                                            NodeList.Add(NodeGuid);
                                    }

                                    Map.Add(Tag.ValueGuid, NodeList);
                                }
                            }

                            SyncCopyMap.Add(StructureItemViewModel, Map);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures while building the map are logged to the protocol and swallowed, so
                    // the project still opens, possibly without a SyncCopyMap entry.
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format("EXCEPTION while creating and filling ProjectSyncCopyMap for project '{0}':\n", StructureItemViewModel.Project.Title));
                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(ex, true, true, true, -1));
                }


                // Changes the busy message before control returns to the UI thread for the display
                // phase.
                EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Publish(Strings.NFProjectController_OpenProjectWorker_DoWork_Anzeige_wird_konfiguriert___);

                e.Result = StructureItemViewModel;
            }
        }

        private void OpenProjectWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        private void OpenProjectWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // A DoWork exception arrives here as e.Error. The busy indicator is cleared, the full
            // exception text goes to the protocol, the user sees a generic error box and the wait
            // handle is released. The return skips the callback block, so
            // _OpenProjectCallBackAction keeps its value until the next load assigns it again.
            if (e.Error != null)
            {
                EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(false);

                string ExceptionText = String.Format(Strings.NFProjectController_OpenProjectWorker_RunWorkerCompleted_);

                ExceptionText += e.Error.ToString();

                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(ExceptionText);

                InfrastructureClientService.ShowMessageBox(String.Format(Strings.NFProjectController_OpenProjectWorker_RunWorkerCompleted_2, ""), Strings.NFProjectController_OpenProjectWorker_RunWorkerCompleted_Fehler, NFMessageBoxButton.OK, NFMessageBoxImage.Error);

                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
                return;
            }

            // Runs on the UI thread. The command manager learns of the project first,
            // InitializePhase2 completes the view model and the active-project references are set.
            // Only then is the pane added and selected and the events published, so their handlers
            // find a fully set-up active project.
            if ((e.Result != null) && (e.Result is NFStructureItemViewModel))
            {
                NFStructureItemViewModel StructureItemViewModel = e.Result as NFStructureItemViewModel;

                InfrastructureClientService.CommandManager.ProjectOpened(StructureItemViewModel);

                // Phase 2
                _OpenProjectStructureViewModel.InitializePhase2();

                // Rückwärtsreferenz und weitere statusabhängig gesetzte Eigenschaften setzen
                InfrastructureClientService.ActiveOpenProjectStructureViewModel = _OpenProjectStructureViewModel;
                InfrastructureClientService.ActiveOpenStructureItemViewModel = StructureItemViewModel;

                // Projektpane anzeigen und selektieren
                if (_DocumentPanes.ContainsKey(StructureItemViewModel))
                {
                    // Adding the view to the document group makes the pane visible; setting
                    // IsSelected brings it to the front.
                    MdiDocumentGroup.Items.Add(_DocumentPanes[StructureItemViewModel].Value);
                    _DocumentPanes[StructureItemViewModel].Value.IsSelected = true;
                }

                EventAggregator.GetEvent<NFProjectOpenedEvent>().Publish(StructureItemViewModel);

                // Globale Commands aktualisieren
                EventAggregator.GetEvent<NFRefreshGlobalCommandStatesEvent>().Publish(null);

                // Startseite verstecken
                EventAggregator.GetEvent<NFShowStartPaneEvent>().Publish(false);

                // This must be the last assignment in this method
                if (StructureItemViewModel.SelectTreeNodeGuid != Guid.Empty)
                    EventAggregator.GetEvent<NFSelectTreeNodeEvent>().Publish(new Guid[] { StructureItemViewModel.Project.Id, StructureItemViewModel.SelectTreeNodeGuid });
            }

            // Reached whether or not a result arrived, so a failed phase 1 still clears the busy
            // state, runs the callback and releases waiters.
            EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(false);

            // The callback runs once per load, after the busy indicator is off; clearing it drops
            // the reference after it has run.
            if (_OpenProjectCallBackAction != null)
            {
                _OpenProjectCallBackAction();
                _OpenProjectCallBackAction = null;
            }

            // ProjectNewOpenWaitHandle is signalled as the very last step, after the pane, events
            // and callback, so code waiting on it resumes with the project fully opened.
            InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
        }

        /// <summary>
        /// Schließt ein Projekt
        /// </summary>
        private void CloseProject(NFStructureItemViewModel StructureItemViewModel)
        {
            // Closing via NFCloseProjectEvent only hides the pane and empties the project. The
            // entry stays in _DocumentPanes, OpenStructureItems and SyncCopyMap, unlike
            // PanesClosed, which removes all of these.
            if (_DocumentPanes.ContainsKey(StructureItemViewModel))
                _DocumentPanes[StructureItemViewModel].Value.IsHidden = true;

            ResetProject(StructureItemViewModel.Project);

            InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
        }

        /// <summary>
        /// Schließt alle Projekte
        /// </summary>
        private void CloseAllProjects(object Obj)
        {
            try
            {
                // Performs the same hide-and-reset as CloseProject for every registered pane; the
                // panes stay registered.
                foreach (KeyValuePair<NFStructureItemViewModel, Lazy<INFProjectStructureView>> DocumentPane in _DocumentPanes)
                {
                    DocumentPane.Value.Value.IsHidden = true;

                    ResetProject(DocumentPane.Key.Project);
                }

                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
            }
            catch (Exception ex)
            {
                // The exception is written to a file and rethrown unchanged, so callers such as
                // OpenAndSelectProject in single-project mode still receive it.
                NFDebugTools.WriteExceptionToFile(ex, "CloseAllProjects");

                throw;
            }
        }

        private void AttachmentDialogShown(bool Shown)
        {
            // Every project pane is disabled while an attachment dialog is shown and is enabled
            // again when the dialog closes.
            foreach (KeyValuePair<NFStructureItemViewModel, Lazy<INFProjectStructureView>> DocumentPane in _DocumentPanes)
            {
                DocumentPane.Value.Value.IsEnabled = !Shown;
            }

            // Damit die SelectedNodes im Projektbaum beim schliessen der Dialoge wieder vollstaendig vorhanden sind
            // Die Werte koennen sonst verloren gehen, vor allem dann, wenn sie erst hinter der ersten, dritten gestzt werden.
            // Das passiert, wenn man die Notiz mit RTF-Inhalt über das Notizeneditorfenster ändert
            // und dann den Custom Attachment Dialog oeffnet und ihn wieder schliesst
            if (Shown)
            {
                // The selection is copied into a new list, so changes to SelectedNodes while the
                // dialog is open do not alter the snapshot.
                if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
                    _SelectedNodesBeforeAttachmentDialog = new List<NFTreeNodeViewModel>(InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodes);
            }
            else if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
            {
                // This is the node selected at the moment the dialog closes. It is re-selected at
                // the end so that it is the selected node after the replay.
                NFTreeNodeViewModel Last = InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectedNodeViewModel;

                if ((_SelectedNodesBeforeAttachmentDialog != null) && (_SelectedNodesBeforeAttachmentDialog.Any()))
                {
                    // Selection events are switched off while each saved node is selected and
                    // deselected again, so the replay does not trigger selection handling per
                    // node. They are switched back on before Last is re-selected.
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectionEvents = false;

                    foreach (NFTreeNodeViewModel NodeViewModel in _SelectedNodesBeforeAttachmentDialog)
                    {
                        NodeViewModel.IsSelected = true;
                        NodeViewModel.IsSelected = false;
                    }

                    InfrastructureClientService.ActiveOpenProjectStructureViewModel.SelectionEvents = true;

                    _SelectedNodesBeforeAttachmentDialog.Clear();
                }

                // View refreshen
                InfrastructureClientService.ActiveOpenProjectStructureViewModel.View.Refresh();

                // Deselecting and then selecting forces a real change of IsSelected, so Last is
                // re-selected with selection events enabled.
                if (Last != null)
                {
                    Last.IsSelected = false;
                    Last.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Depth-first search that stops at the first match. It checks the node itself, then every
        /// child structure subtree, then each relation column id followed by that column's list
        /// items. FoundNode is written only on a hit, and the returned bool tells callers to stop
        /// searching.
        /// </summary>
        private bool FindNodeRecursive(NFStructureNode StructureNode, Guid NodeGuid, ref NFNode FoundNode)
        {
            if (StructureNode.Id == NodeGuid)
            {
                FoundNode = StructureNode;
                return true;
            }

            foreach (NFStructureNode NextStructureNode in StructureNode.Children)
            {
                if (FindNodeRecursive(NextStructureNode, NodeGuid, ref FoundNode))
                    return true;
            }

            foreach (NFRelationColumn NextRelationColumn in StructureNode.RelationColumns)
            {
                if (NextRelationColumn.Id == NodeGuid)
                {
                    FoundNode = NextRelationColumn;

                    return true;
                }

                foreach (NFListItem NextListItem in NextRelationColumn.ListItems)
                {
                    if (FindNodeRecursive(NextListItem, NodeGuid, ref FoundNode))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// List-item variant: checks the item itself, then searches its children recursively.
        /// </summary>
        private bool FindNodeRecursive(NFListItem ListItem, Guid NodeGuid, ref NFNode FoundNode)
        {
            if (ListItem.Id == NodeGuid)
            {
                FoundNode = ListItem;
                return true;
            }

            foreach (NFListItem NextListItem in ListItem.Children)
            {
                if (FindNodeRecursive(NextListItem, NodeGuid, ref FoundNode))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the whole subtree. Every node whose id is in SyncCopyIdList, except the source
        /// itself, is overwritten with the source's content through CopyFrom, marked Modified and
        /// collected in SyncCopies. Example: with list [S, A, B] and source S, nodes A and B are
        /// updated and returned wherever they sit, including list items below relation columns.
        /// </summary>
        private void RefreshSyncCopiesRecursive(NFStructureNode StructureNode, NFNode SourceNode, List<Guid> SyncCopyIdList, List<NFNode> SyncCopies)
        {
            if ((StructureNode == null) || (SourceNode == null))
                return;

            // The id comparison keeps the source from being copied onto itself. The source may be
            // either node kind, and a runtime type test picks the matching CopyFrom overload.
            if ((StructureNode.Id != SourceNode.Id) && SyncCopyIdList.Contains(StructureNode.Id))
            {
                // Kopieröperation auf der Datenbank
                if (SourceNode is NFStructureNode)
                    StructureNode.CopyFrom(SourceNode as NFStructureNode);

                if (SourceNode is NFListItem)
                    StructureNode.CopyFrom(SourceNode as NFListItem);

                StructureNode.State = NFEntityState.Modified;

                SyncCopies.Add(StructureNode);
            }

            // Children are iterated over a ToList snapshot, so the loop is not disturbed if the
            // child collection changes while copies are applied below.
            foreach (NFStructureNode NextStructureNode in StructureNode.Children.ToList())
            {
                RefreshSyncCopiesRecursive(NextStructureNode, SourceNode, SyncCopyIdList, SyncCopies);
            }

            foreach (NFRelationColumn NextRelationColumn in StructureNode.RelationColumns)
            {
                foreach (NFListItem NextListItem in NextRelationColumn.ListItems.ToList())
                {
                    RefreshSyncCopiesRecursive(NextListItem, SourceNode, SyncCopyIdList, SyncCopies);
                }
            }
        }

        /// <summary>
        /// Applies the same copy rule to a list item and, recursively, to its child list items.
        /// </summary>
        private void RefreshSyncCopiesRecursive(NFListItem ListItem, NFNode SourceNode, List<Guid> SyncCopyIdList, List<NFNode> SyncCopies)
        {
            if ((ListItem == null) || (SourceNode == null))
                return;

            if ((ListItem.Id != SourceNode.Id) && SyncCopyIdList.Contains(ListItem.Id))
            {
                // Kopieröperation auf der Datenbank
                if (SourceNode is NFStructureNode)
                    ListItem.CopyFrom(SourceNode as NFStructureNode);

                if (SourceNode is NFListItem)
                    ListItem.CopyFrom(SourceNode as NFListItem);

                ListItem.State = NFEntityState.Modified;

                SyncCopies.Add(ListItem);
            }

            foreach (NFListItem NextListItem in ListItem.Children.ToList())
            {
                RefreshSyncCopiesRecursive(NextListItem, SourceNode, SyncCopyIdList, SyncCopies);
            }
        }

        /// <summary>
        /// Erstellt ein Projekt
        /// </summary>
        private void CreateProject(NFImportDefinition ImportDefinition)
        {
            // Data (the plug-ins' "/openproject" without a template) creates the project here; File
            // (with a template) delegates to ProjectService.Import; any other source only releases the wait handle.
            if (ImportDefinition.ImportSource == NFImportSource.Data)
            {
                // When files are stored in the filesystem, a blank base path aborts creation and
                // only releases the wait handle. A given path is created on disk if it does not
                // exist yet.
                if (ImportDefinition.FileStoreFilesystem)
                {
                    if (String.IsNullOrWhiteSpace(ImportDefinition.ProjectFilesBasePath))
                    {
                        InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
                        return;
                    }
                    else
                    {
                        if (!ZlpIOHelper.DirectoryExists(ImportDefinition.ProjectFilesBasePath))
                            ZlpIOHelper.CreateDirectory(ImportDefinition.ProjectFilesBasePath);
                    }
                }

                // Projekt
                NFProject NewProject = NFProject.GetInstance();

                // With a non-empty ProjectGuid, CreateNewIds is called with that Guid and an empty
                // IdMap, and UpdateLinkIds then receives the same map. With Guid.Empty, the ids
                // from GetInstance are kept.
                if (ImportDefinition.ProjectGuid != Guid.Empty)
                {
                    Dictionary<Guid, Guid> IdMap = new Dictionary<Guid, Guid>();
                    NewProject.CreateNewIds(ImportDefinition.ProjectGuid, IdMap);
                    NewProject.UpdateLinkIds(IdMap);
                }

                NewProject.Category = "Project_Standard";
                NewProject.Title = ImportDefinition.ProjectTitle;
                NewProject.FilesInFilesystem = ImportDefinition.FileStoreFilesystem;
                if (NewProject.FilesInFilesystem)
                {
                    NewProject.FileWorkspacePath = ImportDefinition.ProjectFilesBasePath;
                }

                // Notiz für Projekt
                NFAnnotation Annotation = NFAnnotation.GetInstance(NewProject.Id);
                // Every new project starts with one annotation that holds fixed RTF content in the
                // application/nfrtf format.
                Annotation.LogicalType = 0;
                Annotation.ContentText = @"{\rtf1\ansi\ansicpg1252\deff0\deflang1031{\fonttbl{\f0\fnil\fcharset0 Arial;}}\viewkind4\uc1\pard\sa200\sl276\slmult1\lang7\f0\fs22\par}";
                Annotation.ContentTextMimeFormat = "application/nfrtf";
                NewProject.AddAnnotation(Annotation);

                // Tag für Synchronisation hinzfügen
                NFTag Tag = NFTag.GetInstance(NewProject.Id);
                // Marker sync tag; its ValueGuid is not set here. A tag with this name makes
                // OpenProjectWorker_DoWork read groups from tags instead of rebuilding them from
                // the repository.
                Tag.Type = "GuidString";
                Tag.Name = "$NF_SyncGroupInfo";
                Tag.SortIndex = 0;
                NewProject.AddTag(Tag);

                // Verweisspalten für Projekt
                if (ImportDefinition.RelationColumnNames.Count == 0)
                {
                    // With no names given, the project gets one Default column titled "Standard".
                    // When names and categories have the same count, it gets one column per pair,
                    // the first Default and the rest Standard: names [A, B] with categories [x, y]
                    // give A/x as Default and B/y as Standard. Lists of different lengths add no
                    // column.
                    NFRelationColumn RelationColumn1 = NFRelationColumn.GetInstance(NewProject.Id, NFRelationColumnType.Default);
                    RelationColumn1.Title = "Standard";
                    RelationColumn1.Category = "RelationColumn_Standard";
                    NewProject.AddRelationColumn(RelationColumn1, -1);
                }
                else if (ImportDefinition.RelationColumnNames.Count == ImportDefinition.RelationColumnCategories.Count)
                {
                    for (int i = 0; i < ImportDefinition.RelationColumnNames.Count; i++)
                    {
                        NFRelationColumn RelationColumn1 = NFRelationColumn.GetInstance(NewProject.Id, i == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
                        RelationColumn1.Title = ImportDefinition.RelationColumnNames[i];
                        RelationColumn1.Category = ImportDefinition.RelationColumnCategories[i];
                        NewProject.AddRelationColumn(RelationColumn1, -1);
                    }
                }

                // Strukturpunkt hinzufügen
                if (!String.IsNullOrWhiteSpace(ImportDefinition.NewStructureNodeTitle))
                {
                    // A root node is added only when a title is given, and it receives the same
                    // relation-column layout as the project.
                    NFStructureNode StructureNode = NFStructureNode.GetInstance(NewProject.Id);
                    StructureNode.Title = ImportDefinition.NewStructureNodeTitle;
                    // When the AutoDateTimeForStructureNodes setting is false (its default is
                    // true), ReferencedOn is cleared on the new node.
                    if (!SystemService.GetBoolSetting(@"AutoDateTimeForStructureNodes", true))
                    {
                        StructureNode.ReferencedOn = null;
                    }

                    if (ImportDefinition.RelationColumnNames.Count == 0)
                    {
                        NFRelationColumn RelationColumn1 = NFRelationColumn.GetInstance(NewProject.Id, NFRelationColumnType.Default);
                        RelationColumn1.Title = "Standard";
                        RelationColumn1.Category = "RelationColumn_Standard";
                        StructureNode.AddRelationColumn(RelationColumn1, -1);
                    }
                    else if (ImportDefinition.RelationColumnNames.Count == ImportDefinition.RelationColumnCategories.Count)
                    {
                        for (int i = 0; i < ImportDefinition.RelationColumnNames.Count; i++)
                        {
                            NFRelationColumn RelationColumn2 = NFRelationColumn.GetInstance(NewProject.Id, i == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
                            RelationColumn2.Title = ImportDefinition.RelationColumnNames[i];
                            RelationColumn2.Category = ImportDefinition.RelationColumnCategories[i];
                            StructureNode.AddRelationColumn(RelationColumn2, -1);
                        }
                    }

                    NewProject.AddRootNode(StructureNode, -1);
                }

                // The project is opened only after a successful save, by calling ProjectSelected
                // directly rather than through the aggregator, and NFProjectCreatedEvent is then
                // published. SelectTreeNodeGuid points at the new root node, or is Guid.Empty
                // without one, so that node is selected after loading. A failed save only releases
                // the wait handle.
                if (RepositoryService.SaveProject(ImportDefinition.EnginePostfix, ImportDefinition.RepositoryGuid, NewProject, true, true, true, false) == NFSaveResult.Ok)
                {
                    List<NFRepository> Repositories = SystemService.GetRepositories(ImportDefinition.EnginePostfix).ToList();

                    NFStructureItemViewModel StructureItemViewModel = new NFStructureItemViewModel()
                    {
                        Engine = InfrastructureClientService.AccessibleEngines.First(e => e.EndpointNamePostfix.Equals(ImportDefinition.EnginePostfix, StringComparison.InvariantCultureIgnoreCase)),
                        Repository = InfrastructureClientService.AccessibleRepositorys.First(r => r.Id == ImportDefinition.RepositoryGuid),
                        Project = NewProject,
                        IsOpen = true,
                        IsVisible = true,
                        SelectTreeNodeGuid = NewProject.RootNodes.Any() ? NewProject.RootNodes[0].Id : Guid.Empty
                    };

                    ProjectSelected(StructureItemViewModel);

                    EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(StructureItemViewModel);
                }
                else
                {
                    InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
                }
            }
            else if (ImportDefinition.ImportSource == NFImportSource.File)
            {
                // Template import is delegated to ProjectService.Import. On Ok the imported
                // project is opened the same way, but without a node preselection; any other
                // result only releases the wait handle.
                NFImportResult ImportResult = ProjectService.Import(ImportDefinition.EnginePostfix, ImportDefinition, ImportDefinition.FilesBasePath);

                if (ImportResult.ResultCode == NFImportResultCode.Ok)
                {
                    List<NFRepository> Repositories = SystemService.GetRepositories(ImportDefinition.EnginePostfix).ToList();

                    NFStructureItemViewModel StructureItemViewModel = new NFStructureItemViewModel()
                    {
                        Engine = InfrastructureClientService.AccessibleEngines.First(e => e.EndpointNamePostfix.Equals(ImportDefinition.EnginePostfix, StringComparison.InvariantCultureIgnoreCase)),
                        Repository = InfrastructureClientService.AccessibleRepositorys.First(r => r.Id == ImportDefinition.RepositoryGuid),
                        Project = ImportResult.NewProject,
                        IsOpen = true,
                        IsVisible = true
                    };

                    ProjectSelected(StructureItemViewModel);

                    EventAggregator.GetEvent<NFProjectCreatedEvent>().Publish(StructureItemViewModel);
                }
                else
                {
                    InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
                }
            }
            else
            {
                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
            }
        }

        private void OpenProject(string[] Params)
        {
            // Params holds [0] the engine endpoint postfix, [1] the repository id, [2] the project
            // id and, optionally, [3] a node title. Fewer than three entries only release the wait
            // handle, and a malformed id makes new Guid throw FormatException.
            if (Params.Length < 3)
            {
                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
                return;
            }

            // GetProject takes the ids in the reverse order of Params: project id, repository id,
            // then engine postfix.
            ProjectManager ExistingProject = _ProjectTreeManager.GetProject(new Guid(Params[2]),
                                                                            new Guid(Params[1]),
                                                                            Params[0]);

            NFStructureNode StructureNode = null;

            if (Params.Length >= 3)
            {
                // Root nodes are loaded to look up the optional node title. The match trims and
                // lower-cases both sides, so " Plan " matches "plan", and the first match wins.
                IList<NFStructureNode> StructureNodes = RepositoryService.GetRootNodes(Params[0],
                                                                  new Guid(Params[1]),
                                                                  new Guid(Params[2]),
                                                                  false,
                                                                  false,
                                                                  false, true, true, true);

                if (Params.Length > 3)
                    StructureNode = StructureNodes.FirstOrDefault(n => n.Title.Trim().ToLower() == Params[3].Trim().ToLower());
            }

            // Existiert das Projekt bereits, dann nur selektieren; ansonst ist es hier bereits geladen und wird ersetzt
            NFStructureItemViewModel ExistingOpenStructureItemViewModel = InfrastructureClientService.OpenStructureItems.FirstOrDefault(n => n.Project.Id == ExistingProject.ProjectModel.Id);

            // An already open project is passed to ProjectSelected as its existing view model,
            // which OpenAndSelectProject finds in _DocumentPanes and only activates; the requested
            // node selection is not applied in that case.
            if (ExistingOpenStructureItemViewModel == null)
            {
                NFStructureItemViewModel StructureItemViewModel = new NFStructureItemViewModel()
                {
                    Engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault(e => e.EndpointNamePostfix == Params[0]),
                    Repository = InfrastructureClientService.AccessibleRepositorys.First(r => r.Id == new Guid(Params[1])),
                    ProjectManager = ExistingProject,
                    IsOpen = true,
                    IsVisible = true,
                    SelectTreeNodeGuid = (StructureNode != null) ? StructureNode.Id : Guid.Empty
                };

                ProjectSelected(StructureItemViewModel);
            }
            else
            {
                ProjectSelected(ExistingOpenStructureItemViewModel);
            }
        }

        private void OpenProjectAsFile(string Filename)
        {
            // Existiert das Projekt bereits, dann nur selektieren; ansonst ist es hier bereits geladen und wird ersetzt
            foreach (NFStructureItemViewModel StructureItemViewModel in InfrastructureClientService.OpenStructureItems)
            {
                // A single-project file that is already open, recognised by a repository
                // connection string equal to the filename ignoring case, is only brought to the
                // front and logged.
                if ((StructureItemViewModel.Repository.SingleProjectFile) && (StructureItemViewModel.Repository.ConnectionStringRepository.Equals(Filename, StringComparison.InvariantCultureIgnoreCase)))
                {
                    SelectProjectWindow(StructureItemViewModel);
                    InfrastructureClientService.ProjectNewOpenWaitHandle.Set();

                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Die_bereits_geöffnete_Projektdatei___0___wurde_selektiert_, Filename));

                    return;
                }
            }

            // File projects use the engine whose postfix is "$Localhost". Without that engine, the
            // method logs, releases the wait handle and returns.
            NFEngine Engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault(e => (e.EndpointNamePostfix.Equals(@"$Localhost", StringComparison.InvariantCultureIgnoreCase)));
            if (Engine == null)
            {
                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();

                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Es_konnte_keine_Elvobex_Engine_ermittelt_werden_));

                return;
            }

            // The wait cursor covers repository preparation and project lookup, and each return
            // below resets it.
            Mouse.OverrideCursor = Cursors.Wait;
            NFRepository Repository = PrepareProjectAsFile(Engine.EndpointNamePostfix, Filename);
            if (Repository == null)
            {
                Mouse.OverrideCursor = null;
                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();

                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Die_Projektdatei___0___konnte_nicht_geöffnet_werden_, Filename));

                return;
            }

            // Mit PrepareProjectAsFile wird das Repository gleich mit dem Treemanager verknüpft, deshalb kann diese Load hier verwendet werden
            IList<ProjectManager> ProjectManagers = _ProjectTreeManager.GetProjects(Engine.EndpointNamePostfix, Repository.Id);
            // The first project manager found in the repository is opened. Its model's
            // FileWorkspacePath is taken from the repository, which for a newly prepared
            // repository is the file's directory. Opening goes through NFProjectSelectedEvent,
            // whose subscriber ProjectSelected runs on the UI thread.
            if (ProjectManagers.Any())
            {
                ProjectManagers.First().ProjectModel.FileWorkspacePath = Repository.FileWorkspacePath;

                NFStructureItemViewModel StructureItemViewModel = new NFStructureItemViewModel()
                {
                    Engine = Engine,
                    Repository = Repository,
                    ProjectManager = ProjectManagers.First(),
                    IsOpen = true,
                    IsVisible = true
                };

                EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(StructureItemViewModel);
            }
            else
            {
                InfrastructureClientService.ProjectNewOpenWaitHandle.Set();

                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFProjectController_OpenProjectAsFile_OpenProjectAsFile____Es_konnte_kein_Projekt_Objekt_in_der_Projektdatei___0___ermittelt_werden_, Filename));
            }

            Mouse.OverrideCursor = null;
        }

        private void AddTestStructureNodesRecursive(NFRepository Repository,
                                                    NFProject NewProject,
                                                    NFImportDefinition ImportDefinition,
                                                    bool RandomGuids,
                                                    int MaxDepth,
                                                    int MaxStructureNodeCountPerLevel,
                                                    int MaxListItemCountPerRelationColumn,
                                                    int MaxSyncGroupMemberCount,
                                                    string AttachmentsPath,
                                                    string AnnotationTextRtf,
                                                    List<NFDocument> DocumentList,
                                                    ref int CurrentDepth)
        {
            // CurrentDepth is shared by reference across the recursion: it is incremented on entry
            // and decremented on exit, so it equals the level of the nodes being created. Example:
            // MaxDepth 2 and MaxStructureNodeCountPerLevel 3 create 3 root nodes at depth 1 and 3
            // children under each at depth 2, 12 nodes in all; the call at depth 3 creates
            // nothing.
            CurrentDepth++;
            if (CurrentDepth <= MaxDepth)
            {
                Random Rnd = new Random();
                int StructureNodeCount = Rnd.Next(1, MaxStructureNodeCountPerLevel + 1);

                List<NFStructureNode> StructureNodes = new List<NFStructureNode>();
                // MaxStructureNodeCountPerLevel nodes are created per level and titled by depth
                // and position, for example "Strukturpunkt 1.2" for the second root node.
                for (int i = 1; i <= MaxStructureNodeCountPerLevel; i++)
                {
                    NFStructureNode StructureNode = NFStructureNode.GetInstance(NewProject.Id);
                    if (RandomGuids)
                    {
                        StructureNode.Id = Guid.NewGuid();
                    }
                    StructureNode.Title = String.Format("Strukturpunkt {0}.{1}", CurrentDepth, i);
                    NewProject.AddRootNode(StructureNode, -1);
                    StructureNodes.Add(StructureNode);
                }


                // Saving proceeds level by level: the nodes first, then each node's columns, then
                // each column's list items. A failed node save skips columns, list items and
                // recursion for this level, and a failed column save skips that node's list items.
                if (RepositoryService.SaveStructureNodes(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject.Id, StructureNodes, false, false) == NFSaveResult.Ok)
                {
                    foreach (NFStructureNode StructureNode in StructureNodes)
                    {
                        // The column layout follows the same rules as for a new project: one
                        // "Standard" column when no names are given, one column per name/category
                        // pair when the counts match, and none otherwise.
                        if (ImportDefinition.RelationColumnNames.Count == 0)
                        {
                            NFRelationColumn RelationColumn = NFRelationColumn.GetInstance(NewProject.Id, NFRelationColumnType.Default);
                            if (RandomGuids)
                            {
                                RelationColumn.Id = Guid.NewGuid();
                            }
                            RelationColumn.Title = "Standard";
                            RelationColumn.Category = "RelationColumn_Standard";
                            StructureNode.AddRelationColumn(RelationColumn, -1);
                        }
                        else
                        {
                            if (ImportDefinition.RelationColumnNames.Count == ImportDefinition.RelationColumnCategories.Count)
                            {
                                for (int i = 0; i < ImportDefinition.RelationColumnNames.Count; i++)
                                {
                                    NFRelationColumn RelationColumn = NFRelationColumn.GetInstance(NewProject.Id, i == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
                                    if (RandomGuids)
                                    {
                                        RelationColumn.Id = Guid.NewGuid();
                                    }
                                    RelationColumn.Title = ImportDefinition.RelationColumnNames[i];
                                    RelationColumn.Category = ImportDefinition.RelationColumnCategories[i];
                                    StructureNode.AddRelationColumn(RelationColumn, -1);
                                }
                            }
                        }

                        if (RepositoryService.SaveRelationColumns(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, StructureNode.RelationColumns, false, false) == NFSaveResult.Ok)
                        {
                            foreach (NFRelationColumn RelationColumn in StructureNode.RelationColumns)
                            {
                                StructureNodeCount = Rnd.Next(1, MaxListItemCountPerRelationColumn + 1);

                                for (int i = 1; i <= 1; i++)
                                {
                                    // Each relation column receives one list item titled after its
                                    // column, for example "Verweis 1 (Standard)".
                                    NFListItem ListItem = NFListItem.GetInstance(NewProject.Id);
                                    if (RandomGuids)
                                    {
                                        ListItem.Id = Guid.NewGuid();
                                    }
                                    ListItem.Title = String.Format("Verweis {0} ({1})", i, RelationColumn.Title);
                                    RelationColumn.AddListItem(ListItem, -1, true);

                                    // Rnd.Next(1, 3) returns 1 or 2, so about half of the list
                                    // items get an annotation with the given RTF text.
                                    // Independently, about half get an attachment when documents
                                    // were loaded.
                                    if (Rnd.Next(1, 3) == 1)
                                    {
                                        NFAnnotation Annotation = NFAnnotation.GetInstance(NewProject.Id);
                                        if (RandomGuids)
                                        {
                                            Annotation.Id = Guid.NewGuid();
                                        }
                                        Annotation.LogicalType = 0;
                                        Annotation.ReadOnly = false;
                                        Annotation.SourceMimeFormat = "application/rtf";
                                        Annotation.ContentTextMimeFormat = "application/nfrtf";
                                        Annotation.ContentText = AnnotationTextRtf;
                                        ListItem.AddAnnotation(Annotation);
                                    }

                                    if (DocumentList.Any() && (Rnd.Next(1, 3) == 1))
                                    {
                                        // A random loaded document is attached at page 1, and the
                                        // name and extension of its first file become the list
                                        // item's title and its "$FILE:" category.
                                        NFDocument Document = DocumentList[Rnd.Next(0, DocumentList.Count)];

                                        // Rnd.Next(1, 20) yields 1 to 19, so roughly one
                                        // attachment in 19 is considered for a sync group. A group
                                        // already bound to this document is joined while it has
                                        // fewer than MaxSyncGroupMemberCount members. If no group
                                        // is bound to the document, the first free (null) group is
                                        // bound to it with this item as its first member. A full
                                        // group, or no free group, leaves the item without a
                                        // SyncGroup.
                                        if (Rnd.Next(1, 20) == 1)
                                        {
                                            var Pair = _SyncCopiesMap.FirstOrDefault(n => (n.Value != null) && (n.Value.Item1 == Document.Id));
                                            // FirstOrDefault returns a default pair with a
                                            // Guid.Empty key when nothing matches, which is what
                                            // this comparison detects.
                                            if (Pair.Key != Guid.Empty)
                                            {
                                                if (Pair.Value.Item2.Count < MaxSyncGroupMemberCount)
                                                {
                                                    Pair.Value.Item2.Add(ListItem.Id);
                                                    ListItem.SyncGroup = Pair.Key;
                                                }
                                            }
                                            else
                                            {
                                                foreach (KeyValuePair<Guid, Tuple<Guid, List<Guid>>> pair in _SyncCopiesMap)
                                                {
                                                    if (pair.Value == null)
                                                    {
                                                        // The break directly after this write ensures the
                                                        // enumerator is not moved on after the dictionary
                                                        // has been changed.
                                                        _SyncCopiesMap[pair.Key] = new Tuple<Guid, List<Guid>>(Document.Id, new List<Guid>() { ListItem.Id });
                                                        ListItem.SyncGroup = pair.Key;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        NFAttachment Attachment = NFAttachment.GetInstance(NewProject.Id, Document.Id);
                                        if (RandomGuids)
                                        {
                                            Attachment.Id = Guid.NewGuid();
                                        }
                                        Attachment.AttachmentType = (int)NFAttachmentType.Elvobex;
                                        Attachment.TargetType = (int)NFAttachmentTargetType.Page;
                                        Attachment.TargetValue1 = "1";
                                        Attachment.TargetValue2 = "";
                                        Attachment.Page = 1;
                                        ListItem.AddAttachment(Attachment);

                                        ZlpFileInfo FInfo = new ZlpFileInfo(Document.Files.First().FilenameCheckedOut);

                                        ListItem.Category = "$FILE:" + FInfo.Extension;
                                        ListItem.Title = FInfo.Name;
                                    }
                                }

                                // The save result is not checked here; the loop continues with the
                                // next column.
                                RepositoryService.SaveListItems(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, RelationColumn.ListItems, false, false);
                            }
                        }

                        // Rekursion
                        AddTestStructureNodesRecursive(Repository,
                                                       NewProject,
                                                       StructureNode,
                                                       ImportDefinition,
                                                       RandomGuids,
                                                       MaxDepth,
                                                       MaxStructureNodeCountPerLevel,
                                                       MaxListItemCountPerRelationColumn,
                                                       MaxSyncGroupMemberCount,
                                                       AttachmentsPath,
                                                       AnnotationTextRtf,
                                                       DocumentList,
                                                       ref CurrentDepth);
                    }
                }
            }
            // Restores the depth before returning to the caller.
            CurrentDepth--;
        }

        /// <summary>
        /// Child-level variant. New nodes are attached to ParentStructureNode instead of the
        /// project, and recursion happens only after every node of the level has been populated and
        /// the nodes saved a second time.
        /// </summary>
        private void AddTestStructureNodesRecursive(NFRepository Repository,
                                                    NFProject NewProject,
                                                    NFStructureNode ParentStructureNode,
                                                    NFImportDefinition ImportDefinition,
                                                    bool RandomGuids,
                                                    int MaxDepth,
                                                    int MaxStructureNodeCountPerLevel,
                                                    int MaxListItemCountPerRelationColumn,
                                                    int MaxSyncGroupMemberCount,
                                                    string AttachmentsPath,
                                                    string AnnotationTextRtf,
                                                    List<NFDocument> DocumentList,
                                                    ref int CurrentDepth)
        {
            CurrentDepth++;
            if (CurrentDepth <= MaxDepth)
            {
                Random Rnd = new Random();
                int StructureNodeCount = Rnd.Next(1, MaxStructureNodeCountPerLevel + 1);

                List<NFStructureNode> StructureNodes = new List<NFStructureNode>();
                for (int i = 1; i <= MaxStructureNodeCountPerLevel; i++)
                {
                    NFStructureNode StructureNode = NFStructureNode.GetInstance(NewProject.Id);
                    if (RandomGuids)
                    {
                        StructureNode.Id = Guid.NewGuid();
                    }
                    StructureNode.Title = String.Format("Strukturpunkt {0}.{1}", CurrentDepth, i);
                    ParentStructureNode.AddChild(StructureNode, -1);
                    StructureNodes.Add(StructureNode);
                }

                if (RepositoryService.SaveStructureNodes(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject.Id, StructureNodes, false, false) == NFSaveResult.Ok)
                {
                    foreach (NFStructureNode StructureNode in StructureNodes)
                    {
                        if (ImportDefinition.RelationColumnNames.Count == 0)
                        {
                            NFRelationColumn RelationColumn = NFRelationColumn.GetInstance(NewProject.Id, NFRelationColumnType.Default);
                            if (RandomGuids)
                            {
                                RelationColumn.Id = Guid.NewGuid();
                            }
                            RelationColumn.Title = "Standard";
                            RelationColumn.Category = "RelationColumn_Standard";
                            StructureNode.AddRelationColumn(RelationColumn, -1);
                        }
                        else
                        {
                            if (ImportDefinition.RelationColumnNames.Count == ImportDefinition.RelationColumnCategories.Count)
                            {
                                for (int i = 0; i < ImportDefinition.RelationColumnNames.Count; i++)
                                {
                                    NFRelationColumn RelationColumn = NFRelationColumn.GetInstance(NewProject.Id, i == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
                                    if (RandomGuids)
                                    {
                                        RelationColumn.Id = Guid.NewGuid();
                                    }
                                    RelationColumn.Title = ImportDefinition.RelationColumnNames[i];
                                    RelationColumn.Category = ImportDefinition.RelationColumnCategories[i];
                                    StructureNode.AddRelationColumn(RelationColumn, -1);
                                }
                            }
                        }

                        if (RepositoryService.SaveRelationColumns(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, StructureNode.RelationColumns, false, false) == NFSaveResult.Ok)
                        {
                            foreach (NFRelationColumn RelationColumn in StructureNode.RelationColumns)
                            {
                                StructureNodeCount = Rnd.Next(1, MaxListItemCountPerRelationColumn + 1);

                                for (int i = 1; i <= 1; i++)
                                {
                                    NFListItem ListItem = NFListItem.GetInstance(NewProject.Id);
                                    if (RandomGuids)
                                    {
                                        ListItem.Id = Guid.NewGuid();
                                    }
                                    ListItem.Title = String.Format("Verweis {0} ({1})", i, RelationColumn.Title);
                                    RelationColumn.AddListItem(ListItem, -1, true);

                                    if (Rnd.Next(1, 3) == 1)
                                    {
                                        NFAnnotation Annotation = NFAnnotation.GetInstance(NewProject.Id);
                                        if (RandomGuids)
                                        {
                                            Annotation.Id = Guid.NewGuid();
                                        }
                                        Annotation.LogicalType = 0;
                                        Annotation.ReadOnly = false;
                                        Annotation.SourceMimeFormat = "application/rtf";
                                        Annotation.ContentTextMimeFormat = "application/nfrtf";
                                        Annotation.ContentText = AnnotationTextRtf;
                                        ListItem.AddAnnotation(Annotation);
                                    }

                                    if (DocumentList.Any() && (Rnd.Next(1, 3) == 1))
                                    {
                                        NFDocument Document = DocumentList[Rnd.Next(0, DocumentList.Count)];

                                        if (Rnd.Next(1, 20) == 1)
                                        {
                                            var Pair = _SyncCopiesMap.FirstOrDefault(n => (n.Value != null) && (n.Value.Item1 == Document.Id));
                                            if (Pair.Key != Guid.Empty)
                                            {
                                                if (Pair.Value.Item2.Count < MaxSyncGroupMemberCount)
                                                {
                                                    Pair.Value.Item2.Add(ListItem.Id);
                                                    ListItem.SyncGroup = Pair.Key;
                                                }
                                            }
                                            else
                                            {
                                                foreach (KeyValuePair<Guid, Tuple<Guid, List<Guid>>> pair in _SyncCopiesMap)
                                                {
                                                    if (pair.Value == null)
                                                    {
                                                        _SyncCopiesMap[pair.Key] = new Tuple<Guid, List<Guid>>(Document.Id, new List<Guid>() { ListItem.Id });
                                                        ListItem.SyncGroup = pair.Key;
                                                        break;
                                                    }
                                                }
                                            }
                                        }

                                        NFAttachment Attachment = NFAttachment.GetInstance(NewProject.Id, Document.Id);
                                        if (RandomGuids)
                                        {
                                            Attachment.Id = Guid.NewGuid();
                                        }
                                        Attachment.AttachmentType = (int)NFAttachmentType.Elvobex;
                                        Attachment.TargetType = (int)NFAttachmentTargetType.Page;
                                        Attachment.TargetValue1 = "1";
                                        Attachment.TargetValue2 = "";
                                        Attachment.Page = 1;
                                        ListItem.AddAttachment(Attachment);

                                        ZlpFileInfo FInfo = new ZlpFileInfo(Document.Files.First().FilenameCheckedOut);

                                        ListItem.Category = "$FILE:" + FInfo.Extension;
                                        ListItem.Title = FInfo.Name;
                                    }
                                }

                                RepositoryService.SaveListItems(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, RelationColumn.ListItems, false, false);
                            }
                        }
                    }
                }
                // The nodes are saved again after their columns and list items were added; only if
                // this save succeeds does each node receive its own child level.
                if (RepositoryService.SaveStructureNodes(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject.Id, StructureNodes, false, false) == NFSaveResult.Ok)
                {
                    foreach (NFStructureNode StructureNode in StructureNodes)
                    {
                        // Rekursion
                        AddTestStructureNodesRecursive(Repository,
                                                       NewProject,
                                                       StructureNode,
                                                       ImportDefinition,
                                                       RandomGuids,
                                                       MaxDepth,
                                                       MaxStructureNodeCountPerLevel,
                                                       MaxListItemCountPerRelationColumn,
                                                       MaxSyncGroupMemberCount,
                                                       AttachmentsPath,
                                                       AnnotationTextRtf,
                                                       DocumentList,
                                                       ref CurrentDepth);
                    }
                }
            }
            CurrentDepth--;
        }
        #endregion
        //---------------------------------------------------------------
        #region INFControllerComponent-Member
        //---------------------------------------------------------------
        public void Initialize()
        {
        }

        /// <summary>
        /// Copies Node's content onto all other loaded members of its sync group and returns the
        /// changed nodes. The list is empty when Node has no group, the project has no map entry,
        /// or the group is unknown or empty. Example: Node A in group G with SyncCopyMap[item][G] =
        /// [A, B, C] copies A into B and C and returns them.
        /// </summary>
        public List<NFNode> RefreshLoadedSyncCopies(NFStructureItemViewModel StructureItemViewModel, NFNode Node)
        {
            if (Node.SyncGroup == Guid.Empty)
                return new List<NFNode>();

            List<NFNode> SyncCopies = new List<NFNode>();

            if (SyncCopyMap.ContainsKey(StructureItemViewModel))
            {
                if (SyncCopyMap[StructureItemViewModel].ContainsKey(Node.SyncGroup))
                {
                    List<Guid> SyncCopyIds = SyncCopyMap[StructureItemViewModel][Node.SyncGroup];
                    if (SyncCopyIds.Count > 0)
                    {
                        foreach (NFStructureNode StructureNode in StructureItemViewModel.Project.RootNodes)
                        {
                            RefreshSyncCopiesRecursive(StructureNode, Node, SyncCopyIds, SyncCopies);
                        }
                    }
                }
            }

            return SyncCopies;
        }
        #endregion
        //---------------------------------------------------------------
        #region INFMwhDocsController-Member
        //---------------------------------------------------------------
        public List<NFStructureNode> GetAllHyperlinkNodes()
        {
            // Collects the hyperlink structure nodes of the active project only, in pre-order
            // (each parent before its children). It follows Children alone, so list items are not
            // searched.
            List<NFStructureNode> Result = new List<NFStructureNode>();

            foreach (NFStructureNode StructureNode in InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.RootNodes)
            {
                Result.AddRange(GetAllHyperlinkNodes(StructureNode));
            }

            return Result;
        }

        private List<NFStructureNode> GetAllHyperlinkNodes(NFStructureNode StructureNode)
        {
            List<NFStructureNode> Result = new List<NFStructureNode>();

            if (StructureNode.IsHyperlink)
                Result.Add(StructureNode);

            foreach (NFStructureNode NextStructureNode in StructureNode.Children)
            {
                Result.AddRange(GetAllHyperlinkNodes(NextStructureNode));
            }

            return Result;
        }
        #endregion
        //---------------------------------------------------------------
        #region INFProjectController-Member
        //---------------------------------------------------------------
        /// <summary>
        /// Sucht einen Knoten
        /// </summary>
        public NFNode FindNode(Guid NodeGuid, bool AllOpenProjects = false)
        {
            // With AllOpenProjects, projects are searched in OpenStructureItems order, which is
            // sorted by title when a project opens, and the first hit wins; otherwise only the
            // active project is searched. Returns null when nothing matches.
            NFNode Node = null;

            if (AllOpenProjects)
            {
                foreach (NFStructureItemViewModel StructureItemViewModel in InfrastructureClientService.OpenStructureItems)
                {
                    foreach (NFStructureNode StructureNode in StructureItemViewModel.Project.RootNodes)
                    {
                        if (FindNodeRecursive(StructureNode, NodeGuid, ref Node))
                            return Node;
                    }
                }
            }
            else
            {
                foreach (NFStructureNode StructureNode in InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.RootNodes)
                {
                    if (FindNodeRecursive(StructureNode, NodeGuid, ref Node))
                        return Node;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds NodeGuid to the group and creates the project entry and group list as needed. An
        /// empty group id is ignored, and an existing member is not added twice.
        /// </summary>
        public void AddToSyncCopyMap(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid, Guid NodeGuid)
        {
            if (SyncGroupGuid == Guid.Empty)
                return;

            if (SyncCopyMap.ContainsKey(StructureItemViewModel))
            {
                if (SyncCopyMap[StructureItemViewModel].ContainsKey(SyncGroupGuid))
                {
                    if (!SyncCopyMap[StructureItemViewModel][SyncGroupGuid].Contains(NodeGuid))
                    {
                        SyncCopyMap[StructureItemViewModel][SyncGroupGuid].Add(NodeGuid);
                    }
                }
                else
                {
                    SyncCopyMap[StructureItemViewModel].Add(SyncGroupGuid, new List<Guid>() { NodeGuid });
                }
            }
            else
            {
                Dictionary<Guid, List<Guid>> Map = new Dictionary<Guid, List<Guid>>() { { SyncGroupGuid, new List<Guid>() { NodeGuid } } };
                SyncCopyMap.Add(StructureItemViewModel, Map);
            }
        }

        /// <summary>
        /// Removes NodeGuid from its group, and dissolves the group when exactly one member
        /// remains: the group leaves the map, and the remaining node is stored as the last sync
        /// partner and returned. Example: [A, B] minus A leaves [B], so the group is removed and B
        /// returned; [A, B, C] minus A leaves two members and returns Guid.Empty. A missing
        /// project, group or member also returns Guid.Empty.
        /// </summary>
        public Guid RemoveFromSyncCopyMap(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid, Guid NodeGuid)
        {
            if (SyncCopyMap.ContainsKey(StructureItemViewModel) &&
                SyncCopyMap[StructureItemViewModel].ContainsKey(SyncGroupGuid) &&
                SyncCopyMap[StructureItemViewModel][SyncGroupGuid].Contains(NodeGuid)
                )
            {
                SyncCopyMap[StructureItemViewModel][SyncGroupGuid].Remove(NodeGuid);

                if (SyncCopyMap[StructureItemViewModel][SyncGroupGuid].Count == 1)
                {
                    Guid LastGuid = SyncCopyMap[StructureItemViewModel][SyncGroupGuid][0];
                    SyncCopyMap[StructureItemViewModel].Remove(SyncGroupGuid);

                    AddToLastSyncPartnerGuidMap(StructureItemViewModel, SyncGroupGuid, LastGuid);

                    return LastGuid;
                }
            }

            return Guid.Empty;
        }

        /// <summary>
        /// Returns the list stored in SyncCopyMap itself, not a copy, so changes made through it
        /// alter the map. An unknown project or group yields a new empty list.
        /// </summary>
        public IList<Guid> GetSyncGroupMembers(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid)
        {
            if (SyncCopyMap.ContainsKey(StructureItemViewModel) &&
                SyncCopyMap[StructureItemViewModel].ContainsKey(SyncGroupGuid)
                )
                return SyncCopyMap[StructureItemViewModel][SyncGroupGuid];

            return new List<Guid>();
        }

        public bool SyncGroupExists(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid)
        {
            return SyncCopyMap.ContainsKey(StructureItemViewModel) && SyncCopyMap[StructureItemViewModel].ContainsKey(SyncGroupGuid);
        }

        /// <summary>
        /// Creates or overwrites the entry, so only the most recent last partner per group is kept.
        /// </summary>
        public void AddToLastSyncPartnerGuidMap(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid, Guid NodeGuid)
        {
            if (LastSyncPartnerGuidMap.ContainsKey(StructureItemViewModel))
            {
                if (LastSyncPartnerGuidMap[StructureItemViewModel].ContainsKey(SyncGroupGuid))
                {
                    LastSyncPartnerGuidMap[StructureItemViewModel][SyncGroupGuid] = NodeGuid;
                }
                else
                {
                    LastSyncPartnerGuidMap[StructureItemViewModel].Add(SyncGroupGuid, NodeGuid);
                }
            }
            else
            {
                Dictionary<Guid, Guid> Map = new Dictionary<Guid, Guid>() { { SyncGroupGuid, NodeGuid } };
                LastSyncPartnerGuidMap.Add(StructureItemViewModel, Map);
            }
        }

        /// <summary>
        /// Returns Guid.Empty when nothing is recorded for the project or group.
        /// </summary>
        public Guid GetLastSyncPartnerGuid(NFStructureItemViewModel StructureItemViewModel, Guid SyncGroupGuid)
        {
            if (LastSyncPartnerGuidMap.ContainsKey(StructureItemViewModel) && LastSyncPartnerGuidMap[StructureItemViewModel].ContainsKey(SyncGroupGuid))
            {
                return LastSyncPartnerGuidMap[StructureItemViewModel][SyncGroupGuid];
            }

            return Guid.Empty;
        }

        public void OpenAndSelectProject(NFStructureItemViewModel StructureItemViewModel, Action CallBackAction = null)
        {
            // Entry point for opening or switching to a project; the annotation being edited is
            // saved first. An already registered item is only activated. Otherwise, in
            // single-project mode all other projects are closed first, then a new view is exported
            // from MEF and registered, and loading continues on the background worker.
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                if (LogWriter.IsTracingEnabled() && CommonInfrastructureService.TraceMode)
                    LogWriter.Write(StructureItemViewModel, "Trace");

                InfrastructureClientService.SaveCurrentAnnotation(true, false, false);

                // Projekt bereits geöffnet
                if (_DocumentPanes.ContainsKey(StructureItemViewModel))
                {
                    // Activating an open project selects its pane, sets both active references,
                    // publishes NFProjectActivatedEvent, runs the callback at once and releases
                    // the wait handle.
                    _DocumentPanes[StructureItemViewModel].Value.IsSelected = true;
                    InfrastructureClientService.ActiveOpenStructureItemViewModel = StructureItemViewModel;
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel = _DocumentPanes[StructureItemViewModel].Value.ViewModel;

                    EventAggregator.GetEvent<NFProjectActivatedEvent>().Publish(StructureItemViewModel);

                    _LastActivatedStructureItemViewModel = StructureItemViewModel;

                    if (CallBackAction != null)
                    {
                        CallBackAction.Invoke();
                    }

                    InfrastructureClientService.ProjectNewOpenWaitHandle.Set();

                    return;
                }

                // Einzelprojektmodus: Schließt alle offenen Projekte
                if (InfrastructureClientService.SingleProjectMode)
                    CloseAllProjects(null);

                // Projekt hinzufügen
                Lazy<INFProjectStructureView> DocumentPane = MefContainer.GetExport<INFProjectStructureView>();

                // A second open while the worker is still busy is rejected: only the wait handle
                // is released and nothing is registered.
                if (DocumentPane != null)
                {
                    if ((_OpenProjectWorker != null) && (_OpenProjectWorker.IsBusy))
                    {
                        InfrastructureClientService.ProjectNewOpenWaitHandle.Set();
                        return;
                    }

                    // Registration happens before loading. The item joins OpenStructureItems,
                    // which is then re-sorted by project title, and the view's view model joins
                    // OpenProjectStructureViewModels; reading DocumentPane.Value here creates the
                    // view.
                    _DocumentPanes.Add(StructureItemViewModel, DocumentPane);
                    InfrastructureClientService.OpenStructureItems.Add(StructureItemViewModel);
                    InfrastructureClientService.OpenStructureItems.Sort(n => n.Project.Title, System.ComponentModel.ListSortDirection.Ascending);
                    InfrastructureClientService.OpenProjectStructureViewModels.Add(DocumentPane.Value.ViewModel);

                    // Projektfenster wird in einem seperaten Worker konfiguriert und angezeigt
                    string ProjectTitle = StructureItemViewModel.Project.Title;
                    // Titles longer than 80 characters are shortened for the busy message: a
                    // 100-character title shows its first 80 characters followed by "...".
                    if (ProjectTitle.Length > 80)
                        ProjectTitle = ProjectTitle.Substring(0, 80) + @"...";

                    String LoadMessage = String.Format(Strings.NFProjectController_OpenAndSelectProject_Projekt___0___wird_geladen, ProjectTitle);

                    StructureItemViewModel.OpenedOn = DateTime.Now;
                    StructureItemViewModel.ForceDocumentListLoad = true;

                    EventAggregator.GetEvent<NFApplicationBusyMessageEvent>().Publish(LoadMessage);
                    EventAggregator.GetEvent<NFApplicationBusyChangedEvent>().Publish(true);

                    _OpenProjectStructureViewModel = DocumentPane.Value.ViewModel;

                    if (_OpenProjectWorker == null)
                    {
                        _OpenProjectWorker = new BackgroundWorker();

                        _OpenProjectWorker.WorkerReportsProgress = true;
                        _OpenProjectWorker.WorkerSupportsCancellation = false;

                        _OpenProjectWorker.DoWork += new DoWorkEventHandler(OpenProjectWorker_DoWork);
                        _OpenProjectWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(OpenProjectWorker_RunWorkerCompleted);
                        _OpenProjectWorker.ProgressChanged += new ProgressChangedEventHandler(OpenProjectWorker_ProgressChanged);
                    }

                    // Stored only when a load starts; it runs after loading in RunWorkerCompleted.
                    _OpenProjectCallBackAction = CallBackAction;

                    // DoWork receives the item as e.Argument. This method returns before loading
                    // finishes, and completion is handled in OpenProjectWorker_RunWorkerCompleted.
                    _OpenProjectWorker.RunWorkerAsync(StructureItemViewModel);
                }
            }
        }

        public void CloseAllProjects()
        {
            CloseAllProjects(null);
        }

        public bool DeleteProject(NFStructureItemViewModel StructureItemViewModel, bool Silent = false)
        {
            // Two Yes/No confirmations guard deletion unless Silent is true. Declining either one,
            // or a failed repository delete, returns false.
            if (Silent ||
                InfrastructureClientService.ShowMessageBox(String.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_2, StructureItemViewModel.Project.Title),
                                                           Strings.NFRepositoryItemViewModel_OnDeleteProject_Erste_Sicherheitsabfrage,
                                                           NFMessageBoxButton.YesNo, NFMessageBoxImage.Warning) == NFMessageBoxResult.Yes)
            {
                if (Silent ||
                    InfrastructureClientService.ShowMessageBox(String.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_3, StructureItemViewModel.Project.Title),
                                                               Strings.NFRepositoryItemViewModel_OnDeleteProject_Zweite_und_letzte_Sicherheitsabfrage,
                                                               NFMessageBoxButton.YesNo, NFMessageBoxImage.Information) == NFMessageBoxResult.Yes)
                {
                    Mouse.OverrideCursor = Cursors.Wait;

                    // In the EIP integration context, deleting the active project first closes all
                    // projects.
                    if (NFIntegrationContext.EIP && InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id == StructureItemViewModel.Project.Id)
                    {
                        CloseAllProjects();
                    }

                    EventAggregator.GetEvent<NFDeleteRepositoryFromDocumentListsEvent>().Publish(StructureItemViewModel.Repository.Id);

                    // Dokumente löschen ?
                    if (SystemService.GetBoolSetting("AutoDeleteDocuments", false))
                    {
                        // With AutoDeleteDocuments enabled, a document is marked for deletion when
                        // this project's attachments reference it and none of its attachments
                        // belong to another project; each document id is checked once. Example:
                        // document D, attached both here and in a second project, is kept.
                        List<NFAttachment> Attachments = RepositoryService.GetAttachmentsForProject(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id).ToList();

                        List<Guid> DocumentIdList = new List<Guid>();

                        foreach (NFAttachment Attachment in Attachments)
                        {
                            if (Attachment.DocumentId != Guid.Empty && !DocumentIdList.Contains(Attachment.DocumentId))
                            {
                                if (!RepositoryService.GetAttachmentsForDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, Attachment.DocumentId).Any(n => n.MyProjectId != StructureItemViewModel.Project.Id))
                                {
                                    DocumentIdList.Add(Attachment.DocumentId);
                                }
                            }
                        }

                        // Löschen von Dokumenten, für die es keine Anhänge im Projekt mehr gibt
                        if (DocumentIdList.Any())
                        {
                            foreach (Guid DocumentId in DocumentIdList)
                            {
                                NFDocument Document = RepositoryService.GetDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, DocumentId, true, true, true);

                                // The && chain sets the order: the file-store copy is removed only
                                // if the document was loaded, its repository record was deleted,
                                // and its file still exists.
                                if ((Document != null) && RepositoryService.DeleteDocument(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, DocumentId) && DocumentService.Exists(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id, Document))
                                {
                                    DocumentService.Delete(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id, Document);
                                }
                            }
                        }
                    }

                    // Only a successful repository delete removes the item from
                    // AccessibleStructureItems and publishes NFProjectDeletedEvent with the
                    // repository and project ids.
                    if (RepositoryService.DeleteProject(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id))
                    {
                        InfrastructureClientService.AccessibleStructureItems.Remove(StructureItemViewModel);

                        // The wait cursor is cleared around each message box and restored
                        // afterwards.
                        Mouse.OverrideCursor = null;

                        if (!Silent)
                        {
                            InfrastructureClientService.ShowMessageBox(String.Format(Strings.NFRepositoryItemViewModel_OnDeleteProject_Das_Projekt___0___wurde_im_Projektspeicher_gelöscht_, StructureItemViewModel.Project.Title), Strings.NFRepositoryItemViewModel_OnSyncOfflineCopyCompleted_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                        }

                        Mouse.OverrideCursor = Cursors.Wait;

                        EventAggregator.GetEvent<NFProjectDeletedEvent>().Publish(new Guid[] { StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id });

                        // For project files kept in the filesystem, document records are deleted
                        // first. The workspace folder is then removed recursively after a further
                        // confirmation, which Silent skips. A failure is shown to the user, and
                        // the method still returns true.
                        if (StructureItemViewModel.Project.FilesInFilesystem && ZlpIOHelper.DirectoryExists(StructureItemViewModel.Project.FileWorkspacePath))
                        {
                            RepositoryService.DeleteDocumentsForProject(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id);

                            Mouse.OverrideCursor = null;

                            if (Silent || (InfrastructureClientService.ShowMessageBox(Strings.NFRepositoryItemViewModel_OnDeleteProject_Soll_der_zugehörige_Projektordner_inkl__allen_Dateien_und_Unterordnern_ebenfalls_gelöscht_werden_, Strings.NFRepositoryItemViewModel_OnCreateFulltextIndex_Bestätigung, NFMessageBoxButton.YesNo, NFMessageBoxImage.Question) == NFMessageBoxResult.Yes))
                            {
                                Mouse.OverrideCursor = Cursors.Wait;
                                try
                                {
                                    ZlpIOHelper.DeleteDirectory(StructureItemViewModel.Project.FileWorkspacePath, true);
                                }
                                catch (Exception Exception)
                                {
                                    Mouse.OverrideCursor = null;
                                    InfrastructureClientService.ShowMessageBox(Strings.NFRepositoryItemViewModel_OnDeleteProject_4 + Exception.Message, Strings.NFRepositoryItemViewModel_OnDeleteProject_Fehler_beim_Löschen, NFMessageBoxButton.OK, NFMessageBoxImage.Error);
                                }
                            }
                        }

                        Mouse.OverrideCursor = null;

                        return true;
                    }

                    Mouse.OverrideCursor = null;
                }
            }

            return false;
        }

        public NFRepository PrepareProjectAsFile(string EnginePostfix, string Filename)
        {
            // Returns the virtual repository already registered for this file when there is one,
            // adding it to AccessibleRepositorys if it is missing there; otherwise a new
            // single-file repository is built next to the file.
            NFRepository Repository = SystemService.GetVirtualRepository(EnginePostfix, Filename);
            if (Repository != null)
            {
                if (!InfrastructureClientService.AccessibleRepositorys.Contains(Repository))
                    InfrastructureClientService.AccessibleRepositorys.Add(Repository);

                return Repository;
            }

            // Working folders derive from the file's directory. For a file in D:\Data these are
            // workspace D:\Data, full-text index D:\Data\_Volltextindex, file pool
            // D:\Data\_Eingang and D:\Data\_Auto, and any missing folder is created.
            ZlpFileInfo FInfo = new ZlpFileInfo(Filename);

            Repository = NFRepository.GetInstance();
            Repository.EnginePostfix = EnginePostfix;
            Repository.Name = Filename;
            Repository.RepositoryType = "SingleProjectFileSqLite";
            Repository.ConnectionStringRepository = Filename;
            Repository.FileWorkspacePath = FInfo.DirectoryName;
            Repository.FulltextIndexType = "DtSearch";
            Repository.ConnectionStringFulltextIndex = ZlpPathHelper.Combine(FInfo.DirectoryName, "_Volltextindex");
            if (!ZlpIOHelper.DirectoryExists(Repository.ConnectionStringFulltextIndex))
                ZlpIOHelper.CreateDirectory(Repository.ConnectionStringFulltextIndex);
            Repository.FilePoolPath = ZlpPathHelper.Combine(FInfo.DirectoryName, "_Eingang");
            if (!ZlpIOHelper.DirectoryExists(Repository.FilePoolPath))
                ZlpIOHelper.CreateDirectory(Repository.FilePoolPath);

            string AutoPath = ZlpPathHelper.Combine(FInfo.DirectoryName, "_Auto");
            if (!ZlpIOHelper.DirectoryExists(AutoPath))
                ZlpIOHelper.CreateDirectory(AutoPath);

            // The repository is registered as a virtual repository first and then initialized as
            // SQLite.
            SystemService.AddVirtualRepository(EnginePostfix, Repository);

            string InitializeErrorMessage = RepositoryService.Initialize(EnginePostfix, Repository, true, false, "");

            // On an initialization error, unless a password is required, the repository is
            // unregistered and retried as "SingleProjectFileSqlCe". If that also fails it is
            // unregistered again, the user is informed and null is returned. When a password is
            // required, the error is not treated as a failure and the repository is returned.
            if (!String.IsNullOrWhiteSpace(InitializeErrorMessage) && !Repository.PasswordForRepositoryRequired)
            {
                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFProjectController_PrepareProjectAsFile_2, Repository.Name, InitializeErrorMessage));
                if (SystemService.RemoveVirtualRepository(EnginePostfix, Repository))
                {
                    RepositoryService.RemoveRepositoryInstance(EnginePostfix, Repository.Id);
                }

                Repository.RepositoryType = "SingleProjectFileSqlCe";
                SystemService.AddVirtualRepository(EnginePostfix, Repository);
                InitializeErrorMessage = RepositoryService.Initialize(EnginePostfix, Repository, true, false, "");
                if (!String.IsNullOrWhiteSpace(InitializeErrorMessage))
                {
                    if (SystemService.RemoveVirtualRepository(EnginePostfix, Repository))
                    {
                        RepositoryService.RemoveRepositoryInstance(EnginePostfix, Repository.Id);
                    }
                    Mouse.OverrideCursor = null;

                    EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format(Strings.NFProjectController_PrepareProjectAsFile_2, Repository.Name, InitializeErrorMessage));
                    InfrastructureClientService.ShowMessageBox(String.Format(Strings.NFProjectController_PrepareProjectAsFile_3, FInfo.Name), Strings.NFProjectController_PrepareProjectAsFile_Hinweis, NFMessageBoxButton.OK, NFMessageBoxImage.Information);
                    return null;
                }
            }

            DocumentService.Initialize(EnginePostfix, Repository);

            if (!InfrastructureClientService.AccessibleRepositorys.Contains(Repository))
                InfrastructureClientService.AccessibleRepositorys.Add(Repository);

            return Repository;
        }

        public void RecreateSyncCopyInfos(NFStructureItemViewModel StructureItemViewModel)
        {
            // Rebuilds the project's sync information from the repository. The map entry is
            // replaced by the result of RepositoryService.GetSyncCopyMap, every existing
            // "$NF_SyncGroupInfo" tag is removed from the project and deleted in the repository,
            // and new tags are written and saved.
            if (SyncCopyMap.ContainsKey(StructureItemViewModel))
                SyncCopyMap.Remove(StructureItemViewModel);

            Dictionary<Guid, List<Guid>> PartMap = RepositoryService.GetSyncCopyMap(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project.Id);

            SyncCopyMap.Add(StructureItemViewModel, PartMap);

            List<Guid> StaleTagIdList = new List<Guid>();
            // ToList takes a snapshot, so tags can be removed from Project.Tags inside the loop.
            foreach (NFTag Tag in StructureItemViewModel.Project.Tags.Where(
                                n => n.Name.Equals("$NF_SyncGroupInfo", StringComparison.InvariantCultureIgnoreCase)).ToList())
            {
                StaleTagIdList.Add(Tag.Id);
                StructureItemViewModel.Project.Tags.Remove(Tag);
            }

            if (StaleTagIdList.Any())
            {
                RepositoryService.DeleteTags(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StaleTagIdList);
            }

            // A new marker tag comes first, then one tag per group with its member ids joined by
            // commas: group G with [A, B, C] gives ValueGuid G and ValueString "A,B,C", the format
            // OpenProjectWorker_DoWork parses.
            NFTag FirstTag = NFTag.GetInstance(StructureItemViewModel.Project.Id);
            FirstTag.Type = "GuidString";
            FirstTag.Name = "$NF_SyncGroupInfo";
            FirstTag.SortIndex = 0;
            StructureItemViewModel.Project.AddTag(FirstTag);

            foreach (KeyValuePair<Guid, List<Guid>> Pair in PartMap)
            {
                NFTag Tag = NFTag.GetInstance(StructureItemViewModel.Project.Id);
                Tag.Type = "GuidString";
                Tag.Name = "$NF_SyncGroupInfo";
                Tag.SortIndex = 0;

                bool First = true;
                Tag.ValueGuid = Pair.Key;
                foreach (Guid NodeGuid in Pair.Value)
                {
                    if (!First)
                        Tag.ValueString += ",";

                    Tag.ValueString += NodeGuid.ToString();
                    First = false;
                }
                StructureItemViewModel.Project.AddTag(Tag);
            }

            RepositoryService.SaveProject(StructureItemViewModel.Engine.EndpointNamePostfix, StructureItemViewModel.Repository.Id, StructureItemViewModel.Project, false, false, false, false);
        }

        public NFProject CreateTestProject(NFRepository Repository, NFImportDefinition ImportDefinition, bool RandomGuids, int MaxDepth, int MaxStructureNodeCountPerLevel, int MaxListItemCountPerRelationColumn, int SyncGroupCount, int MaxSyncGroupMemberCount, string AnnotationTextRtf, string AttachmentsPath)
        {
            try
            {
                    // Generates a populated project in Repository. It builds the project with a
                    // sync marker tag, annotation and relation columns, then loads documents from
                    // the top level of AttachmentsPath. Random node levels follow, with list
                    // items, annotations, attachments and sync groups, and finally one tag per
                    // used group. Any exception makes it return null.
                    int CurrentDepth = 0;

                    List<NFDocument> Documents = new List<NFDocument>();
                    
                    // SyncGroupCount fresh group ids start as free slots (null), which node
                    // generation then binds to documents.
                    _SyncCopiesMap.Clear();
                    for (int i = 0; i < SyncGroupCount; i++)
                        _SyncCopiesMap.Add(Guid.NewGuid(), null);

                    // Projekt
                    NFProject NewProject = NFProject.GetInstance();

                    if (ImportDefinition.ProjectGuid != Guid.Empty)
                    {
                        Dictionary<Guid, Guid> IdMap = new Dictionary<Guid, Guid>();
                        NewProject.CreateNewIds(ImportDefinition.ProjectGuid, IdMap);
                        NewProject.UpdateLinkIds(IdMap);
                    }
                    NewProject.Title = ImportDefinition.ProjectTitle;

                    // Tag für Synchronisation hinzfügen
                    NFTag Tag = NFTag.GetInstance(NewProject.Id);
                    Tag.Type = "GuidString";
                    Tag.Name = "$NF_SyncGroupInfo";
                    Tag.SortIndex = 0;
                    NewProject.AddTag(Tag);

                    // Notiz für Projekt
                    NFAnnotation Annotation = NFAnnotation.GetInstance(NewProject.Id);
                    Annotation.LogicalType = 0;
                    Annotation.ReadOnly = false;
                    Annotation.SourceMimeFormat = "application/rtf";
                    Annotation.ContentTextMimeFormat = "application/nfrtf";
                    Annotation.ContentText = AnnotationTextRtf;
                    NewProject.AddAnnotation(Annotation);

                    NewProject.FilesInFilesystem = ImportDefinition.FileStoreFilesystem;
                    if (NewProject.FilesInFilesystem)
                    {
                        NewProject.FileWorkspacePath = ImportDefinition.ProjectFilesBasePath;
                    }

                    // Verweisspalten für Projekt
                    if (ImportDefinition.RelationColumnNames.Count == 0)
                    {
                        NFRelationColumn RelationColumn1 = NFRelationColumn.GetInstance(NewProject.Id, NFRelationColumnType.Default);
                        RelationColumn1.Title = "Standard";
                        RelationColumn1.Category = "RelationColumn_Standard";
                        NewProject.AddRelationColumn(RelationColumn1, -1);
                    }
                    else
                    {
                        if (ImportDefinition.RelationColumnNames.Count == ImportDefinition.RelationColumnCategories.Count)
                        {
                            for (int i = 0; i < ImportDefinition.RelationColumnNames.Count; i++)
                            {
                                NFRelationColumn RelationColumn1 = NFRelationColumn.GetInstance(NewProject.Id, i == 0 ? NFRelationColumnType.Default : NFRelationColumnType.Standard);
                                RelationColumn1.Title = ImportDefinition.RelationColumnNames[i];
                                RelationColumn1.Category = ImportDefinition.RelationColumnCategories[i];
                                NewProject.AddRelationColumn(RelationColumn1, -1);
                            }
                        }
                    }

                    // Dokumente einladen
                    if (ZlpIOHelper.DirectoryExists(AttachmentsPath))
                    {
                        string LocalTempPath = ZlpPathHelper.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

                        // Only files directly in AttachmentsPath are loaded. Each successfully
                        // saved document is added to Documents, the pool used for random
                        // attachments.
                        foreach (ZlpFileInfo OriginalFile in ZlpIOHelper.GetFiles(AttachmentsPath, "*.*", SearchOption.TopDirectoryOnly))
                        {
                            NFDocument Document = null;

                            ZlpFileInfo FInfo = new ZlpFileInfo(OriginalFile);

                            // Kopie in Nicht-Eingang-Stelle, falls aktueller Pfad im Eingangsordner des Repositorys ist
                            // Ist ein Workaround für PDF-Dokumente, da diese beim Checkout im Eingangspfad gesperrt bleiben!
                            ZlpIOHelper.CreateDirectory(LocalTempPath);

                            if (!Repository.SingleProjectFile && (FInfo.Extension.ToLower() == @".pdf"))
                            {
                                String TempFilename = ZlpPathHelper.Combine(LocalTempPath, FInfo.Name);
                                ZlpIOHelper.CopyFile(OriginalFile.FullName, TempFilename, true);
                                FInfo = new ZlpFileInfo(TempFilename);
                                FInfo.Refresh();
                            }


                            string Filename = FInfo.Name;
                            string FilenameSource = FInfo.FullName;

                            // For a single-project file, a file outside the project workspace, or
                            // inside the repository's file pool, is copied into the workspace's
                            // _Auto folder under a unique name. Files already in _Auto, or
                            // elsewhere in the workspace, are used in place. These comparisons are
                            // prefix tests on lower-cased paths.
                            if (Repository.SingleProjectFile)
                            {
                                String AutoPath = ZlpPathHelper.Combine(NewProject.FileWorkspacePath, "_Auto");

                                if (!ZlpIOHelper.DirectoryExists(AutoPath))
                                    ZlpIOHelper.CreateDirectory(AutoPath);

                                if (!FInfo.DirectoryName.ToLower().StartsWith(AutoPath.ToLower()))
                                {
                                    // Wenn die Datei nicht schon im _Auto Pfad liegt
                                    if (!FInfo.DirectoryName.ToLower().StartsWith(NewProject.FileWorkspacePath.ToLower())
                                        || FInfo.DirectoryName.ToLower().StartsWith(Repository.FilePoolPath.ToLower()))
                                    {
                                        //Wenn der Pfad nicht schon allgemein aktiv ist
                                        RepositoryService.EnableFileWatcher(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, false);
                                        // The file watcher is off during the copy and is switched
                                        // back on in both outcomes; a failed copy skips this file.
                                        try
                                        {
                                            string CopiedFilename = NFFileInfo.EnsureUniqueFilename(AutoPath, FInfo, true);
                                            if (!ZlpIOHelper.FileExists(CopiedFilename))
                                            {
                                                // Falls eine Datei für Cases vorher kopiert wurde
                                                ZlpIOHelper.CopyFile(FInfo.FullName, CopiedFilename, true);
                                            }

                                            FInfo = new ZlpFileInfo(CopiedFilename);
                                            FInfo.Refresh();
                                            RepositoryService.EnableFileWatcher(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, true);
                                        }
                                        catch
                                        {
                                            RepositoryService.EnableFileWatcher(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, true);
                                            continue;
                                        }
                                    }
                                }
                            }
                            // FileUploadNeccessary may also return an existing Document for the
                            // file. A known document still needs an upload if its file is missing
                            // from the document store, while single-project files never upload.
                            bool FileUploadNeccessary = RepositoryService.FileUploadNeccessary(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, FInfo, NewProject.Id, NewProject.FileWorkspacePath, ref Document);

                            if (!FileUploadNeccessary && (Document != null))
                            {
                                FileUploadNeccessary = !DocumentService.Exists(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject.Id, Document);
                            }

                            if (Repository.SingleProjectFile)
                            {
                                FileUploadNeccessary = false;
                            }

                            // Ist Document noch null, dann neu erstellen ....
                            if (Document == null)
                            {
                                // When no document exists yet, a new file and document are built.
                                // They take the project id when files live in the filesystem, and
                                // the file gets page count 1.
                                NFFile File = NFFile.GetInstance(FInfo, FileUploadNeccessary, NewProject.FilesInFilesystem, NewProject.FileWorkspacePath);
                                if (RandomGuids)
                                {
                                    File.Id = Guid.NewGuid();
                                }
                                File.FilenameSource = FilenameSource;
                                if (NewProject.FilesInFilesystem)
                                {
                                    File.MyProjectId = NewProject.Id;
                                }
                                SystemService.SetFileSource(File);
                                File.PageCount = 1;

                                Document = NFDocument.GetInstance();
                                if (RandomGuids)
                                {
                                    Document.Id = Guid.NewGuid();
                                }
                                Document.Title = FInfo.Name;
                                if (NewProject.FilesInFilesystem)
                                {
                                    Document.MyProjectId = NewProject.Id;
                                }
                                Document.AddFile(File, -1);
                            }
                            else
                            {
                                // For an existing document, the file with the same lower-cased
                                // extension is refreshed, and an Unchanged document is marked
                                // Modified so the save below stores it.
                                if (Document.Files.Count > 0)
                                {
                                    NFFile MainFile = Document.Files.FirstOrDefault(n => n.Extension == FInfo.Extension.ToLower());
                                    if (MainFile != null)
                                    {
                                        MainFile.Refresh(FInfo, FileUploadNeccessary, NewProject.FilesInFilesystem, NewProject.FileWorkspacePath, false);
                                        MainFile.PageCount = 1;
                                    }

                                    // Falls Dokument noch geändert werden kann, dann Änderungsstatus beibehalten
                                    if (Document.State == NFEntityState.Unchanged)
                                    {
                                        Document.State = NFEntityState.Modified;
                                    }
                                }
                            }

                            // Only documents saved successfully are uploaded when needed and
                            // offered for attachments.
                            if ((Document != null) && (RepositoryService.SaveDocument(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, Document, true, false) == NFSaveResult.Ok))
                            {
                                if (FileUploadNeccessary)
                                {
                                    DocumentService.Upload(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject.Id, Document, true, false, "");
                                }

                                Documents.Add(Document);
                            }
                        }
                    }

                    // Node generation starts only after the project itself is saved. One tag is
                    // then added per sync group that was bound, free groups are skipped, and the
                    // project is saved again.
                    if (RepositoryService.SaveProject(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject, false, false, false, false) == NFSaveResult.Ok)
                    {
                        AddTestStructureNodesRecursive(Repository,
                                                       NewProject,
                                                       ImportDefinition,
                                                       RandomGuids,
                                                       MaxDepth,
                                                       MaxStructureNodeCountPerLevel,
                                                       MaxListItemCountPerRelationColumn,
                                                       MaxSyncGroupMemberCount,
                                                       AttachmentsPath,
                                                       AnnotationTextRtf,
                                                       Documents,
                                                       ref CurrentDepth);

                        foreach (KeyValuePair<Guid, Tuple<Guid, List<Guid>>> Pair in _SyncCopiesMap)
                        {
                            if (Pair.Value == null)
                                continue;

                            Tag = NFTag.GetInstance(NewProject.Id);
                            Tag.Type = "GuidString";
                            Tag.Name = "$NF_SyncGroupInfo";
                            Tag.SortIndex = 0;

                            bool First = true;
                            Tag.ValueGuid = Pair.Key;
                            foreach (Guid NodeGuid in Pair.Value.Item2)
                            {
                                if (!First)
                                    Tag.ValueString += ",";

                                Tag.ValueString += NodeGuid.ToString();
                                First = false;
                            }
                            NewProject.AddTag(Tag);
                        }
                        RepositoryService.SaveProject(InfrastructureClientService.AccessibleEngines.First().EndpointNamePostfix, Repository.Id, NewProject, false, false, false, false);
                    }

                    return NewProject;
                }
            catch (Exception)
            {
                // Any failure during generation makes the method return null instead of a project.
                return null;
            }
        }
        #endregion
        //---------------------------------------------------------------
        #region Events
        //---------------------------------------------------------------
        public override void SubscribeToEvents()
        {
            // Every handler runs on the UI thread, which their pane, cursor and bound-collection
            // changes need under WPF.
            EventAggregator.GetEvent<NFSelectProjectWindowEvent>().Subscribe(SelectProjectWindow, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectSelectedEvent>().Subscribe(ProjectSelected, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFPanelActivatedEvent>().Subscribe(PaneActivated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFPanelsClosedEvent>().Subscribe(PanesClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFCloseProjectEvent>().Subscribe(CloseProject, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Subscribe(CloseAllProjects, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Subscribe(AttachmentDialogShown, ThreadOption.UIThread);

            // Projekt
            EventAggregator.GetEvent<NFCreateProjectEvent>().Subscribe(CreateProject, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFOpenProjectEvent>().Subscribe(OpenProject, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFOpenProjectAsFileEvent>().Subscribe(OpenProjectAsFile, ThreadOption.UIThread);

            // Setting this flag marks the structures module as loaded; UnsubscribeFromEvents
            // clears it again.
            InfrastructureClientService.LoadedModulesAndVisibility["NFStructuresModule"] = true;
        }

        public override void UnsubscribeFromEvents()
        {
            // Removes each handler that SubscribeToEvents attached.
            EventAggregator.GetEvent<NFSelectProjectWindowEvent>().Unsubscribe(SelectProjectWindow);
            EventAggregator.GetEvent<NFProjectSelectedEvent>().Unsubscribe(ProjectSelected);
            EventAggregator.GetEvent<NFPanelActivatedEvent>().Unsubscribe(PaneActivated);
            EventAggregator.GetEvent<NFPanelsClosedEvent>().Unsubscribe(PanesClosed);
            EventAggregator.GetEvent<NFCloseProjectEvent>().Unsubscribe(CloseProject);
            EventAggregator.GetEvent<NFCloseAllProjectsEvent>().Unsubscribe(CloseAllProjects);
            EventAggregator.GetEvent<NFAttachmentDialogShownEvent>().Unsubscribe(AttachmentDialogShown);

            // Projekt
            EventAggregator.GetEvent<NFCreateProjectEvent>().Unsubscribe(CreateProject);
            EventAggregator.GetEvent<NFOpenProjectEvent>().Unsubscribe(OpenProject);
            EventAggregator.GetEvent<NFOpenProjectAsFileEvent>().Unsubscribe(OpenProjectAsFile);

            InfrastructureClientService.LoadedModulesAndVisibility["NFStructuresModule"] = false;
        }
        #endregion
        //---------------------------------------------------------------
        #region Overrides
        //---------------------------------------------------------------
        public override string ToString()
        {
            return base.ToString();
        }
        #endregion
        //---------------------------------------------------------------
        #region Private
        //---------------------------------------------------------------

        private void SelectProjectWindow(NFStructureItemViewModel StructureItemViewModel)
        {
            // Brings an already registered pane to the front; items without a pane are ignored.
            if (_DocumentPanes.ContainsKey(StructureItemViewModel))
                _DocumentPanes[StructureItemViewModel].Value.IsSelected = true;
        }

        private void ProjectSelected(NFStructureItemViewModel StructureItemViewModel)
        {
            // Handler for NFProjectSelectedEvent, also called directly after creating or opening a
            // project; it wraps OpenAndSelectProject in a trace scope.
            using (TraceManager.StartTrace(CommonInfrastructureService.TraceCategory))
            {
                OpenAndSelectProject(StructureItemViewModel);
            }
        }

        /// <summary>
        /// Bei Aktivierung eines Panels
        /// </summary>
        private void PaneActivated(RadPane Pane)
        {
            // Only document panes registered in _DocumentPanes matter; the lookup compares each
            // view with the activated pane and yields a null key when none matches. The active
            // references and the activation event change only when the project differs from the
            // last activated one.
            RadDocumentPane DocPane = Pane as RadDocumentPane;

            if (DocPane != null)
            {
                KeyValuePair<NFStructureItemViewModel, Lazy<INFProjectStructureView>> KV = _DocumentPanes.FirstOrDefault(n => n.Value.Value.Equals(DocPane));

                if (KV.Key == null)
                    return;

                if (ReferenceEquals(_LastActivatedStructureItemViewModel, KV.Key) == false)
                {
                    InfrastructureClientService.ActiveOpenStructureItemViewModel = KV.Key;
                    InfrastructureClientService.ActiveOpenProjectStructureViewModel = KV.Value.Value.ViewModel;

                    EventAggregator.GetEvent<NFProjectActivatedEvent>().Publish(KV.Key);

                    _LastActivatedStructureItemViewModel = KV.Key;
                }
            }
        }

        private void PanesClosed(IEnumerable<RadPane> Panes)
        {
            // Tears down each closed project pane in turn. Subscribers are told, registrations
            // removed, sync groups persisted to tags and tree state saved. Single-file
            // repositories are unregistered, the export released, and the project reset and closed
            // in the tree manager. Once no pane is left, the global active state is cleared.
            Mouse.OverrideCursor = Cursors.Wait;

            foreach (RadPane Pane in Panes)
            {
                RadDocumentPane DocPane = Pane as RadDocumentPane;

                if (DocPane != null)
                {
                    foreach (KeyValuePair<NFStructureItemViewModel, Lazy<INFProjectStructureView>> DocumentPane in _DocumentPanes)
                    {
                        if (DocumentPane.Value.Value.Equals(DocPane))
                        {
                            // Subscribers are notified before any registration is removed, so the
                            // project is still in the open lists while they run.
                            foreach (INFProjectClosedSubscriber Subscriber in InfrastructureClientService.ProjectClosedSubscribers)
                            {
                                Subscriber.ProjectClosed(DocumentPane.Key);
                            }

                            InfrastructureClientService.OpenProjectStructureViewModels.Remove(DocumentPane.Value.Value.ViewModel);

                            // _DocumentPanes is changed while it is being enumerated. The break at
                            // the end of this block leaves the loop before the enumerator is
                            // advanced, which would otherwise throw InvalidOperationException.
                            _DocumentPanes.Remove(DocumentPane.Key);
                            InfrastructureClientService.OpenStructureItems.Remove(DocumentPane.Key);

                            try
                            {
                                // Falls das geschlossene Projekt Synchronisationsgruppen hatte
                                if (SyncCopyMap.ContainsKey(DocumentPane.Key))
                                {
                                    // Speicherung nur wenn SyncMapGroups angepasst wurden und kein Read-Only Projekt
                                    if(!DocumentPane.Key.IsReadOnly)
                                    {
                                        // For writable projects the tags are brought in line with
                                        // SyncCopyMap. Tags of groups no longer in the map are
                                        // removed and deleted in the repository, changed member
                                        // lists are rewritten, and new groups get a tag. Read-only
                                        // projects skip this, but their map entry is still dropped
                                        // below.
                                        List<Guid> DeleteTagGuids = new List<Guid>();

                                        foreach (NFTag Tag in DocumentPane.Key.Project.Tags.Where(n => n.Name.Equals("$NF_SyncGroupInfo", StringComparison.InvariantCultureIgnoreCase) && (n.ValueGuid != Guid.Empty)).ToList())
                                        {
                                            if (!SyncCopyMap[DocumentPane.Key].ContainsKey(Tag.ValueGuid))
                                            {
                                                DeleteTagGuids.Add(Tag.Id);
                                                DocumentPane.Key.Project.RemoveTag(Tag);
                                            }
                                        }

                                        if (DeleteTagGuids.Any())
                                        {
                                            RepositoryService.DeleteTags(DocumentPane.Key.Engine.EndpointNamePostfix, DocumentPane.Key.Repository.Id, DeleteTagGuids);
                                        }

                                        bool SaveProject = false;

                                        foreach (KeyValuePair<Guid, List<Guid>> Pair in SyncCopyMap[DocumentPane.Key])
                                        {
                                            NFTag Tag = DocumentPane.Key.Project.Tags.FirstOrDefault(n => (n.Name.Equals("$NF_SyncGroupInfo", StringComparison.InvariantCultureIgnoreCase) && (n.ValueGuid == Pair.Key)));
                                            if (Tag != null)
                                            {
                                                string NodeGuidString = String.Empty;
                                                bool First = true;
                                                // Members are de-duplicated when written, so [A, B,
                                                // A] becomes "A,B". A tag is rewritten only when
                                                // this text differs, ignoring case, from the stored
                                                // value, so unchanged groups trigger no save.
                                                foreach (Guid NodeGuid in Pair.Value.Distinct())
                                                {
                                                    if (!First)
                                                        NodeGuidString += ",";
                                                    NodeGuidString += NodeGuid.ToString();
                                                    First = false;
                                                }
                                                if (!Tag.ValueString.Equals(NodeGuidString, StringComparison.InvariantCultureIgnoreCase))
                                                {
                                                    Tag.ValueString = NodeGuidString;
                                                    Tag.Modified(true);
                                                    SaveProject = true;
                                                }
                                            }
                                            else
                                            {
                                                Tag = NFTag.GetInstance(DocumentPane.Key.Project.Id);
                                                Tag.Type = "GuidString";
                                                Tag.Name = "$NF_SyncGroupInfo";
                                                Tag.SortIndex = 0;

                                                bool First = true;
                                                Tag.ValueGuid = Pair.Key;
                                                foreach (Guid NodeGuid in Pair.Value.Distinct())
                                                {
                                                    if (!First)
                                                        Tag.ValueString += ",";

                                                    Tag.ValueString += NodeGuid.ToString();
                                                    First = false;
                                                }
                                                DocumentPane.Key.Project.AddTag(Tag);
                                                SaveProject = true;
                                            }
                                        }

                                        if (SaveProject)
                                        {
                                            // The project is saved only when a tag was changed or
                                            // added; tag deletions were already sent to the
                                            // repository above.
                                            RepositoryService.SaveProject(DocumentPane.Key.Engine.EndpointNamePostfix, DocumentPane.Key.Repository.Id, DocumentPane.Key.Project, false, false, false, true);
                                        }
                                    }

                                    // Projekt-SyncMapKeys wieder entfernen
                                    SyncCopyMap.Remove(DocumentPane.Key);
                                }
                            }
                            catch (Exception Exception)
                            {
                                // Errors while persisting sync groups are logged and do not stop
                                // the rest of the teardown.
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format("EXCEPTION while saving ProjectSyncCopyMap for project '{0}':\n", DocumentPane.Key.Project.Title));
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(NFDebugTools.GetExceptionMessage(Exception, true, true, true, -1));
                            }

                            // TreeViewStates in den Properties speichern
                            if (DocumentPane.Value.IsValueCreated)
                            {
                                // Expanded and selected node states are saved before the view is
                                // released.
                                DocumentPane.Value.Value.ViewModel.SaveExpandedState();

                                DocumentPane.Value.Value.ViewModel.SaveAllSelectedNodes();
                            }

                            // Cleanup
                            if (DocumentPane.Key.Repository.SingleProjectFile)
                            {
                                // Remove VirtualRepository
                                if (SystemService.RemoveVirtualRepository(DocumentPane.Key.Engine.EndpointNamePostfix, DocumentPane.Key.Repository))
                                {
                                    // Single-file repositories prepared through
                                    // PrepareProjectAsFile are unregistered on close: the virtual
                                    // repository, its repository and document service instances,
                                    // and its AccessibleRepositorys entry are all removed.
                                    RepositoryService.RemoveRepositoryInstance(DocumentPane.Key.Engine.EndpointNamePostfix, DocumentPane.Key.Repository.Id);

                                    // Remove DocumentManager Entry
                                    DocumentService.RemoveRepositoryInstance(DocumentPane.Key.Engine.EndpointNamePostfix, DocumentPane.Key.Repository.Id);
                                }

                                // Remove from Accessible Repositorys
                                if (InfrastructureClientService.AccessibleRepositorys.Contains(DocumentPane.Key.Repository))
                                {
                                    InfrastructureClientService.AccessibleRepositorys.Remove(DocumentPane.Key.Repository);
                                }
                            }

                            EventAggregator.GetEvent<NFProjectClosedEvent>().Publish(DocumentPane.Key);

                            // The view's MEF export is released after NFProjectClosedEvent is
                            // published; the project is then emptied and closed in the tree
                            // manager.
                            MefContainer.ReleaseExport<INFProjectStructureView>(DocumentPane.Value);

                            ResetProject(DocumentPane.Key.Project);

                            ProjectTreeManager.CloseProject(DocumentPane.Key.Repository.Id, DocumentPane.Key.Project.Id);

                            break;
                        }
                    }

                    // Once no pane remains, activation tracking is reset and
                    // NFAllProjectsClosedEvent published. Cut flags of the last active tree are
                    // removed, the active references and OpenStructureItems are cleared and
                    // subscribers notified. Finally, commands are refreshed and the start page is
                    // shown again.
                    if (_DocumentPanes.Count == 0)
                    {
                        _LastActivatedStructureItemViewModel = null;

                        EventAggregator.GetEvent<NFAllProjectsClosedEvent>().Publish(null);

                        if (InfrastructureClientService.ActiveOpenProjectStructureViewModel != null)
                        {
                            InfrastructureClientService.ActiveOpenProjectStructureViewModel.RemoveAllCutFlags(true);
                        }

                        InfrastructureClientService.ActiveOpenStructureItemViewModel = null;
                        InfrastructureClientService.ActiveOpenProjectStructureViewModel = null;

                        InfrastructureClientService.OpenStructureItems.Clear();

                        foreach (INFAllProjectsClosedSubscriber Subscriber in InfrastructureClientService.AllProjectsClosedSubscribers)
                        {
                            Subscriber.AllProjectsClosed();
                        }

                        // Globale Commands aktualisieren
                        EventAggregator.GetEvent<NFRefreshGlobalCommandStatesEvent>().Publish(null);
                        EventAggregator.GetEvent<NFShowStartPaneEvent>().Publish(true);
                    }
                }
            }

            Mouse.OverrideCursor = null;
        }
        #endregion
        //---------------------------------------------------------------
    }
}

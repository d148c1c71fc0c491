/*
 * Drives the project navigation pane as a single shared view model that holds one repository item
 * per reachable repository, each listing structure items for its projects. RefreshNavigation
 * rebuilds that data in two phases: a background task contacts the repositories of each accessible
 * engine, checks connection and access rights and collects repository-to-project lists, then a
 * continuation on the captured UI scheduler builds the view models, refills the shared lists on
 * InfrastructureClientService and restores the saved selection. Handlers attached in
 * SubscribeToEvents keep the selection and project lists in step with project create, open,
 * activate, close and reload events. Those handlers are attached and detached as the pane is shown
 * or hidden. The docking and refresh handlers attached in the constructor stay until Dispose.
 */
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Projects
{

    /// <summary>
    /// Project Navigation View Model (Container for RepositoryItems)
    /// </summary>
    [Export(typeof(NFProjectNavigationViewModel))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFProjectNavigationViewModel : NFViewModel, INFShutDownSubscriber, INFAllProjectsClosedSubscriber
    {
        #region Private Members

        /// <summary>
        /// Makes Dispose detach the constructor's handlers only on the first disposing call.
        /// </summary>
        private bool _Disposed;
        private List<NFRepository> _Repositories;
        /// <summary>
        /// Mirrors the repository of the last non-null SelectedItem; clearing the selection leaves
        /// it unchanged.
        /// </summary>
        private NFRepository _ActiveRepository;
        private Guid _MyGuid = Guid.NewGuid();
        /// <summary>
        /// Set by the RefreshNavigation continuation to a repository item whose repository is an
        /// offline SqlCe or SqLite store; if several qualify, the last one built is kept.
        /// </summary>
        private NFRepositoryItemViewModel _OfflineRepositoryItem;
        private NFRepositoryItemViewModel _SelectedItem;
        /// <summary>
        /// Starts at 1 until GetSettings replaces it with the stored value, or 3 when none is
        /// stored.
        /// </summary>
        private int _ActiveRepositoriesCount = 1;
        /// <summary>
        /// Written by ProjectActivated and read then cleared by ProjectClosed, so closing a project
        /// can bring back the one activated before it.
        /// </summary>
        private NFStructureItemViewModel _LastActivatedStructureItemViewModel;
        private readonly Stopwatch _StopWatch = new Stopwatch( );
        /// <summary>
        /// Written alongside _LastActivatedStructureItemViewModel but not cleared when a project
        /// closes.
        /// </summary>
        private NFStructureItemViewModel _SetActivatedStructureItemViewModel;

        /// <summary>
        /// Captured at construction, so the instance must be created on a thread that has a
        /// synchronization context (the UI thread); otherwise FromCurrentSynchronizationContext
        /// throws InvalidOperationException. RefreshNavigation runs its continuation on this
        /// scheduler so that the bound collections are changed on that thread.
        /// </summary>
        private readonly TaskScheduler _UiScheduler = TaskScheduler.FromCurrentSynchronizationContext();

        #endregion

        #region Constructors
        /// <summary>
        /// The three handlers attached here remain in place until Dispose, whatever the pane's
        /// visibility, which lets a later refresh show the pane again after it has been hidden.
        /// SubscribeToEvents runs while View is still null, so it attaches the toggled handlers
        /// without recording module visibility.
        /// </summary>
        public NFProjectNavigationViewModel() : base(true)
        {
            // ThreadOption.UIThread makes Prism deliver these events on the UI thread whatever
            // thread publishes them.
            EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Subscribe(DockingConfigLoaded, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Subscribe(DockingPaneClosed, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFRefreshNavigationEvent>().Subscribe(RefreshNavigation, ThreadOption.UIThread);

            SubscribeToEvents( );

            RepositoryItems = new NFObservableCollection<NFRepositoryItemViewModel>( );

            // CanNewRepository is evaluated again whenever UpdateCommandStates raises
            // CanExecuteChanged.
            NewRepositoryCommand = new DelegateCommand(OnNewRepository, CanNewRepository);
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Handlers are detached only on the first call with disposing set; _Disposed is set on
        /// every path, so later calls just pass on to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                {
                    EventAggregator.GetEvent<NFRefreshNavigationEvent>( ).Unsubscribe(RefreshNavigation);
                    EventAggregator.GetEvent<NFDockingConfigLoadedEvent>().Unsubscribe(DockingConfigLoaded);
                    EventAggregator.GetEvent<NFDockingPaneClosedEvent>().Unsubscribe(DockingPaneClosed);

                    // Does no detaching of its own when the pane's handlers are already detached,
                    // because UnsubscribeFromEvents returns early when _SubscribedToEvents is
                    // false.
                    UnsubscribeFromEvents( );
                }
            }

            _Disposed = true;
            base.Dispose(disposing);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Assigned from outside after construction; ViewVisible reads it without a null check, so
        /// it must be set before ViewVisible is used.
        /// </summary>
        public INFProjectNavigationView View { get; set; }

        /// <summary>
        /// The getter reports the inverse of View.Hidden(). The setter acts only when the requested
        /// state differs from the current one: Hidden() == value is true when hidden and asked to
        /// show (true == true) or shown and asked to hide (false == false). Showing happens before
        /// subscribing, so SubscribeToEvents records the module as visible; unsubscribing happens
        /// before hiding.
        /// </summary>
        public bool ViewVisible
        {
            get
            {
                return !View.Hidden( );
            }

            set
            {
                if (View.Hidden( ) == value)
                {
                    if (value)
                    {
                        View.Show( );
                        SubscribeToEvents( );
                    }
                    else
                    {
                        UnsubscribeFromEvents( );
                        View.Hide( );
                    }

                    // Raised only when the visibility actually changed.
                    RaisePropertyChanged("ViewVisible");
                }
            }
        }

        // Repository aus dem Projects-Listbox

        public NFRepositoryItemViewModel SelectedItem
        {
            get
            {
                return _SelectedItem;
            }

            set
            {
                // Reference comparison, so assigning the same item again does nothing. Assigning
                // null only raises PropertyChanged and leaves the active repository, saved
                // settings and published selection as they were.
                if (_SelectedItem != value)
                {
                    _SelectedItem = value;

                    RaisePropertyChanged("SelectedItem");

                    if (_SelectedItem != null)
                    {
                        _ActiveRepository = _SelectedItem.Repository;
                        // Keeps the application-wide notion of the active repository in step with
                        // the list selection.
                        InfrastructureClientService.ActiveRepositoryInNavigation = _SelectedItem.Repository;

                        // Letzte Classification könnte anders als die ActiveRepositoryInNavigation sein.
                        _SelectedItem.SelectedItem = null;
                        // The setter resets the item's inner selection and current item, so
                        // callers that want to select a project must assign those after assigning
                        // SelectedItem, as ProjectActivated and SelectProject do.
                        _SelectedItem.CurrentItem = null;

                        ((DelegateCommand)_SelectedItem.NewProjectCommand).RaiseCanExecuteChanged( );

                        // Any successful selection enables the view model.
                        this.IsEnabled = true;

                        // Both settings are read back by the RefreshNavigation continuation to
                        // pick the initial selection on the next refresh.
                        SystemService.SaveSetting("SelectedRepositoryType", _SelectedItem.Repository.RepositoryType);
                        SystemService.SaveSetting("SelectedRepositoryGuid", _SelectedItem.Repository.Id);

                        // Runs after the active repository has changed, so the item's command
                        // states are evaluated against the new selection.
                        _SelectedItem.UpdateCommandStates( );

                        // Published last, after ActiveRepositoryInNavigation and the saved
                        // settings are updated, so subscribers see a consistent state.
                        EventAggregator.GetEvent<NFRepositoryInNavigationSelectedEvent>( ).Publish(_SelectedItem.Repository);
                    }
                }
            }
        }

        public NFRepositoryItemViewModel OfflineRepositoryItem
        {
            get
            {
                return _OfflineRepositoryItem;
            }

            set
            {
                _OfflineRepositoryItem = value;
            }
        }

        /// <summary>
        /// Bound list of repository items; RefreshNavigation clears it on the UI thread and its
        /// continuation refills it there.
        /// </summary>
        public NFObservableCollection<NFRepositoryItemViewModel> RepositoryItems { get; set; }

        /// <summary>
        /// Set by ProjectActivated to the structure item that was last activated.
        /// </summary>
        public NFStructureItemViewModel SetActivatedStructureItemViewModel
        {
            get
            {
                return _SetActivatedStructureItemViewModel;
            }
            set
            {
                _SetActivatedStructureItemViewModel = value;
            }
        }

        /// <summary>
        /// Persists the value as soon as it changes and raises PropertyChanged; setting the same
        /// value neither saves nor notifies.
        /// </summary>
        public int ActiveRepositoriesCount
        {
            get
            {
                return _ActiveRepositoriesCount;
            }

            set
            {
                if (_ActiveRepositoriesCount != value)
                {
                    _ActiveRepositoriesCount = value;

                    RaisePropertyChanged("ActiveRepositoriesCount");

                    // Saved here on every change, so SaveSettings writes a value that is already
                    // stored.
                    SystemService.SaveSetting("ActiveRepositoriesCount", _ActiveRepositoriesCount);
                }
            }
        }

        #endregion

        #region Commands

        public ICommand NewRepositoryCommand { get; private set; }

        /// <summary>
        /// Forwards to the selected repository item; SelectedItem must not be null when this is
        /// called.
        /// </summary>
        public void OnOpenProject()
        {
            SelectedItem.OnOpenProject( );
        }

        /// <summary>
        /// Forwards to the selected repository item; SelectedItem must not be null when this is
        /// called.
        /// </summary>
        public bool CanOpenProject()
        {
            return SelectedItem.CanOpenProject( );
        }

        /// <summary>
        /// Publishes with a null payload; the wizard is shown by whichever subscriber handles the
        /// event.
        /// </summary>
        private void OnNewRepository()
        {
            EventAggregator.GetEvent<NFShowNewRepositoryWizardEvent>().Publish(null);
        }

        /// <summary>
        /// Disabled while a background operation is running; otherwise enabled unless reader mode
        /// is on. For example, no background operation and ReaderMode false gives true, while
        /// ReaderMode true gives false.
        /// </summary>
        public bool CanNewRepository()
        {
            if (InfrastructureClientService.BackgroundOperationIsRunning)
            {
                return false;
            }

            return !InfrastructureClientService.ReaderMode;
        }

        #endregion

        #region Events

        /// <summary>
        /// After the docking layout is loaded the pane's hidden state may have changed without
        /// going through the ViewVisible setter, so bindings are told to read it again.
        /// </summary>
        private void DockingConfigLoaded(string Tag)
        {
            if (Tag == "NavigationPane")
            {
                RaisePropertyChanged("ViewVisible");
            }
        }

        /// <summary>
        /// A pane closed by the docking host bypasses the ViewVisible setter, so the toggled
        /// handlers are attached or detached here to match the visibility the view now reports.
        /// </summary>
        private void DockingPaneClosed(string Tag)
        {
            if (Tag == "NavigationPane")
            {
                RaisePropertyChanged("ViewVisible");

                if (ViewVisible)
                {
                    SubscribeToEvents( );
                }
                else
                {
                    UnsubscribeFromEvents( );
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole navigation from scratch. The UI thread first resets the shared lists
        /// and sets IsBusy, then a background task gathers repositories and their projects into
        /// allRepositories, and a continuation on _UiScheduler turns that data into view models and
        /// selects a repository. Repositories that fail a check are logged to the protocol and left
        /// out of the tree.
        /// </summary>
        private void RefreshNavigation(object Obj)
        {
            // Showing the pane through the setter also attaches the toggled handlers before the
            // rebuild starts.
            if ((View != null) && (!ViewVisible))
            {
                ViewVisible = true;
            }

            // Repositories flagged SingleProjectFile survive the reset; the snapshot is taken with
            // ToList because the source collection is cleared on the next line. All other entries
            // are re-added by the continuation only when they are reached again.
            var RepositoryLists = InfrastructureClientService.AccessibleRepositorys.Where((n) => n.SingleProjectFile).ToList( );

            InfrastructureClientService.AccessibleRepositorys.Clear();

            foreach (NFRepository r in RepositoryLists)
            {
                InfrastructureClientService.AccessibleRepositorys.Add(r);
            }

            // The tree and the shared lists are emptied before the background work starts, so the
            // view shows an empty, busy pane while loading.
            RepositoryItems.Clear();

            InfrastructureClientService.AccessibleStructureItems.Clear();
            InfrastructureClientService.InAccessibleRepositorys.Clear();
            InfrastructureClientService.RepositorysNotFound.Clear();

            IsBusy = true;

            // Written only by the background task and read only by the continuation, which starts
            // after the task has finished, so the two never touch it at the same time.
            // Dictionary.Add throws on an equal key.
            var allRepositories = new Dictionary<NFRepository, IList<NFProject>>( );
            // The task body runs off the UI thread; nothing in it touches RepositoryItems, which
            // the continuation builds.
            Task.Factory.StartNew(( ) =>
                {
                    #region Repositories im Hintergrund vorbereiten

                    // An exception that escapes the per-repository handling ends the loop over
                    // engines; the continuation still runs with whatever allRepositories holds by
                    // then.
                    try
                    {
                        foreach (NFEngine engine in InfrastructureClientService.AccessibleEngines)
                        {
                            // Materialized so the same list can be updated below and written back
                            // with SaveRepositories.
                            var Repositories = SystemService.GetRepositories(engine.EndpointNamePostfix).ToList( );

                            // Repositories without OutOfBandModeControl are marked once and take
                            // OutOfBandMode from the PdfEditorOutOfBandMode setting, default true;
                            // if any changed, the engine's repository list is saved and the
                            // setting is written back as false. Example: two unmarked repositories
                            // and no stored setting both receive true, and the setting is then
                            // stored as false for repositories first marked later.
                            var repoChanged = false;
                            foreach (var r in Repositories)
                            {
                                if (!r.OutOfBandModeControl)
                                {
                                    r.OutOfBandModeControl = true;
                                    r.OutOfBandMode = SystemService.GetBoolSetting("PdfEditorOutOfBandMode", true);
                                    repoChanged = true;
                                }
                            }

                            if (repoChanged)
                            {
                                SystemService.SaveRepositories(engine.EndpointNamePostfix, Repositories);

                                SystemService.SaveSetting("PdfEditorOutOfBandMode", false);
                            }

                            // The protocol header and the blank line at the end of the engine loop
                            // are written only for engines that have at least one repository.
                            if (Repositories.Any( ))
                            {
                                EventAggregator.GetEvent<NFProtocolLineEvent>( ).Publish("Konfigurierte Projektspeicher:");
                            }

                            foreach (NFRepository repository in Repositories)
                            {
                                // Disabled repositories are skipped silently and end up in none of
                                // the shared lists.
                                if (repository.Enabled)
                                {
                                    // File-based stores are checked for their directory before any
                                    // connection attempt; a missing directory puts the repository
                                    // into RepositorysNotFound and skips it, without adding it to
                                    // InAccessibleRepositorys.
                                    if (repository.SqlCe || repository.SqLite ||
                                        repository.OfflineSqlCe || repository.OfflineSqLite)
                                    {
                                        // Nachfolgende Prüfung auf SqlCe oder SqLite bewusst hier erfolgt.
                                        if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(repository.ConnectionStringRepository))
                                        {
                                            InfrastructureClientService.RepositorysNotFound.Add(repository);

                                            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>( ).Publish(String.Format(Strings.NFProjectNavigationViewModel_RefreshNavigation_, repository.Name, repository.ConnectionStringRepository));

                                            continue;
                                        }
                                    }

                                    EventAggregator.GetEvent<NFProtocolLineEvent>().Publish(string.Format(repository.Name));

                                    if (repository.MySql || repository.Oracle || repository.SqlServer)
                                    {
                                        // Bei Remote-Projektspeichern wird über die Config-Seed-Strings steuerbare Zugriffskontrolle geprüft, daher zunächst ein generelles Login von keinen Nöten.
                                        repository.PasswordForRepositoryRequired = false;
                                    }

                                    // Remembered on the repository so that the continuation can
                                    // find its engine again and GetProjects below can address it.
                                    repository.EnginePostfix = engine.EndpointNamePostfix;
                                    
                                    // Measures one repository's initialization; it is stopped on
                                    // each exit path and the time is reported only in trace mode.
                                    var sw = new Stopwatch( );
                                    sw.Restart( );

                                    // An empty or whitespace result means the connection
                                    // succeeded.
                                    var err = "";
                                    // A thrown exception counts as a failure whatever
                                    // PasswordForRepositoryRequired is: the repository goes into
                                    // both InAccessibleRepositorys and RepositorysNotFound and is
                                    // skipped.
                                    try
                                    {
                                        // Verbindung prüfen und Geschäftsdatenbank gegebenenfalls anlegen (SQLCE und SQLite sollten bereits beim Öffnen angelegt sein).
                                        err = RepositoryService.TryToConnect(engine.EndpointNamePostfix, repository);
                                    }
                                    catch (Exception ex)
                                    {
                                        sw.Stop( );

                                        InfrastructureClientService.InAccessibleRepositorys.Add(repository);
                                        InfrastructureClientService.RepositorysNotFound.Add(repository);
                                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFProjectNavigationViewModel_RefreshNavigation_2, repository.Name, repository.ConnectionStringRepository, ex.Message));
                                        continue;
                                    }

                                    // A returned error is ignored when the repository requires a
                                    // password, so such repositories continue with no rights
                                    // fetched. Remote server stores had the flag cleared above, so
                                    // an error from them always counts as a failure.
                                    if (!string.IsNullOrWhiteSpace(err) && !repository.PasswordForRepositoryRequired)
                                    {
                                        sw.Stop( );

                                        InfrastructureClientService.InAccessibleRepositorys.Add(repository);
                                        InfrastructureClientService.RepositorysNotFound.Add(repository);
                                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFProjectNavigationViewModel_RefreshNavigation_2, repository.Name, repository.ConnectionStringRepository, err));
                                        continue;
                                    }

                                    // Rights are reset first so that a skipped or failed query
                                    // leaves both at false.
                                    repository.ReadAccess = false;
                                    repository.WriteAccess = false;

                                    // Zugriffsrechte besorgen und auf Default-Zustand setzen.
                                    if (!repository.PasswordForRepositoryRequired)
                                    {
                                        // A failure here leaves both rights false, which makes the
                                        // check below mark the repository inaccessible.
                                        try
                                        {
                                            bool read = false; bool write = false;
                                            RepositoryService.GetAccessRights(engine.EndpointNamePostfix, repository.Id, out read, out write);

                                            repository.ReadAccess = read;
                                            repository.WriteAccess = write;
                                        }
                                        catch (Exception ex)
                                        {
                                            repository.ReadAccess = false;
                                            repository.WriteAccess = false;
                                            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format("Fehler beim Prüfen der Zugriffsrechte für Projektspeicher '{0}':\n\n{1}", repository.Name, NFDebugTools.GetExceptionMessage(ex, true, true, true, -1)));
                                        }
                                    }

                                    sw.Stop( );

                                    // Reports the elapsed hours, minutes and seconds of this
                                    // repository's initialization.
                                    if (CommonInfrastructureService.TraceMode)
                                    {
                                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFProjectNavigationViewModel_RefreshNavigation_Dauer_Initialisierung_von_Elvobex_Projektspeicher___0_____1_00___2_00___3_00_, repository.Name, sw.Elapsed.Hours, sw.Elapsed.Minutes, sw.Elapsed.Seconds));
                                    }


                                    // Without read access and without a password requirement, the
                                    // repository is reported as inaccessible and gets no tree
                                    // item. Repositories that require a password never take this
                                    // branch, even though their ReadAccess is still false here.
                                    if (!repository.ReadAccess && !repository.PasswordForRepositoryRequired)
                                    {
                                        InfrastructureClientService.InAccessibleRepositorys.Add(repository);

                                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(string.Format(Strings.NFProjectNavigationViewModel_RefreshNavigation_3, repository.Name, NFSystemTools.GetExecutingUsername( )));
                                    }
                                    else
                                    {
                                        // A password-protected repository with no Phrase1 is kept
                                        // with an empty project list; since its rights were not
                                        // fetched, ReadAccess is false and the continuation builds
                                        // an item with LoginRequired true and LoggedIn false.
                                        if (repository.PasswordForRepositoryRequired && string.IsNullOrWhiteSpace(repository.Phrase1))
                                        {
                                            allRepositories.Add(repository, new List<NFProject>( ));
                                            continue;
                                        }

                                        // Neue Fehlerbehandlung für cloned-Jointservice-Projektespeicher: 
                                        // Bekäme eine Exception und stürzt die ganze Prozedur ab und blockierte daher weitere Initialisierungen im Hintergrund.
                                        try
                                        {
                                            // Reached by repositories with read access and by
                                            // password-protected ones that have Phrase1. If
                                            // reading the projects throws, the error is logged and
                                            // the repository is left out of allRepositories, so it
                                            // gets no tree item and is not listed as inaccessible
                                            // either.
                                            var folders = RepositoryService.GetProjects(repository.EnginePostfix, repository.Id).ToList( ); 

                                            allRepositories.Add(repository, folders);
                                        }
                                        catch (Exception ex)
                                        {
                                            EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format("Fehler beim Einlesen der Projekte des Projektspeichers '{0}':\n\n{1}", repository.Name, NFDebugTools.GetExceptionMessage(ex, true, true, true, -1)));
                                        }
                                    }
                                }
                            }

                            if (Repositories.Any( ))
                            {
                                // A blank protocol line separates the output of one engine from
                                // the next.
                                EventAggregator.GetEvent<NFProtocolLineEvent>().Publish(" ");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Catches anything that escapes the per-repository handling, which ends
                        // processing of the remaining engines.
                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format("Fehler beim Einrichten der Projektspeicher (Vorbereitung im Hintergrund):\n\n{0}", NFDebugTools.GetExceptionMessage(ex, true, true, true, -1)));
                    }

                    #endregion
                }).ContinueWith((t) =>
                {
                    #region Repositories im UI-Thread verarbeiten

                    // Runs on _UiScheduler because it changes RepositoryItems and the shared
                    // lists, which the view observes.
                    try
                    {
                        // The order of RepositoryItems follows the enumeration order of
                        // allRepositories.
                        foreach (var repositoryKvp in allRepositories)
                        {
                            // The engine is matched by postfix ignoring case and is null when no
                            // accessible engine matches; LoggedIn reflects the read access found
                            // in the background phase.
                            var repositoryItem = new NFRepositoryItemViewModel(this)
                            {
                                Engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault((n) => n.EndpointNamePostfix.Equals(repositoryKvp.Key.EnginePostfix, StringComparison.InvariantCultureIgnoreCase)),
                                Repository = repositoryKvp.Key,
                                LoginRequired = repositoryKvp.Key.PasswordForRepositoryRequired,
                                LoggedIn = repositoryKvp.Key.ReadAccess
                            };

                            // Remembers the offline store's item; with several offline stores the
                            // last one wins.
                            if (repositoryKvp.Key.OfflineSqlCe || repositoryKvp.Key.OfflineSqLite)
                            {
                                _OfflineRepositoryItem = repositoryItem;
                            }

                            // Repositories whose type is Favorites (ignoring case) get no item and
                            // are not added to any shared list here.
                            if (!string.Equals(repositoryKvp.Key.RepositoryType, "Favorites", StringComparison.OrdinalIgnoreCase))
                            {
                                // Local SqlCe or SqLite stores without a file pool get one in a
                                // _Eingang folder inside their directory. If creating that folder
                                // throws, the repository is skipped entirely: no item and no
                                // shared-list entry, although FilePoolPath stays set on it.
                                if (string.IsNullOrWhiteSpace(repositoryKvp.Key.FilePoolPath))
                                {
                                    if (repositoryKvp.Key.SqlCe || repositoryKvp.Key.SqLite)
                                    {
                                        // Langpfadfähig, daher hier ZetaLongPaths.ZlpPathHelper.Combine.
                                        repositoryKvp.Key.FilePoolPath = ZetaLongPaths.ZlpPathHelper.Combine(repositoryKvp.Key.ConnectionStringRepository, "_Eingang");

                                        try
                                        {
                                            if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(repositoryKvp.Key.FilePoolPath))
                                            {
                                                ZetaLongPaths.ZlpIOHelper.CreateDirectory(repositoryKvp.Key.FilePoolPath);
                                            }
                                        }
                                        catch
                                        {
                                            // Bewusst nichts, könnte wg. zu kurz sein geworfen werden.
                                            continue;
                                        }
                                    }
                                }

                                // Matches the background rule: projects are listed when no
                                // password is needed or a phrase is present. Otherwise the
                                // repository is marked inaccessible but still gets an empty item
                                // below, which lets the user log in later.
                                if (!repositoryKvp.Key.PasswordForRepositoryRequired || !string.IsNullOrWhiteSpace(repositoryKvp.Key.Phrase1))
                                {
                                    foreach (var projectInfo in repositoryKvp.Value)
                                    {
                                        // Every structure item starts closed and visible; its
                                        // category comes from SystemService.GetCategory.
                                        var structureItem = new NFStructureItemViewModel
                                        {
                                            Engine = InfrastructureClientService.AccessibleEngines.FirstOrDefault((n) => n.EndpointNamePostfix.Equals(repositoryKvp.Key.EnginePostfix, StringComparison.InvariantCultureIgnoreCase)),
                                            Repository = repositoryKvp.Key,
                                            Project = projectInfo,
                                            IsOpen = false,
                                            IsVisible = true,
                                            Category = SystemService.GetCategory(projectInfo)
                                        };
                                        
                                        repositoryItem.ProjectInfos.Add(structureItem);

                                        InfrastructureClientService.AccessibleStructureItems.Add(structureItem);
                                    }

                                    // Only repositories whose projects were listed rejoin
                                    // AccessibleRepositorys.
                                    InfrastructureClientService.AccessibleRepositorys.Add(repositoryKvp.Key);
                                }
                                else
                                {
                                    InfrastructureClientService.InAccessibleRepositorys.Add(repositoryKvp.Key);
                                }

                                // Added in both branches of the password check, so a
                                // password-protected repository still appears in the tree.
                                RepositoryItems.Add(repositoryItem);
                            }
                        }

                        // Keine LINQ-Queries, sondern direkt die Collection sortieren.
                        InfrastructureClientService.AccessibleRepositorys.Sort(x => x.Name, ListSortDirection.Ascending);

                        // Restores the previous selection; assigning SelectedItem saves the
                        // selection settings again and publishes the repository-selected event.
                        if (RepositoryItems.Count > 0)
                        {
                            // Selektiere letzten Projektspeicher
                            if (SystemService.GetStringSetting("SelectedRepositoryType", "Favorites") == "Favorites")
                            {
                                // Taken when the saved type is Favorites or no type has been saved
                                // yet; the first Favorites item is preferred, otherwise the first
                                // item in the list.
                                var Favorites = RepositoryItems.Where((n) => n.Repository.RepositoryType == "Favorites").ToList( );

                                if (Favorites.Count > 0)
                                {
                                    SelectedItem = Favorites[0];
                                }
                                else
                                {
                                    SelectedItem = RepositoryItems[0];
                                }
                            }
                            else
                            {
                                // Otherwise the item whose repository id equals the saved guid is
                                // chosen, falling back to the first item when no item matches.
                                var selectedItems = RepositoryItems.Where((n) => n.Repository.Id == SystemService.GetGuidSetting("SelectedRepositoryGuid")).ToList( );

                                if (selectedItems.Count > 0)
                                {
                                    SelectedItem = selectedItems[0];
                                }
                                else
                                {
                                    SelectedItem = RepositoryItems[0];
                                }
                            }
                        }
                        else
                        {
                            // With no repository items, the pane is hidden, which also detaches
                            // the toggled handlers; the refresh handler from the constructor stays
                            // attached, so a later refresh can show the pane again.
                            EventAggregator.GetEvent<NFNoRepositoryAvailableEvent>( ).Publish(null);

                            ViewVisible = false;
                        }

                        // Published only when at least one project was listed across all
                        // repositories.
                        if (InfrastructureClientService.AccessibleStructureItems.Any( ))
                        {
                            EventAggregator.GetEvent<NFAllAccessibleRepositoriesLoadedEvent>( ).Publish(null);
                        }

                        // Cleared after the tree and shared lists are filled, before the summary
                        // of unreachable repositories is built.
                        IsBusy = false;

                        UpdateCommandStates( );

                        // Builds one protocol entry with a header followed by one name per line,
                        // listing only unreached repositories that need no password. Example: A
                        // (no password), B (password) and C (no password) give the header, a blank
                        // line, then A and C; B is left out, and if all entries need a password
                        // nothing is published.
                        if (InfrastructureClientService.RepositorysNotFound.Count > 0)
                        {
                            bool exists = false;
                            string strMessage = string.Empty;
                            foreach (NFRepository repo in InfrastructureClientService.RepositorysNotFound)
                            {
                                if (!repo.PasswordForRepositoryRequired)
                                {
                                    if (!exists)
                                    {
                                        strMessage = Strings.NFShellView_OnWaitCursorTimedEvent_Folgende_eingetragene_Elvobex_Projektspeicher_konnten_nicht_erreicht_bzw__geöffnet_werden_und_werden_daher_im_Projektfenster_nicht_angezeigt_;
                                        strMessage += Environment.NewLine;
                                        strMessage += Environment.NewLine;
                                    }

                                    strMessage += repo.Name;
                                    strMessage += Environment.NewLine;

                                    exists = true;
                                }
                            }
                            if (exists)
                            {
                                EventAggregator.GetEvent<NFProtocolCompleteItemEvent>( ).Publish(strMessage);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors while building the tree are reported to the protocol instead of
                        // escaping the continuation.
                        EventAggregator.GetEvent<NFProtocolCompleteItemEvent>().Publish(String.Format("Fehler beim Einrichten der Projektspeicher (UI):\n\n{0}", NFDebugTools.GetExceptionMessage(ex, true, true, true, -1)));
                    }

                    #endregion
                }, _UiScheduler);
        }

        /// <summary>
        /// Reloads one repository's projects synchronously on the UI thread under a wait cursor and
        /// marks its item as logged in. If no item has the repository's id, only the command states
        /// are refreshed.
        /// </summary>
        private void RefreshNavigationItem(NFRepository Repository)
        {
            Mouse.OverrideCursor = Cursors.Wait;

            var RepositoryItem = RepositoryItems.FirstOrDefault((n) => n.Repository.Id == Repository.Id);

            if (RepositoryItem != null)
            {
                RepositoryItem.ProjectInfos.Clear();

                // Materialized with ToList because removing from AccessibleStructureItems while
                // enumerating it directly would throw.
                foreach (var StructureItem in InfrastructureClientService.AccessibleStructureItems.Where((n) => n.Repository.Id == Repository.Id).ToList( ))
                {
                    InfrastructureClientService.AccessibleStructureItems.Remove(StructureItem);
                }

                // First throws InvalidOperationException when no accessible engine has the
                // repository's postfix; the comparison here is exact.
                var engine = InfrastructureClientService.AccessibleEngines.First((e) => e.EndpointNamePostfix == RepositoryItem.Repository.EnginePostfix);

                // The new structure items are built from the engine's current project list, closed
                // and visible, in the same way as in the RefreshNavigation continuation.
                foreach (var projectInfo in RepositoryService.GetProjects(engine.EndpointNamePostfix, Repository.Id).ToList())
                {
                    var structureItem = new NFStructureItemViewModel
                    {
                        Engine = engine,
                        Repository = RepositoryItem.Repository,
                        Project = projectInfo,
                        IsOpen = false,
                        IsVisible = true,
                        Category = SystemService.GetCategory(projectInfo)
                    };

                    RepositoryItem.ProjectInfos.Add(structureItem);

                    InfrastructureClientService.AccessibleStructureItems.Add(structureItem);
                }

                // Keine LINQ-Queries, sondern direkt die Collection sortieren.
                InfrastructureClientService.AccessibleStructureItems.Sort(x => x.Project.Title, ListSortDirection.Ascending);

                // Set after the reload whatever the project count, so the item leaves its
                // login-required state.
                RepositoryItem.LoggedIn = true;
            }

            UpdateCommandStates( );

            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// The payload must hold exactly two guids, repository then project; any other length is
        /// ignored. If the project is found it is selected and announced. If the repository needs a
        /// login that is missing and the user confirms, a login starts. Otherwise the user is asked
        /// whether to publish NFProjectDeletedEvent. Example: repository found, project missing,
        /// not logged in, user cancels the first box, so the second box is shown.
        /// </summary>
        private void OpenAndSelectProject(Guid[] RepositoryAndProjectGuid)
        {
            if (RepositoryAndProjectGuid.Length == 2)
            {
                // The local variable shadows the property, hence this.RepositoryItems on the
                // right-hand side.
                var RepositoryItems = this.RepositoryItems.Where((pi) => pi.Repository.Id == RepositoryAndProjectGuid[0]).ToList( );

                if (RepositoryItems.Count > 0)
                {
                    // Assigning the repository first clears its inner selection, so the project is
                    // selected on its item afterwards.
                    SelectedItem = RepositoryItems[0];

                    SelectedItem.UpdateCommandStates( );

                    var ProjectInfos = SelectedItem.ProjectInfos.Where((pi) => pi.Project.Id == RepositoryAndProjectGuid[1]).ToList( );

                    if (ProjectInfos.Count > 0)
                    {
                        // Projektspeicher und Projektknoten selektieren.
                        SelectedItem.SelectedItem = ProjectInfos[0];
                        // Returning here skips both message boxes.
                        EventAggregator.GetEvent<NFProjectSelectedEvent>().Publish(ProjectInfos[0]);
                        return;
                    }

                    if (SelectedItem.LoginRequired && !SelectedItem.LoggedIn)
                    {
                        if (InfrastructureClientService.ShowMessageBox(Strings.NFProjectNavigationViewModel_OpenAndSelectProject_, Strings.NFProjectNavigationViewModel_OpenAndSelectProject_Projekt_öffnen, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Error, NFMessageBoxResult.Cancel) == NFMessageBoxResult.Ok)
                        {
                            // Falls es Recently-Used-Project-Lists über mehrere Projektspeicher geben sollte, dann muss hier nach den Projektspeichern unterschieden werden.
                            EventAggregator.GetEvent<NFClearRecentProjectsListSelectionEvent>().Publish(null);

                            // Returning after the login request keeps the second message box from
                            // appearing.
                            SelectedItem.OnLogin( );
                            return;
                        }
                    }
                }

                // Reached when the repository or project was not found, when the login prompt was
                // cancelled, or when no login was needed; confirming publishes the original guid
                // pair.
                if (InfrastructureClientService.ShowMessageBox(Strings.NFProjectNavigationViewModel_OpenAndSelectProject_2, Strings.NFProjectNavigationViewModel_OpenAndSelectProject_Projekt_öffnen, NFMessageBoxButton.OKCancel, NFMessageBoxImage.Question, NFMessageBoxResult.Ok) == NFMessageBoxResult.Ok)
                {
                    EventAggregator.GetEvent<NFProjectDeletedEvent>().Publish(RepositoryAndProjectGuid);
                }
            }
        }

        /// <summary>
        /// Selects the first repository item holding a structure item with the same repository and
        /// project ids, makes it that item's selected and current entry, and remembers it for
        /// ProjectClosed. If nothing matches, the selection and the remembered item stay as they
        /// were.
        /// </summary>
        private void ProjectActivated(NFStructureItemViewModel ActiveStructureItemViewModel)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                var ProjectInfos = RepositoryItem.ProjectInfos.Where((pi) => pi.Repository.Id == ActiveStructureItemViewModel.Repository.Id && pi.Project.Id == ActiveStructureItemViewModel.Project.Id).ToList( );

                if (ProjectInfos.Count > 0)
                {
                    // Must come before the inner assignments, because the SelectedItem setter
                    // clears the item's SelectedItem and CurrentItem.
                    SelectedItem = RepositoryItem;
                    SelectedItem.SelectedItem = ProjectInfos[0];
                    SelectedItem.CurrentItem = ProjectInfos[0];

                    _LastActivatedStructureItemViewModel = ActiveStructureItemViewModel;
                    SetActivatedStructureItemViewModel = ActiveStructureItemViewModel;

                    break;
                }
            }
        }

        /// <summary>
        /// Matches by project id alone, so with the same id in several repositories the first
        /// repository in the list wins. AsyncHandlerFinished is called on both the found and the
        /// not-found path.
        /// </summary>
        private void SelectProject(Guid ProjectGuid)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                var ProjectInfos = RepositoryItem.ProjectInfos.Where((pi) => pi.Project.Id == ProjectGuid).ToList( );

                if (ProjectInfos.Count > 0)
                {
                    // Projektspeicher und Projektknoten selektieren.
                    SelectedItem = RepositoryItem;
                    SelectedItem.SelectedItem = ProjectInfos[0];
                    SelectedItem.CurrentItem = ProjectInfos[0];

                    EventAggregator.GetEvent<NFSelectProjectWindowEvent>().Publish(ProjectInfos[0]);

                    CommandManager.AsyncHandlerFinished( );

                    return;
                }
            }

            CommandManager.AsyncHandlerFinished( );
        }

        /// <summary>
        /// Matches the repository by id and selects the passed structure item itself, even if that
        /// instance is not in the item's ProjectInfos. AsyncHandlerFinished is called whether or
        /// not a repository matched.
        /// </summary>
        private void SelectProjectByInfo(NFStructureItemViewModel StructureItemViewModel)
        {
            foreach (var RepositoryItem in RepositoryItems)
            {
                if (RepositoryItem.Repository.Id == StructureItemViewModel.Repository.Id)
                {
                    // Projektspeicher und Projektknoten selektieren.
                    SelectedItem = RepositoryItem;
                    SelectedItem.SelectedItem = StructureItemViewModel;
                    SelectedItem.CurrentItem = StructureItemViewModel;
                    
                    EventAggregator.GetEvent<NFSelectProjectWindowEvent>().Publish(StructureItemViewModel);

                    break;
                }
            }

            CommandManager.AsyncHandlerFinished( );
        }

        /// <summary>
        /// Command states are refreshed first. The first structure item, in any repository, with
        /// the closed project's id is marked closed, its repository selection is cleared and the
        /// list is refreshed. If the last activated item differs from the closed one it is
        /// activated again, and the memory is cleared either way. Example: A was activated, then B
        /// is closed, so A is selected again.
        /// </summary>
        private void ProjectClosed(NFStructureItemViewModel StructureItemViewModel)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                RepositoryItem.UpdateCommandStates( );
            }

            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                foreach (NFStructureItemViewModel ProjectInfo in RepositoryItem.ProjectInfos)
                {
                    if (ProjectInfo.Project.Id == StructureItemViewModel.Project.Id)
                    {
                        ProjectInfo.IsOpen = false;
                        RepositoryItem.SelectedItem = null;

                        RepositoryItem.ProjectInfos.UpdateCollection( );

                        if (_LastActivatedStructureItemViewModel != null)
                        {
                            if (_LastActivatedStructureItemViewModel != StructureItemViewModel)
                            {
                                // ProjectActivated stores the item again, but the next assignment
                                // clears it, so a single close restores the previous project only
                                // once.
                                ProjectActivated(_LastActivatedStructureItemViewModel);
                            }
                        }

                        _LastActivatedStructureItemViewModel = null;

                        return;
                    }
                }
            }
            // Open items are re-sorted by title only when no listed structure item matched the
            // closed project.
            InfrastructureClientService.OpenStructureItems.Sort(x => x.Project.Title, ListSortDirection.Ascending);

            if (_LastActivatedStructureItemViewModel != null)
            {
                if (_LastActivatedStructureItemViewModel != StructureItemViewModel)
                {
                    ProjectActivated(_LastActivatedStructureItemViewModel);
                }
            }

            _LastActivatedStructureItemViewModel = null;
        }

        /// <summary>
        /// Selects the owning repository, appends the new item and selects it, then opens it when
        /// the repository allows opening and it is not already the active open project. Items of
        /// single-project-file repositories are kept out of AccessibleStructureItems.
        /// </summary>
        private void ProjectCreated(NFStructureItemViewModel StructureItemViewModel)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                RepositoryItem.UpdateCommandStates( );
            }

            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                if (RepositoryItem.Repository.Id == StructureItemViewModel.Repository.Id)
                {
                    // Assigned before the inner selection, because the SelectedItem setter clears
                    // it.
                    SelectedItem = RepositoryItem;

                    // Appended at the end; ProjectInfos is not re-sorted here.
                    RepositoryItem.ProjectInfos.Add(StructureItemViewModel);

                    RepositoryItem.SelectedItem = StructureItemViewModel;

                    // Keeps a project that is already the active open one from being opened a
                    // second time.
                    if (RepositoryItem.CanOpenProject( ) && (InfrastructureClientService.ActiveOpenStructureItemViewModel == null || InfrastructureClientService.ActiveOpenStructureItemViewModel.Project.Id != StructureItemViewModel.Project.Id))
                    {
                        RepositoryItem.OnOpenProject( );
                    }

                    break;
                }
            }

            if (!StructureItemViewModel.Repository.SingleProjectFile)
            {
                InfrastructureClientService.AccessibleStructureItems.Add(StructureItemViewModel);
                InfrastructureClientService.AccessibleStructureItems.Sort(x => x.Project.Title, ListSortDirection.Ascending);
            }

            InfrastructureClientService.OpenStructureItems.Sort(x => x.Project.Title, ListSortDirection.Ascending);
        }

        /// <summary>
        /// Same as ProjectCreated except that the new project is never opened.
        /// </summary>
        private void ProjectCreatedUnattended(NFStructureItemViewModel StructureItemViewModel)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                RepositoryItem.UpdateCommandStates( );
            }

            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                if (RepositoryItem.Repository.Id == StructureItemViewModel.Repository.Id)
                {
                    SelectedItem = RepositoryItem;

                    RepositoryItem.ProjectInfos.Add(StructureItemViewModel);

                    RepositoryItem.SelectedItem = StructureItemViewModel;

                    break;
                }
            }

            if (!StructureItemViewModel.Repository.SingleProjectFile)
            {
                InfrastructureClientService.AccessibleStructureItems.Add(StructureItemViewModel);
                InfrastructureClientService.AccessibleStructureItems.Sort(x => x.Project.Title, ListSortDirection.Ascending);
            }

            InfrastructureClientService.OpenStructureItems.Sort(x => x.Project.Title, ListSortDirection.Ascending);
        }

        /// <summary>
        /// The payload is not used; only the command states of the repository items are refreshed.
        /// </summary>
        private void ProjectOpened(NFStructureItemViewModel OpenedStructureItemViewModel)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                RepositoryItem.UpdateCommandStates();
            }
        }

        /// <summary>
        /// Registers a factory with Prism's view discovery, so the ribbon tab is resolved from the
        /// service locator when the ShellRibbonRegion is populated and not at this point.
        /// </summary>
        private void ApplicationReady(Object Obj)
        {
            RegionManager.RegisterViewWithRegion("ShellRibbonRegion", ( ) => ServiceLocator.Current.GetInstance<NFDataStoreRibbonTab>( ));
        }

        /// <summary>
        /// Chooses the selected repository's engine, or the first accessible engine when nothing
        /// with an engine is selected; First throws when there are no accessible engines. The
        /// cancel call is started asynchronously with no callback and no state and is not waited
        /// for.
        /// </summary>
        private void AbortAllBackgroundOperations(bool AbortImmediate)
        {
            NFProjectServiceProxy ProjectService = null;

            if (SelectedItem == null || SelectedItem.Engine == null)
            {
                ProjectService = new NFProjectServiceProxy(InfrastructureClientService.AccessibleEngines.First( ).EndpointNamePostfix, null);
            }
            else
            {
                ProjectService = new NFProjectServiceProxy(SelectedItem.Engine.EndpointNamePostfix, null);
            }

            ProjectService.ProjectServiceAsync.BeginCancelSynchronization(null, null);
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Forwards to the repository item with the given id; an unknown id does nothing.
        /// </summary>
        public void RefreshProjectTable(Guid RepositoryGuid)
        {
            NFRepositoryItemViewModel RepositoryItem = RepositoryItems.FirstOrDefault((n) => n.Repository.Id == RepositoryGuid);

            if (RepositoryItem != null)
            {
                RepositoryItem.RefreshProjectTable( );
            }
        }

        /// <summary>
        /// Finds the matching structure item with Equals, disposes its project and replaces it with
        /// a freshly fetched one, stopping at the first match. The id is captured before Dispose
        /// because the Project reference is cleared before the fetch.
        /// </summary>
        public void ReloadProjectByItem(NFStructureItemViewModel StructureItemViewModel)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                foreach (var ProjectInfo in RepositoryItem.ProjectInfos)
                {
                    if (ProjectInfo.Equals(StructureItemViewModel))
                    {
                        var projectId = ProjectInfo.Project.Id;
                        ProjectInfo.Project.Dispose( );
                        ProjectInfo.Project = null;
                        ProjectInfo.Project = RepositoryService.GetProject(ProjectInfo.Engine.EndpointNamePostfix, ProjectInfo.Repository.Id, projectId, false, false, false, false, false, false, false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Same as ReloadProjectByItem, but matches the first structure item whose project id
        /// equals the guid, in any repository.
        /// </summary>
        public void ReloadProject(Guid ProjectGuid)
        {
            foreach (NFRepositoryItemViewModel RepositoryItem in RepositoryItems)
            {
                foreach (var ProjectInfo in RepositoryItem.ProjectInfos)
                {
                    if (ProjectInfo.Project.Id == ProjectGuid)
                    {
                        ProjectInfo.Project.Dispose();
                        ProjectInfo.Project = null;
                        ProjectInfo.Project = RepositoryService.GetProject(ProjectInfo.Engine.EndpointNamePostfix, ProjectInfo.Repository.Id, ProjectGuid, false, false, false, false, false, false, false);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Part of INFShutDownSubscriber; this instance is in ShutDownSubscribers only while its
        /// toggled handlers are attached.
        /// </summary>
        public void ShutDown()
        {
            // Noting to save!
        }

        /// <summary>
        /// Part of INFAllProjectsClosedSubscriber; this instance is in AllProjectsClosedSubscribers
        /// only while its toggled handlers are attached.
        /// </summary>
        public void AllProjectsClosed()
        {
            // Noting to save!
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Goes through the property setter, so a changed value is raised and saved back at once.
        /// </summary>
        public override void GetSettings( )
        {
            this.ActiveRepositoriesCount = SystemService.GetIntSetting("ActiveRepositoriesCount", 3);
        }

        public override void SaveSettings( )
        {
            SystemService.SaveSetting("ActiveRepositoriesCount", ActiveRepositoriesCount);
        }

        /// <summary>
        /// The cast works because the constructor assigns a DelegateCommand; it makes bound
        /// controls query CanNewRepository again.
        /// </summary>
        public override void UpdateCommandStates( )
        {
            ((DelegateCommand)NewRepositoryCommand).RaiseCanExecuteChanged( );
        }

        /// <summary>
        /// The module's visibility is recorded before the early return, so it is refreshed on every
        /// call even when already subscribed. The _SubscribedToEvents guard makes repeated calls
        /// harmless, and the Contains checks keep this instance from appearing twice in the
        /// subscriber lists.
        /// </summary>
        public override void SubscribeToEvents( )
        {
            if (View != null)
            {
                InfrastructureClientService.LoadedModulesAndVisibility["NFProjectsModule"] = !View.Hidden();
            }

            if (_SubscribedToEvents)
            {
                return;
            }

            base.SubscribeToEvents( );

            EventAggregator.GetEvent<NFRefreshNavigationItemEvent>().Subscribe(RefreshNavigationItem, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFOpenAndSelectProjectEvent>().Subscribe(OpenAndSelectProject, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFSelectProjectEvent>().Subscribe(SelectProject, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFSelectProjectByInfoEvent>().Subscribe(SelectProjectByInfo, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectClosedEvent>().Subscribe(ProjectClosed, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectCreatedEvent>().Subscribe(ProjectCreated, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectOpenedEvent>().Subscribe(ProjectOpened, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Subscribe(ProjectActivated, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFReloadProjectByItemEvent>().Subscribe(ReloadProjectByItem, ThreadOption.UIThread);
            EventAggregator.GetEvent<NFReloadProjectEvent>().Subscribe(ReloadProject, ThreadOption.UIThread);

            EventAggregator.GetEvent<NFApplicationReadyEvent>().Subscribe(ApplicationReady, ThreadOption.UIThread);
            // BackgroundThread delivery runs the abort off the publisher's thread, so the proxy
            // call does not block the UI.
            EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Subscribe(AbortAllBackgroundOperations, ThreadOption.BackgroundThread);

            _SubscribedToEvents = true;

            if (!InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                InfrastructureClientService.AllProjectsClosedSubscribers.Add(this);
            }

            if (!InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                InfrastructureClientService.ShutDownSubscribers.Add(this);
            }
        }

        /// <summary>
        /// Mirrors SubscribeToEvents: the module is marked not visible whenever a view exists, even
        /// if nothing was attached, and the guard turns repeated calls into no-ops.
        /// </summary>
        public override void UnsubscribeFromEvents( )
        {
            if (View != null)
            {
                InfrastructureClientService.LoadedModulesAndVisibility["NFProjectsModule"] = false;
            }

            if (!_SubscribedToEvents)
            {
                return;
            }

            base.UnsubscribeFromEvents( );

            EventAggregator.GetEvent<NFRefreshNavigationItemEvent>().Unsubscribe(RefreshNavigationItem);
            EventAggregator.GetEvent<NFOpenAndSelectProjectEvent>().Unsubscribe(OpenAndSelectProject);
            EventAggregator.GetEvent<NFSelectProjectEvent>().Unsubscribe(SelectProject);
            EventAggregator.GetEvent<NFSelectProjectByInfoEvent>().Unsubscribe(SelectProjectByInfo);
            EventAggregator.GetEvent<NFProjectClosedEvent>().Unsubscribe(ProjectClosed);
            EventAggregator.GetEvent<NFProjectCreatedEvent>().Unsubscribe(ProjectCreated);
            EventAggregator.GetEvent<NFProjectOpenedEvent>().Unsubscribe(ProjectOpened);
            EventAggregator.GetEvent<NFProjectActivatedEvent>().Unsubscribe(ProjectActivated);

            EventAggregator.GetEvent<NFReloadProjectByItemEvent>().Unsubscribe(ReloadProjectByItem);
            EventAggregator.GetEvent<NFReloadProjectEvent>().Unsubscribe(ReloadProject);

            EventAggregator.GetEvent<NFApplicationReadyEvent>().Unsubscribe(ApplicationReady);
            EventAggregator.GetEvent<NFAbortAllBackgroundOperationsEvent>().Unsubscribe(AbortAllBackgroundOperations);

            _SubscribedToEvents = false;

            if (InfrastructureClientService.AllProjectsClosedSubscribers.Contains(this))
            {
                InfrastructureClientService.AllProjectsClosedSubscribers.Remove(this);
            }

            if (InfrastructureClientService.ShutDownSubscribers.Contains(this))
            {
                InfrastructureClientService.ShutDownSubscribers.Remove(this);
            }
        }

        /// <summary>
        /// Distinct from ShutDown above; this override of the base member does nothing.
        /// </summary>
        public override void Shutdown( )
        {
            // Nothing to do!
        }

        public override string ToString( )
        {
            return base.ToString( );
        }

        #endregion
    }
}

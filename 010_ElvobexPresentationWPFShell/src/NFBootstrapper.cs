using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Core;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows;
using Telerik.Windows.Controls;
using Elvobex.Client.Core;
using Elvobex.Common;
using Elvobex.Presentation.ApplicationServices;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// NFBootstrapper is the class that kicks off the Shell.
    /// </summary>
    [Serializable]
    public partial class NFBootstrapper : MefBootstrapper, IDisposable
    {
        #region private field

        /// <summary>
        /// Set on the first Dispose(true) so that repeated Dispose calls only log; no other member
        /// reads it.
        /// </summary>
        private bool _Disposed;

        /// <summary>
        /// all assemblies are collected here
        /// </summary>
        private readonly AggregateCatalog _AggCatalog;

        /// <summary>
        /// Supplied by the caller and handed to Prism through CreateContainer, so the bootstrapper
        /// and the exported properties below resolve parts from this same container.
        /// </summary>
        private readonly CompositionContainer _Container;

        /// <summary>
        /// messages to the EventLog or the file System.diagnostics.Trace.txt are sent via this object
        /// </summary>
        private readonly NFEnterpriseLibraryLoggerAdapter _Logger;

        /// <summary>
        /// Kept so the logger adapter and any later trace output use the category chosen by the
        /// caller.
        /// </summary>
        private readonly string _TraceCategory;

        /// <summary>
        /// The Manager's subscription to what its local Engine publishes, kept open while the Manager runs.
        /// </summary>
        private NFSubscriptionServiceProxy _Subscription;

        #endregion private field

        #region Construction and Initialization

        /// <summary>
        /// Construction
        /// </summary>
        public NFBootstrapper(AggregateCatalog aggCatalog, CompositionContainer mefContainer, string TraceCategory)
        {
            _AggCatalog = aggCatalog;
            _Container = mefContainer;

            // The trace scope wraps only the category and logger setup; the catalog and container
            // fields are assigned before it and do not depend on the logger.
            using (var trace = new NFFunctionTrace("ctor"))
            {
                _TraceCategory = TraceCategory;
                _Logger = new NFEnterpriseLibraryLoggerAdapter(_TraceCategory);
                _Logger.WriteInformation("NFBootstrapper created");
            }
        }

        public void Dispose()
        {
            NFDebug.Print("Shell Dispose called " + Process.GetCurrentProcess().Id);
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (disposing && _Disposed == false)
            {
                _Subscription?.Dispose();
                NFDebug.Print("nf shell disposed COMPLETED");
                _Disposed = true;
            }
        }

        /// <summary>
        /// Access to the exception manager exported by the MEF container, or null if there is no container.
        /// </summary>
        public ExceptionManager ExceptionManager
        {
            get
            {
                // GetExportedValue throws if no export or more than one export of the type is
                // found, so null is returned only when the container itself is missing.
                if (_Container != null)
                    return _Container.GetExportedValue<ExceptionManager>();
                else
                    return null;
            }
        }

        /// <summary>
        /// This is the access to the trace log writer from within the application (Shell and Modules)
        /// </summary>
        public LogWriter LogWriter
        {
            get
            {
                if (_Container != null)
                    return _Container.GetExportedValue<LogWriter>();
                else
                    return null;
            }
        }

        /// <summary>
        /// This is the access to the trace manager exported by the MEF container, or null if there is no container.
        /// </summary>
        public TraceManager TraceManager
        {
            get
            {
                if (_Container != null)
                    return _Container.GetExportedValue<TraceManager>();
                else
                    return null;
            }
        }

        #endregion Construction and Initialization

        #region Method

        /// <summary>
        /// Create the MEF container
        /// </summary>
        protected override CompositionContainer CreateContainer()
        {
            // Returning the injected container instead of building one lets the caller compose
            // parts before the bootstrapper runs; Prism then uses this instance.
            return _Container;
        }

        /// <summary>
        /// Create the aggregate catalog for the MEF
        /// </summary>
        protected override AggregateCatalog CreateAggregateCatalog()
        {
            // Paired with the empty ConfigureAggregateCatalog, so only assemblies the caller
            // already added to the catalog are composed.
            return _AggCatalog;
        }

        /// <summary>
        /// Create the module catalog
        /// </summary>
        protected override IModuleCatalog CreateModuleCatalog()
        {
            // An empty catalog here; ConfigureModuleCatalog fills it with the fixed module list.
            return new ModuleCatalog();
        }

        /// <summary>
        /// Override the default catalog configuration, the catalog is passed in by the constructor
        /// </summary>
        protected override void ConfigureAggregateCatalog()
        {
        }

        /// <summary>
        /// Configure the MEF container
        /// </summary>
        protected override void ConfigureContainer()
        {
            using (var trace = new NFFunctionTrace(NFTraceLevelSwitch.TL_Function))
            {
                // The static region manager must be set before the shell and modules are created,
                // because anything reading NFRegionManagerAware.RegionManager would otherwise see
                // no manager.
                NFRegionManagerAware.RegionManager =
                     Container.GetExportedValue<IRegionManager>();

                // The result is discarded; the call only forces the DialogManager export to be
                // created here, during container configuration.
                Container.GetExportedValue<DialogManager>();
            }
        }

        /// <summary>
        /// Configure the module catalog
        /// </summary>
        protected override void ConfigureModuleCatalog()
        {
            var catalog = ModuleCatalog;
            // More than one module already in the catalog is taken as "configured", so a second
            // call adds no duplicates.
            if (catalog.Modules.ToArray().Length > 1) // already configured
                return;

            using (var trace = new NFFunctionTrace(NFTraceLevelSwitch.TL_FunctionAndData))
            {
                // Modules are added in this order; since no dependencies are declared on the
                // ModuleInfo entries, the list order is the load order the catalog sees.
                // No part holds a resources module.
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Services.NFServiceModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Projects.NFProjectsModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.TextEditor.NFTextEditorModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.ExportImport.NFExportImportModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Properties.NFPropertiesModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Structures.NFStructuresModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Items.NFItemsModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Relations.NFRelationModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Documents.NFDocumentModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Search.NFSearchModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Attachment.NFAttachmentModule) });
                catalog.AddModule(new ModuleInfo { ModuleType = typeof(Presentation.WPF.Module.Viewer.NFViewerModule) });
            }
        }

        /// <summary>
        /// Initialize the recognized module by PRISM's NFModuleInitializer (calls IModule.initialize for each module - ModuleParameters for LastWorkingSet Restore
        /// </summary>
        protected override void InitializeShell()
        {
            using (var trace = new NFFunctionTrace(NFTraceLevelSwitch.TL_FunctionAndData))
            {
                // Hooked before the main window is assigned and the shell is loaded, so any
                // RadWindow attached-property change during loading reaches the helper.
                RadWindow.AttachedPropertyChanged += NfModifierHelper.RadWindow_AttachedPropertyChanged;
                Application.Current.MainWindow
                    = (Window)Shell;
                // The client services hand work to the window's thread through this dispatcher (GetUiDispatcher).
                var InfrastructureClientService = Container.GetExportedValue<INFInfrastructureClientService>();
                InfrastructureClientService.SetUiDispatcher(Application.Current.Dispatcher);

                // The wait handles that the client service's callers reset, set and wait on. Once the modules are
                // loaded the client service fills its category lists (its ApplicationReady) and its text templates' list
                // (which every new note reads), and the COM API's calls, which wait for the Manager to be ready, go on.
                InfrastructureClientService.ProjectNewOpenWaitHandle = new ManualResetEvent(false);
                InfrastructureClientService.NonGuiThreadWaitHandle = new ManualResetEvent(false);
                InfrastructureClientService.ManagerReadyWaitHandle = new ManualResetEvent(false);
                Container.GetExportedValue<IEventAggregator>().GetEvent<NFApplicationReadyEvent>().Subscribe(Payload =>
                {
                    InfrastructureClientService.ApplicationReady();
                    InfrastructureClientService.GetTextTemplateLists();
                    InfrastructureClientService.ManagerReadyWaitHandle.Set();
                }, true);

                // The local Engine, whose services the client endpoints of the Manager's config name with the
                // postfix $Localhost, is accessible before any module reads the engines; the system client service
                // loads its categories and file sources, and the Manager hears what the Engine publishes.
                var LocalEngine = NFEngine.GetInstance();
                LocalEngine.Name = "Localhost";
                LocalEngine.EndpointNamePostfix = "$Localhost";
                InfrastructureClientService.AccessibleEngines.Add(LocalEngine);
                Container.GetExportedValue<INFSystemClientService>().Initialize();
                _Subscription = new NFSubscriptionServiceProxy(Container.GetExportedValue<NFApplicationServicesCallback>(), LocalEngine.EndpointNamePostfix);
                _Subscription.SubscriptionService.Subscribe("");

                // The main window must be set before the visual tree search and the ShellLoader
                // run, since both work on the shell window.
                FindViewInVisualTree();
                var l = new ShellLoader(this);
                l.Load();
                // The plug-ins' HTTP messages are answered once the shell is loaded.
                Container.GetExportedValue<Interface.IHttpMessageProcessor>().Initialize();
                // The internal error handler is swapped in only after loading completes, so errors
                // raised while loading go to whatever handler was set before.
                NFErrorHandling.HandleError = NFErrorHandling.HandleErrorInternal;
            }
        }

        /// <summary>
        /// The modules are loaded (ShellLoader ran them with the shell): the application is ready, the shell's parts
        /// start their work and the project navigation loads the repositories of the accessible engines.
        /// </summary>
        protected override void InitializeModules()
        {
            base.InitializeModules();

            var EventAggregator = Container.GetExportedValue<IEventAggregator>();
            EventAggregator.GetEvent<NFApplicationReadyEvent>().Publish(null);
            EventAggregator.GetEvent<NFShellReady>().Publish(null);
            EventAggregator.GetEvent<NFRefreshNavigationEvent>().Publish(null);
        }

        /// <summary>
        /// Configures the default region behaviors. Adds the RememberPropertyBehavior. This method is called during base.Initialize
        /// </summary>
        protected override IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            // The "as" cast yields null if the base returns another factory type; AddIfMissing
            // then throws a NullReferenceException.
            var regionBehaviors = base.ConfigureDefaultRegionBehaviors() as RegionBehaviorFactory;
            regionBehaviors.AddIfMissing(RememberPropertyBehavior.BehaviorKey, typeof(RememberPropertyBehavior));
            return regionBehaviors;
        }

        /// <summary>
        /// i.e. register the UIElements (as RegionAdapter!) to display the desired type. but that is the normal prism style approach
        /// </summary>
        /// <returns></returns>
        protected override RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = base.ConfigureRegionAdapterMappings();
            // Without this mapping, regions declared on a RadDocking control have no adapter, and
            // Prism fails when it creates them.
            mappings.RegisterMapping(typeof(RadDocking), Container.GetExportedValue<RadDockingRegionAdapter>());
            mappings.RegisterMapping(typeof(RadRibbonView), Container.GetExportedValue<NFRadRibbonViewRegionAdapter>());
            mappings.RegisterMapping(typeof(RadPaneGroup), Container.GetExportedValue<NFRadPaneGroupRegionAdapter>());
            mappings.RegisterMapping(typeof(RadCollapsiblePanel), Container.GetExportedValue<NFRadRibbonGroupAdapterForToggleButtons>());
            return mappings;
        }

        /// <summary>
        /// i.e. crate the MainWindow by Exports!!
        /// </summary>
        /// <returns></returns>
        protected override DependencyObject CreateShell()
        {
            // Resolved through the service locator, which Prism points at the MEF container, so
            // the main window is a composed export.
            return ServiceLocator.Current.GetInstance<NFShellViewWindow>();
        }

        /// <summary>
        /// Create the default logger for the prism application (MefBootstrapper). This will use the NFEnterpriseLibraryLoggerAdapterPrism.
        /// It sends the Trace Category selected NFShell as a parameter in order to be able to provide the right Options to talk with OutputDebugString
        /// </summary>
        /// <returns>An instance of <see cref="ILoggerFacade"/> that will be used as the default logger.</returns>
        protected override ILoggerFacade CreateLogger()
        {
            return new NFEnterpriseLibraryLoggerAdapter(_TraceCategory);
        }

        /// <summary>
        /// overrides ToString in order to display the Name
        /// </summary>
        public override string ToString()
        {
            string name = GetType().Name;

            // For example "NFBootstrapper" becomes "Bootstrapper"; names without the "NF" prefix
            // are returned as they are.
            if (name.StartsWith("NF"))
            {
                name = name.Remove(0, 2);
            }

            return name;
        }

        #endregion Method
    }
}

// Stand-in for Prism 4's MEF extensions (not served by any registry): the bootstrapper that
// builds the MEF container, registers the Prism services in it, creates the shell and runs the
// modules, and the service locator that resolves from that container.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Logging;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Regions.Behaviors;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.MefExtensions
{
    public abstract class MefBootstrapper
    {
        protected ILoggerFacade Logger { get; set; }

        protected IModuleCatalog ModuleCatalog { get; set; }

        protected AggregateCatalog AggregateCatalog { get; set; }

        public CompositionContainer Container { get; protected set; }

        protected DependencyObject Shell { get; set; }

        public void Run()
        {
            Logger = CreateLogger();
            ModuleCatalog = CreateModuleCatalog();
            ConfigureModuleCatalog();
            AggregateCatalog = CreateAggregateCatalog();
            ConfigureAggregateCatalog();
            Container = CreateContainer();
            RegisterPrismServices();
            ConfigureContainer();
            ConfigureRegionAdapterMappings();
            ConfigureDefaultRegionBehaviors();
            Logger.Log("Creating the shell", Category.Debug, Priority.Low);
            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.GetExportedValue<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }
            Logger.Log("Initializing the modules", Category.Debug, Priority.Low);
            InitializeModules();
        }

        /// <summary>
        /// Runs before ConfigureContainer, so an override of that sees the Prism services and the
        /// service locator already in place. A service the catalog already exports is kept.
        /// </summary>
        private void RegisterPrismServices()
        {
            RegisterIfMissing(Container);
            RegisterIfMissing(AggregateCatalog);
            RegisterIfMissing(Logger);
            RegisterIfMissing(ModuleCatalog);
            RegisterIfMissing<IServiceLocator>(new MefServiceLocatorAdapter(Container));
            RegisterIfMissing<IEventAggregator>(new EventAggregator());
            RegisterIfMissing<IRegionManager>(new RegionManager());
            RegisterIfMissing<IRegionViewRegistry>(new RegionViewRegistry());
            RegisterIfMissing(new RegionAdapterMappings());
            RegisterIfMissing<IRegionBehaviorFactory>(new RegionBehaviorFactory());
            RegisterIfMissing<IModuleManager>(new MefModuleManager(ModuleCatalog, Container));
            var locator = Container.GetExportedValue<IServiceLocator>();
            ServiceLocator.SetLocatorProvider(() => locator);
        }

        private void RegisterIfMissing<T>(T value)
        {
            if (!Container.GetExports<T>().Any())
                Container.ComposeExportedValue(value);
        }

        protected virtual ILoggerFacade CreateLogger()
        {
            return new TraceLogger();
        }

        protected virtual IModuleCatalog CreateModuleCatalog()
        {
            return new ModuleCatalog();
        }

        protected virtual void ConfigureModuleCatalog()
        {
        }

        protected virtual AggregateCatalog CreateAggregateCatalog()
        {
            return new AggregateCatalog();
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        protected virtual CompositionContainer CreateContainer()
        {
            return new CompositionContainer(AggregateCatalog);
        }

        /// <summary>
        /// Empty here, while Prism's version itself exports the container, catalogs and logger, so
        /// an override there must call base. In this stub the locator is also set in a step that
        /// cannot be overridden, rather than in Prism's virtual ConfigureServiceLocator.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
        }

        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = Container.GetExportedValue<RegionAdapterMappings>();
            // Prism also maps Selector by default, and this stub maps only ContentControl and
            // ItemsControl.
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter());
            mappings.RegisterMapping(typeof(ItemsControl), new ItemsControlRegionAdapter());
            return mappings;
        }

        protected virtual IRegionBehaviorFactory ConfigureDefaultRegionBehaviors()
        {
            var factory = Container.GetExportedValue<IRegionBehaviorFactory>();
            // Prism registers several more default region behaviors, and only
            // AutoPopulateRegionBehavior is added here.
            factory.AddIfMissing(AutoPopulateRegionBehavior.BehaviorKey, typeof(AutoPopulateRegionBehavior));
            return factory;
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected virtual void InitializeModules()
        {
            Container.GetExportedValue<IModuleManager>().Run();
        }
    }

    /// <summary>Resolves services by type and optional contract name from the MEF container.</summary>
    public class MefServiceLocatorAdapter : ServiceLocatorImplBase
    {
        private readonly CompositionContainer _Container;

        public MefServiceLocatorAdapter(CompositionContainer container)
        {
            _Container = container;
        }

        protected override object DoGetInstance(Type serviceType, string key)
        {
            // When several exports match, this stub takes the first one, while Prism's adapter
            // calls Single and so throws.
            var export = _Container.GetExports(serviceType, null, key).FirstOrDefault();
            if (export == null)
                throw new ActivationException("The container exports no " + (key ?? serviceType.FullName) + ".");
            return export.Value;
        }

        protected override IEnumerable<object> DoGetAllInstances(Type serviceType)
        {
            return _Container.GetExports(serviceType, null, null).Select(e => e.Value).ToList();
        }
    }
}

/*
 * Builds one static SimpleInjector container the first time the class is used. It registers the
 * repository manager as a singleton, the data-store and HTTP command/query services as transient,
 * and a logger, then sets up AutoMapper. RegisterAutoMapper finds the Profile subclasses in this
 * assembly, builds one MapperConfiguration from them, and registers that configuration together
 * with a factory that creates mappers from it.
 */
using AutoMapper;

using Elvobex.Client.Core.DataServices;
using Elvobex.Client.Core.DomainManagers;
using Elvobex.Client.Core.Mapping;

using SimpleInjector;

using System;
using System.Linq;
using System.Reflection;

namespace Elvobex.Client.Core.IoCContainer
{
    public static class SimpleInjectorContainerHelper
    {
        private static readonly Container _Container;

        public static Container Container
        {
            get { return _Container; }
        }

        static SimpleInjectorContainerHelper()
        {
            _Container = new Container();

            // With auto-verification off, the container is not verified on first resolve, so a
            // broken registration only fails when that service is resolved.
            _Container.Options.EnableAutoVerification = false;

            // Register DomainManager
            _Container.RegisterSingleton<IRepositoryManager, RepositoryManager>();
            // Register DataStores
            _Container.Register<IProjectTreeDataStoreServiceAggregate, ProjectTreeDataStoreServiceAggregate>(Lifestyle.Transient);
            _Container.Register<IProjectModelDataStoreService, NFProjectDataStoreService>(Lifestyle.Transient);
            _Container.Register<IStructureNodeModelDataStoreService, NFStructureNodeDataStoreService>(Lifestyle.Transient);
            // Register the HTTP command and query services that the model data stores resolve
            _Container.RegisterSingleton<MELTETIX.Common.Infrastructure.ILogger, Logging.TraceLogger>();
            _Container.Register<IProjectCommandService, ProjectCommandService>(Lifestyle.Transient);
            _Container.Register<IProjectQueryService, ProjectQueryService>(Lifestyle.Transient);
            _Container.Register<IStructureNodeCommandService, StructureNodeCommandService>(Lifestyle.Transient);
            _Container.Register<IStructureNodeQueryService, StructureNodeQueryService>(Lifestyle.Transient);

            // AutoMapper Setup
            RegisterAutoMapper();
        }

        /// <summary>
        /// The types of this assembly that load; where the framework of some views is missing (WPF
        /// under Mono) the others are still scanned.
        /// </summary>
        private static Type[] LoadableTypes()
        {
            try
            {
                return Assembly.GetExecutingAssembly().GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                // When some types fail to load, e.Types holds nulls in their place. Only the
                // non-null Profile types are kept, and a type whose check itself throws
                // TypeLoadException is skipped rather than ending the scan.
                return e.Types.Where(t =>
                {
                    try { return t != null && typeof(Profile).IsAssignableFrom(t); }
                    catch (TypeLoadException) { return false; }
                }).ToArray();
            }
        }

        public static void RegisterAutoMapper()
        {
            // Scan for Profiles
            var profiles =
                    from t in LoadableTypes()
                    where typeof(Profile).IsAssignableFrom(t)
                    select t;

            // Configure Profiles
            var config = new MapperConfiguration(cfg =>
            {
                foreach (var profile in profiles)
                {
                    // This lambda runs while MapperConfiguration is being constructed. Each found
                    // Profile must have a public parameterless constructor, because
                    // Activator.CreateInstance builds it.
                    cfg.AddProfile(Activator.CreateInstance(profile) as Profile);
                }
            });

            // Register config als Instanz, dann Mapper via Config erzeuigen
            _Container.RegisterInstance(config);
            // The factory passes the container's GetInstance to the mapper, so the mapper can
            // resolve services it needs from the container. Each resolve creates a new mapper from
            // the one shared configuration.
            _Container.Register(() => config.CreateMapper(_Container.GetInstance));
        }
    }
}

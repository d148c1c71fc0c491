/*
 * Builds and holds the process-wide MEF container that wires up the engine server. The constructor
 * catalogs the loadable types of a fixed set of assemblies. It composes the host itself, so its
 * exported properties reach other parts and its imported engine server is filled in, then installs
 * a service locator over the container. Start and Stop forward to that server, so they depend on
 * composition having succeeded.
 */
using dtSearch.Engine;
using Elvobex.BusinessLayer.ApplicationServices;
using Elvobex.Common;
using Elvobex.DataAccessLayer;
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;

namespace Elvobex.Engine
{
    [Serializable]
    public class NFEngineHost : IDisposable
    {
        #region +-+-+ Constructor & Destructor +-+-+

        /// <summary>
        /// Composition runs here, so a missing or ambiguous engine server, or any other composition
        /// error, surfaces as an exception from the constructor.
        /// </summary>
        public NFEngineHost(string[] CmdLineArguments)
        {
            using (TraceManager.StartTrace(Program.TraceCategory))
            {
                _CmdLineArguments = CmdLineArguments;

                var assembly = typeof(ListIndexJob).Assembly;

                ComposeGlobalMefContainer();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!_Disposed)
                if (disposing) { }

            _Disposed = true;
        }

        ~NFEngineHost()
        {
            Dispose(false);
        }

        #endregion

        #region ++++++ Private variables [BEG] ++++++

        readonly string[] _CmdLineArguments;

        private AggregateCatalog _AggCatalog;
        private CompositionContainer _Container;
        private bool _Disposed = false;

        #endregion

        #region ++++++ Public properties [BEG] ++++++

        /// <summary>
        /// Because the host is composed as a part, other parts can import this property and the
        /// three Enterprise Library exports below; those three are fetched from the Enterprise
        /// Library container on each read.
        /// </summary>
        [Export]
        public CompositionContainer MefContainer
        { get { return _Container; } }

        [Export]
        public Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager ExceptionManager
        { get { return Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.ExceptionHandling.ExceptionManager>(); } }

        [Export]
        public Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter LogWriter
        { get { return Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.LogWriter>(); } }

        [Export]
        public Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager TraceManager
        { get { return Microsoft.Practices.EnterpriseLibrary.Common.Configuration.EnterpriseLibraryContainer.Current.GetInstance<Microsoft.Practices.EnterpriseLibrary.Logging.TraceManager>(); } }

        /// <summary>
        /// Filled in by ComposeParts; MEF requires exactly one matching export, otherwise
        /// composition throws.
        /// </summary>
        [Import]
        public INFEngineServer EngineServer { get; set; }

        #endregion

        #region ++++++ Public methods [BEG] ++++++

        private void ComposeGlobalMefContainer()
        {
            try
            {
                using (TraceManager.StartTrace(Program.TraceCategory))
                {
                    _AggCatalog = new AggregateCatalog();

                    // Several of these types can share an assembly; Distinct keeps one catalog per
                    // assembly, since duplicate parts would yield duplicate exports and break
                    // single-valued imports such as EngineServer.
                    foreach (var CatalogAssembly in new[] {
                        typeof(ListIndexJob).Assembly,
                        Assembly.GetExecutingAssembly(),
                        typeof(NFCommonInfrastructureService).Assembly,
                        typeof(NFDomainObject).Assembly,
                        typeof(NFDbContext7).Assembly,
                        typeof(INFDocumentDataService).Assembly,
                        typeof(INFFulltextSearchDataService).Assembly,
                        typeof(INFDataService).Assembly,
                        typeof(NFSystemService).Assembly,
                        typeof(INFSystemService).Assembly,
                        typeof(NFEngineServer).Assembly }.Distinct())
                        _AggCatalog.Catalogs.Add(new TypeCatalog(LoadableTypes(CatalogAssembly)));

                    _Container = new CompositionContainer(_AggCatalog);

                    // Adds this host to the container as a part, satisfying its import and
                    // publishing its exports.
                    AttributedModelServices.ComposeParts(_Container, this);

                    MefServiceLocator MefLocator = new MefServiceLocator(_Container);

                    // From here on ServiceLocator.Current resolves through this container for all
                    // callers.
                    Microsoft.Practices.ServiceLocation.ServiceLocator.SetLocatorProvider(() => MefLocator);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The assembly's types; those that cannot load or be looked into in this process (the
        /// library's WPF screens where WPF is missing) stay out of the catalog.
        /// </summary>
        public static Type[] LoadableTypes(Assembly CatalogAssembly)
        {
            Type[] Types;
            try
            {
                Types = CatalogAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                // ex.Types holds null for each type that failed to load; only the ones that loaded
                // are kept.
                Types = ex.Types.Where(t => t != null).ToArray();
            }

            return Types.Where(t =>
            {
                // A type is kept whenever running its static constructor and building a one-type
                // catalog both finish without throwing; open generic types skip the constructor
                // step.
                try
                {
                    // Laying the type out fails where a field's type needs the missing WPF.
                    if (!t.ContainsGenericParameters)
                        System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                    return new TypeCatalog(t).Parts.Any() || true;
                }
                catch (Exception)
                {
                    // Any exception, such as a failing type initializer, drops just this type, not
                    // the whole assembly.
                    return false;
                }
            }).ToArray();
        }

        public void Start()
        {
            // Init must precede Start; both need EngineServer, which composition in the
            // constructor supplies.
            EngineServer.Init(Program.TraceCategory);
            EngineServer.Start(Program.TraceCategory);
        }

        public void Stop()
        {
            EngineServer.Stop(Program.TraceCategory);
        }

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion
    }
}

/*
 * Hosts a set of WCF services for the business layer and controls their lifetime through Init,
 * Start and Stop. MEF builds the object through its importing constructor, which composes it
 * against a child container so that the imported logging, tracing and service parts get filled in.
 * Init must run before Start: it resolves the six lazily imported services, wraps each in a
 * ServiceHost, creates three more hosts from service classes, and hooks lifecycle events on five
 * of them. Start opens every host that is not already open, opening or faulted, Stop closes only
 * open hosts, and Dispose runs Stop once.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ServiceModel;
using Microsoft.Practices.EnterpriseLibrary.ExceptionHandling;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using Elvobex.Common;
using ServiceModelEx;

namespace Elvobex.BusinessLayer.ApplicationServices
{
    /// <summary>
    /// Exported under INFEngineServer so a MEF container can hand this object to importers of that
    /// contract; the container builds it through the importing constructor below.
    /// </summary>
    [Export(typeof(INFEngineServer))]
    public class NFEngineServer : INFEngineServer, IDisposable
    {
        /// <summary>
        /// Set by Dispose(bool) on both the Dispose and finalizer paths; once true, a further
        /// Dispose call no longer runs Stop.
        /// </summary>
        private bool _Disposed = false;

        /// <summary>
        /// Child container built in the constructor; it holds the parts composed into this object.
        /// </summary>
        private readonly CompositionContainer _Container;

        /// <summary>
        /// The host fields stay null until Init assigns them, which is why Start and Stop test each
        /// one for null before reading its State.
        /// </summary>
        private ServiceHost<INFSystemService> _SystemServiceHost = null;
        private ServiceHost<INFRepositoryService> _RepositoryServiceHost = null;
        private ServiceHost<INFRepositoryStreamService> _RepositoryStreamServiceHost = null;
        private ServiceHost<INFProjectService> _ProjectServiceHost = null;
        private ServiceHost<INFFulltextSearchService> _FulltextSearchServiceHost = null;
        private ServiceHost<INFDocumentService> _DocumentServiceHost = null;
        /// <summary>
        /// These three hosts are built from service classes rather than from imported instances,
        /// see Init.
        /// </summary>
        private ServiceHost<NFPublishingService> _PublishingServiceHost = null;
        private ServiceHost<NFSubscriptionService> _SubscriptionServiceHost = null;
        private ServiceHost<NFPeristentSubscriptionService> _PeristentSubscriptionServiceHost = null;

        /// <summary>
        /// A fresh identifier generated once for each server object when it is constructed.
        /// </summary>
        private System.Guid _MyGuid = System.Guid.NewGuid();

        /// <summary>
        /// MEF calls this constructor and supplies the container; this object's imports are then
        /// satisfied here by the child container.
        /// </summary>
        [ImportingConstructor]
        public NFEngineServer(CompositionContainer container)
        {
            // A container built over the given one resolves exports from it as its parent, so
            // parts the outer container knows are available to ComposeParts below.
            _Container = new CompositionContainer(container); //sub container

            try
            {
                // Fills every [Import] property of this object; afterwards the trace manager,
                // infrastructure service and lazy wrappers are set, though the lazily imported
                // services themselves are not created yet.
                _Container.ComposeParts(this);
            }
            catch (System.ComponentModel.Composition.CompositionException compositionException)
            {
                // Composition failures are printed to the console and not rethrown, so
                // construction completes and any import that could not be satisfied stays null
                // until Init, Start or Stop reads it.
                System.Console.WriteLine(compositionException.ToString());
            }
            catch (Exception exception)
            {
                // Any other exception from composition is handled the same way.
                System.Console.WriteLine(exception.ToString());
            }
        }

        /// <summary>
        /// Public disposal path: stops the hosts through Dispose(true), then removes this object
        /// from the finalization queue so the finalizer will not run later.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // Stop is reached only on the first Dispose() call; the finalizer passes false and a
            // second call finds _Disposed already set. Stop also writes its argument NoTrace into
            // CommonInfrastructureService.TraceCategory.
            if (!_Disposed && disposing)
            {
                Stop("NoTrace");
            }
            _Disposed = true;
        }

        ~NFEngineServer()
        {
            // Finalizer path. It does not reach Stop, because managed objects may already be finalized.
            Dispose(false);
        }

        #region import
        [Import]
        public ExceptionManager ExceptionManager { get; set; }

        /// <summary>
        /// Used by Init, Start and Stop to open a trace scope under the category each receives.
        /// </summary>
        [Import]
        public TraceManager TraceManager { get; set; }

        [Import]
        public LogWriter LogWriter { get; set; }

        /// <summary>
        /// Shared infrastructure service whose TraceCategory each of Init, Start and Stop
        /// overwrites with its argument.
        /// </summary>
        [Import]
        public INFCommonInfrastructureService CommonInfrastructureService
        { get; set; }

        /// <summary>
        /// Lazy imports delay creating each service until Init reads its Value.
        /// </summary>
        [Import]
        public System.Lazy<INFSystemService> SystemService { get; set; }

        [Import]
        public System.Lazy<INFRepositoryService> RepositoryService { get; set; }

        [Import]
        public System.Lazy<INFRepositoryStreamService> RepositoryStreamService { get; set; }

        [Import]
        public System.Lazy<INFProjectService> ProjectService { get; set; }

        [Import]
        public System.Lazy<INFFulltextSearchService> FulltextSearchService { get; set; }

        [Import]
        public System.Lazy<INFDocumentService> DocumentService { get; set; }
        #endregion

        /// <summary>
        /// Must run before Start. It records the trace category on the shared infrastructure
        /// service and opens a trace scope, so host construction below runs under that category.
        /// Calling it again replaces every host field with a new host and drops the references to
        /// the earlier ones.
        /// </summary>
        public void Init(string TraceCategory)
        {
            CommonInfrastructureService.TraceCategory = TraceCategory;
            using (TraceManager.StartTrace(TraceCategory))
            {
                // Reading Value makes the container create each service now; the ServiceHost<T>
                // overload taking an object hosts that single instance, so all calls to that
                // service reach the same object.
                _SystemServiceHost = new ServiceHost<INFSystemService>(SystemService.Value);
                _RepositoryServiceHost = new ServiceHost<INFRepositoryService>(RepositoryService.Value);
                _RepositoryStreamServiceHost = new ServiceHost<INFRepositoryStreamService>(RepositoryStreamService.Value);
                _ProjectServiceHost = new ServiceHost<INFProjectService>(ProjectService.Value);
                _FulltextSearchServiceHost = new ServiceHost<INFFulltextSearchService>(FulltextSearchService.Value);
                _DocumentServiceHost = new ServiceHost<INFDocumentService>(DocumentService.Value);

                // No instance is passed for these three, so WCF creates service objects from the
                // class itself, as the service's instancing settings require.
                _PublishingServiceHost = new ServiceHost<NFPublishingService>();
                _SubscriptionServiceHost = new ServiceHost<NFSubscriptionService>();
                _PeristentSubscriptionServiceHost = new ServiceHost<NFPeristentSubscriptionService>();

                // Handlers are attached only to the System, Repository, Project, FulltextSearch
                // and Document hosts; the repository stream host and the three class-based hosts
                // get none. Subscribing here, before Start, matters because Opening and Opened
                // fire inside Open.
                _SystemServiceHost.Opened += this.SystemServiceHost_Opened;
                _SystemServiceHost.Opening += this.SystemServiceHost_Opening;

                _SystemServiceHost.Closed += SystemServiceHost_Closed;
                _SystemServiceHost.Closing += SystemServiceHost_Closing;

                _SystemServiceHost.Faulted += SystemServiceHost_Faulted;

                _SystemServiceHost.UnknownMessageReceived += SystemServiceHost_UnknownMessageReceived;

                _RepositoryServiceHost.Opened += this.RepositoryServiceHost_Opened;
                _RepositoryServiceHost.Opening += this.RepositoryServiceHost_Opening;

                _RepositoryServiceHost.Closed += RepositoryServiceHost_Closed;
                _RepositoryServiceHost.Closing += RepositoryServiceHost_Closing;

                _RepositoryServiceHost.Faulted += RepositoryServiceHost_Faulted;

                _RepositoryServiceHost.UnknownMessageReceived += RepositoryServiceHost_UnknownMessageReceived;

                _ProjectServiceHost.Opened += this.ProjectServiceHost_Opened;
                _ProjectServiceHost.Opening += this.ProjectServiceHost_Opening;

                _ProjectServiceHost.Closed += ProjectServiceHost_Closed;
                _ProjectServiceHost.Closing += ProjectServiceHost_Closing;

                _ProjectServiceHost.Faulted += ProjectServiceHost_Faulted;

                _ProjectServiceHost.UnknownMessageReceived += ProjectServiceHost_UnknownMessageReceived;

                _FulltextSearchServiceHost.Opened += this.FulltextSearchServiceHost_Opened;
                _FulltextSearchServiceHost.Opening += this.FulltextSearchServiceHost_Opening;

                _FulltextSearchServiceHost.Closed += FulltextSearchServiceHost_Closed;
                _FulltextSearchServiceHost.Closing += FulltextSearchServiceHost_Closing;

                _FulltextSearchServiceHost.Faulted += FulltextSearchServiceHost_Faulted;

                _FulltextSearchServiceHost.UnknownMessageReceived += FulltextSearchServiceHost_UnknownMessageReceived;

                _DocumentServiceHost.Opened += this.DocumentServiceHost_Opened;
                _DocumentServiceHost.Opening += this.DocumentServiceHost_Opening;

                _DocumentServiceHost.Closed += DocumentServiceHost_Closed;
                _DocumentServiceHost.Closing += DocumentServiceHost_Closing;

                _DocumentServiceHost.Faulted += DocumentServiceHost_Faulted;

                _DocumentServiceHost.UnknownMessageReceived += DocumentServiceHost_UnknownMessageReceived;

            }
        }

        /// <summary>
        /// Opens each host Init created, starting with the system service. A host already Opened or
        /// Opening is skipped, so Start can be called again, and a Faulted host is skipped because
        /// a faulted communication object cannot be opened. A host closed by Stop cannot be
        /// reopened, so restarting after Stop needs Init first to build fresh hosts. If one Open
        /// throws, the exception leaves Start and the hosts after it stay unopened.
        /// </summary>
        public void Start(string TraceCategory)
        {
            CommonInfrastructureService.TraceCategory = TraceCategory;
            using (TraceManager.StartTrace(TraceCategory))
            {
                // If Init has not run, every field is null and Start does nothing beyond setting
                // the trace category.
                if (_SystemServiceHost != null)
                    if ((_SystemServiceHost.State != CommunicationState.Opened) &&
                        (_SystemServiceHost.State != CommunicationState.Opening) &&
                        (_SystemServiceHost.State != CommunicationState.Faulted))
                        _SystemServiceHost.Open();

                if (_RepositoryServiceHost != null)
                    if ((_RepositoryServiceHost.State != CommunicationState.Opened) &&
                        (_RepositoryServiceHost.State != CommunicationState.Opening) &&
                        (_RepositoryServiceHost.State != CommunicationState.Faulted))
                        _RepositoryServiceHost.Open();

                if (_RepositoryStreamServiceHost != null)
                    if ((_RepositoryStreamServiceHost.State != CommunicationState.Opened) &&
                        (_RepositoryStreamServiceHost.State != CommunicationState.Opening) &&
                        (_RepositoryStreamServiceHost.State != CommunicationState.Faulted))
                        _RepositoryStreamServiceHost.Open();

                if (_ProjectServiceHost != null)
                    if ((_ProjectServiceHost.State != CommunicationState.Opened) &&
                        (_ProjectServiceHost.State != CommunicationState.Opening) &&
                        (_ProjectServiceHost.State != CommunicationState.Faulted))
                        _ProjectServiceHost.Open();

                if (_FulltextSearchServiceHost != null)
                    if ((_FulltextSearchServiceHost.State != CommunicationState.Opened) &&
                        (_FulltextSearchServiceHost.State != CommunicationState.Opening) &&
                        (_FulltextSearchServiceHost.State != CommunicationState.Faulted))
                        _FulltextSearchServiceHost.Open();


                if (_DocumentServiceHost != null)
                    if ((_DocumentServiceHost.State != CommunicationState.Opened) &&
                        (_DocumentServiceHost.State != CommunicationState.Opening) &&
                        (_DocumentServiceHost.State != CommunicationState.Faulted))
                        _DocumentServiceHost.Open();

                if (_PublishingServiceHost != null)
                    if ((_PublishingServiceHost.State != CommunicationState.Opened) &&
                        (_PublishingServiceHost.State != CommunicationState.Opening) &&
                        (_PublishingServiceHost.State != CommunicationState.Faulted))
                        _PublishingServiceHost.Open();


                if (_SubscriptionServiceHost != null)
                    if ((_SubscriptionServiceHost.State != CommunicationState.Opened) &&
                        (_SubscriptionServiceHost.State != CommunicationState.Opening) &&
                        (_SubscriptionServiceHost.State != CommunicationState.Faulted))
                        _SubscriptionServiceHost.Open();

                if (_PeristentSubscriptionServiceHost != null)
                    if ((_PeristentSubscriptionServiceHost.State != CommunicationState.Opened) &&
                        (_PeristentSubscriptionServiceHost.State != CommunicationState.Opening) &&
                        (_PeristentSubscriptionServiceHost.State != CommunicationState.Faulted))
                        _PeristentSubscriptionServiceHost.Open();
            }
        }

        /// <summary>
        /// Closes hosts in the same order Start opened them. Only hosts in the Opened state are
        /// closed; a host still Created, Opening or Faulted is left as it is. Close waits for a
        /// graceful shutdown and can throw, in which case the hosts after it in this list are not
        /// closed.
        /// </summary>
        public void Stop(string TraceCategory)
        {
            CommonInfrastructureService.TraceCategory = TraceCategory;
            using (TraceManager.StartTrace(TraceCategory))
            {

                if (_SystemServiceHost != null)
                    if (_SystemServiceHost.State == CommunicationState.Opened)
                        _SystemServiceHost.Close();

                if (_RepositoryServiceHost != null)
                    if (_RepositoryServiceHost.State == CommunicationState.Opened)
                        _RepositoryServiceHost.Close();

                if (_RepositoryStreamServiceHost != null)
                    if (_RepositoryStreamServiceHost.State == CommunicationState.Opened)
                        _RepositoryStreamServiceHost.Close();


                if (_ProjectServiceHost != null)
                    if (_ProjectServiceHost.State == CommunicationState.Opened)
                        _ProjectServiceHost.Close();


                if (_FulltextSearchServiceHost != null)
                    if (_FulltextSearchServiceHost.State == CommunicationState.Opened)
                        _FulltextSearchServiceHost.Close();


                if (_DocumentServiceHost != null)
                    if (_DocumentServiceHost.State == CommunicationState.Opened)
                        _DocumentServiceHost.Close();

                if (_PublishingServiceHost != null)
                    if (_PublishingServiceHost.State == CommunicationState.Opened)
                        _PublishingServiceHost.Close();

                if (_SubscriptionServiceHost != null)
                    if (_SubscriptionServiceHost.State == CommunicationState.Opened)
                        _SubscriptionServiceHost.Close();

                if (_PeristentSubscriptionServiceHost != null)
                    if (_PeristentSubscriptionServiceHost.State == CommunicationState.Opened)
                        _PeristentSubscriptionServiceHost.Close();
            }
        }

        /// <summary>
        /// Gives the same text as Object.ToString, the full name of the type.
        /// </summary>
        public override string ToString()
        {
            return base.ToString();
        }

        #region ServiceHost callback handlers
        /// <summary>
        /// Raised by WCF when a message reaches the host with no operation that matches it.
        /// </summary>
        private void SystemServiceHost_UnknownMessageReceived(Object sender, UnknownMessageReceivedEventArgs e)
        {
        }

        /// <summary>
        /// Raised when the host enters the Faulted state; such a host is then skipped by both Start
        /// and Stop.
        /// </summary>
        private void SystemServiceHost_Faulted(Object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Raised while Close, called from Stop, is running, before the host reaches Closed.
        /// </summary>
        private void SystemServiceHost_Closing(Object sender, EventArgs e)
        {
        }

        private void SystemServiceHost_Closed(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Raised from inside Open, called by Start, before the host listens; Opened follows once
        /// it accepts calls.
        /// </summary>
        private void SystemServiceHost_Opening(Object sender, EventArgs e)
        {
        }

        private void SystemServiceHost_Opened(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The repository host raises these events at the same points in Open and Close as the
        /// system host above.
        /// </summary>
        private void RepositoryServiceHost_UnknownMessageReceived(Object sender, UnknownMessageReceivedEventArgs e)
        {
        }

        private void RepositoryServiceHost_Faulted(Object sender, EventArgs e)
        {

        }

        private void RepositoryServiceHost_Closing(Object sender, EventArgs e)
        {
        }

        private void RepositoryServiceHost_Closed(Object sender, EventArgs e)
        {
        }

        private void RepositoryServiceHost_Opening(Object sender, EventArgs e)
        {
        }

        private void RepositoryServiceHost_Opened(Object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The project host raises these events at the same points in Open and Close as the system
        /// host.
        /// </summary>
        private void ProjectServiceHost_UnknownMessageReceived(Object sender, UnknownMessageReceivedEventArgs e)
        {
        }

        private void ProjectServiceHost_Faulted(Object sender, EventArgs e)
        {

        }

        private void ProjectServiceHost_Closing(Object sender, EventArgs e)
        {
        }

        private void ProjectServiceHost_Closed(Object sender, EventArgs e)
        {
        }

        private void ProjectServiceHost_Opening(Object sender, EventArgs e)
        {
        }

        private void ProjectServiceHost_Opened(Object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The full-text search host raises these events at the same points in Open and Close as
        /// the system host.
        /// </summary>
        private void FulltextSearchServiceHost_UnknownMessageReceived(Object sender, UnknownMessageReceivedEventArgs e)
        {
        }

        private void FulltextSearchServiceHost_Faulted(Object sender, EventArgs e)
        {

        }

        private void FulltextSearchServiceHost_Closing(Object sender, EventArgs e)
        {
        }

        private void FulltextSearchServiceHost_Closed(Object sender, EventArgs e)
        {
        }

        private void FulltextSearchServiceHost_Opening(Object sender, EventArgs e)
        {
        }

        private void FulltextSearchServiceHost_Opened(Object sender, EventArgs e)
        {
        }
        /// <summary>
        /// The document host raises these events at the same points in Open and Close as the system
        /// host.
        /// </summary>
        private void DocumentServiceHost_UnknownMessageReceived(Object sender, UnknownMessageReceivedEventArgs e)
        {
        }

        private void DocumentServiceHost_Faulted(Object sender, EventArgs e)
        {

        }

        private void DocumentServiceHost_Closing(Object sender, EventArgs e)
        {
        }

        private void DocumentServiceHost_Closed(Object sender, EventArgs e)
        {
        }

        private void DocumentServiceHost_Opening(Object sender, EventArgs e)
        {
        }

        private void DocumentServiceHost_Opened(Object sender, EventArgs e)
        {
        }
        #endregion
    }
}

/*
 * Wraps WCF client channel factories for the Elvobex 7 services so callers get a working channel
 * from a property instead of managing factories themselves. Each proxy class joins a fixed service
 * prefix to a postfix, "$Localhost" when none is given, and builds its factory or factories from
 * the client endpoint configuration of that name. Reading a service property checks the factory
 * state: a Created factory is opened, an Opened one reuses its cached channel or replaces a
 * faulted one, and any other state discards the factory and builds a new one from the stored name.
 * Duplex proxies keep one InstanceContext for their lifetime, so rebuilt factories send callbacks
 * to the same object. Close and Abort swallow exceptions, while Dispose closes only factories that
 * are Opened.
 */
using System;
using System.ServiceModel;
using Elvobex.BusinessLayer.ApplicationServices;

namespace Elvobex.Presentation.ApplicationServices {

	/// <summary>
	/// Client for the repository stream service over a plain, non-duplex ChannelFactory, holding
	/// one factory and the last channel it created.
	/// </summary>
	public class NFRepositoryStreamServiceProxy : IDisposable {
		/// <summary>
		/// Set by the first Dispose call, whether from Dispose() or the finalizer; the property
		/// getter never reads it.
		/// </summary>
		private bool _Disposed = false;

		/// <summary>
		/// Not readonly because the getter's last branch replaces it with a newly built factory.
		/// </summary>
		private ChannelFactory<INFRepositoryStreamService> _FactoryRepositoryService = null;
		/// <summary>
		/// Kept so the getter can rebuild a factory for the same endpoint once the first one has
		/// left the Created and Opened states.
		/// </summary>
		private readonly String _EndpointName = null;
		/// <summary>
		/// Stays null until RepositoryService is first read; after that it is the channel returned
		/// on each read while the factory stays Opened.
		/// </summary>
		private INFRepositoryStreamService _RepositoryService = null;
		/// <summary>
		/// A null or empty postfix selects the "$Localhost" endpoint. The full name must match a
		/// client endpoint in the configuration. For example, postfix "Server2" gives "Elvobex 7
		/// RepositoryStreamService@Server2".
		/// </summary>
		public NFRepositoryStreamServiceProxy(String EndpointNamePostfix = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			// The postfix is used as given, with no trimming or checking, so any text passed in
			// becomes part of the configuration name.
			String WCE = "Elvobex 7 RepositoryStreamService@" + EndpointNmbr;
			this._EndpointName = WCE;
			// The constructor only reads the named endpoint from configuration; the factory stays
			// Created until the first read of RepositoryService opens it.
			this._FactoryRepositoryService = new ChannelFactory<INFRepositoryStreamService >(WCE);
		} //Proc NFRepositoryStreamServiceProxy

		public void Dispose() {
			this.Dispose(true);
			// Managed cleanup has already run, so the finalizer is not needed afterwards.
			GC.SuppressFinalize(this);
		} //Proc Dispose

		/// <summary>
		/// The factory is closed only from Dispose() and only while it is Opened; Created, Faulted or
		/// Closed factories are left as they are. After the first call _Disposed stays true, so later
		/// calls do nothing.
		/// </summary>
		private void Dispose(Boolean disposing) {
			if (!this._Disposed) {
				// When disposing is false the call comes from the finalizer, where other managed
				// objects such as the factory must not be touched, so nothing is closed.
				if (disposing && this._FactoryRepositoryService != null && this._FactoryRepositoryService.State == CommunicationState.Opened) {
					this._FactoryRepositoryService.Close();
				} //:if
			} //:if
			// Set even when nothing was closed, so a finalizer run also marks the object as
			// disposed.
			this._Disposed = true;
		} //Proc Dispose

		/// <summary>
		/// Runs only when Dispose was never called; it passes false, so it closes nothing and only
		/// sets the flag.
		/// </summary>
		~NFRepositoryStreamServiceProxy() {
			this.Dispose(false);
		} //Proc DTor

		/// <summary>
		/// Every call checks the factory state. A Created factory is opened and a fresh
		/// channel replaces the cached one. An Opened factory returns the channel cached earlier, or
		/// a fresh one in its place once that channel has faulted (the Engine restarted).
		/// Any other state, such as Closed, Faulted, Opening or Closing, goes to the last branch,
		/// which builds a new factory for the same endpoint.
		/// </summary>
		public INFRepositoryStreamService RepositoryService {
			get {
				// Created means this factory was never opened, as on the first read after
				// construction.
				if (this._FactoryRepositoryService.State == CommunicationState.Created) {
					this._FactoryRepositoryService.Open();
					this._RepositoryService = this._FactoryRepositoryService.CreateChannel();
					return (this._RepositoryService);
				} else if (this._FactoryRepositoryService.State == CommunicationState.Opened) {
					// The cast yields null when nothing is cached, for example when CreateChannel
					// threw after Open succeeded; the null cache is then returned unchanged.
					ICommunicationObject Channel = this._RepositoryService as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						// Abort rather than Close, because Close on a faulted communication object
						// throws, while Abort releases it without contacting the service.
						Channel.Abort();
						this._RepositoryService = this._FactoryRepositoryService.CreateChannel();
					} //:if
					return (this._RepositoryService);
				} else {
					// Close throws on a Faulted factory, so the exception is swallowed and the old
					// factory is simply dropped.
					try {
						this._FactoryRepositoryService.Close();
					} catch { }//:try-catch
					// Built from the stored name, so the new factory targets the same endpoint the
					// constructor chose.
					this._FactoryRepositoryService = new ChannelFactory<INFRepositoryStreamService>(this._EndpointName);
					this._FactoryRepositoryService.Open();
					this._RepositoryService = this._FactoryRepositoryService.CreateChannel();
					return (this._RepositoryService);
				} //:if
			}
		} //Prop RepositoryService

		/// <summary>
		/// Closes the factory whatever its state and ignores any exception; a later read of
		/// RepositoryService finds it neither Created nor Opened and builds a new one.
		/// </summary>
		public void Close() {
			try {
				this._FactoryRepositoryService.Close();
			} catch { } //:try-catch
		} //Proc Close

		/// <summary>
		/// Abort ends the factory at once without a graceful close; as with Close, the next
		/// property read builds a fresh factory.
		/// </summary>
		public void Abort() {
			try {
				this._FactoryRepositoryService.Abort();
			} catch { } //:try-catch
		} //Proc Abort
	} //class NFRepositoryStreamServiceProxy

	/// <summary>
	/// Duplex client for the subscription service; the server calls back into the
	/// INFPublishingService object passed to the constructor.
	/// </summary>
	public class NFSubscriptionServiceProxy : IDisposable {
		private bool _Disposed = false;

		/// <summary>
		/// Readonly and built once, so every factory this proxy creates, rebuilt ones included,
		/// delivers callbacks to the same object.
		/// </summary>
		private readonly InstanceContext _InstanceContextForCallback = null;
		private DuplexChannelFactory<INFSubscriptionService> _FactorySubscriptionService = null;
		private readonly String _EndpointName = null;
		private INFSubscriptionService _SubscriptionService = null;

		/// <summary>
		/// The callback object comes first and has no default, unlike the later proxies, which fall
		/// back to an empty callback class when none is given.
		/// </summary>
		public NFSubscriptionServiceProxy(INFPublishingService CallbackInstance, String EndpointNamePostfix = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			this._InstanceContextForCallback = new InstanceContext(CallbackInstance);
			String WCE = "Elvobex 7 SubscriptionService@" + EndpointNmbr;
			this._EndpointName = WCE;
			// A null or empty postfix yields "Elvobex 7 SubscriptionService@$Localhost", the name
			// this factory reads from configuration.
			this._FactorySubscriptionService = new DuplexChannelFactory<INFSubscriptionService>(this._InstanceContextForCallback, WCE);
			// The handler is empty, so a factory fault is not acted on here; recovery happens only
			// on the next read of SubscriptionService.
			this._FactorySubscriptionService.Faulted += FactorySubscriptionService_Faulted;
		} //Proc NFSubscriptionServiceProxy

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		} //Proc Dispose

		private void Dispose(Boolean disposing) {
			// Both conditions are tested together, so the finalizer path skips straight to setting
			// the flag.
			if (disposing && !this._Disposed) {
				if (this._FactorySubscriptionService != null && this._FactorySubscriptionService.State == CommunicationState.Opened) {
					this._FactorySubscriptionService.Close();
				} //:if
			} //:if
			this._Disposed = true;
		} //Proc Dispose

		~NFSubscriptionServiceProxy() {
			this.Dispose(false);
		} //Proc DTor

		public INFSubscriptionService SubscriptionService {
			// A Created factory is opened and a channel created; an Opened one returns the cached
			// channel, replaced only if it has faulted; any other state drops the factory and
			// builds a new one.
			get {
				if (this._FactorySubscriptionService.State == CommunicationState.Created) {
					this._FactorySubscriptionService.Open();
					this._SubscriptionService = this._FactorySubscriptionService.CreateChannel();
					return (this._SubscriptionService);
				} else if (this._FactorySubscriptionService.State == CommunicationState.Opened) {
					ICommunicationObject Channel = this._SubscriptionService as ICommunicationObject;
					// Abort is used because a faulted channel cannot be closed; the replacement
					// comes from the same, still Opened, factory.
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						Channel.Abort();
						this._SubscriptionService = this._FactorySubscriptionService.CreateChannel();
					} //:if
					return (this._SubscriptionService);
				} else {
					try {
						// Any exception from closing a Faulted, Opening or Closing factory is
						// discarded.
						this._FactorySubscriptionService.Close();
					} catch { }//:try-catch
					// The new factory gets the same InstanceContext, so callbacks keep reaching
					// the object given to the constructor.
					this._FactorySubscriptionService = new DuplexChannelFactory<INFSubscriptionService>(this._InstanceContextForCallback, this._EndpointName);
					// Subscribed again because the earlier subscription belongs to the old factory
					// instance.
					this._FactorySubscriptionService.Faulted += FactorySubscriptionService_Faulted;
					this._FactorySubscriptionService.Open();
					this._SubscriptionService = this._FactorySubscriptionService.CreateChannel();
					return (this._SubscriptionService);
				} //:if
			}
		} //Prop SubscriptionService

		/// <summary>
		/// Each Close call has its own try block and any exception is discarded; once the factory
		/// is Closed, Close does nothing more.
		/// </summary>
		public void Close() {
			try {
                this._FactorySubscriptionService.Close();
            } catch { } //:try-catch
            try {
                this._FactorySubscriptionService.Close();
            } catch { } //:try-catch
        } //Proc Close

        /// <summary>
        /// Each Abort call has its own try block; Abort on a factory that is already Closed does
        /// nothing.
        /// </summary>
        public void Abort() {
			try {
                this._FactorySubscriptionService.Abort();
            } catch { } //:try-catch
            try {
                this._FactorySubscriptionService.Abort();
            } catch { } //:try-catch
        } //Proc Abort

        /// <summary>
        /// The base here is object, so this returns the full type name.
        /// </summary>
        public override String ToString() {
			return (base.ToString());
		} //Proc ToString

		/// <summary>
		/// Empty; subscribing it has no effect on how the factory changes state.
		/// </summary>
		private void FactorySubscriptionService_Faulted(object sender, EventArgs e) {
		} //Proc FactorySubscriptionService_Faulted
	} //class NFSubscriptionServiceProxy

	/// <summary>
	/// Client for the publishing service over a plain ChannelFactory, with the same open, reuse and
	/// rebuild logic as the other proxies.
	/// </summary>
	public class NFPublishingServiceProxy : IDisposable {
		private bool _Disposed = false;

		/// <summary>
		/// Replaced when the getter rebuilds, hence not readonly.
		/// </summary>
		private ChannelFactory<INFPublishingService> _FactoryPublishingService = null;
		private readonly String _EndpointName = null;
		/// <summary>
		/// Cached channel, null until PublishingService is first read.
		/// </summary>
		private INFPublishingService _PublishingService = null;
		/// <summary>
		/// A null or empty postfix becomes "$Localhost". For example, "Elvobex 7
		/// PublishingService@$Localhost".
		/// </summary>
		public NFPublishingServiceProxy(String EndpointNamePostfix = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			String WCE = "Elvobex 7 PublishingService@" + EndpointNmbr;
			this._EndpointName = WCE;
			// The constructor only reads configuration; nothing is opened until the first property
			// read.
			this._FactoryPublishingService = new ChannelFactory<INFPublishingService>(WCE);
			// Empty handler attached so each factory instance carries the subscription; it does
			// not change recovery.
			this._FactoryPublishingService.Faulted += FactoryPublishingService_Faulted;
		} //Proc NFPublishingServiceProxy

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		} //Proc Dispose

		private void Dispose(Boolean disposing) {
			// The finalizer passes false and so reaches only the flag assignment below.
			if (disposing && !this._Disposed) {
				if (this._FactoryPublishingService != null && this._FactoryPublishingService.State == CommunicationState.Opened) {
					this._FactoryPublishingService.Close();
				} //:if
			} //:if
			// Set even when nothing was closed, so later calls from either path do nothing.
			this._Disposed = true;
		} //Proc Dispose

		~NFPublishingServiceProxy() {
			// Only sets the flag, since disposing is false.
			this.Dispose(false);
		} //Proc DTor

		/// <summary>
		/// Created: open and create a new channel. Opened: return the cached channel, or a new one
		/// once it has faulted. Any other state, Closed included: close quietly, build a new
		/// factory, then open and create a new channel.
		/// </summary>
		public INFPublishingService PublishingService {
			get {
				if (this._FactoryPublishingService.State == CommunicationState.Created) {
					this._FactoryPublishingService.Open();
					this._PublishingService = this._FactoryPublishingService.CreateChannel();
					return (this._PublishingService);
				} else if (this._FactoryPublishingService.State == CommunicationState.Opened) {
					// With nothing cached the cast gives null, and the null cache is returned as
					// is.
					ICommunicationObject Channel = this._PublishingService as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						// Abort is used because Close on a faulted channel throws.
						Channel.Abort();
						this._PublishingService = this._FactoryPublishingService.CreateChannel();
					} //:if
					return (this._PublishingService);
				} else {
					try {
						// Close throws on a Faulted factory, so the exception is swallowed before
						// the factory is replaced.
						this._FactoryPublishingService.Close();
					} catch { }//:try-catch
					this._FactoryPublishingService = new ChannelFactory<INFPublishingService>(this._EndpointName);
					// Re-subscribed because the handler was attached to the previous factory
					// instance.
					this._FactoryPublishingService.Faulted += FactoryPublishingService_Faulted;
					this._FactoryPublishingService.Open();
					this._PublishingService = this._FactoryPublishingService.CreateChannel();
					return (this._PublishingService);
				} //:if
			}
		} //Prop PublishingService

		/// <summary>
		/// Any exception is discarded; afterwards the factory is no longer Opened, so the next read
		/// of PublishingService builds a new one.
		/// </summary>
		public void Close() {
			try {
				this._FactoryPublishingService.Close();
			} catch { } //:try-catch
			try {
				this._FactoryPublishingService.Close();
			} catch { } //:try-catch
		} //Proc Close

		/// <summary>
		/// After Abort the factory is Closed, so the next property read rebuilds it.
		/// </summary>
		public void Abort() {
			try {
				this._FactoryPublishingService.Abort();
			} catch { } //:try-catch
			try {
				this._FactoryPublishingService.Abort();
			} catch { } //:try-catch
		} //Proc Abort

		/// <summary>
		/// The base here is object, so this gives the full type name.
		/// </summary>
		public override String ToString() {
			return (base.ToString());
		} //Proc ToString

		/// <summary>
		/// Empty; factory faults are handled only by the getter's rebuild branch.
		/// </summary>
		private void FactoryPublishingService_Faulted(object sender, EventArgs e) {
		} //Proc FactoryPublishingService_Faulted
	} //class NFPublishingServiceProxy

	/// <summary>
	/// ConcurrencyMode.Single lets one callback run at a time on this instance, and
	/// UseSynchronizationContext false keeps callbacks off the caller's synchronization context,
	/// such as a UI thread.
	/// </summary>
	[CallbackBehavior(ConcurrencyMode = ConcurrencyMode.Single, UseSynchronizationContext = false)]
	class NFApplicationServicesCallbackDummy : INFApplicationServiceCallback {
		/// <summary>
		/// Empty, so text messages from the service are dropped.
		/// </summary>
		public void TextMessage(String Message) {

		} //Proc TextMessage
		/// <summary>
		/// Empty, so progress reports, including Reset and Percentage, are ignored.
		/// </summary>
		public void Progress(String Message, Boolean Reset, Int32 Percentage) {

		} //Proc Progress
	} //class NFApplicationServicesCallbackDummy

	/// <summary>
	/// Holds separate plain factories for the synchronous and asynchronous document service
	/// contracts; each property manages only its own factory and cached channel.
	/// </summary>
	public class NFDocumentServiceProxy : IDisposable {
		private bool _Disposed = false;

		/// <summary>
		/// Replaced on rebuild, as is the async factory below.
		/// </summary>
		private ChannelFactory<INFDocumentService> _FactoryDocumentService = null;
		private readonly String _EndpointNameDocumentService = null;
		private ChannelFactory<INFDocumentServiceAsync> _FactoryDocumentServiceAsync = null;
		private readonly String _EndpointNameDocumentServiceAsync = null;
		private INFDocumentService _DocumentService = null;
		/// <summary>
		/// Cached async channel, null until DocumentServiceAsync is first read.
		/// </summary>
		private INFDocumentServiceAsync _DocumentServiceAsync = null;
		/// <summary>
		/// Both endpoint names share one postfix. For example, "X" gives "Elvobex 7
		/// DocumentService@X" and "Elvobex 7 DocumentServiceAsync@X", and both names must exist in
		/// configuration.
		/// </summary>
		public NFDocumentServiceProxy(String EndpointNamePostfix = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			String WCEDocumentService = "Elvobex 7 DocumentService@" + EndpointNmbr;
			String WCEDocumentServiceAsync = "Elvobex 7 DocumentServiceAsync@" + EndpointNmbr;
			this._EndpointNameDocumentService = WCEDocumentService;
			// Both factories are created from configuration at once, so both endpoint names must
			// exist or construction fails.
			this._FactoryDocumentService = new ChannelFactory<INFDocumentService>(WCEDocumentService);
			this._EndpointNameDocumentServiceAsync = WCEDocumentServiceAsync;
			this._FactoryDocumentServiceAsync = new ChannelFactory<INFDocumentServiceAsync>(WCEDocumentServiceAsync);
			// Empty handlers, attached after both factories exist.
			this._FactoryDocumentService.Faulted += FactoryDocumentService_Faulted;
			this._FactoryDocumentServiceAsync.Faulted += FactoryDocumentServiceAsync_Faulted;
		} //Proc NFDocumentServiceProxy

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		} //Proc Dispose

		private void Dispose(Boolean disposing) {
			// The finalizer path skips both closes and only sets the flag.
			if (disposing && !this._Disposed) {
				// Each factory is checked on its own, so one that is null or not Opened does not
				// keep the other from being closed.
				if (this._FactoryDocumentService != null) {
					if (this._FactoryDocumentService.State == CommunicationState.Opened) {
						this._FactoryDocumentService.Close();
					} //:if
				} //:if
				if (this._FactoryDocumentServiceAsync != null) {
					if (this._FactoryDocumentServiceAsync.State == CommunicationState.Opened) {
						this._FactoryDocumentServiceAsync.Close();
					} //:if
				} //:if
			} //:if
			this._Disposed = true;
		} //Proc Dispose

		~NFDocumentServiceProxy() {
			this.Dispose(false);
		} //Proc DTor

		/// <summary>
		/// The synchronous channel is created only when this property is first read, and anew once
		/// it has faulted.
		/// </summary>
		public INFDocumentService DocumentService {
			get {
				if (this._FactoryDocumentService.State == CommunicationState.Created) {
					this._FactoryDocumentService.Open();
					this._DocumentService = this._FactoryDocumentService.CreateChannel();
					return (this._DocumentService);
				} else if (this._FactoryDocumentService.State == CommunicationState.Opened) {
					// Null cache gives a null cast, and null is then returned.
					ICommunicationObject Channel = this._DocumentService as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						// Abort because a faulted channel cannot be closed.
						Channel.Abort();
						this._DocumentService = this._FactoryDocumentService.CreateChannel();
					} //:if
					return (this._DocumentService);
				} else {
					try {
						// Close throws on a Faulted factory, so the exception is swallowed.
						this._FactoryDocumentService.Close();
					} catch { }//:try-catch
					this._FactoryDocumentService = new ChannelFactory<INFDocumentService>(this._EndpointNameDocumentService);
					// Re-subscribed on the new instance; the old subscription went with the old
					// factory.
					this._FactoryDocumentService.Faulted += FactoryDocumentService_Faulted;
					this._FactoryDocumentService.Open();
					this._DocumentService = this._FactoryDocumentService.CreateChannel();
					return (this._DocumentService);
				} //:if
			}
		} //Prop DocumentService

		public INFDocumentServiceAsync DocumentServiceAsync {
			// Same three-way state check as DocumentService, applied only to the async factory, so
			// a fault on one factory never rebuilds the other.
			get {
				if (this._FactoryDocumentServiceAsync.State == CommunicationState.Created) {
					this._FactoryDocumentServiceAsync.Open();
					this._DocumentServiceAsync = this._FactoryDocumentServiceAsync.CreateChannel();
					return (this._DocumentServiceAsync);
				} else if (this._FactoryDocumentServiceAsync.State == CommunicationState.Opened) {
					ICommunicationObject Channel = this._DocumentServiceAsync as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						Channel.Abort();
						this._DocumentServiceAsync = this._FactoryDocumentServiceAsync.CreateChannel();
					} //:if
					return (this._DocumentServiceAsync);
				} else {
					try {
						// Exceptions from closing a Faulted or transitional factory are ignored.
						this._FactoryDocumentServiceAsync.Close();
					} catch { }//:try-catch
					// Rebuilt from the stored async endpoint name.
					this._FactoryDocumentServiceAsync = new ChannelFactory<INFDocumentServiceAsync>(this._EndpointNameDocumentServiceAsync);
					this._FactoryDocumentServiceAsync.Faulted += FactoryDocumentServiceAsync_Faulted;
					this._FactoryDocumentServiceAsync.Open();
					this._DocumentServiceAsync = this._FactoryDocumentServiceAsync.CreateChannel();
					return (this._DocumentServiceAsync);
				} //:if
			}
		} //Prop DocumentServiceAsync
		  
		/// <summary>
		/// Two try blocks, so a failure on the synchronous factory still lets the async one be
		/// closed; afterwards both properties rebuild on their next read.
		/// </summary>
		public void Close() {
			try {
				this._FactoryDocumentService.Close();
			} catch { }//:try-catch
			try {
				this._FactoryDocumentServiceAsync.Close();
			} catch { }//:try-catch
		} //Proc Close

		/// <summary>
		/// Each factory is aborted in its own try block, so the second runs even if the first
		/// throws.
		/// </summary>
		public void Abort() {
			try {
				this._FactoryDocumentService.Abort();
			} catch { }//:try-catch
			try {
				this._FactoryDocumentServiceAsync.Abort();
			} catch { }//:try-catch
		} //Proc Abort

		/// <summary>
		/// The base here is object, so this gives the full type name.
		/// </summary>
		public override String ToString() {
			return (base.ToString());
		} //Proc ToString

		/// <summary>
		/// Empty; rebuild happens only when DocumentService is read.
		/// </summary>
		private void FactoryDocumentService_Faulted(object sender, EventArgs e) {
		} //Proc FactoryDocumentService_Faulted

		/// <summary>
		/// Empty; rebuild happens only when DocumentServiceAsync is read.
		/// </summary>
		private void FactoryDocumentServiceAsync_Faulted(object sender, EventArgs e) {
		} //Proc FactoryDocumentServiceAsync_Faulted
	} //class NFDocumentServiceProxy

	/// <summary>
	/// Duplex client pair for the fulltext search service; both factories share one
	/// InstanceContext, so callbacks from either endpoint reach the same object.
	/// </summary>
	public class NFFulltextSearchServiceProxy : IDisposable {
		private bool _Disposed = false;

		/// <summary>
		/// Readonly, so rebuilt factories reuse this context and its callback object.
		/// </summary>
		private readonly InstanceContext _InstanceContextForCallback = null;
		private DuplexChannelFactory<INFFulltextSearchService> _FactoryFulltextSearchService = null;
		private readonly String _EndpointNameFulltextSearchService = null;
		private DuplexChannelFactory<INFFulltextSearchServiceAsync> _FactoryFulltextSearchServiceAsync = null;
		private readonly String _EndpointNameFulltextSearchServiceAsync = null;
		private INFFulltextSearchService _FulltextSearchService = null;
		private INFFulltextSearchServiceAsync _FulltextSearchServiceAsync = null;
		/// <summary>
		/// The postfix comes first and the callback second, both optional.
		/// </summary>
		public NFFulltextSearchServiceProxy(String EndpointNamePostfix = null, INFApplicationServiceCallback CallbackInstance = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			// A null callback is replaced by the empty callback class, so the duplex factories
			// always have an object to call; its callbacks are then discarded.
			if (CallbackInstance != null) {
				this._InstanceContextForCallback = new InstanceContext(CallbackInstance);
			} else {
				this._InstanceContextForCallback = new InstanceContext(new NFApplicationServicesCallbackDummy());
			} //:if
			// A null postfix gives "Elvobex 7 FulltextSearchService@$Localhost" and "Elvobex 7
			// FulltextSearchServiceAsync@$Localhost".
			String WCEFulltextSearchService = "Elvobex 7 FulltextSearchService@" + EndpointNmbr;
			String WCEFulltextSearchServiceAsync = "Elvobex 7 FulltextSearchServiceAsync@" + EndpointNmbr;
			this._EndpointNameFulltextSearchService = WCEFulltextSearchService;
			this._FactoryFulltextSearchService = new DuplexChannelFactory<INFFulltextSearchService>(this._InstanceContextForCallback, WCEFulltextSearchService);
			this._EndpointNameFulltextSearchServiceAsync = WCEFulltextSearchServiceAsync;
			// The same InstanceContext is passed to both factories.
			this._FactoryFulltextSearchServiceAsync = new DuplexChannelFactory<INFFulltextSearchServiceAsync>(this._InstanceContextForCallback, WCEFulltextSearchServiceAsync);
			this._FactoryFulltextSearchService.Faulted += FactoryFulltextSearchService_Faulted;
			this._FactoryFulltextSearchServiceAsync.Faulted += FactoryFulltextSearchServiceAsync_Faulted;
		} //Proc NFFulltextSearchServiceProxy

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		} //Proc Dispose

		private void Dispose(Boolean disposing) {
			// The finalizer path closes nothing and only sets the flag.
			if (disposing && !this._Disposed) {
				// Each factory is checked separately, so one missing or unopened factory does not
				// block the other.
				if (this._FactoryFulltextSearchService != null) {
					if (this._FactoryFulltextSearchService.State == CommunicationState.Opened) {
						this._FactoryFulltextSearchService.Close();
					} //:if
				} //:if
				if (this._FactoryFulltextSearchServiceAsync != null) {
					if (this._FactoryFulltextSearchServiceAsync.State == CommunicationState.Opened) {
						this._FactoryFulltextSearchServiceAsync.Close();
					} //:if
				} //:if
			} //:if
			this._Disposed = true;
		} //Proc Dispose

		~NFFulltextSearchServiceProxy() {
			this.Dispose(false);
		} //Proc DTor

		/// <summary>
		/// Created: open and create a new channel. Opened: return the cached channel, or a new one
		/// once it has faulted. Any other state, Closed included: close quietly, build a new
		/// factory, then open and create a new channel.
		/// </summary>
		public INFFulltextSearchService FulltextSearchService {
			get {
				if (this._FactoryFulltextSearchService.State == CommunicationState.Created) {
					this._FactoryFulltextSearchService.Open();
					this._FulltextSearchService = this._FactoryFulltextSearchService.CreateChannel();
					return (this._FulltextSearchService);
				} else if (this._FactoryFulltextSearchService.State == CommunicationState.Opened) {
					// With nothing cached the cast is null, and null is returned.
					ICommunicationObject Channel = this._FulltextSearchService as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						// Abort because a faulted channel cannot be closed.
						Channel.Abort();
						this._FulltextSearchService = this._FactoryFulltextSearchService.CreateChannel();
					} //:if
					return (this._FulltextSearchService);
				} else {
					try {
						this._FactoryFulltextSearchService.Close();
					} catch { }//:try-catch
					// The new factory keeps the shared InstanceContext, so the callback object
					// stays the same after a rebuild.
					this._FactoryFulltextSearchService = new DuplexChannelFactory<INFFulltextSearchService>(this._InstanceContextForCallback, this._EndpointNameFulltextSearchService);
					// Re-subscribed because the handler belonged to the old factory instance.
					this._FactoryFulltextSearchService.Faulted += FactoryFulltextSearchService_Faulted;
					this._FactoryFulltextSearchService.Open();
					this._FulltextSearchService = this._FactoryFulltextSearchService.CreateChannel();
					return (this._FulltextSearchService);
				} //:if
			}
		} //Prop FulltextSearchService

		/// <summary>
		/// Applies the factory-state checks to the asynchronous factory alone.
		/// </summary>
		public INFFulltextSearchServiceAsync FulltextSearchServiceAsync {
			get {
				if (this._FactoryFulltextSearchServiceAsync.State == CommunicationState.Created) {
					this._FactoryFulltextSearchServiceAsync.Open();
					this._FulltextSearchServiceAsync = this._FactoryFulltextSearchServiceAsync.CreateChannel();
					return (this._FulltextSearchServiceAsync);
				} else if (this._FactoryFulltextSearchServiceAsync.State == CommunicationState.Opened) {
					ICommunicationObject Channel = this._FulltextSearchServiceAsync as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						Channel.Abort();
						this._FulltextSearchServiceAsync = this._FactoryFulltextSearchServiceAsync.CreateChannel();
					} //:if
					return (this._FulltextSearchServiceAsync);
				} else {
					try {
						this._FactoryFulltextSearchServiceAsync.Close();
					} catch { }//:try-catch
					// Rebuilt with the same InstanceContext and the stored async name; the
					// synchronous factory is untouched.
					this._FactoryFulltextSearchServiceAsync = new DuplexChannelFactory<INFFulltextSearchServiceAsync>(this._InstanceContextForCallback, this._EndpointNameFulltextSearchServiceAsync);
					this._FactoryFulltextSearchServiceAsync.Faulted += FactoryFulltextSearchServiceAsync_Faulted;
					this._FactoryFulltextSearchServiceAsync.Open();
					this._FulltextSearchServiceAsync = this._FactoryFulltextSearchServiceAsync.CreateChannel();
					return (this._FulltextSearchServiceAsync);
				} //:if
			}
		} //Prop FulltextSearchServiceAsync

		/// <summary>
		/// Separate try blocks, so the async factory is closed even if closing the synchronous one
		/// throws.
		/// </summary>
		public void Close() {
			try {
				this._FactoryFulltextSearchService.Close();
			} catch { }//:try-catch
			try {
				this._FactoryFulltextSearchServiceAsync.Close();
			} catch { }//:try-catch
		} //Proc Close

		/// <summary>
		/// Each Abort has its own try block, so the second runs even if the first throws.
		/// </summary>
		public void Abort() {
			try {
				this._FactoryFulltextSearchService.Abort();
			} catch { }//:try-catch
			try {
				this._FactoryFulltextSearchServiceAsync.Abort();
			} catch { }//:try-catch
		} //Proc Abort

		/// <summary>
		/// The base here is object, so this gives the full type name.
		/// </summary>
		public override String ToString() {
			return (base.ToString());
		} //Proc ToString

		/// <summary>
		/// Empty; rebuild happens only on the next property read.
		/// </summary>
		private void FactoryFulltextSearchService_Faulted(object sender, EventArgs e) {
		} //Proc FactoryFulltextSearchService_Faulted

		/// <summary>
		/// Empty, as for the synchronous factory.
		/// </summary>
		private void FactoryFulltextSearchServiceAsync_Faulted(object sender, EventArgs e) {
		} //Proc FactoryFulltextSearchServiceAsync_Faulted
	} //class NFFulltextSearchServiceProxy

	/// <summary>
	/// Duplex client pair for the project service with synchronous and asynchronous factories
	/// sharing one InstanceContext.
	/// </summary>
	public class NFProjectServiceProxy : IDisposable {
		private bool _Disposed = false;

		/// <summary>
		/// Readonly, so every factory built here, including rebuilt ones, sends callbacks to the
		/// same object.
		/// </summary>
		private readonly InstanceContext _InstanceContextForCallback = null;
		private DuplexChannelFactory<INFProjectService> _FactoryProjectService = null;
		private readonly String _EndpointNameProjectService = null;
		private DuplexChannelFactory<INFProjectServiceAsync> _FactoryProjectServiceAsync = null;
		private readonly String _EndpointNameProjectServiceAsync = null;
		private INFProjectService _ProjectService = null;
		private INFProjectServiceAsync _ProjectServiceAsync = null;
		/// <summary>
		/// With postfix "Srv" the names are "Elvobex 7 ProjectService@Srv" and "Elvobex 7
		/// ProjectServiceAsync@Srv".
		/// </summary>
		public NFProjectServiceProxy(String EndpointNamePostfix = null, INFApplicationServiceCallback CallbackInstance = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			// With no callback given the empty callback class is used, so service callbacks arrive
			// but are ignored.
			if (CallbackInstance != null) {
				this._InstanceContextForCallback = new InstanceContext(CallbackInstance);
			} else {
				this._InstanceContextForCallback = new InstanceContext(new NFApplicationServicesCallbackDummy());
			} //:if
			String WCEProjectService = "Elvobex 7 ProjectService@" + EndpointNmbr;
			String WCEProjectServiceAsync = "Elvobex 7 ProjectServiceAsync@" + EndpointNmbr;
			this._EndpointNameProjectService = WCEProjectService;
			this._FactoryProjectService = new DuplexChannelFactory<INFProjectService>(this._InstanceContextForCallback, WCEProjectService);
			this._EndpointNameProjectServiceAsync = WCEProjectServiceAsync;
			// Shares the context with the synchronous factory.
			this._FactoryProjectServiceAsync = new DuplexChannelFactory<INFProjectServiceAsync>(this._InstanceContextForCallback, WCEProjectServiceAsync);
			this._FactoryProjectService.Faulted += FactoryProjectService_Faulted;
			this._FactoryProjectServiceAsync.Faulted += FactoryProjectServiceAsync_Faulted;
		} //Proc NFProjectServiceProxy

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		} //Proc Dispose

		private void Dispose(Boolean disposing) {
			// The finalizer path only sets the flag.
			if (disposing && !this._Disposed) {
				// Each factory is closed only when it is Opened, checked independently.
				if (this._FactoryProjectService != null) {
					if (this._FactoryProjectService.State == CommunicationState.Opened) {
						this._FactoryProjectService.Close();
					} //:if
				} //:if
				if (this._FactoryProjectServiceAsync != null) {
					if (this._FactoryProjectServiceAsync.State == CommunicationState.Opened) {
						this._FactoryProjectServiceAsync.Close();
					} //:if
				} //:if
			} //:if
			this._Disposed = true;
		} //Proc Dispose

		~NFProjectServiceProxy() {
			this.Dispose(false);
		} //Proc DTor

		/// <summary>
		/// Created: open and create a new channel. Opened: return the cached channel, or a new one
		/// once it has faulted. Any other state, Closed included: close quietly, build a new
		/// factory, then open and create a new channel.
		/// </summary>
		public INFProjectService ProjectService {
			get {
				if (this._FactoryProjectService.State == CommunicationState.Created) {
					this._FactoryProjectService.Open();
					this._ProjectService = this._FactoryProjectService.CreateChannel();
					return (this._ProjectService);
				} else if (this._FactoryProjectService.State == CommunicationState.Opened) {
					// Null cache gives a null cast, and null is then returned.
					ICommunicationObject Channel = this._ProjectService as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						// Abort because Close on a faulted channel throws.
						Channel.Abort();
						this._ProjectService = this._FactoryProjectService.CreateChannel();
					} //:if
					return (this._ProjectService);
				} else {
					try {
						// Close throws on a Faulted factory, so the exception is swallowed.
						this._FactoryProjectService.Close();
					} catch { }//:try-catch
					// Keeps the shared InstanceContext so callbacks still reach the original
					// object.
					this._FactoryProjectService = new DuplexChannelFactory<INFProjectService>(this._InstanceContextForCallback, this._EndpointNameProjectService);
					// Re-subscribed on the new instance.
					this._FactoryProjectService.Faulted += FactoryProjectService_Faulted;
					this._FactoryProjectService.Open();
					this._ProjectService = this._FactoryProjectService.CreateChannel();
					return (this._ProjectService);
				} //:if
			}
		} //Prop ProjectService

		public INFProjectServiceAsync ProjectServiceAsync {
			get {
				// Same state check as ProjectService, limited to the async factory and its cached
				// channel.
				if (this._FactoryProjectServiceAsync.State == CommunicationState.Created) {
					this._FactoryProjectServiceAsync.Open();
					this._ProjectServiceAsync = this._FactoryProjectServiceAsync.CreateChannel();
					return (this._ProjectServiceAsync);
				} else if (this._FactoryProjectServiceAsync.State == CommunicationState.Opened) {
					ICommunicationObject Channel = this._ProjectServiceAsync as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						Channel.Abort();
						this._ProjectServiceAsync = this._FactoryProjectServiceAsync.CreateChannel();
					} //:if
					return (this._ProjectServiceAsync);
				} else {
					try {
						this._FactoryProjectServiceAsync.Close();
					} catch { }//:try-catch
					// Rebuilt with the shared InstanceContext and the stored async endpoint name.
					this._FactoryProjectServiceAsync = new DuplexChannelFactory<INFProjectServiceAsync>(this._InstanceContextForCallback, this._EndpointNameProjectServiceAsync);
					// Re-subscribed because the old subscription stayed with the old factory.
					this._FactoryProjectServiceAsync.Faulted += FactoryProjectServiceAsync_Faulted;
					this._FactoryProjectServiceAsync.Open();
					this._ProjectServiceAsync = this._FactoryProjectServiceAsync.CreateChannel();
					return (this._ProjectServiceAsync);
				} //:if
			}
		} //Prop ProjectServiceAsync

		/// <summary>
		/// Separate try blocks, so the async factory is closed even if closing the synchronous one
		/// throws; both then rebuild on their next read.
		/// </summary>
		public void Close() {
			try {
				this._FactoryProjectService.Close();
			} catch { }//:try-catch
			try {
				this._FactoryProjectServiceAsync.Close();
			} catch { }//:try-catch
		} //Proc Close

		/// <summary>
		/// Each factory is aborted in its own try block, so one failure does not skip the other.
		/// </summary>
		public void Abort() {
			try {
				this._FactoryProjectService.Abort();
			} catch { }//:try-catch
			try {
				this._FactoryProjectServiceAsync.Abort();
			} catch { }//:try-catch
		} //Proc Abort

		/// <summary>
		/// The base here is object, so this gives the full type name.
		/// </summary>
		public override String ToString() {
			return (base.ToString());
		} //Proc ToString

		/// <summary>
		/// Empty; faults are recovered only when ProjectService is next read.
		/// </summary>
		private void FactoryProjectService_Faulted(object sender, EventArgs e) {
		} //Proc FactoryProjectService_Faulted

		/// <summary>
		/// Empty; faults are recovered only when ProjectServiceAsync is next read.
		/// </summary>
		private void FactoryProjectServiceAsync_Faulted(object sender, EventArgs e) {
		} //Proc FactoryProjectServiceAsync_Faulted
	} //class NFProjectServiceProxy

	/// <summary>
	/// Duplex client pair for the repository service, separate from the stream proxy at the top and
	/// sharing one InstanceContext between its two factories.
	/// </summary>
	public class NFRepositoryServiceProxy : IDisposable {
		private bool _Disposed = false;

		/// <summary>
		/// Readonly, so rebuilt factories deliver callbacks to the same object.
		/// </summary>
		private readonly InstanceContext _InstanceContextForCallback = null;
		private DuplexChannelFactory<INFRepositoryService> _FactoryRepositoryService = null;
		private readonly String _EndpointNameRepositoryService = null;
		private DuplexChannelFactory<INFRepositoryServiceAsync> _FactoryRepositoryServiceAsync = null;
		private readonly String _EndpointNameRepositoryServiceAsync = null;
		private INFRepositoryService _RepositoryService = null;
		private INFRepositoryServiceAsync _RepositoryServiceAsync = null;
		/// <summary>
		/// A null or empty postfix gives "Elvobex 7 RepositoryService@$Localhost" and "Elvobex 7
		/// RepositoryServiceAsync@$Localhost".
		/// </summary>
		public NFRepositoryServiceProxy(String EndpointNamePostfix = null, INFApplicationServiceCallback CallbackInstance = null) {
			String EndpointNmbr = EndpointNamePostfix;
			if (string.IsNullOrEmpty(EndpointNmbr)) {
				EndpointNmbr = "$Localhost";
			} //:if
			// A null callback falls back to the empty callback class, whose methods drop every
			// message.
			if (CallbackInstance != null) {
				this._InstanceContextForCallback = new InstanceContext(CallbackInstance);
			} else {
				this._InstanceContextForCallback = new InstanceContext(new NFApplicationServicesCallbackDummy());
			} //:if
			String WCERepositoryService = "Elvobex 7 RepositoryService@" + EndpointNmbr;
			String WCERepositoryServiceAsync = "Elvobex 7 RepositoryServiceAsync@" + EndpointNmbr;
			this._EndpointNameRepositoryService = WCERepositoryService;
			this._FactoryRepositoryService = new DuplexChannelFactory<INFRepositoryService>(this._InstanceContextForCallback, WCERepositoryService);
			// Each handler is attached right after its factory is created; both handlers are
			// empty.
			this._FactoryRepositoryService.Faulted += FactoryRepositoryService_Faulted;
			this._EndpointNameRepositoryServiceAsync = WCERepositoryServiceAsync;
			this._FactoryRepositoryServiceAsync = new DuplexChannelFactory<INFRepositoryServiceAsync>(this._InstanceContextForCallback, WCERepositoryServiceAsync);
			this._FactoryRepositoryServiceAsync.Faulted += FactoryRepositoryServiceAsync_Faulted;
		} //Proc NFRepositoryServiceProxy

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		} //Proc Dispose

		private void Dispose(Boolean disposing) {
			// The finalizer passes false and only sets the flag below.
			if (disposing && !this._Disposed) {
				// The two factories are checked independently, so either can be closed without the
				// other.
				if (this._FactoryRepositoryService != null) {
					if (this._FactoryRepositoryService.State == CommunicationState.Opened) {
						this._FactoryRepositoryService.Close();
					} //:if
				} //:if
				if (this._FactoryRepositoryServiceAsync != null) {
					if (this._FactoryRepositoryServiceAsync.State == CommunicationState.Opened) {
						this._FactoryRepositoryServiceAsync.Close();
					} //:if
				} //:if
			} //:if
			this._Disposed = true;
		} //Proc Dispose

		~NFRepositoryServiceProxy() {
			this.Dispose(false);
		} //Proc DTor

		/// <summary>
		/// Created: open and create a new channel. Opened: return the cached channel, or a new one
		/// once it has faulted. Any other state, Closed included: close quietly, build a new
		/// factory, then open and create a new channel.
		/// </summary>
		public INFRepositoryService RepositoryService {
			get {
				if (this._FactoryRepositoryService.State == CommunicationState.Created) {
					this._FactoryRepositoryService.Open();
					this._RepositoryService = this._FactoryRepositoryService.CreateChannel();
					return (this._RepositoryService);
				} else if (this._FactoryRepositoryService.State == CommunicationState.Opened) {
					// With nothing cached the cast gives null, and null is returned.
					ICommunicationObject Channel = this._RepositoryService as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						// Abort because a faulted channel cannot be closed.
						Channel.Abort();
						this._RepositoryService = this._FactoryRepositoryService.CreateChannel();
					} //:if
					return (this._RepositoryService);
				} else {
					try {
						// Close throws on a Faulted factory, so the exception is swallowed.
						this._FactoryRepositoryService.Close();
					} catch { }//:try-catch
					// The rebuilt factory keeps the shared InstanceContext and the stored endpoint
					// name.
					this._FactoryRepositoryService = new DuplexChannelFactory<INFRepositoryService>(this._InstanceContextForCallback, this._EndpointNameRepositoryService);
					// Re-subscribed because the handler belonged to the old factory instance.
					this._FactoryRepositoryService.Faulted += FactoryRepositoryService_Faulted;
					this._FactoryRepositoryService.Open();
					this._RepositoryService = this._FactoryRepositoryService.CreateChannel();
					return (this._RepositoryService);
				} //:if
			}
		} //Prop RepositoryService

		/// <summary>
		/// Applies the factory-state checks to the asynchronous factory alone.
		/// </summary>
		public INFRepositoryServiceAsync RepositoryServiceAsync {
			get {
				if (this._FactoryRepositoryServiceAsync.State == CommunicationState.Created) {
					this._FactoryRepositoryServiceAsync.Open();
					this._RepositoryServiceAsync = this._FactoryRepositoryServiceAsync.CreateChannel();
					return (this._RepositoryServiceAsync);
				} else if (this._FactoryRepositoryServiceAsync.State == CommunicationState.Opened) {
					ICommunicationObject Channel = this._RepositoryServiceAsync as ICommunicationObject;
					if (Channel != null && Channel.State == CommunicationState.Faulted) {
						Channel.Abort();
						this._RepositoryServiceAsync = this._FactoryRepositoryServiceAsync.CreateChannel();
					} //:if
					return (this._RepositoryServiceAsync);
				} else {
					try {
						this._FactoryRepositoryServiceAsync.Close();
					} catch { }//:try-catch
					// Rebuilds only the async factory; the synchronous one keeps its own state.
					this._FactoryRepositoryServiceAsync = new DuplexChannelFactory<INFRepositoryServiceAsync>(this._InstanceContextForCallback, this._EndpointNameRepositoryServiceAsync);
					this._FactoryRepositoryServiceAsync.Faulted += FactoryRepositoryServiceAsync_Faulted;
					this._FactoryRepositoryServiceAsync.Open();
					this._RepositoryServiceAsync = this._FactoryRepositoryServiceAsync.CreateChannel();
					return (this._RepositoryServiceAsync);
				} //:if
			}
		} //Prop RepositoryServiceAsync

		/// <summary>
		/// Separate try blocks, so the async factory is closed even if closing the synchronous one
		/// throws.
		/// </summary>
		public void Close() {
			try {
				this._FactoryRepositoryService.Close();
			} catch { }//:try-catch
			try {
				this._FactoryRepositoryServiceAsync.Close();
			} catch { }//:try-catch
		} //Proc Close

		/// <summary>
		/// Each Abort has its own try block, so the second runs even if the first throws.
		/// </summary>
		public void Abort() {
			try {
				this._FactoryRepositoryService.Abort();
			} catch { }//:try-catch
			try {
				this._FactoryRepositoryServiceAsync.Abort();
			} catch { }//:try-catch
		} //Proc Abort

		/// <summary>
		/// The base here is object, so this gives the full type name.
		/// </summary>
		public override String ToString() {
			return (base.ToString());
		} //Proc ToString

		/// <summary>
		/// Empty; recovery happens only when RepositoryService is next read.
		/// </summary>
		private void FactoryRepositoryService_Faulted(object sender, EventArgs e) {
		} //Proc FactoryRepositoryService_Faulted

		/// <summary>
		/// Empty; recovery happens only when RepositoryServiceAsync is next read.
		/// </summary>
		private void FactoryRepositoryServiceAsync_Faulted(object sender, EventArgs e) {
		} //Proc FactoryRepositoryServiceAsync_Faulted
	} //class NFRepositoryServiceProxy

} //ns

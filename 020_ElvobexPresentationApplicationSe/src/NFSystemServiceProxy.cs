/*
 * Gives callers a system service over two duplex channel factories, one for the synchronous
 * contract and one for the async contract. Both share one callback context and build their
 * endpoint names from the same postfix. Each property opens its factory on first read and creates
 * and caches a channel. It hands back that cached channel while the factory stays open and creates
 * a new one when the channel has faulted. In any other factory state it rebuilds the factory.
 * Close, Abort and Dispose shut both factories down.
 */
namespace Elvobex.Presentation.ApplicationServices
{
    using System;
    using System.ServiceModel;
    using Elvobex.BusinessLayer.ApplicationServices;

    public class NFSystemServiceProxy : IDisposable
    {
        /// <summary>
        /// Set on every Dispose call, the finalizer's included, so later calls skip the close
        /// logic.
        /// </summary>
        private Boolean _Disposed;
        /// <summary>
        /// Shared by both factories and by every factory rebuilt later, so callbacks from either
        /// contract reach the same instance.
        /// </summary>
        private readonly InstanceContext _InstanceContextForCallback;
        private DuplexChannelFactory<INFSystemService> _FactorySystemService;
        private DuplexChannelFactory<INFSystemServiceAsync> _FactorySystemServiceAsync;
        private readonly String _EndpointNamePostfix;
        /// <summary>
        /// Cached channels, replaced when they fault or when their factory is rebuilt.
        /// </summary>
        private INFSystemService _SystemService;
        private INFSystemServiceAsync _SystemServiceAsync;

        public NFSystemServiceProxy(String EndpointNamePostfix = null, INFApplicationServiceCallback CallbackInstance = null)
        {
            var PostFix = EndpointNamePostfix;
            // A null or empty postfix falls back to "$Localhost", so endpoint names always carry a
            // postfix.
            if (String.IsNullOrEmpty(PostFix))
            {
                PostFix = "$Localhost";
            }
            _EndpointNamePostfix = PostFix;

            if (CallbackInstance != null)
            {
                _InstanceContextForCallback = new InstanceContext(CallbackInstance);
            }
            else
            {
                // A duplex factory needs a callback context, so a dummy callback fills in when the
                // caller supplies none.
                _InstanceContextForCallback = new InstanceContext(new NFApplicationServicesCallbackDummy());
            }

            // With no postfix, the endpoint name becomes "Elvobex 7 SystemService@$Localhost".
            // The names must match configured client endpoints, or the factory constructor throws.
            _FactorySystemService = new DuplexChannelFactory<INFSystemService>(_InstanceContextForCallback, "Elvobex 7 SystemService" + '@' + PostFix);
            _FactorySystemServiceAsync = new DuplexChannelFactory<INFSystemServiceAsync>(_InstanceContextForCallback, "Elvobex 7 SystemServiceAsync" + '@' + PostFix);

            _FactorySystemService.Faulted += FactorySystemService_Faulted;
            _FactorySystemServiceAsync.Faulted += FactorySystemServiceAsync_Faulted;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// From the finalizer (disposing false), no factory is touched and only the flag is set.
        /// Only factories in the Opened state are closed, so Created or Faulted ones are left as
        /// they are.
        /// </summary>
        private void Dispose(Boolean disposing)
        {
            if (disposing && !(this._Disposed))
            {
                if (_FactorySystemService != null)
                {
                    if (_FactorySystemService.State == CommunicationState.Opened)
                    {
                        _FactorySystemService.Close();
                    }
                }
                if (_FactorySystemServiceAsync != null)
                {
                    if (_FactorySystemServiceAsync.State == CommunicationState.Opened)
                    {
                        _FactorySystemServiceAsync.Close();
                    }
                }
            }

            this._Disposed = true;
        }

        ~NFSystemServiceProxy()
        {
            Dispose(false);
        }

        public INFSystemService SystemService
        {
            get
            {
                // On the first read the factory is still Created, so it is opened, and the new
                // channel is cached for later reads.
                if (_FactorySystemService.State == CommunicationState.Created)
                {
                    _FactorySystemService.Open();
                    _SystemService = _FactorySystemService.CreateChannel();
                    return _SystemService;
                }
                else if (_FactorySystemService.State == CommunicationState.Opened)
                {
                    // An opened factory returns the cached channel, so repeated reads share one
                    // channel; one that has faulted (the Engine restarted) is replaced first.
                    ICommunicationObject Channel = _SystemService as ICommunicationObject;
                    if (Channel != null && Channel.State == CommunicationState.Faulted)
                    {
                        Channel.Abort();
                        _SystemService = _FactorySystemService.CreateChannel();
                    }
                    return _SystemService;
                }
                else
                {
                    // This branch covers Opening, Closing, Closed and Faulted states. Close errors
                    // are swallowed so that a new factory and a fresh channel still follow.
                    try { _FactorySystemService.Close(); } catch { }
                    // The handler is moved from the old factory to its replacement, so only the
                    // current factory stays wired to this instance.
                    _FactorySystemService.Faulted -= FactorySystemService_Faulted;
                    _FactorySystemService = new DuplexChannelFactory<INFSystemService>(_InstanceContextForCallback, "Elvobex 7 SystemService" + '@' + _EndpointNamePostfix);
                    _FactorySystemService.Faulted += FactorySystemService_Faulted;
                    // For example, after Close() the state is Closed, and the next read lands here
                    // and rebuilds the factory with the stored postfix.
                    _FactorySystemService.Open();
                    _SystemService = _FactorySystemService.CreateChannel();
                    return _SystemService;
                }
            }
        }

        public INFSystemServiceAsync SystemServiceAsync
        {
            get
            {
                // Works like SystemService but on the async factory with its own cached channel,
                // so the two contracts never share a channel.
                if (_FactorySystemServiceAsync.State == CommunicationState.Created)
                {
                    _FactorySystemServiceAsync.Open();
                    _SystemServiceAsync = _FactorySystemServiceAsync.CreateChannel();
                    return _SystemServiceAsync;
                }
                else if (_FactorySystemServiceAsync.State == CommunicationState.Opened)
                {
                    ICommunicationObject Channel = _SystemServiceAsync as ICommunicationObject;
                    if (Channel != null && Channel.State == CommunicationState.Faulted)
                    {
                        Channel.Abort();
                        _SystemServiceAsync = _FactorySystemServiceAsync.CreateChannel();
                    }
                    return _SystemServiceAsync;
                }
                else
                {
                    try { _FactorySystemServiceAsync.Close(); } catch { }
                    _FactorySystemServiceAsync.Faulted -= FactorySystemServiceAsync_Faulted;
                    _FactorySystemServiceAsync = new DuplexChannelFactory<INFSystemServiceAsync>(_InstanceContextForCallback, "Elvobex 7 SystemServiceAsync" + '@' + _EndpointNamePostfix);
                    _FactorySystemServiceAsync.Faulted += FactorySystemServiceAsync_Faulted;
                    _FactorySystemServiceAsync.Open();
                    _SystemServiceAsync = _FactorySystemServiceAsync.CreateChannel();
                    return _SystemServiceAsync;
                }
            }
        }

        /// <summary>
        /// Each close is wrapped on its own so a failure on the first factory does not skip the
        /// second. Both factories are then Closed, so the next property read rebuilds them.
        /// </summary>
        public void Close()
        {
            try { _FactorySystemService.Close(); } catch { }
            try { _FactorySystemServiceAsync.Close(); } catch { }
        }

        /// <summary>
        /// Tears both factories down at once instead of closing gracefully, with the same
        /// per-factory error swallowing as Close.
        /// </summary>
        public void Abort()
        {
            try { _FactorySystemService.Abort(); } catch { }
            try { _FactorySystemServiceAsync.Abort(); } catch { }
        }

        public override String ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Attached to every factory this class creates. The body takes no action, so a factory
        /// fault is acted on only when a property next reads the factory state.
        /// </summary>
        private void FactorySystemService_Faulted(object sender, EventArgs e)
        {
        }

        private void FactorySystemServiceAsync_Faulted(object sender, EventArgs e)
        {
        }
    }
}

// Stand-in for ServiceModelEx's publish-subscribe framework: subscription contracts, SubscriptionManager<T> that keeps
// the subscribers (transient ones as their callback channels by session, persistent ones as addresses, both in this
// process) and PublishService<T> whose FireEvent calls the subscribers of the calling operation.
namespace ServiceModelEx
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.ServiceModel;
    using System.ServiceModel.Channels;

    [ServiceContract]
    public interface ISubscriptionService
    {
        /// <summary>An empty or null operation subscribes to every operation of the events contract.</summary>
        [OperationContract]
        void Subscribe(string eventOperation);

        [OperationContract]
        void Unsubscribe(string eventOperation);
    }

    [ServiceContract]
    public interface IPersistentSubscriptionService
    {
        [OperationContract]
        void PersistSubscribe(string address, string eventsContract, string eventOperation);

        [OperationContract]
        void PersistUnsubscribe(string address, string eventsContract, string eventOperation);
    }

    public abstract class SubscriptionManager<T> where T : class
    {
        /// <summary>Transient subscribers by their session: a channel's callback object is not the same from one call to
        /// the next, its session is.</summary>
        private static readonly Dictionary<string, Dictionary<string, T>> _TransientStore = new Dictionary<string, Dictionary<string, T>>();
        /// <summary>
        /// Persistent subscriptions live only in this static dictionary, so they are lost when the
        /// process ends. ServiceModelEx keeps them in a database, which lets them outlive the host.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, string>> _PersistentStore = new Dictionary<string, Dictionary<string, string>>();

        private static string[] GetOperations(string eventOperation)
        {
            if (!string.IsNullOrEmpty(eventOperation))
            {
                return new[] { eventOperation };
            }

            return typeof(T).GetMethods().Where(m => m.GetCustomAttributes(typeof(OperationContractAttribute), false).Any()).Select(m => m.Name).ToArray();
        }

        private static void Change<TItem>(Dictionary<string, Dictionary<string, TItem>> store, string eventOperation, string key, TItem item, bool add)
        {
            lock (store)
            {
                foreach (var operation in GetOperations(eventOperation))
                {
                    Dictionary<string, TItem> subscribers;
                    if (!store.TryGetValue(operation, out subscribers))
                    {
                        store[operation] = subscribers = new Dictionary<string, TItem>();
                    }

                    subscribers.Remove(key);
                    if (add)
                    {
                        subscribers[key] = item;
                    }
                }
            }
        }

        private static TItem[] GetList<TItem>(Dictionary<string, Dictionary<string, TItem>> store, string eventOperation)
        {
            lock (store)
            {
                Dictionary<string, TItem> subscribers;
                return store.TryGetValue(eventOperation, out subscribers) ? subscribers.Values.ToArray() : new TItem[0];
            }
        }

        internal static T[] GetTransientList(string eventOperation)
        {
            return GetList(_TransientStore, eventOperation);
        }

        internal static string[] GetPersistentList(string eventOperation)
        {
            return GetList(_PersistentStore, eventOperation);
        }

        public void Subscribe(string eventOperation)
        {
            Change(_TransientStore, eventOperation, OperationContext.Current.SessionId, OperationContext.Current.GetCallbackChannel<T>(), true);
        }

        public void Unsubscribe(string eventOperation)
        {
            Change(_TransientStore, eventOperation, OperationContext.Current.SessionId, null, false);
        }

        public void PersistSubscribe(string address, string eventsContract, string eventOperation)
        {
            if (eventsContract == typeof(T).ToString())
            {
                Change(_PersistentStore, eventOperation, address, address, true);
            }
        }

        public void PersistUnsubscribe(string address, string eventsContract, string eventOperation)
        {
            Change(_PersistentStore, eventOperation, address, address, false);
        }
    }

    public abstract class PublishService<T> where T : class
    {
        /// <summary>Calls every subscriber of the operation that called this method, with these arguments. A subscriber
        /// that fails is dropped from this delivery; the others still get the event.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected static void FireEvent(params object[] args)
        {
            var operation = new StackFrame(1).GetMethod().Name;
            var method = typeof(T).GetMethod(operation);

            // Subscribers are called one after another on the calling thread, so FireEvent returns
            // only after every delivery has finished or failed. ServiceModelEx hands each delivery
            // to the thread pool instead.
            foreach (var subscriber in SubscriptionManager<T>.GetTransientList(operation))
            {
                Publish(method, subscriber, args);
            }

            foreach (var address in SubscriptionManager<T>.GetPersistentList(operation))
            {
                var factory = new ChannelFactory<T>(BindingFor(address), new EndpointAddress(address));
                Publish(method, factory.CreateChannel(), args);
                try { factory.Close(); } catch { factory.Abort(); }
            }
        }

        private static void Publish(MethodInfo method, T subscriber, object[] args)
        {
            try
            {
                method.Invoke(subscriber, args);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex);
            }
        }

        private static Binding BindingFor(string address)
        {
            if (address.StartsWith("net.tcp:"))
            {
                return new NetTcpBinding();
            }

            if (address.StartsWith("net.pipe:"))
            {
                return new NetNamedPipeBinding();
            }

            return new BasicHttpBinding();
        }
    }
}

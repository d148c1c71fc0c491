// Stand-in for ServiceModelEx's publish-subscribe framework: subscription contracts, SubscriptionManager<T> that keeps
// the subscribers (transient ones as their callback channels, persistent ones as addresses, both in this process) and
// PublishService<T> whose FireEvent calls the subscribers of the calling operation.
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
        private static readonly Dictionary<string, List<T>> _TransientStore = new Dictionary<string, List<T>>();
        private static readonly Dictionary<string, List<string>> _PersistentStore = new Dictionary<string, List<string>>();

        private static string[] GetOperations(string eventOperation)
        {
            if (!string.IsNullOrEmpty(eventOperation))
            {
                return new[] { eventOperation };
            }

            return typeof(T).GetMethods().Where(m => m.GetCustomAttributes(typeof(OperationContractAttribute), false).Any()).Select(m => m.Name).ToArray();
        }

        private static void Change<TItem>(Dictionary<string, List<TItem>> store, string eventOperation, TItem item, bool add)
        {
            lock (store)
            {
                foreach (var operation in GetOperations(eventOperation))
                {
                    List<TItem> list;
                    if (!store.TryGetValue(operation, out list))
                    {
                        store[operation] = list = new List<TItem>();
                    }

                    list.Remove(item);
                    if (add)
                    {
                        list.Add(item);
                    }
                }
            }
        }

        internal static T[] GetTransientList(string eventOperation)
        {
            lock (_TransientStore)
            {
                List<T> list;
                return _TransientStore.TryGetValue(eventOperation, out list) ? list.ToArray() : new T[0];
            }
        }

        internal static string[] GetPersistentList(string eventOperation)
        {
            lock (_PersistentStore)
            {
                List<string> list;
                return _PersistentStore.TryGetValue(eventOperation, out list) ? list.ToArray() : new string[0];
            }
        }

        public void Subscribe(string eventOperation)
        {
            Change(_TransientStore, eventOperation, OperationContext.Current.GetCallbackChannel<T>(), true);
        }

        public void Unsubscribe(string eventOperation)
        {
            Change(_TransientStore, eventOperation, OperationContext.Current.GetCallbackChannel<T>(), false);
        }

        public void PersistSubscribe(string address, string eventsContract, string eventOperation)
        {
            if (eventsContract == typeof(T).ToString())
            {
                Change(_PersistentStore, eventOperation, address, true);
            }
        }

        public void PersistUnsubscribe(string address, string eventsContract, string eventOperation)
        {
            Change(_PersistentStore, eventOperation, address, false);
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

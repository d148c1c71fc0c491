// Stand-in for Prism 4 (not served by any registry): the event aggregator that hands out one
// event object per event type, and the publish/subscribe event with thread options, weak
// subscriber references and payload filters.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Microsoft.Practices.Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public class SubscriptionToken
    {
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    /// <summary>
    /// Created on the UI thread; subscribers with ThreadOption.UIThread are posted to the
    /// synchronization context found there (run on the publisher thread when there is none).
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _Events = new Dictionary<Type, EventBase>();
        private readonly SynchronizationContext _UIContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_Events)
            {
                EventBase existing;
                if (!_Events.TryGetValue(typeof(TEventType), out existing))
                {
                    existing = new TEventType { UIContext = _UIContext };
                    _Events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public abstract class EventBase
    {
        public SynchronizationContext UIContext { get; set; }
    }

    public class CompositePresentationEvent<TPayload> : EventBase
    {
        private sealed class Subscription
        {
            public SubscriptionToken Token;
            public Action<TPayload> StrongAction;
            public WeakReference Target;
            public MethodInfo Method;
            public Predicate<TPayload> Filter;
            public ThreadOption ThreadOption;

            /// <summary>Null once a weakly held subscriber has been collected.</summary>
            public Action<TPayload> GetAction()
            {
                if (StrongAction != null)
                    return StrongAction;
                var target = Target.Target;
                if (target == null)
                    return null;
                return (Action<TPayload>)Delegate.CreateDelegate(typeof(Action<TPayload>), target, Method);
            }

            public bool Matches(Action<TPayload> action)
            {
                if (StrongAction != null)
                    return StrongAction == action;
                return Method == action.Method && ReferenceEquals(Target.Target, action.Target);
            }
        }

        private readonly List<Subscription> _Subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, threadOption, keepSubscriberReferenceAlive, null);
        }

        public virtual SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
        {
            if (action == null)
                throw new ArgumentNullException(nameof(action));
            var subscription = new Subscription { Token = new SubscriptionToken(), Filter = filter, ThreadOption = threadOption };
            // A static method has no target to hold weakly.
            if (keepSubscriberReferenceAlive || action.Target == null)
                subscription.StrongAction = action;
            else
            {
                subscription.Target = new WeakReference(action.Target);
                subscription.Method = action.Method;
            }
            lock (_Subscriptions)
                _Subscriptions.Add(subscription);
            return subscription.Token;
        }

        public virtual void Publish(TPayload payload)
        {
            var actions = new List<KeyValuePair<Subscription, Action<TPayload>>>();
            lock (_Subscriptions)
            {
                for (int i = _Subscriptions.Count - 1; i >= 0; i--)
                {
                    var action = _Subscriptions[i].GetAction();
                    if (action == null)
                        _Subscriptions.RemoveAt(i);
                    else
                        actions.Insert(0, new KeyValuePair<Subscription, Action<TPayload>>(_Subscriptions[i], action));
                }
            }
            foreach (var entry in actions)
            {
                if (entry.Key.Filter != null && !entry.Key.Filter(payload))
                    continue;
                var action = entry.Value;
                switch (entry.Key.ThreadOption)
                {
                    case ThreadOption.BackgroundThread:
                        ThreadPool.QueueUserWorkItem(o => action(payload));
                        break;
                    case ThreadOption.UIThread:
                        // Without a captured context, the subscriber here simply runs on the
                        // publisher thread. Prism instead refuses a UIThread subscription with an
                        // InvalidOperationException when the aggregator was not created on the UI
                        // thread.
                        if (UIContext != null)
                            UIContext.Post(o => action(payload), null);
                        else
                            action(payload);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        public virtual void Unsubscribe(Action<TPayload> subscriber)
        {
            lock (_Subscriptions)
                _Subscriptions.RemoveAll(s => s.Matches(subscriber));
        }
    }
}

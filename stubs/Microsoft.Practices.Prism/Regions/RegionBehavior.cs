// Stand-in for Prism 4 (not served by any registry): behaviors attached to a region under a key,
// and the factory that creates the default behaviors for every region an adapter creates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        private IRegion _Region;

        public IRegion Region
        {
            get { return _Region; }
            set
            {
                if (IsAttached)
                    throw new InvalidOperationException("The behavior is already attached to a region.");
                _Region = value;
            }
        }

        public bool IsAttached { get; private set; }

        public void Attach()
        {
            if (_Region == null)
                throw new InvalidOperationException("The behavior has no region to attach to.");
            IsAttached = true;
            OnAttach();
        }

        protected abstract void OnAttach();
    }

    public interface IRegionBehaviorCollection : IEnumerable<KeyValuePair<string, IRegionBehavior>>
    {
        void Add(string key, IRegionBehavior regionBehavior);

        bool ContainsKey(string key);

        IRegionBehavior this[string key] { get; }
    }

    internal class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion _Region;
        private readonly Dictionary<string, IRegionBehavior> _Behaviors = new Dictionary<string, IRegionBehavior>();

        public RegionBehaviorCollection(IRegion region)
        {
            _Region = region;
        }

        /// <summary>The behavior is attached to the region as it is added.</summary>
        public void Add(string key, IRegionBehavior regionBehavior)
        {
            if (regionBehavior == null)
                throw new ArgumentNullException(nameof(regionBehavior));
            _Behaviors.Add(key, regionBehavior);
            regionBehavior.Region = _Region;
            regionBehavior.Attach();
        }

        public bool ContainsKey(string key) { return _Behaviors.ContainsKey(key); }

        public IRegionBehavior this[string key] { get { return _Behaviors[key]; } }

        public IEnumerator<KeyValuePair<string, IRegionBehavior>> GetEnumerator() { return _Behaviors.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);

        bool ContainsKey(string behaviorKey);

        IRegionBehavior CreateFromKey(string key);
    }

    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly Dictionary<string, Type> _Types = new Dictionary<string, Type>();
        private readonly List<string> _Keys = new List<string>();

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (!typeof(IRegionBehavior).IsAssignableFrom(behaviorType))
                throw new ArgumentException(behaviorType + " is no region behavior.", nameof(behaviorType));
            if (_Types.ContainsKey(behaviorKey))
                return;
            _Types.Add(behaviorKey, behaviorType);
            _Keys.Add(behaviorKey);
        }

        public bool ContainsKey(string behaviorKey) { return _Types.ContainsKey(behaviorKey); }

        /// <summary>
        /// A behavior the container exports comes from it (with its imports); any other is
        /// created by its parameterless constructor.
        /// </summary>
        public IRegionBehavior CreateFromKey(string key)
        {
            // An unknown key fails with the dictionary's KeyNotFoundException, and a type the
            // container cannot resolve falls back to its parameterless constructor. Prism's
            // factory throws an ArgumentException for an unknown key and takes every behavior from
            // the service locator, with no fallback.
            Type type = _Types[key];
            object behavior = null;
            try
            {
                behavior = ServiceLocator.Current.GetInstance(type);
            }
            catch (ActivationException)
            {
            }
            return (IRegionBehavior)(behavior ?? Activator.CreateInstance(type));
        }

        public IEnumerator<string> GetEnumerator() { return _Keys.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IRegionMemberLifetime
    {
        bool KeepAlive { get; }
    }
}

namespace Microsoft.Practices.Prism.Regions.Behaviors
{
    public interface IHostAwareRegionBehavior : IRegionBehavior
    {
        DependencyObject HostControl { get; set; }
    }

    /// <summary>Adds the views registered for the region's name, now and when registered later.</summary>
    public class AutoPopulateRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "AutoPopulate";

        protected override void OnAttach()
        {
            // The region name is read at attach time even if it is still null; Prism waits for the
            // name to be set before populating.
            var registry = ServiceLocator.Current.GetInstance<IRegionViewRegistry>();
            foreach (var view in registry.GetContents(Region.Name))
                AddView(view);
            registry.ContentRegistered += (s, e) =>
            {
                if (e.RegionName == Region.Name)
                    AddView(e.GetView());
            };
        }

        private void AddView(object view)
        {
            if (!Region.Views.Contains(view))
                Region.Add(view);
        }
    }
}

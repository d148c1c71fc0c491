// Stand-in for Prism 4 (not served by any registry): the region manager with its named regions,
// the attached properties that make a control host a region, the view registry and the
// extension methods the modules call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }
    }

    public interface IRegionCollection : IEnumerable<IRegion>
    {
        IRegion this[string regionName] { get; }

        void Add(string regionName, IRegion region);

        bool Remove(string regionName);

        bool ContainsRegionWithName(string regionName);
    }

    public class RegionManager : IRegionManager
    {
        private class RegionCollection : IRegionCollection
        {
            private readonly IRegionManager _Manager;
            private readonly Dictionary<string, IRegion> _Regions = new Dictionary<string, IRegion>();

            public RegionCollection(IRegionManager manager)
            {
                _Manager = manager;
            }

            public IRegion this[string regionName]
            {
                get
                {
                    IRegion region;
                    if (!_Regions.TryGetValue(regionName, out region))
                        throw new KeyNotFoundException("The region manager holds no region named " + regionName + ".");
                    return region;
                }
            }

            /// <summary>An unnamed region takes the name; a name already taken is refused.</summary>
            public void Add(string regionName, IRegion region)
            {
                if (region == null)
                    throw new ArgumentNullException(nameof(region));
                if (regionName == null)
                    throw new ArgumentNullException(nameof(regionName));
                if (_Regions.ContainsKey(regionName))
                    throw new ArgumentException("A region named " + regionName + " is already registered.", nameof(regionName));
                region.Name = regionName;
                _Regions.Add(regionName, region);
                region.RegionManager = _Manager;
            }

            public bool Remove(string regionName)
            {
                IRegion region;
                if (!_Regions.TryGetValue(regionName, out region))
                    return false;
                _Regions.Remove(regionName);
                region.RegionManager = null;
                return true;
            }

            public bool ContainsRegionWithName(string regionName) { return _Regions.ContainsKey(regionName); }

            public IEnumerator<IRegion> GetEnumerator() { return _Regions.Values.GetEnumerator(); }

            IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        }

        public RegionManager()
        {
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; private set; }

        #region Attached properties

        /// <summary>Hosts whose region waits for a region manager above them in the tree.</summary>
        private static readonly List<WeakReference> _PendingHosts = new List<WeakReference>();

        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        public static string GetRegionName(DependencyObject regionTarget)
        {
            return (string)regionTarget.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject regionTarget, string regionName)
        {
            regionTarget.SetValue(RegionNameProperty, regionName);
        }

        public static IRegionManager GetRegionManager(DependencyObject target)
        {
            return (IRegionManager)target.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject target, IRegionManager value)
        {
            target.SetValue(RegionManagerProperty, value);
        }

        /// <summary>Creates the regions of every host that now finds its region manager.</summary>
        public static void UpdateRegions()
        {
            foreach (var reference in _PendingHosts.ToArray())
            {
                var host = reference.Target as DependencyObject;
                if (host == null || TryCreateRegion(host))
                    _PendingHosts.Remove(reference);
            }
        }

        private static void OnRegionNameChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            if (System.ComponentModel.DesignerProperties.GetIsInDesignMode(host) || e.NewValue == null)
                return;
            if (TryCreateRegion(host))
                return;
            _PendingHosts.Add(new WeakReference(host));
            var element = host as FrameworkElement;
            if (element != null)
                element.Loaded += (s, args) => UpdateRegions();
        }

        /// <summary>
        /// The host's adapter creates the region, which is added to the first region manager found
        /// on the host or above it.
        /// </summary>
        private static bool TryCreateRegion(DependencyObject host)
        {
            string name = GetRegionName(host);
            IRegionManager manager = null;
            for (var node = host; node != null && manager == null; node = GetParent(node))
                manager = GetRegionManager(node);
            if (manager == null)
                return false;
            // A second host with a name already registered gets no region and leaves the pending
            // list silently; in Prism the duplicate name makes adding the region throw.
            if (manager.Regions.ContainsRegionWithName(name))
                return true;
            var mappings = ServiceLocator.Current.GetInstance<RegionAdapterMappings>();
            var region = mappings.GetMapping(host.GetType()).Initialize(host, name);
            manager.Regions.Add(name, region);
            return true;
        }

        private static DependencyObject GetParent(DependencyObject node)
        {
            var parent = LogicalTreeHelper.GetParent(node);
            if (parent == null && (node is Visual || node is System.Windows.Media.Media3D.Visual3D))
                parent = VisualTreeHelper.GetParent(node);
            return parent;
        }

        #endregion Attached properties
    }

    public static class RegionManagerExtensions
    {
        public static IRegionManager RegisterViewWithRegion(this IRegionManager regionManager, string regionName, Func<object> getContentDelegate)
        {
            ServiceLocator.Current.GetInstance<IRegionViewRegistry>().RegisterViewWithRegion(regionName, getContentDelegate);
            return regionManager;
        }

        public static void RequestNavigate(this IRegionManager regionManager, string regionName, Uri source)
        {
            RequestNavigate(regionManager, regionName, source, result => { });
        }

        /// <summary>A region that is not registered yields a failed result with the error.</summary>
        public static void RequestNavigate(this IRegionManager regionManager, string regionName, Uri source, Action<NavigationResult> navigationCallback)
        {
            // The callback is not checked for null, so a missing region with a null callback gives
            // a NullReferenceException. Prism throws an ArgumentNullException for a null callback,
            // and its failed result for a missing region carries no error.
            if (!regionManager.Regions.ContainsRegionWithName(regionName))
            {
                navigationCallback(new NavigationResult(false, new KeyNotFoundException("The region manager holds no region named " + regionName + ".")));
                return;
            }
            regionManager.Regions[regionName].RequestNavigate(source, navigationCallback);
        }
    }

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getViewDelegate)
        {
            RegionName = regionName;
            GetView = getViewDelegate;
        }

        public string RegionName { get; private set; }

        public Func<object> GetView { get; private set; }
    }

    public interface IRegionViewRegistry
    {
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }

    /// <summary>Views registered by region name, created each time a region of that name asks.</summary>
    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly List<KeyValuePair<string, Func<object>>> _Registrations = new List<KeyValuePair<string, Func<object>>>();

        public event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            var views = new List<object>();
            foreach (var registration in _Registrations.ToArray())
            {
                if (registration.Key == regionName)
                    views.Add(registration.Value());
            }
            return views;
        }

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            _Registrations.Add(new KeyValuePair<string, Func<object>>(regionName, getContentDelegate));
            // Handlers are held strongly, and an exception from one reaches the caller unchanged.
            // Prism keeps ContentRegistered handlers weakly and wraps a handler's failure in a
            // ViewRegistrationException.
            ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, getContentDelegate));
        }
    }
}

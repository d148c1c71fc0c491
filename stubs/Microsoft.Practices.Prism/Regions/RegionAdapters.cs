// Stand-in for Prism 4 (not served by any registry): region adapters create the region for a
// host control and mirror its views into the control; the mappings pick the adapter by type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions.Behaviors;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        /// <summary>When left null, the factory comes from the service locator.</summary>
        public IRegionBehaviorFactory RegionBehaviorFactory { get; set; }

        public IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionTarget == null)
                throw new ArgumentNullException(nameof(regionTarget));
            IRegion region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            AttachDefaultBehaviors(region, regionTarget);
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName)
        {
            var target = regionTarget as T;
            if (target == null)
                throw new InvalidOperationException(regionTarget + " cannot host a region of " + GetType().Name + ".");
            return Initialize(target, regionName);
        }

        /// <summary>Each default behavior is created for the region; host-aware ones get the host.</summary>
        protected virtual void AttachDefaultBehaviors(IRegion region, T regionTarget)
        {
            var factory = RegionBehaviorFactory ?? ServiceLocator.Current.GetInstance<IRegionBehaviorFactory>();
            foreach (string key in factory)
            {
                if (region.Behaviors.ContainsKey(key))
                    continue;
                var behavior = factory.CreateFromKey(key);
                var hostAware = behavior as IHostAwareRegionBehavior;
                if (hostAware != null)
                    hostAware.HostControl = regionTarget as DependencyObject;
                region.Behaviors.Add(key, behavior);
            }
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>The control's Content shows the one active view.</summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            // Only the active view is shown. Prism's adapter also activates the first view added
            // while none is active, which this stub does not, so a view added here stays hidden
            // until something activates it.
            region.ActiveViews.CollectionChanged += (s, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }

    /// <summary>The control's items are the region's views.</summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            // An ItemsSource the control already had is replaced here. Prism throws for it
            // instead, and moves items declared in the control into the region before binding.
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }

    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _Mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (controlType == null)
                throw new ArgumentNullException(nameof(controlType));
            if (adapter == null)
                throw new ArgumentNullException(nameof(adapter));
            if (_Mappings.ContainsKey(controlType))
                throw new InvalidOperationException("A region adapter is already registered for " + controlType + ".");
            _Mappings.Add(controlType, adapter);
        }

        /// <summary>The adapter of the nearest registered base type.</summary>
        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                IRegionAdapter adapter;
                if (_Mappings.TryGetValue(type, out adapter))
                    return adapter;
            }
            throw new KeyNotFoundException("No region adapter is registered for " + controlType + ".");
        }
    }
}

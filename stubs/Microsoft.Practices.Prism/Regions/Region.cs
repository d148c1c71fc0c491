// Stand-in for Prism 4 (not served by any registry): a region holds views, some of them active;
// behaviors attached to it react to its view collections; it navigates to a view by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Microsoft.Practices.ServiceLocation;

namespace Microsoft.Practices.Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionBehaviorCollection Behaviors { get; }

        IRegionManager RegionManager { get; set; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);

        /// <summary>
        /// Finds the view exported under the name the URI's path holds, adds it if it is new and
        /// activates it; the callback gets the outcome, errors included.
        /// </summary>
        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback);
    }

    public class NavigationResult
    {
        public NavigationResult(bool? result, Exception error)
        {
            Result = result;
            Error = error;
        }

        public bool? Result { get; private set; }

        public Exception Error { get; private set; }
    }

    internal class ViewsCollection : IViewsCollection
    {
        private readonly ObservableCollection<object> _Items = new ObservableCollection<object>();

        public ViewsCollection()
        {
            _Items.CollectionChanged += (s, e) => CollectionChanged?.Invoke(this, e);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        internal void Add(object item) { _Items.Add(item); }

        internal bool Remove(object item) { return _Items.Remove(item); }

        public bool Contains(object value) { return _Items.Contains(value); }

        public IEnumerator<object> GetEnumerator() { return _Items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return _Items.GetEnumerator(); }
    }

    public class Region : IRegion
    {
        private readonly ViewsCollection _Views = new ViewsCollection();
        private readonly ViewsCollection _ActiveViews = new ViewsCollection();
        private string _Name;

        public Region()
        {
            Behaviors = new RegionBehaviorCollection(this);
        }

        public string Name
        {
            get { return _Name; }
            set
            {
                if (_Name != null && _Name != value)
                    throw new InvalidOperationException("The region already has the name " + _Name + ".");
                _Name = value;
            }
        }

        public IViewsCollection Views { get { return _Views; } }

        public IViewsCollection ActiveViews { get { return _ActiveViews; } }

        public IRegionBehaviorCollection Behaviors { get; private set; }

        public IRegionManager RegionManager { get; set; }

        public virtual IRegionManager Add(object view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (_Views.Contains(view))
                throw new InvalidOperationException("The view is already in the region " + Name + ".");
            _Views.Add(view);
            return RegionManager;
        }

        public virtual void Remove(object view)
        {
            if (!_Views.Contains(view))
                throw new ArgumentException("The view is not in the region " + Name + ".", nameof(view));
            if (_ActiveViews.Contains(view))
                _ActiveViews.Remove(view);
            _Views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_Views.Contains(view))
                throw new ArgumentException("The view is not in the region " + Name + ".", nameof(view));
            if (!_ActiveViews.Contains(view))
                _ActiveViews.Add(view);
        }

        public virtual void Deactivate(object view)
        {
            // A view that is not in the region is ignored here; Prism's Region.Deactivate throws
            // an ArgumentException for it.
            _ActiveViews.Remove(view);
        }

        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback)
        {
            try
            {
                string name = target.OriginalString;
                int query = name.IndexOf('?');
                if (query >= 0)
                    name = name.Substring(0, query);
                // Every navigation asks the service locator for an instance under the name, and
                // reuses a view only if that same instance is already in the region. Prism first
                // looks for a region view whose type name matches and whose
                // INavigationAware.IsNavigationTarget agrees, and calls the INavigationAware and
                // IConfirmNavigationRequest hooks, which this stub never does.
                object view = ServiceLocator.Current.GetInstance<object>(name.Trim('/'));
                if (!_Views.Contains(view))
                    Add(view);
                Activate(view);
                navigationCallback?.Invoke(new NavigationResult(true, null));
            }
            catch (Exception ex)
            {
                if (navigationCallback == null)
                    throw;
                navigationCallback(new NavigationResult(false, ex));
            }
        }
    }

    /// <summary>Activating a view deactivates the one active before.</summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in new List<object>(ActiveViews))
            {
                if (active != view)
                    Deactivate(active);
            }
            base.Activate(view);
        }
    }

    /// <summary>Every view is active while it is in the region.</summary>
    public class AllActiveRegion : Region
    {
        public override IRegionManager Add(object view)
        {
            var manager = base.Add(view);
            base.Activate(view);
            return manager;
        }

        public override void Deactivate(object view)
        {
            throw new InvalidOperationException("A view of an all-active region cannot be deactivated.");
        }
    }
}

using System.Collections.Generic;
using System.Collections.Specialized;
using System.Windows;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Region behavior that remembers the DataContext of each view leaving its region and gives it back when the
    /// same view enters the region again without one, so a view model survives the view being taken out.
    /// </summary>
    public class RememberPropertyBehavior : RegionBehavior
    {
        public const string BehaviorKey = "RememberPropertyBehavior";

        private readonly Dictionary<FrameworkElement, object> _Remembered = new Dictionary<FrameworkElement, object>();

        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += Views_CollectionChanged;
        }

        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var view in e.OldItems)
                    if (view is FrameworkElement element && element.DataContext != null)
                        _Remembered[element] = element.DataContext;

            if (e.NewItems != null)
                foreach (var view in e.NewItems)
                    if (view is FrameworkElement element && element.DataContext == null && _Remembered.TryGetValue(element, out var dataContext))
                        element.DataContext = dataContext;
        }
    }
}

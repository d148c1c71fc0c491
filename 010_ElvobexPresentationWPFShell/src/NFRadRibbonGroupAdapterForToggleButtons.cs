/*
 * Connects a Prism region to a Telerik RadCollapsiblePanel by copying the region's added views
 * into the panel's Items and removing them when they leave the region. Views of any type are
 * accepted and added without change. Only Add and Remove changes are handled. The region is an
 * AllActiveRegion, so every view added to it counts as active.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;
using System.Collections.Specialized;

namespace Elvobex.Presentation.WPF.Shell
{
    [Export]
    public class NFRadRibbonGroupAdapterForToggleButtons : RegionAdapterBase<RadCollapsiblePanel>
    {
        protected override void Adapt(IRegion region, RadCollapsiblePanel regionTarget)
        {
            region.Views.CollectionChanged += (s, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (var view in e.NewItems)
                            regionTarget.Items.Add(view);
                    }
                    else if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        // Removal looks each view up in Items by the same object reference that
                        // was added.
                        foreach (var view in e.OldItems)
                            regionTarget.Items.Remove(view);
                    }
                };
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}

/*
 * Connects a Prism region to a Telerik RadRibbonView by copying each view added to the region into
 * the ribbon's Items and removing views from it when they leave the region. Replace, Move and
 * Reset changes are ignored. The region is an AllActiveRegion, so every view in it counts as
 * active.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;
using System.Collections.Specialized;

namespace Elvobex.Presentation.WPF.Shell
{
    [Export]
    public class NFRadRibbonViewRegionAdapter : RegionAdapterBase<RadRibbonView>
    {
        protected override void Adapt(IRegion region, RadRibbonView regionTarget)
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
                        // Unlike the pane group adapter, removed views are neither type-checked
                        // nor cleared.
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

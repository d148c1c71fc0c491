using System.Collections.Specialized;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Region adapter for the shell's RadDocking: the region's panes are docked in a pane group of the docking's
    /// own, and leave it when they leave the region.
    /// </summary>
    [Export]
    public class RadDockingRegionAdapter : RegionAdapterBase<RadDocking>
    {
        protected override void Adapt(IRegion region, RadDocking regionTarget)
        {
            var paneGroup = new RadPaneGroup();
            var splitContainer = new RadSplitContainer();
            splitContainer.Items.Add(paneGroup);
            regionTarget.Items.Add(splitContainer);

            region.Views.CollectionChanged += (s, e) =>
                {
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (var view in e.NewItems)
                            paneGroup.Items.Add(view as RadPane ?? new RadPane { Content = view });
                    }
                    else if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        foreach (var view in e.OldItems)
                        {
                            foreach (RadPane pane in paneGroup.Items)
                            {
                                if (pane == view || pane.Content == view)
                                {
                                    paneGroup.Items.Remove(pane);
                                    pane.Content = null;
                                    break;
                                }
                            }
                        }
                    }
                };
        }

        /// <summary>
        /// Every docked pane is shown, so all views of the region are active.
        /// </summary>
        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}

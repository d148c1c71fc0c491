/*
 * Connects a Prism region to a Telerik RadPaneGroup by copying each view added to the region into
 * the group's Items and taking removed views back out. Removed views are also treated as document
 * panes whose Content is cleared. The region is an AllActiveRegion, so every view in it counts as
 * active.
 */
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;
using Telerik.Windows.Controls;
using Elvobex.Common;
using System.Collections.Specialized;

namespace Elvobex.Presentation.WPF.Shell
{
    [Export]
    public class NFRadPaneGroupRegionAdapter : RegionAdapterBase<RadPaneGroup>
    {
        protected override void Adapt(IRegion region, RadPaneGroup regionTarget)
        {
            region.Views.CollectionChanged += (s, e) =>
                {
                    // Only Add and Remove are handled, so Replace, Move and Reset changes leave
                    // the group as it is.
                    if (e.Action == NotifyCollectionChangedAction.Add)
                    {
                        foreach (var view in e.NewItems)
                            regionTarget.Items.Add(view);
                    }
                    else if (e.Action == NotifyCollectionChangedAction.Remove)
                    {
                        // The foreach casts each removed item to RadDocumentPane, so a view of any
                        // other type throws here. A null item passes the cast and is caught by the
                        // assertion below.
                        foreach (RadDocumentPane view in e.OldItems)
                        {
                            NFDocumentDebugException.AssertNotNull(view, NFMessages.DocumentViewModelNotFoundError);

                            regionTarget.Items.Remove(view);
                            view.Content = null;
                        }
                    }
                };
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}

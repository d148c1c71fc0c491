/*
 * Fills a Prism region with each MEF-exported view whose registration metadata names that region.
 * The fill runs on attach and again whenever MEF sets or recomposes RegisteredViews, since either
 * can come first, and the Contains check keeps repeated runs from adding a view twice.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    [Export(typeof(NFAutoPopulateExportedViewsBehavior))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    public class NFAutoPopulateExportedViewsBehavior : RegionBehavior, IPartImportsSatisfiedNotification
    {
        protected override void OnAttach()
        {
            AddRegisteredViews();
        }

        public void OnImportsSatisfied()
        {
            AddRegisteredViews();
        }

        private void AddRegisteredViews()
        {
            // Imports may be satisfied before the behavior is attached, while Region is still
            // null; the later attach then does the fill.
            if (Region != null)
            {
                foreach (var view in RegisteredViews)
                {
                    if (view.Metadata.RegionName == Region.Name)
                    {
                        var element = view.Value;

                        if (!Region.Views.Contains(element))
                            Region.Add(element);
                    }
                }
            }
        }

        [ImportMany(AllowRecomposition = true)]
        public System.Lazy<object, INFViewRegionRegistration>[] RegisteredViews { get; set; }
    }
}

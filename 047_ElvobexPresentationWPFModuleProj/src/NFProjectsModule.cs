/*
 * This Prism module is loaded on demand. When initialized, it registers three views into the
 * shell's toggle-button, ribbon and left-pane regions. Each view is fetched from the MEF container
 * through a lambda that Prism calls when the region needs the view, not during Initialize.
 */
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Elvobex.Presentation.WPF.Module.Projects
{
    [ModuleExport("NFProjectsModule", typeof(NFProjectsModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFProjectsModule : IModule
    {
        [Import]
		public IRegionManager RegionManager;

		[Import]
		public System.ComponentModel.Composition.Hosting.CompositionContainer Container;

        public void Initialize()
        {
			// RegionManager and Container are filled by MEF imports, so Initialize depends on
			// composition having completed first.
			RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFNavigationRibbonViewButton>());
			RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFNavigationRibbonTab>());
			RegionManager.RegisterViewWithRegion("LeftPanesRegion", () => Container.GetExportedValue<NFProjectNavigationView>());
		}
    }
}

/*
 * Prism module that MEF loads on demand rather than at startup. Initialize first initializes the
 * shared properties controller, then registers the ribbon toggle button and the properties view
 * with two named shell regions.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    [ModuleExport("NFPropertiesModule", typeof(NFPropertiesModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFPropertiesModule : IModule
    {
        [Import]
        public IRegionManager RegionManager;
        [Import]
        public CompositionContainer Container;
        [Import]
        public INFPropertiesController Controller { get; private set; }

        #region IModule Members

        public void Initialize()
        {
            Controller.Initialize();
            // The lambdas are factories, so each view is pulled from the container only when its
            // region asks for it, not during Initialize.
            RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFPropertiesRibbonViewButton>());
            RegionManager.RegisterViewWithRegion("RightPanesRegionSecond", () => Container.GetExportedValue<NFPropertiesView>());
        }
        #endregion
    }
}

using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Services.View;

namespace Elvobex.Presentation.WPF.Module.Services
{
    [ModuleExport("NFServiceModule", typeof(NFServiceModule))]
    public class NFServiceModule : IModule
    {
        [Import]
        public INFServiceController Controller { get; private set; }

        [Import]
        public IRegionManager RegionManager;

        [Import]
        public CompositionContainer Container;


        /// <summary>
        /// The controller is initialized before the protocol view and the service ribbon tab are
        /// registered. The views are resolved from the container lazily, only when the region
        /// first shows them.
        /// </summary>
        public void Initialize()
        {
            Controller.Initialize();

            RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFServiceRibbonTab>());

            // Both branches register the same view in the same region. The EIP check changes
            // nothing in what gets registered.
            if (NFIntegrationContext.EIP)
            {
                RegionManager.RegisterViewWithRegion("RightPanesRegionSecond", () => Container.GetExportedValue<NFProtocolView>());
                return;
            }

            
            RegionManager.RegisterViewWithRegion("RightPanesRegionSecond", () => Container.GetExportedValue<NFProtocolView>());
        }
    }
}

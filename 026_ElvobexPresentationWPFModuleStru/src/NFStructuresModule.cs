using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Module.Structures
{
    /// <summary>
    /// The structures module as the bootstrapper's catalog loads it: importing the project
    /// controller creates it, so it listens for new and opened projects (it opens their structure
    /// panes itself), and the project ribbon tab goes to the shell's ribbon.
    /// </summary>
    [ModuleExport("NFStructuresModule", typeof(NFStructuresModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFStructuresModule : IModule
    {
        [Import]
        public IRegionManager RegionManager;

        [Import]
        public CompositionContainer Container;

        [Import]
        public INFProjectController ProjectController { get; private set; }

        public void Initialize()
        {
            RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFProjectRibbonTab>());
        }
    }
}

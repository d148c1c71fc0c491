/*
 * Prism module, exported through MEF and loaded on demand, that places the search toggle button
 * and the search pane into two shell regions when it is initialized.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Search
{
  [Microsoft.Practices.Prism.MefExtensions.Modularity.ModuleExport("NFSearchModule", typeof(NFSearchModule), InitializationMode = Microsoft.Practices.Prism.Modularity.InitializationMode.OnDemand)]
  public class NFSearchModule : IModule
  {
    [Import]
    public IRegionManager RegionManager;

    [Import]
    public System.ComponentModel.Composition.Hosting.CompositionContainer Container;

    public void Initialize()
    {
      // Each view is resolved from the container only when its region first needs it; both classes
      // are Shared exports, so the same instance is returned every time.
      RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFSearchRibbonViewButton>());
      RegionManager.RegisterViewWithRegion("RightPanesRegionFirst", () => Container.GetExportedValue<NFSearchView>());
    }
  }
}

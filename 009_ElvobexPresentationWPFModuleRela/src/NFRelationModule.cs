/*
 * Defines a Prism module that MEF discovers and loads on demand. When it is initialized, it
 * enables Telerik native drag and registers the relation views with shell regions. The toggle
 * button always goes to ShellViewToggleButtonsRegion. The "RelationTableAsIndependentWindow"
 * setting (default false) decides the rest: when true, the relation window goes to
 * ChildWindowRegion; otherwise a ribbon tab and a right-hand pane are registered. MEF must fill
 * the imported members before Initialize runs, because it uses all three.
 */
using System.ComponentModel.Composition;
using System.Security;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls.DragDrop;
using Microsoft.Practices.Prism.MefExtensions.Modularity;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  [ModuleExport("NFRelationModule", typeof(NFRelationModule), InitializationMode = InitializationMode.OnDemand)]
  public class NFRelationModule : IModule
  {
    [Import]
    public IRegionManager RegionManager;

    [Import]
    public System.ComponentModel.Composition.Hosting.CompositionContainer Container;

    [Import]
    public INFSystemClientService SystemService { get;

      private set; }

   
    public void Initialize()
    {
      // This is a global Telerik switch, set before any relation view exists.
      RadDragAndDropManager.EnableNativeDrag = true;

      // Each lambda resolves its view from the MEF container only when Prism populates the region,
      // not at registration time.
      RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFRelationRibbonViewButton>());
      if (SystemService.GetBoolSetting("RelationTableAsIndependentWindow", false))
      RegionManager.RegisterViewWithRegion("ChildWindowRegion", () => Container.GetExportedValue<INFRelationWindow>());
      else
      {
        RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFRelationRibbonTab>());
        RegionManager.RegisterViewWithRegion("RightPanesRegionFirst", () => Container.GetExportedValue<INFRelationPane>());
      }
    }
  }
}

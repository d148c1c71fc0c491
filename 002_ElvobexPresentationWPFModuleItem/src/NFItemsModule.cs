/*
 * Registers this module for on-demand loading and, when it is loaded, initializes its items and
 * sync-copies controllers. It then registers a ribbon tab, a view toggle button and the items view
 * with their shell regions, each created lazily from the MEF container when its region is built.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Module.Items
{
    [ModuleExport("NFItemsModule", typeof(NFItemsModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFItemsModule : IModule
    {
        #region Properties

        [Import]
        public IRegionManager RegionManager;

        [Import]
        public CompositionContainer Container;
        
        [Import]
        public INFItemsController ItemsController { get; private set; }

        [Import]
        public INFSyncCopiesController SyncCopiesController { get; private set; }
        
        #endregion
        
        #region Initialize

        public void Initialize()
        {
            // The controllers are initialized before any view is registered, so they are ready
            // before a region can create one of these views.
            ItemsController.Initialize();
            SyncCopiesController.Initialize();
            RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFItemsRibbonTab>());
            RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFItemsRibbonViewButton>());
            RegionManager.RegisterViewWithRegion("RightPanesRegionFirst", () => Container.GetExportedValue<NFItemsView>());
        }

        #endregion
    }
}

using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    /// <summary>
    /// Kapselt die Struktur und Behavior des Dokument-Moduls
    /// und bildet den Einstiegspunkt für PRISM 
    /// </summary> 
    [ModuleExport("NFDocumentModule", typeof(NFDocumentModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFDocumentModule : IModule
    {
        //--------------------------------------------------------------------------------------Fields (2) 

        [Import]
        public IRegionManager RegionManager; //--  RegionManger vom PRISM aus aus dem Parent Container importieren

        [Import]
        public CompositionContainer Container; //--  MEF-Container vom PRISM aus aus dem Parent Container importieren

        //--------------------------------------------------------------------------------------Properties (1) 

        [Import]
        public INFDocumentController Controller { get; private set; }

        //--------------------------------------------------------------------------------------Public Methods (1) 

        /// <summary>
        /// Gets called when the module is loaded
        /// </summary>
        public void Initialize()
        {
            // The controller is initialised before any views are registered for the regions.
            Controller.Initialize();

            // Register Views that make up the user interface
            RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion",
                () => Container.GetExportedValue<NFDocumentRibbonViewButton>());

            // Each view is registered with a factory, so MEF creates it only when the region asks
            // for it.
            RegionManager.RegisterViewWithRegion("ShellRibbonRegion",
                () => Container.GetExportedValue<NFDocumentRibbonTab>());

            RegionManager.RegisterViewWithRegion("RightPanesRegionFirst",
                () => Container.GetExportedValue<NFDocumentView>());


            // The file-pool views go into the same three regions as the document views, after
            // them.
            RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion",
                () => Container.GetExportedValue<NFFilePoolRibbonViewButton>());

            RegionManager.RegisterViewWithRegion("ShellRibbonRegion",
                () => Container.GetExportedValue<NFFilePoolRibbonTab>());

            RegionManager.RegisterViewWithRegion("RightPanesRegionFirst",
                () => Container.GetExportedValue<NFFilePoolView>());
        }
    }
}

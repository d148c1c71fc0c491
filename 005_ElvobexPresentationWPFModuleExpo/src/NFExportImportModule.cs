/*
 * Registers the export/import feature as a Prism module that MEF loads only on demand; MEF fills
 * the imported region manager, container and controller, and Initialize then hands start-up to the
 * controller.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    [ModuleExport("NFExportImportModule", typeof(NFExportImportModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFExportImportModule : IModule
    {
        [Import]
        public IRegionManager RegionManager;

        [Import]
        public CompositionContainer Container;

        [Import]
        public INFExportImportController Controller
        {
            get;
            private set;
        }

        public void Initialize()
        {
            // Relies on MEF having set Controller before Prism calls Initialize.
            Controller.Initialize();
        }
    }
}

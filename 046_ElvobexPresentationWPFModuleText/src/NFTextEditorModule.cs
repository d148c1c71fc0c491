/*
 * Registers the text editor's views with shell regions when Prism initializes this module. MEF
 * fills the three imports before Initialize runs. The ribbon toggle button is always registered,
 * and a boolean setting chooses between a separate child window and a ribbon tab plus side pane.
 */
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// OnDemand means Initialize runs only when the module is explicitly requested, not at
    /// application startup.
    /// </summary>
    [ModuleExport("NFTextEditorModule", typeof(NFTextEditorModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFTextEditorModule : IModule
    {
        [Import]
        public IRegionManager RegionManager;

        [Import]
        public CompositionContainer Container;

        [Import]
        public INFSystemClientService SystemService { get; private set; }

        public void Initialize()
        {

            // Button des Ribbon
            RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFTextEditorRibbonViewButton>());

            // If the setting is absent, false is used, which selects the panel layout.
            if (SystemService.GetBoolSetting("TextEditorAsIndependentWindow", false))
            {
                // TextEditor als unabhängiges Fenstern
                RegionManager.RegisterViewWithRegion("ChildWindowRegion", () => Container.GetExportedValue<INFTextEditorWindow>());
            }
            else
            {
                // Texteditor als Panel
                RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFTextEditorRibbonTab>());
                RegionManager.RegisterViewWithRegion("RightPanesRegionSecond", () => Container.GetExportedValue<INFTextEditorPane>());
            }
        }
    }
}

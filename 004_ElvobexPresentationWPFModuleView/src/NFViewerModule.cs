/*
 * Sets up the viewer module when Prism loads it on demand, with the region manager, container and
 * services supplied by MEF imports. When the viewer license flag is set, it runs a shared
 * executable with /regserver and adds the ribbon toggle button. It then places the viewer as a
 * child window or as a right-hand pane, depending on a setting, and adds the non-GUI PDF viewer
 * view. The controller is initialised in every case.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Windows;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using ZetaLongPaths;
using Environment = System.Environment;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    [Microsoft.Practices.Prism.MefExtensions.Modularity.
        ModuleExport("NFViewerModule", typeof(NFViewerModule), InitializationMode = InitializationMode.OnDemand)]
    public class NFViewerModule : IModule
    {
        #region Composition
        [Import]
        public IRegionManager RegionManager;
        [Import]
        public CompositionContainer Container;
        #endregion

        #region Properties
        [Import]
        public INFSystemClientService SystemService { get; private set; }
        [Import]
        public INFViewerController Controller { get; private set; }
        [Import]
        public INFInfrastructureClientService InfrastructureClientService { get; private set; }
        #endregion

        public void Initialize()
        {
            if (InfrastructureClientService.LicenseViewer)
            {
                // The executable lives under the Common Program Files folder. If it is absent the
                // step is skipped, and any failure starting it is swallowed so the module still
                // initialises.
                string File = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), "Elvobex Shared\\PDFXChange\\PDFXCview.exe");
                if (ZlpIOHelper.FileExists(File))
                {
                    try
                    {
                        Process P = Process.Start(File, "/regserver");
                        // Process.Start can return null when no new process is started. Otherwise
                        // Initialize blocks until the process exits, so the views below are
                        // registered only after it finishes.
                        if (P != null) P.WaitForExit();
                    }
                    catch
                    {
                        // ignored
                    }
                }

                // This view and the non-GUI viewer are resolved through factories registered
                // outside the try block below, so errors resolving them are not caught there.
                RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFViewerRibbonViewButton>());

                // The setting defaults to true, an independent window, and only the docked layout
                // gets a ribbon tab.
                if (!SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
                {
                    RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFViewerRibbonTab>());
                }
                try
                {
                    if (SystemService.GetBoolSetting("ViewerAsIndependentWindow", true))
                    {
                        // Resolved inside the try, so a failure to create the window or pane shows
                        // an error message box instead of aborting Initialize.
                        INFViewerWindow ViewerWindow = Container.GetExportedValue<INFViewerWindow>();
                        RegionManager.RegisterViewWithRegion("ChildWindowRegion", () => ViewerWindow);
                    }
                    else
                    {
                        INFViewerPane ViewerPane = Container.GetExportedValue<INFViewerPane>();
                        RegionManager.RegisterViewWithRegion("RightPanesRegionSecond", () => ViewerPane);
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show(Strings.NFViewerModule_Initialize_, Strings.NFViewerModule_Initialize_Elvobex_Manager, MessageBoxButton.OK, MessageBoxImage.Error);
                }

                RegionManager.RegisterViewWithRegion("RightPanesRegionSecond", () => Container.GetExportedValue<INFNonGuiPdfViewerView>());
            }

            // Runs whether or not the viewer license flag is set.
            Controller.Initialize();
        }
    }
}

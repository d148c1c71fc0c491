using System.Collections.Generic;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// The shell's region segments: which named element of the main window hosts which region.
    /// </summary>
    public partial class NFBootstrapper
    {
        private readonly Dictionary<string, string> _RegionSegments = new Dictionary<string, string>();

        /// <summary>
        /// Called by NFApplication before Run: names the elements of the main window that host the modules'
        /// regions, through the adapters ConfigureRegionAdapterMappings registers.
        /// </summary>
        public void PrepareRegionSegments()
        {
            _RegionSegments["MainRibbonView"] = NFRegionNames.ShellRibbonRegion;
            _RegionSegments["MdiDocumentPaneGroup"] = NFRegionNames.ProjectMdiRegion;
            _RegionSegments["RadDocking"] = NFRegionNames.MainRegion;
            _RegionSegments["LeftPaneGroup"] = NFRegionNames.LeftPanesRegion;
            _RegionSegments["RightPaneGroupFirst"] = NFRegionNames.RightPanesRegionFirst;
            _RegionSegments["RightPaneGroupSecond"] = NFRegionNames.RightPanesRegionSecond;
            _RegionSegments["ShellViewToggleButtonsPanel"] = NFRegionNames.ShellViewToggleButtonsRegion;
        }

        /// <summary>
        /// Finds the prepared elements in the main window and makes each host its region; the dialog regions are
        /// hosted by the main window itself.
        /// </summary>
        private void FindViewInVisualTree()
        {
            var shell = (FrameworkElement)Shell;
            var regionManager = Container.GetExportedValue<IRegionManager>();
            foreach (var segment in _RegionSegments)
            {
                if (shell.FindName(segment.Key) is DependencyObject element && !regionManager.Regions.ContainsRegionWithName(segment.Value))
                {
                    RegionManager.SetRegionManager(element, regionManager);
                    RegionManager.SetRegionName(element, segment.Value);
                }
            }
            RegionManager.UpdateRegions();
            Container.GetExportedValue<DialogManager>().RegisterDialogRegions(shell);
        }
    }
}

using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Microsoft.Practices.Prism.Regions;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaction logic for NFViewerRibbonTab.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFViewerRibbonTab : Telerik.Windows.Controls.RadRibbonTab
    {
        #region constructors and destructors

        public NFViewerRibbonTab()
        {
            InitializeComponent();
        }

        #endregion

        #region private fields, properties, methods

        /// <summary>
        /// The shared view model is imported through MEF and becomes the DataContext, so the tab's
        /// bindings resolve against the same instance as the pane and the toggle button.
        /// </summary>
        [Import]
        NFViewerViewModel ViewModel
        {
            set { DataContext = value; }
            get { return (NFViewerViewModel)DataContext; }
        }

        /// <summary>
        /// The page range the attach commands hand on is the shared PDF viewer view model's, as the pane's and the
        /// window's PDF viewer show it.
        /// </summary>
        [Import]
        NFPdfViewerViewModel PdfViewModel
        {
            set { PagesPanel.DataContext = value; }
            get { return (NFPdfViewerViewModel)PagesPanel.DataContext; }
        }

        #endregion
    }
}

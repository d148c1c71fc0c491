/*
 * Provides the ribbon toggle button for the viewer. It binds to the shared NFViewerViewModel,
 * which it receives through a MEF import, and it is exported as a single shared instance.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.Events;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
    /// <summary>
    /// Interaction logic for NFViewerRibbonViewButton.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFViewerRibbonViewButton : Telerik.Windows.Controls.RadRibbonToggleButton
    {
        #region constructors and destructors

        public NFViewerRibbonViewButton()
        {
            InitializeComponent();
        }

        #endregion

        #region private fields, properties, methods

        /// <summary>
        /// The imported view model is held only as the button's DataContext, with no separate
        /// field.
        /// </summary>
        [Import]
        NFViewerViewModel ViewModel
        {
            set { DataContext = value; }
            get { return (NFViewerViewModel)DataContext; }
        }

        #endregion

    }
}

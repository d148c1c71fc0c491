using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    [Export()]
    [PartCreationPolicy(CreationPolicy.Shared)]
    /// <summary>
    /// Interaction logic for NFAttachmentPoolRibbonTab.xaml
    /// </summary>
    public partial class NFAttachmentPoolRibbonTab 
    {
        #region Private static member variables (alphabetical)
        #endregion
        #region Private static properties (alphabetical)
        #endregion
        #region Lifetime

        /// <summary>
        /// The imported VM is assigned by MEF after this constructor returns, so it cannot be used
        /// here.
        /// </summary>
        public NFAttachmentPoolRibbonTab()
        {
            this.InitializeComponent();
        }
        #endregion
        #region Public static methods (alphabetical)
        #endregion
        #region Public static commands (alphabetical)
        #endregion
        #region Public properties (alphabetical)
        #endregion
        #region Public imports MEF (alphabetical)

        /// <summary>
        /// With the Shared creation policy, this tab is a single container-wide instance, and MEF
        /// fills this import once for it: the tab's buttons bind its commands.
        /// </summary>
        [Import]
        NFAttachmentPoolViewModel VM
        {
            get { return (NFAttachmentPoolViewModel)DataContext; }
            set { DataContext = value; }
        }
        #endregion
    }
}

using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;

using System.ComponentModel.Composition;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
    /// <summary>
    /// Interaction logic for NFAttachmentPoolRibbonViewButton.xaml
    /// </summary>
     [Export()]
    [PartCreationPolicy(CreationPolicy.Shared)]
     public partial class NFAttachmentPoolRibbonViewButton : RadRibbonToggleButton
    {
        #region Private static member variables (alphabetical)
        #endregion
        #region Private static properties (alphabetical)
        #endregion
        #region Lifetime

        /// <summary>
        /// MEF sets the imported VM only after construction, so it is still null inside this
        /// constructor.
        /// </summary>
        public NFAttachmentPoolRibbonViewButton()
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
        /// Shared creation policy means the container hands out one button instance, and this
        /// import is filled once for it: the button shows and hides the pool's pane.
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

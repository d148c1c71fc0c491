using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Projects
{
    /// <summary>
    /// The button in ShellViewToggleButtonsRegion that shows or hides the project navigation pane.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFNavigationRibbonViewButton : RadRibbonToggleButton
    {
        public NFNavigationRibbonViewButton()
        {
            InitializeComponent();
        }

        [Import]
        NFProjectNavigationViewModel ViewModel
        {
            get { return (NFProjectNavigationViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}

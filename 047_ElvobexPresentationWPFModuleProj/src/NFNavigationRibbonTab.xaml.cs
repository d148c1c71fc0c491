using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Projects
{
    /// <summary>
    /// The project navigation ribbon tab that NFProjectsModule registers in ShellRibbonRegion, bound to the shared NFProjectNavigationViewModel.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFNavigationRibbonTab : RadRibbonTab
    {
        public NFNavigationRibbonTab()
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

using System.ComponentModel.Composition;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Projects
{
    /// <summary>
    /// The data store ribbon tab that NFProjectNavigationViewModel registers in ShellRibbonRegion once the application is ready.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFDataStoreRibbonTab : RadRibbonTab
    {
        public NFDataStoreRibbonTab()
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

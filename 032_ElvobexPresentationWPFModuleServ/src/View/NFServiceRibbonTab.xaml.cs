/*
 * Ribbon tab for the services module. Its XAML binds to the shared NFProtocolViewModel, which is
 * imported and stored directly as DataContext.
 */
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Module.Services.ViewModel;

namespace Elvobex.Presentation.WPF.Module.Services.View
{
    /// <summary>
    /// Interaction logic for NFServiceRibbonTab.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFServiceRibbonTab
    {
        public NFServiceRibbonTab()
        {
            InitializeComponent();
        }

        [Import]
        private NFProtocolViewModel ViewModel
        {
            get => (NFProtocolViewModel)DataContext;
            set => DataContext = value;
        }
    }
}

/*
 * Ribbon toggle button bound to the shared NFProtocolViewModel. The view model registers this
 * button in ShellViewToggleButtonsRegion when the application becomes ready.
 */
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Module.Services.ViewModel;

namespace Elvobex.Presentation.WPF.Module.Services.View
{
    /// <summary>
    /// Interaction logic for NFServiceRibbonViewButton.xaml
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFServiceRibbonViewButton
    {
        public NFServiceRibbonViewButton()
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

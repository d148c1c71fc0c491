/*
 * Ribbon toggle button exported to MEF as a single shared part. After construction, MEF injects an
 * NFPropertiesViewModel through the private imported property, which stores it as the button's
 * DataContext so the XAML bindings resolve against it.
 */
using Elvobex.Presentation.WPF.Infrastructure;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Properties
{
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFPropertiesRibbonViewButton : RadRibbonToggleButton
    {
        public NFPropertiesRibbonViewButton()
        {
            this.InitializeComponent();
        }

        [Import]
        NFPropertiesViewModel ViewModel
        {
            get { return (NFPropertiesViewModel)this.DataContext; }
            set { this.DataContext = value; }
        }
    }
}

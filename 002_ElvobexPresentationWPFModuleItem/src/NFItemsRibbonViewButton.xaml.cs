using System.ComponentModel.Composition;
using System.Windows.Controls;
using Telerik.Windows.Controls;
namespace Elvobex.Presentation.WPF.Module.Items
{
///	<summary>
///	<para>Ribbon view button</para>
///	</summary>
[Export]
[PartCreationPolicy(CreationPolicy.Shared)]
public partial class NFItemsRibbonViewButton : RadRibbonToggleButton
{
///	<summary>
///	<para>MEF Import of ViewModel</para>
///	</summary>
[Import]
private NFItemsViewModel ViewModel
{
// The DataContext is the MEF-imported items view model, shared because the button's part is
// shared.
get { return (NFItemsViewModel)DataContext; }
set { DataContext = value; }
}
public NFItemsRibbonViewButton()
{
InitializeComponent();
}
}
}	// namespace Elvobex.Presentation.WPF.Module.Items

using System.ComponentModel.Composition;
using Telerik.Windows.Controls;
namespace Elvobex.Presentation.WPF.Module.Items
{
///	<summary>
///	<para>Ribbon tab</para>
///	</summary>
[Export]
[PartCreationPolicy(CreationPolicy.Shared)]
public partial class NFItemsRibbonTab : RadRibbonTab
{
///	<summary>
///	<para>MEF Import of ViewModel</para>
///	</summary>
[Import]
private NFItemsViewModel ViewModel
{
// The tab and the ribbon button share the same imported items view model as DataContext.
get { return (NFItemsViewModel)DataContext; }
set { DataContext = value; }
}
public NFItemsRibbonTab()
{
InitializeComponent();
}
}
}	// namespace Elvobex.Presentation.WPF.Module.Items

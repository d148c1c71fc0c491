/*
 * A ribbon tab exported as one shared MEF part; its imported view model becomes the DataContext.
 */
using Elvobex.Tools;
using System.Windows;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Structures
{
	[Export]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFProjectRibbonTab : RadRibbonTab
	{
		public NFProjectRibbonTab()
		{
			InitializeComponent();
		}

		[Import]
		private NFProjectRibbonTabViewModel ViewModel
		{
			// This is a direct cast, so it throws InvalidCastException if DataContext holds
			// another type.
			get { return (NFProjectRibbonTabViewModel)DataContext; }
			set
			{
				DataContext = value;
			}
		}
	}
}

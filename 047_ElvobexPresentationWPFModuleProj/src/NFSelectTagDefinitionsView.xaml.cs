/*
 * Dialog for choosing tag definitions, exported to MEF under its own name as one shared instance.
 * The imported view model gets a back-reference to the view and becomes its DataContext. It is
 * initialized when the dialog loads, and the base dialog's Save runs when the dialog unloads.
 * Close closes ParentWindow only if a window was assigned, and HelpContext is always empty.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	/// <summary>
	/// The dialog that the projects module navigates to in its modal region by the name "NFSelectTagDefinitionsView",
	/// bound to its view model.
	/// </summary>
	[Export("NFSelectTagDefinitionsView")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFSelectTagDefinitionsView : NFDialogUserControl, INFConcreteDialogUserControl, INFSelectTagDefinitionsView
	{
		public NFSelectTagDefinitionsView() : base("NFSelectTagDefinitionsView")
		{
			InitializeComponent();
		}

		[Import]
		private NFSelectTagDefinitionsViewModel ViewModel
		{
			get { return DataContext as NFSelectTagDefinitionsViewModel; }
			set
			{
				value.View = this;
				DataContext = value;
			}
		}

		public Window ParentWindow { get; set; }

		public string Title { get { return Strings.SelectTagDefinitionsView_Title_Merkmal_auswählen; } }

		public string HelpContext { get { return ""; } }

		private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Initialize();
		}

		private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			Save();
		}

		public void Close()
		{
			if (ParentWindow != null)
				ParentWindow.Close();
		}
	}
}

using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	/// <summary>
	/// The dialog that the projects module navigates to in its modal region by the name "NFNewProjectView",
	/// bound to its view model.
	/// </summary>
	[Export("NFNewProjectView")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFNewProjectView : NFDialogUserControl, INFConcreteDialogUserControl, INFNewProjectView
	{
		public NFNewProjectView() : base("NFNewProjectView")
		{
			InitializeComponent();
		}

		[Import]
		private NFNewProjectViewModel ViewModel
		{
			get { return DataContext as NFNewProjectViewModel; }
			set
			{
				value.View = this;
				DataContext = value;
			}
		}

		public Window ParentWindow { get; set; }

		public string Title { get { return ViewModel.Title; } }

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

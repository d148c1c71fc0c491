/*
 * Repository password dialog, exported to MEF as one shared instance. The imported view model
 * receives a back-reference to the view and becomes its DataContext. Loading initializes the view
 * model, every password change passes the box's SecurePassword to it, and unloading calls the base
 * dialog's Save. Close shuts the hosting window only when one was assigned to ParentWindow.
 */
using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Projects
{
	/// <summary>
	/// The dialog that the projects module navigates to in its modal region by the name "NFEnterPasswordView",
	/// bound to its view model.
	/// </summary>
	[Export("NFEnterPasswordView")]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFEnterPasswordView : NFDialogUserControl, INFConcreteDialogUserControl, INFEnterPasswordView
	{
		public NFEnterPasswordView() : base("NFEnterPasswordView")
		{
			InitializeComponent();
		}

		[Import]
		private NFEnterPasswordViewModel ViewModel
		{
			get { return DataContext as NFEnterPasswordViewModel; }
			set
			{
				value.View = this;
				DataContext = value;
			}
		}

		public Window ParentWindow { get; set; }

		public string Title { get { return Strings.NFEnterPasswordView_Title_Kennwort_für_Repository; } }

		public string HelpContext { get { return ""; } }

		private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Initialize();
		}

		private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			Save();
		}

		private void PasswordBoxRepository_PasswordChanged(object sender, RoutedEventArgs e)
		{
			ViewModel.RepositoryPassword = PasswordBoxRepository.SecurePassword;
		}

		public void Close()
		{
			if (ParentWindow != null)
				ParentWindow.Close();
		}
	}
}

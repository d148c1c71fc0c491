/*
 * Hosts the file-sheet dialog as a shared MEF part and binds the imported view model as
 * DataContext with a back reference to the view. Each load initialises the view model and then
 * puts keyboard focus into the sheet text box. Each unload runs the base Save.
 */
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Structures
{
	[Export(Const.NFViewFileSheetView)]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFViewFileSheetView : NFDialogUserControl, INFConcreteDialogUserControl, INFViewFileSheetView 
	{
		public NFViewFileSheetView() : base(Const.NFViewFileSheetView)
		{
			InitializeComponent();
			LayoutRoot.Background = DummyMenu.Background;
		}

		[Import]
		private NFViewFileSheetViewModel ViewModel
		{
			get { return DataContext as NFViewFileSheetViewModel; }
			set
			{
				value.View = this;
				DataContext = value;
			}
		}

		public Window ParentWindow
		{
			get;
			set;
		}

		public string Title
		{
			get
			{
				return Strings.NFViewFileSheetView_Title_Gehe_zu_Blatt_der_Akte;
			}
			set
			{ }
		}

		public string HelpContext
		{
			get
			{
				return "154";
			}
			set
			{ }
		}

		private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Initialize();
			// Focus is set after Initialize, so the user can start typing in the sheet box at
			// once.
			Keyboard.Focus(TextBoxSheet);
		}

		private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			Save();
		}

		/// <summary>
		/// Without a ParentWindow this does nothing, so the view must sit in a window for Close to
		/// take effect.
		/// </summary>
		public void Close()
		{
			if (ParentWindow != null)
			{
				ParentWindow.Close();
			}
		}
	}
}

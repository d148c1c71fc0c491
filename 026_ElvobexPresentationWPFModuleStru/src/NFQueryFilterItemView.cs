using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Structures
{
	[Export(Const.NFQueryFilterItemView)]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFQueryFilterItemView : NFDialogUserControl, INFConcreteDialogUserControl, INFQueryFilterItemView 
	{
		/// <summary>
		/// Shared export: one instance is reused for every opening of the filter dialog.
		/// </summary>
		public NFQueryFilterItemView() : base(Const.NFQueryFilterItemView)
		{
			InitializeComponent();
			// Takes the menu's themed background so the dialog matches the ribbon theme.
			LayoutRoot.Background = DummyMenu.Background;
			// The shared view model lives as long as this shared view and is disposed at shutdown.
			Dispatcher.ShutdownStarted += (s, args) => ViewModel.Dispose();
		}

		[Import]
		private NFQueryFilterItemViewModel ViewModel
		{
			get { return DataContext as NFQueryFilterItemViewModel; }
			set
			{
				// The back reference is set before the DataContext is assigned.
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
				return Strings.NFQueryFilterItemView_Title_Filterelement;
			}
			set
			{ }
		}

		public string HelpContext
		{
			get
			{
				return "";
			}
			set
			{ }
		}

		private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Initialize();
		}

		private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Saves base settings, then view model settings; the view model stays alive for the
			// next opening of this shared view.
			Save();
			ViewModel.SaveSettings();
		}

		public void SetTitle(string Title)
		{
			// Without a host window or ribbon, the title is left unchanged.
			if (ParentWindow != null)
			{
				var rib = ParentWindow.ChildrenOfType<RadRibbonView>().FirstOrDefault();
				if (rib != null)
				{
					rib.ApplicationName = Title;
				}
			}
		}

		public void Close()
		{
			if (ParentWindow != null)
			{
				ParentWindow.Close();
			}
		}
	}
}

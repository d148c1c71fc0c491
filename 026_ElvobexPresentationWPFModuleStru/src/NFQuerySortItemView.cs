/*
 * Hosts the sort-item dialog as one shared MEF part. The imported view model is bound as
 * DataContext and gets a back reference to the view. Loading reinitialises the view model,
 * unloading saves settings, and Close closes the hosting ParentWindow if one was assigned.
 */
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Structures
{
	[Export(Const.NFQuerySortItemView)]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFQuerySortItemView : NFDialogUserControl, INFConcreteDialogUserControl, INFQuerySortItemView 
	{
		public NFQuerySortItemView() : base(Const.NFQuerySortItemView)
		{
			InitializeComponent();
			LayoutRoot.Background = DummyMenu.Background;
		}

		[Import]
		private NFQuerySortItemViewModel ViewModel
		{
			// The "as" cast yields null when DataContext holds anything else, so later calls
			// through ViewModel would throw NullReferenceException.
			get { return DataContext as NFQuerySortItemViewModel; }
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
				return Strings.NFQuerySortItemView_Title_Sortierelement;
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
			// This runs on every load, because the same shared instance is shown again each time
			// the dialog opens.
			ViewModel.Initialize();
		}

		private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Order matters: the base settings are saved first, then the view model's; the shared
			// view model is not disposed, so the next opening can use it again.
			Save();
			ViewModel.SaveSettings();
		}

		public void SetTitle(string Title)
		{
			if (ParentWindow != null)
			{
				// ChildrenOfType searches the window's visual tree, and only the first ribbon
				// found gets the new name.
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

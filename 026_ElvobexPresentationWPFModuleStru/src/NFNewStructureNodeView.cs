/*
 * Shows the new-structure-node dialog as one shared MEF part: the imported view model is bound as
 * DataContext and gets the view back through View. Each load calls the view model's Initialize and
 * puts keyboard focus in the title box, and each unload saves the settings. A double-click in the
 * list or the view model ends the dialog through Close, which closes the hosting ParentWindow only
 * when one was assigned.
 */
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.Structures
{
	[Export(Const.NFNewStructureNodeView)]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFNewStructureNodeView : NFDialogUserControl, INFConcreteDialogUserControl, INFNewStructureNodeView 
	{
		public NFNewStructureNodeView() : base(Const.NFNewStructureNodeView)
		{
			InitializeComponent();
			LayoutRoot.Background = DummyMenu.Background;
		}

		/// <summary>
		/// MEF fills this private import. The setter hands the view to the view model before
		/// binding it, so the view model can call SetTitle or Close.
		/// </summary>
		[Import]
		private NFNewStructureNodeViewModel ViewModel
		{
			get { return DataContext as NFNewStructureNodeViewModel; }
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
				return Strings.NFNewStructureNodeView_Title_Neue_Strukturpunkte;
			}
			// The setter ignores assignments, so the title always comes from the string resources.
			set
			{ }
		}

		public string HelpContext
		{
			get
			{
				return "494";
			}
			set
			{ }
		}

		private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
		{
			ViewModel.Initialize();
			Keyboard.Focus(TextEditTitle);
		}

		private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			// Base save, then view model settings; the shared view model stays for the next opening.
			Save();
			ViewModel.SaveSettings();
		}

		private void RadListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
		{
			// A double-click confirms only when CanOk allows it; otherwise it does nothing.
			if (ViewModel.CanOk())
			{
				ViewModel.OnOk();
			}
		}

		/// <summary>
		/// Sets ApplicationName on the first RadRibbonView found in ParentWindow. It does nothing
		/// when no window is set or the window holds no ribbon.
		/// </summary>
		public void SetTitle(string Title)
		{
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

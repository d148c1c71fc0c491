/*
 * Hosts the tag-definition selection dialog as a shared MEF part that also implements Prism's
 * IRegionMemberLifetime. The imported view model is bound as DataContext with a back reference to
 * the view. The constructor fetches a string localizer once from the service locator. Loading
 * calls the view model's Initialize, unloading runs only the base Save, and Close closes the
 * hosting ParentWindow when one was set.
 */
using Elvobex.Tools;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows;
using Telerik.Windows.Controls;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using Microsoft.Practices.Prism.Regions;

namespace Elvobex.Presentation.WPF.Module.Structures
{
	[Export(Const.NFSelectTagDefinitionsView2)]
	[PartCreationPolicy(CreationPolicy.Shared)]
	public partial class NFSelectTagDefinitionsView2 : NFDialogUserControl, INFConcreteDialogUserControl, INFSelectTagDefinitionsView, IRegionMemberLifetime  
	{
		public NFSelectTagDefinitionsView2() : base(Const.NFSelectTagDefinitionsView)
		{
			InitializeComponent();
            // This is resolved through the global ServiceLocator, so the locator must be set up
            // before MEF constructs this view.
            Localizer = ServiceLocator.Current.GetInstance<INFStringLocalizer>();
			LayoutRoot.Background = DummyMenu.Background;
		}

		[Import]
		private NFSelectTagDefinitionsViewModel2 ViewModel
		{
			get { return DataContext as NFSelectTagDefinitionsViewModel2; }
			set
			{
				value.View = this;
				DataContext = value;
			}
		}

        public bool KeepAlive
        {
            get
            {
                // Returning false tells Prism to remove the view from its region when it is
                // deactivated instead of keeping it alive.
                return false;
            }
        }

        public INFStringLocalizer Localizer
        {
            get;
            private set;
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
                return Strings.SelectTagDefinitionsView_Title_Merkmal_auswählen;

            }
            set
			{ }
		}

		public string HelpContext
		{
			get
			{
				return "134";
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
			// Only the base Save runs here; this view makes no SaveSettings call on its view
			// model.
			Save();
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

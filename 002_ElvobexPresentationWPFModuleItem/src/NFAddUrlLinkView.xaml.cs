/*
 * Provides the dialog view for adding a URL as a link, wired the same way as the juris link
 * dialog. MEF creates one shared instance and then sets the private ViewModel import, whose setter
 * gives the view model a reference back to this view before making it the DataContext. Loading
 * initializes the view model and focuses the name field, unloading calls Save, and Close closes
 * ParentWindow only when it is set.
 */
namespace Elvobex.Presentation.WPF.Module.Items
{
    using Microsoft.Practices.Prism.Regions;
    using Microsoft.Practices.ServiceLocation;
    using Elvobex.Tools;
    using Elvobex.Presentation.WPF.Infrastructure;
    using System;
    using System.ComponentModel.Composition;
    using System.Windows;
    using System.Windows.Input;

    [Export("NFAddUrlLinkView"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFAddUrlLinkView : NFDialogUserControl, INFConcreteDialogUserControl, INFAddUrlLinkView, IRegionMemberLifetime
    {
        #region Construction / Disposal
        #region Constructor
        public NFAddUrlLinkView()
            : base("NFAddUrlLinkDialog")
        {
            InitializeComponent();
            Localizer = ServiceLocator.Current.GetInstance<INFStringLocalizer>();

            this.LayoutRoot.Background = this.DummyMenu.Background;
        }
        #endregion
        #endregion

        #region Import
        [Import]
        private NFAddUrlLinkViewModel ViewModel
        {
            get { return this.DataContext as NFAddUrlLinkViewModel; }
            set
            {
                // The back reference is assigned first, so it is already in place when the view
                // model becomes the DataContext.
                value.View = this;
                this.DataContext = value;
            }
        }
        #endregion

        #region Public Properties
        public Boolean KeepAlive { get { return false; } }
        #endregion

        public INFStringLocalizer Localizer { get; private set; }
        public Window ParentWindow { get; set; }
        public String Title
        {
            get
            {
                return Strings.NFAddUrlLinkView_Title_URL_als_Verweis_hinzufügen;
            }
            set
            {
            }
        }
        public String HelpContext
        {
            get
            {
                return "233";
            }
            set
            {
            }
        }
        #region Event Handler

        private void NFDialogUserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
            // Focus and Keyboard.Focus together set logical and keyboard focus, so typing goes
            // straight into the name field.
            TextEditName.Focus();
            Keyboard.Focus(TextEditName);
        }

        private void NFDialogUserControl_Unloaded(Object sender, RoutedEventArgs e)
        {
            Save();
        }

        #endregion

        public void Close()
        {
            if (this.ParentWindow != null)
            {
                ParentWindow.Close();
            }
        }
    }
}

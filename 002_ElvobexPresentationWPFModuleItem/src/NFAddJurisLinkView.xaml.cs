/*
 * Provides the dialog view for adding a juris document ID as a link. MEF creates one shared
 * instance and then injects its view model through the private ViewModel property, which wires the
 * view model back to the view and makes it the DataContext. On Loaded the view model is
 * initialized and the name field gets focus, and on Unloaded Save runs. Close shuts the hosting
 * window only if one was assigned.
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

    [Export("NFAddJurisLinkView"), PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFAddJurisLinkView : NFDialogUserControl, INFConcreteDialogUserControl, INFAddJurisLinkView, IRegionMemberLifetime
    {
        #region Construction / Disposal
        #region Constructor
        public NFAddJurisLinkView()
            : base("NFAddJurisLinkDialog")
        {
            InitializeComponent();
            Localizer = ServiceLocator.Current.GetInstance<INFStringLocalizer>();

            // Copies the brush of DummyMenu so the layout root shows the same background.
            this.LayoutRoot.Background = this.DummyMenu.Background;
        }
        #endregion
        #endregion

        #region Import
        [Import]
        private NFAddJurisLinkViewModel ViewModel
        {
            // Returns null until MEF has set the import, so the Loaded handler relies on injection
            // having happened before the view is loaded.
            get { return this.DataContext as NFAddJurisLinkViewModel; }
            set
            {
                value.View = this;
                this.DataContext = value;
            }
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// False lets the Prism region drop this view once it is deactivated instead of keeping it
        /// alive.
        /// </summary>
        public Boolean KeepAlive { get { return false; } }
        #endregion

        public INFStringLocalizer Localizer { get; private set; }
        public Window ParentWindow { get; set; }
        public String Title
        {
            get
            {
                return Strings.NFAddJurisLinkView_Title_juris_Dokument_ID_als_Verweis_hinzufügen;
            }
            set
            {
            }
        }
        public String HelpContext
        {
            get
            {
                return "166";
            }
            set
            {
            }
        }
        #region Event Handler

        private void NFDialogUserControl_Loaded(Object sender, RoutedEventArgs e)
        {
            ViewModel.Initialize();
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

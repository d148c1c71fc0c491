/*
 * Hosts the dialog content for creating or opening a user project as a single shared MEF part. MEF
 * sets the imported view model, and its setter gives the view model a back reference to this view
 * before making it the DataContext. Each Load initializes the view model, and each Unload saves
 * the base state first and then the view model settings. A double-click on the list confirms only
 * when the view model allows OK. Close acts only once ParentWindow has been set.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Elvobex.Common;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// 
    /// </summary>
    [Export( "NFCreateOpenUserProjectView" )]
    [PartCreationPolicy( CreationPolicy.Shared )]
    public partial class NFCreateOpenUserProjectView : NFDialogUserControl, INFConcreteDialogUserControl, INFCreateOpenUserProjectView
    {

        #region Constructor

        /// <summary>
        /// 
        /// </summary>
        public NFCreateOpenUserProjectView()
            : base( "NFCreateOpenUserProjectView" )
        {
            InitializeComponent();
            // The layout root takes the same background brush as the DummyMenu element.
            LayoutRoot.Background = DummyMenu.Background;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// 
        /// </summary>
        [Import]
        private NFCreateOpenUserProjectViewModel ViewModel
        {
            // Returns null when the DataContext holds anything other than this view model type.
            get { return DataContext as NFCreateOpenUserProjectViewModel; }
            set
            {
                // The setter needs a non-null value; the view is attached to the view model before
                // the view model becomes the DataContext.
                value.View = this;
                DataContext = value;
            }
        }

        #endregion

        #region Event handler

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NFDialogUserControl_Loaded( object sender, System.Windows.RoutedEventArgs e )
        {
            // Because the part is shared, the same view and view model can load many times, and
            // Initialize runs on every load.
            ViewModel.Initialize();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NFDialogUserControl_Unloaded( object sender, System.Windows.RoutedEventArgs e )
        {
            Save();
            // The shared view model is not disposed, so the next opening can use it again.
            ViewModel.SaveSettings();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadListBox_MouseDoubleClick( object sender, MouseButtonEventArgs e )
        {
            // When CanOk is false, the double-click does nothing.
            if ( ViewModel.CanOk() )
            {
                ViewModel.OnOk();
            }
        }

        #endregion

        #region INFConcreteDialogUserControl interface

        /// <summary>
        /// 
        /// </summary>
        public Window ParentWindow
        {
            get;
            set;
        }

        /// <summary>
        /// 
        /// </summary>
        public new string Title
        {
            // The title is fixed and the setter ignores any value. Because of "new", code that
            // holds the base type reads the base property instead.
            get { return "Benutzerprojekt anlegen / öffnen"; }
            set { }
        }

        /// <summary>
        /// 
        /// </summary>
        public new string HelpContext
        {
            get { return ""; }
            set { }
        }

        /// <summary>
        /// 
        /// </summary>
        public void Close()
        {
            // Close does nothing when no parent window has been assigned.
            if ( ParentWindow != null )
            {
                ParentWindow.Close();
            }
        }
        #endregion
    }
}

/*
 * Hosts the dialog content for choosing an owned project as a single shared MEF part, exported
 * under the name NFSelectOwnedProjectView. MEF sets the imported view model, and its setter links
 * the view model back to this view before making it the DataContext. On load the view model is
 * initialized and keyboard focus moves to the project list. On unload the base state is saved and
 * then the view model settings. The title is read live from the view model's project controller,
 * and a list double-click confirms only when OK is allowed.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Common;
using Elvobex.Tools;
using Telerik.Windows.Controls;
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// 
    /// </summary>
    [Export( "NFSelectOwnedProjectView" )]
    [PartCreationPolicy( CreationPolicy.Shared )]
    public partial class NFSelectOwnedProjectView : NFDialogUserControl, INFConcreteDialogUserControl, INFSelectOwnedProjectView
    {

        #region Constructor

        /// <summary>
        /// 
        /// </summary>
        public NFSelectOwnedProjectView()
            : base( "NFSelectOwnedProjectView" )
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
        private NFSelectOwnedProjectViewModel ViewModel
        {
            // Returns null when the DataContext holds anything other than this view model type.
            get { return DataContext as NFSelectOwnedProjectViewModel; }
            set
            {
                // The setter needs a non-null value; the back reference is set before the view
                // model becomes the DataContext.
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
            ViewModel.Initialize();
            // Focus moves only after Initialize, so keys typed when the dialog opens go to the
            // project list.
            Keyboard.Focus( ProjectList );
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NFDialogUserControl_Unloaded( object sender, System.Windows.RoutedEventArgs e )
        {
            // Base Save, then view model settings; the shared view model is not disposed, so the
            // next opening can use it again.
            Save();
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
            // The title is read each time through the view model and its ProjectController, so it
            // needs an imported view model; the setter ignores any value.
            get { return ViewModel.ProjectController.SelectOwnedProjectTitle; }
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

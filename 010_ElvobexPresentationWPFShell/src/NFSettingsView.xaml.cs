using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Elvobex.Tools;


namespace Elvobex.Presentation.WPF.Shell
{
    [Export("NFSettingsView")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class NFSettingsView : NFDialogUserControl,
                                          INFConcreteDialogUserControl,
                                          INFSettingsView
    {
        /// <summary>
        /// MEF exports this view as a shared part, so every import receives the same instance and
        /// state carries over between openings.
        /// </summary>
        public NFSettingsView()
        {
            // Builds the XAML tree and hooks up the Loaded and Unloaded handlers. Named children
            // are null until this runs.
            InitializeComponent();
        }

        #region Methods

        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Each showing loads the groups afresh from the stored settings; the pages and the OK
            // button bind to them. The shared view keeps its DataContext between openings, so it is
            // cleared first: else the bindings would stay on the groups of the last opening.
            DataContext = null;
            ViewModel.View = this;
            ViewModel.Initialize();
            // The pages whose groups reach into them: the pool path's text box and the pool check.
            ViewModel.FilePoolViewModel.View = SettingsFilePoolViewUserControl;
            ViewModel.AttachmentsViewModel.View = SettingsAttachmentsViewUserControl;
            DataContext = ViewModel;
        }

        private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        public void Close()
        {
            if (ParentWindow != null)
                ParentWindow.Close();
        }

        public void Refresh()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// MEF sets this after the constructor has run, so it is still null inside the constructor
        /// and must not be read there.
        /// </summary>
        [Import]
        public NFSettingsViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Only this class can assign the localizer, and nothing shown assigns it, so callers must
        /// allow for null.
        /// </summary>
        public INFStringLocalizer Localizer
        {
            get;
            private set;
        }

        public System.Windows.Window ParentWindow
        {
            get;
            set;
        }

        #endregion

        #region INFConcreteDialogUserControl

        public string Title
        {
            get { return "Einstellungen"; }
            set { }
        }

        public string HelpContext
        {
            get { return null; }
            set { }
        }

        #endregion

    }
}

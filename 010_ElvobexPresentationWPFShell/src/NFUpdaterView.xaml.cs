/*
 * Hosts the updater dialog as a view exported to MEF under the contract name NFUpdaterView and
 * shown in a Prism region. One shared instance serves the container, and since KeepAlive stays
 * true the region holds on to it, so values set on it remain across visits. ViewModel is injected
 * through an import after construction, not passed to the constructor.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.ComponentModel.Composition;
    using Elvobex.Presentation.WPF.Infrastructure;
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;
    using Elvobex.Tools;

    /// <summary>
    /// Interaction logic for NFUpdaterView.xaml
    /// </summary>
    [Export("NFUpdaterView")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public partial class NFUpdaterView : NFDialogUserControl, INFConcreteDialogUserControl, INFUpdaterView, IRegionMemberLifetime
    {
        #region Fields

        private INFStringLocalizer localizer;

        private Window parentWindow;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NFUpdaterView"/> class.
        /// </summary>
        public NFUpdaterView()
            : base()
        {
            // Loads the XAML content; do not touch ViewModel here, as the import is not yet
            // satisfied.
            InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        [Import]
        public INFUpdaterViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Fixed at true, so deactivating the view in its region does not drop it.
        /// </summary>
        public bool KeepAlive
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Localizer
        /// </summary>
        public INFStringLocalizer Localizer
        {
            get
            {
                return this.localizer;
            }

            // Only this class may assign Localizer.
            private set
            {
                this.localizer = value;
            }
        }

        public Window ParentWindow
        {
            get
            {
                return this.parentWindow;
            }

            set
            {
                this.parentWindow = value;
            }
        }

        public string Title { get; set; }

        public string HelpContext { get; set; }

        #endregion Properties

        #region Event Handlers

        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion Event Handlers

        #region Methodes

        /// <summary>
        /// The body is empty, so calling Close changes no state of this view.
        /// </summary>
        public void Close()
        {
        }

        #endregion Methodes
    }
}

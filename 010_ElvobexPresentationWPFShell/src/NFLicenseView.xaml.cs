/*
 * Hosts the license dialog as a view that MEF exports under the contract name NFLicenseView and
 * Prism places in a region. The shared creation policy gives one instance per container, and
 * KeepAlive keeps that instance in its region after deactivation. Any state set on it, such as
 * ParentWindow, Title and HelpContext, therefore persists between displays. The view model arrives
 * by property import after construction.
 */
namespace Elvobex.Presentation.WPF.Shell
{
    using System.ComponentModel.Composition;
    using Elvobex.Presentation.WPF.Infrastructure;
    using System.Diagnostics.CodeAnalysis;
    using System.Reflection;
    using System.Windows;
    using Microsoft.Practices.Prism.Regions;
    using Elvobex.Tools;

    /// <summary>
    /// Interaction logic for NFLicenseView.xaml
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Viele sehr ähnliche Objekte/Zugriffe auf andere Klassen eines Moduls")]
    [Export("NFLicenseView")]
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    public partial class NFLicenseView : NFDialogUserControl, INFConcreteDialogUserControl, INFLicenseView, IRegionMemberLifetime
    {
        #region Fields

        private INFStringLocalizer localizer;

        private Window parentWindow;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="NFLicenseView"/> class.
        /// </summary>
        public NFLicenseView()
            : base()
        {
            // Builds the visual tree from the XAML; ViewModel is still null here because MEF fills
            // imported properties only after the constructor returns.
            this.InitializeComponent();
        }

        #endregion Constructors

        #region Properties

        [Import]
        public INFLicenseViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Returning true tells Prism regions to keep this view instead of removing it when it is
        /// deactivated.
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

            // Private setter: outside code can read Localizer but not replace it.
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
                // Stores the reference as given, with no null check.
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

        public void Close()
        {
        }

        #endregion Methodes
    }
}

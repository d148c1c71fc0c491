using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// 
    /// </summary>
    public partial class NFRadRibbonView : RadRibbonWindow
    {

		#region Constructor

        /// <summary>
        /// Statischer Konstruktor
        /// </summary>
        static NFRadRibbonView()
        {
            // das deaktiviert Aero im Window und behät damit auch die originalen Fonts (kein SEgoe UI)
            RadRibbonWindow.IsWindowsThemeEnabled = false;
        }

        /// <summary>
        /// 
        /// </summary>
        public NFRadRibbonView()
        {
            // Sets the theme for all Telerik controls in the application, not just this window,
            // and must run before InitializeComponent so the controls are created with it.
            Telerik.Windows.Controls.StyleManager.ApplicationTheme = new Windows7Theme();

            InitializeComponent();

        }
		
		#endregion
    }
}

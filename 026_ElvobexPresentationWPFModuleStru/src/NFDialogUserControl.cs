/*
 * Keeps a dialog-like UserControl's position, size and window state in the application settings,
 * under keys made from a name prefix plus "Left", "Top", "Width", "Height" or "State". When the
 * infrastructure client service reports a main-window rectangle with any nonzero value, the left
 * and top getters center the control on that rectangle. Otherwise they return the stored values.
 * Both paths clamp the result to the virtual screen. Setters write straight into the settings
 * object, and Save persists it unless the stored state is Minimized.
 */
namespace Elvobex.Presentation.WPF.Module.Structures
{
    #region System

    using System.Windows;
    using System.Windows.Controls;

    #endregion

    #region Elvobex

    using Infrastructure;
    using Elvobex.Tools;

    #endregion

    #region Microsoft

    using Microsoft.Practices.ServiceLocation;

    #endregion

    #region Form not in dialog manager

    public class NFDialogUserControl : UserControl, INFDialogUserControl
    {
        #region Constructor

        /// <summary>
        /// With this constructor _Name stays "", so the keys read are the bare "Left", "Top",
        /// "Width", "Height" and "State", and each must exist as a setting.
        /// </summary>
        public NFDialogUserControl()
        {
            // The getters check this for null and then fall back to the stored settings, so a null
            // from the locator does not stop positioning.
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        /// <summary>
        /// The parameter hides FrameworkElement.Name and is only used as the settings key prefix;
        /// for example "Sort" makes the getters read "SortLeft", "SortTop" and so on.
        /// </summary>
        public NFDialogUserControl(string Name)
        {
            _Name = Name;

            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Saves the whole settings object, not only this control's keys. When the stored state
        /// reads Minimized, nothing is written by this call, so size and position changes made at
        /// that time stay in memory only.
        /// </summary>
        public void Save()
        {
            if (MyState != WindowState.Minimized)
            {
                Properties.Settings.Default.Save();
            }
        }

        #endregion

        #region Public properties

        public double MyLeft
        {
            get
            {
                if (_InfrastructureClientService != null)
                {
                    // An all-zero rectangle counts as "no main window known" and falls through to
                    // the stored Left.
                    if (_InfrastructureClientService.MainWindowLeft != 0 ||
                        _InfrastructureClientService.MainWindowTop != 0 ||
                        _InfrastructureClientService.MainWindowWidth != 0 ||
                        _InfrastructureClientService.MainWindowHeight != 0)
                    {
                        // Centers horizontally on the main window: with left 100, width 800 and
                        // MyWidth 400, X = 100 + 400 - 200 = 300.
                        var X = (_InfrastructureClientService.MainWindowLeft +
                                 _InfrastructureClientService.MainWindowWidth/2)
                                - MyWidth/2;

                        if (X < SystemParameters.VirtualScreenLeft)
                        {
                            return SystemParameters.VirtualScreenLeft;
                        }

                        // MyWidth is already capped at the virtual screen width, so this
                        // right-edge correction never yields a value left of VirtualScreenLeft.
                        if (X + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                        {
                            return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
                        }

                        return X;
                    }
                }

                // The setting must hold a boxed double; the cast throws on any other type.
                if ((double) Properties.Settings.Default[_Name + "Left"] < SystemParameters.VirtualScreenLeft)
                {
                    return SystemParameters.VirtualScreenLeft;
                }

                if ((double) Properties.Settings.Default[_Name + "Left"] + MyWidth >
                    SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                {
                    return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
                }

                return (double) Properties.Settings.Default[_Name + "Left"];
            }
            set { Properties.Settings.Default[_Name + "Left"] = value; }
        }

        public double MyTop
        {
            get
            {
                if (_InfrastructureClientService != null)
                {
                    if (_InfrastructureClientService.MainWindowLeft != 0 ||
                        _InfrastructureClientService.MainWindowTop != 0 ||
                        _InfrastructureClientService.MainWindowWidth != 0 ||
                        _InfrastructureClientService.MainWindowHeight != 0)
                    {
                        // Same centering as MyLeft on the vertical axis: top 50, height 600 and
                        // MyHeight 300 give Y = 50 + 300 - 150 = 200.
                        var Y = (_InfrastructureClientService.MainWindowTop +
                                 _InfrastructureClientService.MainWindowHeight/2)
                                - MyHeight/2;

                        if (Y < SystemParameters.VirtualScreenTop)
                        {
                            return SystemParameters.VirtualScreenTop;
                        }

                        if (Y + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                        {
                            return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
                        }

                        return Y;
                    }
                }

                if ((double) Properties.Settings.Default[_Name + "Top"] < SystemParameters.VirtualScreenTop)
                {
                    return SystemParameters.VirtualScreenTop;
                }

                if ((double) Properties.Settings.Default[_Name + "Top"] + MyHeight >
                    SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                {
                    return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
                }

                return (double) Properties.Settings.Default[_Name + "Top"];
            }
            set { Properties.Settings.Default[_Name + "Top"] = value; }
        }

        public double MyWidth
        {
            get
            {
                // Only an upper bound is applied; a zero or negative stored width is returned
                // unchanged.
                if ((double) Properties.Settings.Default[_Name + "Width"] > SystemParameters.VirtualScreenWidth)
                {
                    return SystemParameters.VirtualScreenWidth;
                }

                return (double) Properties.Settings.Default[_Name + "Width"];
            }
            set { Properties.Settings.Default[_Name + "Width"] = value; }
        }

        public double MyHeight
        {
            get
            {
                if ((double) Properties.Settings.Default[_Name + "Height"] > SystemParameters.VirtualScreenHeight)
                {
                    return SystemParameters.VirtualScreenHeight;
                }

                return (double) Properties.Settings.Default[_Name + "Height"];
            }
            set { Properties.Settings.Default[_Name + "Height"] = value; }
        }

        public WindowState MyState
        {
            // The stored value must be a WindowState, or the unboxing cast throws.
            get { return (WindowState) Properties.Settings.Default[_Name + "State"]; }
            set { Properties.Settings.Default[_Name + "State"] = value; }
        }

        #endregion

        #region Variables

        private INFInfrastructureClientService _InfrastructureClientService;
        /// <summary>
        /// Empty by default, so the parameterless constructor uses unprefixed keys.
        /// </summary>
        private readonly string _Name = "";

        #endregion
    }

    #endregion
}

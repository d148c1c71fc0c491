/*
 * Supplies a dialog's window geometry and state from application settings, under keys built from
 * the dialog's name plus Left, Top, Width, Height or State. While the main window reports any
 * non-zero geometry, Left and Top ignore the stored values and centre the dialog on the main
 * window. Otherwise the stored position is used. Both paths are clamped so the dialog's width or
 * height stays inside the virtual screen. Setters only write into the settings, and nothing is
 * persisted until Save runs.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.Items.Properties;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Items
{
    public class NFDialogUserControl : UserControl, INFDialogUserControl
    {
        #region Private Properties

        private INFInfrastructureClientService _InfrastructureClientService;
        /// <summary>
        /// Prefixes every settings key, so a dialog named Foo reads FooLeft and FooWidth. The
        /// parameterless constructor leaves it empty, giving the plain keys Left and Width.
        /// </summary>
        private readonly string _Name = "";

        #endregion

        #region Construction

        public NFDialogUserControl()
        {
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        public NFDialogUserControl(string Name)
        {
            _Name = Name;
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        #endregion

        #region INFDialogUserControl Members

        public void Save()
        {
            // Settings.Default.Save persists every application setting, not just this dialog's
            // keys, and it is skipped while the stored state is Minimized.
            if (MyState != WindowState.Minimized)
            {
                Settings.Default.Save();
            }
        }

        public double MyLeft
        {
            get
            {
                //MainWindow
                if (_InfrastructureClientService != null)
                {
                    // Any non-zero main-window value switches to centring. Example: a main window
                    // with Left 100 and Width 800 and a dialog 400 wide gives l = 100 + 400 - 200
                    // = 300.
                    if (_InfrastructureClientService.MainWindowLeft != 0
                        || _InfrastructureClientService.MainWindowTop != 0
                        || _InfrastructureClientService.MainWindowWidth != 0
                        || _InfrastructureClientService.MainWindowHeight != 0)
                    {
                        double l = _InfrastructureClientService.MainWindowLeft
                                   + _InfrastructureClientService.MainWindowWidth/2 - MyWidth/2;

                        if (l < SystemParameters.VirtualScreenLeft)
                        {
                            return SystemParameters.VirtualScreenLeft;
                        }
                        // Keeps the right edge on screen: on a virtual screen from 0 to 1920, l =
                        // 1700 with width 400 returns 1920 - 400 = 1520.
                        if (l + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                        {
                            return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
                        }
                        return l;
                    }
                }

                // Fallback path: the stored value must exist as a double setting, because the
                // unboxing cast accepts nothing else. It is clamped the same way as the centred
                // value.
                if ((double) Settings.Default[_Name + "Left"] < SystemParameters.VirtualScreenLeft)
                {
                    return SystemParameters.VirtualScreenLeft;
                }
                if ((double) Settings.Default[_Name + "Left"] + MyWidth > SystemParameters.VirtualScreenLeft +
                    SystemParameters.VirtualScreenWidth)
                {
                    return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
                }
                return (double) Settings.Default[_Name + "Left"];
            }
            // While the main window geometry is known, the getter ignores what is written here.
            set { Settings.Default[_Name + "Left"] = value; }
        }

        public double MyTop
        {
            get
            {
                //MainWindow
                if (_InfrastructureClientService != null)
                {
                    if (_InfrastructureClientService.MainWindowLeft != 0
                        || _InfrastructureClientService.MainWindowTop != 0
                        || _InfrastructureClientService.MainWindowWidth != 0
                        || _InfrastructureClientService.MainWindowHeight != 0)
                    {
                        // Vertical counterpart of MyLeft: centres on the main window's height and
                        // clamps to the virtual screen's top and bottom.
                        double l = _InfrastructureClientService.MainWindowTop +
                                   _InfrastructureClientService.MainWindowHeight/2 -
                                   MyHeight/2;

                        if (l < SystemParameters.VirtualScreenTop)
                        {
                            return SystemParameters.VirtualScreenTop;
                        }
                        if (l + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                        {
                            return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight -
                                   MyHeight;
                        }
                        return l;
                    }
                }

                if ((double) Settings.Default[_Name + "Top"] < SystemParameters.VirtualScreenTop)
                {
                    return SystemParameters.VirtualScreenTop;
                }
                if ((double) Settings.Default[_Name + "Top"] + MyHeight > SystemParameters.VirtualScreenTop +
                    SystemParameters.VirtualScreenHeight)
                {
                    return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
                }
                return (double) Settings.Default[_Name + "Top"];
            }
            set { Settings.Default[_Name + "Top"] = value; }
        }

        public double MyWidth
        {
            get
            {
                // Only an upper cap applies: a stored 3000 on a virtual screen 1920 wide returns
                // 1920, while zero or negative values pass through.
                return ((double) Settings.Default[_Name + "Width"] > SystemParameters.VirtualScreenWidth)
                    ? SystemParameters.VirtualScreenWidth
                    : (double) Settings.Default[_Name + "Width"];
            }
            set { Settings.Default[_Name + "Width"] = value; }
        }

        public double MyHeight
        {
            get
            {
                return ((double) Settings.Default[_Name + "Height"] > SystemParameters.VirtualScreenHeight)
                    ? SystemParameters.VirtualScreenHeight
                    : (double) Settings.Default[_Name + "Height"];
            }
            set { Settings.Default[_Name + "Height"] = value; }
        }

        public WindowState MyState
        {
            // The stored setting must unbox to WindowState, and Save checks it before persisting.
            get { return (WindowState) Settings.Default[_Name + "State"]; }
            set { Settings.Default[_Name + "State"] = value; }
        }

        #endregion
    }
}

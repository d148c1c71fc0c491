/*
 * Keeps a dialog's placement in application settings and returns a position and size that fit on
 * the screen. Each of the five properties reads and writes a settings entry whose key is _Name
 * plus a suffix (Left, Top, Width, Height or State), and Save writes the settings out. MyLeft and
 * MyTop center the dialog over the main window when the infrastructure service reports any nonzero
 * main window geometry, and otherwise use the stored coordinates. Both paths clamp the result into
 * the virtual screen using MyWidth and MyHeight, which are capped at the virtual screen's size.
 */
using System.Windows;
using System.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Module.Documents
{
    public class NFDialogUserControl : UserControl, INFDialogUserControl
    {
        //--------------------------------------------------------------------------------------Fields (2) 

        private INFInfrastructureClientService _InfrastructureClientService;
        /// <summary>
        /// Prefix for every settings key this control uses, so dialogs with different names keep
        /// separate placements; it cannot change after construction.
        /// </summary>
        private readonly string _Name = "";

        //--------------------------------------------------------------------------------------Constructors (2) 

        public NFDialogUserControl()
            : base()
        {
            // Both constructors resolve the infrastructure service from the global service
            // locator, so the locator must be configured before any instance is created.
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();

        }

        public NFDialogUserControl(string Name)
            : base()
        {
            // The name picks the settings entries, e.g. Name Import reads ImportLeft, ImportTop
            // and so on; those entries must exist as settings, or the settings indexer throws.
            _Name = Name;
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }
        //--------------------------------------------------------------------------------------Public Methods (1) 

        public void Save()
        {
            // A Minimized state skips writing entirely; otherwise Save on the settings object
            // writes the whole object, not just this control's keys.
            if (MyState != WindowState.Minimized)
            {
                Properties.Settings.Default.Save();
            }
        }


        //--------------------------------------------------------------------------------------Properties (5) 

        public double MyLeft
        {
            get
            {
                // All four main window values at zero count as no known main window, and the
                // getter then uses the stored Left value instead of centering.
                if (_InfrastructureClientService != null &&
                    (_InfrastructureClientService.MainWindowLeft != 0 ||
                    _InfrastructureClientService.MainWindowTop != 0 ||
                    _InfrastructureClientService.MainWindowWidth != 0 ||
                    _InfrastructureClientService.MainWindowHeight != 0))
                {
                    // Centers over the main window: with MainWindowLeft 100, MainWindowWidth 800
                    // and MyWidth 400 the result is 100 + 400 - 200 = 300.
                    double TempLeft = _InfrastructureClientService.MainWindowLeft +
                                      _InfrastructureClientService.MainWindowWidth / 2 -
                                      MyWidth / 2;

                    if (TempLeft < SystemParameters.VirtualScreenLeft)
                    {
                        return SystemParameters.VirtualScreenLeft;
                    }
                    // Moves the dialog back so its right edge meets the virtual screen's right
                    // edge: with VirtualScreenLeft 0, VirtualScreenWidth 1920 and MyWidth 600, a
                    // TempLeft of 1600 would end at 2200 and becomes 1920 - 600 = 1320.
                    if (TempLeft + MyWidth >
                        SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                    {
                        return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth -
                               MyWidth;
                    }
                    return TempLeft;
                }
                // Fallback to the stored position, which gets the same two clamps as the centered
                // value; the setting must hold a boxed double, since the unboxing cast throws for
                // any other type.
                if ((double)Properties.Settings.Default[(_Name + "Left")] < SystemParameters.VirtualScreenLeft)
                {
                    return SystemParameters.VirtualScreenLeft;
                }

                if ((double)Properties.Settings.Default[(_Name + "Left")] + this.MyWidth >
                    SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                {
                    return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth -
                           this.MyWidth;
                }

                return (double)Properties.Settings.Default[(_Name + "Left")];
            }
            set { Properties.Settings.Default[(_Name + "Left")] = value; }
        }

        public double MyTop
        {
            get
            {
                if (_InfrastructureClientService != null &&
                (_InfrastructureClientService.MainWindowLeft != 0 ||
                _InfrastructureClientService.MainWindowTop != 0 ||
                _InfrastructureClientService.MainWindowWidth != 0 ||
                _InfrastructureClientService.MainWindowHeight != 0))
                {
                    // Same centering and clamping as MyLeft, applied vertically with
                    // MainWindowTop, MainWindowHeight and MyHeight.
                    double TempTop = _InfrastructureClientService.MainWindowTop +
                                      _InfrastructureClientService.MainWindowHeight / 2 -
                                      MyHeight / 2;
                    if (TempTop < SystemParameters.VirtualScreenTop)
                    {
                        return SystemParameters.VirtualScreenTop;
                    }
                    if (TempTop + MyHeight >
                        SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                    {
                        return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight -
                               MyHeight;
                    }
                    return TempTop;
                }
                if ((double)Properties.Settings.Default[(_Name + "Top")] < SystemParameters.VirtualScreenTop)
                {
                    return SystemParameters.VirtualScreenTop;
                }

                if ((double)Properties.Settings.Default[(_Name + "Top")] + this.MyHeight >
                    SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                {
                    return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight -
                           this.MyHeight;
                }

                return (double)Properties.Settings.Default[(_Name + "Top")];
            }
            set { Properties.Settings.Default[(_Name + "Top")] = value; }
        }

        public double MyWidth
        {
            get
            {
                // Caps the width at the virtual screen width but sets no lower bound, so a stored
                // 2500 on a 1920-wide virtual screen reads as 1920.
                if ((double)Properties.Settings.Default[(_Name + "Width")] >
                    SystemParameters.VirtualScreenWidth)
                {
                    return SystemParameters.VirtualScreenWidth;
                }

                return (double)Properties.Settings.Default[(_Name + "Width")];
            }
            set { Properties.Settings.Default[(_Name + "Width")] = value; }
        }

        public double MyHeight
        {
            get
            {
                if ((double)Properties.Settings.Default[(_Name + "Height")] >
                    SystemParameters.VirtualScreenHeight)
                {
                    return SystemParameters.VirtualScreenHeight;
                }

                return (double)Properties.Settings.Default[(_Name + "Height")];
            }
            set { Properties.Settings.Default[(_Name + "Height")] = value; }
        }

        public WindowState MyState
        {
            // Save checks this value, so storing Minimized here stops the next Save from writing
            // any settings.
            get { return (WindowState)Properties.Settings.Default[(_Name + "State")]; }
            set { Properties.Settings.Default[(_Name + "State")] = value; }
        }
    }
}

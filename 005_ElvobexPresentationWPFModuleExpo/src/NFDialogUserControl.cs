/*
 * Keeps a dialog's position, size and window state in the application settings, under keys made of
 * a name prefix plus "Left", "Top", "Width", "Height" and "State". Left and Top are worked out on
 * each read. When the infrastructure service reports the main window's geometry, the dialog is
 * centred on the main window; otherwise the stored value is used. In both cases the result is
 * pulled back inside the virtual screen, using the clamped Width and Height. Setters change only
 * the in-memory settings, and Save writes them to disk.
 */
using Microsoft.Practices.ServiceLocation;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Module.ExportImport.Properties;
using Elvobex.Tools;
using System.Configuration;
using System.Windows;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.ExportImport
{
    public class NFDialogUserControl : UserControl, INFDialogUserControl
    {
        /// <summary>
        /// Resolved from the service locator in both constructors; the position getters check it
        /// for null and then fall back to the stored settings.
        /// </summary>
        private INFInfrastructureClientService _InfrastructureClientService;

        /// <summary>
        /// Prefix for every settings key; the parameterless constructor leaves it empty, so the
        /// keys are then just "Left", "Top" and so on, and the settings must define each key used
        /// or the indexer throws.
        /// </summary>
        private readonly string _Name = "";

        public double MyLeft
        {
            get
            {
                // Main-window geometry of all zeros is treated as unknown, so the stored position
                // is used instead.
                if (_InfrastructureClientService != null && (_InfrastructureClientService.MainWindowLeft != 0 || _InfrastructureClientService.MainWindowTop != 0 || _InfrastructureClientService.MainWindowWidth != 0 || _InfrastructureClientService.MainWindowHeight != 0))
                {
                    // Centres horizontally: a main window at Left 100 and Width 800, with a dialog
                    // 400 wide, gives 100 + 400 - 200 = 300.
                    var num = _InfrastructureClientService.MainWindowLeft + _InfrastructureClientService.MainWindowWidth / 2 - MyWidth / 2.0;
                    if (num < SystemParameters.VirtualScreenLeft)
                    {
                        return SystemParameters.VirtualScreenLeft;
                    }
                    // Keeps the right edge on screen: on a virtual screen from 0 to 1920, a left
                    // of 1700 with width 400 would end at 2100, so 1920 - 400 = 1520 is returned.
                    return (!(num + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)) ? num : ((double)(SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth) - MyWidth);
                }
                // The same clamping is applied to the stored value when no main-window geometry is
                // known.
                if ((double)Settings.Default[_Name + "Left"] < SystemParameters.VirtualScreenLeft)
                {
                    return SystemParameters.VirtualScreenLeft;
                }
                double result = (double)((SettingsBase)Settings.Default)[_Name + "Left"];
                return (result + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth) ? (SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth) : result;
            }
            set
            {
                ((SettingsBase)Settings.Default)[_Name + "Left"] = value;
            }
        }

        public double MyTop
        {
            get
            {
                if (_InfrastructureClientService != null && (_InfrastructureClientService.MainWindowLeft != 0 || _InfrastructureClientService.MainWindowTop != 0 || _InfrastructureClientService.MainWindowWidth != 0 || _InfrastructureClientService.MainWindowHeight != 0))
                {
                    // Same centring as MyLeft, using the main window's top and height and this
                    // dialog's clamped height.
                    var num = _InfrastructureClientService.MainWindowTop + _InfrastructureClientService.MainWindowHeight / 2 - MyHeight / 2.0;
                    if (num < SystemParameters.VirtualScreenTop)
                    {
                        return SystemParameters.VirtualScreenTop;
                    }
                    return (!(num + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)) ? num : ((double)(SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight) - MyHeight);
                }
                if ((double)Settings.Default[_Name + "Top"] < SystemParameters.VirtualScreenTop)
                {
                    return SystemParameters.VirtualScreenTop;
                }
                double result = (double)((SettingsBase)Settings.Default)[_Name + "Top"];
                return (result + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight) ? (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight) : result;
            }
            set
            {
                ((SettingsBase)Settings.Default)[_Name + "Top"] = value;
            }
        }

        public double MyWidth
        {
            get
            {
                // Only an upper bound is applied: a stored width wider than the virtual screen
                // comes back as the screen width, while the stored value itself stays unchanged.
                if ((double)Settings.Default[_Name + "Width"] > SystemParameters.VirtualScreenWidth)
                {
                    return SystemParameters.VirtualScreenWidth;
                }
                return (double)((SettingsBase)Settings.Default)[_Name + "Width"];
            }
            set
            {
                ((SettingsBase)Settings.Default)[_Name + "Width"] = value;
            }
        }

        public double MyHeight
        {
            get
            {
                if ((double)((SettingsBase)Settings.Default)[_Name + "Height"] > SystemParameters.VirtualScreenHeight)
                {
                    return SystemParameters.VirtualScreenHeight;
                }
                return (double)((SettingsBase)Settings.Default)[_Name + "Height"];
            }
            set
            {
                ((SettingsBase)Settings.Default)[_Name + "Height"] = value;
            }
        }

        public WindowState MyState
        {
            get
            {
                return (WindowState)Settings.Default[_Name + "State"];
            }
            set
            {
                ((SettingsBase)Settings.Default)[_Name + "State"] = value;
            }
        }

        public NFDialogUserControl()
        {
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        public NFDialogUserControl(string Name)
        {
            _Name = Name;
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }

        public void Save()
        {
            // A minimized state is never written to disk; values set in the meantime stay only in
            // memory until Save runs again while not minimized.
            if (MyState != WindowState.Minimized)
            {
                ((ApplicationSettingsBase)Settings.Default).Save();
            }
        }
    }
}

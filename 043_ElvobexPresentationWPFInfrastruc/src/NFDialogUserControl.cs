/*
 * Persists and restores a dialog's placement through the application Settings, with each key
 * formed from the name given to the constructor plus Left, Top, Width, Height or State. At
 * construction the infrastructure client service is fetched from the service locator. When that
 * service reports a main window rectangle with any nonzero member, the left and top getters centre
 * the dialog over that window; otherwise they return the stored values. Both paths clamp the
 * position so the dialog fits inside the virtual screen spanning all monitors, and width and
 * height are capped at that screen's size. Setters only write into Settings, and Save commits them
 * unless the stored state is minimized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure.Properties;
using Elvobex.Tools;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public class NFDialogUserControl : UserControl, INFDialogUserControl
    {
        #region Fields
        /// <summary>
        /// Resolved once per instance; the position getters read the main window's rectangle from
        /// it on every call.
        /// </summary>
        private INFInfrastructureClientService _InfrastructureClientService;
        /// <summary>
        /// Prefix for every settings key this control reads or writes, so dialogs with different
        /// names keep separate placements.
        /// </summary>
        private readonly String _Name = "";
        #endregion Fields



        #region Constructors
        public NFDialogUserControl()
        {
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }


        public NFDialogUserControl(String Name)
        {
            _Name = Name;
            _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
        }
        #endregion Constructors



        #region Events
        #endregion Events



        #region Event Handlers
        #endregion Event Handlers



        #region Methods

        /// <summary>
        /// Settings.Default.Save writes all pending settings, not just this dialog's. It is skipped
        /// while the stored state is Minimized, so nothing set since the last save is persisted
        /// then.
        /// </summary>
        public void Save()
        {
            if (MyState != WindowState.Minimized)
                Settings.Default.Save();
        }


        public Double MyLeft
        {
            get
            {
                if (_InfrastructureClientService != null)
                {
                    // All four values being zero is taken to mean no known main window, and the
                    // code falls through to the stored position.
                    if (_InfrastructureClientService.MainWindowLeft != 0 ||
                        _InfrastructureClientService.MainWindowTop != 0 ||
                        _InfrastructureClientService.MainWindowWidth != 0 ||
                        _InfrastructureClientService.MainWindowHeight != 0)
                    {
                        // Centres horizontally: a main window at left 100 with width 800 and a
                        // dialog width of 400 gives 100 + 400 - 200 = 300.
                        var result = _InfrastructureClientService.MainWindowLeft + (_InfrastructureClientService.MainWindowWidth / 2) - (MyWidth / 2);
                        // Clamped to the virtual screen, so a monitor at negative coordinates
                        // keeps its negative position.
                        if (result < SystemParameters.VirtualScreenLeft)
                            return SystemParameters.VirtualScreenLeft;
                        // Right-edge clamp: on a virtual screen from 0 to 1920, a result of 1700
                        // with width 400 would end at 2100, so 1920 - 400 = 1520 is returned
                        // instead.
                        if (result + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                            return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
                        return result;
                    }
                }

                // Stored-position path, with the same left and right clamping as the centred path
                // above.
                if ((Double)Settings.Default[_Name + "Left"] < SystemParameters.VirtualScreenLeft)
                    return SystemParameters.VirtualScreenLeft;
                if ((Double)Settings.Default[_Name + "Left"] + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
                    return SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth;
                return (Double)Settings.Default[_Name + "Left"];
            }
            set { Settings.Default[_Name + "Left"] = value; }
        }


        public Double MyTop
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
                        // Vertical counterpart of the centring in MyLeft, using the main window's
                        // top and height and this dialog's height.
                        var result = _InfrastructureClientService.MainWindowTop + (_InfrastructureClientService.MainWindowHeight / 2) - (MyHeight / 2);
                        if (result < SystemParameters.VirtualScreenTop)
                            return SystemParameters.VirtualScreenTop;
                        if (result + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                            return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
                        return result;
                    }
                }

                if ((Double)Settings.Default[_Name + "Top"] < SystemParameters.VirtualScreenTop)
                    return SystemParameters.VirtualScreenTop;
                if ((Double)Settings.Default[_Name + "Top"] + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
                    return SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight;
                return (Double)Settings.Default[_Name + "Top"];
            }
            set { Settings.Default[_Name + "Top"] = value; }
        }


        public Double MyWidth
        {
            get
            {
                // Only an upper bound is applied. Capping the width at the virtual screen width
                // lets MyLeft's right-edge clamp still land at or beyond the screen's left edge.
                if ((Double)Settings.Default[_Name + "Width"] > SystemParameters.VirtualScreenWidth)
                    return SystemParameters.VirtualScreenWidth;
                return (Double)Settings.Default[_Name + "Width"];
            }
            set { Settings.Default[_Name + "Width"] = value; }
        }


        public Double MyHeight
        {
            get
            {
                if ((Double)Settings.Default[_Name + "Height"] > SystemParameters.VirtualScreenHeight)
                    return SystemParameters.VirtualScreenHeight;
                return (Double)Settings.Default[_Name + "Height"];
            }
            set { Settings.Default[_Name + "Height"] = value; }
        }


        public WindowState MyState
        {
            // Cast straight from the stored object, so the setting must hold a WindowState; Save
            // reads this value to decide whether to persist.
            get { return (WindowState)Settings.Default[_Name + "State"]; }
            set { Settings.Default[_Name + "State"] = value; }
        }
        #endregion Methods



        #region Properties
        #endregion Properties
    }
}

/*
 * Keeps a dialog's placement (left, top, width, height, window state) in the application settings
 * under keys built from the control's name plus a suffix, and returns positions clamped to the
 * virtual screen. The left and top getters centre the dialog over the main window whenever the
 * infrastructure service reports any non-zero main window bound, and otherwise fall back to the
 * stored values. Setters change only the in-memory settings. Save writes them out, but skips
 * writing while the stored state is Minimized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Module.Services
{
  /// <remarks>
  /// Stores the position, width, height and state of the user control in the settings,
  /// individually per name of the derrived control.
  /// </remarks>
  public class NFDialogUserControl : UserControl, INFDialogUserControl
  {
    /// <summary>
    /// Prefix for every settings key; with the parameterless constructor it stays empty, so the
    /// keys are then just "Left", "Top", "Width", "Height" and "State".
    /// </summary>
    private readonly string _Name = "";

    private readonly INFInfrastructureClientService _InfrastructureClientService;

    public NFDialogUserControl()
    {
      // Resolved from the global service locator, so the locator must be set up before any
      // instance is created.
      _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
    }

    /// <summary>
    /// Derived controls pass their own name here so each gets its own group of settings entries.
    /// </summary>
    public NFDialogUserControl(string Name)
    {
      _Name = Name;
      _InfrastructureClientService = ServiceLocator.Current.GetInstance<INFInfrastructureClientService>();
    }

    public void Save()
    {
      // The check reads the stored state, not the live one, so once MyState has been set to
      // Minimized no pending setting is written by this method.
      if (MyState != WindowState.Minimized)
      {
        Properties.Settings.Default.Save();
      }
    }

    #region INFDialogUserControl Members

    public Double MyLeft
    {
      get
      {
        if (_InfrastructureClientService != null)
        {
          // A main window whose four bounds are all zero counts as unknown, and the stored Left is
          // used instead.
          if (_InfrastructureClientService.MainWindowLeft != 0 || _InfrastructureClientService.MainWindowTop != 0 ||
              _InfrastructureClientService.MainWindowWidth != 0 || _InfrastructureClientService.MainWindowHeight != 0)
          {
            // Centres horizontally: for example, main window left 100, width 800 and dialog width
            // 400 give 100 + 400 - 200 = 300.
            Double Val = _InfrastructureClientService.MainWindowLeft +
                           (_InfrastructureClientService.MainWindowWidth / 2) - (MyWidth / 2.0);

            if (Val < SystemParameters.VirtualScreenLeft) return SystemParameters.VirtualScreenLeft;
            // Past the right edge, the dialog is shifted so its right side meets the edge of the
            // virtual screen; because MyWidth is capped at the screen width, the result never
            // falls left of the virtual screen's left edge.
            if (Val + MyWidth > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
              return (SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth);

            return Val;
          }
        }

        // The settings entry must hold a Double or the cast throws; it is read again for each
        // check rather than cached.
        if ((Double)Properties.Settings.Default[_Name + "Left"] < SystemParameters.VirtualScreenLeft)
          return SystemParameters.VirtualScreenLeft;

        if ((Double)Properties.Settings.Default[_Name + "Left"] + MyWidth >
            SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
          return (SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - MyWidth);

        return (Double)Properties.Settings.Default[_Name + "Left"];
      }
      set
      {
        // Stored as given; clamping happens only on read, and while main window bounds are known
        // the getter ignores this value.
        Properties.Settings.Default[_Name + "Left"] = value;
      }
    }

    public Double MyTop
    {
      get
      {
        if (_InfrastructureClientService != null)
        {
          if (_InfrastructureClientService.MainWindowLeft != 0 || _InfrastructureClientService.MainWindowTop != 0 ||
              _InfrastructureClientService.MainWindowWidth != 0 || _InfrastructureClientService.MainWindowHeight != 0)
          {
            // Same centring as MyLeft, on the vertical axis, using the main window's top and
            // height.
            Double Val = _InfrastructureClientService.MainWindowTop +
                             (_InfrastructureClientService.MainWindowHeight / 2) - (MyHeight / 2.0);

            if (Val < SystemParameters.VirtualScreenTop) return SystemParameters.VirtualScreenTop;
            if (Val + MyHeight > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
              return (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight);

            return Val;
          }
        }

        if ((Double)Properties.Settings.Default[_Name + "Top"] < SystemParameters.VirtualScreenTop)
          return SystemParameters.VirtualScreenTop;

        if ((Double)Properties.Settings.Default[_Name + "Top"] + MyHeight >
            SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
          return (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - MyHeight);

        return (Double)Properties.Settings.Default[_Name + "Top"];
      }
      set
      {
        Properties.Settings.Default[_Name + "Top"] = value;
      }
    }

    public Double MyWidth
    {
      get
      {
        // Capped at the virtual screen width, which gives the edge clamps in MyLeft room for the
        // whole dialog.
        if ((Double)Properties.Settings.Default[_Name + "Width"] > SystemParameters.VirtualScreenWidth)
          return SystemParameters.VirtualScreenWidth;

        return (Double)Properties.Settings.Default[_Name + "Width"];
      }
      set
      {
        Properties.Settings.Default[_Name + "Width"] = value;
      }
    }

    public Double MyHeight
    {
      get
      {
        // Capped at the virtual screen height, which gives the edge clamps in MyTop room for the
        // whole dialog.
        if ((Double)Properties.Settings.Default[_Name + "Height"] > SystemParameters.VirtualScreenHeight)
          return SystemParameters.VirtualScreenHeight;

        return (Double)Properties.Settings.Default[_Name + "Height"];
      }
      set
      {
        Properties.Settings.Default[_Name + "Height"] = value;
      }
    }

    public WindowState MyState
    {
      get
      {
        // Unboxes directly, so the settings entry must hold a WindowState value.
        return (WindowState)Properties.Settings.Default[_Name + "State"];
      }
      set
      {
        Properties.Settings.Default[_Name + "State"] = value;
      }
    }

    #endregion
  }
}

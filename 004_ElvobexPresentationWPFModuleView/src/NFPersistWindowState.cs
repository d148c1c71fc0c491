using System.Linq;
using System.Windows;
using Elvobex.Presentation.WPF.Module.Viewer.Properties;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Module.Viewer
{
  /// <summary>
  /// Window state persistence.
  /// Stores window state in the user settings.
  /// </summary>
  public class NFPersistWindowState
  {
    private readonly Window _window;
    private readonly string _windowName;

    /// <summary>
    /// WindowName is the prefix for the settings keys Top, Left, Height, Width and StateString, so
    /// the user settings must define all five for each name used.
    /// </summary>
    public NFPersistWindowState(Window Window, string WindowName)
    {
      _window = Window;
      _windowName = WindowName;
    }

    #region Load

    /// <summary>
    /// Restore window state and ensure visible on screen.
    /// </summary>
    /// <remarks>
    /// Set NoMaximizing to true if the window should not be maximized under
    /// any circumstances.
    ///
    /// Maximized windows cannot be directly manipulated due to a bug in the
    /// WPF framework, that is why LoadFitMove first sets the window in
    /// normal size and position, then manipulates it, and finally maximizes
    /// it immediately if the window was saved maximized.
    /// </remarks>
    public void LoadFitMove(bool NoMaximizing = false)
    {
      // Load may return early through Reset. Fitting and moving then run on whatever size and
      // position the window already has.
      Load(NoMaximizing);
      SizeToFit();
      MoveIntoView();
    }

    /// <summary>
    /// Make sure that window size is not bigger than virtual screen size.
    /// </summary>
    /// <returns>Nothing</returns>
    public void SizeToFit()
    {
      if (_window.Height > SystemParameters.VirtualScreenHeight)
      {
        // Top and Left snap to 0, not to the virtual screen origin. MoveIntoView then pulls the
        // window back in if 0 lies outside it.
        _window.Top = 0;
        _window.Height = SystemParameters.VirtualScreenHeight;
      }

      if (_window.Width > SystemParameters.VirtualScreenWidth)
      {
        _window.Left = 0;
        _window.Width = SystemParameters.VirtualScreenWidth;
      }
    }

    public void MaximizeBySizing()
    {
      // Only the size changes. Top and Left stay where they are.
      _window.Height = SystemParameters.VirtualScreenHeight;
      _window.Width = SystemParameters.VirtualScreenWidth;
    }

    /// <summary>
    /// Move window into view, i.e. resize the window to fit on the screen and
    /// move it back on the visible part of the screen if its outside of the
    /// visible part.
    /// </summary>
    /// <returns>Nothing</returns>
    public void MoveIntoView()
    {
      // Screen size check
      if (_window.Height > SystemParameters.VirtualScreenHeight)
      {
        _window.Height = SystemParameters.VirtualScreenHeight;
      }

      if (_window.Width > SystemParameters.VirtualScreenWidth)
      {
        _window.Width = SystemParameters.VirtualScreenWidth;
      }

      // Vertical position check
      if (_window.Top < SystemParameters.VirtualScreenTop)
      {
        // Size is clamped first, so the bottom and right adjustments below cannot push Top or Left
        // before the origin. Example: screen top 0 and height 1080, window Top 900 and Height 400
        // give Top 680.
        _window.Top = SystemParameters.VirtualScreenTop;
      }
      else if ((_window.Top + _window.Height) >
               (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight))
      {
        _window.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - _window.Height;
      }

      // Horizontal position check
      if (_window.Left < SystemParameters.VirtualScreenLeft)
      {
        _window.Left = SystemParameters.VirtualScreenLeft;
      }
      else if ((_window.Left + _window.Width) >
               (SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth))
      {
        _window.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - _window.Width;
      }
    }

    public void FillScreen()
    {
      // Set Normal first. Position and size assigned to a maximized window do not take effect.
      _window.WindowState = WindowState.Normal;

      // WorkArea is the primary monitor minus the taskbar, not the whole virtual screen.
      _window.Top = SystemParameters.WorkArea.Top;
      _window.Height = SystemParameters.WorkArea.Height;
      _window.Left = SystemParameters.WorkArea.Left;
      _window.Width = SystemParameters.WorkArea.Width;      
    }


    /// <summary>
    /// Restore, i.e. load, the window location and size from the settings.
    ///
    /// Maximized Windows cannot be directly manipulated (due to a WPF framework issue),
    /// that is why LoadFitMove first sets the Window into Normal size and position,
    /// then manipulates it and finally maximizes it.
    /// </summary>
    public void Load(bool NoMaximizing = false)
    {
      // if nothing is stored yet reset may be needed
      if (Settings.Default[_windowName + "StateString"].ToString() == "Normal" &&
        (double)Settings.Default[_windowName + "Top"] < 0.1 &&
        (double)Settings.Default[_windowName + "Left"] < 0.1 &&
        (double)Settings.Default[_windowName + "Height"] < 0.1 &&
        (double)Settings.Default[_windowName + "Width"] < 0.1)
      {
        // A Normal state with all four values near zero is taken as never saved. Reset keeps the
        // current size within the screen and stores it.
        Reset();
        return;
      }

      // The casts require these settings to be typed double.
      _window.Top = (double)Settings.Default[_windowName + "Top"];
      _window.Left = (double)Settings.Default[_windowName + "Left"];
      _window.Height = (double)Settings.Default[_windowName + "Height"];
      _window.Width = (double)Settings.Default[_windowName + "Width"];

      string state = Settings.Default[_windowName + "StateString"].ToString();

      switch (state)
      {
        case "Maximized":
          if (NoMaximizing)
          {
            // this may be required for confirmation dialogs
            _window.WindowState = WindowState.Normal;
            _window.Refresh(); // without, the next two lines don't work
            // Maximized saves store the work area, so this shows a normal window inset by 1 on
            // each side. Example: work area 1920x1040 at 0,0 gives Top 1, Left 1, Width 1918,
            // Height 1038.
            _window.Top = (double)Settings.Default[_windowName + "Top"] + 1;
            _window.Left = (double)Settings.Default[_windowName + "Left"] + 1;
            _window.Height = (double)Settings.Default[_windowName + "Height"] - 2;
            _window.Width = (double)Settings.Default[_windowName + "Width"] - 2;
            _window.Refresh();
          }
          else
          {
            // first move back into normal screen copy
            _window.WindowState = WindowState.Normal;
            // then maximize
            _window.WindowState = WindowState.Maximized;
          }
          break;

        // Any other stored state string leaves WindowState unchanged.
        case "Normal":
          _window.WindowState = WindowState.Normal;
          break;
      }
    }

    #endregion

    #region Save

    /// <summary>
    /// Save window state and persist it in the user settings.
    /// </summary>
    /// <returns>Nothing</returns>
    /// <remarks>
    /// If the window is minimized, we don't want to save the state.
    /// </remarks>
    public void Save()
    {
      // If the window is minimized, we don't want to save the window state
      if (_window.WindowState != WindowState.Minimized)
      {
        Settings.Default[_windowName + "Top"] = _window.Top;
        Settings.Default[_windowName + "Left"] = _window.Left;
        Settings.Default[_windowName + "Height"] = _window.Height;
        Settings.Default[_windowName + "Width"] = _window.Width;

        switch (_window.WindowState)
        {
          case WindowState.Normal:
            Settings.Default[_windowName + "StateString"] = "Normal";
            break;

          case WindowState.Maximized: // Only good when fitted to normal size screen
            Settings.Default[_windowName + "StateString"] = "Maximized";

            // if window was closed while maximized it will have a wrong memory for
            // the "normal" state so we fix that here by storing the whole screen:

            Settings.Default[_windowName + "Top"] = SystemParameters.WorkArea.Top;
            Settings.Default[_windowName + "Left"] = SystemParameters.WorkArea.Left;
            Settings.Default[_windowName + "Height"] = SystemParameters.WorkArea.Height;
            Settings.Default[_windowName + "Width"] = SystemParameters.WorkArea.Width;

            break;
        }

        Settings.Default.Save();
      }
    }

    #endregion


    #region Reset

    /// <summary>
    /// Set window on visible part of screen and save this state.
    /// </summary>
    /// <returns>Nothing</returns>
    public void Reset()
    {
      SizeToFit();
      // Saving here means later loads no longer see the all-zero defaults.
      Save();
    }
    #endregion

  }
}

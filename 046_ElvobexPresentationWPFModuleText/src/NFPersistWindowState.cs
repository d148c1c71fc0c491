/*
 * Stores and restores a window's position, size and normal-or-maximized state in the user
 * settings. Keys are formed by appending Top, Left, Height, Width and StateString to a window name
 * given at construction. Load reads those keys and falls back to Reset when nothing usable was
 * stored; Reset fills the work area and saves that layout at once. Save writes the keys back
 * unless the window is minimized. LoadFitMove chains Load, SizeToFit and MoveIntoView, so a layout
 * saved on a larger or different screen arrangement is shrunk and shifted onto the current virtual
 * screen.
 */
using System.Windows;
using Elvobex.Presentation.WPF.Module.TextEditor.Properties;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    public class NFPersistWindowState
    {
        private readonly Window _window;
        /// <summary>
        /// The settings class must declare a property for each suffix, for example
        /// NFTextEditorWindowTop for the name "NFTextEditorWindow", or the settings indexer fails.
        /// </summary>
        private readonly string _windowName;

        public NFPersistWindowState(Window Window, string WindowName)
        {
            _window = Window;
            _windowName = WindowName;
        }

        public void LoadFitMove()
        {
            Load();
            SizeToFit();
            MoveIntoView();
        }

        /// <summary>
        /// Only shrinks. An edge is pinned to 0 only on an axis whose size exceeds the virtual
        /// screen; a window that already fits is neither moved nor resized.
        /// </summary>
        public void SizeToFit()
        {
            if (_window.Height > SystemParameters.VirtualScreenHeight)
            {
                _window.Top = 0;
                _window.Height = SystemParameters.VirtualScreenHeight;
            }

            if (_window.Width > SystemParameters.VirtualScreenWidth)
            {
                _window.Left = 0;
                _window.Width = SystemParameters.VirtualScreenWidth;
            }
        }

        public void MoveIntoView()
        {
            // Re-clamps the size first so the shifts below can always fit. Example: with virtual
            // top 0 and height 1080, a window at Top 900 with Height 400 ends at 1300, so Top
            // becomes 1080 - 400 = 680.
            if (_window.Height > SystemParameters.VirtualScreenHeight)
                _window.Height = SystemParameters.VirtualScreenHeight;
            if (_window.Width > SystemParameters.VirtualScreenWidth)
                _window.Width = SystemParameters.VirtualScreenWidth;

            if (_window.Top < SystemParameters.VirtualScreenTop)
                _window.Top = SystemParameters.VirtualScreenTop;
            else if (_window.Top + _window.Height > SystemParameters.VirtualScreenTop +
                     SystemParameters.VirtualScreenHeight)
                _window.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - _window.Height;

            // The same rule applies horizontally: a window left of the virtual screen is moved to
            // its left edge, and one running past the right edge is moved back by the overflow.
            if (_window.Left < SystemParameters.VirtualScreenLeft)
                _window.Left = SystemParameters.VirtualScreenLeft;
            else if (_window.Left + _window.Width > SystemParameters.VirtualScreenLeft +
                     SystemParameters.VirtualScreenWidth)
                _window.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth -
                               _window.Width;
        }

        /// <summary>
        /// WorkArea is the primary screen's area without the taskbar. The state is set to Normal
        /// first so the bounds below apply to a restored window rather than a maximized one.
        /// </summary>
        public void FillScreen()
        {
            _window.WindowState = WindowState.Normal;
            _window.Top = SystemParameters.WorkArea.Top;
            _window.Height = SystemParameters.WorkArea.Height;
            _window.Left = SystemParameters.WorkArea.Left;
            _window.Width = SystemParameters.WorkArea.Width;
        }

        public void Load()
        {
            var settings = Settings.Default;

            // These checks match the defaults in Settings (0 for each number, "Normal" for the
            // state), so a window that has never been saved is sent to Reset instead of being
            // given a size of zero.
            if (settings[_windowName + "StateString"].ToString() == "Normal"
                && (double)settings[_windowName + "Top"] < 0.1
                && (double)settings[_windowName + "Left"] < 0.1
                && (double)settings[_windowName + "Height"] < 0.1
                && (double)settings[_windowName + "Width"] < 0.1
                )
                Reset();
            else
            {
                _window.Top = (double)settings[_windowName + "Top"];
                _window.Left = (double)settings[_windowName + "Left"];
                _window.Height = (double)settings[_windowName + "Height"];
                _window.Width = (double)settings[_windowName + "Width"];

                // A stored state other than these two leaves WindowState as it was.
                switch (settings[_windowName + "StateString"].ToString())
                {
                    case "Normal":
                        _window.WindowState = WindowState.Normal;
                        break;
                    case "Maximized":
                        // The restored bounds are assigned above and the window is set to Normal
                        // before Maximized, so those bounds are in place when the window is
                        // maximized.
                        _window.WindowState = WindowState.Normal;
                        _window.WindowState = WindowState.Maximized;
                        break;
                }
            }
        }

        public void Save()
        {
            var settings = Settings.Default;
            // A minimized window's bounds are not stored, so the last normal or maximized values
            // stay in the settings.
            if (_window.WindowState != WindowState.Minimized)
            {
                settings[_windowName + "Top"] = _window.Top;
                settings[_windowName + "Left"] = _window.Left;
                settings[_windowName + "Height"] = _window.Height;
                settings[_windowName + "Width"] = _window.Width;

                switch (_window.WindowState)
                {
                    case WindowState.Normal:
                        settings[_windowName + "StateString"] = "Normal";
                        break;
                    case WindowState.Maximized:
                        settings[_windowName + "StateString"] = "Maximized";
                        break;
                }

                // Persists the user-scoped values. Without this call the changes last only for the
                // running session.
                settings.Save();
            }
        }

        /// <summary>
        /// Called by Load when no usable layout exists; it both applies the full work area and
        /// stores it.
        /// </summary>
        public void Reset()
        {
            FillScreen();
            Save();
        }

    }

}

/*
 * Restores, clamps and stores one WPF window's position, size and state in the user settings,
 * under keys made from the lowercased window name plus Top, Left, Height, Width and StateString.
 * LoadFitMove reads the stored values onto the window, shrinks it to the primary screen, then
 * shifts it back into view. Save writes the values back, and Reset overwrites them with zeros and
 * Normal. The stored entries must exist and hold doubles and a WindowState name, because Load
 * casts and parses them directly.
 */
using System;
using System.Windows;
using Elvobex.Presentation.WPF.Shell.Properties;

namespace Elvobex.Presentation.WPF.Shell {
    public class NFPersistWindowState
    {
        private readonly Window _window;
        private readonly string _windowName;

        public NFPersistWindowState(Window Window, string WindowName) {
            _window = Window;
            _windowName = WindowName;
        }

        /// <summary>
        /// Fitting comes before moving because MoveIntoView uses the Height and Width that
        /// SizeToFit may have just reduced.
        /// </summary>
        public void LoadFitMove() {
            Load();

            SizeToFit();
            MoveIntoView();
        }

        public void SizeToFit()
        {
            // Only the primary screen is checked; a rendered size larger than the screen is cut to
            // the screen size less 10.
            if (_window.ActualHeight > SystemParameters.PrimaryScreenHeight) _window.Height = SystemParameters.PrimaryScreenHeight - 10;
            if (_window.ActualWidth > SystemParameters.PrimaryScreenWidth) _window
                .Width = SystemParameters.PrimaryScreenWidth - 10;
        }

        public void MoveIntoView()
        {
            // Shifts the window up by its overflow less 5. With screen height 1000, Top 800 and
            // Height 400, Top becomes 800 - 195 = 605. The clamp to zero runs afterwards, so a
            // window taller than the screen still keeps its top edge visible.
            if (_window.Top + _window.Height > SystemParameters.PrimaryScreenHeight) _window.Top = _window.Top - (_window.Top + _window.Height - 5 - SystemParameters.PrimaryScreenHeight);
            if (_window.Top < 0) _window.Top = 0;
            if (_window.Left + _window.Width > SystemParameters.PrimaryScreenWidth) _window.Left = _window.Left - (_window.Left + _window.Width - 5 - SystemParameters.PrimaryScreenWidth);
            if (_window.Left < 0) _window.Left = 0;
        }

        public void FillScreen()
        {
            _window.Top = 0;
            _window.Left = 0;
            _window.Height = SystemParameters.PrimaryScreenHeight - 10;
            _window.Width = SystemParameters.PrimaryScreenWidth - 10;
        }

        private void Load()
        {
            string baseName = _windowName.ToLower();
            _window.Top = (double)Settings.Default[baseName + "Top"];
            _window.Left = (double)Settings.Default[baseName + "Left"];
            _window.Height = (double)Settings.Default[baseName + "Height"];
            _window.Width = (double)Settings.Default[baseName + "Width"];
            _window.WindowState = (WindowState)Enum.Parse(typeof(WindowState), (string)Settings.Default[baseName + "StateString"]);
        }

        public void Save()
        {
            var windowName = _windowName.ToLower();
            // While the window is maximized, the stored bounds are left unchanged so the last
            // normal placement survives; the state is still written.
            if (_window.WindowState != WindowState.Maximized)
            {
                Settings.Default[windowName + "Top"] = _window.Top;
                Settings.Default[windowName + "Left"] = _window.Left;
                Settings.Default[windowName + "Height"] = _window.Height;
                Settings.Default[windowName + "Width"] = _window.Width;
            }
            Settings.Default[windowName + "StateString"] = _window.WindowState.ToString();
            Settings.Default.Save();

        }

        public void Reset()
        {
            string baseName = _windowName.ToLower();
            Settings.Default[baseName + "Top"] = default(double);
            Settings.Default[baseName + "Left"] = default(double);
            Settings.Default[baseName + "Height"] = default(double);
            Settings.Default[baseName + "Width"] = default(double);
            Settings.Default[baseName + "StateString"] = WindowState.Normal.ToString();
            Settings.Default.Save();
        }
    }
}

/*
 * Stores and restores a WPF window's position, size and normal or maximized state in the
 * application settings, under keys built from the window name plus Top, Left, Height, Width and
 * StateString. Load reads those values back, and falls back to Reset when nothing usable was
 * saved. Reset fills the work area and immediately writes that layout back. SizeToFit and
 * MoveIntoView then clamp the result against the virtual screen, which spans all monitors, and
 * LoadFitMove runs the three in that order.
 */
using System;
using System.Windows;

namespace Elvobex.Presentation.WPF.Module.Relations {
    public class NFPersistWindowState {
        private readonly Window _window;
        /// <summary>
        /// Prefix for every settings key, so each window using this class needs its own five
        /// matching entries defined in the settings.
        /// </summary>
        private readonly String _windowName;

        public NFPersistWindowState(Window Window, String WindowName) {
            this._window = Window;
            this._windowName = WindowName;
        }

        /// <summary>
        /// Order matters here: the restored values are applied first, then sizes are clamped, and
        /// only then are positions corrected, so the edge checks use the already reduced height and
        /// width.
        /// </summary>
        public void LoadFitMove() {
            this.Load();
            this.SizeToFit();
            this.MoveIntoView();
        }

        /// <summary>
        /// Only oversized dimensions change; a window that fits keeps its restored position even if
        /// it lies off screen, which MoveIntoView handles.
        /// </summary>
        public void SizeToFit() {
            //fit to screen but maintain window top  left
            if (this._window.Height > SystemParameters.VirtualScreenHeight) {
                this._window.Top = 0;
                this._window.Height = SystemParameters.VirtualScreenHeight;
            }
            if (this._window.Width > SystemParameters.VirtualScreenWidth) {
                this._window.Left = 0;
                this._window.Width = SystemParameters.VirtualScreenWidth;
            }
        }

        public void MoveIntoView() {
            //fit and move
            if (this._window.Height > SystemParameters.VirtualScreenHeight) {
                this._window.Height = SystemParameters.VirtualScreenHeight;
            }
            if (this._window.Width > SystemParameters.VirtualScreenWidth) {
                this._window.Width = SystemParameters.VirtualScreenWidth;
            }
            // A window with Top 900 and Height 400 on a virtual screen with top 0 and height 1080
            // overruns the bottom (900 + 400 = 1300 > 1080), so Top becomes 1080 - 400 = 680;
            // because the height was clamped just above, this never pushes the window past the top
            // edge.
            if (this._window.Top < SystemParameters.VirtualScreenTop) {
                this._window.Top = SystemParameters.VirtualScreenTop;
            } else if ((this._window.Top + this._window.Height) >
                          (SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)) {
                this._window.Top = SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight - this._window.Height;
            }
            if (this._window.Left < SystemParameters.VirtualScreenLeft) {
                this._window.Left = SystemParameters.VirtualScreenLeft;
            } else if ((this._window.Left + this._window.Width) >
                         (SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)) {
                this._window.Left = SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth - this._window.Width;
            }
        }

        /// <summary>
        /// Uses the primary display's work area, which excludes the taskbar; the state is set to
        /// Normal first so the window is shown at these bounds rather than staying maximized.
        /// </summary>
        public void FillScreen() {
            //fill and overfill the visible screen, no explicit resizing by maxwindow buton possible
            this._window.WindowState = WindowState.Normal;
            this._window.Top = SystemParameters.WorkArea.Top;
            this._window.Height = SystemParameters.WorkArea.Height;
            this._window.Left = SystemParameters.WorkArea.Left;
            this._window.Width = SystemParameters.WorkArea.Width;
        }


        public void Load() {
            // All five keys must exist in the settings, with Double values for the numeric ones,
            // or the indexer or the casts throw. A Normal state with every bound below 0.1, such
            // as values still at zero, counts as nothing saved yet, and Reset supplies a full work
            // area layout instead of a 0 by 0 window at the origin.
            if (Properties.Settings.Default[this._windowName + "StateString"].ToString() == "Normal" &&
                (Double)Properties.Settings.Default[this._windowName + "Top"] < 0.1 &&
                (Double)Properties.Settings.Default[this._windowName + "Left"] < 0.1 &&
                (Double)Properties.Settings.Default[this._windowName + "Height"] < 0.1 &&
                (Double)Properties.Settings.Default[this._windowName + "Width"] < 0.1) {

                this.Reset();
            } else {
                this._window.Top = (Double)Properties.Settings.Default[this._windowName + "Top"];
                this._window.Left = (Double)Properties.Settings.Default[this._windowName + "Left"];
                this._window.Height = (Double)Properties.Settings.Default[this._windowName + "Height"];
                this._window.Width = (Double)Properties.Settings.Default[this._windowName + "Width"];

                // An unrecognised state string leaves WindowState untouched, so only the bounds
                // applied above take effect.
                switch (Properties.Settings.Default[this._windowName + "StateString"].ToString()) {
                    case "Maximized":
                        this._window.WindowState = WindowState.Normal;      //Necessary
                        this._window.WindowState = WindowState.Maximized;
                        break;
                    case "Normal":
                        this._window.WindowState = WindowState.Normal;
                        break;
                }
            }
        }

        public void Save() {
            // Minimized windows are skipped so their bounds and state never overwrite the last
            // visible layout; because of this check only Normal and Maximized reach the switch.
            if (this._window.WindowState != WindowState.Minimized) {
                Properties.Settings.Default[this._windowName + "Top"] = this._window.Top;
                Properties.Settings.Default[this._windowName + "Left"] = this._window.Left;
                Properties.Settings.Default[this._windowName + "Height"] = this._window.Height;
                Properties.Settings.Default[this._windowName + "Width"] = this._window.Width;

                switch (this._window.WindowState) {
                    case WindowState.Normal:
                        Properties.Settings.Default[this._windowName + "StateString"] = "Normal";
                        break;
                    case WindowState.Maximized:
                        Properties.Settings.Default[this._windowName + "StateString"] = "Maximized";
                        break;
                }
                // Persists immediately, so every Save also writes the user settings file.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Called from Load when nothing is stored, Reset both applies and persists the default, so
        /// the next Load restores the work area layout directly.
        /// </summary>
        public void Reset() {
            this.FillScreen();
            this.Save();
        }
    }
}

using System;
using System.Windows;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Modifies the RadWindows that are attached while the shell runs: each gets the main window as its owner, so it
    /// stays above the shell and closes with it.
    /// </summary>
    public static class NfModifierHelper
    {
        public static void RadWindow_AttachedPropertyChanged(object sender, EventArgs e)
        {
            var window = sender as Window;
            var main = Application.Current?.MainWindow;
            if (window != null && main != null && window != main && window.Owner == null)
                window.Owner = main;
        }
    }
}

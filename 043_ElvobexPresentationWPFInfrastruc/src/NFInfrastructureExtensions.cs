// Extension methods that 043's files call
// (NFWindowWrapper: Window.HideMinimizeAndMaximizeButtons; NFProjectStructureViewModel: string.IsNotNullOrWhiteSpace).
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    public static class NFInfrastructureExtensions
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>Takes the minimize and maximize buttons off the window's title bar; needs the window's handle.</summary>
        public static void HideMinimizeAndMaximizeButtons(this Window Window)
        {
            IntPtr Handle = new WindowInteropHelper(Window).Handle;
            if (Handle == IntPtr.Zero)
                return;
            SetWindowLong(Handle, GWL_STYLE, GetWindowLong(Handle, GWL_STYLE) & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX);
        }

        public static bool IsNotNullOrWhiteSpace(this string Value)
        {
            return !string.IsNullOrWhiteSpace(Value);
        }
    }
}

using System.Threading;
using System.Windows;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Puts a text on the clipboard from a thread of its own (the clipboard wants an STA thread, and the error
    /// handlers run on any thread).
    /// </summary>
    public static class CopyTextToClipboardThread
    {
        public static string ClipBoardText
        {
            set
            {
                var thread = new Thread(() => Clipboard.SetText(value ?? ""));
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                thread.Join();
            }
        }
    }
}

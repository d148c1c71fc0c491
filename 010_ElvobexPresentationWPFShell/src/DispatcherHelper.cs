using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Shell
{
    public static class DispatcherHelper
    {
        /// <summary>
        /// Runs the dispatcher's pending work down to background priority before returning.
        /// </summary>
        public static void DoEvents()
        {
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);
        }
    }
}

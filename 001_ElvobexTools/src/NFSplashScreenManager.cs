/*
 * Runs a splash screen on its own STA thread with its own dispatcher loop, and returns the view
 * model as the caller's handle. The new thread stores its dispatcher in the view model and signals
 * the caller. It then queues creation of the window bound to that view model. The caller changes
 * text through the handle, and Dispose ends the thread's loop.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Elvobex.Tools
{
    public class NFSplashScreenManager
    {
        static readonly object LockObject = new object();
        /// <summary>
        /// Erstellt den SplashScreen
        /// </summary>
        /// <param name="Text">Der anzuzeigende Text im SplashScreen</param>
        public static INFSplashScreen CreateSplashScreen(string Text, bool ShowNF7Splash = true)
        {
            NFSplashScreenWindowViewModel ViewModel;
            AutoResetEvent ResetEvent;

            // Serializes concurrent calls, so each caller waits only for its own thread to publish
            // its dispatcher.
            lock (LockObject)
            {
                ViewModel = new NFSplashScreenWindowViewModel()
                {
                    ShowNF7Splash = ShowNF7Splash
                };
                // Create a new thread for the splash screen.
                ResetEvent = new AutoResetEvent(false);
                var thread = new Thread(
                    () =>
                    {
                        ViewModel.Dispatcher = Dispatcher.CurrentDispatcher;
                        ResetEvent.Set();
                        Dispatcher.CurrentDispatcher.BeginInvoke(new Action(() =>
                        {
                            var win = new NFSplashScreenWindow();
                            win.DataContext = ViewModel;
                            ViewModel.Message = Text;
                            win.Show();
                        }));
                        Dispatcher.Run();
                    });
                // WPF windows need an STA thread.
                thread.SetApartmentState(ApartmentState.STA);
                // As a background thread it does not keep the process alive once the foreground
                // threads end.
                thread.IsBackground = true;
                thread.Start();
                // Waits until the dispatcher is stored, so the handle can marshal calls right
                // away. The window may not be shown yet, because its creation is only queued.
                ResetEvent.WaitOne();
                return ViewModel;
            }
        }
    }
}

using System;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Elvobex.Presentation.WPF.Shell
{
    public sealed class NFSplashScreenViewModel : Microsoft.Practices.Prism.ViewModel.NotificationObject, IDisposable
    {
        private object _LockObject = new object();
        private bool _Disposed = false;
        private string _MessageText;

        #region interface IDisposable

        /// <summary>
        /// A second call returns at once because the first sets the disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Disposes all external resources.
        /// </summary>
        /// <param name="disposing">The dispose indicator.</param>
        private void Dispose(bool disposing)
        {
            if (_Disposed) { return; }
            if (disposing)
            {
            }
            _Disposed = true;
        }

        #endregion


        #region Message text

        public string MessageText
        {
            // Synchronized locks the instance, so the get and set from different threads cannot
            // interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _MessageText; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // The change is raised only for a new value, so repeated messages do not refresh
                // bindings.
                if (value != _MessageText)
                {
                    _MessageText = value;
                    RaisePropertyChanged("MessageText");
                }
            }
        }

        #endregion

        #region ToString

        public override string ToString()
        {
            // The current method name, "ToString", is passed as the lookup name for the display
            // text.
            return Translations.DisplayText(this, MethodInfo.GetCurrentMethod().Name, true);
        }


        #endregion

    }
}

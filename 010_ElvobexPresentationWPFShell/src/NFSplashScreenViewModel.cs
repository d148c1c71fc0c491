/*
 * Holds the message a splash screen shows and raises a Prism property-change notification whenever
 * it changes. ToString supplies a localized display text. Disposal only marks the instance as
 * disposed.
 */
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
            // A repeated Dispose call returns here, so the flag is set only once.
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
            // Synchronized on an instance accessor locks the instance itself, so reads and writes
            // from different threads do not interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get { return _MessageText; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            set
            {
                // Setting the same text again raises no notification.
                if (value != _MessageText)
                {
                    _MessageText = value;
                    RaisePropertyChanged("MessageText");
                }
            }
        }

        #endregion

        #region ToString

        /// <summary>
        /// The localizer is resolved from the service locator on every call, not held, and the
        /// runtime type name picks the text set.
        /// </summary>
        public override string ToString()
        {
            // The current method name, "ToString", is the key of the display text in this class's
            // texts of the string localizer.
            return Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Elvobex.Tools.INFStringLocalizer>().GetString(GetType().Name, MethodInfo.GetCurrentMethod().Name);
        }


        #endregion

    }
}

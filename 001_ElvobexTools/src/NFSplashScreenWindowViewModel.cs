/*
 * Holds the splash screen's bindable state and serves as the handle returned to callers. Each
 * setter ignores an unchanged value and otherwise raises PropertyChanged, so the bound window
 * updates. Creating UI objects goes through the stored dispatcher of the splash thread. Dispose
 * shuts that dispatcher down.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace Elvobex.Tools
{
    class NFSplashScreenWindowViewModel : INFSplashScreen, INotifyPropertyChanged
    {
        private bool _ShowNF7Splash = true;
        public bool ShowNF7Splash
        {
            get
            {
                return _ShowNF7Splash;
            }
            set
            {
                if (value == _ShowNF7Splash) return;
                _ShowNF7Splash = value;
                OnPropertyChanged(nameof(ShowNF7Splash));
            }
        }

        private string _VersionText = "";
        private string _Message = "";
        public string Message
        {
            get
            {
                return _Message;
            }
            set
            {
                if (Message == value) return;
                _Message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public string VersionText
        {
            get
            {
                return _VersionText;
            }
            set
            {
                if (_VersionText == value) return;
                _VersionText = value;
                OnPropertyChanged(nameof(VersionText));
            }
        }

        private object _Content;
        public object Content
        {
            get
            {
                return _Content;
            }
            set
            {
                // The object operator compares references here, so assigning a distinct but equal
                // instance still raises the event.
                if (Content == value) return;
                _Content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        bool _Topmost = true;
        public bool Topmost
        {
            get
            {
                return _Topmost;
            }
            set
            {
                if (_Topmost == value) return;
                _Topmost = value;
                OnPropertyChanged(nameof(Topmost));
            }
        }

        public void SetContentObject(Type contentType)
        {
            // The instance is created on the splash thread, because UI elements must be made on
            // the thread that owns the window. Activator needs a public parameterless constructor,
            // and any exception it throws surfaces on that dispatcher, not in the caller.
            Dispatcher.BeginInvoke(new Action<Type>(input =>
            {
                Content = Activator.CreateInstance(input);
            }), contentType);

        }

        public Dispatcher Dispatcher { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied, so a handler removed between the check and the call cannot
            // cause a null invocation.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void Dispose()
        {
            if (Dispatcher != null)
            {
                // This makes Dispatcher.Run return, so the splash thread's method ends. Clearing
                // the reference makes a second Dispose do nothing.
                Dispatcher.InvokeShutdown();
                Dispatcher = null;
            }
        }
    }
}

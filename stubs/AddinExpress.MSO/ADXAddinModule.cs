// Stand-in for Add-in Express's add-in module: the host (Office) connects it to its application
// object, tells it of start-up and shut-down, and hands each ribbon click on to the button with
// the clicked control's Id. An exception in a handler goes to the module's OnError, as the
// add-in layer does; with no OnError handler it is thrown on to the host.
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace AddinExpress.MSO
{
    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXError_EventHandler(ADXErrorEventArgs e);
    public delegate void ADXKeyDown_EventHandler(object sender, ADXKeyDownEventArgs e);

    [Flags]
    public enum ADXOfficeHostApp
    {
        ohaExcel = 1,
        ohaWord = 2,
        ohaOutlook = 4,
        ohaPowerPoint = 8
    }

    public class ADXErrorEventArgs : EventArgs
    {
        public ADXErrorEventArgs(Exception error)
        {
            ADXError = error;
        }

        /// <summary>The add-in layer's error; InnerException is the handler's own.</summary>
        public Exception ADXError { get; }
    }

    public class ADXKeyDownEventArgs : EventArgs
    {
    }

    public class ADXAddinModule : Component
    {
        public static ADXAddinModule CurrentInstance { get; private set; }

        /// <summary>The host's application object, from OnConnection on.</summary>
        public object HostApplication { get; private set; }

        public bool HandleShortcuts { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }

        public event ADXEvents_EventHandler AddinInitialize;
        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXEvents_EventHandler AddinFinalize;
        public event ADXError_EventHandler OnError;
        public event ADXKeyDown_EventHandler OnKeyDown;
        public event EventHandler OnRegister;
        public event EventHandler OnUnregister;

        /// <summary>The container that holds the module's ribbon controls.</summary>
        public virtual IContainer GetContainer()
        {
            return null;
        }

        public virtual void UninstallControls()
        {
        }

        /// <summary>
        /// COM registration: lets Office load the module's ProgId at start (LoadBehavior 3) in
        /// each supported program.
        /// </summary>
        public static void ADXRegister(Type t)
        {
            Register(t, true);
        }

        public static void ADXUnregister(Type t)
        {
            Register(t, false);
        }

        private static void Register(Type t, bool register)
        {
            var module = (ADXAddinModule)Activator.CreateInstance(t);
            var progId = ((ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute))).Value;
            var root = module.RegisterForAllUsers ? Registry.LocalMachine : Registry.CurrentUser;
            foreach (ADXOfficeHostApp app in Enum.GetValues(typeof(ADXOfficeHostApp)))
            {
                if ((module.SupportedApps & app) == 0)
                    continue;
                var keyName = @"Software\Microsoft\Office\" + app.ToString().Substring(3) + @"\Addins\" + progId;
                if (register)
                    using (var key = root.CreateSubKey(keyName))
                        key.SetValue("LoadBehavior", 3);
                else
                    root.DeleteSubKeyTree(keyName, false);
            }
            (register ? module.OnRegister : module.OnUnregister)?.Invoke(module, EventArgs.Empty);
            module.Dispose();
        }

        // The calls the host makes (Office's add-in interface, IDTExtensibility2, and the ribbon's callback).

        public void OnConnection(object application)
        {
            HostApplication = application;
            CurrentInstance = this;
            Raise(() => AddinInitialize?.Invoke(this, EventArgs.Empty));
        }

        public void OnStartupComplete()
        {
            Raise(() => AddinStartupComplete?.Invoke(this, EventArgs.Empty));
        }

        public void OnBeginShutdown()
        {
            Raise(() => AddinBeginShutdown?.Invoke(this, EventArgs.Empty));
        }

        public void OnDisconnection()
        {
            Raise(() => AddinFinalize?.Invoke(this, EventArgs.Empty));
            if (CurrentInstance == this)
                CurrentInstance = null;
            HostApplication = null;
        }

        /// <summary>A ribbon control's onAction: the button whose Id the control carries handles it.</summary>
        public void OnRibbonAction(IRibbonControl control, bool pressed)
        {
            var button = GetContainer()?.Components.OfType<ADXRibbonButton>().FirstOrDefault(b => b.Id == control.Id);
            if (button != null)
                Raise(() => button.Click(control, pressed));
        }

        private void Raise(Action handler)
        {
            try
            {
                handler();
            }
            catch (Exception ex) when (OnError != null)
            {
                OnError(new ADXErrorEventArgs(new Exception(ex.Message, ex)));
            }
        }
    }
}

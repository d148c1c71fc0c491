using System;
using Elvobex.Presentation.WPF.Infrastructure;
using System.Windows;
using Telerik.Windows.Controls;
using System.Reflection;
using System.ComponentModel.Composition;

using Elvobex.Tools;
using Process = System.Diagnostics.Process;
using System.Windows.Controls;

namespace Elvobex.Presentation.WPF.Shell
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export("NFExceptionDialogView")]
    public partial class NFExceptionDialogView : NFDialogUserControl, INFConcreteDialogUserControl
    {
        public NFExceptionDialogView()
        {
            InitializeComponent();
            // Both handlers are attached in the constructor so that every load and unload of the
            // control, including reopening it, runs them.
            Loaded += NFDialogUserControl_Loaded;
            Unloaded += NFDialogUserControl_Unloaded;

            // Localizer has a private setter, so it is fixed for the life of the control once the
            // constructor runs.
            Localizer = Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<INFStringLocalizer>();
        }

        #region Injection Points

        /// <summary>
        /// MEF sets this private import after construction; the view model then lives only as the
        /// DataContext, and the getter returns null when DataContext holds another type.
        /// </summary>
        [Import]
        private NFExceptionDialogViewModel ViewModel
        {
            get { return DataContext as NFExceptionDialogViewModel; }
            set { DataContext = value; }
        }

        #endregion Injection Points

        #region Dialog Managing Properties

        /// <summary>
        /// Implement the interface property
        /// </summary>
        public INFStringLocalizer Localizer
        {
            get;
            private set;
        }

        /// <summary>
        /// Implement the interface property
        /// </summary>
        public Window ParentWindow
        {
            get;
            set;
        }

        /// <summary>
        /// Implement the interface property
        /// </summary>
        public string Title
        {
            get;
            set;
        }

        /// <summary>
        /// Implement the interface property
        /// </summary>
        public string HelpContext
        {
            get;
            set;
        }

        #endregion Dialog Managing Properties

        #region Event Handlers

        private void NFDialogUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // now we are exclusively and modal in this parent Window.
            IsEnabled = true;
        }

        private void NFDialogUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // all other parent window may be enabled
            if (ParentWindow != null)
            {
                // The owner of the dialog window is activated so that focus returns to the shell
                // after the dialog closes.
                Window shell = ParentWindow.Owner;

                if (shell != null)
                {
                    shell.Activate();
                }
            }
        }

        /// <summary>
        /// send an email with the exception report
        /// </summary>
        private void ButtonSendMail_Click(object sender, RoutedEventArgs e)
        {
            // this exception info will be sent
            var info = (string)DataContext;

            // This shell window has no menu with the send-info command: the mail manager opens a new
            // mail, already filled with the exception report, for the user to address and send.
            using (var Mail = new NFEMailManager())
            {
                Mail.CreateNewMail(string.Empty, Title, info, new string[0]);
            }

            // The text box shows the report again.
            TextBox.Text = DataContext.ToString();
        }

        /// <summary>
        /// the exception message boxes provide these options to choose from: noexit, continue, break, mailInfo. exit results in exit
        /// </summary>
        private void ButtonContinue_Click(object sender, RoutedEventArgs e)
        {
            // The chosen result is passed back through DataContext, overwriting the report string,
            // so the caller reads the choice from there.
            DataContext = ControlHelpers.ModalityResult.Continue;
        }

        /// <summary>
        /// the exception message boxes provide these options to choose from: noexit, continue, break, mailInfo. exit results in exit
        /// </summary>
        private void ButtonExit_Click(object sender, RoutedEventArgs e)
        {
            // Kill ends the process at once, with no shutdown or dispose handlers run.
            Process current = Process.GetCurrentProcess();
            if (current != null)
                current.Kill();
        }

        #endregion Event Handlers
    }
}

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
            Localizer = NFResourceManager.GetLocalizer("NFControls");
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
        /// send an email with the menu action Help/SendMail
        /// </summary>
        private void ButtonSendMail_Click(object sender, RoutedEventArgs e)
        {
            // this exception info will be sent
            var info = (string)DataContext;

            // select this menu item thats sends an email with that info:
            DataContext = ControlHelpers.ModalityResult.MailInfo.ToString();

            // display the menu to send the email with the exception report, we reach the command "NFSendInfo"
            DummyMenu.ItemsSource = NFDialogService.Shell.Menu.Items;

            // open the menu item prepared to send info by email
            DummyMenu.ApplyTemplate();

            // with DataContext being the MailInfoCommand we execute the command with this Click:
            // the command executes and sends an email to the developers, already filled with the exception report.
            DummyMenu.OnApplyTemplate();

            // change from MailInfo hold in the Datacontext to the Info-String to reopen the dialog
            DataContext = info;
            // The text box is refilled with the report because DataContext was swapped out and
            // restored in the steps above.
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

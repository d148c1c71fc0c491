using System;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Events;
using Elvobex.Common;
using Elvobex.Tools;
using Microsoft.Practices.ServiceLocation;
using System.Threading;
using ZetaLongPaths;

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Provides attached dependency property for context-sensitive help (request help via F1)
    /// </summary>
    public static class NFHelpProvider
    {
        /// <summary>
        /// Attached string property; null means no help context, and then F1 is not enabled for
        /// that element.
        /// </summary>
        public static readonly DependencyProperty HelpContextProperty;

        /// <summary>
        /// The class-level binding on FrameworkElement applies to every element, so no element
        /// needs its own Help binding.
        /// </summary>
        static NFHelpProvider()
        {
            // Register a HelpContext attached dependency property with the specified
            //   property name, owner type, and property metadata.
            HelpContextProperty = DependencyProperty.RegisterAttached(
                "HelpContext", typeof(string), typeof(NFHelpProvider));

            // Register a CommandBinding for the AppCommand.Help ApplicationCommand with the CommandManager for UIElement class.
            // This enables the HelpButton to work even without individually specifying a CommandBinding.
            CommandManager.RegisterClassCommandBinding(
                typeof(FrameworkElement),
                new CommandBinding(ApplicationCommands.Help, Executed, CanExecute));
        }

        /// <summary>
        /// Sender may not be a FrameworkElement; the null cast result is passed to GetHelpContext,
        /// which calls GetValue on it. CanExecute is only ever set to true here, never reset.
        /// </summary>
        private static void CanExecute(object Sender, CanExecuteRoutedEventArgs e)
        {
            var element = Sender as FrameworkElement;
            if (GetHelpContext(element) != null)
                e.CanExecute = true;
        }

        /// <summary>
        /// Always uses the TopicId lookup, so values set through XAML have to be numeric topic ids.
        /// </summary>
        private static void Executed(object Sender, ExecutedRoutedEventArgs e)
        {
            var element = Sender as FrameworkElement;
            var helpContext = GetHelpContext(element);
            ShowHelp(helpContext);
        }

        /// <summary>
        /// Zeigt die Hilfe für die entsprechende UserOption an
        /// </summary>
        /// <param name="HelpContext">Hilfstopic</param>
        public static void ShowHelp(String HelpContext, bool TopicId = true)
        {
            //Deutsche Hilfedatei
            String sHelpPath = ZlpPathHelper.Combine(ZlpPathHelper.GetDirectoryPathNameFromFilePath(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName), "Help", "ZendeRelHelp_de.chm");

            
            // Only the German CHM is used for user help, regardless of UI culture.
            if (ZlpIOHelper.FileExists(sHelpPath))
            {
                // A null or whitespace context opens the table of contents instead of a topic.
                if (String.IsNullOrWhiteSpace(HelpContext))
                    System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.TableOfContents);
                else if (TopicId)//Wenn die HelpContext als TopicId angefordert wird
                    System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.TopicId, HelpContext);
                else
                    System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.Topic, HelpContext);
            }
            else
            {
                //Fallback falls die CHM Datei nicht verfügbar ist (Wird z.B benutzt wenn die CHM nicht von Windows freigegeben wurde).
                var sNFDatName = ZlpPathHelper.Combine(ZlpPathHelper.GetDirectoryPathNameFromFilePath(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName), "Help", "__ZendeRelHelp.nfdatde.nfdat");
                // When the CHM is missing, the bundled data file is opened as a project through
                // the event aggregator instead.
                if (ZlpIOHelper.FileExists(sNFDatName))
                {
                    // GetInstance throws if the service locator has no IEventAggregator
                    // registered; the null check does not cover that case.
                    var _EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
                    if (_EventAggregator != null)
                        _EventAggregator.GetEvent<NFOpenProjectAsFileEvent>().Publish(sNFDatName);
                }else
                    System.Windows.Forms.MessageBox.Show(String.Format(Strings.HelpNotFound, sHelpPath, sNFDatName), Strings.NFViewerViewModel_OnNotImplemented_Hinweis, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Zeigt die Adminhilfe für die entsprechende UserOption an
        /// </summary>
        /// <param name="HelpContext">Hilfstopic</param>
        public static void ShowAdminHelp(String HelpContext, bool TopicId = true)
        {
            //Hilfedatei in englisch oder deutsch ist verfügbar
            String sHelpPath = ZlpPathHelper.Combine(ZlpPathHelper.GetDirectoryPathNameFromFilePath(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName), "Help", "NFAdministration_" + Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName + ".chm");
            // Falls back to the English file when no admin help exists for the current UI
            // language, e.g. "fr".
            if (!ZlpIOHelper.FileExists(sHelpPath))
                sHelpPath = ZlpPathHelper.Combine(ZlpPathHelper.GetDirectoryPathNameFromFilePath(Assembly.GetExecutingAssembly().GetModules()[0].FullyQualifiedName), "Help", "NFAdministration_en.chm");

            // If even the English file is missing, nothing is shown and no message appears.
            if (ZlpIOHelper.FileExists(sHelpPath))
            {
                if (string.IsNullOrWhiteSpace(HelpContext))
                    System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.TableOfContents);
                else if (TopicId)//Wenn die HelpContext als TopicId angefordert wird
                   System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.TopicId, HelpContext);
                else
                  System.Windows.Forms.Help.ShowHelp(null, sHelpPath, System.Windows.Forms.HelpNavigator.Topic, HelpContext);
            }
        }

        /// <summary>
        /// Attached Property HelpContext
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        public static string GetHelpContext(DependencyObject Obj)
        {
            // Get the dependency property's current value (Value)
            return (string)Obj.GetValue(HelpContextProperty);
        }

        /// <summary>
        /// Attached Property HelpContext
        /// </summary>
        /// <param name="Obj"></param>
        /// <param name="Value"></param>
        public static void SetHelpContext(DependencyObject Obj, string Value)
        {
            // Set the backing store for the dependency property (Value)
            Obj.SetValue(HelpContextProperty, Value);
        }
    }
}

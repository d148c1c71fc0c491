/*
 * Shows localized message boxes through a task dialog and reads the program's start arguments into
 * the service's launch and command properties. Both ShowMessageBox overloads turn a button set
 * into a list of button labels and pick an icon. They then show the dialog owned by the
 * application's main window and map the index of the pressed button back to a result. The second
 * overload also chooses the preselected button from a requested default result.
 * ParseCmdLineParameters resets its properties and walks the arguments once, sorting each into
 * something to open and, separately, into a switch. Some switches take the next argument as their
 * value.
 */
using TaskDialogInterop;
using System.Windows.Controls;
using System.Text.RegularExpressions;
using System.Windows.Media;
using Elvobex.Presentation.WPF.Infrastructure;
using System;
using System.ComponentModel.Composition;
using Microsoft.Practices.Prism.ViewModel;
using System.Windows;
using Elvobex.Common;
using System.Collections.Generic;
using Elvobex.Tools;
using ZetaLongPaths;
using Elvobex.Presentation.WPF.Module.Services.Properties;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Module.Services
{
    public partial class NFInfrastructureClientService : NotificationObject, INFInfrastructureClientService, IDisposable
    {
        /// <summary>
        /// The button labels are added in a fixed order, so the index the dialog returns is a
        /// position in that order. The mapping after the dialog relies on it: index 0 is always the
        /// first label, such as OK, Retry or Yes.
        /// </summary>
        public NFMessageBoxResult ShowMessageBox(string messageBoxText, string caption, NFMessageBoxButton button, NFMessageBoxImage icon)
        {
            // Ermittelung der Bezeichnungen der Buttons
            List<String> CustomButtons = new List<String>();

            // Example: YesNoCancel yields the labels Ja, Nein, Abbrechen at indexes 0, 1 and 2, so
            // a click on Abbrechen comes back as 2.
            switch (button)
            {
                case NFMessageBoxButton.OK:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__OK);
                    break;
                case NFMessageBoxButton.OKCancel:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__OK);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Abbrechen);
                    break;
                case NFMessageBoxButton.RetryCancel:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Wiederholen);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Abbrechen);
                    break;
                case NFMessageBoxButton.YesNo:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Ja);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Nein);

                    break;
                case NFMessageBoxButton.YesNoCancel:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Ja);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Nein);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Abbrechen);

                    break;
                // No labels are added here, so the dialog gets an empty custom button array.
                case NFMessageBoxButton.None:
                    break;
            }

            // Ermittelung des Symbols
            System.Drawing.Icon MainIcon = null;
            // Each case builds a System.Drawing.Icon from the handle of an embedded resource.
            // Exclamation and Warning share one image.
            switch (icon)
            {
                case NFMessageBoxImage.Error:

                    // The icon is created from the resource's handle rather than passed as the
                    // resource object, because the dialog option takes a System.Drawing.Icon.
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.error.Handle);
                    break;
                case NFMessageBoxImage.Exclamation:
                case NFMessageBoxImage.Warning:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.sign_warning.Handle);
                    break;
                case NFMessageBoxImage.Information:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.information.Handle);
                    break;
                case NFMessageBoxImage.Question:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.question.Handle);
                    break;
                // With no icon the dialog gets a null custom main icon.
                case NFMessageBoxImage.None:
                    MainIcon = null;
                    break;
                case NFMessageBoxImage.Stop:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.sign_stop.Handle);
                    break;
            }

            // Dialog anzeigen
            int? tmpRetval = TaskDialog.Show(new TaskDialogOptions
            {
                Owner = Application.Current.MainWindow,
                Title = caption,
                MainInstruction = Regex.Replace(messageBoxText, @"\u00A0", " "),
                Content = null,
                ExpandedInfo = null,
                VerificationText = null,
                CustomButtons = CustomButtons.ToArray(),
                DefaultButtonIndex = 0,
                CustomMainIcon = MainIcon,
                FooterText = null,
                FooterIcon = VistaTaskDialogIcon.None
            }).CustomButtonResult;

            // Rückgabe des Ergebnisses
            if (tmpRetval != null)
            {
                // A null result means the dialog reported no custom button, and the method then
                // falls through to None. Otherwise the index is read against the same button order
                // used to build the labels.
                switch (button)
                {
                    // With no buttons any non-null result still maps to None.
                    case NFMessageBoxButton.None:
                        return NFMessageBoxResult.None;
                    // OK has a single button, so whatever index comes back is taken as Ok.
                    case NFMessageBoxButton.OK:
                        return NFMessageBoxResult.Ok;
                    case NFMessageBoxButton.OKCancel:
                        // Index 0 is the first label, OK. Any other index counts as Cancel.
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Ok;
                        else
                            return NFMessageBoxResult.Cancel;
                    case NFMessageBoxButton.RetryCancel:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Retry;
                        else
                            return NFMessageBoxResult.Cancel;
                    case NFMessageBoxButton.YesNo:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Yes;
                        else
                            return NFMessageBoxResult.No;
                    // Three buttons give three outcomes: 0 is Yes, 1 is No, and anything else,
                    // normally 2, is Cancel.
                    case NFMessageBoxButton.YesNoCancel:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Yes;
                        else if (tmpRetval == 1)
                            return NFMessageBoxResult.No;
                        else
                            return NFMessageBoxResult.Cancel;
                }
            }
            // Reached when the dialog returned null, or when the button value matched none of the
            // cases.
            return NFMessageBoxResult.None;
        }

        /// <summary>
        /// Works like the overload without a default, except that the preselected button comes from
        /// defaultResult instead of always being index 0.
        /// </summary>
        public NFMessageBoxResult ShowMessageBox(string messageBoxText, string caption, NFMessageBoxButton button, NFMessageBoxImage icon, NFMessageBoxResult defaultResult)
        {
            // Ermittelung der Bezeichnungen der Buttons
            List<String> CustomButtons = new List<String>();
            // Index 0 is the first label and stays the default unless the switch below moves it.
            int DefaultButtonIndex = 0;

            switch (button)
            {
                case NFMessageBoxButton.OK:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__OK);
                    break;
                case NFMessageBoxButton.OKCancel:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__OK);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Abbrechen);
                    break;
                case NFMessageBoxButton.RetryCancel:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Wiederholen);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Abbrechen);
                    break;
                case NFMessageBoxButton.YesNo:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Ja);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Nein);
                    break;
                case NFMessageBoxButton.YesNoCancel:
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Ja);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Nein);
                    CustomButtons.Add(Strings.NFInfrastructureClientService_ShowMessageBox__Abbrechen);
                    break;
                case NFMessageBoxButton.None:
                    break;
            }

            // Ermitteln des Knopfindex, welcher als Default gelten soll.
            switch (defaultResult)
            {
                // None, Ok, Retry and Yes all keep index 0, because in every button set that can
                // show them they are the first label.
                case NFMessageBoxResult.None:
                    break;
                case NFMessageBoxResult.Ok:
                    break;
                // Cancel is the last label, so its index depends on how many buttons come before
                // it. For OKCancel and RetryCancel it is 1, for YesNoCancel it is 2.
                case NFMessageBoxResult.Cancel:
                    // With OK, YesNo or None no case matches, and the index stays 0.
                    switch (button)
                    {
                        case NFMessageBoxButton.OKCancel:
                        case NFMessageBoxButton.RetryCancel:
                            // Example: OKCancel with defaultResult Cancel gives the labels OK and
                            // Abbrechen, and index 1 preselects Abbrechen.
                            DefaultButtonIndex = 1;
                            break;
                        case NFMessageBoxButton.YesNoCancel:
                            DefaultButtonIndex = 2;
                            break;
                    }
                    break;
                case NFMessageBoxResult.Retry:
                    break;
                case NFMessageBoxResult.Yes:
                    break;
                case NFMessageBoxResult.No:
                    // No is the second label in both YesNo and YesNoCancel, so index 1 preselects
                    // it there. This index is set whatever the button set is.
                    DefaultButtonIndex = 1;
                    break;
            }

            // Ermittelung des Symbols
            System.Drawing.Icon MainIcon = null;
            switch (icon)
            {
                case NFMessageBoxImage.Error:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.error.Handle);
                    break;
                case NFMessageBoxImage.Exclamation:
                case NFMessageBoxImage.Warning:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.sign_warning.Handle);
                    break;
                case NFMessageBoxImage.Information:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.information.Handle);
                    break;
                case NFMessageBoxImage.Question:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.question.Handle);
                    break;
                case NFMessageBoxImage.None:
                    MainIcon = null;
                    break;
                case NFMessageBoxImage.Stop:
                    MainIcon = System.Drawing.Icon.FromHandle(Properties.Resources.sign_stop.Handle);
                    break;
            }

            // Dialog anzeigen
            int? tmpRetval = TaskDialog.Show(new TaskDialogOptions
            {
                Owner = Application.Current.MainWindow,
                Title = caption,
                MainInstruction = Regex.Replace(messageBoxText, @"\u00A0", " "),
                Content = null,
                ExpandedInfo = null,
                VerificationText = null,
                CustomButtons = CustomButtons.ToArray(),
                DefaultButtonIndex = DefaultButtonIndex,
                CustomMainIcon = MainIcon,
                FooterText = null,
                FooterIcon = VistaTaskDialogIcon.None
            }).CustomButtonResult;

            // Rückgabe des Ergebnisses
            if (tmpRetval != null)
            {
                // The mapping matches the first overload, since the labels are built in the same
                // order. The chosen default changes only which button starts focused, not how a
                // result is read.
                switch (button)
                {
                    case NFMessageBoxButton.None:
                        return NFMessageBoxResult.None;
                    case NFMessageBoxButton.OK:
                        return NFMessageBoxResult.Ok;
                    case NFMessageBoxButton.OKCancel:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Ok;
                        else
                            return NFMessageBoxResult.Cancel;
                    case NFMessageBoxButton.RetryCancel:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Retry;
                        else
                            return NFMessageBoxResult.Cancel;
                    case NFMessageBoxButton.YesNo:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Yes;
                        else
                            return NFMessageBoxResult.No;
                    case NFMessageBoxButton.YesNoCancel:
                        if (tmpRetval == 0)
                            return NFMessageBoxResult.Yes;
                        else if (tmpRetval == 1)
                            return NFMessageBoxResult.No;
                        else
                            return NFMessageBoxResult.Cancel;
                }
            }
            // Reached when the dialog returned null or the button value matched no case.
            return NFMessageBoxResult.None;
        }

        /// <summary>
        /// Arguments are read left to right in a single pass. A switch that takes a value moves the
        /// loop index past that value, so the value is not examined again as a file or switch. The
        /// array itself must not be null, since its Length is read right away.
        /// </summary>
        public void ParseCmdLineParameters(String[] CmdLineArguments)
        {
            // Every flag is reset before parsing so repeated calls do not carry values over.
            // ForcedReaderMode is not reset here and is only ever set to true by this method.
            LaunchedByUri = "";
            // A value of false or an empty string means the matching argument was not seen in this
            // call.
            LaunchedByCom = false;
            LaunchedByHyperlinkFilename = "";
            LaunchedByHyperlink = "";
            CommandSuppressMsgDialogs = false;
            CommandSuppressYnDialogs = false;
            CommandSuppressOpenProject = false;
            CommandImportToFile = false;
            CommandImportToEngine = false;
            CommandImportToRepository = false;
            CommandImportEnginePostfix = "";
            CommandImportTargetName = "";
            CommandImportFilesInFilesystem = false;
            CommandImportFilesBasePath = "";
            CommandImportDeleteSource = false;
            CommandImportProjectName = "";
            CommandImportAndExit = false;
            RemoteControlled = false;
            PreReleaseMode = false;

            // When several arguments set the same property, the later one overwrites the earlier,
            // so the last match wins.
            for (int i = 0; i < CmdLineArguments.Length; i++)
            {
                String arg = CmdLineArguments[i];

                // The lower-cased copy makes the extension and scheme checks case-insensitive,
                // while the stored values keep the argument's original spelling.
                String lower = arg.ToLower();
                // The checks run in order and only the first match applies. A file with one of
                // these extensions therefore never reaches the folder check below.
                if (lower.EndsWith(".nfdat") || lower.EndsWith(".nf5") ||
                    lower.EndsWith(".nf7lic") || lower.EndsWith(".nfx"))
                {
                    LaunchedByUri = arg;
                }
                else if (lower.EndsWith(".nflnk"))
                {
                    LaunchedByHyperlinkFilename = arg;
                }
                else if (lower.StartsWith("elvobex://"))
                {
                    LaunchedByHyperlink = arg;
                }
                else if (arg.Length < 260 && ZlpIOHelper.DirectoryExists(arg))
                {
                    // The folder check only runs for arguments shorter than 260 characters that
                    // matched none of the extensions or the scheme. An existing folder is then
                    // stored in the same property as a data file.
                    LaunchedByUri = arg;
                }

                // This test is independent of the classification above, so an argument starting
                // with a slash or hyphen can also have been stored as a path to open. On
                // Unix-style absolute paths this matters, for example.
                if (arg.StartsWith("/") || arg.StartsWith("-"))
                {
                    // The first character is dropped and at most 999 more are kept, then the rest
                    // is lower-cased. Example: "-ImportToFile" becomes "importtofile". A bare "/"
                    // gives an empty string and falls to default.
                    switch (arg.Substring(1, Math.Min(arg.Length, 1000) - 1).ToLower())
                    {
                        // Either spelling marks the start as coming from COM automation.
                        case "embedding":
                        case "automation":
                            LaunchedByCom = true;
                            break;
                        // Only this switch sets ForcedReaderMode, and the method never clears it,
                        // so it stays true across later calls.
                        case "readermode":
                            ForcedReaderMode = true;
                            break;
                        case "remotecontrolled":
                            RemoteControlled = true;
                            break;
                        case "prerelease":
                            PreReleaseMode = true;
                            break;
                        case "forcemanagerlicense":
                        case "forceefilelightlicense":
                        case "forceefilefulllightlicense":
                        case "forceviewerlicense":
                            // The licence's editions are not forced from the command line: the
                            // licence check stays in force.
                            break;
                        // The value is optional. It is taken only if a next argument exists and
                        // does not itself start with a slash or hyphen. Otherwise the flag is set
                        // and the target name keeps its reset value of an empty string.
                        case "importtofile":
                            CommandImportToFile = true;
                            // This guard keeps i + 1 inside the array when the switch is the last
                            // argument.
                            if (CmdLineArguments.Length > i + 1)
                            {
                                string argValue = CmdLineArguments[i + 1];
                                // A following switch is left for the next loop pass instead of
                                // being swallowed as this switch's value.
                                if (!argValue.StartsWith("/") && !argValue.StartsWith("-"))
                                {
                                    CommandImportTargetName = argValue;
                                    // Skipping the consumed value stops it from being checked
                                    // again as a file, link or switch.
                                    i++;
                                }
                            }
                            break;
                        // Same optional-value pattern, but the value is stored as the engine
                        // postfix, not as a target name.
                        case "importtoengine":
                            CommandImportToEngine = true;
                            if (CmdLineArguments.Length > i + 1)
                            {
                                string argValue = CmdLineArguments[i + 1];
                                if (!argValue.StartsWith("/") && !argValue.StartsWith("-"))
                                {
                                    CommandImportEnginePostfix = argValue;
                                    i++;
                                }
                            }
                            break;
                        case "importtorepository":
                            CommandImportToRepository = true;
                            if (CmdLineArguments.Length > i + 1)
                            {
                                string argValue = CmdLineArguments[i + 1];
                                if (!argValue.StartsWith("/") && !argValue.StartsWith("-"))
                                {
                                    // This switch writes the same target name property as
                                    // importtofile. If both appear, the later value wins.
                                    CommandImportTargetName = argValue;
                                    i++;
                                }
                            }
                            break;
                        // The optional value becomes the base path for importing files from the
                        // file system.
                        case "importfilesinfilesystem":
                            CommandImportFilesInFilesystem = true;
                            if (CmdLineArguments.Length > i + 1)
                            {
                                string argValue = CmdLineArguments[i + 1];
                                if (!argValue.StartsWith("/") && !argValue.StartsWith("-"))
                                {
                                    CommandImportFilesBasePath = argValue;
                                    i++;
                                }
                            }
                            break;
                        // A plain flag. Any argument after it is handled on its own in the next
                        // pass.
                        case "importdeletesource":
                            CommandImportDeleteSource = true;
                            break;
                        // Unlike the other import switches this one sets no flag. It only records
                        // the project name, and only when a value follows.
                        case "importprojectname":
                            if (CmdLineArguments.Length > i + 1)
                            {
                                string argValue = CmdLineArguments[i + 1];
                                if (!argValue.StartsWith("/") && !argValue.StartsWith("-"))
                                {
                                    CommandImportProjectName = argValue;
                                    i++;
                                }
                            }
                            break;
                        // The suppression switches only set flags here; other code decides what
                        // they suppress.
                        case "suppressmsgdialogs":
                            CommandSuppressMsgDialogs = true;
                            break;
                        case "suppressyndialogs":
                            CommandSuppressYnDialogs = true;
                            break;
                        case "suppressopenproject":
                            CommandSuppressOpenProject = true;
                            break;
                        // A plain flag that takes no value.
                        case "importandexit":
                            CommandImportAndExit = true;
                            break;
                        // Unknown switches are ignored without any error, so a mistyped switch has
                        // no effect.
                        default:
                            break;
                        }
                }
            }
        }
    }
}

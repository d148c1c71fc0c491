/*
 * Exports Outlook items to temporary files and passes those files either to AttachToElvobexProject
 * or to the base AddToFilePool(string). Mails become .msg files, contacts .vcf files and
 * appointments .ics files in the system temp folder. Each name is built from a timestamp, sender
 * and subject and cut to MAX_FILENAME_LENGTH characters. The context-based overloads first try the
 * mail in an open inspector, where an unsent mail is sent instead of exported. Otherwise they walk
 * the active explorer's selection. Finally blocks release the inspector mail and each selection
 * entry and delete temp files; Attach deletes only .msg files.
 */
using AddinExpress.MSO;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System;
using NPEW = Elvobex.Presentation.WPF.Plugin.Office;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
    /// <summary>
    /// Holds no per-item state between calls. Every method builds its file name and temp path
    /// locally, so concurrent exports only interact through files with equal names in the temp
    /// folder.
    /// </summary>
    public class OutlookPlugin : PluginBase
    {
        private bool _Disposed;
        /// <summary>
        /// Set once by the constructor. Every method asks it for the active inspector or explorer
        /// at call time instead of caching windows or items.
        /// </summary>
        private Microsoft.Office.Interop.Outlook._Application _OutlookApp;
        private readonly object _LockObject = new object();
        /// <summary>
        /// Caps the generated base name before the extension is appended. A file name is therefore
        /// at most 104 characters, for example 100 plus ".msg", or 100 plus ".vcf".
        /// </summary>
        private readonly int MAX_FILENAME_LENGTH = 100;

        public OutlookPlugin(IGuidProvider guidProvider,
                             ITimeProvider timeProvider,
                             System.IO.Abstractions.IFileSystem fileSystem,
                             Outlook._Application outlookApp,
                             string loggingFilename)
                             : base(guidProvider,
                                    timeProvider,
                                    fileSystem,
                                    loggingFilename)
        {
            _OutlookApp = outlookApp;
        }
        
        /// <summary>
        /// Attaches the mail open in the inspector, or else every mail, contact and appointment
        /// selected in the active explorer. The inspector branch runs only when ActiveInspector()
        /// is non-null, context is an Inspector and its CurrentItem is a MailItem. In every other
        /// case control falls through to the selection loop. A completed or failed inspector branch
        /// returns without touching the selection.
        /// </summary>
        public void Attach(AttachAction attachAction, object context, NPEW.AddinModule addinModule)
        {
            // Every attachment made by this method targets the whole file. targetType and
            // targetData are never changed afterwards.
            AttachmentTargetType targetType = AttachmentTargetType.Document;
            String targetData = String.Empty;

            if (_OutlookApp.ActiveInspector() != null)
            {
                Outlook.Inspector ins = context as Outlook.Inspector;
                if (ins != null)
                {
                    Outlook.MailItem mailItem = ins.CurrentItem as Outlook.MailItem;

                    if (mailItem != null)
                    {
                        string tempPath = String.Empty;
                        string filename = String.Empty;
                        Outlook.MailItem copyMailItem = null;
                        try
                        {
                            // The inspector branch stamps the name with the current time, not
                            // SentOn. The prefix has the form yyyyMMdd_HHmm_ and is always 14
                            // characters long.
                            filename += DateTime.Now.ToString("yyyyMMdd_HHmm_");                        

                            // An unsent mail is not exported here. The branch records the
                            // requested action in the three addinModule flags, of which at most
                            // one is true. It drops the current OlItems connection and connects
                            // OlItems to the items of the mail's SaveSentMessageFolder, then saves
                            // and sends the mail. The return still runs the finally block, which
                            // releases mailItem; tempPath is still empty, so nothing is deleted.
                            if (!mailItem.Sent)
                            {
                                Outlook.MAPIFolder sentFolder = (Outlook.MAPIFolder)mailItem.SaveSentMessageFolder;
                                addinModule.OlItems.RemoveConnection();
                                addinModule.OlItems.ConnectTo(sentFolder.Items);

                                addinModule.SendAndAttachToList = (attachAction == AttachAction.ToList);
                                addinModule.SendAndAttachToStructure = (attachAction == AttachAction.ToStructure);
                                addinModule.SendAndAttachBySelection = (attachAction == AttachAction.AttachBox);

                                mailItem.Save();
                                mailItem.Send();
                                return;
                            }

                            // Pending edits are stored in the Outlook item before its copy is
                            // written to disk.
                            if (!mailItem.Saved)
                            {
                                mailItem.Save();
                            }

                            // A mail with no sender address falls back to the executing user name,
                            // made file-system compatible in the same way. The explorer branches
                            // have no such fallback and simply leave the sender out.
                            if (!String.IsNullOrWhiteSpace(mailItem.SenderEmailAddress))
                            {
                                filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.SenderEmailAddress, true);
                            }
                            else
                            {
                                filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(Elvobex.Tools.NFSystemTools.GetExecutingUsername(), true);
                            }

                            // With a subject, the name becomes prefix + sender part + "_" +
                            // compatible subject. An empty or whitespace subject appends the
                            // literal "_WithoutSubject" instead.
                            if (!String.IsNullOrWhiteSpace(mailItem.Subject))
                            {
                                filename += "_";
                                filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.Subject, true);
                            }
                            else
                            {
                                filename += "_WithoutSubject";
                            }

                            // Only the base name is cut. The 14-character timestamp prefix always
                            // survives, leaving 86 characters for sender and subject, so a long
                            // subject is cut off mid-text.
                            if (filename.Length > MAX_FILENAME_LENGTH)
                            {
                                filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                            }

                            // The file goes directly into the system temp folder, with no
                            // subfolder. The path is kept in tempPath so the finally block can
                            // find the file and delete it.
                            tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".msg");
                            ((Outlook._MailItem)mailItem).SaveAs(tempPath, Outlook.OlSaveAsType.olMSG);

                            // The exported .msg file exists only for the duration of this call,
                            // because the finally block deletes it right after the call returns.
                            AttachToElvobexProject(AttachmentType.FileSystem,
                                                    attachAction,
                                                    tempPath,
                                                    true,
                                                    String.Empty,
                                                    String.Empty,
                                                    targetType,
                                                    targetData,
                                                    String.Empty,
                                                    0,
                                                    String.Empty,
                                                    0,
                                                    String.Empty,
                                                    false,
                                                    "text/plain",
                                                    String.Empty,
                                                    true,
                                                    false);
                            return;
                        }
                        catch (Exception ex)
                        {
                            // Any COM or file error is written to the log file named by
                            // _LoggingFilename. The method then returns without trying the
                            // explorer selection.
                            Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Outlook Add-In", _LoggingFilename);
                            return;
                        }
                        finally
                        {
                            // Runs on every exit from the inspector branch, including the send
                            // path and the error path. mailItem must not be used after this try
                            // statement.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);

                            if (copyMailItem != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(copyMailItem);
                            }

                            // Deletion is limited to paths ending in .msg, compared without regard
                            // to case. In this branch that always matches the file SaveAs wrote.
                            if (!String.IsNullOrWhiteSpace(tempPath) && FileSystem.File.Exists(tempPath) && tempPath.EndsWith(".msg", StringComparison.OrdinalIgnoreCase))
                            {
                                // Datei löschen
                                Elvobex.Tools.NFSystemTools.DeleteLockedFile(tempPath, 5000);
                            }
                        }
                    }
                }
            }

            // Inbox ist offen
            foreach (var item in _OutlookApp.ActiveExplorer().Selection)
            {
                // Reset for each entry, so the finally block only ever deletes the file written
                // for the current selection entry.
                string tempPath = String.Empty;
                try
                {
                    // Each selected item is tried as a mail, then as a contact, then as an
                    // appointment. Any other Outlook item type reaches continue. Because continue
                    // sits inside try, the finally block still releases that item.
                    Outlook.MailItem mailItem = item as Outlook.MailItem;
                    if (mailItem != null)
                    {
                        String filename = String.Empty;
                        DateTime sentOn = mailItem.SentOn;

                        // Selected mails are stamped with SentOn rather than the current time. The
                        // same mail exported twice therefore gets the same temp path.
                        filename += mailItem.SentOn.ToString("yyyyMMdd_HHmm_");

                        if (!String.IsNullOrWhiteSpace(mailItem.SenderEmailAddress))
                        {
                            filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.SenderEmailAddress, true);
                        }
                        if (!String.IsNullOrWhiteSpace(mailItem.Subject))
                        {
                            filename += "_";
                            filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.Subject, true);
                        }
                        else
                        {
                            filename += "_WithoutSubject";
                        }

                        if (filename.Length > MAX_FILENAME_LENGTH)
                        {
                            filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                        }

                        tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".msg");
                        ((Outlook._MailItem)mailItem).SaveAs(tempPath, Outlook.OlSaveAsType.olMSG);
                    }
                    else
                    {
                        // A contact name joins last name, first name, company and first e-mail
                        // address with underscores, passes the result through one compatibility
                        // call and carries no timestamp.
                        Outlook.ContactItem contactItem = item as Outlook.ContactItem;

                        if (contactItem != null)
                        {
                            string filename = String.Empty;

                            filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(
                                contactItem.LastName + "_" +
                                contactItem.FirstName + "_" +
                                contactItem.CompanyName + "_" +
                                contactItem.Email1Address, true);

                            if (filename.Length > MAX_FILENAME_LENGTH)
                            {
                                filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                            }

                            tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".vcf");
                            ((Outlook._ContactItem)contactItem).SaveAs(tempPath, Outlook.OlSaveAsType.olVCard);
                        }
                        else
                        {
                            Outlook.AppointmentItem appointmentItem = item as Outlook.AppointmentItem;

                            if (appointmentItem != null)
                            {
                                string filename = String.Empty;
                                // Appointments use StartInStartTimeZone for the prefix. The
                                // subject follows directly, with no extra underscore, because the
                                // prefix already ends in one. With no subject, the name is just
                                // the 14-character prefix followed by ".ics".
                                DateTime startTime = appointmentItem.StartInStartTimeZone;

                                filename += appointmentItem.StartInStartTimeZone.ToString("yyyyMMdd_HHmm_");

                                if (!String.IsNullOrWhiteSpace(appointmentItem.Subject))
                                {
                                    filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(appointmentItem.Subject, true);
                                }

                                if (filename.Length > MAX_FILENAME_LENGTH)
                                {
                                    filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                                }

                                // Appointments are written with olVCal into a file with the .ics
                                // extension.
                                tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".ics");
                                ((Outlook._AppointmentItem)appointmentItem).SaveAs(tempPath, Outlook.OlSaveAsType.olVCal);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    // Skips the entry when no file was produced. No attach call happens for it,
                    // and the finally block still releases it.
                    if (String.IsNullOrWhiteSpace(tempPath) || !FileSystem.File.Exists(tempPath))
                    {
                        continue;
                    }
                    // Called once for each exported selection entry, so selecting three items
                    // makes three separate attach calls with the same attachAction.
                    AttachToElvobexProject(AttachmentType.FileSystem,
                                            attachAction,
                                            tempPath,
                                            true,
                                            String.Empty,
                                            String.Empty,
                                            targetType,
                                            targetData,
                                            String.Empty,
                                            0,
                                            String.Empty,
                                            0,
                                            String.Empty,
                                            false,
                                            "text/plain",
                                            String.Empty,
                                            true,
                                            false);
                }
                catch (Exception ex)
                {
                    // Errors are logged for the single entry, and the loop continues with the next
                    // one.
                    Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Outlook Add-In", _LoggingFilename);
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(item);

                    // Only .msg exports are deleted here. The .vcf and .ics files written by the
                    // contact and appointment branches stay in the temp folder.
                    if (!String.IsNullOrWhiteSpace(tempPath) && FileSystem.File.Exists(tempPath) && tempPath.EndsWith(".msg", StringComparison.OrdinalIgnoreCase))
                    {
                        // Datei löschen
                        Elvobex.Tools.NFSystemTools.DeleteLockedFile(tempPath, 5000);
                    }
                }
            }
        }

        /// <summary>
        /// Exports a mail supplied by the caller, stamped with its SentOn, and attaches it. There
        /// is no check for unsent mail and no fallback sender. The method never releases mailItem,
        /// so the caller keeps ownership of that COM reference.
        /// </summary>
        public void Attach(AttachAction attachAction, Outlook.MailItem mailItem)
        {
            AttachmentTargetType targetType = AttachmentTargetType.Document;
            String targetData = String.Empty;

            string filename = String.Empty;
            string tempPath = String.Empty;
            try
            {
                DateTime sentOn = mailItem.SentOn;
                filename += mailItem.SentOn.ToString("yyyyMMdd_HHmm_");

                if (!String.IsNullOrWhiteSpace(mailItem.SenderEmailAddress))
                {
                    filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.SenderEmailAddress, true);
                }

                if (!String.IsNullOrWhiteSpace(mailItem.Subject))
                {
                    filename += "_";
                    filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.Subject, true);
                }
                else
                {
                    filename += "_WithoutSubject";
                }

                if (filename.Length > MAX_FILENAME_LENGTH)
                {
                    filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                }

                tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".msg");
                ((Outlook._MailItem)mailItem).SaveAs(tempPath, Outlook.OlSaveAsType.olMSG);

                // Guards against SaveAs returning without a file. The finally block still runs and
                // finds nothing to delete.
                if (String.IsNullOrWhiteSpace(tempPath) || !FileSystem.File.Exists(tempPath))
                {
                    return;
                }
                AttachToElvobexProject(AttachmentType.FileSystem,
                                        attachAction,
                                        tempPath,
                                        true,
                                        String.Empty,
                                        String.Empty,
                                        targetType,
                                        targetData,
                                        String.Empty,
                                        0,
                                        String.Empty,
                                        0,
                                        String.Empty,
                                        false,
                                        "text/plain",
                                        String.Empty,
                                        true,
                                        false);
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers never see an exception from this
                // method.
                Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Outlook Add-In", _LoggingFilename);
            }
            finally
            {
                if (!String.IsNullOrWhiteSpace(tempPath) && FileSystem.File.Exists(tempPath) && tempPath.EndsWith(".msg", StringComparison.OrdinalIgnoreCase))
                {
                    // Datei löschen
                    Elvobex.Tools.NFSystemTools.DeleteLockedFile(tempPath, 5000);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as the context-based Attach, but each exported file goes to the
        /// base AddToFilePool(string) and no attach target is involved.
        /// </summary>
        public void AddToFilePool(object context, NPEW.AddinModule addinModule)
        {
            if (_OutlookApp.ActiveInspector() != null)
            {
                Outlook.Inspector ins = context as Outlook.Inspector;
                if (ins != null)
                {
                    Outlook.MailItem mailItem = ins.CurrentItem as Outlook.MailItem;

                    if (mailItem != null)
                    {
                        string tempPath = String.Empty;
                        string filename = String.Empty;
                        Outlook.MailItem copyMailItem = null;
                        try
                        {
                            filename += DateTime.Now.ToString("yyyyMMdd_HHmm_");

                            // A mail is sent instead of exported only when it has at least one
                            // recipient and has not been sent. An unsent draft without recipients
                            // falls through and is exported as it is. Only SendAndAddToPool is
                            // set, and unlike Attach there is no Save before Send.
                            if (mailItem.Recipients.Count > 0 && !mailItem.Sent)
                            {
                                Outlook.MAPIFolder sentFolder = (Outlook.MAPIFolder)mailItem.SaveSentMessageFolder;
                                addinModule.OlItems.RemoveConnection();
                                addinModule.OlItems.ConnectTo(sentFolder.Items);

                                addinModule.SendAndAddToPool = true;

                                mailItem.Send();
                                return;
                            }

                            if (!mailItem.Saved)
                            {
                                mailItem.Save();
                            }

                            if (!String.IsNullOrWhiteSpace(mailItem.SenderEmailAddress))
                            {
                                filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.SenderEmailAddress, true);
                            }
                            else
                            {
                                filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(Elvobex.Tools.NFSystemTools.GetExecutingUsername(), true);
                            }

                            if (!String.IsNullOrWhiteSpace(mailItem.Subject))
                            {
                                filename += "_";
                                filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.Subject, true);
                            }
                            else
                            {
                                filename += "_WithoutSubject";
                            }

                            if (filename.Length > MAX_FILENAME_LENGTH)
                            {
                                filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                            }

                            tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".msg");
                            ((Outlook._MailItem)mailItem).SaveAs(tempPath, Outlook.OlSaveAsType.olMSG);

                            // The file pool receives the temp path, which the finally block
                            // deletes right after this call returns.
                            AddToFilePool(tempPath);
                            return;
                        }
                        catch (Exception ex)
                        {
                            Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Outlook Add-In", _LoggingFilename);
                            return;
                        }
                        finally
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(mailItem);
                            
                            if (copyMailItem != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(copyMailItem);
                            }

                            // Unlike Attach, cleanup here checks no extension. Any existing temp
                            // file written by this branch is removed.
                            if (!String.IsNullOrWhiteSpace(tempPath) && FileSystem.File.Exists(tempPath))
                            {
                                // Datei löschen
                                Elvobex.Tools.NFSystemTools.DeleteLockedFile(tempPath, 5000);
                            }
                        }
                    }
                }
            }

            // Inbox ist offen
            foreach (var item in _OutlookApp.ActiveExplorer().Selection)
            {
                // Reset for each iteration, so cleanup only touches this entry's export.
                string tempPath = String.Empty;

                try
                {
                    // Same type dispatch and naming as the selection loop in Attach. The only
                    // difference is the destination in the call below.
                    Outlook.MailItem mailItem = item as Outlook.MailItem;
                    if (mailItem != null)
                    {
                        String filename = String.Empty;
                        DateTime sentOn = mailItem.SentOn;

                        filename += mailItem.SentOn.ToString("yyyyMMdd_HHmm_");

                        if (!String.IsNullOrWhiteSpace(mailItem.SenderEmailAddress))
                        {
                            filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.SenderEmailAddress, true);
                        }

                        if (!String.IsNullOrWhiteSpace(mailItem.Subject))
                        {
                            filename += "_";
                            filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.Subject, true);
                        }
                        else
                        {
                            filename += "_WithoutSubject";
                        }

                        if (filename.Length > MAX_FILENAME_LENGTH)
                        {
                            filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                        }

                        tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".msg");
                        ((Outlook._MailItem)mailItem).SaveAs(tempPath, Outlook.OlSaveAsType.olMSG);
                    }
                    else
                    {
                        Outlook.ContactItem contactItem = item as Outlook.ContactItem;

                        if (contactItem != null)
                        {
                            string filename = String.Empty;

                            filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(
                                contactItem.LastName + "_" +
                                contactItem.FirstName + "_" +
                                contactItem.CompanyName + "_" +
                                contactItem.Email1Address, true);

                            if (filename.Length > MAX_FILENAME_LENGTH)
                            {
                                filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                            }

                            tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".vcf");
                            ((Outlook._ContactItem)contactItem).SaveAs(tempPath, Outlook.OlSaveAsType.olVCard);
                        }
                        else
                        {
                            Outlook.AppointmentItem appointmentItem = item as Outlook.AppointmentItem;

                            if (appointmentItem != null)
                            {
                                string filename = String.Empty;
                                DateTime startTime = appointmentItem.StartInStartTimeZone;

                                filename += appointmentItem.StartInStartTimeZone.ToString("yyyyMMdd_HHmm_");

                                if (!String.IsNullOrWhiteSpace(appointmentItem.Subject))
                                {
                                    filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(appointmentItem.Subject, true);
                                }

                                if (filename.Length > MAX_FILENAME_LENGTH)
                                {
                                    filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                                }

                                tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".ics");
                                ((Outlook._AppointmentItem)appointmentItem).SaveAs(tempPath, Outlook.OlSaveAsType.olVCal);
                            }
                            else
                            {
                                continue;
                            }
                        }
                    }

                    // An entry whose file was not written is skipped. Every other entry is added
                    // to the pool on its own.
                    if (String.IsNullOrWhiteSpace(tempPath) || !FileSystem.File.Exists(tempPath))
                    {
                        continue;
                    }
                    AddToFilePool(tempPath);
                }
                catch (Exception ex)
                {
                    Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Outlook Add-In", _LoggingFilename);
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(item);

                    // Deletes the export whatever its extension, so .vcf and .ics files are
                    // removed here as well as .msg files.
                    if (!String.IsNullOrWhiteSpace(tempPath) && FileSystem.File.Exists(tempPath))
                    {
                        // Datei löschen
                        Elvobex.Tools.NFSystemTools.DeleteLockedFile(tempPath, 5000);
                    }
                }
            }
        }

        /// <summary>
        /// Single-mail variant of the pool export: SentOn stamp, optional sender, subject or
        /// "_WithoutSubject", truncation, AddToFilePool(string), then deletion of the temp file.
        /// The caller keeps ownership of mailItem, which is not released here.
        /// </summary>
        public void AddToFilePool(Outlook.MailItem mailItem)
        {
            string tempPath = String.Empty;
            string filename = String.Empty;

            try
            {
                DateTime sentOn = mailItem.SentOn;
                filename += mailItem.SentOn.ToString("yyyyMMdd_HHmm_");

                if (!String.IsNullOrWhiteSpace(mailItem.SenderEmailAddress))
                {
                    filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.SenderEmailAddress, true);
                }

                if (!String.IsNullOrWhiteSpace(mailItem.Subject))
                {
                    filename += "_";
                    filename += Elvobex.Tools.NFSystemTools.MakeStringFileSystemCompatible(mailItem.Subject, true);
                }
                else
                {
                    filename += "_WithoutSubject";
                }

                if (filename.Length > MAX_FILENAME_LENGTH)
                {
                    filename = filename.Substring(0, MAX_FILENAME_LENGTH);
                }

                tempPath = FileSystem.Path.Combine(FileSystem.Path.GetTempPath(), filename + ".msg");
                ((Outlook._MailItem)mailItem).SaveAs(tempPath, Outlook.OlSaveAsType.olMSG);

                if (String.IsNullOrWhiteSpace(tempPath) || !FileSystem.File.Exists(tempPath))
                {
                    return;
                }
                AddToFilePool(tempPath);
            }
            catch (Exception ex)
            {
                Elvobex.Tools.NFDebugTools.WriteExceptionToFileWithAddText(ex, "Error in Elvobex Outlook Add-In", _LoggingFilename);
            }
            finally
            {
                if (!String.IsNullOrWhiteSpace(tempPath) && FileSystem.File.Exists(tempPath))
                {
                    Elvobex.Tools.NFSystemTools.DeleteLockedFile(tempPath, 5000);
                }
            }
        }

        /// <summary>
        /// Delegates entirely to the base initialization; there is no Outlook-specific setup.
        /// </summary>
        public override bool Initialize()
        {
            return base.Initialize();
        }

        public override string ToString()
        {
            return base.ToString();
        }        
    }
}

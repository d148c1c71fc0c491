/*
 * Connects the Word application object to the PluginBase workflow. Attach passes the active
 * window's document file to AttachToElvobexProject after saving pending changes. When text is
 * selected in an editable document, it first inserts a uniquely named bookmark around the
 * selection so the attachment can point at it. AddToFilePool hands the document's path to the base
 * AddToFilePool(string) but refuses documents with unsaved changes. Both methods start by reading
 * ActiveWindow inside try, where an exception means no window is open and a message box is shown.
 */
using AddinExpress.MSO;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using Elvobex.Tools;
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OfficeWord = Microsoft.Office.Interop.Word;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
    public class WordPlugin : PluginBase
    {
        private bool _Disposed;
        private OfficeWord._Application _WordApp;
        private readonly object _LockObject = new object();

        public WordPlugin(IGuidProvider guidProvider,
                          ITimeProvider timeProvider,
                          System.IO.Abstractions.IFileSystem fileSystem,
                          OfficeWord._Application wordApp,
                          string loggingFilename)
                          : base(guidProvider,
                                  timeProvider,
                                  fileSystem,
                                  loggingFilename)
        {
            _WordApp = wordApp;
        }

        public void Attach(AttachAction attachAction)
        {
            OfficeWord.Window window;
            try
            {
                window = _WordApp.ActiveWindow;
            }
            catch
            {
                MessageBox.Show("Kein aktives Fenster.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            // The document is taken from the active window, so the selection read further down
            // belongs to the same document.
            OfficeWord.Document document = window.Document;

            if (document == null)
            {
                return;
            }

            // Requires an existing file at FullName. A new, never-saved document fails this check,
            // and the user is asked to save it manually.
            if (String.IsNullOrWhiteSpace(document.FullName) || !FileSystem.File.Exists(document.FullName))
            {
                MessageBox.Show("Das Word-Dokument wurde noch nicht gespeichert. Bitte speichern Sie das Dokument und wenden Sie den Befehl anschließend erneut an.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            
            if (!document.Saved)
            {
                document.Save();
            }

            AttachmentTargetType targetType = AttachmentTargetType.Document;
            string targetData = String.Empty;

            string selectionText = window.Selection.Text;
            // A bookmark is added only when the selection contains non-whitespace text and the
            // document is not read-only. Otherwise the target stays the whole document.
            if (!String.IsNullOrWhiteSpace(selectionText) && !document.ReadOnly)
            {
                // The name is "NF_" plus the GUID in "N" format, which is 32 hex digits without
                // hyphens, giving a 35-character name that is new on each call.
                string bookmarkName = "NF_" + GuidProvider.NewGuid().ToString("N");
                object selectionRange = window.Selection.Range;
                document.Bookmarks.Add(bookmarkName, ref selectionRange);
                // Saved again so the new bookmark exists in the file on disk before that file's
                // path is handed on.
                document.Save();

                targetType = AttachmentTargetType.Bookmark;
                targetData = bookmarkName;
            }

            // selectionText is passed even when no bookmark was created, for example for a
            // read-only document with selected text.
            AttachToElvobexProject(AttachmentType.FileSystem,
                                   attachAction,
                                   document.FullName,
                                   false,
                                   DateTime.Now.ToString(),
                                   document.Name,
                                   targetType,
                                   targetData,
                                   String.Empty,
                                   0,
                                   String.Empty,
                                   0,
                                   selectionText,
                                   false,
                                   "text/plain",
                                   String.Empty,
                                   true,
                                   true);
        }

        public void AddToFilePool()
        {
            OfficeWord.Window window;
            try
            {
                window = _WordApp.ActiveWindow;
            }
            catch
            {
                MessageBox.Show("Kein aktives Fenster.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            OfficeWord.Document document = window.Document;

            if (document == null)
            {
                return;
            }

            // Unlike Attach, unsaved changes are not saved automatically here. The user gets the
            // save message and the command ends without adding anything.
            if (!document.Saved)
            {
                MessageBox.Show("Das Word-Dokument wurde noch nicht gespeichert. Bitte speichern Sie das Dokument und wenden Sie den Befehl anschließend erneut an.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            AddToFilePool(document.FullName);
        }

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

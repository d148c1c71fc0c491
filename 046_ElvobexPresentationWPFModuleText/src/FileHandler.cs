/*
 * Loads and saves the text control's document by file name, choosing the format from the
 * extension, and tracks the current name and dirty flag for the view. Every successful open or
 * Save As moves the file to the front of the MRUFiles setting and trims the list to MRUMaxFiles.
 * It then saves the settings and rebuilds the ribbon's recent list. The static PDF properties hold
 * one set of options shared by every instance. FileDragDropHandler applies the same extension list
 * to dropped files.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Microsoft.Win32;
using Elvobex.Tools;
using TXTextControl;
using TextEditorSettings = Elvobex.Presentation.WPF.Module.TextEditor.Properties.Settings;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// Opens and saves the editor's document, keeps its name and dirty state, the recent files list (MRUFiles in the
    /// module's settings) and the PDF options that the PDF options dialog edits.
    /// </summary>
    public class FileHandler
    {
        private readonly TXTextControl.WPF.TextControl _TextControl;

        public FileHandler(NFTextEditorViewUserControl view, TXTextControl.WPF.TextControl textControl)
        {
            _TextControl = textControl;
        }

        public string DocumentFileName { get; set; } = string.Empty;
        /// <summary>
        /// Falls back to the product name for a document that has not been saved yet.
        /// </summary>
        public string DocumentTitle => string.IsNullOrEmpty(DocumentFileName) ? NFTextEditorViewUserControl.ProductName : Path.GetFileName(DocumentFileName);
        public bool DocumentDirty { get; set; }
        public bool SuspendChangeEvents { get; set; }
        public RibbonGalleryCategory RecentDocsCategory { get; set; }

        public static string PDFCertFilePath { get; set; } = string.Empty;
        public static string PDFCertPasswd { get; set; } = string.Empty;
        public static string PDFUserPassword { get; set; } = string.Empty;
        public static string PDFMasterPassword { get; set; } = string.Empty;
        public static DocumentAccessPermissions PDFDocumentAccessPermissions { get; set; } = DocumentAccessPermissions.AllowAll;
        public static PDFImportSettings PDFImportSettings { get; set; } = PDFImportSettings.GenerateParagraphs;
        public static bool PDFEmbeddableFontsOnly { get; set; }

        /// <summary>
        /// Opens DocumentFileName, or the file the user picks when it is empty. False when the user cancels.
        /// </summary>
        public bool FileOpen()
        {
            // A preset DocumentFileName, such as the one RecentFileSelected sets, skips the
            // dialog.
            if (string.IsNullOrEmpty(DocumentFileName))
            {
                var dialog = new OpenFileDialog { Title = Strings.FileHandler_FileOpen_Datei_wählen, Filter = Strings.FileHandler_FileOpen_Unterstützte_Formate____rtf___doc___docx___html___htm___txt___pdf___tx____rtf___doc___docx___html___htm___txt___pdf___tx };
                if (dialog.ShowDialog() != true) return false;
                DocumentFileName = dialog.FileName;
            }
            // The flag tells the Changed handler to ignore the edits that Load makes, so a load is
            // not taken for a user edit.
            SuspendChangeEvents = true;
            _TextControl.Load(DocumentFileName, StreamTypeOf(DocumentFileName));
            SuspendChangeEvents = false;
            DocumentDirty = false;
            AddRecentFile(DocumentFileName);
            return true;
        }

        public void FileSave()
        {
            // With no name yet, saving becomes a Save As in RTF, which also sets the name.
            if (string.IsNullOrEmpty(DocumentFileName)) { FileSaveAs(StreamType.RichTextFormat); return; }
            _TextControl.Save(DocumentFileName, StreamTypeOf(DocumentFileName));
            DocumentDirty = false;
        }

        /// <summary>
        /// Saves the document under a name the user picks; gives that name, or an empty one when the user cancels.
        /// </summary>
        public string FileSaveAs(StreamType streamType)
        {
            // Only PDF with the embeddable-fonts option is refused; plain PDF goes on to the
            // dialog.
            if (streamType == StreamType.AdobePDF && PDFEmbeddableFontsOnly)
            {
                // PDF/A export is a licensed feature this program does not hold.
                MessageBox.Show(Strings.FileHandler_FileSaveAs_Der_Export_in_eine_PDF_A_Datei_wird_von_der_aktuellen_Elvobex_Lizenz_nicht_unterstützt_, Strings.FileHandler_FileSaveAs_Hinweis);
                return string.Empty;
            }
            var dialog = new SaveDocumentFileDialog { SelectedFileType = streamType };
            if (dialog.ShowDialog() != true) return string.Empty;
            _TextControl.Save(dialog.FileName, streamType);
            // The name is taken only after Save returns, so a save that throws keeps the old name
            // and dirty state.
            DocumentFileName = dialog.FileName;
            DocumentDirty = false;
            AddRecentFile(dialog.FileName);
            return dialog.FileName;
        }

        public void InitRecentFiles()
        {
            if (RecentDocsCategory == null) return;
            RecentDocsCategory.Items.Clear();
            if (TextEditorSettings.Default.MRUFiles == null) return;
            foreach (string fileName in TextEditorSettings.Default.MRUFiles)
                RecentDocsCategory.Items.Add(new RibbonGalleryItem { Content = fileName, Tag = fileName });
        }

        public void RecentFileSelected(RibbonGalleryItem item)
        {
            if (item == null) return;
            // Only a Yes saves; No discards the changes, and the chosen file then replaces the
            // document.
            if (DocumentDirty && MessageBox.Show(Strings.FileHandler_RecentFileSelected_Save_changes_to_ + DocumentTitle + "?", Strings.FileHandler_RecentFileSelected_Question, MessageBoxButton.YesNo) == MessageBoxResult.Yes) FileSave();
            DocumentFileName = (string)item.Tag;
            FileOpen();
        }

        private void AddRecentFile(string fileName)
        {
            // Creates and stores the collection the first time it is null.
            var files = TextEditorSettings.Default.MRUFiles ?? (TextEditorSettings.Default.MRUFiles = new System.Collections.Specialized.StringCollection());
            files.Remove(fileName);
            // Remove then Insert keeps each name once, newest first. With MRUMaxFiles 3 and files
            // A, B, C, adding B gives B, A, C. Adding D then gives D, B, A, C, which is trimmed to
            // D, B, A. A limit below 1 still keeps one entry.
            files.Insert(0, fileName);
            while (files.Count > Math.Max(1, TextEditorSettings.Default.MRUMaxFiles)) files.RemoveAt(files.Count - 1);
            TextEditorSettings.Default.Save();
            InitRecentFiles();
        }

        private static StreamType StreamTypeOf(string fileName)
        {
            // Matching ignores case. .rtf, unknown extensions and missing extensions all load and
            // save as RTF.
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".doc": return StreamType.MSWord;
                case ".docx": return StreamType.WordprocessingML;
                case ".htm": case ".html": return StreamType.HTMLFormat;
                case ".txt": return StreamType.PlainText;
                case ".pdf": return StreamType.AdobePDF;
                case ".tx": return StreamType.InternalUnicodeFormat;
                default: return StreamType.RichTextFormat;
            }
        }
    }

    /// <summary>
    /// Decides whether files dragged over the editor can be dropped: exactly one file of a type the editor opens.
    /// </summary>
    public class FileDragDropHandler
    {
        private static readonly string[] Extensions = { ".rtf", ".doc", ".docx", ".htm", ".html", ".txt", ".pdf", ".tx" };

        public bool CanDrop { get; private set; }
        public string FileName { get; private set; } = string.Empty;

        public void CheckDraggedFiles(string[] files)
        {
            // A drag of several files, of none, or of one with another extension is refused and
            // clears FileName.
            CanDrop = files != null && files.Length == 1 && Array.IndexOf(Extensions, Path.GetExtension(files[0]).ToLowerInvariant()) >= 0;
            FileName = CanDrop ? files[0] : string.Empty;
        }

        public DragDropEffects GetDragDropEffect(DragDropEffects allowedEffects)
        {
            // Copy is offered whenever the source allows it, whatever CanDrop says.
            return (allowedEffects & DragDropEffects.Copy) != 0 ? DragDropEffects.Copy : DragDropEffects.None;
        }
    }
}

/*
 * Connects the Excel application object to the PluginBase workflow, handing the active workbook's
 * file either to AttachToElvobexProject or to the base AddToFilePool(string). Both entry points
 * first read ActiveWindow inside a try block, where an exception means no window is open and a
 * message box is shown. They then read ActiveWorkbook and return silently when it is null. Attach
 * requires the file to exist on disk and saves pending changes. AddToFilePool only requires a
 * non-empty Path.
 */
using AddinExpress.MSO;
using MELTETIX.Common.Infrastructure;
using MELTETIX.Common.Tools.Interfaces;
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OfficeExcel = Microsoft.Office.Interop.Excel;

namespace Elvobex.Presentation.Plugin.Office.Applications
{
    public class ExcelPlugin : PluginBase
    {
        private bool _Disposed;
        private OfficeExcel._Application _ExcelApp;
        private readonly object _LockObject = new object();

        public ExcelPlugin(IGuidProvider guidProvider,
                           ITimeProvider timeProvider,
                           System.IO.Abstractions.IFileSystem fileSystem,
                           OfficeExcel._Application excelApp,
                           string loggingFilename)
                           : base(guidProvider,
                                  timeProvider,
                                  fileSystem,
                                  loggingFilename)
        {
            // Stores the interop object; the guid, time and file system providers and the log file
            // name go to the base constructor.
            _ExcelApp = excelApp;
        }

        /// <summary>
        /// Attaches the active workbook as saved on disk, pointing at the active worksheet, as
        /// WordPlugin and PowerPointPlugin attach their documents.
        /// </summary>
        public void Attach(AttachAction attachAction)
        {
            try
            {
                // The value is discarded. Reading the property only detects, through the
                // exception, that no Excel window is active.
                var window = _ExcelApp.ActiveWindow;
            }
            catch
            {
                MessageBox.Show("Kein aktives Fenster.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            OfficeExcel.Workbook workbook = _ExcelApp.ActiveWorkbook;

            if (workbook == null)
            {
                return;
            }

            // A workbook that was never saved has no file behind FullName. It is rejected here
            // rather than saved to a location the user never chose.
            if (String.IsNullOrWhiteSpace(workbook.FullName) || !FileSystem.File.Exists(workbook.FullName))
            {
                MessageBox.Show("Die Excel Mappe wurde noch nicht gespeichert. Bitte speichern Sie die Mappe und wenden Sie den Befehl anschließend erneut an.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }

            // Pending changes are written first, so the file that is handed on matches what the
            // user currently sees.
            if (!workbook.Saved)
            {
                workbook.Save();
            }

            AttachmentTargetType targetType = AttachmentTargetType.Document;
            string targetData = String.Empty;
            // A chart sheet, or any other sheet that is not a Worksheet, leaves the cast null and
            // the target stays the whole document. Otherwise the worksheet's name becomes the
            // target data.
            OfficeExcel.Worksheet worksheet = _ExcelApp.ActiveSheet as OfficeExcel.Worksheet;
            if (worksheet != null)
            {
                targetType = AttachmentTargetType.Worksheet;
                targetData = worksheet.Name;
            }

            AttachToElvobexProject(AttachmentType.FileSystem, attachAction, workbook.FullName, false, DateTime.Now.ToString(),
                workbook.Name, targetType, targetData, String.Empty,
                0, String.Empty, 0, String.Empty, false, "text/plain",
                String.Empty, true, true);
        }

        public void AddToFilePool()
        {
            try
            {
                var window = _ExcelApp.ActiveWindow;
            }
            catch
            {
                MessageBox.Show("Kein aktives Fenster.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            OfficeExcel.Workbook workbook = _ExcelApp.ActiveWorkbook;

            if (workbook == null)
            {
                return;
            }

            // Only a non-empty Path is required here. Unlike Attach, this method does not check
            // that the file exists, does not look at unsaved changes and saves nothing.
            if (String.IsNullOrWhiteSpace(workbook.Path))
            {
                MessageBox.Show("Die Excel Mappe wurde noch nicht gespeichert. Bitte speichern Sie die Mappe und wenden Sie den Befehl anschließend erneut an.", "Microsoft Office Add-In für Elvobex Manager");
                return;
            }
            AddToFilePool(workbook.FullName);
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

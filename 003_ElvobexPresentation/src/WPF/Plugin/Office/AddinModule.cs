/*
 * Adds an Add-in Express ribbon tab to Outlook, Word, Excel and PowerPoint and sends the user's
 * current item or document to Elvobex. Each ribbon click checks the host accessors in the order
 * Word, Excel, PowerPoint, Outlook and builds a short-lived plugin for the first one that is not
 * null. The plugin gets the shared GUID, time and file-system providers and the log file name. If
 * its Initialize succeeds, the handler calls Attach with an action or calls AddToFilePool. In
 * Outlook, startup hooks an OlItems_SinkHelper to the Sent Items collection through a COM
 * connection point. When an item arrives there, ItemAdd reads four pending flags on the module,
 * clears the first one that is set, and runs the matching action on the new mail item. Errors that
 * Add-in Express reports are written to a log file and shown in a message box.
 */
using AddinExpress.MSO;
using MELTETIX.Common.Infrastructure;
using Elvobex.Presentation.Plugin.Office.Applications;
using MELTETIX.Common.Tools.Interfaces;
using Elvobex.Presentation.Plugin.Office.Properties;
using MELTETIX.Common.Tools;
using Elvobex.Tools;
using System;
using System.ComponentModel;
using System.IO.Abstractions;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Elvobex.Presentation.WPF.Plugin.Office
{
    /// <summary>
    /// The Guid and ProgId identify the COM class that Office loads and that the registration
    /// functions below register. Changing either one makes it a different add-in registration.
    /// </summary>
    [Guid("F9DAE744-4499-4345-80B2-F4E23588E2AD")]
    [ProgId("NF_Plugin_Office.AddinModule")]
    public class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// This log file name is passed to every plugin and to the error handler. The error dialog
        /// tells the user to look for this file in Elvobex's Logs directory.
        /// </summary>
        public readonly string _LoggingFilename = "NFOfficePlugin_ErrorLog.txt";

        /// <summary>
        /// Visual styles are enabled before the components are built, so WinForms UI shown later
        /// uses themed rendering.
        /// </summary>
        public AddinModule()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
        }

        private IContainer components;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabElvobexPlugin;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupAttach;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonToList;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonToStructure;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonSelect;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonButtonToFilePool;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGroupFilePool;

        /// <summary>
        /// The container is created lazily if it is missing. InitializeComponent already assigns
        /// one during construction, so normally the container holding the ribbon controls is
        /// returned.
        /// </summary>
        public override IContainer GetContainer()
        {
            if (components == null)
            {
                components = new Container();
            }
            return components;
        }

        /// <summary>
        /// COM registration calls this with the type being registered and hands the work to Add-in
        /// Express; unregistration below mirrors it.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            ADXRegister(t);
        }

        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            ADXUnregister(t);
        }

        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        /// <summary>
        /// This is null when the running Add-in Express module is not an AddinModule, because of
        /// the as-cast.
        /// </summary>
        public static AddinModule CurrentInstance
        {
            get
            {
                return ADXAddinModule.CurrentInstance as AddinModule;
            }
        }

        /// <summary>
        /// Each host accessor uses an as-cast and returns null when the host is a different
        /// application. The click handlers rely on that null to choose which plugin to build.
        /// </summary>
        public global::Microsoft.Office.Interop.Excel._Application ExcelApp
        {
            get
            {
                return this.HostApplication as global::Microsoft.Office.Interop.Excel._Application;
            }
        }

        public global::Microsoft.Office.Interop.Word._Application WordApp
        {
            get
            {
                return this.HostApplication as global::Microsoft.Office.Interop.Word._Application;
            }
        }

        public global::Microsoft.Office.Interop.Outlook._Application OutlookApp
        {
            get
            {
                return this.HostApplication as global::Microsoft.Office.Interop.Outlook._Application;
            }
        }

        public global::Microsoft.Office.Interop.PowerPoint._Application PowerPointApp
        {
            get
            {
                return this.HostApplication as global::Microsoft.Office.Interop.PowerPoint._Application;
            }
        }

        /// <summary>
        /// These stay null until AddinInitialize assigns them, and they are handed unchanged to
        /// every plugin created by clicks or by ItemAdd.
        /// </summary>
        public IGuidProvider GuidProvider { get; set; }
        public ITimeProvider TimeProvider { get; set; }
        public IFileSystem FileSystem { get; set; }

        #region Outlook Send and attach

        /// <summary>
        /// ItemAdd consumes these flags in the order BySelection, ToStructure, ToList, AddToPool.
        /// Only the first flag that is true is acted on and cleared per added item. For example, if
        /// ToList and AddToPool are both true, the first sent item goes to the list and the next
        /// one goes to the pool.
        /// </summary>
        public bool SendAndAttachToList { get; set; }
        public bool SendAndAttachToStructure { get; set; }
        public bool SendAndAttachBySelection { get; set; }

        public bool SendAndAddToPool { get; set; }

        /// <summary>
        /// This is a direct cast, so it throws on any host other than Outlook. The startup handler
        /// calls it only after OutlookApp has proved non-null.
        /// </summary>
        public global::Microsoft.Office.Interop.Outlook.Application OutlookHost()
        {
            return (global::Microsoft.Office.Interop.Outlook.Application)this.HostApplication;
        }

        /// <summary>
        /// The sink and the Sent folder are created at startup in Outlook and released in
        /// AddinBeginShutdown.
        /// </summary>
        public OlItems_SinkHelper OlItems { get; set; }

        public global::Microsoft.Office.Interop.Outlook.MAPIFolder SentFolder { get; set; }

        #region Controller

        private void AddinModule_OnRegister(object sender, EventArgs e)
        {
        }

        private void AddinModule_OnUnregister(object sender, EventArgs e)
        {
        }

        #endregion

        #region Add-in Express Designer generated code

        private void AddinModule_AddinInitialize(object sender, EventArgs e)
        {
            // The real system providers are created here, so the plugins get working GUID, clock
            // and file-system access once initialization has run.
            GuidProvider = new SystemGuidProvider();
            TimeProvider = new SystemTimeProvider();
            FileSystem = new FileSystem();
        }

        /// <summary>
        /// This runs only in Outlook, where it subscribes to the default Sent Mail folder's Items
        /// events. Any exception is swallowed, and the add-in then runs without reacting to sent
        /// items. The MAPI namespace is released in finally, but SentFolder is kept alive until
        /// shutdown.
        /// </summary>
        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            global::Microsoft.Office.Interop.Outlook.NameSpace outlookNameSpace = null;
            try
            {
                if (this.OutlookApp != null)
                {
                    this.OlItems = new OlItems_SinkHelper(this);
                    outlookNameSpace = this.OutlookHost().GetNamespace("MAPI");
                    this.SentFolder = outlookNameSpace.Session.GetDefaultFolder(
                        global::Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderSentMail);

                    // The Items collection itself becomes the sink's connection point container,
                    // and the sink releases it when it disconnects. The result of ConnectTo is not
                    // checked.
                    this.OlItems.ConnectTo(this.SentFolder.Items);
                }
            }
            catch
            {
            }
            finally
            {
                if (outlookNameSpace != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookNameSpace);
                }
            }
        }

        /// <summary>
        /// The sink is disposed first so it unadvises from the Items collection. Only then is the
        /// folder's COM reference released.
        /// </summary>
        private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
        {
            if (this.OlItems != null)
            {
                this.OlItems.Dispose();
            }

            if (this.SentFolder != null)
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.SentFolder);
            }
        }

        private void AddinModule_AddinFinalize(object sender, EventArgs e)
        {
        }
        #endregion

        #endregion

        /// <summary>
        /// The inner exception is logged together with the Add-in Express message, and the user
        /// then sees a German error dialog that points to the log file.
        /// </summary>
        private void AddinModule_OnError(ADXErrorEventArgs e)
        {
            NFDebugTools.WriteExceptionToFileWithAddText(e.ADXError.InnerException, "Error in Elvobex Office Add-In:\n\n" + e.ADXError.Message, _LoggingFilename);
            System.Windows.Forms.MessageBox.Show("Fehler in Elvobex Office Add-In:\n\n" + e.ADXError.Message +
                "\n\nWeitere Informationen befinden sich in der Datei " + _LoggingFilename + " im Logs-Verzeichnis von Elvobex.",
                "Microsoft Office Add-In für Elvobex Manager", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// This is left empty even though HandleShortcuts is enabled in InitializeComponent.
        /// </summary>
        private void AddinModule_OnKeyDown(object sender, ADXKeyDownEventArgs e)
        {
        }

        /// <summary>
        /// This handles the selection button. The first host accessor that is not null decides the
        /// plugin, and the using block disposes the plugin after this single click. If Initialize
        /// returns false, nothing else happens. Only the Outlook branch also passes the ribbon's
        /// control.Context and this module to Attach.
        /// </summary>
        private void adxRibbonButtonSelect_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (WordApp != null)
            {
                using (WordPlugin wordPlugin = new WordPlugin(GuidProvider, TimeProvider, FileSystem, WordApp, _LoggingFilename))
                {
                    if (wordPlugin.Initialize())
                    {
                        wordPlugin.Attach(AttachAction.AttachBox);
                    }
                }
            }
            else if (ExcelApp != null)
            {
                using (ExcelPlugin excelPlugin = new ExcelPlugin(GuidProvider, TimeProvider, FileSystem, ExcelApp, _LoggingFilename))
                {
                    if (excelPlugin.Initialize())
                    {
                        excelPlugin.Attach(AttachAction.AttachBox);
                    }
                }
            }
            else if (PowerPointApp != null)
            {
                using (PowerPointPlugin powerPointPlugin = new PowerPointPlugin(GuidProvider, TimeProvider, FileSystem, PowerPointApp, _LoggingFilename))
                {
                    if (powerPointPlugin.Initialize())
                    {
                        powerPointPlugin.Attach(AttachAction.AttachBox);
                    }
                }
            }
            else if (OutlookApp != null)
            {
                using (OutlookPlugin outlookPlugin = new OutlookPlugin(GuidProvider, TimeProvider, FileSystem, OutlookApp, _LoggingFilename))
                {
                    if (outlookPlugin.Initialize())
                    {
                        outlookPlugin.Attach(AttachAction.AttachBox, control.Context, this);
                    }
                }
            }
        }

        /// <summary>
        /// This handles the same host dispatch as the selection button, but with
        /// AttachAction.ToStructure.
        /// </summary>
        private void adxRibbonButtonToStructure_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (WordApp != null)
            {
                using (WordPlugin wordPlugin = new WordPlugin(GuidProvider, TimeProvider, FileSystem, WordApp, _LoggingFilename))
                {
                    if (wordPlugin.Initialize())
                    {
                        wordPlugin.Attach(AttachAction.ToStructure);
                    }
                }
            }
            else if (ExcelApp != null)
            {
                using (ExcelPlugin excelPlugin = new ExcelPlugin(GuidProvider, TimeProvider, FileSystem, ExcelApp, _LoggingFilename))
                {
                    if (excelPlugin.Initialize())
                    {
                        excelPlugin.Attach(AttachAction.ToStructure);
                    }
                }
            }
            else if (PowerPointApp != null)
            {
                using (PowerPointPlugin powerPointPlugin = new PowerPointPlugin(GuidProvider, TimeProvider, FileSystem, PowerPointApp, _LoggingFilename))
                {
                    if (powerPointPlugin.Initialize())
                    {
                        powerPointPlugin.Attach(AttachAction.ToStructure);
                    }
                }
            }
            else if (OutlookApp != null)
            {
                using (OutlookPlugin outlookPlugin = new OutlookPlugin(GuidProvider, TimeProvider, FileSystem, OutlookApp, _LoggingFilename))
                {
                    if (outlookPlugin.Initialize())
                    {
                        outlookPlugin.Attach(AttachAction.ToStructure, control.Context, this);
                    }
                }
            }
        }

        /// <summary>
        /// This handles the same host dispatch as the selection button, but with
        /// AttachAction.ToList.
        /// </summary>
        private void adxRibbonButtonToList_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (WordApp != null)
            {
                using (WordPlugin wordPlugin = new WordPlugin(GuidProvider, TimeProvider, FileSystem, WordApp, _LoggingFilename))
                {
                    if (wordPlugin.Initialize())
                    {
                        wordPlugin.Attach(AttachAction.ToList);
                    }
                }
            }
            else if (ExcelApp != null)
            {
                using (ExcelPlugin excelPlugin = new ExcelPlugin(GuidProvider, TimeProvider, FileSystem, ExcelApp, _LoggingFilename))
                {
                    if (excelPlugin.Initialize())
                    {
                        excelPlugin.Attach(AttachAction.ToList);
                    }
                }
            }
            else if (PowerPointApp != null)
            {
                using (PowerPointPlugin powerPointPlugin = new PowerPointPlugin(GuidProvider, TimeProvider, FileSystem, PowerPointApp, _LoggingFilename))
                {
                    if (powerPointPlugin.Initialize())
                    {
                        powerPointPlugin.Attach(AttachAction.ToList);
                    }
                }
            }
            else if (OutlookApp != null)
            {
                using (OutlookPlugin outlookPlugin = new OutlookPlugin(GuidProvider, TimeProvider, FileSystem, OutlookApp, _LoggingFilename))
                {
                    if (outlookPlugin.Initialize())
                    {
                        outlookPlugin.Attach(AttachAction.ToList, control.Context, this);
                    }
                }
            }
        }

        /// <summary>
        /// The file-pool button uses the same host dispatch but calls AddToFilePool. As before,
        /// only Outlook gets the ribbon context and the module.
        /// </summary>
        private void adxRibbonButtonToFilePool_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (WordApp != null)
            {
                using (WordPlugin wordPlugin = new WordPlugin(GuidProvider, TimeProvider, FileSystem, WordApp, _LoggingFilename))
                {
                    if (wordPlugin.Initialize())
                    {
                        wordPlugin.AddToFilePool();
                    }
                }
            }
            else if (ExcelApp != null)
            {
                using (ExcelPlugin excelPlugin = new ExcelPlugin(GuidProvider, TimeProvider, FileSystem, ExcelApp, _LoggingFilename))
                {
                    if (excelPlugin.Initialize())
                    {
                        excelPlugin.AddToFilePool();
                    }
                }
            }
            else if (PowerPointApp != null)
            {
                using (PowerPointPlugin powerPointPlugin = new PowerPointPlugin(GuidProvider, TimeProvider, FileSystem, PowerPointApp, _LoggingFilename))
                {
                    if (powerPointPlugin.Initialize())
                    {
                        powerPointPlugin.AddToFilePool();
                    }
                }
            }
            else if (OutlookApp != null)
            {
                using (OutlookPlugin outlookPlugin = new OutlookPlugin(GuidProvider, TimeProvider, FileSystem, OutlookApp, _LoggingFilename))
                {
                    if (outlookPlugin.Initialize())
                    {
                        outlookPlugin.AddToFilePool(control.Context, this);
                    }
                }
            }
        }

        /// <summary>
        /// Disposing the container also disposes the ribbon tab, groups and buttons that
        /// InitializeComponent created in it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This builds one tab with two groups, Attach with three buttons and FilePool with one,
        /// and wires the click and lifecycle handlers. The Ribbons flags limit every control to
        /// Outlook inspector, Excel workbook, Word document and PowerPoint presentation ribbons.
        /// SupportedApps lists the same four hosts, and RegisterForAllUsers registers machine-wide.
        /// The Id strings identify the controls to Office, so changing them creates new controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRibbonTabElvobexPlugin = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGroupAttach = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonSelect = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonToStructure = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonButtonToList = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRibbonGroupFilePool = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRibbonButtonToFilePool = new AddinExpress.MSO.ADXRibbonButton(this.components);
            // 
            // adxRibbonTabElvobexPlugin
            // 
            resources.ApplyResources(this.adxRibbonTabElvobexPlugin, "adxRibbonTabElvobexPlugin");
            this.adxRibbonTabElvobexPlugin.Controls.Add(this.adxRibbonGroupAttach);
            this.adxRibbonTabElvobexPlugin.Controls.Add(this.adxRibbonGroupFilePool);
            this.adxRibbonTabElvobexPlugin.Id = "adxRibbonTab_bef689024fd541ebb2e52e7b92dc0332";
            this.adxRibbonTabElvobexPlugin.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument)
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            // 
            // adxRibbonGroupAttach
            // 
            resources.ApplyResources(this.adxRibbonGroupAttach, "adxRibbonGroupAttach");
            this.adxRibbonGroupAttach.Controls.Add(this.adxRibbonButtonSelect);
            this.adxRibbonGroupAttach.Controls.Add(this.adxRibbonButtonToStructure);
            this.adxRibbonGroupAttach.Controls.Add(this.adxRibbonButtonToList);
            this.adxRibbonGroupAttach.Id = "adxRibbonGroup_155c15ecb0374be1b246b63d45bf1918";
            this.adxRibbonGroupAttach.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupAttach.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            // 
            // adxRibbonButtonSelect
            // 
            resources.ApplyResources(this.adxRibbonButtonSelect, "adxRibbonButtonSelect");
            this.adxRibbonButtonSelect.Glyph = global::Elvobex.Presentation.Plugin.Office.Properties.Resources.Anbindung_Dialog_32x32px;
            this.adxRibbonButtonSelect.Id = "adxRibbonButton_a7a1621a0e7444208e774e31445c3084";
            this.adxRibbonButtonSelect.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonSelect.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            this.adxRibbonButtonSelect.Size = AddinExpress.MSO.ADXRibbonXControlSize.ADXRibbonXControlSizeLarge;
            this.adxRibbonButtonSelect.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonSelect_OnClick);
            // 
            // adxRibbonButtonToStructure
            // 
            resources.ApplyResources(this.adxRibbonButtonToStructure, "adxRibbonButtonToStructure");
            this.adxRibbonButtonToStructure.Glyph = global::Elvobex.Presentation.Plugin.Office.Properties.Resources.Anbindung_Struktur_32x32px;
            this.adxRibbonButtonToStructure.Id = "adxRibbonButton_c6204d2e6cdd46d2aeca236cee8e9caf";
            this.adxRibbonButtonToStructure.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonToStructure.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            this.adxRibbonButtonToStructure.Size = AddinExpress.MSO.ADXRibbonXControlSize.ADXRibbonXControlSizeLarge;
            this.adxRibbonButtonToStructure.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonToStructure_OnClick);
            // 
            // adxRibbonButtonToList
            // 
            resources.ApplyResources(this.adxRibbonButtonToList, "adxRibbonButtonToList");
            this.adxRibbonButtonToList.Glyph = global::Elvobex.Presentation.Plugin.Office.Properties.Resources.Anbindung_Liste_32x32px;
            this.adxRibbonButtonToList.Id = "adxRibbonButton_258c6fc1c3524de19250fcf0f6ea7c9c";
            this.adxRibbonButtonToList.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonToList.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            this.adxRibbonButtonToList.Size = AddinExpress.MSO.ADXRibbonXControlSize.ADXRibbonXControlSizeLarge;
            this.adxRibbonButtonToList.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonToList_OnClick);
            // 
            // adxRibbonGroupFilePool
            // 
            resources.ApplyResources(this.adxRibbonGroupFilePool, "adxRibbonGroupFilePool");
            this.adxRibbonGroupFilePool.Controls.Add(this.adxRibbonButtonToFilePool);
            this.adxRibbonGroupFilePool.Id = "adxRibbonGroup_cd62e6398d13484ca49051f460add191";
            this.adxRibbonGroupFilePool.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGroupFilePool.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            // 
            // adxRibbonButtonToFilePool
            // 
            resources.ApplyResources(this.adxRibbonButtonToFilePool, "adxRibbonButtonToFilePool");
            this.adxRibbonButtonToFilePool.Glyph = Elvobex.Presentation.Plugin.Office.Properties.Resources.window_filepoolmodule_32x32_up;
            this.adxRibbonButtonToFilePool.Id = "adxRibbonButton_36223fa2ff0b494bb28f5e11acb0ceab";
            this.adxRibbonButtonToFilePool.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonButtonToFilePool.Ribbons = ((AddinExpress.MSO.ADXRibbons)((((AddinExpress.MSO.ADXRibbons.ADXRibbonOutlookInspector | AddinExpress.MSO.ADXRibbons.ADXRibbonExcelWorkbook) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonWordDocument) 
            | AddinExpress.MSO.ADXRibbons.ADXRibbonPowerPointPresentation)));
            this.adxRibbonButtonToFilePool.Size = AddinExpress.MSO.ADXRibbonXControlSize.ADXRibbonXControlSizeLarge;
            this.adxRibbonButtonToFilePool.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonButtonToFilePool_OnClick);
            // 
            // AddinModule
            // 
            resources.ApplyResources(this, "$this");
            this.HandleShortcuts = true;
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook | AddinExpress.MSO.ADXOfficeHostApp.ohaWord | AddinExpress.MSO.ADXOfficeHostApp.ohaPowerPoint | AddinExpress.MSO.ADXOfficeHostApp.ohaExcel;
            this.AddinInitialize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinInitialize);
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinFinalize += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinFinalize);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnError += new AddinExpress.MSO.ADXError_EventHandler(this.AddinModule_OnError);
            this.OnKeyDown += new AddinExpress.MSO.ADXKeyDown_EventHandler(this.AddinModule_OnKeyDown);
            this.OnRegister += new System.EventHandler(this.AddinModule_OnRegister);
            this.OnUnregister += new System.EventHandler(this.AddinModule_OnUnregister);
        }
    }

    /// <summary>
    /// Internal helper for the event handling magic
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class OlItems_SinkHelper : IFolderItemsEvents, IDisposable
    {
        /// <summary>
        /// This guards FreeState so the connection is removed only once, whether Dispose or the
        /// finalizer gets there first.
        /// </summary>
        private bool disposed;
        /// <summary>
        /// This holds the Items collection cast to a connection point container. It is kept so
        /// RemoveConnection can release it.
        /// </summary>
        System.Runtime.InteropServices.UCOMIConnectionPointContainer oConnPointContainer = null;
        private System.Runtime.InteropServices.UCOMIConnectionPoint m_oConnectionPoint = null;
        /// <summary>
        /// A non-zero cookie means Advise succeeded. ConnectTo refuses a second connection while it
        /// is set, and RemoveConnection resets it to 0.
        /// </summary>
        private int m_Cookie = 0;
        private AddinModule owner;
        /// <summary>
        /// ItemAdd reads this module's flags, providers, host and log file name; it is set from the
        /// constructor argument.
        /// </summary>
        private AddinModule addinModule;

        public OlItems_SinkHelper(AddinModule connect)
        {
            owner = owner;
            this.addinModule = connect;
        }

        /// <summary>
        /// The finalizer still removes the event connection if Dispose was never called.
        /// </summary>
        ~OlItems_SinkHelper()
        {
            FreeState();
        }

        /// <summary>
        /// After FreeState has run, SuppressFinalize stops the finalizer from repeating the work.
        /// </summary>
        public void Dispose()
        {
            this.FreeState();
            GC.SuppressFinalize(this);
        }

        private void FreeState()
        {
            if (!disposed)
            {
                this.RemoveConnection();
                this.owner = null;
                disposed = true;
            }
        }

        /// <summary>
        /// This returns false if a connection already exists or if any step throws, for example
        /// when items does not expose connection points. On success, Outlook calls this object's
        /// ItemAdd, ItemChange and ItemRemove.
        /// </summary>
        public bool ConnectTo(global::Microsoft.Office.Interop.Outlook.Items items)
        {
            if (this.m_Cookie != 0)
                return false;

            try
            {
                // The ItemsEvents interface GUID selects which connection point of the collection
                // to subscribe to.
                System.Guid guid = typeof(global::Microsoft.Office.Interop.Outlook.ItemsEvents).GUID;
                this.oConnPointContainer = (System.Runtime.InteropServices.UCOMIConnectionPointContainer)items;
                oConnPointContainer.FindConnectionPoint(ref guid, out m_oConnectionPoint);
                if (this.m_oConnectionPoint != null)
                    this.m_oConnectionPoint.Advise(this, out this.m_Cookie);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// This acts only while connected. A failing Unadvise is ignored so that both COM
        /// references are still released and the cookie is cleared, which lets ConnectTo be called
        /// again afterwards.
        /// </summary>
        public void RemoveConnection()
        {
            if ((this.m_Cookie != 0) && (this.m_oConnectionPoint != null))
            {
                try
                {
                    this.m_oConnectionPoint.Unadvise(this.m_Cookie);
                }
                catch
                {
                }
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_oConnectionPoint);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.oConnPointContainer);
                this.m_Cookie = 0;
            }
        }

        /// <summary>
        /// Outlook raises this for each item added to the Sent Items collection. The item is cast
        /// to MailItem with as, so non-mail items reach the plugin as null. Each flag is cleared
        /// before the plugin runs, so it applies to at most one added item even if the plugin
        /// throws. If no flag is set, the item is only released.
        /// </summary>
        public void ItemAdd(object Item)
        {
            if (addinModule.SendAndAttachBySelection == true)
            {
                addinModule.SendAndAttachBySelection = false;

                if (addinModule.OutlookApp != null)
                {
                    using (OutlookPlugin outlookPlugin = new OutlookPlugin(addinModule.GuidProvider, addinModule.TimeProvider, addinModule.FileSystem, addinModule.OutlookApp, addinModule._LoggingFilename))
                    {
                        if (outlookPlugin.Initialize())
                        {
                            outlookPlugin.Attach(AttachAction.AttachBox, Item as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                    }
                }
            }
            else if (addinModule.SendAndAttachToStructure == true)
            {
                addinModule.SendAndAttachToStructure = false;

                if (addinModule.OutlookApp != null)
                {
                    using (OutlookPlugin outlookPlugin = new OutlookPlugin(addinModule.GuidProvider, addinModule.TimeProvider, addinModule.FileSystem, addinModule.OutlookApp, addinModule._LoggingFilename))
                    {
                        if (outlookPlugin.Initialize())
                        {
                            outlookPlugin.Attach(AttachAction.ToStructure, Item as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                    }
                }
            }
            else if (addinModule.SendAndAttachToList == true)
            {
                addinModule.SendAndAttachToList = false;

                if (addinModule.OutlookApp != null)
                {
                    using (OutlookPlugin outlookPlugin = new OutlookPlugin(addinModule.GuidProvider, addinModule.TimeProvider, addinModule.FileSystem, addinModule.OutlookApp, addinModule._LoggingFilename))
                    {
                        if (outlookPlugin.Initialize())
                        {
                            outlookPlugin.Attach(AttachAction.ToList, Item as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                    }
                }
            }
            else if (addinModule.SendAndAddToPool == true)
            {
                addinModule.SendAndAddToPool = false;

                if (addinModule.OutlookApp != null)
                {
                    using (OutlookPlugin outlookPlugin = new OutlookPlugin(addinModule.GuidProvider, addinModule.TimeProvider, addinModule.FileSystem, addinModule.OutlookApp, addinModule._LoggingFilename))
                    {
                        if (outlookPlugin.Initialize())
                        {
                            outlookPlugin.AddToFilePool(Item as Microsoft.Office.Interop.Outlook.MailItem);
                        }
                    }
                }
            }

            // The item's COM wrapper is released after whichever branch ran, including the case
            // where no flag was set.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Item);
        }

        /// <summary>
        /// Changes are not handled; the event's item reference is only released.
        /// </summary>
        public void ItemChange(object Item)
        {
            System.Runtime.InteropServices.Marshal.ReleaseComObject(Item);
        }

        /// <summary>
        /// Nothing is done on removal.
        /// </summary>
        public void ItemRemove()
        {
        }
    }
}

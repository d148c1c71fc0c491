/*
 * Hosts an ActiveX PDF viewer, docked to fill a WinForms UserControl, and wraps the viewer's
 * string-addressed property tree in typed helpers. The wrappers pass a path such as
 * Documents[#id].Pages[n].Height to the control's DoVerb, SetProperty or document-property calls,
 * then unbox whatever object comes back. Many of them first read Documents_Active, which returns
 * -1 when nothing is open. Two flags, ReaderMode and OutOfBandMode, are shared state: the mode
 * methods switch groups of viewer commands Online or Offline, and the OnEvent handler reads both
 * flags when it answers save prompts and close notifications. File operations such as page
 * extraction, page insertion and annotation export open a document, drive the viewer, close
 * documents and then check the result on disk.
 */
using Elvobex.Common;
using MELTETIX.Common.Infrastructure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ZetaLongPaths;

namespace Elvobex.PDFXChangeWrapper {
    /// <summary>
    /// The Control for the PDF-XChange.NET viewer.
    /// </summary>
    public class PDFXChangeViewerWrapperControl : UserControl {
        #region Constuctor

        /// <summary>
        /// The Control for the PDF-XChange.NET viewer.
        /// </summary>
        public PDFXChangeViewerWrapperControl() {
            // Define a control mode - OutOfBandMode or ReaderMode
            this.OutOfBandMode = false;
            // Both mode flags start false before InitializeComponent runs, so
            // ConfigureOutOfBandMode and the OnEvent handler find a defined state from the first
            // event on.
            this.ReaderMode = false;

            // InitializeComponent has to run before the SetDevInfo and SetProperty calls below,
            // because it creates and assigns the AxCoPDFXCview1 instance; called earlier, those
            // lines would dereference a null property.
            InitializeComponent();

            // Initialize viewer with Developer-Key
            AxCoPDFXCview1.SetDevInfo("DEVELOPER-KEY-PLACEHOLDER", "DEVELOPER-CODE-PLACEHOLDER");

            const String OEM_SN = @"OEM-SERIAL-PLACEHOLDER";

            // A second SetDevInfo call registers the OEM serial with an empty second argument.
            // Both registrations happen before the update-check command is taken offline and
            // before any caller can open a document.
            AxCoPDFXCview1.SetDevInfo((String)OEM_SN, "");

            // Set default update setting:
            AxCoPDFXCview1.SetProperty("Commands[\"CheckForUpdates\"].State", "Offline");
        }

        #endregion Constuctor

        #region Designer

        /// <summary>
        /// Disposal container read by Dispose(bool); the null check there tolerates it never being
        /// assigned.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Releases the used resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // Managed components are released only on an explicit Dispose call, not on the
            // finalizer path where disposing is false. The base call afterwards disposes the
            // control itself together with its child controls, including the hosted viewer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the ActiveX host, restores its saved OcxState from the resource file, docks it
        /// to fill the control and subscribes AxCoPDFXCview1_OnEvent_1 to the viewer's OnEvent. The
        /// BeginInit/EndInit and SuspendLayout/ResumeLayout pairs batch these assignments so the
        /// host finishes initialising after all of them are set.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFXChangeViewerWrapperControl));
            this.AxCoPDFXCview1 = new AxPDFXCviewAxLib.AxCoPDFXCview();
            ((System.ComponentModel.ISupportInitialize)(this.AxCoPDFXCview1)).BeginInit();
            this.SuspendLayout();
            // 
            // AxCoPDFXCview1
            // 
            this.AxCoPDFXCview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.AxCoPDFXCview1.Enabled = true;
            this.AxCoPDFXCview1.Location = new System.Drawing.Point(0, 0);
            this.AxCoPDFXCview1.Name = "AxCoPDFXCview1";
            this.AxCoPDFXCview1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("AxCoPDFXCview1.OcxState")));
            this.AxCoPDFXCview1.Size = new System.Drawing.Size(444, 415);
            this.AxCoPDFXCview1.TabIndex = 0;
            this.AxCoPDFXCview1.OnEvent += new AxPDFXCviewAxLib._IPDFXCviewEvents_OnEventEventHandler(this.AxCoPDFXCview1_OnEvent_1);
            // 
            // PDFXChangeViewerWrapperControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.AxCoPDFXCview1);
            this.Name = "PDFXChangeViewerWrapperControl";
            this.Size = new System.Drawing.Size(444, 415);
            ((System.ComponentModel.ISupportInitialize)(this.AxCoPDFXCview1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion Designer

        #region Properties

        /// <summary>
        /// 
        /// </summary>
        public AxPDFXCviewAxLib.AxCoPDFXCview AxCoPDFXCview1 { get; set; }

        /// <summary>
        /// Gets or sets the reader mode.
        /// When this mode is active, it does not permit to edit one document.
        /// This mode can be changed also after that the instance has been initialized.
        /// </summary>
        /// <value>
        /// The reader mode.
        /// </value>
        public bool ReaderMode { get; set; }

        /// <summary>
        /// Gets or sets the out of band mode.
        /// This mode enables the user to edit and save documents, but does not permit to it to open new documents and not to save more.
        /// This mode can be changed also after that the instance has been initialized.
        /// </summary>
        /// <value>
        /// The out of band mode.
        /// </value>
        public bool OutOfBandMode { get; set; }

        /// <summary>
        /// 
        /// </summary>
        public string LastClosingFilename { get; set; }

        #region View Bars

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Menu.
        /// </summary>
        public bool View_Bars_Menu_Visible {
            // Each bar property reads through DoVerb_GET_Boolean, so the getter returns true only
            // when the viewer reports the integer 1 for that bar's Visible flag, and it throws if
            // the value is not a boxed int.
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Menu\"].Visible");
            }
            set {
                // Setting goes through DoVerb_SET_Boolean, which sends 1 or 0. Exceptions from the
                // viewer propagate to the caller, unlike in the try-guarded command methods
                // further down.
                DoVerb_SET_Boolean("View.Bars[\"Menu\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Tab.
        /// </summary>
        public bool View_Bars_Tab_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Tab\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Tab\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Status.
        /// </summary>
        public bool View_Bars_Status_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Status\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Status\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of File.
        /// </summary>
        public bool View_Bars_File_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"File\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"File\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Standard.
        /// </summary>
        public bool View_Bars_Standard_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Standard\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Standard\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Zoom.
        /// </summary>
        public bool View_Bars_Zoom_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Zoom\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Zoom\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Find.
        /// </summary>
        public bool View_Bars_Find_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Find\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Find\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of CommentAndMarkup.
        /// </summary>
        public bool View_Bars_CommentAndMarkup_Visible {
            get {
                // SetReaderMode hides this bar, and SetNotReaderMode does not show it again, so a
                // caller leaving reader mode has to set this property back itself.
                return DoVerb_GET_Boolean("View.Bars[\"CommentAndMarkup\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"CommentAndMarkup\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of RotateView.
        /// </summary>
        public bool View_Bars_RotateView_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"RotateView\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"RotateView\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Properties.
        /// </summary>
        public bool View_Bars_Properties_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Properties\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Properties\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Links.
        /// </summary>
        public bool View_Bars_LinksEditor_Visible {
            // The property is named LinksEditor, but the path addresses the bar called Links;
            // SetReaderMode hides that bar through this property.
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Links\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Links\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Measuring.
        /// </summary>
        public bool View_Bars_Measuring_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Measuring\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Measuring\"].Visible", value);
            }
        }

        /// <summary>
        /// Enables or disables the visibility of the View Bars of Navigation.
        /// </summary>
        public bool View_Bars_Navigation_Visible {
            get {
                return DoVerb_GET_Boolean("View.Bars[\"Navigation\"].Visible");
            }
            set {
                DoVerb_SET_Boolean("View.Bars[\"Navigation\"].Visible", value);
            }
        }

        #endregion View Bars

        #region Documents

        /// <summary>
        /// 
        /// </summary>
        public int Documents_Active {
            // Checks the document count first so an empty viewer yields -1 instead of issuing a
            // GET; callers compare against 0 to detect that case. Each read queries the viewer
            // again, so code that reads this property several times can pick up a different
            // document if the active one changes in between.
            get {
                if (GetDocumentsCount() > 0) {
                    return DoVerb_GET_Integer("Documents.Active");
                } else {
                    return -1;
                }
            }
            set {
                // The value is written with no range check; it is the same kind of ID that the
                // Documents[#id] paths elsewhere are built from.
                DoVerb_SET_Integer("Documents.Active", value);
            }
        }

        #endregion Documents

        #endregion Properties

        #region Win32 mouse selection

        /// <summary>
        /// 
        /// </summary>
        public const short WM_MOUSEFIRST = 0x200;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_MOUSEMOVE = 0x200;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_LBUTTONDOWN = 0x0201;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_LBUTTONUP = 0x0202;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_LBUTTONDBLCLK = 0x0203;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_RBUTTONDOWN = 0x0204;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_RBUTTONUP = 0x0205;

        /// <summary>
        /// 
        /// </summary>
        public const short WM_RBUTTONDBLCLK = 0x0206;

        /// <summary>
        /// 
        /// </summary>
        public const short MK_LBUTTON = 0x0001;

        /// <summary>
        /// 
        /// </summary>
        public const short MK_RBUTTON = 0x0002;

        /// <summary>
        /// 
        /// </summary>
        public const short MK_SHIFT = 0x0004;

        /// <summary>
        /// 
        /// </summary>
        public const short MK_CONTROL = 0x0008;

        /// <summary>
        /// 
        /// </summary>
        public const short MK_MBUTTON = 0x0010;

        /// <summary>
        /// Binds user32 SendMessage under a mouse-specific name with int parameters. SendMessage
        /// delivers the message synchronously to the window procedure of hwnd and returns its
        /// result.
        /// </summary>
        [DllImport("user32", EntryPoint = "SendMessage", ExactSpelling = true, CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int SendMouseMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Packs the coordinates into lParam with x in the low word and Y in the high word; e.g. x
        /// = 10 and Y = 20 give 10 + 20 * 65536 = 1310730 (0x0014000A). It then sends button-down
        /// followed by button-up with MK_LBUTTON set, which amounts to one left click at that
        /// client point.
        /// </summary>
        private void PressMouseLButton(IntPtr hwnd, short x, short Y) {
            int lParam = 0;
            lParam = x + Y * 0x10000; // = MakeParam(x, Y);
                                      //  Send the actual window message to perform the button click
            SendMouseMessage(hwnd, WM_LBUTTONDOWN, MK_LBUTTON, lParam);
            SendMouseMessage(hwnd, WM_LBUTTONUP, MK_LBUTTON, lParam);
        }

        #endregion Win32 mouse selection

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmSettingsFilePath"></param>
        /// <returns></returns>
        public Boolean LoadSettings(String parmSettingsFilePath) {
            // Hands the path straight to the viewer. The method reports true whenever the call
            // returns, and a failure inside the viewer surfaces as an exception, not as false.
            AxCoPDFXCview1.LoadSettings(parmSettingsFilePath);
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmSettingsFilePath"></param>
        /// <returns>true on success, false on fail</returns>
        public Boolean SaveSettings(String parmSettingsFilePath) {
            // The interop SaveSettings takes the path by reference as an object, so the string is
            // boxed into a local first. Like LoadSettings, the method returns true whenever no
            // exception escapes.
            Object parmPath = parmSettingsFilePath;
            AxCoPDFXCview1.SaveSettings(ref parmPath);
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        public void SetReaderMode() {
            // The flag is set before the commands change, so any save-confirmation prompt raised
            // from now on is answered No by the OnEvent handler. The command group then goes
            // Offline, and four editing-related bars are hidden through their bar properties.
            this.ReaderMode = true;

            // Disable all commands that allows editing
            SetCommandsGroupReaderMode("Offline");
            View_Bars_CommentAndMarkup_Visible = false;
            View_Bars_LinksEditor_Visible = false;
            View_Bars_Measuring_Visible = false;
            View_Bars_Properties_Visible = false;
        }

        /// <summary>
        /// 
        /// </summary>
        public void SetNotReaderMode() {
            // Only the flag and the command group are restored here; the bars hidden by
            // SetReaderMode stay hidden until a caller sets their properties again.
            this.ReaderMode = false;

            // Re-enable all commands that allows editing
            SetCommandsGroupReaderMode("Online");
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmStateValue"></param>
        public void SetCommandsGroupReaderMode(String parmStateValue) {
            // The state string is boxed once and reused for the SetProperty calls below.
            // SetReaderMode passes Offline; SetNotReaderMode and ConfigureOutOfBandMode pass
            // Online to reset the group.
            Object strOffline = parmStateValue;

            // All calls share one try block, so the first command the viewer rejects aborts the
            // rest of the list and leaves later commands in their previous state. The catch turns
            // the exception into an HRESULT and looks up its text into a local, so the caller
            // receives no failure signal.
            try {
                AxCoPDFXCview1.SetProperty("Commands[\"Save\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"SaveAs\"].State", strOffline);
                // This entry ignores parmStateValue and is set Online in both directions, so
                // saving a copy stays available in reader mode while Save and SaveAs are switched
                // off.
                AxCoPDFXCview1.SetProperty("Commands[\"SaveCopyAs\"].State", "Online"); // Enables the output to the HDD

                AxCoPDFXCview1.SetProperty("Commands[\"NewBlankDocument\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromImage\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromRTF\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromScanner\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromText\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"AddBookmark\"].State", strOffline);
                // Addresses a command by numeric ID with the # prefix instead of by name, which is
                // the same form GetCommandName builds for its lookup.
                AxCoPDFXCview1.SetProperty("Commands[#36008].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"FlattenAnnots\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"AddNote\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"AddNoteToSelText\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"ArrowTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"CalloutTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"CloudTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"CropPages\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"CrossOutSelText\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"CrossOutTextTool\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"Cut\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"Paste\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"Delete\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"AddNewPageGuides\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"DeletePages\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"DeleteReply\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"ExtractPages\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"HighlightSelText\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"HighlightTextTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"InsertPages\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"InsertEmptyPages\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"HighlightSelText\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"LineTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"OvalTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"PencilTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"PolygonTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"PolyLineTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"RectangleTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"CalloutTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"FileAttachmentTool\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"Redo\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"ReplacePages\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"ReplaceSelText\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"RotatePages\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"StampTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"StickyNoteTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TextBoxTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"ToolProperties\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TypewriterTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"UnderlineSelText\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"UnderlineTextTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"Undo\"].State", strOffline);

                // Bars
                AxCoPDFXCview1.SetProperty("Commands[\"ToggleCommentingBar\"].State", strOffline);
                // The bar toggle commands in this block take the same state as the editing tools,
                // so the value passed in applies both to the tools and to the commands that show
                // their bars.
                AxCoPDFXCview1.SetProperty("Commands[\"AddReply\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"DeleteReply\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"ToggleLinksBar\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"ToggleMeasuringBar\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"ToggleRotateViewBar\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"EraserTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"AddLink\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"AddFileAttachment\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"RectLinkTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"QuadLinkTool\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"DistanceTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"PerimeterTool\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"AreaTool\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"FlattenAnnots\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"TogglePropertiesBar\"].State", strOffline);

                // Text Editor:
                AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Bold\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Italic\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Underline\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Strikeout\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Superscript\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Subscript\"].State", strOffline);
                AxCoPDFXCview1.SetProperty("Commands[\"ClearTextFormatting\"].State", strOffline);

                AxCoPDFXCview1.SetProperty("Commands[\"OCRPages\"].State", strOffline);
            } catch (Exception e) {
                int iResult = Marshal.GetHRForException(e);
                String text = null;
                text = "-";
                AxCoPDFXCview1.GetTextFromResult(iResult, ref text);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Active"></param>
        public void SetTrackMode(Boolean Active) {
            // The Search pane is hidden only when track mode is switched on; switching it off
            // re-enables the commands but leaves the pane as it is. Each step below has its own
            // empty try/catch, so one rejected command does not stop the others, unlike in
            // SetCommandsGroupReaderMode.
            if (Active) {
                try {
                    DoVerb_SET_Boolean("View.Panes[\"Search\"].Visible", false);
                } catch {
                }
            }

            try {
                // Active maps to Offline and inactive to Online; e.g. SetTrackMode(true) takes
                // FullSearch, Find, FindEdit, FindNext, FindPrevious and FindOptions offline.
                AxCoPDFXCview1.SetProperty("Commands[\"FullSearch\"].State", (Active ? "Offline" : "Online"));
            } catch {
            }

            try {
                AxCoPDFXCview1.SetProperty("Commands[\"Find\"].State", (Active ? "Offline" : "Online"));
            } catch {
            }

            try {
                AxCoPDFXCview1.SetProperty("Commands[\"FindEdit\"].State", (Active ? "Offline" : "Online"));
            } catch {
            }

            try {
                AxCoPDFXCview1.SetProperty("Commands[\"FindNext\"].State", (Active ? "Offline" : "Online"));
            } catch {
            }

            try {
                AxCoPDFXCview1.SetProperty("Commands[\"FindPrevious\"].State", (Active ? "Offline" : "Online"));
            } catch {
            }

            try {
                AxCoPDFXCview1.SetProperty("Commands[\"FindOptions\"].State", (Active ? "Offline" : "Online"));
            } catch {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Set"></param>
        public void ConfigureOutOfBandMode(Boolean Set = true) {
            // When ReaderMode is on, the call returns before touching OutOfBandMode. The
            // out-of-band flag keeps its old value, and the Online reset below cannot loosen the
            // reader restrictions.
            if (this.ReaderMode) { return; } // ReaderMode precedes.

            OutOfBandMode = Set;
            // Resetting the reader command group to Online first gives a known starting point.
            // With Set false this reset is the whole effect and re-enables editing; with Set true
            // the block below then takes a smaller subset offline.
            SetCommandsGroupReaderMode("Online");

            if (Set) {
                #region Set Out of Band Mode

                // Out-of-band mode takes offline saving, document creation, page modification,
                // link and attachment tools, annotation flattening, text formatting and OCR. Note,
                // markup, drawing and Undo/Redo commands, left Online by the reset, stay usable,
                // and SaveCopyAs is not touched here so it remains Online.
                try {
                    AxCoPDFXCview1.SetProperty("Commands[\"Save\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"SaveAs\"].State", "Offline");

                    AxCoPDFXCview1.SetProperty("Commands[\"NewBlankDocument\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromImage\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromRTF\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromScanner\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"NewDocumentFromText\"].State", "Offline");

                    // Page modification:
                    AxCoPDFXCview1.SetProperty("Commands[\"CropPages\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"AddNewPageGuides\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"DeletePages\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"DeleteReply\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"InsertPages\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"InsertEmptyPages\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"ReplacePages\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"RotatePages\"].State", "Offline");

                    AxCoPDFXCview1.SetProperty("Commands[\"EraserTool\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"AddLink\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"AddFileAttachment\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"RectLinkTool\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"QuadLinkTool\"].State", "Offline");

                    AxCoPDFXCview1.SetProperty("Commands[\"FlattenAnnots\"].State", "Offline");

                    // Text Editor:
                    AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Bold\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Italic\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Underline\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Strikeout\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Superscript\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"TextEditor:Subscript\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"ClearTextFormatting\"].State", "Offline");
                    AxCoPDFXCview1.SetProperty("Commands[\"OCRPages\"].State", "Offline");
                } catch (Exception e) {
                    // As in SetCommandsGroupReaderMode, the shared try means the first rejected
                    // command skips the rest, and the error text that is looked up is not
                    // returned.
                    int iResult = Marshal.GetHRForException(e);
                    String text = null;
                    text = "-";
                    AxCoPDFXCview1.GetTextFromResult(iResult, ref text);
                }

                #endregion Set Out of Band Mode
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Result"></param>
        /// <returns></returns>
        public String GetTextFromResult(int Result) {
            // Starts from an empty string, so if the viewer leaves the ref argument unchanged the
            // caller gets an empty string, not null.
            String result = "";
            AxCoPDFXCview1.GetTextFromResult(Result, ref result);
            return result;
        }

        /// <summary>
        /// 
        /// </summary>
        public void SetKeyboardFocus() {
            // Empty!
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmCommandID"></param>
        /// <returns></returns>
        public String GetCommandName(int parmCommandID) {
            // Builds a path such as Commands[#123].Name, formatting the ID with the invariant
            // culture so it does not depend on the current culture. A viewer exception returns
            // null, but the ToString call sits outside the try, so a null value handed back by the
            // viewer is not caught here.
            object State = null; ;

            try {
                AxCoPDFXCview1.GetProperty("Commands[#" + parmCommandID.ToString(CultureInfo.InvariantCulture) + "].Name", ref State);
            } catch (Exception) {
                return null;
            }

            return State.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Boolean CheckOutOfBandMode() => this.OutOfBandMode;

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <returns></returns>
        public Boolean SetDocumentReadOnly(int parmDocumentID) {
            // Sets the document's ReadOnly property to the string True; any viewer exception is
            // turned into false.
            try {
                AxCoPDFXCview1.SetDocumentProperty(parmDocumentID, "ReadOnly", "True");
            } catch (Exception) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Boolean IsDocumentReadOnly() {
            // Queries the active document; with no documents open the ID passed is -1. Any
            // exception is reported as read-only. Otherwise only a value whose string form is
            // exactly 0 counts as writable: a boxed 0 gives false, while 1 or True gives true.
            object ReadOnly = null;

            try {
                AxCoPDFXCview1.GetDocumentProperty(Documents_Active, "ReadOnly", ref ReadOnly);
            } catch (Exception) {
                return true;
            }

            return (!ReadOnly.ToString().Equals("0"));
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentPath"></param>
        /// <param name="WithGui"></param>
        /// <returns></returns>
        public Boolean OpenDocument(String parmDocumentPath, Boolean WithGui = true) {
            try {
                int Result = 0;
                // WithGui selects flag 0 or PXCVA_NoUI (2). The result code written to Result is
                // not inspected, so success is judged only by the absence of an exception.
                AxCoPDFXCview1.OpenDocument(parmDocumentPath, null, ref Result, WithGui ? 0 : (int)PXCVA_Flags.PXCVA_NoUI);
                // Clearing LastClosingFilename after a successful open lets the before-close
                // notification fire again for a file that was closed earlier under the same name.
                // The OnEvent handler suppresses a repeat only while the name matches this field.
                LastClosingFilename = "";
            } catch (Exception) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public Boolean SaveDocument(String Filename = "") {
            // Flushes and then saves the active document, reading the active ID separately for
            // each call. A blank or whitespace filename becomes null, which SaveDocument(null) in
            // InsertDocumentPages relies on. The method returns true whenever no exception
            // escapes.
            AxCoPDFXCview1.FlushDocument(Documents_Active);
            AxCoPDFXCview1.SaveDocument(Documents_Active, String.IsNullOrWhiteSpace(Filename) ? null : Filename, 0, 0);
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public Boolean SaveDocumentAsCopy(String Filename) {
            AxCoPDFXCview1.FlushDocument(Documents_Active);
            // Same sequence as SaveDocument but with a different save flag value and no default
            // filename; a blank name is likewise passed as null.
            AxCoPDFXCview1.SaveDocument(Documents_Active, String.IsNullOrWhiteSpace(Filename) ? null : Filename, 3, 0);
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="UseGui"></param>
        /// <returns></returns>
        public Boolean CloseDocument(int DocumentId, Boolean UseGui = true) {
            // Negative IDs are rejected up front, which covers the -1 that Documents_Active and
            // GetDocumentIdByFilename return when there is nothing to find. The no-UI flag is used
            // when UseGui is false or out-of-band mode is on, so in that mode the viewer is asked
            // to close without its own dialogs. A viewer exception yields false.
            if (DocumentId >= 0) {
                try {
                    AxCoPDFXCview1.CloseDocument(DocumentId, (!UseGui || this.OutOfBandMode) ? (int)PXCVA_Flags.PXCVA_NoUI : 0);
                    return true;
                } catch (Exception e) {
                    int iResult = Marshal.GetHRForException(e);
                }
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="UseGui"></param>
        /// <returns></returns>
        public Boolean CloseDocument(String Filename, Boolean UseGui = true) {
            // The file must exist on disk before the viewer is searched, so a document whose file
            // has been moved or deleted cannot be closed by name, and false is returned. Otherwise
            // GetDocumentIdByFilename matches the name case-insensitively and the ID overload does
            // the closing.
            if (ZlpIOHelper.FileExists(Filename)) {
                try {
                    int Id = GetDocumentIdByFilename(Filename);
                    if (Id >= 0) {
                        return CloseDocument(Id, UseGui);
                    }
                } catch (Exception e) {
                    int iResult = Marshal.GetHRForException(e);
                }
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="UseGui"></param>
        /// <returns></returns>
        public Boolean CloseActiveDocument(Boolean UseGui = true) {
            // Returns true on every path, including when nothing is open or the close throws. The
            // UI flag rule matches the ID overload.
            if (this.Documents_Active >= 0) {
                try {
                    String strFilename = "";
                    Get_Document_Filename(Documents_Active, ref strFilename);

                    AxCoPDFXCview1.CloseDocument(Documents_Active, (!UseGui || OutOfBandMode) ? (int)PXCVA_Flags.PXCVA_NoUI : 0);
                } catch (Exception e) {
                    int iResult = Marshal.GetHRForException(e);
                }
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="UseGui"></param>
        /// <returns></returns>
        public Boolean CloseAllDocuments(Boolean UseGui = true) {
            // The viewer's close-all is skipped when the count is zero; false comes back only when
            // the count query or the close throws.
            try {
                int DocCount = 0;
                AxCoPDFXCview1.GetDocumentsCount(out DocCount);
                if (DocCount > 0) {
                    // Close all documents:
                    AxCoPDFXCview1.CloseAllDocuments((!UseGui || OutOfBandMode) ? (int)PXCVA_Flags.PXCVA_NoUI : 0);
                }
            } catch (Exception e) {
                int iResult = Marshal.GetHRForException(e);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetDocumentsCount() {
            // Returns 0 when the query throws, so Documents_Active and the modified-flag helpers
            // treat a failing viewer the same as an empty one.
            int DocsCount = 0;
            try {
                AxCoPDFXCview1.GetDocumentsCount(out DocsCount);
            } catch (Exception) {
                return 0;
            }

            return DocsCount;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public IEnumerable<String> GetDocumentsFilenames() {
            // Walks positions 0 to count-1 using Documents[i] without the # prefix, that is, by
            // list position and not by document ID. The count is read again on every iteration,
            // and if any step throws, the names gathered so far are returned.
            List<String> result = new List<String>();

            try {
                object parmDataIn = new object();

                for (int i = 0 ; i < GetDocumentsCount() ; i++) {
                    object Filename;
                    AxCoPDFXCview1.DoVerb(String.Format("Documents[{0}].FileName", i), "get", parmDataIn, out Filename);
                    result.Add(Filename.ToString());
                }

                return result;
            } catch (Exception e) {
                int iResult = Marshal.GetHRForException(e);
                return result;
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public int GetDocumentIdByFilename(String Filename) {
            // Compares the full path with an invariant, case-insensitive match and returns the ID
            // of the first matching position, read from Documents[i].ID and unboxed as int. No
            // match gives -1, and a null Filename throws inside the try and also ends as -1.
            try {
                object parmDataIn = new object();

                for (int i = 0 ; i < GetDocumentsCount() ; i++) {
                    object value;
                    AxCoPDFXCview1.DoVerb(String.Format("Documents[{0}].FileName", i), "get", parmDataIn, out value);
                    if (Filename.Equals(value.ToString(), StringComparison.InvariantCultureIgnoreCase)) {
                        AxCoPDFXCview1.DoVerb(String.Format("Documents[{0}].ID", i), "get", parmDataIn, out value);
                        return (int)value;
                    }
                }

                return -1;
            } catch (Exception e) {
                int iResult = Marshal.GetHRForException(e);
                return -1;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <param name="parmOperationName"></param>
        /// <param name="parmDataIn"></param>
        /// <param name="parmDataOut"></param>
        /// <param name="parmFlags"></param>
        /// <returns></returns>
        public Boolean DoVerb(String parmObjectName, String parmOperationName, Object parmDataIn, ref Object parmDataOut, int parmFlags = 0) {
            try {
                // Thin guard over the viewer's DoVerb. The out value replaces whatever parmDataOut
                // held, and false signals that the viewer threw, not any result code.
                AxCoPDFXCview1.DoVerb(parmObjectName, parmOperationName, parmDataIn, out parmDataOut, parmFlags);
            } catch (Exception) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmObjectName"></param>
        /// <param name="parmOperationName"></param>
        /// <param name="parmDataIn"></param>
        /// <param name="parmDataOut"></param>
        /// <param name="parmFlags"></param>
        /// <returns></returns>
        public Boolean DoDocumentVerb(int parmDocumentID, String parmObjectName, String parmOperationName, Object parmDataIn, ref Object parmDataOut, int parmFlags) {
            // Unlike DoVerb, this call is not guarded: a viewer exception propagates, and true
            // means only that the call returned.
            AxCoPDFXCview1.DoDocumentVerb(parmDocumentID, parmObjectName, parmOperationName, parmDataIn, ref parmDataOut, parmFlags);
            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="dest"></param>
        public void GotoNamedDest(string dest) {
            try {
                // Escapes backslashes before quotes so the backslashes added for quotes are not
                // doubled, then wraps the value in a JavaScript string literal. For example, x"y\z
                // becomes x\"y\\z, giving gotoNamedDest("x\"y\\z"). A null destination becomes an
                // empty string, and errors from the script are swallowed.
                string safeDest = (dest ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"");
                AxCoPDFXCview1.RunJavaScript(@"gotoNamedDest(""" + safeDest + @""")");
            } catch {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="commandName"></param>
        public void DoVerbCommand(String commandName, int Flags = 0) {
            object ReasonOut = null;
            try {
                // Runs a named viewer command with no target object, passing the command name as
                // the input data; the returned reason and any exception are discarded.
                AxCoPDFXCview1.DoVerb(null, "ExecuteCommand", commandName, out ReasonOut, Flags);
            } catch {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="PdfFilename"></param>
        /// <returns></returns>
        public String GetXfdfFilename(String PdfFilename) {
            // Refreshes the file info, then swaps the extension for .xfdf in the same folder; e.g.
            // C:\docs\report.pdf gives C:\docs\report.xfdf. Blank input gives an empty string,
            // which SaveXfdf treats as nothing to do.
            if (!String.IsNullOrWhiteSpace(PdfFilename)) {
                ZlpFileInfo finfo = new ZlpFileInfo(PdfFilename);
                finfo.Refresh();
                return ZlpPathHelper.Combine(finfo.DirectoryName, ZlpPathHelper.GetFileNameWithoutExtension(finfo.Name)) + ".xfdf";
            } else {
                return "";
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public Boolean SaveXfdf(int DocumentId = -1, String Filename = null) {
            // A negative DocumentId means the active document. This applies both to locating the
            // PDF when no Filename is given and to choosing the document the export script runs
            // against.
            String XfdfFilename = "";

            try {
                if (String.IsNullOrWhiteSpace(Filename)) {
                    String PdfFilename = "";
                    // If the filename lookup fails, PdfFilename stays empty, no export is
                    // attempted, and the method still reports true.
                    Get_Document_Filename(DocumentId < 0 ? Documents_Active : DocumentId, ref PdfFilename);
                    XfdfFilename = GetXfdfFilename(PdfFilename);
                } else {
                    XfdfFilename = Filename;
                }

                if (!String.IsNullOrWhiteSpace(XfdfFilename)) {
                    // An existing export file is deleted first, retrying every 100 ms while
                    // deletion throws. The loop gives up once more than 15000 ms have accumulated,
                    // i.e. after 151 failed attempts, and then returns false without exporting.
                    if (ZlpIOHelper.FileExists(XfdfFilename)) {
                        int waiting = 0;
                        while (true) {
                            try {
                                ZlpIOHelper.DeleteFile(XfdfFilename);
                                break;
                            } catch (Exception) {
                                Thread.Sleep(100);
                                waiting += 100;

                                if (waiting > 15 * 1000) {
                                    return false;
                                }
                            }
                        }
                    }

                    // Backslashes become forward slashes before single quotes are escaped, so the
                    // escape backslashes survive and the path fits inside the single-quoted
                    // JavaScript literal; e.g. C:\a\it's.xfdf becomes C:/a/it\'s.xfdf.
                    XfdfFilename = XfdfFilename.Replace("\\", "/").Replace("'", "\\'");
                    String Command = String.Format(@"this.exportAsXFDF(true, true, null, '{0}', true);", XfdfFilename);

                    String res = "";
                    // The script's result text lands in res and is not examined; only an exception
                    // changes the return value to false.
                    AxCoPDFXCview1.RunJavaScript(Command, ref res, DocumentId < 0 ? Documents_Active : DocumentId, 0);
                }

                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Filename"></param>
        /// <param name="DeleteFile"></param>
        /// <returns></returns>
        public void LoadXfdf(String Filename = null, Boolean DeleteFile = true) {
            String XfdfFilename = "";

            try {
                if (String.IsNullOrWhiteSpace(Filename)) {
                    // Without a Filename, a fixed file name under the temp directory path is used.
                    XfdfFilename = ZlpPathHelper.Combine(ZlpPathHelper.GetTempDirectoryPath(), "$Nf7Temp.xfdf");
                } else {
                    XfdfFilename = Filename;
                }

                // Nothing happens unless the chosen file exists. Every exception in the method is
                // swallowed, so callers cannot tell whether anything was loaded.
                if (!String.IsNullOrWhiteSpace(XfdfFilename) && ZlpIOHelper.FileExists(XfdfFilename)) {
                    String ScriptFilename = XfdfFilename.Replace("\\", "/").Replace("'", "\\'");
                    String Command = String.Format(@"this.importAnXFDF('{0}');", ScriptFilename);

                    // The script is run without a document ID, unlike the export in SaveXfdf.
                    AxCoPDFXCview1.RunJavaScript(Command);

                    // Clears the active document's Modified flag right after the import, so the
                    // imported annotations do not leave it marked as changed; with no documents
                    // open this does nothing.
                    Set_Documents_Modified(false);

                    if (DeleteFile) {
                        // Waits 100 ms before the first delete attempt, then retries with the same
                        // 100 ms step and 15000 ms limit as SaveXfdf. Giving up just returns and
                        // leaves the file in place.
                        Thread.Sleep(100);
                        int waiting = 0;
                        while (true) {
                            try {
                                ZlpIOHelper.DeleteFile(XfdfFilename);
                                break;
                            } catch (Exception) {
                                Thread.Sleep(100);
                                waiting += 100;

                                if (waiting > 15 * 1000) {
                                    return;
                                }
                            }
                        }
                    }
                }
            } catch (Exception) {
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="JsCode"></param>
        /// <param name="ErrorMessage"></param>
        /// <param name="Exception"></param>
        /// <returns></returns>
        public Boolean ExecuteJavaScript(string JsCode, out string ErrorMessage, out Exception Exception) {
            // Both out parameters are assigned before the try, so they are defined on every path.
            // On failure the message is copied, the exception out parameter receives the result of
            // the DeepClone extension, and false is returned.
            ErrorMessage = string.Empty;
            Exception = null;
            try {
                AxCoPDFXCview1.RunJavaScript(JsCode);
                return true;
            } catch (Exception ex) {
                ErrorMessage = ex.Message;
                Exception = ex.DeepClone();
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <param name="parmValue"></param>
        public void DoVerb_SET_String(String parmObjectName, String parmValue) {
            object parmDataOut = null;
            // Uses the uppercase SET verb with the string as input. Errors from the viewer are not
            // caught here, so callers such as ExtractDocumentPages stop at the first failure.
            AxCoPDFXCview1.DoVerb(parmObjectName, "SET", parmValue, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <returns></returns>
        public String DoVerb_GET_String(String parmObjectName) {
            object parmDataOut = null;
            // Passes 1 as input data for the GET, as the other GET helpers do. A null result
            // becomes an empty string, which lets the prompt handler call ToLower on it without a
            // null check.
            AxCoPDFXCview1.DoVerb(parmObjectName, "GET", 1, out parmDataOut);
            if (parmDataOut is null) {
                return "";
            }

            return parmDataOut.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <param name="parmValue"></param>
        public void DoVerb_SET_Boolean(String parmObjectName, Boolean parmValue) {
            object parmDataOut = null;
            int parmDataIn = 0;

            // Maps false to 0 and true to 1, matching DoVerb_GET_Boolean, which compares the value
            // read back against the integer 1.
            if (parmValue == false) {
                parmDataIn = 0;
            } else {
                parmDataIn = 1;
            }

            AxCoPDFXCview1.DoVerb(parmObjectName, "SET", parmDataIn, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <returns></returns>
        public Boolean DoVerb_GET_Boolean(String parmObjectName) {
            object parmDataOut = null;
            AxCoPDFXCview1.DoVerb(parmObjectName, "GET", 1, out parmDataOut);

            // The out value is unboxed directly as int, so a null or non-int result throws; any
            // integer other than 1, including 0, gives false.
            if ((int)parmDataOut == 1) {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <param name="parmValue"></param>
        public void DoVerb_SET_Integer(String parmObjectName, int parmValue) {
            object parmDataOut = null;
            object parmDataIn = null;

            parmDataIn = 1;
            // Sends parmValue as a boxed int with the SET verb; the Documents_Active setter and
            // the InsertBefore setting in InsertDocumentPages write through here.
            AxCoPDFXCview1.DoVerb(parmObjectName, "SET", parmValue, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmObjectName"></param>
        /// <returns></returns>
        public int DoVerb_GET_Integer(String parmObjectName) {
            object parmDataOut = null;

            // Unboxes the result as int: a null result throws NullReferenceException and a
            // differently typed one throws InvalidCastException, both to the caller.
            AxCoPDFXCview1.DoVerb(parmObjectName, "GET", 1, out parmDataOut);
            return (int)parmDataOut;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Page"></param>
        /// <returns></returns>
        public Double GetPageHeight(int Page) {
            // Runs only when the active ID is above zero, so an active ID of 0, like the -1 for no
            // documents, returns 0. The document is addressed by ID with # and the page by plain
            // index, and the result must be a boxed double.
            if (Documents_Active > 0) {
                object parmDataOut = null;
                string ObjectName = string.Format("Documents[#{0}].Pages[{1}].Height", Documents_Active, Page);

                AxCoPDFXCview1.DoVerb(ObjectName, "GET", 1, out parmDataOut);
                return (double)parmDataOut;
            }

            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Page"></param>
        /// <returns></returns>
        public Double GetPageWidth(int Page) {
            // Same pattern as GetPageHeight with the Width property. The active ID is read again
            // to build the path, so it can differ from the one just tested.
            if (Documents_Active > 0) {
                object parmDataOut = null;
                string ObjectName = string.Format("Documents[#{0}].Pages[{1}].Width", Documents_Active, Page);

                AxCoPDFXCview1.DoVerb(ObjectName, "GET", 1, out parmDataOut);
                return (double)parmDataOut;
            }

            return 0;
        }

        /// <summary>
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        public double[] ConvertViewPointsToPagePoints(int Page, double[] Input) {
            // Copies the input and appends one extra element set to 1; e.g. {10, 20} is sent as
            // {10, 20, 1}. The returned array's length is whatever the viewer produces. When the
            // active ID is not above zero, a zero-filled array of the input length is returned,
            // and a null Input throws.
            if (Documents_Active > 0) {
                double[] parmDataIn = new double[Input.Length + 1];
                int idx = 0;
                foreach (double d in Input) {
                    parmDataIn[idx] = d;
                    idx++;
                }
                parmDataIn[idx] = 1;

                string ObjectName = string.Format("Documents[#{0}].Pages[{1}]", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "ViewPointsToPagePoints", parmDataIn, out object parmDataOut);
                return (double[])parmDataOut;
            } else {
                return new double[Input.Length];
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Page"></param>
        /// <param name="Input"></param>
        /// <returns></returns>
        public double[] ConvertPagePointsToViewPoints(int Page, double[] Input) {
            // Mirror of ConvertViewPointsToPagePoints using the PagePointsToViewPoints verb, with
            // the same trailing 1 and the same zero-filled fallback.
            if (Documents_Active > 0) {
                double[] parmDataIn = new double[Input.Length + 1];
                int idx = 0;
                foreach (double d in Input) {
                    parmDataIn[idx] = d;
                    idx++;
                }
                parmDataIn[idx] = 1;

                string ObjectName = string.Format("Documents[#{0}].Pages[{1}]", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "PagePointsToViewPoints", parmDataIn, out object parmDataOut);
                return (double[])parmDataOut;
            } else {
                return new double[Input.Length];
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Page"></param>
        /// <returns></returns>
        public double[] GetMediaBox(int Page) {
            // Four separate GETs fill Left, Top, Right and Bottom into indices 0 to 3, each with
            // null input data and an unboxing cast to double. Without an active ID above zero the
            // result is four zeros.
            if ((Documents_Active > 0) && (Documents_Active > 0)) {
                double[] points = new double[4];
                string ObjectName;

                object parmDataOut = null;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].MediaBox.Left", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[0] = (double)parmDataOut;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].MediaBox.Top", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[1] = (double)parmDataOut;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].MediaBox.Right", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[2] = (double)parmDataOut;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].MediaBox.Bottom", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[3] = (double)parmDataOut;

                return points;
            }

            return new double[4];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Page"></param>
        /// <returns></returns>
        public double[] GetCropBox(int Page) {
            // Same four-step read as GetMediaBox against the CropBox properties, returning Left,
            // Top, Right and Bottom in that order.
            if ((Documents_Active > 0) && (Documents_Active > 0)) {
                double[] points = new double[4];
                string ObjectName;

                object parmDataOut = null;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].CropBox.Left", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[0] = (double)parmDataOut;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].CropBox.Top", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[1] = (double)parmDataOut;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].CropBox.Right", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[2] = (double)parmDataOut;

                ObjectName = string.Format("Documents[#{0}].Pages[{1}].CropBox.Bottom", Documents_Active, Page);
                AxCoPDFXCview1.DoVerb(ObjectName, "GET", null, out parmDataOut);
                points[3] = (double)parmDataOut;

                return points;
            }

            return new double[4];
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Filename"></param>
        /// <returns></returns>
        public int GetPageCount(String Filename = "") {
            // With a filename, the file is opened in the viewer, its count is read through the
            // active document, and that document is closed again before returning. A missing file
            // or failed open gives 0. Without a filename, the active document is counted, or 0 is
            // returned when its ID is not above zero.
            if (!String.IsNullOrWhiteSpace(Filename)) {
                if (ZlpIOHelper.FileExists(Filename)) {
                    // The count path uses Documents_Active right after the open to address the
                    // document, relying on the opened file being the active one.
                    if (OpenDocument(Filename, true) && (Documents_Active > 0)) {
                        object parmDataOut = null;
                        String ObjectName = String.Format("Documents[#{0}].Pages.Count", Documents_Active);

                        AxCoPDFXCview1.DoVerb(ObjectName, "GET", 1, out parmDataOut);

                        // The count is captured before this close. The close runs with UI enabled,
                        // so unless out-of-band mode is on the viewer may show its own prompts
                        // before the count is returned.
                        CloseActiveDocument(true);

                        return (int)parmDataOut;
                    }
                }
            } else {
                if (Documents_Active > 0) {
                    object parmDataOut = null;
                    String ObjectName = String.Format("Documents[#{0}].Pages.Count", Documents_Active);

                    AxCoPDFXCview1.DoVerb(ObjectName, "GET", 1, out parmDataOut);
                    return (int)parmDataOut;
                }
            }

            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Page"></param>
        /// <returns></returns>
        public int GetPageWordCount(int Page) {
            // Counts the words on one page of the active document through its Text.Words.Count
            // property; returns 0 when there is no active ID above zero.
            if (Documents_Active > 0) {
                object parmDataOut = null;
                String ObjectName = String.Format("Documents[#{0}].Pages[{1}].Text.Words.Count", Documents_Active, Page);

                AxCoPDFXCview1.DoVerb(ObjectName, "GET", 1, out parmDataOut);

                return (int)parmDataOut;
            }

            return 0;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmValue"></param>
        public void Set_Documents_View_Bars_Options_Visible(int parmDocumentID, Boolean parmValue) {
            // The per-document bar switches address the document by ID with # and send 0 or 1,
            // mirroring DoVerb_SET_Boolean; exceptions propagate.
            object parmDataOut = null;
            int parmDataIn = 0;

            if (parmValue == false) {
                parmDataIn = 0;
            } else {
                parmDataIn = 1;
            }

            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].View.Bars[\"Options\"].Visible", "SET", parmDataIn, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmValue"></param>
        public void Set_Documents_View_Bars_PagesLayout_Visible(int parmDocumentID, Boolean parmValue) {
            object parmDataOut = null;
            int parmDataIn = 0;

            if (parmValue == false) {
                parmDataIn = 0;
            } else {
                parmDataIn = 1;
            }

            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].View.Bars[\"PagesLayout\"].Visible", "SET", parmDataIn, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmValue"></param>
        public void Set_Documents_View_Bars_PagesNavigation_Visible(int parmDocumentID, Boolean parmValue) {
            object parmDataOut = null;
            int parmDataIn = 0;

            if (parmValue == false) {
                parmDataIn = 0;
            } else {
                parmDataIn = 1;
            }

            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].View.Bars[\"PagesNavigation\"].Visible", "SET", parmDataIn, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmValue"></param>
        public void Set_Documents_View_Bars_Launch_Visible(int parmDocumentID, Boolean parmValue) {
            object parmDataOut = null;
            int parmDataIn = 0;

            if (parmValue == false) {
                parmDataIn = 0;
            } else {
                parmDataIn = 1;
            }

            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].View.Bars[\"Launch\"].Visible", "SET", parmDataIn, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmLayoutMode"></param>
        public void Set_Documents_Pages_Layout(int parmDocumentID, String parmLayoutMode) {
            object parmDataOut = null;
            // The layout mode string is passed to the viewer unchanged; no validation happens
            // here.
            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Pages.Layout", "SET", parmLayoutMode, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmZoomMode"></param>
        public void Set_Documents_Pages_Zoom(int parmDocumentID, int parmZoomMode) {
            object parmDataOut = null;
            // The zoom value is passed to the viewer as an int, unchanged.
            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Pages.Zoom", "SET", parmZoomMode, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmPage"></param>
        public void Get_Documents_Pages_Current(int parmDocumentID, ref int parmPage) {
            object parmDataOut = null;
            object parmDataIn = null;

            parmDataIn = 1;
            // The current page is written into parmPage by unboxing the result as int; if the
            // viewer throws, parmPage keeps its previous value.
            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Pages.Current", "GET", parmDataIn, out parmDataOut);
            parmPage = (int)parmDataOut;
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <returns></returns>
        public int Get_Documents_Pages_Count(int parmDocumentID) {
            object parmDataOut = null;
            String parmDataIn = "Pages.Count";

            // Reads the page count through GetDocumentProperty with the relative name Pages.Count,
            // not a full Documents[#id] path; the result is unboxed as int.
            AxCoPDFXCview1.GetDocumentProperty(parmDocumentID, parmDataIn, ref parmDataOut);
            return (int)parmDataOut;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmPage"></param>
        public void Set_Documents_Pages_Current(int parmDocumentID, int parmPage) {
            object parmDataOut = new object();
            parmDataOut = 1;

            // Uses the verb spelled Set, with the page number as input data; exceptions propagate.
            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Pages.Current", "Set", parmPage, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmFileName"></param>
        public void Get_Document_Filename(int parmDocumentID, ref String parmFileName) {
            object parmDataOut = null;
            object parmDataIn = null;
            parmDataIn = 1;

            try {
                // Any exception is swallowed and parmFileName keeps the value the caller passed
                // in. Callers therefore start from an empty string and test for emptiness
                // afterwards.
                AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].FileName", "GET", parmDataIn, out parmDataOut);

                parmFileName = parmDataOut.ToString();
            } catch { }
        }

        /// <summary>
        /// 
        /// </summary>
        public void Set_General_AllowAllAccelerators() {
            int parmDataIn = 0;
            parmDataIn = 1;

            object parmDataOut = null;

            try {
                // Turns on the viewer's accelerator setting by sending 1; a rejection is ignored.
                AxCoPDFXCview1.DoVerb("General.AllowAllAccelerators", "SET", parmDataIn, out parmDataOut);
            } catch { }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDefaultView"></param>
        public void Set_PageDisplay_DefaultView(int parmDefaultView) {
            object parmDataOut = null;
            AxCoPDFXCview1.DoVerb("PageDisplay.DefaultView", "SET", parmDefaultView, out parmDataOut);
        }

        /// <summary>
        /// 
        /// 0 = SingleDocumentUI 
        /// //(opens all the documents in a "multi-document-interface" (MDI) but in a fully maximized child window)
        /// 1 = MultipleDocumentUI (opens all the documents in a "multi-document-interface" (MDI)).
        /// </summary>
        /// <param name="parmDocumentInterface"></param>
        public void Set_General_DocumentInterface(int parmDocumentInterface) {
            // Switches the document interface and, for value 0, also makes the Tab bar visible
            // through SetProperty. Other values leave the bar setting unchanged, and exceptions
            // propagate.
            object parmDataOut = null;
            AxCoPDFXCview1.DoVerb("General.DocumentInterface", "SET", parmDocumentInterface, out parmDataOut);

            if (parmDocumentInterface == 0) {
                AxCoPDFXCview1.SetProperty("View.Bars[\"Tab\"].Visible", 1);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmLocaleID"></param>
        public void Set_International_LocaleID(int parmLocaleID) {
            try {
                // The two overloads accept the locale as an int or a string and pass it on
                // unchanged; both ignore viewer errors.
                AxCoPDFXCview1.SetProperty("International.LocaleID", parmLocaleID);
            } catch { }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmLocaleID"></param>
        public void Set_International_LocaleID(String parmLocaleID) {
            try {
                AxCoPDFXCview1.SetProperty("International.LocaleID", parmLocaleID);
            } catch { }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="parmModified"></param>
        public void Get_Documents_Modified(int parmDocumentID, ref String parmModified) {
            object parmDataOut = null;
            object parmDataIn = null;
            parmDataIn = 1;

            // Returns the raw string form of the Modified value, not a Boolean; a null result
            // throws at ToString.
            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Modified", "GET", parmDataIn, out parmDataOut);

            parmModified = parmDataOut.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <returns></returns>
        public Boolean Get_Document_Modified(int parmDocumentID) {
            // Returns false without querying when no documents are open; otherwise returns true
            // only when the value's string form is exactly 1.
            if (GetDocumentsCount() == 0) { return false; }

            object parmDataOut = null;
            object parmDataIn = null;
            parmDataIn = 1;

            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Modified", "GET", parmDataIn, out parmDataOut);

            if (parmDataOut.ToString().Equals("1")) { return true; }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        public Boolean Get_Documents_Modified() {
            if (GetDocumentsCount() == 0) { return false; }

            object parmDataOut = null;
            object parmDataIn = null;
            parmDataIn = 1;

            // Same test as the ID overload, but against the active document read through
            // Documents_Active.
            AxCoPDFXCview1.DoVerb("Documents[#" + Documents_Active.ToString() + "].Modified", "GET", parmDataIn, out parmDataOut);

            if (parmDataOut.ToString().Equals("1")) { return true; }
            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmDocumentID"></param>
        /// <param name="Modified"></param>
        /// <returns></returns>
        public void Set_Document_Modified(int parmDocumentID, Boolean Modified) {
            // Does nothing when the viewer has no documents; otherwise writes 1 or 0 to the
            // document's Modified property.
            if (GetDocumentsCount() == 0) { return; }

            object parmDataOut = null;
            object parmDataIn = null;
            parmDataIn = 1;

            int modifiedValue = 0;
            if (Modified) { modifiedValue = 1; } else { modifiedValue = 0; }
            AxCoPDFXCview1.DoVerb("Documents[#" + parmDocumentID.ToString() + "].Modified", "SET", modifiedValue, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="parmModified"></param>
        /// <returns></returns>
        public void Set_Documents_Modified(Boolean parmModified) {
            // Same as Set_Document_Modified but for the active document; LoadXfdf and the
            // before-close notification handler call it to clear the flag.
            if (GetDocumentsCount() == 0) { return; }

            object parmDataOut = null;
            object parmDataIn = null;
            parmDataIn = 1;

            int modifiedValue = 0;
            if (parmModified) {
                modifiedValue = 1;
            } else {
                modifiedValue = 0;
            }

            AxCoPDFXCview1.DoVerb("Documents[#" + Documents_Active.ToString() + "].Modified", "SET", modifiedValue, out parmDataOut);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Filename"></param>
        public void CreateNewBlankDocument(String Filename) {
            Object parmDataOut = new Object();
            // Creates a blank document without UI through the guarded DoVerb and saves it, as the
            // active document, under Filename (null when blank). It then closes every open
            // document without UI, including documents that were open before this call.
            this.DoVerb(null, "NewBlankDocument", null, ref parmDataOut, (int)PXCVA_Flags.PXCVA_NoUI);

            SaveDocument(Filename);
            CloseAllDocuments(false);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="SourceFilename"></param>
        /// <param name="TargetFilename"></param>
        /// <param name="Range"></param>
        public Boolean ExtractDocumentPages(String SourceFilename, String TargetFilename, String Range) {
            if (OpenDocument(SourceFilename, true)) {
                // Any existing target is deleted first, so the final existence check reflects this
                // extraction; a failure to delete throws to the caller.
                if (ZlpIOHelper.FileExists(TargetFilename)) {
                    ZlpIOHelper.DeleteFile(TargetFilename);
                }

                ZlpFileInfo TargetFInfo = new ZlpFileInfo(TargetFilename);

                // The extraction settings are written one at a time as strings: an exact page
                // range, output to one file, and the target split into folder and file name.
                DoVerb_SET_String("Operations.ExtractPages.RangeType", "Exact");
                DoVerb_SET_String("Operations.ExtractPages.RangeText", Range);

                DoVerb_SET_String("Operations.ExtractPages.ExtractToFiles", "true");
                DoVerb_SET_String("Operations.ExtractPages.ToOneFile", "true");

                DoVerb_SET_String("Operations.ExtractPages.DestFolder", TargetFInfo.DirectoryName);
                DoVerb_SET_String("Operations.ExtractPages.DestFileName", TargetFInfo.Name);

                // Execute Extract pages command:
                Object parmDataOut = new Object();
                // The extraction runs on Documents[0], the first entry by position, not by ID. The
                // result is judged only by whether the target file exists after every document has
                // been closed.
                this.DoVerb("Documents[0]", "ExtractPages", null, ref parmDataOut, (int)PXCVA_Flags.PXCVA_NoUI);
                CloseAllDocuments(UseGui: true);

                return ZlpIOHelper.FileExists(TargetFilename);
            }

            return false;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FromFilename"></param>
        /// <param name="IntoFilename"></param>
        /// <param name="Range"></param>
        /// <param name="InsertBefore"></param>
        /// <param name="BlankDocument"></param>
        public Boolean InsertDocumentPages(String FromFilename, String IntoFilename, String Range, int InsertBefore = -1, bool BlankDocument = false) {
            if (OpenDocument(IntoFilename, true) && ZlpIOHelper.FileExists(FromFilename)) {
                // The page count before insertion is kept so the BlankDocument case can recognise
                // a single-page target.
                int Pages = GetPageCount("");

                if (String.IsNullOrWhiteSpace(Range)) {
                    // A blank Range inserts every page of the source; otherwise the range text is
                    // passed as an exact range.
                    DoVerb_SET_String("Operations.InsertPages.RangeType", "All");
                } else {
                    DoVerb_SET_String("Operations.InsertPages.RangeType", "Exact");
                    DoVerb_SET_String("Operations.InsertPages.RangeText", Range);
                }

                DoVerb_SET_String("Operations.InsertPages.FromExternal", "true");
                DoVerb_SET_String("Operations.InsertPages.File", FromFilename);

                // Set insert mode:
                if (InsertBefore < 0) {
                    // A negative InsertBefore uses the target's current page count as the
                    // insertion position.
                    DoVerb_SET_Integer("Operations.InsertPages.InsertBefore", GetPageCount(""));
                } else {
                    DoVerb_SET_Integer("Operations.InsertPages.InsertBefore", InsertBefore);
                }

                Object parmDataOut = new Object();
                // The insert and the optional delete both run against Documents[0] with the no-UI
                // flag.
                this.DoVerb("Documents[0]", "InsertDocumentPages", null, ref parmDataOut, (int)PXCVA_Flags.PXCVA_NoUI);

                // With BlankDocument and a one-page target, the original page is deleted after
                // insertion. Traced with one inserted page: inserting at 0 pushes the original
                // page to position 2, so range 2 is deleted; any other position leaves it at 1, so
                // range 1 is deleted.
                if (BlankDocument && (Pages == 1)) {
                    DoVerb_SET_String("Operations.DeletePages.RangeType", "Exact");
                    if (InsertBefore == 0) {
                        DoVerb_SET_String("Operations.DeletePages.RangeText", "2");
                    } else {
                        DoVerb_SET_String("Operations.DeletePages.RangeText", "1");
                    }

                    this.DoVerb("Documents[0]", "DeleteDocumentPages", null, ref parmDataOut, (int)PXCVA_Flags.PXCVA_NoUI);
                }

                // Save document
                SaveDocument(null);

                // The page count is read again after the save and before the close-all; the method
                // succeeds when the saved document has at least one page.
                Pages = GetPageCount("");

                // Close Documents
                CloseAllDocuments(UseGui: false);

                return (Pages > 0);
            } else {
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FromFilename"></param>
        /// <param name="IntoFilename"></param>
        /// <param name="InsertBefore"></param>
        /// <param name="AutoLandscape"></param>
        /// <param name="BlankDocument"></param>
        public Boolean InsertPdfBitmapPage(String FromFilename, String IntoFilename, int InsertBefore = -1, bool AutoLandscape = false, bool BlankDocument = false) {
            if (OpenDocument(IntoFilename, true) && ZlpIOHelper.FileExists(FromFilename)) {
                if (AutoLandscape) {
                    // With AutoLandscape, the image is loaded only to compare its size and is
                    // disposed right after. Only a width greater than the height changes the
                    // orientation setting for new documents made from images.
                    using (var OriginalImage = Image.FromFile(FromFilename)) {
                        if (OriginalImage.Width > OriginalImage.Height) {
                            DoVerb_SET_String("Operations.NewDocument.FromImages.Paper.Orientation", "1");
                        }
                    }
                }

                object parmDataOut = new object();
                string[] filenames = new string[] { FromFilename };
                // Builds a new document from the single image with flags 0, i.e. without the no-UI
                // flag.
                DoVerb(null, "NewDocumentFromImages", filenames, ref parmDataOut, 0);

                // The temporary PDF sits next to the image with the same base name; e.g.
                // C:\img\scan.png gives C:\img\scan.pdf. A file already at that path is saved over
                // and deleted afterwards.
                string TempPdfFilename = ZlpPathHelper.Combine(new ZlpFileInfo(FromFilename).DirectoryName, ZlpPathHelper.GetFileNameWithoutExtension(FromFilename) + ".pdf");

                // Save document
                SaveDocument(TempPdfFilename);
                // Closing all documents here also closes IntoFilename, which InsertDocumentPages
                // then opens again itself.
                CloseAllDocuments(false);

                // The insertion result is returned even if deleting the temporary PDF fails, since
                // errors from that delete are ignored.
                bool inserted = InsertDocumentPages(TempPdfFilename, IntoFilename, String.Empty, InsertBefore, BlankDocument);

                try {
                    ZlpIOHelper.DeleteFile(TempPdfFilename);
                } catch { }

                return inserted;
            } else {
                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        override public string ToString() {
            // Returns the base description unchanged.
            return base.ToString();
        }

        /// <summary>
        /// 
        /// </summary>
        public enum PXCVA_EventTypes {
            /// <summary>
            /// Values start at 1, so the following members are 2, 3 and 4; the event handler
            /// compares them with the raw integer type of each viewer event.
            /// </summary>
            PXCVA_OnPropertyChanged = 1,
            PXCVA_OnDisplayContextMenu,
            PXCVA_OnDisplayPrompt,
            PXCVA_OnNamedNotify
        }

        /// <summary>
        /// 
        /// </summary>
        public enum PXCVA_Flags {
            /// <summary>
            /// 
            /// </summary>
            PXCVA_NoApply = 1,
            /// <summary>
            /// 
            /// </summary>
            PXCVA_NoUI = 2,
            /// <summary>
            /// 
            /// </summary>
            PXCVA_GetNamed = 4,
            /// <summary>
            /// 
            /// </summary>
            PXCVA_Sync = 8,
            /// <summary>
            /// 
            /// </summary>
            PXCVA_OutArgs = 16
        }

        private void AxCoPDFXCview1_OnEvent_1(object sender, AxPDFXCviewAxLib._IPDFXCviewEvents_OnEventEvent e) {
            // Handles three event kinds: property changes, prompts and named notifications.
            // Context-menu events and any other type fall through untouched.
            if (e.type == (int)PXCVA_EventTypes.PXCVA_OnPropertyChanged) {
                if (e.name == "Documents.Active") {
                    // Work happens only when a subscriber exists. The active ID and its filename
                    // are then read from the viewer, and the event is raised only when a filename
                    // was found, so documents whose name lookup fails are not reported.
                    if (this.OnActiveDocumentChanged != null) {
                        string Filename = "";
                        Get_Document_Filename(Documents_Active, ref Filename);

                        if (!String.IsNullOrEmpty(Filename)) {
                            OnActiveDocumentChanged.Invoke(Documents_Active, Filename);
                        }
                    }
                } else {
                    // Any property path ending in ].Modified triggers this branch, but the event
                    // carries the active document's ID and filename, not those of the document
                    // named in the path.
                    if (e.name.EndsWith("].Modified")) {
                        if (OnActiveDocumentModified != null) {
                            string Filename = "";
                            Get_Document_Filename(Documents_Active, ref Filename);

                            if (!String.IsNullOrEmpty(Filename)) {
                                OnActiveDocumentModified.Invoke(Documents_Active, Filename);
                            }
                        }
                    }
                }
            } else if (e.type == (int)PXCVA_EventTypes.PXCVA_OnDisplayPrompt) {
                if (e.name == "Prompts.ConfirmDocumentSave") {
                    // In reader mode the save confirmation is answered No on the user's behalf;
                    // outside reader mode the prompt is left to the viewer.
                    if (this.ReaderMode) {
                        DoVerb_SET_String("Prompts.ConfirmDocumentSave.UserChoice", "No");
                        return;
                    }
                } else if (e.name == "Prompts.ConfirmOpenSite") {
                    // A site prompt is answered Yes automatically when the lowercased site name
                    // starts with the scheme prefix checked here; other sites fall through to the
                    // viewer's normal prompt.
                    if (DoVerb_GET_String("Prompts.ConfirmOpenSite.Name").ToLower().StartsWith("elvobex://")) {
                        DoVerb_SET_String("Prompts.ConfirmOpenSite.UserChoice", "Yes");
                        return;
                    }
                }
            } else if (e.type == (int)PXCVA_EventTypes.PXCVA_OnNamedNotify) {
                // Notification names are lowercased before matching, which is why the case labels
                // below are written in lower case.
                switch (e.name.ToLower()) {
                    case "notifications.beforeclosedoc":
                        if (this.OnBeforeDocumentClosed != null) {
                            // The closing document's ID comes from the notification itself, not
                            // from Documents_Active.
                            int DocumentID = DoVerb_GET_Integer("Notifications.BeforeCloseDoc.DocID");

                            string Filename = "";
                            Get_Document_Filename(DocumentID, ref Filename);
                            // A repeat notification for the same filename, compared
                            // case-insensitively, is suppressed until OpenDocument clears
                            // LastClosingFilename. For example, two before-close notifications for
                            // report.pdf raise OnBeforeDocumentClosed once.
                            if ((!Filename.Equals(LastClosingFilename, StringComparison.InvariantCultureIgnoreCase))) {
                                LastClosingFilename = Filename;

                                OnBeforeDocumentClosed.Invoke(DocumentID, Filename);
                            }
                        }

                        // In out-of-band mode, the active document's Modified flag is cleared
                        // during the before-close notification whether or not anyone subscribed,
                        // so the close goes ahead with that document flagged as unmodified.
                        if (CheckOutOfBandMode()) {
                            // Reset Documents Modified Property
                            this.Set_Documents_Modified(false);
                        }

                        break;

                    case "notifications.docclosed":
                        if (this.OnDocumentClosed != null) {
                            // Unlike the other events, this one is raised even when the filename
                            // lookup leaves the name empty.
                            int DocumentID = DoVerb_GET_Integer("Notifications.DocClosed.DocID");

                            string Filename = "";
                            Get_Document_Filename(DocumentID, ref Filename);

                            OnDocumentClosed.Invoke(DocumentID, Filename);
                        }

                        break;
                }
            }
        }

        #region OnDocumentModified

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="PdfFilename"></param>
        public delegate void OnActiveDocumentModifiedEventHandler(int DocumentId, string PdfFilename);

        /// <summary>
        /// 
        /// </summary>
        public event OnActiveDocumentModifiedEventHandler OnActiveDocumentModified;

        #endregion OnDocumentModified

        #region OnDocumentChanged

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="PdfFilename"></param>
        public delegate void OnActiveDocumentChangedEventHandler(int DocumentId, String PdfFilename);

        /// <summary>
        /// 
        /// </summary>
        public event OnActiveDocumentChangedEventHandler OnActiveDocumentChanged;

        #endregion OnDocumentChanged

        #region OnDocumentClosing

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="PdfFilename"></param>
        public delegate void OnBeforeDocumentClosedEventHandler(int DocumentId, String PdfFilename);

        /// <summary>
        /// 
        /// </summary>
        public event OnBeforeDocumentClosedEventHandler OnBeforeDocumentClosed;

        #endregion OnDocumentClosing

        #region OnDocumentClosed

        /// <summary>
        /// 
        /// </summary>
        /// <param name="DocumentId"></param>
        /// <param name="PdfFilename"></param>
        public delegate void OnDocumentClosedEventHandler(int DocumentId, String PdfFilename);

        /// <summary>
        /// 
        /// </summary>
        public event OnDocumentClosedEventHandler OnDocumentClosed;

        #endregion OnDocumentClosed
    }
}

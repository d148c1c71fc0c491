/*
 * Connects the Office plug-in's AddinModule to hand-built Word, Excel and PowerPoint objects and
 * clicks its ribbon buttons. A real HttpMessageProcessor in the same process passes the plug-in's
 * requests on to the recording Manager class. Each test gets a fresh temporary root holding a
 * project folder, an inbox folder and a Word file inside the project folder. Click runs one full
 * add-in lifetime for each press. The tests then read Manager's Attached list, how often
 * ProjectFolder was read and which files were left behind. Dispose clears NFHTTP and deletes the
 * root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using AddinExpress.MSO;
using Elvobex.Common;
using Elvobex.Http;
using Elvobex.Presentation.Plugin.Office.Applications;
using Elvobex.Presentation.WPF.Plugin.Office;
using Elvobex.Presentation.WPF.Shell.Http;
using SyneRen.Shared.NativeMessaging.Interfaces.NF7;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using PowerPoint = Microsoft.Office.Interop.PowerPoint;
using Word = Microsoft.Office.Interop.Word;

namespace Elvobex.Tests.Office
{
    /// <summary>
    /// Plays Word, Excel or PowerPoint, the host: it connects the plug-in's AddinModule and clicks its ribbon buttons.
    /// The plug-in speaks HTTP (NFHTTP) to the Manager's HTTP message processor on this machine, which hands each
    /// message on to the Manager's COM API, played here by a recording Manager. AddinModule turns on WinForms'
    /// visual styles, which under Mono need a display: an Xvfb of the tests' own.
    /// </summary>
    public class OfficePluginTests : IDisposable, IClassFixture<OfficePluginTests.XDisplay>
    {
        /// <summary>
        /// Ribbon control ids that RibbonControl hands to OnRibbonAction to pick the button
        /// pressed.
        /// </summary>
        private const string ToListButtonId = "adxRibbonButton_258c6fc1c3524de19250fcf0f6ea7c9c";
        private const string ToFilePoolButtonId = "adxRibbonButton_36223fa2ff0b494bb28f5e11acb0ceab";

        /// <summary>
        /// A new root for each test instance keeps the folders of different tests apart.
        /// </summary>
        private readonly string _Root = Path.Combine(Path.GetTempPath(), "officeplugin_" + Guid.NewGuid().ToString("N"));
        private readonly Manager _Manager = new Manager();
        private readonly WordDocument _Document;

        public OfficePluginTests()
        {
            _Manager.ProjectFolder = Directory.CreateDirectory(Path.Combine(_Root, "project")).FullName;
            _Manager.InboxFolder = Directory.CreateDirectory(Path.Combine(_Root, "inbox")).FullName;
            // The document's path lies inside ProjectFolder, which the attach test depends on.
            _Document = new WordDocument(Path.Combine(_Manager.ProjectFolder, "Brief.docx"));
            // The file has to exist on disk, because the file pool test reads its copy's text
            // back.
            File.WriteAllText(_Document.FullName, "Sehr geehrte Damen und Herren");
        }

        public void Dispose()
        {
            // NFHTTP is process-wide. Clearing it keeps one test's port setting from reaching the
            // next test.
            Environment.SetEnvironmentVariable("NFHTTP", null);
            Directory.Delete(_Root, true);
        }

        /// <summary>
        /// One press of buttonId on host, from connection to disconnection. The processor is
        /// initialized before NFHTTP names the port and before the module connects. The module
        /// calls then follow in the order a host makes them: connection, startup complete, ribbon
        /// action, begin shutdown, disconnection. Both using blocks dispose the processor and the
        /// module afterwards, so each Click starts from nothing.
        /// </summary>
        private void Click(object host, string buttonId)
        {
            using (var processor = new HttpMessageProcessor { ComApplication = _Manager })
            using (var module = new AddinModule())
            {
                processor.Initialize();
                Environment.SetEnvironmentVariable("NFHTTP", "20001");
                module.OnConnection(host);
                module.OnStartupComplete();
                module.OnRibbonAction(new RibbonControl { Id = buttonId }, false);
                module.OnBeginShutdown();
                module.OnDisconnection();
            }
        }

        [Fact]
        public void Attach_to_list_sends_the_saved_document_with_a_bookmark_on_the_selection()
        {
            // Saved is still false here, and the selected text is expected back as ExcerptPayload.
            _Document.SelectionText = "Damen und Herren";

            Click(_Document, ToListButtonId);

            // Exactly one attach reaches the Manager, through the NFAttachmentTargetType overload
            // of AddNodeWithAttachment.
            var attached = Assert.Single(_Manager.Attached);
            Assert.Equal(AttachmentTypeEnum.FileSystem, attached.Type);
            Assert.Equal(AttachActionEnum.ToList, attached.Action);
            Assert.Equal(_Document.FullName, attached.SourceUri);
            Assert.Equal("Brief.docx", attached.Title);
            Assert.Equal(NFAttachmentTargetType.Bookmark, attached.TargetType);
            // Assert.Single also proves the plug-in added exactly one bookmark, and its name is
            // the target value.
            Assert.Equal(Assert.Single(_Document.BookmarkNames), attached.TargetValue1);
            // The bookmark name is NF_ followed by 32 lowercase hex digits.
            Assert.Matches("^NF_[0-9a-f]{32}$", attached.TargetValue1);
            Assert.Equal("Damen und Herren", attached.ExcerptPayload);
            // The document started unsaved. Only Save sets Saved, so the plug-in saved it before
            // attaching.
            Assert.True(_Document.Saved);
            // The document lies in the project folder, so no copy warning is needed: the folder was asked for.
            Assert.True(_Manager.ProjectFolderReads > 0);
        }

        [Fact]
        public void Excel_attaches_the_saved_workbook_on_its_active_sheet()
        {
            // The workbook is already saved: Saved is always true, and Save throws if it is
            // called.
            var excel = new ExcelWorkbook(Path.Combine(_Manager.ProjectFolder, "Kosten.xlsx"));
            File.WriteAllText(excel.FullName, "");

            Click(excel, ToListButtonId);

            var attached = Assert.Single(_Manager.Attached);
            // The target value is the sheet name given through Excel.Worksheet.Name, while
            // Excel.Workbook's Name gives the file name.
            Assert.Equal((excel.FullName, NFAttachmentTargetType.Worksheet, "Tabelle1"), (attached.SourceUri, attached.TargetType, attached.TargetValue1));
        }

        [Fact]
        public void PowerPoint_attaches_the_saved_presentation_on_its_selected_slide()
        {
            var powerPoint = new PowerPointPresentation(Path.Combine(_Manager.ProjectFolder, "Vortrag.pptx"));
            File.WriteAllText(powerPoint.FullName, "");

            Click(powerPoint, ToListButtonId);

            var attached = Assert.Single(_Manager.Attached);
            // The slide is named by SlideID 256, not by SlideIndex 3, which matches the SlideById
            // target type.
            Assert.Equal((powerPoint.FullName, NFAttachmentTargetType.SlideById, "256"), (attached.SourceUri, attached.TargetType, attached.TargetValue1));
        }

        [Fact]
        public void File_pool_copies_the_document_into_the_inbox_folder_the_Manager_names()
        {
            // Marked saved first, so the file as written in the constructor is what gets copied.
            _Document.Saved = true;

            Click(_Document, ToFilePoolButtonId);

            // The copy keeps the file name and lands in the InboxFolder the Manager reports. A
            // file pool press records no attachment.
            var copy = Path.Combine(_Manager.InboxFolder, "Brief.docx");
            Assert.Equal("Sehr geehrte Damen und Herren", File.ReadAllText(copy));
            Assert.Empty(_Manager.Attached);
        }

        [Fact]
        public void Requests_the_Manager_does_not_answer_get_the_proxys_fallbacks()
        {
            // A listener with no message processor behind it answers each request 501.
            var listener = new NFHttpListener(20093);
            // Port 20093 differs from the 20001 that Click uses, so this listener never shares a
            // port with a message processor.
            listener.StartListen();
            try
            {
                Environment.SetEnvironmentVariable("NFHTTP", "20093");
                // The proxy is found by name in PluginBase's assembly and made with a non-public
                // constructor allowed, then used through reflection.
                var proxyType = typeof(PluginBase).Assembly.GetType("Elvobex.Presentation.Plugin.Office.Http.ElvobexHttpProxy");
                var proxy = Activator.CreateInstance(proxyType, true);
                Func<string, object> get = name => proxyType.GetProperty(name).GetValue(proxy);

                // Each request gets 501, and the proxy falls back: Ping is false, both folders are
                // null and Loaded is true.
                Assert.False((bool)proxyType.GetMethod("Ping").Invoke(proxy, null));
                Assert.Null(get("ProjectFolder"));
                Assert.Null(get("InboxFolder"));
                Assert.True((bool)get("Loaded"));
                var attach = proxyType.GetMethod("AddNodeWithAttachment");
                // The arguments follow the Manager's AddNodeWithAttachment order but use the
                // MELTETIX enum types the proxy takes. A 501 answer gives -12.
                Assert.Equal(-12, attach.Invoke(proxy, new object[] { MELTETIX.Common.Infrastructure.AttachmentType.FileSystem,
                    MELTETIX.Common.Infrastructure.AttachAction.ToList, "a.docx", false, "", "a", MELTETIX.Common.Infrastructure.AttachmentTargetType.Document,
                    "", "", 0, "", 0, "", false, "text/plain", "", true }));

                // A port that is no number is no HTTP setting: the plug-in then looks for the Manager over COM.
                Environment.SetEnvironmentVariable("NFHTTP", "abc");
                // IsUsingHttp is public and static, so it is invoked with no instance.
                Assert.False((bool)proxyType.GetMethod("IsUsingHttp", BindingFlags.Public | BindingFlags.Static).Invoke(null, null));
            }
            finally
            {
                // Stopped in finally, so a failed assertion does not leave the port held.
                listener.Stop();
            }
        }

        /// <summary>
        /// Class fixture, built by xUnit once before the first test of the class. When DISPLAY is
        /// already set it starts nothing and _Xvfb stays null.
        /// </summary>
        public class XDisplay
        {
            private readonly Process _Xvfb;

            public XDisplay()
            {
                if (Environment.GetEnvironmentVariable("DISPLAY") != null)
                    return;
                // Xvfb picks a free display and writes its number to standard output. It stays until the tests end:
                // WinForms keeps its connection to the display for the whole process (the viewer's tests use it too).
                _Xvfb = Process.Start(new ProcessStartInfo("Xvfb", "-displayfd 1 -nolisten tcp") { UseShellExecute = false, RedirectStandardOutput = true });
                // ReadLine blocks until Xvfb writes the number, so DISPLAY is only set once the
                // server is up. A colon in front of the number forms the DISPLAY value.
                Environment.SetEnvironmentVariable("DISPLAY", ":" + _Xvfb.StandardOutput.ReadLine());
                // Killed when the test process exits rather than when the fixture goes away, since
                // XDisplay has no Dispose.
                AppDomain.CurrentDomain.ProcessExit += (Sender, Args) => _Xvfb.Kill();
            }
        }

        /// <summary>
        /// The two IRibbonControl members. Tests set only Id, and Context stays null.
        /// </summary>
        private class RibbonControl : IRibbonControl
        {
            public string Id { get; set; }
            public object Context { get; set; }
        }

        /// <summary>Word with one window and its document: the host's objects the plug-in reads.</summary>
        private class WordDocument : Word._Application, Word.Window, Word.Document, Word.Selection, Word.Range, Word.Bookmarks
        {
            public WordDocument(string fullName)
            {
                FullName = fullName;
            }

            /// <summary>
            /// Every bookmark name the plug-in adds, in the order it added them.
            /// </summary>
            public List<string> BookmarkNames { get; } = new List<string>();
            public string SelectionText { get; set; }
            public string FullName { get; }
            public string Name => Path.GetFileName(FullName);
            /// <summary>
            /// Settable, so a test can start from a saved or an unsaved document. Save sets it to
            /// true.
            /// </summary>
            public bool Saved { get; set; }
            public bool ReadOnly => false;
            /// <summary>
            /// Every navigation step ends on this same object: ActiveWindow, the window's Document
            /// and Selection, the document's Bookmarks and the selection's Range.
            /// </summary>
            public Word.Window ActiveWindow => this;
            Word.Document Word.Window.Document => this;
            Word.Selection Word.Window.Selection => this;
            Word.Bookmarks Word.Document.Bookmarks => this;
            string Word.Selection.Text => SelectionText;
            Word.Range Word.Selection.Range => this;

            public void Save()
            {
                Saved = true;
            }

            /// <summary>
            /// Keeps only the name, ignores Range and returns null.
            /// </summary>
            public Word.Bookmark Add(string Name, ref object Range)
            {
                BookmarkNames.Add(Name);
                return null;
            }
        }

        /// <summary>Excel with one saved workbook, whose active sheet is a worksheet.</summary>
        private class ExcelWorkbook : Excel._Application, Excel.Window, Excel.Workbook, Excel.Worksheet
        {
            public ExcelWorkbook(string fullName)
            {
                FullName = fullName;
            }

            public string FullName { get; }
            /// <summary>
            /// The folder holding the file, taken from FullName.
            /// </summary>
            public string Path => System.IO.Path.GetDirectoryName(FullName);
            public string Name => System.IO.Path.GetFileName(FullName);
            /// <summary>
            /// Through Excel.Worksheet the name is the sheet's, and through the public Name it is
            /// the file's. Which one the plug-in sees depends on the interface it reads through.
            /// </summary>
            string Excel.Worksheet.Name => "Tabelle1";
            public bool Saved => true;
            public Excel.Window ActiveWindow => this;
            public Excel.Workbook ActiveWorkbook => this;
            /// <summary>
            /// Typed object as in Excel's interop. It returns this, which is also an
            /// Excel.Worksheet.
            /// </summary>
            public object ActiveSheet => this;
            public void Save() => throw new NotSupportedException();
        }

        /// <summary>PowerPoint with one saved presentation, whose slide 256 is selected as a whole (no text).</summary>
        private class PowerPointPresentation : PowerPoint._Application, PowerPoint.DocumentWindow, PowerPoint.Selection, PowerPoint.SlideRange, PowerPoint.Presentation
        {
            public PowerPointPresentation(string fullName)
            {
                FullName = fullName;
            }

            public string FullName { get; }
            public string Path => System.IO.Path.GetDirectoryName(FullName);
            public string Name => System.IO.Path.GetFileName(FullName);
            /// <summary>
            /// PowerPoint's interop types Saved as MsoTriState rather than bool, and msoTrue means
            /// saved.
            /// </summary>
            public Microsoft.Office.Core.MsoTriState Saved => Microsoft.Office.Core.MsoTriState.msoTrue;
            public PowerPoint.DocumentWindow ActiveWindow => this;
            public PowerPoint.Presentation ActivePresentation => this;
            public PowerPoint.Selection Selection => this;
            public PowerPoint.SlideRange SlideRange => this;
            /// <summary>
            /// Reading TextRange throws COMException, so the plug-in meets a selection with no
            /// text. The attach still has to go through.
            /// </summary>
            public PowerPoint.TextRange TextRange => throw new System.Runtime.InteropServices.COMException();
            /// <summary>
            /// SlideID and SlideIndex differ (256 and 3), so the test can tell which of them became
            /// the target value.
            /// </summary>
            public int SlideID => 256;
            public int SlideIndex => 3;
            public void Save() => throw new NotSupportedException();
        }

        /// <summary>The Manager's COM API, as far as the HTTP message processor hands the plug-in's messages on.</summary>
        private class Manager : INFHttpComApplication
        {
            /// <summary>
            /// One tuple per call of the NFAttachmentTargetType overload, in call order, holding
            /// the fields the tests check.
            /// </summary>
            public List<(AttachmentTypeEnum Type, AttachActionEnum Action, string SourceUri, string Title, NFAttachmentTargetType TargetType, string TargetValue1, string ExcerptPayload)> Attached { get; } =
                new List<(AttachmentTypeEnum, AttachActionEnum, string, string, NFAttachmentTargetType, string, string)>();

            private string _ProjectFolder;
            /// <summary>
            /// Counts getter calls only; the setter leaves it alone, so the test constructor's
            /// assignment keeps it at zero.
            /// </summary>
            public int ProjectFolderReads { get; private set; }
            public string ProjectFolder { get { ProjectFolderReads++; return _ProjectFolder; } set => _ProjectFolder = value; }
            public string InboxFolder { get; set; }
            public bool Loaded => true;

            // The attach as the HTTP message processor calls it; the COM API's own (only None, Anchor and Case) is not on the plug-ins' path.
            public int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType, AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource, string ReferenceDateTime,
                string TitleText, NFAttachmentTargetType TargetType, string TargetValue1, string TargetValue2, int Page, string RelationColumnName, int RelationColumnIndex,
                string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType, string ParentTreeNodeIds, bool SelectNewNode)
            {
                // Returns 0 on every call. The recorded tuple is all the tests inspect.
                Attached.Add((AttachmentType, AttachAction, SourceUri, TitleText, TargetType, TargetValue1, ExcerptPayload));
                return 0;
            }

            /// <summary>
            /// This overload and every member below throw NotSupportedException. The tests only go
            /// through AddNodeWithAttachment with NFAttachmentTargetType, ProjectFolder,
            /// InboxFolder and Loaded.
            /// </summary>
            public int AddNodeWithAttachment(AttachmentTypeEnum AttachmentType, AttachActionEnum AttachAction, string SourceUri, bool PostDeleteSource, string ReferenceDateTime,
                string TitleText, TargetTypeEnum TargetType, string TargetValue1, string TargetValue2, int Page, string RelationColumnName, int RelationColumnIndex,
                string ExcerptPayload, bool ExcerptIsReadOnly, string ExcerptMimeType, string ParentTreeNodeIds, bool SelectNewNode) => throw new NotSupportedException();
            public void Activate() => throw new NotSupportedException();
            public INFComStructure GetCurrentStructure() => throw new NotSupportedException();
            public int CreateOpenProject(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, string Name, bool SingleProjectMode, string ProjectTemplate,
                bool FilesInFilesystem, string FilesBasePath, string UserId, string GroupId, string UserName, string GroupName, bool ShowSharedProjects, out string NewProjectId,
                out string AccessStatus, out string OwnerId) => throw new NotSupportedException();
            public void CloseAllProjects() => throw new NotSupportedException();
            public int ChangeProjectOwner(string RepositoryId, string ProjectId, string ExternalContextId, string ExternalContextString, string OldUserId, string OldGroupId,
                string NewUserId, string NewGroupId, string NewUserName, string NewGroupName) => throw new NotSupportedException();
            public int GetActiveProjectData(out string ProjectId, out string AccessStatus, out string OwnerId) => throw new NotSupportedException();
            public string GetCurrentNodeRelationTableData() => throw new NotSupportedException();
            public void GetCurrentNode(out string Guid, out string Title) => throw new NotSupportedException();
            public void GetCurrentNodeHyperlink(out string Hyperlink) => throw new NotSupportedException();
            public void GotoNode(string Guid) => throw new NotSupportedException();
            public void SetExternalCommunicationPort(int Port) => throw new NotSupportedException();
            public void NotifyMainWindowPositionAndSize(int Left, int Top, int Width, int Height) => throw new NotSupportedException();
            public string AutoFolder => throw new NotSupportedException();
            public int WindowHandle => throw new NotSupportedException();
            public string Title => throw new NotSupportedException();
            public string ProjectGuid => throw new NotSupportedException();
        }
    }
}

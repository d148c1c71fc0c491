/*
 * Drives each settings page view model against a service whose settings live in the test's own
 * dictionary. Each test then checks what the page shows after GetSettings and what SaveSettings
 * writes under each setting name. The constructor wires SaveSetting to store a value and the get
 * answers to read back the stored value or the caller's default. A page with nothing stored
 * therefore shows its own defaults. Every test gets a fresh dictionary and seeds it where a stored
 * value matters, and some build a second page to confirm a value reads back.
 */
using System.Collections.Generic;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Presentation.WPF.Shell;
using Elvobex.Tests.Modules;
using Xunit;

namespace Elvobex.Tests.Shell
{
    /// <summary>
    /// The settings pages store through the system client service, under the names and defaults the modules read.
    /// </summary>
    public class SettingsGroupsTests
    {
        /// <summary>
        /// Keyed by setting name. Values keep the type the page saved: enums saved as names are
        /// strings, flags are bools and ids are Guids, and the asserts compare against those types.
        /// </summary>
        private readonly Dictionary<string, object> _Stored = new Dictionary<string, object>();

        public SettingsGroupsTests()
        {
            var Services = new ModuleServices();
            Services.Stand<INFSystemClientService>();
            // As the service does: a stored value, else the default the caller gives.
            Services.Answers["SaveSetting"] = args => { _Stored[(string)args[0]] = args[1]; return null; };
            Services.Answers["GetStringSetting"] = args => _Stored.TryGetValue((string)args[0], out object v) ? v : args[1];
            Services.Answers["GetBoolSetting"] = args => _Stored.TryGetValue((string)args[0], out object v) ? v : args[1];
            Services.Answers["GetIntSetting"] = args => _Stored.TryGetValue((string)args[0], out object v) ? v : args[1];
            // Unlike the other reads, this one ignores the caller's default and answers a missing
            // id with Guid.Empty.
            Services.Answers["GetGuidSetting"] = args => _Stored.TryGetValue((string)args[0], out object v) ? v : System.Guid.Empty;
        }

        [Fact]
        public void ExportImportPageStoresUnderTheNamesTheExportReads()
        {
            var Page = new NFSettingsExportImportViewModel();
            Page.GetSettings();
            // Nothing is stored yet, so German is the page's own default.
            Assert.Equal(NFQuotationType.German, Page.QuotationType);

            Page.QuotationType = NFQuotationType.American;
            Page.UsePdfA = true;
            Page.ChildrenAsFootnoteContext = true;
            Page.SaveSettings();

            // NFExportImportController switches on the quotation type's name.
            Assert.Equal("American", _Stored["ExportQuotationType"]);
            Assert.Equal(true, _Stored["ExportUsePdfA"]);
            Assert.Equal(true, _Stored["ExportChildrenAsFootnoteContext"]);

            // A second page reading the same dictionary must parse the stored name "American" back
            // to the enum member.
            var Again = new NFSettingsExportImportViewModel();
            Again.GetSettings();
            Assert.Equal(NFQuotationType.American, Again.QuotationType);
            Assert.True(Again.UsePdfA);
        }

        [Fact]
        public void ElvobexStandardTemplateClearsTheStoredTemplateFile()
        {
            // Initialize runs before the command is executed. After saving, the stored path is an
            // empty string, so the key stays present rather than being removed.
            _Stored[NFSettingName.DocxExportTemplateFilename] = @"C:\Vorlagen\Kanzlei.docx";
            var Page = new NFSettingsExportImportViewModel();
            Page.Initialize();
            Page.GetSettings();

            Page.StandardTemplateElvobexCommand.Execute(null);
            Page.SaveSettings();

            Assert.Equal(string.Empty, _Stored[NFSettingName.DocxExportTemplateFilename]);
        }

        [Fact]
        public void GeneralPageShowsAndStoresWhatTheModulesReadThroughTheService()
        {
            var Page = new NFSettingsGeneralViewModel();
            Page.GetSettings();
            // These are the defaults with nothing stored: automatic date on, and last access as
            // the date source.
            Assert.True(Page.AutoDateTimeForDocuments);
            Assert.Equal(EnumDateForAttachedDocuments.LastAccess, Page.DateForAttachedDocuments);

            Page.DateForAttachedDocuments = EnumDateForAttachedDocuments.Now;
            Page.AutoDateTimeForDocuments = false;
            Page.SaveSettings();

            // The items and attachments modules read "DateForAttachedDocuments" by name, "AutoDateTimeForDocuments" as a flag.
            Assert.Equal("Now", _Stored["DateForAttachedDocuments"]);
            Assert.Equal(false, _Stored["AutoDateTimeForDocuments"]);
        }

        [Fact]
        public void UserInterfacePageShowsAndStoresTheWindowsTheModulesRead()
        {
            var Page = new NFSettingsUserInterfaceViewModel();
            Page.GetSettings();
            Assert.True(Page.ViewerAsIndependentWindow);
            // By default the viewer opens in its own window and the text editor does not.
            Assert.False(Page.TextEditorAsIndependentWindow);

            Page.ViewerAsIndependentWindow = false;
            Page.RelationTableAsIndependentWindow = true;
            Page.SaveSettings();

            // The viewer, text editor and relation modules read these flags when they start.
            Assert.Equal(false, _Stored["ViewerAsIndependentWindow"]);
            // TextEditorAsIndependentWindow was never changed, yet SaveSettings writes it too,
            // with its default value false.
            Assert.Equal(false, _Stored["TextEditorAsIndependentWindow"]);
            Assert.Equal(true, _Stored["RelationTableAsIndependentWindow"]);
        }

        [Fact]
        public void DocumentManagementPageShowsTheModulesDefaultsAndStoresTheFileSystemStore()
        {
            var Page = new NFSettingsDocumentManagementViewModel();
            Page.GetSettings();
            Assert.True(Page.DocumentViewProjectFilter);
            // With nothing stored, the store type starts as FileSystem and is written on save
            // without ever being set.
            Assert.False(Page.AutoDeleteDocuments);

            Page.AutoDeleteDocuments = true;
            Page.SaveSettings();

            // The new-project and import wizards switch on "FileSystem".
            Assert.Equal("FileSystem", _Stored["DocumentStoreType"]);
            Assert.Equal(true, _Stored["AutoDeleteDocuments"]);
            Assert.Equal(true, _Stored["DocumentViewProjectFilter"]);
        }

        [Fact]
        public void DocumentManagementPageShowsAndKeepsTheStoredStoreType()
        {
            _Stored["DocumentStoreType"] = "OpenDMS";
            var Page = new NFSettingsDocumentManagementViewModel();
            Page.GetSettings();
            // The stored name is parsed back to the enum member. Saving then writes the same name
            // back even though nothing changed.
            Assert.Equal(NFSettingsDocumentManagementViewModel.EnumDocumentStoreType.OpenDMS, Page.DocumentStoreType);

            Page.SaveSettings();
            Assert.Equal("OpenDMS", _Stored["DocumentStoreType"]);
        }

        [Fact]
        public void FilePoolPageStoresTheGlobalPoolUnderTheNamesTheFilePoolReads()
        {
            var Page = new NFSettingsFilePoolViewModel();
            Page.GetSettings();
            // The per-repository flag is on by default.
            Assert.True(Page.PerRepositoryOrProject);

            Page.PerRepositoryOrProject = false;
            Page.Global = true;
            Page.FilePoolPath = "/tmp/Eingang";
            Page.SaveSettings();

            // The file pool (016) takes the global folder only when the per-repository flag is off.
            Assert.Equal(false, _Stored["FilePoolPerRepositoryOrProject"]);
            Assert.Equal("/tmp/Eingang", _Stored["FilePoolGlobalPath"]);
        }

        [Fact]
        public void AttachmentsPageStoresTheSharedPoolUnderTheNamesTheViewerReads()
        {
            var Page = new NFSettingsAttachmentsViewModel();
            Page.GetSettings();
            Assert.True(Page.PrivateAttachmentPool);
            // By default the private pool is on and mail attachments are kept.
            Assert.False(Page.RemoveAttachmentsFromMails);

            Page.PrivateAttachmentPool = false;
            Page.SharedAttachmentPool = true;
            Page.AttachmentPoolPath = "/srv/Pool";
            Page.RemoveAttachmentsFromMails = true;
            Page.SaveSettings();

            // With no page attached the path check is skipped and all is stored.
            Assert.Equal(false, _Stored["PrivateAttachmentPool"]);
            Assert.Equal("/srv/Pool", _Stored["AttachmentPoolPath"]);
            Assert.Equal(true, _Stored["RemoveAttachmentsFromMails"]);
        }

        [Fact]
        public void TextEditorPageStoresTheTemplatesFileAndTemplateTheClientServiceReads()
        {
            var Template = System.Guid.NewGuid();
            _Stored["TextEditorTemplatesProjectFilename"] = "/srv/Text-Vorlagen.nfdat";
            var Page = new NFSettingsTextEditorViewModel();
            Page.Initialize();
            Page.GetSettings();
            // Initialize runs before GetSettings, and the stored templates file shows unchanged.
            Assert.Equal("/srv/Text-Vorlagen.nfdat", Page.TemplatesProjectFilename);

            Page.TemplatesProjectFilename = "/srv/Kanzlei.nfdat";
            Page.SelectedTextEditorTemplateId = Template;
            Page.SaveSettings();

            // 032 opens this file at the start; 043 gives each new note the template of this id.
            Assert.Equal("/srv/Kanzlei.nfdat", _Stored["TextEditorTemplatesProjectFilename"]);
            // The id is stored as a Guid, not as its text. Assert.Equal compares it against the
            // boxed Guid, so a stored string would not match.
            Assert.Equal(Template, _Stored["TextEditorSelectedTextEditorTemplateId"]);
        }

        [Fact]
        public void GlobalShortcutsPageShowsAndStoresTheStoredKeys()
        {
            _Stored["KeyboardToListControl"] = true;
            _Stored["KeyboardToListShift"] = true;
            _Stored["KeyboardToListKey"] = 44;
            var Page = new NFSettingsGlobalShortcutsViewModel();
            Page.Initialize();
            // Initialize alone, without GetSettings, reads the stored control and shift flags and
            // key 44 and shows them as this text. The watermark is the same text in brackets.
            Assert.Equal("CTRL + SHIFT + A", Page.ShortcutToList);
            Assert.Equal("(CTRL + SHIFT + A)", Page.WatermarkToList);

            Page.ToListKey = 45;
            Page.SaveSettings();
            // Only the key was changed; the control flag stored before is written back as it was.
            Assert.Equal(45, _Stored["KeyboardToListKey"]);
            Assert.Equal(true, _Stored["KeyboardToListControl"]);
        }

        [Fact]
        public void GlobalShortcutsPageWaitsForAKeyAndRemovesAllShortcuts()
        {
            _Stored["KeyboardToListControl"] = true;
            _Stored["KeyboardToListKey"] = 44;
            var Page = new NFSettingsGlobalShortcutsViewModel();
            Page.Initialize();

            // The view assigns the next key press to the shortcut that waits for it.
            Page.ChangeToListCommand.Execute(null);
            // Only the to-list shortcut waits for a key, not the attachment box one, and its text
            // shows the waiting prompt.
            Assert.True(Page.PressKeyMode && Page.PressKeyForToList && !Page.PressKeyForAttachmentBox);
            Assert.Equal("Bitte jetzt Tastenkürzel eingeben...", Page.ShortcutToList);

            Page.RemoveAllCommand.Execute(null);
            // RemoveAll leaves press-key mode and clears the shortcuts. The to-list shortcut then
            // shows None and is saved as key 0 with the control flag off.
            Assert.False(Page.PressKeyMode);
            Assert.Equal("None", Page.ShortcutToList);
            Page.SaveSettings();
            Assert.Equal(0, _Stored["KeyboardToListKey"]);
            Assert.Equal(false, _Stored["KeyboardToListControl"]);
        }
    }
}

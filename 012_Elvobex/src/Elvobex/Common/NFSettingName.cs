/*
 * Collects the names under which the peek settings store their properties, as public string
 * constants in a struct that has no instance data and only groups them. The string value, not the
 * member name, is the stored property name, so each value must stay exactly as written. Every
 * value spells its member name exactly, except CultureUi. Because these are const, their values
 * are compiled into each referencing assembly, so a changed value only reaches code that is
 * rebuilt.
 */
using System;
using System.Linq;

namespace Elvobex.Common
{
    /// <summary>
    /// Properties name from peek settings.
    /// </summary>
    public struct NFSettingName
    {
        /// <summary>
        /// Changing any value here means a setting saved under the old text is no longer found by
        /// this name, because the value itself is the stored key.
        /// </summary>
        public const string Version = "Version";
        public const string ConvertTextFormat = "ConvertTextFormat";
        public const string DateForAttachedDocuments = "DateForAttachedDocuments";
        /// <summary>
        /// Three separate names, one per kind of item (documents, comment items, structure nodes),
        /// so each kind keeps its own automatic date and time setting.
        /// </summary>
        public const string AutoDateTimeForDocuments = "AutoDateTimeForDocuments";
        public const string AutoDateTimeForCommentItems = "AutoDateTimeForCommentItems";
        public const string AutoDateTimeForStructureNodes = "AutoDateTimeForStructureNodes";
        public const string EditStructureNodeWithSecondMouseClick = "EditStructureNodeWithSecondMouseClick";
        public const string ShowLastProjectViewWhenOpened = "ShowLastProjectViewWhenOpened";
        public const string ActiveRepositoriesCount = "ActiveRepositoriesCount";
        public const string ProjectBasePath = "ProjectBasePath";
        /// <summary>
        /// The new-project names come in pairs: save in repository or in filesystem, and template
        /// from repository or from filesystem, with each side stored under its own name.
        /// </summary>
        public const string NewProjectOutOfBandMode = "NewProjectOutOfBandMode";
        public const string NewProjectSaveInRepository = "NewProjectSaveInRepository";
        public const string NewProjectSaveInFilesystem = "NewProjectSaveInFilesystem";
        public const string NewProjectTemplateFromRepository = "NewProjectTemplateFromRepository";
        public const string NewProjectTemplateFromFilesystem = "NewProjectTemplateFromFilesystem";
        /// <summary>
        /// Paths kept for opening projects and for the template, tags and templates projects, one
        /// name each.
        /// </summary>
        public const string OpenProjectPath = "OpenProjectPath";
        public const string TemplateProjectPath = "TemplateProjectPath";
        public const string TagsProjectPath = "TagsProjectPath";
        public const string TemplatesProjectPath = "TemplatesProjectPath";

        /// <summary>
        /// This property prefix was renamed from "TemplatesFromRepository" to "TextEditorTemplatesFromRepository".
        /// To be able to get the old value, use the old name "TemplatesFromRepository" in Deserialize().
        /// </summary>
        public const string TextEditorTemplatesFromRepository = "TextEditorTemplatesFromRepository";

        /// <summary>
        /// This property prefix was renamed from "TemplatesEnginePrefix" to "TextEditorTemplatesEnginePrefix".
        /// To be able to get the old value, use the old name "TemplatesEnginePrefix" in Deserialize().
        /// </summary>
        public const string TextEditorTemplatesEnginePrefix = "TextEditorTemplatesEnginePrefix";

        /// <summary>
        /// This property prefix was renamed from "TemplatesProjectRepositoryGuid" to "TextEditorTemplatesRepositoryGuid".
        /// To be able to get the old value, use the old name "TemplatesProjectRepositoryGuid" in Deserialize().
        /// </summary>
        public const string TextEditorTemplatesRepositoryGuid = "TextEditorTemplatesRepositoryGuid";

        /// <summary>
        /// This property prefix was renamed from "TemplatesProjectGuid" to "TextEditorTemplatesProjectGuid".
        /// To be able to get the old value, use the old name "TemplatesProjectGuid" in Deserialize().
        /// </summary>
        public const string TextEditorTemplatesProjectGuid = "TextEditorTemplatesProjectGuid";

        /// <summary>
        /// This property prefix was renamed from "TemplatesFromFilesystem" to "TextEditorTemplatesFromFilesystem".
        /// To be able to get the old value, use the old name "TemplatesFromFilesystem" in Deserialize().
        /// </summary>
        public const string TextEditorTemplatesFromFilesystem = "TextEditorTemplatesFromFilesystem";

        /// <summary>
        /// This property prefix was renamed from "TemplatesProjectFilename" to "TextEditorTemplatesProjectFilename".
        /// To be able to get the old value, use the old name "TemplatesProjectFilename" in Deserialize().
        /// </summary>
        public const string TextEditorTemplatesProjectFilename = "TextEditorTemplatesProjectFilename";

        /// <summary>
        /// This property prefix was renamed from "SelectedTemplateId" to "TextEditorSelectedTextEditorTemplateId".
        /// To be able to get the old value, use the old name "SelectedTemplateId" in Deserialize().
        /// </summary>
        public const string TextEditorSelectedTextEditorTemplateId = "TextEditorSelectedTextEditorTemplateId";
        /// <summary>
        /// From here to TextEditorFontWeightBold the names describe the text editor's template
        /// file, list indent and default font. Italic style and bold weight are stored as two
        /// separate names.
        /// </summary>
        public const string TextEditorTemplateFilename = "TextEditorTemplateFilename";
        public const string TextEditorBulletedNumberedListIndent = "TextEditorBulletedNumberedListIndent";
        public const string TextEditorFontFamily = "TextEditorFontFamily";
        public const string TextEditorFontSize = "TextEditorFontSize";
        public const string TextEditorFontStyleItalic = "TextEditorFontStyleItalic";
        public const string TextEditorFontWeightBold = "TextEditorFontWeightBold";
        /// <summary>
        /// Mail handling uses two names: one for removing attachments and one for attaching mails
        /// that have attachments as children.
        /// </summary>
        public const string RemoveAttachmentsFromMails = "RemoveAttachmentsFromMails";
        public const string AttachMailsWithAttachmentsAsChildren = "AttachMailsWithAttachmentsAsChildren";
        /// <summary>
        /// Attachment pools use two names, private and shared, plus AttachmentPoolPath for the
        /// location.
        /// </summary>
        public const string PrivateAttachmentPool = "PrivateAttachmentPool";
        public const string SharedAttachmentPool = "SharedAttachmentPool";
        public const string AttachmentPoolPath = "AttachmentPoolPath";
        public const string UseImplicitRelationRow = "UseImplicitRelationRow";

        /// <summary>
        /// The attach box has its own spell checking and hyphenation names, separate from the
        /// TextEditor ones further down, so the two editors store these options apart.
        /// </summary>
        public const string AttachBoxSpellCheckingEnabled = "AttachBoxSpellCheckingEnabled";
        public const string AttachBoxHyphenationEnabled = "AttachBoxHyphenationEnabled";

        // sprache
        public const string LanguageAsOs = "LanguageAsOs";
        /// <summary>
        /// This has its own entry beside LanguageAsOs, so the chosen language is stored apart from
        /// the operating-system option.
        /// </summary>
        public const string Language = "Language";

        /// <summary>
        /// The viewer, the text editor and the relation table each have their own
        /// independent-window name.
        /// </summary>
        public const string ViewerAsIndependentWindow = "ViewerAsIndependentWindow";
        public const string TextEditorAsIndependentWindow = "TextEditorAsIndependentWindow";
        public const string RelationTableAsIndependentWindow = "RelationTableAsIndependentWindow";
        /// <summary>
        /// DocumentStoreType sits apart from the window names and names the kind of document store.
        /// </summary>
        public const string DocumentStoreType = "DocumentStoreType";

        /// <summary>
        /// Document handling covers auto delete, the path used when adding documents, and the
        /// project filter of the document view.
        /// </summary>
        public const string AutoDeleteDocuments = "AutoDeleteDocuments";
        public const string AddDocumentPath = "AddDocumentPath";
        public const string DocumentViewProjectFilter = "DocumentViewProjectFilter";

        /// <summary>
        /// File pool scope uses two names, per repository or project versus global, and
        /// FilePoolGlobalPath names the location for the global case.
        /// </summary>
        public const string FilePoolPerRepositoryOrProject = "FilePoolPerRepositoryOrProject";
        public const string FilePoolGlobal = "FilePoolGlobal";
        public const string FilePoolGlobalPath = "FilePoolGlobalPath";

        /// <summary>
        /// Search options cover file contents, one entry per file, opening attachments, and the
        /// context size and zoom of the preview.
        /// </summary>
        public const string SearchFileContents = "SearchFileContents";
        public const string SearchOneEntryPerFile = "SearchOneEntryPerFile";
        public const string SearchOpenAttachments = "SearchOpenAttachments";
        public const string SearchPreviewContextSize = "SearchPreviewContextSize";
        public const string SearchPreviewZoomValue = "SearchPreviewZoomValue";

        /// <summary>
        /// DOCX export uses a template file name and a prefix for heading style names.
        /// </summary>
        public const string DocxExportTemplateFilename = "DocxExportTemplateFilename";
        public const string DocxExportHeadingStylePrefix = "DocxExportHeadingStylePrefix";

        public const string CreateOriginAnnotationsOnMergedPdf = "CreateOriginAnnotationsOnMergedPdf";

        /// <summary>
        /// PDF/A output, children as footnote context, bibliography creation and quotation type are
        /// separate export names.
        /// </summary>
        public const string ExportUsePdfA = "ExportUsePdfA";
        public const string ExportChildrenAsFootnoteContext = "ExportChildrenAsFootnoteContext";
        public const string ExportCreateBibliography = "ExportCreateBibliography";
        public const string ExportQuotationType = "ExportQuotationType";
        
        /// <summary>
        /// The viewer and PDF editor names include visibility, opening with the editor, refresh on
        /// list item selection, out-of-band mode, private free annotations, and the attach target
        /// inside a document.
        /// </summary>
        public const string ViewerWindowVisible = "ViewerWindowVisible";
        public const string OpenWithPdfEditor = "OpenWithPdfEditor";
        public const string RefreshViewerByListItemSelection = "RefreshViewerByListItemSelection";
        public const string PdfEditorOutOfBandMode = "PdfEditorOutOfBandMode";
        public const string PdfEditorFreeAnnotationsPrivate = "PdfEditorFreeAnnotationsPrivate";
        public const string AttachTargetInDocument = "AttachTargetInDocument";
        
        /// <summary>
        /// Viewer title text and relation table mode are separate names.
        /// </summary>
        public const string ViewerAppendTitleText = "ViewerAppendTitleText";
        public const string ViewerRelationTableMode = "ViewerRelationTableMode";

        /// <summary>
        /// The mark colour for text selections is split into four names, one per channel (alpha,
        /// red, green and blue), so the colour is stored as four separate values next to the on/off
        /// name.
        /// </summary>
        public const string PdfEditorMarkTextSelections = "PdfEditorMarkTextSelections";
        public const string PdfEditorMarkTextSelectionsColorA = "PdfEditorMarkTextSelectionsColorA";
        public const string PdfEditorMarkTextSelectionsColorR = "PdfEditorMarkTextSelectionsColorR";
        public const string PdfEditorMarkTextSelectionsColorG = "PdfEditorMarkTextSelectionsColorG";
        public const string PdfEditorMarkTextSelectionsColorB = "PdfEditorMarkTextSelectionsColorB";
        
        /// <summary>
        /// The location for saving the protocol.
        /// </summary>
        public const string SaveProtocolPath = "SaveProtocolPath";

        /// <summary>
        /// Tag definitions are located by a source, a project GUID, an engine prefix, a repository
        /// GUID and a project filename. DefaultFileTagDefinitionsProjectFilename is a separate name
        /// from the chosen filename.
        /// </summary>
        public const string TagDefinitionsSource = "TagDefinitionsSource";
        public const string TagDefinitionsProjectGuid = "TagDefinitionsProjectGuid";
        public const string TagDefinitionsEnginePrefix = "TagDefinitionsEnginePrefix";
        public const string TagDefinitionsRepositoryGuid = "TagDefinitionsRepositoryGuid";
        public const string TagDefinitionsProjectFilename = "TagDefinitionsProjectFilename";
        public const string DefaultFileTagDefinitionsProjectFilename = "DefaultFileTagDefinitionsProjectFilename";

        /// <summary>
        /// Tags follow the same six-part pattern as the TextEditorTemplates names above: from
        /// repository, engine prefix, repository GUID, project GUID, from filesystem and project
        /// filename.
        /// </summary>
        public const string TagsFromRepository = "TagsFromRepository";
        public const string TagsEnginePrefix = "TagsEnginePrefix";
        public const string TagsRepositoryGuid = "TagsRepositoryGuid";
        public const string TagsProjectGuid = "TagsProjectGuid";
        public const string TagsFromFilesystem = "TagsFromFilesystem";
        public const string TagsProjectFilename = "TagsProjectFilename";

        /// <summary>
        /// The external link feature has a login, a password stored under an encrypted-name key, a
        /// separate SaveJurisPassword name, and a choice of the standard browser.
        /// NFStringConstant.EncryptedPasswordPlaceholder is, per its comment, the marker for a
        /// password stored encrypted in the peek settings.
        /// </summary>
        public const string EnableJurisLinks = "EnableJurisLinks";
        public const string JurisLogin = "JurisLogin";
        public const string JurisPasswordEncrypted = "JurisPasswordEncrypted";
        public const string SaveJurisPassword = "SaveJurisPassword";
        public const string JurisUseStandardBrowser = "JurisUseStandardBrowser";

        /// <summary>
        /// The selected repository is stored as two names, its GUID and its type.
        /// </summary>
        public const string SelectedRepositoryGuid = "SelectedRepositoryGuid";
        public const string SelectedRepositoryType = "SelectedRepositoryType";
        
        /// <summary>
        /// Update handling uses a download path, a daily check and an install name.
        /// </summary>
        public const string UpdatesDownloadPath = "UpdatesDownloadPath";
        public const string CheckForUpdateDaily = "CheckForUpdateDaily";
        public const string InstallUpdate = "InstallUpdate";
        
        /// <summary>
        /// Culture and CultureUi are two separate names, so the two cultures are stored
        /// independently.
        /// </summary>
        public const string Culture = "Culture";

        /// <summary>
        /// The value is "CultureUI", which differs in case from the member name. The value is what
        /// is stored, so it must stay as written.
        /// </summary>
        public const string CultureUi = "CultureUI";
        /// <summary>
        /// UI scale and the remembered sizes of the attachment dialog and the document pane; each
        /// split is stored under its own name.
        /// </summary>
        public const string UiScaleFactor = "UiScaleFactor";
        public const string AttachmentDialogLeftSideWidth = "AttachmentDialogLeftSideWidth";
        public const string AttachmentDialogRightTopSideHeight = "AttachmentDialogRightTopSideHeight";
        public const string DocumentPaneTopSideHeight = "DocumentPaneTopSideHeight";
        public const string AskForFirstRepository = "AskForFirstRepository";

        /// <summary>
        /// The properties view stores its label column width and whether the extended view is
        /// shown.
        /// </summary>
        public const string PropertiesViewLabelColumnWidth = "PropertiesViewLabelColumnWidth";
        public const string ShowExtendedPropertiesView = "ShowExtendedPropertiesView";

        public const string RelationViewAsDockPane = "RelationViewAsDockPane";

        public const string ShellMenuMinimized = "ShellMenuMinimized";

        /// <summary>
        /// Export scope is stored as three names: the complete subtree, a maximum depth, and the
        /// target.
        /// </summary>
        public const string ExportCompleteSubtree = "ExportCompleteSubtree";
        public const string ExportMaxExportDepth = "ExportMaxExportDepth";
        public const string ExportTarget = "ExportTarget";

        /// <summary>
        /// The text document target, export as template, and the selected project type for
        /// exporting a text document.
        /// </summary>
        public const string ExportTextDocumentTarget = "ExportTextDocumentTarget";
        public const string ExportAsTemplate = "ExportAsTemplate";
        public const string ExportSelectedExportTextDocumentToProjectType = "ExportSelectedExportTextDocumentToProjectType";

        /// <summary>
        /// The node id of the chosen text export template set.
        /// </summary>
        public const string ExportSelectedTextExportTemplateSetNodeId = "ExportSelectedTextExportTemplateSetNodeId";

        /// <summary>
        /// The three sort-by names (sort index, title, referenced on) are kept apart from
        /// ExportSortDescending, which stands on its own.
        /// </summary>
        public const string ExportSortBySortIndex = "ExportSortBySortIndex";
        public const string ExportSortByTitle = "ExportSortByTitle";
        public const string ExportSortByReferencedOn = "ExportSortByReferencedOn";
        public const string ExportSortDescending = "ExportSortDescending";
        /// <summary>
        /// The ExportWith names each choose one kind of content to include, such as list items,
        /// dates, titles, remarks, annotations, attachments and relation columns; the layout and
        /// output options follow them.
        /// </summary>
        public const string ExportWithListItems = "ExportWithListItems";
        public const string ExportWithDates = "ExportWithDates";
        public const string ExportWithTitles = "ExportWithTitles";
        public const string ExportWithRemarks = "ExportWithRemarks";
        public const string ExportWithAnnotations = "ExportWithAnnotations";
        public const string ExportWithAttachments = "ExportWithAttachments";
        public const string ExportWithRelationColumns = "ExportWithRelationColumns";
        public const string ExportLandscape = "ExportLandscape";
        public const string ExportPreserveTextformat = "ExportPreserveTextformat";
        public const string ExportWithFiles = "ExportWithFiles";
        public const string ExportOpenTarget = "ExportOpenTarget";
        public const string ExportWithContext = "ExportWithContext";
        public const string ExportCreateStructuredList = "ExportCreateStructuredList";
        
        /// <summary>
        /// The names with the ForTable suffix apply only when relations are exported as a table.
        /// </summary>
        public const string ExportRelationsAsTable = "ExportRelationsAsTable";
        public const string ExportWithRelationColumnAnnotationsForTable = "ExportWithRelationColumnAnnotationsForTable";
        public const string ExportWithDescStructureNodesForTable = "ExportWithDescStructureNodesForTable";
        public const string ExportWithStructureNodeTitleForTable = "ExportWithStructureNodeTitleForTable";
        public const string ExportWithStructureNodeAnnotationsForTable = "ExportWithStructureNodeAnnotationsForTable";
        public const string ExportWithRelationRowNamesForTable = "ExportWithRelationRowNamesForTable";
        public const string ExportOnlyConflictsForTable = "ExportOnlyConflictsForTable";

        /// <summary>
        /// Each export format keeps its own path name: existing document, DOCX, HTML, NFX and PDF.
        /// </summary>
        public const string ExportExistingDocPath = "ExportExistingDocPath";
        public const string ExportDocxPath = "ExportDocxPath";
        public const string ExportHtmlPath = "ExportHtmlPath";
        public const string ExportNfxPath = "ExportNfxPath";
        public const string ExportPdfPath = "ExportPdfPath";

        /// <summary>
        /// Filter index, link resolving, and whether the list items filter and sorting are applied
        /// on export.
        /// </summary>
        public const string ExportTextDocumentFilterIndex = "ExportTextDocumentFilterIndex";
        public const string ExportResolveLinks = "ExportResolveLinks";
        public const string ExportUseListItemsFilter = "ExportUseListItemsFilter";
        public const string ExportUseListItemsSorting = "ExportUseListItemsSorting";

        /// <summary>
        /// PDF export options: all pages, each page once, show source (optionally with title and
        /// remarks), and automatic landscape.
        /// </summary>
        public const string ExportPdfExportAllPages = "ExportPdfExportAllPages";
        public const string ExportPdfExportEachPageOnce = "ExportPdfExportEachPageOnce";
        public const string ExportPdfExportShowSource = "ExportPdfExportShowSource";
        public const string ExportShowSourceWithTitleAndRemarks = "ExportShowSourceWithTitleAndRemarks";
        public const string ExportPdfExportAutoLandscape = "ExportPdfExportAutoLandscape";

        /// <summary>
        /// The import source and the Elvobex or filesystem file store choice, plus text format
        /// preservation and how filesystem files are imported.
        /// </summary>
        public const string ImportSource = "ImportSource";
        public const string ImportFileStoreElvobex = "ImportFileStoreElvobex";
        public const string ImportFileStoreFilesystem = "ImportFileStoreFilesystem";
        public const string ImportPreserveTextformat = "ImportPreserveTextformat";
        public const string ImportFilesystemFilesAsListItems = "ImportFilesystemFilesAsListItems";
        public const string ImportFilesystemImportFiles = "ImportFilesystemImportFiles";

        /// <summary>
        /// The import paths mirror the export paths per format and add NF5 and ICI.
        /// </summary>
        public const string ImportDocxPath = "ImportDocxPath";
        public const string ImportHtmlPath = "ImportHtmlPath";
        public const string ImportFolderPath = "ImportFolderPath";
        public const string ImportNfxPath = "ImportNfxPath";
        public const string ImportNf5Path = "ImportNf5Path";
        public const string ImportIciPath = "ImportIciPath";

        /// <summary>
        /// The text editor view stores ribbon, rulers, status bar, zoom, PDF/A, spell checking and
        /// hyphenation, each under its own name.
        /// </summary>
        public const string TextEditorWindowVisible = "TextEditorWindowVisible";
        public const string TextEditorRibbonMinimized = "TextEditorRibbonMinimized";
        public const string TextEditorHorizontalRulerVisible = "TextEditorHorizontalRulerVisible";
        public const string TextEditorVerticalRulerVisible = "TextEditorVerticalRulerVisible";
        public const string TextEditorStatusBarVisible = "TextEditorStatusBarVisible";
        public const string TextEditorZoomFactor = "TextEditorZoomFactor";
        public const string TextEditorPdfA = "TextEditorPdfA";
        public const string TextEditorSpellCheckingEnabled = "TextEditorSpellCheckingEnabled";
        public const string TextEditorHyphenationEnabled = "TextEditorHyphenationEnabled";

        /// <summary>
        /// The relation table view stores row and header visibility, row names, cell borders,
        /// expansion, zoom, and the referenced-on and remarks columns.
        /// </summary>
        public const string RelationTableWindowVisible = "RelationTableWindowVisible";
        public const string RelationTableShowChildNodes = "RelationTableShowChildNodes";
        public const string RelationColumnRowVisible = "RelationColumnRowVisible";
        public const string StructureNodeRowsVisible = "StructureNodeRowsVisible";
        public const string RelationColumnRowHeaderVisible = "RelationColumnRowHeaderVisible";
        public const string StructureNodeRowsHeaderVisible = "StructureNodeRowsHeaderVisible";
        public const string ShowRowNames = "ShowRowNames";
        public const string ShowCellBorders = "ShowCellBorders";
        public const string ShowAllCellsExpanded = "ShowAllCellsExpanded";
        public const string RelationZoomValue = "RelationZoomValue";
        public const string RelationTableReferencedOnVisible = "RelationTableReferencedOnVisible";
        public const string RelationTableRemarksVisible = "RelationTableRemarksVisible";

        /// <summary>
        /// The viewer's fullscreen and minimized-menu state.
        /// </summary>
        public const string VieweFullscreenMode = "VieweFullscreenMode";
        public const string ViewerMenuMinimized = "ViewerMenuMinimized";

        /// <summary>
        /// The viewer's open file path and whether relation columns are inherited.
        /// </summary>
        public const string ViewerOpenFilePath = "ViewerOpenFilePath";
        public const string InheritRelationColumns = "InheritRelationColumns";
    }
}

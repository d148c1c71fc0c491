/*
 * Lowercase string names for Manager modules, each one the lowercased name of the matching
 * ManagerModule member, so TextEditor becomes "texteditor".
 */
namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// ManagerModule.Structures has no entry here, so only 14 of that enum's 15 members have a name
    /// string.
    /// </summary>
    public struct ManagerModuleName
    {
        public const string SingleProjectStores = "singleprojectstores";
        public const string MultiProjectStores = "multiprojectstores";
        public const string Items = "items";
        public const string TextEditor = "texteditor";
        public const string Search = "search";
        public const string Tables = "tables";
        public const string ExportImport = "exportimport";
        public const string LegacyViewer = "legacyviewer";
        public const string Documents = "documents";
        public const string FilePool = "filepool";
        public const string Properties = "properties";
        public const string AttachmentPool = "attachmentpool";
        public const string Viewer = "viewer";
        public const string Visualizations = "visualizations";
    }
}

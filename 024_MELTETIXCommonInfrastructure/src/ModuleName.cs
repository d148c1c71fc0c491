/*
 * PascalCase module names, kept as a list separate from the lowercase ManagerModuleName strings.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct ModuleName
    {
        /// <summary>
        /// Services, Structures, Attachments, Projects and MetaData have no ManagerModuleName
        /// counterpart, and AttachmentPool exists only there. The names the two lists share differ
        /// only in letter case, so matching them needs a case-insensitive comparison.
        /// </summary>
        public const string Services = "Services";
        public const string SingleProjectStores = "SingleProjectStores";
        public const string MultiProjectStores = "MultiProjectStores";
        public const string Structures = "Structures";
        public const string Attachments = "Attachments";
        public const string Items = "Items";
        public const string Tables = "Tables";
        public const string Projects = "Projects";
        public const string ExportImport = "ExportImport";
        public const string Documents = "Documents";
        public const string FilePool = "FilePool";
        public const string Search = "Search";
        public const string LegacyViewer = "LegacyViewer";
        public const string TextEditor = "TextEditor";
        public const string Properties = "Properties";
        public const string MetaData = "MetaData";
        public const string Viewer = "Viewer";
        public const string Visualizations = "Visualizations";
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// NF logging constants.
    /// </summary>
    public struct NFLoggingCategory
    {
        /// <summary>
        /// Log entries with trace outcome.
        /// </summary>
        public const string General = "General";

        /// <summary>
        /// Log entries with trace outcome.
        /// </summary>
        public const string Trace = "Trace";

        /// <summary>
        /// Log entries with no trace outcome.
        /// </summary>
        public const string NoTrace = "NoTrace";
    }

    /// <summary>
    /// NF logging listener names by process.
    /// </summary>
    public struct NFLoggingListener
    {
        /// <summary>
        /// NF Manager event log trace logging listener.
        /// </summary>
        public const string EventLogManager = "NF Manager Event Log Trace Listener";

        /// <summary>
        /// NF Engine event log trace logging listener.
        /// </summary>
        public const string EventLogEngine = "NF Engine Event Log Trace Listener";

        /// <summary>
        /// NF Manager XML trace log trace logging listener.
        /// </summary>
        public const string XmlTraceFileManager = "NF Manager XML Trace Listener";

        /// <summary>
        /// NF Engine XML trace trace logging listener.
        /// </summary>
        public const string XmlTraceFileEngine = "NF Engine XML Trace Listener";
    }

    /// <summary>
    /// Manager module (self meant project plugins) names.
    /// </summary>
    public struct ZendeRelModule
    {
        /// <summary>
        /// Module shell.
        /// </summary>
        public const string Shell = "Shell";

        /// <summary>
        /// Module infrastructure.
        /// </summary>
        public const string Infrastructure = "Infrastructure";

        /// <summary>
        /// Module project.
        /// </summary>
        public const string Project = "Project";

        /// <summary>
        /// Module navigation.
        /// </summary>
        public const string Navigation = "Navigation";

        /// <summary>
        /// Module attachment.
        /// </summary>
        public const string Attachment = "Attachment";

        /// <summary>
        /// Module items.
        /// </summary>
        public const string Items = "Items";

        /// <summary>
        /// Module text editor.
        /// </summary>
        public const string TextEditor = "TextEditor";

        /// <summary>
        /// Module relation.
        /// </summary>
        public const string Relation = "Relation";

        /// <summary>
        /// Module search.
        /// </summary>
        public const string Search = "Search";

        /// <summary>
        /// Module document.
        /// </summary>
        public const string Document = "Document";

        /// <summary>
        /// Module exportimport.
        /// </summary>
        public const string ExportImport = "ExportImport";

        /// <summary>
        /// Module viewer.
        /// </summary>
        public const string Viewer = "Viewer";

        /// <summary>
        /// Module properties.
        /// </summary>
        public const string Properties = "Properties";

        /// <summary>
        /// Module services.
        /// </summary>
        public const string Services = "Services";
    }

    /// <summary>
    /// Localization module names .
    /// </summary>
    public struct NFLocalizeModule
    {
        /// <summary>
        /// Category module.
        /// </summary>
        public const string Category = "Category";

        /// <summary>
        /// Common module.
        /// </summary>
        public const string Common = "Common";

        /// <summary>
        /// Manager client module, self meant project plugins included.
        /// </summary>
        public const string Manager = "Manager";

        /// <summary>
        /// Manager sub client module.
        /// </summary>
        public const string Infrastructure = "Manager.Infrastructure";

        /// <summary>
        /// Manager view splash screen sub module.
        /// </summary>
        public const string SplashScreen = "SplashScreen";

        /// <summary>
        /// Manager view project sub module.
        /// </summary>
        public const string Project = "Manager.Module.Project";

        /// <summary>
        /// Manager view navigation sub module.
        /// </summary>
        public const string Navigation = "Manager.Module.Navigation";

        /// <summary>
        /// Manager view attachment sub module.
        /// </summary>
        public const string Attachment = "Manager.Module.Attachment";

        /// <summary>
        /// Manager view items sub module.
        /// </summary>
        public const string Items = "Manager.Module.Items";

        /// <summary>
        /// Manager view texteditor sub module.
        /// </summary>
        public const string TextEditor = "Manager.Module.TextEditor";

        /// <summary>
        /// Manager view relation sub module.
        /// </summary>
        public const string Relation = "Manager.Module.Relation";

        /// <summary>
        /// Manager view search sub module.
        /// </summary>
        public const string Search = "Manager.Module.Search";

        /// <summary>
        /// Manager view document sub module.
        /// </summary>
        public const string Document = "Manager.Module.Document";

        /// <summary>
        /// Manager view export import sub module.
        /// </summary>
        public const string ExportImport = "Manager.Module.ExportImport";

        /// <summary>
        /// Engine server module.
        /// </summary>
        public const string Engine = "Engine";

        /// <summary>
        /// Engine sub module document access.
        /// </summary>
        public const string DocumentAccess = "Engine.DocumentAccess";

        /// <summary>
        /// Engine sub module fulltext search.
        /// </summary>
        public const string FulltextSearch = "Engine.FulltextSearch";

        /// <summary>
        /// Engine sub module repository access.
        /// </summary>
        public const string RepositoryAccess = "Engine.RepositoryAccess";
    }
}

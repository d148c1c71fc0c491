/*
 * Localization module keys held as compile-time strings, with the nested keys built by joining
 * Manager or Engine to a dotted suffix. Because they are const, another assembly copies the values
 * into itself when it is compiled and sees a change only after it is recompiled.
 */
namespace MELTETIX.Common.Infrastructure
{
    public struct LocalizeModule
    {
        public const string Category = "Category";
        public const string Status = "Status";
        public const string Common = "Common";
        public const string Manager = "Manager";
        /// <summary>
        /// Manager + ".Infrastructure" becomes "Manager.Infrastructure", so changing Manager
        /// changes every key built from it.
        /// </summary>
        public const string Infrastructure = Manager + ".Infrastructure";
        public const string SplashScreen = "SplashScreen";
        /// <summary>
        /// The module keys share the "Manager.Module." prefix, so Project becomes
        /// "Manager.Module.Project".
        /// </summary>
        public const string Project = Manager + ".Module.Project";
        public const string Navigation = Manager + ".Module.Navigation";
        public const string Attachment = Manager + ".Module.Attachment";
        public const string Items = Manager + ".Module.Items";
        public const string TextEditor = Manager + ".Module.TextEditor";
        public const string Relation = Manager + ".Module.Relation";
        public const string Search = Manager + ".Module.Search";
        public const string Document = Manager + ".Module.Document";
        public const string ExportImport = Manager + ".Module.ExportImport";
        public const string Engine = "Engine";
        /// <summary>
        /// Engine keys follow the same pattern, so this one becomes "Engine.DocumentAccess".
        /// </summary>
        public const string DocumentAccess = Engine + ".DocumentAccess";
        public const string FulltextSearch = Engine + ".FulltextSearch";
        public const string RepositoryAccess = Engine + ".RepositoryAccess";
    }
}

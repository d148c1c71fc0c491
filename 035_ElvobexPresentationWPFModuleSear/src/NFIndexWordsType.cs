namespace Elvobex.Presentation.WPF.Module.Search
{
    /// <summary>
    /// The object kinds that a full-text result's file name names in its fourth part
    /// (elvobex://engine:project/kind/object); the search view model compares them lower-cased.
    /// </summary>
    public static class NFIndexWordsType
    {
        public const string NFNode = "nfnode";

        public const string NFAnnotation = "nfannotation";

        public const string NFFile = "nffile";
    }
}

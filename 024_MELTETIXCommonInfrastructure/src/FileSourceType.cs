namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// FileSystem and Valvaria have the same values in FileStoreType and CategoryName, but they are
    /// separate sets of keys.
    /// </summary>
    public struct FileSourceType
    {
        public const string FileSystem = "FileSystem";
        public const string ElvobexFileStore = "Elvobex";
        public const string Juris = "Juris";
        public const string JurisNew = "JurisNew";
        public const string Cmis = "Cmis";
        public const string Valvaria = "Valvaria";
    }
}

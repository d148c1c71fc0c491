namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Note: Since these values are persisted anywhere, 
    /// do never change the values of existing entries.
    /// </summary>
    public enum ExportTarget
    {
        /// <summary>
        /// The values have gaps and differ from ImportSource, where Pdf is 4 and not 5, so the two
        /// enums cannot be converted by casting.
        /// </summary>
        Nfx = 1,
        TextDocument = 2,
        Html = 3,
        Pdf = 5,
        Archive = 6,
        Report = 8,
        FileSystem = 10,

        Repository = 20,
    }
}

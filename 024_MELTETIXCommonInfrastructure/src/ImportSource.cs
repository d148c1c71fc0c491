namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Different than the working DocumentType, in a later version DocumentType will not
    /// exist anymore, so the original values of the import source enumeration should be duplicated
    /// Note: Since these values may be persisted anywhere, 
    /// do never change the values of existing entries.
    /// </summary>
    public enum ImportSource
    {
        /// <summary>
        /// Starts at 0, EmptyNew, unlike ExportTarget, so a default value here means an empty new
        /// import. Pdf is 4 here but 5 in ExportTarget.
        /// </summary>
        EmptyNew=0,
        Nfx = 1,
        Docx = 2,
        Html=3,
        Pdf=4,
        Archive=6,
        FileSystem=10,
        Repository=20,
        Nf45=30,
        Ici=50
    };
}

namespace MELTETIX.Common.Infrastructure
{
    public enum ImportResultCode
    {
        Ok = 0,
        Error = 1,
        OtherException = 2,
        NotFound = 3,

        /// <summary>
        /// Importer may try workaround if NF4 document has no bookmarks.
        /// </summary>
        NoBookmarks = 20,

        /// <summary>
        /// Codes 20 and 25 are specific to import and have no ExportResultCode counterpart.
        /// </summary>
        AttachError = 25,
        Aborted = 100,
        UnknownType = -1
    }
}

namespace Elvobex.Common
{
    /// <summary>
    /// Used to identify if no/current/given engine/repository/filesystem tags data are used.
    /// </summary>
    public enum NFTagDefinitionsSetting
    {
        /// <summary>
        /// Numbering starts at 1, so the default 0 of this enum is not one of the named values.
        /// </summary>
        None = 1,
        FromSettings = 2,
        FromRepository = 3,
        FromFilesystem = 4
    }
}

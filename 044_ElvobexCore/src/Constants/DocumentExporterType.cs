namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the type of export to create.
    /// </summary>
    public enum DocumentExporterType
    {
        /// <summary>
        /// Word File Export.
        /// </summary>
        WordFile = 0,

        /// <summary>
        /// Hybrid pdf File Export (PDF version 1.7).
        /// </summary>
        HybridPdfFile = 1,
    }
}

/*
 * Export target format: Word file at 0 or hybrid PDF file at 1.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum DocumentExporterType
    {
        WordFile = 0,
        HybridPdfFile = 1,
    }
}

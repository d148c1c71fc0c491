/*
 * OCR trade-off choice; Speed is 0 and so is the default.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OcrOperationMode
    {
        Speed,
        Quality
    }
}

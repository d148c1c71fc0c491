/*
 * Pre-processing levels 0, 2 and 5; the values in the gaps have no member.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OcrImagePreProcessingType
    {
        None,
        Standard = 2,
        Maximum = 5
    }
}

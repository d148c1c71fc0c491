/*
 * Binarization modes 0, 1 and 3: Global is written as 2 + 1, and no member holds 2.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OcrBinarizationType
    {
        None,
        Adjusted = 1,
        Global = 2 + 1
    }
}

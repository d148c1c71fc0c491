/*
 * Compression choices, numbered implicitly from 0 (None) to 6 (CcittGroup4).
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OcrImageCompressionType
    {
        None,
        Auto,
        Jpeg,
        Zip,
        JpegPlusZip,
        Lzw,
        CcittGroup4
    }
}

/*
 * OCR outcome codes: Ok is 0, followed by the general, per-phase and out-of-memory exceptions at
 * 1–7.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OcrResultCode
    {
        Ok = 0,
        Exception,
        ExceptionInPreProcessing,
        ExceptionInOcrProcessing,
        ExceptionInStoringResults,
        ExceptionOutOfMemoryInPreProcessing,
        ExceptionOutOfMemoryInOcrProcessing,
        ExceptionOutOfMemoryInStoringResults,
        /// <summary>
        /// The numbering jumps to 10 here, so NoTemporarySourceFile is 11 and 8 and 9 are unused.
        /// </summary>
        UnsupportedPixelFormat = 10,
        NoTemporarySourceFile
    }
}

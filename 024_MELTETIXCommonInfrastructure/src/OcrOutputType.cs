/*
 * OCR result formats numbered 0–5: PDF or PDF/A, with or without the image, or plain text.
 */
namespace MELTETIX.Common.Infrastructure
{
    public enum OcrOutputType
    {
        PdfImagePlusTextlayer,
        PdfAImagePlusTextlayer,
        PdfOnlyText,
        PdfAOnlyText,
        TextFormatted,
        TextUnformatted
    }
}

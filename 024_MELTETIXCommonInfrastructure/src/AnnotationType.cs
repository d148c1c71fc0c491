/*
 * Annotation kinds: rich-text kinds at 0 and 1, then PDF, bitmap and audio/video annotation kinds
 * from 100.
 */
namespace MELTETIX.Common.Infrastructure
{

    public enum AnnotationType
    {
        NodeCommentRtf = 0,
        DocumentRtf = 1,
        FreePublicPdfAnnotations = 100,                   // Unterlagen-Anmerkungen
        FreePrivatePdfAnnotations = 101,                  // Private-Unterlagen-Anmerkungen
        /// <summary>
        /// Values 102 to 109 are unused.
        /// </summary>
        SheetNumberPdfAnnotations = 110,                  // Blattzahl-Anmerkungen
        AttachmentMarkingPdfAnnotations = 111,            // Zuordnungsmarkierungen in Pdf-Dateien
        AttachmentMarkingBitmapAnnotations = 112,         // Zuordnungsmarkierungen in Bitmap-Dateien
        AttachmentMarkingAudioVideoAnnotations = 113,     // Zuordnungsmarkierungen in Audio-/Videodateien
    }
}

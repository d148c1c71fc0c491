namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents representions used for annotations.
    /// </summary>
    public enum AnnotationType
    {
        /// <summary>
        /// Node comments in Rtf format.
        /// </summary>
        NodeCommentRtf = 0,

        /// <summary>
        /// Document notes in Rtf format.
        /// </summary>
        DocumentRtf = 1,

        /// <summary>
        /// Free PDF annotations (public comments, like highlights and notes).
        /// </summary>
        FreePublicPdfAnnotations = 100,

        /// <summary>
        /// Free PDF annotations (private markings).
        /// </summary>
        FreePrivatePdfAnnotations = 101,

        /// <summary>
        /// Sheet letter PDF annotations.
        /// </summary>
        SheetNumberPdfAnnotations = 110,

        /// <summary>
        /// Attachment Markings in PDF format (public comments).
        /// </summary>
        AttachmentMarkingPdfAnnotations = 111,

        /// <summary>
        /// Attachment Markings in image format (bitmap).
        /// </summary>
        AttachmentMarkingBitmapAnnotations = 112,

        /// <summary>
        /// Attachment Markings in audio or video format.
        /// </summary>
        AttachmentMarkingAudioVideoAnnotations = 113
    }
}

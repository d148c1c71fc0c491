namespace MELTETIX.Common.Infrastructure
{
    /// <summary>
    /// Annotation name markers. All share the "$MELTETIX" prefix, which lets them be told apart from
    /// other annotations.
    /// </summary>
    public struct PdfAnnotationType
    {
        public const string SheetNumber = "$NFSheetNumberAnnotation";
        public const string OriginFilenamePage = "$NFOriginFilenamePageAnnotation";
        public const string AttachmentMarking = "$NFAttachmentMarkingAnnotation";
        public const string Text = "$NFTextAnnotation";
        public const string FreePublic = "$NFFreePublicAnnotation";
        public const string FreePrivate = "$NFFreePrivateAnnotation";
        public const string AccessibilityMarking = "$NFAccessibilityMarking";
    }
}

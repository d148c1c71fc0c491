namespace Elvobex.Core.Constants
{
    /// <summary>
    /// Represents the type of a target attachment.
    /// </summary>
    public enum AttachmentTargetType
    {
        /// <summary>
        /// Document.
        /// </summary>
        Document = 0x00,

        /// <summary>
        /// Page of a PDF.
        /// </summary>
        Page = 0x01,

        /// <summary>
        /// Bookmarks of a PDF file.
        /// </summary>
        Bookmark = 0x02,

        /// <summary>
        /// Named destination of a PDF file.
        /// </summary>
        NameDest = 0x04,

        /// <summary>
        /// Navigetion anchor.
        /// </summary>
        Anchor = 0x05,

        /// <summary>
        /// hyperlink to a structure node.
        /// </summary>
        Structure = 0x06,

        /// <summary>
        /// Special: two-page-view.
        /// </summary>
        FileSheet = 0x08,

        /// <summary>
        /// hyperlink to a case in a juris database.
        /// </summary>
        Case = 0x09,

        /// <summary>
        /// hyperlink to an annotation in a MS Office (Visio) document.
        /// </summary>
        Annot = 0x0A,

        /// <summary>
        /// soft (relative) hyperlink to a file.
        /// </summary>
        Softlink = 0x0B,

        /// <summary>
        /// hyperlink to a file.
        /// </summary>
        Hyperlink = 0x0C,

        /// <summary>
        /// broken soft (relative) hyperlink.
        /// </summary>
        BrokenLink = 0x0D,

        /// <summary>
        /// hyperlink to an excel range.
        /// </summary>
        CellRange = 0x0F,

        /// <summary>
        /// hyperlink to an excel sheet.
        /// </summary>
        Worksheet = 0x10,
        
        /// <summary>
        /// hyperlink to an excel named range. Note: in old NF5 projects used with special flags, see _TargetSubType
        /// </summary>
        NamedRange = 0x11,

        /// <summary>
        /// hyperlink to an excel named range on a sheet.
        /// </summary>
        NamedRangeLocal = 0x12,
        
        /// <summary>
        /// hyperlink to a PowerPoint slide.
        /// </summary>
        SlideByIndex = 0x13,

        /// <summary>
        /// hyperlink to a PowerPoint slide.
        /// </summary>
        SlideById = 0x14,

        /// <summary>
        /// Page range of a PDF page.
        /// </summary>
        Pages = 0x16,
        
        /// <summary>
        /// special target type for multiple sheets (used with FileSheet type to create a two-page-view with width=2)
        /// </summary>
        FileSheets = 0x17,

        /// <summary>
        /// Start Time And Duration of time based files (AN7).
        /// </summary>
        StartTimeAndDuration = 0x19,

        /// <summary>
        /// External Elvobex file.
        /// </summary>
        FileDocument = 0x1E,

        /// <summary>
        /// URI of the external Elvobex file.
        /// </summary>
        FileUri = 0x28,
    }
}

using System.Runtime.InteropServices;

namespace Elvobex.Presentation.Plugin.Office.Interfaces.NF8
{
    /// <summary>
    /// Bit 0x10 marks full text; the low bits pick the format, so HtmlOrig is 17 and Html is 18.
    /// </summary>
    [Guid("8837550A-B65D-4956-A925-D4B94A3D5AC4"), ComVisible(true)]
    public enum TextFormatEnum
    {

        /// <summary>
        /// Excerpt of the text without formatting.
        /// </summary>
        PlainTextExcerpt = 0,

        /// <summary>
        /// Excerpt of the html version of the data structure.
        /// </summary>
        HtmlOrigExcerpt = 1,

        /// <summary>
        /// Excerpt of a modified html version fitting the need of the client
        /// application.
        /// </summary>
        HtmlExcerpt = 2,

        // Full text without formatting.
        PlainText = PlainTextExcerpt | 0x0010,

        // Full text of the html version of the data structure.
        HtmlOrig = HtmlOrigExcerpt | 0x0010,

        // Full text of a modified html version fitting the need of the client
        // application.
        Html = HtmlExcerpt | 0x0010,
    }
}

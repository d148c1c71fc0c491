using System;
using System.IO;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.Model;

namespace Elvobex.DataAccessLayer
{
    /// <summary>
    /// Helper for format conversion. Only one MIME type is handled per direction; any other type
    /// returns an empty string.
    /// </summary>
    public class NFTextConverter
    {
        /// <summary>
        /// The source specified by the parameters will be transformed into rtf.
        /// SourceText and SourceBlob are optional. At least one of them needs to be specified.
        /// </summary>
        /// <param name="SourceMimeType">MimeType of the source. Currently only text is supported</param>
        /// <param name="SourceText">The source as string</param>
        /// <param name="SourceBlob">The source as binary</param>
        /// <returns>Source transformed into rtf</returns>
        public static string ConvertToRtf(string SourceMimeType, string SourceText, byte[] SourceBlob = null)
        {
            // The MIME type must match exactly, including case.
            if (SourceMimeType == "text/plain")
            {
                // The helper holds the document, the RTF provider and the output builder, so the
                // export writes into the builder that is returned below.
                var ctr = new NFConvertTextRtf(SourceText);
                ctr.RtfProvider.Export(
                    ctr.Document,
                    ctr.XamlStringBuilder,
                    new System.Text.UTF8Encoding());
                return ctr.XamlStringBuilder.ToString();

            }
            return "";
        }

        /// <summary>
        /// The source specified by the parameters will be transformed into txt.
        /// SourceText and SourceBlob are optional. At least one of them needs to be specified.
        /// </summary>
        /// <param name="SourceMimeType">MimeType of the source. Currently only text/html is supported</param>
        /// <param name="SourceText">The source as string</param>
        /// <param name="SourceBlob">The source as binary</param>
        /// <returns>Source transformed into txt</returns>
        public static string ConvertToTxt(string SourceMimeType, string SourceText, byte[] SourceBlob = null)
        {
            // The MIME type must match exactly, including case; for example, "TEXT/HTML" returns
            // an empty string.
            if (SourceMimeType == "text/html")
            {
                var pr = new TxtFormatProvider();
                string text;
                var encoding = new System.Text.UTF8Encoding();
                // The text is encoded as UTF-8, which the HTML import reads its stream in, and the
                // imported document is exported as plain text, so the markup goes and non-ASCII
                // characters are kept.
                using (var ms = new MemoryStream(encoding.GetBytes(SourceText)))
                {
                    var doc = new HtmlFormatProvider().Import(ms);
                    // In case the format does not support streams for writing the text, 
                    // use the export method which uses strings (like the Html format for example).
                    text = pr.Export(doc, encoding);
                }
                return text;
            }
            return "";
        }

		/// <summary>
		/// Returns the text that follows the last closing style tag plus 6 more characters. If the
		/// tag is missing, LastIndexOf gives -1 and the cut starts at -1 + 8 + 6 = 13.
		/// </summary>
		private static string SubText(object SourceText)
		{
			var source = (string)SourceText;
			var subIndex = source.LastIndexOf("</style>");
			subIndex += "</style>".Length+6; // there are unexplained linebreaks at roughly this position... :(
			return source.Substring(subIndex);
		}
    }
}

/*
 * Converts text between formats by MIME type, either to plain text for list entries or to RTF.
 * Most paths import the source into a RadDocument with the matching format provider and then
 * export it. HTML to RTF instead goes through one shared converter that is set up once in the
 * static constructor, and plain text to RTF goes through a Windows Forms RichTextBox. Both public
 * methods catch every exception: ConvertToTxt then returns "", while ConvertToRtf returns the
 * error text.
 */
using System;
using System.Windows.Forms;

using TXTextControl;

using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.FormatProviders.Xaml;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Elvobex.Tools;

namespace Elvobex.Presentation.WPF.Infrastructure
{
	public class NFTextConverter
	{

		/// <summary>
		/// Konvertiert Rtf-Text oder ein Docx-Blob in ein Listenpunkt-gerechtes Text-Format (Plain-Text).
		/// </summary>
		/// <param name="SourceMimeType">MimeType des Ausgangstextes</param>
		/// <param name="SourceText">Formatierter Text im Ausgangsformat</param>
		/// <param name="SourceBlob">Daten des Docx-Files bei Konvertierung aus Docx</param>
		/// <returns></returns>
		public static string ConvertToTxt(string SourceMimeType, string SourceText, Byte[] SourceBlob = null)
		{
			// Empty or whitespace input and unknown MIME types return "". Any failure during
			// import or export also returns "".
			try
			{
				RadDocument doc = null;
				TxtFormatProvider txtFormatProvider = new TxtFormatProvider();

				switch (SourceMimeType)
				{
					case "application/nfrtf":
					case "application/rtf":
						if (String.IsNullOrWhiteSpace(SourceText)) return "";
						// Text labelled as RTF that lacks the "{\rtf" header is returned
						// unchanged, as if it were already plain text.
						if (!SourceText.StartsWith("{\\rtf")) return SourceText;
						RtfFormatProvider rtfFormatProvider = new RtfFormatProvider();
						doc = rtfFormatProvider.Import(SourceText);
						break;

					case "text/html":
						if (String.IsNullOrWhiteSpace(SourceText)) return "";
						// Image tags are removed before the HTML import.
						string prepSourceText = PrepareHtmlSource(SourceText);
						HtmlFormatProvider htmltfFormatProvider = new HtmlFormatProvider();
						doc = htmltfFormatProvider.Import(prepSourceText);
						break;

					case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
						if (SourceBlob == null || SourceBlob.Length == 0) return "";
						DocxFormatProvider docxFormatProvider = new DocxFormatProvider();
						doc = docxFormatProvider.Import(SourceBlob);
						break;

					case "text/plain":
						if (String.IsNullOrWhiteSpace(SourceText)) return "";
						TxtFormatProvider txtFormatProvider1 = new TxtFormatProvider();
						doc = txtFormatProvider1.Import(SourceText);
						break;
					default:
						return "";
				}

				return txtFormatProvider.Export(doc);
			}
			catch (Exception ex)
			{
				return "";
			}
		}


		// Konvertiert HTML, Rtf ou Docx-Blob in RTF-Text
		public static string ConvertToRtf(string SourceMimeType, string SourceText, Byte[] SourceBlob = null)
		{
			// Unknown MIME types return "". Any failure returns an RTF document with the exception
			// details, or the raw message if building that RTF also fails.
			try
			{
				RadDocument doc = null;

				RtfFormatProvider rtfSourceFormatProvider = new RtfFormatProvider();

				switch (SourceMimeType)
				{

					case "application/nfrtf":
					case "application/rtf":
						// Unlike ConvertToTxt, RTF text without the header gives "" here. Empty or
						// whitespace input still goes on to the import.
						if (!String.IsNullOrWhiteSpace(SourceText) && !SourceText.StartsWith("{\\rtf")) return "";
						RtfFormatProvider rtfFormatProvider = new RtfFormatProvider();
						doc = rtfFormatProvider.Import(SourceText);
						break;

					case "text/html":
						// HTML bypasses the RadDocument path and uses the shared static converter,
						// so its font and page settings apply.
						return HtmlToRtfConverter.ConvertString(SourceText);

					case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
						if (SourceBlob == null || SourceBlob.Length == 0) return "";
						DocxFormatProvider docxFormatProvider = new DocxFormatProvider();
						doc = docxFormatProvider.Import(SourceBlob);
						break;
					case "text/plain":
						// die RichTextBox konvertiert plaintext zu rtf, ohne die Formatierung zu verändern 
						// (im Gegensatz zu radRichTextBox)
						using (var rtb = new RichTextBox())
						{
							rtb.Text = SourceText;
							return rtb.Rtf;
						}
					default:
						return "";
				}
				
				return rtfSourceFormatProvider.Export(doc);
			}
			catch (Exception ex)
			{
				string sException = String.Format("*** EXCEPTION in Text Conversion to RTF (from MIME-Type '{0}'):\n\n{1}", SourceMimeType, NFDebugTools.GetExceptionMessage(ex, true, true, true, -1));
				try
				{
					using (var rtb = new RichTextBox())
					{
						rtb.Text = sException;
						return rtb.Rtf;
					}
				}
				catch (Exception ex2)
				{
					return sException;
				}
			}
		}

		/// <summary>
		/// Entfernung unzulässiger Bilder im HTML (Bildinfo ist enthalten in XML-Annotation), 
		/// </summary>
		/// <param name="SourceText"></param>
		/// <returns></returns>
		private static String PrepareHtmlSource(String SourceText)
		{
			// Removes every span from "<img" up to the next ">". The search runs on a lowercased
			// copy, so it ignores case, and its indices are used on the original string. For
			// example, "a<IMG src=x>b" becomes "ab".
			String sResult = SourceText;

			int imageIndex = 0;
			int imageIndexEnd = 0;

			// Suche nach jedem <img .....>
			imageIndex = sResult.ToLower().IndexOf("<img", StringComparison.Ordinal);
			while (imageIndex >= 0)
			{
				imageIndexEnd = sResult.ToLower().IndexOf(">", imageIndex + 1, StringComparison.Ordinal);
				// IndexOf returns -1 when no ">" follows, which ends the loop and keeps the
				// unterminated tag.
				if (imageIndexEnd <= imageIndex + 1) break;
				sResult = sResult.Remove(imageIndex, imageIndexEnd - imageIndex + 1);
				imageIndex = sResult.ToLower().IndexOf("<img", StringComparison.Ordinal);

			}
			return sResult;
		}


		/// <summary>
		/// Created once per AppDomain and shared by all HTML-to-RTF calls.
		/// </summary>
		private static readonly SautinSoft.HtmlToRtf HtmlToRtfConverter;

		/// <summary>
		/// HTML-to-RTF Converter instance
		/// </summary>
		static NFTextConverter()
		{
			// Keeps the source font colours and otherwise uses 11-point Arial, an A4 page and a 20
			// mm left margin.
			HtmlToRtfConverter = new SautinSoft.HtmlToRtf
			{
				Serial = "YOUR-SERIAL-HERE",
				PreserveFontColor = true,
				FontSize = 11,
				FontFace = SautinSoft.HtmlToRtf.eFontFace.f_Arial,
			};
			HtmlToRtfConverter.PageStyle.PageSize.A4();
			HtmlToRtfConverter.PageStyle.PageMarginLeft.Mm(20f);

		}
	}
}

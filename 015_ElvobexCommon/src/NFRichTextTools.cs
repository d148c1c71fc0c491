using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using TXTextControl;

namespace Elvobex.Common
{
	/// <summary>
	/// Class to convert between different rich text formats and some RTF related additional methods.
	/// </summary>
	/// <remarks>
	/// The conversion is mainly done using <see cref="ServerTextControl"/> but the conversion method
	/// can also be used without <see cref="ServerTextControl"/> for simple conversion purposes.
	/// Note: Neither RTF text nor any other binary formats are guaranteed to be valid UTF-8. This is because there are no
	/// standard encodings so each application of these formats may have its own encoding. In order to prevent confusion
	/// between these UTF-8 valid text formats and UTF-8 invalid binary formats, the method parameters must be expclitly set.
	/// </remarks>
	public class NFRichTextTools
	{
		private bool _Disposed = false;
		private readonly SaveSettings _InternalSaveSettings;
		/// <summary>
		/// Shared by every conversion and hyperlink rewrite in this class: images are embedded as
		/// data at compression quality 60, and the export filter index is passed through unchanged.
		/// </summary>
		private static readonly SaveSettings InternalSaveSettings = new SaveSettings()
			{ ImageExportFilterIndex = 4, ImageSaveMode = ImageSaveMode.SaveAsData, ImageCompressionQuality = 60 };

		/// <summary>
		/// Conversion of a richtext-formatted text from the source richtext format to a target text format.
		/// </summary>
		/// <remarks>
		/// If <see cref="SourceText"/> is empty or <see cref="null"/> the conversion fails anyway.
		/// <see cref="ServerTextcontrol"/> can handle <see cref="null"/> parameters but there is an <see cref="ArgumentNullException"/>
		/// if the parameter is empty. It seems ot be much simpler to avoid to work with empty or <see cref="null"/> parameters.
		/// </remarks>
		/// <param name="FromMimeFormat">The MIME type of the text format to convert from.</param>
		/// <param name="ToMimeFormat">The target MIME type.</param>
		/// <param name="SourceText">A string that contains the source text in the MIME type defined in <see cref="FromMimeFormat"/>.</param>
		/// <param name="SourceBlob">A byte array with the source text in the MIME type defined in <see cref="FromMimeFormat"/> (only for binary formats).</param>
		/// <returns>A string with UTF-8 encoding that contains the converted text.</returns>
		public static string ConvertTextFormatAsText(string FromMimeFormat, string ToMimeFormat, string SourceText, byte[] SourceBlob = null)
		{
			// Stays empty only if no Save call runs; every path through the switches below ends in
			// a Save.
			string Result = String.Empty;

			using (ServerTextControl ServerTextControl = new ServerTextControl())
			{
				ServerTextControl.Create();

				try
				{
					// Any MIME type not listed here falls through to the default branch and is
					// loaded as plain text.
					switch (FromMimeFormat)
					{
						case "application/rtf":
						case "application/nfrtf":
							// Empty or null source is never loaded, so the control stays empty and
							// the result is an empty document in the target format.
							if (!string.IsNullOrEmpty(SourceText))
							{
								ServerTextControl.Load(SourceText, StringStreamType.RichTextFormat);
							}
							break;

						case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
							if ((SourceBlob != null) && (SourceBlob.Length > 0))
							{
								ServerTextControl.Load(SourceBlob, BinaryStreamType.WordprocessingML);
							}
							break;

						case "application/msword":
							if ((SourceBlob != null) && (SourceBlob.Length > 0))
							{
								ServerTextControl.Load(SourceBlob, BinaryStreamType.InternalUnicodeFormat);
							}
							break;

						case "text/html":
							if (!string.IsNullOrEmpty(SourceText))
							{
								ServerTextControl.Load(SourceText, StringStreamType.HTMLFormat);
							}
							break;

						case "text/xml":
							if (!string.IsNullOrEmpty(SourceText))
							{
								ServerTextControl.Load(SourceText, StringStreamType.XMLFormat);
							}
							break;

						case "application/pdf":
							if ((SourceBlob != null) && (SourceBlob.Length > 0))
							{
								ServerTextControl.Load(SourceBlob, BinaryStreamType.AdobePDF);
							}
							break;

						default:
							// Unlike the named formats, SourceText is passed here without an empty
							// or null check.
							ServerTextControl.Load(SourceText, TXTextControl.StringStreamType.PlainText);
							break;
					} // switch FromMimeFormat.
				}
				catch (Exception Ex)
				{
					// A load failure does not propagate; the error message becomes the document,
					// so the caller gets the message converted to the target format.
					ServerTextControl.Load(String.Format("**** Exception while loading source content:\n\n{0}", Ex.Message), StringStreamType.PlainText);
				}

				try
				{
					// The current thread culture is applied to the whole text before saving.
					ServerTextControl.SelectAll();
					ServerTextControl.Selection.Culture = Thread.CurrentThread.CurrentCulture;

					// Any target type not listed here is saved as plain text.
					switch (ToMimeFormat)
					{
						case "application/rtf":
						case "application/nfrtf":
							ServerTextControl.Save(out Result, StringStreamType.RichTextFormat, InternalSaveSettings);
							break;

						case "text/html":
							ServerTextControl.Save(out Result, StringStreamType.HTMLFormat, InternalSaveSettings);
							break;

						case "text/xml":
							ServerTextControl.Save(out Result, StringStreamType.XMLFormat, InternalSaveSettings);
							break;

						default:
							ServerTextControl.Save(out Result, StringStreamType.PlainText, InternalSaveSettings);
							break;
					} // switch TargetFormat.
				}
				catch (Exception Ex)
				{
					// A save failure always yields plain text holding the message, whatever
					// ToMimeFormat was requested.
					ServerTextControl.Load(String.Format("**** Exception while saving target text:\n\n{0}", Ex.Message), StringStreamType.PlainText);
					ServerTextControl.Save(out Result, StringStreamType.PlainText);
				}
			}

			return Result;
		}


		/// <summary>
		/// Conversion of a richtext-formatted text from the source richtext format to a target text format.
		/// </summary>
		/// <remarks>
		/// If <see cref="SourceText"/> is empty or <see cref="null"/> the conversion fails anyway.
		/// <see cref="ServerTextcontrol"/> can handle <see cref="null"/> parameters but there is an <see cref="ArgumentNullException"/>
		/// if the parameter is empty. It seems ot be much simpler to avoid to work with empty or <see cref="null"/> parameters.
		/// </remarks>
		/// <param name="FromMimeFormat">The MIME type of the text format to convert from.</param>
		/// <param name="ToMimeFormat">The target MIME type.</param>
		/// <param name="SourceText">A string that contains the source text in the MIME type defined in <see cref="FromMimeFormat"/>.</param>
		/// <param name="SourceBlob">A byte array with the source text in the MIME type defined in <see cref="FromMimeFormat"/>.</param>
		/// <param name="UseDefaultFormatTemplate">true if the .dat template files shall be used instead of the default formatting.</param>
		/// <returns>A byte array holding the text content that uses UTF-8 encoding.</returns>
		public static byte[] ConvertTextFormatAsBlob(string FromMimeFormat, string ToMimeFormat, string SourceText, byte[] SourceBlob = null, bool UseDefaultFormatTemplate = true)
		{
			// Starts as a single zero byte; a ToMimeFormat other than the four cases below runs no
			// Save and returns this one-byte array.
			byte[] Result = new byte[1];

			using (ServerTextControl ServerTextControl = new ServerTextControl())
			{
				ServerTextControl.Create();

				try
				{
					switch (FromMimeFormat)
					{
						case "application/rtf":
						case "application/nfrtf":
							// This variant loads text formats without the empty or null check used
							// in ConvertTextFormatAsText.
							ServerTextControl.Load(SourceText, StringStreamType.RichTextFormat);
							break;

						case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
							if ((SourceBlob != null) && (SourceBlob.Length > 0))
							{
								ServerTextControl.Load(SourceBlob, BinaryStreamType.WordprocessingML);
							}
							break;

						case "application/msword":
							if ((SourceBlob != null) && (SourceBlob.Length > 0))
							{
								ServerTextControl.Load(SourceBlob, BinaryStreamType.InternalUnicodeFormat);
							}
							break;

						case "text/html":
							ServerTextControl.Load(SourceText, StringStreamType.HTMLFormat);
							break;

						case "text/xml":
							ServerTextControl.Load(SourceText, StringStreamType.XMLFormat);
							break;

						case "application/pdf":
							if ((SourceBlob != null) && (SourceBlob.Length > 0))
							{
								ServerTextControl.Load(SourceBlob, BinaryStreamType.AdobePDF);
							}
							break;

						default:
							ServerTextControl.Load(SourceText, TXTextControl.StringStreamType.PlainText);
							break;
					} // switch FromMimeFormat.
				}
				catch (Exception Ex)
				{
					ServerTextControl.Load(String.Format("**** Exception while loading source content:\n\n{0}", Ex.Message), StringStreamType.PlainText);
				}

				try
				{
					ServerTextControl.SelectAll();
					ServerTextControl.Selection.Culture = Thread.CurrentThread.CurrentCulture;

					switch (ToMimeFormat)
					{
						case "application/msword":
							ServerTextControl.Save(out Result, BinaryStreamType.InternalUnicodeFormat, InternalSaveSettings);
							break;

						case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
							ServerTextControl.Save(out Result, BinaryStreamType.WordprocessingML, InternalSaveSettings);
							break;

						case "application/pdf":
							ServerTextControl.Save(out Result, BinaryStreamType.AdobePDF, InternalSaveSettings);
							break;

						case "application/pdfa":
							// Set only for PDF/A, so the other targets keep the control's default
							// font handling.
							ServerTextControl.FontSettings.EmbeddableFontsOnly = true;
							ServerTextControl.Save(out Result, BinaryStreamType.AdobePDFA, InternalSaveSettings);
							break;
					} // switch TargetFormat.
				}
				catch (Exception Ex)
				{
					// The fallback saves the message in the requested binary format; an unknown
					// target leaves Result unchanged, and an exception from these saves
					// propagates.
					ServerTextControl.Load(String.Format("**** Exception while saving target text:\n\n{0}", Ex.Message), StringStreamType.PlainText);

					switch (ToMimeFormat)
					{
						case "application/msword":
							ServerTextControl.Save(out Result, BinaryStreamType.InternalUnicodeFormat, InternalSaveSettings);
							break;

						case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
							ServerTextControl.Save(out Result, BinaryStreamType.WordprocessingML, InternalSaveSettings);
							break;

						case "application/pdf":
							ServerTextControl.Save(out Result, BinaryStreamType.AdobePDF, InternalSaveSettings);
							break;

						case "application/pdfa":
							ServerTextControl.Save(out Result, BinaryStreamType.AdobePDFA, InternalSaveSettings);
							break;
					} // switch TargetFormat.
				}
			}

			return Result;
		}


		/// <summary>
		/// Removes all hyperlink fields from the text that do not have a non-whitespace character in the "Text" property.
		/// </summary>
		/// <param name="SourceRtfText">The original source representation of the text.</param>
		/// <returns>The updated richt-text that has no empty hyperlinks any more.</returns>
		public static string RemoveEmptyHyperlinks(string SourceRtfText)
		{
			// Returned as it is when nothing needs removing, so unchanged input is not
			// re-serialized.
			string RtfText = SourceRtfText;

			using (ServerTextControl ServerTextControl = new ServerTextControl())
			{
				ServerTextControl.Create();
				ServerTextControl.Load(SourceRtfText, StringStreamType.RichTextFormat);

				// Remove all hypertext fields that have no non-empty text.
				List<HypertextLink> ObsoleteHyperlinks = new List<HypertextLink>();
				// Links are collected first and removed afterwards, so the collection is not
				// changed while it is being enumerated.
				foreach (var HyperTextField in ServerTextControl.HypertextLinks)
				{
					if (HyperTextField is HypertextLink HyperTextLink)
					{
						// Whitespace-only link text counts as empty.
						if (string.IsNullOrWhiteSpace(HyperTextLink.Text))
						{
							ObsoleteHyperlinks.Add(HyperTextField as HypertextLink);
						}
					}
				}

				// Update the richtext only if some action is needed.
				if (ObsoleteHyperlinks.Any())
				{
					foreach (var ObsoleteHyperlink in ObsoleteHyperlinks)
					{
						ServerTextControl.HypertextLinks.Remove(ObsoleteHyperlink);
					} // foreach HypertextLink.

					// Saving only after removals keeps the output byte-identical to the input when
					// nothing matched.
					ServerTextControl.Save(out RtfText, TXTextControl.StringStreamType.RichTextFormat, InternalSaveSettings);
				} // if any empty entries to be removed.
			} // using ServerTextControl.

			return RtfText;
		}


		/// <summary>
		/// Removes all hyperlink fields with the [AmGUID] text and a specific GUID at the end of the AmGUID list.
		/// </summary>
		/// <param name="SourceRtfText">The original source representation of the text.</param>
		/// <param name="ListItemGuid">The guid whose in the hyperlink target for in the last position of the guid list.</param>
		/// <returns>The updated richt-text that has no matching footnote hyperlinks any more.</returns>
		public static string RemoveFootnoteHyperlinks(string SourceRtfText, Guid ListItemGuid)
		{
			// Returned as it is when no matching link is found.
			string RtfText = SourceRtfText;

			using (ServerTextControl ServerTextControl = new ServerTextControl())
			{
				ServerTextControl.Create();
				ServerTextControl.Load(SourceRtfText, StringStreamType.RichTextFormat);

				// Collect all footnote hypertext fields that refer to the given item.
				List<HypertextLink> ObsoleteHyperlinks = new List<HypertextLink>();
				foreach (var HyperTextField in ServerTextControl.HypertextLinks)
				{
					if (HyperTextField is HypertextLink HyperTextLink)
					{
						string HyperlinkText = HyperTextLink.Text;
						// Only links with the application's own URI scheme are considered.
						if (HyperTextLink.Target.StartsWith("elvobex://"))
						{
							// The link text must begin with "[" and end with "]"; empty text
							// yields '\0' from FirstOrDefault and never matches.
							if (("[" == HyperlinkText.FirstOrDefault().ToString()) && ("]" == HyperlinkText.LastOrDefault().ToString()))
							{
								// This condition catches only AmGUID footnotes.
								// Now check if the footnote has the ItemGUID in the hyperlink target on the last position.
								// Note that it may have more than 1 GUID in the hyperlink target because this hyperlink was
								// produced with a different code path. Anyway it is a message generatet with AmGUID syntax.
								if (ListItemGuid != Guid.Empty)
								{
									List<NFDomainObjectType> DomainObjectTypeList = new List<NFDomainObjectType>();
									List<Guid> GuidList = new List<Guid>();
									string AmGuid = "";
									string ElvobexUri = "";
									string ItemInfo = "";
									// Only the last GUID of the parsed list is compared; earlier
									// GUIDs in the target are ignored.
									if (NFHyperlinkTools.ParseHyperlink(HyperTextLink.Target, DomainObjectTypeList, GuidList, ref AmGuid, ref ElvobexUri, ref ItemInfo)
									  && GuidList.Any() && (GuidList.Last() == ListItemGuid))
									{
										ObsoleteHyperlinks.Add(HyperTextLink as HypertextLink);
									}
								}
								else
								{
									ObsoleteHyperlinks.Add(HyperTextLink as HypertextLink);
								}								
							} // if matching characters.
						} // if matching TargetUri prefix.
					} // if matching TextField type.
				} // foreach TextField.

				// Update the richtext only if some action is needed.
				if (ObsoleteHyperlinks.Any())
				{
					foreach (var ObsoleteHyperlink in ObsoleteHyperlinks)
					{
						ServerTextControl.HypertextLinks.Remove(ObsoleteHyperlink);
					} // foreach ObsoleteHyperlink.

					ServerTextControl.Save(out RtfText, TXTextControl.StringStreamType.RichTextFormat, InternalSaveSettings);
				} // if any entries to be removed.
			} // using ServerTextControl.

			return RtfText;
		}


		/// <summary>
		/// Getter of all GUIDs of richtext-embedded footnote hyperlinks that also have AmGUID text in ascending order of the hyperlinks.
		/// </summary>
		/// <param name="SourceRtfText">The original source representation of the text.</param>
		/// <returns>All GUIDs of NFNode hyperlinks that also have AmGUID text in ascending order according to the hyperlink start position.</returns>
		public static IEnumerable<Guid> GetGuidsOfNfHyperlinksOrdered(string SourceRtfText)
		{
			// Keyed by link start position so the result follows document order; two links with
			// the same start would make Add throw.
			SortedList<int, Guid> List = new SortedList<int, Guid>();

			using (ServerTextControl ServerTextControl = new ServerTextControl())
			{
				ServerTextControl.Create();
				ServerTextControl.Load(SourceRtfText, StringStreamType.RichTextFormat);

				List<NFDomainObjectType> DomainObjectTypeList = new List<NFDomainObjectType>();
				List<Guid> GuidList = new List<Guid>();
				string AmGuid = "";
				string ElvobexUri = "";
				string ItemInfo = "";

				foreach (var HyperTextField in ServerTextControl.HypertextLinks)
				{
					// Only the opening "[" of the text is checked here, not the closing bracket.
					if ((HyperTextField is HypertextLink HyperTextLink)
					&& (HyperTextLink.Text.StartsWith("["))
					&& HyperTextLink.Target.StartsWith("elvobex://"))
					{
						// The lists are reused for every link and cleared before each parse; the
						// ref strings keep the previous link's values.
						DomainObjectTypeList.Clear();
						GuidList.Clear();
						if (NFHyperlinkTools.ParseHyperlink(
							HyperTextLink.Target, DomainObjectTypeList, GuidList, ref AmGuid, ref ElvobexUri, ref ItemInfo)
							&& (GuidList.Any()))
						{
							List.Add(HyperTextLink.Start, GuidList.Last());
						}
					}
				}
			}

			// Materialized with ToList so the result does not depend on the disposed control.
			return List.Select(KeyValuePair => KeyValuePair.Value).ToList();
		}


		/// <summary>
		/// Updates a value in the hyperlinks of a richt-text with the specified one.
		/// </summary>
		/// <param name="SourceRtfText">The original source representation of the text.</param>
		/// <param name="OldString">The value to be replaced.</param>
		/// <param name="NewString">The replacement value.</param>
		/// <returns>The updated richt-text.</returns>
		public static string UpdateHyperlinks(string SourceRtfText, string OldString, string NewString)
		{
			string RtfText = SourceRtfText;

			using (ServerTextControl ServerTextControl = new ServerTextControl())
			{
				ServerTextControl.Create();
				ServerTextControl.Load(SourceRtfText, StringStreamType.RichTextFormat);

				// Replace the value in the targets of all hypertext fields.
				foreach (var TextField in ServerTextControl.HypertextLinks)
				{
					if (TextField is HypertextLink HyperTextLink)
					{
						// Every occurrence of OldString is replaced in every link target, with no
						// scheme filter.
						HyperTextLink.Target = HyperTextLink.Target.Replace(OldString, NewString);
					}
				} // foreach TextField.

				// Always re-saved, even when no target contained OldString.
				ServerTextControl.Save(out RtfText, TXTextControl.StringStreamType.RichTextFormat, InternalSaveSettings);
			} // using ServerTextControl.

			return RtfText;
		}
	}
}

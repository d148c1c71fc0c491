/*
 * Converts and edits rich text on the server with TX Text Control, and uses Aspose.Words only to
 * turn plain text into RTF. Whenever a method needs TX Text Control it creates its own
 * ServerTextControl, calls Create before loading, and disposes the control at the end of a using
 * block, so no document state stays on the shared instance between calls. The conversion methods
 * load a source in one format and can replace every paragraph's style with the Standard style
 * taken from the configured editor template through GetDefaultContentForTexteditor. They then save
 * in the target format with one shared set of save settings. The hyperlink methods parse RTF and
 * find links whose target begins with the application's own scheme prefix. They remove, list or
 * rewrite those links with NFHyperlinkTools, and the remove and rewrite methods return the input
 * unchanged when no link is affected.
 */
#region using...

using Elvobex.Common;
using Elvobex.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TXTextControl;
using WordDocument = Aspose.Words.Document;
using TXSaveSettings = TXTextControl.SaveSettings;

#endregion using...

namespace Elvobex.Presentation.WPF.Infrastructure
{
    /// <summary>
    /// Exported through MEF as INFRichTextManager with a shared creation policy, so importers
    /// within one container receive the same instance; this works because the methods keep no
    /// per-call document state in fields.
    /// </summary>
    [Export(typeof(INFRichTextManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public sealed class NFRichTextManager : NFController, INFRichTextManager
    {
        #region fields

        /// <summary>
        /// Set on the first Dispose call; unsubscription happens only while it is still false, so a
        /// repeated Dispose does not unsubscribe again, though the base Dispose is still called
        /// each time.
        /// </summary>
        private bool _Disposed;
        /// <summary>
        /// Save settings passed to most Save calls below; the image options govern how images
        /// embedded in the document are written. Built once in the constructor and only read
        /// afterwards.
        /// </summary>
        private readonly TXSaveSettings _InternalSaveSettings;

        #endregion fields

        #region ctor - Dispose

        public NFRichTextManager() : base()
        {
            // Both subscription overrides in this class are empty, so this call and the matching
            // unsubscribe in Dispose currently do nothing.
            SubscribeToEvents();
            _InternalSaveSettings = new TXSaveSettings()
            {
                ImageExportFilterIndex = 4, // png
                ImageSaveMode = ImageSaveMode.JpegCompression,
                ImageCompressionQuality = 60
            };
        }

        protected override void Dispose(bool disposing)
        {
            if (!_Disposed)
            {
                if (disposing)
                    UnsubscribeFromEvents();
            }
            _Disposed = true;
            base.Dispose(disposing);
        }

        #endregion ctor - Dispose

        #region Services

        public void Initialize()
        {
            // do nothing for the moment ...
        }

        /// <summary>
        /// Builds an empty starting document for the text editor from the configured template. The
        /// node is looked up by the GUID stored under the TextEditorSelectedTextEditorTemplateId
        /// setting, and its first annotation of logical type Annotation or Note supplies the
        /// template RTF. When no node or no such annotation exists, the fixed RTF literal at the
        /// end is returned instead.
        /// </summary>
        public string GetDefaultContentForTexteditor()
        {
            NFStructureNode DefaultTemplateNode = InfrastructureClientService.TextEditorTemplateNodes.FirstOrDefault(n => n.Id == SystemService.GetGuidSetting("TextEditorSelectedTextEditorTemplateId"));
            if (DefaultTemplateNode != null)
            {
                NFAnnotation DefaultTemplateAnnotation = DefaultTemplateNode.Annotations.FirstOrDefault(n => n.LogicalType == (int)NFLogicalType.Annotation || n.LogicalType == (int)NFLogicalType.Note);
                if (DefaultTemplateAnnotation != null)
                {
                    using (ServerTextControl MyRTFEditor = new ServerTextControl())
                    {
                        // Create the TX Text Control instance
                        MyRTFEditor.Create();

                        // The annotation's ContentText is read as RTF; ConvertTextFormatAsText
                        // takes the Standard paragraph style from the RTF this method produces, so
                        // that style has to come from this template.
                        MyRTFEditor.Load(DefaultTemplateAnnotation.ContentText, TXTextControl.StringStreamType.RTFFormat);
                        // Mark the whole text
                        MyRTFEditor.SelectAll();

                        // Tags the selected text with the calling thread's culture before it is
                        // cleared and saved; the same step comes before saving in both conversion
                        // methods.
                        MyRTFEditor.Selection.Culture = Thread.CurrentThread.CurrentCulture;

                        // Clear the whole text
                        MyRTFEditor.Clear();

                        string TmpTextString = "";
                        MyRTFEditor.Save(out TmpTextString, TXTextControl.StringStreamType.RTFFormat);

                        return TmpTextString;
                    }
                }
            }

            // Used when no template is configured or found; the same literal is returned by the
            // hyperlink methods for blank or non-RTF input.
            return "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}"; // RTF with an empty paragraph
        }

        /// <summary>
        /// Turns plain text into RTF in two passes: Aspose.Words reads the UTF-8 bytes and writes
        /// RTF, then ConvertTextFormatAsText loads that RTF, applies the template's Standard style
        /// to every paragraph and saves it again with the shared save settings.
        /// </summary>
        public string ConvertPlainTextToRtf(string sourceText)
        {
            string Result = string.Empty;
            // The text is passed as UTF-8 with a byte order mark, so Aspose.Words reads every
            // character as written.
            using (MemoryStream MsMemStream = new MemoryStream(Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(sourceText)).ToArray()))
            {
                // No load options are given, so Aspose.Words works out the format from the stream
                // content, which includes the byte order mark at the front.
                WordDocument MyDocument = new WordDocument(MsMemStream);
                using (MemoryStream MyMemStream = new MemoryStream())
                {
                    MyDocument.Save(MyMemStream, Aspose.Words.SaveFormat.Rtf);
                    // Rewinds after the save so the reader starts at the first byte of the RTF
                    // rather than at the end of the stream.
                    MyMemStream.Position = 0;
                    Result = (new StreamReader(MyMemStream)).ReadToEnd();
                    // RTF to RTF with the template enabled, so the result carries the same
                    // paragraph style as text from the other conversion paths.
                    Result = ConvertTextFormatAsText("application/nfrtf", "application/nfrtf", Result, null, true);
                }
            }
            return Result;
        }

        /// <summary>
        /// Converts SourceText or SourceBlob from FromMimeFormat to a text format chosen by
        /// ToMimeFormat. String formats (RTF, HTML, XML, plain text) are read from SourceText and
        /// binary ones (DOCX, DOC, PDF) from SourceBlob; the other argument is ignored. Example:
        /// "text/html" to "application/rtf" loads SourceText as HTML, normalizes styles and returns
        /// RTF. A ToMimeFormat other than RTF, HTML or XML yields plain text.
        /// </summary>
        public string ConvertTextFormatAsText(string FromMimeFormat, string ToMimeFormat, string SourceText, byte[] SourceBlob = null, bool UseDefaultFormatTemplate = true)
        {
            string ResultText = string.Empty;
            using (ServerTextControl MyRTFEditor = new ServerTextControl())
            {
                MyRTFEditor.Create();

                // Load phase

                try
                {
                    switch (FromMimeFormat)
                    {
                        case "application/rtf":
                        case "application/nfrtf":
                            // Empty input is skipped rather than loaded, which leaves the control
                            // with an empty document, so the result is an empty document in the
                            // target format.
                            if (string.IsNullOrEmpty(SourceText)) break;
                            MyRTFEditor.Load(SourceText, StringStreamType.RTFFormat);
                            break;

                        case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                            if (SourceBlob == null || SourceBlob.Length == 0) break;
                            MyRTFEditor.Load(SourceBlob, BinaryStreamType.WordprocessingML);
                            break;

                        case "application/msword":
                            if (SourceBlob == null || SourceBlob.Length == 0) break;
                            MyRTFEditor.Load(SourceBlob, BinaryStreamType.MSWord);
                            break;

                        case "text/html":
                            if (string.IsNullOrEmpty(SourceText)) break;
                            MyRTFEditor.Load(SourceText, StringStreamType.HTMLFormat);
                            break;

                        case "text/xml":
                            if (string.IsNullOrEmpty(SourceText)) break;
                            MyRTFEditor.Load(SourceText, StringStreamType.XMLFormat);
                            break;

                        case "application/pdf":
                            if (SourceBlob == null || SourceBlob.Length == 0) break;
                            MyRTFEditor.Load(SourceBlob, BinaryStreamType.PDFFormat);
                            break;

                        // Any unlisted FromMimeFormat, including a null one, ends up here, and
                        // SourceText is read as plain text.
                        default:
                            MyRTFEditor.Load(SourceText, StringStreamType.PlainText);
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A load failure does not reach the caller: the document is replaced by a
                    // plain-text message carrying the exception text, and that message is
                    // converted to the target format instead.
                    MyRTFEditor.Load(string.Format("**** Exception while loading source content:\n\n{0}", e.Message), StringStreamType.PlainText);
                }

                // Normalization (custom styles)

                if (UseDefaultFormatTemplate)
                {
                    // A second control holds the template only long enough to read its Standard
                    // style; GetDefaultContentForTexteditor runs on every call that has the
                    // template enabled and may create and dispose yet another control.
                    using (ServerTextControl DefaultRtfControl = new ServerTextControl())
                    {
                        DefaultRtfControl.Create();
                        DefaultRtfControl.Load(GetDefaultContentForTexteditor(), StringStreamType.RTFFormat);

                        ParagraphStyle StandardStyle = DefaultRtfControl.ParagraphStyles.GetItem("Standard");
                        // The source's own Standard style is removed before the copy is added, so
                        // two styles with this name never meet. This removal happens even when the
                        // template has no Standard style, and paragraphs then keep their own
                        // styles.
                        if (MyRTFEditor.ParagraphStyles.GetItem("Standard") != null) MyRTFEditor.ParagraphStyles.Remove("Standard");
                        if (StandardStyle != null)
                        {
                            // The style is copied because the original belongs to
                            // DefaultRtfControl, which is disposed at the end of this using block.
                            ParagraphStyle myCopy = new ParagraphStyle(StandardStyle);
                            MyRTFEditor.ParagraphStyles.Add(myCopy);

                            // Every paragraph is set to Standard, which replaces whatever
                            // paragraph style it had in the source.
                            foreach (Paragraph TmpParagraph in MyRTFEditor.Paragraphs)
                                TmpParagraph.FormattingStyle = "Standard";
                        }
                    }
                }

                // Save phase

                try
                {
                    // Mark the whole text
                    MyRTFEditor.SelectAll();

                    // Sets the calling thread's culture on the whole text, selected just above, so
                    // the saved output is tagged with it.
                    MyRTFEditor.Selection.Culture = Thread.CurrentThread.CurrentCulture;

                    switch (ToMimeFormat)
                    {
                        case "application/rtf":
                        case "application/nfrtf":
                            MyRTFEditor.Save(out ResultText, StringStreamType.RTFFormat, _InternalSaveSettings);
                            break;

                        case "text/html":
                            MyRTFEditor.Save(out ResultText, StringStreamType.HTMLFormat, _InternalSaveSettings);
                            break;

                        case "text/xml":
                            MyRTFEditor.Save(out ResultText, StringStreamType.XMLFormat, _InternalSaveSettings);
                            break;

                        default:
                            MyRTFEditor.Save(out ResultText, StringStreamType.PlainText, _InternalSaveSettings);
                            break;
                    }
                }
                catch (Exception e)
                {
                    // A save failure is reported the same way as a load failure, but the message
                    // is always saved as plain text, whatever ToMimeFormat asked for, and without
                    // the shared save settings.
                    MyRTFEditor.Load(string.Format("**** Exception while saving target text:\n\n{0}", e.Message), StringStreamType.PlainText);
                    MyRTFEditor.Save(out ResultText, StringStreamType.PlainText);
                }
            }
            return ResultText;
        }

        /// <summary>
        /// Binary counterpart of ConvertTextFormatAsText with the same load and normalization
        /// phases; the result is DOC, DOCX, PDF or PDF/A. For any other ToMimeFormat neither switch
        /// saves, and the one-byte array created here is returned. Example: ToMimeFormat
        /// "text/html" returns that one-byte array.
        /// </summary>
        public byte[] ConvertTextFormatAsBlob(string FromMimeFormat, string ToMimeFormat, string SourceText, byte[] SourceBlob = null, bool UseDefaultFormatTemplate = true)
        {
            byte[] ResultBlob = new byte[1];
            using (ServerTextControl MyRTFEditor = new ServerTextControl())
            {
                MyRTFEditor.Create();

                // Load phase

                try
                {
                    switch (FromMimeFormat)
                    {
                        case "application/rtf":
                        case "application/nfrtf":
                            // Unlike in ConvertTextFormatAsText, RTF, HTML and XML input is loaded
                            // without an empty check; any exception this raises is turned into the
                            // message document by the catch block below.
                            MyRTFEditor.Load(SourceText, StringStreamType.RTFFormat);
                            break;

                        case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                            if (SourceBlob == null || SourceBlob.Length == 0) break;
                            MyRTFEditor.Load(SourceBlob, BinaryStreamType.WordprocessingML);
                            break;

                        case "application/msword":
                            if (SourceBlob == null || SourceBlob.Length == 0) break;
                            MyRTFEditor.Load(SourceBlob, BinaryStreamType.MSWord);
                            break;

                        case "text/html":
                            MyRTFEditor.Load(SourceText, StringStreamType.HTMLFormat);
                            break;

                        case "text/xml":
                            MyRTFEditor.Load(SourceText, StringStreamType.XMLFormat);
                            break;

                        case "application/pdf":
                            if (SourceBlob == null || SourceBlob.Length == 0) break;
                            MyRTFEditor.Load(SourceBlob, BinaryStreamType.PDFFormat);
                            break;

                        default:
                            MyRTFEditor.Load(SourceText, StringStreamType.PlainText);
                            break;
                    }
                }
                catch (Exception e)
                {
                    MyRTFEditor.Load(string.Format("**** Exception while loading source content:\n\n{0}", e.Message), StringStreamType.PlainText);
                }

                // Normalization (custom styles)

                if (UseDefaultFormatTemplate)
                {
                    using (ServerTextControl DefaultRtfControl = new ServerTextControl())
                    {
                        DefaultRtfControl.Create();
                        DefaultRtfControl.Load(GetDefaultContentForTexteditor(), StringStreamType.RTFFormat);

                        ParagraphStyle StandardStyle = DefaultRtfControl.ParagraphStyles.GetItem("Standard");
                        if (MyRTFEditor.ParagraphStyles.GetItem("Standard") != null) MyRTFEditor.ParagraphStyles.Remove("Standard");
                        if (StandardStyle != null)
                        {
                            ParagraphStyle myCopy = new ParagraphStyle(StandardStyle);
                            MyRTFEditor.ParagraphStyles.Add(myCopy);

                            foreach (Paragraph TmpParagraph in MyRTFEditor.Paragraphs)
                                TmpParagraph.FormattingStyle = "Standard";
                        }
                    }
                }

                // SAVE PHASE

                try
                {
                    // Mark the whole text
                    MyRTFEditor.SelectAll();

                    MyRTFEditor.Selection.Culture = Thread.CurrentThread.CurrentCulture;

                    switch (ToMimeFormat)
                    {
                        case "application/msword":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.MSWord, _InternalSaveSettings);
                            break;

                        case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.WordprocessingML, _InternalSaveSettings);
                            break;

                        case "application/pdf":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.PDFFormat, _InternalSaveSettings);
                            break;

                        case "application/pdfa":
                            // Limits the control to embeddable fonts before the PDF/A save; the
                            // setting stays on the control, so it also applies to the fallback
                            // save in the catch block.
                            MyRTFEditor.FontSettings.EmbeddableFontsOnly = true;
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.PDFAFormat, _InternalSaveSettings);
                            break;
                    }
                }
                catch (Exception e)
                {
                    // On a save failure the message replaces the document and is saved in the
                    // requested binary format, unlike the text method, which falls back to plain
                    // text.
                    MyRTFEditor.Load(string.Format("**** Exception while saving target text:\n\n{0}", e.Message), StringStreamType.PlainText);
                    switch (ToMimeFormat)
                    {
                        case "application/msword":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.MSWord, _InternalSaveSettings);
                            break;

                        case "application/vnd.openxmlformats-officedocument.wordprocessingml.document":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.WordprocessingML, _InternalSaveSettings);
                            break;

                        case "application/pdf":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.PDFFormat, _InternalSaveSettings);
                            break;

                        case "application/pdfa":
                            MyRTFEditor.Save(out ResultBlob, BinaryStreamType.PDFAFormat, _InternalSaveSettings);
                            break;
                    }
                }
            }
            return ResultBlob;
        }

        /// <summary>
        /// Removes hyperlinks whose visible text is empty or whitespace. Blank or non-RTF input is
        /// not returned as is: the fixed empty-paragraph RTF replaces it. When no link qualifies,
        /// the input string comes back unchanged rather than re-saved.
        /// </summary>
        public string RemoveEmptyHyperlinks(string SourceRtfText)
        {
            string ResultText = SourceRtfText;

            if (string.IsNullOrWhiteSpace(SourceRtfText) || !SourceRtfText.StartsWith(@"{\rtf", StringComparison.InvariantCultureIgnoreCase))
            {
                return "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}";
            }

            try
            {
                using (ServerTextControl MyRTFEditor = new ServerTextControl())
                {
                    MyRTFEditor.Create();
                    MyRTFEditor.Load(SourceRtfText, StringStreamType.RTFFormat);

                    List<HypertextLink> LinksToBeRemoved = new List<HypertextLink>();
                    // Links are only collected in this loop and removed in the next one, so
                    // HypertextLinks is not changed while it is being enumerated.
                    foreach (var _item in MyRTFEditor.HypertextLinks)
                    {
                        if (_item is HypertextLink)
                        {
                            if (string.IsNullOrWhiteSpace((_item as HypertextLink).Text))
                            {
                                LinksToBeRemoved.Add(_item as HypertextLink);
                            }
                        }
                    }

                    if (LinksToBeRemoved.Any())
                    {
                        foreach (HypertextLink _Hyperlink in LinksToBeRemoved)
                        {
                            MyRTFEditor.HypertextLinks.Remove(_Hyperlink);
                        }

                        // Saving happens only after a removal, so the RTF is re-serialized with
                        // the shared save settings only when its content changed.
                        MyRTFEditor.Save(out ResultText, StringStreamType.RTFFormat, _InternalSaveSettings);
                    }

                }
            }
            catch (Exception LocalException)
            {
                // Errors are logged to a file and swallowed; the caller gets ResultText, which
                // still holds the input unless the save above had already assigned it.
                NFDebugTools.WriteExceptionToFile(LocalException, "NFRichTextManager_RemoveEmptyHyperlinks.txt");
            }
            return ResultText;
        }

        /// <summary>
        /// Removes footnote-style links, meaning those whose target begins with the application's
        /// scheme prefix and whose text is in square brackets, for example "[2]". With ListItemGuid
        /// equal to Guid.Empty every such link is removed; otherwise only links whose last parsed
        /// GUID equals ListItemGuid are removed. Example: a target parsing to GUIDs A then B is
        /// removed for ListItemGuid B but kept for A. No handler wraps this work, so exceptions
        /// reach the caller.
        /// </summary>
        public string RemoveFootnoteHyperlinks(string SourceRtfText, Guid ListItemGuid)
        {
            string ResultText = SourceRtfText;

            if (string.IsNullOrWhiteSpace(SourceRtfText) || !SourceRtfText.StartsWith(@"{\rtf", StringComparison.InvariantCultureIgnoreCase))
            {
                return "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}";
            }

            using (ServerTextControl MyRTFEditor = new ServerTextControl())
            {
                MyRTFEditor.Create();
                MyRTFEditor.Load(SourceRtfText, StringStreamType.RTFFormat);

                List<NFDomainObjectType> TempDomainObjectTypes = new List<NFDomainObjectType>();
                List<Guid> TempDomainObjectGuids = new List<Guid>();
                // Receive the leading, trailing and engine parts from ParseHyperlink; this method
                // does not use them.
                string DummyLeadingString = "";
                string DummyTrailingString = "";
                string DummyEngineString = "";

                List<HypertextLink> LinksToBeRemoved = new List<HypertextLink>();
                foreach (var _item in MyRTFEditor.HypertextLinks)
                {
                    if (_item is HypertextLink)
                    {
                        string LinkText = (_item as HypertextLink).Text;
                        if ((_item as HypertextLink).Target.StartsWith("elvobex://") && LinkText.StartsWith("[") && LinkText.EndsWith("]"))
                        {
                            if (ListItemGuid != Guid.Empty)
                            {
                                // Cleared before each parse so GUIDs from an earlier link cannot
                                // be taken for this link's last GUID.
                                TempDomainObjectTypes.Clear();
                                TempDomainObjectGuids.Clear();

                                if (NFHyperlinkTools.ParseHyperlink((_item as HypertextLink).Target, TempDomainObjectTypes, TempDomainObjectGuids, ref DummyLeadingString, ref DummyTrailingString, ref DummyEngineString))
                                {
                                    // Only the last GUID in the parsed target is compared; a
                                    // matching GUID earlier in the target does not cause removal.
                                    if (TempDomainObjectGuids.Any() && TempDomainObjectGuids.Last() == ListItemGuid)
                                    {
                                        LinksToBeRemoved.Add(_item as HypertextLink);
                                    }
                                }
                            }
                            else
                            {
                                LinksToBeRemoved.Add(_item as HypertextLink);
                            }
                        }
                    }
                }

                if (LinksToBeRemoved.Any())
                {
                    foreach (HypertextLink _Hyperlink in LinksToBeRemoved)
                    {
                        MyRTFEditor.HypertextLinks.Remove(_Hyperlink);
                    }

                    MyRTFEditor.Save(out ResultText, StringStreamType.RTFFormat, _InternalSaveSettings);
                }

            }
            return ResultText;

        }

        /// <summary>
        /// Lists the last GUID of each scheme-prefixed link whose text starts with "[", in document
        /// order. Blank or non-RTF input yields an empty list, and links that fail to parse or give
        /// no GUID are left out. Example: links starting at positions 120 and 45 with GUIDs X and Y
        /// give [Y, X].
        /// </summary>
        public IEnumerable<Guid> GetGuidsOfNfHyperlinksOrdered(string SourceRtfText)
        {
            SortedList<int, Guid> TempSortedList = new SortedList<int, Guid>();

            if (string.IsNullOrWhiteSpace(SourceRtfText) || !SourceRtfText.StartsWith(@"{\rtf", StringComparison.InvariantCultureIgnoreCase))
            {
                return new List<Guid>();
            }

            try
            {
                using (ServerTextControl MyRTFEditor = new ServerTextControl())
                {
                    MyRTFEditor.Create();
                    MyRTFEditor.Load(SourceRtfText, StringStreamType.RTFFormat);

                    List<NFDomainObjectType> TempDomainObjectTypes = new List<NFDomainObjectType>();
                    List<Guid> TempDomainObjectGuids = new List<Guid>();
                    string DummyLeadingString = "";
                    string DummyTrailingString = "";
                    string DummyEngineString = "";
                    foreach (var _item in MyRTFEditor.HypertextLinks)
                    {
                        // Unlike RemoveFootnoteHyperlinks, only the opening bracket of the link
                        // text is checked here.
                        if (_item is HypertextLink && (_item as HypertextLink).Text.StartsWith("[") && (_item as HypertextLink).Target.StartsWith("elvobex://"))
                        {
                            TempDomainObjectTypes.Clear();
                            TempDomainObjectGuids.Clear();
                            if (NFHyperlinkTools.ParseHyperlink((_item as HypertextLink).Target, TempDomainObjectTypes, TempDomainObjectGuids, ref DummyLeadingString, ref DummyTrailingString, ref DummyEngineString)
                                && TempDomainObjectGuids.Any())
                            {
                                // The link's start position is the sort key, which puts the result
                                // in document order. SortedList.Add throws on a repeated key; the
                                // catch below then logs it, and the GUIDs collected so far are
                                // returned.
                                TempSortedList.Add((_item as HypertextLink).Start, TempDomainObjectGuids.Last());
                            }
                        }
                    }
                }
            }
            catch (Exception LocalException)
            {
                NFDebugTools.WriteExceptionToFile(LocalException, "NFRichTextManager_GetGuidsOfNfHyperlinksOrdered.txt");
            }

            return TempSortedList.Select(KeyValuePair => KeyValuePair.Value).ToList();
        }

        /// <summary>
        /// Rewrites the target of every scheme-prefixed link through
        /// NFHyperlinkTools.RefreshGuidsInHyperlink, passing the new engine postfix, repository and
        /// old-to-new GUID map through unchanged. Blank or non-RTF input yields the fixed
        /// empty-paragraph RTF; on failure the error is logged and the input is returned unless the
        /// save had already completed.
        /// </summary>
        public string RefreshGuidsInHyperlinks(string SourceRtfText, string NewEnginePostfix, NFRepository NewRepository, Dictionary<Guid, Guid> OldNewGuidMap)
        {
            string ResultText = SourceRtfText;

            if (string.IsNullOrWhiteSpace(SourceRtfText) || !SourceRtfText.StartsWith(@"{\rtf", StringComparison.InvariantCultureIgnoreCase))
            {
                return "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}";
            }

            try
            {
                using (ServerTextControl MyRTFEditor = new ServerTextControl())
                {
                    MyRTFEditor.Create();
                    MyRTFEditor.Load(SourceRtfText, StringStreamType.RTFFormat);

                    bool ContentHasChanged = false;

                    foreach (var _item in MyRTFEditor.HypertextLinks)
                    {
                        if (_item is HypertextLink)
                        {
                            HypertextLink Temp = _item as HypertextLink;
                            if (Temp.Target.StartsWith("elvobex://"))
                            {
                                Temp.Target = NFHyperlinkTools.RefreshGuidsInHyperlink(Temp.Target, NewEnginePostfix, NewRepository, OldNewGuidMap);
                                // Marked as changed for every matching link, even when the
                                // rewritten target equals the old one, so any document containing
                                // such a link is re-saved.
                                ContentHasChanged = true;
                            }

                        }
                    }

                    if (ContentHasChanged)
                    {
                        MyRTFEditor.Save(out ResultText, StringStreamType.RTFFormat, _InternalSaveSettings);
                    }

                }
            }
            catch (Exception LocalException)
            {
                NFDebugTools.WriteExceptionToFile(LocalException, "NFRichTextManager_RefreshGuidsInHyperlinks.txt");
            }
            return ResultText;
        }

        #endregion Services

        #region methods - EventSubscriptions

        /// <summary>
        /// Empty, as is UnsubscribeFromEvents: this manager handles no events, yet the constructor
        /// and Dispose still call the pair.
        /// </summary>
        public override void SubscribeToEvents()
        {
        }

        public override void UnsubscribeFromEvents()
        {
        }

        #endregion methods - EventSubscriptions

        #region methods - misceallaneous

        public override string ToString()
        {
            return base.ToString();
        }

        #endregion methods - misceallaneous
    }
}

/*
 * Wraps a TX Text Control editor for the text editor service. Most methods pass a setting,
 * position or piece of text straight to the visible control. CreateUpdateNotes numbers footnote,
 * left-column and endnote hyperlinks and rebuilds the frames that show their text. Note links
 * carry five "~~"-separated fields in their target: a kind tag, an item type, their own guid, a
 * linked guid and the note text. RefreshAnnotationText copies the editor content back into the
 * view model's annotation, and in document mode it first calls CreateUpdateNotes in refresh mode.
 * The find methods highlight text and set _FindSelectionActive, which stops RefreshAnnotationText
 * from writing back while the flag is set.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Shell;
using TXTextControl;
using TXTextControl.DocumentServer;
using Elvobex.Common;
using Elvobex.Tools;
using Microsoft.Win32;
using Elvobex.Presentation.WPF.Infrastructure;
using WinForms = System.Windows.Forms;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// Interaction logic for NFTextEditorViewUserControl.xaml
    /// </summary>
    public partial class NFTextEditorViewUserControl : UserControl
    {
        #region Public functions
        #region ITextEditorService functions
        /// <summary>
        /// Runs up to four passes over the note links. First it numbers them, which is skipped when
        /// Refresh is true. Then it removes the old FN and EN frames, collects each link's fields
        /// into maps keyed by link ID, and builds one footnote frame per page plus one endnote
        /// frame on the last page. ContentModified is only ever set to true, never reset, so
        /// callers start it at false. WithGui picks the visible or the non-GUI control, and
        /// ForceUpdate renumbers links that already have an ID.
        /// </summary>
        public void CreateUpdateNotes(bool ForceUpdate, ref bool ContentModified, bool WithGui = true, bool Refresh = false)
        {
            TXTextControl.WPF.TextControl actEditor = WithGui ? TxTextControl : TxTextControlNonGui;

            // With no hyperlinks the method returns before the removal step, so any existing note
            // frames stay untouched.
            if (actEditor.HypertextLinks.Count == 0) { return; }

            // Multiplier applied to the section's page size and margins when frames are
            // positioned. A left margin of 100 gives a left offset of 100 * 15 - 55 = 1445.
            const int FnBlank = 15;
            bool HypertextLinkChanged = false;
            // Counts, for each prefix number found in a footnote's text, how many footnotes so far
            // carry that number. The count becomes the footnote's visible text.
            var NumberTargetMap = new Dictionary<int, int>();
            // Footnotes and left-column notes take IDs 1, 2, 3 and so on, while endnotes start at
            // 1000001. This keeps the two kinds apart in the ID-keyed maps below as long as there
            // are fewer than a million footnotes.
            int FnID = 1, EnID = 1000001;

            if (!Refresh)
            {
                foreach (var fld in actEditor.HypertextLinks)
                {
                    if (fld is HypertextLink)
                    {
                        var hyperTxt = fld as HypertextLink;
                        // Only targets with exactly five "~~"-separated fields are treated as note
                        // links; any other hyperlink is left alone.
                        var parms = hyperTxt.Target.Split(new[] { "~~" }, StringSplitOptions.None);
                        if (parms.Length == 5)
                        {
                            if (parms[0].StartsWith("[FN]", StringComparison.InvariantCulture)
                                || parms[0].StartsWith("[LL]", StringComparison.InvariantCulture)) //Footnote or Leftcolumn
                            {
                                // A link with ID 0 has not been numbered yet. ForceUpdate
                                // renumbers every note link in collection order.
                                if (hyperTxt.ID == 0 | ForceUpdate)
                                {
                                    ContentModified = true;
                                    HypertextLinkChanged = true;
                                    // Makes the marker fixed and non-deletable before it receives
                                    // its number.
                                    hyperTxt.DoubledInputPosition = true;
                                    hyperTxt.Deleteable = false;
                                    hyperTxt.Editable = false;
                                    hyperTxt.ShowActivated = true;
                                    // By default the visible text is the running ID, so the third
                                    // numbered footnote shows 3.
                                    hyperTxt.ID = FnID;
                                    hyperTxt.Text = FnID.ToString(CultureInfo.InvariantCulture);
                                    // A note text of the form "||n||rest" overrides the visible
                                    // text. For "||7||Some note" the first footnote carrying 7
                                    // shows 1 and the second shows 2. A non-integer between the
                                    // pairs shows "?". A missing second pair, or an empty prefix
                                    // "||||", keeps the running ID.
                                    var index = parms[4].IndexOf("||",
                                        StringComparison.InvariantCultureIgnoreCase);
                                    if (index >= 0)
                                    {
                                        var index2 = parms[4].IndexOf("||",
                                            index + 2, StringComparison.InvariantCultureIgnoreCase);
                                        if (index2 > index + 2)
                                        {
                                            var number = 0;
                                            if (int.TryParse(parms[4].Substring(index + 2,
                                                index2 - index - 2), out number))
                                            {
                                                if (!NumberTargetMap.ContainsKey(number))
                                                {
                                                    NumberTargetMap.Add(number, 0);
                                                }
                                                NumberTargetMap[number]++;
                                                hyperTxt.Text = $"{NumberTargetMap[number]}";
                                            }
                                            else
                                            {
                                                hyperTxt.Text = "?";
                                            }
                                        }
                                    }
                                    // Only markers that were just numbered are reformatted with
                                    // Baseline 100 and FontSize 150; markers skipped by the ID
                                    // check keep their current formatting.
                                    actEditor.Select(hyperTxt.Start - 1, hyperTxt.Length);
                                    actEditor.Selection.Baseline = 100;
                                    actEditor.Selection.FontSize = 150;
                                    FnID++;
                                }
                            }
                            else if (parms[0].StartsWith("[EN]", StringComparison.InvariantCulture)) //Endnote
                            {
                                if (hyperTxt.ID == 0 | ForceUpdate)
                                {
                                    ContentModified = true;
                                    HypertextLinkChanged = true;
                                    hyperTxt.DoubledInputPosition = true;
                                    hyperTxt.Deleteable = false;
                                    hyperTxt.Editable = false;
                                    hyperTxt.ShowActivated = true;
                                    hyperTxt.ID = EnID;
                                    // The endnote's position, EnID - 1000000, is passed to
                                    // NFMiscTools.ConvertArabicToRomanNumber and the result is
                                    // lower-cased. ID 1000003 passes 3.
                                    hyperTxt.Text = NFMiscTools.ConvertArabicToRomanNumber(EnID - 1000000).ToLower();
                                    actEditor.Select(hyperTxt.Start - 1, hyperTxt.Length);
                                    actEditor.Selection.Baseline = 100;
                                    actEditor.Selection.FontSize = 150;
                                    EnID++;
                                }
                            }
                        }
                    }
                }
            }

            // When nothing was renumbered and this is not a refresh, the existing frames are left
            // as they are.
            if (!HypertextLinkChanged && Refresh == false) { return; }

            // Removes every frame named FN or EN, the names this method gives its own frames, so
            // each run replaces frames instead of adding more. After each removal the enumerator
            // is reset and the scan restarts from the first frame, because the collection has
            // changed.
            var nextfield = actEditor.TextFrames.GetEnumerator();
            if (actEditor.TextFrames.Count > 0)
            {
                while (nextfield.MoveNext())
                {
                    var curfield = (TextFrame)nextfield.Current;
                    if (curfield.Name == "FN")
                    {
                        actEditor.TextFrames.Remove(curfield);
                        nextfield.Reset();
                        ContentModified = true;
                    }
                    else if (curfield.Name == "EN")
                    {
                        actEditor.TextFrames.Remove(curfield);
                        nextfield.Reset();
                        ContentModified = true;
                    }
                }
            }

            //Collect footnote details
            var FNTargetLinkMap = new Dictionary<int, string>();
            // All maps are keyed by link ID. Except for the note text map, each keeps the first
            // link seen for an ID, which is the one on the earliest page. Links that share an ID,
            // such as several with ID 0 in refresh mode, collapse into one entry.
            var FNTargetTypeMap = new Dictionary<int, Elvobex.Common.NFListItemType>();
            var FNTargetGuidMap = new Dictionary<int, Guid>();
            // The linked guid (field 4) names another note's own guid (field 3). It is resolved
            // against FNTargetGuidMap when icon notes are built.
            var NoteLinkedGuidMap = new Dictionary<int, Guid>();
            // Page number of each note link, used as the page given in cross-reference text.
            var FNTargetPageMap = new Dictionary<int, int>();
            var FNTargetTextMap = new Dictionary<int, string>();
            var FNTargetRtfMap = new Dictionary<int, string>();
            // Set as soon as any footnote's text contains "||". From then on every footnote's
            // target is rewritten with a "||text||" prefix.
            var NotePrefixUsed = false;

            // A link is collected only while the page that GetPageOfField reports for it is being
            // scanned. Links that match no page are never collected and are skipped by every later
            // step.
            foreach (var pg in actEditor.GetPages())
            {
                var curpage = pg as TXTextControl.Page;

                foreach (var fld in actEditor.HypertextLinks)
                {
                    if (fld is HypertextLink)
                    {
                        var hyperTxt = fld as HypertextLink;
                        var parms = hyperTxt.Target.Split(new[] { "~~" }, StringSplitOptions.None);

                        if (parms.Length == 5 && GetPageOfField(hyperTxt, WithGui) == curpage.Number)
                        {
                            if (!FNTargetLinkMap.ContainsKey(hyperTxt.ID)) { FNTargetLinkMap.Add(hyperTxt.ID, parms[0]); }
                            if (!FNTargetTypeMap.ContainsKey(hyperTxt.ID))
                            {
                                var enumval = 0;
                                // An item type that does not parse falls back to Standard, which adds
                                // no cross-reference text.
                                if (int.TryParse(parms[1], out enumval)) { FNTargetTypeMap.Add(hyperTxt.ID, (Elvobex.Common.NFListItemType)enumval); }
                                else { FNTargetTypeMap.Add(hyperTxt.ID, Elvobex.Common.NFListItemType.Standard); }
                            }
                            if (!FNTargetGuidMap.ContainsKey(hyperTxt.ID))
                            {
                                var guidval = Guid.Empty;
                                Guid.TryParse(parms[2], out guidval);
                                FNTargetGuidMap.Add(hyperTxt.ID, guidval);
                            }
                            if (!NoteLinkedGuidMap.ContainsKey(hyperTxt.ID))
                            {
                                Guid guidval = Guid.Empty;
                                // Guid.Empty here means the note links to nothing, and the icon
                                // cases below test for it.
                                Guid.TryParse(parms[3], out guidval);
                                NoteLinkedGuidMap.Add(hyperTxt.ID, guidval);
                            }
                            if (!FNTargetPageMap.ContainsKey(hyperTxt.ID)) { FNTargetPageMap.Add(hyperTxt.ID, curpage.Number); }
                            if (!FNTargetTextMap.ContainsKey(hyperTxt.ID)) { FNTargetTextMap.Add(hyperTxt.ID, hyperTxt.Text); }

                            //Process text
                            if (!FNTargetRtfMap.ContainsKey(hyperTxt.ID)) { FNTargetRtfMap.Add(hyperTxt.ID, parms[4]); }
                            // For footnotes the stored text is overwritten for every link with
                            // this ID, so unlike the other maps the last link wins. A "||n||"
                            // prefix is stripped: "||7||Some note" is stored as "Some note".
                            // Endnote text is stored whole.
                            if (parms[0].StartsWith("[FN]", StringComparison.InvariantCulture)
                                || parms[0].StartsWith("[LL]", StringComparison.InvariantCulture)) //Footnote or Leftcolumn
                            {
                                bool PrefixFound = false;
                                var index = parms[4].IndexOf("||", StringComparison.InvariantCultureIgnoreCase);
                                if (index >= 0)
                                {
                                    // Any "||", even one without a valid closing pair, switches on
                                    // the prefix format for all footnotes.
                                    NotePrefixUsed = true;
                                    var index2 = parms[4].IndexOf("||",
                                        index + 2, StringComparison.InvariantCultureIgnoreCase);
                                    if (index2 > index + 2)
                                    {
                                        FNTargetRtfMap[hyperTxt.ID] = parms[4].Substring(index2 + 2);
                                        PrefixFound = true;
                                    }
                                }
                                if (PrefixFound == false) { FNTargetRtfMap[hyperTxt.ID] = parms[4]; }
                            }
                        }
                    }
                }
            }

            //Add new Footnote pages and footnotes
            foreach (var pg in actEditor.GetPages())
            {
                var curpage = pg as TXTextControl.Page;

                // Each page gets its own temporary server control in which that page's notes are
                // assembled before being copied into a frame.
                using (ServerTextControl tx = new ServerTextControl())
                {
                    tx.Create();
                    // Notes are set in 7 pt Arial regardless of the document's font.
                    tx.Font = new System.Drawing.Font("Arial", 7F);
                    bool Empty = true;

                    foreach (var fld in actEditor.HypertextLinks)
                    {
                        if (fld is HypertextLink)
                        {
                            var CurField = fld as HypertextLink;
                            if (FNTargetLinkMap.ContainsKey(CurField.ID))
                            {
                                if (FNTargetLinkMap[CurField.ID].StartsWith("[FN]", StringComparison.InvariantCulture)
                                    || FNTargetLinkMap[CurField.ID].StartsWith("[LL]", StringComparison.InvariantCulture)) //Footnote or Leftcolumn
                                {
                                    if (GetPageOfField(CurField, WithGui) == curpage.Number)
                                    {
                                        // Notes on one page are separated by line breaks, with
                                        // none before the first note.
                                        if (!Empty) { tx.Selection.Text = "\r\n"; }
                                        Empty = false;
                                        var selstart = tx.Selection.Start;
                                        var fntext = FNTargetRtfMap[CurField.ID];
                                        // Icon items have their text wrapped in a resource format
                                        // string, together with the visible text and page of the
                                        // note whose own guid equals this note's linked guid.
                                        switch (FNTargetTypeMap[CurField.ID])
                                        {
                                            case Elvobex.Common.NFListItemType.IconDescList:
                                                //Determine linked Icon guid
                                                if (NoteLinkedGuidMap[CurField.ID] != Guid.Empty)
                                                {
                                                    // FirstOrDefault returns the default pair (key 0,
                                                    // Guid.Empty) when nothing matches. Because the
                                                    // searched guid is not empty, a real match can never
                                                    // equal that default, so the comparison detects a
                                                    // miss.
                                                    var IconEntryLink = FNTargetGuidMap.FirstOrDefault(n => n.Value == NoteLinkedGuidMap[CurField.ID]);
                                                    if (!IconEntryLink.Equals(default(KeyValuePair<int, Guid>)))
                                                    {
                                                        // The format string receives the note text, the
                                                        // linked marker's visible text and that marker's
                                                        // page number as its three arguments.
                                                        fntext = string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000076, fntext, FNTargetTextMap[IconEntryLink.Key], FNTargetPageMap[IconEntryLink.Key]);
                                                    }
                                                }
                                                break;
                                            case Elvobex.Common.NFListItemType.IconEmergency:
                                                if (NoteLinkedGuidMap[CurField.ID] != Guid.Empty)
                                                {
                                                    var IconEntryLink = FNTargetGuidMap.FirstOrDefault(n => n.Value == NoteLinkedGuidMap[CurField.ID]);
                                                    if (!IconEntryLink.Equals(default(KeyValuePair<int, Guid>)))
                                                    {
                                                        fntext = string.Format(Elvobex.Tools.Strings._E7CB88F4_53D8_446A_8DEE_000000000077, fntext, FNTargetTextMap[IconEntryLink.Key], FNTargetPageMap[IconEntryLink.Key]);
                                                    }
                                                }
                                                break;
                                            case Elvobex.Common.NFListItemType.Standard:
                                                break;
                                            default:
                                                break;
                                        }
                                        string nfnotetext;
                                        // In prefix mode the prefix is rebuilt from the marker's
                                        // current visible text. "||7||Some note" on a marker
                                        // showing 1 becomes "||1||Some note".
                                        if (NotePrefixUsed)
                                        {
                                            nfnotetext = string.Format("||{0}||{1}", FNTargetTextMap[CurField.ID], fntext);
                                        }
                                        else
                                        {
                                            nfnotetext = fntext;
                                        }
                                        // Writes the five fields back into the link target in the
                                        // same "~~" layout that was parsed, with field 5 now
                                        // holding the rebuilt text.
                                        CurField.Target = $"{FNTargetLinkMap[CurField.ID]}~~{(int)FNTargetTypeMap[CurField.ID]}~~{FNTargetGuidMap[CurField.ID]}~~{NoteLinkedGuidMap[CurField.ID]}~~{nfnotetext}";
                                        ContentModified = true;
                                        // The placeholder QQQXXX in the note text is turned back
                                        // into a double quote before the text is loaded.
                                        var fnrtf = nfnotetext.Replace("QQQXXX", "\"");
                                        // Loads the note as plain text, then returns to where this
                                        // note began and inserts the marker's visible text and two
                                        // spaces in front of it.
                                        tx.Selection.Load(fnrtf, StringStreamType.PlainText);
                                        tx.Selection.Start = selstart;
                                        tx.Selection.Text = $"{CurField.Text}  ";
                                        tx.Selection.Start = -1;
                                    }
                                }
                            }
                        }
                    }

                    // A page without footnotes gets no frame.
                    if (!Empty)
                    {
                        //Create frame at end of the page with footnotes

                        tx.Selection.Start = 0;
                        // A blank paragraph is inserted at the very start and given a 5000 right
                        // indent and a top line, so the separator sits on an empty line above the
                        // first note.
                        tx.Selection.Text = "\r\n";
                        tx.Selection.Start = 0;
                        tx.Selection.ParagraphFormat.RightIndent = 5000;
                        tx.Selection.ParagraphFormat.Frame = TXTextControl.Frame.TopLine; //Separator line above the notes

                        var fnheight = 0; //Calculate footnote frame height
                        // The frame is exactly as tall as the rendered lines plus 200. Three lines
                        // of 180 each give 740.
                        foreach (var ln in tx.Lines) { fnheight += (ln as TXTextControl.Line).TextBounds.Height; }
                        fnheight += 200; //2mm Space for border

                        // The width matches the page's text area.
                        TXTextControl.TextFrame fn = new TXTextControl.TextFrame(new System.Drawing.Size(curpage.TextBounds.Width, fnheight));
                        fn.Sizeable = false;
                        fn.Moveable = false;
                        fn.BorderWidth = 0;
                        // The name FN is what the removal step looks for on the next run.
                        fn.Name = "FN";
                        fn.InternalMargins = new int[4] { 0, 0, 0, 0 };

                        TextFrame fnframe = fn;
                        // The top places the frame 58 units above the scaled bottom margin. For a
                        // page height of 1169, a bottom margin of 100 and a 740-high frame: 1169 *
                        // 15 - 100 * 15 - 58 - 740 = 15237.
                        int newleft = (int)(((actEditor.Sections[curpage.Section].Format.PageMargins.Left) * FnBlank) - 55d);
                        //Page height - Marginbottom - spacing - footnote frame height = Y-Position
                        int newtop = (int)actEditor.Sections[curpage.Section].Format.PageSize.Height * FnBlank
                                    - (int)actEditor.Sections[curpage.Section].Format.PageMargins.Bottom * FnBlank - 58
                                    - fnframe.Size.Height;

                        // The frame is added on the page it belongs to. It is then filled by
                        // saving the assembled text in the internal format and loading it into the
                        // frame, which keeps the 7 pt font, separator and indent.
                        actEditor.TextFrames.Add(fnframe, curpage.Number, new System.Drawing.Point(newleft, newtop), TextFrameInsertionMode.DisplaceCompleteLines);
                        byte[] TextFrameRtf;
                        tx.Save(out TextFrameRtf, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                        fnframe.Selection.Load(TextFrameRtf, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                        ContentModified = true;
                    }
                }
            }

            //Add new Endnote at end of document
            using (ServerTextControl en = new ServerTextControl())
            {
                // Endnotes from every page are gathered in hyperlink collection order into one
                // control for a single frame.
                en.Create();
                en.Font = new System.Drawing.Font("Arial", 7F);
                bool Empty = true;

                foreach (var fld in actEditor.HypertextLinks)
                {
                    if (fld is HypertextLink)
                    {
                        var CurField = fld as HypertextLink;
                        if (FNTargetLinkMap.ContainsKey(CurField.ID))
                        {
                            if (FNTargetLinkMap[CurField.ID].StartsWith("[EN]", StringComparison.InvariantCulture)) //Endnote
                            {
                                if (!Empty) { en.Selection.Text = "\r\n"; }
                                Empty = false;
                                var selstart = en.Selection.Start;
                                // Endnote text is loaded as stored. It gets none of the prefix
                                // rewriting or QQQXXX replacement that footnotes get, and its link
                                // target is not rewritten.
                                en.Selection.Load(FNTargetRtfMap[CurField.ID], TXTextControl.StringStreamType.PlainText);
                                en.Selection.Start = selstart;
                                en.Selection.Text = $"{CurField.Text}  ";
                                en.Selection.Start = -1;
                            }
                        }
                    }
                }

                if (!Empty)
                {
                    //Create frame at end of the document with endnotes
                    //Calculate height and Y-Page coordinates

                    en.Selection.Start = 0;
                    en.Selection.Text = "\r\n";
                    en.Selection.Start = 0;
                    en.Selection.ParagraphFormat.RightIndent = 5000;
                    en.Selection.ParagraphFormat.Frame = TXTextControl.Frame.TopLine; //Separator line above the notes

                    var enheight = 0; //Calculate endnote frame height
                    foreach (var ln in en.Lines) { enheight += (ln as TXTextControl.Line).TextBounds.Height; }
                    enheight += 200; //2mm Space for border

                    // Each collection is indexed with its own count, which picks the last page and
                    // last line of the document.
                    var lastpage = actEditor.GetPages()[actEditor.Pages];
                    var lastparagraph = actEditor.Paragraphs[actEditor.Paragraphs.Count];
                    var lastline = actEditor.Lines[actEditor.Lines.Count];

                    TXTextControl.TextFrame en1 = new TXTextControl.TextFrame(new System.Drawing.Size(lastpage.TextBounds.Width, enheight));
                    en1.Sizeable = false;
                    en1.Moveable = false;
                    en1.BorderWidth = 0;
                    // Named EN so the removal step can find it on the next run.
                    en1.Name = "EN";
                    en1.InternalMargins = new int[4] { 0, 0, 0, 0 };

                    TextFrame EnFrame = en1;
                    // The left edge uses the same formula as for footnotes. For the top, a top
                    // margin of 100, a last line bottom of 9000 and a last page text top of 1500
                    // give 100 * 15 + 9000 - 1500 + 283 = 9283.
                    int newleft = (int)(((actEditor.Sections[lastpage.Section].Format.PageMargins.Left) * FnBlank) - 55d);
                    //Last Y-Position + Last Line Height = Last Line Y-Position
                    //Last Line Y-Position + Gap to Section Space = Next Page Border
                    //Next Page Border - top margin + 283 Twips = textframe y-position
                    int newtop = (int)((actEditor.Sections[lastpage.Section].Format.PageMargins.Top * FnBlank + lastline.TextBounds.Bottom) - lastpage.TextBounds.Top + 283);
                    // Added to the last page, the same page that supplied the width and margins.
                    actEditor.TextFrames.Add(EnFrame, actEditor.GetPages()[actEditor.Pages].Number, new System.Drawing.Point(newleft, newtop), TextFrameInsertionMode.DisplaceCompleteLines);
                    byte[] TextFrameRtf;
                    en.Save(out TextFrameRtf, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                    en1.Selection.Load(TextFrameRtf, TXTextControl.BinaryStreamType.InternalUnicodeFormat);
                    ContentModified = true;
                }
            }
        }

        /// <summary>
        /// Read-only mode still allows selecting text, and a light yellow page background marks the
        /// mode.
        /// </summary>
        public void SetTextEditorReadOnly(bool ReadOnly)
        {
            TxTextControl.EditMode = ReadOnly ? EditMode.ReadAndSelect : EditMode.Edit;
            TxTextControl.DisplayColors.PageBackColor = ReadOnly ? System.Windows.Media.Colors.LightYellow : System.Windows.Media.Colors.White;
        }

        public void SetEnableSpellChecking(bool Enable)
        {
            TxTextControl.IsSpellCheckingEnabled = Enable;
        }

        public void SetEnableHyphenation(bool Enable)
        {
            TxTextControl.IsHyphenationEnabled = Enable;
        }

        public void ClearSelectionsInTextEditor()
        {
        }

        /// <summary>
        /// Copies the editor's content into the view model's annotation when it differs, marks the
        /// annotation modified and raises ContentChanged.
        /// </summary>
        public void RefreshAnnotationText()
        {
            if (TxTextControl.IsLoaded == false || _Loaded == false) { return; } //Nothing to refresh
            // While _FindSelectionActive is true, all write-back is blocked, including the reset
            // of ParentView.TextChanged.
            if (_FindSelectionActive) { return; }

            // Only an editable editor with an annotation loaded writes back; in read-only mode
            // nothing is stored.
            if (ParentView.ViewModel.Annotation != null && TxTextControl.EditMode == EditMode.Edit)
            {
                var newcontent = GetRtfContentFromTextEditor(true);
                // Skips the update when the content is identical, or when
                // GetRtfContentFromTextEditor returned its error marker string.
                if (!newcontent.Equals(ParentView.ViewModel.Annotation.ContentText, StringComparison.InvariantCulture) && !newcontent.Equals("~~~ERROR$$$~~~", StringComparison.InvariantCultureIgnoreCase))
                {
                    //Check, if there are changes in the text besides richtext changes
                    var AnnotationText = ViewModel.RichTextManager.ConvertTextFormatAsText(ParentView.ViewModel.Annotation.ContentTextMimeFormat, "text/plain", ParentView.ViewModel.Annotation.ContentText, null, true);
                    var TxTextControlText = ViewModel.RichTextManager.ConvertTextFormatAsText("application/nfrtf", "text/plain", newcontent, null, true);
                    var IsAnnotationEmpty = string.IsNullOrWhiteSpace(AnnotationText);
                    var IsTxTextControlEmpty = string.IsNullOrWhiteSpace(TxTextControlText);
                    // The update is skipped only when there is no picture and both plain texts are
                    // equal and blank. Any other difference is stored, including formatting-only
                    // changes when either text is non-blank.
                    if (newcontent.Contains(@"\pict\") || !AnnotationText.Equals(TxTextControlText) || !IsAnnotationEmpty || !IsTxTextControlEmpty)
                    {
                        //Text changed -> update annotation
                        if (ViewModel.DocumentMode == true)
                        {
                            //If in export or presentation mode, replace footnotes before storing
                            bool ContentModified = false;
                            // Refresh mode keeps the existing numbers and only rebuilds the FN and
                            // EN frames on the visible control. If that changed anything, the
                            // content is read again so the stored text includes the rebuilt
                            // frames.
                            CreateUpdateNotes(false, ref ContentModified, true, true);
                            if (ContentModified) newcontent = GetRtfContentFromTextEditor(true);
                        }

                        ParentView.ViewModel.Annotation.ContentText = newcontent;
                        // Only an Unchanged entity becomes Modified; any other state is kept.
                        if (ParentView.ViewModel.Annotation.State == NFEntityState.Unchanged) ParentView.ViewModel.Annotation.State = NFEntityState.Modified;
                        ContentChanged();
                    }
                }

                // Cleared after every comparison in edit mode, whether or not content was stored.
                ParentView.TextChanged = false;
            }
        }

        /// <summary>
        /// Highlights every case-insensitive match of Word found through NFWildcardRegex in dark
        /// blue with white text, then scrolls to the first match.
        /// </summary>
        public void FindAndSelectWordInTextEditor(string Word)
        {
            if (Word.Length == 0) return;

            bool First = true;
            var FirstIndex = -1;
            // Carriage returns are removed before matching, so each line break counts as one
            // character and the match indices are used directly as selection positions.
            foreach (Match SearchMatch in NFWildcardRegex.Matches(TxTextControl.Text.Replace("\r", ""), Word, RegexOptions.IgnoreCase | RegexOptions.Multiline))
            {
                if (First) FirstIndex = SearchMatch.Index;
                TxTextControl.Selection = new TXTextControl.Selection(SearchMatch.Index, SearchMatch.Length);
                TxTextControl.Selection.TextBackColor = System.Drawing.Color.DarkBlue;
                TxTextControl.Selection.ForeColor = System.Drawing.Color.White;
                First = false;
            }
            // The view scrolls and the find flag is set only when something matched. The flag then
            // stops RefreshAnnotationText from writing back.
            if (FirstIndex >= 0)
            {
                ScrollToTextPosition(FirstIndex);
                _FindSelectionActive = true;
            }

            ParentView.TextChanged = false;
        }

        public void FindAndSelectNoteInTextEditor(Guid NoteGuid)
        {
            //Search for Footnote
            var searchtypes = new List<Elvobex.Common.NFDomainObjectType>();
            // The same type and guid lists are passed to every ParseHyperlink call, and only their
            // last entries are compared.
            var searchguids = new List<Guid>();
            var searchhref = "";
            var searchprotocol = "";
            var searchopcode = "";

            foreach (var fld in TxTextControl.HypertextLinks)
            {
                if (fld is HypertextLink)
                {
                    var hyperTxt = fld as HypertextLink;
                    if (hyperTxt.Target.StartsWith("elvobex://")
                        && Elvobex.Common.NFHyperlinkTools.ParseHyperlink(hyperTxt.Target, searchtypes, searchguids, ref searchhref, ref searchprotocol, ref searchopcode)
                        && searchtypes.Any() && searchtypes.Last() == Elvobex.Common.NFDomainObjectType.Annotation && searchguids.Last() == NoteGuid)
                    {
                        // Uses the same Start - 1 offset that CreateUpdateNotes uses for note
                        // markers.
                        TxTextControl.Selection = new TXTextControl.Selection(hyperTxt.Start - 1, hyperTxt.Length);
                        TxTextControl.Selection.TextBackColor = System.Drawing.Color.DarkBlue;
                        TxTextControl.Selection.ForeColor = System.Drawing.Color.White;
                        ScrollToTextPosition(hyperTxt.Start - 1);
                        _FindSelectionActive = true;
                        break;
                    }
                }
            }

            // TextChanged is cleared even when no link matched.
            ParentView.TextChanged = false;
        }

        public void SetZoomFactor(int ZoomFactor)
        {
            TxTextControl.ZoomFactor = ZoomFactor;
        }

        public void SetDocumentMode(bool DocumentMode)
        {
            TxTextControl.ViewMode = DocumentMode ? TXTextControl.ViewMode.Normal : TXTextControl.ViewMode.Draft;
        }

        /// <summary>
        /// Inserts Text at Position, or at the end when Position is negative, loading it in the
        /// format named by MimeType.
        /// </summary>
        public void InsertText(string Text, string MimeType, int Position = -1)
        {
            // A blank document is emptied first, so whitespace-only content does not come before
            // the inserted text.
            if (string.IsNullOrWhiteSpace(TxTextControl.Text))
            {
                TxTextControl.Text = TxTextControl.Text.Trim();
            }
            else if (Position < 0)
            {
                // When appending, trailing line breaks and tabs are stripped so the new text
                // follows the last visible character. Inserting at a position leaves the existing
                // text untouched.
                TxTextControl.Text = TxTextControl.Text.TrimEnd(new[] { '\r', '\n', '\t' });
            }
            if (Position < 0) { TxTextControl.Selection.Start = TxTextControl.Text.Length; }
            else { TxTextControl.Selection.Start = Position; }

            switch (MimeType)
            {
                case "text/plain":
                    {
                        TxTextControl.Selection.Load(Text, StringStreamType.PlainText);
                        break;
                    }
                // The nfrtf type is loaded as ordinary RTF.
                case "application/nfrtf":
                case "application/rtf":
                    {
                        TxTextControl.Selection.Load(Text, StringStreamType.RichTextFormat);
                        break;
                    }
                case "text/html":
                    {
                        TxTextControl.Selection.Load(Text, StringStreamType.HTMLFormat);
                        break;
                    }
                // Unknown types fall back to plain text.
                default:
                    {
                        TxTextControl.Selection.Load(Text, StringStreamType.PlainText);
                        break;
                    }
            }
        }

        public void InsertHyperlink(string Text, string Hyperlink)
        {
            // Unlike note markers, inserted links stay editable.
            var Link = new HypertextLink(Text, Hyperlink) { Editable = true, DoubledInputPosition = true };
            TxTextControl.HypertextLinks.Add(Link);
        }

        public int GetInputPosition()
        {
            return TxTextControl.InputPosition.TextPosition;
        }

        public void SetInputPosition(int Position)
        {
            TxTextControl.InputPosition = new TXTextControl.InputPosition(Position);
        }

        public Tuple<double, double> GetScrollPosition()
        {
            // Any exception while reading the scroll location yields (0, 0).
            try
            {
                return new Tuple<double, double>(TxTextControl.ScrollLocation.X, TxTextControl.ScrollLocation.Y);
            }
            catch
            {
                return new Tuple<double, double>(0, 0);
            }
        }

        public void SetScrollPosition(Tuple<double, double> Value)
        {
            TxTextControl.ScrollLocation = new System.Windows.Point(Value.Item1, Value.Item2);
        }
        #endregion ITextEditorService functions

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion Public functions
    }
}

/*
 * Ribbon command handlers for a text editor user control built on the TX Text Control library.
 * Executed handlers act on TxTextControl: headers and footers, pictures, hyperlinks, bookmarks,
 * breaks, section layout, proofing, styles, symbols and tables. Can-execute handlers set
 * CanExecute from the item at the current input position, which the library returns from GetItem()
 * with no argument. Several handlers set _FileHandler.DocumentDirty after a change or after a
 * dialog returns OK, so the rest of the class sees the document as modified. Errors are either
 * shown in a MessageBox titled with ProductName or swallowed by an empty catch.
 */
namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    using System;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Elvobex.Tools;
    using TXTextControl;
    using TXSpell;
    using ZetaLongPaths;
    using Elvobex.Presentation.WPF.Module.Attachment;
    using Image = TXTextControl.Image;

    using DialogResult = TXTextControl.WPF.DialogResult;
    using Table = TXTextControl.Table;
    using HorizontalAlignment = TXTextControl.HorizontalAlignment;
    using VerticalAlignment = TXTextControl.VerticalAlignment;

    public partial class NFTextEditorViewUserControl
    {
        #region Insert

        /// <summary>
        /// The command parameter is unboxed straight to HeaderFooterType, so a parameter of another
        /// type throws InvalidCastException, and a null one throws NullReferenceException, before
        /// InsertPageNumber runs.
        /// </summary>
        private void InsertPageNumberHandler(object sender, ExecutedRoutedEventArgs e)
        {
            HeaderFooterType type = (HeaderFooterType)e.Parameter;

            InsertPageNumber(type);
        }

        private void DeletePageNumbersHandler(object sender, ExecutedRoutedEventArgs e)
        {
            RemovePageNumbers();
        }

        /// <summary>
        /// Makes sure the current section has a header or footer of the given type, creating an
        /// empty one only when GetItem returns null, and then activates it so the caret moves into
        /// it. Any exception from the section or header/footer calls is swallowed, so on failure
        /// nothing happens and the caret stays where it was.
        /// </summary>
        private void GoToHF(HeaderFooterType hfType)
        {
            try
            {
                // Adding only when it is missing keeps the content of an existing header or
                // footer.
                if (TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem(hfType) == null)
                    TxTextControl.Sections.GetItem().HeadersAndFooters.Add(hfType);

                TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem(hfType).Activate();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Only Header and Footer are accepted; any other value throws before the try block, so the
        /// caller gets the exception rather than a message box. The first-page variant is preferred
        /// only when the caret is on the section's start page and that variant exists. Example: a
        /// section starting on page 3 with a FirstPageHeader, caret on page 3, activates
        /// FirstPageHeader; the caret on page 4 goes through GoToHF(Header), which may create the
        /// plain header.
        /// </summary>
        private void EditHF(HeaderFooterType hfType)
        {
            if (hfType != HeaderFooterType.Header && hfType != HeaderFooterType.Footer)
                throw new Exception("Use only TXTextControl.HeaderFooterType.Header or TXTextControl.HeaderFooterType.Footer.");

            // Maps Header to FirstPageHeader and Footer to FirstPageFooter; this is the variant
            // checked for the section's start page.
            HeaderFooterType pType = (hfType == HeaderFooterType.Header) ? HeaderFooterType.FirstPageHeader : HeaderFooterType.FirstPageFooter;

            try
            {
                if (TxTextControl.Sections.GetItem().Start == TxTextControl.InputPosition.Page && TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem(pType) != null)
                    TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem(pType).Activate();
                else
                    GoToHF(hfType);
            }
            catch (Exception ex)
            {
                // Here the failure is shown with the Asterisk icon, while the other handlers in
                // this file pass only the message and title.
                MessageBox.Show(ex.Message, ProductName, MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }

        /// <summary>
        /// Uses the same start-page rule as EditHF but removes instead of activating. Example:
        /// caret on the section's start page with a FirstPageFooter present removes only the
        /// first-page footer, and the plain footer stays. Exceptions, such as removing a type that
        /// is not there, are swallowed.
        /// </summary>
        private void RemoveHF(HeaderFooterType hfType)
        {
            if (hfType != HeaderFooterType.Header && hfType != HeaderFooterType.Footer)
                throw new Exception("Use only TXTextControl.HeaderFooterType.Header or TXTextControl.HeaderFooterType.Footer.");

            HeaderFooterType pType = (hfType == HeaderFooterType.Header) ? HeaderFooterType.FirstPageHeader : HeaderFooterType.FirstPageFooter;

            try
            {
                if (TxTextControl.Sections.GetItem().Start == TxTextControl.InputPosition.Page && TxTextControl.Sections.GetItem().HeadersAndFooters.GetItem(pType) != null)
                    TxTextControl.Sections.GetItem().HeadersAndFooters.Remove(pType);
                else
                    TxTextControl.Sections.GetItem().HeadersAndFooters.Remove(hfType);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Enables the command when the current section has either a plain or a first-page header.
        /// A null TxTextControl or an exception leaves CanExecute at its previous value.
        /// </summary>
        private void HeaderExists(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null) return;

            try
            {
                // With the null-conditional, a null Sections makes both comparisons null != null,
                // which is false, so CanExecute becomes false.
                e.CanExecute = (TxTextControl.Sections?.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Header) != null) ||
                    (TxTextControl.Sections?.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstPageHeader) != null);
            }
            catch
            {
            }
        }

        private void FooterExists(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null) return;

            try
            {
                e.CanExecute = (TxTextControl.Sections?.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.Footer) != null) ||
                    (TxTextControl.Sections?.GetItem().HeadersAndFooters.GetItem(HeaderFooterType.FirstPageFooter) != null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The image is kept as data inside the document (SaveAsData) with the export settings
        /// given here. It is inserted as a character that displaces complete lines, and -1 is
        /// passed as the position argument.
        /// </summary>
        private void InsertPictureHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Image img = new Image
            {
                ExportCompressionQuality = 60,
                ExportFilterIndex = 4,
                SaveMode = ImageSaveMode.SaveAsData
            };

            // The insertion point is derived from the character bounds at the selection start,
            // relative to the first character of its paragraph.
            int nInputPos = TxTextControl.Selection.Start;
            // These checks rule out an empty document and a caret at or past the last character,
            // where indexing TextChars would fail. Those cases fall through to the left-aligned
            // insertion below.
            if ((TxTextControl.TextChars.Count > 0) && (nInputPos < TxTextControl.TextChars.Count) && (TxTextControl.TextChars[nInputPos] != null) && (TxTextControl.Paragraphs.GetItem(nInputPos) != null))
            {
                System.Drawing.Rectangle texCharsBounds = TxTextControl.TextChars[nInputPos].Bounds;
                System.Drawing.Rectangle paraFirstChar = TxTextControl.TextChars[TxTextControl.Paragraphs.GetItem(nInputPos).Start].Bounds;

                // When the paragraph's Start equals nInputPos + 1, the paragraph's first character
                // is used as the reference. The offset then reduces to that character's width on
                // the x axis and 0 on the y axis.
                if (TxTextControl.Paragraphs.GetItem(nInputPos).Start == (nInputPos + 1))
                    texCharsBounds = paraFirstChar;

                // Example: paragraph start at (1000, 500) and the caret character at left 1800,
                // top 500, width 120 give the point (1800 - 1000 + 120, 0) = (920, 0), just after
                // the caret character.
                var imgInsertPositon = new System.Drawing.Point(texCharsBounds.Left - paraFirstChar.Left + texCharsBounds.Width, texCharsBounds.Top - paraFirstChar.Top);

                TxTextControl.Images.Add(img, imgInsertPositon, -1, ImageInsertionMode.AsCharacter | ImageInsertionMode.DisplaceCompleteLines);
            }
            else
            {
                TxTextControl.Images.Add(img, TXTextControl.HorizontalAlignment.Left, -1, ImageInsertionMode.AsCharacter | ImageInsertionMode.DisplaceCompleteLines);
            }
        }

        /// <summary>
        /// Opens the hyperlink dialog bound to this editor. Any exception it throws is shown in a
        /// message box.
        /// </summary>
        private void InsertHyperlinkHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var hyperlinkDlg = new Hyperlink {TextControlMain = TxTextControl};

            try
            {
                hyperlinkDlg.ShowDialog();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Asks for a bookmark name and adds a DocumentTarget with that name. Cancelling the input
        /// box returns with no change. The name is not checked here, so an empty or duplicate name
        /// goes straight to DocumentTargets.Add, and any exception from it is shown in the message
        /// box.
        /// </summary>
        private void InsertBookmarkHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TxTextControl.DocumentTargets.GetItem();

                string strTargetName = string.Empty;

                if (InputBox.ShowInputBox(Elvobex.Tools.Strings.NFTextEditorViewUserControl_InsertBookmarkHandler_Target_name_, ref strTargetName) == false)
                    return;

                var oTarget = new DocumentTarget(strTargetName);
                TxTextControl.DocumentTargets.Add(oTarget);

                _FileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Uses the same dialog as InsertHyperlinkHandler. The document is marked dirty only when
        /// ShowDialog returns true; false or null, as on cancel, leaves the flag alone.
        /// </summary>
        private void EditHyperlinkHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var hyperlinkDlg = new Hyperlink {TextControlMain = TxTextControl};

            try
            {
                if (hyperlinkDlg.ShowDialog() == true)
                    _FileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Enables hyperlink editing when the input position is in either a hypertext link or a
        /// document link.
        /// </summary>
        private void CanEditHyperlink(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null) return;

            try
            {
                e.CanExecute = (TxTextControl.HypertextLinks?.GetItem() != null) || (TxTextControl.DocumentLinks?.GetItem() != null);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Renames the bookmark at the input position. The input box starts with the current name,
        /// and cancelling leaves the name unchanged.
        /// </summary>
        private void EditBookmarkHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                DocumentTarget oTarget = TxTextControl.DocumentTargets.GetItem();

                // The assert fires only in debug builds; the null check that follows stops release
                // builds from dereferencing a missing target.
                Debug.Assert(oTarget != null, "CanEditBookmarkHandler should not allow a bookmark to be edited if it does not exist");
                if (oTarget == null)
                    return;

                string strTargetName = oTarget.TargetName;

                if (InputBox.ShowInputBox(Elvobex.Tools.Strings.NFTextEditorViewUserControl_InsertBookmarkHandler_Target_name_, ref strTargetName) == false)
                    return;

                oTarget.TargetName = strTargetName;

                _FileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Enables bookmark editing only when a DocumentTarget exists at the input position.
        /// </summary>
        private void CanEditBookmark(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null) return;

            try
            {
                e.CanExecute = (TxTextControl.DocumentTargets?.GetItem() != null);
            }
            catch
            {
            }
        }

        #endregion

        #region Page Layout Group

        #region Page Setup Group

        /// <summary>
        /// Inserts character 12, the same character the breaksPage gallery item uses. At the very
        /// end of the text a single one is inserted; anywhere else two are inserted.
        /// </summary>
        private void InsertBlankPageHandler(object sender, ExecutedRoutedEventArgs e)
        {
            if (TxTextControl.InputPosition.TextPosition == TxTextControl.TextChars.Count)
                TxTextControl.Selection.Text = ((char)12).ToString();
            else
                TxTextControl.Selection.Text = new string((char)12, 2);

            // Scrolls so that the view starts 1440 units above the new input location, with the
            // horizontal scroll set to the input X. Example: an input Y of 20000 gives a scroll Y
            // of 18560.
            TxTextControl.ScrollLocation = new Point(TxTextControl.InputPosition.Location.X,
                TxTextControl.InputPosition.Location.Y - 1440);
        }

        /// <summary>
        /// Inserts a single character 12 at the selection, whatever the caret position, and then
        /// scrolls the same way as InsertBlankPageHandler.
        /// </summary>
        private void InsertPageBreakHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Selection.Text = ((char)12).ToString();
            TxTextControl.ScrollLocation = new Point(TxTextControl.InputPosition.Location.X,
                TxTextControl.InputPosition.Location.Y - 1440);
        }

        #endregion

        #region Page Setup Dialog Box Launcher

        /// <summary>
        /// Unconditionally enables whatever command this binding serves, whatever the document
        /// state.
        /// </summary>
        private void CommandBinding_OnCanExecute(object Sender, CanExecuteRoutedEventArgs E)
        {
            E.CanExecute = true;
        }

        /// <summary>
        /// Opens the section format dialog with index 0. Only an OK result marks the document
        /// dirty.
        /// </summary>
        private void PageSetupHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if(TxTextControl.SectionFormatDialog(0) == DialogResult.OK)
                    _FileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Same as PageSetupHandler but opens the dialog with index 2.
        /// </summary>
        private void ColumnsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (TxTextControl.SectionFormatDialog(2) == DialogResult.OK)
                    _FileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        #endregion

        #region Page Orientation Gallery

        /// <summary>
        /// Chooses the orientation from the Name of the selected gallery element and applies it to
        /// the selection's section format. An element with any other name, or a null selection,
        /// changes nothing.
        /// </summary>
        private void PageOrientationGallery_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var element = e.NewValue as FrameworkElement;

            if (element == null)
                return;

            try
            {
                switch (element.Name)
                {
                    case "orientationPortrait":
                        TxTextControl.Selection.SectionFormat.Landscape = false;
                        break;

                    case "orientationLandscape":
                        TxTextControl.Selection.SectionFormat.Landscape = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        #endregion

        #region Columns Gallery

        /// <summary>
        /// The columns are set on the current section, picked by element name: 1, 2 or 3.
        /// </summary>
        private void ColumnsGallery_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var element = e.NewValue as FrameworkElement;

            if (element == null)
                return;

            try
            {
                // EqualColumnWidth is set before the switch, so even an element with an
                // unrecognised name turns on equal column widths.
                TxTextControl.Sections.GetItem().Format.EqualColumnWidth = true;
                switch (element.Name)
                {
                    case "columnsOne":
                        TxTextControl.Sections.GetItem().Format.Columns = 1;
                        break;

                    case "columnsTwo":
                        TxTextControl.Sections.GetItem().Format.Columns = 2;
                        break;

                    case "columnsThree":
                        TxTextControl.Sections.GetItem().Format.Columns = 3;
                        break;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        #endregion

        #region Breaks Gallery

        /// <summary>
        /// The three character items insert characters 12, 14 or 11 at the selection. The two
        /// section items add a new section that begins either at a new page or at a new line.
        /// </summary>
        private void BreaksGallery_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            var element = e.NewValue as FrameworkElement;
            if (element == null)
                return;

            try
            {
                switch (element.Name)
                {
                    case "breaksPage":
                        TxTextControl.Selection.Text = ((char)12).ToString();
                        break;

                    case "breaksColumn":
                        TxTextControl.Selection.Text = ((char)14).ToString();
                        break;

                    case "breaksTextWrapping":
                        TxTextControl.Selection.Text = ((char)11).ToString();
                        break;

                    case "breaksNextPage":
                        TxTextControl.Sections.Add(SectionBreakKind.BeginAtNewPage);
                        break;

                    case "breaksContinuous":
                        TxTextControl.Sections.Add(SectionBreakKind.BeginAtNewLine);
                        break;
                }

                // Runs after every case, including unrecognised names. It keeps the horizontal
                // scroll and sets the vertical scroll to the input Y minus the top page margin
                // times 15. Example: a top margin of 100 and an input Y of 30000 give 28500.
                TxTextControl.ScrollLocation = new Point(TxTextControl.ScrollLocation.X,
                    TxTextControl.InputPosition.Location.Y - TxTextControl.Selection.SectionFormat.PageMargins.Top * 15);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        #endregion

        /// <summary>
        /// Same pattern as PageSetupHandler with dialog index 3; only OK marks the document dirty.
        /// </summary>
        private void PageFrameHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (TxTextControl.SectionFormatDialog(3) == DialogResult.OK)
                    _FileHandler.DocumentDirty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ProductName);
            }
        }

        /// <summary>
        /// Enter moves focus to the next control. The event is not marked handled, so it keeps
        /// routing.
        /// </summary>
        private void ParagraphIndentTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;

            // Allows you to hit ENTER and have the focus move to the next control
            if (e.Key == Key.Return)
            {
                textBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        #endregion

        #region Editing Group

        /// <summary>
        /// The list format dialog marks the document dirty only on OK. The paragraph, tab and
        /// indent handlers below call the control directly and do not touch DocumentDirty.
        /// </summary>
        private void ListDialogHandler(object sender, ExecutedRoutedEventArgs e)
        {
            if (TxTextControl.ListFormatDialog() == DialogResult.OK)
                _FileHandler.DocumentDirty = true;
        }

        private void EditParFormatHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.ParagraphFormatDialog();
        }

        private void EditTabsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.TabDialog();
        }

        private void IncreaseIndentHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Selection.IncreaseIndent();
        }

        private void DecreaseIndentHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Selection.DecreaseIndent();
        }

        #endregion

        #region Proofing Group

        private void SetLanguageHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.LanguageDialog();
        }

        private void SpellingHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.SpellCheckDialog();
        }

        private void LoadDictionaryHandler(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Opens the options dialog of the _SpellChecker field rather than a dialog of the text
        /// control.
        /// </summary>
        private void ProofingOptionsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            _SpellChecker.OptionsDialog();
        }

        #endregion

        #region Show Group

        private void ShowHorizontalRulerHandler(object sender, ExecutedRoutedEventArgs e)
        {
        }

        private void ShowVerticalRulerHandler(object sender, ExecutedRoutedEventArgs e)
        {
        }

        /// <summary>
        /// Shows the status bar only when _cbStatusBar is checked; an indeterminate (null)
        /// IsChecked counts as false and collapses it.
        /// </summary>
        private void ShowStatusBarHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TextControlStatusBar.Visibility =
                _cbStatusBar.IsChecked.GetValueOrDefault() ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion

        #region Styles Group

        /// <summary>
        /// Marks the document dirty only when the formatting styles dialog returns OK.
        /// </summary>
        private void ChangeStylesHandler(object sender, ExecutedRoutedEventArgs e)
        {
            if (TxTextControl.FormattingStylesDialog() == DialogResult.OK)
                _FileHandler.DocumentDirty = true;
        }

        /// <summary>
        /// Builds the template path from the machine-wide common documents folder, a fixed
        /// subfolder and a file name taken from a resource string.
        /// </summary>
        private void ImportStylesHandler(object sender, ExecutedRoutedEventArgs e)
        {
            string strFileName = ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments), @"Elvobex\Vorlagen\Export", Elvobex.Tools.Strings.ExportDocumentTemplateFilename);

            if (ZlpIOHelper.FileExists(strFileName))
            {
                // Moving the selection start to Text.Length makes the RTF load at the end, so the
                // template's content and styles are appended rather than replacing the selection.
                TxTextControl.Selection.Start = TxTextControl.Text.Length;
                TxTextControl.Selection.Load(strFileName, StreamType.RichTextFormat);
                _FileHandler.DocumentDirty = true;
            }
            else
            {
                // When the file is missing, the infrastructure service shows an information box
                // whose message is formatted with the full path that was looked for.
                ViewModel.InfrastructureClientService.ShowMessageBox(
                    String.Format(Elvobex.Tools.Strings._a1d033e1_27h6_483f_bb64_d93db0535d8b, strFileName),
                    "Elvobex Manager",
                    Common.NFMessageBoxButton.OK,
                    Common.NFMessageBoxImage.Information);
            }
        }

        #endregion

        #region Special Characters group

        /// <summary>
        /// Inserts the string passed as the command parameter; a null or non-string parameter does
        /// nothing.
        /// </summary>
        private void InsertSymbolHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var symbol = e.Parameter as string;
            if (symbol == null)
                return;

            // Focus is set before looking up the text part, so the symbol goes into the part at
            // the input position, which is not always the main text.
            TxTextControl.Focus();
            // The explicit cast throws InvalidCastException if the returned part does not
            // implement IFormattedText. A null part casts to null and is skipped.
            var tf = (IFormattedText)TxTextControl.TextParts.GetItem();
            if (tf != null) tf.Selection.Text = symbol;
            // Clearing the gallery selection means picking the same symbol again counts as a new
            // selection.
            _rgSymbols.SelectedItem = null;
        }

        #endregion

        #region Table Tools tab

        /// <summary>
        /// Opens the insert table dialog bound to this editor. This handler does not set
        /// DocumentDirty.
        /// </summary>
        private void InsertTableHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var insertTableDlg = new InsertTable {TextControlMain = TxTextControl};
            insertTableDlg.ShowDialog();
        }

        /// <summary>
        /// Enables table commands only while the input position is inside a table. A null control
        /// or a null Tables collection leaves CanExecute unchanged.
        /// </summary>
        private void CanExecuteTableRelated(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null || TxTextControl.Tables == null) return;

            e.CanExecute = TxTextControl.Tables.GetItem() != null;
        }

        /// <summary>
        /// This check and the three after it work the same way: no current table leaves CanExecute
        /// unchanged, and otherwise the library's CanRemove or CanSplit flag decides.
        /// </summary>
        private void CanRemoveTableCells(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null || TxTextControl.Tables == null) return;

            Table oTable = TxTextControl.Tables.GetItem();
            if (oTable == null) return;

            e.CanExecute = oTable.Cells.CanRemove;
        }

        private void CanRemoveTableColumns(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null || TxTextControl.Tables == null) return;

            Table oTable = TxTextControl.Tables.GetItem();
            if (oTable == null) return;

            e.CanExecute = oTable.Columns.CanRemove;
        }

        private void CanRemoveTableRows(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null || TxTextControl.Tables == null) return;

            Table oTable = TxTextControl.Tables.GetItem();
            if (oTable == null) return;

            e.CanExecute = oTable.Rows.CanRemove;
        }

        private void CanSplitTable(object sender, CanExecuteRoutedEventArgs e)
        {
            if (this.TxTextControl == null || TxTextControl.Tables == null) return;

            Table oTable = TxTextControl.Tables.GetItem();
            if (oTable == null) return;

            e.CanExecute = oTable.CanSplit;
        }

        /// <summary>
        /// Comparing with true maps an indeterminate toggle state to false, which turns the grid
        /// lines off.
        /// </summary>
        private void TableGridLinesHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GridLines = TableGridLinesToggleButton.IsChecked == true;
        }

        private void TablePropertiesHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.TableFormatDialog();
        }

        private void SelectTableHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Select();
        }

        /// <summary>
        /// This handler and the next two select the current column, row or cell. Any exception, for
        /// example when there is no current table, is swallowed.
        /// </summary>
        private void SelectTableColumnHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TxTextControl.Tables.GetItem().Columns.GetItem().Select();
            }
            catch
            {
            }
        }

        private void SelectTableRowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TxTextControl.Tables.GetItem().Rows.GetItem().Select();
            }
            catch
            {
            }
        }

        private void SelectTableCellHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                TxTextControl.Tables.GetItem().Cells.GetItem().Select();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Every child of InsertTblCellMnuItemContainer must be a Shapes.Rectangle; the foreach
        /// cast throws InvalidCastException on any other child type. Each rectangle is reset to an
        /// AliceBlue fill and a black stroke.
        /// </summary>
        private void ResetTableCellRectangles()
        {
            foreach (Rectangle rect in InsertTblCellMnuItemContainer.Children)
            {
                rect.Fill = Brushes.AliceBlue;
                rect.Stroke = Brushes.Black;
            }
        }

        /// <summary>
        /// The delete and insert handlers from here on act on the table at the input position
        /// without a null check.
        /// </summary>
        private void DeleteTableHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.Remove();
        }

        private void DeleteTableColumnsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Columns.Remove();
        }

        private void DeleteTableRowsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Rows.Remove();
        }

        private void DeleteCellsMoveLeftHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Cells.Remove();
        }

        /// <summary>
        /// Does the same as DeleteTableRowsHandler: it removes the current table's rows.
        /// </summary>
        private void DeleteCellsWholeRowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Rows.Remove();
        }

        /// <summary>
        /// Does the same as DeleteTableColumnsHandler: it removes the current table's columns.
        /// </summary>
        private void DeleteCellsWholeColumnHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Columns.Remove();
        }

        private void InsertColumnRightHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Columns.Add(TableAddPosition.After);
        }

        private void InsertColumnLeftHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Columns.Add(TableAddPosition.Before);
        }

        /// <summary>
        /// Adds exactly one row before the current one; InsertRowBelowHandler adds one after it.
        /// </summary>
        private void InsertRowAboveHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Rows.Add(TableAddPosition.Before, 1);
        }

        private void InsertRowBelowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Rows.Add(TableAddPosition.After, 1);
        }

        private void MergeCellsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().MergeCells();
        }

        private void SplitCellsHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().SplitCells();
        }

        /// <summary>
        /// Splits the current table before the current position; SplitTableBelowHandler splits
        /// after it.
        /// </summary>
        private void SplitTableAboveHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Split(TableAddPosition.Before);
        }

        private void SplitTableBelowHandler(object sender, ExecutedRoutedEventArgs e)
        {
            TxTextControl.Tables.GetItem().Split(TableAddPosition.After);
        }

        #endregion

        #region Table cell align buttons

        /// <summary>
        /// The parameter is a two-letter code. The first letter sets the cell's vertical alignment
        /// (T Top, C Center, B Bottom) and the second sets the paragraph alignment (L Left, C
        /// Center, R Right, J Justify). Example: "CR" centres the cell vertically and right-aligns
        /// its paragraph. Unknown codes, a missing table or no current cell change nothing.
        /// </summary>
        private void TableCellAlignHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var strParVal = e.Parameter as string;
            if (strParVal == null)
                return;

            Table oTable = TxTextControl.Tables.GetItem();
            if (oTable == null)
                return;

            // The paragraph alignment goes to the selection's paragraph format, while the vertical
            // alignment goes to the single cell returned by Cells.GetItem().
            ParagraphFormat parFormat = TxTextControl.Selection.ParagraphFormat;

            if (oTable.Cells.GetItem() != null)
            {
                switch (strParVal)
                {
                    case "TL":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;

                    case "TC":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;

                    case "TR":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;

                    case "TJ":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Top;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Justify;
                        break;

                    case "CL":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;

                    case "CC":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;

                    case "CR":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;

                    case "CJ":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Center;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Justify;
                        break;

                    case "BL":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Left;
                        break;

                    case "BC":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Center;
                        break;

                    case "BR":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Right;
                        break;

                    case "BJ":
                        oTable.Cells.GetItem().CellFormat.VerticalAlignment = TXTextControl.VerticalAlignment.Bottom;
                        parFormat.Alignment = TXTextControl.HorizontalAlignment.Justify;
                        break;
                }
            }
        }

        /// <summary>
        /// The chained assignment gives all twelve alignment radio buttons the same IsEnabled
        /// value.
        /// </summary>
        private void EnableTblCellAlignBtns(bool bEnable)
        {
            TableCellAlignRadioBtnTL.IsEnabled =
                TableCellAlignRadioBtnTC.IsEnabled =
                TableCellAlignRadioBtnTR.IsEnabled =
                TableCellAlignRadioBtnTJ.IsEnabled =
                TableCellAlignRadioBtnCL.IsEnabled =
                TableCellAlignRadioBtnCC.IsEnabled =
                TableCellAlignRadioBtnCR.IsEnabled =
                TableCellAlignRadioBtnCJ.IsEnabled =
                TableCellAlignRadioBtnBL.IsEnabled =
                TableCellAlignRadioBtnBC.IsEnabled =
                TableCellAlignRadioBtnBR.IsEnabled =
                TableCellAlignRadioBtnBJ.IsEnabled = bEnable;
        }

        #endregion
    }
}

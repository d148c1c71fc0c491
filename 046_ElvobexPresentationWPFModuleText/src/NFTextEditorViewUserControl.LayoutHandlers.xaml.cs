/*
 * Connects the view's command bindings and ribbon events to the TX Text Control and to the view's
 * merge, field and object methods. Clipboard, undo and selection commands call the control
 * directly, and merge commands call the merge methods with DOCX as the output format. Ribbon
 * galleries act on the object in _ObjSel and then clear their selection so the same item can fire
 * again. LoadStringInTextEditor loads annotation text into the visible or hidden control while
 * change events are suspended, then applies culture, field properties and note numbering.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Ribbon;
using Elvobex.Tools;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using TXTextControl;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// Handlers that the layout's command bindings and events name: each hands on to the text control or to the method
    /// doing that work.
    /// </summary>
    public partial class NFTextEditorViewUserControl
    {
        /// <summary>
        /// Commands bound to this stay disabled until the text control exists.
        /// </summary>
        private void TextControlExists(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = TxTextControl != null;

        private void TxTextControl_Changed(object sender, System.EventArgs e)
        {
            // Skips edits made while FileHandler or this view loads text, and any edits made
            // before a parent view is attached.
            if (_FileHandler.SuspendChangeEvents || ParentView == null) return;
            ParentView.TextChanged = true;
            // An edit (not the loading of a note) is what the view model's one-minute autosave saves.
            if (ParentView.ViewModel.ContentChangeEvents) ParentView.ViewModel.ContentEdited = true;
        }

        private void UndoHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Undo();
        private void RedoHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Redo();
        private void CutHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Cut();
        private void CopyHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Copy();
        private void PasteHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Paste();
        private void SelectAllHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.SelectAll();

        private void InsertFileHandler(object sender, ExecutedRoutedEventArgs e)
        {
            // Only RTF files are offered, and the file goes in at the selection rather than
            // replacing the document.
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "*.rtf|*.rtf" };
            if (dialog.ShowDialog() == true) TxTextControl.Selection.Load(dialog.FileName, StreamType.RichTextFormat);
        }

        /// <summary>
        /// Inserts a fixed-size frame that pushes the surrounding text aside.
        /// </summary>
        private void InsertTextFrameHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.TextFrames.Add(new TextFrame(new System.Drawing.Size(2000, 1000)), TextFrameInsertionMode.DisplaceText);
        private void ObjectPropertiesHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.ObjectAttributesDialog();
        /// <summary>
        /// ZOrder 0 and int.MaxValue are the lowest and highest values the order can take. Nothing
        /// happens when no object is selected.
        /// </summary>
        private void SendToBackHandler(object sender, ExecutedRoutedEventArgs e) { if (_ObjSel != null) _ObjSel.ZOrder = 0; }
        private void BringToFrontHandler(object sender, ExecutedRoutedEventArgs e) { if (_ObjSel != null) _ObjSel.ZOrder = int.MaxValue; }

        private void SelectDataSourceHandler(object sender, ExecutedRoutedEventArgs e) => ListTablesAndViews();
        private void InsertMergeFieldHandler(object sender, ExecutedRoutedEventArgs e) => InsertMergeField();
        private void InsertMergeBlockHandler(object sender, ExecutedRoutedEventArgs e) => InsertMergeBlock(string.Empty);
        private void FirstRecordHandler(object sender, ExecutedRoutedEventArgs e) => GoToFirstRecord();
        private void PreviousRecordHandler(object sender, ExecutedRoutedEventArgs e) => GoToPreviousRecord();
        private void NextRecordHandler(object sender, ExecutedRoutedEventArgs e) => GoToNextRecord();
        private void LastRecordHandler(object sender, ExecutedRoutedEventArgs e) => GoToLastRecord();
        private void MergeIntoCurrentDocumentHandler(object sender, ExecutedRoutedEventArgs e) => MergeIntoCurrentDoc();
        /// <summary>
        /// Both merge-to-file commands write WordprocessingML (DOCX).
        /// </summary>
        private void MergeIntoSingleFileHandler(object sender, ExecutedRoutedEventArgs e) => MergeSaveSingleDoc(StreamType.WordprocessingML);
        private void MergeIntoSeparateFilesHandler(object sender, ExecutedRoutedEventArgs e) => MergeToMultipleFiles(StreamType.WordprocessingML);
        private void MergePrintHandler(object sender, ExecutedRoutedEventArgs e) => MergePrint();

        /// <summary>
        /// Both toggles only change the flag; SetDefaultFieldProperties is what applies it to the
        /// fields.
        /// </summary>
        private void rtgbtnHighlightMergeFields_Checked(object sender, RoutedEventArgs e) { _bHighlightFields = true; SetDefaultFieldProperties(); }
        private void rtgbtnHighlightMergeFields_Unchecked(object sender, RoutedEventArgs e) { _bHighlightFields = false; SetDefaultFieldProperties(); }
        /// <summary>
        /// The three radio buttons each set one display mode and refresh the field values to show
        /// it.
        /// </summary>
        private void rrdbtnShowFieldCodes_Checked(object sender, RoutedEventArgs e) { _fldDispModeCur = FieldDisplayMode.ShowFieldCodes; UpdateFieldValues(); }
        private void rrdbtnShowFieldText_Checked(object sender, RoutedEventArgs e) { _fldDispModeCur = FieldDisplayMode.ShowFieldText; UpdateFieldValues(); }
        private void rrdbtnPreviewMergeFields_Checked(object sender, RoutedEventArgs e) { _fldDispModeCur = FieldDisplayMode.PreviewFields; UpdateFieldValues(); }

        /// <summary>
        /// Fills the table gallery with a grid of cell rectangles, columns by rows.
        /// </summary>
        private void PopulateTableInsertMenuItem(int columns, int rows, double width, double height, double spacing)
        {
            // Rectangle positions step by cell size plus spacing. With width 10 and spacing 2,
            // columns sit at 0, 12 and 24, and three columns make the canvas 36 wide, including
            // the spacing after the last cell.
            for (int row = 0; row < rows; row++)
                for (int column = 0; column < columns; column++)
                {
                    var rect = new Rectangle { Width = width, Height = height };
                    Canvas.SetLeft(rect, column * (width + spacing));
                    Canvas.SetTop(rect, row * (height + spacing));
                    InsertTblCellMnuItemContainer.Children.Add(rect);
                }
            InsertTblCellMnuItemContainer.Width = columns * (width + spacing);
            InsertTblCellMnuItemContainer.Height = rows * (height + spacing);
            ResetTableCellRectangles();
        }

        /// <summary>
        /// Highlights the cells from the top left corner to the one under the mouse.
        /// </summary>
        private void InsertTblCellMnuItemContainer_MouseMove(object sender, MouseEventArgs e)
        {
            Point position = e.GetPosition(InsertTblCellMnuItemContainer);
            // A cell is lit when its top-left corner is at or above and left of the mouse, so the
            // lit area is a rectangle starting from the first cell. With the 10/2 grid, X 13
            // lights columns 0 and 1.
            foreach (Rectangle rect in InsertTblCellMnuItemContainer.Children)
                rect.Fill = Canvas.GetLeft(rect) <= position.X && Canvas.GetTop(rect) <= position.Y ? Brushes.Orange : Brushes.AliceBlue;
        }

        private void InsertTblCellMnuItemContainer_MouseLeave(object sender, MouseEventArgs e) => ResetTableCellRectangles();

        /// <summary>
        /// Loads an annotation's text (RTF, or plain text) into the editor, or into the hidden one when WithGui is false, sets
        /// its culture and numbers its notes; false when the text cannot be loaded.
        /// </summary>
        public bool LoadStringInTextEditor(string Text, string Culture, ref bool ContentModified, bool WithGui = true)
        {
            // With WithGui false, the text goes into TxTextControlNonGui, so it can be processed
            // without being shown.
            TXTextControl.WPF.TextControl txTextControl = WithGui ? TxTextControl : TxTextControlNonGui;
            // Set before loading and cleared in finally, so the Changed handler ignores this load
            // even when it fails.
            _FileHandler.SuspendChangeEvents = true;
            try
            {
                // Text counts as RTF only when it starts exactly with {\rtf; anything else, null
                // included, loads as plain text.
                bool rtf = (Text ?? string.Empty).StartsWith("{\\rtf", StringComparison.Ordinal);
                txTextControl.Load(Text ?? string.Empty, rtf ? StringStreamType.RichTextFormat : StringStreamType.PlainText);
                if (!string.IsNullOrEmpty(Culture))
                {
                    // Selecting everything applies the culture to the whole text, and the caret
                    // then goes back to the start.
                    txTextControl.SelectAll();
                    txTextControl.Selection.Culture = new CultureInfo(Culture);
                    txTextControl.Select(0, 0);
                }
                SetDefaultFieldProperties();
                // ContentModified is handed on by reference to CreateUpdateNotes, which may set it
                // for the caller.
                CreateUpdateNotes(false, ref ContentModified, WithGui);
                return true;
            }
            catch (Exception ex)
            {
                // Any load error, including an unknown culture name, shows its message and returns
                // false.
                MessageBox.Show(Strings.NFTextEditorViewUserControl_LoadStringInTextEditor_ + ex.Message, Strings.NFTextEditorViewUserControl_LoadStringInTextEditor_Elvobex_Manager, MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
            finally
            {
                _FileHandler.SuspendChangeEvents = false;
            }
        }

        public void Refresh() => InvalidateVisual();

        /// <summary>
        /// Walks the logical tree depth first and lazily, yields every descendant of type T, and
        /// skips children that are not DependencyObjects, such as strings.
        /// </summary>
        private static IEnumerable<T> FindLogicalChildren<T>(DependencyObject parent) where T : DependencyObject
        {
            foreach (DependencyObject child in LogicalTreeHelper.GetChildren(parent).OfType<DependencyObject>())
            {
                if (child is T found) yield return found;
                foreach (T descendant in FindLogicalChildren<T>(child)) yield return descendant;
            }
        }

        /// <summary>
        /// _ObjSel is what the object handlers and galleries act on; UpdateContextualObjectTabGroup
        /// shows the object tab only while it is not null.
        /// </summary>
        private void GetSelectedObject() => _ObjSel = TxTextControl.Frames.GetItem();

        private void UpdateContextualObjectTabGroup() => _rctgObjTools.Visibility = _ObjSel != null ? Visibility.Visible : Visibility.Collapsed;

        private void EnableSplitAndMergeBtns(Table table)
        {
            rbtnMergeCells.IsEnabled = table.Cells.CanMerge;
            rbtnSplitCells.IsEnabled = table.Cells.CanSplit;
        }

        /// <summary>
        /// Checks the alignment button whose parameter (vertical T, C, B then horizontal L, C, R, J) is the cell's.
        /// </summary>
        private void CheckTblCellAlignBtns(TableCell cell)
        {
            if (cell == null) return;
            // The first letter comes from the cell's vertical alignment and the second from the
            // paragraph alignment, each indexed by enum value. For example, values 1 and 2 give
            // "CR", which checks the button whose CommandParameter is "CR" and unchecks all the
            // others.
            string alignment = "TCB"[(int)cell.CellFormat.VerticalAlignment].ToString() + "LCRJ"[(int)TxTextControl.Selection.ParagraphFormat.Alignment];
            foreach (RibbonRadioButton button in new[] { TableCellAlignRadioBtnTL, TableCellAlignRadioBtnTC, TableCellAlignRadioBtnTR, TableCellAlignRadioBtnTJ, TableCellAlignRadioBtnCL, TableCellAlignRadioBtnCC, TableCellAlignRadioBtnCR, TableCellAlignRadioBtnCJ, TableCellAlignRadioBtnBL, TableCellAlignRadioBtnBC, TableCellAlignRadioBtnBR, TableCellAlignRadioBtnBJ })
                button.IsChecked = (string)button.CommandParameter == alignment;
        }

        private void EnableInsertBtns(Table table) => rbtnInsertAbove.IsEnabled = rbtnInsertBelow.IsEnabled = rbtnInsertLeft.IsEnabled = rbtnInsertRight.IsEnabled = table != null;

        private void SelectTable_Click(object sender, RoutedEventArgs e)
        {
            // The menu item's header is the table name, so choosing it switches the merge source
            // and refreshes the field values from that table's current record.
            _dbCon.SelectTable((string)((RibbonMenuItem)sender).Header);
            UpdateFieldValues();
        }

        private void rgInsSpecFld_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Each special field is inserted once per pick. Clearing SelectedItem afterwards lets
            // the same entry be picked again, and the event that clearing raises has a null
            // NewValue, which matches no entry.
            if (e.NewValue == rgcInsSpecFld_If) InsertIfField();
            else if (e.NewValue == rgcInsSpecFld_IncludeText) InsertIncludeTextField();
            else if (e.NewValue == rgcInsSpecFld_Date) InsertDateField();
            rgInsSpecFld.SelectedItem = null;
        }

        private void rgObjectPosition_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Any item other than left or center sets right alignment.
            if (_ObjSel != null && e.NewValue != null)
                _ObjSel.Alignment = e.NewValue == rgiObjLeftAlign ? TXTextControl.HorizontalAlignment.Left : e.NewValue == rgiObjCenterAlign ? TXTextControl.HorizontalAlignment.Center : TXTextControl.HorizontalAlignment.Right;
            rgObjectPosition.SelectedItem = null;
        }

        private void rgObjSendToBack_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Sending backwards lowers ZOrder by one but not below 0; sending behind the text
            // changes the insertion mode instead of the order.
            if (_ObjSel != null && e.NewValue == rgiObjSendToBack) _ObjSel.ZOrder = 0;
            else if (_ObjSel != null && e.NewValue == rgiObjSendBackwards) _ObjSel.ZOrder = Math.Max(0, _ObjSel.ZOrder - 1);
            else if (_ObjSel != null && e.NewValue == rgiObjSendBehindText) _ObjSel.InsertionMode = ImageInsertionMode.BelowTheText;
            rgObjSendToBack.SelectedItem = null;
        }

        private void rgObjBringToFront_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (_ObjSel != null && e.NewValue == rgiObjBringToFront) _ObjSel.ZOrder = int.MaxValue;
            else if (_ObjSel != null && e.NewValue == rgiObjBringForward) _ObjSel.ZOrder++;
            else if (_ObjSel != null && e.NewValue == rgiObjBringInFrontOfText) _ObjSel.InsertionMode = ImageInsertionMode.AboveTheText;
            rgObjBringToFront.SelectedItem = null;
        }

        private void rgObjectTextWrap_SelectionChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // The chain maps in line, top and bottom, square and behind to their insertion modes;
            // any other item falls through to AboveTheText.
            if (_ObjSel != null && e.NewValue != null)
                _ObjSel.InsertionMode = e.NewValue == rgiTextWrapInLine ? ImageInsertionMode.AsCharacter : e.NewValue == rgiTextWrapTopBot ? ImageInsertionMode.DisplaceCompleteLines
                    : e.NewValue == rgiTextWrapSquare ? ImageInsertionMode.DisplaceText : e.NewValue == rgiTextWrapBehind ? ImageInsertionMode.BelowTheText : ImageInsertionMode.AboveTheText;
            rgObjectTextWrap.SelectedItem = null;
        }

        private void TxTextControl_DocumentLinkClicked(object sender, DocumentLinkEventArgs e)
        {
            // Jumps to the link's target position with an empty selection; links without a
            // document target are ignored.
            if (e.DocumentLink.DocumentTarget != null) TxTextControl.Select(e.DocumentLink.DocumentTarget.Start, 0);
        }
    }
}

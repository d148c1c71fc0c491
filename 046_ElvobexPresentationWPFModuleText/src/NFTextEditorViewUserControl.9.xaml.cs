using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using TXTextControl;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// The handlers that the layout's command bindings and events name and no other piece holds: each hands on to the
    /// text control or to the piece's method doing that work.
    /// </summary>
    public partial class NFTextEditorViewUserControl
    {
        private void TextControlExists(object sender, CanExecuteRoutedEventArgs e) => e.CanExecute = TxTextControl != null;

        private void TxTextControl_Changed(object sender, System.EventArgs e)
        {
            if (!_FileHandler.SuspendChangeEvents && ParentView != null) ParentView.TextChanged = true;
        }

        private void UndoHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Undo();
        private void RedoHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Redo();
        private void CutHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Cut();
        private void CopyHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Copy();
        private void PasteHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.Paste();
        private void SelectAllHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.SelectAll();

        private void InsertFileHandler(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new Microsoft.Win32.OpenFileDialog { Filter = "*.rtf|*.rtf" };
            if (dialog.ShowDialog() == true) TxTextControl.Selection.Load(dialog.FileName, StreamType.RichTextFormat);
        }

        private void InsertTextFrameHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.TextFrames.Add(new TextFrame(new System.Drawing.Size(2000, 1000)), TextFrameInsertionMode.DisplaceText);
        private void ObjectPropertiesHandler(object sender, ExecutedRoutedEventArgs e) => TxTextControl.ObjectAttributesDialog();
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
        private void MergeIntoSingleFileHandler(object sender, ExecutedRoutedEventArgs e) => MergeSaveSingleDoc(StreamType.WordprocessingML);
        private void MergeIntoSeparateFilesHandler(object sender, ExecutedRoutedEventArgs e) => MergeToMultipleFiles(StreamType.WordprocessingML);
        private void MergePrintHandler(object sender, ExecutedRoutedEventArgs e) => MergePrint();

        private void rtgbtnHighlightMergeFields_Checked(object sender, RoutedEventArgs e) { _bHighlightFields = true; SetDefaultFieldProperties(); }
        private void rtgbtnHighlightMergeFields_Unchecked(object sender, RoutedEventArgs e) { _bHighlightFields = false; SetDefaultFieldProperties(); }
        private void rrdbtnShowFieldCodes_Checked(object sender, RoutedEventArgs e) { _fldDispModeCur = FieldDisplayMode.ShowFieldCodes; UpdateFieldValues(); }
        private void rrdbtnShowFieldText_Checked(object sender, RoutedEventArgs e) { _fldDispModeCur = FieldDisplayMode.ShowFieldText; UpdateFieldValues(); }
        private void rrdbtnPreviewMergeFields_Checked(object sender, RoutedEventArgs e) { _fldDispModeCur = FieldDisplayMode.PreviewFields; UpdateFieldValues(); }

        /// <summary>
        /// Fills the table gallery with a grid of cell rectangles, columns by rows.
        /// </summary>
        private void PopulateTableInsertMenuItem(int columns, int rows, double width, double height, double spacing)
        {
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
            foreach (Rectangle rect in InsertTblCellMnuItemContainer.Children)
                rect.Fill = Canvas.GetLeft(rect) <= position.X && Canvas.GetTop(rect) <= position.Y ? Brushes.Orange : Brushes.AliceBlue;
        }

        private void InsertTblCellMnuItemContainer_MouseLeave(object sender, MouseEventArgs e) => ResetTableCellRectangles();
    }
}

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// Interaction logic for NFTextEditorViewUserControl.xaml
    /// </summary>
    public partial class NFTextEditorViewUserControl : System.Windows.Controls.UserControl, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Connects the named elements and event handlers of the compiled layout.
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PresentationBuildTasks", "4.0.0.0")]
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        void System.Windows.Markup.IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((NFTextEditorViewUserControl)(target)).Loaded   += new System.Windows.RoutedEventHandler(this.UserControl_Loaded);
                    ((NFTextEditorViewUserControl)(target)).Unloaded += new System.Windows.RoutedEventHandler(this.UserControl_Unloaded);
                    ((NFTextEditorViewUserControl)(target)).GotFocus += new System.Windows.RoutedEventHandler(this.UserControl_GotFocus);
                    ((NFTextEditorViewUserControl)(target)).LostFocus += new System.Windows.RoutedEventHandler(this.UserControl_LostFocus);
                    break;
                case 2:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FileSaveAsHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanSaveAs);
                    break;
                case 3:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.PrintHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 4:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ExitHandler);
                    break;
                case 5:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.UndoHandler);
                    break;
                case 6:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.RedoHandler);
                    break;
                case 7:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.CutHandler);
                    break;
                case 8:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.CopyHandler);
                    break;
                case 9:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PasteHandler);
                    break;
                case 10:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SelectAllHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 11:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FindHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 12:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.ReplaceHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 13:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.AboutHandler);
                    break;
                case 14:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FileNewHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 15:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FileOpenHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 16:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FileSaveHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanSave);
                    break;
                case 17:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.QuickPrintHandler);
                    break;
                case 18:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.HTMLOptionsHandler);
                    break;
                case 19:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PDFOptionsHandler);
                    break;
                case 20:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PasteSpecialHandler);
                    break;
                case 21:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.EnlargeFontHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 22:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.ShrinkFontHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 23:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.ChangeCaseHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 24:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FontHighlightTransparentHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 25:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FontHighlightMoreColorsHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 26:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FontColorAutoHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 27:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.FontMoreColorsHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 28:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.CharacterPropertiesHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 29:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.ClearFormattingHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CommandBinding_OnCanExecute);
                    break;
                case 30:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ListDialogHandler);
                    break;
                case 31:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.EditParFormatHandler);
                    break;
                case 32:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.EditTabsHandler);
                    break;
                case 33:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.IncreaseIndentHandler);
                    break;
                case 34:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.DecreaseIndentHandler);
                    break;
                case 35:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ChangeStylesHandler);
                    break;
                case 36:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ImportStylesHandler);
                    break;
                case 37:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.GoToHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.TextControlExists);
                    break;
                case 38:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertBlankPageHandler);
                    break;
                case 39:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertPageBreakHandler);
                    break;
                case 40:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertTableHandler);
                    break;
                case 41:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.TableGridLinesHandler);
                    break;
                case 42:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.TablePropertiesHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanExecuteTableRelated);
                    break;
                case 43:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeleteTableHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanRemoveTableColumns);
                    break;
                case 44:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeleteTableColumnsHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanRemoveTableColumns);
                    break;
                case 45:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeleteTableRowsHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanRemoveTableRows);
                    break;
                case 46:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeleteCellsMoveLeftHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanRemoveTableCells);
                    break;
                case 47:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeleteCellsWholeRowHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanRemoveTableRows);
                    break;
                case 48:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeleteCellsWholeColumnHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanRemoveTableColumns);
                    break;
                case 49:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertColumnRightHandler);
                    break;
                case 50:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertColumnLeftHandler);
                    break;
                case 51:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertRowAboveHandler);
                    break;
                case 52:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertRowBelowHandler);
                    break;
                case 53:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.MergeCellsHandler);
                    break;
                case 54:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.SplitCellsHandler);
                    break;
                case 55:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SplitTableAboveHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanSplitTable);
                    break;
                case 56:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SplitTableBelowHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanSplitTable);
                    break;
                case 57:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SelectTableHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanExecuteTableRelated);
                    break;
                case 58:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SelectTableColumnHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanExecuteTableRelated);
                    break;
                case 59:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SelectTableRowHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanExecuteTableRelated);
                    break;
                case 60:
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.SelectTableCellHandler);
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanExecuteTableRelated);
                    break;
                case 61:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.TableCellAlignHandler);
                    break;
                case 62:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertPictureHandler);
                    break;
                case 63:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertHyperlinkHandler);
                    break;
                case 64:
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanEditHyperlink);
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.EditHyperlinkHandler);
                    break;
                case 65:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertBookmarkHandler);
                    break;
                case 66:
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.CanEditBookmark);
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.EditBookmarkHandler);
                    break;
                case 67:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.EditHeaderHandler);
                    break;
                case 68:
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.HeaderExists);
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.RemoveHeaderHandler);
                    break;
                case 69:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.EditFooterHandler);
                    break;
                case 70:
                    ((System.Windows.Input.CommandBinding)(target)).CanExecute += new System.Windows.Input.CanExecuteRoutedEventHandler(this.FooterExists);
                    ((System.Windows.Input.CommandBinding)(target)).Executed   += new System.Windows.Input.ExecutedRoutedEventHandler(this.RemoveFooterHandler);
                    break;
                case 71:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertPageNumberHandler);
                    break;
                case 72:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.DeletePageNumbersHandler);
                    break;
                case 73:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertTextFrameHandler);
                    break;
                case 74:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertFileHandler);
                    break;
                case 75:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertSymbolHandler);
                    break;
                case 76:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PageSetupHandler);
                    break;
                case 77:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ColumnsHandler);
                    break;
                case 78:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PageFrameHandler);
                    break;
                case 79:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.SelectDataSourceHandler);
                    break;
                case 80:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertMergeFieldHandler);
                    break;
                case 81:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.InsertMergeBlockHandler);
                    break;
                case 82:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.FirstRecordHandler);
                    break;
                case 83:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PreviousRecordHandler);
                    break;
                case 84:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.NextRecordHandler);
                    break;
                case 85:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.LastRecordHandler);
                    break;
                case 86:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.MergeIntoCurrentDocumentHandler);
                    break;
                case 87:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.MergeIntoSingleFileHandler);
                    break;
                case 88:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.MergeIntoSeparateFilesHandler);
                    break;
                case 89:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.MergePrintHandler);
                    break;
                case 90:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.PrintLayoutHandler);
                    break;
                case 91:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.DraftViewHandler);
                    break;
                case 92:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ShowHorizontalRulerHandler);
                    break;
                case 93:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ShowVerticalRulerHandler);
                    break;
                case 94:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ShowStatusBarHandler);
                    break;
                case 95:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ObjectPropertiesHandler);
                    break;
                case 96:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.SendToBackHandler);
                    break;
                case 97:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.BringToFrontHandler);
                    break;
                case 98:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.SetLanguageHandler);
                    break;
                case 99:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.SpellingHandler);
                    break;
                case 100:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.LoadDictionaryHandler);
                    break;
                case 101:
                    ((System.Windows.Input.CommandBinding)(target)).Executed += new System.Windows.Input.ExecutedRoutedEventHandler(this.ProofingOptionsHandler);
                    break;
                case 102:
                    this.LayoutRoot = ((System.Windows.Controls.Grid)(target));
                    break;
                case 103:
                    this.DummyMenu = ((Telerik.Windows.Controls.RadMenu)(target));
                    break;
                case 104:
                    this.TxTextControlNonGui = ((TXTextControl.WPF.TextControl)(target));
                    break;
                case 105:
                    this.AnnotationArea = ((System.Windows.Controls.Grid)(target));
                    break;
                case 106:
                    this._ribbon = ((Microsoft.Windows.Controls.Ribbon.Ribbon)(target));
                    ((System.Windows.Controls.Primitives.Selector)(this._ribbon)).SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(this._ribbon_SelectionChanged);
                    break;
                case 107:
                    ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target)).SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.RecentFiles_SelectionChanged);
                    break;
                case 108:
                    this.rgcRecentDocuments = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
                    break;
                case 109:
                    this.rcbFontNames = ((Microsoft.Windows.Controls.Ribbon.RibbonComboBox)(target));
                    ((Microsoft.Windows.Controls.Ribbon.RibbonMenuButton)(this.rcbFontNames)).DropDownOpened += new System.EventHandler(this.rcbFontNames_DropDownOpened);
                    break;
                case 110:
                    this.rgcFontNames = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
                    break;
                case 111:
                    this.rcbFontSizes = ((Microsoft.Windows.Controls.Ribbon.RibbonComboBox)(target));
                    ((Microsoft.Windows.Controls.Ribbon.RibbonMenuButton)(this.rcbFontSizes)).DropDownOpened += new System.EventHandler(this.rcbFontSizes_DropDownOpened);
                    break;
                case 112:
                    this.rgcFontSizes = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
                    break;
                case 113:
                    this.RibbonGalleryFontHighlight = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    break;
                case 114:
                    this.RibbonGalleryFontColor = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    break;
                case 115:
                    ((Microsoft.Windows.Controls.Ribbon.RibbonSplitButton)(target)).Click += new System.Windows.RoutedEventHandler(this.BulletedListRibbonSplitButton_Click);
                    break;
                case 116:
                    ((Microsoft.Windows.Controls.Ribbon.RibbonSplitButton)(target)).Click += new System.Windows.RoutedEventHandler(this.NumberedListRibbonSplitButton_Click);
                    break;
                case 117:
                    this.ButtonLineSpace1_0 = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 118:
                    this.ButtonLineSpace1_15 = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 119:
                    this.ButtonLineSpace1_5 = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 120:
                    this.ButtonLineSpace2_0 = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 121:
                    this.ButtonLineSpace2_5 = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 122:
                    this.ButtonLineSpace3_0 = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 123:
                    this.rgcInsertTable = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
                    break;
                case 124:
                    this.InsertTblCellMnuItemContainer = ((System.Windows.Controls.Canvas)(target));
                    this.InsertTblCellMnuItemContainer.MouseMove += new System.Windows.Input.MouseEventHandler(this.InsertTblCellMnuItemContainer_MouseMove);
                    this.InsertTblCellMnuItemContainer.MouseLeave += new System.Windows.Input.MouseEventHandler(this.InsertTblCellMnuItemContainer_MouseLeave);
                    break;
                case 125:
                    this.ButtonBookmarkMarkers = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuItem)(target));
                    break;
                case 126:
                    this._rgSymbols = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    break;
                case 127:
                    this.rgPageOrientation = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgPageOrientation.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.PageOrientationGallery_SelectionChanged);
                    break;
                case 128:
                    this.orientationPortrait = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 129:
                    this.orientationLandscape = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 130:
                    this.rgColumns = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgColumns.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.ColumnsGallery_SelectionChanged);
                    break;
                case 131:
                    this.columnsOne = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 132:
                    this.columnsTwo = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 133:
                    this.columnsThree = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 134:
                    this.rgBreaks = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgBreaks.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.BreaksGallery_SelectionChanged);
                    break;
                case 135:
                    this.breaksPage = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 136:
                    this.breaksColumn = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 137:
                    this.breaksTextWrapping = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 138:
                    this.breaksNextPage = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 139:
                    this.breaksContinuous = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 140:
                    ((System.Windows.Controls.TextBox)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.ParagraphIndentTextBox_KeyDown);
                    break;
                case 141:
                    ((System.Windows.Controls.TextBox)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.ParagraphIndentTextBox_KeyDown);
                    break;
                case 142:
                    ((System.Windows.Controls.TextBox)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.ParagraphIndentTextBox_KeyDown);
                    break;
                case 143:
                    ((System.Windows.Controls.TextBox)(target)).KeyDown += new System.Windows.Input.KeyEventHandler(this.ParagraphIndentTextBox_KeyDown);
                    break;
                case 144:
                    this.rmbSelectTable = ((Microsoft.Windows.Controls.Ribbon.RibbonMenuButton)(target));
                    break;
                case 145:
                    this.rgcSelTblTables = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
                    break;
                case 146:
                    this.rgcSelTblViews = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryCategory)(target));
                    break;
                case 147:
                    this.rsbInsertMergeField = ((Microsoft.Windows.Controls.Ribbon.RibbonSplitButton)(target));
                    break;
                case 148:
                    this.rgInsSpecFld = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgInsSpecFld.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.rgInsSpecFld_SelectionChanged);
                    break;
                case 149:
                    this.rgcInsSpecFld_If = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 150:
                    this.rgcInsSpecFld_IncludeText = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 151:
                    this.rgcInsSpecFld_Date = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 152:
                    this.rsbInsertMergeBlock = ((Microsoft.Windows.Controls.Ribbon.RibbonSplitButton)(target));
                    break;
                case 153:
                    this.rtgbtnHighlightMergeFields = ((Microsoft.Windows.Controls.Ribbon.RibbonToggleButton)(target));
                    ((System.Windows.Controls.Primitives.ToggleButton)(this.rtgbtnHighlightMergeFields)).Checked += new System.Windows.RoutedEventHandler(this.rtgbtnHighlightMergeFields_Checked);
                    ((System.Windows.Controls.Primitives.ToggleButton)(this.rtgbtnHighlightMergeFields)).Unchecked += new System.Windows.RoutedEventHandler(this.rtgbtnHighlightMergeFields_Unchecked);
                    break;
                case 154:
                    this.rtgbtnShowFieldCodes = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    ((System.Windows.Controls.Primitives.ToggleButton)(this.rtgbtnShowFieldCodes)).Checked += new System.Windows.RoutedEventHandler(this.rrdbtnShowFieldCodes_Checked);
                    break;
                case 155:
                    this.rtgbtnShowFieldText = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    ((System.Windows.Controls.Primitives.ToggleButton)(this.rtgbtnShowFieldText)).Checked += new System.Windows.RoutedEventHandler(this.rrdbtnShowFieldText_Checked);
                    break;
                case 156:
                    this.rtgbtnPreviewMergeFields = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    ((System.Windows.Controls.Primitives.ToggleButton)(this.rtgbtnPreviewMergeFields)).Checked += new System.Windows.RoutedEventHandler(this.rrdbtnPreviewMergeFields_Checked);
                    break;
                case 157:
                    this.rsbMergeFinish = ((Microsoft.Windows.Controls.Ribbon.RibbonSplitButton)(target));
                    break;
                case 158:
                    this._cbStatusBar = ((Microsoft.Windows.Controls.Ribbon.RibbonCheckBox)(target));
                    break;
                case 159:
                    this.rbtnSetLanguage = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 160:
                    this.rbtnSpelling = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 161:
                    this.rbtnEnableSpellChecking = ((Microsoft.Windows.Controls.Ribbon.RibbonToggleButton)(target));
                    break;
                case 162:
                    this.rbtnEnableHyphenation = ((Microsoft.Windows.Controls.Ribbon.RibbonToggleButton)(target));
                    break;
                case 163:
                    this.rbtnProofingOptions = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 164:
                    this.TableGridLinesToggleButton = ((Microsoft.Windows.Controls.Ribbon.RibbonToggleButton)(target));
                    break;
                case 165:
                    this.rbtnInsertAbove = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 166:
                    this.rbtnInsertBelow = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 167:
                    this.rbtnInsertLeft = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 168:
                    this.rbtnInsertRight = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 169:
                    this.rbtnMergeCells = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 170:
                    this.rbtnSplitCells = ((Microsoft.Windows.Controls.Ribbon.RibbonButton)(target));
                    break;
                case 171:
                    this.TableCellAlignRadioBtnTL = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 172:
                    this.TableCellAlignRadioBtnTC = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 173:
                    this.TableCellAlignRadioBtnTR = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 174:
                    this.TableCellAlignRadioBtnTJ = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 175:
                    this.TableCellAlignRadioBtnCL = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 176:
                    this.TableCellAlignRadioBtnCC = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 177:
                    this.TableCellAlignRadioBtnCR = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 178:
                    this.TableCellAlignRadioBtnCJ = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 179:
                    this.TableCellAlignRadioBtnBL = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 180:
                    this.TableCellAlignRadioBtnBC = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 181:
                    this.TableCellAlignRadioBtnBR = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 182:
                    this.TableCellAlignRadioBtnBJ = ((Microsoft.Windows.Controls.Ribbon.RibbonRadioButton)(target));
                    break;
                case 183:
                    this.rgObjectPosition = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgObjectPosition.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.rgObjectPosition_SelectionChanged);
                    break;
                case 184:
                    this.rgiObjLeftAlign = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 185:
                    this.rgiObjCenterAlign = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 186:
                    this.rgiObjRightAlign = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 187:
                    this.rgObjSendToBack = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgObjSendToBack.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.rgObjSendToBack_SelectionChanged);
                    break;
                case 188:
                    this.rgiObjSendToBack = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 189:
                    this.rgiObjSendBackwards = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 190:
                    this.rgiObjSendBehindText = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 191:
                    this.rgObjBringToFront = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgObjBringToFront.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.rgObjBringToFront_SelectionChanged);
                    break;
                case 192:
                    this.rgiObjBringToFront = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 193:
                    this.rgiObjBringForward = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 194:
                    this.rgiObjBringInFrontOfText = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 195:
                    this.rgObjectTextWrap = ((Microsoft.Windows.Controls.Ribbon.RibbonGallery)(target));
                    this.rgObjectTextWrap.SelectionChanged += new System.Windows.RoutedPropertyChangedEventHandler<object>(this.rgObjectTextWrap_SelectionChanged);
                    break;
                case 196:
                    this.rgiTextWrapInLine = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 197:
                    this.rgiTextWrapTopBot = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 198:
                    this.rgiTextWrapSquare = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 199:
                    this.rgiTextWrapBehind = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 200:
                    this.rgiTextWrapInFrontOf = ((Microsoft.Windows.Controls.Ribbon.RibbonGalleryItem)(target));
                    break;
                case 201:
                    this._rctgTblTools = ((Microsoft.Windows.Controls.Ribbon.RibbonContextualTabGroup)(target));
                    break;
                case 202:
                    this._rctgObjTools = ((Microsoft.Windows.Controls.Ribbon.RibbonContextualTabGroup)(target));
                    break;
                case 203:
                    this.TextControlRulerBarHor = ((TXTextControl.WPF.RulerBar)(target));
                    break;
                case 204:
                    this.TextControlStatusBar = ((TXTextControl.WPF.StatusBar)(target));
                    break;
                case 205:
                    this.TextControlRulerBarVert = ((TXTextControl.WPF.RulerBar)(target));
                    break;
                case 206:
                    this.TxTextControl = ((TXTextControl.WPF.TextControl)(target));
                    this.TxTextControl.Changed               += new System.EventHandler(this.TxTextControl_Changed);
                    ((System.Windows.UIElement)(this.TxTextControl)).MouseLeftButtonUp += new System.Windows.Input.MouseButtonEventHandler(this.TxTextControl_MouseLeftButtonUp);
                    this.TxTextControl.ImageClicked          += new TXTextControl.ImageEventHandler(this.TxTextControl_ImageClicked);
                    this.TxTextControl.ImageDeleted          += new TXTextControl.ImageEventHandler(this.TxTextControl_ImageDeleted);
                    this.TxTextControl.ImageCreated          += new TXTextControl.ImageEventHandler(this.TxTextControl_ImageCreated);
                    this.TxTextControl.ImageSized            += new TXTextControl.ImageEventHandler(this.TxTextControl_ImageSized);
                    this.TxTextControl.ImageMoved            += new TXTextControl.ImageEventHandler(this.TxTextControl_ImageMoved);
                    this.TxTextControl.DocumentLinkClicked   += new TXTextControl.DocumentLinkEventHandler(this.TxTextControl_DocumentLinkClicked);
                    this.TxTextControl.HypertextLinkClicked  += new TXTextControl.HypertextLinkEventHandler(this.TxTextControl_HypertextLinkClicked);
                    this.TxTextControl.TextFrameDeactivated  += new TXTextControl.TextFrameEventHandler(this.TxTextControl_TextFrameDeactivated);
                    this.TxTextControl.TextFrameClicked      += new TXTextControl.TextFrameEventHandler(this.TxTextControl_TextFrameClicked);
                    this.TxTextControl.TextFrameDeleted      += new TXTextControl.TextFrameEventHandler(this.TxTextControl_TextFrameDeleted);
                    this.TxTextControl.TextFrameCreated      += new TXTextControl.TextFrameEventHandler(this.TxTextControl_TextFrameCreated);
                    this.TxTextControl.TextFrameSized        += new TXTextControl.TextFrameEventHandler(this.TxTextControl_TextFrameSized);
                    this.TxTextControl.TextFrameMoved        += new TXTextControl.TextFrameEventHandler(this.TxTextControl_TextFrameMoved);
                    ((System.Windows.UIElement)(this.TxTextControl)).KeyDown           += new System.Windows.Input.KeyEventHandler(this.TxTextControl_KeyDown);
                    ((System.Windows.UIElement)(this.TxTextControl)).KeyUp             += new System.Windows.Input.KeyEventHandler(this.TxTextControl_KeyUp);
                    ((System.Windows.UIElement)(this.TxTextControl)).Drop              += new System.Windows.DragEventHandler(this.TxTextControl_Drop);
                    ((System.Windows.UIElement)(this.TxTextControl)).DragEnter         += new System.Windows.DragEventHandler(this.TxTextControl_DragEnter);
                    ((System.Windows.UIElement)(this.TxTextControl)).DragOver          += new System.Windows.DragEventHandler(this.TxTextControl_DragOver);
                    this.TxTextControl.InputPositionChanged  += new System.EventHandler(this.TxTextControl_InputPositionChanged);
                    ((System.Windows.UIElement)(this.TxTextControl)).LostFocus         += new System.Windows.RoutedEventHandler(this.TxTextControl_LostFocus);
                    ((System.Windows.UIElement)(this.TxTextControl)).GotFocus          += new System.Windows.RoutedEventHandler(this.TxTextControl_GotFocus);
                    ((System.Windows.UIElement)(this.TxTextControl)).PreviewKeyDown    += new System.Windows.Input.KeyEventHandler(this.TxTextControl_PreviewKeyDown);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}

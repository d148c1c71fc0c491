/*
 * Wires a WPF user control around a TX Text Control editor, plus a hidden second editor that
 * methods use when their WithGui flag is false. The constructor builds the file and drag-drop
 * handlers, default list formats and save settings, then starts the editor read-only. Drag-drop
 * runs in three steps that share _FileDragDropHandler: DragEnter checks the dragged files,
 * DragOver sets the effect, and Drop asks for confirmation, opens the file, copies the text into
 * the annotation and saves it. Image and text-frame events refresh the contextual ribbon tabs and
 * update ParentView.TextChanged. Keyboard handlers override selected shortcuts, and the RTF getter
 * serializes either editor with the shared save settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Shapes;

using Microsoft.Practices.ServiceLocation;
using Telerik.Windows.Controls;

using TXTextControl;
using TXTextControl.Bookmarks;
using TXTextControl.Proofing;
using TXTextControl.WPF;

using NFDomainModel = Elvobex.Common;
using NFInfrastructureClient = Elvobex.Presentation.WPF.Infrastructure;
using NFResourceLib = Elvobex.Tools;
using System.Windows.Input;
using System.Windows.Threading;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    public partial class NFTextEditorViewUserControl : UserControl
    {
        #region constants

        bool _bHighlightFields = true;

        #endregion

        #region fields

        private string _strMergeDocPrefix = string.Empty;
        private string _strMergeDocPath = string.Empty;
        private StreamType _mergeStreamType = StreamType.MSWord;
        private string _strMergeExceptionMessage = string.Empty;

        /// <summary>
        /// Holds the message of the exception that made CheckStandardVersion switch to the standard
        /// version; it stays empty if the probe succeeded.
        /// </summary>
        private string _StdVerExcMessage = "";
        /// <summary>
        /// Pending text for the visible editor; ClearTextEditor empties it only when WithGui is
        /// true.
        /// </summary>
        private string _TextToLoadInTexteditor = "";

        #endregion

        #region ctor

        public NFTextEditorViewUserControl()
        {
            // Must run first, because every later step reads named XAML elements such as
            // DummyMenu, TxTextControl and rgcInsertTable.
            this.InitializeComponent();

            //set font
            SetDefaultFont();

            //set background
            LayoutRoot.Background = this.DummyMenu.Background;

            //Window title
            this.Title = "";


            //IsStandardVersion is called from constructor, because it is needed for initializing the Menubuttons. 
            IsStandardVersion = false;

            //Initialize handlers
            _FileHandler = new FileHandler(this, this.TxTextControl);
            // One instance serves all three drag events, so the CanDrop and FileName results from
            // DragEnter are still there when DragOver and Drop run.
            _FileDragDropHandler = new FileDragDropHandler();

            PopulateTableInsertMenuItem(10, 8, 15, 15, 2);

            // Keeps the gallery header as plain text so code elsewhere can compare against the
            // category name.
            _InsertTableGalleryCategory = this.rgcInsertTable.Header.ToString();

            _StyleNames = new List<string>();

            // Both default list formats use the same indents, so bulleted and numbered lists line
            // up when a user switches between them.
            _DefaultBulletedListFormat =
                new ListFormat(ListType.Bulleted)
                {
                    FormatCharacter = ListFormatCharacter.Dot,
                    LeftIndent = 100,
                    HangingIndent = 300
                };

            _DefaultNumberedListFormat =
                new ListFormat(ListType.Numbered)
                {
                    FirstNumber = 1,
                    FormatCharacter = ListFormatCharacter.Dot,
                    LeftIndent = 100,
                    HangingIndent = 300
                };

            // Used by GetRtfContentFromTextEditor for every RTF export; ImageSaveMode.Link writes
            // images as links rather than embedding them, and compression quality is 60.
            _InternalSaveSettings =
                new SaveSettings()
                {
                    ImageExportFilterIndex = 4,
                    ImageSaveMode = TXTextControl.ImageSaveMode.Link,
                    ImageCompressionQuality = 60
                };

            // The editor starts out read-only; nothing in this constructor turns editing on.
            SetTextEditorReadOnly(true);
        }
        #endregion

        #region public Properties
        /// <summary>
        /// Gets or sets the partent Infrastructure view that holds this view as an content.
        /// </summary>
        public NFInfrastructureClient.INFTextEditorView ParentView { get; set; }

        /// <summary>
        /// Set to false in the constructor; only CheckStandardVersion sets it to true, when probing
        /// application fields throws.
        /// </summary>
        public bool IsStandardVersion { get; private set; }
        public string Title { get; set; }

        #endregion


        #region Helper Methods

        private void SetDefaultFont()
        {
        }

        /// <summary>
        /// Yields null when DataContext is not an NFTextEditorViewModel; SetDirtyFlag and the F1
        /// handlers dereference it without checking.
        /// </summary>
        private NFTextEditorViewModel ViewModel => this.DataContext as NFTextEditorViewModel;

        #region Is StandardVersion
        /// <summary>
        /// Set IsStandardVersion to true if the application fields
        /// of the text control are not available.
        /// </summary>
        private void CheckStandardVersion()
        {
            // Runs at most once per instance. When TxTextControl is still null, the method returns
            // without setting _CheckedVersion, so a later call can still perform the probe.
            if (this._CheckedVersion || this.TxTextControl == null) { return; }
            try
            {
                // The returned value is discarded; only whether the call throws matters, and any
                // exception type counts as the standard version.
                var appFields = this.TxTextControl.ApplicationFields.GetItem();
            }
            catch (Exception ex)
            {
                _StdVerExcMessage = ex.Message;
                IsStandardVersion = true;
            }
            //Set checked flags
            this._CheckedVersion = true;
        }

        #endregion

        #region Header Main Events

        /// <summary>
        /// Gets the assembly information product name.
        /// </summary>
        public static string ProductName
        {
            // Reads the product attribute of the assembly containing this code on every access;
            // nothing is cached.
            get
            {
                var assemblyProduct = (AssemblyProductAttribute)Attribute.GetCustomAttribute(
                    Assembly.GetExecutingAssembly(), typeof(AssemblyProductAttribute));

                return assemblyProduct.Product;
            }
        }

        private void About()
        {
            NFInfrastructureClient.NFHelpProvider.ShowHelp(null);
        }
        #endregion

        /// <summary>
        /// Registers the first change of the annotation text as an undoable action
        /// and publishes the content changed event.
        /// </summary>
        private void ContentChanged()
        {
            // Reads the view model through ParentView rather than through DataContext.
            var viewModel = this.ParentView.ViewModel;
            // AnnotationTextChanged works as a latch: the first qualifying change sets it, and
            // every later call skips recording until other code resets it. No change is recorded
            // while the command manager is busy or while ContentChangeEvents is off.
            if (viewModel.ContentChangeEvents
                && !viewModel.CommandManager.IsBusy
                && !viewModel.CommandManager.AnnotationTextChanged)
            {
                // The latch is set before the action is added, so a reentrant call during
                // AddEditAnnotationAction cannot record a second action.
                viewModel.CommandManager.AnnotationTextChanged = true;
                // Records one undo step for the property "ContentText" of type System.String, with
                // the text captured before the first change as the old value and the current
                // ContentText as the new value.
                viewModel.CommandManager.AddEditAnnotationAction(
                    viewModel.InfrastructureClientService.ActiveOpenStructureItemViewModel,
                    viewModel.Annotation,
                    "ContentText",
                    "System.String",
                    viewModel.InfrastructureClientService.AnnotationTextBeforeFirstChange,
                    viewModel.Annotation.ContentText);
                // Subscribers receive the Id of the annotation's parent, not of the annotation
                // itself.
                viewModel.EventAggregator.GetEvent<NFInfrastructureClient.NFAnnotationContentChangedEvent>()
                    .Publish(viewModel.Annotation.GetParent().Id);
            }
        }

        /// <summary>
        /// Scrolls the text editor to the given text position.
        /// </summary>
        private void ScrollToTextPosition(int TextPosition)
        {
            // Any failure, such as an index outside the collections, is swallowed and leaves the
            // scroll position unchanged.
            try
            {
                System.Windows.Point scrollLocation;
                // Only the vertical position is computed; X is always 0. Example: TextPosition 10
                // in a 50-character text scrolls to the Y bound of TextChars[11], while a position
                // of 50 or more takes the Y bound of the line indexed by Lines.Count.
                if (TextPosition < this.TxTextControl.TextChars.Count)
                {
                    scrollLocation = new System.Windows.Point(0, this.TxTextControl.TextChars[TextPosition + 1].Bounds.Y);
                }
                else
                {
                    scrollLocation = new System.Windows.Point(0, this.TxTextControl.Lines[this.TxTextControl.Lines.Count].TextBounds.Y);
                }
                // Assigning ScrollLocation is what actually scrolls the editor; nothing above this
                // line moves the view.
                this.TxTextControl.ScrollLocation = scrollLocation;
            }
            catch { }
        }

        /// <summary>
        /// Returns the number of the page that contains the whole field, or 0 if there is none.
        /// </summary>
        private int GetPageOfField(HypertextLink field, bool WithGui = true)
        {
            // Pages are taken from the editor chosen by WithGui, so page numbers refer to that
            // editor's layout.
            TXTextControl.WPF.TextControl txTextControl = WithGui ? this.TxTextControl : this.TxTextControlNonGui;

            foreach (TXTextControl.Page page in txTextControl.GetPages())
            {
                // The field must lie entirely inside one page. Example: a page with Start 100 and
                // Length 50 ends at 150; a field with Start 140 and Length 10 ends at 150 and
                // matches, while Length 11 ends at 151 and fails. A field that spans a page break
                // therefore yields 0.
                if (field.Start >= page.Start
                    && field.Start + field.Length <= page.Start + page.Length)
                {
                    return page.Number;
                }
            }
            return 0;
        }

        #endregion

        #region Event Implementations

        #region Events for manipulating the underlying document

        private void TxTextControl_Drop(object sender, DragEventArgs e)
        {
            // Drops are ignored unless the editor is in edit mode, so the read-only state set in
            // the constructor also blocks file drops.
            if (this.TxTextControl.EditMode != EditMode.Edit) { return; }
            // CanDrop was computed by CheckDraggedFiles during DragEnter.
            if (!_FileDragDropHandler.CanDrop) { return; }

            // Without the infrastructure service the drop is dropped silently, before the user is
            // asked anything.
            var infrastructureClientService = ServiceLocator.Current.GetInstance<NFInfrastructureClient.INFInfrastructureClientService>();
            if (infrastructureClientService == null) { return; }

            // Asks whether the existing content should be replaced, with No as the default answer.
            var msgResult = infrastructureClientService.ShowMessageBox(NFResourceLib.Strings.NFTextEditorViewUserControl_TxTextControl_Drop_Möchten_Sie_den_vorhandenen_Inhalt_ersetzen_
                , NFResourceLib.Strings.NFTextEditorViewUserControl_TxTextControl_Drop_Bestätigung
                , NFDomainModel.NFMessageBoxButton.YesNo
                , NFDomainModel.NFMessageBoxImage.Question
                , NFDomainModel.NFMessageBoxResult.No);
            // Only an explicit No cancels; any other result goes on to open the file.
            if (msgResult == NFDomainModel.NFMessageBoxResult.No) { return; }

            //Store the dropped file name in the file handler
            _FileHandler.DocumentFileName = _FileDragDropHandler.FileName;

            try
            {
                // The follow-up steps run only when FileOpen reports success. TextChanged is set
                // first, then the annotation text is refreshed from the editor, then the
                // annotation is saved.
                if (_FileHandler.FileOpen())
                {
                    this.ParentView.TextChanged = true;
                    RefreshAnnotationText();
                    infrastructureClientService.SaveCurrentAnnotation(true, false, false); //Ohne speichern verliert ggfls. QR-Text!!!!!!!!!!!!!!!!
                }
                // The cursor override is cleared on both the success path and the exception path,
                // so it cannot stay overridden after the drop.
                Mouse.OverrideCursor = null;
            }
            catch (Exception ex)
            {
                Mouse.OverrideCursor = null;
                // The localized prefix and the exception message are concatenated into a single
                // warning text.
                infrastructureClientService.ShowMessageBox(NFResourceLib.Strings.NFTextEditorViewUserControl_TxTextControl_Drop_ + ex.Message
                    , NFResourceLib.Strings.NFTextEditorViewUserControl_TxTextControl_Drop_Fehler_beim_Öffnen
                    , NFDomainModel.NFMessageBoxButton.OK
                    , NFDomainModel.NFMessageBoxImage.Warning);
            }
        }

        private void TxTextControl_DragEnter(object sender, DragEventArgs e)
        {
            // The file-drop data is cast to a string array, and CheckDraggedFiles decides CanDrop
            // and FileName from it for the later DragOver and Drop events.
            _FileDragDropHandler.CheckDraggedFiles((string[])e.Data.GetData(DataFormats.FileDrop));
        }

        private void TxTextControl_DragOver(object sender, DragEventArgs e)
        {
            if (_FileDragDropHandler.CanDrop)
            {
                // Effects is set only for acceptable files; otherwise WPF keeps its own effect for
                // the event.
                e.Effects = _FileDragDropHandler.GetDragDropEffect(e.AllowedEffects);
            }
        }

        /// <summary>
        /// Updates Tables ribbon tab-group visibility based on current input position.
        /// If input position is in a table cell the Tables ribbon tab-group appears;
        /// otherwise, it is hidden.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxTextControl_InputPositionChanged(object sender, EventArgs e)
        {
            // GetItem returns the table at the input position, or null outside any table, and that
            // null test drives the tab group's visibility.
            var table = this.TxTextControl.Tables.GetItem();

            bool displayTableContextualTabGroup = (table != null);

            _rctgTblTools.Visibility =
                displayTableContextualTabGroup ? Visibility.Visible : Visibility.Collapsed;

            if (displayTableContextualTabGroup)
            {
                var cell = table.Cells.GetItem();

                // Button states are refreshed only while ribbon tab index 5 is selected, so this
                // check depends on the tab order defined in the XAML.
                if (this._ribbon.SelectedIndex == 5 /*tab-blPanel*/)
                {
                    EnableSplitAndMergeBtns(table);
                    // The alignment buttons are enabled only when a cell is found at the input
                    // position; CheckTblCellAlignBtns still receives the cell even when it is
                    // null.
                    EnableTblCellAlignBtns((cell != null));
                    CheckTblCellAlignBtns(cell);
                    EnableInsertBtns(table);
                }
            }


        }

        private void rulerBarHor_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Right-clicking the horizontal ruler opens the editor's tab-stop dialog.
            this.TxTextControl.TabDialog();
        }

        private void TxTextControl_TextFrameDeactivated(object sender, TextFrameEventArgs e)
        {
            // Every selection-related handler in this region calls GetSelectedObject before
            // UpdateContextualObjectTabGroup, in this order.
            GetSelectedObject();
            UpdateContextualObjectTabGroup();
        }

        private void TxTextControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            GetSelectedObject();
            UpdateContextualObjectTabGroup();
        }

        private void TxTextControl_ImageClicked(object sender, ImageEventArgs e)
        {
            GetSelectedObject();
            UpdateContextualObjectTabGroup();
        }

        private void TxTextControl_ImageDeleted(object sender, ImageEventArgs e)
        {
            GetSelectedObject();
            UpdateContextualObjectTabGroup();
            // This is an assignment, not an OR, so a deletion outside edit mode sets TextChanged
            // back to false even if it was true before.
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        private void TxTextControl_ImageCreated(object sender, ImageEventArgs e)
        {
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
            // Inserted images are forced inline as characters. That change modifies the document,
            // so TextChanged is set to true regardless of the edit mode.
            if (e.Image.InsertionMode != ImageInsertionMode.AsCharacter)
            {
                e.Image.InsertionMode = ImageInsertionMode.AsCharacter;
                this.ParentView.TextChanged = true;
            }
        }

        private void TxTextControl_ImageSized(object sender, ImageEventArgs e)
        {
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        private void TxTextControl_ImageMoved(object sender, ImageEventArgs e)
        {
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        private void TxTextControl_TextFrameClicked(object sender, TextFrameEventArgs e)
        {
            GetSelectedObject();
            UpdateContextualObjectTabGroup();
        }

        private void TxTextControl_TextFrameDeleted(object sender, TextFrameEventArgs e)
        {
            GetSelectedObject();
            UpdateContextualObjectTabGroup();
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        private void TxTextControl_TextFrameCreated(object sender, TextFrameEventArgs e)
        {
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        private void TxTextControl_TextFrameSized(object sender, TextFrameEventArgs e)
        {
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        private void TxTextControl_TextFrameMoved(object sender, TextFrameEventArgs e)
        {
            this.ParentView.TextChanged = this.TxTextControl.EditMode == EditMode.Edit;
        }

        #endregion

        #region Events for keyboard interaction

        private void TxTextControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Marking F1 handled in the preview phase stops the normal KeyDown routing for the
            // same key press.
            if (e.Key == Key.F1)
            {
                this.ViewModel.OnHelp();
                e.Handled = true;
            }
        }

        private void TxTextControl_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.A:
                    //STRG + A ==> Select all text of internal editor.
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        this.TxTextControl.SelectAll();
                    }
                    break;

                case Key.F:
                case Key.B:
                    //STRG + SHIFT + B / F ==> toggle bold formatting
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        try
                        {
                            this.TxTextControl.Selection.Bold = !this.TxTextControl.Selection.Bold;
                            e.Handled = true;
                        }
                        catch { }
                    }
                    break;

                case Key.O:
                    //STRG + O ==> 'Öffnen'
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        // If the document has unsaved changes and FileSaveQuestion returns false,
                        // the open is cancelled before any state changes.
                        if (_FileHandler.DocumentDirty)
                        {
                            if (!FileSaveQuestion()) { return; }
                        }
                        // Clears a file name left over from an earlier open or drop before
                        // FileOpen runs.
                        _FileHandler.DocumentFileName = "";
                        _FileHandler.FileOpen();
                    }
                    break;

                case Key.S:
                    //STRG + S --> Speichert den aktuellen Text in die TXTextControl (NICHT IN DEN ELVOBEX-TEXT !!!!!!!!!)
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        try
                        {
                            var infrastructureClientService = ServiceLocator.Current.GetInstance<NFInfrastructureClient.INFInfrastructureClientService>();
                            if (infrastructureClientService == null) { return; }

                            RefreshAnnotationText(); //Auf jeden Fall den aktuellen Text der TXTextControl in die Annotation-Eigenschaft laden, auch wenn nicht gespeichert wird!!!!!!!
                            infrastructureClientService.SaveCurrentAnnotation(true, true);
                        }
                        catch (Exception ex)
                        {
                            // Save errors go to a plain WPF message box, so they are shown even
                            // though the service path may have failed.
                            System.Windows.MessageBox.Show(ex.Message, NFResourceLib.Strings.NFTextEditorViewUserControl_TxTextControl_KeyDown_Error_saving_document,
                                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                    break;

                case Key.C:
                    //STRG + C ==> Copy
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        try
                        {
                            // Copying is forced only when an image or text frame is selected;
                            // otherwise the key is not marked handled and the editor's own copy
                            // runs.
                            var frame = this.TxTextControl.Frames.GetItem();
                            if (frame is TXTextControl.Image || frame is TXTextControl.TextFrame)
                                this.TxTextControl.Copy();
                        }
                        catch
                        { }
                    }
                    break;

                case Key.X:
                    //STRG + X ==> Cut 
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        try
                        {
                            // Same frame test as copy: only an image or text frame triggers the
                            // explicit Cut.
                            var frame = this.TxTextControl.Frames.GetItem();
                            if (frame is TXTextControl.Image || frame is TXTextControl.TextFrame)
                                this.TxTextControl.Cut();
                        }
                        catch
                        { }
                    }
                    break;

                case Key.V:
                    //STRG + V --> Improves paste operation: if data is HTML then purge it before inserting it; QR-Links are pasted unchanged
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & (ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        try
                        {
                            // Only HTML clipboard content is intercepted; for any other format
                            // Handled stays false and the editor performs its own paste.
                            if (Clipboard.ContainsData(DataFormats.Html))
                            {
                                string html = (string)System.Windows.Clipboard.GetData(DataFormats.Html);

                                // Links with the elvobex scheme are pasted unchanged so they stay
                                // clickable; all other HTML is purged and loaded into the
                                // selection. The match is case-insensitive but requires the link
                                // at the very start of the HTML.
                                if (html.ToLower().StartsWith("<a href=\"elvobex:")) //QR-Link
                                {
                                    this.TxTextControl.Paste();
                                }
                                else
                                {

                                    // Default load settings are used for the purged HTML snippet.
                                    var loadSettings = new LoadSettings();

                                    // The purged HTML replaces the current selection rather than
                                    // the whole document.
                                    this.TxTextControl.Selection.Load(Tools.NFHtmlTools.PurgeHtmlSnippetForTextEditor(html), TXTextControl.StringStreamType.HTMLFormat, loadSettings);
                                }

                                // Marks the key handled so the editor does not paste the same
                                // content a second time.
                                e.Handled = true;
                            }
                        }
                        catch { }
                    }
                    break;

                case Key.Home:
                    //HOME --> Set input cursor to the start of the current line
                    if ((Keyboard.Modifiers & ModifierKeys.Control) == 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Shift) == 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Alt) == 0)
                    {
                        //Set InputPosition at the begin of the current line
                        var inputPosition = new InputPosition(TxTextControl.InputPosition.Page,
                                                                TxTextControl.InputPosition.Line, 0);
                        TxTextControl.InputPosition = inputPosition;
                        e.Handled = true;
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Shift) == 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Alt) == 0)
                    { //STRG + HOME --> Set input cursor to the start of the document
                        var inputPosition = new InputPosition(1, 1, 0);
                        TxTextControl.InputPosition = inputPosition;
                        e.Handled = true;
                    }
                    else if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                             (Keyboard.Modifiers & ModifierKeys.Shift) != 0 &&
                             (Keyboard.Modifiers & ModifierKeys.Alt) == 0)
                    { //CTRL + SHIFT + HOME --> Select from the start of the document to the input position
                        // Selection starts at 0 and its length is the input position. Example:
                        // with the cursor at text position 42, the first 42 characters are
                        // selected. Shift+Home without Control matches no branch here and is left
                        // to the editor.
                        var selection = new Selection(0, TxTextControl.InputPosition.TextPosition);
                        TxTextControl.Selection = selection;
                        e.Handled = true;
                    }
                    break;

                case Key.Insert:
                    //INSERT --> Toggle insert and overwrite mode
                    if ((Keyboard.Modifiers & (ModifierKeys.Control | ModifierKeys.Shift | ModifierKeys.Alt)) == 0)
                    {
                        // Switches between insert and overwrite. Handled is not set, so the editor
                        // also receives the Insert key.
                        TxTextControl.InsertionMode = TxTextControl.InsertionMode == TXTextControl.InsertionMode.Insert
                            ? TXTextControl.InsertionMode.Overwrite
                            : TXTextControl.InsertionMode.Insert;
                    }
                    break;

                case Key.Delete:
                    //DEL --> Remove the selected image or text frame
                    try
                    {
                        // Only a selected image or text frame is removed. Handled is not set, and
                        // errors are ignored, so ordinary text deletion proceeds as usual.
                        var frame = this.TxTextControl.Frames.GetItem();
                        if (frame is TXTextControl.Image || frame is TXTextControl.TextFrame)
                            this.TxTextControl.Frames.Remove(frame);
                    }
                    catch
                    { }
                    break;

                case Key.D:
                case Key.E:
                case Key.G:
                case Key.H:
                case Key.J:
                    break;

                case Key.I:
                    //STRG+SHIFT+I --> Toggle format italic
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        try
                        {
                            TxTextControl.Selection.Italic = !TxTextControl.Selection.Italic;
                            e.Handled = true;
                        }
                        catch { }
                    }
                    break;

                case Key.K:
                    //STRG+SHIFT+K --> Toggle format italic
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        try
                        {
                            TxTextControl.Selection.Italic = !TxTextControl.Selection.Italic;
                            e.Handled = true;
                        }
                        catch { }
                    }
                    break;
                case Key.U:
                    //STRG+SHIFT+U --> Toggle format underline
                    if ((Keyboard.Modifiers & ModifierKeys.Control) != 0 &&
                        (Keyboard.Modifiers & ModifierKeys.Shift) != 0)
                    {
                        try
                        {
                            // This toggle alternates between two underline styles: dotted becomes
                            // single-line, and anything else, including no underline, becomes
                            // dotted. Example: plain text becomes dotted, then single-line, then
                            // dotted again.
                            if (TxTextControl.Selection.Underline == TXTextControl.FontUnderlineStyle.Dotted)
                            {
                                TxTextControl.Selection.Underline = TXTextControl.FontUnderlineStyle.SingleLine;
                            }
                            else
                            {
                                TxTextControl.Selection.Underline = TXTextControl.FontUnderlineStyle.Dotted;
                            }
                            e.Handled = true;
                        }
                        catch { }
                    }
                    break;

                case Key.F1:
                    this.ViewModel.OnHelp();
                    break;
            }
        }

        private void TxTextControl_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                default:
                    break;
            }
        }
        #endregion
        #endregion
        #region File and clipboard operations

        public void ShutDown()
        {
            // Only a user dictionary that exists is saved.
            if (_UserDictionary != null)
            {
                try
                {
                    // The dictionary is written to a folder in the user's Personal folder, with
                    // the folder name taken from a resource string. The ZetaLongPaths helpers are
                    // used so paths longer than the classic limit still work.
                    string savePath = ZetaLongPaths.ZlpPathHelper.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), NFResourceLib.Strings._89d033e1_27h6_483f_bb64_d73db0535d8b);
                    if (!ZetaLongPaths.ZlpIOHelper.DirectoryExists(savePath))
                    {
                        ZetaLongPaths.ZlpIOHelper.CreateDirectory(savePath);
                    }
                    // One file per culture, for example "UserDictionary_de-DE.txd" when the
                    // current culture is de-DE; any failure while saving is swallowed.
                    string strFileName = ZetaLongPaths.ZlpPathHelper.Combine(savePath, "UserDictionary_" + Thread.CurrentThread.CurrentCulture.Name + ".txd");
                    _UserDictionary.Save(strFileName);
                }
                catch { }
            }
        }

        #endregion

        public void SetDirtyFlag(bool Dirty)
        {
            // Keeps the file handler's dirty state and the view model's ContentEdited flag in
            // step.
            _FileHandler.DocumentDirty = Dirty;
            this.ViewModel.ContentEdited = Dirty;
        }




        #region Write and Read for merging and input
        /// <summary>
        /// Clears the text editor, or the hidden helper-TX-Texteditor if WithGui is false.
        /// </summary>
        public void ClearTextEditor(bool WithGui = true)
        {
            TXTextControl.WPF.TextControl txTextControl = WithGui ? this.TxTextControl : this.TxTextControlNonGui;

            //Ansonsten die globale Variable _TextToLoadInTexteditor leeren, damit keine alten Texte mit späteren Loaded-Events in die TextEditor-TXControl geladen werden.
            if (WithGui)
            { _TextToLoadInTexteditor = ""; }

            // An editor that is not loaded is left untouched.
            if (!txTextControl.IsLoaded) { return; }

            try
            {
                // Loading an empty plain-text string is what clears the editor; any exception is
                // ignored.
                txTextControl.Load("", TXTextControl.StringStreamType.PlainText);
            }
            catch { }
        }


        #region Get the content of the TXTextControl


        /// <summary>
        /// Returns the current rich text format (RTF) content from the TXTextControl
        /// by setting the TXSaveSettings externally.
        /// This setting is important for can save the sublines prefixes.
        /// </summary>
        /// <param name="WithGui">True for the visible text control, false for the hidden helper text control.</param>
        /// <returns>The content of the text control as RTF.</returns>
        public string GetRtfContentFromTextEditor(bool WithGui = true)
        {
            TXTextControl.WPF.TextControl txTextControl = WithGui ? this.TxTextControl : this.TxTextControlNonGui;

            // Both the chosen editor and this control (_Loaded) must be loaded; otherwise a fixed
            // RTF string is returned without calling Save.
            if (!txTextControl.IsLoaded
                || !_Loaded)
            {
                return "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}";
            }

            string sRtfText = "";
            try
            {
                // Uses the shared _InternalSaveSettings from the constructor, so images are
                // written as links.
                txTextControl.Save(out sRtfText, StringStreamType.RichTextFormat, _InternalSaveSettings);
            }
            catch (Exception ex)
            {
                // The exception is written to a file and then replaced by a marker string. Callers
                // have to compare the result with that marker, because it is not valid RTF.
                NFResourceLib.NFDebugTools.WriteExceptionToFile(ex, @"Exception_GetRtfContentFromTextEditor.txt");
                return "~~~ERROR$$$~~~"; //return an error marker
            }
            return sRtfText;
        }

        #endregion


        #endregion
    }
}

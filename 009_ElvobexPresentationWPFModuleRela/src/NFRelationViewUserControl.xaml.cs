/*
 * Runs the relation table view: it sets the Telerik rich-text composition catalog, hooks Telerik
 * drag-and-drop onto each cell ListBox as it loads, and clears other boxes' selections when a new
 * box is selected. A drag begins in OnDragInitialize, which stores the NFRelationCellRowViewModel
 * in a payload. OnDragOver then accepts or rejects each target, and OnDrop asks the view model to
 * move or copy a list item or to reorder a column. Annotation RTF is loaded into
 * FlowDocumentScrollViewer controls, which are remembered by node Id so that
 * NFAnnotationContentChangedEvent can reload them. Focus changes are published through the event
 * aggregator and mirrored in RecentPaneWithFocus, and Initialize clears the remembered boxes,
 * viewers and last selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.ServiceLocation;
using Elvobex.Common;
using Elvobex.Presentation.WPF.Infrastructure;
using Elvobex.Tools;
using Telerik.Windows.Controls;
using Telerik.Windows.DragDrop;
using Telerik.Windows.DragDrop.Behaviors;
using Telerik.Windows.Documents.UI.Extensibility;
using Telerik.Windows.Documents.FormatProviders.Html;
using Telerik.Windows.Documents.FormatProviders.OpenXml.Docx;
using Telerik.Windows.Documents.FormatProviders.Pdf;
using Telerik.Windows.Documents.FormatProviders.Rtf;
using Telerik.Windows.Documents.FormatProviders.Txt;
using Telerik.Windows.Documents.FormatProviders.Xaml;
using Telerik.Windows.Documents.Proofing;
using Telerik.Windows.Controls.RichTextBoxUI;
using Telerik.Windows.Controls.RichTextBoxUI.Dialogs;
using DragEventArgs = Telerik.Windows.DragDrop.DragEventArgs;
using GiveFeedbackEventArgs = Telerik.Windows.DragDrop.GiveFeedbackEventArgs;

#pragma warning disable 1591

namespace Elvobex.Presentation.WPF.Module.Relations
{
    /// <summary> 
    /// Interaktionslogik für NFRelationViewUserControl.xaml 
    /// </summary> 
    public partial class NFRelationViewUserControl : UserControl
    {
        /// <summary>
        /// Attached brush for header backgrounds, light gray unless set; it is read and written
        /// through SetHeaderBackground and GetHeaderBackground below.
        /// </summary>
        public static readonly DependencyProperty HeaderBackgroundProperty = DependencyProperty.RegisterAttached("HeaderBackground", typeof(Brush), typeof(NFRelationPane), new PropertyMetadata(Brushes.LightGray));

        /// <summary>
        /// Maps a node Id to the FlowDocumentScrollViewer that shows that node's annotation.
        /// RtfViewer_Loaded fills it, and AnnotationContentChanged uses it to find the viewer to
        /// reload. Only the first viewer registered for an Id is kept.
        /// </summary>
        private readonly Dictionary<Guid, FlowDocumentScrollViewer> _DocumentViewers;
        private readonly IEventAggregator _EventAggregator;
        /// <summary>
        /// Every cell ListBox that has raised Loaded, each added once. It is used to clear the
        /// selections of other boxes and to add or remove the drag-drop handlers in bulk.
        /// </summary>
        private readonly List<ListBox> _ListBoxes;

        private int _DragDropEventCount;
        private Point _DragStartPoint;
        private bool _DragStarted;
        private MemoryStream _GridConfigMemStream;
        /// <summary>
        /// Reentrancy guard for CellListBox_SelectionChanged. Setting SelectedIndex on other boxes
        /// raises SelectionChanged again, and this flag makes those nested calls return at once.
        /// </summary>
        private bool _IgnoreSelection;
        /// <summary>
        /// The ListBox holding the current selection. It is null after construction and after
        /// Initialize, which sends the next selection change down the branch that clears all other
        /// boxes.
        /// </summary>
        private ListBox _LastSelectedListBox;
        /// <summary>
        /// A false value makes the next OnDragInitialize from a ListBox skip starting a drag. That
        /// call then sets it back to true, so exactly one drag start is blocked.
        /// </summary>
        private bool _NextDragInitializeAllowed = true;
        private NFRelationColumn _SelectedRelationColumn;
        private int _TriggerRefresh;
        private bool _GotFocus;

        public NFRelationViewUserControl()
        {
            // Assigns the static RadCompositionInitializer.Catalog to the listed format providers,
            // mini toolbars, context menu, dictionary and rich-text dialogs. Because the property
            // is static, the setting is not limited to this control.
            RadCompositionInitializer.Catalog =
                new TypeCatalog(typeof(XamlFormatProvider), typeof(RtfFormatProvider),
                                typeof(DocxFormatProvider), typeof(PdfFormatProvider),
                                typeof(HtmlFormatProvider), typeof(TxtFormatProvider),

                                typeof(SelectionMiniToolBar), typeof(ImageMiniToolBar),
                                typeof(System.Windows.Controls.ContextMenu),

                                typeof(RadEn_USDictionary),

                                typeof(AddNewBibliographicSourceDialog), typeof(ChangeEditingPermissionsDialog),
                                typeof(EditCustomDictionaryDialog), typeof(FindReplaceDialog),
                                typeof(FloatingBlockPropertiesDialog), typeof(FontPropertiesDialog),
                                typeof(ImageEditorDialog), typeof(InsertCaptionDialog),
                                typeof(InsertCrossReferenceWindow), typeof(InsertDateTimeDialog),
                                typeof(InsertTableDialog), typeof(InsertTableOfContentsDialog),
                                typeof(ManageBibliographicSourcesDialog), typeof(ManageBookmarksDialog),
                                typeof(ManageStylesDialog), typeof(NotesDialog),
                                typeof(ProtectDocumentDialog), typeof(RadInsertHyperlinkDialog),
                                typeof(RadInsertSymbolDialog), typeof(RadParagraphPropertiesDialog),
                                typeof(SetNumberingValueDialog), typeof(SpellCheckingDialog),
                                typeof(StyleFormattingPropertiesDialog), typeof(TableBordersDialog),
                                typeof(TablePropertiesDialog), typeof(TabStopsPropertiesDialog),
                                typeof(UnprotectDocumentDialog), typeof(WatermarkSettingsDialog)
                    );

            InitializeComponent();

            // Both collections start empty and fill as cell list boxes and annotation viewers
            // raise Loaded.
            _ListBoxes = new List<ListBox>();
            _DocumentViewers = new Dictionary<Guid, FlowDocumentScrollViewer>();

            // Resolves the shared event aggregator from the service locator.
            // AnnotationContentChanged is subscribed on the UI thread because it rewrites
            // FlowDocument content.
            _EventAggregator = ServiceLocator.Current.GetInstance<IEventAggregator>();
            _EventAggregator.GetEvent<NFAnnotationContentChangedEvent>().Subscribe(AnnotationContentChanged, ThreadOption.UIThread);
        }

        /// <summary>
        /// Typed view of DataContext. It is null when DataContext is not an NFRelationViewModel,
        /// and the handlers below dereference it without a check.
        /// </summary>
        public NFRelationViewModel ViewModel
        {
            get { return DataContext as NFRelationViewModel; }
        }

        public static void SetHeaderBackground(DependencyObject element, Brush value)
        {
            element.SetValue(HeaderBackgroundProperty, value);
        }

        public static Brush GetHeaderBackground(DependencyObject element)
        {
            return (Brush) element.GetValue(HeaderBackgroundProperty);
        }

        private static T FindAnchestor<T>(DependencyObject current) where T : DependencyObject
        {
            do
            {
                if (current is T)
                {
                    return (T) current;
                }
                current = VisualTreeHelper.GetParent(current);
            } while (current != null);
            return null;
        }

        private void CellListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Nested SelectionChanged events caused by the SelectedIndex writes further down
            // arrive here and are swallowed.
            if (_IgnoreSelection)
            {
                e.Handled = true;
                return;
            }
            _IgnoreSelection = true;

            var currentListBox = sender as ListBox;
            // On the first selection after construction or Initialize, every other box that still
            // has a selection is cleared, leaving at most this box selected.
            if (_LastSelectedListBox == null)
            {
                _IgnoreSelection = true;
                // Alle Boxen außer der aktuellen deselektionieren
                foreach (var listBox in _ListBoxes)
                {
                    if (listBox != currentListBox && listBox.SelectedIndex >= 0)
                    {
                        listBox.SelectedIndex = -1;
                    }
                }
                // Existiert auch aktuell eine Selektion? (e.AddedItems enthält die neu selektierten Elementen, e.RemovedItems die abgewählten)
                if (e.AddedItems.Count == 0)
                {
                    // A change that only removed items leaves this box unselected as well, but it
                    // still becomes the last selected box.
                    currentListBox.SelectedIndex = -1;
                }
                _LastSelectedListBox = currentListBox;
            }
            else if (_LastSelectedListBox != currentListBox)
            {
                // When the selection moves to a different box, the previous box is cleared first.
                // If the new box then reports no selected index although items were added, the
                // first added item is selected again while the guard is still set.
                _LastSelectedListBox.SelectedIndex = -1;
                _LastSelectedListBox = currentListBox;
                if (currentListBox.SelectedIndex == -1 && e.AddedItems.Count > 0)
                {
                    currentListBox.SelectedItem = e.AddedItems[0] as NFRelationCellRowViewModel;
                }
            }
            // A change inside the same box needs no extra work. The guard is released and the
            // event is marked handled, so it stops bubbling to enclosing selectors.
            _IgnoreSelection = false;
            e.Handled = true;
        }

        private void CellListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // WPF raises Loaded again each time an element re-enters a loaded tree. The Contains
            // check keeps the handlers from being attached to the same box twice.
            if (sender is ListBox && !_ListBoxes.Contains(sender as ListBox))
            {
                var listBox = sender as ListBox;

                DragDropManager.AddDragInitializeHandler(listBox, OnDragInitialize);
                DragDropManager.AddDragOverHandler(listBox, OnDragOver);
                DragDropManager.AddGiveFeedbackHandler(listBox, OnGiveFeedback);
                DragDropManager.AddDragDropCompletedHandler(listBox, OnDragCompleted);
                DragDropManager.AddDropHandler(listBox, OnDrop);

                // Registering the box here lets it take part in selection clearing and in
                // EnableDragDrop.
                _ListBoxes.Add(listBox);
            }
        }

        private void CellListBox_DoubleClick(object sender, MouseButtonEventArgs e)
        {
            var listBoxItem = sender as ListBoxItem;
            if (listBoxItem != null)
            {
                var cellRowVM = listBoxItem.Content as NFRelationCellRowViewModel;
                if (cellRowVM != null)
                {
                    // A double click on a row that is not in edit mode views the document if
                    // possible and otherwise opens it. When neither is possible, nothing happens.
                    if (!cellRowVM.IsEditMode)
                    {
                        if (cellRowVM.CanViewDocument())
                        {
                            cellRowVM.OnViewDocument();
                        }
                        else
                        if (cellRowVM.CanOpenDocument())
                        {
                            cellRowVM.OnOpenDocument();
                        }
                    }
                }
            }
        }

        private void CellListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var listBox = sender as ListBox;
                if (listBox != null && listBox.SelectedItem is NFRelationCellRowViewModel)
                {
                    var vm = listBox.SelectedItem as NFRelationCellRowViewModel;
                    if (vm.IsEditMode)
                    {
                        // In edit mode, Escape calls OnEditCellRow here instead of clearing
                        // IsEditMode directly as the header and row-name handlers do. The
                        // annotation edit flag is then cleared as well.
                        vm.OnEditCellRow();
                    }
                    if (vm.IsAnnotationEditMode)
                    {
                        vm.IsAnnotationEditMode = false;
                    }
                    // Escape is marked handled only when a cell row is selected; otherwise it
                    // stays unhandled.
                    e.Handled = true;
                }
            }
        }

        private void ColumnHeaderCellListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var listBox = sender as ListBox;
                if (listBox != null && listBox.SelectedItem is NFRelationCellRowViewModel)
                {
                    var vm = listBox.SelectedItem as NFRelationCellRowViewModel;
                    if (vm.IsEditMode)
                    {
                        // Header cells leave edit mode by setting the flag directly, then
                        // annotation edit mode is switched off too.
                        vm.IsEditMode = false;
                    }
                    if (vm.IsAnnotationEditMode)
                    {
                        vm.IsAnnotationEditMode = false;
                    }
                    e.Handled = true;
                }
            }
        }

        private void RelationRowNameCellListBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var listBox = sender as ListBox;
                if (listBox != null && listBox.SelectedItem is NFRelationCellRowViewModel)
                {
                    var vm = listBox.SelectedItem as NFRelationCellRowViewModel;
                    // Same Escape handling as for column headers: both edit flags are switched off
                    // and the key is marked handled.
                    if (vm.IsEditMode)
                    {
                        vm.IsEditMode = false;
                    }
                    if (vm.IsAnnotationEditMode)
                    {
                        vm.IsAnnotationEditMode = false;
                    }
                    e.Handled = true;
                }
            }
        }

        private void OnDragInitialize(object sender, DragInitializeEventArgs args)
        {
            if (!(sender is ListBox))
            {
                // Drag starts from anything other than a ListBox, such as the annotation viewers
                // that RtfViewer_Loaded hooks up, show an information message. They then block the
                // next drag start, because this path returns before the flag is reset at the end.
                ViewModel.InfrastructureClientService.ShowMessageBox(
                    Strings.NFRelationViewUserControl_OnDragInitialize_Drag___Drop_Operationen__Ziehen_und_Ablegen__in_der_Relationstabelle_können_nur_über_das_Anklicken_und_Ziehen_der_Zellen_Titel_ausgelöst_werden__nicht_über_einen_Klick_auf_Textauszüge_Anmerkungstexte__,
                    Strings.NFRelationViewUserControl_OnDragInitialize_Elvobex_Manager, NFMessageBoxButton.OK,
                    NFMessageBoxImage.Information);
                _NextDragInitializeAllowed = false;
                return;
            }

            // OriginalSource is the element under the mouse. Its DataContext, usually inherited
            // from the item, must be a cell row view model for a drag to start.
            if (_NextDragInitializeAllowed && ((FrameworkElement) args.OriginalSource).DataContext is NFRelationCellRowViewModel)
            {
                var draggedData =
                    ((FrameworkElement) args.OriginalSource).DataContext as NFRelationCellRowViewModel; // wird auch im DragVisual verwendet

                // A row in edit mode starts no drag, and the following drag start is skipped as
                // well.
                if (draggedData.IsEditMode)
                {
                    _NextDragInitializeAllowed = false;
                    return;
                }

                if (draggedData.Node is NFListItem)
                {
                    // List items can always be dragged. "DraggedData" is the key that OnDragOver
                    // and OnDrop read back, and AllowedEffects All leaves the choice of effect to
                    // OnDragOver.
                    args.AllowedEffects = DragDropEffects.All;
                    var payload = DragDropPayloadManager.GeneratePayload(null);
                    payload.SetData("DraggedData", draggedData);
                    args.Data = payload;
                    // Drag-Vorschau (Visual)
                    args.DragVisual = new ContentControl
                                          {
                                              Content = draggedData, // der draggedData wird ebenfalls im DragVisual verwendet
                                              ContentTemplate = Resources["ListItemDragCueTemplate"] as DataTemplate
                                          };
                    args.Handled = true;
                }
                else if (draggedData.Node is NFRelationColumn && !ViewModel.InfrastructureClientService.LicenseManager6)
                {
                    // Columns can be dragged only when LicenseManager6 is false, and the column
                    // cue template is used as the drag visual.
                    args.AllowedEffects = DragDropEffects.All;
                    var payload = DragDropPayloadManager.GeneratePayload(null);
                    payload.SetData("DraggedData", draggedData);
                    args.Data = payload;
                    // Drag-Vorschau (Visual)
                    args.DragVisual = new ContentControl
                                          {
                                              Content = draggedData,
                                              ContentTemplate = Resources["RelationColumnDragCueTemplate"] as DataTemplate
                                          };
                    // Ziehen des Headers für Spaltenverschiebung: Die Mausposition soll sich nicht am linken Rand des Headers befinden.
                    // Daher muss das DragVisual nach oben und links verschoben werden
                    var offset = args.RelativeStartPoint;
                    // Example: a press at (40, 12) inside the header gives a DragVisualOffset of
                    // (30, 2).
                    offset.X -= 10;
                    offset.Y -= 10;
                    args.DragVisualOffset = offset;
                    args.Handled = true;
                }
            }
            // Every call that gets past the non-ListBox check ends here and re-enables the next
            // drag start, whether or not this call started a drag.
            _NextDragInitializeAllowed = true;
        }

        private void OnDragOver(object sender, DragEventArgs args)
        {
            // Reads back the row view model that OnDragInitialize stored under "DraggedData". Drag
            // data without it goes to the else branch and is refused.
            var draggedData = DragDropPayloadManager.GetDataFromObject(args.Data, "DraggedData") as NFRelationCellRowViewModel;
            if (draggedData != null)
            {
                if (args.Source is ListBox)
                {
                    // The target ListBox's DataContext must be a cell view model; any other target
                    // falls through to the rejection below.
                    var cvm = (args.Source as ListBox).DataContext as NFRelationCellViewModel;
                    if (cvm != null)
                    {
                        // A list item may be dropped only into a cell whose row type is ListItems.
                        if (draggedData.Node is NFListItem && cvm.RelationRowViewModel != null &&
                            cvm.RelationRowViewModel.RelationRowType == NFRelationRowType.ListItems)
                        {
                            // Move- or Copy-Mode
                            if ((Keyboard.Modifiers & ModifierKeys.Control) > 0 && !ViewModel.InfrastructureClientService.LicenseManager6)
                            {
                                // Holding Ctrl selects copy, but only when LicenseManager6 is
                                // false. The mode is recomputed on every DragOver, so pressing or
                                // releasing Ctrl during the drag changes what OnDrop does.
                                draggedData.DragForMove = false; // Copy (Default ist Move)
                            }
                            else
                            {
                                draggedData.DragForMove = true; // Move
                            }
                            // Called on each accepted DragOver; the rejection path below calls
                            // SetDragInfoImpossible instead.
                            draggedData.SetDragInfoPossible();
                            args.Effects = DragDropEffects.All;
                            args.Handled = true; // Verhindert das Durchreichen des Events an das sich überlappende ListBox-Pendant...
                            return; // Und verhindert die sonst gesetzte args.Effects...
                        }
                        // A column may be dropped only on a cell whose first row is itself a
                        // column, the same test that OnDrop repeats.
                        if (draggedData.Node is NFRelationColumn && cvm.CellRowsTyped.Any() &&
                            cvm.CellRowsTyped.First().Node is NFRelationColumn)
                        {
                            args.Effects = DragDropEffects.All;
                            args.Handled = true; // Verhindert das Durchreichen des Events an das sich überlappende ListBox-Pendant...
                            return; // Und verhindert die sonst gesetzte args.Effects...
                        }
                    }
                }

                // Any other target rejects the drop, both through the view model's drag info
                // and by setting Effects to none.
                draggedData.SetDragInfoImpossible();
                args.Effects = DragDropEffects.None;
                args.Handled = true;
            }
            else
            {
                args.Effects = DragDropEffects.None; // Erlaubte Drop-Operation ist none, damit == nichts gedropped wird
                args.Handled = true;
            }
        }

        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs args)
        {
            // Keeps the plain arrow cursor for the whole drag, whatever effect OnDragOver chose.
            args.SetCursor(Cursors.Arrow);
            args.Handled = true;
        }

        private void OnDragCompleted(object sender, DragDropCompletedEventArgs args)
        {
        }

        private void OnDrop(object sender, DragEventArgs args)
        {
            // Reads the row view model from the drag data under the same key. Nothing happens
            // unless it is present and the target is a ListBox with a cell view model.
            var draggedData = ((System.Windows.DataObject) args.Data).GetData("DraggedData") as NFRelationCellRowViewModel;
            if (draggedData != null && sender is ListBox)
            {
                var listBox = sender as ListBox;
                var cvm = listBox.DataContext as NFRelationCellViewModel;
                if (cvm != null)
                {
                    if (draggedData.Node is NFListItem)
                    {
                        var rrvm = cvm.RelationRowViewModel;
                        // For a link row, the linked node (LinkNode) is moved or copied; otherwise
                        // the row's own node is. The target is the cell's row view model and
                        // column index, and DragForMove comes from the last OnDragOver.
                        if (draggedData.IsLink)
                        {
                            if (draggedData.DragForMove)
                            {
                                ViewModel.MoveListItemToRowColumn(draggedData.LinkNode as NFListItem, rrvm,
                                                                  cvm.ColumnIndex);
                            }
                            else
                            {
                                ViewModel.CopyListItemToRowColumn(draggedData.LinkNode as NFListItem, rrvm,
                                                                  cvm.ColumnIndex);
                            }
                        }
                        else
                        {
                            if (draggedData.DragForMove)
                            {
                                ViewModel.MoveListItemToRowColumn(draggedData.Node as NFListItem, rrvm, cvm.ColumnIndex);
                            }
                            else
                            {
                                ViewModel.CopyListItemToRowColumn(draggedData.Node as NFListItem, rrvm, cvm.ColumnIndex);
                            }
                        }
                    } 
                    else if (draggedData.Node is NFRelationColumn && cvm.CellRowsTyped.Any() &&
                            cvm.CellRowsTyped.First().Node is NFRelationColumn)
                    {
                        // Column reorder: the first row of the drop cell names the target column.
                        var draggedCol = draggedData.Node as NFRelationColumn;
                        var dropCol = cvm.CellRowsTyped.First().Node as NFRelationColumn;
                        // Dropping a column on itself changes nothing.
                        if (draggedCol.Equals(dropCol))
                        {
                            return; // No need for swap!
                        }
                        // Dropping on the left half of the target inserts before it (true), and
                        // the right half places it after it (false).
                        if (args.GetPosition(listBox).X < listBox.ActualWidth / 2) // Am linken Rand insert, am rechten Rand append
                        {
                            // Example: dragging SortIndex 2 onto the left half of SortIndex 3 is
                            // skipped, because 3 equals 2 + 1 and the column already sits right
                            // before the target.
                            if ((dropCol.SortIndex) != (draggedCol.SortIndex + 1))
                            {
                                ViewModel.MoveRelationColumn(draggedCol, dropCol, true);
                            }
                        }
                        else
                            if ((dropCol.SortIndex) != (draggedCol.SortIndex - 1))
                        {
                            // Example: dragging SortIndex 3 onto the right half of SortIndex 2 is
                            // skipped, because 2 equals 3 - 1 and nothing would change.
                            ViewModel.MoveRelationColumn(draggedCol, dropCol, false);
                        }
                    }
                }
            }
        }


        private void RtfViewer_Loaded(object sender, RoutedEventArgs e)
        {
            var flowDocumentScrollViewer = sender as FlowDocumentScrollViewer;
            if (flowDocumentScrollViewer == null)
            {
                return;
            }
            // Viewers get only a drag-initialize handler, so a drag started on annotation text
            // reaches the non-ListBox branch of OnDragInitialize and shows its message.
            DragDropManager.AddDragInitializeHandler(flowDocumentScrollViewer, OnDragInitialize);

            // The range spans the whole document, so the Load below replaces the viewer's entire
            // content.
            var textRange = new TextRange(flowDocumentScrollViewer.Document.ContentStart,
                                          flowDocumentScrollViewer.Document.ContentEnd);

            try
            {
                // Tag carries the node whose annotation is shown; without a node the viewer is
                // neither filled nor registered.
                var node = flowDocumentScrollViewer.Tag as NFNode;
                if (node != null)
                {
                    if (node.GetAnnotations().Any())
                    {
                        foreach (var annotation in node.GetAnnotations())
                        {
                            // Only the first annotation in NF format is used, because each path
                            // inside this branch ends the loop with break.
                            if (annotation.ContentTextIsNfFormat)
                            {
                                // Text that is empty, or that equals the fixed RTF string
                                // (trimmed, case-insensitive), is not loaded, and the viewer keeps
                                // its content.
                                if (annotation.ContentText.Length <= 0 || annotation.ContentText.Trim().Equals("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    break;  // Hier abbrechen, sonst wird wieder ein Text stehen gelassen, da der Rest des RTF nicht passt (scheint immer der Fall zu sein ;-)
                                }
                                // The text is encoded with Encoding.Default, then TextRange.Load
                                // parses the bytes as RTF.
                                using (var memStream = new MemoryStream(Encoding.Default.GetBytes(annotation.ContentText)))
                                {
                                    textRange.Load(memStream, DataFormats.Rtf);
                                    break;
                                }
                            }
                        }
                    }

                    // The viewer is registered even when nothing was loaded, so later
                    // content-change events can still fill it.
                    if (!_DocumentViewers.ContainsKey(node.Id))
                    {
                        _DocumentViewers.Add(node.Id, flowDocumentScrollViewer);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the block above appends a bold line with the exception message
                // to the document instead of passing the exception on.
                var bold = new Bold();
                var run = new Run(Strings.NFRelationViewUserControl_RtfViewer_Loaded_ERROR__RTF_text_is_invalid__ + ex.Message);
                bold.Inlines.Add(run);
                var paragraph = new Paragraph();
                paragraph.Inlines.Add(bold);
                flowDocumentScrollViewer.Document.Blocks.Add(paragraph);
            }
        }

        private void ColumnNameTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var textBox = sender as TextBox;
            //Readonly in der Titelzeile der Spalte ist gesetzt, wenn die ersten Elemente der Spalte
            //an den NACHfolg aus der Bibliothek geknüpft sind...diese SQL-Zeifel
            if (textBox != null && textBox.IsReadOnly == false)
            {
                // Leaving an editable column name saves all relation columns; a read-only header
                // box saves nothing.
                ViewModel.SaveRelationColumns();
            }
        }

        /// <summary>
        /// Einige Viewmodelinformationen wie bspw die IsViewPortCurrent Bedingung müssen nach dem Zuweisen
        /// des Viewmodels an die View gesetzt werden.
        /// </summary>
        public void Initialize()
        {
            // Alle benötigten Attribute der Controls/View-Presentation Objekte (also alle Controls unterhalb der View) zurücksetzen
            _ListBoxes.Clear();
            _DocumentViewers.Clear();
            // Resetting the last selected box makes the next selection change clear every other
            // box. Boxes and viewers register again when they raise Loaded.
            _LastSelectedListBox = null;
        }

        public void EnableDragDrop(bool Enable)
        {
            // Acts only on boxes registered so far. Boxes that load later get handlers from
            // CellListBox_Loaded, whatever the last Enable value was.
            foreach (var listBox in _ListBoxes)
            {
                if (Enable)
                {
                    DragDropManager.AddDragInitializeHandler(listBox, OnDragInitialize);
                    DragDropManager.AddDragOverHandler(listBox, OnDragOver);
                    DragDropManager.AddGiveFeedbackHandler(listBox, OnGiveFeedback);
                    DragDropManager.AddDragDropCompletedHandler(listBox, OnDragCompleted);
                    DragDropManager.AddDropHandler(listBox, OnDrop);
                }
                else
                {
                    DragDropManager.RemoveDragInitializeHandler(listBox, OnDragInitialize);
                    DragDropManager.RemoveDragOverHandler(listBox, OnDragOver);
                    DragDropManager.RemoveGiveFeedbackHandler(listBox, OnGiveFeedback);
                    DragDropManager.RemoveDragDropCompletedHandler(listBox, OnDragCompleted);
                    DragDropManager.RemoveDropHandler(listBox, OnDrop);
                }
            }
        }

        public void AnnotationContentChanged(Guid Id)
        {
            // Reached through NFAnnotationContentChangedEvent on the UI thread; Ids without a
            // registered viewer are ignored.
            if (_DocumentViewers.ContainsKey(Id))
            {
                var textRange = new TextRange(_DocumentViewers[Id].Document.ContentStart,
                                              _DocumentViewers[Id].Document.ContentEnd);
                try
                {
                    var node = _DocumentViewers[Id].Tag as NFNode;
                    if (node != null && node.GetAnnotations().Any())
                    {
                        // Nur die erste gefundene Annotation kann angezeigt werden, da es nur einen DocumentViewer gibt
                        // Dieser zeigt dann immer die selektierte Annotation!
                        foreach (var annotation in node.GetAnnotations())
                        {
                            // Unlike RtfViewer_Loaded, empty text loads the fixed RTF string
                            // instead of being skipped, which replaces the current content.
                            // Non-empty text is loaded as given.
                            if (annotation.ContentTextIsNfFormat)
                            {
                                if (annotation.ContentText.Length > 0)
                                {
                                    using (var memStream = new MemoryStream(Encoding.Default.GetBytes(annotation.ContentText)))
                                    {
                                        textRange.Load(memStream, DataFormats.Rtf);
                                        break;
                                    }
                                }
                                else
                                {
                                    using (var memStream = new MemoryStream(Encoding.Default.GetBytes("{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1031{\\fonttbl{\\f0\\fnil\\fcharset0 Arial;}}\\viewkind4\\uc1\\pard\\sa200\\sl276\\slmult1\\lang7\\f0\\fs22\\par}")))
                                    {
                                        textRange.Load(memStream, DataFormats.Rtf);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed load is shown as a bold error line appended to that viewer's
                    // document, as in RtfViewer_Loaded.
                    var bold = new Bold();
                    var run = new Run(Strings.NFRelationViewUserControl_RtfViewer_Loaded_ERROR__RTF_text_is_invalid__ + ex.Message);
                    bold.Inlines.Add(run);
                    var paragraph = new Paragraph();
                    paragraph.Inlines.Add(bold);
                    _DocumentViewers[Id].Document.Blocks.Add(paragraph);
                }
            }
        }

        public void BeginBindings()
        {
            // GridBase's BindingGroup brackets an edit. BeginEdit starts it, CommitBindings
            // validates and writes the values to their sources, and CancelBindings discards
            // pending changes.
            GridBase.BindingGroup.BeginEdit();
        }

        public void CommitBindings()
        {
            GridBase.BindingGroup.CommitEdit();
        }

        public void CancelBindings()
        {
            GridBase.BindingGroup.CancelEdit();
        }

        /// <summary>
        /// Re-reads the relation rows and columns from the view model.
        /// </summary>
        public void Refresh()
        {
            // Items.Refresh rebuilds the collection view of RelationRowsItemsControl, so the rows
            // are read again from the bound items source.
            RelationRowsItemsControl.Items.Refresh();
        }

        /// <summary>
        /// Marking each bring-into-view request from the rows control as handled stops enclosing
        /// ScrollViewers from scrolling to the requesting element.
        /// </summary>
        private void RelationRowsItemsControl_OnRequestBringIntoView(object sender, RequestBringIntoViewEventArgs e)
        {
            // Die Scrolliste wird an ihr Ende gesetzt - das wollen wir hier nicht!
            e.Handled = true;
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Requires DataContext to be an NFRelationViewModel by the time the control raises
            // Loaded.
            ViewModel.Initialize();
        }

        private void UserControl_GotFocus(object sender, RoutedEventArgs e)
        {
            // GotFocus propagiert, LostFocus nicht.
            if (sender as NFRelationViewUserControl == this)
            {
                // Publishes the module name "Relation" on each GotFocus the control receives,
                // including events bubbling up from child elements.
                _EventAggregator.GetEvent<NFModuleViewGotFocusEvent>().Publish("Relation");

                // Scheinbar kommt der Focus immer wenn das TabContrl den Focus bekommt, was auch passiert,
                // wenn die View reingecacht wird. Also nur im ViewModel setzen, wenn es noch nicht gesetzt ist!
                if (string.IsNullOrWhiteSpace(ViewModel.InfrastructureClientService.RecentPaneWithFocus) ||
                    !ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(), StringComparison.InvariantCultureIgnoreCase))
                {
                    // RecentPaneWithFocus is written only when it is blank or names another pane,
                    // comparing this control's Tag text without regard to case.
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = Tag.ToString();
                    if (!_GotFocus)
                    {
                        _GotFocus = true;
                    }
                }
            }

        }

        private void UserControl_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus propagiert nicht, wir bekommen es aber trotzdem mit! GotFocus feuert sehr viel häufiger.
            if (sender as NFRelationViewUserControl == this)
            {
                // Publishes "Relation" as the module that lost focus.
                _EventAggregator.GetEvent<NFModuleViewLostFocusEvent>().Publish("Relation");

                // Scheinbar kommt der Focus immer wenn das TabContrl den Focus bekommt, was auch passiert,
                // wenn die View reingecacht wird. Also nur im ViewModel löschen, wenn es noch dieser Pane ist und der nun wirklich den Focus verliert
                if (ViewModel.InfrastructureClientService.RecentPaneWithFocus.Equals(Tag.ToString(),
                                                                                     StringComparison.
                                                                                         InvariantCultureIgnoreCase))
                {
                    // The pane marker is cleared only while it still names this pane, so a pane
                    // that has already taken focus keeps its entry.
                    ViewModel.InfrastructureClientService.RecentPaneWithFocus = "";
                }
                _GotFocus = false;
            }
        }

        /// <summary>
        /// Runs after every layout pass and sets Mouse.OverrideCursor to null, which drops any
        /// application-wide cursor override whenever layout updates.
        /// </summary>
        private void UserControl_LayoutUpdated(object sender, EventArgs e)
        {
            //Mouse-Cursor Klassifizierung: normaler Pfeil aus irgend einem Grund nicht da... ich übersteuer die
            //Cusor-Darstellung, wenn die View geupdated wurde (was wirklich häufiger als ich dachte passiert)
            Mouse.OverrideCursor = null;
        }
    }
}

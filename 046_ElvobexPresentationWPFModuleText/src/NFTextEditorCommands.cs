/*
 * Declares the editor's routed UI commands as static fields, one per ribbon action, covering
 * editing, tables, headers and footers, objects, mail merge, view and proofing. Each is created
 * once by the helper C and shared by the whole program. WPF routes a command by its instance, so a
 * binding and the button that sends it must both use the same field here. A new RoutedUICommand
 * with the same name would not reach the handler. The commands carry no input gestures, so none
 * has a keyboard shortcut of its own.
 */
using System.Windows.Input;

namespace Elvobex.Presentation.WPF.Module.TextEditor
{
    /// <summary>
    /// The editor's own commands, which its command bindings run and its ribbon buttons send.
    /// </summary>
    public static class NFTextEditorCommands
    {
        /// <summary>
        /// Text and name are the same string, so a command's displayed text is its identifier, and
        /// the owner type records this class as the declarer.
        /// </summary>
        private static RoutedUICommand C(string name) => new RoutedUICommand(name, name, typeof(NFTextEditorCommands));

        /// <summary>
        /// Each name string repeats its field name. The fields are set once during type
        /// initialisation and, being readonly, are never replaced. The merge and record-navigation
        /// commands here are the ones whose handlers call the merge and record methods.
        /// </summary>
        public static readonly RoutedUICommand
            QuickPrint = C("QuickPrint"), HTMLOptions = C("HTMLOptions"), PDFOptions = C("PDFOptions"), PasteSpecial = C("PasteSpecial"), ChangeCase = C("ChangeCase"), FontHighlightTransparent = C("FontHighlightTransparent"),
            FontHighlightMoreColors = C("FontHighlightMoreColors"), FontColorAuto = C("FontColorAuto"), FontMoreColors = C("FontMoreColors"), CharacterProperties = C("CharacterProperties"), ClearFormatting = C("ClearFormatting"), ListDialog = C("ListDialog"),
            EditParFormat = C("EditParFormat"), EditTabs = C("EditTabs"), ChangeStyles = C("ChangeStyles"), ImportStyles = C("ImportStyles"), InsertBlankPage = C("InsertBlankPage"), InsertPageBreak = C("InsertPageBreak"),
            InsertTable = C("InsertTable"), TableGridLines = C("TableGridLines"), TableProperties = C("TableProperties"), DeleteTable = C("DeleteTable"), DeleteTableColumns = C("DeleteTableColumns"), DeleteTableRows = C("DeleteTableRows"),
            DeleteCellsMoveLeft = C("DeleteCellsMoveLeft"), DeleteCellsWholeRow = C("DeleteCellsWholeRow"), DeleteCellsWholeColumn = C("DeleteCellsWholeColumn"), InsertColumnRight = C("InsertColumnRight"), InsertColumnLeft = C("InsertColumnLeft"), InsertRowAbove = C("InsertRowAbove"),
            InsertRowBelow = C("InsertRowBelow"), MergeCells = C("MergeCells"), SplitCells = C("SplitCells"), SplitTableAbove = C("SplitTableAbove"), SplitTableBelow = C("SplitTableBelow"), SelectTable = C("SelectTable"),
            SelectTableColumn = C("SelectTableColumn"), SelectTableRow = C("SelectTableRow"), SelectTableCell = C("SelectTableCell"), TableCellAlign = C("TableCellAlign"), InsertPicture = C("InsertPicture"), InsertHyperlink = C("InsertHyperlink"),
            EditHyperlink = C("EditHyperlink"), InsertBookmark = C("InsertBookmark"), EditBookmark = C("EditBookmark"), EditHeader = C("EditHeader"), RemoveHeader = C("RemoveHeader"), EditFooter = C("EditFooter"),
            RemoveFooter = C("RemoveFooter"), InsertPageNumber = C("InsertPageNumber"), DeletePageNumbers = C("DeletePageNumbers"), InsertTextFrame = C("InsertTextFrame"), InsertFile = C("InsertFile"), InsertSymbol = C("InsertSymbol"),
            PageSetup = C("PageSetup"), Columns = C("Columns"), PageFrame = C("PageFrame"), SelectDataSource = C("SelectDataSource"), InsertMergeField = C("InsertMergeField"), InsertMergeBlock = C("InsertMergeBlock"),
            FirstRecord = C("FirstRecord"), PreviousRecord = C("PreviousRecord"), NextRecord = C("NextRecord"), LastRecord = C("LastRecord"), MergeIntoCurrentDocument = C("MergeIntoCurrentDocument"), MergeIntoSingleFile = C("MergeIntoSingleFile"),
            MergeIntoSeparateFiles = C("MergeIntoSeparateFiles"), MergePrint = C("MergePrint"), PrintLayout = C("PrintLayout"), DraftView = C("DraftView"), ShowHorizontalRuler = C("ShowHorizontalRuler"), ShowVerticalRuler = C("ShowVerticalRuler"),
            ShowStatusBar = C("ShowStatusBar"), ObjectProperties = C("ObjectProperties"), SendToBack = C("SendToBack"), BringToFront = C("BringToFront"), SetLanguage = C("SetLanguage"), Spelling = C("Spelling"),
            LoadDictionary = C("LoadDictionary"), ProofingOptions = C("ProofingOptions");
    }
}

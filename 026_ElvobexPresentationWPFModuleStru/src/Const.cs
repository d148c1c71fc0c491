namespace Elvobex.Presentation.WPF.Module.Structures
{
    /// <summary>
    /// The dialogs' export names, which the node view models navigate to in ModalDialogRegion
    /// ("/NFNewStructureNodeView" and so on), and the settings key prefixes of their placement.
    /// </summary>
    internal static class Const
    {
        public const string NFNewStructureNodeView = "NFNewStructureNodeView";
        public const string NFQueryFilterItemView = "NFQueryFilterItemView";
        public const string NFQuerySortItemView = "NFQuerySortItemView";
        public const string NFSelectTagDefinitionsView = "NFSelectTagDefinitionsView";
        public const string NFSelectTagDefinitionsView2 = "NFSelectTagDefinitionsView2";
        public const string NFViewFileSheetView = "NFViewFileSheetView";
    }
}

/*
 * Holds string constants naming the view regions for the shell, navigation, lists, details,
 * relations, protocol, dialogs, child windows and side and bottom panes.
 */
namespace Elvobex.Presentation.WPF.Infrastructure
{
	/// <summary>
	/// Each value matches its field name exactly. Because the fields are const, their strings are
	/// compiled into every referencing assembly, so changing a value requires rebuilding those
	/// assemblies.
	/// </summary>
	public static class NFRegionNames
	{
		public const string MainRegion = "MainRegion";
		public const string NavigationRegion = "NavigationRegion";
		
		public const string ProjectMdiRegion = "ProjectMdiRegion";
		
		public const string ListRegion = "ListRegion";
		public const string DetailRegion = "DetailRegion";
		public const string RelationRegion = "RelationRegion";
		public const string ProtocolRegion = "ProtocolRegion";
		
		/// <summary>
		/// Dialog regions come in modal and modeless forms, each with a sizable variant, plus a
		/// modal child form.
		/// </summary>
		public const string ModalDialogRegion = "ModalDialogRegion";
		public const string ModalChildDialogRegion = "ModalChildDialogRegion";
		public const string ModalSizableDialogRegion = "ModalSizableDialogRegion";
		public const string ModelessDialogRegion = "ModelessDialogRegion";
		public const string ModelessSizableDialogRegion = "ModelessSizableDialogRegion";
		
		public const string ChildWindowRegion = "ChildWindowRegion";
		
		public const string LeftPanesRegion = "LeftPanesRegion";
		public const string RightPanesRegionFirst = "RightPanesRegionFirst";
		public const string RightPanesRegionSecond = "RightPanesRegionSecond";
		public const string BottomPanesRegion = "BottomPanesRegion";
		
		public const string ShellRibbonRegion = "ShellRibbonRegion";
		public const string ShellViewConfigurationRegion = "ShellViewConfigurationRegion";
		public const string ShellViewToggleButtonsRegion = "ShellViewToggleButtonsRegion";
	}
}

using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Holds the dialog regions that the views navigate to (ModalDialogRegion and its kin): each shows its active
    /// view in a dialog window owned by the shell.
    /// </summary>
    [Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DialogManager
    {
        public void RegisterDialogRegions(DependencyObject Shell)
        {
            NFRegionModalChildPopupBehaviors.RegisterNewPopupRegion(Shell, NFRegionNames.ModalDialogRegion);
            NFRegionModalChildPopupBehaviors.RegisterNewPopupRegion(Shell, NFRegionNames.ModalChildDialogRegion);
            NFRegionModalSizablePopupBehaviors.RegisterNewPopupRegion(Shell, NFRegionNames.ModalSizableDialogRegion);
            NFRegionModelessPopupBehaviors.RegisterNewPopupRegion(Shell, NFRegionNames.ModelessDialogRegion);
            NFRegionModelessSizablePopupBehaviors.RegisterNewPopupRegion(Shell, NFRegionNames.ModelessSizableDialogRegion);
        }
    }
}

using System.ComponentModel.Composition;
using System.Windows;
using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.Regions.Behaviors;
using Microsoft.Practices.ServiceLocation;

namespace Elvobex.Presentation.WPF.Shell
{
    /// <summary>
    /// Holds the dialog regions that the views navigate to (ModalDialogRegion and its kin): each shows its active
    /// view in a dialog window owned by the shell. Beside them the child window region, whose views (the viewer,
    /// relation and text editor windows) are windows of their own that show and hide themselves.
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

            // The child windows are created as their modules register them.
            var ChildWindowRegion = new AllActiveRegion();
            ServiceLocator.Current.GetInstance<IRegionManager>().Regions.Add(NFRegionNames.ChildWindowRegion, ChildWindowRegion);
            ChildWindowRegion.Behaviors.Add(AutoPopulateRegionBehavior.BehaviorKey, ServiceLocator.Current.GetInstance<IRegionBehaviorFactory>().CreateFromKey(AutoPopulateRegionBehavior.BehaviorKey));
        }
    }
}

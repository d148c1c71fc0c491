using Elvobex.Presentation.WPF.Infrastructure;
using Microsoft.Practices.Prism.MefExtensions.Modularity;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Elvobex.Presentation.WPF.Module.Attachment
{
  #region InitializationMode = OnDemand

  // Prism loads this module only when it is requested by name, so this string must match the name
  // used in that request.
  [ModuleExport("NFAttachmentModule", typeof(NFAttachmentModule), InitializationMode = InitializationMode.OnDemand)]
  #endregion

  public class NFAttachmentModule : IModule
  {
    /// <summary>
    /// MEF fills the imports after construction, so they are null in the constructor and can only
    /// be used from Initialize onward.
    /// </summary>
    [Import]
    public IRegionManager RegionManager;

    [Import]
    public CompositionContainer Container;

    private INFAttachmentController _attachmentController;

    [Import]
    public INFAttachmentController Controller { get; private set; }

    public void Initialize()
    {
      Controller.Initialize();

      // The attachment pool: its pane first, so that its view model finds its view when it is initialised; then its
      // view button and ribbon tab (which import the view model and bind the commands it made).
      RegionManager.RegisterViewWithRegion("RightPanesRegionFirst", () => Container.GetExportedValue<NFAttachmentPoolView>());
      Container.GetExportedValue<NFAttachmentPoolViewModel>().Initialize();
      RegionManager.RegisterViewWithRegion("ShellViewToggleButtonsRegion", () => Container.GetExportedValue<NFAttachmentPoolRibbonViewButton>());
      RegionManager.RegisterViewWithRegion("ShellRibbonRegion", () => Container.GetExportedValue<NFAttachmentPoolRibbonTab>());
    }
  }
}

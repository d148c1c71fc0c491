/*
 * Provides a ribbon toggle button that MEF shares as one instance. Its private imported ViewModel
 * property passes the relation view model straight into DataContext, so XAML bindings resolve
 * against it.
 */
using System.ComponentModel.Composition;
using Elvobex.Presentation.WPF.Infrastructure;
using Telerik.Windows.Controls;

namespace Elvobex.Presentation.WPF.Module.Relations
{
  /// <summary>
  /// Interaction logic for NFRelationRibbonViewButton.xaml
  /// </summary>
  [Export]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public partial class NFRelationRibbonViewButton : RadRibbonToggleButton
  {
    public NFRelationRibbonViewButton()
    {
      InitializeComponent();
    }

    [Import]
    NFRelationViewModel ViewModel
    {
      get { return (NFRelationViewModel)DataContext; }
      set { DataContext = value; }
    }

  }
}
